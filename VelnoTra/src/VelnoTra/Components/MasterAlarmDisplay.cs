/*
 * Shows a master alarm state as a colored gradient label. The AlarmIndicator setter and every
 * paint pass both call UpdateLabelColor, which maps the alarm flag and the Enabled state to a back
 * color and a secondary color. The control starts disabled, so it shows neutral colors until it is
 * enabled.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace VelnoTra.Components
{
    //*****************************************************************************************************
    //* Master Alarm Display Control Elements
    //*****************************************************************************************************
    public class MasterAlarmDisplay : GradientLabel
    {
        #region Designer Variables Declarations

        private System.ComponentModel.Container components = null;

        #endregion

        #region Private Variables

        private bool alarmIndicator;
        #endregion //Private Variables

        #region Constructor/Destructor

        public MasterAlarmDisplay() : base()
        {
            InitializeComponent();

            // Starting disabled makes UpdateLabelColor choose the neutral control colors until the
            // host enables the label.
            this.Enabled = false;
        }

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
        #endregion //Constructor/Destructor

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // MasterAlarmDisplay
            //
            this.Size = new System.Drawing.Size(64, 52);
            this.Paint += new PaintEventHandler(MasterAlarmDisplay_Paint);
            this.ResumeLayout(false);

        }
        #endregion //Component Designer generated code

        #region Public Methods and Properties

        public bool AlarmIndicator
        {
            get { return alarmIndicator; }
            // The colors are recomputed before Update, so any repaint that is already pending
            // draws with the new alarm state.
            set
            {
                alarmIndicator = value;
                UpdateLabelColor();
                this.Update();
            }
        }

        #endregion //Public Methods and Properties

        #region Private Methods

        /// <summary>
        /// An enabled control shows green when the indicator is true and red when it is false. Any
        /// disabled control shows the system control color with a black secondary color, whatever
        /// the flag.
        /// </summary>
        private void UpdateLabelColor()
        {
            if ((alarmIndicator == true) && (this.Enabled == true))
            {
                BackColor = Color.Green;
                SecondaryColor = DefaultSecondaryColor;
            }
            else if ((alarmIndicator == false) && (this.Enabled == true))
            {
                BackColor = Color.Red;
                SecondaryColor = DefaultSecondaryColor;
            }
            else
            {
                BackColor = SystemColors.Control;
                SecondaryColor = Color.Black;
            }
        }

        /// <summary>
        /// Recomputing here means a change to Enabled alone shows the correct colors on the next
        /// paint.
        /// </summary>
        private void MasterAlarmDisplay_Paint(object sender, PaintEventArgs e)
        {
            UpdateLabelColor();
        }
        #endregion  // Private Methods
    }    // End of MasterAlarmDisplay definition
}
