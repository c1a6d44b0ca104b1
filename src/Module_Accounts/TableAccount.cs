/*
 * Defines the account table: one data row per account, holding its balances, pricing choices and
 * the ids of the accounts that pay for or are rewarded by its flights. The constructor fixes the
 * column set, and NewAccount adds a row with a generated index. The column-backed accessors then
 * read that row. ConsolidatePayForFlights replaces each unset payer or reward id with the
 * account's own id. The price-type and reward-account getters pick the glider-book or engine-book
 * column by MainBookType. They fall back to fixed defaults when IsLoaded is false, so callers get
 * a usable answer before any data is present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FO.Data;
using FO.Gen;
using FO.Module_MainBooks;

namespace FO.Module_Accounts
{
    public class TableAccount : EntityDataTable, IAccountingEntity
    {
        public const string TABLE_NAME = "tblAccount";

        /// <summary>
        /// Primary key of the row; AccountId, and the fallbacks in the payer getters and
        /// ConsolidatePayForFlights, read this value.
        /// </summary>
        public readonly EntityDataColumnAutoIncrement colAccountID = new EntityDataColumnAutoIncrement("AccountID");
        /// <summary>
        /// Index text that NewAccount fills from DataManagerAccount.GenerateNewIndex; Validate
        /// reports an error when it is empty.
        /// </summary>
        public readonly EntityDataColumn colIndx = new EntityDataColumn("Indx", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colName = new EntityDataColumn("AccountName", typeof(string));
        public readonly EntityDataColumn colInsertDate = new EntityDataColumn("InsertDate", typeof(DateTime)) { AllowDBNull = true };
        public readonly EntityDataColumn colEndingDate = new EntityDataColumn("EndingDate", typeof(DateTime));
        public readonly EntityDataColumn colAmountInitial = new EntityDataColumn("AmountInitial", typeof(decimal)) { DefaultValue = 0 };
        /// <summary>
        /// Marked ReadOnly with a default of 0; GetEntries reports colAmountInitial, not this
        /// column, as the account's opening balance.
        /// </summary>
        public readonly EntityDataColumn colAmountActual = new EntityDataColumn("AmountActual", typeof(decimal)) { ReadOnly = true, Copy = false, DefaultValue = 0 };
        public readonly EntityDataColumn colTransAccount = new EntityDataColumn("TransAccount", typeof(string));
        public readonly EntityDataColumn colIsMember = new EntityDataColumn("IsMember", typeof(bool));
        public readonly EntityDataColumn colAccountType = new EntityDataColumn("AccountType", typeof(string));
        /// <summary>
        /// Id of the account that pays for this account's flights; 0 means unset, and
        /// GetPayForFlightAccountID then answers with the account's own id.
        /// </summary>
        public readonly EntityDataColumn colPayForFlights = new EntityDataColumn("PayForFlights", typeof(int)) {Copy = false};

        public readonly EntityDataColumn colInt_AmountInitial = new EntityDataColumn("Int_AmountInitial", typeof(decimal));
        public readonly EntityDataColumn colInt_DateFrom = new EntityDataColumn("Int_DateFrom", typeof(DateTime));
        public readonly EntityDataColumn colInt_DateTo = new EntityDataColumn("Int_DateTo", typeof(DateTime));

        public readonly EntityDataColumn colNoWatch = new EntityDataColumn("NoWatch", typeof(bool)) { DefaultValue = false };
        /// <summary>
        /// Stores an InstructorPriceType as an int; GetInstructorPricteType casts it back, so 0
        /// maps to whatever enum member has value 0.
        /// </summary>
        public readonly EntityDataColumn colInstructorPriceTypeEngineBook = new EntityDataColumn("InstructorPriceTypeEngineBook", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colInstructorPriceTypeGliderBook = new EntityDataColumn("InstructorPriceTypeGliderBook", typeof(int)) { DefaultValue = 0 };

        public readonly EntityDataColumn colInstructorAccountIDEngineBook = new EntityDataColumn("InstructorAccountIDEngineBook", typeof(int)) {Copy = false};
        public readonly EntityDataColumn colInstructorAccountIDGliderBook = new EntityDataColumn("InstructorAccountIDGliderBook", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colTowPriceType = new EntityDataColumn("TowPriceType", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colParaDropPriceType = new EntityDataColumn("ParaDropPriceType", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colTowAccountID = new EntityDataColumn("TowAccountID", typeof(int)) { Copy = false };
        public readonly EntityDataColumn colParaDropAccountID = new EntityDataColumn("ParaDropAccountID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colOperationalFeeAccountID = new EntityDataColumn("OperationalFeeAccountID", typeof(int)) { Copy = false };

        public readonly EntityDataColumn colPilotPriceTypeEngineBook = new EntityDataColumn("PilotPriceTypeEngineBook", typeof(int)) { DefaultValue = 0 };
        public readonly EntityDataColumn colPilotPriceTypeGliderBook = new EntityDataColumn("PilotPriceTypeGliderBook", typeof(int)) { DefaultValue = 0 };
        /// <summary>
        /// Both pilot reward ids default to 0, which ConsolidatePayForFlights treats as unset and
        /// replaces with the account's own id.
        /// </summary>
        public readonly EntityDataColumn colPilotRewardAccountIDEngineBook = new EntityDataColumn("PilotRewardAccountIDEngineBook", typeof(int)) { DefaultValue = 0, Copy = false };
        public readonly EntityDataColumn colPilotRewardAccountIDGliderBook = new EntityDataColumn("PilotRewardAccountIDGliderBook", typeof(int)) { DefaultValue = 0, Copy = false };

        public readonly EntityDataColumn colFooIsMediator = new EntityDataColumn("FooIsMediator", typeof(bool)) { DefaultValue = false };
        public readonly EntityDataColumn colFooIsInstructor = new EntityDataColumn("FooIsInstructor", typeof(bool)) { DefaultValue = false };

        public readonly EntityDataColumn colInvoiceNumber = new EntityDataColumn("InvoiceNumber", typeof(string)) { Copy = false };

        public readonly EntityDataColumn colFooCurrentAmount = new EntityDataColumn("FooCurrentAmount", typeof(decimal)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! "Actual amount" is used for on-line mode.
        public readonly EntityDataColumn colFooCurrentFlightTimeEng = new EntityDataColumn("FooCurrentFlightTimeEng", typeof(int)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! TableAccountInformations is used for on-line mode.
        public readonly EntityDataColumn colFooCurrentFlightTimeGld = new EntityDataColumn("FooCurrentFlightTimeGld", typeof(int)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! TableAccountInformations is used for on-line mode.
        public readonly EntityDataColumn colFooCurrentVoluntaryHours = new EntityDataColumn("FooCurrentVoluntaryHours", typeof(decimal)) { Copy = false };

        public readonly EntityDataColumn colFooPrevAmount = new EntityDataColumn("FooPrevAmount", typeof(decimal)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! "Actual amount" is used for on-line mode.
        public readonly EntityDataColumn colFooPrevFlightTimeEng = new EntityDataColumn("FooPrevFlightTimeEng", typeof(int)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! TableAccountInformations is used for on-line mode.
        public readonly EntityDataColumn colFooPrevFlightTimeGld = new EntityDataColumn("FooPrevFlightTimeGld", typeof(int)) { Copy = false }; //WARNING: this column is used only for the offline/archive mode! TableAccountInformations is used for on-line mode.
        public readonly EntityDataColumn colFooPrevVoluntaryHours = new EntityDataColumn("FooPrevVoluntaryHours", typeof(decimal)) { Copy = false };

        public readonly EntityDataColumn colLicenseOfPilot = new EntityDataColumn("LicenseOfPilot", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colLicenseOfMechanic = new EntityDataColumn("LicenseOfMechanic", typeof(string)) { Copy = false };
        public readonly EntityDataColumn colInvoiceAccountID = new EntityDataColumn("InvoiceAccountID", typeof(int)) { Copy = false };

        public TableAccount()
        {
            // The array order is the column order of the table, since AddRange below adds the
            // columns in this order.
            EntityDataColumn[] masterColumns = { 
                colAccountID, colIndx, 
                colName, 
                colInsertDate, 
                colEndingDate, 
                colAmountInitial, 
                colAmountActual, 
                colTransAccount, 
                colIsMember, 
                colAccountType, 
                colPayForFlights,

                colInt_AmountInitial,
                colInt_DateFrom,
                colInt_DateTo,

                colNoWatch,
                colInstructorPriceTypeEngineBook,
                colInstructorPriceTypeGliderBook,
                colInstructorAccountIDEngineBook,
                colInstructorAccountIDGliderBook,
                colTowPriceType,
                colParaDropPriceType,
                colTowAccountID,
                colParaDropAccountID,
                colOperationalFeeAccountID,
                colPilotPriceTypeEngineBook,
                colPilotPriceTypeGliderBook,
                colPilotRewardAccountIDEngineBook,
                colPilotRewardAccountIDGliderBook,

                colFooIsMediator,
                colFooIsInstructor,

                colInvoiceNumber,

                colFooCurrentAmount,
                colFooCurrentFlightTimeEng,
                colFooCurrentFlightTimeGld,
                colFooCurrentVoluntaryHours,

                colFooPrevAmount,
                colFooPrevFlightTimeEng,
                colFooPrevFlightTimeGld,
                colFooPrevVoluntaryHours,

                colLicenseOfPilot,
                colLicenseOfMechanic,

                colInvoiceAccountID
            };

            // Set here rather than in the field initializer; it still runs before the column joins
            // the table and before any row exists.
            colIsMember.DefaultValue = false;

            Columns.AddRange(masterColumns);

            // Both the name and the audit columns are applied after the account columns, so the
            // audit columns come last in the column order.
            TableName = TABLE_NAME;

            EntityDataTableStdColumns.AddAuditColumns(this);
        }

        public void NewAccount(AccountTypeInfo accountType)
        {
            // Builds and adds one row, but only AccountType and Indx are written explicitly. The
            // other columns take their DefaultValue where one is declared, for example 0 for
            // AmountInitial and false for NoWatch.
            var manager = new DataManagerAccount();
            var masterRow = NewRow();

            // The index is generated from the type, so the type's ID and its index are written
            // together into the same row.
            var account = manager.GenerateNewIndex(accountType);

            masterRow[colAccountType] = accountType.ID;
            masterRow[colIndx] = account;

            Rows.Add(masterRow);
        }
        
        public override void Validate()
        {
            // An empty or null index does not throw; it only sets the error key "error_setIndex"
            // on the column for the caller to show.
            if (string.IsNullOrEmpty(colIndx.GetValue<string>()))
            {
                colIndx.Error = "error_setIndex";
            }
        }

        public int GetPayForFlightAccountID()
        {
            // With PayForFlights stored as 17 and AccountId 42 this returns 17; with 0 stored it
            // returns 42.
            int payForFlightAccountID = colPayForFlights.GetValue<int>();
            if (payForFlightAccountID == 0)//the PayForFlight has default value 0 - it is not filled, so account pays himself
            {
                payForFlightAccountID = AccountId;
            }
            return payForFlightAccountID;
        }

        public int GetOperationlFeeAccountId()
        {
            // Unlike ConsolidatePayForFlights, which fills an unset fee payer from the flight
            // payer, this falls back straight to the account's own id. Stored 0 with AccountId 42
            // and PayForFlights 17 gives 42 here.
            int payForOperationalFeeAccountID = colOperationalFeeAccountID.GetValue<int>();
            if (payForOperationalFeeAccountID == 0)
            {
                payForOperationalFeeAccountID = AccountId;
            }
            return payForOperationalFeeAccountID;
        }

        public void ConsolidatePayForFlights()
        {
            // With no row there is nothing to write into, so the method returns without touching
            // any column.
            if (Rows.Count == 0)
                return;

            // A value of 0 or below counts as unset in each check here. Every payer and reward id
            // is then filled with the account's own id, so afterwards each one names a concrete
            // account.
            if (colPayForFlights.GetValue<int>() <= 0)
            {
                colPayForFlights.SetValue(AccountId);
            }

            if (colInstructorAccountIDEngineBook.GetValue<int>() <= 0)
            {
                colInstructorAccountIDEngineBook.SetValue(AccountId);
            }

            if (colInstructorAccountIDGliderBook.GetValue<int>() <= 0)
            {
                colInstructorAccountIDGliderBook.SetValue(AccountId);
            }

            if (colTowAccountID.GetValue<int>() <= 0)
            {
                colTowAccountID.SetValue(AccountId);
            }

            if (colParaDropAccountID.GetValue<int>() <= 0)
            {
                colParaDropAccountID.SetValue(AccountId);
            }

            // PayForFlights is already filled above, so the operational fee inherits the flight
            // payer rather than the account itself. With AccountId 42 and PayForFlights 17 an
            // unset fee payer becomes 17; with PayForFlights unset both become 42. Moving this
            // step above the PayForFlights step would change that result only by way of
            // GetPayForFlightAccountID's own 0-to-self fallback.
            if (colOperationalFeeAccountID.GetValue<int>() <= 0)
            {
                colOperationalFeeAccountID.SetValue(GetPayForFlightAccountID());
            }

            if (colPilotRewardAccountIDEngineBook.GetValue<int>() <= 0)
            {
                colPilotRewardAccountIDEngineBook.SetValue(AccountId);
            }

            if (colPilotRewardAccountIDGliderBook.GetValue<int>() <= 0)
            {
                colPilotRewardAccountIDGliderBook.SetValue(AccountId);
            }
        }

        public int AccountId
        {
            get { return colAccountID.GetValue<int>(); }
        }

        public InstructorPriceType GetPilotPriceType(MainBookType bookType)
        {
            // When IsLoaded is false there is no stored choice, so InstructorAccount is returned.
            // The same fallback is used by the instructor, tow and para-drop price-type getters.
            if (!IsLoaded)
                return InstructorPriceType.InstructorAccount;

            // Only GliderBook selects the glider column; every other MainBookType value reads the
            // engine-book column.
            if (bookType == MainBookType.GliderBook)
            {
                return (InstructorPriceType)colPilotPriceTypeGliderBook.GetValue<int>();
            }
            else
            {
                return (InstructorPriceType)colPilotPriceTypeEngineBook.GetValue<int>();
            }
        }

        public int GetPilotRewardAccountId(MainBookType bookType)
        {
            // Returns 0 when IsLoaded is false, the same value used for an unset reward account
            // elsewhere in this class.
            if (!IsLoaded)
                return 0;

            if (bookType == MainBookType.GliderBook)
            {
                return colPilotRewardAccountIDGliderBook.GetValue<int>();
            }
            else
            {
                return colPilotRewardAccountIDEngineBook.GetValue<int>();
            }
        }

        public InstructorPriceType GetInstructorPricteType(MainBookType bookType)
        {
            if (!IsLoaded)
                return InstructorPriceType.InstructorAccount;

            if (bookType == MainBookType.GliderBook)
            {
                return (InstructorPriceType)colInstructorPriceTypeGliderBook.GetValue<int>();
            }
            else
            {
                return (InstructorPriceType)colInstructorPriceTypeEngineBook.GetValue<int>();
            }
        }

        public int GetInstructorAccountId(MainBookType bookType)
        {
            if (!IsLoaded)
                return 0;

            if (bookType == MainBookType.GliderBook)
            {
                return colInstructorAccountIDGliderBook.GetValue<int>();                
            }
            else
            {
                return colInstructorAccountIDEngineBook.GetValue<int>();
            }
        }

        public InstructorPriceType GetParaDropPriceType()
        {
            if (!IsLoaded)
                return InstructorPriceType.InstructorAccount;

            return (InstructorPriceType)colParaDropPriceType.GetValue<int>();
        }

        public int GetParaDropRewardAccountId()
        {
            if (!IsLoaded)
                return 0;

            return colParaDropAccountID.GetValue<int>();
        }

        public InstructorPriceType GetTowPriceType()
        {
            if (!IsLoaded)
                return InstructorPriceType.InstructorAccount;

            return (InstructorPriceType)colTowPriceType.GetValue<int>();
        }

        public int GetTowRewardAccountId()
        {
            if (!IsLoaded)
                return 0;

            return colTowAccountID.GetValue<int>();
        }

        /// <summary>
        /// Yields exactly one entry, crediting the initial amount to this account under a fixed
        /// note. A zero initial amount still produces an entry.
        /// </summary>
        public IEnumerable<AccountingEntry> GetEntries()
        {
            var entries = new List<AccountingEntry>();

            var entry = new AccountingEntry()
            {
                AccountId = colAccountID.GetValue<int>(),
                Amount = colAmountInitial.GetValue<decimal>(),
                Note = "Account - initial state"
            };
            entries.Add(entry);

            return entries;
        }        
    }

}
