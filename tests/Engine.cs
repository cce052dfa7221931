// Test helpers: a fresh engine (data folder, log) for tests that drive the project's code in this
// process, and a host program run (out of process, as a player would) for the jobs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh engine for one test: its own data folder, its log kept in Lines.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Lines = new List<string>();
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "metaverse-test-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = DataDir;
            EngineHost.Log += (type, text) => Lines.Add(text);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }

    /// <summary>Runs the host program with input lines and returns what it printed.</summary>
    public static class HostRun
    {
        /// <summary>Sign in as Talro, wait for the main menu, enter the world.</summary>
        public const string EnterWorld = "type NameField Talro\nclick ConnectButton\nwait 5\nclick EnterWorldButton\nwait 2\n";

        public static string Run(string input, string args = "")
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var script = Path.Combine(Path.GetTempPath(), "host-input-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(script, input);
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(dir, "Host.exe")}\" {args} \"{script}\"")
            {
                RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false, WorkingDirectory = dir,
            };
            using (var process = Process.Start(start))
            {
                var stderr = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "the host did not finish");
                File.Delete(script);
                Assert.True(process.ExitCode == 0, "host failed: " + stderr.Result);
                return output;
            }
        }

        /// <summary>Runs the host against a backend stand-in serving a copy of the seed data with one file changed.</summary>
        public static string RunWithSeed(string input, string file, Func<string, string> change)
        {
            var seed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backend-data");
            var data = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N"));
            foreach (var from in Directory.GetFiles(seed, "*", SearchOption.AllDirectories))
            {
                var to = data + from.Substring(seed.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(from, to);
            }
            File.WriteAllText(Path.Combine(data, file), change(File.ReadAllText(Path.Combine(data, file))));
            using (var backend = new Backend.Server(0, data))
                return Run(input, "--api " + backend.Url);
        }

        /// <summary>The output of one `show` (the lines after its echo, up to the next input line).</summary>
        public static string Shown(string output, string showLine)
        {
            var start = output.IndexOf("> " + showLine + "\n", StringComparison.Ordinal);
            Assert.True(start >= 0, "no '" + showLine + "' in the output");
            start += showLine.Length + 3;
            var end = output.IndexOf("\n> ", start, StringComparison.Ordinal);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
        }
    }
}
