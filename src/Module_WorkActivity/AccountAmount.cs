namespace FO.Module_WorkActivity {
  /// <summary>
  /// An amount for one account, as the payer queries of WorkActivityPeriodManager select it.
  /// </summary>
  public class AccountAmount<TAccountId, TAmount> {
    public AccountAmount(TAccountId accountId, TAmount amount) {
      AccountId = accountId;
      Amount = amount;
    }

    public TAccountId AccountId { get; private set; }
    public TAmount Amount { get; private set; }
  }
}
