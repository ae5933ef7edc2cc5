// Stand-in for Steema TeeChart for .NET (Steema.TeeChart.Styles): the series the client's charts
// plot (Line, Points, Bar) with their value lists. Only the members the client calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
    public enum ValueListOrder
    {
        None,
        Ascending
    }

    public enum PointerStyles
    {
        Rectangle,
        Square
    }

    public enum ArrowHeadStyles
    {
        None
    }

    public enum BarStyles
    {
        Rectangle,
        RectGradient
    }

    public enum HorizontalAxis
    {
        Bottom,
        Both
    }

    /// <summary>One column of a series' values (X or Y); writes repaint nothing until Repaint.</summary>
    public class ValueList
    {
        private readonly Series owner;
        internal readonly List<double> Values = new List<double>();

        internal ValueList(Series owner)
        {
            this.owner = owner;
        }

        public string DataMember { get; set; }
        public ValueListOrder Order { get; set; }

        public int Count
        {
            get { lock (owner.SyncRoot) { return Values.Count; } }
        }

        public double this[int index]
        {
            get { lock (owner.SyncRoot) { return Values[index]; } }
            set { lock (owner.SyncRoot) { Values[index] = value; } }
        }

        public int IndexOf(double value)
        {
            lock (owner.SyncRoot) { return Values.IndexOf(value); }
        }
    }

    /// <summary>The colour of each point; Color.Empty means the series colour.</summary>
    public class ColorList
    {
        private readonly Series owner;
        internal readonly List<Color> Values = new List<Color>();

        internal ColorList(Series owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { lock (owner.SyncRoot) { return Values.Count; } }
        }

        public Color this[int index]
        {
            get { lock (owner.SyncRoot) { return Values[index]; } }
            set { lock (owner.SyncRoot) { Values[index] = value; } }
        }
    }

    public class MarksCallout
    {
        public ArrowHeadStyles ArrowHead { get; set; }
        public int ArrowHeadSize { get; set; }
        public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
        public int Distance { get; set; }
        public bool Draw3D { get; set; }
        public int Length { get; set; }
        public PointerStyles Style { get; set; }
    }

    /// <summary>Point labels; the client keeps them hidden and the stand-in never draws them.</summary>
    public class SeriesMarks : TextShape
    {
        public ChartPen Arrow { get; } = new ChartPen(Color.Black);
        public MarksCallout Callout { get; } = new MarksCallout();
    }

    public class SeriesPointer
    {
        internal SeriesPointer(ChartBrush brush, bool visible)
        {
            Brush = brush;
            Visible = visible;
        }

        /// <summary>The series' own brush, so Pointer.Brush.Color is the series colour.</summary>
        public ChartBrush Brush { get; }
        public bool Dark3D { get; set; }
        public bool Draw3D { get; set; }
        public int HorizSize { get; set; } = 2;
        public int VertSize { get; set; } = 2;
        public bool InflateMargins { get; set; }
        public PointerStyles Style { get; set; }
        public bool Visible { get; set; }
    }

    public abstract class Series
    {
        internal readonly object SyncRoot = new object();
        internal Chart Chart;

        protected Series()
        {
            XValues = new ValueList(this);
            YValues = new ValueList(this);
            Colors = new ColorList(this);
        }

        public ValueList XValues { get; }
        public ValueList YValues { get; }
        public ColorList Colors { get; }

        public ValueList[] ValuesLists
        {
            get { return new ValueList[] { XValues, YValues }; }
        }

        public ChartBrush Brush { get; } = new ChartBrush(Color.Red);
        public ChartPen Pen { get; } = new ChartPen(Color.Black);
        public SeriesMarks Marks { get; } = new SeriesMarks();
        public string Title { get; set; }
        public bool ShowInLegend { get; set; } = true;
        public bool ColorEach { get; set; }
        public Cursor Cursor { get; set; }
        public int Depth { get; set; }

        public Color Color
        {
            get { return Brush.Color; }
            set { Brush.Color = value; }
        }

        public int Count
        {
            get { lock (SyncRoot) { return XValues.Values.Count; } }
        }

        public int Add(double x, double y)
        {
            return Add(x, y, Color.Empty);
        }

        public int Add(double x, double y, Color color)
        {
            lock (SyncRoot)
            {
                XValues.Values.Add(x);
                YValues.Values.Add(y);
                Colors.Values.Add(color);
                return XValues.Values.Count - 1;
            }
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                XValues.Values.Clear();
                YValues.Values.Clear();
                Colors.Values.Clear();
            }
            Repaint();
        }

        public void Repaint()
        {
            if (Chart != null)
                Chart.Invalidate();
        }

        /// <summary>A new empty series of the same kind, colour and title.</summary>
        public virtual object Clone()
        {
            Series copy = (Series)Activator.CreateInstance(GetType());
            copy.Color = Color;
            copy.Title = Title;
            return copy;
        }

        /// <summary>Copies the points under the lock, so a poller thread may add while it paints.</summary>
        internal void Snapshot(out double[] x, out double[] y, out Color[] colors)
        {
            lock (SyncRoot)
            {
                x = XValues.Values.ToArray();
                y = YValues.Values.ToArray();
                colors = Colors.Values.ToArray();
            }
        }

        /// <summary>
        /// ColorEach is not consulted here: a point without its own colour takes the series colour
        /// even when ColorEach is set. TeeChart gives each point its own colour in that case.
        /// </summary>
        internal Color PointColor(Color[] colors, int index)
        {
            return colors[index].IsEmpty ? Color : colors[index];
        }

        /// <summary>Lowest value the series needs on its vertical axis (bars add their origin).</summary>
        internal virtual bool VerticalExtent(double[] y, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (double v in y)
            {
                if (double.IsNaN(v) || double.IsInfinity(v))
                    continue;
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            return min <= max;
        }

        /// <summary>Draws the points of one snapshot, the one the chart took its axis ranges from.</summary>
        internal abstract void Draw(Graphics g, Axis horizontal, Axis vertical, Rectangle plot, double[] x, double[] y, Color[] colors);
    }

    public class Points : Series
    {
        public Points()
        {
            Pointer = new SeriesPointer(Brush, true);
        }

        public SeriesPointer Pointer { get; }

        internal override void Draw(Graphics g, Axis horizontal, Axis vertical, Rectangle plot, double[] x, double[] y, Color[] colors)
        {
            if (!Pointer.Visible)
                return;
            for (int i = 0; i < x.Length; i++)
            {
                float px = horizontal.Position(x[i]);
                float py = vertical.Position(y[i]);
                if (float.IsNaN(px) || float.IsNaN(py))
                    continue;
                using (SolidBrush brush = new SolidBrush(PointColor(colors, i)))
                {
                    g.FillRectangle(brush, px - Pointer.HorizSize, py - Pointer.VertSize, Pointer.HorizSize * 2 + 1, Pointer.VertSize * 2 + 1);
                }
            }
        }
    }

    public class Line : Series
    {
        public Line()
        {
            Pointer = new SeriesPointer(Brush, false);
        }

        public SeriesPointer Pointer { get; }
        public bool ClickableLine { get; set; }
        public HorizontalAxis HorizAxis { get; set; }

        /// <summary>Joins the points in order; each segment takes the colour of its end point.</summary>
        internal override void Draw(Graphics g, Axis horizontal, Axis vertical, Rectangle plot, double[] x, double[] y, Color[] colors)
        {
            PointF previous = PointF.Empty;
            bool havePrevious = false;
            for (int i = 0; i < x.Length; i++)
            {
                PointF point = new PointF(horizontal.Position(x[i]), vertical.Position(y[i]));
                if (float.IsNaN(point.X) || float.IsNaN(point.Y))
                {
                    havePrevious = false;
                    continue;
                }
                if (havePrevious)
                {
                    using (Pen pen = new Pen(PointColor(colors, i), Pen.Width < 1 ? 1 : Pen.Width))
                    {
                        g.DrawLine(pen, previous, point);
                    }
                }
                previous = point;
                havePrevious = true;
            }
        }
    }

    public class Bar : Series
    {
        public BarStyles BarStyle { get; set; }
        public int BarWidthPercent { get; set; } = 70;
        public Gradient Gradient { get; } = new Gradient();
        public bool Dark3D { get; set; }
        public bool SideMargins { get; set; } = true;
        /// <summary>When UseOrigin is set, bars stand on Origin instead of the axis minimum.</summary>
        public bool UseOrigin { get; set; }
        public double Origin { get; set; }

        internal override bool VerticalExtent(double[] y, out double min, out double max)
        {
            bool any = base.VerticalExtent(y, out min, out max);
            if (UseOrigin && any)
            {
                min = Math.Min(min, Origin);
                max = Math.Max(max, Origin);
            }
            return any;
        }

        /// <summary>
        /// Every bar is a flat solid fill whatever BarStyle, Gradient or Dark3D say, whereas
        /// TeeChart fills RectGradient bars with a gradient.
        /// </summary>
        internal override void Draw(Graphics g, Axis horizontal, Axis vertical, Rectangle plot, double[] x, double[] y, Color[] colors)
        {
            if (x.Length == 0)
                return;
            // Each bar gets its share of the plot width, cut to BarWidthPercent; at least 1 pixel.
            float width = Math.Max(1F, plot.Width / (float)x.Length * BarWidthPercent / 100F);
            float baseline = UseOrigin ? vertical.Position(Origin) : vertical.Position(vertical.EffectiveMinimum);
            if (float.IsNaN(baseline))
                baseline = plot.Bottom;
            for (int i = 0; i < x.Length; i++)
            {
                float px = horizontal.Position(x[i]);
                float py = vertical.Position(y[i]);
                if (float.IsNaN(px) || float.IsNaN(py))
                    continue;
                RectangleF bar = RectangleF.FromLTRB(px - width / 2, Math.Min(py, baseline), px + width / 2, Math.Max(py, baseline));
                using (SolidBrush brush = new SolidBrush(PointColor(colors, i)))
                {
                    g.FillRectangle(brush, bar.X, bar.Y, Math.Max(1F, bar.Width), Math.Max(1F, bar.Height));
                }
                if (Pen.Visible && width >= 3)
                {
                    using (Pen pen = Pen.Create())
                    {
                        g.DrawRectangle(pen, bar.X, bar.Y, bar.Width, bar.Height);
                    }
                }
            }
        }
    }

    public class SeriesCollection : IEnumerable
    {
        private readonly Chart chart;
        private readonly List<Series> list = new List<Series>();

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public int Count
        {
            get { lock (list) { return list.Count; } }
        }

        public Series this[int index]
        {
            get { lock (list) { return list[index]; } }
        }

        public int Add(Series series)
        {
            lock (list)
            {
                series.Chart = chart;
                list.Add(series);
                return list.Count - 1;
            }
        }

        public void Clear()
        {
            lock (list)
            {
                foreach (Series series in list)
                    series.Chart = null;
                list.Clear();
            }
            chart.Invalidate();
        }

        internal Series[] ToArray()
        {
            lock (list) { return list.ToArray(); }
        }

        public IEnumerator GetEnumerator()
        {
            return ToArray().GetEnumerator();
        }
    }
}
