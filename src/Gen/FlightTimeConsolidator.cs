using System;
using System.Data;
using FO.Data;

namespace FO.Gen
{
	/// <summary>
	/// konsoliduje cas, aby datum letu nemelo vliv na vypocet doby letu
	/// provadi se pri ulozeni zaznamu
	/// </summary>
	public static class FlightTimeConsolidator
	{
		/// <summary>
		/// Times are moved onto one fixed day so the flight date does not affect the computed
		/// duration.
		/// </summary>
		public static readonly DateTime REFERENCE_DATE = new DateTime(100, 1, 1);

		public static void ConsolidateTimes(EntityDataColumn atdCol, EntityDataColumn ataCol)
		{
			DateTime atd = atdCol.GetValue<DateTime>();
			DateTime ata = ataCol.GetValue<DateTime>();
			atd = new DateTime(REFERENCE_DATE.Year, REFERENCE_DATE.Month, REFERENCE_DATE.Day, atd.Hour, atd.Minute, atd.Second);
			ata = new DateTime(REFERENCE_DATE.Year, REFERENCE_DATE.Month, REFERENCE_DATE.Day, ata.Hour, ata.Minute, ata.Second);
			// A landing clock time earlier than takeoff means the flight crossed midnight; a day
			// is added so the difference stays positive. Flights longer than 24 hours cannot be
			// represented.
			if (ata < atd)
			{
				// staci na letu o dvou ruznych dnech, je to pouze struktura datum - cas, takze staci pridat den
				// a tim je celkovy rozdil kladny
				ata = ata.AddDays(1);
			}

			// Null or DBNull columns are left empty; GetValue results for them are never written
			// back.
			if (atdCol.Value != null && atdCol.Value != DBNull.Value)
			{
				atdCol.SetValue(atd);
			}
			if (ataCol.Value != null && ataCol.Value != DBNull.Value)
			{
				ataCol.SetValue(ata);
			}
		}

		public static DateTime ConsolidateDateTime(EntityDataColumn col)
		{
			DateTime dt = DateTime.MinValue;
			if (col.Value != null && col.Value != DBNull.Value)
			{
				dt = col.GetValue<DateTime>();
				dt = ConsolidateDateTime(dt);
				col.SetValue(dt);
			}

			return dt;
		}

		public static DateTime ConsolidateDateTime(EntityDataColumn col, DataRow row)
		{
			DateTime dt = DateTime.MinValue;
			if (row[col] != null && row[col] != DBNull.Value)
			{
				dt = DataUtility.ConvertField<DateTime>(row, col);
				dt = ConsolidateDateTime(dt);
				row[col] = dt;
			}

			return dt;
		}

		public static DateTime ConsolidateDateTime(DateTime dt)
		{
			// Milliseconds are dropped along with the date.
			return new DateTime(REFERENCE_DATE.Year, REFERENCE_DATE.Month, REFERENCE_DATE.Day, dt.Hour, dt.Minute, dt.Second);
		}

		public static DateTime ConsolidateDateTime(int hours, int minutes, int seconds)
		{
			return new DateTime(REFERENCE_DATE.Year, REFERENCE_DATE.Month, REFERENCE_DATE.Day, hours, minutes, seconds);
		}

		public static DateTime JoinDateAndTime(DateTime dt, DateTime tm)
		{
			// Takes the date from the first argument and the clock time from the second, dropping
			// milliseconds.
			return new DateTime(dt.Year, dt.Month, dt.Day, tm.Hour, tm.Minute, tm.Second);
		}

		/// <summary>
		/// remove time part from datetime column
		/// </summary>
		public static DateTime RemoveTimePart(EntityDataColumn col)
		{
			DateTime dt = DateTime.MinValue;
			if (col.Value != null && col.Value != DBNull.Value)
			{
				dt = col.GetValue<DateTime>();
				dt = dt.Date;
				col.SetValue(dt);
			}

			return dt;
		}
	}
}
