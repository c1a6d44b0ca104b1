using DevExpress.XtraReports.UI;

namespace FO.Print
{
    /// <summary>
    /// Builds the plain tables of the reports written in code (ReportInvoice,
    /// ReportConsumTaxMoveRecords).
    /// </summary>
    public static class ReportTableBuilder
    {
        /// <summary>
        /// A table row of cells, each bound to an expression or holding a fixed text ("=text");
        /// a format may follow the expression after "|" ("[Date]|{0:d}").
        /// </summary>
        public static XRTableRow CreateRow(params string[] cells)
        {
            XRTableRow row = new XRTableRow();
            foreach (string cell in cells)
            {
                XRTableCell xrCell = new XRTableCell();
                if (cell.StartsWith("="))
                    xrCell.Text = cell.Substring(1);
                else
                {
                    string[] parts = cell.Split('|');
                    xrCell.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", parts[0]));
                    if (parts.Length > 1)
                        xrCell.TextFormatString = parts[1];
                }
                row.Cells.Add(xrCell);
            }
            return row;
        }

        public static XRTable CreateTable(float width, params XRTableRow[] rows)
        {
            XRTable table = new XRTable();
            table.Rows.AddRange(rows);
            table.SizeF = new System.Drawing.SizeF(width, 25F * rows.Length);
            return table;
        }
    }
}
