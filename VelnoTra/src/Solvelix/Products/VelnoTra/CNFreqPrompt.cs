namespace Solvelix.Products.VelnoTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Solvelix.BoardsAndChips.RFXDevice;
	using Solvelix.Products.VelnoTra.Properties;
	using Solvelix.Products.VelnoTra.Settings;

	/// <summary>
	/// Asks for the frequency, in MHz, at which the noise floor of a plan's carrier-to-noise
	/// measurement is read. The callers use Frequency whatever the dialog returns, so it only
	/// closes on a number within the device's tuner range.
	/// </summary>
	public class CNFreqPrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblFrequency;
		private System.Windows.Forms.TextBox txtFrequency;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private IVelnoTraDevice device;
		private double frequency;
		private bool ErrorFlag;

		public CNFreqPrompt(IVelnoTraDevice device)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.device = device;
			// The box starts at the lowest frequency the tuner accepts.
			this.frequency = device.TunerMinimum;
			this.txtFrequency.Text = this.frequency.ToString("##0.000", Types.VelnoTraCulture);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAccept = new System.Windows.Forms.Button();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblFrequency = new System.Windows.Forms.Label();
			this.txtFrequency = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.Location = new System.Drawing.Point(16, 88);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(232, 23);
			this.btnAccept.TabIndex = 1;
			this.btnAccept.Text = Resources.strOK;
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(16, 8);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(232, 40);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "The plan holds an NTSC channel. Enter the frequency at which its noise floor is read.";
			// 
			// lblFrequency
			// 
			this.lblFrequency.Location = new System.Drawing.Point(16, 52);
			this.lblFrequency.Name = "lblFrequency";
			this.lblFrequency.Size = new System.Drawing.Size(104, 23);
			this.lblFrequency.TabIndex = 3;
			this.lblFrequency.Text = Resources.strCNNoiseFloorFrequencyLabelText;
			this.lblFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFrequency
			// 
			this.txtFrequency.Location = new System.Drawing.Point(128, 52);
			this.txtFrequency.Name = "txtFrequency";
			this.txtFrequency.Size = new System.Drawing.Size(120, 20);
			this.txtFrequency.TabIndex = 0;
			// 
			// CNFreqPrompt
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(264, 127);
			this.Controls.Add(this.txtFrequency);
			this.Controls.Add(this.lblFrequency);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.btnAccept);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CNFreqPrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Carrier/Noise Frequency";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CNFreqPrompt_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// The frequency entered, in MHz.
		/// </summary>
		public double Frequency
		{
			get {return frequency;}
		}

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			this.ErrorFlag = true;
			if (!Types.IsNumber(txtFrequency.Text))
			{
				MessageBox.Show(Resources.strNumericValueRequired, Resources.strMissingCNNoiseFloorFrequencyTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			double value = Double.Parse(txtFrequency.Text, Types.VelnoTraCulture);
			if (value < device.TunerMinimum || value > device.TunerMaximum)
			{
				MessageBox.Show(String.Format(Types.VelnoTraCulture, Resources.strOutOfRangeCNMessage, value, device.TunerMinimum, device.TunerMaximum),
					Resources.strMissingCNNoiseFloorFrequencyTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				this.frequency = value;
				this.ErrorFlag = false;
				// The prompt closes from here, once a frequency is taken: under Mono a button's
				// DialogResult closes its form before the Click handler has run.
				this.DialogResult = DialogResult.OK;
			}
		}

		private void CNFreqPrompt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = this.ErrorFlag;
		}
	}
}
