/*
 * Holds one service job card as a DataSet: a header row, its manuals, and a tree of items that
 * each have image rows, joined by three relations on the card and item IDs. NewEntity or
 * LoadEntity fills it, and CopyEntity builds a separate duplicate. SaveEntity writes through the
 * data manager and then reloads by ID, so after a save the tables hold freshly loaded rows rather
 * than the edited ones.
 */
using System.Data;
using System.Collections.Generic;
using FO.Data;

namespace FO.Module_Serv {
    public class EntityServJobCard : Data.EntityDataSet {

        #region Tables
        public TableServJobCard TableJobCard { get; private set; }
        public TableServJobCardItem TableItems { get; private set; }
        public TableServJobCardItemImg TableImages { get; private set; }
        public TableServJobCardManual TableManuals { get; private set; }
        #endregion

        #region Globals
		private DataManagerServJobCard _dm = new DataManagerServJobCard();
		private DataRelation _relJobCardToManuals;
		#endregion

		#region Construct
        public EntityServJobCard() {
            TableJobCard = new TableServJobCard();
            TableItems = new TableServJobCardItem();
            TableImages = new TableServJobCardItemImg();
            TableManuals = new TableServJobCardManual();
            Tables.Add(TableJobCard);
            Tables.Add(TableItems);
            Tables.Add(TableImages);
            Tables.Add(TableManuals);
            Relations.Add("JobCardToItems", TableJobCard.colServJobCardID, TableItems.colServJobCardID);
            // The manuals relation is kept in a field because CopyEntity copies manual rows along
            // it.
            _relJobCardToManuals = Relations.Add("JobCardToManuals", TableJobCard.colServJobCardID, TableManuals.colServJobCardID);
            Relations.Add("ItemToImages", TableItems.colServJobCardItemID, TableImages.colServJobCardItemID);
        }

        public override void NewEntity() {
            Clear();
            TableJobCard.NewRecord();
        }
        
        public override Data.EntityDataSet CopyEntity() {
            EntityServJobCard newDS = new EntityServJobCard();
            newDS.NewEntity();
            newDS.TableJobCard.CopyFromEntityTable(TableJobCard);
            newDS.RunWithSupenedRecalc(() => {
                // Items are copied before images so that the returned old-to-new item ID map can
                // point each copied image at its new item.
                Dictionary<int, int> map = newDS.TableItems.CopyFrom(TableItems, newDS.TableJobCard.EntityRow);
                newDS.TableImages.CopyFrom(TableImages, map);
                newDS.TableItems.SetImagesCount();
            });
            TableJobCard.EntityRow.CopyChildRows(_relJobCardToManuals, newDS.TableJobCard.EntityRow, newDS.TableManuals);
            newDS.TableItems.SetImagesCount();
            return newDS;
        }

        #endregion
        #region Data Access
		public override void LoadEntity(int id) {
			Clear();
			_dm.LoadJobCard(this, id);
            TableItems.SetImagesCount();
		}

        public override void SaveEntity() {
            TableJobCard.SetAuditColumns(Users.User.Current.UserName);
            
            // Deleted image rows still carry their stored names at this point, and the reload
            // below clears the tables, so their files are removed from the image store first.
            TableImages.RemoveDeletedImages();
            
            _dm.SaveJobCard(this);
            // The reload replaces every edited row, and the global job card list is refreshed
            // afterwards.
            LoadEntity(TableJobCard.colServJobCardID.GetValue<int>());
            Module_Lists.GlobalLists.ServJobCardList.Refresh();
        }

		public override void DeleteEntity() {
			_dm.DeleteJobCard(this);
            Module_Lists.GlobalLists.ServJobCardList.Refresh();
		}

        public DataRow NewManual() {
            return TableManuals.NewRecord(TableJobCard.EntityRow);
        }

        /// <summary>
        /// A parentId of 0 makes a top-level item; any other value nests it under the item with
        /// that ID.
        /// </summary>
        public DataRow NewItem(int parentId) {
            return TableItems.NewItem(TableJobCard.EntityRow, parentId);
        }

        public DataRow NewItemImage(DataRow rowItem, string imgName) {
            DataRow imgRow = TableImages.NewRecord(rowItem, imgName);
            return imgRow;
        }
        #endregion
    }
}
