/*
 * Gives each test its own temporary data folder, filled from the sample files beside the test
 * assembly, and runs the host in-process on it. Input goes through a reader that can pause, and
 * output comes back as lines. One HostRun may run several times on the same folder, so later runs
 * see what earlier ones saved.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dmms.Tests
{
    /// <summary>Runs the host stand-in in-process on a fresh copy of the sample data.</summary>
    class HostRun
    {
        internal readonly string DataDir = Path.Combine(Path.GetTempPath(), "dmms-" + Guid.NewGuid().ToString("N"));

        internal HostRun()
        {
            Directory.CreateDirectory(DataDir);
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
                System.IO.File.Copy(file, Path.Combine(DataDir, Path.GetFileName(file)));
        }

        internal string File(string name) => Path.Combine(DataDir, name);

        /// <summary>The host's output lines for the input lines; a "wait N" line holds the input N seconds there.</summary>
        internal string[] Run(string[] parts, string input = "")
        {
            var output = new StringWriter();
            DmmsHost.Host.Run(DataDir, parts.ToList(), new WaitingReader(input), output);
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        class WaitingReader : StringReader
        {
            internal WaitingReader(string input) : base(input)
            {
            }

            public override string ReadLine()
            {
                var line = base.ReadLine();
                if (line != null && line.StartsWith("wait "))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(int.Parse(line.Substring(5))));
                    return ReadLine();
                }
                return line;
            }
        }
    }
}
