/*
 * A single row for editing a low and high threshold, laid out left to right as enable checkbox,
 * red indicator, "<", low box, "<", green indicator, "<", high box, "<", red indicator. The
 * checkbox drives the enabled state of both text boxes and all three indicators through
 * EnableButtons and reports each toggle through CheckStateChanged. CheckEnabled and UpdateEnabled
 * also disable the inputs whenever the checkbox itself is disabled. Values pass in and out as raw
 * text, and focus cannot leave a box until its text is numeric.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	public partial class AIThreshold2Val : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblSign4;
		private System.Windows.Forms.Label lblSign3;
		private System.Windows.Forms.Label lblSign2;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.TextBox txtHigh;
		private System.Windows.Forms.TextBox txtLow;
		private System.Windows.Forms.CheckBox chkEnable;
		private ThresholdIndicator myCircle;
		private ThresholdIndicator myCircle2;
		private ThresholdIndicator myCircle3;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AIThreshold2Val()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblSign4 = new System.Windows.Forms.Label();
			this.lblSign3 = new System.Windows.Forms.Label();
			this.lblSign2 = new System.Windows.Forms.Label();
			this.lblSign = new System.Windows.Forms.Label();
			this.txtHigh = new System.Windows.Forms.TextBox();
			this.txtLow = new System.Windows.Forms.TextBox();
			this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.chkEnable = new System.Windows.Forms.CheckBox();
			this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.myCircle3 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.SuspendLayout();
			// 
			// lblSign4
			// 
			this.lblSign4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign4.Location = new System.Drawing.Point(232, 0);
			this.lblSign4.Name = "lblSign4";
			this.lblSign4.Size = new System.Drawing.Size(16, 16);
			this.lblSign4.TabIndex = 176;
			this.lblSign4.Text = "<";
			this.lblSign4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSign3
			// 
			this.lblSign3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign3.Location = new System.Drawing.Point(168, 0);
			this.lblSign3.Name = "lblSign3";
			this.lblSign3.Size = new System.Drawing.Size(16, 16);
			this.lblSign3.TabIndex = 175;
			this.lblSign3.Text = "<";
			this.lblSign3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSign2
			// 
			this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign2.Location = new System.Drawing.Point(136, 0);
			this.lblSign2.Name = "lblSign2";
			this.lblSign2.Size = new System.Drawing.Size(16, 16);
			this.lblSign2.TabIndex = 174;
			this.lblSign2.Text = "<";
			this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSign
			// 
			this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign.Location = new System.Drawing.Point(72, 0);
			this.lblSign.Name = "lblSign";
			this.lblSign.Size = new System.Drawing.Size(16, 16);
			this.lblSign.TabIndex = 173;
			this.lblSign.Text = "<";
			this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtHigh
			// 
			this.txtHigh.Location = new System.Drawing.Point(184, 0);
			this.txtHigh.Name = "txtHigh";
			this.txtHigh.Size = new System.Drawing.Size(48, 22);
			this.txtHigh.TabIndex = 2;
			this.txtHigh.Text = "0";
			this.txtHigh.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// txtLow
			// 
			this.txtLow.Location = new System.Drawing.Point(88, 0);
			this.txtLow.Name = "txtLow";
			this.txtLow.Size = new System.Drawing.Size(48, 22);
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
			this.chkEnable.Checked = true;
			this.chkEnable.CheckState = System.Windows.Forms.CheckState.Checked;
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
			// myCircle3
			// 
			this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle3.EnabledColor = System.Drawing.Color.Red;
			this.myCircle3.Location = new System.Drawing.Point(256, 0);
			this.myCircle3.Name = "myCircle3";
			this.myCircle3.Size = new System.Drawing.Size(15, 15);
			this.myCircle3.TabIndex = 180;
			this.myCircle3.TabStop = false;
			// 
			// AIThreshold2Val
			// 
			this.Controls.Add(this.myCircle3);
			this.Controls.Add(this.myCircle2);
			this.Controls.Add(this.chkEnable);
			this.Controls.Add(this.lblSign4);
			this.Controls.Add(this.lblSign3);
			this.Controls.Add(this.lblSign2);
			this.Controls.Add(this.lblSign);
			this.Controls.Add(this.txtHigh);
			this.Controls.Add(this.txtLow);
			this.Controls.Add(this.myCircle);
			this.Name = "AIThreshold2Val";
			this.Size = new System.Drawing.Size(272, 24);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The inputs are updated before subscribers are notified, so handlers see the new enabled
		/// state; the checkbox is passed on as the sender.
		/// </summary>
		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons(chkEnable.Checked);
			OnCheckStateChanged(sender, e);
		}

		/// <summary>
		/// Only the text boxes and indicators change; the checkbox and "&lt;" labels keep their
		/// state.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			txtLow.Enabled = enable;
			txtHigh.Enabled = enable;
			myCircle.Enabled = enable;
			myCircle2.Enabled = enable;
			myCircle3.Enabled = enable;
		}

		/// <summary>
		/// true shows and false hides the high-side part (two labels, high box, right indicator),
		/// leaving a one-threshold row.
		/// </summary>
		public void HideItems(bool state)
		{
			lblSign3.Visible = state;
			lblSign4.Visible = state;
			txtHigh.Visible = state;
			myCircle3.Visible = state;
		}

		public void UpdateEnabled()
		{
			//After changing chkEnable.Enabled, call this to update State of the controls

			if (chkEnable.Enabled)
				EnableButtons(chkEnable.Checked);
			else
				EnableButtons(false);
		}

		/// <summary>
		/// Setting a value different from the current one raises CheckedChanged, so the inputs
		/// update and CheckStateChanged fires.
		/// </summary>
		public bool Enable
		{
			set
			{
				chkEnable.Checked = value;
			}
			get
			{
				return chkEnable.Checked;
			}
		}

		/// <summary>
		/// A disabled checkbox forces the inputs off whatever Checked is; enabling it again
		/// restores them from Checked.
		/// </summary>
		public bool CheckEnabled
		{
			set
			{
				chkEnable.Enabled = value;
				if(value == true)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
			get
			{
				return(chkEnable.Enabled);
			}
		}

		/// <summary>
		/// Setting Text does not run Validating, which fires only when focus leaves a box, so
		/// non-numeric text can be stored here.
		/// </summary>
		public string Low
		{
			set
			{
				txtLow.Text = value;
			}
			get
			{
				return txtLow.Text;
			}
		}

		public string High
		{
			set
			{
				txtHigh.Text = value;
			}
			get
			{
				return txtHigh.Text;
			}
		}

		/// <summary>
		/// Cancelling keeps focus in the box until the text passes Types.IsNumber.
		/// </summary>
		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!Types.IsNumber(((TextBox)sender).Text))
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show("You have entered an invalid value. (Must be numeric.)", 
					"Error Saving", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}

		event System.EventHandler checkStateChanged;

		public event System.EventHandler CheckStateChanged
		{
			add             // Implementing add{} makes this a custom event
			{
				checkStateChanged += value;    // Adds the delegate to the collection of event handlers.
			}

			remove          // Implementing remove{} also makes this a custom event
			{
				checkStateChanged -= value;    // Removes the delegate from the collection of event handlers.
			}
		}

		/// <summary>
		/// The null check covers the case of no subscribers.
		/// </summary>
		private void OnCheckStateChanged(object sender, EventArgs e)
		{
			if(checkStateChanged != null)
				checkStateChanged(sender, e);
		}
	}
}
