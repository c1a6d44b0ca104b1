/*
 * Holds landing counts per flight date and finds the date by which the newest flights reach a
 * required number of landings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_MainBooks
{
	public class LandingsCountResult 
	{
		public List<LandingsCountItem> List { get; private set;	}

		public int TotalLandingsCount { get { return List.Sum(i => i.LandingsCount); } }

		
		public LandingsCountResult()
		{
			List = new List<LandingsCountItem>();
		}


		public void AddRange(DataTable tbl)
		{
			// The count is read from the TakeoffCount column.
			List.AddRange(tbl.AsEnumerable().Select(r => new LandingsCountItem {FlightDate = r.ConvertField<DateTime>("FlightDate"), LandingsCount = r.ConvertField<int>("TakeoffCount") }));
		}


		public DateTime GetLastValidFlightDate(int landingsCount)
		{
			var result = DateTime.MinValue;

			// Returns DateTime.MinValue when all dates together hold fewer landings than required.
			if(TotalLandingsCount < landingsCount)
				return result;

			// Rows with the same date are merged first. For example, 5 Mar:2, 3 Mar:1, 1 Mar:4
			// with landingsCount 3 gives a running sum of 2, then 3, which returns 3 Mar.
			var items = List.GroupBy(i => i.FlightDate)
							.OrderByDescending(g => g.Key)
							.Select(g => new LandingsCountItem { FlightDate = g.Key, LandingsCount = g.Sum(i => i.LandingsCount) })
							.OrderByDescending(ii => ii.FlightDate)
							.ToArray();

			int sum = 0;
			foreach(var ch in items) {
				sum += ch.LandingsCount;

				if(sum >= landingsCount) {
					result = ch.FlightDate;
					break;
				}
			}

			return result;
		}
	}


	public class LandingsCountItem
	{
		public DateTime FlightDate { get; set; }

		public int LandingsCount { get; set; }
	}
}
