/*
 * A one-row control holds two limits, each typed as a mantissa and an exponent, plus green, yellow
 * and red indicators, all gated by a checkbox. Ticking the checkbox goes through UpdateEnabled, so
 * the four boxes and three indicators are enabled only when the checkbox is both enabled and
 * ticked. CheckEnabled changes whether the checkbox is usable and reapplies the same rule. The
 * four string properties pass box text through unchanged.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	public partial class Threshold2VVal : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Each limit is a mantissa box, an "E -" label and an exponent box: txtHighWarn1/2 and
		/// txtHigh1/2. The minus lives in the label, so the exponent boxes hold only its magnitude.
		/// </summary>
		private ThresholdIndicator myCircle2;
		private ThresholdIndicator myCircle3;
		/// <summary>
		/// From left to right the row shows the green indicator, "&lt;", the warning limit, the
		/// yellow indicator, the upper limit, "&lt;" and then the red indicator.
		/// </summary>
		private ThresholdIndicator myCircle;
		private System.Windows.Forms.Label lblE2;
		private System.Windows.Forms.Label lblE;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.Label lblSign2;
		private System.Windows.Forms.TextBox txtHighWarn2;
		private System.Windows.Forms.TextBox txtHighWarn1;
		private System.Windows.Forms.TextBox txtHigh1;
		private System.Windows.Forms.TextBox txtHigh2;
		private System.Windows.Forms.CheckBox chkEnable;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent leaves chkEnable disabled and unticked but every box enabled. They
		/// line up with the rule only after CheckEnabled or UpdateEnabled runs.
		/// </summary>
		public Threshold2VVal()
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
			this.lblE2 = new System.Windows.Forms.Label();
			this.lblE = new System.Windows.Forms.Label();
			this.lblSign = new System.Windows.Forms.Label();
			this.lblSign2 = new System.Windows.Forms.Label();
			this.txtHighWarn2 = new System.Windows.Forms.TextBox();
			this.txtHighWarn1 = new System.Windows.Forms.TextBox();
			this.txtHigh1 = new System.Windows.Forms.TextBox();
			this.txtHigh2 = new System.Windows.Forms.TextBox();
			this.myCircle2 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.myCircle3 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.chkEnable = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// lblE2
			// 
			this.lblE2.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lblE2.Location = new System.Drawing.Point(352, 0);
			this.lblE2.Name = "lblE2";
			this.lblE2.Size = new System.Drawing.Size(24, 16);
			this.lblE2.TabIndex = 308;
			this.lblE2.Text = "E -";
			this.lblE2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblE
			// 
			this.lblE.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lblE.Location = new System.Drawing.Point(176, 0);
			this.lblE.Name = "lblE";
			this.lblE.Size = new System.Drawing.Size(24, 16);
			this.lblE.TabIndex = 307;
			this.lblE.Text = "E -";
			this.lblE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSign
			// 
			this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign.Location = new System.Drawing.Point(104, 0);
			this.lblSign.Name = "lblSign";
			this.lblSign.Size = new System.Drawing.Size(16, 16);
			this.lblSign.TabIndex = 306;
			this.lblSign.Text = "<";
			this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSign2
			// 
			this.lblSign2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign2.Location = new System.Drawing.Point(424, 0);
			this.lblSign2.Name = "lblSign2";
			this.lblSign2.Size = new System.Drawing.Size(16, 16);
			this.lblSign2.TabIndex = 305;
			this.lblSign2.Text = "<";
			this.lblSign2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtHighWarn2
			// 
			this.txtHighWarn2.Location = new System.Drawing.Point(200, 0);
			this.txtHighWarn2.Name = "txtHighWarn2";
			this.txtHighWarn2.Size = new System.Drawing.Size(48, 22);
			this.txtHighWarn2.TabIndex = 3;
			this.txtHighWarn2.Text = "0";
			this.txtHighWarn2.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// txtHighWarn1
			// 
			this.txtHighWarn1.Location = new System.Drawing.Point(120, 0);
			this.txtHighWarn1.Name = "txtHighWarn1";
			this.txtHighWarn1.Size = new System.Drawing.Size(48, 22);
			this.txtHighWarn1.TabIndex = 2;
			this.txtHighWarn1.Text = "0";
			this.txtHighWarn1.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// txtHigh1
			// 
			this.txtHigh1.Location = new System.Drawing.Point(296, 0);
			this.txtHigh1.Name = "txtHigh1";
			this.txtHigh1.Size = new System.Drawing.Size(48, 22);
			this.txtHigh1.TabIndex = 4;
			this.txtHigh1.Text = "0";
			this.txtHigh1.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// txtHigh2
			// 
			this.txtHigh2.Location = new System.Drawing.Point(376, 0);
			this.txtHigh2.Name = "txtHigh2";
			this.txtHigh2.Size = new System.Drawing.Size(48, 22);
			this.txtHigh2.TabIndex = 5;
			this.txtHigh2.Text = "0";
			this.txtHigh2.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// myCircle2
			// 
			this.myCircle2.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle2.EnabledColor = System.Drawing.Color.Yellow;
			this.myCircle2.Location = new System.Drawing.Point(264, 0);
			this.myCircle2.Name = "myCircle2";
			this.myCircle2.Size = new System.Drawing.Size(15, 15);
			this.myCircle2.TabIndex = 317;
			this.myCircle2.TabStop = false;
			// 
			// myCircle3
			// 
			this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle3.EnabledColor = System.Drawing.Color.Red;
			this.myCircle3.Location = new System.Drawing.Point(440, 0);
			this.myCircle3.Name = "myCircle3";
			this.myCircle3.Size = new System.Drawing.Size(15, 15);
			this.myCircle3.TabIndex = 316;
			this.myCircle3.TabStop = false;
			// 
			// myCircle
			// 
			this.myCircle.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle.EnabledColor = System.Drawing.Color.Green;
			this.myCircle.Location = new System.Drawing.Point(88, 0);
			this.myCircle.Name = "myCircle";
			this.myCircle.Size = new System.Drawing.Size(15, 15);
			this.myCircle.TabIndex = 315;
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
			// Threshold2VVal
			// 
			this.Controls.Add(this.chkEnable);
			this.Controls.Add(this.myCircle2);
			this.Controls.Add(this.myCircle3);
			this.Controls.Add(this.myCircle);
			this.Controls.Add(this.lblE2);
			this.Controls.Add(this.lblE);
			this.Controls.Add(this.lblSign);
			this.Controls.Add(this.lblSign2);
			this.Controls.Add(this.txtHighWarn2);
			this.Controls.Add(this.txtHighWarn1);
			this.Controls.Add(this.txtHigh1);
			this.Controls.Add(this.txtHigh2);
			this.Name = "Threshold2VVal";
			this.Size = new System.Drawing.Size(560, 24);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// This applies both the tick and whether chkEnable is enabled, through UpdateEnabled.
		/// </summary>
		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateEnabled();
		}

		private void EnableButtons(bool enable)
		{
			// Lists every box and indicator the checkbox governs. A field left out here would stay
			// enabled whatever the tick.
			txtHighWarn1.Enabled = enable;
			txtHigh1.Enabled = enable;
			txtHighWarn2.Enabled = enable;
			txtHigh2.Enabled = enable;
			myCircle.Enabled = enable;
			myCircle2.Enabled = enable;
			myCircle3.Enabled = enable;
		}

		/// <summary>
		/// Gives the same result as the CheckEnabled setter without changing chkEnable.Enabled.
		/// Because Enable can still tick a disabled checkbox, the fields stay off in that case.
		/// </summary>
		public void UpdateEnabled()
		{
			//After changing chkEnable.Enabled, call this to update State of the controls

			if (chkEnable.Enabled)
				EnableButtons(chkEnable.Checked);
			else
				EnableButtons(false);
		}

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
		/// The designer leaves chkEnable disabled, so it cannot be ticked until this is set true.
		/// False disables every field whatever the tick.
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
		/// Returns the raw box text. Unlike AIThreshold1LEVal.High, no mantissa and exponent are
		/// combined here.
		/// </summary>
		public string HighWarn1
		{
			set
			{
				txtHighWarn1.Text = value;
			}
			get
			{
				return txtHighWarn1.Text;
			}
		}

		/// <summary>
		/// Exponent magnitude of the warning limit. The box sits after the "E -" label, so a value
		/// of 3 reads as E-3.
		/// </summary>
		public string HighWarn2
		{
			set
			{
				txtHighWarn2.Text = value;
			}
			get
			{
				return txtHighWarn2.Text;
			}
		}

		/// <summary>
		/// Mantissa of the upper limit. Its exponent magnitude is in High2, shown after lblE2.
		/// </summary>
		public string High1
		{
			set
			{
				txtHigh1.Text = value;
			}
			get
			{
				return txtHigh1.Text;
			}
		}

		public string High2
		{
			set
			{
				txtHigh2.Text = value;
			}
			get
			{
				return txtHigh2.Text;
			}
		}

		/// <summary>
		/// Each box is checked on its own. Cancelling keeps focus there until its text passes
		/// Types.IsNumber.
		/// </summary>
		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// sender is cast to TextBox, so this handler fits only the four boxes wired to it in
			// InitializeComponent.
			if(!Types.IsNumber(((TextBox)sender).Text))
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show("You have entered an invalid value. (Must be numeric.)", 
					"Error Saving", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
	}
}
