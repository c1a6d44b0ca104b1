/*
 * Keeps accounts whose lifetime overlaps the period: a row passes unless it ended before the
 * period began or started after it ended, and a null date counts as open.
 */
using System;

using FO.Data;

namespace FO.Module_Accounts {
	public class DataListLoaderAccountInPeriodFilter : DataListLoaderPeriodFilter {
		public const string FLD_ENDING_DATE	= "EndingDate";
		public const string FLD_START_DATE	= "InsertDate";

		public DataListLoaderAccountInPeriodFilter(DateTime dateFrom, DateTime dateTo) : base(FLD_ENDING_DATE, dateFrom, dateTo) {}

		public override string SQL {
			get {
				// Dates go in as named parameters rather than literals; FieldName is the
				// ending-date column passed to the base constructor.
				return string.Format(
					@"(({0} IS NULL OR {0} >= {1}) AND ({2} IS NULL OR {2} <= {3}))",
					FieldName, "@PERIOD_DATE_FROM", FLD_START_DATE, "@PERIOD_DATE_TO"
				);
			}
		}

		public override string ToString() {
			return string.Format(
				@"(({0} IS NULL OR {0} >= '{1}') AND ({2} IS NULL OR {2} <= '{3}'))",
				FieldName,	DateFrom.ToString(@"dd/MM/yyyy"), FLD_START_DATE, DateTo.ToString(@"dd/MM/yyy")
			);
		}
	}
}
