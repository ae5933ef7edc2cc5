using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// Recording (Ctrl+R): the record prompt as frmMain opens it, over the DTA-134 of the test
    /// server tuned to the 8VSB channel on air and the server's RemoteIO, recording into a folder
    /// of the test's own named the way frmMain names the recordings folder.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class RecordTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();
        private readonly RecordPrompt prompt = new RecordPrompt(ServerFixture.Get<RemoteTypes>("RemoteIO"));

        public RecordTests(ServerFixture fixture)
        {
            IVelnoTraDevice board = ServerFixture.Board(ServerFixture.Devices[0]);
            board.TuneChannel(ServerFixture.Vsb8.Channel, null);
            prompt.RecordingDevice = board;
            prompt.RecordPath = dir + "\\" + Types.RCPath;
            prompt.ModType = ServerFixture.Vsb8.Channel.ModulationType;
            prompt.Show();
            Assert.True(MonitoringTests.Until(() => Find<TextBox>("txtBitrate").Text.Length > 0), "the prompt showed no bitrate");
        }

        public void Dispose()
        {
            prompt.Close();
            prompt.Dispose();
            Directory.Delete(dir, true);
        }

        private T Find<T>(string name) where T : Control
        {
            return SettingsScreenTests.Find<T>(prompt, name);
        }

        private string Status
        {
            get { return Find<StatusBar>("statusBar1").Panels[0].Text; }
        }

        /// <summary>Records one second into the file named, as a user sets it and presses Record.</summary>
        private void RecordOneSecond(string name)
        {
            Find<TextBox>("txtSec").Text = "1";
            Find<TextBox>("txtFileName").Text = name;
            Find<Button>("cmdRecord").PerformClick();
        }

        [Fact]
        public void ARecordingOfOneSecondHoldsOneSecondAtTheBitrateInWholePackets()
        {
            int bitrate = int.Parse(Find<TextBox>("txtBitrate").Text);
            RecordOneSecond("one");
            Assert.True(MonitoringTests.Until(() => Status == "Status: Recording Complete"), Status);

            byte[] data = File.ReadAllBytes(Path.Combine(dir, "recordings", "one" + Types.RCext));
            Assert.Equal(0, data.Length % 188);
            Assert.InRange(data.Length, bitrate / 8 - 188, bitrate / 8 + 188);
            Assert.True(Enumerable.Range(0, data.Length / 188).All(i => data[i * 188] == 0x47), "a packet without its sync byte");
            Assert.True(Find<Button>("cmdRecord").Enabled);
        }

        /// <summary>
        /// A folder that can't be made (a file of that name is in the way): the prompt says it
        /// could not create the file and is ready again, instead of an error from the server.
        /// </summary>
        [Fact]
        public void ARecordingPathThatCannotBeCreatedIsReportedByThePrompt()
        {
            File.WriteAllText(Path.Combine(dir, "taken"), "");
            prompt.RecordPath = dir + "\\taken\\";
            RecordOneSecond("one");

            Assert.Equal("Status: Could Not Create File", Status);
            Assert.True(Find<Button>("cmdRecord").Enabled);
            Assert.False(Find<Button>("cmdStop").Enabled);
        }

        /// <summary>
        /// The longest recording of a 256-QAM channel holds more packets than an int: its size is
        /// still the packets that time takes.
        /// </summary>
        [Fact]
        public void TheLongestRecordingAtAHighBitrateShowsItsWholeSize()
        {
            prompt.UpdateBitrates(38810700);
            Find<TextBox>("txtHours").Text = "23";
            Find<TextBox>("txtMin").Text = "59";
            Find<TextBox>("txtSec").Text = "59";

            double packets = Math.Round(86399 * (38810700 / 8.0 / 188));
            Assert.Equal((packets * 188 / 1024 / 1024).ToString("0.00", Types.VelnoTraCulture), Find<Label>("lblSize").Text);
        }
    }
}
