using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.InteropServices;
using Solvelix.GuiComponents;
using System.ComponentModel;


namespace Solvelix.GuiComponents
{
	/// <summary>
	/// Summary description for ucBarGraph.
	/// </summary>
	[ComVisible(false)]
	public class BarGraph : Control
	{


        #region member variables


        private bool disableLog;

        #region constants

        private const bool DefaultLimitLineEnable = true;
        
        private const double DefaultLimitHighFail = 30;
        private const double DefaultLimitHighPass = 20;
        private const double DefaultLimitLowPass = -10;
        private const double DefaultLimitLowFail = -20;

        private const bool DefaultColorizeBar = true;

        private const int DefaultLimitLineHeight = 3;

        private const int LimitBarPosY = 3;
        private const int LimitBarHeight = 5;

        #endregion

        #region threshold passed events

        #region member variables

        private int m_SegFailLow;
        private int m_SegWarnLow;
        private int m_SegPass;
        private int m_SegFailHigh;

        #endregion
        #region events

        private EventHandler<ThresholdPassedEventArgs> onThresholdPassed;

        #endregion
        #region interface

        /// <summary>
        /// indicates that a value has crossed a failure boundary and entered a failure range
        /// </summary>
        public event EventHandler<ThresholdPassedEventArgs> ThresholdPassed
        {
            add { onThresholdPassed += value; }
            remove { onThresholdPassed -= value; }
        }

        private void OnThresholdPassed(bool failure)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call does not cause a null reference.
            EventHandler<ThresholdPassedEventArgs> handler = onThresholdPassed;
            if (handler != null)
            {
                handler(this, new ThresholdPassedEventArgs(failure));
            }
        }
        #endregion
        #endregion


        private  Size oldSize = new Size(-1, -1);
        private  ColorBlend failBlend = new ColorBlend(4);
        private  ColorBlend warnBlend = new ColorBlend(4);
        private  ColorBlend passBlend = new ColorBlend(4);



        private double m_RangeMax;
        private double m_RangeMin;
        private double m_Value;
        private int m_StepWidth = 1;
        private int m_StepHeight;
        private int m_Spacing;
        private Color m_DisabledColor = SystemColors.ControlDarkDark;
        private Color m_DefaultBarColorHighlighted = Color.Green;
        private Color m_DefaultBarColorNonHighlighted = Color.Gray;
        private bool m_colorizeBar = DefaultColorizeBar;
        private bool m_IsOutOfRange = false;
        private Color m_colorPass = Color.Green;
        private Color m_colorWarn = Color.Yellow;
        private Color m_colorFail = Color.Red;
        private double m_LimitHighFail = DefaultLimitHighFail;
        private double m_LimitHighPass = DefaultLimitHighPass;
        private double m_LimitLowPass = DefaultLimitLowPass;
        private double m_LimitLowFail = DefaultLimitLowFail;
        private bool m_LimitLineEnable = DefaultLimitLineEnable;

        #endregion

       
		public BarGraph()
		{
			InitializeComponent();

            SetupBarColors();
            
            // Double buffering and painting only in WM_PAINT stop the bar flickering on frequent
            // value updates.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
		}		

        private void InitializeComponent()
		{

            BackColor = Color.Black;
            Name = "BarGraph";
			Size = new Size(352, 152);
			this.Resize += new EventHandler(this.ucBarGraph_Resize);
			Paint += new PaintEventHandler(ucBarGraph_Paint);

		}

        #region private methods

        private Color EnabledColor(Color color)
        {
            // A disabled control draws everything that passes through here in one flat colour,
            // losing the zone colours.
            if (Enabled)
                return color;
            else
                return m_DisabledColor;
        }

        /// <summary>
        /// Used to reset the warning light
        /// we just need to set this to false since the check range method will 
        /// automatically see when the value is back in range, additionally round trip
        /// considerations for this follow:
        /// 
        /// The user adjusting the bar and the values take such a long time (as in seconds) 
        /// that we need to have a light that both states that the value has come in range 
        /// while we're still analyzing, but also an indication that it's already out of range
        /// you can distinguish this by comparing m_IsOutOfRange and the current position, the 
        /// light indication should then be bright for out of range, or dull for out of range
        /// (I know I'm lazy, but I want to do this as quickly as possible)
        /// </summary>
        public void ResetFailureState()
        {
            // Only the flag is cleared. If the value is still in a failure range, the next
            // Invalidate raises the failure event again.
            m_IsOutOfRange = false;
        }

