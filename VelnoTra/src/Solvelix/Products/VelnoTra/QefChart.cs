/*
 * Shows a fixed reference chart of the C/N values held in three arrays, plotted against code rate,
 * with one coloured line per constellation and a Close button. The constructor adds the points
 * only after InitializeComponent has created the series and the fixed axes.
 */
namespace Solvelix.Products.VelnoTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Reference chart for the COFDM MER and margin limits: the carrier-to-noise ratio a DVB-T
	/// signal needs for quasi error free (QEF) reception, that is a BER of 2x10^-4 after the
	/// Viterbi decoder, for each constellation and code rate (ETSI EN 300 744, Annex A, Gaussian
	/// channel).
	/// </summary>
	public class QefChart : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are parallel arrays: entry i of each C/N array belongs to code rate i. The axes
		/// are fixed at 0.45–0.9 and 0–22, so new values must stay within them to be seen.
		/// </summary>
		private static readonly double[] CodeRates = { 1.0 / 2, 2.0 / 3, 3.0 / 4, 5.0 / 6, 7.0 / 8 };
		private static readonly double[] QpskCN = { 3.1, 4.9, 5.9, 6.9, 7.7 };
		private static readonly double[] Qam16CN = { 8.8, 11.1, 12.5, 13.5, 13.9 };
		private static readonly double[] Qam64CN = { 14.4, 16.5, 18.0, 19.3, 20.1 };

		private Steema.TeeChart.TChart tChart1;
		private Steema.TeeChart.Styles.Line lineQpsk;
		private Steema.TeeChart.Styles.Line lineQam16;
		private Steema.TeeChart.Styles.Line lineQam64;
		private System.Windows.Forms.Label lblLegend;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public QefChart()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The loop runs to CodeRates.Length for all three series. For example, i = 2 adds
			// (0.75, 5.9), (0.75, 12.5) and (0.75, 18.0).
			for (int i = 0; i < CodeRates.Length; i++)
			{
				lineQpsk.Add(CodeRates[i], QpskCN[i]);
				lineQam16.Add(CodeRates[i], Qam16CN[i]);
				lineQam64.Add(CodeRates[i], Qam64CN[i]);
			}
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
			this.tChart1 = new Steema.TeeChart.TChart();
			this.lineQpsk = new Steema.TeeChart.Styles.Line();
			this.lineQam16 = new Steema.TeeChart.Styles.Line();
			this.lineQam64 = new Steema.TeeChart.Styles.Line();
			this.lblLegend = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lineQpsk
			// 
			this.lineQpsk.Color = System.Drawing.Color.Red;
			this.lineQpsk.Pointer.Visible = true;
			this.lineQpsk.Title = "QPSK";
			// 
			// lineQam16
			// 
			this.lineQam16.Color = System.Drawing.Color.Green;
			this.lineQam16.Pointer.Visible = true;
			this.lineQam16.Title = "16-QAM";
			// 
			// lineQam64
			// 
			this.lineQam64.Color = System.Drawing.Color.Blue;
			this.lineQam64.Pointer.Visible = true;
			this.lineQam64.Title = "64-QAM";
			// 
			// tChart1
			// 
			this.tChart1.Aspect.View3D = false;
			this.tChart1.Axes.Bottom.Automatic = false;
			this.tChart1.Axes.Bottom.Maximum = 0.9;
			this.tChart1.Axes.Bottom.Minimum = 0.45;
			this.tChart1.Axes.Bottom.Title.Caption = "Code Rate";
			this.tChart1.Axes.Left.Automatic = false;
			this.tChart1.Axes.Left.Maximum = 22;
			this.tChart1.Axes.Left.Minimum = 0;
			this.tChart1.Axes.Left.Increment = 2;
			this.tChart1.Axes.Left.Title.Caption = "C/N (dB)";
			this.tChart1.Header.Lines = new string[] { "C/N for Quasi Error Free reception (BER 2E-4 after Viterbi)" };
			this.tChart1.Legend.Visible = false;
			this.tChart1.Location = new System.Drawing.Point(8, 8);
			this.tChart1.Name = "tChart1";
			this.tChart1.Series.Add(this.lineQpsk);
			this.tChart1.Series.Add(this.lineQam16);
			this.tChart1.Series.Add(this.lineQam64);
			this.tChart1.Size = new System.Drawing.Size(464, 296);
			this.tChart1.TabIndex = 0;
			// 
			// lblLegend
			// 
			this.lblLegend.Location = new System.Drawing.Point(8, 312);
			this.lblLegend.Name = "lblLegend";
			this.lblLegend.Size = new System.Drawing.Size(368, 36);
			this.lblLegend.TabIndex = 1;
			this.lblLegend.Text = "Red: QPSK   Green: 16-QAM   Blue: 64-QAM\nCode rates 1/2, 2/3, 3/4, 5/6, 7/8 (Gaussian channel)";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(384, 316);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// QefChart
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(480, 356);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblLegend);
			this.Controls.Add(this.tChart1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QefChart";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "QEF Chart";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Esc reaches this same close, because btnClose is the form's CancelButton.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
