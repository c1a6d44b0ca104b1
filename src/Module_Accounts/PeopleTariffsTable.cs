/*
 * Stores a person's flight tariffs, one row per airplane and optional date limit, with rates and
 * coefficients copied from an airplane tariff. GetTariffCodeForAirplane picks the tariff that
 * applies on a flight date. AirplaneTariffExists catches a second row with the same airplane and
 * limit. ConsolidatePaymentAccountID fills in rows that have no payer. Throughout, a DateLimit
 * that reads as DateTime.MinValue means the tariff is not limited, and deleted rows are filtered
 * out first because ADO.NET throws when current values of a deleted row are read.
 */
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Accounts {
	public class PeopleTariffsTable :
		EntityDataTable {
		public const string TABLE_NAME = "tblPeopleToTariff";

		public readonly EntityDataColumnAutoIncrement colPeopleToTariffID = new EntityDataColumnAutoIncrement("PeopleToTariffID");
		public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int)) { Copy = false };
		public readonly EntityDataColumn colAirplaneID = new EntityDataColumn("AirplaneID", typeof(int));
		public readonly EntityDataColumn colTariffCode = new EntityDataColumn("TariffCode", typeof(string));
		/// <summary>
		/// Every rate, coefficient and the solo flag start at 0 or false, so a new row has defined
		/// values before a tariff is copied in.
		/// </summary>
		public readonly EntityDataColumn colPerHour = new EntityDataColumn("PerHour", typeof(decimal)) { DefaultValue = 0, IsComputed = true };
		public readonly EntityDataColumn colPerStart = new EntityDataColumn("PerStart", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colPerWinch = new EntityDataColumn("PerWinch", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colPerEngineHour = new EntityDataColumn("PerEngineHour", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colPerParaDrop = new EntityDataColumn("PerParaDrop", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colPerInstructorHour = new EntityDataColumn("PerInstructorHour", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};

		public readonly EntityDataColumn colPerInstructorStart = new EntityDataColumn("PerInstructorStart", typeof(decimal)) {
			DefaultValue = 0, IsComputed = true
		};

		public readonly EntityDataColumn colParadropCoefficient = new EntityDataColumn("ParadropCoefficient", typeof(double)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colTowCoefficient = new EntityDataColumn("TowCoefficient", typeof(double)) {
			DefaultValue = 0, IsComputed = true
		};
		public readonly EntityDataColumn colPayInstructorForSolo = new EntityDataColumn("PayInstructorForSolo", typeof(bool)) {
			DefaultValue = false, IsComputed = true
		};

		public readonly EntityDataColumn colPerExaminatorHour = new EntityDataColumn("PerExaminatorHour",
			typeof(decimal)) {
				DefaultValue = 0, IsComputed = true
			};

		public readonly EntityDataColumn colPerExaminatorStart = new EntityDataColumn("PerExaminatorStart",
			typeof(decimal)) {
				DefaultValue = 0, IsComputed = true
			};

		public readonly EntityDataColumn colPaymentAccountID = new EntityDataColumn("PaymentAccountID", typeof(int));
		
		public readonly EntityDataColumn colDateLimit = new EntityDataColumn("DateLimit", typeof(System.DateTime));

		public PeopleTariffsTable() {
			Columns.AddRange(
				new[] {
					colPeopleToTariffID, colPeopleID, colAirplaneID,
					colTariffCode, colPerHour, colPerStart, colPerWinch, colPerEngineHour,
					colPerParaDrop, colPerInstructorHour, colPerInstructorStart,
					colParadropCoefficient, colTowCoefficient, colPayInstructorForSolo,
					colPerExaminatorHour, colPerExaminatorStart,
					colPaymentAccountID, colDateLimit
				}
			);
			TableName = TABLE_NAME;
		}

		/// <summary>
		/// Returns the undeleted tariff code for the airplane that either has no limit
		/// (DateLimit at MinValue) or is still valid on dt. With several matches the row with the
		/// earliest limit wins (no limit first), the row PeopleEntity.GetAccountIdToPayFlights takes
		/// the payer from. Returns null when none match.
		/// </summary>
		public string GetTariffCodeForAirplane(int airplaneId, System.DateTime dt) {
			// Example: dt is day 10 and rows are limited to day 5, to day 20, and not at all. The
			// day-5 row is dropped as expired. Sorting ascending puts MinValue first, so the
			// unlimited row's code is returned. Without that row, the day-20 code would be
			// returned.
			var q = from r in AsEnumerable()
				where r.RowState != DataRowState.Deleted
				      && r.Field<int>(colAirplaneID) == airplaneId
				      && (r.ConvertField<System.DateTime>(colDateLimit) == System.DateTime.MinValue ||
				          r.ConvertField<System.DateTime>(colDateLimit) >= dt)
				orderby r.ConvertField<System.DateTime>(colDateLimit)
				select r.Field<string>(colTariffCode);
			return q.FirstOrDefault();
		}

		/// <summary>
		/// The limit must match exactly, so two limits that differ only in time of day count as
		/// different. The row with id rowId is skipped so an edited row does not match itself.
		/// </summary>
		public bool AirplaneTariffExists(int airplaneId, System.DateTime dateLimit, int rowId) {
			int count = AsEnumerable().Where(r => r.RowState != DataRowState.Deleted &&
			                                      r.Field<int>(colAirplaneID) == airplaneId &&
			                                      r.ConvertField<System.DateTime>(colDateLimit) == dateLimit &&
			                                      r.Field<int>(colPeopleToTariffID) != rowId).Count();

			return count > 0;
		}

		/// <summary>
		/// Copies each column the two tables share by name, except the ids, airplane, tariff code
		/// and tariff name. The person row keeps its own key, airplane and code and takes only the
		/// template's rates. Template columns that this table lacks are skipped by the
		/// Columns.Contains test.
		/// </summary>
		public void CopyFromAirplaneTariff(AirplaneTariffRow tariff, DataRow destRow) {
			foreach (DataColumn column in tariff.Table.Columns) {
				if (column.ColumnName != "AirplaneToTariffID" && column.ColumnName != "AirplaneID" &&
				    column.ColumnName != "TariffCode" && column.ColumnName != "TariffName" &&
				    Columns.Contains(column.ColumnName)) {
					destRow[column.ColumnName] = tariff[column.ColumnName];
				}
			}
		}

		/// <summary>
		/// Rows whose payer reads as 0 get defaultAccountId, and rows with a payer keep it. Deleted
		/// rows are excluded because their fields cannot be written.
		/// </summary>
		public void ConsolidatePaymentAccountID(int defaultAccountId) {
			AsEnumerable().Where(r => r.RowState != DataRowState.Deleted).ToList()
				.ForEach(r => {
					         if (r.ConvertField<int>(colPaymentAccountID) == 0) {
						         r.SetField<int>(colPaymentAccountID, defaultAccountId);
					         }
				         });
		}

	    /// <summary>
	    /// True as soon as one undeleted row has a real limit, that is, one later than MinValue.
	    /// </summary>
	    public bool IsTimeLimitedTariff()
	    {
            var dt = this.UndeletedRows()
                .Where(r => r.ConvertField<System.DateTime>(colDateLimit) > System.DateTime.MinValue)
	                               .FirstOrDefault();

            return dt != null;


	    }
	}
}
