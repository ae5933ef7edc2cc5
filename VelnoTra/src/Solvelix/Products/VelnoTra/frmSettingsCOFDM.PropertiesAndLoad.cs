/*
 * Backs the COFDM settings dialog. The host assigns Device, Settings and ClientSettings before the
 * form is shown, because Load reads the device's channel plan and profile and LoadSettings reads
 * both settings objects. Loading copies thresholds and profile alarms into local working copies,
 * turning RF level values from dBmV into the unit chosen on the form. The control values are
 * written back into those copies when the threshold mode changes and when OK or Apply runs. The
 * handlers share state through the prevMode and prevProfileMode markers, where -1 suppresses
 * write-back, and through the savePlan, createPlan, errorFlag and channelPlanChanged flags.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.Products.VelnoTra.Properties;


   
namespace Solvelix.Products.VelnoTra
{
   public partial class frmSettingsCOFDM : Form
   {
      #region Public Properties
      public bool TestPointEnabled
      {
         // Plain flag storage with no side effects; nothing in this part of the class reads it.
         get { return m_testPointEnabled; }
			set { m_testPointEnabled = value; }
      }

      public int TestPointOffset
      {
         get { return m_testPointOffset; }
         // Clamps into 0..90, so -5 is stored as 0, 120 as 90 and 45 unchanged.
         set { 
            if(value < 0)
               m_testPointOffset = 0; 
            else if (value > 90)
               m_testPointOffset = 90;
            else
               m_testPointOffset = value;
         }
      }

      /// <summary>
      /// The same object as remoteSettings, which loading, threshold copying, unit conversion
      /// (DeviceOhm) and restore defaults all read, so it must be set before the form loads.
      /// </summary>
      public MasterSettings Settings
      {
         get { return remoteSettings; }
         set { remoteSettings = value; }
      }

      public bool ChannelPlanChanged
      {
         // Read-only for the owner; Load and Cancel both reset it to false.
         get { return channelPlanChanged;}
      }

      public RemoteTypes RemoteTypesReference
      {
         // Write-only; it is only passed on to the channel detect dialog as its RemoteIO.
         set { remoteIO = value; }
      }

      public string RemoteHost
      {
         get { return remoteHost; }
         set { remoteHost = value; }
      }
      /// <summary>
      /// Supplies the log path and test point values during loading and receives the modulation
      /// types chosen in channel detection.
      /// </summary>
      public ClientSettings ClientSettings 
      {
         get { return clientSettings; }
         set { clientSettings = value; }
      }

      public IVelnoTraDevice Device
      {
         // Write-only; Load reads its channel plan and profile and channel detection scans with
         // it, so it must be set before the form is shown.
         set { device = value; }
      }

      public LevelMeasurementUnits LevelMeasurementUnit
      {
         get {
            // Derived from the three radio buttons each time it is read; Unknown when none of them
            // is checked.
            if (this.rdoDbm.Checked)
               return LevelMeasurementUnits.dBm;
            else if(this.rdoDbmv.Checked)
               return LevelMeasurementUnits.dBmV;
            else if(this.rdoDbuv.Checked)
               return LevelMeasurementUnits.dBuV;
            else 
               return LevelMeasurementUnits.Unknown;
         }
         set
         {
            // Unknown and any other value fall to the default case and leave the radio buttons as
            // they are.
            switch(value)
            {
               case LevelMeasurementUnits.dBm:
                  rdoDbm.Checked = true;
                  break;
               case LevelMeasurementUnits.dBmV:
                  rdoDbmv.Checked = true;
                  break;
               case LevelMeasurementUnits.dBuV:
                  rdoDbuv.Checked = true;
                  break;
               default:
                  break;
            }
         }
      }

      
      #endregion

      #region Load

      /// <summary>
      /// The order matters here: the plan and profile come from the device first, then LoadSettings
      /// fills the controls, and only afterwards are the current selections recorded and the change
      /// flags cleared, so the dialog starts with no pending plan change or profile save.
      /// </summary>
      private void frmSettings_Load(object sender, System.EventArgs e)
      {
         cPlan = device.remoteSettingsChannelPlan;

         remoteProfile = device.remoteProfile;
         // The first profile mode is selected before the settings are loaded, so the profile
         // controls start on mode 0.
         this.cmbProfileMode.SelectedIndex = 0;
         // The profile takes its default directory from the device's channel plan.
         remoteProfile.DefaultDir = cPlan.DefaultDir;
         // Lets pending window messages run before the longer load below.
         System.Windows.Forms.Application.DoEvents();
         LoadSettings();
         UpdateTags();

         // These snapshots record the channel, plan and profile the dialog opened with.
         prevChanNum = this.lstChannel.SelectedIndex;
         prevChanPlan = this.lstChannelPlan.Text;
         prevProfile = this.lstProfiles.Text;

         channelPlanChanged = false;
         saveProfile = false;
         // The splash screen is closed only once loading has finished.
         SplashScreen.CloseForm();
      }
      
      #endregion

      #region Closing
      
      /// <summary>
      /// Blocks closing while errorFlag is set, keeping the dialog open so the error can be dealt
      /// with; btnCancel_Click clears the flag, so a close after Cancel is not held back by it.
      /// </summary>
      private void frmSettings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         //prevention for form closing if we need to show an error
         if(errorFlag == true)
         {
            e.Cancel = true;
            return;
         }
         e.Cancel = false;
      }

      /// <summary>
      /// Rebuilds localThresholds for both types (0 and 1), with ten entries each, from
      /// remoteSettings. The RF level entry is found by its option name matching the resource
      /// label, not by position. Its limits are stored in dBmV and converted to dBm (using
      /// DeviceOhm) or to dBuV. When dBmV is checked they are copied unchanged. The radio buttons
      /// must already be set, which is why LoadSettings sets the unit first.
      /// </summary>
      private void GetLocalThresholds()
      {
         for (int type=0; type<2; type++)
         {
            localThresholds[type] = new Thresholds();
            localThresholds[type].Type = this.remoteSettings.thresholds[type].Type;
            
            for(int i=0; i<10; i++)
            {
               localThresholds[type].thresholder[i].OptionName = remoteSettings.thresholds[type].thresholder[i].OptionName;
               localThresholds[type].thresholder[i].Enabled = remoteSettings.thresholds[type].thresholder[i].Enabled;
               // If neither dBm nor dBuV is checked and dBmV is not checked either, this branch is
               // still taken but no inner branch matches, so the RF level limits stay as the new
               // Thresholds object set them.
               if(localThresholds[type].thresholder[i].OptionName == Resources.strRFLevelLabel && !rdoDbmv.Checked)
               {
                  if(rdoDbm.Checked)
                  {
                     localThresholds[type].thresholder[i].LowFail = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteSettings.thresholds[type].thresholder[i].LowFail);
                     localThresholds[type].thresholder[i].LowWarn = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteSettings.thresholds[type].thresholder[i].LowWarn);
                     localThresholds[type].thresholder[i].UpperWarn = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteSettings.thresholds[type].thresholder[i].UpperWarn);
                     localThresholds[type].thresholder[i].UpperFail = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteSettings.thresholds[type].thresholder[i].UpperFail);
                  }
                  else if(rdoDbuv.Checked)
                  {
                     localThresholds[type].thresholder[i].LowFail = RFLevel.convertDbmv2Dbuv(remoteSettings.thresholds[type].thresholder[i].LowFail);
                     localThresholds[type].thresholder[i].LowWarn = RFLevel.convertDbmv2Dbuv(remoteSettings.thresholds[type].thresholder[i].LowWarn);
                     localThresholds[type].thresholder[i].UpperWarn = RFLevel.convertDbmv2Dbuv(remoteSettings.thresholds[type].thresholder[i].UpperWarn);
                     localThresholds[type].thresholder[i].UpperFail = RFLevel.convertDbmv2Dbuv(remoteSettings.thresholds[type].thresholder[i].UpperFail);
                  }
               }
               else
               {
                  localThresholds[type].thresholder[i].LowFail = remoteSettings.thresholds[type].thresholder[i].LowFail;
                  localThresholds[type].thresholder[i].LowWarn = remoteSettings.thresholds[type].thresholder[i].LowWarn;
                  localThresholds[type].thresholder[i].UpperWarn = remoteSettings.thresholds[type].thresholder[i].UpperWarn;
                  localThresholds[type].thresholder[i].UpperFail = remoteSettings.thresholds[type].thresholder[i].UpperFail;
               }
            }
         }
         
         // prevMode is set to -1 before the combo changes so that cmbMode_SelectedIndexChanged
         // calls UpdateLocalThresholds(-1), which does nothing; otherwise stale control values
         // would overwrite the thresholds just copied.
         prevMode = -1;
         cmbMode.SelectedIndex = 0;
         // Also set directly because selecting index 0 raises no SelectedIndexChanged event when 0
         // is already selected, and the handler would not update prevMode.
         prevMode = 0;
      }

      /// <summary>
      /// Copies into the existing localProfile rather than a new object: the plan, directory and
      /// description, then Enabled, Type and the four limits for four alarms in each of two types.
      /// OptionName is not copied here; UpdateLocalProfile sets it from the control tags.
      /// </summary>
      private void GetLocalProfile()
      {
         localProfile.ChannelPlan = remoteProfile.ChannelPlan;
         localProfile.DefaultDir = remoteProfile.DefaultDir;
         localProfile.ProfileDesc = remoteProfile.ProfileDesc;

         for(int type=0; type<2; type++)
         {
            for(int i=0; i<4; i++)
            {
               localProfile.profileAlarms[type].alarms[i].Enabled = remoteProfile.profileAlarms[type].alarms[i].Enabled;
               localProfile.profileAlarms[type].alarms[i].Type = remoteProfile.profileAlarms[type].alarms[i].Type;

               // Alarm 0 is treated as the RF level by its position, unlike the thresholds, which
               // are matched by name. The conversion takes DeviceOhm from remoteSettings, not from
               // the profile.
               if(i == 0 && !rdoDbmv.Checked) // if not dBmV then convert it to what we need
               {
                  if(rdoDbm.Checked)
                  {
                     localProfile.profileAlarms[type].alarms[i].LowFail = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteProfile.profileAlarms[type].alarms[i].LowFail);
                     localProfile.profileAlarms[type].alarms[i].LowWarn = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteProfile.profileAlarms[type].alarms[i].LowWarn);
                     localProfile.profileAlarms[type].alarms[i].UpperWarn = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteProfile.profileAlarms[type].alarms[i].UpperWarn);
                     localProfile.profileAlarms[type].alarms[i].UpperFail = RFLevel.convertDbmv2Dbm(remoteSettings.DeviceOhm, remoteProfile.profileAlarms[type].alarms[i].UpperFail);
                  }
                  else if(rdoDbuv.Checked)
                  {
                     localProfile.profileAlarms[type].alarms[i].LowFail = RFLevel.convertDbmv2Dbuv(remoteProfile.profileAlarms[type].alarms[i].LowFail);
                     localProfile.profileAlarms[type].alarms[i].LowWarn = RFLevel.convertDbmv2Dbuv(remoteProfile.profileAlarms[type].alarms[i].LowWarn);
                     localProfile.profileAlarms[type].alarms[i].UpperWarn = RFLevel.convertDbmv2Dbuv(remoteProfile.profileAlarms[type].alarms[i].UpperWarn);
                     localProfile.profileAlarms[type].alarms[i].UpperFail = RFLevel.convertDbmv2Dbuv(remoteProfile.profileAlarms[type].alarms[i].UpperFail);
                  }
               }
               else
               {
                  localProfile.profileAlarms[type].alarms[i].LowFail = remoteProfile.profileAlarms[type].alarms[i].LowFail;
                  localProfile.profileAlarms[type].alarms[i].LowWarn = remoteProfile.profileAlarms[type].alarms[i].LowWarn;
                  localProfile.profileAlarms[type].alarms[i].UpperWarn = remoteProfile.profileAlarms[type].alarms[i].UpperWarn;
                  localProfile.profileAlarms[type].alarms[i].UpperFail = remoteProfile.profileAlarms[type].alarms[i].UpperFail;
               }
            }
         }
      }

      
      #endregion

      #region Activated
      private void frmSettings_Activated(object sender, System.EventArgs e)
      {
         // Shows the wait cursor each time the form is activated.
         System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      }
      #endregion

      #region Update Local

      //converted to att rf level
      private void UpdateLocalThresholds(int mode)
      {
         // The guard tests prevMode, not the mode argument, and both callers pass prevMode, so
         // nothing is written while it is -1. The RF level is stored in the displayed unit with no
         // conversion back to dBmV, which matches what GetLocalThresholds put there. Entries 1 and
         // 9 are not written and keep their copied values.
         if(prevMode != -1)
         {
            //admin rf level
            localThresholds[mode].thresholder[0].OptionName = v4tRFLevel.Tag.ToString();
            localThresholds[mode].thresholder[0].Enabled = v4tRFLevel.Enable;
            localThresholds[mode].thresholder[0].LowFail = Convert.ToDouble(v4tRFLevel.Low, VelnoTraCulture);
            localThresholds[mode].thresholder[0].LowWarn = Convert.ToDouble(v4tRFLevel.LowWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[0].UpperWarn = Convert.ToDouble(v4tRFLevel.HighWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[0].UpperFail = Convert.ToDouble(v4tRFLevel.High, VelnoTraCulture);
            //ATT EVM
            localThresholds[mode].thresholder[2].OptionName = v2uEVM.Tag.ToString();
            localThresholds[mode].thresholder[2].Enabled = v2uEVM.Enable;
            // EVM is limited only from above, so its low limits are fixed at 0.
            localThresholds[mode].thresholder[2].LowFail = 0;
            localThresholds[mode].thresholder[2].LowWarn = 0;
            localThresholds[mode].thresholder[2].UpperWarn = Convert.ToDouble(v2uEVM.HighWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[2].UpperFail = Convert.ToDouble(v2uEVM.High, VelnoTraCulture);

            //ATT MER
            localThresholds[mode].thresholder[3].OptionName = v2lMER.Tag.ToString();
            localThresholds[mode].thresholder[3].Enabled = v2lMER.Enable;
            localThresholds[mode].thresholder[3].LowFail = Convert.ToDouble(v2lMER.Low, VelnoTraCulture);
            localThresholds[mode].thresholder[3].LowWarn = Convert.ToDouble(v2lMER.LowWarn, VelnoTraCulture);
            // MER is limited only from below, so its upper limits are fixed at 100; Margin below
            // is handled the same way.
            localThresholds[mode].thresholder[3].UpperWarn = 100;
            localThresholds[mode].thresholder[3].UpperFail = 100;

            //ATT MARGIN
            localThresholds[mode].thresholder[4].OptionName = v2lMargin.Tag.ToString();
            localThresholds[mode].thresholder[4].Enabled = v2lMargin.Enable;
            localThresholds[mode].thresholder[4].LowFail = Convert.ToDouble(v2lMargin.Low, VelnoTraCulture);
            localThresholds[mode].thresholder[4].LowWarn = Convert.ToDouble(v2lMargin.LowWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[4].UpperWarn = 100;
            localThresholds[mode].thresholder[4].UpperFail = 100;

            //BER CONTROLS
            localThresholds[mode].thresholder[5].OptionName = v2vPreFEC.Tag.ToString();
            localThresholds[mode].thresholder[5].Enabled = v2vPreFEC.Enable;
            // The BER controls carry two warn and two fail values, packed into the four limit
            // fields: HighWarn1 goes to LowFail, HighWarn2 to LowWarn, High1 to UpperWarn and
            // High2 to UpperFail.
            localThresholds[mode].thresholder[5].LowFail = Convert.ToDouble(v2vPreFEC.HighWarn1, VelnoTraCulture);
            localThresholds[mode].thresholder[5].LowWarn = Convert.ToDouble(v2vPreFEC.HighWarn2, VelnoTraCulture);
            localThresholds[mode].thresholder[5].UpperWarn = Convert.ToDouble(v2vPreFEC.High1, VelnoTraCulture);
            localThresholds[mode].thresholder[5].UpperFail = Convert.ToDouble(v2vPreFEC.High2, VelnoTraCulture);
            
            //BER CONTROLS
            localThresholds[mode].thresholder[6].OptionName = v2vPostFEC.Tag.ToString();
            localThresholds[mode].thresholder[6].Enabled = v2vPostFEC.Enable;
            localThresholds[mode].thresholder[6].LowFail = Convert.ToDouble(v2vPostFEC.HighWarn1, VelnoTraCulture);
            localThresholds[mode].thresholder[6].LowWarn = Convert.ToDouble(v2vPostFEC.HighWarn2, VelnoTraCulture);
            localThresholds[mode].thresholder[6].UpperWarn = Convert.ToDouble(v2vPostFEC.High1, VelnoTraCulture);
            localThresholds[mode].thresholder[6].UpperFail = Convert.ToDouble(v2vPostFEC.High2, VelnoTraCulture);

            //ATT SER
            localThresholds[mode].thresholder[7].OptionName = v2uSER.Tag.ToString();
            localThresholds[mode].thresholder[7].Enabled = v2uSER.Enable;
            // SER and errored seconds, like EVM, are limited only from above, with their low
            // limits set to 0.
            localThresholds[mode].thresholder[7].LowFail = 0;
            localThresholds[mode].thresholder[7].LowWarn = 0;
            localThresholds[mode].thresholder[7].UpperWarn = Convert.ToDouble(v2uSER.HighWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[7].UpperFail = Convert.ToDouble(v2uSER.High, VelnoTraCulture);

            //ATT ERR SEC
            localThresholds[mode].thresholder[8].OptionName = v2uErrorSec.Tag.ToString();
            localThresholds[mode].thresholder[8].Enabled = v2uErrorSec.Enable;
            localThresholds[mode].thresholder[8].LowFail = 0;
            localThresholds[mode].thresholder[8].LowWarn = 0;
            localThresholds[mode].thresholder[8].UpperWarn = Convert.ToDouble(v2uErrorSec.HighWarn, VelnoTraCulture);
            localThresholds[mode].thresholder[8].UpperFail = Convert.ToDouble(v2uErrorSec.High, VelnoTraCulture);
         }
      }

      /// <summary>
      /// Writes the shown profile controls into the alarm slot for prevProfileMode, and is skipped
      /// while that is -1. When flag is false, TriggerUpdateProfile runs first. The channel plan is
      /// replaced only if a non-empty plan item is selected. Only the fail limits are set, so the
      /// warn limits keep their earlier values.
      /// </summary>
      private void UpdateLocalProfile(bool flag)
      {
         if(prevProfileMode != -1)
         {
            if(!flag)
               TriggerUpdateProfile();
            if(lstProfilePlan.SelectedItem != null && !String.IsNullOrEmpty(lstProfilePlan.SelectedItem.ToString()))
               localProfile.ChannelPlan = lstProfilePlan.SelectedItem.ToString();
            localProfile.ProfileDesc = txtAIDesc.Text;
            
            //admin rf level
            localProfile.profileAlarms[prevProfileMode].alarms[0].OptionName = a2vRFLevel.Tag.ToString();
            localProfile.profileAlarms[prevProfileMode].alarms[0].Enabled = a2vRFLevel.Enable;
            localProfile.profileAlarms[prevProfileMode].alarms[0].LowFail = Convert.ToDouble(a2vRFLevel.Low, VelnoTraCulture);
            localProfile.profileAlarms[prevProfileMode].alarms[0].UpperFail = Convert.ToDouble(a2vRFLevel.High, VelnoTraCulture);
            //converted to att MER
            localProfile.profileAlarms[prevProfileMode].alarms[1].Type = Thresholds.eType.TwoLow;
            localProfile.profileAlarms[prevProfileMode].alarms[1].OptionName = a1lMER.Tag.ToString();
            localProfile.profileAlarms[prevProfileMode].alarms[1].Enabled = a1lMER.Enable;
            localProfile.profileAlarms[prevProfileMode].alarms[1].LowFail = Convert.ToDouble(a1lMER.Low, VelnoTraCulture);
            
            //ATT MARGIN
            localProfile.profileAlarms[prevProfileMode].alarms[3].Type = Thresholds.eType.TwoLow;
            localProfile.profileAlarms[prevProfileMode].alarms[3].OptionName = a1lMargin.Tag.ToString();
            localProfile.profileAlarms[prevProfileMode].alarms[3].Enabled = a1lMargin.Enable;
            localProfile.profileAlarms[prevProfileMode].alarms[3].LowFail = Convert.ToDouble(a1lMargin.Low, VelnoTraCulture);

            //ATT EVM
            localProfile.profileAlarms[prevProfileMode].alarms[2].Type = Thresholds.eType.TwoHigh;
            
            localProfile.profileAlarms[prevProfileMode].alarms[2].OptionName = a1uEVM.Tag.ToString();
            localProfile.profileAlarms[prevProfileMode].alarms[2].Enabled = a1uEVM.Enable;
            localProfile.profileAlarms[prevProfileMode].alarms[2].UpperFail = Convert.ToDouble(a1uEVM.High, VelnoTraCulture);
         }
      }
      #endregion

      #region Combo Box Options
      private void cmbMode_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         // The edited values must be saved to the old mode before SetThresholds shows the new one;
         // in the reverse order the new mode's values would replace the edits before they were
         // stored.
         UpdateLocalThresholds(prevMode);
         SetThresholds();
         // The PAL mode hides the digital panel, its label and the B calculation button; every
         // other mode shows them.
         if(cmbMode.Text == "PAL")
         {
            pnlDigital.Visible = false;
            label1.Visible = false;
            btnCalcB.Visible = false;
         }
         else
         {
            pnlDigital.Visible = true;
            label1.Visible = true;
            btnCalcB.Visible = true;
         }
         // prevMode is updated only after the write-back, so the next change saves to the mode
         // that is being left.
         prevMode = cmbMode.SelectedIndex;
         EnableControls();
      }


      #endregion

      /// <summary>
      /// Lets each threshold control refresh its enabled state after new values are loaded into it.
      /// </summary>
      private void EnableControls()
      {
         v4tRFLevel.UpdateEnabled();
         v2uEVM.UpdateEnabled();
         v2lMER.UpdateEnabled();
         v2lMargin.UpdateEnabled();
         v2vPreFEC.UpdateEnabled();
         v2vPostFEC.UpdateEnabled();
         v2uSER.UpdateEnabled();
         v2uErrorSec.UpdateEnabled();
      }



      #region Button Options
      private void btnRestoreDefaults_Click(object sender, System.EventArgs e)
      {
         // After confirmation, the default settings file replaces remoteSettings, the lists are
         // rebuilt and the result is applied at once.
         if(DialogResult.Yes == MessageBox.Show("Are you sure that you want to restore the default settings?", "Restore Defaults", MessageBoxButtons.YesNo))
         {
            string selectedPlan = "";

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            
            // The selected plan is remembered by name because clearing and reloading the lists
            // loses the selection.
            if(this.lstChannelPlan.SelectedIndex > -1)
               selectedPlan = this.lstChannelPlan.SelectedItem.ToString();    
         
            // The path is built from Settings.DefaultDir before the defaults are loaded, that is,
            // from the directory held by the settings being replaced.
            remoteSettings.DeSerializeCollection(Settings.DefaultDir + "\\" + Types.MSPath, "default" + Types.M2ext);

            this.lstChannelPlan.Items.Clear();
            this.lstProfiles.Items.Clear();
            LoadSettings();

            // An empty list gets no selection.
            if (lstChannelPlan.Items.Count <= 0)
               this.lstChannelPlan.SelectedIndex = -1;
            else
            {
               // Reselects the remembered plan by name; if several items share the name, the last
               // one wins.
               for (int i=0; i < lstChannelPlan.Items.Count; i++)
               {
                  if (selectedPlan == lstChannelPlan.Items[i].ToString())
                     this.lstChannelPlan.SelectedIndex = i;
               }
               // Falls back to the first plan when the remembered name is no longer listed.
               if (this.lstChannelPlan.SelectedIndex == -1)
                  this.lstChannelPlan.SelectedIndex = 0;
            }

            savePlan = false;

            // Applying at once saves the restored values and refreshes the tags.
            btnApply_Click(sender, e);

            System.Windows.Forms.Cursor.Current = Cursors.Default;
         }
      }

      private void btnOk_Click(object sender, System.EventArgs e)
      {
         // Points the write-back at the profile mode now shown, so the controls on screen go into
         // the matching slot.
         prevProfileMode = cmbProfileMode.SelectedIndex;
         UpdateLocalProfile(false);

         SaveChanges();
      }

      /// <summary>
      /// Does the same as OK and then refreshes the tags, since the dialog stays open.
      /// </summary>
      private void btnApply_Click(object sender, System.EventArgs e)
      {
         prevProfileMode = cmbProfileMode.SelectedIndex;
         UpdateLocalProfile(false);

         SaveChanges();
         UpdateTags();
      }

      private void btnCancel_Click(object sender, System.EventArgs e)
      {
         // Clearing errorFlag lets the following close go ahead, and channelPlanChanged reports no
         // plan change to the owner.
         errorFlag = false;
         channelPlanChanged = false;
         System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
      }

      private void btnChannelDetect_Click(object sender, System.EventArgs e)
      {
         // Saves pending edits to the selected plan first; this needs a selected plan whenever
         // savePlan is set.
         if(savePlan)
            SaveChannelPlan(lstChannelPlan.SelectedItem.ToString(), true);

         // The dialog works on the current plan and its directory, with the device impedance and
         // the form's current level unit.
         ChannelDetectDialog dlg = new ChannelDetectDialog(cPlan);
         //set the pfr or velnotra thing
         dlg.SettingsMode = DeviceFamily.Cofdm;
         
         dlg.RemoteIO = remoteIO;

         dlg.DefaultPlanDirectory = cPlan.DefaultDir;
         dlg.DeviceOhm = Settings.DeviceOhm;

         dlg.MeasurementUnits = LevelMeasurementUnit;

         dlg.MinLevel = -10;
         
         dlg.ShowDialog();

         // The modulation types are taken from the dialog whether or not it ended with OK.
         clientSettings.SetModulationTypes(dlg.ModulationTypes);


         if(dlg.DialogResult == DialogResult.OK)
         {
            // plan and dlg.Plan are the same object, so the clone keeps the dialog's channel list,
            // which is put back after the default plan for PlanName is deserialized into that
            // object.
            ChannelPlan detectedPlan = (ChannelPlan) dlg.Plan.Clone();
				createPlan = true;
				savePlan = true;

            ChannelPlan plan = dlg.Plan;
            plan.DeSerializeDefaultPlan(dlg.PlanName + Types.C2ext);
            plan.m_Channels = detectedPlan.m_Channels;

            // The scan runs on the device with the dialog's minimum level and the chosen
            // modulation types.
            ChannelDetect channelDetect = new ChannelDetect();
            channelDetect.MinLevel = dlg.MinLevel;
            channelDetect.Plan = plan;
            channelDetect.Device = device;
            channelDetect.SetModulationTypes(clientSettings.ModulationTypes);

            channelDetect.BeginDetection();

	         // A plan with detected channels is marked Custom, saved under the new name, listed
	         // and selected; otherwise both flags are reset and the user is told that nothing was
	         // found.
	         if(channelDetect.Plan.Count > 0)
            {
               plan.Template = ChannelBand.Custom;
               plan.SerializeCollection(dlg.NewPlan + Types.C2ext);

               RedisplayList("plans");

               if(lstChannelPlan.Items.Count > 0)
               {
                  EmptyChannelPlanListToggle(true);
                  lstChannelPlan.SelectedItem = dlg.NewPlan;
               }
            }
            else
            {
               createPlan = false;
               savePlan = false;

               MessageBox.Show(this, "No channels were detected, please check your source and make sure you are looking for the correct types of channels.", "No Channels Found");
            }
         }
      }
      #endregion

      #region Private

      /// <summary>
      /// Fills every control from remoteSettings and clientSettings. The unit is set first because
      /// GetLocalThresholds and GetLocalProfile convert by the checked radio button. Restore
      /// defaults calls this again after clearing both lists.
      /// </summary>
      private void LoadSettings()
      {
         this.SetLevelMeasurementUnit(remoteSettings);
         GetLocalThresholds();
         ListChannelPlans();
         ListProfiles();
         GetLocalProfile();
         SetAlarmSettings(remoteSettings);
         SetBerWindowReset(remoteSettings);
         SetLogSettings(remoteSettings);
         SetAutoInspectProfile(remoteSettings);
         SetAdditionalDeviceSettings(remoteSettings);
         SetCurrentLogPath(clientSettings);
         SetThresholds();
         SetTestPointParameters(clientSettings);

         //If theres no channels, list the profile adv, as if there are, they would
         //already be listed as soon as selectChannelPlan fires
         if (lstChannelPlan.Items.Count <= 0)
         {
            EmptyChannelPlanListToggle(false);
         }  
         else
         {
            // Selecting the current plan lets the plan selection handler list that plan's details.
            lstChannelPlan.SelectedItem = remoteSettings.CurrentPlan;
         }

         if (lstProfiles.Items.Count <= 0)
         {
            EmptyProfileListToggle(false);
         }
         measureFirstTime = false;
      }

      private void SetAlarmSettings(MasterSettings cs)
      {
         // The two combos are set through SelectedValue, so their stored values must be among the
         // combos' values.
         this.chkEnableAlarmLog.Checked = cs.alarmSettings.Enabled;
         this.cmbAlarmInterval.SelectedValue = cs.alarmSettings.Interval;
         this.cmbStoreAlarmLog.SelectedValue = cs.alarmSettings.StoreFor;
      }

      /// <summary>
      /// The direct cast throws if DeviceSettings is of another type. A null value keeps the
      /// default settings object and skips the block.
      /// </summary>
      private void SetAdditionalDeviceSettings(MasterSettings cs)
      {
         //if 1077
         board1077Settings = (Board1077AdditionalDeviceSettings)cs.DeviceSettings ?? board1077Settings;
         if (cs.DeviceSettings != null)
         {
            // HardwareDefault maps to combo entry 0; any other value n maps to entry n+1 because of
            // that leading entry. For example, a value of 2 selects entry 3.
            if (board1077Settings.Fft == Fft.HardwareDefault)
               cmbTransmission.SelectedIndex = 0;
            else
               cmbTransmission.SelectedIndex = (int)board1077Settings.Fft+1;

            if (board1077Settings.GuardInterval == Guard.HardwareDefault)
               cmbGuardInterval.SelectedIndex = 0;
            else
               cmbGuardInterval.SelectedIndex = (int)board1077Settings.GuardInterval+1;

            // Constellation is mapped case by case: QPSK, QAM16 and QAM64 go to entries 1 to 3,
            // and any other value, hardware default included, goes to entry 0.
            if (board1077Settings.Constellation == Constellation.QPSK)
               cmbConstellation.SelectedIndex = 1;
            else if(board1077Settings.Constellation == Constellation.QAM16)
               cmbConstellation.SelectedIndex = 2;
            else if(board1077Settings.Constellation == Constellation.QAM64)
               cmbConstellation.SelectedIndex = 3;
            else
               cmbConstellation.SelectedIndex = 0;

            if (board1077Settings.CodeRate == Coderate.HardwareDefault)
               cmbCodeRate.SelectedIndex = 0;
            else
               cmbCodeRate.SelectedIndex = (int)board1077Settings.CodeRate+1;

            if (board1077Settings.Hierarchy == Hierarchy.HardwareDefault)
               cmbHierarchy.SelectedIndex = 0;
            else
               cmbHierarchy.SelectedIndex = (int)board1077Settings.Hierarchy+1;

            if (board1077Settings.Mirror == Mirror.HardwareDefault)
               cmbMirroring.SelectedIndex = 0;
            else
               cmbMirroring.SelectedIndex = (int)board1077Settings.Mirror+1;
         }
      }

      /// <summary>
      /// Fills the four hour, minute and second text box groups from collection entries 0 to 3, in
      /// the order pre-FEC, post-FEC, PER and errored seconds.
      /// </summary>
      private void SetBerWindowReset(MasterSettings cs)
      {
         // The stored seconds are truncated to int and split into hours, minutes and seconds. For
         // example, 3725 s shows as 1 h 2 min 5 s. The hours are the whole hours, so 90061 s
         // appears as 25 h 1 min 1 s.
         TimeSpan prefec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[0].BerValuesAsSeconds);
         TimeSpan postfec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[1].BerValuesAsSeconds);
         TimeSpan per = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[2].BerValuesAsSeconds);
         TimeSpan errorsec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[3].BerValuesAsSeconds);
         TimeSpan pn23 = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[5].BerValuesAsSeconds);
         TimeSpan burstes = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[4].BerValuesAsSeconds);
            
         this.txtPreFECHrs.Text = ((int) prefec.TotalHours).ToString(VelnoTraCulture);
         this.txtPreFECMin.Text = prefec.Minutes.ToString(VelnoTraCulture);
         this.txtPreFECSec.Text = prefec.Seconds.ToString(VelnoTraCulture);

         this.txtPostFECHrs.Text = ((int) postfec.TotalHours).ToString(VelnoTraCulture);
         this.txtPostFECMin.Text = postfec.Minutes.ToString(VelnoTraCulture);
         this.txtPostFECSec.Text = postfec.Seconds.ToString(VelnoTraCulture);

         this.txtPERHrs.Text = ((int) per.TotalHours).ToString(VelnoTraCulture);
         this.txtPERMin.Text = per.Minutes.ToString(VelnoTraCulture);
         this.txtPERSec.Text = per.Seconds.ToString(VelnoTraCulture);

         this.txtErrorHrs.Text = ((int) errorsec.TotalHours).ToString(VelnoTraCulture);
         this.txtErrorMin.Text = errorsec.Minutes.ToString(VelnoTraCulture);
         this.txtErrorSec.Text = errorsec.Seconds.ToString(VelnoTraCulture);
      }

      /// <summary>
      /// Check boxes are matched to LogSettingsObj by their order in grpLogOptions.Controls, and
      /// other controls are skipped. Slots 1 and 7 have no box on this page (GetLogSettings never
      /// writes them), so they are stepped over. Reordering the boxes breaks this mapping.
      /// </summary>
      private void SetLogSettings(MasterSettings cs)
      {
         //check those boxes!
         int i = 0;
         foreach(Control ctrl in this.grpLogOptions.Controls)
         {
            CheckBox box = ctrl as CheckBox;
            if(box != null)
            {
               if (i == 1 || i == 7) i++;
               box.Checked = cs.logSettings.LogSettingsObj[i].Enabled;
               i++;
            }
         }
         // The overall log switch, interval and storage period are set after the per-item boxes.
         this.chkEnableLog.Checked = cs.logSettings.LogEnabled;
         this.cmbLogInterval.SelectedValue = cs.logSettings.LogInterval;
         this.cmbLogStore.SelectedValue = cs.logSettings.LogStoreFor;
      }
          
      #endregion
   }
}
