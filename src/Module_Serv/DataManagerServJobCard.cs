/*
 * Loads and saves one service job card as a dataset of four tables: the card itself, its items,
 * its manuals, and the images that belong to items. Loading reads the card, its items and its
 * manuals by card ID, and then reads images through the IDs of the items just loaded. Saving and
 * deleting both run in a transaction and write all four tables through UpdateJobCard in one fixed
 * order.
 */
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FO.Data;

namespace FO.Module_Serv
{
	public class DataManagerServJobCard : DataManager
    {
        #region Loading
        public void LoadJobCard(EntityServJobCard ds, int id)
        {
            this.RunInDataContext(
                delegate(DataContext ctx)
                {
                    DataManagerServJobCard.LoadJobCard(ctx, ds, id);
                }
            );
        }

        /// <summary>
        /// Items must be filled before LoadChildTable runs, because images are matched to the item
        /// IDs already in TableItems; an item with no images adds no rows.
        /// </summary>
        public static void LoadJobCard(DataContext ctx, EntityServJobCard ds, int id)
        {
            ctx.LoadEntityTable(ds.TableJobCard, ds.TableJobCard.colServJobCardID, id);
            ctx.LoadEntityTable(ds.TableItems, ds.TableItems.colServJobCardID, id);
            ctx.LoadEntityTable(ds.TableManuals, ds.TableManuals.colServJobCardID, id);
            ctx.LoadChildTable(ds.TableItems, ds.TableItems.colServJobCardItemID, ds.TableImages, ds.TableImages.colServJobCardItemID);
        }
        #endregion

        #region Saving
        public void SaveJobCard(EntityServJobCard ds)
        {
            this.RunInDataContextTransaction(
                delegate(DataContext ctx)
                {
                    SaveJobCard(ctx, ds);
                }
            );
        }

        public void SaveJobCard(DataContext ctx, EntityServJobCard ds)
        {
            this.UpdateJobCard(ds, ctx);
        }

        public void DeleteJobCard(EntityServJobCard ds)
        {
            this.RunInDataContextTransaction(
                delegate(DataContext ctx)
                {
                    // The deletion is written by UpdateJobCard. The child tables go through the
                    // same update in the order shown; the files of the deleted images leave the
                    // image store.
                    ds.TableJobCard.EntityRow.Delete();
                    ds.TableImages.RemoveDeletedImages();
                    this.UpdateJobCard(ds, ctx);
                }
            );
        }

        /// <summary>
        /// The card table is written first and images last, after the items they belong to;
        /// DeleteJobCard and both SaveJobCard overloads rely on this order.
        /// </summary>
        public void UpdateJobCard(EntityServJobCard ds, DataContext ctx)
        {
            this.UpdateEntityTable(ds.TableJobCard, ds.TableJobCard.colServJobCardID, ctx.Conn, ctx.Trans, false);
            this.UpdateEntityTable(ds.TableItems, ds.TableItems.colServJobCardItemID, ctx.Conn, ctx.Trans, false);
            this.UpdateEntityTable(ds.TableManuals, ds.TableManuals.colServJobCardManualID, ctx.Conn, ctx.Trans, false);
            this.UpdateEntityTable(ds.TableImages, ds.TableImages.colServJobCardItemImgID, ctx.Conn, ctx.Trans, false);
        }
        #endregion

	}
}
