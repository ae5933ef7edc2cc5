using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Solvelix;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// Auto-inspection as frmMain starts it (RunAutoInspect, Ctrl+A) on a DTA-134 of the test
    /// server, with its profiles and plans in the board's folder on the server: a profile whose
    /// plan holds the 8VSB channel on air and one where nothing is.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class RunAutoInspectTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();
        private readonly RemoteTypes io = ServerFixture.Get<RemoteTypes>("RemoteIO");
        private readonly IVelnoTraDevice board = ServerFixture.Board(ServerFixture.Devices[0]);
        private readonly RunAutoInspect run;

        public RunAutoInspectTests(ServerFixture fixture)
        {
            board.SetRemoteDirectory(dir);
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            plan.Add(ServerFixture.Vsb8.Channel);
            plan.Add(new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""));
            plan.SerializeCollection("Cable" + Types.CPext);
            // Level within -20..20 dBmV and MER at least 15 dB.
            Profiles profile = new Profiles { DefaultDir = dir, ChannelPlan = "Cable" };
            foreach (Profile mode in profile.profileAlarms)
            {
                mode.alarms[0] = new Thresholds.Threshold(Thresholds.eType.FourWay, -20, -15, 15, 20) { Enabled = true };
                mode.alarms[2] = new Thresholds.Threshold(Thresholds.eType.TwoLow, 15, 18, 0, 0) { Enabled = true };
            }
            profile.SerializeCollection("Site check" + Types.AIext);
            // The test runner has no binding redirect for the forms' resource reader; it is
            // resolved here once, on the test's thread, before the inspection's thread needs it.
            new AutoInspectResultsForm(new AutoInspectResults()).Dispose();

            run = new RunAutoInspect(board);
            run.Mode = Types.DeviceFamily.EdgeFamily;
            run.TempChannelPlan = new ChannelPlan { DefaultDir = dir };
            run.RemoteIO = io;
            run.Show();
        }

        public void Dispose()
        {
            run.Dispose();
            board.SetRemoteDirectory(io.DefaultDir);
            Directory.Delete(dir, true);
        }

        private static void Site(Form prompt, string site)
        {
            SettingsScreenTests.Find<TextBox>(prompt, "txtSite").Text = site;
            SettingsScreenTests.Click(prompt, "cmdOK");
        }

        /// <summary>
        /// The results window comes up on the inspection's thread when it ends; its export writes
        /// a row per channel, passed or failed as the profile's thresholds say.
        /// </summary>
        [Fact]
        public void ASingleInspectionShowsItsResultsAndExportsThem()
        {
            Assert.Equal(new object[] { "Site check" }, SettingsScreenTests.Find<ListBox>(run, "lbAutoInspectProfiles").Items.Cast<object>());
            string csv = Path.Combine(dir, "results.csv");
            Form results = null;
            using (SettingsScreenTests.Answers answers = new SettingsScreenTests.Answers())
            {
                answers.Expect("SitePrompt", f => Site(f, "Springfield"))
                    .Expect("AutoInspectResultsForm", f =>
                    {
                        results = f;
                        f.BeginInvoke(new Action(() => SettingsScreenTests.Click(f, "btnExport")));
                    })
                    .Expect("DialogForm", f => f.BeginInvoke(new Action(() =>
                    {
                        f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("*.csv")).Text = csv;
                        f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    })));
                SettingsScreenTests.Click(run, "cmdRunAutoInspect");

                Assert.True(MonitoringTests.Until(() => File.Exists(csv), 60000));
            }
            // Closed on its own thread once the export there has ended.
            results.Invoke(new Action(results.Close));

            string[] rows = File.ReadAllLines(csv, Encoding.Unicode);
            Assert.Contains("\"Springfield\"", rows.Single(row => row.StartsWith("\"Site\"")));
            Assert.Contains("\"8VSB Min\"", rows.Single(row => row.StartsWith("\"Thresholds\"")));
            string[] channels = rows.SkipWhile(row => !row.StartsWith("\"Channel\"")).Skip(1).ToArray();
            Assert.Equal(2, channels.Length);
            Assert.StartsWith("\"2\"", channels[0]);
            Assert.EndsWith("\"Passed\"" + Tools.Delimiter, channels[0]);
            Assert.StartsWith("\"3\"", channels[1]);
            Assert.EndsWith("\"Failed\"" + Tools.Delimiter, channels[1]);
        }

        /// <summary>
        /// Multiple inspections run the number of times set, each listed and saved under the
        /// site's name; a listed one opens in the results viewer.
        /// </summary>
        [Fact]
        public void AnIntervalRunRepeatsAndItsResultsCanBeViewed()
        {
            string site = "Interval " + Guid.NewGuid().ToString("N");
            SettingsScreenTests.Find<RadioButton>(run, "rdoMultiple").Checked = true;
            SettingsScreenTests.Find<NumericUpDown>(run, "nudCount").Value = 2;
            SettingsScreenTests.Find<NumericUpDown>(run, "nudInterval").Value = 0;
            string[] listed = null;
            AutoInspectResults viewed = null;
            using (SettingsScreenTests.Answers answers = new SettingsScreenTests.Answers())
            {
                answers.Expect("SitePrompt", f => Site(f, site))
                    .Expect("AutoInspectInterval", f =>
                    {
                        ListBox list = SettingsScreenTests.Find<ListBox>(f, "lstResults");
                        listed = list.Items.Cast<object>().Select(item => item.ToString()).Where(item => item.StartsWith(site)).ToArray();
                        list.SelectedItem = listed.Last();
                        f.BeginInvoke(new Action(() => SettingsScreenTests.Click(f, "cmdView")));
                    }, f => SettingsScreenTests.Find<Button>(f, "cmdOK").Enabled)
                    .Expect("ViewAutoInspectResults", f =>
                    {
                        viewed = ((ViewAutoInspectResults)f).Results;
                        f.BeginInvoke(new Action(() => SettingsScreenTests.Click(f, "cmdClose")));
                    })
                    .ExpectMessage("No")
                    .Expect("AutoInspectInterval", f => SettingsScreenTests.Click(f, "cmdOK"));
                SettingsScreenTests.Click(run, "cmdRunAutoInspect");

                Assert.Equal(0, answers.Left);
            }

            string[] saved = Directory.GetFiles(Path.Combine(SettingsManager.DocumentsDirectory, "results"), site + "*" + Types.RSext);
            try
            {
                Assert.Equal(2, listed.Length);
                Assert.All(listed, name => Assert.EndsWith("Failed", name));
                Assert.Equal(2, saved.Length);
                Assert.Equal(site, viewed.Site);
                Assert.Equal(new[] { true, false }, Enumerable.Range(0, viewed.Count).Select(i => viewed[i].Passed));
            }
            finally
            {
                foreach (string file in saved)
                {
                    File.Delete(file);
                }
            }
        }
    }
}
