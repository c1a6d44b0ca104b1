// Stand-in for the controls of DevExpress.XtraReports.UI (DevExpress report designer/renderer), which no
// package registry here serves. No layout is drawn: the controls keep the values the FO report code
// sets (text, bindings, sizes, styles) and raise the events it handles while XtraReport.CreateDocument
// walks the report (see XtraReport.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum PageBreak
    {
        None,
        BeforeBand,
        BeforeBandExceptFirstEntry,
        AfterBand,
        AfterBandExceptLastEntry
    }

    public enum SnappingMode
    {
        None,
        SnapLines,
        SnapToGrid,
        SnapToGridAndSnapLines
    }

    public enum XRColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    [Flags]
    public enum VerticalAnchorStyles
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Both = Top | Bottom
    }

    public class XRCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (var item in items) Add(item);
        }

        public void SetChildIndex(T item, int index)
        {
            if (!Remove(item)) return;
            Insert(Math.Min(Math.Max(index, 0), Count), item);
        }
    }

    public class XRControlCollection : XRCollection<XRControl>
    {
    }

    /// <summary>
    /// Every flag here starts false, whereas in the library a control's style priority flags start
    /// true.
    /// </summary>
    public class StylePriority
    {
        public bool UseTextAlignment { get; set; }
        public bool UseBackColor { get; set; }
        public bool UsePadding { get; set; }
        public bool UseBorders { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderWidth { get; set; }
        public bool UseBorderColor { get; set; }
    }

    /// <summary>
    /// A binding of a property (PropertyName, e.g. "Text") to an expression, evaluated on the event
    /// EventName ("BeforePrint") for the current row.
    /// </summary>
    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }

        public string EventName { get; set; }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    public class ExpressionBindingCollection : XRCollection<ExpressionBinding>
    {
    }

    public class XRControl : Component
    {
        readonly XRControlCollection _controls = new XRControlCollection();
        readonly ExpressionBindingCollection _expressionBindings = new ExpressionBindingCollection();
        readonly StylePriority _stylePriority = new StylePriority();
        SizeF _size;

        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool Multiline { get; set; }
        public string TextFormatString { get; set; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get { return _size; } set { _size = value; } }
        public float WidthF { get { return _size.Width; } set { _size.Width = value; } }
        public float HeightF { get { return _size.Height; } set { _size.Height = value; } }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; }
        public Font Font { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public StylePriority StylePriority { get { return _stylePriority; } }
        public XRControlCollection Controls { get { return _controls; } }
        public ExpressionBindingCollection ExpressionBindings { get { return _expressionBindings; } }

        public event PrintEventHandler BeforePrint;
        public event BindingEventHandler EvaluateBinding;
        public event TextFormatEventHandler SummaryCalculated;
        public event PrintOnPageEventHandler PrintOnPage;

        internal bool HasSummary { get { return SummaryCalculated != null; } }
        internal bool HasPrintOnPage { get { return PrintOnPage != null; } }

        internal bool OnBeforePrint()
        {
            var e = new PrintEventArgs();
            if (BeforePrint != null) BeforePrint(this, e);
            return !e.Cancel;
        }

        internal object OnEvaluateBinding(object value)
        {
            if (EvaluateBinding == null) return value;
            var e = new BindingEventArgs(value);
            EvaluateBinding(this, e);
            return e.Value;
        }

        internal void OnSummaryCalculated(object value)
        {
            var e = new TextFormatEventArgs(value, FormatValue(value));
            SummaryCalculated(this, e);
            Text = e.Text;
        }

        internal void OnPrintOnPage(int pageIndex, int pageCount)
        {
            PrintOnPage(this, new PrintOnPageEventArgs(pageIndex, pageCount));
        }

        internal string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            if (!string.IsNullOrEmpty(TextFormatString)) return string.Format(TextFormatString, value);
            return Convert.ToString(value);
        }
    }

    public class XRLabel : XRControl
    {
    }

    public class XRPanel : XRControl
    {
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRCrossBandControl : XRControl
    {
        public Band StartBand { get; set; }
        public Band EndBand { get; set; }
        public PointFloat StartPointFloat { get; set; }
        public PointFloat EndPointFloat { get; set; }
    }

    public class XRCrossBandControlCollection : XRCollection<XRCrossBandControl>
    {
    }

    public class XRCrossBandBox : XRCrossBandControl
    {
    }

    public class XRTableCell : XRControl
    {
        public double Weight { get; set; }
    }

    public class XRTableCellCollection : XRCollection<XRTableCell>
    {
    }

    public class XRTableRow : XRControl
    {
        readonly XRTableCellCollection _cells = new XRTableCellCollection();

        public double Weight { get; set; }
        public XRTableCellCollection Cells { get { return _cells; } }
    }

    public class XRTableRowCollection : XRCollection<XRTableRow>
    {
    }

    public class XRTable : XRControl, ISupportInitialize
    {
        readonly XRTableRowCollection _rows = new XRTableRowCollection();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public XRTableRowCollection Rows { get { return _rows; } }
        public string EvenStyleName { get; set; }
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public Color BackColor { get; set; }
        public PaddingInfo Padding { get; set; }
    }

    public class XRControlStyleCollection : XRCollection<XRControlStyle>
    {
    }

    /// <summary>
    /// A field of the data member DataMember whose value is Expression (when set), passed through the
    /// GetValue event for the current row.
    /// </summary>
    public class CalculatedField : Component
    {
        public string Name { get; set; }
        public string DataMember { get; set; }
        public string Expression { get; set; }

        public event GetValueEventHandler GetValue;

        internal object OnGetValue(object row, object value)
        {
            if (GetValue == null) return value;
            var e = new GetValueEventArgs(row, value);
            GetValue(this, e);
            return e.Value;
        }
    }

    public class CalculatedFieldCollection : XRCollection<CalculatedField>
    {
    }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupFieldCollection : XRCollection<GroupField>
    {
    }

    public class BindingEventArgs : EventArgs
    {
        public BindingEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public delegate void BindingEventHandler(object sender, BindingEventArgs e);

    public class GetValueEventArgs : EventArgs
    {
        public GetValueEventArgs(object row, object value)
        {
            Row = row;
            Value = value;
        }

        /// <summary>The current row of the field's data member (a DataRowView for tables).</summary>
        public object Row { get; private set; }
        public object Value { get; set; }
    }

    public delegate void GetValueEventHandler(object sender, GetValueEventArgs e);

    public class TextFormatEventArgs : EventArgs
    {
        public TextFormatEventArgs(object value, string text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; private set; }
        public string Text { get; set; }
    }

    public delegate void TextFormatEventHandler(object sender, TextFormatEventArgs e);

    public class PrintOnPageEventArgs : EventArgs
    {
        public PrintOnPageEventArgs(int pageIndex, int pageCount)
        {
            PageIndex = pageIndex;
            PageCount = pageCount;
        }

        public int PageIndex { get; private set; }
        public int PageCount { get; private set; }
    }

    public delegate void PrintOnPageEventHandler(object sender, PrintOnPageEventArgs e);
}
