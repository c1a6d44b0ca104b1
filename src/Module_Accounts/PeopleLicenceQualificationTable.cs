/*
 * Holds the qualifications assigned to a person and decides whether each one has expired. Time
 * expiry compares ValidTo with a limit date. Right expiry runs the rule set stored on the
 * qualification type against an account. Each check can write its outcome into the row's flag
 * columns, and the computed IsExpired column combines the two flags. The account for the right
 * check is either passed in or found by walking parent relations up to a PeopleTable, directly or
 * through a PeopleLicenceTable.
 */
using System;
using System.Linq;
using System.Data;
using FO.Data;
using FO.Module_Lists;

namespace FO.Module_Accounts
{
    /// <summary>
    /// tabulka kvalifikací člověka (nastavených jakou kvalifikaci daný člověk má)
    /// </summary>
    public class PeopleLicenceQualificationTable : EntityDataTable
    {
        /// <summary>
        /// The caller supplies the table name and both key column names, so one set of columns can
        /// be stored under different table and key names; the fields colPrimaryKey and
        /// colForeignName keep pointing at the renamed columns.
        /// </summary>
        public PeopleLicenceQualificationTable(string tableName, string primaryKeyName, string foreignKeyName)
            : base()
        {
            this.TableName = tableName;
            this.colPrimaryKey.ColumnName = primaryKeyName;
            this.colForeignName.ColumnName = foreignKeyName;

            DataColumn[] columns = new DataColumn[] {
                this.colPrimaryKey,
                this.colForeignName,
                this.colQualificationTypeID,
                this.colValidTo,
                this.colIsTimeRestricted,
                this.colIsRightRestricted,
                this.colIsTimeExpired,
                this.colIsRightsExpired,
                this.colRightValidationResult,
                this.colIsExpired,
                this.colNote,
                this.colIsWarning,
            };
            this.Columns.AddRange(columns);
        }

