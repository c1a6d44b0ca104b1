/*
 * Tracks a person's yearly voluntary work duty: hours owed, hours completed and the amounts
 * derived from work activity, with the year as the lookup key. New rows take the year after the
 * latest existing row. ContainsYearInAnotherRow lets callers detect a second row for a year
 * already covered.
 */
using System.Data;
using System.Linq;
using System.Collections.Generic;

using FO.Data;

using FO.Module_Lists;

namespace FO.Module_Accounts {
	public class PeopleToWorkDutyTable :
		EntityDataTable {
		public const string TABLE_NAME = "tblPeopleToWorkDuty";

		public readonly EntityDataColumnAutoIncrement colPeopleWorkDutyID = new EntityDataColumnAutoIncrement("PeopleWorkDutyID");
		public readonly EntityDataColumn colPeopleID = new EntityDataColumn("PeopleID", typeof(int));
		public readonly EntityDataColumn colYear = new EntityDataColumn("Year", typeof(int));
		public readonly EntityDataColumn colVoluntaryHours = new EntityDataColumn("VoluntaryHours", typeof(decimal));
		public readonly EntityDataColumn colVoluntaryHoursCompleted = new EntityDataColumn("VoluntaryHoursCompleted", typeof(decimal));
		public readonly EntityDataColumn colWorkActivityAmountToPay = new EntityDataColumn("WorkActivityAmountToPay", typeof(decimal));
		public readonly EntityDataColumn colWorkActivityAmountToDebt = new EntityDataColumn("WorkActivityAmountToDebt", typeof(decimal));


		public PeopleToWorkDutyTable() {
			Columns.AddRange(
				new[] {colPeopleWorkDutyID, colPeopleID, colYear, colVoluntaryHours, colVoluntaryHoursCompleted, 
					colWorkActivityAmountToPay, colWorkActivityAmountToDebt}
			);
			TableName = TABLE_NAME;
		}

		/// <summary>
		/// Returns the value from the first undeleted row for that year, or 0 when no row has that
		/// year, since FirstOrDefault of a decimal is 0. GetVoluntaryHoursCompleted below works the
		/// same way.
		/// </summary>
		public decimal GetVoluntaryHours(int year)
		{
			return AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r.ConvertField<int>(colYear) == year)
				.Select(r => r.ConvertField<decimal>(colVoluntaryHours)).FirstOrDefault();
		}

		public decimal GetVoluntaryHoursCompleted(int year)
		{
			return AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && r.ConvertField<int>(colYear) == year)
				.Select(r => r.ConvertField<decimal>(colVoluntaryHoursCompleted)).FirstOrDefault();
		}

		public void InitNewWorkDutyRow(DataRow row, MemberTariffRow memberTariff = null)
		{
			// Example: with other rows for 2022 and 2023 the new row gets 2024. With no other rows
			// it takes the current economical period's year.
			int year = EconomicalPeriodManager.Current.Year;
			// The row itself is excluded by id, so initialising a row already in the table does
			// not count its own year.
			IEnumerable<int> year_q = AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && !object.Equals(r[colPeopleWorkDutyID], row[colPeopleWorkDutyID.ColumnName]))
				.Select(r => r.ConvertField<int>(colYear));
			if(year_q.Count() > 0)
			{
				year = year_q.Max() + 1;
			}
			row[colYear] = year;
			// All figures start at 0. When a member tariff is given, its annual duty then replaces
			// the hours owed.
			row[colVoluntaryHours] = 0;
			row[colVoluntaryHoursCompleted] = 0;
			row[colWorkActivityAmountToPay] = 0;
			row[colWorkActivityAmountToDebt] = 0;

			if(memberTariff != null)
			{
				row[colVoluntaryHours] = memberTariff.VoluntaryDutyAnnual;
			}
		}

		/// <summary>
		/// Excludes the row by id in the same way as InitNewWorkDutyRow, so a row being edited does
		/// not clash with itself.
		/// </summary>
		public bool ContainsYearInAnotherRow(int year, DataRow row)
		{
			int count = AsEnumerable().Where(r => r.RowState != DataRowState.Deleted && !object.Equals(r[colPeopleWorkDutyID], row[colPeopleWorkDutyID.ColumnName]) &&
				r.ConvertField<int>(colYear) == year).Count();

			return (count > 0);
		}
	}
}
