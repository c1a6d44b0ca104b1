/*
 * Holds the table and column names that let one kind of invoice item be marked as invoiced in the
 * database, either on its document row alone or also on a master row that sums up its items.
 */
namespace FO.Module_FinancialEvidence
{
	public class InvoiceSubjectInfo
	{
		public string WAKey { get; set; }
		public string WAField { get; set; }
		public string DbItemTable { get; set; }
		public string DbMasterTable { get; set; }
		public bool IsMaster { get; set; }
 
		public string InternalItemIdField { get; set; }
		public string InternalDocItemIdField { get; set; }
		public string DbDocItemIdField { get; set; }

		public string InternalMasterIdField { get; set; }
		public string DbMasterIdField { get; set; }

		public string DbDocItemFlagField { get; set; }
		public string DbMasterFlagField { get; set; }

		public string DbDocItemInvoiceNumberField { get; set; }
		public string DbDocItemIdRefField { get; set; }
		public string DbDocItemInvoiceIdRefField { get; set; }

		public string DbMasterToItemRefField { get; set; }
		public string DbMasterInvoiceNumberField { get; set; }

		/// <summary>
		/// With these defaults IsMaster is true, so master flags and numbers are updated unless it
		/// is switched off. DbMasterInvoiceNumberField stays null, which makes the master number
		/// list be skipped until it is set.
		/// </summary>
		public InvoiceSubjectInfo()
		{
			IsMaster = true;
			WAField = "WA";
			InternalMasterIdField = "RecordID";

			DbDocItemFlagField = "IsInvoiceSubject";
			DbMasterFlagField = "IsInvoiceSubject";

			DbDocItemInvoiceNumberField = "InvoiceNumber";
			DbDocItemInvoiceIdRefField = "InvoiceID";
			DbDocItemIdRefField = "InvoiceItemID";
			
		}
	}


}
