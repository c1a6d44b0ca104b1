/*
 * Holds one maintenance requirement in a single dataset with its items and future items, linked by
 * relations on the requirement ID. Loading, saving and deleting go through a data manager. Saving
 * stamps audit columns, normalizes the header, persists the data and then reloads from the stored
 * ID. Items can be rebuilt from the selected rows of an aggregates report for one airplane, or
 * added one at a time. New child rows hang off the header's EntityRow, so NewEntity or LoadEntity
 * must run before any import or add.
 */
using System;
using System.Linq;
using FO.Data;
using System.Data;
using FO.Module_Accounts;
using FO.Users;

namespace FO.Module_Camo
{
    public class EntityMaintenanceRequirement : EntityDataSet
    {
        /// <summary>
        /// One data manager per entity instance does all the database loading, saving and deleting
        /// for this dataset.
        /// </summary>
        private DataManagerMaintenanceReq _dm = new DataManagerMaintenanceReq();

        public EntityMaintenanceRequirement()
        {
            this.TableRequirement = new TableMaintenanceRequirement();
            this.TableRequirementItems = new TableMaintenanceRequirementItem();
            this.TableRequirementFutureItems = new TableMaintenanceRequirementFutureItem();
            this.Tables.Add(this.TableRequirement);
            this.Tables.Add(this.TableRequirementItems);
            this.Tables.Add(this.TableRequirementFutureItems);

            // Both relations key child rows on the header's requirement ID, so the header table
            // must already be in Tables, and every child row needs a matching header row.
            this.Relations.Add("RequirementToItem", this.TableRequirement.colMaintenanceRequirementID, this.TableRequirementItems.colMaintenanceRequirementID);
            this.Relations.Add("RequirementToFutureItem", this.TableRequirement.colMaintenanceRequirementID, this.TableRequirementFutureItems.colMaintenanceRequirementID);
        }

        public TableMaintenanceRequirement TableRequirement { get; private set; }
        public TableMaintenanceRequirementItem TableRequirementItems { get; private set; }
        public TableMaintenanceRequirementFutureItem TableRequirementFutureItems { get; private set; }

        #region EntityDataSet
        public override void NewEntity()
        {
            this.Clear();
            this.TableRequirement.NewRecord();
        }

        public override EntityDataSet CopyEntity()
        {
            // The copy calls NewEntity first so it has its own header row, and the child rows are
            // attached to that new row rather than to this entity's header.
            EntityMaintenanceRequirement copy = new EntityMaintenanceRequirement();
            copy.NewEntity();
            copy.TableRequirement.CopyFromEntityTable(this.TableRequirement);
            copy.TableRequirementItems.CopyAllRows(this.TableRequirementItems, copy.TableRequirement.EntityRow);
            copy.TableRequirementFutureItems.CopyAllRows(this.TableRequirementFutureItems, copy.TableRequirement.EntityRow);
            return copy;
        }

        public override void LoadEntity(int id)
        {
            // Clearing first keeps rows from a previously loaded requirement from mixing with the
            // newly loaded one.
            this.Clear();
            this._dm.LoadMaintenanceRequirement(this, id);
        }

        public override void SaveEntity()
        {
            // Audit stamping and normalization touch only the header table; item tables are saved
            // as they are.
            EntityDataTableStdColumns.SetAuditColumns(this.TableRequirement, User.Current.UserName);
            DataUtility.NormalizeDataColumns(this.TableRequirement);

            this._dm.SaveMaintenanceRequirement(this);
            // Reloading by the ID read back from the header replaces the in-memory rows with the
            // stored state, which relies on the save leaving the ID in the header row.
            this.LoadEntity(this.TableRequirement.colMaintenanceRequirementID.GetValue<int>());
        }

        public override void DeleteEntity()
        {
            _dm.DeleteMaintenanceRequirement(this);
        }
        #endregion
        public void LoadAirplane(int airplaneId)
        {
            EntityAirplane airplane = new EntityAirplane();
            airplane.LoadByAirplaneId(airplaneId, AirplaneLoadingComplexity.All);
            this.TableRequirement.LoadAirplane(airplane);
        }

