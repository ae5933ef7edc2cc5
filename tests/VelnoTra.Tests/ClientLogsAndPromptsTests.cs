using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Solvelix;
using Solvelix.BoardsAndChips;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Components;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The client's alarm and interval logs, its connect prompt and its spectrum sweep (002).
    /// </summary>
    public class ClientLogsAndPromptsTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static string[] Fields(string line)
        {
            return line.Split(new[] { Tools.Delimiter }, StringSplitOptions.None);
        }

        private static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd", Types.VelnoTraCulture);
        }

        /// <summary>
        /// Wired as frmMain wires it: a reading crossing an enabled threshold writes one row per
        /// change of state to the day's alarm file, and the master indicator shows the failure.
        /// </summary>
        [Fact]
        public void MasterAlarmsLogsEachChangeOfAnEnabledTest()
        {
            MasterAlarms alarms = new MasterAlarms(new MasterAlarmDisplay());
            Thresholds thresholds = new Thresholds();
            thresholds.Initialize(11);
            thresholds.thresholder[(int)HistogramType.Mer].Enabled = true;
            alarms.AlarmThresholds = thresholds;
            alarms.LogPath = dir;
            alarms.Channel = new DemodChannel(Types.ModulationType.VSB8, "14", 473250000, "");

            ValueWithBar mer = new ValueWithBar { Text = "MER", Option = HistogramType.Mer, RangeMin = 0, RangeMax = 40, LimitLowFail = 15, LimitLowPass = 18, LimitHighPass = 40, LimitHighFail = 40 };
            mer.CreateControl();
            mer.ThresholdPassed += alarms.OnThresholdPassed;

            mer.Value = 12.04;
            Assert.False(alarms.MasterAlarmIndicator);
            mer.Value = 11;
            mer.Value = 30;
            Assert.True(alarms.MasterAlarmIndicator);

            string[] lines = File.ReadAllLines(Path.Combine(dir, "logs", "alarm", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.CurrentUICulture) + ".csv"));
            Assert.Equal(3, lines.Length);
            Assert.Equal(new[] { "\"Date\"", "\"Time\"", "\"Channel\"", "\"Frequency\"", "\"Modulation Type\"", "\"Test\"", "\"Value\"", "\"Event\"", "" }, Fields(lines[0]));
            string[] fail = Fields(lines[1]);
            Assert.Equal(new[] { "\"14\"", "\"473.250\"", "\"" + Tools.GetEnumDescription(Types.ModulationType.VSB8) + "\"", "\"MER\"", "\"" + 12.0.ToString(CultureInfo.CurrentUICulture) + "\"", "\"Fail\"" }, fail.Skip(2).Take(6));
            Assert.Equal("\"Good\"", Fields(lines[2])[7]);
        }

        /// <summary>
        /// The log thread writes a header and one row per interval of the registered readings:
        /// error rates in scientific form, tests switched off as "--".
        /// </summary>
        [Fact]
        public void MasterLogsWritesARowOfTheRegisteredReadingsEachInterval()
        {
            MasterLogs logs = new MasterLogs();
            HistogramType[] order = { HistogramType.RFLevel, HistogramType.PilotLevel, HistogramType.Mer, HistogramType.Margin, HistogramType.Evm };
            ValueWithBar[] bars = new ValueWithBar[order.Length];
            for (int i = 0; i < order.Length; i++)
            {
                bars[i] = new ValueWithBar { Option = order[i], RangeMin = -100, RangeMax = 100 };
                logs.RegisterLoggableControl(bars[i]);
            }
            string[] names = { "PER", "ErrorSec", "BurstES", "PreFEC BER", "PostFEC BER", "PN-23" };
            HistogramType[] berOrder = { HistogramType.Per, HistogramType.ErrorSec, HistogramType.BurstES, HistogramType.PreFec, HistogramType.PostFec, HistogramType.PN23 };
            BitError[] errors = new BitError[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                errors[i] = new BitError { Text = names[i], Option = berOrder[i] };
                logs.RegisterLoggableControl(errors[i]);
            }
            bars[0].Value = 4.47;
            bars[2].Value = 31.2;
            errors[3].Value = 0;
            errors[4].Value = 2.3e-5;

            LogSettings settings = new LogSettings { LogEnabled = true, LogIntervalSecs = 60 };
            foreach (LogSettings.IndLogSettings test in settings.LogSettingsObj)
            {
                test.Enabled = true;
            }
            settings.LogSettingsObj[1].Enabled = false;
            logs.Log = settings;
            logs.LogPath = dir;
            logs.Channel = new DemodChannel(Types.ModulationType.VSB8, "14", 473250000, "");
            logs.Enabled = true;
            logs.Sleep = false;

            string file = Path.Combine(dir, "logs", "interval", Today() + ".csv");
            string[] lines = new string[0];
            for (int wait = 0; wait < 50 && lines.Length < 2; wait++)
            {
                Thread.Sleep(100);
                if (File.Exists(file))
                {
                    lines = File.ReadAllLines(file);
                }
            }
            logs.Sleep = true;

            Assert.Equal(2, lines.Length);
            Assert.Equal(18, Fields(lines[0]).Length);
            Assert.Equal("\"PreFEC\"", Fields(lines[0])[13]);
            string[] row = Fields(lines[1]);
            Assert.Equal(new[] { "\"14\"", "\"473.250\"" }, row.Skip(2).Take(2));
            Assert.Equal("\"" + 4.5.ToString(CultureInfo.CurrentUICulture) + "\"", row[5]);
            Assert.Equal("\"--\"", row[6]);
            Assert.Equal("\"" + 31.2.ToString(CultureInfo.CurrentUICulture) + "\"", row[7]);
            Assert.Equal("\"<1.0E-09\"", row[13]);
            Assert.Equal("\"" + 2.3e-5.ToString("0.0e00", CultureInfo.CurrentUICulture) + "\"", row[14]);
            Assert.Equal("\"Disabled\"", row[16]);
        }

        /// <summary>
        /// Connecting saves the address at the head of the history with the device chosen; the
        /// next prompt lists the history and offers that address again. The device text gives the
        /// type and serial frmMain connects to.
        /// </summary>
        [Fact]
        public void ConnectPromptKeepsTheAddressHistoryNewestFirst()
        {
            // The history's folder, under the settings of the program running the tests, starts
            // out missing as on a first start.
            string folder = Path.Combine(SettingsManager.SettingsDirectory, "xml");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            try
            {
                foreach (string address in new[] { "bench-a", "bench-b", "bench-a" })
                {
                    using (ConnectToPrompt prompt = new ConnectToPrompt())
                    {
                        prompt.Show();
                        ComboBox devices = (ComboBox)prompt.Controls["cmbDevice"];
                        prompt.DeviceIPAddress = address;
                        devices.Items.Add("DTU236A (8701)");
                        devices.SelectedIndex = 0;
                        ((Button)prompt.Controls["cmdConnect"]).PerformClick();
                        Assert.Equal(Types.DemodType.DTU236A, prompt.DeviceType);
                        Assert.Equal(8701, prompt.DeviceSerial);
                    }
                }

                using (ConnectToPrompt prompt = new ConnectToPrompt())
                {
                    prompt.Show();
                    ComboBox addresses = (ComboBox)prompt.Controls["cmbIpAddress"];
                    Assert.Equal(new object[] { "bench-b", "bench-a" }, addresses.Items.Cast<object>());
                    Assert.Equal("bench-a", prompt.DeviceIPAddress);
                }
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Set up as frmMain sets it for a DTA-134: the channel sweep spans the channel and
        /// 0.5 MHz each side, and each level read from the board is drawn in the chosen unit.
        /// </summary>
        [Fact]
        public void SpectrumSweepSpansTheChannelAndDrawsLevelsInTheChosenUnit()
        {
            string list = Path.Combine(dir, "devices.txt");
            File.WriteAllLines(list, new[] { "device 1043 4302", "noise -50.0" });
            string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
            Types.LevelMeasurementUnits previousUnits = Measurement.Units;
            Board1043 board = new Board1043();
            SpectrumManagerPrevious manager = null;
            try
            {
                Assert.True(board.InitializeSerial(4302));
                DeviceSettings.TunerMinimum = 44000000;
                DeviceSettings.TunerMaximum = 885000000;
                Measurement.Units = Types.LevelMeasurementUnits.dBuV;
                Spectrum display = new Spectrum();
                manager = new SpectrumManagerPrevious(board, display);
                manager.Frequency = 57000000;
                manager.ModulationType = Types.ModulationType.VSB8;
                manager.DeviceFamily = Types.DeviceFamily.EdgeFamily;
                manager.ChannelWidth = 6000000;
                manager.SetSpectrumMode(Types.SpectrumMode.Channel);

                Assert.Equal(51.5, display.Chart.Axes.Bottom.Minimum, 6);
                Assert.Equal(62.5, display.Chart.Axes.Bottom.Maximum, 6);
                Assert.Equal("Span = 6.0 MHz, Interval = 100 KHz, RBW = 280 KHz", display.Chart.Header.Lines[1]);

                Steema.TeeChart.Styles.Series sweep = display.Chart.Series[0];
                for (int wait = 0; wait < 50 && sweep.Count == 0; wait++)
                {
                    Thread.Sleep(100);
                }
                manager.Sleep = true;
                Assert.NotEqual(0, sweep.Count);
                Assert.Equal(53.6, sweep.XValues[0], 3);
                Assert.Equal(-50.0 + 60.0, sweep.YValues[0], 3);
            }
            finally
            {
                if (manager != null)
                {
                    manager.Sleep = true;
                    manager.KillThread = true;
                }
                board.Uninitialize();
                Measurement.Units = previousUnits;
                Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            }
        }
    }
}
