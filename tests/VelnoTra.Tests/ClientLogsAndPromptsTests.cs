using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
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
    /// The client's interval log, its connect prompt and its spectrum sweep.
    /// </summary>
    public class ClientLogsAndPromptsTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        internal static string[] Fields(string line)
        {
            return line.Split(new[] { Tools.Delimiter }, StringSplitOptions.None);
        }

        private static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd", Types.VelnoTraCulture);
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
        /// Sweeps the 8VSB channel at frequency as frmMain sets the sweep up for the board, until
        /// the first six points are drawn on display; gives their frequencies (MHz) and levels.
        /// </summary>
        private static double[][] FirstPoints(IVelnoTraDevice board, int frequency, Spectrum display)
        {
            SpectrumManager manager = board is Board1187 ? (SpectrumManager)new SpectrumManager236a(board, display) : new SpectrumManagerPrevious(board, display);
            try
            {
                manager.Frequency = frequency;
                manager.ModulationType = Types.ModulationType.VSB8;
                manager.DeviceFamily = Types.DeviceFamily.EdgeFamily;
                manager.UseOffset = true;
                manager.ChannelWidth = 6000000;
                manager.SetSpectrumMode(Types.SpectrumMode.Channel);
                Steema.TeeChart.Styles.Series sweep = display.Chart.Series[0];
                Assert.True(MonitoringTests.Until(() => sweep.Count >= 6, 20000));
                manager.Sleep = true;
                return new[] { Enumerable.Range(0, 6).Select(i => Math.Round(sweep.XValues[i], 3)).ToArray(), Enumerable.Range(0, 6).Select(i => sweep.YValues[i]).ToArray() };
            }
            finally
            {
                manager.Sleep = true;
                manager.KillThread = true;
            }
        }

        /// <summary>
        /// Set up as frmMain sets it for a DTA-134 (SpectrumManagerPrevious, which tunes 2.7 MHz
        /// above the frequency it draws) and a DTU-236A (SpectrumManager236a, which sets the
        /// measurement frequency 2.7 MHz below it): the channel sweep spans the channel and
        /// 0.5 MHz each side, each level read from the board is drawn in the chosen unit, and the
        /// listed channel (54-60 MHz) is drawn across its own band, both edges included.
        /// </summary>
        [Fact]
        public void SpectrumSweepDrawsTheChannelAcrossItsOwnBandInTheChosenUnit()
        {
            string list = Path.Combine(dir, "devices.txt");
            File.WriteAllLines(list, new[] { "device 1043 4302", "device 1187 8702", "noise -50.0", "channel 57000000 VSB8 4.5 31.2" });
            string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
            Types.LevelMeasurementUnits previousUnits = Measurement.Units;
            const double noise = -50.0 + 60.0, channel = 4.5 + 60.0;
            IVelnoTraDevice[] boards = { new Board1043(), new Board1187() };
            long[] serials = { 4302, 8702 };
            try
            {
                DeviceSettings.TunerMinimum = 44000000;
                DeviceSettings.TunerMaximum = 885000000;
                Measurement.Units = Types.LevelMeasurementUnits.dBuV;
                for (int b = 0; b < boards.Length; b++)
                {
                    Assert.True(boards[b].InitializeSerial(serials[b]));
                    Spectrum display = new Spectrum();
                    double[][] lower = FirstPoints(boards[b], 57000000, display);
                    Assert.Equal(51.5, display.Chart.Axes.Bottom.Minimum, 6);
                    Assert.Equal(62.5, display.Chart.Axes.Bottom.Maximum, 6);
                    Assert.Equal("Span = 6.0 MHz, Interval = 100 KHz, RBW = 280 KHz", display.Chart.Header.Lines[1]);
                    Assert.Equal(new[] { 53.6, 53.7, 53.8, 53.9, 54.0, 54.1 }, lower[0]);
                    Assert.Equal(new[] { noise, noise, noise, noise, channel, channel }, lower[1]);

                    // the empty channel above starts with the listed channel's upper edge
                    double[][] upper = FirstPoints(boards[b], 63000000, new Spectrum());
                    Assert.Equal(new[] { 59.6, 59.7, 59.8, 59.9, 60.0, 60.1 }, upper[0]);
                    Assert.Equal(new[] { channel, channel, channel, channel, channel, noise }, upper[1]);
                }
            }
            finally
            {
                foreach (IVelnoTraDevice board in boards)
                {
                    board.Uninitialize();
                }
                Measurement.Units = previousUnits;
                Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            }
        }
    }

    /// <summary>
    /// The alarm log and the clean-up of old logs as the main window runs them for a device of
    /// the test server.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class DeviceLogsTests : IDisposable
    {
        private static readonly CDeviceId Dta134 = ServerFixture.Devices[0];
        private readonly string dir = TestFolder.Create();
        private readonly IVelnoTraDevice board = ServerFixture.Board(Dta134);

        public DeviceLogsTests(ServerFixture fixture)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Wired as frmMain wires it (the MER bar's limits and the alarm thresholds from the
        /// device's settings, the alarm log switched on): the board's MER on the channel on air
        /// fails the limit set, so the alarm is written to the day's alarm file and the master
        /// alarm shows red. With the alarm log switched off the alarm still shows, and nothing is
        /// written.
        /// </summary>
        [Fact]
        public void AReadingFailingAThresholdIsLoggedAndShownAsTheMasterAlarm()
        {
            MasterSettings settings = new MasterSettings();
            settings.DeSerializeCollection(Path.Combine(SettingsScreenTests.Bin, "xml"), "settings" + Types.MSext);
            settings.alarmSettings.Enabled = true;
            Thresholds.Threshold limit = settings.thresholds[0].thresholder[(int)Types.ThresholdType.Mer];
            limit.Enabled = true;
            limit.LowFail = 35;
            limit.LowWarn = 38;

            MasterAlarmDisplay display = new MasterAlarmDisplay();
            display.CreateControl();
            MasterAlarms alarms = new MasterAlarms(display)
            {
                AlarmThresholds = (Thresholds)settings.thresholds[0].Clone(),
                Enabled = settings.alarmSettings.Enabled,
                LogPath = dir,
                Channel = ServerFixture.Vsb8.Channel
            };
            ValueWithBar mer = new ValueWithBar { Text = "MER", Option = HistogramType.Mer, RangeMin = 0, RangeMax = 40, LimitLowFail = limit.LowFail, LimitLowPass = limit.LowWarn, LimitHighPass = limit.UpperWarn, LimitHighFail = limit.UpperFail };
            mer.CreateControl();
            mer.ThresholdPassed += alarms.OnThresholdPassed;

            board.TuneChannel(ServerFixture.Vsb8.Channel, null);
            mer.Value = board.Mer;
            Assert.False(alarms.MasterAlarmIndicator);
            Assert.Equal(Color.Red, display.BackColor);

            string file = Path.Combine(dir, "logs", "alarm", DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.CurrentUICulture) + ".csv");
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.Equal(new[] { "\"Date\"", "\"Time\"", "\"Channel\"", "\"Frequency\"", "\"Modulation Type\"", "\"Test\"", "\"Value\"", "\"Event\"", "" }, ClientLogsAndPromptsTests.Fields(lines[0]));
            Assert.Equal(new[] { "\"2\"", "\"57.000\"", "\"" + Tools.GetEnumDescription(Types.ModulationType.VSB8) + "\"", "\"MER\"", "\"" + ServerFixture.Vsb8.Mer.ToString(CultureInfo.CurrentUICulture) + "\"", "\"Fail\"" }, ClientLogsAndPromptsTests.Fields(lines[1]).Skip(2).Take(6));

            alarms.Enabled = false;
            mer.Value = 39;
            Assert.True(alarms.MasterAlarmIndicator);
            Assert.Equal(Color.Green, display.BackColor);
            mer.Value = board.Mer;
            Assert.Equal(Color.Red, display.BackColor);
            Assert.Equal(2, File.ReadAllLines(file).Length);
        }

        private string OldAndNewLog(string kind, out string recent)
        {
            string folder = Path.Combine(dir, board.DeviceSerial.ToString(Types.VelnoTraCulture), "logs", kind);
            Directory.CreateDirectory(folder);
            string old = Path.Combine(folder, "old.csv");
            recent = Path.Combine(folder, "recent.csv");
            File.WriteAllText(old, "");
            File.WriteAllText(recent, "");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-31));
            File.SetLastWriteTime(recent, DateTime.Now.AddDays(-29));
            return old;
        }

        /// <summary>
        /// Run by frmMain when a device is connected (ConnectNoPrompt): the alarm and interval
        /// logs of the device older than the days they are kept for are deleted, those of a log
        /// that is switched off are left.
        /// </summary>
        [Fact]
        public void LogsOlderThanTheyAreKeptForAreDeletedWhenTheDeviceIsConnected()
        {
            string recentAlarm, recentInterval;
            string oldAlarm = OldAndNewLog("alarm", out recentAlarm);
            string oldInterval = OldAndNewLog("interval", out recentInterval);
            MasterSettings settings = new MasterSettings();
            settings.alarmSettings.Enabled = true;
            settings.alarmSettings.StoreFor = TimeSpan.FromDays(30);
            settings.logSettings.LogEnabled = false;
            settings.logSettings.LogStoreFor = TimeSpan.FromDays(30);

            using (frmMain main = new frmMain())
            {
                Action connected = () =>
                {
                    foreach (string method in new[] { "CheckStoreForLog", "CheckStoreForAlarmLog" })
                        typeof(frmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
                };
                typeof(frmMain).GetField("rfmDevice", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, board);
                typeof(frmMain).GetField("clientSettings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, new ClientSettings { LogPath = dir });
                typeof(frmMain).GetField("m_Settings", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, settings);
                connected();
                Assert.False(File.Exists(oldAlarm));
                Assert.True(File.Exists(recentAlarm));
                Assert.True(File.Exists(oldInterval));

                settings.logSettings.LogEnabled = true;
                connected();
                Assert.False(File.Exists(oldInterval));
                Assert.True(File.Exists(recentInterval));
            }
        }
    }
}
