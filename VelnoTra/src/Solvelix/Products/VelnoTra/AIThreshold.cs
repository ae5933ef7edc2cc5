/*
 * Four WinForms row controls let a user switch a threshold on or off with a checkbox and type its
 * limit values. In each row, toggling the checkbox leads to a private EnableButtons helper that
 * sets Enabled on the row's text boxes and ThresholdIndicator controls together. UpdateEnabled and
 * the CheckEnabled setter add the rule that a disabled checkbox forces all of them off. Limits
 * pass in and out as raw strings through properties, and only the Validating handler on each box
 * checks them with Types.IsNumber, holding focus until the text is numeric. The upper single-limit
 * row also forwards its checkbox's CheckStateChanged to outside listeners.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Components;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// One lower-limit row, left to right: checkbox, red indicator, '&lt;', Low box, '&lt;', green
	/// indicator.
	/// </summary>
	public class AIThreshold1LVal : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblSign2;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.TextBox txtLow;
		private System.Windows.Forms.CheckBox chkEnable;
		/// <summary>
		/// Both indicators have TabStop off, so Tab moves only between chkEnable (index 0) and
		/// txtLow (index 1).
		/// </summary>
		private ThresholdIndicator myCircle;
		private ThresholdIndicator myCircle2;
		/// <summary>
		/// The indicators receive this container in their constructors, and Dispose disposes the
		/// container only when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AIThreshold1LVal()
		{
			// After construction the checkbox is unchecked while txtLow and both indicators are
			// still enabled. Calling UpdateEnabled or setting CheckEnabled brings them in line
			// with the checkbox.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose. On the finalizer path,
			// where disposing is false, only the base class runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblSign2 = new System.Windows.Forms.Label();
            this.lblSign = new System.Windows.Forms.Label();
            this.txtLow = new System.Windows.Forms.TextBox();
            this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.SuspendLayout();
            // 
            // lblSign2
            // 
            this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign2.Location = new System.Drawing.Point(136, 0);
            this.lblSign2.Name = "lblSign2";
            this.lblSign2.Size = new System.Drawing.Size(16, 16);
            this.lblSign2.TabIndex = 174;
            this.lblSign2.Text = "<";
            this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign
            // 
            this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign.Location = new System.Drawing.Point(72, 0);
            this.lblSign.Name = "lblSign";
            this.lblSign.Size = new System.Drawing.Size(16, 16);
            this.lblSign.TabIndex = 173;
            this.lblSign.Text = "<";
            this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtLow
            // 
            this.txtLow.Location = new System.Drawing.Point(88, 0);
            this.txtLow.Name = "txtLow";
            this.txtLow.Size = new System.Drawing.Size(48, 20);
            this.txtLow.TabIndex = 1;
            this.txtLow.Text = "0";
            this.txtLow.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // myCircle
            // 
            this.myCircle.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle.EnabledColor = System.Drawing.Color.Red;
            this.myCircle.Location = new System.Drawing.Point(56, 0);
            this.myCircle.Name = "myCircle";
            this.myCircle.Size = new System.Drawing.Size(15, 15);
            this.myCircle.TabIndex = 164;
            this.myCircle.TabStop = false;
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(8, 0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(16, 24);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // myCircle2
            // 
            this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle2.EnabledColor = System.Drawing.Color.Green;
            this.myCircle2.Location = new System.Drawing.Point(152, 0);
            this.myCircle2.Name = "myCircle2";
            this.myCircle2.Size = new System.Drawing.Size(15, 15);
            this.myCircle2.TabIndex = 179;
            this.myCircle2.TabStop = false;
            // 
            // AIThreshold1LVal
            // 
            this.Controls.Add(this.myCircle2);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.lblSign2);
            this.Controls.Add(this.lblSign);
            this.Controls.Add(this.txtLow);
            this.Controls.Add(this.myCircle);
            this.Name = "AIThreshold1LVal";
            this.Size = new System.Drawing.Size(176, 24);
            this.ResumeLayout(false);

		}
		#endregion
	
		/// <summary>
		/// Unlike the two-level rows, this handler reads only Checked and not chkEnable.Enabled.
		/// </summary>
		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking enables the Low box and both indicators; unchecking disables them.
			EnableButtons(chkEnable.Checked);
		}

        /// <summary>
        /// chkEnable itself is left out, so its own Enabled flag stays under the control of
        /// CheckEnabled alone.
        /// </summary>
        private void EnableButtons(bool enable)
        {
            txtLow.Enabled = enable;
            myCircle.Enabled = enable;
            myCircle2.Enabled = enable;
        }

        /// <summary>
        /// Recomputes the dependent controls from both checkbox flags without changing either flag.
        /// </summary>
        public void UpdateEnabled()
        {
            // A disabled checkbox forces the box and indicators off whatever its check state.
            if (chkEnable.Enabled)
                EnableButtons(chkEnable.Checked);
            else
                EnableButtons(false);
        }

        /// <summary>
        /// Setting Enable changes Checked, which raises CheckedChanged only on a real change and so
        /// updates the box and indicators.
        /// </summary>
        public bool Enable
		{
			get
			{
				return chkEnable.Checked;
			}
			set
			{					
				chkEnable.Checked = value;
			}
		}

		public bool CheckEnabled
		{
			get
			{					
				return chkEnable.Enabled;
			}
			set
			{
				chkEnable.Enabled = value;

				// Changing chkEnable.Enabled raises no CheckedChanged, so the dependent controls
				// have to be set here directly rather than through the handler.
				if (value)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
		}

		/// <summary>
		/// This is raw text with no parsing. A value set here skips the numeric check, which runs
		/// only when focus leaves the box.
		/// </summary>
		public string Low
		{
			get
			{
				return txtLow.Text;
			}
			set
			{
				txtLow.Text = value;
			}
		}


        /// <summary>
        /// Shared by every text box in the row. Cancelling keeps focus in the box until it holds a
        /// number.
        /// </summary>
        private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox t = (TextBox)sender;

            // A disabled box cannot take focus, so it is never validated. Text set through Low
            // while the row is unchecked stays unchecked until the user enters and leaves the box.
            if (!Types.IsNumber(t.Text))
            {
                e.Cancel = true;
                // This row reads its message from resources, while the other three rows pass a
                // literal string. The caption is the same in all four.
                MessageBox.Show(Solvelix.Products.VelnoTra.Properties.Resources.strNumericValueRequired, "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }

    /// <summary>
    /// One upper-limit row, left to right: checkbox, green indicator, '&lt;', High box, '&lt;', red
    /// indicator.
    /// </summary>
    public class AIThreshold1UVal : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblSign4;
		private System.Windows.Forms.Label lblSign3;
		private System.Windows.Forms.TextBox txtHigh;
		private System.Windows.Forms.CheckBox chkEnable;
		private ThresholdIndicator myCircle;
		private ThresholdIndicator myCircle2;
		/// <summary>
		/// Owns both indicators through their constructors and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Re-raised from the checkbox, so the sender is the inner CheckBox and not this control.
        /// </summary>
        public event EventHandler CheckStateChanged;

		/// <summary>
		/// As in the lower row, the checkbox starts unchecked and enabled, while txtHigh and both
		/// indicators start enabled.
		/// </summary>
		public AIThreshold1UVal()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblSign4 = new System.Windows.Forms.Label();
            this.lblSign3 = new System.Windows.Forms.Label();
            this.txtHigh = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.SuspendLayout();
            // 
            // lblSign4
            // 
            this.lblSign4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign4.Location = new System.Drawing.Point(232, 0);
            this.lblSign4.Name = "lblSign4";
            this.lblSign4.Size = new System.Drawing.Size(16, 16);
            this.lblSign4.TabIndex = 176;
            this.lblSign4.Text = "<";
            this.lblSign4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign3
            // 
            this.lblSign3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign3.Location = new System.Drawing.Point(168, 0);
            this.lblSign3.Name = "lblSign3";
            this.lblSign3.Size = new System.Drawing.Size(16, 16);
            this.lblSign3.TabIndex = 175;
            this.lblSign3.Text = "<";
            this.lblSign3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtHigh
            // 
            this.txtHigh.Location = new System.Drawing.Point(184, 0);
            this.txtHigh.Name = "txtHigh";
            this.txtHigh.Size = new System.Drawing.Size(48, 20);
            this.txtHigh.TabIndex = 1;
            this.txtHigh.Text = "0";
            this.txtHigh.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(8, 0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(16, 24);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.CheckStateChanged += new System.EventHandler(this.chkEnable_CheckStateChanged);
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // myCircle2
            // 
            this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle2.EnabledColor = System.Drawing.Color.Red;
            this.myCircle2.Location = new System.Drawing.Point(256, 0);
            this.myCircle2.Name = "myCircle2";
            this.myCircle2.Size = new System.Drawing.Size(15, 15);
            this.myCircle2.TabIndex = 181;
            this.myCircle2.TabStop = false;
            // 
            // myCircle
            // 
            this.myCircle.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle.EnabledColor = System.Drawing.Color.Green;
            this.myCircle.Location = new System.Drawing.Point(152, 0);
            this.myCircle.Name = "myCircle";
            this.myCircle.Size = new System.Drawing.Size(15, 15);
            this.myCircle.TabIndex = 179;
            this.myCircle.TabStop = false;
            // 
            // AIThreshold1UVal
            // 
            this.Controls.Add(this.myCircle2);
            this.Controls.Add(this.myCircle);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.lblSign4);
            this.Controls.Add(this.lblSign3);
            this.Controls.Add(this.txtHigh);
            this.Name = "AIThreshold1UVal";
            this.Size = new System.Drawing.Size(280, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	
		/// <summary>
		/// A two-state checkbox changes Checked and CheckState together, so each toggle raises both
		/// this handler and chkEnable_CheckStateChanged.
		/// </summary>
		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons(chkEnable.Checked);
		}

        /// <summary>
        /// Sets txtHigh and both indicators to one value and leaves the checkbox alone.
        /// </summary>
        private void EnableButtons(bool enable)
        {
            txtHigh.Enabled = enable;
            myCircle.Enabled = enable;
            myCircle2.Enabled = enable;
        }

        /// <summary>
        /// Forces the dependents off while the checkbox is disabled and otherwise follows Checked.
        /// </summary>
        public void UpdateEnabled()
        {
            if (chkEnable.Enabled)
                EnableButtons(chkEnable.Checked);
            else
                EnableButtons(false);
        }

        public bool Enable
		{
			get
			{
				return chkEnable.Checked;
			}
			set
			{
				chkEnable.Checked = value;
			}
		}

		public bool CheckEnabled
		{
			get
			{					
				return chkEnable.Enabled;
			}
			set
			{
				// Enabling or disabling the checkbox does not change CheckState, so
				// CheckStateChanged is not raised and outside subscribers are not told.
				chkEnable.Enabled = value;

				if (value)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
		}

		/// <summary>
		/// Raw text; a value set from code skips the numeric check.
		/// </summary>
		public string High
		{
			get
			{
				return txtHigh.Text;
			}
			set
			{
				txtHigh.Text = value;
			}
		}

		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = (TextBox)sender;

			if(!Types.IsNumber(t.Text))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

        /// <summary>
        /// Fires for changes made through Enable as well as for clicks.
        /// </summary>
        private void chkEnable_CheckStateChanged(object sender, EventArgs e)
        {
            OnCheckStateChanged(sender, e);
        }

        private void OnCheckStateChanged(object sender, EventArgs e)
        {
            // With no subscribers the event is null, and a toggle then only updates the row
            // itself.
            if (CheckStateChanged != null)
            {
                CheckStateChanged(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Summary description for Threshold2LVal.
    /// </summary>
	public class Threshold2LVal : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Two-level lower row, left to right: red indicator, '&lt;', Low, yellow indicator,
		/// LowWarn, '&lt;', green indicator. The checkbox starts disabled until CheckEnabled is
		/// set.
		/// </summary>
		private System.Windows.Forms.Label lblSign2;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.TextBox txtLowWarn;
		private System.Windows.Forms.TextBox txtLow;
		private System.Windows.Forms.CheckBox chkEnable;
		/// <summary>
		/// All three indicators have TabStop off, so Tab goes chkEnable, txtLow (2), then
		/// txtLowWarn (3).
		/// </summary>
		private ThresholdIndicator myCircle2;
		private ThresholdIndicator myCircle3;
		private ThresholdIndicator myCircle;
		private System.ComponentModel.Container components = null;

		public Threshold2LVal()
		{
			// Only the checkbox starts disabled. Both boxes and all three indicators start enabled
			// until UpdateEnabled or CheckEnabled runs.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblSign2 = new System.Windows.Forms.Label();
            this.lblSign = new System.Windows.Forms.Label();
            this.txtLowWarn = new System.Windows.Forms.TextBox();
            this.txtLow = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.myCircle3 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.SuspendLayout();
            // 
            // lblSign2
            // 
            this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign2.Location = new System.Drawing.Point(248, 0);
            this.lblSign2.Name = "lblSign2";
            this.lblSign2.Size = new System.Drawing.Size(16, 16);
            this.lblSign2.TabIndex = 292;
            this.lblSign2.Text = "<";
            this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign
            // 
            this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign.Location = new System.Drawing.Point(104, 0);
            this.lblSign.Name = "lblSign";
            this.lblSign.Size = new System.Drawing.Size(16, 16);
            this.lblSign.TabIndex = 291;
            this.lblSign.Text = "<";
            this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtLowWarn
            // 
            this.txtLowWarn.Location = new System.Drawing.Point(200, 0);
            this.txtLowWarn.Name = "txtLowWarn";
            this.txtLowWarn.Size = new System.Drawing.Size(48, 20);
            this.txtLowWarn.TabIndex = 3;
            this.txtLowWarn.Text = "0";
            this.txtLowWarn.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtLow
            // 
            this.txtLow.Location = new System.Drawing.Point(120, 0);
            this.txtLow.Name = "txtLow";
            this.txtLow.Size = new System.Drawing.Size(48, 20);
            this.txtLow.TabIndex = 2;
            this.txtLow.Text = "0";
            this.txtLow.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // chkEnable
            // 
            this.chkEnable.Enabled = false;
            this.chkEnable.Location = new System.Drawing.Point(16, 0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(16, 24);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // myCircle2
            // 
            this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle2.EnabledColor = System.Drawing.Color.Yellow;
            this.myCircle2.Location = new System.Drawing.Point(176, 0);
            this.myCircle2.Name = "myCircle2";
            this.myCircle2.Size = new System.Drawing.Size(15, 15);
            this.myCircle2.TabIndex = 324;
            this.myCircle2.TabStop = false;
            // 
            // myCircle3
            // 
            this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle3.EnabledColor = System.Drawing.Color.Red;
            this.myCircle3.Location = new System.Drawing.Point(88, 0);
            this.myCircle3.Name = "myCircle3";
            this.myCircle3.Size = new System.Drawing.Size(15, 15);
            this.myCircle3.TabIndex = 200;
            this.myCircle3.TabStop = false;
            // 
            // myCircle
            // 
            this.myCircle.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle.EnabledColor = System.Drawing.Color.Green;
            this.myCircle.Location = new System.Drawing.Point(264, 0);
            this.myCircle.Name = "myCircle";
            this.myCircle.Size = new System.Drawing.Size(15, 15);
            this.myCircle.TabIndex = 322;
            this.myCircle.TabStop = false;
            // 
            // Threshold2LVal
            // 
            this.Controls.Add(this.myCircle2);
            this.Controls.Add(this.myCircle3);
            this.Controls.Add(this.myCircle);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.lblSign2);
            this.Controls.Add(this.lblSign);
            this.Controls.Add(this.txtLowWarn);
            this.Controls.Add(this.txtLow);
            this.Name = "Threshold2LVal";
            this.Size = new System.Drawing.Size(288, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	
		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// Routing through UpdateEnabled makes the disabled-checkbox rule apply to every change
			// of Checked, whether it comes from a click or from Enable.
			UpdateEnabled();
		}

        private void EnableButtons(bool enable)
        {
            txtLow.Enabled = enable;
            txtLowWarn.Enabled = enable;
            myCircle.Enabled = enable;
            myCircle2.Enabled = enable;
            myCircle3.Enabled = enable;
        }

        public void UpdateEnabled()
        {
            // Same rule as AIThreshold1LVal.UpdateEnabled.
            if (chkEnable.Enabled)
                EnableButtons(chkEnable.Checked);
            else
                EnableButtons(false);
        }

        public bool Enable
		{
			get
			{
				return chkEnable.Checked;
			}
			set
			{					
				// For example, if chkEnable is disabled and Enable is set to true, Checked becomes
				// true but UpdateEnabled keeps the boxes off. They come on once CheckEnabled is
				// set to true.
				chkEnable.Checked = value;
			}
		}

		public bool CheckEnabled
		{
			get
			{					
				return chkEnable.Enabled;
			}
			set
			{
				// Disabling keeps Checked as it was, so re-enabling restores the earlier state of
				// the boxes.
				chkEnable.Enabled = value;

				if (value)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
		}

		/// <summary>
		/// Raw text; a value set from code skips the numeric check.
		/// </summary>
		public string Low
		{
			get
			{
				return txtLow.Text;
			}
			set
			{
				txtLow.Text = value;
			}
		}

		/// <summary>
		/// Raw text like Low, checked only when focus leaves txtLowWarn.
		/// </summary>
		public string LowWarn
		{
			get
			{
				return txtLowWarn.Text;
			}
			set
			{
				txtLowWarn.Text = value;
			}
		}

		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = (TextBox)sender;

			if(!Types.IsNumber(t.Text))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	
    }
		
	/// <summary>
	/// Summary description for Threshold2UVal.
	/// </summary>
	public class Threshold2UVal : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Two-level upper row, left to right: green indicator, '&lt;', HighWarn, yellow indicator,
		/// High, '&lt;', red indicator. The checkbox starts disabled until CheckEnabled is set.
		/// </summary>
		private System.Windows.Forms.CheckBox chkEnable;
		/// <summary>
		/// Tab order is chkEnable (0), txtHighWarn (2), then txtHigh (3). The three indicators have
		/// TabStop off.
		/// </summary>
		private ThresholdIndicator myCircle;
		private System.Windows.Forms.Label lblSign2;
		private System.Windows.Forms.TextBox txtHighWarn;
		private System.Windows.Forms.TextBox txtHigh;
		private System.Windows.Forms.Label lblSign;
		private ThresholdIndicator myCircle3;
		private ThresholdIndicator myCircle2;
		private System.ComponentModel.Container components = null;

		public Threshold2UVal()
		{
			// Both boxes and all three indicators start enabled even though chkEnable starts
			// disabled. UpdateEnabled or CheckEnabled brings them in line.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblSign2 = new System.Windows.Forms.Label();
            this.txtHighWarn = new System.Windows.Forms.TextBox();
            this.txtHigh = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.lblSign = new System.Windows.Forms.Label();
            this.myCircle3 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
            this.SuspendLayout();
            // 
            // lblSign2
            // 
            this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign2.Location = new System.Drawing.Point(424, 0);
            this.lblSign2.Name = "lblSign2";
            this.lblSign2.Size = new System.Drawing.Size(16, 16);
            this.lblSign2.TabIndex = 277;
            this.lblSign2.Text = "<";
            this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtHighWarn
            // 
            this.txtHighWarn.Location = new System.Drawing.Point(296, 0);
            this.txtHighWarn.Name = "txtHighWarn";
            this.txtHighWarn.Size = new System.Drawing.Size(48, 20);
            this.txtHighWarn.TabIndex = 2;
            this.txtHighWarn.Text = "0";
            this.txtHighWarn.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtHigh
            // 
            this.txtHigh.Location = new System.Drawing.Point(376, 0);
            this.txtHigh.Name = "txtHigh";
            this.txtHigh.Size = new System.Drawing.Size(48, 20);
            this.txtHigh.TabIndex = 3;
            this.txtHigh.Text = "0";
            this.txtHigh.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // chkEnable
            // 
            this.chkEnable.Enabled = false;
            this.chkEnable.Location = new System.Drawing.Point(16, 0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(16, 24);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // myCircle
            // 
            this.myCircle.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle.EnabledColor = System.Drawing.Color.Green;
            this.myCircle.Location = new System.Drawing.Point(264, 0);
            this.myCircle.Name = "myCircle";
            this.myCircle.Size = new System.Drawing.Size(15, 15);
            this.myCircle.TabIndex = 311;
            this.myCircle.TabStop = false;
            // 
            // lblSign
            // 
            this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign.Location = new System.Drawing.Point(280, 0);
            this.lblSign.Name = "lblSign";
            this.lblSign.Size = new System.Drawing.Size(16, 16);
            this.lblSign.TabIndex = 312;
            this.lblSign.Text = "<";
            this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // myCircle3
            // 
            this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle3.EnabledColor = System.Drawing.Color.Red;
            this.myCircle3.Location = new System.Drawing.Point(440, 0);
            this.myCircle3.Name = "myCircle3";
            this.myCircle3.Size = new System.Drawing.Size(15, 15);
            this.myCircle3.TabIndex = 313;
            this.myCircle3.TabStop = false;
            // 
            // myCircle2
            // 
            this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle2.EnabledColor = System.Drawing.Color.Yellow;
            this.myCircle2.Location = new System.Drawing.Point(352, 0);
            this.myCircle2.Name = "myCircle2";
            this.myCircle2.Size = new System.Drawing.Size(15, 15);
            this.myCircle2.TabIndex = 314;
            this.myCircle2.TabStop = false;
            // 
            // Threshold2UVal
            // 
            this.Controls.Add(this.myCircle2);
            this.Controls.Add(this.myCircle3);
            this.Controls.Add(this.lblSign);
            this.Controls.Add(this.myCircle);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.lblSign2);
            this.Controls.Add(this.txtHighWarn);
            this.Controls.Add(this.txtHigh);
            this.Name = "Threshold2UVal";
            this.Size = new System.Drawing.Size(496, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// This uses the same routing as Threshold2LVal, so setting Enable while the checkbox
			// is disabled leaves all five dependents off.
			UpdateEnabled();
		}

		/// <summary>
		/// Sets both boxes and all three indicators to one value. chkEnable is left out, so its own
		/// Enabled flag remains the gate.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			txtHighWarn.Enabled = enable;
			txtHigh.Enabled = enable;	
			myCircle.Enabled = enable;
			myCircle2.Enabled = enable;
			myCircle3.Enabled = enable;
		}

		public void UpdateEnabled()
		{
			if(chkEnable.Enabled)
				EnableButtons(chkEnable.Checked);
			else
				EnableButtons(false);
		}

		public bool Enable
		{
			get
			{					
				return chkEnable.Checked;
			}
			set
			{
				chkEnable.Checked = value;
			}
		}

		public bool CheckEnabled
		{
			get
			{					
				return chkEnable.Enabled;
			}
			set
			{
				// As in the lower row, Checked survives disabling.
				chkEnable.Enabled = value;

				// Changing chkEnable.Enabled raises no CheckedChanged, so the dependents are set
				// inline here using the same rule as UpdateEnabled.
				if (value)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
		}

		/// <summary>
		/// Like High, this is raw text that skips the numeric check when set from code.
		/// </summary>
		public string HighWarn
		{
			get
			{
				return txtHighWarn.Text;
			}
			set
			{
				txtHighWarn.Text = value;
			}
		}

		public string High
		{
			get
			{
				return txtHigh.Text;
			}
			set
			{
				txtHigh.Text = value;
			}
		}

		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The cast assumes the handler is attached only to TextBox controls.
			TextBox t = (TextBox)sender;

			if(!Types.IsNumber(t.Text))
			{
				e.Cancel = true;
				// Non-numeric text set from code through High or HighWarn only triggers this
				// message once the user enters and then leaves that box.
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

    }
}
