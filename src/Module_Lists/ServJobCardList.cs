/*
 * Lists service job cards in a plain DataTable with typed columns. GetCardNumber looks up a card's
 * number by its ID among the rows that are not deleted.
 */
namespace FO.Module_Lists {
    using System;
    using System.Data;
    using System.Linq;

    using FO.Data;
    public class ServJobCardList: DataTable {
        public readonly EntityDataColumn colServJobCardID = new EntityDataColumn("ServJobCardID", typeof(Int32));
        public readonly EntityDataColumn colCardNumber = new EntityDataColumn("CardNumber", typeof(string));
        public readonly EntityDataColumn colDescription = new EntityDataColumn("Description", typeof(string));
        public readonly EntityDataColumn colCardDate = new EntityDataColumn("CardDate", typeof(System.DateTime));
        public readonly EntityDataColumn colIsCanceled = new EntityDataColumn("IsCanceled", typeof(bool));
        public readonly EntityDataColumn colAirplaneTypeID = new EntityDataColumn("AirplaneTypeID", typeof(Int32));
        public readonly EntityDataColumn colAirplaneTypeSpec = new EntityDataColumn("AirplaneTypeSpec", typeof(string));

        public ServJobCardList() : base() {
            TableName = "tblServJobCard";
            Columns.AddRange(new DataColumn[] {colServJobCardID,
                    colCardNumber,
                    colDescription,
                    colCardDate,
                    colIsCanceled,
                    colAirplaneTypeID,
                    colAirplaneTypeSpec});
            
        }
        
        /// <summary>
        /// Return card number by specified id.
        /// </summary>
        /// <param name="id">identification</param>
        /// <returns>card number</returns>
        public string GetCardNumber(int id) {
            // Field<int> throws if an ID cell holds DBNull. If IDs repeat, the first matching row
            // wins. When no row matches, FirstOrDefault returns null for the string.
            var cardNumber = this.UndeletedRows().Where(
                (r) => r.Field<int>(colServJobCardID) == id).
                Select((r) => r.ConvertField<string>(colCardNumber)).FirstOrDefault();       

            return cardNumber;
        }

    }
}
