/*
 * A table of external moves named after the kind's main database table. Besides its own columns it
 * gets audit columns, period validation on DocDate, and locking. NewRecord resets the table to a
 * single row with a default date, VAT rate and move type. SetNewDocNumber then takes the next
 * number from the kind's receipt or issue line for the current economic period's year. Validate
 * flags a blank document number.
 */
using System;
using System.Collections.Generic;
using System.Data;

using FO.Data;
using FO.Gen;
using FO.Settings;

namespace FO.Module_FinancialEvidence
{
    public class ExternalMoveTable : EntityDataTable
    {
        /// <summary>
        /// Supplies the table name and the number-line managers.
        /// </summary>
        ExternalMoveKind _kind;

        public readonly EntityDataColumnAutoIncrement colMoveID = new EntityDataColumnAutoIncrement("MoveID");

        public readonly EntityDataColumn colDocNumber = new EntityDataColumn("DocNumber", typeof(string)) { Copy = false };

        public readonly EntityDataColumn colDocDate = new EntityDataColumn("DocDate", typeof(DateTime)) { Copy = false };

        public readonly EntityDataColumn colSubject = new EntityDataColumn("Subject", typeof(string));

        public readonly EntityDataColumn colAmount = new EntityDataColumn("Amount", typeof(decimal));

        public readonly EntityDataColumn colVATRate = new EntityDataColumn("VATRate", typeof(double));

        public readonly EntityDataColumn colNoVAT = new EntityDataColumn("NoVAT", typeof(bool)) { DefaultValue = false };

        public readonly EntityDataColumn colNoInvoice = new EntityDataColumn("NoInvoice", typeof(bool)) { DefaultValue = false };

        /// <summary>
        /// Stored as int; the MoveType property converts it to and from ExternalMoveType.
        /// </summary>
        public readonly EntityDataColumn colMoveType = new EntityDataColumn("MoveType", typeof(int)) { DefaultValue = ExternalMoveType.Income };

        public readonly EntityDataColumn colExternalDocNumber = new EntityDataColumn("ExternalDocNumber", typeof(string));

        public ExternalMoveTable(ExternalMoveKind kind)
        {
            _kind = kind;

            TableName = _kind.DbTable;

            EntityDataColumn[] columns ={colMoveID,colDocNumber,colDocDate,colSubject,colAmount,colVATRate,colNoVAT,colNoInvoice,colMoveType,colExternalDocNumber};
            Columns.AddRange(columns);

            this.AddAuditColumns();

            SetPeriodValidation(colDocDate);
            SetLocking();
        }

        /// <summary>
        /// Druh pohybu : prijem, vydej
        /// </summary>
        public ExternalMoveType MoveType
        {
            get { return colMoveType.GetValue<ExternalMoveType>(); }
            set { colMoveType.SetValue<ExternalMoveType>(value); }
        }

        /// <summary>
        /// Prida novy zaznam
        /// </summary>
        public void NewRecord(ExternalMoveType moveType = ExternalMoveType.Income)
        {
            // Clear drops any previous row, so the table holds only the new one that the
            // assignments below fill.
            Clear();

            DataRow row = NewRow();
            Rows.Add(row);

            colDocDate.Value = ImplicitFlightDate.Date;
            colVATRate.Value = CommonSettings.Instance.VAT;
            // Set before SetNewDocNumber, because the move type decides which number line is used.
            MoveType = moveType;
            
            SetNewDocNumber();
        }

        public void SetNewDocNumber()
        {
            if (!IsLoaded)
            {
                return;
            }

            // Income draws from the receipt line and every other move type from the issue line; a
            // kind without that line keeps its current DocNumber.
            if (colMoveType.GetValue<ExternalMoveType>() == ExternalMoveType.Income)
            {
                if (_kind.DocNumberLineRecive != null)
                    colDocNumber.Value = _kind.DocNumberLineRecive.GetNextDocNumber(FO.Data.EconomicalPeriodManager.Current.Year);
            }
            else
            {
                if (_kind.DocNumberLineIssue != null)
                    colDocNumber.Value = _kind.DocNumberLineIssue.GetNextDocNumber(FO.Data.EconomicalPeriodManager.Current.Year);
            }
        }

        public override void Validate()
        {
            base.Validate();

            if (!IsLoaded)
            {
                return;
            }

            string docNumber = colDocNumber.GetValue<string>();
            // Null, empty and whitespace-only numbers all get the error, so an import move with no
            // number line fails here until a number is entered.
            if (string.IsNullOrWhiteSpace(docNumber))
            {
                colDocNumber.Error = "err_setDocNumber";
            }
        }
    }
}