        /// <summary>
        /// Checks to see if the value is greater than or less than the limits, if it is then
        /// a warning indication is set. Once the value comes back into range the indication is 
        /// cleared. This method needs to be called everytime the bar graph draws
        /// </summary>
        private void CheckRanges()
        {
            // this went a little deep..
            if (m_colorizeBar)
            {
                // Both failure bounds are inclusive here, so a value exactly at LimitLowFail
                // raises the failure event while GetBarColor still paints it in the warning
                // colour.
                if (m_Value <= m_LimitLowFail || m_Value >= m_LimitHighFail)
                {
                    // The event fires only on the transition into failure; while m_IsOutOfRange
                    // stays true, later calls stay silent. With DisableLog set, no event is raised
                    // and the flag is left untouched.
                    if (!DisableLog && !m_IsOutOfRange)
                    {

                        OnThresholdPassed(true);
                    }
                    if (!DisableLog)
                        m_IsOutOfRange = true;
                }
                else
                {
                    // we need to make sure that we only generate this pulse
                    // if we're coming out of range
                    if (!DisableLog && m_IsOutOfRange)
                    {
                        OnThresholdPassed(false);
                    }
                    // This clears even when DisableLog is set, so turning logging back on while
                    // the value is out of range raises a fresh failure event on the next check.
                    m_IsOutOfRange = false;
                }

            }
        }

        /// <summary>
        /// Gets the color of the bar based on thresholds, called from the drawing member
        /// to generate the graph bar
        /// </summary>
        /// <returns>the color of the bar based on the current value of the bar</returns>
        private Color GetBarColor()
        {
            Color barColor = m_colorPass;

            if (m_colorizeBar)
            {
                // Each lower limit belongs to the zone above it: LimitLowPass itself is pass and
                // LimitHighPass itself is warning. Limits that are out of order fall through to
                // the pass colour set above.
                if (m_Value < m_LimitLowFail )
                    barColor = m_colorFail;
                else if (m_Value >= m_LimitLowFail && m_Value < m_LimitLowPass)
                    barColor = m_colorWarn;
                else if (m_Value >= m_LimitLowPass && m_Value < m_LimitHighPass)
                    barColor = m_colorPass;
                else if (m_Value >= m_LimitHighPass && m_Value < m_LimitHighFail)
                    barColor = m_colorWarn;
                else if (m_Value >= m_LimitHighFail)
                    barColor = m_colorFail;

            }
            else
            {
                // With colorizing off, the limit zones are ignored and the bar takes a single
                // colour.
                barColor = m_DefaultBarColorHighlighted;
            }
            return barColor;

        }

        private static Color shadeColor(Color color, Single adjust)
        {
            // Each channel becomes (c + 1) * adjust, capped at 255. With the adjust of 192 used
            // for the shine, a channel of 0 gives 192 and any channel of 1 or more gives 255, so
            // the highlight is always very light.
            int red = Convert.ToInt32((color.R + 1) * adjust);
            red = (red > 255) ? 255 : red;

            int green = Convert.ToInt32((color.G + 1) * adjust);
            green = (green > 255) ? 255 : green;

            int blue = Convert.ToInt32((color.B + 1) * adjust);
            blue = (blue > 255) ? 255 : blue;

            return Color.FromArgb(red, green, blue);
        }

        private void DrawRanges()
        {
        }


        /// <summary>
        /// Draws the bar from the point specified to the left (starting) hand side of the range
        /// to the the specified stopping point
        /// </summary>
        /// <param name="e">the drawing surface that we're working on</param>
        /// <param name="startingPos">the starting point of the drawing</param>
        /// <param name="stoppingPos">the stopping point of the drawing</param>
        private void DrawBarPresent(PaintEventArgs e, int startingPos, int stoppingPos)
        {
            Color primaryColor = EnabledColor( GetBarColor());
            DrawBar(e, startingPos, stoppingPos, primaryColor);
        }

