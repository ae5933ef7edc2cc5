using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Progress window of a channel detection. ChannelDetect shows it modally and sets its texts and
	/// closes it from its worker thread, so every member marshals onto the window's own thread.
	/// </summary>
	public class ChannelDetectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblChannelTitle;
		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.Label lblLockTypeTitle;
		private System.Windows.Forms.Label lblLockType;
		private System.Windows.Forms.Label lblTestResultTitle;
		private System.Windows.Forms.Label lblTestResult;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private bool closeRequested;

		/// <summary>
		/// Raised when the user presses Cancel or closes the window while detection runs.
		/// </summary>
		public event EventHandler CancelDetection;

		public ChannelDetectForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblChannelTitle = new System.Windows.Forms.Label();
			this.lblChannel = new System.Windows.Forms.Label();
			this.lblLockTypeTitle = new System.Windows.Forms.Label();
			this.lblLockType = new System.Windows.Forms.Label();
			this.lblTestResultTitle = new System.Windows.Forms.Label();
			this.lblTestResult = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblChannelTitle
			// 
			this.lblChannelTitle.Location = new System.Drawing.Point(16, 16);
			this.lblChannelTitle.Name = "lblChannelTitle";
			this.lblChannelTitle.Size = new System.Drawing.Size(88, 20);
			this.lblChannelTitle.TabIndex = 0;
			this.lblChannelTitle.Text = "Channel:";
			// 
			// lblChannel
			// 
			this.lblChannel.Location = new System.Drawing.Point(112, 16);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new System.Drawing.Size(184, 20);
			this.lblChannel.TabIndex = 1;
			// 
			// lblLockTypeTitle
			// 
			this.lblLockTypeTitle.Location = new System.Drawing.Point(16, 40);
			this.lblLockTypeTitle.Name = "lblLockTypeTitle";
			this.lblLockTypeTitle.Size = new System.Drawing.Size(88, 20);
			this.lblLockTypeTitle.TabIndex = 2;
			this.lblLockTypeTitle.Text = "Lock Type:";
			// 
			// lblLockType
			// 
			this.lblLockType.Location = new System.Drawing.Point(112, 40);
			this.lblLockType.Name = "lblLockType";
			this.lblLockType.Size = new System.Drawing.Size(184, 20);
			this.lblLockType.TabIndex = 3;
			// 
			// lblTestResultTitle
			// 
			this.lblTestResultTitle.Location = new System.Drawing.Point(16, 64);
			this.lblTestResultTitle.Name = "lblTestResultTitle";
			this.lblTestResultTitle.Size = new System.Drawing.Size(88, 20);
			this.lblTestResultTitle.TabIndex = 4;
			this.lblTestResultTitle.Text = "Result:";
			// 
			// lblTestResult
			// 
			this.lblTestResult.Location = new System.Drawing.Point(112, 64);
			this.lblTestResult.Name = "lblTestResult";
			this.lblTestResult.Size = new System.Drawing.Size(184, 20);
			this.lblTestResult.TabIndex = 5;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(16, 92);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(280, 40);
			this.lblMessage.TabIndex = 6;
			this.lblMessage.Text = "Detecting channels...";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(112, 140);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ChannelDetectForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(312, 176);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblTestResult);
			this.Controls.Add(this.lblTestResultTitle);
			this.Controls.Add(this.lblLockType);
			this.Controls.Add(this.lblLockTypeTitle);
			this.Controls.Add(this.lblChannel);
			this.Controls.Add(this.lblChannelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChannelDetectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Channel Detection";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ChannelDetectForm_Closing);
			this.Shown += new System.EventHandler(this.ChannelDetectForm_Shown);
			this.ResumeLayout(false);
		}
		#endregion

		public string Channel
		{
			set { SetText(lblChannel, value); }
		}

		public string TestResult
		{
			set { SetText(lblTestResult, value); }
		}

		public string LockType
		{
			set { SetText(lblLockType, value); }
		}

		public string Message
		{
			set { SetText(lblMessage, value); }
		}

		/// <summary>
		/// Closes the window from any thread. A close asked for before the window is shown is
		/// carried out as soon as it appears.
		/// </summary>
		public new void Close()
		{
			closeRequested = true;
			if (this.IsHandleCreated)
			{
				this.BeginInvoke(new MethodInvoker(base.Close));
			}
		}

		private void SetText(Label label, string text)
		{
			if (this.IsHandleCreated && this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(delegate { label.Text = text; }));
			}
			else
			{
				label.Text = text;
			}
		}

		private void ChannelDetectForm_Shown(object sender, System.EventArgs e)
		{
			if (closeRequested)
			{
				base.Close();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (CancelDetection != null)
			{
				CancelDetection(this, EventArgs.Empty);
			}
		}

		private void ChannelDetectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The window stays until the worker closes it; closing it by hand asks for a cancel.
			if (!closeRequested)
			{
				e.Cancel = true;
				btnCancel_Click(sender, e);
			}
		}
	}
}
