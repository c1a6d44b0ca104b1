-- Support database (FO_Support.mdb): settings, users, logins, permissions, profiles and user report layouts.

CREATE TABLE tblDbVersion (
  [DbVersion] LONG NOT NULL
);

CREATE TABLE tblLogin (
  [LoginID] COUNTER PRIMARY KEY,
  [UserID] LONG,
  [AccountID] LONG,
  [PWD] TEXT(255)
);

CREATE TABLE tblReport (
  [ReportID] COUNTER PRIMARY KEY,
  [ParentName] TEXT(255),
  [ReportName] TEXT(255),
  [Description] MEMO,
  [ReportData] MEMO,
  [IsPrimary] YESNO
);

CREATE TABLE tblSettings (
  [RecordID] LONG NOT NULL PRIMARY KEY,
  [Settings] MEMO
);

CREATE TABLE tblUser (
  [UserID] COUNTER PRIMARY KEY,
  [UserName] TEXT(255),
  [ProfileName] TEXT(255),
  [Note] MEMO,
  [IsRoot] YESNO
);

CREATE TABLE tblUserPermission (
  [ObjectID] LONG NOT NULL,
  [Level] LONG,
  [UserID] LONG NOT NULL,
  CONSTRAINT [PK_tblUserPermission] PRIMARY KEY ([UserID], [ObjectID])
);

CREATE TABLE tblUserProfile (
  [ProfileName] TEXT(255) NOT NULL PRIMARY KEY,
  [ProfileData] MEMO
);

-- Seed rows
-- Root user (User.CreateRootUser: UserName Admin, IsRoot; the profile name falls back to UserName) and its PIN,
-- PwdHash.GetHash(User.DEFAULT_PASSWORD) = Base64(SHA1(UTF-8 "1234")). LoginUser fails for UserID 0 and AccountID 0.
INSERT INTO tblUser ([UserID], [UserName], [ProfileName], [Note], [IsRoot]) VALUES (1, 'Admin', 'Admin', NULL, True);
INSERT INTO tblLogin ([UserID], [AccountID], [PWD]) VALUES (1, 0, 'cRDtpNCeBiql5KOQsKVyrA0sAiA=');
