extern alias server;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Steema.TeeChart;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The one RfxServer of the test process, started as the service starts it, on a device list
    /// of its own (VELNOTRA_DEVICES) and with its event log kept in files (MONO_EVENTLOG_TYPE).
    /// Remoting channels are per process, so every test that needs the server joins this
    /// collection: [Collection(ServerCollection.Name)], taking ServerFixture in its constructor.
    /// Clients reach the server at Url (tcp://127.0.0.1:4243/) through its own TCP channel. The
    /// server registers that channel under the name the client window registers its own under when
    /// it loads ("tcp"), so here the server listens under a name of its own instead, and on
    /// 127.0.0.1 only: no server answers at another local address such as 127.0.0.2.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Url = "tcp://127.0.0.1:4243/";
        public const int Timeout = 15000;
        public const double Noise = -50.0;
        /// <summary>The calibration date of every board on the list.</summary>
        public static readonly DateTime CalDate = new DateTime(2019, 3, 12);

        /// <summary>
        /// A channel on air: its line in the device list, and what a board tuned to it reads.
        /// </summary>
        public class OnAir
        {
            public readonly DemodChannel Channel;
            public readonly double Mer;
            public readonly string Line;

            public OnAir(DemodChannel channel, string modulation, double level, double mer)
            {
                Channel = channel;
                Mer = mer;
                Line = string.Format(Types.VelnoTraCulture, "channel {0} {1} {2} {3}", channel.Frequency, modulation, level, mer);
            }
        }

        public static readonly OnAir Vsb8 = new OnAir(new DemodChannel(Types.ModulationType.VSB8, "2", 57000000, ""), "VSB8", 4.5, 31.2);
        public static readonly OnAir Qam256B = new OnAir(new DemodChannel(Types.ModulationType.QAM256B, "12", 207000000, ""), "QAM256B", -3.0, 35.6);
        public static readonly OnAir Qam64B = new OnAir(new DemodChannel(Types.ModulationType.QAM64B, "13", 213000000, ""), "QAM64B", 0.5, 33.0);
        public static readonly OnAir Cofdm = new OnAir(new CofdmDemodChannel(Types.Bandwidth._8MHz, Types.ModulationType.COFDM, "25", 506000000, ""), "COFDM:QAM64:2/3:1/4", -6.0, 27.5);
        public static readonly OnAir[] Channels = { Vsb8, Qam256B, Qam64B, Cofdm };

        /// <summary>
        /// The boards on the list, one of each type, as DeviceCounts lists them; TestedOn[i] is a
        /// channel on air that Devices[i] locks on.
        /// </summary>
        public static readonly CDeviceId[] Devices = {
            new CDeviceId(Types.DemodType.DTA134, 104300101, CDeviceId.ConnectionStatus.Identified),
            new CDeviceId(Types.DemodType.DTU234, 104900102, CDeviceId.ConnectionStatus.Identified),
            new CDeviceId(Types.DemodType.Board1077, 107700103, CDeviceId.ConnectionStatus.Identified),
            new CDeviceId(Types.DemodType.DTU236A, 118700104, CDeviceId.ConnectionStatus.Identified) };
        public static readonly OnAir[] TestedOn = { Vsb8, Qam256B, Cofdm, Vsb8 };

        public readonly string Dir = TestFolder.Create();
        public readonly RfxServer Server;
        private readonly string list;
        private readonly string previousList = Environment.GetEnvironmentVariable("VELNOTRA_DEVICES");
        private readonly string previousLog = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
        private readonly IChannel serverChannel;
        private readonly TcpChannel channel;

        public ServerFixture()
        {
            list = Path.Combine(Dir, "devices.txt");
            WriteList(Devices);
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", list);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Dir, "eventlog"));
            // A remoting call of an earlier test may have loaded the runtime's default client
            // channel under that name.
            if (ChannelServices.GetChannel("tcp") != null)
                ChannelServices.UnregisterChannel(ChannelServices.GetChannel("tcp"));
            Server = new RfxServer(new server::Win.CWinEventLog("VelnoTraServer"));
            serverChannel = ChannelServices.GetChannel("tcp");
            Assert.True(serverChannel != null, "the server could not listen on its port (another server running?)");
            ChannelServices.UnregisterChannel(serverChannel);
            channel = new TcpChannel(new Hashtable { { "name", "server" }, { "port", "4243" }, { "bindTo", "127.0.0.1" } },
                new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            Assert.True(WaitForDevices(), "the server did not list the devices");
        }

        /// <summary>
        /// A proxy for what the server publishes under uri, as a client in another process gets it.
        /// </summary>
        public static T Get<T>(string uri)
        {
            return (T)Activator.GetObject(typeof(T), Url + uri);
        }

        /// <summary>
        /// Where a board is published: "VelnoTra" + its type's description + its serial.
        /// </summary>
        public static string BoardUri(CDeviceId device)
        {
            return "VelnoTra" + RfxServer.GetEnumDescription(device.type) + device.serialNum;
        }

        /// <summary>The board as a client reaches it.</summary>
        public static IVelnoTraDevice Board(CDeviceId device)
        {
            return (IVelnoTraDevice)Get<IRemoteVelnoTraDevice>(BoardUri(device));
        }

        /// <summary>Whether the server still publishes the board.</summary>
        public static bool Published(IVelnoTraDevice board)
        {
            try
            {
                board.DoesExist();
                return true;
            }
            catch (RemotingException)
            {
                return false;
            }
        }

        public static List<CDeviceId> Listed()
        {
            return Get<DeviceCounts>("DeviceCounts").devices;
        }

        /// <summary>
        /// Writes the device list with these boards (and further lines), and every channel on air.
        /// </summary>
        public void WriteList(IEnumerable<CDeviceId> devices, params string[] lines)
        {
            File.WriteAllLines(list, devices.Select(d => "device " + RfxServer.GetEnumDescription(d.type) + " " + d.serialNum + " " + CalDate.ToString("yyyy-MM-dd", Types.VelnoTraCulture))
                .Concat(lines)
                .Concat(new[] { "noise " + Noise.ToString(Types.VelnoTraCulture) })
                .Concat(Channels.Select(c => c.Line)));
        }

        /// <summary>
        /// Type, serial and status of each device, in order.
        /// </summary>
        public static List<string> Describe(IEnumerable<CDeviceId> devices)
        {
            return devices.Select(d => d.type + " " + d.serialNum + " " + d.status).OrderBy(d => d).ToList();
        }

        /// <summary>
        /// Waits until DeviceCounts lists exactly the fixture's devices, each Identified.
        /// </summary>
        public bool WaitForDevices()
        {
            return SpinWait.SpinUntil(() => Describe(Listed()).SequenceEqual(Describe(Devices)), Timeout);
        }

        /// <summary>
        /// What the server has written to its event log so far.
        /// </summary>
        public List<string> Messages()
        {
            return TrayFixture.Messages(Path.Combine(Dir, "eventlog"), "VelnoTraServer");
        }

        public void Dispose()
        {
            // As when the service controller passes on a suspend: detection stops and the boards
            // are let go, so the next tests have the device stand-in to themselves.
            Server.IpcMessageReceived("SuspendWindowsEvent");
            SpinWait.SpinUntil(() => Listed().Count == 0, Timeout);
            // The server lets go of its channel itself.
            ChannelServices.UnregisterChannel(channel);
            ChannelServices.RegisterChannel(serverChannel, false);
            Server.Dispose();
            Environment.SetEnvironmentVariable("VELNOTRA_DEVICES", previousList);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previousLog);
            // The last event-log entry of the stopping server may still be being written;
            // a folder that stays undeletable still fails the clean-up with its error.
            if (!SpinWait.SpinUntil(() =>
            {
                try { Directory.Delete(Dir, true); return true; }
                catch (IOException) { return false; }
            }, Timeout))
                Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition(Name)]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
        public const string Name = "Server";
    }

    /// <summary>
    /// The server through its remoting endpoints, as the client reaches them.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class ServerTests
    {
        private readonly ServerFixture fixture;

        public ServerTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// An array (symbols, taps) as RfmPoller decodes it from its text form.
        /// </summary>
        internal static short[] Decode(string text)
        {
            return (short[])typeof(RfmPoller).GetMethod("DecodeString", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { text });
        }

        /// <summary>
        /// Values that lie in groups: a new group where the next value is more than 4 away.
        /// </summary>
        private static int Groups(IEnumerable<short> values)
        {
            short[] sorted = values.OrderBy(v => v).ToArray();
            return 1 + sorted.Skip(1).Where((v, i) => v - sorted[i] > 4).Count();
        }

        /// <summary>
        /// Each board answers at "VelnoTra" + description + serial as the client connects to it
        /// (frmMain.ConnectToDevice), locks on a listed channel and reads its MER; its symbols lie
        /// inside the constellation's axes (the scaling factor of these boards' families is 1),
        /// the in-phase values around the modulation's levels (8VSB 8, 256-QAM 16, 64-QAM 8).
        /// </summary>
        [Fact]
        public void EachBoardIsPublishedUnderItsTypeAndSerialAndLocksOnAListedChannel()
        {
            int[] levels = { 8, 16, 8, 8 };
            TChart constellation = (TChart)new ConstellationDiagram().Controls[0];
            for (int i = 0; i < ServerFixture.Devices.Length; i++)
            {
                CDeviceId device = ServerFixture.Devices[i];
                IVelnoTraDevice board = ServerFixture.Board(device);
                Assert.Equal(device.serialNum, board.DeviceSerial);
                Assert.Equal(device.type, board.DeviceModel);

                board.TuneChannel(ServerFixture.TestedOn[i].Channel, null);
                Assert.Equal(Types.LockMode.Locked, board.IsLocked);
                Assert.Equal(ServerFixture.TestedOn[i].Mer, board.Mer, 1);
                short[] symbols = Decode(((IRemoteVelnoTraDevice)board).DemodGetSymbolsEncoded(2000));
                Assert.Equal(2000, symbols.Length);
                short[] inPhase = symbols.Where((v, k) => k % 2 == 0).ToArray(), quadrature = symbols.Where((v, k) => k % 2 == 1).ToArray();
                foreach (short extreme in new[] { inPhase.Min(), inPhase.Max() })
                    Assert.InRange(extreme, constellation.Axes.Bottom.Minimum, constellation.Axes.Bottom.Maximum);
                foreach (short extreme in new[] { quadrature.Min(), quadrature.Max() })
                    Assert.InRange(extreme, constellation.Axes.Left.Minimum, constellation.Axes.Left.Maximum);
                Assert.Equal(levels[i], Groups(inPhase));
            }
        }

        /// <summary>
        /// The channel dlgAdd asks for by number, which it takes as a COFDM channel.
        /// </summary>
        [Fact]
        public void CalculateFrequencyAnswersWithTheChannelOfATemplatePlan()
        {
            SettingsTests.WriteTemplate(fixture.Dir, "dvbt" + Types.CPext, ServerFixture.Cofdm.Channel);
            CalculateFrequency calculate = ServerFixture.Get<CalculateFrequency>("CalculateFrequency");
            CofdmDemodChannel channel = calculate.Calculate(fixture.Dir, "dvbt" + Types.CPext, "25") as CofdmDemodChannel;
            Assert.NotNull(channel);
            Assert.Equal(506000000, channel.Frequency);
        }

        [Fact]
        public void RemoteIOCreatesFilesOnTheServer()
        {
            RemoteTypes io = ServerFixture.Get<RemoteTypes>("RemoteIO");
            string file = Path.Combine(fixture.Dir, "a.ts");
            io.Create(file);
            Assert.True(File.Exists(file));
            Assert.True(io.FileExists(file));
        }

        /// <summary>
        /// The detect thread drops a board taken off the list: gone from DeviceCounts, its
        /// endpoint disconnected. Put back, it is published again.
        /// </summary>
        [Fact]
        public void ADeviceTakenOffTheListIsDroppedByTheDetectThread()
        {
            CDeviceId gone = ServerFixture.Devices[0];
            IVelnoTraDevice board = ServerFixture.Board(gone);
            Assert.True(ServerFixture.Published(board));
            try
            {
                fixture.WriteList(ServerFixture.Devices.Skip(1));
                Assert.True(SpinWait.SpinUntil(() => !ServerFixture.Published(board), ServerFixture.Timeout));
                Assert.DoesNotContain(ServerFixture.Listed(), d => d.serialNum == gone.serialNum);
                Assert.Equal(ServerFixture.Devices.Length - 1, ServerFixture.Listed().Count);
            }
            finally
            {
                fixture.WriteList(ServerFixture.Devices);
                Assert.True(fixture.WaitForDevices());
            }
            Assert.True(ServerFixture.Published(board));
        }

        /// <summary>
        /// A board number no DemodType describes has no board assembly to load: the failure is
        /// logged and the device is not listed.
        /// </summary>
        [Fact]
        public void ADeviceWithNoBoardAssemblyIsLoggedAndNotListed()
        {
            try
            {
                fixture.WriteList(ServerFixture.Devices, "device 9999 999900001");
                Assert.True(SpinWait.SpinUntil(() => fixture.Messages().Any(m => m.StartsWith("DetectHW General Failure: DTU281")), ServerFixture.Timeout));
                Assert.DoesNotContain(ServerFixture.Listed(), d => d.serialNum == 999900001);
            }
            finally
            {
                fixture.WriteList(ServerFixture.Devices);
            }
            Assert.True(fixture.WaitForDevices());
        }
    }
}
