/*
 * Declares the column schema of tblCalendar and a typed row with one property per column, each
 * getter reading through GetValue<T> and each setter writing the DataRow indexer. Columns are
 * readonly fields so other code, such as the validation and audit helpers in the partial
 * TableCalendar, can address them directly. Several columns carry a default value, a Copy = false
 * marker or an IsComputed marker. The constructor registers the fields in one AddRange and then
 * names the table, and CalendarRow reaches the matching column through TypedTable.
 */
using System.Data;
using System;
using FO.Data;
             
namespace FO.Module_Calendar {
    public partial class TableCalendar : TypedEntityDataTable<CalendarRow> {
	    /// <summary>
	    /// Assigned as TableName at the end of the constructor.
	    /// </summary>
	    public const string TABLE_NAME = "tblCalendar";
		/// <summary>
		/// Key column of a calendar record, of the auto-increment column type rather than a plain
		/// EntityDataColumn.
		/// </summary>
		public readonly EntityDataColumnAutoIncrement colCalendarID = new EntityDataColumnAutoIncrement("CalendarID");
		/// <summary>
		/// Holds an EventType value as an int; NewRecord starts it at EventType.None.
		/// </summary>
		public readonly EntityDataColumn colType = new EntityDataColumn("Type", typeof(System.Int32));
		/// <summary>
		/// NewRecord sets StartDate to the current time cut down to the whole hour and EndDate one
		/// hour later, e.g. 14:37 gives 14:00 to 15:00.
		/// </summary>
		public readonly EntityDataColumn colStartDate = new EntityDataColumn("StartDate", typeof(System.DateTime));
		public readonly EntityDataColumn colEndDate = new EntityDataColumn("EndDate", typeof(System.DateTime));
		/// <summary>
		/// Boolean columns with a DefaultValue of false start new rows at false instead of DBNull.
		/// </summary>
		public readonly EntityDataColumn colAllDay = new EntityDataColumn("AllDay", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(System.String));
		public readonly EntityDataColumn colLocation = new EntityDataColumn("Location", typeof(System.String));
		public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(System.String));
		/// <summary>
		/// Holds a StatusType value as an int; new records start as Busy.
		/// </summary>
		public readonly EntityDataColumn colStatus = new EntityDataColumn("Status", typeof(System.Int32));
		/// <summary>
		/// Holds an EventLabelType value as an int; ReservationAirplane switches on the extra
		/// validation and OrderFlight makes IsOrder true.
		/// </summary>
		public readonly EntityDataColumn colLabel = new EntityDataColumn("Label", typeof(System.Int32));
		/// <summary>
		/// Text built by CalendarHelper.GetResourcesXml from the airplane's account and the pilot
		/// account, or null when neither is set.
		/// </summary>
		public readonly EntityDataColumn colResourceIDs = new EntityDataColumn("ResourceIDs", typeof(System.String));
		/// <summary>
		/// The field and row property are spelled ReccurenceInfo but the column itself is named
		/// RecurrenceInfo; anything addressing the column by name must use the latter.
		/// </summary>
		public readonly EntityDataColumn colReccurenceInfo = new EntityDataColumn("RecurrenceInfo", typeof(System.String));
		public readonly EntityDataColumn colReminderInfo = new EntityDataColumn("ReminderInfo", typeof(System.String));
		/// <summary>
		/// Zero means no airplane: reservation validation flags it and FillResourcesXml leaves it
		/// out.
		/// </summary>
		public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(System.Int32));
		/// <summary>
		/// Zero leaves the pilot out of ResourceIDs.
		/// </summary>
		public readonly EntityDataColumn colPilotAccountID = new EntityDataColumn("PilotAccountID", typeof(System.Int32));
		public readonly EntityDataColumn colPilot2AccountID = new EntityDataColumn("Pilot2AccountID", typeof(System.Int32));
		public readonly EntityDataColumn colETE = new EntityDataColumn("ETE", typeof(System.Int32));
		public readonly EntityDataColumn colTakeoffCount = new EntityDataColumn("TakeoffCount", typeof(System.Int32));
		public readonly EntityDataColumn colIsAcro = new EntityDataColumn("IsAcro", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		/// <summary>
		/// NewRecord fills this from the current time through DataUtility.NormalizeForOleDb.
		/// </summary>
		public readonly EntityDataColumn colRecordCreateDate = new EntityDataColumn("RecordCreateDate", typeof(System.DateTime));
		public readonly EntityDataColumn colExceedLimitsAirplane = new EntityDataColumn("ExceedLimitsAirplane", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		public readonly EntityDataColumn colExceedLimitsLicence = new EntityDataColumn("ExceedLimitsLicence", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		public readonly EntityDataColumn colExceedLimitsAccount = new EntityDataColumn("ExceedLimitsAccount", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		/// <summary>
		/// SetConfirm stamps or clears ConfirmDate and ConfirmBy according to how this flag
		/// changed.
		/// </summary>
		public readonly EntityDataColumn colIsConfirmed = new EntityDataColumn("IsConfirmed", typeof(System.Boolean)) { DefaultValue = (Boolean)false,Copy=false };
		/// <summary>
		/// The default is the Level of PublicityLevel.OnlyInvolvedAccounts, where PublicityLevel
		/// names the type; inside CalendarRow the same name refers to the int property instead.
		/// </summary>
		public readonly EntityDataColumn colPublicityLevel = new EntityDataColumn("PublicityLevel", typeof(System.Int32)) { DefaultValue = PublicityLevel.OnlyInvolvedAccounts.Level };
		/// <summary>
		/// Copy = false is set on this column and on the Foo sync, confirmation, refusal and record
		/// audit columns below.
		/// </summary>
		public readonly EntityDataColumn colIsSynchronized = new EntityDataColumn("IsSynchronized", typeof(System.Boolean)) { DefaultValue = (Boolean)false,Copy=false };
		/// <summary>
		/// NewRecord fills this from the current user's account id only when that id is nonzero;
		/// otherwise it stays unset.
		/// </summary>
		public readonly EntityDataColumn colCreateAccountID = new EntityDataColumn("CreateAccountID", typeof(System.Int32)) { Copy = false };
		public readonly EntityDataColumn colFooID = new EntityDataColumn("FooID", typeof(System.Int32)) { Copy = false };
		public readonly EntityDataColumn colSyncDateToFoo = new EntityDataColumn("SyncDateToFoo", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colSyncDateFromFoo = new EntityDataColumn("SyncDateFromFoo", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colFooEditDate = new EntityDataColumn("FooEditDate", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colRequireResourcesConfirmation = new EntityDataColumn("RequireResourcesConfirmation", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		public readonly EntityDataColumn colEnableResourcesSelfInsert = new EntityDataColumn("EnableResourcesSelfInsert", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		public readonly EntityDataColumn colFlightOrderNumber = new EntityDataColumn("FlightOrderNumber", typeof(System.String));
		/// <summary>
		/// Paired with RefuseDate and RefuseBy through SetRefuse, the same way IsConfirmed is
		/// paired with its columns.
		/// </summary>
		public readonly EntityDataColumn colIsRefused = new EntityDataColumn("IsRefused", typeof(System.Boolean)) { DefaultValue = (Boolean)false,Copy=false };
		/// <summary>
		/// Zero fails ValidateActivity for airplane reservations; a nonzero id is also checked
		/// against the calendar activity list.
		/// </summary>
		public readonly EntityDataColumn colActivityID = new EntityDataColumn("ActivityID", typeof(System.Int32));
		/// <summary>
		/// ConfirmBy, RefuseBy and the two matching dates are written by SetFlagAudit: the login
		/// name and current time when the flag is on, DBNull when it is off.
		/// </summary>
		public readonly EntityDataColumn colConfirmBy = new EntityDataColumn("ConfirmBy", typeof(System.String)) { Copy = false };
		public readonly EntityDataColumn colRefuseBy = new EntityDataColumn("RefuseBy", typeof(System.String)) { Copy = false };
		public readonly EntityDataColumn colConfirmDate = new EntityDataColumn("ConfirmDate", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colRefuseDate = new EntityDataColumn("RefuseDate", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colRecordEditDate = new EntityDataColumn("RecordEditDate", typeof(System.DateTime)) { Copy = false };
		public readonly EntityDataColumn colRecordCreateBy = new EntityDataColumn("RecordCreateBy", typeof(System.String)) { Copy = false };
		public readonly EntityDataColumn colRecordEditBy = new EntityDataColumn("RecordEditBy", typeof(System.String)) { Copy = false };
		public readonly EntityDataColumn colIsInternal = new EntityDataColumn("IsInternal", typeof(System.Boolean)) { DefaultValue = (Boolean)false };
		/// <summary>
		/// RelatedRecordId, OrderState and OrderIsPaid carry IsComputed = true, unlike the columns
		/// above.
		/// </summary>
		public readonly EntityDataColumn colRelatedRecordId = new EntityDataColumn("RelatedRecordId", typeof(System.Int32)) { IsComputed = true };
		public readonly EntityDataColumn colOrderState = new EntityDataColumn("OrderState", typeof(System.Int32)) { IsComputed = true };
		public readonly EntityDataColumn colOrderIsPaid = new EntityDataColumn("OrderIsPaid", typeof(System.Boolean)) { DefaultValue = (Boolean)false,IsComputed=true };
		public readonly EntityDataColumn colBalanceDef = new EntityDataColumn("BalanceDef", typeof(System.String));
		public readonly EntityDataColumn colCustomColor = new EntityDataColumn("CustomColor", typeof(System.String));
		public TableCalendar() {
			// The array order, not the field declaration order, sets the DataTable column
			// ordinals; TakeoffCount comes before ETE here.
			Columns.AddRange(new DataColumn[] {colCalendarID,
					colType,
					colStartDate,
					colEndDate,
					colAllDay,
					colSubject,
					colLocation,
					colDescription,
					colStatus,
					colLabel,
					colResourceIDs,
					colReccurenceInfo,
					colReminderInfo,
					colAirplaneID,
					colPilotAccountID,
					colPilot2AccountID,
					colTakeoffCount,
					colETE,
					colIsAcro,
					colRecordCreateDate,
					colExceedLimitsAirplane,
					colExceedLimitsLicence,
					colExceedLimitsAccount,
					colIsConfirmed,
					colPublicityLevel,
					colIsSynchronized,
					colCreateAccountID,
					colFooID,
					colSyncDateToFoo,
					colSyncDateFromFoo,
					colFooEditDate,
					colRequireResourcesConfirmation,
					colEnableResourcesSelfInsert,
					colFlightOrderNumber,
					colIsRefused,
					colActivityID,
					colConfirmBy,
					colRefuseBy,
					colConfirmDate,
					colRefuseDate,
					colRecordEditDate,
					colRecordCreateBy,
					colRecordEditBy,
					colIsInternal,
					colRelatedRecordId,
					colOrderState,
					colOrderIsPaid,
					colBalanceDef,
					colCustomColor});
            // TableName is assigned only after all columns are in place.
            TableName = TABLE_NAME;
        }



    
    }

    public partial class CalendarRow : TypedDataRow<TableCalendar> {
        /// <summary>
        /// Rows are built by the DataTable through a DataRowBuilder, not constructed directly;
        /// TableCalendar.NewRecord gets one from NewRow and casts it.
        /// </summary>
        public CalendarRow(DataRowBuilder bld)
            : base(bld) {
        }

 #region CalendarID
		            /// <summary>
		            /// Each property maps to the same-named field of TypedTable; its setter goes
		            /// through the DataRow indexer, so an Unchanged row becomes Modified and keeps
		            /// its Original version, which SetFlagAudit compares against.
		            /// </summary>
		            public System.Int32 CalendarID {
                get { return GetValue<System.Int32>(TypedTable.colCalendarID);  }
                set { this[TypedTable.colCalendarID] = value; }
            }
#endregion CalendarID
 #region Type
		            /// <summary>
		            /// Holds the EventType as a plain int; compare against a cast, as NewRecord
		            /// does with (int)EventType.None.
		            /// </summary>
		            public System.Int32 Type {
                get { return GetValue<System.Int32>(TypedTable.colType);  }
                set { this[TypedTable.colType] = value; }
            }
#endregion Type
 #region StartDate
		            /// <summary>
		            /// NewRecord assigns StartDate and EndDate together; these setters do not keep
		            /// EndDate after StartDate.
		            /// </summary>
		            public System.DateTime StartDate {
                get { return GetValue<System.DateTime>(TypedTable.colStartDate);  }
                set { this[TypedTable.colStartDate] = value; }
            }
#endregion StartDate
 #region EndDate
		            public System.DateTime EndDate {
                get { return GetValue<System.DateTime>(TypedTable.colEndDate);  }
                set { this[TypedTable.colEndDate] = value; }
            }
#endregion EndDate
 #region AllDay
		            /// <summary>
		            /// Reads false on new rows through the column default.
		            /// </summary>
		            public System.Boolean AllDay {
                get { return GetValue<System.Boolean>(TypedTable.colAllDay);  }
                set { this[TypedTable.colAllDay] = value; }
            }
#endregion AllDay
 #region Subject
		            /// <summary>
		            /// ValidateActivity requires a non-empty Subject when CalendarActivityList's
		            /// IsDesc returns true for the row's ActivityID.
		            /// </summary>
		            public System.String Subject {
                get { return GetValue<System.String>(TypedTable.colSubject);  }
                set { this[TypedTable.colSubject] = value; }
            }
#endregion Subject
 #region Location
		            public System.String Location {
                get { return GetValue<System.String>(TypedTable.colLocation);  }
                set { this[TypedTable.colLocation] = value; }
            }
#endregion Location
 #region Description
		            public System.String Description {
                get { return GetValue<System.String>(TypedTable.colDescription);  }
                set { this[TypedTable.colDescription] = value; }
            }
#endregion Description
 #region Status
		            /// <summary>
		            /// Stores a StatusType cast to int.
		            /// </summary>
		            public System.Int32 Status {
                get { return GetValue<System.Int32>(TypedTable.colStatus);  }
                set { this[TypedTable.colStatus] = value; }
            }
#endregion Status
 #region Label
		            /// <summary>
		            /// IsOrder and Validate compare this value against EventLabelType members.
		            /// </summary>
		            public System.Int32 Label {
                get { return GetValue<System.Int32>(TypedTable.colLabel);  }
                set { this[TypedTable.colLabel] = value; }
            }
#endregion Label
 #region ResourceIDs
		            /// <summary>
		            /// FillResourcesXml overwrites this whole value, so edits made directly here
		            /// are replaced on its next call.
		            /// </summary>
		            public System.String ResourceIDs {
                get { return GetValue<System.String>(TypedTable.colResourceIDs);  }
                set { this[TypedTable.colResourceIDs] = value; }
            }
#endregion ResourceIDs
 #region ReccurenceInfo
		            public System.String ReccurenceInfo {
                get { return GetValue<System.String>(TypedTable.colReccurenceInfo);  }
                set { this[TypedTable.colReccurenceInfo] = value; }
            }
#endregion ReccurenceInfo
 #region ReminderInfo
		            public System.String ReminderInfo {
                get { return GetValue<System.String>(TypedTable.colReminderInfo);  }
                set { this[TypedTable.colReminderInfo] = value; }
            }
#endregion ReminderInfo
 #region AirplaneID
		            /// <summary>
		            /// FillResourcesXml maps this to an account id through the airplane lookup list
		            /// before adding it to ResourceIDs.
		            /// </summary>
		            public System.Int32 AirplaneID {
                get { return GetValue<System.Int32>(TypedTable.colAirplaneID);  }
                set { this[TypedTable.colAirplaneID] = value; }
            }
#endregion AirplaneID
 #region PilotAccountID
		            /// <summary>
		            /// Added to ResourceIDs as it is, after the airplane's account.
		            /// </summary>
		            public System.Int32 PilotAccountID {
                get { return GetValue<System.Int32>(TypedTable.colPilotAccountID);  }
                set { this[TypedTable.colPilotAccountID] = value; }
            }
#endregion PilotAccountID
 #region Pilot2AccountID
		            public System.Int32 Pilot2AccountID {
                get { return GetValue<System.Int32>(TypedTable.colPilot2AccountID);  }
                set { this[TypedTable.colPilot2AccountID] = value; }
            }
#endregion Pilot2AccountID
 #region ETE
		            public System.Int32 ETE {
                get { return GetValue<System.Int32>(TypedTable.colETE);  }
                set { this[TypedTable.colETE] = value; }
            }
#endregion ETE
 #region TakeoffCount
		            public System.Int32 TakeoffCount {
                get { return GetValue<System.Int32>(TypedTable.colTakeoffCount);  }
                set { this[TypedTable.colTakeoffCount] = value; }
            }
#endregion TakeoffCount
 #region IsAcro
		            public System.Boolean IsAcro {
                get { return GetValue<System.Boolean>(TypedTable.colIsAcro);  }
                set { this[TypedTable.colIsAcro] = value; }
            }
#endregion IsAcro
 #region RecordCreateDate
		            public System.DateTime RecordCreateDate {
                get { return GetValue<System.DateTime>(TypedTable.colRecordCreateDate);  }
                set { this[TypedTable.colRecordCreateDate] = value; }
            }
#endregion RecordCreateDate
 #region ExceedLimitsAirplane
		            public System.Boolean ExceedLimitsAirplane {
                get { return GetValue<System.Boolean>(TypedTable.colExceedLimitsAirplane);  }
                set { this[TypedTable.colExceedLimitsAirplane] = value; }
            }
#endregion ExceedLimitsAirplane
 #region ExceedLimitsLicence
		            public System.Boolean ExceedLimitsLicence {
                get { return GetValue<System.Boolean>(TypedTable.colExceedLimitsLicence);  }
                set { this[TypedTable.colExceedLimitsLicence] = value; }
            }
#endregion ExceedLimitsLicence
 #region ExceedLimitsAccount
		            public System.Boolean ExceedLimitsAccount {
                get { return GetValue<System.Boolean>(TypedTable.colExceedLimitsAccount);  }
                set { this[TypedTable.colExceedLimitsAccount] = value; }
            }
#endregion ExceedLimitsAccount
 #region IsConfirmed
		            /// <summary>
		            /// Setting this alone does not stamp ConfirmDate or ConfirmBy; SetConfirm must
		            /// run afterwards so SetFlagAudit can compare it with the original value.
		            /// </summary>
		            public System.Boolean IsConfirmed {
                get { return GetValue<System.Boolean>(TypedTable.colIsConfirmed);  }
                set { this[TypedTable.colIsConfirmed] = value; }
            }
#endregion IsConfirmed
 #region PublicityLevel
		            public System.Int32 PublicityLevel {
                get { return GetValue<System.Int32>(TypedTable.colPublicityLevel);  }
                set { this[TypedTable.colPublicityLevel] = value; }
            }
#endregion PublicityLevel
 #region IsSynchronized
		            public System.Boolean IsSynchronized {
                get { return GetValue<System.Boolean>(TypedTable.colIsSynchronized);  }
                set { this[TypedTable.colIsSynchronized] = value; }
            }
#endregion IsSynchronized
 #region CreateAccountID
		            public System.Int32 CreateAccountID {
                get { return GetValue<System.Int32>(TypedTable.colCreateAccountID);  }
                set { this[TypedTable.colCreateAccountID] = value; }
            }
#endregion CreateAccountID
 #region FooID
		            public System.Int32 FooID {
                get { return GetValue<System.Int32>(TypedTable.colFooID);  }
                set { this[TypedTable.colFooID] = value; }
            }
#endregion FooID
 #region SyncDateToFoo
		            public System.DateTime SyncDateToFoo {
                get { return GetValue<System.DateTime>(TypedTable.colSyncDateToFoo);  }
                set { this[TypedTable.colSyncDateToFoo] = value; }
            }
#endregion SyncDateToFoo
 #region SyncDateFromFoo
		            public System.DateTime SyncDateFromFoo {
                get { return GetValue<System.DateTime>(TypedTable.colSyncDateFromFoo);  }
                set { this[TypedTable.colSyncDateFromFoo] = value; }
            }
#endregion SyncDateFromFoo
 #region FooEditDate
		            public System.DateTime FooEditDate {
                get { return GetValue<System.DateTime>(TypedTable.colFooEditDate);  }
                set { this[TypedTable.colFooEditDate] = value; }
            }
#endregion FooEditDate
 #region RequireResourcesConfirmation
		            public System.Boolean RequireResourcesConfirmation {
                get { return GetValue<System.Boolean>(TypedTable.colRequireResourcesConfirmation);  }
                set { this[TypedTable.colRequireResourcesConfirmation] = value; }
            }
#endregion RequireResourcesConfirmation
 #region EnableResourcesSelfInsert
		            public System.Boolean EnableResourcesSelfInsert {
                get { return GetValue<System.Boolean>(TypedTable.colEnableResourcesSelfInsert);  }
                set { this[TypedTable.colEnableResourcesSelfInsert] = value; }
            }
#endregion EnableResourcesSelfInsert
 #region RelatedRecordId
		            public System.Int32 RelatedRecordId {
                get { return GetValue<System.Int32>(TypedTable.colRelatedRecordId);  }
                set { this[TypedTable.colRelatedRecordId] = value; }
            }
#endregion RelatedRecordId
 #region OrderState
		            public System.Int32 OrderState {
                get { return GetValue<System.Int32>(TypedTable.colOrderState);  }
                set { this[TypedTable.colOrderState] = value; }
            }
#endregion OrderState
 #region FlightOrderNumber
		            public System.String FlightOrderNumber {
                get { return GetValue<System.String>(TypedTable.colFlightOrderNumber);  }
                set { this[TypedTable.colFlightOrderNumber] = value; }
            }
#endregion FlightOrderNumber
 #region OrderIsPaid
		            public System.Boolean OrderIsPaid {
                get { return GetValue<System.Boolean>(TypedTable.colOrderIsPaid);  }
                set { this[TypedTable.colOrderIsPaid] = value; }
            }
#endregion OrderIsPaid
 #region IsRefused
		            /// <summary>
		            /// Same rule as IsConfirmed: SetRefuse stamps or clears RefuseDate and
		            /// RefuseBy.
		            /// </summary>
		            public System.Boolean IsRefused {
                get { return GetValue<System.Boolean>(TypedTable.colIsRefused);  }
                set { this[TypedTable.colIsRefused] = value; }
            }
#endregion IsRefused
 #region ActivityID
		            /// <summary>
		            /// On airplane reservations ValidateActivity reports zero as an error on the
		            /// column rather than throwing.
		            /// </summary>
		            public System.Int32 ActivityID {
                get { return GetValue<System.Int32>(TypedTable.colActivityID);  }
                set { this[TypedTable.colActivityID] = value; }
            }
#endregion ActivityID
 #region ConfirmBy
		            /// <summary>
		            /// Holds the login name passed to SetConfirm when the confirmation flag was
		            /// turned on, and DBNull after it is turned off.
		            /// </summary>
		            public System.String ConfirmBy {
                get { return GetValue<System.String>(TypedTable.colConfirmBy);  }
                set { this[TypedTable.colConfirmBy] = value; }
            }
#endregion ConfirmBy
 #region RefuseBy
		            public System.String RefuseBy {
                get { return GetValue<System.String>(TypedTable.colRefuseBy);  }
                set { this[TypedTable.colRefuseBy] = value; }
            }
#endregion RefuseBy
 #region ConfirmDate
		            /// <summary>
		            /// Stamped through DataUtility.NormalizeForOleDb.
		            /// </summary>
		            public System.DateTime ConfirmDate {
                get { return GetValue<System.DateTime>(TypedTable.colConfirmDate);  }
                set { this[TypedTable.colConfirmDate] = value; }
            }
#endregion ConfirmDate
 #region RefuseDate
		            public System.DateTime RefuseDate {
                get { return GetValue<System.DateTime>(TypedTable.colRefuseDate);  }
                set { this[TypedTable.colRefuseDate] = value; }
            }
#endregion RefuseDate
 #region RecordEditDate
		            public System.DateTime RecordEditDate {
                get { return GetValue<System.DateTime>(TypedTable.colRecordEditDate);  }
                set { this[TypedTable.colRecordEditDate] = value; }
            }
#endregion RecordEditDate
 #region RecordCreateBy
		            public System.String RecordCreateBy {
                get { return GetValue<System.String>(TypedTable.colRecordCreateBy);  }
                set { this[TypedTable.colRecordCreateBy] = value; }
            }
#endregion RecordCreateBy
 #region RecordEditBy
		            public System.String RecordEditBy {
                get { return GetValue<System.String>(TypedTable.colRecordEditBy);  }
                set { this[TypedTable.colRecordEditBy] = value; }
            }
#endregion RecordEditBy
 #region IsInternal
		            public System.Boolean IsInternal {
                get { return GetValue<System.Boolean>(TypedTable.colIsInternal);  }
                set { this[TypedTable.colIsInternal] = value; }
            }
#endregion IsInternal
 #region CustomColor
		            /// <summary>
		            /// Last column both in the field list and in the AddRange array.
		            /// </summary>
		            public System.String CustomColor {
                get { return GetValue<System.String>(TypedTable.colCustomColor);  }
                set { this[TypedTable.colCustomColor] = value; }
            }
#endregion CustomColor
    }
}
