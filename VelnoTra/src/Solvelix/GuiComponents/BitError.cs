/*
 * A one-row status control that shows a named measurement, its value, two time spans and an LED
 * that tracks the value against warn and fail thresholds. Setting Value formats the value label
 * and then runs CheckThresholds, which colours the LED and calls CheckRanges. CheckRanges raises
 * ThresholdPassed only when the value crosses the fail threshold in either direction, using
 * m_IsOutOfRange to remember which side it was on. The threshold setters rerun the same check with
 * DisableLog set, so a changed limit updates the LED and the stored range state without raising
 * the event.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents
{
    [System.Runtime.InteropServices.ComVisible(false)]
    /// <summary>
    /// Description of BitError.
    /// </summary>
    public class BitError : UserControl, Solvelix.Products.VelnoTra.ILoggable
    {
        #region member variables
        /// <summary>
        /// The accessors below write to these labels and to the LED, so they rely on
        /// InitializeComponent having run in the constructor.
        /// </summary>
        private Label lblName;
        private System.ComponentModel.Container components = null;
        private LED theLED;
        private Label lblValue;
        private Label lblWindow;
        private Label lblTime;
        #endregion

        #region accessors

        #region threshold passed
        /// <summary>
        /// Raised with true when the value reaches ThresholdFail from below, and with false when it
        /// drops back under it or when Toggle switches the control off.
        /// </summary>
        public event System.EventHandler<ThresholdPassedEventArgs> ThresholdPassed;

        /// <summary>
        /// Public, so callers can raise the event themselves; it does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnThresholdPassed(bool failure)
        {
            if (ThresholdPassed != null)
            {
                ThresholdPassed(this, new ThresholdPassedEventArgs(failure));
            }
        }
        #endregion
        /// <summary>
        /// User control must be an introduced control otherwise the behavior of Text changes.
        /// Hiding the base method does not work either.
        /// </summary>
        [Browsable(true), DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                // The colon is added only to the label, and the getter returns the text as set:
                // "PostFEC BER" shows as "PostFEC BER:". Value compares Text exactly, so the label
                // decoration does not affect that match.
                text = value;
                if (text.Length > 0)
                {
                    lblName.Text = text + ":";
                }
                else
                {
                    lblName.Text = "";
                }
            }
        }

        private Color m_NominalColor = Color.Green;
        private Color m_WarningColor = Color.Yellow;
        private Color m_ErrorColor = Color.Red;

        /// <summary>
        /// Declared with new rather than override, so the colour reaches the child controls only
        /// when it is set through a BitError reference; a set made through a Control reference
        /// changes this control alone.
        /// </summary>
        public new Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                foreach (Control component in this.Controls)
                {
                    component.ForeColor = value;
                }
            }
        }
        public new Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                foreach (Control component in this.Controls)
                {
                    component.BackColor = value;
                }
            }
        }
        /// <summary>
        /// The three LED colours are read only in CheckThresholds, so a change shows at the next
        /// Value or threshold set.
        /// </summary>
        public Color ColorNominal
        {
            get
            {
                return m_NominalColor;
            }
            set
            {
                m_NominalColor = value;
            }
        }
        public Color ColorWarning
        {
            get
            {
                return m_WarningColor;
            }
            set
            {
                m_WarningColor = value;
            }
        }
        public Color ColorError
        {
            get
            {
                return m_ErrorColor;
            }
            set
            {
                m_ErrorColor = value;
            }
        }
        public string FormatString
        {
            get
            {
                return m_FormatString;
            }
            set
            {
                m_FormatString = value;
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
                // The three names are matched exactly. For them, any value under 1e-9 shows the
                // fixed text: 3e-10 under "PN-23" gives "<1.0E-09", while the same value under any
                // other name goes through FormatString.
                m_Value = value;
                //keep in range of being shown like < 1E-9
                if ((Text == "PreFEC BER" || Text == "PostFEC BER" || Text == "PN-23") && m_Value < 1e-9)
                {
                    lblValue.Text = "<1.0E-09";
                }
                else
                {
                    if (Double.IsNaN(m_Value))
                    {
                        lblValue.Text = "<1.0E-09";
                    }
                    else
                    {
                        // A null FormatString makes double.ToString fall back to the general
                        // format.
                        lblValue.Text = m_Value.ToString(m_FormatString, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    }
                }
                // Runs on every set, even when the value has not changed; the range state keeps a
                // repeated value from raising the event twice.
                CheckThresholds();
            }
        }

        public bool Toggle
        {
            get { return this.Enabled; }
            set
            {
                // The false event is raised on every switch-off, whether or not the value was out
                // of range, and m_IsOutOfRange is left as it was.
                if (value == false)
                {
                    OnThresholdPassed(false);
                }
                this.Enabled = value;
            }
        }

        public HistogramType Option
        {
            get { return option; }
            set { option = value; }
        }

        public bool InHibitLogging
        {
            get
            {
                return m_InHibitLogging;
            }
            set
            {
                m_InHibitLogging = value;
            }
        }
        public double ThresholdFail
        {
            get { return m_ThresholdFail; }
            set
            { 
                // With a value of 1e-5, lowering the limit from 1e-3 to 1e-6 turns the LED red and
                // sets m_IsOutOfRange silently. A later Value set still above the limit raises
                // nothing, because the stored state already says out of range.
                DisableLog = true; 
                m_ThresholdFail = value;
                CheckThresholds();
                DisableLog = false;
            }
        }

        public double ThresholdWarn
        {
            get { return m_ThresholdWarn; }
            set
            { 
                DisableLog = true; 
                m_ThresholdWarn = value;
                CheckThresholds();
                DisableLog = false;
            }
        }


        private double m_Value; // contains decimal to be displayed in Value label


        private double m_ThresholdFail; // threshold indicating that the signal is bad
        private double m_ThresholdWarn; // threshold indicating that the signal is getting bad

        /// <summary>
        /// The fail test comes first, so it wins when ThresholdWarn is set above ThresholdFail.
        /// With warn 1e-6 and fail 1e-4, a value of 5e-5 gives a yellow LED, 2e-4 gives red, and
        /// 1e-7 switches the LED off. A NaN value matches no branch and leaves the LED unchanged.
        /// </summary>
        private void CheckThresholds()
        {
            if (m_Value >= m_ThresholdFail)
            {
                theLED.LedOnColor = this.m_ErrorColor;
                theLED.LedOn = true;
            }
            else if (m_Value < m_ThresholdFail && m_Value >= m_ThresholdWarn)
            {
                theLED.LedOnColor = this.m_WarningColor;
                theLED.LedOn = true;
            }
            else if (m_Value < m_ThresholdWarn)
            {
                theLED.LedOnColor = this.m_NominalColor;
                theLED.LedOn = false;
            }
            CheckRanges();

        }
        private void CheckRanges()
        {
            // Events are edge-triggered: true fires only on the step from in range to out of
            // range, and false only on the step back.
            if (m_Value >= ThresholdFail)
            {
                if (!m_IsOutOfRange && !DisableLog)
                {
                    OnThresholdPassed(true);
                }
                m_IsOutOfRange = true;
            }
            else
            {
                if (m_IsOutOfRange && !DisableLog)
                {
                    OnThresholdPassed(false);
                }
                m_IsOutOfRange = false;
            }
        }

        [Browsable(false)]
        public bool DisableLog
        {
            get { return disableLog; }
            set { disableLog = value; }
        }

        #endregion

        #region regular methods
        public BitError()
        {
            InitializeComponent();
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Places, left to right, the name label, the value label, the window and time labels, and
        /// the LED, which is anchored top right, in a 380 by 24 pixel row.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblWindow = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.theLED = new Solvelix.GuiComponents.LED();
            this.SuspendLayout();
            //
            // lblName
            //
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Location = new System.Drawing.Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(111, 23);
            this.lblName.TabIndex = 14;
            this.lblName.Text = "DisplayName:";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblValue
            //
            this.lblValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue.ForeColor = System.Drawing.Color.White;
            this.lblValue.Location = new System.Drawing.Point(117, 2);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(76, 19);
            this.lblValue.TabIndex = 15;
            this.lblValue.Text = "Value";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblValue.Click += new System.EventHandler(this.lblValue_Click);
            //
            // lblWindow
            //
            this.lblWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWindow.ForeColor = System.Drawing.Color.White;
            this.lblWindow.Location = new System.Drawing.Point(195, 1);
            this.lblWindow.Name = "lblWindow";
            this.lblWindow.Size = new System.Drawing.Size(69, 20);
            this.lblWindow.TabIndex = 16;
            this.lblWindow.Text = "00:00:00";
            this.lblWindow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // lblTime
            //
            this.lblTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTime.ForeColor = System.Drawing.Color.White;
            this.lblTime.Location = new System.Drawing.Point(270, 2);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(80, 19);
            this.lblTime.TabIndex = 17;
            this.lblTime.Text = "00:00:00";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // theLED
            //
            this.theLED.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.theLED.LedOffColor = System.Drawing.Color.Green;
            this.theLED.LedOn = true;
            this.theLED.LedOnColor = System.Drawing.Color.Lime;
            this.theLED.Location = new System.Drawing.Point(356, 0);
            this.theLED.Name = "theLED";
            this.theLED.Size = new System.Drawing.Size(24, 24);
            this.theLED.TabIndex = 0;
            //
            // BitError
            //
            this.BackColor = System.Drawing.SystemColors.WindowText;
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.lblWindow);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.theLED);
            this.Controls.Add(this.lblName);
            this.Name = "BitError";
            this.Size = new System.Drawing.Size(380, 24);
            this.Load += new System.EventHandler(this.ucBitError_Resize);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BitError_Paint);
            this.Resize += new System.EventHandler(this.ucBitError_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        #region event handlers
        private void ucBitError_Resize(object sender, EventArgs e)
        {
        }
        #endregion
        #endregion

        #region Data members

        /// <summary>
        /// Holds whether the last check found the value at or above ThresholdFail, so that
        /// ThresholdPassed fires once per crossing and not on every update.
        /// </summary>
        private bool m_IsOutOfRange = false;
        private string m_FormatString;
        private string text;
        private bool m_InHibitLogging = false;
        private bool disableLog = false;
        private HistogramType option;

        #endregion

        private void BitError_Paint(object sender, PaintEventArgs e)
        {
            // Draws a grey frame one pixel outside lblValue on the control surface behind it.
            Pen myPen = new Pen(Color.Gray);
            e.Graphics.DrawRectangle(myPen, lblValue.Left - 1, lblValue.Top - 1, lblValue.Width + 1, lblValue.Height + 1);
        }

        /// <summary>
        /// The hours are the whole hours, so a window of a day or more keeps its days: one day and
        /// 2 hours shows as 26:00:00.
        /// </summary>
        public void SetWindowTimeSpan(TimeSpan timeSpan)
        {
            lblWindow.Text = ((int)timeSpan.TotalHours).ToString("00", Types.VelnoTraCulture) + ":" + timeSpan.Minutes.ToString("00", Types.VelnoTraCulture) + ":" + timeSpan.Seconds.ToString("00", Types.VelnoTraCulture);
        }
        public void SetTimeTimeSpan(TimeSpan timeSpan)
        {
            // Unlike SetWindowTimeSpan, this uses the Hours component, so days are dropped: one
            // day and 2 hours shows as 02:00:00.
            lblTime.Text = timeSpan.Hours.ToString("00", Types.VelnoTraCulture) + ":" + timeSpan.Minutes.ToString("00", Types.VelnoTraCulture) + ":" + timeSpan.Seconds.ToString("00", Types.VelnoTraCulture);
        }

        private void lblValue_Click(object sender, EventArgs e)
        {

        }
}
}
