using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Components;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Summary description for MasterAlarmDisplay.
    /// </summary>
    public class MasterAlarmDisplay : GradientLabel
    {
        private System.ComponentModel.Container components = null;
        private bool alarmIndicator = false;
        public MasterAlarmDisplay()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // MasterAlarmDisplay
            // 
            this.Size = new System.Drawing.Size(64, 52);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MasterAlarmDisplay_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// <para>enables to get and set the status value of the master alarm display and redraws the control</para>
        /// </summary>		
        ///            
        public bool AlarmIndicator
        {
          get
          {
            return alarmIndicator;
          }
          set
          {
            // The field is stored first because UpdateLabelColor reads it.
            alarmIndicator = value;
            UpdateLabelColor();
            // Update repaints the area invalidated by a colour change right away instead of
            // waiting for the message loop.
            Update();
          }
        }

        /// <summary>
        /// <para>updates the color of the control</para>
        /// </summary>
        ///            
        private void UpdateLabelColor()
        {
          // A disabled control shows the plain control colour whatever AlarmIndicator holds; only
          // when enabled does true give green and false give red.
          if (alarmIndicator && Enabled)
          {
            this.BackColor = System.Drawing.Color.Green;
            this.SecondaryColor = DefaultSecondaryColor;
          }
          else if (!alarmIndicator && Enabled)
          {
            this.BackColor = System.Drawing.Color.Red;
            this.SecondaryColor = DefaultSecondaryColor;
          }
          else
          {
            this.BackColor = System.Drawing.SystemColors.Control;
            this.SecondaryColor = System.Drawing.Color.Black;
          }
        }

        private void MasterAlarmDisplay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
          // Recomputed on every paint so that a change to Enabled shows without AlarmIndicator
          // being set again.
          UpdateLabelColor();
        }

    }
}
