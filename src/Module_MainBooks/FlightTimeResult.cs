/*
 * Collects dated flight times and totals them. AddRange appends one item per table row, and
 * GetLastValidFlightDate walks backwards from the newest date until the summed time reaches a
 * required amount.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using FO.Data;


namespace FO.Module_MainBooks
{
	public class FlightTimeResult
	{
		public List<FlightTimeItem> List { get; private set; }
		public int TotalFlightTime
		{
			get
			{
				return List.Sum(i => i.FlightTime);
			}
		}

		public FlightTimeResult()
		{
			List = new List<FlightTimeItem>();
		}

		public void AddRange(System.Data.DataTable tbl, string timeField)
		{
		  // The date always comes from the "FlightDate" column, while the time column is chosen by
		  // the caller.
		  List.AddRange(

				tbl.AsEnumerable().
					Select(r => new FlightTimeItem() 
					{ 
						FlightDate = DataUtility.ConvertField<DateTime>(r, "FlightDate"),
						FlightTime = DataUtility.ConvertField<int>(r, timeField)
					}
			)
		  );
		}
	
		public DateTime GetLastValidFlightDate(int flightTime)
		{
			DateTime lastValidFlightDate = DateTime.MinValue;
			
			// When the whole list cannot reach the required time, DateTime.MinValue is returned.
			if (TotalFlightTime < flightTime)
				return lastValidFlightDate;

		  // Times are summed per date and sorted newest first, so several flights on one day count
		  // as one step.
		  FlightTimeItem[] list = (from i in List
				group i by i.FlightDate into g
					orderby g.Key descending
					select new FlightTimeItem() {FlightDate = g.Key, FlightTime = g.Sum(i => i.FlightTime)}).
		  		ToArray();
		  
			int total = 0;
		  
			foreach (FlightTimeItem item in list)
			{
				total += item.FlightTime;
				// Example: 10th = 3, 9th = 4, 8th = 5 and flightTime 6 give 3, then 7 ≥ 6, so the
				// 9th is returned.
				if (total >= flightTime)
				{
					lastValidFlightDate = item.FlightDate;
					break;
				}
			}

			return lastValidFlightDate;
		}
  }

  public class FlightTimeItem
  {
  	public DateTime FlightDate { get; set; }
		public int FlightTime { get; set; }
  }

}
