/*
 * Keeps aircraft kind records in a typed table of AirplaneKindRow, with a name, a book code,
 * simulator and block flags and a category ID, and answers lookups by kind ID. FindKind is the
 * single search path. GetKindName and GetCategoryId both call it and substitute a fallback when it
 * finds nothing.
 */
using System;
using System.Data;

using FO.Data;

namespace FO.Module_Lists
{
    public class AirplaneKindDataTable : TypedDataTable<AirplaneKindRow>
    {
        #region Names

        private const string TABLE_NAME = "tblAirplaneKind";

        #endregion

        #region Столбцы

        public readonly DataColumn colAirplaneKindID = new DataColumn("AirplaneKindID", typeof(int));
        public readonly DataColumn colAirplaneKindName = new DataColumn("AirplaneKindName", typeof(string));
        public readonly DataColumn colBook = new DataColumn("Book", typeof(string));
        /// <summary>
        /// New rows start with IsSimulator false, IsBlock true and CategoryID set to the generic
        /// category. That is the same value GetCategoryId returns for an unknown kind.
        /// </summary>
        public readonly DataColumn colIsSimulator = new DataColumn("IsSimulator", typeof(bool)){DefaultValue = false};
        public readonly DataColumn colIsBlock = new DataColumn("IsBlock", typeof(bool)){DefaultValue = true};
        public readonly DataColumn colCategoryID = new DataColumn("CategoryID", typeof(int))
        { DefaultValue = AircraftCategory.Generic.Id };

        #endregion

        public AirplaneKindDataTable()			
        {
            var columns = new DataColumn[]{colAirplaneKindID, colAirplaneKindName, 
                colBook, colIsSimulator, colIsBlock, colCategoryID };

            Columns.AddRange(columns);
            this.TableName = TABLE_NAME;
        }

        /// <summary>
        /// Поискать запись о виде ВС по ID.
        /// </summary>
        /// <param name="kindId"></param>
        /// <returns></returns>
        public AirplaneKindRow FindKind(int kindId)
        {
            // Builds a filter expression such as AirplaneKindID=5. DataTable.Select with only a
            // filter searches current rows, so deleted rows are skipped. The first match is
            // returned, or null when nothing matches.
            var filter = string.Format("{0}={1}", colAirplaneKindID.ColumnName, kindId);
            var rows = Select(filter);
            if (rows.Length > 0) return rows[0] as AirplaneKindRow;
            return null;
        }

        /// <summary>
        /// Получить наименование вида.
        /// </summary>
        /// <param name="kindId"></param>
        /// <returns></returns>
        public string GetKindName(int kindId)
        {
            var row = FindKind(kindId);
            if (row != null)
            {
                return row.AirplaneKindName;
            }
            else
            {
                // An unknown ID gives an empty string here, not null.
                return String.Empty;
            }
        }

        /// <summary>
        /// Получить ID категории.
        /// </summary>
        /// <param name="kindId"></param>
        /// <returns></returns>
        public int GetCategoryId(int kindId)
        {
            var row = FindKind(kindId);
            if (row != null)
            {
                return row.CategoryID;
            }
            else
            {
                return AircraftCategory.Generic.Id;
            }
        }

    }
}
