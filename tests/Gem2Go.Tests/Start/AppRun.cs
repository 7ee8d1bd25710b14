using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Gem2Go.Server;
using Microsoft.AspNetCore.Builder;

namespace Gem2Go.Tests.Start
{
    /// <summary>
    /// Runs the program as README's start does: the server stand-in (here in this process, one for all
    /// tests) and the device stand-in (stubs/Host) on a fresh device, fed the given commands. Answers
    /// what the device printed and which requests the server received meanwhile.
    /// </summary>
    public sealed class AppRun
    {
        static readonly object Gate = new object();
        static WebApplication server;
        static Store store;

        public string Output { get; private set; }
        public List<string> Received { get; private set; }
        /// <summary>The device's folder (settings, database, cache); hand it to the next run to go on with the same device.</summary>
        public string DeviceDir { get; private set; }

        /// <summary>
        /// From the start to Musterdorf's start page: the intro closed, the location question declined,
        /// Musterdorf added and opened, its push question (which comes a moment later) declined.
        /// </summary>
        public static readonly string[] ToMusterdorf =
        {
            "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen", "type gemeindeSuche Muster",
            "tap Musterdorf am See", "tap Musterdorf am See", "wait 2000", "tap lblNein"
        };

        public static AppRun Run(params string[] commands) => Run(null, commands);

        /// <summary>Runs the commands on Musterdorf's start page (<see cref="ToMusterdorf"/>).</summary>
        public static AppRun InMusterdorf(params string[] commands) => Run(ToMusterdorf.Concat(commands).ToArray());

        /// <summary>Runs the commands on Musterdorf's start page, then a <c>screen</c>, and then the commands <paramref name="then"/> makes of what that screen showed (a number the user reads off and types back).</summary>
        public static AppRun InMusterdorf(string[] commands, Func<string, string[]> then) => Run(null, Server(), ToMusterdorf.Concat(commands).ToArray(), then);

        public static AppRun Run(string deviceDir, params string[] commands) => Run(deviceDir, Server(), commands);

        /// <summary>Runs the program with no server to reach (nothing listens at the address it is given).</summary>
        public static AppRun RunWithoutServer(string deviceDir, params string[] commands)
        {
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            return Run(deviceDir, url, commands);
        }

        static AppRun Run(string deviceDir, string url, string[] commands, Func<string, string[]> then = null)
        {
            Server();
            int before;
            lock (store.Received)
                before = store.Received.Count;
            var run = new AppRun { DeviceDir = deviceDir ?? Path.Combine(Path.GetTempPath(), "gem2go-test-" + Guid.NewGuid().ToString("N")) };
            var start = new ProcessStartInfo("dotnet", HostDll())
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["GEM2GO_SERVER"] = url;
            start.Environment["GEM2GO_DEVICE_DIR"] = run.DeviceDir;
            // several programs run side by side here: the device waits longer before it takes a command as done
            start.Environment["GEM2GO_QUIET_MS"] = "1500";
            using var host = Process.Start(start);
            var error = host.StandardError.ReadToEndAsync();
            string shown = "";
            if (then != null)
            {
                // the device answers an unknown command with a line of its own: it marks where the screen's output ends
                foreach (string command in commands.Append("screen").Append("end-of-screen"))
                    host.StandardInput.WriteLine(command);
                host.StandardInput.Flush();
                string line;
                while ((line = host.StandardOutput.ReadLine()) != null && !line.Contains("end-of-screen"))
                    shown += line + "\n";
                commands = then(shown.Substring(Math.Max(0, shown.LastIndexOf("== ", StringComparison.Ordinal))));
            }
            foreach (string command in commands.Append("quit"))
                host.StandardInput.WriteLine(command);
            host.StandardInput.Close();
            run.Output = shown + host.StandardOutput.ReadToEnd() + error.Result;
            host.WaitForExit();
            lock (store.Received)
                run.Received = store.Received.Skip(before).ToList();
            return run;
        }

        /// <summary>What the last <c>screen</c> command printed.</summary>
        public string LastScreen => Output.Substring(Math.Max(0, Output.LastIndexOf("== ", StringComparison.Ordinal)));

        static string Server()
        {
            lock (Gate)
            {
                if (server == null)
                {
                    server = ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" }, null, out store);
                    server.StartAsync().Wait();
                }
                return server.Urls.First() + "/";
            }
        }

        static string HostDll()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Gem2Go.sln")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "stubs", "Host", "bin", "Debug", "net10.0", "Gem2Go.Host.dll");
        }
    }
}
