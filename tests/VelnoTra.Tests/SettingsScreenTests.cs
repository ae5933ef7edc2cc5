using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solvelix.BoardsAndChips;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The settings screens (frmSettings, frmSettingsCOFDM) and the dialogs they open, driven
    /// through their controls as frmMain sets them up, over a board on the device stand-in.
    /// </summary>
    public class SettingsScreenTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();
        private readonly string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");
        private readonly List<Form> forms = new List<Form>();
        private readonly List<IVelnoTraDevice> boards = new List<IVelnoTraDevice>();

        public SettingsScreenTests()
        {
            string list = Path.Combine(dir, "devices.txt");
            File.WriteAllLines(list, new[] {
                "device 1043 4301", "device 1077 7701", "noise -52.0", "channel 57000000 VSB8 4.5 31.2" });
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
        }

        public void Dispose()
        {
            foreach (Form form in forms)
                form.Dispose();
            foreach (IVelnoTraDevice board in boards)
                board.Uninitialize();
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Answers the modal windows a click opens, in order: each answer waits for a window whose
        /// type name it names, fills it in and presses its button. Other windows (the detection
        /// progress) are left to close by themselves.
        /// </summary>
        internal sealed class Answers : IDisposable
        {
            private readonly Queue<KeyValuePair<string, Action<Form>>> queue = new Queue<KeyValuePair<string, Action<Form>>>();
            private readonly Timer timer = new Timer { Interval = 50 };

            public Answers()
            {
                timer.Tick += delegate
                {
                    if (queue.Count == 0)
                        return;
                    Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.GetType().Name == queue.Peek().Key);
                    if (open != null)
                        queue.Dequeue().Value(open);
                };
                timer.Start();
            }

            public Answers Expect(string formType, Action<Form> answer)
            {
                queue.Enqueue(new KeyValuePair<string, Action<Form>>(formType, answer));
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

        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        private static void Click(Control root, string button)
        {
            Find<Button>(root, button).PerformClick();
        }

        private T Board<T>(long serial) where T : IVelnoTraDevice, new()
        {
            T board = new T();
            Assert.True(board.InitializeSerial(serial));
            boards.Add(board);
            board.GetType().GetMethod("SetRemoteDirectory").Invoke(board, new object[] { dir });
            return board;
        }

        private MasterSettings Settings(string plan)
        {
            return new MasterSettings { DefaultDir = dir, CurrentPlan = plan, CurrentProfile = "", LimitMeasureUnits = Types.LevelMeasurementUnits.dBmV };
        }

        private void SavePlan(string name, string extension, params DemodChannel[] channels)
        {
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            foreach (DemodChannel channel in channels)
                plan.Add(channel);
            plan.SerializeCollection(name + extension);
        }

        /// <summary>A template plan, in the folder the create and detect dialogs offer them from.</summary>
        private void SaveTemplate(string name, params DemodChannel[] channels)
        {
            SavePlan(name, Types.CPext, channels);
            Directory.CreateDirectory(Path.Combine(dir, "xml", "default"));
            File.Move(PlanFile(name), Path.Combine(dir, "xml", "default", name + Types.CPext));
        }

        private string PlanFile(string name)
        {
            return Path.Combine(dir, "xml", "plans", name + Types.CPext);
        }

        private ChannelPlan LoadPlan(string name)
        {
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            plan.DeSerializeCollection(name + Types.CPext);
            return plan;
        }

        /// <summary>Opens the 8VSB/QAM screen as frmMain.RetrieveSettings8VSB does.</summary>
        private frmSettings Open(MasterSettings settings, ClientSettings client)
        {
            frmSettings form = new frmSettings(Board<Board1043>(4301))
            {
                RemoteHost = "127.0.0.1",
                ClientSettings = client,
                Settings = settings,
                RemoteTypesReference = new RemoteTypes()
            };
            forms.Add(form);
            form.Show();
            return form;
        }

        [Fact]
        public void SettingsScreenLoadsTheSettingsAndReturnsThemChangedAfterOk()
        {
            SavePlan("Cable", Types.CPext, new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, "two"));
            MasterSettings settings = Settings("Cable");
            settings.alarmSettings.Enabled = true;
            settings.berResetWindow.TimeCollections[(int)Types.BerType.PreFec].BerValuesAsSeconds = 90;
            Thresholds.Threshold level = settings.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel];
            level.Enabled = true;
            level.LowFail = -10;
            level.LowWarn = -5;
            level.UpperWarn = 20;
            level.UpperFail = 25;
            ClientSettings client = new ClientSettings { LogPath = dir };

            frmSettings form = Open(settings, client);

            Threshold4Val rfLevel = Find<Threshold4Val>(form, "v4tRFLevel");
            Assert.Equal("-10", rfLevel.Low);
            Assert.Equal("25", rfLevel.High);
            Assert.Equal("1", Find<TextBox>(form, "txtPreFECMin").Text);
            Assert.Equal("30", Find<TextBox>(form, "txtPreFECSec").Text);
            Assert.True(Find<RadioButton>(form, "rdoDbmv").Checked);
            Assert.Equal("Cable", Find<ListBox>(form, "lstChannelPlan").Text);

            rfLevel.High = "30";
            Find<TextBox>(form, "txtPreFECMin").Text = "2";
            Find<CheckBox>(form, "chkEnableLog").Checked = true;
            Find<CheckBox>(form, "chkTestPointEnabled").Checked = true;
            Find<NumericUpDown>(form, "nudTestPointOffset").Value = 12;
            Click(form, "btnOk");

            Thresholds.Threshold back = form.Settings.thresholds[0].thresholder[(int)Types.ThresholdType.ChannelLevel];
            Assert.Equal(30, back.UpperFail);
            Assert.Equal(-10, back.LowFail);
            Assert.Equal(150, form.Settings.berResetWindow.TimeCollections[(int)Types.BerType.PreFec].BerValuesAsSeconds);
            Assert.True(form.Settings.logSettings.LogEnabled);
            Assert.Equal("Cable", form.Settings.CurrentPlan);
            Assert.True(form.ClientSettings.TestPointModeEnabled);
            Assert.Equal(12, form.ClientSettings.TestPointOffset);
        }

        /// <summary>
        /// Also the COFDM page's own settings: the demodulator overrides ("Auto" included) and the
        /// log options, whose boxes skip the slots this page has none for.
        /// </summary>
        [Fact]
        public void CofdmSettingsScreenLoadsTheSettingsAndReturnsThemChangedAfterOk()
        {
            SavePlan("Mux", Types.C2ext, new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "21", 474000000, "mux"));
            MasterSettings settings = Settings("Mux");
            settings.DeviceSettings = new Board1077AdditionalDeviceSettings
            {
                Fft = Types.Fft.HardwareDefault,
                GuardInterval = Types.Guard.Div1_32,
                Constellation = Types.Constellation.QAM64,
                CodeRate = Types.Coderate.Rate5_6,
                Hierarchy = Types.Hierarchy.None,
                Mirror = Types.Mirror.Normal
            };
            settings.logSettings.LogSettingsObj[2].Enabled = true;
            frmSettingsCOFDM form = new frmSettingsCOFDM
            {
                RemoteHost = "127.0.0.1",
                ClientSettings = new ClientSettings { LogPath = dir },
                Device = Board<Board1077>(7701),
                Settings = settings,
                RemoteTypesReference = new RemoteTypes()
            };
            forms.Add(form);
            form.Show();

            Assert.Equal("Auto", Find<ComboBox>(form, "cmbTransmission").Text);
            Assert.Equal("5/6", Find<ComboBox>(form, "cmbCodeRate").Text);
            Assert.Equal("64-QAM", Find<ComboBox>(form, "cmbConstellation").Text);
            Assert.True(Find<CheckBox>(form, "chkLogMER").Checked);
            Assert.False(Find<CheckBox>(form, "chkLogMargin").Checked);
            Assert.Equal("474.000", Find<TextBox>(form, "txtFreq").Text);
            Assert.Equal("8 MHz", Find<ComboBox>(form, "cmbBandwidth").Text);

            Find<ComboBox>(form, "cmbGuardInterval").SelectedItem = "1/8";
            Find<CheckBox>(form, "chkLogSER").Checked = true;
            Find<TextBox>(form, "txtErrorSec").Text = "45";
            using (Answers answers = new Answers())
            {
                // Showing the channel can mark the plan as changed (cmbBroadcast_SelectedIndexChanged);
                // then OK asks to save it first.
                answers.ExpectMessage("OK");
                Click(form, "btnOk");
            }

            Board1077AdditionalDeviceSettings device = Assert.IsType<Board1077AdditionalDeviceSettings>(form.Settings.DeviceSettings);
            Assert.Equal(Types.Guard.Div1_8, device.GuardInterval);
            Assert.Equal(Types.Coderate.Rate5_6, device.CodeRate);
            Assert.Equal(Types.Fft.HardwareDefault, device.Fft);
            Assert.True(form.Settings.logSettings.LogSettingsObj[5].Enabled);
            Assert.True(form.Settings.logSettings.LogSettingsObj[2].Enabled);
            Assert.Equal(45, form.Settings.berResetWindow.TimeCollections[(int)Types.BerType.ErrorSec].BerValuesAsSeconds);
            Assert.Equal("Mux", form.Settings.CurrentPlan);
        }

        [Fact]
        public void ChannelPlanIsCreatedRenamedGivenAChannelAndHasItRemoved()
        {
            SaveTemplate("Broadcast");
            frmSettings form = Open(Settings(""), new ClientSettings { LogPath = dir });
            ListBox plans = Find<ListBox>(form, "lstChannelPlan");
            using (Answers answers = new Answers())
            {
                answers.Expect("dlgChannelPlan", f => { Find<TextBox>(f, "txtAddPlan").Text = "Roof"; Click(f, "btnAccept"); });
                Click(form, "btnCreatePlan");
                Assert.Equal("Roof", plans.Text);
                Assert.True(File.Exists(PlanFile("Roof")));
                Click(form, "btnSavePlan");

                answers.Expect("dlgEditPlan", f => { Find<TextBox>(f, "txtChangePlan").Text = "Attic"; Click(f, "btnAccept"); });
                Click(form, "btnChangeName");
                Assert.Equal("Attic", plans.Text);
                Assert.False(File.Exists(PlanFile("Roof")));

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
                ChannelPlan attic = LoadPlan("Attic");
                Assert.Equal(1, attic.Count);
                Assert.Equal(57000000, attic[0].Frequency);
                Assert.Equal(Types.ModulationType.VSB8, attic[0].ModulationType);

                answers.ExpectMessage("OK");
                Find<ListBox>(form, "lstChannel").SelectedIndex = 0;
                Click(form, "btnRemoveChan");
                Click(form, "btnSavePlan");
                Assert.Equal(0, LoadPlan("Attic").Count);
                Assert.Equal(0, answers.Left);
            }
        }

        /// <summary>
        /// A threshold box takes any number and nothing else; a BER window box takes whole
        /// numbers only.
        /// </summary>
        [Fact]
        public void NonNumericThresholdIsRefusedByItsValidator()
        {
            MasterSettings settings = Settings("");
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

        /// <summary>
        /// Channel detection scans the template's channels on the board and keeps the one on air,
        /// with the modulation it locked on, in a new plan.
        /// </summary>
        [Fact]
        public void ChannelDetectionKeepsTheChannelsOnAir()
        {
            SaveTemplate("Broadcast",
                new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""),
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""));
            frmSettings form = Open(Settings(""), new ClientSettings { LogPath = dir });
            using (Answers answers = new Answers())
            {
                answers.Expect("ChannelDetectDialog", f =>
                {
                    Find<TextBox>(f, "txtAddPlan").Text = "Found";
                    Find<CheckBox>(f, "eightVsbCheckBox").Checked = true;
                    Click(f, "btnAccept");
                });
                Click(form, "btnChannelDetect");
                Assert.Equal(0, answers.Left);
            }

            ChannelPlan found = LoadPlan("Found");
            Assert.Equal(1, found.Count);
            Assert.Equal(57000000, found[0].Frequency);
            Assert.Equal(Types.ModulationType.VSB8, found[0].ModulationType);
            Assert.Equal("Found", Find<ListBox>(form, "lstChannelPlan").Text);
        }
    }
}
