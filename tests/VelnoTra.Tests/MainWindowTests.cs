using System;
using System.Linq;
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

        public void Dispose()
        {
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
    }
}
