using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The client's main window (frmMain) as Program opens it. When it loads it registers the
    /// process's client channel ("tcp", any port), as the program does once at its start; here
    /// a remoting call of an earlier test may have loaded the runtime's default client channel
    /// under that name first, so that one is let go. The window's channel is let go again when
    /// the test is done.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        public readonly frmMain Form = new frmMain();

        public MainWindow()
        {
            IChannel loaded = ChannelServices.GetChannel("tcp");
            if (loaded != null)
                ChannelServices.UnregisterChannel(loaded);
            Form.Show();
            Application.DoEvents();
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true).Single();
        }

        public ToolBarButton Button(string name)
        {
            return Find<ToolBar>("tbMainToolBar").Buttons.Cast<ToolBarButton>().Single(b => b.Name == name);
        }

        /// <summary>Clicks a toolbar button.</summary>
        public void Click(string name)
        {
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Find<ToolBar>("tbMainToolBar"), new object[] { new ToolBarButtonClickEventArgs(Button(name)) });
        }

        public void Dispose()
        {
            // Disconnected first, the window still runs what the poller handed it before it
            // stopped; then it closes.
            if (Button("tbbDisconnect").Enabled)
            {
                Click("tbbDisconnect");
                for (DateTime until = DateTime.Now.AddMilliseconds(500); DateTime.Now < until; System.Threading.Thread.Sleep(20))
                    Application.DoEvents();
            }
            Form.Close();
            Form.Dispose();
            ChannelServices.UnregisterChannel(ChannelServices.GetChannel("tcp"));
        }
    }

    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensWithItsToolbarAndTabsAndNothingConnected()
        {
            using (MainWindow main = new MainWindow())
            {
                Assert.Equal(new[] { "Connect", "Disconnect", "Auto Insp.", "Settings", "Snapshot", "Record", "Disable", "Activate" },
                    main.Find<ToolBar>("tbMainToolBar").Buttons.Cast<ToolBarButton>().Where(b => b.Style != ToolBarButtonStyle.Separator).Select(b => b.Text));
                Assert.True(main.Button("tbbConnect").Enabled);
                Assert.False(main.Button("tbbDisconnect").Enabled);
                Assert.False(main.Button("tbbSettings").Enabled);
                Assert.False(main.Button("tbbDongle").Visible);
                Assert.Equal(new[] { "System Monitor", "Spectrum Detail", "Multipath Detail", "Modulation Scheme", "Modulation Detail", "SNR Detail", "About" },
                    main.Find<TabControl>("tcTabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.Equal("No channel", main.Find<ChannelStatusBar>("sbStatusBar").Panels[1].Text);
                Assert.Equal("GarleRio VelnoTra", main.Form.Text);
            }
        }

        /// <summary>Ctrl+P saves a picture of the window where the user chooses, as PNG by default.</summary>
        [Fact]
        public void SnapshotWritesAPictureOfTheWindow()
        {
            string dir = TestFolder.Create();
            string file = Path.Combine(dir, "snap.png");
            try
            {
                using (MainWindow main = new MainWindow())
                using (SettingsScreenTests.Answers answers = new SettingsScreenTests.Answers())
                {
                    // The picture is taken from the screen, where the whole window must be.
                    main.Form.Location = new System.Drawing.Point(0, 0);
                    answers.Expect("DialogForm", f =>
                    {
                        f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("Snapshots")).Text = file;
                        f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    });
                    MonitoringTests.Press(main.Form, Keys.Control | Keys.P);

                    Assert.Equal(0, answers.Left);
                }
                byte[] png = File.ReadAllBytes(file);
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
