using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Solvelix.Misc;
using VelnoTraServiceController;
using Xunit;

namespace VelnoTra.Tests
{
    /// <summary>
    /// The pipe between the server (CIpcClient) and the service controller (CIpcServer).
    /// </summary>
    public class IpcTests
    {
        [Fact]
        public void MessagesCrossThePipeBothWays()
        {
            const string pipe = @"\\.\pipe\IpcVelnoTraTest";
            BlockingCollection<string> atController = new BlockingCollection<string>();
            BlockingCollection<string> atServer = new BlockingCollection<string>();
            CIpcServer controller = new CIpcServer(pipe);
            controller.MessageReceived += (client, message) => atController.Add(message);
            controller.Start();
            CIpcClient server = new CIpcClient(pipe);
            server.MessageReceived += message => atServer.Add(message);

            Assert.True(SpinWait.SpinUntil(() => server.SendMessage(pipe + ",RestartDtuService"), 5000));
            Assert.True(atController.TryTake(out string received, 5000));
            Assert.Equal(pipe + ",RestartDtuService", received);

            controller.SendMessage("SuspendWindowsEvent");
            Assert.True(atServer.TryTake(out received, 5000));
            Assert.Equal("SuspendWindowsEvent", received);
            controller.QuitServer();
        }
    }

    /// <summary>
    /// Runs the service controller in a process of its own (TrayHost), with its event log kept in
    /// files (MONO_EVENTLOG_TYPE), and a pipe client connected to it as the server would be.
    /// </summary>
    public class TrayFixture : IDisposable
    {
        public const string Pipe = @"\\.\pipe\IpcVelnoTraServer";
        private readonly string logDir = TestFolder.Create();
        public readonly CIpcClient Client;
        private readonly Process tray;

        public TrayFixture()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(typeof(TrayFixture).Assembly.Location), "TrayHost.exe"));
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + logDir;
            tray = Process.Start(start);

            // The controller starts the service once at start-up; that call's entry comes first.
            SpinWait.SpinUntil(() => Messages().Count > 0, 20000);
            Client = new CIpcClient(Pipe);
            SpinWait.SpinUntil(() => Client.SendMessage(""), 10000);
        }

        /// <summary>
        /// The messages the controller has written so far.
        /// </summary>
        public List<string> Messages()
        {
            return Messages(logDir, "VelnoTraServiceController");
        }

        /// <summary>
        /// The messages a source has written to the event log kept in logDir. Mono's local event
        /// log keeps one file per entry, numbered; the message follows the "ReplacementStrings"
        /// line (none yet while the file is written).
        /// </summary>
        public static List<string> Messages(string logDir, string source)
        {
            string dir = Path.Combine(logDir, "Application");
            if (!Directory.Exists(dir))
            {
                return new List<string>();
            }
            return Directory.GetFiles(dir, "*.log")
                .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)))
                .Select(f => File.ReadAllLines(f))
                .Select(entry => new { source = entry.FirstOrDefault(l => l.StartsWith("Source: ")), message = entry.SkipWhile(l => !l.StartsWith("ReplacementStrings")).ElementAtOrDefault(1) })
                .TakeWhile(entry => entry.message != null)
                .Where(entry => entry.source == "Source: " + source)
                .Select(entry => entry.message)
                .ToList();
        }

        public void Dispose()
        {
            tray.Kill();
            tray.WaitForExit(10000);
            Directory.Delete(logDir, true);
        }
    }

    /// <summary>
    /// TrayServiceController.Server_MessageUpdate: each "pipe,command" message the server sends
    /// leads to its service call. Under Mono every call to the service manager fails, and the
    /// controller writes that to its event log; the log shows which calls were made.
    /// </summary>
    public class TrayTests : IClassFixture<TrayFixture>
    {
        private readonly TrayFixture tray;

        public TrayTests(TrayFixture tray)
        {
            this.tray = tray;
        }

        private string[] Actions(int count, params string[] messages)
        {
            int before = tray.Messages().Count;
            foreach (string message in messages)
            {
                Assert.True(tray.Client.SendMessage(message));
            }
            SpinWait.SpinUntil(() => tray.Messages().Count >= before + count, 5000);
            return tray.Messages().Skip(before).Select(m => m.Split(' ')[0]).ToArray();
        }

        [Fact]
        public void PipeCommandsLeadToTheirServiceCalls()
        {
            string pipe = TrayFixture.Pipe;
            Assert.Equal(new[] { "Stop" }, Actions(1, pipe + ",StopDtuService"));
            Assert.Equal(new[] { "Start" }, Actions(1, pipe + ",StartDtuService"));
            Assert.Equal(new[] { "Stop", "Start" }, Actions(2, pipe + ",RestartDtuService"));
            // Another pipe's name, or more than two fields: ignored. The last message shows they have been read.
            Assert.Equal(new[] { "Start" }, Actions(1, @"\\.\pipe\Other,StopDtuService", pipe + ",StopDtuService,now", pipe + ",StartDtuService"));
        }
    }
}
