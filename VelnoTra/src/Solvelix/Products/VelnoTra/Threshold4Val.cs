/*
 * Edits a band of four numeric limits shown in one row: low, low warning, high warning and high.
 * The boxes are separated by "<" labels and marked by five lamps whose enabled colours run red,
 * yellow, green, yellow, red from left to right. A checkbox decides whether the boxes and lamps
 * can be used. Its CheckedChanged handler calls UpdateEnabled, which passes the tick on to
 * EnableButtons only while the checkbox itself is enabled. Each box checks its text when it loses
 * focus, and HideItems can hide the upper pair.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;


namespace Solvelix.Products.VelnoTra
{
    public class Threshold4Val : System.Windows.Forms.UserControl
    {

#region Private Variables
        private System.Windows.Forms.Label lblSign4;
        private System.Windows.Forms.Label lblSign3;
        private System.Windows.Forms.Label lblSign2;
        private System.Windows.Forms.Label lblSign;
        /// <summary>
        /// Tab order runs chkEnable (0), then txtLow, txtLowWarn, txtHighWarn and txtHigh (2 to 5),
        /// matching their left-to-right order; the lamps have TabStop turned off so tabbing skips
        /// them.
        /// </summary>
        private System.Windows.Forms.TextBox txtLowWarn;
        private System.Windows.Forms.TextBox txtHighWarn;
        private System.Windows.Forms.TextBox txtHigh;
        private System.Windows.Forms.TextBox txtLow;
        private System.Windows.Forms.CheckBox chkEnable;
        /// <summary>
        /// myCircle to myCircle5 sit at x 88, 176, 264, 352 and 440, so the lamps are spaced evenly
        /// 88 pixels apart across the row.
        /// </summary>
        private ThresholdIndicator myCircle;
        private ThresholdIndicator myCircle2;
        private ThresholdIndicator myCircle3;
        private ThresholdIndicator myCircle4;
        private ThresholdIndicator myCircle5;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor/Dispose
        /// <summary>
        /// chkEnable starts disabled while the boxes start enabled, so they stay out of step until
        /// CheckEnabled, UpdateEnabled or a change of the tick brings them into step.
        /// </summary>
        public Threshold4Val()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // components owns the five ThresholdIndicator lamps.
                    components.Dispose();
                }
            }
            // base.Dispose also disposes the child controls added to Controls, so the boxes and
            // labels need no separate call here.
            base.Dispose( disposing );
        }
        #endregion

        #region Control
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.myCircle2 = new ThresholdIndicator(this.components);
            this.lblSign4 = new System.Windows.Forms.Label();
            this.lblSign3 = new System.Windows.Forms.Label();
            this.lblSign2 = new System.Windows.Forms.Label();
            this.lblSign = new System.Windows.Forms.Label();
            this.txtLowWarn = new System.Windows.Forms.TextBox();
            this.txtHighWarn = new System.Windows.Forms.TextBox();
            this.txtHigh = new System.Windows.Forms.TextBox();
            this.txtLow = new System.Windows.Forms.TextBox();
            this.myCircle = new ThresholdIndicator(this.components);
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.myCircle3 = new ThresholdIndicator(this.components);
            this.myCircle4 = new ThresholdIndicator(this.components);
            this.myCircle5 = new ThresholdIndicator(this.components);
            this.SuspendLayout();
            // 
            // myCircle2
            // 
            this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle2.EnabledColor = System.Drawing.Color.Yellow;
            this.myCircle2.Location = new System.Drawing.Point(176, 0);
            this.myCircle2.Name = "myCircle2";
            this.myCircle2.Size = new System.Drawing.Size(15, 15);
            this.myCircle2.TabIndex = 177;
            this.myCircle2.TabStop = false;
            // 
            // lblSign4
            // 
            this.lblSign4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign4.Location = new System.Drawing.Point(424, 0);
            this.lblSign4.Name = "lblSign4";
            this.lblSign4.Size = new System.Drawing.Size(16, 16);
            this.lblSign4.TabIndex = 176;
            this.lblSign4.Text = "<";
            this.lblSign4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign3
            // 
            this.lblSign3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign3.Location = new System.Drawing.Point(280, 0);
            this.lblSign3.Name = "lblSign3";
            this.lblSign3.Size = new System.Drawing.Size(16, 16);
            this.lblSign3.TabIndex = 175;
            this.lblSign3.Text = "<";
            this.lblSign3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign2
            // 
            this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign2.Location = new System.Drawing.Point(248, 0);
            this.lblSign2.Name = "lblSign2";
            this.lblSign2.Size = new System.Drawing.Size(16, 16);
            this.lblSign2.TabIndex = 174;
            this.lblSign2.Text = "<";
            this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSign
            // 
            this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSign.Location = new System.Drawing.Point(104, 0);
            this.lblSign.Name = "lblSign";
            this.lblSign.Size = new System.Drawing.Size(16, 16);
            this.lblSign.TabIndex = 173;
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
            // txtHighWarn
            // 
            this.txtHighWarn.Location = new System.Drawing.Point(296, 0);
            this.txtHighWarn.Name = "txtHighWarn";
            this.txtHighWarn.Size = new System.Drawing.Size(48, 20);
            this.txtHighWarn.TabIndex = 4;
            this.txtHighWarn.Text = "0";
            this.txtHighWarn.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtHigh
            // 
            this.txtHigh.Location = new System.Drawing.Point(376, 0);
            this.txtHigh.Name = "txtHigh";
            this.txtHigh.Size = new System.Drawing.Size(48, 20);
            this.txtHigh.TabIndex = 5;
            this.txtHigh.Text = "0";
            this.txtHigh.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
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
            // myCircle
            // 
            this.myCircle.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle.EnabledColor = System.Drawing.Color.Red;
            this.myCircle.Location = new System.Drawing.Point(88, 0);
            this.myCircle.Name = "myCircle";
            this.myCircle.Size = new System.Drawing.Size(15, 15);
            this.myCircle.TabIndex = 164;
            this.myCircle.TabStop = false;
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
            // myCircle3
            // 
            this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle3.EnabledColor = System.Drawing.Color.Green;
            this.myCircle3.Location = new System.Drawing.Point(264, 0);
            this.myCircle3.Name = "myCircle3";
            this.myCircle3.Size = new System.Drawing.Size(15, 15);
            this.myCircle3.TabIndex = 179;
            this.myCircle3.TabStop = false;
            // 
            // myCircle4
            // 
            this.myCircle4.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle4.EnabledColor = System.Drawing.Color.Yellow;
            this.myCircle4.Location = new System.Drawing.Point(352, 0);
            this.myCircle4.Name = "myCircle4";
            this.myCircle4.Size = new System.Drawing.Size(15, 15);
            this.myCircle4.TabIndex = 180;
            this.myCircle4.TabStop = false;
            // 
            // myCircle5
            // 
            this.myCircle5.DisabledColor = System.Drawing.Color.Gray;
            this.myCircle5.EnabledColor = System.Drawing.Color.Red;
            this.myCircle5.Location = new System.Drawing.Point(440, 0);
            this.myCircle5.Name = "myCircle5";
            this.myCircle5.Size = new System.Drawing.Size(15, 15);
            this.myCircle5.TabIndex = 181;
            this.myCircle5.TabStop = false;
            // 
            // Threshold4Val
            // 
            this.Controls.Add(this.myCircle5);
            this.Controls.Add(this.myCircle4);
            this.Controls.Add(this.myCircle3);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.myCircle2);
            this.Controls.Add(this.lblSign4);
            this.Controls.Add(this.lblSign3);
            this.Controls.Add(this.lblSign2);
            this.Controls.Add(this.lblSign);
            this.Controls.Add(this.txtLowWarn);
            this.Controls.Add(this.txtHighWarn);
            this.Controls.Add(this.txtHigh);
            this.Controls.Add(this.txtLow);
            this.Controls.Add(this.myCircle);
            this.Name = "Threshold4Val";
            this.Size = new System.Drawing.Size(488, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#endregion

        #region Public Methods

        //Used to hide or show the upper threshold values
        public void HideItems(bool state)
        {
            // true shows and false hides. Only the high warning and high limits change, and their
            // enabled state stays as it was.
            lblSign3.Visible = state;
            lblSign4.Visible = state;
            txtHighWarn.Visible = state;
            txtHigh.Visible = state;
            myCircle4.Visible = state;
            myCircle5.Visible = state;
        }


        #region Version 1.0
        public void UpdateEnabled()
        {
            // This applies the same rule as the CheckEnabled setter, for when Checked or Enabled
            // was changed separately.
            if (chkEnable.Enabled)
            {
                EnableButtons(chkEnable.Checked);
            }
            else
            {
                EnableButtons(false);
            }
        }
        #endregion
        #endregion

        #region Public Properties
        public bool Enable
        {
            // Setting this to its current value raises no CheckedChanged, so nothing is re-synced;
            // only a real change runs UpdateEnabled.
            get { return chkEnable.Checked; }
            set { chkEnable.Checked = value; }
        }

        public bool CheckEnabled
        {
            get { return chkEnable.Enabled; }
            set 
            { 
                chkEnable.Enabled = value;
                // The limit boxes and lamps follow the checkbox only while it can be clicked. A
                // disabled checkbox forces them all off, whatever its Checked state.
                if (value)
                {
                    EnableButtons(chkEnable.Checked); 
                }
                else
                {
                    EnableButtons(false);    
                }
            }
        }

        public string Low
        {
            // Text set from code skips TextValidating, which runs only when a box loses focus.
            set { txtLow.Text = value; }
            // The text is returned unparsed, so a value put in through the setter comes back as it
            // is, even when it is not numeric.
            get { return txtLow.Text; }
        }

        public string LowWarn
        {
            set { txtLowWarn.Text = value; }
            get { return txtLowWarn.Text; }
        }

        public string HighWarn
        {
            set { txtHighWarn.Text = value; }
            get { return txtHighWarn.Text; }
        }

        public string High
        {
            set { txtHigh.Text = value; }
            get { return txtHigh.Text; }
        }


        #endregion

        #region Private Methods
        private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The cast to TextBox holds because only the four limit boxes subscribe this handler
            // to their Validating event.
            if (Types.IsNumber(((TextBox)sender).Text))
            {
                //good numeric
            }
            else
            {
                // Cancelling keeps focus in this box, so the user cannot move on until the text
                // passes Types.IsNumber, and the message shows again on each try.
                e.Cancel = true;
                // Display the message box.
                MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // This runs on every Checked change, including one made through the Enable property,
            // and applies whether chkEnable is enabled too, through UpdateEnabled.
            UpdateEnabled();
        }

        /// <summary>
        /// Only the four boxes and five lamps change. The labels and chkEnable keep their state,
        /// and Visible is untouched, so items hidden by HideItems stay hidden and reappear with
        /// whatever enabled state was last set here.
        /// </summary>
        private void EnableButtons(System.Boolean enable)
        {
            txtLow.Enabled = enable;
            txtLowWarn.Enabled = enable;
            txtHigh.Enabled = enable;
            txtHighWarn.Enabled = enable;
            myCircle.Enabled = enable;
            myCircle2.Enabled = enable;
            myCircle3.Enabled = enable;
            myCircle4.Enabled = enable;
            myCircle5.Enabled = enable;
        }

        #endregion
    }
}