        public readonly EntityDataColumnAutoIncrement colPrimaryKey = new EntityDataColumnAutoIncrement("PRIMARY_KEY");
        public readonly EntityDataColumn colForeignName = new EntityDataColumn("FOREIGN_KEY", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colQualificationTypeID = new EntityDataColumn("QualificationTypeID", typeof(int));
        public readonly EntityDataColumn colValidTo = new EntityDataColumn("ValidTo", typeof(DateTime));
        /// <summary>
        /// IsTimeRestricted defaults to true, so a new row is checked against ValidTo unless the
        /// flag is cleared.
        /// </summary>
        public readonly EntityDataColumn colIsTimeRestricted = new EntityDataColumn("IsTimeRestricted", typeof(bool)) { DefaultValue = true };
        public readonly EntityDataColumn colIsRightRestricted = new EntityDataColumn("IsRightRestricted", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsTimeExpired = new EntityDataColumn("IsTimeExpired", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colIsRightsExpired = new EntityDataColumn("IsRightsExpired", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colRightValidationResult = new EntityDataColumn("RightValidationResult", typeof(string));
        /// <summary>
        /// IsExpired is an ADO.NET expression over the two persisted flags, so it only changes when
        /// a validation runs with persist set. For example, IsTimeExpired false and IsRightsExpired
        /// true gives true.
        /// </summary>
        public readonly EntityDataColumn colIsExpired = new EntityDataColumn("IsExpired", typeof(bool)) { IsComputed = true, Expression = "(IsTimeExpired=true) OR (IsRightsExpired=true)" };
        public readonly EntityDataColumn colNote = new EntityDataColumn("Note", typeof(string));
        public readonly EntityDataColumn colIsWarning = new EntityDataColumn("IsWarning", typeof(bool)) { DefaultValue = true };

        /// <summary>
        /// Vlastnost vrátí nadřazenou tabulku osob (přímo nebo přes tabulku licencí).
        /// </summary>
        public PeopleTable PeopleTable
        {
            get
            {
                // Without any parent relation there is no route to the person, and the account
                // cannot be resolved.
                if (this.ParentRelations.Count == 0)
                {
                    return null;
                }

                // Takes the parent table of the first relation whose child columns include the
                // foreign-key column, or null if no relation matches.
                DataTable dataTable = this.ParentRelations
                    .Cast<DataRelation>()
                    .Where(r => r.ChildColumns.Contains(this.colForeignName))
                    .Select(r => r.ParentTable)
                    .FirstOrDefault();

                if (dataTable is PeopleTable)
                {
                    return dataTable as PeopleTable;
                }

                // If the parent is a licence table, climbs one more level through that table's
                // PeopleID relation; any other parent type ends in null.
                PeopleLicenceTable tblPeopleLicence = dataTable as PeopleLicenceTable;
                if (tblPeopleLicence == null)
                {
                    return null;
                }

                PeopleTable tblPeople = tblPeopleLicence.ParentRelations
                    .Cast<DataRelation>()
                    .Where(r => r.ChildColumns.Contains(tblPeopleLicence.colPeopleID))
                    .Select(r => r.ParentTable)
                    .FirstOrDefault() as PeopleTable;
                return tblPeople;
            }
        }

        /// <summary>
        /// Viz ValidateRightRestriction - bere se druhý kontrolní parametr, accountId, z nadřazené dátové tabulky.
        /// </summary>
        public bool ValidateQualification(DataRow row, DateTime dateLimit, bool persist = true)
        {
            // The time check runs first and, with persist, writes IsTimeExpired even when no
            // person table is found and the right check is skipped.
            bool timeValidationResult = this.ValidateTimeRestriction(row, dateLimit, persist);
            PeopleTable tblPeople = this.PeopleTable;
            if (tblPeople == null)
            {
                return timeValidationResult;
            }

            // The account ID comes from the AccountID column of the person table's EntityRow.
            int accountId = DataUtility.ConvertField<int>(tblPeople.EntityRow, tblPeople.colAccountID);
            bool rightValidationResult = ValidateRightRestriction(row, accountId, dateLimit, persist);

            // Both checks have already run, so both flags are persisted; the result is true only
            // when both passed.
            return timeValidationResult ? rightValidationResult : false;
        }

        /// <summary>
        /// Used when the caller already knows the account, which skips the parent-relation lookup.
        /// </summary>
        public bool ValidateQualification(DataRow row, int accountId, DateTime dateLimit, bool persist = true)
        {
            bool timeValidationResult = this.ValidateTimeRestriction(row, dateLimit, persist);
            bool rightValidationResult = ValidateRightRestriction(row, accountId, dateLimit, persist);
            return timeValidationResult ? rightValidationResult : false;
        }

        public bool ValidateTimeRestriction(DataRow row, DateTime dateLimit, bool persist = true)
        {
            // Field<bool> throws on DBNull, so IsTimeRestricted must hold a value, which its
            // default normally supplies.
            bool isTimeRestricted = row.Field<bool>(this.colIsTimeRestricted.ColumnName);
            bool isTimeExpired = false;
            if (isTimeRestricted)
            {
                DateTime validTo = DataUtility.ConvertField<DateTime>(row, this.colValidTo.ColumnName);
                // A ValidTo of DateTime.MinValue means no expiry date, so the qualification stays
                // valid. A ValidTo equal to dateLimit already counts as expired because the
                // comparison is <=.
                if (validTo != DateTime.MinValue)
                {
                    isTimeExpired = validTo <= dateLimit;
                }
            }

            // With persist false the row is left untouched and only the result is returned.
            if (persist)
            {
                row.SetField<bool>(this.colIsTimeExpired.ColumnName, isTimeExpired);
            }

            bool isValid = !isTimeExpired;
            return isValid;
        }

        public bool ValidateRightRestriction(DataRow row, int accountId, DateTime dateLimit, bool persist = true)
        {
            // Field<int> throws when QualificationTypeID is DBNull.
            int qualificationTypeID = row.Field<int>(this.colQualificationTypeID);
            return ValidateRightRestriction(row, accountId, qualificationTypeID, dateLimit, persist);
        }

        public bool ValidateRightRestriction(DataRow row, int accountId, int qualificationTypeID, DateTime dateLimit, bool persist = true)
        {
            DataRow qualificationTypeRow = GlobalLists.QualificationTypeList.TableList.FindQualificationTypeById(qualificationTypeID);
            // The result stays Empty when the type is unknown, is not right-restricted, or has a
            // blank definition. Whatever Empty reports as IsValid is then returned and persisted.
            QualificationRRCheckerResult rrCheckerResult = QualificationRRCheckerResult.Empty;

            if (qualificationTypeRow != null &&
                qualificationTypeRow.Field<bool>(GlobalLists.QualificationTypeList.TableList.colIsRightRestricted))
            {
                string definition = DataUtility.ConvertField<string>(qualificationTypeRow, GlobalLists.QualificationTypeList.TableList.colRightRestrictionDefinition);
                if (!string.IsNullOrEmpty(definition))
                {
                    // The stored definition is parsed from XML into checker parameters and
                    // evaluated for this account at dateLimit.
                    QualificationRRCheckerParam rrChecker = QualificationRRCheckerParam.LoadFromXml(definition);
                    rrCheckerResult = QualificationRightRestrictionChecker.Check(rrChecker, accountId, dateLimit);
                }
            }

            if (persist)
            {
                // IsRightsExpired stores the negation of the checker's validity, and the full
                // result is kept as XML next to it.
                row.SetField<bool>(this.colIsRightsExpired.ColumnName, !rrCheckerResult.IsValid);
                row.SetField<string>(this.colRightValidationResult.ColumnName, rrCheckerResult.GetXml());
            }

            return rrCheckerResult.IsValid;
        }
    }
}
