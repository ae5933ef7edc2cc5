/*
 * Draws a horizontal bar whose filled length follows Value between RangeMin and RangeMax. The bar
 * is colored by the limit band that Value falls in, and an optional thin strip above it shows the
 * fail, warn and pass zones. Every setter stores its value and calls the hiding Invalidate, which
 * runs CheckRanges while the control is enabled and then asks for a repaint. The paint handler
 * clears the control, draws the bar, then recomputes the zone edges in pixels and draws the strip.
 * CheckRanges keeps a three-state memory, so ThresholdPassed fires only when Value crosses between
 * failure and non-failure, or once after that memory is reset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VelnoTra.Components.Shared;

namespace VelnoTra.Components
{
    /// <summary>
    /// A custom-painted control: the bar occupies y 10 down to y 10 plus m_StepHeight, and the
    /// limit strip sits at y 3 with a height of 5.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BarGraph : Control
    {
        #region Default Values
        private const bool DefaultLimitLineEnable = true;
        private const double DefaultLimitHighFail = 30.0;
        private const double DefaultLimitHighPass = 20.0;
        private const double DefaultLimitLowPass = -10.0;
        private const double DefaultLimitLowFail = -20.0;
        private const bool DefaultColorizeBar = true;
        private const int DefaultLimitLineHeight = 3;
        #endregion
        private bool disableLog;
        /// <summary>
        /// Four-stop blends for the limit strip, one per zone color. They are filled by
        /// SetupBarColors and handed to the segment brushes as their InterpolationColors.
        /// </summary>
        private System.Drawing.Drawing2D.ColorBlend failBlend = new System.Drawing.Drawing2D.ColorBlend(4);
        private System.Drawing.Drawing2D.ColorBlend passBlend = new System.Drawing.Drawing2D.ColorBlend(4);
        private Color m_colorPass = Color.Green;
        private Color m_colorWarn = Color.Yellow;
        private Color m_colorFail = Color.Red;
        private bool m_colorizeBar = DefaultColorizeBar;
        private Color m_DisabledColor = System.Drawing.SystemColors.ControlDarkDark;
        private Color m_DefaultBarColorHighlighted = Color.Green;
        private Color m_DefaultBarColorNonHighlighted = Color.Gray;
        /// <summary>
        /// Pixel x positions of the right edge of each limit-strip zone, measured from the left
        /// edge. They are set by UpdateRangeBars and read by DrawRangeBars, which draws a zone only
        /// when its right edge lies past the previous one.
        /// </summary>
        private int m_SegFailLow;
        private int m_SegWarnLow;
        private int m_SegPass;
        private int m_SegFailHigh;
        /// <summary>
        /// The -1 height marks that no Resize has been seen yet, so the first Resize only records
        /// the size.
        /// </summary>
        private Size oldSize = new Size(-1, -1);
        private System.Drawing.Drawing2D.ColorBlend warnBlend = new System.Drawing.Drawing2D.ColorBlend(4);
        private int m_StepWidth = 1;
        /// <summary>
        /// Height of the main bar in pixels. The Resize handler shifts it by each change in control
        /// height.
        /// </summary>
        private int m_StepHeight = 17;
        private double m_RangeMax;
        private double m_RangeMin;
        private double m_Value;
        private int m_Spacing;
        private double m_LimitHighFail = DefaultLimitHighFail;
        private double m_LimitHighPass = DefaultLimitHighPass;
        private double m_LimitLowPass = DefaultLimitLowPass;
        private double m_LimitLowFail = DefaultLimitLowFail;
        private bool m_LimitLineEnable = DefaultLimitLineEnable;

        public BarGraph()
        {
            InitializeComponent();
            SetupBarColors();

            // speeds up painting
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }
        #region Events
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "BarGraph";
            this.Size = new System.Drawing.Size(352, 152);
            this.Resize += new System.EventHandler(ucBarGraph_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(ucBarGraph_Paint);
        }

        /// <summary>
        /// Backing delegate for ThresholdPassed. The private event adds and removes handlers here,
        /// and OnThresholdPassed invokes it.
        /// </summary>
        System.EventHandler<ThresholdPassedEventArgs> bg;
        event System.EventHandler<ThresholdPassedEventArgs> onThresholdPassed
        {
            add
            {
                bg = (System.EventHandler<ThresholdPassedEventArgs>)System.Delegate.Combine(bg, value);
            }
            remove
            {
                bg = (System.EventHandler<ThresholdPassedEventArgs>)System.Delegate.Remove(bg, value);
            }
        }

        /// <summary>
        /// Raised with failure true when Value enters a fail band, and with false when it returns
        /// between the fail limits. Subscribing forwards to the private event, so all handlers end
        /// up in bg.
        /// </summary>
        public event System.EventHandler<ThresholdPassedEventArgs> ThresholdPassed
        {
            add
            {
                onThresholdPassed += value;
            }
            remove
            {
                onThresholdPassed -= value;
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        void OnThresholdPassed(bool failure)
        {
            if (bg != null)
            {
                bg(this, new ThresholdPassedEventArgs(failure));
            }
        }
        #endregion
        /// <summary>
        /// Every drawing color passes through here, so a disabled control paints in m_DisabledColor
        /// instead of the requested color.
        /// </summary>
        private Color EnabledColor(Color color)
        {
            if (this.Enabled)
            {
                return color;
            }
            else
            {
                return m_DisabledColor;
            }
        }

        /// <summary>
        /// Resets the pass/fail state so that the next range check raises ThresholdPassed again.
        /// </summary>
        public void ResetFailureState()
        {
            m_validRangeState = ValidRangeState.Unknown;
        }

        /// <summary>
        /// Runs only while ColorizeBar is on. State Yes means in range was last reported, No means
        /// a failure was last reported, and Unknown means nothing has been reported since a reset.
        /// Each branch raises the event only when the new result differs from the stored one, so a
        /// steady value raises it once.
        /// </summary>
        private void CheckRanges()
        {
            if (m_colorizeBar)
            {

                if (m_Value <= m_LimitLowFail || m_Value >= m_LimitHighFail)
                {
                    // While DisableLog is true, neither the event nor the stored state changes.
                    if (!DisableLog && (m_validRangeState == ValidRangeState.Unknown || m_validRangeState == ValidRangeState.Yes))
                    {
                        OnThresholdPassed(true);
                        m_validRangeState = ValidRangeState.No;
                    }
                }
                else
                {
                    if (!DisableLog)
                        if (m_validRangeState == ValidRangeState.Unknown || m_validRangeState == ValidRangeState.No)
                        {
                            OnThresholdPassed(false);
                            m_validRangeState = ValidRangeState.Yes;
                        }
                }
            }
        }

        /// <summary>
        /// With the default limits of -20, -10, 20 and 30, a Value of -25 gives fail, -15 gives
        /// warn, 0 gives pass, 25 gives warn, and 30 gives fail. The upper bound of each band is
        /// exclusive.
        /// </summary>
        private System.Drawing.Color GetBarColor()
        {
            // Stays the result when no band matches, for example when Value is NaN, because every
            // comparison with NaN is false.
            Color color = m_colorPass;

            if (m_colorizeBar)
            {
                if (m_Value < m_LimitLowFail)
                {
                    color = m_colorFail;
                }
                else if (m_Value >= m_LimitLowFail && m_Value < m_LimitLowPass)
                {
                    color = m_colorWarn;
                }
                else if (m_Value >= m_LimitLowPass && m_Value < m_LimitHighPass)
                {
                    color = m_colorPass;
                }
                else if (m_Value >= m_LimitHighPass && m_Value < m_LimitHighFail)
                {
                    color = m_colorWarn;
                }
                else if (m_Value >= m_LimitHighFail)
                {
                    color = m_colorFail;
                }
            }
            else
            {
                color = m_DefaultBarColorHighlighted;
            }
            return color;
        }

        /// <summary>
        /// Scales each channel plus one by adjust and caps the result at 255. With the adjust of
        /// 192 used below, a channel of 0 becomes 192 and any higher channel becomes 255, so Green
        /// (0,128,0) turns into (192,255,192).
        /// </summary>
        private static Color shadeColor(Color color, float adjust)
        {
            int r = Convert.ToInt32((color.R + 1) * adjust);
            r = r > 255 ? 255 : r;
            int g = Convert.ToInt32((color.G + 1) * adjust);
            g = g > 255 ? 255 : g;
            int b = Convert.ToInt32((color.B + 1) * adjust);
            b = b > 255 ? 255 : b;

            return Color.FromArgb(r, g, b);
        }

        #region Draw Bar
        private void DrawBarPresent(PaintEventArgs e, int startingPos, int stoppingPos)
        {
            Color primaryColor = EnabledColor(GetBarColor());
            DrawBar(e, startingPos, stoppingPos, primaryColor);
        }

        private void DrawBarAbsent(PaintEventArgs e, int startingPos, int stoppingPos)
        {
            Color primaryColor = EnabledColor(m_DefaultBarColorNonHighlighted);
            DrawBar(e, startingPos, stoppingPos, primaryColor);
        }

        private void DrawBar(PaintEventArgs e, double value)
        {
            // Pixels per unit of value. For example, a Width of 352 over a range from 0 to 100
            // gives 3.52, so a value of 25 ends the lit part at (int)(88 + .5) = 88.
            double step = (double)Width / (m_RangeMax - m_RangeMin);
            int stoppingPosition = (int)(step * (value - m_RangeMin) + .5);
            int startingPos = 0;
            int stoppingPos;

            stoppingPos = stoppingPosition;
            // A value at or below RangeMin draws no lit part, and the unlit part then starts at 0.
            if (value > m_RangeMin)
            {
                DrawBarPresent(e, startingPos, stoppingPos);
                startingPos = stoppingPos;
            }
            // A value at or above RangeMax leaves no unlit part.
            if (value < m_RangeMax)
            {
                stoppingPos = Width;
                DrawBarAbsent(e, startingPos, stoppingPos);
            }
        }

        private void DrawBar(PaintEventArgs e, int startingPos, int stoppingPos, Color primaryColor)
        {
            // An empty or reversed span, or a bar height of zero or less, draws nothing, so no
            // gradient brush is built on an empty rectangle.
            if (stoppingPos - startingPos <= 0 || m_StepHeight <= 0)
                return;

            Brush brush;

            System.Drawing.Drawing2D.ColorBlend colorBlend = new System.Drawing.Drawing2D.ColorBlend(4);
            // The bar's top is fixed at y 10, and its height follows m_StepHeight.
            Rectangle rect = new Rectangle(startingPos, 10, stoppingPos, m_StepHeight);
            brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, primaryColor, Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            // Fades from black at the top to the full color between 40% and 60% of the height,
            // then back to black at the bottom.
            colorBlend.Colors = new Color[] { Color.Black, primaryColor, primaryColor, Color.Black };
            colorBlend.Positions = new float[] { 0f, .4f, .6f, 1f };
            ((System.Drawing.Drawing2D.LinearGradientBrush)brush).InterpolationColors = colorBlend;

            using (brush)
                e.Graphics.FillRectangle(brush, rect);

            Rectangle rectClip;

            rectClip = rect;
            // Only the top half of the bar gets the highlight. The brush still spans the full
            // height, so that half fades from transparent to halfway toward the light tint.
            rect.Height /= 2;
            e.Graphics.SetClip(rectClip);

            brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectClip, Color.Transparent, shadeColor(primaryColor, 192), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            using (brush)
                e.Graphics.FillRectangle(brush, rect);

            e.Graphics.ResetClip();
        }
        #endregion

        /// <summary>
        /// Each blend keeps the full color between 45% and 55% of the strip height. The colors pass
        /// through EnabledColor at the moment this runs. The constructor and the three color
        /// setters call it.
        /// </summary>
        private void SetupBarColors()
        {
            failBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorFail), EnabledColor(m_colorFail), Color.Black };
            warnBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorWarn), EnabledColor(m_colorWarn), Color.Black };
            passBlend.Colors = new Color[] { Color.Black, EnabledColor(m_colorPass), EnabledColor(m_colorPass), Color.Black };
            failBlend.Positions = new float[] { 0f, .45f, .55f, 1f };
            warnBlend.Positions = new float[] { 0f, .45f, .55f, 1f };
            passBlend.Positions = new float[] { 0f, .45f, .55f, 1f };
        }

        /// <summary>
        /// Turns the four limits into pixel edges using the same pixels-per-unit step as the bar.
        /// For example, with a Width of 352 and a range from -50 to 50 (step 3.52), the default
        /// limits give edges at 106, 141, 246 and 282. That leaves fail from 0 to 106, warn up to
        /// 141, pass up to 246, warn up to 282, and fail up to 352.
        /// </summary>
        private void UpdateRangeBars()
        {
            int work;
            double step = (double)Width / (m_RangeMax - m_RangeMin);

            // Stops early when RangeMax equals RangeMin and the width is nonzero, which would
            // otherwise divide by zero.
            if (double.IsInfinity(step))
                return;

            // When a limit lies below RangeMin its segment edge is set to the left edge.
            if (m_RangeMin <= m_LimitLowFail)
            {
                m_SegFailLow = Convert.ToInt32(step * (Math.Abs(m_RangeMin - m_LimitLowFail)));
            }
            else
            {
                m_SegFailLow = 0;
            }
            if (m_RangeMin <= m_LimitLowPass)
            {
                m_SegWarnLow = Convert.ToInt32(step * (Math.Abs(m_RangeMin - m_LimitLowPass)));
            }
            else
            {
                m_SegWarnLow = 0;
            }
            // When RangeMax is at or below LimitHighPass, the two work lines reduce to Width, so
            // the pass zone runs to the right edge. It drops to 0 when the limit is also at or
            // below RangeMin.
            if (m_RangeMax <= m_LimitHighPass)
            {
                if (m_LimitHighPass <= m_RangeMin)
                {
                    m_SegPass = 0;
                }
                else
                {
                    work = Convert.ToInt32(step * (Math.Abs(m_RangeMax))) - Width;
                    m_SegPass = Convert.ToInt32(step * (Math.Abs(m_RangeMax))) - work;
                }
            }
            else
            {
                m_SegPass = Convert.ToInt32(step * (Math.Abs(m_RangeMin - m_LimitHighPass)));
            }

            // The same reduction puts the high fail edge at Width when RangeMax does not exceed
            // LimitHighFail.
            if (m_RangeMax <= m_LimitHighFail)
            {
                work = Convert.ToInt32(step * (Math.Abs(m_RangeMax))) - Width;
                m_SegFailHigh = Convert.ToInt32(step * (Math.Abs(m_RangeMax))) - work;
            }
            else
            {
                m_SegFailHigh = Convert.ToInt32(step * (Math.Abs(m_RangeMin - m_LimitHighFail)));
            }
        }

        /// <summary>
        /// Draws fail, warn, pass, warn and fail from left to right. Each zone's width is the
        /// difference between neighbouring edges, so edges that are out of order simply hide the
        /// zones between them.
        /// </summary>
        private void DrawRangeBars(PaintEventArgs e)
        {
            if (m_SegFailLow > 0)
            {
                DrawRangeBarSegment(e, failBlend, m_colorFail, 0, m_SegFailLow);
            }
            if (m_SegWarnLow - m_SegFailLow > 0)
            {
                DrawRangeBarSegment(e, warnBlend, m_colorWarn, m_SegFailLow, (m_SegWarnLow - m_SegFailLow));
            }
            if (m_SegPass - m_SegWarnLow > 0)
            {
                DrawRangeBarSegment(e, passBlend, m_colorPass, m_SegWarnLow, (m_SegPass - m_SegWarnLow));
            }
            if (m_SegFailHigh - m_SegPass > 0)
            {
                DrawRangeBarSegment(e, warnBlend, m_colorWarn, m_SegPass, (m_SegFailHigh - m_SegPass));
            }
            if (Width - m_SegFailHigh > 0)
            {
                DrawRangeBarSegment(e, failBlend, m_colorFail, m_SegFailHigh, (Width - m_SegFailHigh));
            }
        }

        /// <summary>
        /// The brush's own two colors are replaced by the blend, so the strip shows the blend's
        /// colors, built in SetupBarColors.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush GetRangeBarSegmentBrush(System.Drawing.Drawing2D.ColorBlend blendColor, Color color, int x, int width)
        {
            Rectangle rect = new Rectangle(x, 3, width, DefaultLimitLineHeight + 2);
            return new System.Drawing.Drawing2D.LinearGradientBrush(rect, EnabledColor(color), Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical)
                   {
                       InterpolationColors = blendColor
                   };

        }

        private void DrawRangeBarSegment(PaintEventArgs e, System.Drawing.Drawing2D.ColorBlend blendColor, Color color, int x, int width)
        {
            System.Drawing.Drawing2D.LinearGradientBrush brush;

            brush = GetRangeBarSegmentBrush(blendColor, color, x, width);
            // Fills from y (3 + 2) - (3 - 1) = 3 with a height of 5, matching the brush rectangle
            // so the gradient lines up.
            using (brush)
                e.Graphics.FillRectangle(brush, x, (DefaultLimitLineHeight + 2) - (DefaultLimitLineHeight - 1), width, (DefaultLimitLineHeight + 2));
        }

        #region Events Handlers
        private void ucBarGraph_Paint(object sender, PaintEventArgs e)
        {
            // Clearing first is needed because, with AllPaintingInWmPaint set, no separate
            // background erase happens.
            e.Graphics.Clear(BackColor);

            DrawBar(e, m_Value);

            if (m_LimitLineEnable)
            {
                // Recomputed on every paint, so a change in Width since the last setter call still
                // moves the zone edges.
                UpdateRangeBars();
                DrawRangeBars(e);
            }
        }

        private void ucBarGraph_Resize(object sender, EventArgs e)
        {
            // For example, after a first resize to a height of 200, a later resize to 220 adds 20,
            // turning the default 17 into 37. A shrink can push the height to zero or below, in
            // which case DrawBar paints nothing.
            if (oldSize.Height != -1)
                m_StepHeight += (Height - oldSize.Height);
            oldSize = Size;

            Invalidate();
        }
        #endregion

        /// <summary>
        /// Hides Control.Invalidate() without overriding it. Calls made through a Control
        /// reference, or to the base overloads that take arguments, repaint without running
        /// CheckRanges.
        /// </summary>
        public new void Invalidate()
        {
            if (this.Enabled)
            {
                CheckRanges();
            }

            base.Invalidate();
        }

        #region Properties
        [System.ComponentModel.DefaultValue(DefaultColorizeBar)]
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

        public Color DefaultBarColorHighlighted
        {
            get { return m_DefaultBarColorHighlighted; }
            set
            {
                m_DefaultBarColorHighlighted = value;
                Invalidate();
            }
        }

        public Color DefaultBarColorNonHighlighted
        {
            get { return m_DefaultBarColorNonHighlighted; }
            set
            {
                m_DefaultBarColorNonHighlighted = value;
                Invalidate();
            }
        }

        public int StepWidth
        {
            get
            {
                return m_StepWidth;
            }
            set
            {
                m_StepWidth = value;
                Invalidate();
            }
        }

        public int Spacing
        {
            get
            {
                return m_Spacing;
            }
            set
            {
                // The test looks at the current spacing, not the new value. With the defaults (0
                // and 1) a first assignment is stored, and any later one is stored only while the
                // stored spacing is still below StepWidth.
                if (m_Spacing < m_StepWidth)
                {
                    m_Spacing = value;
                    Invalidate();
                }
            }
        }

        public double RangeMax
        {
            get
            {
                return m_RangeMax;
            }
            set
            {
                // A value at or below RangeMin is silently ignored. Both bounds start at 0, so
                // moving the range from 0–100 to 200–300 needs RangeMax to be set before RangeMin.
                if (value > m_RangeMin)
                {
                    m_RangeMax = value;
                    UpdateRangeBars();
                    Invalidate();
                }
            }
        }

        public double RangeMin
        {
            get
            {
                return m_RangeMin;
            }
            set
            {
                // A value at or above RangeMax is silently ignored, keeping RangeMin strictly
                // below RangeMax.
                if (value < m_RangeMax)
                {
                    m_RangeMin = value;
                    UpdateRangeBars();
                    Invalidate();
                }
            }
        }

        public double Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
                Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(DefaultLimitLineEnable)]
        public bool LimitLineEnable
        {
            get { return m_LimitLineEnable; }
            set
            {
                m_LimitLineEnable = value;
                Invalidate();
            }
        }

        [System.ComponentModel.DefaultValue(DefaultLimitHighFail)]
        public double LimitHighFail
        {
            get { return m_LimitHighFail; }
            set
            {
                if (m_LimitHighFail != value)
                {
                    m_LimitHighFail = value;
                    // Resetting to Unknown makes the next CheckRanges report the current result
                    // even if it matches the last one. The same applies in the other three limit
                    // setters.
                    m_validRangeState = ValidRangeState.Unknown;
                    UpdateRangeBars();

                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(DefaultLimitHighPass)]
        public double LimitHighPass
        {
            get { return m_LimitHighPass; }
            set
            {
                if (m_LimitHighPass != value)
                {
                    m_LimitHighPass = value;
                    m_validRangeState = ValidRangeState.Unknown;
                    UpdateRangeBars();

                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(DefaultLimitLowPass)]
        public double LimitLowPass
        {
            get { return m_LimitLowPass; }
            set
            {
                if (m_LimitLowPass != value)
                {
                    m_LimitLowPass = value;
                    m_validRangeState = ValidRangeState.Unknown;
                    UpdateRangeBars();

                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(DefaultLimitLowFail)]
        public double LimitLowFail
        {
            get { return m_LimitLowFail; }
            set
            {
                if (m_LimitLowFail != value)
                {
                    m_LimitLowFail = value;
                    m_validRangeState = ValidRangeState.Unknown;
                    UpdateRangeBars();

                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Last result reported through ThresholdPassed. It is read and written only by
        /// CheckRanges, ResetFailureState, the limit setters and DisableLog.
        /// </summary>
        private ValidRangeState m_validRangeState = ValidRangeState.Unknown;

        [System.ComponentModel.Browsable(false)]
        public bool DisableLog
        {
            get
            {
                return disableLog;
            }
            set
            {
                // Turning logging on or off clears the stored result, so the first check after the
                // change raises ThresholdPassed.
                if (disableLog != value)
                {
                    disableLog = value;
                    m_validRangeState = ValidRangeState.Unknown;
                }
            }
        }

        #endregion
        /// <summary>
        /// Result memory for CheckRanges. Yes and No record the last reported outcome, and Unknown
        /// forces the next check to report.
        /// </summary>
        private enum ValidRangeState
        {
            Yes,
            No,
            Unknown
        };
    }
}
