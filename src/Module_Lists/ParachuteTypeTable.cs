/*
 * A typed table for parachute types and its row class. The row properties read and write through
 * the table's column fields.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FO.Data;

namespace FO.Module_Lists
{
	public class ParachuteTypeTable : TypedDataTable<ParachuteTypeRow>
	{		
		public const string TABLE_NAME = "tblParachuteType";
		
		public readonly DataColumn colParachuteTypeID = new DataColumn("ParachuteTypeID", typeof(int));
		public readonly DataColumn colParachuteName = new DataColumn("ParachuteName", typeof(string));
		public readonly DataColumn colDescription = new DataColumn("Description", typeof(string));
		
		
		public ParachuteTypeTable()
		{
			base.TableName = TABLE_NAME;
			
			var cols = new DataColumn []{
				colParachuteTypeID
				, colParachuteName
				, colDescription
			};
			
			this.Columns.AddRange(cols);			
		}

		/// <summary>
		/// Returns null when no row has this ID; the first match wins if IDs repeat.
		/// </summary>
		public ParachuteTypeRow GetParachute(int id)
		{
			return this.AsEnumerable().Cast<ParachuteTypeRow>().Where(r => r.ParachuteTypeID == id).FirstOrDefault();
		}

		/// <summary>
		/// Returns the name of the first row with this ID, or null when none exists.
		/// </summary>
		public string GetParachuteTypeName(int id)
		{
			return this.AsEnumerable().Cast<ParachuteTypeRow>().Where(r => r.ParachuteTypeID == id).Select(r => r.ParachuteName).FirstOrDefault();
		}
	}
		
	public class ParachuteTypeRow : TypedDataRow<ParachuteTypeTable>
	{
		public ParachuteTypeRow(DataRowBuilder bld) : base(bld) {}
	
		/// <summary>
		/// Reads through GetValue, so value conversion follows that helper rather than a raw cast.
		/// </summary>
		public int ParachuteTypeID {
			get { return base.GetValue<int>(base.TypedTable.colParachuteTypeID); }
			set { this[base.TypedTable.colParachuteTypeID] = value; }
		}

		public string ParachuteName {
			get { return base.GetValue<string>(base.TypedTable.colParachuteName); }
			set { this[base.TypedTable.colParachuteName] = value; }
		}

		public string Description {
			get { return base.GetValue<string>(base.TypedTable.colDescription); }
			set { this[base.TypedTable.colDescription] = value; }
		}
	}
}
