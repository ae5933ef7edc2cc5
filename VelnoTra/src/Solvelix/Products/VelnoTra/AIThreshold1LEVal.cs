/*
 * A one-row control edits a single limit as a mantissa box and an exponent box, gated by a
 * checkbox. The tick (Enable) and whether the checkbox itself is usable (CheckEnabled) together
 * decide whether the two boxes and the two indicators are enabled. High splits a number into the
 * boxes when set and rebuilds "mantissa E-exponent" text when read. Each box is checked for a
 * number when it loses focus.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	public partial class AIThreshold1LEVal : System.Windows.Forms.UserControl
	{
		private ThresholdIndicator myCircle3;
		/// <summary>
		/// Green indicator left of the mantissa box. myCircle3 is the red one at the far right, and
		/// both are enabled and disabled together with the boxes.
		/// </summary>
		private ThresholdIndicator myCircle;
		private System.Windows.Forms.Label lblSign;
		private System.Windows.Forms.TextBox txtLowFailExp;
		private System.Windows.Forms.TextBox txtLowFailNum;
		private System.Windows.Forms.CheckBox chkEnable;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent leaves chkEnable unticked but the boxes enabled. They follow the
		/// tick only once CheckedChanged, UpdateEnabled or CheckEnabled runs.
		/// </summary>
		public AIThreshold1LEVal()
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
			this.lblSign = new System.Windows.Forms.Label();
			this.txtLowFailExp = new System.Windows.Forms.TextBox();
			this.txtLowFailNum = new System.Windows.Forms.TextBox();
			this.chkEnable = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.myCircle3 = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.myCircle = new Solvelix.Products.VelnoTra.ThresholdIndicator(this.components);
			this.SuspendLayout();
			// 
			// lblSign
			// 
			this.lblSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSign.Location = new System.Drawing.Point(72, 4);
			this.lblSign.Name = "lblSign";
			this.lblSign.Size = new System.Drawing.Size(16, 16);
			this.lblSign.TabIndex = 306;
			this.lblSign.Text = "<";
			this.lblSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtLowFailExp
			// 
			this.txtLowFailExp.Location = new System.Drawing.Point(181, 4);
			this.txtLowFailExp.Name = "txtLowFailExp";
			this.txtLowFailExp.Size = new System.Drawing.Size(48, 22);
			this.txtLowFailExp.TabIndex = 3;
			this.txtLowFailExp.Text = "0";
			this.txtLowFailExp.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// txtLowFailNum
			// 
			this.txtLowFailNum.Location = new System.Drawing.Point(105, 4);
			this.txtLowFailNum.Name = "txtLowFailNum";
			this.txtLowFailNum.Size = new System.Drawing.Size(48, 22);
			this.txtLowFailNum.TabIndex = 2;
			this.txtLowFailNum.Text = "0";
			this.txtLowFailNum.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
			// 
			// chkEnable
			// 
			this.chkEnable.Location = new System.Drawing.Point(9, 0);
			this.chkEnable.Name = "chkEnable";
			this.chkEnable.Size = new System.Drawing.Size(16, 24);
			this.chkEnable.TabIndex = 0;
			this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(235, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 16);
			this.label1.TabIndex = 318;
			this.label1.Text = "<";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(154, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(26, 16);
			this.label2.TabIndex = 319;
			this.label2.Text = "E-";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// myCircle3
			// 
			this.myCircle3.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle3.EnabledColor = System.Drawing.Color.Red;
			this.myCircle3.Location = new System.Drawing.Point(257, 6);
			this.myCircle3.Name = "myCircle3";
			this.myCircle3.Size = new System.Drawing.Size(15, 15);
			this.myCircle3.TabIndex = 316;
			this.myCircle3.TabStop = false;
			// 
			// myCircle
			// 
			this.myCircle.DisabledColor = System.Drawing.Color.Gray;
			this.myCircle.EnabledColor = System.Drawing.Color.Green;
			this.myCircle.Location = new System.Drawing.Point(58, 5);
			this.myCircle.Name = "myCircle";
			this.myCircle.Size = new System.Drawing.Size(15, 15);
			this.myCircle.TabIndex = 315;
			this.myCircle.TabStop = false;
			// 
			// AIThreshold1LEVal
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkEnable);
			this.Controls.Add(this.myCircle3);
			this.Controls.Add(this.myCircle);
			this.Controls.Add(this.lblSign);
			this.Controls.Add(this.txtLowFailExp);
			this.Controls.Add(this.txtLowFailNum);
			this.Name = "AIThreshold1LEVal";
			this.Size = new System.Drawing.Size(275, 29);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void chkEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// This follows only the tick, so ticking through Enable while chkEnable is disabled
			// still enables the fields. UpdateEnabled applies both states.
			EnableButtons(chkEnable.Checked);
		}

		/// <summary>
		/// Lists every box and indicator the tick governs. A field left out here would stay enabled
		/// whatever the tick.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			txtLowFailNum.Enabled = enable;
			txtLowFailExp.Enabled = enable;
			myCircle.Enabled = enable;
			myCircle3.Enabled = enable;
		}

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
		/// False forces every field off even if ticked. True lets the fields follow the tick again.
		/// </summary>
		public bool CheckEnabled
		{
			set
			{
				chkEnable.Enabled = value;
				if (value == true)
					EnableButtons(chkEnable.Checked);
				else
					EnableButtons(false);
			}
			get
			{
				return (chkEnable.Enabled);
			}
		}

		public string High
		{
			set
			{
				//Format Number in Sci notation

				string num = Convert.ToDouble(value, Types.VelnoTraCulture).ToString("0.###e+0", CultureInfo.InvariantCulture);
				// The format always writes a sign after 'e', and Substring(1) below drops it. So
				// 5000 ("5e+3") also shows exponent 3.
				string [] myValues = num.Split('e');
				
				//First value
				txtLowFailNum.Text = myValues[0];

				//Allows E+(whatever)
				if(myValues.Length == 2)
					txtLowFailExp.Text = myValues[1].Substring(1);
				else
					txtLowFailExp.Text = "0";

			}

			get
			{
				// The exponent is always read back as negative, whatever sign the value had when
				// it was set.
				string posOrNeg = "-";

				//Make sure that the string is of proper format for the Validation
				string tmpString = txtLowFailNum.Text;
				// Reading this property rewrites the exponent box: a leading minus is removed and
				// an empty box becomes 0.
				if(txtLowFailExp.Text.StartsWith("-"))
					txtLowFailExp.Text = txtLowFailExp.Text.Substring(1);
				// For example, mantissa "5" and exponent "3" return "5.0E-3".
				if(!tmpString.Contains("."))
					tmpString	+= ".0";
				if(txtLowFailExp.Text == "")
					txtLowFailExp.Text = "0";

				return(tmpString+"E"+posOrNeg+txtLowFailExp.Text);
			}
		}

		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// sender is cast to TextBox, so this handler suits only the two boxes it is wired to.
			if(!Types.IsNumber(((TextBox)sender).Text))
			{
				e.Cancel = true;
				System.Windows.Forms.MessageBox.Show("You have entered an invalid value. (Must be numeric.)", 
					"Error Saving", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
		}
	}
}
