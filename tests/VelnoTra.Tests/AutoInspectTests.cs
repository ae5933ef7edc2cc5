/*
 * Runs an auto-inspection over a two-channel plan on a Board1049 that reads its devices from the
 * list file named by VELNOTRA_DEVICES, then checks the pass/fail outcome and that saved results
 * load back unchanged. The constructor writes that list, points the variable at it and opens the
 * board before any test runs; Dispose closes the board, restores the variable and deletes the
 * folder. Each test calls Inspect, which builds the plan and profile, starts the inspection and
 * waits for its worker before copying the results.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Solvelix;
using Solvelix.BoardsAndChips;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// Auto-inspection of a plan against a profile, on a DTU-234 board over the device
    /// stand-in: one channel on air, one where nothing is.
    /// </summary>
    public class AutoInspectTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();
        /// <summary>
        /// Kept so Dispose can put this process-wide variable back; when it was unset this is null,
        /// and setting null removes the variable again.
        /// </summary>
        private readonly string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");
        private readonly Board1049 board = new Board1049();

        public AutoInspectTests()
        {
            string list = Path.Combine(dir, "devices.txt");
            // Serial 4901 appears only in this list, so the variable must be set before
            // InitializeSerial. Only 57 MHz carries a channel, which makes 63 MHz in the plan the
            // empty one.
            File.WriteAllLines(list, new[] { "device 1049 4901", "noise -45.0", "channel 57000000 VSB8 4.5 31.2" });
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
            Assert.True(board.InitializeSerial(4901));
            DemodModeManager.DemodType = Types.DemodType.DTU234;
        }

        public void Dispose()
        {
            board.Uninitialize();
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            Directory.Delete(dir, true);
        }

        /// <summary>Level within -20..20 dBmV, MER at least 15 dB, EVM at most 5 %, in every mode.</summary>
        private static Profiles Profile()
        {
            Profiles profile = new Profiles(4, 7);
            foreach (Profile mode in profile.profileAlarms)
            {
                // The same alarms go into every mode of the profile, so the outcome does not
                // depend on which mode the inspection picks.
                mode.alarms[0] = new Thresholds.Threshold(Thresholds.eType.FourWay, -20, -15, 15, 20) { Enabled = true };
                mode.alarms[2] = new Thresholds.Threshold(Thresholds.eType.TwoLow, 15, 18, 0, 0) { Enabled = true };
                mode.alarms[3] = new Thresholds.Threshold(Thresholds.eType.TwoHigh, 0, 0, 4, 5) { Enabled = true };
            }
            return profile;
        }

        private static ChannelPlan Plan(params int[] frequencies)
        {
            ChannelPlan plan = new ChannelPlan();
            foreach (int frequency in frequencies)
            {
                // The channel name is the frequency divided by 6 MHz in integer arithmetic:
                // 57000000 gives "9" and 63000000 gives "10".
                plan.Add(new DemodChannel(Types.ModulationType.VSB8, (frequency / 6000000).ToString(), frequency, ""));
            }
            return plan;
        }

        /// <summary>Start shows the progress form until the worker has measured the plan.</summary>
        private AutoInspectResults Inspect()
        {
            // "Springfield" is the site name, which SavedResultsReadBackAsTheyWere expects to read
            // back after loading.
            using (AutoInspect inspection = new AutoInspect(null, board, Plan(57000000, 63000000), Profile(), "Profile", "Springfield"))
            {
                inspection.TimeToSleepAfterTuning = 100;
                inspection.Start();
                // There is no time limit, so the test waits as long as the worker runs.
                while (inspection.IsAlive)
                {
                    Thread.Sleep(20);
                }
                // A clone is returned rather than the inspection's own collection, because the
                // using block disposes the inspection.
                return (AutoInspectResults)inspection.Results.Clone();
            }
        }

        [Fact]
        public void AnInspectionPassesTheChannelOnAirAndFailsTheEmptyOne()
        {
            AutoInspectResults results = Inspect();

            // The on-air channel passes with its listed MER of 31.2. The empty channel fails both
            // level and MER, and its PilotLevel slot stays null because that test has no result.
            Assert.Equal(2, results.Count);
            Assert.True(results[0].Passed);
            // A precision of 1 compares the two values rounded to one decimal place.
            Assert.Equal(31.2, results[0][(int)Types.TestType.Mer].Result, 1);
            Assert.False(results[1].Passed);
            Assert.False(results[1][(int)Types.TestType.RFLevel].Passed);
            Assert.False(results[1][(int)Types.TestType.Mer].Passed);
            Assert.Null(results[1][(int)Types.TestType.PilotLevel]);
            Assert.Equal("4901", results.DeviceSerial);
        }

        /// <summary>
        /// Each test reads back into its own slot (the untested ones stay empty), so the screens and
        /// exports find it where they look.
        /// </summary>
        [Fact]
        public void SavedResultsReadBackAsTheyWere()
        {
            AutoInspectResults results = Inspect();
            string file = Path.Combine(dir, "results" + Types.RSext);
            results.SerializeCollection(file);

            AutoInspectResults loaded = new AutoInspectResults();
            loaded.DeserializeCollection(file);

            Assert.Equal("Springfield", loaded.Site);
            Assert.Equal(results.Count, loaded.Count);
            for (int i = 0; i < results.Count; i++)
            {
                Assert.Equal(results[i].Frequency, loaded[i].Frequency);
                Assert.Equal(results[i].Passed, loaded[i].Passed);
                Assert.Equal(results[i].Length, loaded[i].Length);
                for (int slot = 0; slot < results[i].Length; slot++)
                {
                    // Null-ness is checked first, so an untested slot must still be null after
                    // loading rather than turn into an empty result.
                    Assert.Equal(results[i][slot] == null, loaded[i][slot] == null);
                    if (results[i][slot] != null)
                    {
                        Assert.Equal(results[i][slot].Result, loaded[i][slot].Result);
                        Assert.Equal(results[i][slot].Passed, loaded[i][slot].Passed);
                    }
                }
            }
            // The profile is saved with the results; this compares the MER alarm that Profile()
            // set in slot 2 of the first mode.
            Assert.Equal(results.UsedProfile.profileAlarms[0].alarms[2].LowFail, loaded.UsedProfile.profileAlarms[0].alarms[2].LowFail);
        }
    }
}
