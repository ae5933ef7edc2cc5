using System;
using System.Drawing;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Properties;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// The "please wait" window shown over the main window while it connects or loads the settings.
	/// There is at most one; the settings screens close it once they are loaded.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		private static SplashScreen splashScreen;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStatus;

		public SplashScreen()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(16, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(288, 28);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = Resources.strSplashScreen;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(16, 56);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(288, 20);
			this.lblStatus.TabIndex = 1;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SplashScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 92);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.ControlBox = false;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = Resources.strSplashScreen;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the window centred over owner, unless it is already showing.
		/// </summary>
		public static void ShowSplashScreen(Form owner)
		{
			if (splashScreen != null && !splashScreen.IsDisposed)
				return;
			splashScreen = new SplashScreen();
			if (owner != null)
			{
				splashScreen.StartPosition = FormStartPosition.Manual;
				splashScreen.Location = new Point(owner.Left + (owner.Width - splashScreen.Width) / 2,
					owner.Top + (owner.Height - splashScreen.Height) / 2);
			}
			splashScreen.Show(owner);
			splashScreen.Refresh();
		}

		public static void SetStatus(string status)
		{
			if (splashScreen == null || splashScreen.IsDisposed)
				return;
			splashScreen.lblStatus.Text = status;
			splashScreen.Refresh();
		}

		public static void CloseForm()
		{
			if (splashScreen == null)
				return;
			if (!splashScreen.IsDisposed)
				splashScreen.Close();
			splashScreen = null;
		}
	}
}