        public void ImportAggregates(TableAggregatesReport tbl, int airplaneId)
        {
            //1. delete all rows from TableRequirementItems
            this.TableRequirementItems.UndeletedRows().ToList().ForEach(r=>r.Delete());
            //2. import the rows, set order

            int order = 1;
            // Only report rows that are selected and belong to the given airplane are copied, and
            // order numbers restart at 1 in report order, so three matching rows get 1, 2 and 3.
            foreach (DataRow rowSource in tbl.UndeletedRows()
                .Where(r => r.Field<bool>(tbl.colIsSelected) && r.Field<int>(tbl.colAirplaneID)==airplaneId))
            {
                // The row is created as a child of the header and added to the table before its
                // fields are filled.
                DataRow rowTarget = this.TableRequirementItems.NewChildRow(this.TableRequirement.EntityRow);
                TableRequirementItems.Rows.Add(rowTarget);
                rowTarget[this.TableRequirementItems.colOrderNumber] = order++;
                rowTarget[this.TableRequirementItems.colName] = rowSource[tbl.colRestrictionName];
                rowTarget[this.TableRequirementItems.colAirplaneToAggregateID] = rowSource[tbl.colAirplaneToAggregateID];
                rowTarget[this.TableRequirementItems.colAggregateActivityID] = rowSource[tbl.colAggregateActivityID];
                rowTarget[this.TableRequirementItems.colAggregateKindID] = rowSource[tbl.colAirplaneAggregateKindID];
                rowTarget[this.TableRequirementItems.colBasedOnDocument] = rowSource[tbl.colBasedOnDocument];
                rowTarget[this.TableRequirementItems.colOrderedByDocument] = rowSource[tbl.colOrderedByDocument];
                rowTarget[this.TableRequirementItems.colJobCardID] = rowSource[tbl.colJobCardID];
                rowTarget[this.TableRequirementItems.colIsCritical] = rowSource[tbl.colIsCritical];
                // ExecutedBy is written only when the maintenance sheet number is non-empty;
                // otherwise the column keeps its default.
                string sheet=DataUtility.ConvertField<string>(rowSource, tbl.colMaintenanceSheetNumber);
                if(!String.IsNullOrEmpty(sheet))
                    rowTarget[this.TableRequirementItems.colExecutedBy] = sheet;
            }
        }

        public void ImportFutureItems(TableAggregatesReport tbl)
        {
            //1. delete all rows from TableRequirementFutureItem
            this.TableRequirementFutureItems.UndeletedRows().ToList().ForEach(r => r.Delete());

            // Old future items are deleted first, so the import replaces the list rather than
            // appending to it.
            this.TableRequirementFutureItems.ImportItems(tbl, this.TableRequirement.EntityRow);
        }

        public DataRow AddNewItem()
        {
            DataRow row = TableRequirementItems.NewChildRow(this.TableRequirement.EntityRow);
            TableRequirementItems.Rows.Add(row);
            // Max runs over undeleted rows including the just-added row, whose null order is
            // ignored by Max on int?; orders 1, 2 and 5 give 6, and no numbered rows gives 0 + 1 =
            // 1.
            int maxOrder = TableRequirementItems.UndeletedRows().Max(r => r.Field<int?>("OrderNumber")) ?? 0;
            row[TableRequirementItems.colOrderNumber] = maxOrder + 1;
            return row;
        }

        public DataRow AddNewFutureItem()
        {
            DataRow row = TableRequirementFutureItems.NewChildRow(this.TableRequirement.EntityRow);
            TableRequirementFutureItems.Rows.Add(row);
            int maxOrder = TableRequirementFutureItems.UndeletedRows().Max(r => r.Field<int?>("OrderNumber")) ?? 0;
            row[TableRequirementFutureItems.colOrderNumber] = maxOrder + 1;
            return row;
        }

        /// <summary>
        /// Only the base checks and the header table are validated here; item rows get no
        /// validation in this method.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            this.TableRequirement.Validate();
        }
    }
}
