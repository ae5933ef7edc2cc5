/*
 * Shows a named, unit-labelled numeric reading next to a BarGraph. Each value written to Value is
 * offset by Mod, or zeroed while InHibitLogging is set. It is then formatted into the value label,
 * or shown as "<floor" when below an enabled floor, and passed to the bar. The bar's threshold
 * events are relayed through this control's ThresholdPassed event once Load has subscribed, and
 * are dropped while DisableLog is true. Range and limit setters raise DisableLog while the bar
 * applies the change, and most other properties pass straight through to the bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Components
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class ValueWithBar : System.Windows.Forms.UserControl, ILoggable
	{
        /// <summary>
        /// Raised by the relay from the bar and when Toggle is switched off.
        /// </summary>
        public event EventHandler<ThresholdPassedEventArgs> ThresholdPassed;
        public void OnThresholdPassed(bool failure)
        {
            // With no subscribers the call does nothing.
            if (this.ThresholdPassed != null)
                this.ThresholdPassed(this, new ThresholdPassedEventArgs(failure));
        }

        private System.Windows.Forms.Label lblDisplayUnit;
		private System.Windows.Forms.Label lblDisplayName;
		private System.Windows.Forms.Label lblDisplayValue;

        /// <summary>
        /// Kept here because the ForeColor getter returns this field rather than the base value.
        /// </summary>
        private Color m_ForeColor = Color.Black;
        /// <summary>
        /// Written by the BackColor setter, but the getter reads base.BackColor instead.
        /// </summary>
        private Color m_BackColor = Color.LightGray;

        private BarGraph bgValue;
        private string text;
        private double controlValue;
        /// <summary>
        /// Subtracted from every accepted Value write; it does not change the value already shown.
        /// </summary>
        private double m_Mod;
        private bool m_InHibitLogging;
        private HistogramType option;
        /// <summary>
        /// Set by ResetFailureState and cleared by the next Value write, which that write consumes.
        /// </summary>
        private bool ignoreFirstValue;
		/// <summary>
		/// Starts null, and double.ToString treats a null format as the general "G" format.
		/// </summary>
		private string m_FormattingString;
		private bool m_FloorEnabled = false;
		/// <summary>
		/// Compared against the offset value, not the raw input.
		/// </summary>
		private double m_Floor = 0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ValueWithBar()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			// InitializeComponent here never assigns components, so it normally stays null and
			// only the base disposal runs.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing );
		}

        #region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblDisplayUnit = new System.Windows.Forms.Label();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.lblDisplayValue = new System.Windows.Forms.Label();
            this.bgValue = new Solvelix.GuiComponents.BarGraph();
            this.SuspendLayout();
            // 
            // lblDisplayUnit
            // 
            this.lblDisplayUnit.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDisplayUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayUnit.ForeColor = System.Drawing.Color.White;
            this.lblDisplayUnit.Location = new System.Drawing.Point(352, 0);
            this.lblDisplayUnit.Name = "lblDisplayUnit";
            this.lblDisplayUnit.Size = new System.Drawing.Size(40, 32);
            this.lblDisplayUnit.TabIndex = 10;
            this.lblDisplayUnit.Text = "Unit";
            this.lblDisplayUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblDisplayName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayName.ForeColor = System.Drawing.Color.White;
            this.lblDisplayName.Location = new System.Drawing.Point(0, 0);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new System.Drawing.Size(64, 32);
            this.lblDisplayName.TabIndex = 9;
            this.lblDisplayName.Text = "Name";
            this.lblDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDisplayValue
            // 
            this.lblDisplayValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayValue.ForeColor = System.Drawing.Color.White;
            this.lblDisplayValue.Location = new System.Drawing.Point(72, 4);
            this.lblDisplayValue.Name = "lblDisplayValue";
            this.lblDisplayValue.Size = new System.Drawing.Size(63, 25);
            this.lblDisplayValue.TabIndex = 11;
            this.lblDisplayValue.Text = "Value";
            this.lblDisplayValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bgValue
            // 
            this.bgValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bgValue.BackColor = System.Drawing.Color.Black;
            this.bgValue.ColorFail = System.Drawing.Color.Red;
            this.bgValue.ColorPass = System.Drawing.Color.Green;
            this.bgValue.ColorWarn = System.Drawing.Color.Yellow;
            this.bgValue.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.bgValue.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.bgValue.DisableLog = false;
            this.bgValue.Location = new System.Drawing.Point(150, 0);
            this.bgValue.Name = "bgValue";
            this.bgValue.RangeMax = 20;
            this.bgValue.RangeMin = 0;
            this.bgValue.Size = new System.Drawing.Size(188, 26);
            this.bgValue.Spacing = 0;
            this.bgValue.StepHeight = 15;
            this.bgValue.StepWidth = 10;
            this.bgValue.TabIndex = 1;
			this.bgValue.Value = 10D;
            // 
            // ValueWithBar
            // 
            this.Controls.Add(this.bgValue);
            this.Controls.Add(this.lblDisplayValue);
            this.Controls.Add(this.lblDisplayUnit);
            this.Controls.Add(this.lblDisplayName);
            this.Name = "ValueWithBar";
            this.Size = new System.Drawing.Size(392, 32);
            this.Load += new System.EventHandler(this.ValueWithBar_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ValueWithBar_Paint);
            this.Resize += new System.EventHandler(this.ValueWithBar_Resize);
            this.ResumeLayout(false);

		}
		#endregion

        #region eventhandling stuff
        /// <summary>
        /// Subscribing on Load means any bar events raised before the control loads are not
        /// relayed.
        /// </summary>
        private void ValueWithBar_Load(object sender, EventArgs e)
        {
            this.bgValue.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(this.bgValue_ThresholdPassed);
        }

        private void ValueWithBar_Paint(object sender, PaintEventArgs e)
        {
            // Draws a gray frame one pixel outside the value label, e.g. a 63x25 label at (72,4)
            // gets a rectangle at (71,3) sized 64x26.
            Pen p = new Pen(Color.Gray);
            e.Graphics.DrawRectangle(p, lblDisplayValue.Left - 1, lblDisplayValue.Top - 1,
                lblDisplayValue.Width + 1, lblDisplayValue.Height + 1);
        }

        private void ValueWithBar_Resize(object sender, EventArgs e)
        {

        }

        #endregion

        #region setter getter interface
        /// <summary>
        /// The setter pushes the colour to every child control, the bar included, and then repaints
        /// so the frame is redrawn.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }
            set
            {
                m_ForeColor = value;
                foreach (Control ctrl in Controls)
                    ctrl.ForeColor = m_ForeColor;

                Invalidate();
            }
        }
        new public void Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// As with ForeColor, every child control receives the colour, so the labels and the bar
        /// share the control's background.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                m_BackColor = value;
                base.BackColor = value;
                foreach (Control ctrl in Controls)
                    ctrl.BackColor = m_BackColor;

                Invalidate();
            }
        }

        /// <summary>
        /// The getter returns the offset value, not the raw input.
        /// </summary>
        public double Value
        {
            get
            {
                return controlValue;
            }
            set
            {
                // The first write after ResetFailureState is dropped entirely, so the label, the
                // bar and controlValue keep their previous values.
                if (ignoreFirstValue)
                {
                    ignoreFirstValue = false;
                    return;
                }
                // Example: with Mod 2.5, writing 10 stores 7.5, and Format "0.00" shows 7.50 with
                // the separator set by Types.VelnoTraCulture.
                if (!InHibitLogging)
                    controlValue = value - m_Mod;
                else
                    controlValue = 0;

				// Example: with the floor enabled at 5, an offset value of 3 shows "<05.0" because
				// the fixed "00.0" pattern is used instead of Format.
				if (m_FloorEnabled && controlValue < m_Floor)
					lblDisplayValue.Text = "<" + m_Floor.ToString("00.0", Types.VelnoTraCulture); 
				else
					lblDisplayValue.Text = controlValue.ToString(m_FormattingString, Types.VelnoTraCulture);
				
				// The bar always receives the actual value, even when the label shows only the
				// floor text.
				bgValue.Value = controlValue;
            }
        }

        /// <summary>
        /// The new offset applies only to later Value writes, and nothing is recomputed here.
        /// </summary>
        public double Mod
        {
            get
            {
                return m_Mod;
            }
            set
            {
                m_Mod = value;
            }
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

        /// <summary>
        /// Switching off first raises ThresholdPassed with failure false and then disables the
        /// control. Switching on raises nothing. This event is raised directly, so DisableLog does
        /// not suppress it.
        /// </summary>
        public bool Toggle
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                if (value == false)
                    OnThresholdPassed(false);

                this.Enabled = value;
            }
        }

        /// <summary>
        /// Stored here only, and nothing in this class reads it.
        /// </summary>
        public HistogramType Option
        {
            get
            {
                return option;
            }
            set
            {
                option = value;
            }
        }

        /// <summary>
        /// Clears the bar's failure state and arms ignoreFirstValue, so the next Value write is
        /// skipped.
        /// </summary>
        public void ResetFailureState()
        {
            bgValue.ResetFailureState();
            ignoreFirstValue = true;
        }
        #endregion

        #region apparently unnecessary Eye-Candy
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(""), Browsable(true)]
        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                // An empty string clears the name label, and any other text gets a colon, e.g.
                // "Speed" becomes "Speed:".
                text = value;
                if (text.Length > 0)
                {
                    lblDisplayName.Text = text + ":";
                }
                else
                {
                    lblDisplayName.Text = "";
                }
            }
        }

        /// <summary>
        /// The unit is held only in the label, so the getter returns whatever the label currently
        /// shows.
        /// </summary>
        public string Unit
        {
            get
            {
                return lblDisplayUnit.Text;
            }
            set
            {
                lblDisplayUnit.Text = value;
            }
        }

        public string Format
        {
            get
            {
                return m_FormattingString;
            }
            set
            {
                // Re-renders the label at once from the bar's current value, which skips the floor
                // check applied in Value.
                m_FormattingString = value;
                lblDisplayValue.Text = bgValue.Value.ToString(m_FormattingString, Types.VelnoTraCulture);
            }
        }
        #endregion

        #region bgValue Eye-Candy & MAL

        /// <summary>
        /// This and the following colour, step and spacing properties read and write the bar
        /// directly, with no state kept here.
        /// </summary>
        public bool ColorizeBar
        {
            get
            {
                return bgValue.ColorizeBar;
            }
            set
            {
                bgValue.ColorizeBar = value;
            }
        }

        public Color ColorPass
        {
            get
            {
                return bgValue.ColorPass;
            }
            set
            {
                bgValue.ColorPass = value;
            }
        }

        public Color ColorWarn
        {
            get
            {
                return bgValue.ColorWarn;
            }
            set
            {
                bgValue.ColorWarn = value;
            }
        }

        public Color ColorFail
        {
            get
            {
                return bgValue.ColorFail;
            }
            set
            {
                bgValue.ColorFail = value;
            }
        }

        public Color DefaultBarColorHighlighted
        {
            get
            {
                return bgValue.DefaultBarColorHighlighted;
            }
            set
            {
                bgValue.DefaultBarColorHighlighted = value;
            }
        }

        public Color DefaultBarColorNonHighlighted
        {
            get
            {
                return bgValue.DefaultBarColorNonHighlighted;
            }
            set
            {
                bgValue.DefaultBarColorNonHighlighted = value;
            }
        }

        public int StepWidth
        {
            get
            {
                return bgValue.StepWidth;
            }
            set
            {
                bgValue.StepWidth = value;
            }

        }

        public int StepHeight
        {
            get
            {
                return bgValue.StepHeight;
            }
            set
            {
                bgValue.StepHeight = value;
            }
        }

        public int Spacing
        {
            get
            {
                return bgValue.Spacing;
            }
            set
            {
                bgValue.Spacing = value;
            }
        }

        public double RangeMax
        {
            get
            {
                return bgValue.RangeMax;
            }
            set
            {
                // DisableLog is true while the bar applies the new range, so
                // bgValue_ThresholdPassed drops any event raised then. Afterwards it is set to
                // false, not back to its earlier value.
                DisableLog = true;
                bgValue.RangeMax = value;
                DisableLog = false;
            }
        }

        public double RangeMin
        {
            get
            {
                return bgValue.RangeMin;
            }
            set
            {
                DisableLog = true;
                bgValue.RangeMin = value;
                DisableLog = false;
            }
        }
        
        public bool LimitLineEnable
        {
            get
            {
                return bgValue.LimitLineEnable;
            }
            set
            {
                bgValue.LimitLineEnable = value;
            }
        }

        /// <summary>
        /// Each limit setter wraps the change in DisableLog the same way as RangeMax, with the same
        /// reset to false.
        /// </summary>
        public double LimitHighFail
        {
            get
            {
                return bgValue.LimitHighFail;
            }
            set
            {
                DisableLog = true;
                bgValue.LimitHighFail = value;
                DisableLog = false;
            }
        }

        public double LimitHighPass
        {
            get
            {
                return bgValue.LimitHighPass;
            }
            set
            {
                DisableLog = true;
                bgValue.LimitHighPass = value;
                DisableLog = false;
            }
        }

        public double LimitLowPass
        {
            get
            {
                return bgValue.LimitLowPass;
            }
            set
            {
                DisableLog = true;
                bgValue.LimitLowPass = value;
                DisableLog = false;
            }
        }

        public double LimitLowFail
        {
            get
            {
                return bgValue.LimitLowFail;
            }
            set
            {
                DisableLog = true;
                bgValue.LimitLowFail = value;
                DisableLog = false;
            }
        }

		/// <summary>
		/// Takes effect only on the next Value write and does not refresh the current label.
		/// </summary>
		[DefaultValue(false)]
		public bool FloorEnabled
		{
			get { return m_FloorEnabled; }
			set { m_FloorEnabled = value; }
		}

		[DefaultValue("0")]
		public double Floor
		{
			get { return m_Floor; }
			set { m_Floor = value; }
		}

        /// <summary>
        /// The flag is stored in the bar itself and gates bgValue_ThresholdPassed. It is hidden
        /// from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public bool DisableLog
        {
            get
            {
                return bgValue.DisableLog;
            }
            set
            {
                bgValue.DisableLog = value;
            }
        }
        #endregion

        /// <summary>
        /// Forwards the bar's failure flag unchanged, and only while DisableLog is false.
        /// </summary>
        private void bgValue_ThresholdPassed(object sender, ThresholdPassedEventArgs e)
        {
            if (!this.DisableLog)
                OnThresholdPassed(e.Failure);
        }
    }
}
