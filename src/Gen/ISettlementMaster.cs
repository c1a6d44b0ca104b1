/*
 * Declares a two-member enum, InstructorPriceType (InstructorAccount 0, AirplaneAccount 1), and a
 * parameterless delegate, ImplictFlightDateChanged. It also declares ISettlementMaster, a contract
 * for an object that holds a settable TotalPrice, a read-only RestToSettlement and a
 * SettlementTable. Rows in that table are added or edited per account by percent or by amount.
 * Other members set invoicing and advance flags per account.
 */
using FO.Data;
using FO.Gen;

namespace FO.Gen
{
    public enum InstructorPriceType
    {
        InstructorAccount = 0,
        AirplaneAccount = 1
    }

    public delegate void ImplictFlightDateChanged();

    public interface ISettlementMaster
    {
        decimal TotalPrice { get; set; }
        decimal RestToSettlement { get; }
        SettlementTable TableSettlements { get; }

        string AddSettlementPercent(int accountId, decimal percent);
        string AddSettlementAmount(int accountId, decimal amount, bool noRecompute);
        string EditSettlementPercent(SettlementRow row, decimal percent);
        string EditSettlementAmount(SettlementRow row, decimal amount);
        string EditSettlementAccount(SettlementRow row, int accountId);
        string InsertOrAddAccountAmount(int accountId, decimal amount);
        SettlementRow CreateSettlementRow();
        void InsertSettlementRow(SettlementRow row);
        bool ContainsAccountSettlement(int accountId);
        void SetInvoicing(int accountId, string origInvoiceNumber, string invoiceNumber, bool isInvoiceSubject);
        void SetIsForAdvance(int accountId, bool isForAdvance);
    }
}
