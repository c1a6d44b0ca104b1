/*
 * Manages a price list made of one header table and its item table, linked by
 * FlightOrderPriceListID, and sends loading, saving, deleting and the duplicate check through a
 * data manager. Copying builds a new entity flagged IsCopy, so that its first save duplicates the
 * voucher image. Saving then reloads by ID, which clears the flag.
 */
using FO.Data;
using FO.Utility;
using System.Data;
using FO.Module_Orders;

namespace FO.Module_MainBooks
{
    public class EntityFlightOrderPriceList :  EntityDataSet
    {
        /// <summary>
        /// Объект является копией.
        /// </summary>
        public bool IsCopy { get; private set; }

        #region Таблицы

        public TableFlightOrderPriceList			TablePriceList { get; private set; }
        public TableFlightOrderPriceListItem			TableItems{ get; private set; }

        #endregion

        #region Зависимости

        public DataRelation					RelPriceListToItems{ get; private set; }			

        #endregion

        /// <summary>
        /// Each entity owns its own data manager instance, used by every load, save, delete and
        /// validation call below.
        /// </summary>
        private DataManagerFlightOrderPriceList _dm = new DataManagerFlightOrderPriceList();

        public EntityFlightOrderPriceList()
        {
            //Таблицы
            TablePriceList = new TableFlightOrderPriceList();
            TableItems = new TableFlightOrderPriceListItem();

            Tables.Add(TablePriceList);
            Tables.Add(TableItems);

            //Зависимости
            RelPriceListToItems = Relations.Add("RelPriceListToItems",
                TablePriceList.colFlightOrderPriceListID, TableItems.colFlightOrderPriceListID);
        }

        /// <summary>
        /// Получить объект.
        /// </summary>
        /// <param name="airplaneTypeId"></param>
        /// <returns></returns>
        public static EntityFlightOrderPriceList GetForAirplaneType(int airplaneTypeId)
        {
            EntityFlightOrderPriceList ent = new EntityFlightOrderPriceList();
            ent.LoadByAirplaneType(airplaneTypeId);
            return ent;
        }

        public override void NewEntity()
        {
            Clear();
            TablePriceList.NewRecord();
        }

        public override EntityDataSet CopyEntity()
        {
            var copy = new EntityFlightOrderPriceList();
            copy.NewEntity();

            copy.TablePriceList.CopyFromEntityTable(TablePriceList);
            // Items are copied after the header record exists, because they are attached to
            // copy.TablePriceList.EntityRow as their parent.
            copy.TableItems.CopyAllRows(TableItems, copy.TablePriceList.EntityRow);

            // Set last, so that SaveEntity on the copy calls CopyImages before saving.
            copy.IsCopy = true;

            return copy;
        }

        public override void LoadEntity(int id)
        {
            Clear();
            // Loading resets IsCopy, so after SaveEntity reloads, a later save no longer copies
            // images.
            IsCopy = false;
            _dm.LoadPriceList(this, id);
        }

        public void LoadByAirplaneType(int airplaneTypeId)
        {
            Clear();
            _dm.LoadPriceListByAirplaneType(this, airplaneTypeId);
        }

        public override void SaveEntity()
        {
            // Unused images of the header row are removed before the copy check. The ID for the
            // reload is read from the header row after SavePriceList returns.
            ImageStoreManager.RemoveEnityUnusedImage(TablePriceList.EntityRow,
                TablePriceList.colVoucherImage.ColumnName);
            if (IsCopy)
            {
               TablePriceList.CopyImages();
            }
            _dm.SavePriceList(this);
            LoadEntity(TablePriceList.colFlightOrderPriceListID.GetValue<int>());            
        }        
		
        public override void DeleteEntity()
        {
            // The image is deleted only after the database row, so the image is kept if the
            // delete fails.
            var voucherImage = TablePriceList.colVoucherImage.GetValue<string>();
            _dm.DeletePriceList(this);
            ImageStoreManager.DeleteImage(voucherImage);
        }

        public override void Validate()
        {
            base.Validate();
            TablePriceList.Validate();

            //Уже есть описание для этого типа ВС
            if (_dm.PriceListForTypeExists(TablePriceList.colAirplaneTypeID.GetValue<int>()
            	                             ,TablePriceList.colFlightOrderPriceListID.GetValue<int>()))
            {
                // PriceListForTypeExists receives both the airplane type and this list's ID. When
                // it reports true, the error key is added to BusinessErrors, alongside any column
                // errors from the table.
                BusinessErrors.Add("err_flightOrderPriceList_priceListForTypeAlreadyExists");
            }
        }

        /// <summary>
        /// Добавить новый элемент описания.
        /// </summary>
        /// <returns></returns>
        public DataRow AddNewItem()
        {
            // Order numbers continue from the highest among current items. With OrderNum 1, 2 and
            // 5 the new row gets 6, and with no items it gets 1 because GetMaxOrder returns 0.
            var maxOrder = TableItems.GetMaxOrder();
            var row = TableItems.NewChildRow(TablePriceList.EntityRow);
            TableItems.Rows.Add(row);
            row[TableItems.colOrderNum] = maxOrder + 1;
            row[TableItems.colName] = Module_Orders.Resources.err_flightOrder_priceListItem_defaultName;
            return row;
        }
    }
}
