/*
 * Shows the result of one automatic inspection run and lets the user save, print or export it. The
 * constructor loads the run's channel results into the three display components and shows a pass
 * in the title only when every channel passed. Saving serializes the whole results collection to a
 * file picked in a dialog and sets the saved flag, which the Close button checks before it asks
 * about saving. Export writes a CSV file that starts with a shared header of run details and
 * threshold column headings, followed by threshold rows and one row per channel, in a layout
 * chosen by device family. In each layout, a named alarm index selects the same position in every
 * profile's alarm list and in each channel's test results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra.Components;

namespace Solvelix.Products.VelnoTra
{
    public partial class AutoInspectResultsForm : Form
    {
        /// <summary>
        /// Results shown by this form, set once by the constructor and read by the save and export
        /// paths.
        /// </summary>
        AutoInspectResults m_results;
        /// <summary>
        /// Printer object built anew on each Print click and held here.
        /// </summary>
        FormPrinting.FormPrinting m_fp;

        /// <summary>
        /// Set to true once SaveResults has written a file; btnClose_Click asks about saving only
        /// while this is false.
        /// </summary>
        bool m_saved;

        /// <summary>
        /// Lets callers read or preset the flag; setting it to true makes Close skip the save
        /// prompt.
        /// </summary>
        public bool Saved
        {
            get { return m_saved; }
            set { m_saved = value; }
        }

        public AutoInspectResultsForm(AutoInspectResults results)
        {
            InitializeComponent();

            m_results = results;

            // Starts true and is cleared by any failing channel, so an empty results collection is
            // shown as passed.
            bool passed = true;
            // Collects the channels in index order for the details component while the loop checks
            // each one for a failure.
            List<ChannelTestResult> tmpRes = new List<ChannelTestResult>();
            for (int i = 0; i < results.Count; i++)
            {
                tmpRes.Add(results[i]);
                if (!results[i].Passed)
                {
                    passed = false;
                }
            }

            // Overwrites the sample values set in the designer with the run's own details.
            autoInspectResultInformation1.TestSite = results.Site;
            autoInspectResultInformation1.TestDateTime = results.TestDateTime;
            autoInspectResultInformation1.ProfileName = results.ProfileName;
            autoInspectResultInformation1.DeviceName = results.DeviceName;
            autoInspectResultInformation1.SerialNumber = results.DeviceSerial;
            autoInspectResultInformation1.CalDate = results.DeviceCalDate;

            autoInspectTitleFlowPanel1.Passed = passed;

            // The details component also gets the profile used and the device family, which it
            // needs to interpret each channel's test results.
            autoInspectDetails1.SetAutoInspectDetails(tmpRes, results.UsedProfile, results.DeviceFamily);
        }

        /// <summary>
        /// The form closes whatever the answer. Answering Yes opens the save dialog, and cancelling
        /// that dialog still closes without saving.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (!m_saved && DialogResult.Yes == MessageBox.Show(
                "The current Auto Inspection Results have not been saved. Do you want to save them now?",
                "Save Results?",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.DefaultDesktopOnly))
            {
                SaveResults();
            }

            Close();
        }

        /// <summary>
        /// Handler attached to the printer's report-title event; its body does nothing.
        /// </summary>
        private void NoTitle(object sender, FormPrinting.ControlPrintingEventArgs e)
        {
        }

        /// <summary>
        /// Each click builds a new printer for this form with portrait orientation, left alignment,
        /// non-bold labels and preview turned on, then prints.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            m_fp = new FormPrinting.FormPrinting(this);
            m_fp.LabelInBold = false;
            m_fp.Orientation = FormPrinting.OrientationENum.Portrait;

            m_fp.DelegatePrintingReportTitle +=
                new EventHandler<FormPrinting.ControlPrintingEventArgs>(NoTitle);
            m_fp.HAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            m_fp.PrintPreview = false;
            m_fp.PrintPreview = true;
            m_fp.Print();
        }

        /// <summary>
        /// Offers only .csv files. The default name is the test time written as month-day-year and
        /// then 12-hour time with AM or PM, using dashes in place of slashes and colons so that it
        /// is a valid file name.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = string.Format(Types.VelnoTraCulture, "Auto Inspect Results (*{0})|*{0}", ".csv");
            d.FileName = m_results.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Types.VelnoTraCulture);
            if (d.ShowDialog() == DialogResult.OK)
            {
                // Passing false overwrites any existing file; the text is written in UTF-16
                // through UnicodeEncoding.Unicode.
                System.IO.StreamWriter file = new System.IO.StreamWriter(d.FileName, false, UnicodeEncoding.Unicode);
                // Only the Cofdm family uses the two-profile layout. Every other family uses the
                // 8vsb layout.
                if (m_results.DeviceFamily == Types.DeviceFamily.Cofdm)
                {
                    file.Write(GenerateCSVReportCofdm());
                }
                else
                {
                    file.Write(GenerateCSVReport8vsb());
                }
                // Closing the writer flushes the report to disk.
                file.Close();
            }
        }

        /// <summary>
        /// Uses the results file extension from Types.RSext. The collection is serialized and the
        /// flag set only when the dialog returns OK, so a cancel leaves the saved state as it was.
        /// </summary>
        private void SaveResults()
        {
            // Bring up a save file dialog to specify the file of where to save the results
            SaveFileDialog d = new SaveFileDialog();
            d.Filter = string.Format(Types.VelnoTraCulture, "Auto Inspect Results (*{0})|*{0}", Types.RSext);
            d.FileName = m_results.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Types.VelnoTraCulture);
            if (d.ShowDialog() == DialogResult.OK)
            {
                m_results.SerializeCollection(d.FileName);
                m_saved = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveResults();
        }

        /// <summary>
        /// Returns the modulation names in the order used for the threshold column pairs: the mode
        /// list of the family's device, whose positions GetIndex gives the rows. An
        /// unlisted family returns null, and GenerateCSVHeader enumerates the result directly, so
        /// only these four families can be exported.
        /// </summary>
        private static string[] GetMods(Types.DeviceFamily deviceFamily)
        {
            // Maps each exportable family to the device type whose mode list supplies the column
            // names.
            Types.DemodType type;
            switch (deviceFamily)
            {
                case Types.DeviceFamily.EdgeFamily:
                    type = Types.DemodType.DTA134;
                    break;
                case Types.DeviceFamily.Cofdm:
                    type = Types.DemodType.Board1077;
                    break;
                case Types.DeviceFamily.ATSC_QAM_B_ON_LAN:
                case Types.DeviceFamily.ATSC_QAM_B:
                    type = Types.DemodType.DTU236A;
                    break;
                default:
                    return null;

            }
            // Turns each available mode of that device type into its description text, keeping the
            // manager's order.
            return Array.ConvertAll(DemodModeManager.GetAvailableModTypes(type), m => Tools.GetEnumDescription(m));
        }

        /// <summary>
        /// get the string used for measure units in the measurment column heading.  For example:  4.20 (dBmV)
        /// </summary>
        private static string MeasureLabel
        {
            // Reads Measurement.Units on every call, so the label always follows the current unit
            // setting.
            get
            {
                return "(" + string.Format(Types.VelnoTraCulture, "{0}", Tools.GetEnumDescription(Measurement.Units)) + ")";
            }

        }

        /// <summary>
        /// Builds the header, then threshold rows laid out as label, unit and one Min/Max pair per
        /// profile, matching the header's pairs. Then it adds the column heading row and one row
        /// per channel. A "--" fills whichever side of a pair the alarm does not use.
        /// </summary>
        private string GenerateCSVReport8vsb()
        {
            StringBuilder retVal = new StringBuilder();

            retVal.Append(GenerateCSVHeader(m_results.DeviceFamily));

            List<string> temp = new List<string>();



            temp.Add("Level");
            temp.Add(MeasureLabel);

            // The alarm positions in this layout are level 0, pilot 1, MER 2, EVM 3, margin 4,
            // PreFEC BER 5 and PostFEC BER 6, and each index serves for both profile alarms and
            // test results.
            int levelAlarmIdx = 0;

            // Writes one pair per profile, in profile order.
            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add(profile.alarms[levelAlarmIdx].LowFail.ToString(CultureInfo.CurrentCulture));
                temp.Add(profile.alarms[levelAlarmIdx].UpperFail.ToString(CultureInfo.CurrentCulture));
            }

            retVal.Append(Tools.GenerateCSVRow(temp));
            temp.Clear();
            temp.Add("Pilot Level");
            temp.Add("(dBc)");

            int pilotAlarmIdx = 1;

            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add(profile.alarms[pilotAlarmIdx].LowFail.ToString(CultureInfo.CurrentCulture));
                temp.Add(profile.alarms[pilotAlarmIdx].UpperFail.ToString(CultureInfo.CurrentCulture));
            }

            retVal.Append(Tools.GenerateCSVRow(temp));

            // Writes only one threshold: the low limit of alarm 1 in the fourth profile. It goes
            // in the ninth cell, which is the Min column of the fourth pair, and the blank cells
            // before it keep that alignment. This row needs at least four profiles.
            retVal.Append(Tools.GenerateCSVRow(new string[] 
                    { "C\\N Ratio","(dBc)", " ", " ", " ", " ", " ", 
                      " ", 
                      m_results.UsedProfile.profileAlarms[3].alarms[1].LowFail.ToString(CultureInfo.CurrentCulture) }));

            temp.Clear();
            temp.Add("M.E.R");
            temp.Add("(dB)");

            // MER and margin write only their low limit, with "--" in the Max column.
            int merAlarmIdx = 2;

            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add(profile.alarms[merAlarmIdx].LowFail.ToString(CultureInfo.CurrentCulture));
                temp.Add("--");
            }

            retVal.Append(Tools.GenerateCSVRow(temp));
            temp.Clear();
            temp.Add("Margin");
            temp.Add("(dB)");

            int marginAlarmIdx = 4;

            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add(profile.alarms[marginAlarmIdx].LowFail.ToString(CultureInfo.CurrentCulture));
                temp.Add("--");
            }

            retVal.Append(Tools.GenerateCSVRow(temp));

            temp.Clear();
            temp.Add("E.V.M.");
            temp.Add("(% ms)");

            // EVM and both BER rows write only their upper limit, with "--" in the Min column.
            int evmAlarmIdx = 3;
            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add("--");
                temp.Add(profile.alarms[evmAlarmIdx].UpperFail.ToString(CultureInfo.CurrentCulture));
            }

            retVal.Append(Tools.GenerateCSVRow(temp));

            temp.Clear();
            temp.Add("PreFEC BER");
            temp.Add("");

            int preFecBerAlarmIdx = 5;
            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add("--");
                // Scientific format with one to two decimals, for example 0.0001 becomes "1.0E-4"
                // and 0.000123 becomes "1.23E-4".
                temp.Add(profile.alarms[preFecBerAlarmIdx].UpperFail.ToString("0.0#E+0", CultureInfo.CurrentCulture));
            }
            retVal.Append(Tools.GenerateCSVRow(temp));


            temp.Clear();
            temp.Add("PostFEC BER");
            temp.Add("");

            int postFecBerAlarmIdx = 6;
            foreach (Profile profile in m_results.UsedProfile.profileAlarms)
            {
                temp.Add("--");
                temp.Add(profile.alarms[postFecBerAlarmIdx].UpperFail.ToString("0.0#E+0", CultureInfo.CurrentCulture));
            }
            retVal.Append(Tools.GenerateCSVRow(temp));




            // The pilot column is also titled C/N ratio, but the data rows fill it from the pilot
            // alarm index.
            retVal.Append(Tools.GenerateCSVRow(new string[]{"Channel", "Modulation", "Frequency", "Level" + MeasureLabel,
                    "Pilot Level / CN Ratio (dBc)", "M.E.R. (dB)", "Margin (dB)", 
                    "E.V.M. (%ms)", "PreFEC BER", "PostFEC BER","P/F"}));


            // A channel that is null or has no test results gets no row.
            for (int i = 0; i < m_results.Count; i++)
            {
                if (m_results[i] != null && m_results[i].testsResults != null)
                {
                    // NTSC channels are exported 1,750,000 Hz below their stored frequency. For
                    // example, 57,000,000 Hz becomes 55,250,000 Hz, written as "55.25".
                    int freq = (m_results[i].ModulationType == Types.ModulationType.NTSC) ? m_results[i].Frequency - 1750000 : m_results[i].Frequency;
                    // modeIndex chooses which profile's alarms decide each column. A measured value is
                    // written only when its test result exists and that profile has the alarm
                    // enabled; otherwise the cell is "--".
                    int modeIndex = DemodModeManager.GetIndex(m_results[i].ModulationType);

                    // Both BER cells use the same scientific format as the threshold rows, and
                    // every other measurement uses two decimals. P/F comes from the channel's own
                    // Passed flag, not from these cells.
                    retVal.Append(Tools.GenerateCSVRow(new string[]
                        {
                        m_results[i].ChannelNumber.ToString(CultureInfo.CurrentCulture),
                        Tools.GetEnumDescription(m_results[i].ModulationType),
                        (freq/1000000.0).ToString("###0.00", CultureInfo.CurrentCulture),
                        (m_results[i].testsResults[levelAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[levelAlarmIdx].Enabled) ? m_results[i].testsResults[levelAlarmIdx].Result.ToString("F2", CultureInfo.CurrentCulture): "--",
                        (m_results[i].testsResults[pilotAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[pilotAlarmIdx].Enabled) ? m_results[i].testsResults[pilotAlarmIdx].Result.ToString("F2", CultureInfo.CurrentCulture) : "--",
                        (m_results[i].testsResults[merAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[merAlarmIdx].Enabled) ? m_results[i].testsResults[merAlarmIdx].Result.ToString("F2", CultureInfo.CurrentCulture) : "--",
                        (m_results[i].testsResults[marginAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[marginAlarmIdx].Enabled) ? m_results[i].testsResults[marginAlarmIdx].Result.ToString("F2", CultureInfo.CurrentCulture) : "--",
                        (m_results[i].testsResults[evmAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[evmAlarmIdx].Enabled) ? m_results[i].testsResults[evmAlarmIdx].Result.ToString("F2", CultureInfo.CurrentCulture) : "--",
                        (m_results[i].testsResults[preFecBerAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[preFecBerAlarmIdx].Enabled) ? m_results[i].testsResults[preFecBerAlarmIdx].Result.ToString("0.0#E+0", CultureInfo.CurrentCulture) : "--",
                        (m_results[i].testsResults[postFecBerAlarmIdx] != null && m_results.UsedProfile.profileAlarms[modeIndex].alarms[postFecBerAlarmIdx].Enabled) ? m_results[i].testsResults[postFecBerAlarmIdx].Result.ToString("0.0#E+0", CultureInfo.CurrentCulture) : "--",
                        m_results[i].Passed ? "Passed" : "Failed"
                        }));
                }
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Seven label/value rows describe the run. A Thresholds row follows with a blank unit cell
        /// and then Min and Max per mode name, for example modes A and B give "Thresholds", "", "A
        /// Min", "A Max", "B Min", "B Max".
        /// </summary>
        private string GenerateCSVHeader(Types.DeviceFamily deviceFamily)
        {
            StringBuilder retVal = new StringBuilder();

            retVal.Append(Tools.GenerateCSVRow(new string[] { "Site", m_results.Site }));
            // Short date and short time patterns of the current culture.
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Date", m_results.TestDateTime.Date.ToString("d", CultureInfo.CurrentCulture) }));
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Time", m_results.TestDateTime.ToString("t", CultureInfo.CurrentCulture) }));
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Profile Name", m_results.ProfileName }));
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Device", m_results.DeviceName }));
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Serial", m_results.DeviceSerial }));
            retVal.Append(Tools.GenerateCSVRow(new string[] { "Cal Date", m_results.DeviceCalDate }));

            List<string> temp = new List<string>();
            temp.Add("Thresholds");
            temp.Add("");

            // The column pairs follow GetMods order, which the threshold rows of both report
            // layouts line up with.
            foreach (string s in GetMods(deviceFamily))
            {
                temp.Add(s + " Min");
                temp.Add(s + " Max");
            }
            retVal.Append(Tools.GenerateCSVRow(temp));
            return retVal.ToString();
        }

        /// <summary>
        /// PAL reads the second profile, and every other type reads the first. This matches the
        /// two threshold pairs in the COFDM report.
        /// </summary>
        private static int BroadcastTypeToIndex(Types.ModulationType channel)
        {
            if (channel == Types.ModulationType.PAL)
                return 1;

            return 0;
        }

        /// <summary>
        /// This layout reads only the first two profiles, one Min/Max pair each, and has no pilot
        /// or BER rows. Its alarm positions are level 0, MER 1, EVM 2 and margin 3, which differ
        /// from the 8vsb layout.
        /// </summary>
        private string GenerateCSVReportCofdm()
        {
            StringBuilder retVal = new StringBuilder();

            retVal.Append(GenerateCSVHeader(m_results.DeviceFamily));

            int levelAlarmIdx = 0;

            retVal.Append(Tools.GenerateCSVRow(
                new string[]{"Level",MeasureLabel, 
                    m_results.UsedProfile.profileAlarms[0].alarms[levelAlarmIdx].LowFail.ToString(CultureInfo.CurrentCulture),
                    m_results.UsedProfile.profileAlarms[0].alarms[levelAlarmIdx].UpperFail.ToString(CultureInfo.CurrentCulture),
                    m_results.UsedProfile.profileAlarms[1].alarms[levelAlarmIdx].LowFail.ToString(CultureInfo.CurrentUICulture),
                    m_results.UsedProfile.profileAlarms[1].alarms[levelAlarmIdx].UpperFail.ToString(CultureInfo.CurrentUICulture),}));

            // MER and margin fill only the Min column of each pair, and EVM fills only the Max
            // column.
            int merAlarmIdx = 1;
            retVal.Append(Tools.GenerateCSVRow(
                new string[] {"M.E.R.","(dB)",
                m_results.UsedProfile.profileAlarms[0].alarms[merAlarmIdx].LowFail.ToString(CultureInfo.CurrentUICulture),
                "",
                m_results.UsedProfile.profileAlarms[1].alarms[merAlarmIdx].LowFail.ToString(CultureInfo.CurrentUICulture),
                ""}));

            int marginAlarmIdx = 3;
            retVal.Append(Tools.GenerateCSVRow(
                new string[] {"Margin","(dB)",
                m_results.UsedProfile.profileAlarms[0].alarms[marginAlarmIdx].LowFail.ToString(CultureInfo.CurrentUICulture),
                "",
                m_results.UsedProfile.profileAlarms[1].alarms[marginAlarmIdx].LowFail.ToString(CultureInfo.CurrentUICulture),
                ""}));

            int evmAlarmIdx = 2;
            retVal.Append(Tools.GenerateCSVRow(
                new string[] {"E.V.M.","(% ms)","",
                m_results.UsedProfile.profileAlarms[0].alarms[evmAlarmIdx].UpperFail.ToString(CultureInfo.CurrentUICulture),
                "",
                m_results.UsedProfile.profileAlarms[1].alarms[evmAlarmIdx].UpperFail.ToString(CultureInfo.CurrentUICulture)}));

            // The data columns come in the order level, MER, EVM, margin, while the threshold rows
            // above run level, MER, margin, EVM.
            retVal.Append(Tools.GenerateCSVRow(new string[]{"Channel", "Broadcast", "Frequency", "Level " + MeasureLabel, "M.E.R. (db)", "E.V.M. (% ms)", "Margin (dB)","P/F"}));

            for (int i = 0; i < m_results.Count; i++)
            {
                if (m_results[i] != null && m_results[i].testsResults != null)
                {
                    double freq;
                    // PAL frequencies pass through Tools.ConvertToPalFreq with the channel
                    // bandwidth. All other types are exported as stored.
                    if (m_results[i].ModulationType == Types.ModulationType.PAL)
                    {
                        // The stored frequency in Hz is passed to the converter in MHz and the
                        // result is scaled back to Hz, then divided again when written.
                        freq = Tools.ConvertToPalFreq(m_results[i].Frequency / 1E6, m_results[i].Bandwidth) * 1E6;
                    }
                    else
                    {
                        freq = Convert.ToDouble(m_results[i].Frequency);
                    }

                    // Each channel's enabled checks come from the profile that
                    // BroadcastTypeToIndex picks for its type, so PAL channels use the second
                    // profile's alarms.
                    retVal.Append(Tools.GenerateCSVRow(new string[]
                        {
                        m_results[i].ChannelNumber.ToString(CultureInfo.CurrentUICulture),
                        Tools.GetEnumDescription(m_results[i].ModulationType),
                        (freq / 1000000.0).ToString("###0.00", CultureInfo.CurrentCulture),
                        (m_results[i].testsResults[levelAlarmIdx] != null && m_results.UsedProfile.profileAlarms[BroadcastTypeToIndex(m_results[i].ModulationType)].alarms[levelAlarmIdx].Enabled) ? m_results[i].testsResults[levelAlarmIdx].Result.ToString("F2", CultureInfo.CurrentUICulture): "--",
                        (m_results[i].testsResults[merAlarmIdx] != null&& m_results.UsedProfile.profileAlarms[BroadcastTypeToIndex(m_results[i].ModulationType)].alarms[merAlarmIdx].Enabled) ? m_results[i].testsResults[merAlarmIdx].Result.ToString("F2", CultureInfo.CurrentUICulture) : "--",
                        (m_results[i].testsResults[evmAlarmIdx] != null&& m_results.UsedProfile.profileAlarms[BroadcastTypeToIndex(m_results[i].ModulationType)].alarms[evmAlarmIdx].Enabled) ? m_results[i].testsResults[evmAlarmIdx].Result.ToString("F2", CultureInfo.CurrentUICulture) : "--",
                        (m_results[i].testsResults[marginAlarmIdx] != null&& m_results.UsedProfile.profileAlarms[BroadcastTypeToIndex(m_results[i].ModulationType)].alarms[marginAlarmIdx].Enabled) ? m_results[i].testsResults[marginAlarmIdx].Result.ToString("F2", CultureInfo.CurrentUICulture) : "--",
                        m_results[i].Passed ? "Passed" : "Failed"
                        }));
                }
            }

            return retVal.ToString();
        }
    }
}
