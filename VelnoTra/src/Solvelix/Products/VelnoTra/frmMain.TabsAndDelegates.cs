/*
 * Handles the main form's tab control Selecting event and declares delegate types used by the
 * form. Selecting the detailed spectrum tab is cancelled unless both a device and a current
 * channel are present. Selecting any other tab while the swept spectrum runs puts the spectrum
 * manager to sleep and refreshes the status bar.
 */
using System;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.GuiComponents;

    namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public partial class frmMain : Form
    {
        #region Control Notification Event Handlers

        /// <summary>
        /// Runs before the new tab is shown, so setting Cancel keeps the previous tab selected.
        /// </summary>
        private void tcTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage != null)
            {
                if (e.TabPage == tbSpectrumDetail)      // Starting the Detailed Spectrum Tab (but not the Detailed Constellation Tab)
                {
                    // Prevents user from looking at detailed plot when not connected, or when no active channel
                    if (this.rfmDevice == null || this.currentChannel == null)
                    {
                        // Without a device or channel the detailed plot has nothing to show, so
                        // the switch is refused.
                        e.Cancel = true;
                        return;
                    }

                    double rfLevel = 0, nbLevel = 0, pilotLevel = 0;
                    rfmDevice.GetLevels(ref rfLevel, ref nbLevel, ref pilotLevel);
                }
                else if (spectrumManager != null && !spectrumManager.Sleep)		// If leaving tab and not in settings screen, stop swept spectrum
                {
                    Console.WriteLine("Stopping spectrum on tab selecting function, index: {0}", tcTabControl.SelectedIndex);
                    // Setting Sleep stops the sweep, and the status bar handler is then called
                    // directly so its display follows the new state.
                    spectrumManager.Sleep = true;
                    sbStatusBar_ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public delegate void SetValue(object value);
        public delegate void SetValue2(object value, object value1);
        public delegate void SetValue3(object value, object value1, object value2);
        public delegate void SetValue4(object value, object value1, object value2, object value3);
        private delegate void ConnectNoPromptHandler();
        private delegate void SetChannelHandler();
        
        public delegate void SetDualValues(Int16[] value, int value1);
        public delegate void SetValues(Int16[] value);
        public delegate void SetOhmMode(bool value);
        public delegate void SetSpectrumMode(SpectrumMode mode);
        public delegate void DisableEqHandler(bool disableEq);

        #endregion
    }
}
