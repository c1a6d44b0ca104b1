/*
 * DataSet with a single flight-list table filled for a set of technical log book IDs. LoadFlights
 * clears the set and adds Eng- and Gld-prefixed copies of the shared columns. It then has
 * DataManagerTechnicalLogBook fill the table and copies each row's values from the prefixed set
 * that its Book value selects into the unprefixed columns. Finally it removes the prefixed columns
 * again. The prefixed columns therefore exist only during the load and the copy, and the report
 * sees the fixed schema. The order is required: SetCommonColumns reads the prefixed columns, and
 * adding them twice without removing them would throw on duplicate names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Module_Lists;
using FO.Data;

namespace FO.Module_MainBooks.Reports
{
	public class TlbFlightListDataSet : DataSet
	{
		public TlbFlightListTable TableFlightList { get; private set; }


		public TlbFlightListDataSet()
		{
			this.TableFlightList = new TlbFlightListTable();

			this.Tables.Add(this.TableFlightList);
		}


		public void LoadFlights(params int[] tlbIds)
		{
			// Clear removes rows only; the column set stays as it is.
			this.Clear();

			// The Eng/Gld columns are added before the load and removed after the copy, so they
			// live only for this call.
			this.TableFlightList.AddCommonColumns();

			DataManagerTechnicalLogBook dm = new DataManagerTechnicalLogBook();
			dm.LoadFlightList(TableFlightList, tlbIds);

			// Must run before DelCommonColumns, because it reads the prefixed columns.
			this.TableFlightList.SetCommonColumns();
			this.TableFlightList.DelCommonColumns();
		}
	}



	public class TlbFlightListTable : DataTable
	{
		public const string TABLE_NAME = "TlbFlightListTable";
		
		#region Columns
		
		public readonly DataColumn colTechnicalLogBookID = new DataColumn("TechnicalLogBookID", typeof(int));
		public readonly DataColumn colTechnicalLogBookLegID = new DataColumn("TechnicalLogBookLegID", typeof(int));
		public readonly DataColumn colBook = new DataColumn("Book", typeof(string));
		public readonly DataColumn colBookNumber = new DataColumn("BookNumber", typeof(string));
		public readonly DataColumn colNote = new DataColumn("Note", typeof(string));
		public readonly DataColumn colAirplaneID = new DataColumn("AirplaneID", typeof(int));
		public readonly DataColumn colFlightDate = new DataColumn("FlightDate", typeof(DateTime));
		public readonly DataColumn colTakeoffPlace = new DataColumn("TakeoffPlace", typeof(string));
		public readonly DataColumn colLandingPlace = new DataColumn("LandingPlace", typeof(string));
		public readonly DataColumn colTakeoffCount = new DataColumn("TakeoffCount", typeof(int));
		public readonly DataColumn colATD = new DataColumn("ATD", typeof(DateTime));
		public readonly DataColumn colATA = new DataColumn("ATA", typeof(DateTime));
		public readonly DataColumn colATE = new DataColumn("ATE", typeof(int));
		public readonly DataColumn colATDBlock = new DataColumn("ATDBlock", typeof(DateTime));
		public readonly DataColumn colATABlock = new DataColumn("ATABlock", typeof(DateTime));
		public readonly DataColumn colATEBlock = new DataColumn("ATEBlock", typeof(int));
		public readonly DataColumn colAcroTime = new DataColumn("AcroTime", typeof(int));
		public readonly DataColumn colNightTime = new DataColumn("NightTime", typeof(int));
		public readonly DataColumn colIFRTime = new DataColumn("IFRTime", typeof(int));
		public readonly DataColumn colPilot1AccountID = new DataColumn("Pilot1AccountID", typeof(int));
		public readonly DataColumn colPilot2AccountID = new DataColumn("Pilot2AccountID", typeof(int));
		public readonly DataColumn colTaskName = new DataColumn("TaskName", typeof(string));

		#endregion

		public TlbFlightListTable()
		{		
			this.TableName = TABLE_NAME;
			
			this.Columns.AddRange(new DataColumn[] { 
				this.colTechnicalLogBookID,
				 this.colTechnicalLogBookLegID,
				 this.colBook,
				 this.colBookNumber,
				 this.colNote,
				 this.colAirplaneID,
				 this.colFlightDate,
				 this.colTakeoffPlace,
				 this.colLandingPlace,
				 this.colTakeoffCount,
				 this.colATD,
				 this.colATA,
				 this.colATE,
				 this.colATDBlock,
				 this.colATABlock,
				 this.colATEBlock,
				 this.colAcroTime,
				 this.colNightTime,
				 this.colIFRTime,
				 this.colPilot1AccountID,
				 this.colPilot2AccountID,
				 this.colTaskName });
			
			// Seventeen columns get Eng/Gld copies; the log book and leg IDs, Book, BookNumber and
			// Note have none.
			_commonCols = new DataColumn[] {
				this.colAirplaneID,
				this.colFlightDate,
				this.colTakeoffPlace,
				this.colLandingPlace,
				this.colTakeoffCount,
				this.colATD,
				this.colATA,
				this.colATE,
				this.colATDBlock,
				this.colATABlock,
				this.colATEBlock,
				this.colAcroTime,
				this.colNightTime,
				this.colIFRTime,
				this.colPilot1AccountID,
				this.colPilot2AccountID,
				this.colTaskName, 
			};
		}

		DataColumn[] _commonCols;
		private void AddBookColumns(IEnumerable<DataColumn> commonCols, string prefix)
		{
			foreach (DataColumn col in commonCols)
			{
				// For example, prefix "Eng" and column FlightDate give a DateTime column
				// "EngFlightDate"; adding a name that already exists throws
				// DuplicateNameException.
				DataColumn newCol = new DataColumn(string.Format("{0}{1}", prefix, col.ColumnName), col.DataType);
				this.Columns.Add(newCol);
			}			
		}

		private void DelBookColumns(IEnumerable<DataColumn> commonCols, string prefix)
		{
			foreach (DataColumn col in commonCols)
			{
				string cn = string.Format("{0}{1}", prefix, col.ColumnName);
				// Removing by a name that is not present throws ArgumentException, so each call
				// must follow a matching add.
				this.Columns.Remove(cn);
			}
		}
		
		public void AddCommonColumns()
		{
			AddBookColumns(_commonCols, "Eng");
			AddBookColumns(_commonCols, "Gld");
		}
		
		public void DelCommonColumns()
		{
			DelBookColumns(_commonCols, "Eng");
			DelBookColumns(_commonCols, "Gld");
		}
		
		/// <summary>
		/// Vyrovna podla Eng/gld flight
		/// </summary>
		public void SetCommonColumns()
		{
			foreach (DataRow row in this.Rows)
			{
				string book = DataUtility.ConvertField<string>(row, this.colBook);
				// Rows with a null or empty Book keep their unprefixed values unchanged.
				if (!string.IsNullOrEmpty(book))
				{
					// The glider book's code ("P") selects glider columns; any other book value
					// falls back to engine columns.
					string prefix = book == AirplaneKindMainBook.GliderBook.Code ? "Gld" : "Eng";

					// Every common column is overwritten from the chosen prefix. For example, a
					// glider row sets row["FlightDate"] from "GldFlightDate", copying DBNull as
					// well.
					foreach (DataColumn col in _commonCols)
					{
						string cn = string.Format("{0}{1}", prefix, col.ColumnName);
						row[col] = row[cn];
					}
				}
			}
		}
	}
}
