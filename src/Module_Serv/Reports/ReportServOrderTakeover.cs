/*
 * Builds a one-page A4 aircraft takeover protocol as a DevExpress report bound to the
 * "tblServOrder" data member. The header shows the logo, dates, order number, organization and
 * customer contacts, and hours and take-offs at takeover. A level-0 sub-report lists accessory
 * items sorted by name, with fuel and oil beside them. A level-1 sub-report lists only deferred
 * work items, and the footer holds a declaration and two signature blocks. Most cells use
 * expression bindings set in InitializeComponent; the rest read calculated fields whose GetValue
 * handlers below pull values from global settings, a lookup list or shared print helpers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FO.Print;

namespace FO.Module_Serv.Reports {
    /// <summary>Report přejímka zakázky opravy</summary>
    public class ReportServOrderTakeover : FOReportBase {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRPictureBox picLogo;
        private DevExpress.XtraReports.UI.XRTable xrTable2;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell9;
        /// <summary>
        /// Shows ExternalDocNumber unless it is null or empty, otherwise DocNumber; for example, an
        /// empty ExternalDocNumber with DocNumber "123" prints "123" in the header number cell.
        /// </summary>
        private DevExpress.XtraReports.UI.CalculatedField DocNumExtOrInt;
        private DevExpress.XtraReports.UI.XRTable xrTable3;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell11;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell13;
        private DevExpress.XtraReports.UI.XRTable xrTable4;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow6;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell14;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell15;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow7;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell17;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell18;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow8;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell19;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell20;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell21;
        private DevExpress.XtraReports.UI.XRTable xrTable5;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow9;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell24;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell28;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow10;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell25;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell29;
        private DevExpress.XtraReports.UI.CalculatedField OrganizationName;
        private DevExpress.XtraReports.UI.CalculatedField OrganizationPhone;
        private DevExpress.XtraReports.UI.CalculatedField OrganizationMobile;
        private DevExpress.XtraReports.UI.CalculatedField OrganizationEmail;
        private DevExpress.XtraReports.UI.XRTable xrTable6;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow11;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell26;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow12;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell27;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell30;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow13;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell31;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell32;
        private DevExpress.XtraReports.UI.CalculatedField CustomerAccountName;
        private DevExpress.XtraReports.UI.XRPanel xrPanel1;
        private DevExpress.XtraReports.UI.XRTable xrTable7;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow14;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell33;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell34;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell35;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell36;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow15;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell37;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell38;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell39;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell40;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox1;
        private DevExpress.XtraReports.UI.CalculatedField ItemName;
        private DevExpress.XtraReports.UI.XRTable xrTable10;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow19;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell47;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow20;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell49;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell50;
        private DevExpress.XtraReports.UI.XRTable xrTable8;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow16;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell41;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell42;
        /// <summary>
        /// Level-0 sub-report over tblServOrder.AccItemsTakeoverToOrder; its Detail1 rows are
        /// sorted ascending by Name, and its header carries the fuel and oil table on the right.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
        private DevExpress.XtraReports.UI.DetailBand Detail1;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader2;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// Applied as the even-row style of the item table, so every second accessory row gets a
        /// WhiteSmoke background.
        /// </summary>
        private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
        private DevExpress.XtraReports.UI.XRTable xrTable9;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow17;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell43;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell44;
        private DevExpress.XtraReports.UI.XRTable xrTable11;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow18;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell45;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell46;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow21;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell48;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell51;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter1;
        private DevExpress.XtraReports.UI.XRTable xrTable12;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow22;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell52;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell53;
        private DevExpress.XtraReports.UI.CalculatedField CompanyName;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox2;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox3;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox4;
        private DevExpress.XtraReports.UI.XRTable xrTable13;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow23;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell54;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell55;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell56;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell57;
        private DevExpress.XtraReports.UI.XRTable xrTable14;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow24;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell58;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell59;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow25;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell60;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell61;
        private DevExpress.XtraReports.UI.XRTable xrTable15;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow26;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell62;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell63;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow27;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell64;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell65;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox5;
        private DevExpress.XtraReports.UI.XRTable xrTable16;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow28;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell66;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox6;
        /// <summary>
        /// Level-1 sub-report over tblServOrder.WorkItemsToOrder, filtered to rows with IsDeferred
        /// true, so it prints after the accessory list.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand DetailNoPerf;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader1;
        private DevExpress.XtraReports.UI.XRTable xrTable17;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow29;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell67;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow30;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell68;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell69;
        private DevExpress.XtraReports.UI.XRTable xrTable18;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow31;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell70;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell71;
        /// <summary>
        /// Bound to the work-item rows and filled by NANote_GetValue; shown in italics in the note
        /// column of the deferred list.
        /// </summary>
        private DevExpress.XtraReports.UI.CalculatedField NANote;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter2;
        private DevExpress.XtraReports.UI.XRCrossBandBox xrCrossBandBox7;
        /// <summary>
        /// Formatted handover hours shown in the "Hodin při převzetí" cell, produced by
        /// HandoverHoursFormat_GetValue rather than by a plain column binding.
        /// </summary>
        private DevExpress.XtraReports.UI.CalculatedField HandoverHoursFormat;

        /// <summary>Konstruktor sestavy, bez parametru entity</summary>
        public ReportServOrderTakeover() {
            // InitializeComponent creates every band and wires every event handler, so a report
            // built without it would have no layout and no calculated values.
            InitializeComponent();
        }
        #region Get property nebo calculated field
       
        /// <summary>
        /// Runs when the Name cell of a deferred work item is bound; it changes only the displayed
        /// value, never the data.
        /// </summary>
        private void xrTableCell70_EvaluateBinding(object sender, DevExpress.XtraReports.UI.BindingEventArgs e) {
            // Only the first row of the filtered list is replaced: a null Name at row 0 prints
            // "NIL", while a null Name at row 2 stays blank.
            if (e.Value == null && DetailNoPerf.CurrentRowIndex == 0) {
                e.Value = "NIL";
            }
        }
        #endregion

        #region Event and function for loadedComponents
        /// <summary> Metoda předávající obrázek loga </summary>
        private void picLogo_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            // The image is fetched from the settings singleton each time the picture box prints,
            // and it is squeezed into the 88 by 56 box in the first header cell.
            picLogo.Image = Settings.CommonSettings.Instance.GetLogoImage();
        }

        /// <summary>
        /// Like the other organization fields, this ignores the current data row and returns the
        /// same settings value for every order.
        /// </summary>
        private void OrganizationName_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            e.Value = Settings.CommonSettings.Instance.OrganizationName;
        }

        private void OrganizationPhone_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            e.Value = Settings.CommonSettings.Instance.OrganizationPhone;
        }

        private void OrganizationMobile_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            // The settings property is spelled OrganizationMobil, while the calculated field is
            // OrganizationMobile.
            e.Value = Settings.CommonSettings.Instance.OrganizationMobil;
        }

        private void OrganizationEmail_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            e.Value = Settings.CommonSettings.Instance.OrganizationEmail;
        }

        private void CustomerAccountName_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            // Reads CustomerAccountID from the current tblServOrder row as an int and resolves it
            // to a display name through the global account lookup list.
            int customerAccountId = GetCurrentColumnValue<int>("CustomerAccountID");
            e.Value = FO.Module_Lists.GlobalLists.AccountLookupList.TableList.GetAccountName(customerAccountId);
        }

        /// <summary>
        /// Leaves the whole lookup to ServPrintExtensions.GetAccessoryItemName, which writes its
        /// result into the event arguments.
        /// </summary>
        private void ItemName_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            FO.Module_Serv.Reports.ServPrintExtensions.GetAccessoryItemName(e);
        }
        private void TakeoverItemName_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            FO.Module_Serv.Reports.ServPrintExtensions.GetAccessoryItemName(e);
        }

        /// <summary>
        /// Returns the same settings value as OrganizationName; the footer inserts it at the start
        /// of the declaration sentence through the expression on xrTableCell53.
        /// </summary>
        private void CompanyName_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            e.Value = Settings.CommonSettings.Instance.OrganizationName;
        }
        private void NANote_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            // The note can only be built when the report's DataSource is an EntityServOrder; with
            // any other source, e.Value is left unset and the note cell prints empty.
            EntityServOrder entServOrder = DataSource as EntityServOrder;
            if (entServOrder != null) {
                FO.Module_Serv.Reports.ServPrintExtensions.GetNANote(e, entServOrder);
            }
        }

        private void HandoverHoursFormat_GetValue(object sender, DevExpress.XtraReports.UI.GetValueEventArgs e) {
            // Passes the column name "HandoverHours" and the flag true to
            // PrintUtility.SetTotalTime, which sets e.Value to the text shown in the header.
            PrintUtility.SetTotalTime(e, "HandoverHours", true);
        }

        #endregion

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose and only when it
        /// exists, then lets the base report release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BeginInit and EndInit bracket the table setup so each table applies its row and cell
        /// weights once at the end. The page is A4 at 827 by 1169 hundredths of an inch, with
        /// margins 29, 33, 32 and 40. The main header is 280 units tall, with its blocks at y 0, 64
        /// and 232. Cross-band boxes with thick borders frame the sub-report headers and footers
        /// and the main footer. The data schema is loaded from resources, so expression fields such
        /// as [tblServOrder].[Registration] must match that schema.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportServOrderTakeover));
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrTable10 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow19 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell47 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow20 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell49 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell50 = new DevExpress.XtraReports.UI.XRTableCell();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrPanel1 = new DevExpress.XtraReports.UI.XRPanel();
            xrTable7 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow14 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell33 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell34 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell35 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell36 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow15 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell37 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell38 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell39 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell40 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable3 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell10 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell11 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable5 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow9 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell22 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell24 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell28 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow10 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell25 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell29 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow5 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell13 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable4 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow6 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell14 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell15 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow7 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell16 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell17 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell18 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow8 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell19 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell20 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable6 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow11 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell23 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell26 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow12 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell27 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell30 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow13 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell31 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell32 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell21 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable1 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            picLogo = new DevExpress.XtraReports.UI.XRPictureBox();
            xrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable2 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell6 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell7 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell8 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell9 = new DevExpress.XtraReports.UI.XRTableCell();
            DocNumExtOrInt = new DevExpress.XtraReports.UI.CalculatedField();
            OrganizationName = new DevExpress.XtraReports.UI.CalculatedField();
            OrganizationPhone = new DevExpress.XtraReports.UI.CalculatedField();
            OrganizationMobile = new DevExpress.XtraReports.UI.CalculatedField();
            OrganizationEmail = new DevExpress.XtraReports.UI.CalculatedField();
            CustomerAccountName = new DevExpress.XtraReports.UI.CalculatedField();
            xrCrossBandBox1 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            ItemName = new DevExpress.XtraReports.UI.CalculatedField();
            xrTable8 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow16 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell41 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell42 = new DevExpress.XtraReports.UI.XRTableCell();
            DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            ReportHeader2 = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrTable9 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow17 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell43 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell44 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable11 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow18 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell45 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell46 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow21 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell48 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell51 = new DevExpress.XtraReports.UI.XRTableCell();
            ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
            ReportFooter1 = new DevExpress.XtraReports.UI.ReportFooterBand();
            xrTable16 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow28 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell66 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable13 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow23 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell54 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell55 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable14 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow24 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell58 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell59 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow25 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell60 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell61 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell56 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell57 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable15 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow26 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell62 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell63 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow27 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell64 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell65 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTable12 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow22 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell52 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell53 = new DevExpress.XtraReports.UI.XRTableCell();
            CompanyName = new DevExpress.XtraReports.UI.CalculatedField();
            xrCrossBandBox2 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrCrossBandBox3 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrCrossBandBox4 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrCrossBandBox5 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            xrCrossBandBox6 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            DetailNoPerf = new DevExpress.XtraReports.UI.DetailReportBand();
            Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            xrTable18 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow31 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell70 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell71 = new DevExpress.XtraReports.UI.XRTableCell();
            ReportHeader1 = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrTable17 = new DevExpress.XtraReports.UI.XRTable();
            xrTableRow29 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell67 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableRow30 = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableCell68 = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableCell69 = new DevExpress.XtraReports.UI.XRTableCell();
            ReportFooter2 = new DevExpress.XtraReports.UI.ReportFooterBand();
            NANote = new DevExpress.XtraReports.UI.CalculatedField();
            xrCrossBandBox7 = new DevExpress.XtraReports.UI.XRCrossBandBox();
            HandoverHoursFormat = new DevExpress.XtraReports.UI.CalculatedField();
            ((System.ComponentModel.ISupportInitialize)(xrTable10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();

            Detail.HeightF = 14.29164F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

            xrTable10.BackColor = System.Drawing.Color.Silver;
            xrTable10.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable10.LocationFloat = new DevExpress.Utils.PointFloat(0F, 10F);
            xrTable10.Name = "xrTable10";
            xrTable10.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow19, xrTableRow20 });
            xrTable10.SizeF = new System.Drawing.SizeF(378.7497F, 36.875F);
            xrTable10.StylePriority.UseBackColor = false;
            xrTable10.StylePriority.UseBorders = false;
            xrTable10.StylePriority.UseTextAlignment = false;
            xrTable10.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow19.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell47 });
            xrTableRow19.Name = "xrTableRow19";
            xrTableRow19.Weight = 1D;

            xrTableCell47.BackColor = System.Drawing.Color.Silver;
            xrTableCell47.Name = "xrTableCell47";
            xrTableCell47.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell47.StylePriority.UseBackColor = false;
            xrTableCell47.StylePriority.UsePadding = false;
            xrTableCell47.Text = "PŘEDANÁ DOKUMENTACE A VYBAVENÍ";
            xrTableCell47.Weight = 4D;

            xrTableRow20.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell49, xrTableCell50 });
            xrTableRow20.Name = "xrTableRow20";
            xrTableRow20.Weight = 1D;

            xrTableCell49.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell49.Name = "xrTableCell49";
            xrTableCell49.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell49.StylePriority.UseBackColor = false;
            xrTableCell49.StylePriority.UsePadding = false;
            xrTableCell49.Text = "Název";
            xrTableCell49.Weight = 3.450825583414724D;

            xrTableCell50.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell50.Name = "xrTableCell50";
            xrTableCell50.StylePriority.UseBackColor = false;
            xrTableCell50.StylePriority.UseTextAlignment = false;
            xrTableCell50.Text = "KS";
            xrTableCell50.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell50.Weight = 0.5491744165852761D;

            TopMargin.HeightF = 32F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

            BottomMargin.HeightF = 32.08332F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;

            ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPanel1, xrTable3, xrTable1 });
            ReportHeader.HeightF = 280F;
            ReportHeader.Name = "ReportHeader";

            xrPanel1.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrPanel1.BorderWidth = 3F;
            xrPanel1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable7 });
            xrPanel1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 232F);
            xrPanel1.Name = "xrPanel1";
            xrPanel1.SizeF = new System.Drawing.SizeF(760F, 48F);
            xrPanel1.StylePriority.UseBorders = false;
            xrPanel1.StylePriority.UseBorderWidth = false;

            xrTable7.BorderWidth = 1F;
            xrTable7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable7.Name = "xrTable7";
            xrTable7.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow14, xrTableRow15 });
            xrTable7.SizeF = new System.Drawing.SizeF(759.9999F, 48F);
            xrTable7.StylePriority.UseBorderWidth = false;
            xrTable7.StylePriority.UseTextAlignment = false;
            xrTable7.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow14.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell33, xrTableCell34, xrTableCell35, xrTableCell36 });
            xrTableRow14.Name = "xrTableRow14";
            xrTableRow14.Weight = 1D;

            xrTableCell33.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell33.Name = "xrTableCell33";
            xrTableCell33.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell33.StylePriority.UseBackColor = false;
            xrTableCell33.StylePriority.UsePadding = false;
            xrTableCell33.Text = "Typ letadla";
            xrTableCell33.Weight = 1D;

            xrTableCell34.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[AirplaneTypeSpec]")});
            xrTableCell34.Name = "xrTableCell34";
            xrTableCell34.StylePriority.UseTextAlignment = false;
            xrTableCell34.Text = "xrTableCell34";
            xrTableCell34.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell34.Weight = 1D;

            xrTableCell35.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell35.Name = "xrTableCell35";
            xrTableCell35.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell35.StylePriority.UseBackColor = false;
            xrTableCell35.StylePriority.UsePadding = false;
            xrTableCell35.Text = "Hodin při převzetí";
            xrTableCell35.Weight = 1D;

            xrTableCell36.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[HandoverHoursFormat]")});
            xrTableCell36.Name = "xrTableCell36";
            xrTableCell36.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 10, 0, 0, 100F);
            xrTableCell36.StylePriority.UsePadding = false;
            xrTableCell36.StylePriority.UseTextAlignment = false;
            xrTableCell36.Text = "xrTableCell36";
            xrTableCell36.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrTableCell36.Weight = 1D;

            xrTableRow15.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell37, xrTableCell38, xrTableCell39, xrTableCell40 });
            xrTableRow15.Name = "xrTableRow15";
            xrTableRow15.Weight = 1D;

            xrTableCell37.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell37.Name = "xrTableCell37";
            xrTableCell37.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell37.StylePriority.UseBackColor = false;
            xrTableCell37.StylePriority.UsePadding = false;
            xrTableCell37.Text = "Poznávací značka";
            xrTableCell37.Weight = 1D;

            xrTableCell38.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[Registration]")});
            xrTableCell38.Name = "xrTableCell38";
            xrTableCell38.StylePriority.UseTextAlignment = false;
            xrTableCell38.Text = "xrTableCell38";
            xrTableCell38.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell38.Weight = 1D;

            xrTableCell39.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell39.Name = "xrTableCell39";
            xrTableCell39.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell39.StylePriority.UseBackColor = false;
            xrTableCell39.StylePriority.UsePadding = false;
            xrTableCell39.Text = "Startů při převzetí";
            xrTableCell39.Weight = 1D;

            xrTableCell40.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverTOs]")});
            xrTableCell40.Name = "xrTableCell40";
            xrTableCell40.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 10, 0, 0, 100F);
            xrTableCell40.StylePriority.UsePadding = false;
            xrTableCell40.StylePriority.UseTextAlignment = false;
            xrTableCell40.Text = "xrTableCell40";
            xrTableCell40.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrTableCell40.Weight = 1D;

            xrTable3.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable3.BorderWidth = 3F;
            xrTable3.LocationFloat = new DevExpress.Utils.PointFloat(0F, 64F);
            xrTable3.Name = "xrTable3";
            xrTable3.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow4, xrTableRow5 });
            xrTable3.SizeF = new System.Drawing.SizeF(759.9999F, 160F);
            xrTable3.StylePriority.UseBorders = false;
            xrTable3.StylePriority.UseBorderWidth = false;

            xrTableRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell10, xrTableCell11 });
            xrTableRow4.Name = "xrTableRow4";
            xrTableRow4.Weight = 1.0175444025743412D;

            xrTableCell10.Borders = DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            xrTableCell10.Name = "xrTableCell10";
            xrTableCell10.StylePriority.UseBorders = false;
            xrTableCell10.Weight = 0.536842310474873D;

            xrTableCell11.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right;
            xrTableCell11.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable5 });
            xrTableCell11.Name = "xrTableCell11";
            xrTableCell11.StylePriority.UseBorders = false;
            xrTableCell11.Text = "xrTableCell11";
            xrTableCell11.Weight = 2.4631575690610004D;

            xrTable5.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable5.BorderWidth = 1F;
            xrTable5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable5.Name = "xrTable5";
            xrTable5.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow9, xrTableRow10 });
            xrTable5.SizeF = new System.Drawing.SizeF(623.9999F, 56F);
            xrTable5.StylePriority.UseBorders = false;
            xrTable5.StylePriority.UseBorderWidth = false;
            xrTable5.StylePriority.UseTextAlignment = false;
            xrTable5.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;

            xrTableRow9.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell22, xrTableCell24, xrTableCell28 });
            xrTableRow9.Name = "xrTableRow9";
            xrTableRow9.Weight = 1D;

            xrTableCell22.BackColor = System.Drawing.Color.Silver;
            xrTableCell22.Name = "xrTableCell22";
            xrTableCell22.StylePriority.UseBackColor = false;
            xrTableCell22.StylePriority.UseBorderColor = false;
            xrTableCell22.Text = "PŘEVZETÍ LETOUNU";
            xrTableCell22.Weight = 1D;

            xrTableCell24.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell24.Name = "xrTableCell24";
            xrTableCell24.StylePriority.UseBackColor = false;
            xrTableCell24.StylePriority.UseBorderColor = false;
            xrTableCell24.Text = "Název zakázky";
            xrTableCell24.Weight = 0.7263152784522094D;

            xrTableCell28.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[Subject]")});
            xrTableCell28.Name = "xrTableCell28";
            xrTableCell28.Text = "xrTableCell28";
            xrTableCell28.Weight = 2.2736847215477907D;

            xrTableRow10.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell25, xrTableCell29 });
            xrTableRow10.Name = "xrTableRow10";
            xrTableRow10.Weight = 1D;

            xrTableCell25.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell25.Name = "xrTableCell25";
            xrTableCell25.StylePriority.UseBackColor = false;
            xrTableCell25.StylePriority.UseBorderColor = false;
            xrTableCell25.Text = "Přebírající";
            xrTableCell25.Weight = 1.9487181164722427D;

            xrTableCell29.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell29.Name = "xrTableCell29";
            xrTableCell29.StylePriority.UseBackColor = false;
            xrTableCell29.StylePriority.UseBorderColor = false;
            xrTableCell29.Text = "Předávající";
            xrTableCell29.Weight = 2.051281883527757D;

            xrTableRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell13 });
            xrTableRow5.Name = "xrTableRow5";
            xrTableRow5.Weight = 1.9649124646511427D;

            xrTableCell13.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTableCell13.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable4 });
            xrTableCell13.Name = "xrTableCell13";
            xrTableCell13.StylePriority.UseBorders = false;
            xrTableCell13.Text = "xrTableCell13";
            xrTableCell13.Weight = 2.9999998795358733D;

            xrTable4.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable4.BorderWidth = 1F;
            xrTable4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable4.Name = "xrTable4";
            xrTable4.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow6, xrTableRow7, xrTableRow8 });
            xrTable4.SizeF = new System.Drawing.SizeF(760F, 105.4117F);
            xrTable4.StylePriority.UseBorders = false;
            xrTable4.StylePriority.UseBorderWidth = false;

            xrTableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell12, xrTableCell14, xrTableCell15 });
            xrTableRow6.Name = "xrTableRow6";
            xrTableRow6.Weight = 1D;

            xrTableCell12.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell12.Name = "xrTableCell12";
            xrTableCell12.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell12.StylePriority.UseBackColor = false;
            xrTableCell12.StylePriority.UsePadding = false;
            xrTableCell12.StylePriority.UseTextAlignment = false;
            xrTableCell12.Text = "Organizace";
            xrTableCell12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell12.Weight = 0.536842215688605D;

            xrTableCell14.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[OrganizationName]")});
            xrTableCell14.Name = "xrTableCell14";
            xrTableCell14.StylePriority.UseTextAlignment = false;
            xrTableCell14.Text = "xrTableCell14";
            xrTableCell14.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell14.Weight = 1.199999869497199D;

            xrTableCell15.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[CustomerAccountName]")});
            xrTableCell15.Name = "xrTableCell15";
            xrTableCell15.StylePriority.UseTextAlignment = false;
            xrTableCell15.Text = "xrTableCell15";
            xrTableCell15.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell15.Weight = 1.263157914814196D;

            xrTableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell16, xrTableCell17, xrTableCell18 });
            xrTableRow7.Name = "xrTableRow7";
            xrTableRow7.Weight = 1D;

            xrTableCell16.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell16.Name = "xrTableCell16";
            xrTableCell16.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell16.StylePriority.UseBackColor = false;
            xrTableCell16.StylePriority.UsePadding = false;
            xrTableCell16.StylePriority.UseTextAlignment = false;
            xrTableCell16.Text = "Odpovědná osoba";
            xrTableCell16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell16.Weight = 0.536842215688605D;

            xrTableCell17.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverIntPerson]")});
            xrTableCell17.Name = "xrTableCell17";
            xrTableCell17.StylePriority.UseTextAlignment = false;
            xrTableCell17.Text = "xrTableCell17";
            xrTableCell17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell17.Weight = 1.199999869497199D;

            xrTableCell18.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverPerson]")});
            xrTableCell18.Name = "xrTableCell18";
            xrTableCell18.StylePriority.UseTextAlignment = false;
            xrTableCell18.Text = "xrTableCell18";
            xrTableCell18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell18.Weight = 1.263157914814196D;

            xrTableRow8.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell19, xrTableCell20, xrTableCell21 });
            xrTableRow8.Name = "xrTableRow8";
            xrTableRow8.Weight = 1.952938288521466D;

            xrTableCell19.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell19.Name = "xrTableCell19";
            xrTableCell19.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell19.StylePriority.UseBackColor = false;
            xrTableCell19.StylePriority.UsePadding = false;
            xrTableCell19.StylePriority.UseTextAlignment = false;
            xrTableCell19.Text = "Kontakt";
            xrTableCell19.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell19.Weight = 0.536842215688605D;

            xrTableCell20.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable6 });
            xrTableCell20.Font = new System.Drawing.Font("Tahoma", 7F);
            xrTableCell20.Name = "xrTableCell20";
            xrTableCell20.StylePriority.UseFont = false;
            xrTableCell20.StylePriority.UseTextAlignment = false;
            xrTableCell20.Text = "xrTableCell20";
            xrTableCell20.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell20.Weight = 1.199999869497199D;

            xrTable6.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTable6.LocationFloat = new DevExpress.Utils.PointFloat(7.999969F, 0F);
            xrTable6.Name = "xrTable6";
            xrTable6.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 1, 1, 1, 100F);
            xrTable6.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow11, xrTableRow12, xrTableRow13 });
            xrTable6.SizeF = new System.Drawing.SizeF(288F, 47.9999F);
            xrTable6.StylePriority.UseBorders = false;
            xrTable6.StylePriority.UsePadding = false;
            xrTable6.StylePriority.UseTextAlignment = false;
            xrTable6.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow11.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell23, xrTableCell26 });
            xrTableRow11.Name = "xrTableRow11";
            xrTableRow11.Weight = 1D;

            xrTableCell23.Name = "xrTableCell23";
            xrTableCell23.Text = "Telefon:";
            xrTableCell23.Weight = 0.33333301544189453D;

            xrTableCell26.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[OrganizationPhone]")});
            xrTableCell26.Name = "xrTableCell26";
            xrTableCell26.Text = "xrTableCell26";
            xrTableCell26.Weight = 1.6666669845581055D;

            xrTableRow12.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell27, xrTableCell30 });
            xrTableRow12.Name = "xrTableRow12";
            xrTableRow12.Weight = 1D;

            xrTableCell27.Name = "xrTableCell27";
            xrTableCell27.Text = "Mobil:";
            xrTableCell27.Weight = 0.33333301544189453D;

            xrTableCell30.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[OrganizationMobile]")});
            xrTableCell30.Name = "xrTableCell30";
            xrTableCell30.Text = "xrTableCell30";
            xrTableCell30.Weight = 1.6666669845581055D;

            xrTableRow13.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell31, xrTableCell32 });
            xrTableRow13.Name = "xrTableRow13";
            xrTableRow13.Weight = 1D;

            xrTableCell31.Name = "xrTableCell31";
            xrTableCell31.Text = "E-mail:";
            xrTableCell31.Weight = 0.33333301544189453D;

            xrTableCell32.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[OrganizationEmail]")});
            xrTableCell32.Name = "xrTableCell32";
            xrTableCell32.Text = "xrTableCell32";
            xrTableCell32.Weight = 1.6666669845581055D;

            xrTableCell21.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverContact]")});
            xrTableCell21.Name = "xrTableCell21";
            xrTableCell21.StylePriority.UseTextAlignment = false;
            xrTableCell21.Text = "xrTableCell21";
            xrTableCell21.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell21.Weight = 1.263157914814196D;

            xrTable1.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable1.BorderWidth = 3F;
            xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable1.Name = "xrTable1";
            xrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow1 });
            xrTable1.SizeF = new System.Drawing.SizeF(760F, 56.00001F);
            xrTable1.StylePriority.UseBorders = false;
            xrTable1.StylePriority.UseBorderWidth = false;
            xrTable1.StylePriority.UseTextAlignment = false;
            xrTable1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;

            xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell1, xrTableCell2, xrTableCell3 });
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 1D;

            xrTableCell1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { picLogo });
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.Weight = 0.34736832066586143D;

            picLogo.BorderWidth = 0F;
            picLogo.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            picLogo.Name = "picLogo";
            picLogo.SizeF = new System.Drawing.SizeF(88F, 56F);
            picLogo.Sizing = DevExpress.XtraPrinting.ImageSizeMode.Squeeze;
            picLogo.StylePriority.UseBorderWidth = false;
            picLogo.BeforePrint += new System.Drawing.Printing.PrintEventHandler(picLogo_BeforePrint);

            xrTableCell2.Font = new System.Drawing.Font("Tahoma", 14F);
            xrTableCell2.Multiline = true;
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.StylePriority.UseFont = false;
            xrTableCell2.Text = "PŘEJÍMACÍ PROTOKOL LETADLA";
            xrTableCell2.Weight = 0.9473683206658615D;

            xrTableCell3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable2 });
            xrTableCell3.Name = "xrTableCell3";
            xrTableCell3.Weight = 1.705263358668277D;

            xrTable2.BorderWidth = 1F;
            xrTable2.LocationFloat = new DevExpress.Utils.PointFloat(6.103516E-05F, 0F);
            xrTable2.Name = "xrTable2";
            xrTable2.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow2, xrTableRow3 });
            xrTable2.SizeF = new System.Drawing.SizeF(432F, 56F);
            xrTable2.StylePriority.UseBorderWidth = false;
            xrTable2.StylePriority.UseTextAlignment = false;
            xrTable2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;

            xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell4, xrTableCell5, xrTableCell6 });
            xrTableRow2.Name = "xrTableRow2";
            xrTableRow2.Weight = 1D;

            xrTableCell4.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell4.Name = "xrTableCell4";
            xrTableCell4.StylePriority.UseBackColor = false;
            xrTableCell4.Text = "Datum převzetí";
            xrTableCell4.Weight = 1D;

            xrTableCell5.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell5.Name = "xrTableCell5";
            xrTableCell5.StylePriority.UseBackColor = false;
            xrTableCell5.Text = "Číslo";
            xrTableCell5.Weight = 1D;

            xrTableCell6.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell6.Name = "xrTableCell6";
            xrTableCell6.StylePriority.UseBackColor = false;
            xrTableCell6.Text = "Plánované dokončení";
            xrTableCell6.Weight = 1D;

            xrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell7, xrTableCell8, xrTableCell9 });
            xrTableRow3.Name = "xrTableRow3";
            xrTableRow3.Weight = 1D;

            xrTableCell7.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[DateTakeover]")});
            xrTableCell7.Font = new System.Drawing.Font("Tahoma", 9F);
            xrTableCell7.Name = "xrTableCell7";
            xrTableCell7.StylePriority.UseFont = false;
            xrTableCell7.Text = "xrTableCell7";
            xrTableCell7.TextFormatString = "{0:d.M.yyyy}";
            xrTableCell7.Weight = 1D;

            xrTableCell8.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[DocNumExtOrInt]")});
            xrTableCell8.Font = new System.Drawing.Font("Tahoma", 9F);
            xrTableCell8.Name = "xrTableCell8";
            xrTableCell8.StylePriority.UseFont = false;
            xrTableCell8.Text = "xrTableCell8";
            xrTableCell8.Weight = 1D;

            xrTableCell9.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[DatePlannedFinish]")});
            xrTableCell9.Font = new System.Drawing.Font("Tahoma", 9F);
            xrTableCell9.Name = "xrTableCell9";
            xrTableCell9.StylePriority.UseFont = false;
            xrTableCell9.Text = "xrTableCell9";
            xrTableCell9.TextFormatString = "{0:d.M.yyyy}";
            xrTableCell9.Weight = 1D;

            DocNumExtOrInt.DataMember = "tblServOrder";
            DocNumExtOrInt.Expression = "Iif(IsNullOrEmpty([ExternalDocNumber]),[DocNumber] , [ExternalDocNumber])";
            DocNumExtOrInt.Name = "DocNumExtOrInt";

            OrganizationName.DataMember = "tblServOrder";
            OrganizationName.Name = "OrganizationName";
            OrganizationName.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(OrganizationName_GetValue);

            OrganizationPhone.DataMember = "tblServOrder";
            OrganizationPhone.Name = "OrganizationPhone";
            OrganizationPhone.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(OrganizationPhone_GetValue);

            OrganizationMobile.DataMember = "tblServOrder";
            OrganizationMobile.Name = "OrganizationMobile";
            OrganizationMobile.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(OrganizationMobile_GetValue);

            OrganizationEmail.DataMember = "tblServOrder";
            OrganizationEmail.Name = "OrganizationEmail";
            OrganizationEmail.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(OrganizationEmail_GetValue);

            CustomerAccountName.DataMember = "tblServOrder";
            CustomerAccountName.Name = "CustomerAccountName";
            CustomerAccountName.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(CustomerAccountName_GetValue);

            xrCrossBandBox1.BorderWidth = 3F;
            xrCrossBandBox1.EndBand = null;
            xrCrossBandBox1.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 32.00003F);
            xrCrossBandBox1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrCrossBandBox1.Name = "xrCrossBandBox1";
            xrCrossBandBox1.StartBand = null;
            xrCrossBandBox1.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrCrossBandBox1.WidthF = 759.9999F;

            ItemName.DataMember = "tblServOrder.AccItemsHandoverToOrder";
            ItemName.Name = "ItemName";
            ItemName.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(ItemName_GetValue);

            xrTable8.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xrTable8.EvenStyleName = "xrControlStyle1";
            xrTable8.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable8.Name = "xrTable8";
            xrTable8.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow16 });
            xrTable8.SizeF = new System.Drawing.SizeF(378.7497F, 15.99998F);
            xrTable8.StylePriority.UseBorders = false;
            xrTable8.StylePriority.UseTextAlignment = false;
            xrTable8.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow16.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell41, xrTableCell42 });
            xrTableRow16.Name = "xrTableRow16";
            xrTableRow16.Weight = 1D;

            xrTableCell41.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            xrTableCell41.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Name]")});
            xrTableCell41.Name = "xrTableCell41";
            xrTableCell41.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell41.StylePriority.UseBorders = false;
            xrTableCell41.StylePriority.UsePadding = false;
            xrTableCell41.Text = "xrTableCell41";
            xrTableCell41.Weight = 1.7254128255784789D;

            xrTableCell42.Borders = DevExpress.XtraPrinting.BorderSide.Right;
            xrTableCell42.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Amount]")});
            xrTableCell42.Name = "xrTableCell42";
            xrTableCell42.StylePriority.UseBorders = false;
            xrTableCell42.StylePriority.UseTextAlignment = false;
            xrTableCell42.Text = "xrTableCell42";
            xrTableCell42.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell42.Weight = 0.27458717442152125D;

            DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail1, ReportHeader2, ReportFooter });
            DetailReport.DataMember = "tblServOrder.AccItemsTakeoverToOrder";
            DetailReport.Level = 0;
            DetailReport.Name = "DetailReport";

            Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable8 });
            Detail1.HeightF = 16F;
            Detail1.Name = "Detail1";
            Detail1.SortFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
                new DevExpress.XtraReports.UI.GroupField("Name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});

            ReportHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable9, xrTable10 });
            ReportHeader2.HeightF = 48F;
            ReportHeader2.Name = "ReportHeader2";

            xrTable9.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable9.LocationFloat = new DevExpress.Utils.PointFloat(392F, 10.00001F);
            xrTable9.Name = "xrTable9";
            xrTable9.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow17 });
            xrTable9.SizeF = new System.Drawing.SizeF(367.9998F, 36.87499F);
            xrTable9.StylePriority.UseBorders = false;

            xrTableRow17.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell43, xrTableCell44 });
            xrTableRow17.Name = "xrTableRow17";
            xrTableRow17.Weight = 1D;

            xrTableCell43.BackColor = System.Drawing.Color.Silver;
            xrTableCell43.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTableCell43.Name = "xrTableCell43";
            xrTableCell43.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell43.StylePriority.UseBackColor = false;
            xrTableCell43.StylePriority.UseBorders = false;
            xrTableCell43.StylePriority.UsePadding = false;
            xrTableCell43.StylePriority.UseTextAlignment = false;
            xrTableCell43.Text = "PROVOZNÍ HMOTY";
            xrTableCell43.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell43.Weight = 0.6666659884981777D;

            xrTableCell44.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable11 });
            xrTableCell44.Name = "xrTableCell44";
            xrTableCell44.Weight = 2.3999992879230865D;

            xrTable11.LocationFloat = new DevExpress.Utils.PointFloat(6.103516E-05F, 0F);
            xrTable11.Name = "xrTable11";
            xrTable11.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTable11.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow18, xrTableRow21 });
            xrTable11.SizeF = new System.Drawing.SizeF(288F, 36.87497F);
            xrTable11.StylePriority.UsePadding = false;

            xrTableRow18.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell45, xrTableCell46 });
            xrTableRow18.Name = "xrTableRow18";
            xrTableRow18.Weight = 1D;

            xrTableCell45.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell45.Name = "xrTableCell45";
            xrTableCell45.StylePriority.UseBackColor = false;
            xrTableCell45.StylePriority.UseTextAlignment = false;
            xrTableCell45.Text = "Palivo";
            xrTableCell45.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell45.Weight = 0.680555337741035D;

            xrTableCell46.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverFuel]")});
            xrTableCell46.Name = "xrTableCell46";
            xrTableCell46.StylePriority.UseTextAlignment = false;
            xrTableCell46.Text = "xrTableCell46";
            xrTableCell46.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell46.Weight = 1.319444662258965D;

            xrTableRow21.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell48, xrTableCell51 });
            xrTableRow21.Name = "xrTableRow21";
            xrTableRow21.Weight = 1D;

            xrTableCell48.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell48.Name = "xrTableCell48";
            xrTableCell48.StylePriority.UseBackColor = false;
            xrTableCell48.StylePriority.UseTextAlignment = false;
            xrTableCell48.Text = "Olej";
            xrTableCell48.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell48.Weight = 0.680555337741035D;

            xrTableCell51.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[tblServOrder].[HandoverOil]")});
            xrTableCell51.Name = "xrTableCell51";
            xrTableCell51.StylePriority.UseTextAlignment = false;
            xrTableCell51.Text = "xrTableCell51";
            xrTableCell51.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell51.Weight = 1.319444662258965D;

            ReportFooter.HeightF = 3F;
            ReportFooter.Name = "ReportFooter";

            xrControlStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            xrControlStyle1.Name = "xrControlStyle1";
            xrControlStyle1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);

            ReportFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable16, xrTable13, xrTable12 });
            ReportFooter1.HeightF = 160F;
            ReportFooter1.Name = "ReportFooter1";

            xrTable16.Font = new System.Drawing.Font("Tahoma", 7F);
            xrTable16.LocationFloat = new DevExpress.Utils.PointFloat(0F, 130.0834F);
            xrTable16.Name = "xrTable16";
            xrTable16.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTable16.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow28 });
            xrTable16.SizeF = new System.Drawing.SizeF(759.9997F, 29.91664F);
            xrTable16.StylePriority.UseFont = false;
            xrTable16.StylePriority.UsePadding = false;
            xrTable16.StylePriority.UseTextAlignment = false;
            xrTable16.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;

            xrTableRow28.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell66 });
            xrTableRow28.Name = "xrTableRow28";
            xrTableRow28.Weight = 1D;

            xrTableCell66.Name = "xrTableCell66";
            xrTableCell66.StylePriority.UseTextAlignment = false;
            xrTableCell66.Text = resources.GetString("xrTableCell66.Text");
            xrTableCell66.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell66.Weight = 1D;

            xrTable13.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable13.LocationFloat = new DevExpress.Utils.PointFloat(0F, 48F);
            xrTable13.Name = "xrTable13";
            xrTable13.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTable13.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow23 });
            xrTable13.SizeF = new System.Drawing.SizeF(759.9999F, 68.875F);
            xrTable13.StylePriority.UseBorders = false;
            xrTable13.StylePriority.UsePadding = false;
            xrTable13.StylePriority.UseTextAlignment = false;
            xrTable13.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow23.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell54, xrTableCell55, xrTableCell56, xrTableCell57 });
            xrTableRow23.Name = "xrTableRow23";
            xrTableRow23.Weight = 1D;

            xrTableCell54.BackColor = System.Drawing.Color.Silver;
            xrTableCell54.Name = "xrTableCell54";
            xrTableCell54.StylePriority.UseBackColor = false;
            xrTableCell54.StylePriority.UseTextAlignment = false;
            xrTableCell54.Text = "Letoun předal, objednávku potvrzuje";
            xrTableCell54.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell54.Weight = 0.4631576880457327D;

            xrTableCell55.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable14 });
            xrTableCell55.Name = "xrTableCell55";
            xrTableCell55.Text = "xrTableCell55";
            xrTableCell55.Weight = 1.5368423119542673D;

            xrTable14.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            xrTable14.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable14.Name = "xrTable14";
            xrTable14.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow24, xrTableRow25 });
            xrTable14.SizeF = new System.Drawing.SizeF(290.7498F, 68.875F);
            xrTable14.StylePriority.UseFont = false;

            xrTableRow24.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell58, xrTableCell59 });
            xrTableRow24.Name = "xrTableRow24";
            xrTableRow24.Weight = 0.9292189329586487D;

            xrTableCell58.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell58.Name = "xrTableCell58";
            xrTableCell58.StylePriority.UseBackColor = false;
            xrTableCell58.Text = "Jméno";
            xrTableCell58.Weight = 0.3852110380204734D;

            xrTableCell59.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[HandoverPerson]")});
            xrTableCell59.Name = "xrTableCell59";
            xrTableCell59.Text = "xrTableCell59";
            xrTableCell59.Weight = 1.6147889619795266D;

            xrTableRow25.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell60, xrTableCell61 });
            xrTableRow25.Name = "xrTableRow25";
            xrTableRow25.Weight = 1.7374500119318066D;

            xrTableCell60.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell60.Name = "xrTableCell60";
            xrTableCell60.StylePriority.UseBackColor = false;
            xrTableCell60.Text = "Podpis";
            xrTableCell60.Weight = 0.3852110380204734D;

            xrTableCell61.Name = "xrTableCell61";
            xrTableCell61.Weight = 1.6147889619795266D;

            xrTableCell56.BackColor = System.Drawing.Color.Silver;
            xrTableCell56.Name = "xrTableCell56";
            xrTableCell56.StylePriority.UseBackColor = false;
            xrTableCell56.StylePriority.UseTextAlignment = false;
            xrTableCell56.Text = "Letoun převzal, objednávku potvrzuje";
            xrTableCell56.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableCell56.Weight = 0.4631579691287342D;

            xrTableCell57.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable15 });
            xrTableCell57.Name = "xrTableCell57";
            xrTableCell57.Text = "xrTableCell57";
            xrTableCell57.Weight = 1.5368420308712658D;

            xrTable15.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            xrTable15.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrTable15.Name = "xrTable15";
            xrTable15.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow26, xrTableRow27 });
            xrTable15.SizeF = new System.Drawing.SizeF(291.9998F, 68.875F);
            xrTable15.StylePriority.UseFont = false;

            xrTableRow26.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell62, xrTableCell63 });
            xrTableRow26.Name = "xrTableRow26";
            xrTableRow26.Weight = 0.9292169348852076D;

            xrTableCell62.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell62.Name = "xrTableCell62";
            xrTableCell62.StylePriority.UseBackColor = false;
            xrTableCell62.Text = "Jméno";
            xrTableCell62.Weight = 0.3852110380204734D;

            xrTableCell63.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[HandoverIntPerson]")});
            xrTableCell63.Name = "xrTableCell63";
            xrTableCell63.Text = "xrTableCell59";
            xrTableCell63.Weight = 1.6147889619795266D;

            xrTableRow27.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell64, xrTableCell65 });
            xrTableRow27.Name = "xrTableRow27";
            xrTableRow27.Weight = 1.7374520100052477D;

            xrTableCell64.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell64.Name = "xrTableCell64";
            xrTableCell64.StylePriority.UseBackColor = false;
            xrTableCell64.Text = "Podpis";
            xrTableCell64.Weight = 0.3852110380204734D;

            xrTableCell65.Name = "xrTableCell65";
            xrTableCell65.Weight = 1.6147889619795266D;

            xrTable12.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable12.LocationFloat = new DevExpress.Utils.PointFloat(0F, 10F);
            xrTable12.Name = "xrTable12";
            xrTable12.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTable12.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow22 });
            xrTable12.SizeF = new System.Drawing.SizeF(760F, 30F);
            xrTable12.StylePriority.UseBorders = false;
            xrTable12.StylePriority.UsePadding = false;
            xrTable12.StylePriority.UseTextAlignment = false;
            xrTable12.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow22.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell52, xrTableCell53 });
            xrTableRow22.Name = "xrTableRow22";
            xrTableRow22.Weight = 1D;

            xrTableCell52.BackColor = System.Drawing.Color.Silver;
            xrTableCell52.Name = "xrTableCell52";
            xrTableCell52.StylePriority.UseBackColor = false;
            xrTableCell52.Text = "PROHLÁŠENÍ";
            xrTableCell52.Weight = 0.23006521985421774D;

            xrTableCell53.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[CompanyName] + ' prohlašuje, že neposkytne letadlo k užívání třetí osobě.'")});
            xrTableCell53.Name = "xrTableCell53";
            xrTableCell53.Weight = 1.7568628847209458D;

            CompanyName.DataMember = "tblServOrder";
            CompanyName.Name = "CompanyName";
            CompanyName.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(CompanyName_GetValue);

            xrCrossBandBox2.BorderWidth = 3F;
            xrCrossBandBox2.EndBand = ReportFooter;
            xrCrossBandBox2.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 3F);
            xrCrossBandBox2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 8.000002F);
            xrCrossBandBox2.Name = "xrCrossBandBox2";
            xrCrossBandBox2.StartBand = ReportHeader2;
            xrCrossBandBox2.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 8.000002F);
            xrCrossBandBox2.WidthF = 379.9999F;

            xrCrossBandBox3.BorderWidth = 3F;
            xrCrossBandBox3.EndBand = ReportHeader2;
            xrCrossBandBox3.EndPointFloat = new DevExpress.Utils.PointFloat(389F, 48F);
            xrCrossBandBox3.LocationFloat = new DevExpress.Utils.PointFloat(389F, 8F);
            xrCrossBandBox3.Name = "xrCrossBandBox3";
            xrCrossBandBox3.StartBand = ReportHeader2;
            xrCrossBandBox3.StartPointFloat = new DevExpress.Utils.PointFloat(389F, 8F);
            xrCrossBandBox3.WidthF = 371F;

            xrCrossBandBox4.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox4.BorderWidth = 3F;
            xrCrossBandBox4.EndBand = ReportFooter1;
            xrCrossBandBox4.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 39.99999F);
            xrCrossBandBox4.LocationFloat = new DevExpress.Utils.PointFloat(0F, 8.00001F);
            xrCrossBandBox4.Name = "xrCrossBandBox4";
            xrCrossBandBox4.StartBand = ReportFooter1;
            xrCrossBandBox4.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 8.00001F);
            xrCrossBandBox4.WidthF = 759.9999F;

            xrCrossBandBox5.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox5.BorderWidth = 3F;
            xrCrossBandBox5.EndBand = ReportFooter1;
            xrCrossBandBox5.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 116.875F);
            xrCrossBandBox5.LocationFloat = new DevExpress.Utils.PointFloat(0F, 48F);
            xrCrossBandBox5.Name = "xrCrossBandBox5";
            xrCrossBandBox5.StartBand = ReportFooter1;
            xrCrossBandBox5.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 48F);
            xrCrossBandBox5.WidthF = 760F;

            xrCrossBandBox6.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            xrCrossBandBox6.BorderWidth = 2F;
            xrCrossBandBox6.EndBand = ReportFooter1;
            xrCrossBandBox6.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 160F);
            xrCrossBandBox6.LocationFloat = new DevExpress.Utils.PointFloat(0F, 128F);
            xrCrossBandBox6.Name = "xrCrossBandBox6";
            xrCrossBandBox6.StartBand = ReportFooter1;
            xrCrossBandBox6.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 128F);
            xrCrossBandBox6.WidthF = 760F;

            DetailNoPerf.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail2, ReportHeader1, ReportFooter2 });
            DetailNoPerf.DataMember = "tblServOrder.WorkItemsToOrder";
            DetailNoPerf.FilterString = "[IsDeferred] = True";
            DetailNoPerf.Level = 1;
            DetailNoPerf.Name = "DetailNoPerf";

            Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable18 });
            Detail2.HeightF = 16F;
            Detail2.Name = "Detail2";

            xrTable18.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right;
            xrTable18.LocationFloat = new DevExpress.Utils.PointFloat(3.125F, 0F);
            xrTable18.Name = "xrTable18";
            xrTable18.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTable18.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow31 });
            xrTable18.SizeF = new System.Drawing.SizeF(755.8334F, 15.99998F);
            xrTable18.StylePriority.UseBorders = false;
            xrTable18.StylePriority.UsePadding = false;
            xrTable18.StylePriority.UseTextAlignment = false;
            xrTable18.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow31.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell70, xrTableCell71 });
            xrTableRow31.Name = "xrTableRow31";
            xrTableRow31.Weight = 1D;

            xrTableCell70.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Right;
            xrTableCell70.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[Name]")});
            xrTableCell70.Name = "xrTableCell70";
            xrTableCell70.StylePriority.UseBorders = false;
            xrTableCell70.Text = "xrTableCell70";
            xrTableCell70.Weight = 0.9911791223455262D;
            xrTableCell70.EvaluateBinding += new DevExpress.XtraReports.UI.BindingEventHandler(xrTableCell70_EvaluateBinding);

            xrTableCell71.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top;
            xrTableCell71.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
                new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[NANote]")});
            xrTableCell71.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            xrTableCell71.Name = "xrTableCell71";
            xrTableCell71.StylePriority.UseBorders = false;
            xrTableCell71.StylePriority.UseFont = false;
            xrTableCell71.Text = "xrTableCell71";
            xrTableCell71.Weight = 1.0088208776544738D;

            ReportHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTable17 });
            ReportHeader1.HeightF = 42.29166F;
            ReportHeader1.Name = "ReportHeader1";

            xrTable17.BackColor = System.Drawing.Color.Silver;
            xrTable17.Borders = DevExpress.XtraPrinting.BorderSide.All;
            xrTable17.LocationFloat = new DevExpress.Utils.PointFloat(2.083333F, 10F);
            xrTable17.Name = "xrTable17";
            xrTable17.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRow29, xrTableRow30 });
            xrTable17.SizeF = new System.Drawing.SizeF(756.875F, 32.29166F);
            xrTable17.StylePriority.UseBackColor = false;
            xrTable17.StylePriority.UseBorders = false;
            xrTable17.StylePriority.UseTextAlignment = false;
            xrTable17.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;

            xrTableRow29.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell67 });
            xrTableRow29.Name = "xrTableRow29";
            xrTableRow29.Weight = 1D;

            xrTableCell67.BackColor = System.Drawing.Color.Silver;
            xrTableCell67.Name = "xrTableCell67";
            xrTableCell67.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell67.StylePriority.UseBackColor = false;
            xrTableCell67.StylePriority.UsePadding = false;
            xrTableCell67.Text = "ODLOŽENÁ NEBO NEPROVEDENÁ ÚDRŽBA";
            xrTableCell67.Weight = 4D;

            xrTableRow30.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableCell68, xrTableCell69 });
            xrTableRow30.Name = "xrTableRow30";
            xrTableRow30.Weight = 1D;

            xrTableCell68.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell68.Name = "xrTableCell68";
            xrTableCell68.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell68.StylePriority.UseBackColor = false;
            xrTableCell68.StylePriority.UsePadding = false;
            xrTableCell68.Text = "Název";
            xrTableCell68.Weight = 1.9851351029233946D;

            xrTableCell69.BackColor = System.Drawing.Color.Gainsboro;
            xrTableCell69.Name = "xrTableCell69";
            xrTableCell69.Padding = new DevExpress.XtraPrinting.PaddingInfo(10, 0, 0, 0, 100F);
            xrTableCell69.StylePriority.UseBackColor = false;
            xrTableCell69.StylePriority.UsePadding = false;
            xrTableCell69.StylePriority.UseTextAlignment = false;
            xrTableCell69.Text = "Poznámka";
            xrTableCell69.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableCell69.Weight = 2.0148648970766057D;

            ReportFooter2.HeightF = 3F;
            ReportFooter2.Name = "ReportFooter2";

            NANote.DataMember = "tblServOrder.WorkItemsToOrder";
            NANote.Name = "NANote";
            NANote.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(NANote_GetValue);

            xrCrossBandBox7.BorderWidth = 3F;
            xrCrossBandBox7.EndBand = ReportFooter2;
            xrCrossBandBox7.EndPointFloat = new DevExpress.Utils.PointFloat(0F, 3F);
            xrCrossBandBox7.LocationFloat = new DevExpress.Utils.PointFloat(0F, 7.999992F);
            xrCrossBandBox7.Name = "xrCrossBandBox7";
            xrCrossBandBox7.StartBand = ReportHeader1;
            xrCrossBandBox7.StartPointFloat = new DevExpress.Utils.PointFloat(0F, 7.999992F);
            xrCrossBandBox7.WidthF = 760F;

            HandoverHoursFormat.DataMember = "tblServOrder";
            HandoverHoursFormat.Name = "HandoverHoursFormat";
            HandoverHoursFormat.GetValue += new DevExpress.XtraReports.UI.GetValueEventHandler(HandoverHoursFormat_GetValue);

            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { BottomMargin, Detail, TopMargin, ReportHeader, DetailReport, ReportFooter1, DetailNoPerf });
            CalculatedFields.AddRange(new DevExpress.XtraReports.UI.CalculatedField[] {
                DocNumExtOrInt, OrganizationName, OrganizationPhone, OrganizationMobile, OrganizationEmail,
                CustomerAccountName, ItemName, CompanyName, NANote, HandoverHoursFormat });
            CrossBandControls.AddRange(new DevExpress.XtraReports.UI.XRCrossBandControl[] {
                xrCrossBandBox7, xrCrossBandBox6, xrCrossBandBox5, xrCrossBandBox4, xrCrossBandBox3, xrCrossBandBox2, xrCrossBandBox1 });
            DataMember = "tblServOrder";
            DataSourceSchema = resources.GetString("$this.DataSourceSchema");
            DisplayName = "Zakázka - přejímací protokol";
            Font = new System.Drawing.Font("Tahoma", 8F);
            Margins = new System.Drawing.Printing.Margins(29, 33, 32, 40);
            PageHeight = 1169;
            PageWidth = 827;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            SnapGridSize = 8F;
            SnappingMode = DevExpress.XtraReports.UI.SnappingMode.SnapLines | DevExpress.XtraReports.UI.SnappingMode.SnapToGrid;
            StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] { xrControlStyle1 });
            Version = "17.2";
            Controls.SetChildIndex(DetailNoPerf, 0);
            Controls.SetChildIndex(ReportFooter1, 0);
            Controls.SetChildIndex(DetailReport, 0);
            Controls.SetChildIndex(ReportHeader, 0);
            Controls.SetChildIndex(TopMargin, 0);
            Controls.SetChildIndex(Detail, 0);
            Controls.SetChildIndex(BottomMargin, 0);
            ((System.ComponentModel.ISupportInitialize)(xrTable10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(xrTable17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