        /// <summary>
        /// Draws the bar the specified range in non-highlighted values
        /// </summary>
        /// <param name="e">the drawing surface to draw on</param>
        /// <param name="startingPos">starting point of the drawing</param>
        /// <param name="stoppingPos">ending point of the drawing </param>
        private void DrawBarAbsent(PaintEventArgs e, int startingPos, int stoppingPos)
        {
            Color primaryColor = EnabledColor(m_DefaultBarColorNonHighlighted);
            DrawBar(e, startingPos, stoppingPos, primaryColor);
        }

        /// <summary>
        /// Calculates the width of the bar based on the current value and draws
        /// the bar in color and the segmented part (the part to the right)
        /// in black or gray depending on the settings
        /// </summary>
        /// <param name="e">the canvas to draw on</param>
        /// <param name="value">the current value</param>
        private void DrawBar(PaintEventArgs e, double value)
        {
            // calculate how wide we should draw the bar based on the range given
            // ok, first solve the equation:
            //    m_Value - m_RangeMin = m_StepWidth x
            // assuming m_Value is within bounds and m_StepWiidth (or Spacing how inter-changable here)

            // calculate the scale
            double scale = (double)Width / (m_RangeMax - m_RangeMin);

            // Maps the value to pixels, rounding half up. With Width 352 and range -20..30, the
            // scale is 7.04, so a value of 0 gives 20 * 7.04 + 0.5 = 141.3, truncated to 141.
            int pixelStep = (int)(scale * (value - m_RangeMin) + 0.5);
            int startingPos = 0;
            int stoppingPos = pixelStep;

            // When the value is at or below RangeMin, nothing is lit and the whole width is drawn
            // as absent. When it is at or above RangeMax, the absent part is omitted.
            if ( value > m_RangeMin )
            {
                DrawBarPresent( e, startingPos, stoppingPos );
                startingPos = stoppingPos;
            }
            if ( value < m_RangeMax )
            {
                stoppingPos = Width;
                DrawBarAbsent( e, startingPos, stoppingPos );
            }


        }

