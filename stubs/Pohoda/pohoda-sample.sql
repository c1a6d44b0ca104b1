-- Stand-in for POHODA's SQL Server databases (read through stubs/EnterpriseLibrary/SqlDatabase.cs):
-- only the tables and columns FO reads, with a few rows. Run it into <SqlServer>/StwPh_sys.db (Firma)
-- and <SqlServer>/StwPh_<YEAR>.db (the year's agendas), e.g. with stubs/Pohoda/pohoda-sample.sh.
CREATE TABLE Firma (ID INTEGER, Rok INTEGER, Firma TEXT, Soubor TEXT, ICO TEXT);
INSERT INTO Firma VALUES (1, CAST(strftime('%Y','now') AS INTEGER), 'Aeroklub Test', 'StwPh_' || strftime('%Y','now'), '12345678');
CREATE TABLE sZAK (ID INTEGER, Cislo TEXT, SText TEXT, PlZahaj DATETIME, PlPredani DATETIME, Zahajeni DATETIME, Predani DATETIME,
  Zaruka DATETIME, RefStav INTEGER, Firma TEXT, Utvar TEXT, Jmeno TEXT, Ulice TEXT, PSC TEXT, Obec TEXT, ICO TEXT, DIC TEXT);
INSERT INTO sZAK VALUES (1, 'ZAK0001', 'Prohlídka OK-ABC', '2026-04-01 00:00:00', '2026-04-10 00:00:00', NULL, NULL, NULL, 1,
  'Letecká s.r.o.', NULL, 'Jan Novák', 'Letištní 1', '10000', 'Praha', '87654321', 'CZ87654321');
INSERT INTO sZAK VALUES (2, 'ZAK0002', 'Oprava podvozku OK-XYZ', '2026-05-01 00:00:00', NULL, NULL, NULL, NULL, 2,
  'Aviatik', NULL, NULL, 'Hangár 2', '60200', 'Brno', NULL, NULL);
CREATE TABLE sSklad (ID INTEGER, IDS TEXT, SText TEXT);
INSERT INTO sSklad VALUES (1, 'DIL', 'Dílna'), (2, 'LET', 'Letiště');
CREATE TABLE SKz (ID INTEGER, IDS TEXT, RelSkTyp INTEGER, RefSklad INTEGER, Nazev TEXT, SText TEXT, StavZ NUMERIC, MJ TEXT,
  ProdejKc NUMERIC, ObjNazev TEXT, RelSkzVC INTEGER);
INSERT INTO SKz VALUES (1, 'OLEJ1', 1, 1, 'Olej W100', 'Motorový olej', 12, 'l', 320, NULL, 0),
  (2, 'SVIC1', 1, 1, 'Svíčka REM38', NULL, 4, 'ks', 450, NULL, 1), (3, 'PNEU1', 1, 2, 'Pneumatika', NULL, 2, 'ks', 2800, NULL, 0);
CREATE TABLE SKzVC (ID INTEGER, RefAg INTEGER, VCislo TEXT, StavVC NUMERIC, RelSKzVc INTEGER);
INSERT INTO SKzVC VALUES (1, 2, 'S-001', 1, 1), (2, 2, 'S-002', 1, 1), (3, 2, 'S-003', 0, 1);
CREATE TABLE SKPV (ID INTEGER, Cislo TEXT, Datum DATETIME, SText TEXT, Kc0 NUMERIC, Kc1 NUMERIC, Kc2 NUMERIC, Kc3 NUMERIC, CisloZAK TEXT);
INSERT INTO SKPV VALUES (1, 'VY0001', '2026-04-02 00:00:00', 'Výdej na zakázku', 0, 640, 0, 0, 'ZAK0001'),
  (2, 'VY0002', '2026-04-03 00:00:00', 'Výdej na zakázku', 0, 900, 0, 0, 'ZAK0001');
CREATE TABLE SKPVpol (ID INTEGER, RefAg INTEGER, Kod TEXT, SText TEXT, Mnozstvi NUMERIC, MJ TEXT, KcJedn NUMERIC, KcCelkem NUMERIC,
  VCislo TEXT, SKzVC INTEGER, RefSKz INTEGER, RefSKz0 INTEGER);
INSERT INTO SKPVpol VALUES (1, 1, 'OLEJ1', 'Olej W100', 2, 'l', 320, 640, NULL, NULL, 1, NULL),
  (2, 2, 'SVIC1', 'Svíčka REM38', 2, 'ks', 450, 900, 'S-001', 1, 2, NULL);
CREATE TABLE DocDirs (RelAgID INTEGER, RelID INTEGER, Dir TEXT);
INSERT INTO DocDirs VALUES (20, 1, 'OLEJ1');
CREATE TABLE BV (ID INTEGER, Cislo TEXT, RelTpBV INTEGER, CisloZAK TEXT, SText TEXT, Datum DATETIME, Kc0 NUMERIC, Kc1 NUMERIC, Kc2 NUMERIC, Kc3 NUMERIC, Firma TEXT);
CREATE TABLE BVpol (ID INTEGER, RefAg INTEGER, RefPol INTEGER, CisloZAK TEXT, SText TEXT, Kc NUMERIC);
INSERT INTO BV VALUES (1, 'BV0001', 2, 'ZAK0001', 'Platba za pronájem hangáru', '2026-04-05 00:00:00', 1500, 0, 0, 0, 'Hangár s.r.o.'),
  (2, 'BV0002', 1, 'ZAK0001', 'Příjem', '2026-04-05 00:00:00', 999, 0, 0, 0, 'Letecká s.r.o.');
CREATE TABLE HO (ID INTEGER, Cislo TEXT, RelTpHO INTEGER, CisloZAK TEXT, SText TEXT, Datum DATETIME, Kc0 NUMERIC, Kc1 NUMERIC, Kc2 NUMERIC, Kc3 NUMERIC, Firma TEXT);
CREATE TABLE HOpol (ID INTEGER, RefAg INTEGER, RefPol INTEGER, CisloZAK TEXT, SText TEXT, Kc NUMERIC);
INSERT INTO HO VALUES (1, 'HO0001', 2, NULL, 'Drobný nákup', '2026-04-06 00:00:00', 0, 0, 0, 0, NULL);
INSERT INTO HOpol VALUES (1, 1, NULL, 'ZAK0001', 'Těsnění', 120), (2, 1, NULL, 'ZAK0002', 'Šrouby', 80);
CREATE TABLE FA (ID INTEGER, Cislo TEXT, RelTpFak INTEGER, CisloZAK TEXT, SText TEXT, Datum DATETIME, Kc0 NUMERIC, Kc1 NUMERIC, Kc2 NUMERIC, Kc3 NUMERIC, Firma TEXT);
CREATE TABLE FApol (ID INTEGER, RefAg INTEGER, CisloZAK TEXT, SText TEXT, Kc NUMERIC);
INSERT INTO FA VALUES (1, 'FP0001', 11, 'ZAK0001', 'Náhradní díly', '2026-04-07 00:00:00', 0, 2000, 0, 0, 'Díly a.s.'),
  (2, 'OZ0001', 15, 'ZAK0001', 'Kalibrace', '2026-04-08 00:00:00', 700, 0, 0, 0, 'Metrologie');
CREATE TABLE sCRady (IDS TEXT, Cislo TEXT, SText TEXT, RelCrAg INTEGER);
INSERT INTO sCRady VALUES ('ZAK', '0003', 'Zakázky', 20);
