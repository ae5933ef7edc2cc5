/*
 * Fills one list view with a row per channel test result. GetColumns picks, for each device
 * family, which result slots are shown and in what order. SetAutoInspectDetails walks that same
 * array twice: once to add the headings and once per row to read the values, so headings and cells
 * stay aligned. For every slot it checks the profile's alarm settings for the channel's modulation
 * to decide between the value and "--". It also colours failed values and the overall verdict.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra.Components
{
    /// <summary>
    /// One row per inspected channel with its measured values and whether it passed. A value the
    /// profile did not test shows "--"; a failed value is red.
    /// </summary>
    public class AutoInspectDetails : UserControl
    {
        private IContainer components = null;
        private ListView lvChannels;

        public AutoInspectDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The test slots shown, in column order, with their heading. COFDM keeps level, MER, EVM
        /// and margin in slots 0-3; the other families keep level, pilot level (C/N for analog),
        /// MER, EVM, margin, pre- and post-FEC BER in slots 0-6.
        /// </summary>
        private static KeyValuePair<int, string>[] GetColumns(Types.DeviceFamily deviceFamily)
        {
            // The unit name is read when the columns are built, so a change of Measurement.Units
            // shows only after the next SetAutoInspectDetails call.
            string level = "Level (" + Tools.GetEnumDescription(Measurement.Units) + ")";
            if (deviceFamily == Types.DeviceFamily.Cofdm)
            {
                // Array order is display order, while keys are result slots: margin (slot 3) is
                // listed before EVM (slot 2).
                return new KeyValuePair<int, string>[] {
                    new KeyValuePair<int, string>(0, level),
                    new KeyValuePair<int, string>(1, "M.E.R. (dB)"),
                    new KeyValuePair<int, string>(3, "Margin (dB)"),
                    new KeyValuePair<int, string>(2, "E.V.M. (% rms)") };
            }
            // Here too margin, in slot 4, is listed before EVM, in slot 3.
            return new KeyValuePair<int, string>[] {
                new KeyValuePair<int, string>(0, level),
                new KeyValuePair<int, string>(1, "Pilot Level / C/N (dBc)"),
                new KeyValuePair<int, string>(2, "M.E.R. (dB)"),
                new KeyValuePair<int, string>(4, "Margin (dB)"),
                new KeyValuePair<int, string>(3, "E.V.M. (% rms)"),
                new KeyValuePair<int, string>(5, "PreFEC BER"),
                new KeyValuePair<int, string>(6, "PostFEC BER") };
        }

        /// <summary>
        /// Clears and rebuilds every column and row on each call. A slot whose test is null shows
        /// "--" and keeps the default colour.
        /// </summary>
        public void SetAutoInspectDetails(List<ChannelTestResult> results, Profiles profile, Types.DeviceFamily deviceFamily)
        {
            KeyValuePair<int, string>[] columns = GetColumns(deviceFamily);
            bool cofdm = deviceFamily == Types.DeviceFamily.Cofdm;

            lvChannels.BeginUpdate();
            lvChannels.Columns.Clear();
            lvChannels.Items.Clear();
            lvChannels.Columns.Add("Channel", 55);
            // Cells are added in the same order as these headings, so the Bandwidth heading and
            // the Bandwidth cell both hang on the same cofdm flag.
            lvChannels.Columns.Add(cofdm ? "Broadcast" : "Modulation", 80);
            if (cofdm)
            {
                lvChannels.Columns.Add("Bandwidth", 70);
            }
            lvChannels.Columns.Add("Frequency (MHz)", 95, HorizontalAlignment.Right);
            foreach (KeyValuePair<int, string> column in columns)
            {
                lvChannels.Columns.Add(column.Value, 85, HorizontalAlignment.Right);
            }
            lvChannels.Columns.Add("P/F", 55);

            foreach (ChannelTestResult result in results)
            {
                // Analog channels are listed at their vision carrier, as the reports list them.
                double freq = result.Frequency / 1E6;
                // Frequency arrives in Hz. For NTSC, 57,000,000 Hz becomes 57.00 MHz and then
                // 55.25.
                if (result.ModulationType == Types.ModulationType.NTSC)
                {
                    freq -= 1.75;
                }
                else if (result.ModulationType == Types.ModulationType.PAL)
                {
                    freq = Tools.ConvertToPalFreq(freq, result.Bandwidth);
                }

                ListViewItem item = new ListViewItem(result.ChannelNumber);
                // Without this, the item's own colours override the per-cell ForeColor set below.
                item.UseItemStyleForSubItems = false;
                item.SubItems.Add(Tools.GetEnumDescription(result.ModulationType));
                if (cofdm)
                {
                    item.SubItems.Add(Tools.GetEnumDescription(result.Bandwidth));
                }
                item.SubItems.Add(freq.ToString("###0.00", CultureInfo.CurrentCulture));

                int mode = DemodModeManager.GetIndex(result.ModulationType);
                foreach (KeyValuePair<int, string> column in columns)
                {
                    ChannelTestResult.Test test = result[column.Key];
                    // The value is shown whenever the modulation has no alarm entry in the
                    // profile, that is an index below zero or past the end. Otherwise the alarm
                    // for this slot decides.
                    bool enabled = mode < 0 || mode >= profile.profileAlarms.Length ||
                        profile.profileAlarms[mode].alarms[column.Key].Enabled;
                    string text = "--";
                    if (test != null && enabled)
                    {
                        // Slots at or above the PreFecBer test type use scientific notation, so
                        // 0.000023 shows as 2.3E-5. The others use two decimals, so 32.456 shows
                        // as 32.46.
                        text = test.Result.ToString(column.Key >= (int)Types.TestType.PreFecBer ? "0.0#E+0" : "F2", CultureInfo.CurrentCulture);
                    }
                    ListViewItem.ListViewSubItem cell = item.SubItems.Add(text);
                    // The red colour follows the test's own pass flag, whether or not its value is
                    // shown.
                    if (test != null && !test.Passed)
                    {
                        cell.ForeColor = Color.Red;
                    }
                }
                // The verdict comes from the result as a whole, not from the cells above it.
                ListViewItem.ListViewSubItem passFail = item.SubItems.Add(result.Passed ? "Passed" : "Failed");
                passFail.ForeColor = result.Passed ? Color.Green : Color.Red;
                lvChannels.Items.Add(item);
            }
            lvChannels.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lvChannels = new ListView();
            this.SuspendLayout();
            // 
            // lvChannels
            // 
            this.lvChannels.Dock = DockStyle.Fill;
            this.lvChannels.FullRowSelect = true;
            this.lvChannels.GridLines = true;
            this.lvChannels.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvChannels.Location = new Point(4, 4);
            this.lvChannels.Name = "lvChannels";
            this.lvChannels.TabIndex = 0;
            this.lvChannels.View = View.Details;
            // 
            // AutoInspectDetails
            // 
            this.Controls.Add(this.lvChannels);
            this.Name = "AutoInspectDetails";
            this.Size = new Size(954, 613);
            this.ResumeLayout(false);
        }
    }
}