        /// <summary>
        /// Draws the bargraph for the specified points with the specified colors
        /// this will scale automatically
        /// </summary>
        /// <param name="e">the surface to draw on</param>
        /// <param name="startingPos">the left point of the bar</param>
        /// <param name="stoppingPos">the right point of the bar</param>
        /// <param name="primaryColor">the primary color of the bar</param>
        private void DrawBar(PaintEventArgs e, int startingPos, int stoppingPos, Color primaryColor)
        {
            // Returns early when the span or the step height is empty, since a gradient brush
            // cannot be built on a rectangle with no width or height.
            if (stoppingPos - startingPos <= 0 || m_StepHeight <= 0)
                return;
            ColorBlend colors = new ColorBlend(4);
            Rectangle rect = new Rectangle(startingPos, 10, stoppingPos, m_StepHeight);

          using( System.Drawing.Drawing2D.LinearGradientBrush brush = 
                new System.Drawing.Drawing2D.LinearGradientBrush(
                  rect
                  , primaryColor
                  , System.Drawing.Color.Black
                  , System.Drawing.Drawing2D.LinearGradientMode.Vertical))
          {
            // InterpolationColors overrides the two colours given to the constructor. The bar is
            // darkest at top and bottom, with full colour between 40% and 60% of its height.
            colors.Colors = new Color[] { Color.Black, primaryColor, primaryColor, Color.Black };
            colors.Positions = new float[] { 0, 0.4f, 0.6f, 1.0f };
            brush.InterpolationColors = colors;
            e.Graphics.FillRectangle(brush, rect);
          }

            // Rectangle is a struct, so clipRect keeps the full height while rect is halved. The
            // shine gradient spans the full bar but fills only its top half.
            Rectangle clipRect = rect;
            rect.Height /= 2;
            e.Graphics.SetClip(clipRect);
            using (LinearGradientBrush shiny = new LinearGradientBrush(clipRect, Color.Transparent, shadeColor(primaryColor, 192), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(shiny, rect);
            }
            e.Graphics.ResetClip();
        }

        /// <summary>
        /// Sets up the bar scheme for various calculations
        /// </summary>
        private void SetupBarColors()
        {
            // EnabledColor is read when this runs, so the strip blends hold the colours from that
            // moment. This runs in the constructor and in the colour setters.
            failBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorFail), EnabledColor(m_colorFail), Color.Black };
            warnBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorWarn), EnabledColor(m_colorWarn), Color.Black };
            passBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorPass), EnabledColor(m_colorPass), Color.Black };

            // The limit strips peak in a narrower 45%-55% band than the bar.
            failBlend.Positions = new float[] { 0.0F, 0.45F, 0.55F, 1.0F };
            warnBlend.Positions = new float[] { 0.0F, 0.45F, 0.55F, 1.0F };
            passBlend.Positions = new float[] { 0.0F, 0.45F, 0.55F, 1.0F };
        }

        /// <summary>
        /// Calculates the position of the colorized limit bars based on the range min and max
        /// this method should be called whenever the range min/max or limit high/low values
        /// are changed
        /// </summary>
        private void UpdateRangeBars()
        {
            int outOfWidthArea = 0;  // the amount of the bar (in pixels) that we're displaying outside of the width of the control
            if (m_RangeMax <= m_RangeMin)
                return;
            double scale = (double)Width / (m_RangeMax - m_RangeMin);

            // Segments are pixel offsets from the left edge. When RangeMin lies above a low limit,
            // that segment starts at the left edge.
            if (m_RangeMin <= m_LimitLowFail)
                m_SegFailLow = Convert.ToInt32(scale * Math.Abs(m_RangeMin - m_LimitLowFail));
            else
                m_SegFailLow = 0;
            if (m_RangeMin <= m_LimitLowPass)
                m_SegWarnLow = Convert.ToInt32(scale * Math.Abs(m_RangeMin - m_LimitLowPass));
            else
                m_SegWarnLow = 0;
            if (m_RangeMax <= m_LimitHighPass)
            {
                // we need to handle a situation here where you've got a jagged range (something like barely half a mountain above zero)
                // when that happens just use the x=0 as the base
                // if the highpass limit is lower than the range min
                // draw the segment at x=0
                if (m_LimitHighPass <= m_RangeMin)
                    m_SegPass = 0;
                else
                {
                    // Rounding aside, this is a - (a - Width) with a = scale * |RangeMax|, so
                    // m_SegPass always ends up as Width.
                    outOfWidthArea = Convert.ToInt32(scale * Math.Abs(m_RangeMax)) - Width;
                    m_SegPass = Convert.ToInt32(scale * Math.Abs(m_RangeMax)) - outOfWidthArea; 
                }
            }
            else
                m_SegPass = Convert.ToInt32(scale * Math.Abs(m_RangeMin - m_LimitHighPass));

            if (m_RangeMax <= m_LimitHighFail)
            {
                // As above, m_SegFailHigh always ends up as Width here. With the defaults (Width
                // 352, range -20..30, scale 7.04): FailLow 0, WarnLow 70, Pass 211, and FailHigh
                // takes this branch because 30 <= 30, giving 211 - (211 - 352) = 352.
                outOfWidthArea = Convert.ToInt32(scale * Math.Abs(m_RangeMax)) - Width;
                m_SegFailHigh = Convert.ToInt32(scale * Math.Abs(m_RangeMax)) - outOfWidthArea;
            }
            else
                m_SegFailHigh = Convert.ToInt32(scale * Math.Abs(m_RangeMin - m_LimitHighFail));
        }

        /// <summary>
        /// Makes the gradiated bars for limit indicators based on the positions of the
        /// segments calculated from the UpdateRangeBars method call
        /// </summary>
        /// <param name="e">surface to draw onto</param>
        private void DrawRangeBars(PaintEventArgs e)
        {
            // Each strip is drawn from the difference of neighbouring offsets. This relies on the
            // offsets rising from FailLow to FailHigh, and strips with a width of zero or less are
            // skipped.
            if (m_SegFailLow > 0)
                DrawRangeBarSegment(e, failBlend, m_colorFail, 0, m_SegFailLow);
            if (m_SegWarnLow - m_SegFailLow > 0)
                DrawRangeBarSegment(e, warnBlend, m_colorWarn, m_SegFailLow, m_SegWarnLow - m_SegFailLow);
            if (m_SegPass - m_SegWarnLow > 0)
                DrawRangeBarSegment(e, passBlend, m_colorPass, m_SegWarnLow, m_SegPass - m_SegWarnLow);
            if (m_SegFailHigh - m_SegPass > 0)
                DrawRangeBarSegment(e, warnBlend, m_colorWarn, m_SegPass, m_SegFailHigh - m_SegPass);
            // The last fail strip runs from m_SegFailHigh to the right edge. It is skipped when
            // m_SegFailHigh has reached Width.
            if (Width - m_SegFailHigh > 0)
                DrawRangeBarSegment(e, failBlend, m_colorFail, m_SegFailHigh, Width - m_SegFailHigh);
        }

        /// <summary>
        /// Helper method that draws a range segemnt based on the blend color, the color 
        /// which claims to dominate and the x-position and width of the segment being displayed
        /// </summary>
        /// <param name="e">the drawing surface</param>
        /// <param name="blendColor">the gradients involved</param>
        /// <param name="color">the color that dominates, eg Red for Fail or Green for Pass</param>
        /// <param name="x">the leftmost pixel position</param>
        /// <param name="width">the pixel position</param>
        private void DrawRangeBarSegment(PaintEventArgs e, System.Drawing.Drawing2D.ColorBlend blendColor, Color color, int x, int width)
        {
            LinearGradientBrush brush = GetRangeBarSegmentBrush(blendColor, color, x, width);
            using (brush)
            {
                e.Graphics.FillRectangle(brush, x, LimitBarPosY, width, LimitBarHeight);
            }
        }

        private LinearGradientBrush GetRangeBarSegmentBrush(ColorBlend blendColor, Color color, int x, int width)
        {
            Rectangle brushRect = new Rectangle(x, LimitBarPosY, width, LimitBarHeight);
            LinearGradientBrush brush = new LinearGradientBrush(
              brushRect,
              EnabledColor(color),
              Color.Black,
              LinearGradientMode.Vertical);
            // The blend replaces the constructor colours. The caller owns the returned brush and
            // must dispose it.
            brush.InterpolationColors = blendColor;            
            return brush;
        }

        #endregion

        #region events

        void ucBarGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The bar is drawn at y = 10 and the limit strips at y = 3..8, so the two do not
            // overlap.
            e.Graphics.Clear(BackColor);
            DrawBar(e, m_Value);
            if (m_LimitLineEnable)
            {
                // Recomputed on every paint because Width may have changed since the last range or
                // limit update.
                UpdateRangeBars();
                DrawRangeBars(e);
            }
        }

        void ucBarGraph_Resize(object sender, EventArgs e)
        {
            // The -1 sentinel means no size has been recorded yet. The first resize only records
            // the size, and later resizes change StepHeight by the change in control height.
            if (oldSize.Height != -1)
            {
                StepHeight += (Size.Height - oldSize.Height);
            }
            oldSize = Size;
            Invalidate();
        }

        #endregion

        #region public interface

        /// <summary>
        /// the same as the base Control.Invalidate but it inserts an additional
        /// part of logic on whether or not to Invalidate the graph
        /// </summary>
        public new void Invalidate()
        {
            // check the ranges, this will send a signal indicating that we some how
            // went out of range and such
            if (Enabled)
                CheckRanges();
            base.Invalidate();
        }

        [DefaultValue(DefaultColorizeBar)]
        public bool ColorizeBar
        {
            get { return m_colorizeBar; }
            set
            {
                m_colorizeBar = value;
                Invalidate();
            }
        }

        public Color ColorPass
        {
            get { return m_colorPass; }
            set
            {
                m_colorPass = value;
                SetupBarColors();
                Invalidate();
            }
        }

        public Color ColorWarn
        {
            get { return m_colorWarn; }
            set
            {
                m_colorWarn = value;
                SetupBarColors();
                Invalidate();
            }
        }

        public Color ColorFail
        {
            get { return m_colorFail; }
            set
            {
                m_colorFail = value;
                SetupBarColors();
                Invalidate();
            }
        }

        /// <summary>
        /// the bar color for the higher range
        /// </summary>
        public Color DefaultBarColorHighlighted
        {
            get { return m_DefaultBarColorHighlighted; }
            set
            {
                m_DefaultBarColorHighlighted = value;
                Invalidate();
            }
        }

        /// <summary>
        /// indicates the color of the bar in the lower range
        /// </summary>
        public Color DefaultBarColorNonHighlighted
        {
            get { return m_DefaultBarColorNonHighlighted; }
            set
            {
                m_DefaultBarColorNonHighlighted = value;
                Invalidate();
            }
        }

        /// <summary>
        /// indicates the width of a single pixel bar
        /// </summary>
        public int StepWidth
        {
            get { return m_StepWidth; }
            set
            {
                m_StepWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// the height of a step/bar (its thickness)
        /// </summary>
        public int StepHeight
        {
            get { return m_StepHeight; }
            set
            {
                m_StepHeight = value;
                Invalidate();
            }
        }

        /// <summary>
        /// the spacing between bars
        /// </summary>
        public int Spacing
        {
            get { return m_Spacing; }
            set
            {
                System.Diagnostics.Debug.Assert(value < m_StepWidth, "Spacing is the space between bars and greater than or equal to Pixel Size");
                // A spacing not smaller than StepWidth is ignored, leaving the old value in place.
                if (value < m_StepWidth)
                {
                    m_Spacing = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// the maximum value of the range
        /// </summary>
        public double RangeMax
        {
            get { return m_RangeMax; }
            set
            {
                // An invalid value is asserted in debug builds and otherwise silently ignored.
                // When moving the range upward past the current max, set RangeMax before RangeMin.
                System.Diagnostics.Debug.Assert(value > m_RangeMin, "max value must be than min");
                if (value > m_RangeMin)
                {
                    m_RangeMax = value;
                    UpdateRangeBars();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// the minimum value of the range
        /// </summary>
        public double RangeMin
        {
            get { return m_RangeMin; }
            set
            {
                // Values not below RangeMax are dropped without notice outside debug builds.
                System.Diagnostics.Debug.Assert(value < m_RangeMax, "min value must be less than max");
                if (value < m_RangeMax)
                {
                    m_RangeMin = value;
                    UpdateRangeBars();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// the current value displayed on the graph (the bar length)
        /// </summary>
        public double Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                Invalidate();
            }
        }

        /// <summary>
        /// indicates whether the limit line is enabled
        /// </summary>
        [DefaultValue(DefaultLimitLineEnable)]
        public bool LimitLineEnable
        {
            get { return m_LimitLineEnable; }
            set
            {
                m_LimitLineEnable = value;
                Invalidate();
            }
        }

        [DefaultValue(DefaultLimitHighFail)]
        public double LimitHighFail
        {
            get { return m_LimitHighFail; }
            set
            {
                m_LimitHighFail = value;
                // Moving a limit resets the failure state, so the Invalidate below re-evaluates
                // against the new limit and raises the event again if the value is still outside
                // it.
                m_IsOutOfRange = false;
                UpdateRangeBars();
                Invalidate();
            }
        }


        /// <summary>
        /// the upper range value for warning zone
        /// </summary>
        [DefaultValue(DefaultLimitHighPass)]
        public double LimitHighPass
        {
            get { return m_LimitHighPass; }
            set
            {
                m_LimitHighPass = value;
                m_IsOutOfRange = false;
                UpdateRangeBars();
                Invalidate();
            }
        }

        /// <summary>
        /// the lower range value for the warning zone
        /// </summary>
        [DefaultValue(DefaultLimitLowPass)]
        public double LimitLowPass
        {
            get { return m_LimitLowPass; }
            set
            {
                m_LimitLowPass = value;
                m_IsOutOfRange = false;
                UpdateRangeBars();
                Invalidate();
            }
        }

        /// <summary>
        /// the lower range value that the indicator will be red
        /// </summary>
        [DefaultValue(DefaultLimitLowFail)]
        public double LimitLowFail
        {
            get { return m_LimitLowFail; }
            set
            {
                m_LimitLowFail = value;
                m_IsOutOfRange = false;
                UpdateRangeBars();
                Invalidate();
            }
        }

        [Browsable(false)]
        public bool DisableLog
        {
            get { return disableLog; }
            set { disableLog = value; }
        }

        #endregion

    }

   
}
