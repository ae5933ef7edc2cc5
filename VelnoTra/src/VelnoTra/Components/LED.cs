/*
 * Draws a round LED indicator by custom painting. The paint handler fills an ellipse sized to the
 * control with a radial gradient, running from a lightened center out to the on, off or disabled
 * color. It then lays a clipped, top-half highlight over it. Each public property setter and each
 * resize invalidates the control, so the next paint uses the new state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VelnoTra.Components
{
    [ComVisible(false)]
    public class LED : Control
    {
        private bool disposed;
        private Component component = new Component();

        private bool m_LedOn = true;
        private Color m_LedOnColor = Color.Lime;
        private Color m_LedOffColor = Color.Green;
        private Color m_DisabledColor = SystemColors.ControlDarkDark;

        public LED()
        {
            InitializeComponent();

            // With user painting and double buffering, the paint handler draws every pixel
            // off-screen, which avoids flicker from a separate background erase.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag keeps the inner component from being disposed twice when Dispose runs more
            // than once.
            if (!disposed)
            {
                if (disposing)
                {
                    if (component != null)
                        component.Dispose();
                }
                disposed = true;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Paint += new System.Windows.Forms.PaintEventHandler(LED_Paint);
            this.Resize += new System.EventHandler(LED_Resize);
            this.ResumeLayout(false);
        }

        public bool LedOn
        {
            get { return m_LedOn; }
            // Invalidate queues a repaint, so the new state appears on the next paint cycle
            // instead of at once.
            set
            {
                m_LedOn = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A disabled control always paints the fixed dark system color, whatever the on/off state.
        /// </summary>
        private Color EnabledColor(Color color)
        {
            return Enabled ? color : m_DisabledColor;
        }

        /// <summary>
        /// The adjust value multiplies each channel plus one and clamps at 255. Applying 132 to
        /// Lime (0,255,0) gives 132, then 256×132 clamped to 255, then 132, so (132,255,132).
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

        private void LED_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Color ledColor;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            // Width and height less one keep the ellipse's right and bottom edges inside the
            // drawable area.
            path.AddEllipse(0, 0, this.Width - 1, this.Height - 1);
            System.Drawing.Drawing2D.PathGradientBrush brush = new System.Drawing.Drawing2D.PathGradientBrush(path);

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            ledColor = m_LedOn == true ? m_LedOnColor : m_LedOffColor;
            ledColor = EnabledColor(ledColor);

            using (brush)
            {
                brush.CenterColor = shadeColor(ledColor, 132);
                brush.SurroundColors = new Color[] { ledColor };
                e.Graphics.FillPath(brush, path);
            }

            // The highlight box is inset 3 px on the left and 1 px from the top, and covers about
            // the upper half. For a 20×20 control this is (3,1,13,9).
            Rectangle rect = new Rectangle(3, 1, Width - 7, Convert.ToInt32(Convert.ToSingle(Height) / 2) - 1);
            // Clipping keeps the highlight ellipse from painting outside the top-half box.
            e.Graphics.SetClip(rect);

            System.Drawing.Drawing2D.LinearGradientBrush linGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect,
                shadeColor(ledColor, 230), Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            System.Drawing.Drawing2D.GraphicsPath linPath = new System.Drawing.Drawing2D.GraphicsPath();
            linPath.AddEllipse(rect);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            using (linGradBrush)
            {
                e.Graphics.FillPath(linGradBrush, linPath);
            }

            // The clip is reset so later drawing on this Graphics is not restricted to the
            // highlight box.
            e.Graphics.ResetClip();
        }

        /// <summary>
        /// The ellipse and highlight are computed from the current size, so a resize needs a full
        /// repaint.
        /// </summary>
        private void LED_Resize(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        public Color LedOnColor
        {
            get { return m_LedOnColor; }
            set
            {
                m_LedOnColor = value;
                this.Invalidate();
            }
        }

        public Color LedOffColor
        {
            get { return this.m_LedOffColor; }
            set
            {
                m_LedOffColor = value;
                this.Invalidate();
            }
        }
    }
}
