/*
 * Holds service order list rows in a DataTable named tblServOrder and answers number lookups by
 * order ID. GetOrderNumber and GetExternalNumber each scan the rows for one column.
 * GetCommonNumber combines the two to pick a single number.
 */
using System.Data;
using System.Linq;

using FO.Data; 


namespace FO.Module_Lists
{
    public class ServOrderListTable : DataTable
    {
        #region Публичные свойства

        public readonly EntityDataColumn colServOrderID = new EntityDataColumn("ServOrderID", typeof(int));
        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string));
        public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(string));
        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));
        public readonly EntityDataColumn colServOrderState = new EntityDataColumn("ServOrderState", typeof(int));
        public readonly EntityDataColumn colRegistration = new EntityDataColumn("Registration", typeof(string));
        #endregion

        public ServOrderListTable()
	{
            TableName = "tblServOrder";
            Columns.AddRange(new DataColumn[]{ 
		                               colServOrderID,
		                               colDocNumber,
                                        colExternalDocNumber,
		                               colSubject,
		                               colServOrderState,
		                               colRegistration

			                    });
	}

        /// <summary>
        /// Получить номер заявки.
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string GetOrderNumber(int orderId)
        {
            // Returns null when no row from UndeletedRows has the ID.
            return this.UndeletedRows().Where(r =>
                r.Field<int>(colServOrderID) == orderId).Select(r =>
                DataUtility.ConvertField<string>(r, colDocNumber)).FirstOrDefault();
        }

        /// <summary>
        /// Получить внешний номер заявки.
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string GetExternalNumber(int orderId)
        {
            // Same search as GetOrderNumber, but converts ExternalDocNumber, and is also null for
            // an absent ID.
            return this.UndeletedRows().Where(r =>
                r.Field<int>(colServOrderID) == orderId).Select(r =>
                DataUtility.ConvertField<string>(r, colExternalDocNumber)).FirstOrDefault();
        }

        /// <summary>
        /// Получить общий номер заявки.
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string GetCommonNumber(int orderId)
        {
            var docNumber = GetOrderNumber(orderId);
            var externalNumber = GetExternalNumber(orderId);
            // The external number wins whenever it is non-empty. DocNumber 12 with
            // ExternalDocNumber A-7 gives A-7, while an empty or null external number gives 12. An
            // unknown ID gives null from both lookups, so the result is null.
            if (!string.IsNullOrEmpty(externalNumber)) return externalNumber;
            return docNumber;
        }
    }
}
