// Stand-in for DevExpress.XtraCharts and the report chart control XRChart (DevExpress chart renderer),
// which no package registry here serves. No chart is drawn: the chart keeps its settings, builds its
// series points from its data source (ArgumentDataMember, ValueDataMembers, SeriesDataMember with a
// SUM(...) summary) or from points added by code, labels the points by the series label's text pattern,
// raises the custom-draw events FO handles (series, series point, axis label) and gives one text line
// per series and per axis with the drawn texts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace DevExpress.XtraCharts
{
    public enum DateTimeGridAlignment { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum DateTimeMeasureUnit { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum ScaleType { Qualitative, Numerical, DateTime, Auto }
    public enum SortingMode { None, Ascending, Descending }
    public enum FillMode { Empty, Solid, Gradient, Hatch }
    public enum MarkerKind { Square, Diamond, Triangle, InvertedTriangle, Circle, Plus, Cross, Star, Pentagon, Hexagon }

    public class ChartElement : ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class AxisLabel
    {
        public bool Staggered { get; set; }
        public string TextPattern { get; set; }
    }

    public class Tickmarks
    {
        public bool Visible { get; set; } = true;
        public bool MinorVisible { get; set; } = true;
        public int Length { get; set; }
    }

    public class ScaleGridOptions
    {
        public bool AutoGrid { get; set; } = true;
        public double GridSpacing { get; set; }
        public DateTimeGridAlignment GridAlignment { get; set; }
        public DateTimeMeasureUnit MeasureUnit { get; set; } = DateTimeMeasureUnit.Day;
    }

    public class WholeAxisRange
    {
        public bool AlwaysShowZeroLevel { get; set; } = true;
    }

    public class Axis
    {
        readonly AxisLabel _label = new AxisLabel();
        readonly Tickmarks _tickmarks = new Tickmarks();
        readonly ScaleGridOptions _dateTimeScaleOptions = new ScaleGridOptions();
        readonly ScaleGridOptions _numericScaleOptions = new ScaleGridOptions();
        readonly WholeAxisRange _wholeRange = new WholeAxisRange();

        public AxisLabel Label { get { return _label; } }
        public Tickmarks Tickmarks { get { return _tickmarks; } }
        public ScaleGridOptions DateTimeScaleOptions { get { return _dateTimeScaleOptions; } }
        public ScaleGridOptions NumericScaleOptions { get { return _numericScaleOptions; } }
        public WholeAxisRange WholeRange { get { return _wholeRange; } }
        public string VisibleInPanesSerializable { get; set; }
        public int MinorCount { get; set; }
    }

    public class AxisX : Axis
    {
    }

    public class AxisY : Axis
    {
    }

    public class XYDiagramPane
    {
        public DefaultBoolean EnableAxisXScrolling { get; set; }
        public DefaultBoolean EnableAxisXZooming { get; set; }
        public DefaultBoolean EnableAxisYScrolling { get; set; }
        public DefaultBoolean EnableAxisYZooming { get; set; }
    }

    public class XYDiagram : ChartElement
    {
        readonly AxisX _axisX = new AxisX();
        readonly AxisY _axisY = new AxisY();
        readonly XYDiagramPane _defaultPane = new XYDiagramPane();

        public AxisX AxisX { get { return _axisX; } }
        public AxisY AxisY { get { return _axisY; } }
        public XYDiagramPane DefaultPane { get { return _defaultPane; } }
    }

    public class Legend
    {
        public string Name { get; set; }
        public DefaultBoolean Visibility { get; set; }
    }

    public class SeriesLabelBase : ChartElement
    {
        public DefaultBoolean LineVisibility { get; set; }
        public string TextPattern { get; set; }
    }

    public class SideBySideBarSeriesLabel : SeriesLabelBase
    {
    }

    public class PointSeriesLabel : SeriesLabelBase
    {
    }

    public class FillStyle
    {
        public FillMode FillMode { get; set; }
    }

    public class MarkerOptions
    {
        public Color BorderColor { get; set; }
        public MarkerKind Kind { get; set; }
        public int Size { get; set; }
    }

    public class SeriesViewBase : ChartElement
    {
        readonly FillStyle _fillStyle = new FillStyle();
        readonly MarkerOptions _pointMarkerOptions = new MarkerOptions();

        public Color Color { get; set; }
        public bool ColorEach { get; set; }
        public DefaultBoolean MarkerVisibility { get; set; }
        public FillStyle FillStyle { get { return _fillStyle; } }
        public MarkerOptions PointMarkerOptions { get { return _pointMarkerOptions; } }
    }

    public class SideBySideBarSeriesView : SeriesViewBase
    {
    }

    public class LineSeriesView : SeriesViewBase
    {
    }

    public class ScatterLineSeriesView : SeriesViewBase
    {
    }

    public class PointSeriesView : SeriesViewBase
    {
    }

    public class TextAnnotation
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class AnnotationCollection : List<TextAnnotation>
    {
        public TextAnnotation AddTextAnnotation(string name, string text)
        {
            var a = new TextAnnotation { Name = name, Text = text };
            Add(a);
            return a;
        }
    }

    public class SeriesPoint
    {
        readonly AnnotationCollection _annotations = new AnnotationCollection();

        public SeriesPoint(object argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public object Argument { get; private set; }
        public double Value { get; private set; }
        public AnnotationCollection Annotations { get { return _annotations; } }
    }

    public class SeriesPointCollection : List<SeriesPoint>
    {
        public SeriesPoint AddPoint(object argument, double value)
        {
            var p = new SeriesPoint(argument, value);
            Add(p);
            return p;
        }
    }

    public class ValueDataMemberCollection : List<string>
    {
        public void AddRange(string[] members)
        {
            base.AddRange(members);
        }
    }

    /// <summary>The settings a series and the chart's series template share.</summary>
    public class SeriesBase : ChartElement
    {
        readonly ValueDataMemberCollection _valueDataMembers = new ValueDataMemberCollection();

        public string ArgumentDataMember { get; set; }
        public ScaleType ArgumentScaleType { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get { return _valueDataMembers; } }
        public string ValueDataMembersSerializable
        {
            get { return string.Join(";", _valueDataMembers); }
            set { _valueDataMembers.Clear(); _valueDataMembers.AddRange(value.Split(';')); }
        }
        public SeriesLabelBase Label { get; set; }
        public SeriesViewBase View { get; set; }
        public string LegendTextPattern { get; set; }
        public SortingMode SeriesPointsSorting { get; set; }
        /// <summary>E.g. "SUM([Table.Column])": the values of the rows with one argument are added up.</summary>
        public string SummaryFunction { get; set; }
        public DefaultBoolean LabelsVisibility { get; set; }
    }

    public class Series : SeriesBase
    {
        readonly SeriesPointCollection _points = new SeriesPointCollection();

        public string Name { get; set; }
        public string LegendText { get; set; }
        public string LegendName { get; set; }
        public bool ShowInLegend { get; set; } = true;
        public object DataSource { get; set; }
        public SeriesPointCollection Points { get { return _points; } }
    }

    public class SeriesCollection : List<Series>
    {
        public Series this[string name]
        {
            get { return this.FirstOrDefault(s => s.Name == name); }
        }
    }

    public class AxisLabelItem
    {
        public Axis Axis { get; internal set; }
        public object AxisValue { get; internal set; }
        public string Text { get; set; }
    }

    public class CustomDrawAxisLabelEventArgs : EventArgs
    {
        public AxisLabelItem Item { get; internal set; }
    }

    public delegate void CustomDrawAxisLabelEventHandler(object sender, CustomDrawAxisLabelEventArgs e);

    public class CustomDrawSeriesEventArgs : EventArgs
    {
        public Series Series { get; internal set; }
        public string LegendText { get; set; }
    }

    public delegate void CustomDrawSeriesEventHandler(object sender, CustomDrawSeriesEventArgs e);

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public Series Series { get; internal set; }
        public SeriesPoint SeriesPoint { get; internal set; }
        public string LabelText { get; set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);
}

namespace DevExpress.XtraReports.UI
{
    public class XRChart : XRControl, ISupportInitialize
    {
        readonly SeriesCollection _series = new SeriesCollection();
        readonly Legend _legend = new Legend();
        readonly SeriesBase _seriesTemplate = new SeriesBase();

        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public XYDiagram Diagram { get; set; }
        public Legend Legend { get { return _legend; } }
        public string SeriesDataMember { get; set; }
        public SeriesBase SeriesTemplate { get { return _seriesTemplate; } }
        public SeriesCollection Series { get { return _series; } }
        public Series[] SeriesSerializable
        {
            get { return _series.ToArray(); }
            set { _series.Clear(); _series.AddRange(value); }
        }

        public event CustomDrawSeriesEventHandler CustomDrawSeries;
        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;
        public event CustomDrawAxisLabelEventHandler CustomDrawAxisLabel;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        static string LastPart(string member)
        {
            return member.Substring(member.LastIndexOf('.') + 1);
        }

        /// <summary>The rows of the chart's own data source, else of the report's.</summary>
        List<object> Rows(object source, string fieldMember)
        {
            string member = DataMember;
            if (string.IsNullOrEmpty(member) && fieldMember.Contains("."))
                member = fieldMember.Substring(0, fieldMember.LastIndexOf('.'));
            return XtraReport.GetRows(source, member);
        }

        object Argument(object row, SeriesBase s)
        {
            var arg = XtraReport.RowValue(row, LastPart(s.ArgumentDataMember));
            // Dates are cut to the first day of their month only when the X axis measure unit is
            // Month. The library also groups dates by the other measure units, so a Day unit drops
            // the time of day. Here any other unit leaves the value as it was read.
            if (arg is DateTime && Diagram != null && Diagram.AxisX.DateTimeScaleOptions.MeasureUnit == DateTimeMeasureUnit.Month)
                arg = new DateTime(((DateTime)arg).Year, ((DateTime)arg).Month, 1);
            return arg;
        }

        /// <summary>Points of one series from rows; rows of one argument are added up under a SUM summary.</summary>
        void Fill(Series target, SeriesBase s, IEnumerable<object> rows)
        {
            // Only a SUM(...) summary is recognized here. The library also offers other summary
            // functions, such as MIN, MAX, AVERAGE and COUNT; for those this stub ignores the
            // summary, takes the first value member, and keeps rows with the same argument as
            // separate points.
            var sum = Regex.Match(s.SummaryFunction ?? string.Empty, @"^\s*SUM\(\[(.+)\]\)\s*$", RegexOptions.IgnoreCase);
            string valueMember = sum.Success ? sum.Groups[1].Value : s.ValueDataMembers.FirstOrDefault();
            if (string.IsNullOrEmpty(valueMember) || string.IsNullOrEmpty(s.ArgumentDataMember)) return;
            var points = rows.Select(r => new { Arg = Argument(r, s), Value = Convert.ToDouble(XtraReport.RowValue(r, LastPart(valueMember)) ?? 0d) });
            if (sum.Success)
                points = points.GroupBy(p => p.Arg).Select(g => new { Arg = g.Key, Value = g.Sum(p => p.Value) });
            var list = points.ToList();
            if (s.SeriesPointsSorting != SortingMode.None)
            {
                list.Sort((a, b) => DevExpress.Data.Filtering.CriteriaOperator.Compare(a.Arg, b.Arg));
                if (s.SeriesPointsSorting == SortingMode.Descending) list.Reverse();
            }
            foreach (var p in list) target.Points.AddPoint(p.Arg, p.Value);
        }

        internal IEnumerable<string> Draw(object reportDataSource)
        {
            var source = DataSource ?? reportDataSource;
            var drawn = new List<Series>();
            foreach (var s in _series)
            {
                if (s.Points.Count == 0 && !string.IsNullOrEmpty(s.ArgumentDataMember))
                {
                    var filled = new Series { Name = s.Name, LegendText = s.LegendText, Label = s.Label };
                    Fill(filled, s, Rows(s.DataSource ?? source, s.ArgumentDataMember));
                    drawn.Add(filled);
                }
                else drawn.Add(s);
            }
            if (!string.IsNullOrEmpty(SeriesDataMember))
            {
                var rows = Rows(source, SeriesDataMember);
                foreach (var g in rows.GroupBy(r => Convert.ToString(XtraReport.RowValue(r, LastPart(SeriesDataMember)))))
                {
                    var s = new Series { Name = g.Key, LegendText = g.Key, Label = _seriesTemplate.Label };
                    Fill(s, _seriesTemplate, g);
                    drawn.Add(s);
                }
            }

            var lines = new List<string>();
            foreach (var s in drawn)
            {
                var se = new CustomDrawSeriesEventArgs { Series = s, LegendText = s.LegendText ?? s.Name };
                if (CustomDrawSeries != null) CustomDrawSeries(this, se);
                var texts = new List<string>();
                foreach (var p in s.Points)
                {
                    var pe = new CustomDrawSeriesPointEventArgs { Series = s, SeriesPoint = p, LabelText = LabelText(s, p) };
                    if (CustomDrawSeriesPoint != null) CustomDrawSeriesPoint(this, pe);
                    texts.Add(string.Format("{0} = {1}", FormatArgument(p.Argument), pe.LabelText));
                }
                lines.Add(string.Format("{0}: {1}", se.LegendText, string.Join("; ", texts)));
            }
            if (Diagram != null)
            {
                var points = drawn.SelectMany(s => s.Points).ToList();
                var arguments = points.Select(p => p.Argument).Distinct().ToList();
                arguments.Sort(DevExpress.Data.Filtering.CriteriaOperator.Compare);
                lines.Add("X: " + string.Join(", ", AxisLabels(Diagram.AxisX, arguments)));
                lines.Add("Y: " + string.Join(", ", AxisLabels(Diagram.AxisY, YValues(points))));
            }
            return lines;
        }

        /// <summary>The series label's pattern with {S} (series name), {A} (argument) and {V} (value), each with an optional format as {A:y}; the value without a pattern.</summary>
        static string LabelText(Series s, SeriesPoint p)
        {
            // Only {S}, {A} and {V} are replaced, so placeholders the library also knows, such as
            // {VP} for a percent value, stay in the label as literal text. For example, the
            // pattern "{A}: {V:n1}" on a point with argument North and value 12.34 gives "North:
            // 12.3", formatted in the current culture.
            return Regex.Replace(s.Label?.TextPattern ?? "{V}", @"\{([SAV])(:[^}]*)?\}", m => string.Format("{0" + m.Groups[2].Value + "}",
                m.Groups[1].Value == "S" ? s.Name : m.Groups[1].Value == "A" ? p.Argument : p.Value));
        }

        string FormatArgument(object argument)
        {
            // The argument text is always MM/yyyy under a Month unit and Convert.ToString
            // otherwise. The axis Label.TextPattern, which the library uses to format axis labels,
            // is never read here.
            if (argument is DateTime && Diagram != null && Diagram.AxisX.DateTimeScaleOptions.MeasureUnit == DateTimeMeasureUnit.Month)
                return ((DateTime)argument).ToString("MM/yyyy");
            return Convert.ToString(argument);
        }

        /// <summary>Grid values from 0 by the fixed grid spacing, else the point values.</summary>
        List<object> YValues(List<SeriesPoint> points)
        {
            var opts = Diagram.AxisY.NumericScaleOptions;
            if (points.Count == 0) return new List<object>();
            double max = points.Max(p => p.Value);
            // The library computes an automatic grid for the Y axis. Here an automatic grid just
            // lists the distinct point values, and only a fixed spacing gives grid values: from 0
            // up to the first step past the maximum, at most 1000 of them. For example, spacing 50
            // and maximum 120 give 0, 50, 100 and 150. WholeRange.AlwaysShowZeroLevel is not read.
            if (!opts.AutoGrid && opts.GridSpacing > 0)
            {
                var values = new List<object>();
                for (double v = 0; v <= max + opts.GridSpacing && values.Count < 1000; v += opts.GridSpacing) values.Add(v);
                return values;
            }
            return points.Select(p => (object)p.Value).Distinct().OrderBy(v => (double)v).ToList();
        }

        IEnumerable<string> AxisLabels(Axis axis, List<object> values)
        {
            foreach (var v in values)
            {
                var e = new CustomDrawAxisLabelEventArgs { Item = new AxisLabelItem { Axis = axis, AxisValue = v, Text = axis is AxisX ? FormatArgument(v) : Convert.ToString(v) } };
                if (CustomDrawAxisLabel != null) CustomDrawAxisLabel(this, e);
                yield return e.Item.Text;
            }
        }
    }
}
