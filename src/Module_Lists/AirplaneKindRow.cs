/*
 * Gives AirplaneKindRow typed properties over the columns defined by AirplaneKindDataTable,
 * reading through GetValue and writing through the row indexer. It also resolves the row's Book
 * code to its book kind.
 */
using System.Data;

using FO.Data; 
using FO.Module_MainBooks;

namespace FO.Module_Lists
{
    public class AirplaneKindRow : TypedDataRow<AirplaneKindDataTable> 
    {
        public AirplaneKindRow(DataRowBuilder bld) : base(bld) { }


        #region Публичные свойства

        public int AirplaneKindID
        {
            get { return GetValue<int>(TypedTable.colAirplaneKindID); }
            set { this[TypedTable.colAirplaneKindID] = value; }
        }
        public string AirplaneKindName
        {
            get { return GetValue<string>(TypedTable.colAirplaneKindName); }
            set { this[TypedTable.colAirplaneKindName] = value; }
        }
        public string Book
        {
            get { return GetValue<string>(TypedTable.colBook); }
            set { this[TypedTable.colBook] = value; }
        }
        public bool IsSimulator
        {
            get { return GetValue<bool>(TypedTable.colIsSimulator); }
            set { this[TypedTable.colIsSimulator] = value; }
        }
        public bool IsBlock
        {
            get { return GetValue<bool>(TypedTable.colIsBlock); }
            set { this[TypedTable.colIsBlock] = value; }
        }

        public AirplaneKindMainBook GetMainBook()
        {
            // Delegates to FindByCode, so a Book that is null, empty or not one of the codes in
            // AirplaneKindMainBook makes this throw instead of returning null.
            return AirplaneKindMainBook.FindByCode(this.Book);
        }

        public int CategoryID
        {
            get { return GetValue<int>(TypedTable.colCategoryID); }
            set { this[TypedTable.colCategoryID] = value; }
        }
	    #endregion	
    }
}
