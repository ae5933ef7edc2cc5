// Stand-in for Steema TeeChart for .NET (Steema.TeeChart.Drawing): the pens, brushes, fonts and
// shapes the client's charts set up. Only the members the client calls; TChart draws with them.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
    public enum BevelStyles
    {
        None
    }

    public class ChartPen
    {
        public ChartPen(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
        public int Width { get; set; } = 1;
        public DashStyle Style { get; set; } = DashStyle.Solid;
        public LineCap EndCap { get; set; } = LineCap.Flat;
        public bool Visible { get; set; } = true;
        /// <summary>Grid pens: depth position in 3D views (the stand-in draws 2D only).</summary>
        public double ZPosition { get; set; }
        /// <summary>Tick pens: tick length in pixels.</summary>
        public int Length { get; set; } = 4;

        internal Pen Create()
        {
            Pen pen = new Pen(Color, Width < 1 ? 1 : Width);
            pen.DashStyle = Style;
            pen.EndCap = EndCap;
            return pen;
        }
    }

    public class ChartBrush
    {
        public ChartBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
        public Color ForegroundColor { get; set; }
    }

    public class Shadow
    {
        public bool Visible { get; set; }
        public ChartBrush Brush { get; } = new ChartBrush(Color.DarkGray);
        public int Height { get; set; }
        public int Width { get; set; }
    }

    public class Gradient
    {
        public bool Visible { get; set; }
        public bool UseMiddle { get; set; }
        public Color EndColor { get; set; }
    }

    public class Bevel
    {
        public Color ColorOne { get; set; }
        public Color ColorTwo { get; set; }
        public BevelStyles Outer { get; set; }
    }

    public class ChartFont
    {
        public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
        public Shadow Shadow { get; } = new Shadow();
        public GraphicsUnit Unit { get; set; } = GraphicsUnit.Point;
        public bool Bold { get; set; }

        public int Size
        {
            get { return (int)SizeFloat; }
            set { SizeFloat = value; }
        }

        public float SizeFloat { get; set; } = 8F;

        /// <summary>
        /// This always builds a GenericSansSerif font sized in points, so Unit is ignored. In
        /// TeeChart, Unit sets the unit in which the font size is given.
        /// </summary>
        internal Font Create()
        {
            return new Font(FontFamily.GenericSansSerif, SizeFloat > 0 ? SizeFloat : 8F, Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point);
        }
    }

    public class Shape
    {
        public ChartBrush Brush { get; } = new ChartBrush(Color.White);
        public ChartPen Pen { get; } = new ChartPen(Color.Black);
        public Shadow Shadow { get; } = new Shadow();
        public Gradient Gradient { get; } = new Gradient();
        public bool Visible { get; set; } = true;
    }

    public class TextShape : Shape
    {
        private string[] lines = new string[0];

        public ChartFont Font { get; } = new ChartFont();

        public string[] Lines
        {
            get { return lines; }
            set { lines = value ?? new string[0]; }
        }

        internal string Text
        {
            get { return string.Join("\n", lines); }
        }
    }
}
