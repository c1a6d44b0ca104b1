/*
 * Adds record creation, validation and audit stamping to the calendar table, plus resource and
 * order helpers to its row. NewRecord replaces any rows with a single new one. Validate adds
 * airplane-reservation checks on top of the base rules. SetConfirm and SetRefuse record who set a
 * flag and when.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using FO.Users;
using FO.Module_Lists;

namespace FO.Module_Calendar
{
	public partial class TableCalendar : TypedEntityDataTable<CalendarRow>
	{
		/// <summary>
		/// Clear() runs first, so afterwards the table holds only this row.
		/// </summary>
		public void NewRecord()
		{
			Clear();
			CalendarRow row = (CalendarRow) NewRow();
			Rows.Add(row);

			DateTime dt = DateTime.Now;
			row.StartDate = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
			row.EndDate = row.StartDate.AddHours(+1);

			row.RecordCreateDate = DataUtility.NormalizeForOleDb(DateTime.Now);
			row.Type = (int)EventType.None;
			row.Status = (int)StatusType.Busy;

			// current user account id
			if (User.Current.AccountId != 0)
			{
				row.CreateAccountID = User.Current.AccountId;
			}
		}


        public override void Validate()
        {
            base.Validate();

            // Reservation checks run only for the ReservationAirplane label; errors are recorded
            // on the columns rather than thrown.
            if (colLabel.GetValue<int>() == (int)EventLabelType.ReservationAirplane)
            {
                ValidateActivity();
                ValidateAirplaneReservation();
            }
        }

		public void ValidateAirplaneReservation()
		{
			if (EntityTypedRow.AirplaneID == 0)
			{
				colAirplaneID.Error = "err_reservationAirplaneId";
			}
		}

        public void ValidateActivity()
        {
			if (EntityTypedRow.ActivityID == 0)
			{
				colActivityID.Error = "err_reservationActivityId";
			}
            else if (GlobalLists.CalendarActivityList.TableList.IsDesc(EntityTypedRow.ActivityID) && string.IsNullOrEmpty(EntityTypedRow.Subject))
			{
                colSubject.Error = "err_reservationSubject";
			}
        }

        public void SetConfirm(string loginName)
		{
            SetConfirm(EntityTypedRow, loginName);
        }

        public void SetConfirm(CalendarRow row, string loginName)
		{
			SetFlagAudit(row, colIsConfirmed, colConfirmDate, colConfirmBy, loginName);
		}

        public void SetRefuse(string loginName)
        {
            SetRefuse(EntityTypedRow, loginName);
        }

        public void SetRefuse(CalendarRow row, string loginName)
        {
            SetFlagAudit(row, colIsRefused, colRefuseDate, colRefuseBy, loginName);
        }

        /// <summary>
        /// Stamps only on a real change: on a Modified row, original false and current true writes
        /// now and loginName, and original true and current false writes DBNull to both. An Added
        /// row is stamped from its current flag. An Unchanged row, or a Modified one whose flag
        /// kept its value, is left alone.
        /// </summary>
        public void SetFlagAudit(DataRow row, DataColumn colFlag, DataColumn colAuditDate, DataColumn colAuditUser, string loginName)
        {
            // nastavit hodnotu potvrzeno, datum potvrzeni a uzivatele, podle toho zda byl priznak zmenen

            bool changed = false;
            bool myflags = DataUtility.ConvertField<bool>(row, colFlag);

            if (row.RowState == DataRowState.Modified && row.HasVersion(DataRowVersion.Original))
            {
                bool flags = DataUtility.ConvertField<bool>(row, colFlag, DataRowVersion.Original);
                changed = (flags != myflags);
            }

            if (changed || row.RowState == DataRowState.Added)
            {
                if (myflags)
                {
                    // potvrdil
                    row[colAuditDate] = DataUtility.NormalizeForOleDb(DateTime.Now);
                    row[colAuditUser] = loginName;
                }
                else
                {
                    // zrusil potvrzeni
					row[colAuditDate] = System.DBNull.Value;
                    row[colAuditUser] = System.DBNull.Value;
                }
            }
        }

 
	}

    public partial class CalendarRow
    {
        /// <summary>
        /// True only for the OrderFlight label.
        /// </summary>
        public bool IsOrder
        {
            get { return (Label == (int) EventLabelType.OrderFlight); }
        }

        /// <summary>
        /// The airplane goes first, as its account id from the airplane lookup, then the pilot
        /// account; with neither set, ResourceIDs becomes null instead of an empty list.
        /// </summary>
        public void FillResourcesXml()
        {
            List<int> resourceIds = new List<int>();

            if (AirplaneID != 0)
            {
                int accountId = GlobalLists.AirplaneLookupList.TableAirplanes.GetAccountIdByAirplaneId(AirplaneID);
                resourceIds.Add(accountId);
            }

            if (PilotAccountID != 0)
            {
                resourceIds.Add(PilotAccountID);
            }

            if (resourceIds.Count > 0)
            {
                ResourceIDs = CalendarHelper.GetResourcesXml(resourceIds);
            }
            else
            {
                ResourceIDs = null;
            }
        }
    }
}
