namespace FO.Module_FinancialEvidence
{
   /// <summary>
   /// The sums of one VAT rate in an invoice's VAT recapitulation (TableInvoiceItemBase.GetVATrecap).
   /// </summary>
   public class VatRecapSums<TVatRate, TVatAmount, TVatBase, TTotalPrice>
   {
      public VatRecapSums(TVatRate vatRate, TVatAmount vatAmountSum, TVatBase vatBase, TTotalPrice totalPrice)
      {
         VatRate = vatRate;
         VatAmountSum = vatAmountSum;
         VatBase = vatBase;
         TotalPrice = totalPrice;
      }

      public TVatRate VatRate { get; private set; }
      public TVatAmount VatAmountSum { get; private set; }
      public TVatBase VatBase { get; private set; }
      public TTotalPrice TotalPrice { get; private set; }
   }
}
