using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using Solvelix;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The settings screens (frmSettings, frmSettingsCOFDM) and the dialogs they open, driven
    /// through their controls as frmMain opens them (RetrieveSettings8VSB, RetrieveSettingsCOFDM):
    /// over a board of the test server and its RemoteIO, the device's settings as its first
    /// connect leaves them (the default settings), and its plans in the board's folder on the
    /// server, which each test points at a folder of its own.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class SettingsScreenTests : IDisposable
    {
        private static readonly CDeviceId Dta134 = ServerFixture.Devices[0];
        private static readonly CDeviceId Cofdm = ServerFixture.Devices[2];
        /// <summary>The client's folder, which holds the default settings (frmMain's DefaultDir).</summary>
        internal static readonly string Bin = Path.GetDirectoryName(typeof(frmMain).Assembly.Location);

        private readonly string dir = TestFolder.Create();
        private readonly RemoteTypes io = ServerFixture.Get<RemoteTypes>("RemoteIO");
        private readonly List<Form> forms = new List<Form>();
        private readonly List<IVelnoTraDevice> boards = new List<IVelnoTraDevice>();
        private readonly List<string> settingsFolders = new List<string>();

        public SettingsScreenTests(ServerFixture fixture)
        {
        }

        public void Dispose()
        {
            foreach (Form form in forms)
                form.Dispose();
            foreach (IVelnoTraDevice board in boards)
                board.SetRemoteDirectory(io.DefaultDir);
            foreach (string folder in settingsFolders)
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Answers the modal windows a click opens, in order: each answer waits for a window whose
        /// type name it names (and, if given, until it is ready), fills it in and presses its
        /// button. Other windows (the detection progress) are left to close by themselves.
        /// </summary>
        internal sealed class Answers : IDisposable
        {
            private readonly Queue<Tuple<string, Func<Form, bool>, Action<Form>>> queue = new Queue<Tuple<string, Func<Form, bool>, Action<Form>>>();
            private readonly Timer timer = new Timer { Interval = 50 };

            public Answers()
            {
                timer.Tick += delegate
                {
                    if (queue.Count == 0)
                        return;
                    Form open;
                    try
                    {
                        open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.GetType().Name == queue.Peek().Item1);
                    }
                    catch (InvalidOperationException)
                    {
                        return; // another thread opened or closed a form meanwhile: look again on the next tick
                    }
                    if (open != null && queue.Peek().Item2(open))
                        queue.Dequeue().Item3(open);
                };
                timer.Start();
            }

            public Answers Expect(string formType, Action<Form> answer, Func<Form, bool> ready = null)
            {
                queue.Enqueue(Tuple.Create(formType, ready ?? (f => true), answer));
                return this;
            }

            public Answers ExpectMessage(string buttonText)
            {
                return Expect("MessageBoxForm", f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick());
            }

            public int Left { get { return queue.Count; } }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        internal static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        internal static void Click(Control root, string button)
        {
            Find<Button>(root, button).PerformClick();
        }

        /// <summary>As a user leaves a box: its Validating handlers run.</summary>
        private static void Leave(Control box)
        {
            typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new CancelEventArgs() });
        }

        /// <summary>The board as the client reaches it, with its plans in this test's folder.</summary>
        private IVelnoTraDevice Board(CDeviceId device)
        {
            IVelnoTraDevice board = ServerFixture.Board(device);
            board.SetRemoteDirectory(dir);
            boards.Add(board);
            return board;
        }

        /// <summary>
        /// The device's settings as its first connect leaves them: the default settings, in the
        /// folder frmMain keeps them in, which the screens save back to.
        /// </summary>
        private MasterSettings Settings(CDeviceId device, string plan, string extension)
        {
            string folder = Path.Combine(SettingsManager.SettingsDirectory, device.serialNum.ToString(Types.VelnoTraCulture));
            Directory.CreateDirectory(folder);
            settingsFolders.Add(folder);
            MasterSettings settings = new MasterSettings();
            settings.DeSerializeCollection(Path.Combine(Bin, "xml"), "settings" + extension);
            settings.DefaultDir = Bin;
            settings.CurrentPlan = plan;
            return settings;
        }

        /// <summary>What the screen saved for the device, as the next connect reads it.</summary>
        private static MasterSettings Saved(CDeviceId device, string extension)
        {
            MasterSettings settings = new MasterSettings();
            settings.DeSerializeCollection(Path.Combine(SettingsManager.SettingsDirectory, device.serialNum.ToString(Types.VelnoTraCulture)), "settings" + extension);
            settings.DefaultDir = Bin;
            return settings;
        }

        private ChannelPlan SavePlan(string name, string extension, params DemodChannel[] channels)
        {
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            foreach (DemodChannel channel in channels)
                plan.Add(channel);
            plan.SerializeCollection(name + extension);
            return plan;
        }

        /// <summary>A template plan, in the folder the create and detect dialogs offer them from.</summary>
        private void SaveTemplate(string name, string extension, params DemodChannel[] channels)
        {
            SettingsTests.WriteTemplate(dir, name + extension, channels);
        }

        private string PlanFile(string name, string extension)
        {
            return Path.Combine(dir, "xml", "plans", name + extension);
        }

        private ChannelPlan LoadPlan(string name, string extension)
        {
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            plan.DeSerializeCollection(name + extension);
            return plan;
        }

        /// <summary>Opens the 8VSB/QAM screen as frmMain.RetrieveSettings8VSB does.</summary>
        private frmSettings Open(MasterSettings settings, ClientSettings client)
        {
            frmSettings form = new frmSettings(Board(Dta134))
            {
                RemoteHost = "127.0.0.1",
                ClientSettings = client,
                Settings = settings,
                RemoteTypesReference = io
            };
            forms.Add(form);
            form.Show();
            return form;
        }

        /// <summary>Opens the COFDM screen as frmMain.RetrieveSettingsCOFDM does.</summary>
        private frmSettingsCOFDM OpenCofdm(IVelnoTraDevice board, MasterSettings settings)
        {
            frmSettingsCOFDM form = new frmSettingsCOFDM
            {
                RemoteHost = "127.0.0.1",
                ClientSettings = new ClientSettings { LogPath = dir },
                Device = board,
                Settings = settings,
                RemoteTypesReference = io
            };
            forms.Add(form);
            form.Show();
            return form;
        }

        /// <summary>
        /// Limits, BER windows, level unit and test point changed on the screen come back in the
        /// settings and are saved for the device; opened again from what was saved, the screen
        /// shows them. The RF level limits are entered in the unit chosen and kept in dBmV.
        /// </summary>
        [Fact]
        public void SettingsChangedOnTheScreenAreSavedForTheDeviceAndShownOnReopening()
        {
            SavePlan("Cable", Types.CPext, ServerFixture.Vsb8.Channel);
            ClientSettings client = new ClientSettings { LogPath = dir };
            frmSettings form = Open(Settings(Dta134, "Cable", Types.MSext), client);

            Threshold4Val rfLevel = Find<Threshold4Val>(form, "v4tRFLevel");
            Assert.True(Find<RadioButton>(form, "rdoDbmv").Checked);
            Assert.Equal("-15", rfLevel.Low);
            Assert.Equal("1", Find<TextBox>(form, "txtPreFECMin").Text);
            Assert.Equal("Cable", Find<ListBox>(form, "lstChannelPlan").Text);

            Find<RadioButton>(form, "rdoDbm").Checked = true;
            Assert.Equal("-63.75", rfLevel.Low);
            rfLevel.High = "-30";
            Find<TextBox>(form, "txtPreFECMin").Text = "2";
            Find<TextBox>(form, "txtPostFECHrs").Text = "25";
            Find<ComboBox>(form, "cmbAlarmInterval").SelectedIndex = 6;
            Find<CheckBox>(form, "chkEnableLog").Checked = true;
            Find<CheckBox>(form, "chkTestPointEnabled").Checked = true;
            Find<NumericUpDown>(form, "nudTestPointOffset").Value = 12;
            Click(form, "btnOk");

            Thresholds.Threshold level = form.Settings.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel];
            Assert.Equal(Types.LevelMeasurementUnits.dBm, form.Settings.LimitMeasureUnits);
            Assert.Equal(-30 + RFLevel.MEASURE_75OHM, level.UpperFail, 6);
            Assert.Equal(-15, level.LowFail, 6);
            Assert.Equal(120, form.Settings.berResetWindow.TimeCollections[(int)Types.BerType.PreFec].BerValuesAsSeconds);
            Assert.Equal(TimeSpan.FromMinutes(30), form.Settings.alarmSettings.Interval);
            Assert.True(form.Settings.logSettings.LogEnabled);
            Assert.Equal("Cable", form.Settings.CurrentPlan);
            Assert.True(client.TestPointModeEnabled);
            Assert.Equal(12, client.TestPointOffset);

            MasterSettings saved = Saved(Dta134, Types.MSext);
            Assert.Equal(Types.LevelMeasurementUnits.dBm, saved.LimitMeasureUnits);
            frmSettings again = Open(saved, client);
            Assert.True(Find<RadioButton>(again, "rdoDbm").Checked);
            Assert.Equal("-63.75", Find<Threshold4Val>(again, "v4tRFLevel").Low);
            Assert.Equal("-30", Find<Threshold4Val>(again, "v4tRFLevel").High);
            Assert.Equal("2", Find<TextBox>(again, "txtPreFECMin").Text);
            Assert.Equal("25", Find<TextBox>(again, "txtPostFECHrs").Text);
            Assert.True(Find<CheckBox>(again, "chkEnableLog").Checked);
            Assert.True(Find<CheckBox>(again, "chkTestPointEnabled").Checked);
            Assert.Equal(12, Find<NumericUpDown>(again, "nudTestPointOffset").Value);
        }

        /// <summary>
        /// Restore Defaults reads the default settings back, shows them and saves them at once.
        /// </summary>
        [Fact]
        public void RestoreDefaultsShowsAndSavesTheDefaultSettings()
        {
            MasterSettings settings = Settings(Dta134, "", Types.MSext);
            settings.LimitMeasureUnits = Types.LevelMeasurementUnits.dBuV;
            settings.alarmSettings.Enabled = true;
            settings.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel].LowFail = -5;
            frmSettings form = Open(settings, new ClientSettings { LogPath = dir });
            Assert.Equal("55", Find<Threshold4Val>(form, "v4tRFLevel").Low);

            using (Answers answers = new Answers())
            {
                answers.ExpectMessage("Yes");
                Click(form, "btnRestoreDefaults");
                Assert.Equal(0, answers.Left);
            }

            Assert.True(Find<RadioButton>(form, "rdoDbmv").Checked);
            Assert.Equal("-15", Find<Threshold4Val>(form, "v4tRFLevel").Low);
            Assert.False(Find<CheckBox>(form, "chkEnableAlarmLog").Checked);
            MasterSettings saved = Saved(Dta134, Types.MSext);
            Assert.Equal(Types.LevelMeasurementUnits.dBmV, saved.LimitMeasureUnits);
            Assert.False(saved.alarmSettings.Enabled);
            Assert.Equal(-15, saved.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel].LowFail);
        }

        /// <summary>
        /// The COFDM page shows a channel with its own bandwidth; its own settings and the
        /// channel's bandwidth, changed on the screen, reach the board when it is tuned as the
        /// main window tunes it after OK (the plan reloaded, the demodulator settings passed):
        /// the guard interval the screen sets is not the one the channel on air is sent with, so
        /// the board no longer locks. A device's first-connect settings show Auto in the six
        /// demodulator lists, and after OK the board locks on the channel on air (64-QAM, 2/3,
        /// 1/4: none of them the lists' first values).
        /// </summary>
        [Fact]
        public void CofdmSettingsAndBandwidthReachTheBoardAsTheMainWindowTunesIt()
        {
            IVelnoTraDevice board = Board(Cofdm);
            CofdmDemodChannel channel = new CofdmDemodChannel(Types.Bandwidth._7MHz, Types.ModulationType.COFDM, "25", ServerFixture.Cofdm.Channel.Frequency, "");
            SavePlan("Mux", Types.C2ext, channel);
            frmSettingsCOFDM first = OpenCofdm(board, Settings(Cofdm, "Mux", Types.M2ext));
            foreach (string list in new[] { "cmbTransmission", "cmbGuardInterval", "cmbConstellation", "cmbCodeRate", "cmbHierarchy", "cmbMirroring" })
                Assert.Equal("Auto", Find<ComboBox>(first, list).Text);
            using (Answers answers = new Answers())
            {
                answers.ExpectMessage("OK");
                Click(first, "btnOk");
                Assert.Equal(0, answers.Left);
            }
            board.TuneChannel(channel, first.Settings.DeviceSettings);
            Assert.Equal(Types.LockMode.Locked, board.IsLocked);

            MasterSettings settings = Settings(Cofdm, "Mux", Types.M2ext);
            settings.DeviceSettings = new Board1077AdditionalDeviceSettings
            {
                Fft = Types.Fft.HardwareDefault,
                GuardInterval = Types.Guard.Div1_4,
                Constellation = Types.Constellation.QAM64,
                CodeRate = Types.Coderate.Rate2_3,
                Hierarchy = Types.Hierarchy.None,
                Mirror = Types.Mirror.Normal
            };
            settings.logSettings.LogSettingsObj[2].Enabled = true;
            board.TuneChannel(channel, settings.DeviceSettings);
            Assert.Equal(Types.LockMode.Locked, board.IsLocked);
            frmSettingsCOFDM form = OpenCofdm(board, settings);

            Assert.Equal("Auto", Find<ComboBox>(form, "cmbTransmission").Text);
            Assert.Equal("2/3", Find<ComboBox>(form, "cmbCodeRate").Text);
            Assert.Equal("64-QAM", Find<ComboBox>(form, "cmbConstellation").Text);
            Assert.True(Find<CheckBox>(form, "chkLogMER").Checked);
            Assert.False(Find<CheckBox>(form, "chkLogMargin").Checked);
            Assert.Equal("506.000", Find<TextBox>(form, "txtFreq").Text);
            Assert.Equal("7 MHz", Find<ComboBox>(form, "cmbBandwidth").Text);

            Find<ComboBox>(form, "cmbGuardInterval").SelectedItem = "1/8";
            Find<ComboBox>(form, "cmbBandwidth").SelectedItem = "6 MHz";
            Find<CheckBox>(form, "chkLogSER").Checked = true;
            Find<TextBox>(form, "txtErrorSec").Text = "45";
            using (Answers answers = new Answers())
            {
                answers.ExpectMessage("OK");
                Click(form, "btnOk");
                Assert.Equal(0, answers.Left);
            }

            Board1077AdditionalDeviceSettings device = Assert.IsType<Board1077AdditionalDeviceSettings>(form.Settings.DeviceSettings);
            Assert.Equal(Types.Guard.Div1_8, device.GuardInterval);
            Assert.Equal(Types.Coderate.Rate2_3, device.CodeRate);
            Assert.True(form.Settings.logSettings.LogSettingsObj[5].Enabled);
            Assert.True(form.Settings.logSettings.LogSettingsObj[2].Enabled);
            Assert.Equal(105, form.Settings.berResetWindow.TimeCollections[(int)Types.BerType.ErrorSec].BerValuesAsSeconds);
            Assert.Equal("Mux", form.Settings.CurrentPlan);

            ChannelPlan plan = board.remoteChannelPlan;
            plan.DeSerializeCollection(form.Settings.CurrentPlan + Types.C2ext);
            board.TuneChannel(plan[0], form.Settings.DeviceSettings);
            Assert.Equal(6, board.ChannelBandwidth);
            Assert.Equal(Types.Guard.Div1_8, ((Board1077AdditionalDeviceSettings)board.DeviceSettings).GuardInterval);
            Assert.Equal(Types.LockMode.Unlocked, board.IsLocked);
        }

        /// <summary>The QEF chart the COFDM page opens gives the C/N the main window raises the MER limits by.</summary>
        [Fact]
        public void CofdmScreenOpensTheQefChart()
        {
            frmSettingsCOFDM form = OpenCofdm(Board(Cofdm), Settings(Cofdm, "", Types.M2ext));
            Find<TabControl>(form, "tbcMain").SelectedTab = Find<TabPage>(form, "tbpAlarms");
            Click(form, "btnCalcB");
            QefChart chart = Application.OpenForms.OfType<QefChart>().Single();
            forms.Add(chart);

            Steema.TeeChart.Styles.Series qam64 = Find<Steema.TeeChart.TChart>(chart, "tChart1").Series[2];
            Assert.Equal(5, qam64.Count);
            Assert.Equal(Tools.GetQefValue(new Board1077AdditionalDeviceSettings { Constellation = Types.Constellation.QAM64, CodeRate = Types.Coderate.Rate2_3 }), qam64.YValues[1]);
        }

        /// <summary>
        /// A plan made from a template, renamed, given a channel and without it again, then
        /// deleted: each step is kept in the board's folder on the server.
        /// </summary>
        [Fact]
        public void ChannelPlanIsCreatedRenamedGivenAChannelAndHasItRemovedAndIsDeleted()
        {
            SaveTemplate("Broadcast", Types.CPext);
            frmSettings form = Open(Settings(Dta134, "", Types.MSext), new ClientSettings { LogPath = dir });
            ListBox plans = Find<ListBox>(form, "lstChannelPlan");
            using (Answers answers = new Answers())
            {
                answers.Expect("dlgChannelPlan", f => { Find<TextBox>(f, "txtAddPlan").Text = "Roof"; Click(f, "btnAccept"); });
                Click(form, "btnCreatePlan");
                Assert.Equal("Roof", plans.Text);
                Assert.True(File.Exists(PlanFile("Roof", Types.CPext)));
                Click(form, "btnSavePlan");

                answers.Expect("dlgEditPlan", f => { Find<TextBox>(f, "txtChangePlan").Text = "Attic"; Click(f, "btnAccept"); });
                Click(form, "btnChangeName");
                Assert.Equal("Attic", plans.Text);
                Assert.False(File.Exists(PlanFile("Roof", Types.CPext)));

                answers.Expect("dlgAdd", f =>
                {
                    Find<TextBox>(f, "txtAddChannel").Text = "2";
                    Find<TextBox>(f, "txtAddFreq").Text = "57.000";
                    Find<TextBox>(f, "txtAddDesc").Text = "two";
                    Find<ComboBox>(f, "cmbAddType").SelectedIndex = 0;
                    Click(f, "btnOk");
                });
                Click(form, "btnAddChan");
                Click(form, "btnSavePlan");
                ChannelPlan attic = LoadPlan("Attic", Types.CPext);
                Assert.Equal(1, attic.Count);
                Assert.Equal(57000000, attic[0].Frequency);
                Assert.Equal(Types.ModulationType.VSB8, attic[0].ModulationType);

                answers.ExpectMessage("OK");
                Find<ListBox>(form, "lstChannel").SelectedIndex = 0;
                Click(form, "btnRemoveChan");
                Click(form, "btnSavePlan");
                Assert.Equal(0, LoadPlan("Attic", Types.CPext).Count);

                answers.ExpectMessage("OK");
                Click(form, "btnDelete");
                Assert.False(File.Exists(PlanFile("Attic", Types.CPext)));
                Assert.Equal(0, plans.Items.Count);
                Assert.Equal(0, answers.Left);
            }
        }

        /// <summary>
        /// The rename dialog refuses an empty name and stays open; a plan renamed to the name of
        /// another replaces that one, as the screen sets out.
        /// </summary>
        [Fact]
        public void PlanRenamedToTheNameOfAnotherReplacesIt()
        {
            SavePlan("Roof", Types.CPext, ServerFixture.Vsb8.Channel);
            SavePlan("Attic", Types.CPext, ServerFixture.Qam256B.Channel, ServerFixture.Qam64B.Channel);
            frmSettings form = Open(Settings(Dta134, "Roof", Types.MSext), new ClientSettings { LogPath = dir });
            using (Answers answers = new Answers())
            {
                // The dialog's own message box opens after this answer.
                answers.Expect("dlgEditPlan", f => { Find<TextBox>(f, "txtChangePlan").Text = ""; f.BeginInvoke((Action)(() => Click(f, "btnAccept"))); })
                    .ExpectMessage("OK")
                    .Expect("dlgEditPlan", f => { Find<TextBox>(f, "txtChangePlan").Text = "Attic"; Click(f, "btnAccept"); });
                Click(form, "btnChangeName");
                Assert.Equal(0, answers.Left);
            }

            Assert.Equal(new object[] { "Attic" }, Find<ListBox>(form, "lstChannelPlan").Items.Cast<object>());
            Assert.False(File.Exists(PlanFile("Roof", Types.CPext)));
            ChannelPlan attic = LoadPlan("Attic", Types.CPext);
            Assert.Equal(1, attic.Count);
            Assert.Equal(ServerFixture.Vsb8.Channel.Frequency, attic[0].Frequency);
        }

        /// <summary>
        /// On the COFDM page a channel is added by its number: the add dialog asks the server's
        /// CalculateFrequency, which finds it in the template the plan was made from.
        /// </summary>
        [Fact]
        public void CofdmChannelIsAddedByNumberWithTheFrequencyTheServerFindsInTheTemplate()
        {
            SaveTemplate("Europe", Types.C2ext, ServerFixture.Cofdm.Channel);
            ChannelPlan mux = new ChannelPlan { DefaultDir = dir, DefaultFile = "Europe" + Types.C2ext };
            mux.SerializeCollection("Mux" + Types.C2ext);
            frmSettingsCOFDM form = OpenCofdm(Board(Cofdm), Settings(Cofdm, "Mux", Types.M2ext));
            using (Answers answers = new Answers())
            {
                answers.Expect("dlgAdd", f =>
                {
                    TextBox number = Find<TextBox>(f, "txtAddChannel");
                    number.Text = ServerFixture.Cofdm.Channel.ChannelNumber;
                    Leave(number);
                    Click(f, "btnOk");
                });
                Click(form, "btnAddChan");
                Click(form, "btnSavePlan");
                Assert.Equal(0, answers.Left);
            }

            ChannelPlan saved = LoadPlan("Mux", Types.C2ext);
            CofdmDemodChannel added = Assert.IsType<CofdmDemodChannel>(saved[0]);
            Assert.Equal(ServerFixture.Cofdm.Channel.Frequency, added.Frequency);
            Assert.Equal(Types.Bandwidth._8MHz, added.Bandwidth);
            Assert.Equal(Types.ModulationType.COFDM, added.ModulationType);
        }

        /// <summary>
        /// A channel the screens add reaches the plan kept on the server as a proxy when the
        /// client runs in another process (here, a channel published on the test server and
        /// reached through it): the plan keeps its own copy, which it can save.
        /// </summary>
        [Fact]
        public void PlanKeepsItsOwnCopyOfAChannelAddedFromAnotherProcess()
        {
            CofdmDemodChannel made = new CofdmDemodChannel(Types.Bandwidth._7MHz, Types.ModulationType.COFDM, "6", 184500000, "six");
            RemotingServices.Marshal(made, "SettingsScreenTests.Channel");
            try
            {
                DemodChannel proxy = ServerFixture.Get<CofdmDemodChannel>("SettingsScreenTests.Channel");
                Assert.True(RemotingServices.IsTransparentProxy(proxy));
                ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
                plan.Add(proxy);

                Assert.False(RemotingServices.IsTransparentProxy(plan[0]));
                CofdmDemodChannel kept = Assert.IsType<CofdmDemodChannel>(plan[0]);
                Assert.Equal(new object[] { "6", 184500000, Types.Bandwidth._7MHz, Types.ModulationType.COFDM, "six" },
                    new object[] { kept.ChannelNumber, kept.Frequency, kept.Bandwidth, kept.ModulationType, kept.Description });
            }
            finally
            {
                RemotingServices.Disconnect(made);
            }
        }

        /// <summary>
        /// A threshold box takes any number and nothing else; a BER window box takes whole
        /// numbers only.
        /// </summary>
        [Fact]
        public void NonNumericThresholdIsRefusedByItsValidator()
        {
            MasterSettings settings = Settings(Dta134, "", Types.MSext);
            settings.alarmSettings.Enabled = true;
            settings.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel].Enabled = true;
            frmSettings form = Open(settings, new ClientSettings { LogPath = dir });
            TabControl tabs = Find<TabControl>(form, "tbcMain");
            TextBox low = Find<TextBox>(Find<Threshold4Val>(form, "v4tRFLevel"), "txtLow");
            using (Answers answers = new Answers())
            {
                tabs.SelectedTab = Find<TabPage>(form, "tbpAlarms");
                Assert.True(low.Enabled);
                low.Text = "abc";
                answers.ExpectMessage("OK");
                Assert.False(form.ValidateChildren());
                low.Text = "-3.5";
                Assert.True(form.ValidateChildren());

                tabs.SelectedTab = Find<TabPage>(form, "tbpLogging");
                Find<TextBox>(form, "txtPreFECHrs").Text = "1.5";
                answers.ExpectMessage("OK");
                Assert.False(form.ValidateChildren());
                Assert.Equal(0, answers.Left);
            }
        }

        private void Detect(Answers answers, string plan, params string[] boxes)
        {
            answers.Expect("ChannelDetectDialog", f =>
            {
                Find<TextBox>(f, "txtAddPlan").Text = plan;
                foreach (string box in boxes)
                    Find<CheckBox>(f, box).Checked = true;
                Click(f, "btnAccept");
            });
        }

        /// <summary>
        /// Channel detection scans the template's channels on the board and keeps exactly those
        /// on air in the types ticked, each with the modulation it locked on, in a new plan.
        /// </summary>
        [Fact]
        public void ChannelDetectionFindsExactlyTheChannelsOnAirInTheTypesTicked()
        {
            SaveTemplate("Broadcast", Types.CPext,
                new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "12", 207000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "13", 213000000, ""));
            frmSettings form = Open(Settings(Dta134, "", Types.MSext), new ClientSettings { LogPath = dir });
            using (Answers answers = new Answers())
            {
                Detect(answers, "Found", "eightVsbCheckBox", "qam64bCheckBox", "qam256bCheckBox");
                Click(form, "btnChannelDetect");
                Assert.Equal(0, answers.Left);
            }

            ChannelPlan found = LoadPlan("Found", Types.CPext);
            Assert.Equal(new[] { "2 57000000 VSB8", "12 207000000 QAM256B", "13 213000000 QAM64B" },
                found.m_Channels.Cast<DemodChannel>().Select(c => c.ChannelNumber + " " + c.Frequency + " " + c.ModulationType));
            Assert.Equal("Found", Find<ListBox>(form, "lstChannelPlan").Text);
        }

        /// <summary>
        /// With an analog type ticked, the plan found needs the frequency its carrier-to-noise
        /// is measured against: the prompt refuses text that is no number and a frequency out of
        /// the tuner's range, and the plan keeps the one it takes.
        /// </summary>
        [Fact]
        public void AnalogChannelsFoundAskForTheCarrierToNoiseFrequencyWithinTheTunerRange()
        {
            SaveTemplate("Broadcast", Types.CPext,
                new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""));
            frmSettings form = Open(Settings(Dta134, "", Types.MSext), new ClientSettings { LogPath = dir });
            using (Answers answers = new Answers())
            {
                Detect(answers, "Analog", "ntscCheckBox");
                foreach (string entered in new[] { "abc", "2000", "55.250" })
                {
                    // The prompt's own message box opens after this answer.
                    answers.Expect("CNFreqPrompt", f => { Find<TextBox>(f, "txtFrequency").Text = entered; f.BeginInvoke((Action)(() => Click(f, "btnAccept"))); });
                    if (entered != "55.250")
                        answers.ExpectMessage("OK");
                }
                Click(form, "btnChannelDetect");
                Assert.Equal(0, answers.Left);
            }

            ChannelPlan found = LoadPlan("Analog", Types.CPext);
            Assert.Equal(1, found.Count);
            Assert.Equal(Types.ModulationType.NTSC, found[0].ModulationType);
            Assert.Equal(55250000, found.CarrierSignal);
        }

        /// <summary>
        /// A minimum level that is no number is refused in the dialog; detection on a band with
        /// nothing on air says so and makes no plan.
        /// </summary>
        [Fact]
        public void DetectionOnABandWithNothingOnAirSaysSoAndMakesNoPlan()
        {
            SaveTemplate("Broadcast", Types.CPext,
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "4", 69000000, ""));
            frmSettings form = Open(Settings(Dta134, "", Types.MSext), new ClientSettings { LogPath = dir });
            using (Answers answers = new Answers())
            {
                answers.Expect("ChannelDetectDialog", f =>
                {
                    Find<TextBox>(f, "txtAddPlan").Text = "Empty";
                    Find<CheckBox>(f, "eightVsbCheckBox").Checked = true;
                    Find<TextBox>(f, "txtMinLevel").Text = "abc";
                    // The dialog's own message box opens after this answer.
                    f.BeginInvoke((Action)(() => Click(f, "btnAccept")));
                });
                answers.ExpectMessage("OK");
                answers.Expect("ChannelDetectDialog", f => { Find<TextBox>(f, "txtMinLevel").Text = "-20.0"; Click(f, "btnAccept"); });
                answers.ExpectMessage("OK");
                Click(form, "btnChannelDetect");
                Assert.Equal(0, answers.Left);
            }

            Assert.False(File.Exists(PlanFile("Empty", Types.CPext)));
            Assert.Equal(0, Find<ListBox>(form, "lstChannelPlan").Items.Count);
        }
    }
}
