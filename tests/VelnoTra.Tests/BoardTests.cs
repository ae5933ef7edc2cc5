/*
 * Tests the four board classes against a device list that the test class writes for itself and
 * points VELNOTRA_DEVICES at. The constructor writes four devices, a noise floor and three
 * channels, and Dispose restores the variable and deletes the folder. The variable is
 * process-wide, so each test sees the list that its own instance wrote. AssertTunes checks the
 * shared cycle: initialise by serial, lock on a listed channel, then tune to an empty one. The
 * other tests add one case each: wrong modulation or settings, an unknown serial, a list edited
 * while a board is open, and boards loaded by reflection as the server loads them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Solvelix.BoardsAndChips;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The four board libraries over the device stand-in, with a device list of the
    /// test's own (VELNOTRA_DEVICES).
    /// </summary>
    public class BoardTests : IDisposable
    {
        /// <summary>
        /// Written into the list as the floor, and expected as the level whenever a board is tuned
        /// to a frequency that no channel line covers.
        /// </summary>
        private const double Noise = -52.0;
        private readonly string dir = TestFolder.Create();
        private readonly string list;
        /// <summary>
        /// Captured before the constructor overwrites it, so that Dispose can put back whatever the
        /// test run started with.
        /// </summary>
        private readonly string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");

        public BoardTests()
        {
            list = Path.Combine(dir, "devices.txt");
            // Each device line gives a board type number and a serial: 4301 opens on Board1043 but
            // not on Board1049, as InitializingASerialNotPresentFails checks.
            WriteList("device 1043 4301", "device 1049 4901", "device 1077 7701", "device 1187 8701");
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
        }

        public void Dispose()
        {
            // Passing a null that was saved here removes the variable again rather than leaving
            // this test's list in place.
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Rewrites the whole file each time, so a call with fewer devices drops the rest. The
        /// noise is formatted with Types.VelnoTraCulture, so the text does not follow the machine's
        /// culture. Each channel line gives a frequency in Hz, a modulation, a level and a MER: for
        /// example, 57 MHz VSB8 is read back as level 4.5 and MER 31.2.
        /// </summary>
        private void WriteList(params string[] devices)
        {
            File.WriteAllLines(list, devices);
            File.AppendAllLines(list, new[] {
                "noise " + Noise.ToString(Types.VelnoTraCulture),
                "channel 57000000 VSB8 4.5 31.2",
                "channel 207000000 QAM256B -3.0 35.6",
                "channel 506000000 COFDM:QAM64:2/3:1/4 -6.0 27.5" });
        }

        /// <summary>
        /// Initialised by serial, the board locks on a listed channel with its level and MER, and
        /// tuned where nothing is on air it has no lock and reads the noise floor.
        /// </summary>
        private static void AssertTunes(IVelnoTraDevice board, long serial, DemodChannel listed, double level, double mer, DemodChannel empty)
        {
            // A serial that is not listed for this board type makes InitializeSerial return false,
            // which stops the helper here.
            Assert.True(board.InitializeSerial(serial));
            try
            {
                Assert.Equal(serial, board.DeviceSerial);
                board.TuneChannel(listed, null);
                Assert.Equal(Types.LockMode.Locked, board.IsLocked);
                // The third argument is the number of decimal places xUnit rounds to, so 4.46
                // would still match 4.5.
                Assert.Equal(level, board.RfChannelLevel, 1);
                Assert.Equal(mer, board.Mer, 1);

                board.TuneChannel(empty, null);
                Assert.Equal(Types.LockMode.Unlocked, board.IsLocked);
                Assert.Equal(Noise, board.RfChannelLevel, 1);
            }
            finally
            {
                // Runs in finally so that a failed assertion does not leave the board initialised.
                board.Uninitialize();
            }
        }

        [Fact]
        public void Board1043LocksOnAListedChannel()
        {
            // 57 MHz is listed as VSB8, while 63 MHz, the next 6 MHz step, has no line and so
            // reads as noise.
            AssertTunes(new Board1043(), 4301, new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""), 4.5, 31.2,
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""));

            // A noisy channel's errors are counted though its lock was read just before.
            File.AppendAllLines(list, new[] { "channel 69000000 VSB8 0.0 18.0" });
            Board1043 board = new Board1043();
            Assert.True(board.InitializeSerial(4301));
            board.TuneChannel(new DemodChannel(Types.ModulationType.VSB8, "4", 69000000, ""), null);
            // The lock flag is read first, on purpose, to show that this read does not stop
            // GetErrors from counting errors afterwards.
            Assert.True(board.DemodStatusFLock);
            double corrected, uncorrected;
            long bitErrors;
            board.GetErrors(out corrected, out uncorrected, out bitErrors);
            Assert.True(bitErrors > 0);
            board.Uninitialize();
        }

        [Fact]
        public void Board1049LocksOnAListedChannelAndReadsNoMerWithoutLock()
        {
            // The same instance is reused after AssertTunes uninitialised it, so a second
            // InitializeSerial on it must succeed.
            Board1049 board = new Board1049();
            AssertTunes(board, 4901, new DemodChannel(Types.ModulationType.QAM256B, "12", 207000000, ""), -3.0, 35.6,
                new DemodChannel(Types.ModulationType.QAM256B, "13", 213000000, ""));
            Assert.True(board.InitializeSerial(4901));
            // the right frequency, the wrong modulation
            board.TuneChannel(new DemodChannel(Types.ModulationType.QAM64B, "12", 207000000, ""), null);
            Assert.Equal(Types.LockMode.Unlocked, board.IsLocked);
            Assert.Equal(0, board.Mer);
            board.Uninitialize();
        }

        [Fact]
        public void Board1077LocksOnAListedChannel()
        {
            // The listed COFDM line carries its constellation, code rate and guard interval in the
            // modulation text (QAM64, 2/3, 1/4).
            AssertTunes(new Board1077(), 7701, new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "25", 506000000, ""), -6.0, 27.5,
                new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "26", 514000000, ""));
        }

        [Fact]
        public void Board1077DoesNotLockWithSettingsTheChannelContradicts()
        {
            Board1077 board = new Board1077();
            Assert.True(board.InitializeSerial(7701));
            // Only the constellation is set; it contradicts the list's QAM64, while every other
            // field is left at HardwareDefault.
            Board1077AdditionalDeviceSettings settings = new Board1077AdditionalDeviceSettings {
                Constellation = Types.Constellation.QAM16, CodeRate = Types.Coderate.HardwareDefault, Fft = Types.Fft.HardwareDefault,
                GuardInterval = Types.Guard.HardwareDefault, Hierarchy = Types.Hierarchy.HardwareDefault };
            board.TuneChannel(new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "25", 506000000, ""), settings);
            Assert.Equal(Types.LockMode.Unlocked, board.IsLocked);

            // With the constellation back at HardwareDefault the board takes the listed QAM64 and
            // reports it in ConstellationMode.
            settings.Constellation = Types.Constellation.HardwareDefault;
            board.TuneChannel(new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "25", 506000000, ""), settings);
            Assert.Equal(Types.LockMode.Locked, board.IsLocked);
            Assert.Equal(Types.Constellation.QAM64, board.ConstellationMode);
            board.Uninitialize();
        }

        /// <summary>
        /// The 1187's channel level goes through the calibration it reads from the board.
        /// </summary>
        [Fact]
        public void Board1187LocksOnAListedChannelWithItsCalibratedLevel()
        {
            Board1187 board = new Board1187();
            AssertTunes(board, 8701, new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""), 4.5, 31.2,
                new DemodChannel(Types.ModulationType.VSB8, "3", 63000000, ""));
            Assert.True(board.InitializeSerial(8701));
            board.TuneChannel(new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""), null);
            // Switching attenuation on after tuning must still give the listed 4.5.
            board.IoRfAttenuation = true;
            Assert.Equal(4.5, board.RfChannelLevel, 1);
            board.Uninitialize();
        }

        [Fact]
        public void InitializingASerialNotPresentFails()
        {
            // No device line carries 999, so all four types refuse it.
            Assert.False(new Board1043().InitializeSerial(999));
            Assert.False(new Board1049().InitializeSerial(999));
            Assert.False(new Board1077().InitializeSerial(999));
            Assert.False(new Board1187().InitializeSerial(999));
            // present, but a board of another type
            Assert.False(new Board1049().InitializeSerial(4301));
        }

        [Fact]
        public void ABoardTakenOffTheListNoLongerExists()
        {
            Board1043 board = new Board1043();
            Assert.True(board.InitializeSerial(4301));
            Assert.True(board.DoesExist());

            // DoesExist follows the file as it is now, not as it was when the board was
            // initialised.
            WriteList("device 1049 4901");
            Assert.False(board.DoesExist());
            board.Uninitialize();
        }

        /// <summary>
        /// The server loads each board by its DemodType's description and publishes its remote
        /// class; the client decodes the arrays from their text form.
        /// </summary>
        [Fact]
        public void EachBoardLoadsAsTheServerLoadsItAndSendsItsTapsAsText()
        {
            foreach (Types.DemodType type in new[] { Types.DemodType.DTA134, Types.DemodType.DTU234, Types.DemodType.Board1077, Types.DemodType.DTU236A })
            {
                // The DescriptionAttribute text of the enum member names both the assembly and the
                // remote class. A member without one would make the indexer throw.
                string suffix = ((DescriptionAttribute)typeof(Types.DemodType).GetField(type.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
                // CreateInstance returns null when the class is not in the assembly, so a wrong
                // description fails at the DeviceModel check below.
                IVelnoTraDevice device = (IVelnoTraDevice)Assembly.Load("Solvelix.BoardsAndChips.Board" + suffix).CreateInstance("Solvelix.BoardsAndChips.RemoteBoard" + suffix);
                Assert.Equal(type, device.DeviceModel);
                Assert.IsAssignableFrom<MarshalByRefObject>(device);
                Assert.IsAssignableFrom<IRemoteVelnoTraDevice>(device);
            }

            RemoteBoard1049 board = new RemoteBoard1049();
            Assert.True(board.InitializeSerial(4901));
            board.TuneChannel(new DemodChannel(Types.ModulationType.QAM256B, "12", 207000000, ""), null);
            short[] taps;
            // The taps are read directly and then again in their encoded text form, and both must
            // give the same 368-element array.
            board.GetCorrectedTaps(out taps, 368);
            Assert.Equal(taps, ServerTests.Decode(board.DemodGetCorrectedTapsEncoded(368)));
            // On a listed channel exactly one tap is non-zero.
            Assert.Single(taps, t => t != 0);
            board.Uninitialize();
        }
    }
}
