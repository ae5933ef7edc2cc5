/*
 * Exercises the settings library against real files. Each round-trip test builds a channel plan,
 * master settings or inspection profile, saves it into a fresh temporary folder, loads it into a
 * new object and compares the fields. Further tests cover frequency lookup from template plans,
 * channel sort order, the input checks used by the settings screens and RF level unit conversions.
 * A second class drives the RemoteTypes file operations. TestFolder gives each test class instance
 * its own folder, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The settings library: files saved and loaded back, and the rules they rest on.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// Because xUnit builds a new instance for every test, each test gets its own empty folder.
        /// </summary>
        private readonly string dir = TestFolder.Create();

        public void Dispose()
        {
            // The delete must be recursive because saved files and the xml/default template folder
            // are left inside.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ChannelPlanIsSavedAndLoadedBack()
        {
            ChannelPlan plan = new ChannelPlan { DefaultDir = dir, Template = Types.ChannelBand.CABLE, CarrierSignal = 45750000 };
            plan.Add(new DemodChannel(Types.ModulationType.QAM256B, "12", 207000000, "cable 12"));
            plan.Add(new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "21", 474000000, "mux"));
            plan.SerializeCollection("plan" + Types.CPext);

            // Apart from DefaultDir, the loaded plan starts empty, so every asserted value must
            // come from the file saved above.
            ChannelPlan loaded = new ChannelPlan { DefaultDir = dir };
            loaded.DeSerializeCollection("plan" + Types.CPext);

            Assert.Equal(2, loaded.Count);
            Assert.Equal(Types.ChannelBand.CABLE, loaded.Template);
            Assert.Equal(45750000, loaded.CarrierSignal);
            Assert.Equal(Types.ModulationType.QAM256B, loaded[0].ModulationType);
            Assert.Equal(207000000, loaded[0].Frequency);
            // The second entry must load as CofdmDemodChannel rather than the base DemodChannel,
            // so the file keeps each channel's derived type along with its Bandwidth.
            CofdmDemodChannel cofdm = Assert.IsType<CofdmDemodChannel>(loaded[1]);
            Assert.Equal(Types.Bandwidth._8MHz, cofdm.Bandwidth);
        }

        [Fact]
        public void ThresholdsAreSavedAndLoadedBackWithTheSettings()
        {
            MasterSettings settings = new MasterSettings { CurrentPlan = "Cable", LimitMeasureUnits = Types.LevelMeasurementUnits.dBuV, DeviceOhm = Types.DeviceOhm.Device50Ohm };
            // Initialize is called with the ThresholdType count before thresholder is indexed by
            // Mer.
            settings.thresholds[0].Initialize((int)Types.ThresholdType.Count);
            Thresholds.Threshold mer = settings.thresholds[0].thresholder[(int)Types.ThresholdType.Mer];
            mer.OptionName = "MER";
            mer.Enabled = true;
            mer.LowFail = 26.5;
            mer.LowWarn = 28;
            // The BER window is written in seconds and checked on load as a TimeSpan: 90 set here
            // reads back as a BerTimeObjects value of 90 seconds.
            settings.berResetWindow.TimeCollections[(int)Types.BerType.PostFec].BerValuesAsSeconds = 90;
            settings.SerializeCollection(dir, "settings" + Types.MSext);

            MasterSettings loaded = new MasterSettings();
            loaded.DeSerializeCollection(dir, "settings" + Types.MSext);

            Assert.Equal("Cable", loaded.CurrentPlan);
            Assert.Equal(Types.LevelMeasurementUnits.dBuV, loaded.LimitMeasureUnits);
            Assert.Equal(Types.DeviceOhm.Device50Ohm, loaded.DeviceOhm);
            Thresholds.Threshold back = loaded.thresholds[0].thresholder[(int)Types.ThresholdType.Mer];
            Assert.Equal("MER", back.OptionName);
            Assert.True(back.Enabled);
            Assert.Equal(26.5, back.LowFail);
            Assert.Equal(28, back.LowWarn);
            Assert.Equal(TimeSpan.FromSeconds(90), loaded.berResetWindow.TimeCollections[(int)Types.BerType.PostFec].BerTimeObjects);
        }

        [Fact]
        public void AutoInspectProfileIsSavedAndLoadedBack()
        {
            // The profile is built with two alarm sets instead of the default fourteen, and the
            // loaded profile must report Length 2, so the set count comes from the file.
            Profiles profile = new Profiles(2, (int)Types.TestType.Count) { DefaultDir = dir, ChannelPlan = "Cable", ProfileDesc = "weekly" };
            Thresholds.Threshold level = profile.profileAlarms[1].alarms[(int)Types.TestType.RFLevel];
            level.Enabled = true;
            // A negative LowFail checks that signed limits survive the round trip.
            level.LowFail = -10;
            level.UpperFail = 15;
            profile.SerializeCollection("weekly" + Types.AIext);

            Profiles loaded = new Profiles { DefaultDir = dir };
            loaded.DeSerializeCollection("weekly" + Types.AIext);

            Assert.Equal("Cable", loaded.ChannelPlan);
            Assert.Equal("weekly", loaded.ProfileDesc);
            Assert.Equal(2, loaded.profileAlarms.Length);
            Thresholds.Threshold back = loaded.profileAlarms[1].alarms[(int)Types.TestType.RFLevel];
            Assert.True(back.Enabled);
            Assert.Equal(-10, back.LowFail);
            Assert.Equal(15, back.UpperFail);
        }

        [Fact]
        public void MissingFilesGiveDefaults()
        {
            Profiles profile = new Profiles { DefaultDir = dir };
            profile.DeSerializeCollection("none" + Types.AIext);
            // A missing profile file leaves the defaults of 14 alarm sets with 7 alarms each.
            Assert.Equal(14, profile.profileAlarms.Length);
            Assert.Equal(7, profile.profileAlarms[0].alarms.Length);

            ChannelPlan plan = new ChannelPlan { DefaultDir = dir };
            // A channel is added first, so the later count of 0 shows that loading a missing plan
            // clears the list, even right after another file was saved.
            plan.Add(new DemodChannel());
            plan.SerializeCollection("other" + Types.CPext);
            plan.DeSerializeCollection("none" + Types.CPext);
            Assert.Equal(0, plan.Count);

            MasterSettings settings = new MasterSettings { CurrentPlan = "old" };
            // When the settings file is absent, CurrentPlan falls back from "old" to an empty
            // string.
            settings.DeSerializeCollection(dir, "none" + Types.MSext);
            Assert.Equal("", settings.CurrentPlan);
        }

        [Fact]
        public void CalculateFrequencyFindsTheChannelInTheTemplatePlan()
        {
            // WriteTemplate places the plan under dir/xml/default, the folder that Calculate reads
            // when given the base folder and the file name.
            WriteTemplate(dir, "US Cable" + Types.CPext, new DemodChannel(Types.ModulationType.QAM64B, "14", 123000000, ""));
            CalculateFrequency calc = new CalculateFrequency();

            Assert.Equal(123000000, calc.Calculate(dir, "US Cable" + Types.CPext, "14").Frequency);
            // An unknown channel or an empty plan name gives the blank channel "0".
            Assert.Equal("0", calc.Calculate(dir, "US Cable" + Types.CPext, "99").ChannelNumber);
            Assert.Equal(0, calc.Calculate(dir, "", "14").Frequency);
        }

        [Fact]
        public void CalculateFrequencyOnACorruptTemplateThrows()
        {
            Directory.CreateDirectory(Path.Combine(dir, "xml", "default"));
            // This is truncated XML with unclosed elements. XmlSerializer reports parse errors
            // like this as InvalidOperationException, and the test expects Calculate to pass that
            // exception out.
            File.WriteAllText(Path.Combine(dir, "xml", "default", "bad" + Types.CPext), "<ChannelPlan><DemodChannels>");
            Assert.Throws<InvalidOperationException>(() => new CalculateFrequency().Calculate(dir, "bad" + Types.CPext, "2"));
        }

        [Fact]
        public void ChannelsSortByTheirNumberKey()
        {
            ChannelPlan plan = new ChannelPlan();
            foreach (string number in new[] { "13", "A5", "12A", "2" })
                plan.Add(new DemodChannel(Types.ModulationType.VSB8, number, 0, ""));

            // Plain string order would give 12A, 13, 2, A5. The expected A5, 2, 12A, 13 shows that
            // the key puts a letter-led number first and compares leading digits as numbers, so 2
            // precedes 12A and 12A precedes 13.
            ChannelPlan.SortChannels(plan);

            Assert.Equal(new[] { "A5", "2", "12A", "13" }, plan.m_Channels.Cast<DemodChannel>().Select(c => c.ChannelNumber));
        }

        [Fact]
        public void ValueRulesOfTheSettingsScreens()
        {
            // IsInteger accepts only unsigned digit strings, including leading zeros; empty,
            // signed, decimal and letter-suffixed input all fail.
            Assert.True(Types.IsInteger("042"));
            Assert.False(Types.IsInteger(""));
            Assert.False(Types.IsInteger("-3"));
            Assert.False(Types.IsInteger("1.5"));
            Assert.False(Types.IsInteger("12a"));
            // IsNumber allows a sign and a dot as the decimal point, but not a comma.
            Assert.True(Types.IsNumber("-3.5"));
            Assert.False(Types.IsNumber("3,5"));
            Assert.False(Types.IsNumber("abc"));
            // IsIntegerString accepts an uppercase leading letter before the digits but rejects a
            // lowercase one.
            Assert.True(Types.IsIntegerString("A12"));
            Assert.False(Types.IsIntegerString("a12"));
        }

        [Fact]
        public void LevelConversionsBetweenUnits()
        {
            // At 75 ohm, dBmV sits 48.75 above dBm, so 48.75 dBmV converts to 0 dBm. At 50 ohm the
            // offset is 47, so -10 dBm gives 37 dBmV. The final argument 6 compares to six decimal
            // places.
            Assert.Equal(0, RFLevel.convertDbmv2Dbm(Types.DeviceOhm.Device75Ohm, 48.75), 6);
            Assert.Equal(37, RFLevel.convertDbm2Dbmv(Types.DeviceOhm.Device50Ohm, -10), 6);
            // dBuV is dBmV plus 60, so 0 dBm at 75 ohm is 48.75 + 60 = 108.75 dBuV.
            Assert.Equal(108.75, RFLevel.convertDbm2Dbuv(Types.DeviceOhm.Device75Ohm, 0), 6);
            // getConversion yields the first unit's reading minus the second unit's reading for
            // the same signal: dBmV minus dBuV is -60, dBm minus dBmV at 75 ohm is -48.75, and dBm
            // minus dBuV is -108.75.
            Assert.Equal(-60, RFLevel.getConversion(Types.LevelMeasurementUnits.dBmV, Types.LevelMeasurementUnits.dBuV, Types.DeviceOhm.Device75Ohm), 6);
            Assert.Equal(-48.75, RFLevel.getConversion(Types.LevelMeasurementUnits.dBm, Types.LevelMeasurementUnits.dBmV, Types.DeviceOhm.Device75Ohm), 6);
            Assert.Equal(-108.75, RFLevel.getConversion(Types.LevelMeasurementUnits.dBm, Types.LevelMeasurementUnits.dBuV, Types.DeviceOhm.Device75Ohm), 6);
        }

        /// <summary>
        /// Serializes the channels with XmlSerializer straight into dir/xml/default, creating that
        /// folder first, so CalculateFrequency tests can place a template plan by exact file name.
        /// </summary>
        internal static void WriteTemplate(string dir, string name, params DemodChannel[] channels)
        {
            ChannelPlan plan = new ChannelPlan();
            foreach (DemodChannel channel in channels)
                plan.Add(channel);
            string folder = Path.Combine(dir, "xml", "default");
            Directory.CreateDirectory(folder);
            using (StreamWriter writer = new StreamWriter(Path.Combine(folder, name)))
                new XmlSerializer(typeof(ChannelPlan)).Serialize(writer, plan);
        }
    }

    /// <summary>
    /// RemoteTypes: the file access the server publishes as "RemoteIO".
    /// </summary>
    public class RemoteTypesTests : IDisposable
    {
        private readonly string dir = TestFolder.Create();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CreatesListsMovesAndDeletesFiles()
        {
            RemoteTypes io = new RemoteTypes { DefaultDir = dir };
            string plans = Path.Combine(dir, "plans");
            // ListFiles on a missing folder returns nothing and also creates the folder, as the
            // next assert checks.
            Assert.Empty(io.ListFiles(plans));
            Assert.True(Directory.Exists(plans));

            string a = Path.Combine(plans, "a.cha");
            io.Create(a);
            Assert.True(io.FileExists(a));
            // Listed entries are full paths, matching the path that was passed to Create.
            Assert.Equal(new[] { a }, io.ListFiles(plans));

            string b = Path.Combine(plans, "b.cha");
            io.Move(a, b);
            Assert.False(io.FileExists(a));
            Assert.True(io.FileExists(b));

            // Making the file read-only checks that DeleteFile still removes it.
            File.SetAttributes(b, FileAttributes.ReadOnly);
            io.DeleteFile(b);
            Assert.False(io.FileExists(b));
        }

        [Fact]
        public void ListsVisibleFoldersByName()
        {
            RemoteTypes io = new RemoteTypes();
            Directory.CreateDirectory(Path.Combine(dir, "logs"));
            Directory.CreateDirectory(Path.Combine(dir, "results"));

            // ListDirs returns bare folder names in no guaranteed order, so they are sorted before
            // the comparison.
            Assert.Equal(new[] { "logs", "results" }, io.ListDirs(dir).OrderBy(n => n));
            Assert.Equal(2, io.GetDirCount(dir));
        }
    }

    internal static class TestFolder
    {
        public static string Create()
        {
            // A Guid in N format, 32 hex digits with no dashes, makes each folder name unique, so
            // tests running in parallel do not share a folder.
            string dir = Path.Combine(Path.GetTempPath(), "velnotra-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
