// Stand-in for DevExpress.XtraReports.UI.XtraReport (DevExpress report renderer), which no package
// registry here serves. Nothing is laid out or drawn. The report keeps what FO's code sets, and
// CreateDocument walks its bands once per row of its data source (DataSource with DataMember: a
// DataSet table, a DataTable, an IList), evaluates expression bindings, calculated fields and filters,
// raises the events FO handles (BeforePrint, EvaluateBinding, GetValue, SummaryCalculated,
// PrintOnPage, chart custom-draw events) and puts the text of the printed controls into
// PrintingSystem.Lines, one line per label, table row or chart series. All rows print on one page
// unless a band's PageBreak starts a new one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component, ISupportInitialize
    {
        readonly BandCollection _bands = new BandCollection();
        readonly ParameterCollection _parameters = new ParameterCollection();
        readonly CalculatedFieldCollection _calculatedFields = new CalculatedFieldCollection();
        readonly XRControlStyleCollection _styleSheet = new XRControlStyleCollection();
        readonly XRCrossBandControlCollection _crossBandControls = new XRCrossBandControlCollection();
        readonly PrintingSystemBase _printingSystem = new PrintingSystemBase();
        object _currentRow;

        public object DataSource { get; set; }
        public string DataMember { get; set; } = string.Empty;
        public string FilterString { get; set; }
        public string DisplayName { get; set; }
        public string Version { get; set; }
        public string DataSourceSchema { get; set; }
        public bool Landscape { get; set; }
        public int PageWidth { get; set; } = 850;
        public int PageHeight { get; set; } = 1100;
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public PaperKind PaperKind { get; set; }
        public float SnapGridSize { get; set; }
        public SnappingMode SnappingMode { get; set; }
        public Font Font { get; set; }

        public BandCollection Bands { get { return _bands; } }
        /// <summary>The report's controls are its bands.</summary>
        public BandCollection Controls { get { return _bands; } }
        public ParameterCollection Parameters { get { return _parameters; } }
        public CalculatedFieldCollection CalculatedFields { get { return _calculatedFields; } }
        public XRControlStyleCollection StyleSheet { get { return _styleSheet; } }
        public XRCrossBandControlCollection CrossBandControls { get { return _crossBandControls; } }
        public PrintingSystemBase PrintingSystem { get { return _printingSystem; } }

        /// <summary>The report whose subreport control printed this report; null for a top-level report.</summary>
        public XtraReport MasterReport { get; internal set; }

        public int CurrentRowIndex { get; private set; }

        public object GetCurrentRow()
        {
            return _currentRow;
        }

        public T GetCurrentColumnValue<T>(string columnName)
        {
            return (T)ConvertTo(RowValue(_currentRow, columnName), typeof(T));
        }

        protected virtual void BeforeReportPrint()
        {
        }

        public void CreateDocument()
        {
            CreateDocument(false);
        }

        /// <summary>
        /// The flag is ignored here, and the document is always complete before this returns.
        /// DevExpress builds the pages on a background thread when the flag is true.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            BeforeReportPrint();
            var builder = new DocumentBuilder(this);
            // Only FilterString is applied to the top-level rows. The SortFields of a top-level
            // DetailBand are not applied, because this stub sorts rows only inside
            // DetailReportBand levels. DevExpress also sorts the main detail rows by them.
            var rows = Filter(GetRows(DataSource, DataMember), FilterString, null, DataMember);
            if (DataSource == null) rows.Add(null);
            builder.PrintLevel(_bands, new Level { DataMember = DataMember, Rows = rows }, i =>
            {
                CurrentRowIndex = i;
                _currentRow = rows[i];
            });
            builder.Finish(_printingSystem.Lines);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        #region Layout (the names, texts and visibility of the report's controls, as XML)

        /// <summary>
        /// Only the display name and each named control's visibility and text are written.
        /// DevExpress saves the whole report definition, including bands, controls, bindings and
        /// styles, so that the report can be rebuilt from the file alone.
        /// </summary>
        public void SaveLayoutToXml(Stream stream)
        {
            var root = new XElement("XtraReport", new XAttribute("Type", GetType().FullName),
                new XAttribute("DisplayName", DisplayName ?? string.Empty));
            foreach (var c in AllControls().Where(c => !string.IsNullOrEmpty(c.Name)))
            {
                var e = new XElement("Control", new XAttribute("Name", c.Name), new XAttribute("Visible", c.Visible));
                if (c.Text != null) e.Add(new XAttribute("Text", c.Text));
                root.Add(e);
            }
            new XDocument(root).Save(stream);
        }

        /// <summary>
        /// Values are only applied to controls this report already has, and entries whose name
        /// matches no control are skipped. This stub never creates bands or controls from the file,
        /// whereas a DevExpress layout load rebuilds them.
        /// </summary>
        public void LoadLayoutFromXml(Stream stream)
        {
            var root = XDocument.Load(stream).Root;
            DisplayName = (string)root.Attribute("DisplayName");
            var controls = AllControls().Where(c => !string.IsNullOrEmpty(c.Name)).ToList();
            foreach (var e in root.Elements("Control"))
            {
                var c = controls.FirstOrDefault(x => x.Name == (string)e.Attribute("Name"));
                if (c == null) continue;
                c.Visible = (bool)e.Attribute("Visible");
                if (e.Attribute("Text") != null) c.Text = (string)e.Attribute("Text");
            }
        }

        public void SaveLayout(string fileName)
        {
            using (var fs = File.Create(fileName)) SaveLayoutToXml(fs);
        }

        public void SaveLayout(string fileName, bool option)
        {
            SaveLayout(fileName);
        }

        public void LoadLayout(string fileName)
        {
            using (var fs = File.OpenRead(fileName)) LoadLayoutFromXml(fs);
        }

        IEnumerable<XRControl> AllControls()
        {
            var stack = new Stack<XRControl>(_bands.Cast<XRControl>().Reverse());
            while (stack.Count > 0)
            {
                var c = stack.Pop();
                yield return c;
                var children = new List<XRControl>(c.Controls);
                if (c is DetailReportBand) children.AddRange(((DetailReportBand)c).Bands);
                if (c is XRTable) children.AddRange(((XRTable)c).Rows);
                if (c is XRTableRow) children.AddRange(((XRTableRow)c).Cells);
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i]);
            }
        }

        #endregion

        #region Data access

        /// <summary>
        /// The rows of a data source for a data member: "Table" or "Table.Relation..." of a DataSet,
        /// a DataTable (its name may lead the member), a DataView, a list, or a single object.
        /// Table rows come as DataRowView.
        /// </summary>
        internal static List<object> GetRows(object source, string dataMember)
        {
            var parts = string.IsNullOrEmpty(dataMember) ? new List<string>() : dataMember.Split('.').ToList();
            IEnumerable<object> rows;
            if (source == null) return new List<object>();
            var ds = source as DataSet;
            var dt = source as DataTable;
            if (ds != null)
            {
                dt = parts.Count > 0 ? ds.Tables[parts[0]] : (ds.Tables.Count > 0 ? ds.Tables[0] : null);
                if (dt == null) return new List<object>();
                if (parts.Count > 0) parts.RemoveAt(0);
            }
            else if (dt != null && parts.Count > 0 && parts[0] == dt.TableName)
            {
                parts.RemoveAt(0);
            }

            if (dt != null) rows = new DataView(dt).Cast<object>();
            else if (source is IListSource) return GetRows(((IListSource)source).GetList(), dataMember);
            else if (source is IEnumerable && !(source is string)) rows = ((IEnumerable)source).Cast<object>();
            else rows = new[] { source };

            foreach (var relation in parts)
            {
                var rel = relation;
                rows = rows.SelectMany(r => ChildRows(r, rel));
            }
            return rows.ToList();
        }

        internal static IEnumerable<object> ChildRows(object row, string relation)
        {
            var drv = row as DataRowView;
            if (drv == null || !drv.Row.Table.ChildRelations.Contains(relation)) return new object[0];
            return drv.CreateChildView(relation).Cast<object>();
        }

        /// <summary>A column of a DataRowView or a property of an object; DBNull reads as null.</summary>
        internal static object RowValue(object row, string name)
        {
            object value = null;
            var drv = row as DataRowView;
            if (drv != null)
            {
                if (drv.Row.Table.Columns.Contains(name)) value = drv[name];
            }
            else if (row != null)
            {
                var prop = TypeDescriptor.GetProperties(row).Find(name, true);
                if (prop != null) value = prop.GetValue(row);
            }
            return value == DBNull.Value ? null : value;
        }

        internal static object ConvertTo(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value == DBNull.Value)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            return Convert.ChangeType(value, target);
        }

        List<object> Filter(List<object> rows, string filter, Level parent, string dataMember)
        {
            var op = CriteriaOperator.Parse(filter);
            if (op == null) return rows;
            return rows.Where(r => CriteriaOperator.IsTrue(op.Evaluate(p =>
                Resolve(p, new Level { Parent = parent, DataMember = dataMember, Row = r })))).ToList();
        }

        #endregion

        #region Expressions

        internal class Level
        {
            public Level Parent;
            public string DataMember;
            public IList<object> Rows;
            public object Row;
        }

        internal object Evaluate(string expression, Level level)
        {
            var op = CriteriaOperator.Parse(expression);
            return op == null ? null : op.Evaluate(p => Resolve(p, level));
        }

        /// <summary>
        /// "?name" is a parameter; a path that starts with the data member of the current level or of
        /// an outer one is read from that level's row; else the name is read from the current row.
        /// A calculated field of that name wins over a column.
        /// </summary>
        internal object Resolve(string path, Level level)
        {
            if (path.StartsWith("?"))
            {
                var p = _parameters[path.Substring(1)];
                return p == null ? null : p.Value;
            }
            for (var l = level; l != null; l = l.Parent)
            {
                if (!string.IsNullOrEmpty(l.DataMember) && path.StartsWith(l.DataMember + ".", StringComparison.OrdinalIgnoreCase))
                    return Field(path.Substring(l.DataMember.Length + 1), l);
            }
            return Field(path, level);
        }

        object Field(string name, Level level)
        {
            var calc = _calculatedFields.FirstOrDefault(f => f.Name == name);
            if (calc == null) return RowValue(level.Row, name);
            var value = string.IsNullOrEmpty(calc.Expression) ? null : Evaluate(calc.Expression, level);
            return calc.OnGetValue(level.Row, value);
        }

        #endregion

        /// <summary>Prints the bands of a report level into lines of control texts.</summary>
        class DocumentBuilder
        {
            class Line
            {
                public int Page;
                public List<XRControl> Controls = new List<XRControl>();
                public List<string> Texts = new List<string>();
                public string Fixed;
            }

            readonly XtraReport _report;
            readonly List<Line> _lines = new List<Line>();
            int _page;

            public DocumentBuilder(XtraReport report)
            {
                _report = report;
            }

            static int Rank(Band b)
            {
                if (b is TopMarginBand) return 0;
                if (b is ReportHeaderBand) return 1;
                if (b is DetailReportBand) return 3;
                if (b is ReportFooterBand) return 4;
                if (b is BottomMarginBand) return 5;
                return 2;
            }

            public void PrintLevel(BandCollection bands, Level level, Action<int> setIndex)
            {
                var ordered = bands.OrderBy(Rank).ToList();
                var rows = level.Rows;
                level.Row = rows.Count > 0 ? rows[0] : null;
                foreach (var b in ordered.Where(b => Rank(b) < 2)) PrintBand(b, level, true, true);

                // Every band of rank 2 other than the DetailBand is never printed by this stub,
                // including page headers, page footers, group headers and group footers.
                // DevExpress prints page bands on each page and group bands around each group of
                // rows.
                var detail = ordered.OfType<DetailBand>().FirstOrDefault();
                var detailReports = ordered.OfType<DetailReportBand>().OrderBy(d => d.Level).ToList();
                for (int i = 0; i < rows.Count; i++)
                {
                    setIndex(i);
                    level.Row = rows[i];
                    if (detail != null) PrintBand(detail, level, i == 0, i == rows.Count - 1);
                    foreach (var dr in detailReports) PrintDetailReport(dr, level);
                }

                level.Row = rows.Count > 0 ? rows[rows.Count - 1] : null;
                foreach (var b in ordered.Where(b => Rank(b) > 3)) PrintBand(b, level, true, true);
            }

            void PrintDetailReport(DetailReportBand dr, Level master)
            {
                if (!dr.Visible) return;
                string member = dr.DataMember ?? string.Empty;
                List<object> rows;
                if (!string.IsNullOrEmpty(master.DataMember) && member.StartsWith(master.DataMember + "."))
                {
                    IEnumerable<object> r = new[] { master.Row };
                    foreach (var rel in member.Substring(master.DataMember.Length + 1).Split('.'))
                    {
                        var relation = rel;
                        r = r.SelectMany(x => ChildRows(x, relation));
                    }
                    rows = r.ToList();
                }
                else rows = GetRows(_report.DataSource, member);

                rows = _report.Filter(rows, dr.FilterString, master, member);
                var detail = dr.Bands.OfType<DetailBand>().FirstOrDefault();
                if (detail != null && detail.SortFields.Count > 0)
                {
                    var sorted = rows.OrderBy(x => 0);
                    foreach (var f in detail.SortFields)
                    {
                        var field = f.FieldName;
                        var cmp = Comparer<object>.Create(CriteriaOperator.Compare);
                        sorted = f.SortOrder == XRColumnSortOrder.Descending
                            ? sorted.ThenByDescending(x => RowValue(x, field), cmp)
                            : sorted.ThenBy(x => RowValue(x, field), cmp);
                    }
                    rows = sorted.ToList();
                }
                if (rows.Count == 0) return;
                PrintLevel(dr.Bands, new Level { Parent = master, DataMember = member, Rows = rows }, i => dr.CurrentRowIndex = i);
            }

            void PrintBand(Band band, Level level, bool first, bool last)
            {
                if (!band.Visible) return;
                if ((band.PageBreak == PageBreak.BeforeBand && _lines.Count > 0) ||
                    (band.PageBreak == PageBreak.BeforeBandExceptFirstEntry && !first))
                    _page++;
                if (!band.OnBeforePrint()) return;
                foreach (var c in band.Controls.ToList()) PrintControl(c, level);
                if (band.PageBreak == PageBreak.AfterBand || (band.PageBreak == PageBreak.AfterBandExceptLastEntry && !last))
                    _page++;
            }

            /// <summary>Bindings, BeforePrint (cancel skips the control) and the summary of one control.</summary>
            bool Prepare(XRControl c, Level level)
            {
                if (!c.Visible) return false;
                foreach (var b in c.ExpressionBindings)
                {
                    var value = c.OnEvaluateBinding(_report.Evaluate(b.Expression, level));
                    if (b.PropertyName == "Text") c.Text = c.FormatValue(value);
                    else
                    {
                        var prop = c.GetType().GetProperty(b.PropertyName);
                        if (prop != null && prop.CanWrite) prop.SetValue(c, ConvertTo(value, prop.PropertyType));
                    }
                }
                if (!c.OnBeforePrint()) return false;
                if (c.HasSummary) c.OnSummaryCalculated(Sum(c, level));
                return true;
            }

            /// <summary>The sum of the control's Text binding over the rows of its level.</summary>
            object Sum(XRControl c, Level level)
            {
                // This always sums the decimal-parsable values over all rows of the level, and
                // ignores any summary function or range the control may set. DevExpress also
                // offers functions such as count, average, min and max, and can run a summary over
                // a group or a page.
                var binding = c.ExpressionBindings.FirstOrDefault(b => b.PropertyName == "Text");
                if (binding == null || level.Rows == null) return null;
                decimal sum = 0;
                foreach (var row in level.Rows)
                {
                    var v = _report.Evaluate(binding.Expression, new Level { Parent = level.Parent, DataMember = level.DataMember, Rows = level.Rows, Row = row });
                    decimal d;
                    if (v != null && decimal.TryParse(Convert.ToString(v), out d)) sum += d;
                }
                return sum;
            }

            void PrintControl(XRControl c, Level level)
            {
                if (!Prepare(c, level)) return;
                var table = c as XRTable;
                var subreport = c as XRSubreport;
                var chart = c as XRChart;
                if (table != null)
                {
                    foreach (var row in table.Rows.ToList())
                    {
                        if (!Prepare(row, level)) continue;
                        var cells = row.Cells.Where(cell => Prepare(cell, level)).ToList();
                        AddLine(cells.Cast<XRControl>());
                        foreach (var cell in cells)
                            foreach (var inner in cell.Controls.ToList()) PrintControl(inner, level);
                    }
                }
                else if (subreport != null)
                {
                    if (subreport.ReportSource == null) return;
                    subreport.ReportSource.MasterReport = _report;
                    subreport.ReportSource.CreateDocument();
                    foreach (var text in subreport.ReportSource.PrintingSystem.Lines) _lines.Add(new Line { Page = _page, Fixed = text });
                }
                else if (chart != null)
                {
                    foreach (var text in chart.Draw(_report.DataSource)) _lines.Add(new Line { Page = _page, Fixed = text });
                }
                else
                {
                    if (!string.IsNullOrEmpty(c.Text) || c.HasPrintOnPage) AddLine(new[] { c });
                    foreach (var inner in c.Controls.ToList()) PrintControl(inner, level);
                }
            }

            void AddLine(IEnumerable<XRControl> controls)
            {
                var line = new Line { Page = _page };
                foreach (var c in controls)
                {
                    line.Controls.Add(c);
                    line.Texts.Add(c.Text);
                }
                _lines.Add(line);
            }

            /// <summary>Raises PrintOnPage for the printed controls, then writes the lines.</summary>
            public void Finish(IList<string> output)
            {
                foreach (var line in _lines)
                {
                    for (int i = 0; i < line.Controls.Count; i++)
                    {
                        if (!line.Controls[i].HasPrintOnPage) continue;
                        line.Controls[i].OnPrintOnPage(line.Page, _page + 1);
                        line.Texts[i] = line.Controls[i].Text;
                    }
                }
                output.Clear();
                foreach (var line in _lines)
                {
                    var text = line.Fixed ?? string.Join(" | ", line.Texts.Where(t => !string.IsNullOrEmpty(t)));
                    if (!string.IsNullOrEmpty(text)) output.Add(text);
                }
            }
        }
    }
}
