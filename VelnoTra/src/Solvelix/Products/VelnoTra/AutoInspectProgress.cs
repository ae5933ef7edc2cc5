using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Shown modally by AutoInspect while its worker measures the plan: the channel being measured
	/// and how far through the plan it is. Cancel asks the worker to stop; the worker closes the
	/// form. Channel, Progress and Close are called from the worker thread, so they pass to the
	/// form's own thread.
	/// </summary>
	public class AutoInspectProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		public event EventHandler CancelInspection;

		/// <summary>
		/// owner is the form the engine shows this over (ShowDialog(owner) centres it there).
		/// </summary>
		public AutoInspectProgress(Form owner)
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblChannel = new System.Windows.Forms.Label();
			this.lblProgress = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Inspecting Channel:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblChannel
			// 
			this.lblChannel.Location = new System.Drawing.Point(136, 16);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(96, 16);
			this.lblChannel.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Progress:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(136, 40);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(96, 16);
			this.lblProgress.TabIndex = 3;
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(88, 72);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// AutoInspectProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(248, 107);
			this.ControlBox = false;
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblChannel);
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AutoInspectProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auto Inspect";
			this.ResumeLayout(false);

		}
		#endregion

		public string Channel
		{
			set
			{
				channel = value;
				ShowProgress();
			}
		}

		/// <summary>
		/// The text shown as progress, e.g. "3/12".
		/// </summary>
		public string Progress
		{
			set
			{
				progress = value;
				ShowProgress();
			}
		}
		private string channel = "";
		private string progress = "";

		/// <summary>
		/// Closes the form from any thread. The worker may finish before ShowDialog has made the
		/// window; the form then closes as soon as it is shown.
		/// </summary>
		public new void Close()
		{
			closeRequested = true;
			ShowProgress();
		}
		private bool closeRequested;

		/// <summary>
		/// The labels are only touched on the form's thread: before the window exists the values
		/// wait for Shown.
		/// </summary>
		private void ShowProgress()
		{
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(UpdateLabels));
			}
		}

		private void UpdateLabels()
		{
			lblChannel.Text = channel;
			lblProgress.Text = progress;
			if (closeRequested && Visible)
			{
				base.Close();
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			UpdateLabels();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			cmdCancel.Enabled = false;
			if (CancelInspection != null)
			{
				CancelInspection(this, e);
			}
		}
	}
}
