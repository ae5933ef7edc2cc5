using System;
using System.Drawing;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Properties;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// The window shown while the main form connects to a device or loads its settings. One is
    /// shown at a time, on the thread that shows it (the UI thread); the caller keeps that thread
    /// busy meanwhile, so each status is painted as soon as it is set.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen splash;

        private Label lblTitle;
        private Label lblStatus;

        private SplashScreen()
        {
            this.lblTitle = new Label();
            this.lblStatus = new Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
            this.lblTitle.Location = new Point(12, 20);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(336, 32);
            this.lblTitle.Text = Resources.strSplashScreen;
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(12, 68);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(336, 20);
            this.lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // SplashScreen
            // 
            this.ClientSize = new Size(360, 110);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.ControlBox = false;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.strSplashScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the splash in front of owner, unless it is already up.
        /// </summary>
        public static void ShowSplashScreen(Form owner)
        {
            if (splash == null)
            {
                splash = new SplashScreen();
                splash.Show(owner);
            }
            splash.Update();
        }

        /// <summary>
        /// Shows status under the title and paints it at once. Does nothing when no splash is up.
        /// </summary>
        public static void SetStatus(string status)
        {
            if (splash != null)
            {
                splash.lblStatus.Text = status;
                splash.lblStatus.Update();
            }
        }

        /// <summary>
        /// Closes the splash. May be called when none is up.
        /// </summary>
        public static void CloseForm()
        {
            if (splash != null)
            {
                splash.Close();
                splash.Dispose();
                splash = null;
            }
        }
    }
}
