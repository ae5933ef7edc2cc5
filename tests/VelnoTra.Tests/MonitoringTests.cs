using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solvelix;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// Live monitoring end to end: the main window as Program opens it, connected through its
    /// connect prompt to the test server (127.0.0.1) and the boards on the device stand-in.
    /// A device gets its settings as its first connect leaves them (the default settings with the
    /// test's plan chosen) and its plan on the server; the stand-in is not activated, so the
    /// program runs as its free version.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class MonitoringTests : IDisposable
    {
        private const string Plan = "Monitor";
        private static readonly DemodChannel OffAir = new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, "");
        private static readonly CDeviceId Dta134 = ServerFixture.Devices[0];
        private static readonly CDeviceId Cofdm = ServerFixture.Devices[2];

        private readonly ServerFixture fixture;
        private readonly List<string> settingsFolders = new List<string>();
        private readonly List<IDisposable> opened = new List<IDisposable>();

        public MonitoringTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            foreach (IDisposable item in Enumerable.Reverse(opened))
                item.Dispose();
            foreach (string folder in settingsFolders)
                Directory.Delete(folder, true);
        }

        /// <summary>Waits, keeping the windows going, until the condition holds or the time is up.</summary>
        internal static bool Until(Func<bool> condition, int timeout = ServerFixture.Timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeout)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        private static IVelnoTraDevice Board(CDeviceId device)
        {
            return ServerFixture.Board(device);
        }

        private static string Listed(CDeviceId device)
        {
            return device.type + " (" + device.serialNum + ")";
        }

        /// <summary>The text a message box shows (Mono's message box draws it itself).</summary>
        private static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>As a user presses the keys on the control.</summary>
        internal static void Press(Control control, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// The device's settings as its first connect leaves them, with the plan chosen, and the
        /// plan on the server.
        /// </summary>
        private void Prepare(CDeviceId device, string settingsExtension, string planExtension, DemodChannel[] channels)
        {
            MasterSettings settings = new MasterSettings();
            settings.DeSerializeCollection(Path.Combine(SettingsScreenTests.Bin, "xml"), "settings" + settingsExtension);
            settings.CurrentPlan = Plan;
            string folder = Path.Combine(SettingsManager.SettingsDirectory, device.serialNum.ToString(Types.VelnoTraCulture));
            Directory.CreateDirectory(folder);
            settingsFolders.Add(folder);
            settings.SerializeCollection(folder, "settings" + settingsExtension);

            Board(device).SetRemoteDirectory(fixture.Dir);
            ChannelPlan plan = new ChannelPlan { DefaultDir = fixture.Dir };
            foreach (DemodChannel channel in channels)
                plan.Add(channel);
            plan.SerializeCollection(Plan + planExtension);
        }

        /// <summary>
        /// Answers the connect prompt as a user does: types the address, and once the prompt
        /// lists the device chooses it and presses Connect; then, if given, runs while the prompt
        /// closes. Fills listed with what the prompt listed.
        /// </summary>
        private static void AnswerPrompt(SettingsScreenTests.Answers answers, CDeviceId device, List<string> listed, Action then = null)
        {
            answers.Expect("ConnectToPrompt", f =>
            {
                ComboBox devices = (ComboBox)f.Controls.Find("cmbDevice", true).Single();
                Search(f);
                if (!Until(() => devices.Items.Count == ServerFixture.Devices.Length))
                {
                    SettingsScreenTests.Click(f, "cmdCancel");
                    return;
                }
                listed.AddRange(devices.Items.Cast<string>());
                devices.SelectedItem = Listed(device);
                SettingsScreenTests.Click(f, "cmdConnect");
                if (then != null)
                    then();
            });
        }

        /// <summary>Types a server's address into the prompt and presses Enter.</summary>
        private static void Search(Form prompt, string server = "127.0.0.1")
        {
            ComboBox address = (ComboBox)prompt.Controls.Find("cmbIpAddress", true).Single();
            address.Text = server;
            Press(address, Keys.Enter);
        }

        private MainWindow Open()
        {
            MainWindow main = new MainWindow();
            opened.Add(main);
            return main;
        }

        private SettingsScreenTests.Answers Answers()
        {
            SettingsScreenTests.Answers answers = new SettingsScreenTests.Answers();
            opened.Add(answers);
            return answers;
        }

        private MainWindow ConnectDta134(params DemodChannel[] channels)
        {
            Prepare(Dta134, Types.MSext, Types.CPext, channels);
            MainWindow main = Open();
            AnswerPrompt(Answers(), Dta134, new List<string>());
            main.Click("tbbConnect");
            return main;
        }

        private static ChannelStatusBar StatusBar(MainWindow main)
        {
            return main.Find<ChannelStatusBar>("sbStatusBar");
        }

        private static bool Locked(MainWindow main, bool locked)
        {
            return StatusBar(main).ReceiverLocked == locked && StatusBar(main).FecLocked == locked;
        }

        [Fact]
        public void ConnectListsTheServersDevicesAndOpensTheChosenOne()
        {
            Prepare(Dta134, Types.MSext, Types.CPext, new[] { ServerFixture.Vsb8.Channel });
            MainWindow main = Open();
            List<string> listed = new List<string>();
            AnswerPrompt(Answers(), Dta134, listed);

            main.Click("tbbConnect");

            Assert.Equal(ServerFixture.Devices.Select(Listed).OrderBy(d => d), listed.OrderBy(d => d));
            Assert.Equal("DTA134", main.Find<Label>("deviceNameLabel").Text);
            Assert.False(main.Button("tbbConnect").Enabled);
            Assert.True(main.Button("tbbDisconnect").Enabled);
            Assert.True(Board(Dta134).IsConnected);
            Assert.Equal("Channel 2   57.000 MHz  8VSB", StatusBar(main).Panels[1].Text);
        }

        /// <summary>
        /// Connected next to a device whose plan has no channel, the status bar shows no channel,
        /// not the last one of the device before.
        /// </summary>
        [Fact]
        public void ADeviceWithoutChannelsShowsNoChannelAfterOneWithChannels()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel);
            Press(main.Form, Keys.Control | Keys.D);
            CDeviceId dtu234 = ServerFixture.Devices[1];
            Prepare(dtu234, Types.MSext, Types.CPext, new DemodChannel[0]);
            AnswerPrompt(Answers(), dtu234, new List<string>());

            main.Click("tbbConnect");

            Assert.Equal("DTU234", main.Find<Label>("deviceNameLabel").Text);
            Assert.Equal("No channel", StatusBar(main).Panels[1].Text);
        }

        /// <summary>
        /// The poller shows the locks of the channel tuned; the status bar's next-channel button
        /// tunes the board to the next channel of the plan, which is not on air.
        /// </summary>
        [Fact]
        public void AChannelOnAirShowsLockedAndTheNextOneNotOnAirUnlocked()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel, OffAir);
            Assert.True(Until(() => Locked(main, true)));
            Assert.Equal(ServerFixture.Vsb8.Channel.Frequency, Board(Dta134).TunerFrequencyHz);

            StatusBar(main).ChannelUp();

            Assert.Equal(OffAir.Frequency, Board(Dta134).TunerFrequencyHz);
            Assert.True(Until(() => Locked(main, false)));
            Assert.Equal("Channel 3   63.000 MHz  8VSB", StatusBar(main).Panels[1].Text);
        }

        [Fact]
        public void ChannelChangesFromTheStatusBarMenuAndWithCtrlPlusAndMinus()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel, OffAir, ServerFixture.Qam256B.Channel);
            ContextMenu menu = StatusBar(main).ContextMenu;
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
            Assert.Equal(new[] { "2 ", "3 ", "12 " }, menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
            Assert.True(menu.MenuItems[0].Checked);

            menu.MenuItems[2].PerformClick();
            Assert.Equal(ServerFixture.Qam256B.Channel.Frequency, Board(Dta134).TunerFrequencyHz);
            Assert.True(Until(() => Locked(main, true)));

            Press(main.Form, Keys.Control | Keys.Subtract);
            Assert.Equal(OffAir.Frequency, Board(Dta134).TunerFrequencyHz);
            Press(main.Form, Keys.Control | Keys.Add);
            Assert.Equal(ServerFixture.Qam256B.Channel.Frequency, Board(Dta134).TunerFrequencyHz);
        }

        [Fact]
        public void AboutShowsTheDeviceItsSerialAndCalibrationDate()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel);
            TabControl tabs = main.Find<TabControl>("tcTabControl");

            tabs.SelectedTab = main.Find<TabPage>("tbAbout");

            Assert.Equal("DTA-134", main.Find<Label>("lblAboutDevice").Text);
            Assert.Equal("104300101", main.Find<Label>("lblAboutDeviceSerial").Text);
            Assert.Equal(ServerFixture.CalDate.ToString("d", Types.VelnoTraCulture), main.Find<Label>("lblAboutDeviceCalDate").Text);
            Assert.Equal("0.0.0.1", main.Find<Label>("lblAboutDeviceDll").Text);
        }

        private static T Field<T>(MainWindow main, string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main.Form);
        }

        /// <summary>
        /// Also the timer that holds the attenuation frozen while the channel is locked: left
        /// running it would go on calling the device.
        /// </summary>
        [Fact]
        public void DisconnectStopsThePollerAndLetsTheDeviceGo()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel);
            RfmPoller poller = Field<RfmPoller>(main, "mainPoller");
            System.Windows.Forms.Timer freeze = Field<System.Windows.Forms.Timer>(main, "timerFreezeAttenuation");
            Assert.True(Until(() => freeze.Enabled));

            Press(main.Form, Keys.Control | Keys.D);

            Assert.True(Until(() => !poller.IsThreadRunning));
            Assert.False(freeze.Enabled);
            Assert.False(Board(Dta134).IsConnected);
            Assert.True(main.Button("tbbConnect").Enabled);
            Assert.False(main.Button("tbbDisconnect").Enabled);
            Assert.Equal("", main.Find<Label>("deviceNameLabel").Text);
        }

        /// <summary>
        /// The board reports the device not activated: the program runs as its free version, and
        /// the device refuses the activation file the Activate button hands it.
        /// </summary>
        [Fact]
        public void NotActivatedTheFreeVersionRunsAndActivationIsRefused()
        {
            MainWindow main = ConnectDta134(ServerFixture.Vsb8.Channel);
            string file = Path.Combine(fixture.Dir, "activation.xml");
            File.WriteAllText(file, "<Activation serial=\"104300101\">\r\n</Activation>");

            Assert.EndsWith("Limited Functionality Mode - 127.0.0.1", main.Form.Text);
            Assert.True(main.Button("tbbDongle").Visible);
            Assert.False(main.Button("tbbAutoInspect").Enabled);
            Assert.False(main.Find<TabPage>("tbLiveMonitoring").Enabled);

            string refusal = null;
            SettingsScreenTests.Answers answers = Answers();
            answers.ExpectMessage("OK")
                .Expect("DialogForm", f =>
                {
                    f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("Activation File")).Text = file;
                    f.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                })
                .Expect("MessageBoxForm", f => { refusal = f.Text; f.Controls.OfType<Button>().Single().PerformClick(); });
            main.Click("tbbDongle");

            Assert.True(Until(() => refusal != null));
            Assert.Equal("VelnoTra Activation Failed", refusal);
            Assert.False(Board(Dta134).IsDongled);
            Assert.True(main.Button("tbbDisconnect").Enabled);
        }

        /// <summary>
        /// The COFDM board connects with its own tabs, and the modulation scheme tab shows the
        /// parameters of the channel it locked on.
        /// </summary>
        [Fact]
        public void CofdmBoardShowsTheModulationSchemeOfTheChannelOnAir()
        {
            Prepare(Cofdm, Types.M2ext, Types.C2ext, new[] { ServerFixture.Cofdm.Channel });
            MainWindow main = Open();
            AnswerPrompt(Answers(), Cofdm, new List<string>());
            main.Click("tbbConnect");
            TabControl tabs = main.Find<TabControl>("tcTabControl");
            Assert.Equal(new[] { "System Monitor", "Modulation Scheme", "Modulation Detail", "Spectrum Detail", "About" },
                tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.True(Until(() => Locked(main, true)));

            tabs.SelectedTab = main.Find<TabPage>("tbModulationScheme");

            Assert.True(Until(() => main.Find<Label>("ConstellationDisplay").Text == "64-QAM"));
            Assert.Equal("2/3", main.Find<Label>("CodeRateDisplay").Text);
            Assert.Equal("1/4", main.Find<Label>("GuardIntervalDisplay").Text);
        }

        /// <summary>
        /// With no server at the address the prompt lists no device and says why; the main window
        /// stays unconnected.
        /// </summary>
        [Fact]
        public void NoServerAtTheAddressTheConnectPromptSaysSo()
        {
            MainWindow main = Open();
            bool refused = false;
            Answers().Expect("ConnectToPrompt", f =>
            {
                Label message = (Label)f.Controls.Find("lblMessage", true).Single();
                ComboBox devices = (ComboBox)f.Controls.Find("cmbDevice", true).Single();
                Search(f, "127.0.0.2");
                refused = Until(() => message.Text == "Connection refused" && devices.Items.Count == 0);
                SettingsScreenTests.Click(f, "cmdCancel");
            });

            main.Click("tbbConnect");

            Assert.True(refused, "the prompt did not show the refusal with no device listed");
            Assert.True(main.Button("tbbConnect").Enabled);
            Assert.Equal("", main.Find<Label>("deviceNameLabel").Text);
        }

        /// <summary>
        /// The device chosen in the prompt is taken off the server before the connection is made:
        /// the connect fails with the program's message, and nothing stays connected.
        /// </summary>
        [Fact]
        public void ADeviceGoneBeforeTheConnectionGivesTheConnectFailure()
        {
            Prepare(Dta134, Types.MSext, Types.CPext, new[] { ServerFixture.Vsb8.Channel });
            MainWindow main = Open();
            SettingsScreenTests.Answers answers = Answers();
            string failure = null;
            bool gone = false;
            AnswerPrompt(answers, Dta134, new List<string>(), () =>
            {
                fixture.WriteList(ServerFixture.Devices.Skip(1));
                gone = SpinWait.SpinUntil(() => !ServerFixture.Published(Board(Dta134)), ServerFixture.Timeout);
            });
            answers.Expect("MessageBoxForm", f => { failure = MessageText(f); f.Controls.OfType<Button>().Single().PerformClick(); });
            try
            {
                main.Click("tbbConnect");
            }
            finally
            {
                fixture.WriteList(ServerFixture.Devices);
                Assert.True(fixture.WaitForDevices());
            }

            Assert.True(gone);
            Assert.StartsWith("Failed to connect, did you select the right type of service?", failure);
            Assert.True(main.Button("tbbConnect").Enabled);
            Assert.False(main.Button("tbbDisconnect").Enabled);
        }
    }
}
