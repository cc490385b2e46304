/*
 * Checks the ink configuration part by the value of attribute 136 in persist.json before and after
 * a host run, and checks that a phase which throws faults its task.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Dmms.Tests
{
    public class InkConfigurationTests
    {
        const string Part = "001_IxveraDvcprxDmmsInkConfiguration";

        /// <summary>
        /// The regex relies on PersistStore writing indented JSON with string values, such as
        /// "136": "2"; when the attribute is absent, the failed match gives an empty string.
        /// </summary>
        static string StoredInk(HostRun host) => Regex.Match(File.ReadAllText(host.File("persist.json")), "\"136\": \"(\\d+)\"").Groups[1].Value;

        [Fact]
        public void ConnectWritesTheHighestLicensedInk()
        {
            var host = new HostRun();
            Assert.Equal("1", StoredInk(host));

            var lines = host.Run(new[] { Part });

            Assert.DoesNotContain(lines, line => line.EndsWith("not confirmed"));
            Assert.Equal("2", StoredInk(host));
        }

        [Fact]
        public void InkBelowTheStoredMinimumIsNotWritten()
        {
            var host = new HostRun();
            var persist = host.File("persist.json");
            File.WriteAllText(persist, File.ReadAllText(persist).Replace("\"423\": \"2\"", "\"423\": \"3\""));

            var lines = host.Run(new[] { Part });

            Assert.Contains(Part + " Connect not confirmed", lines);
            Assert.Equal("1", StoredInk(host));
        }

        [Fact]
        public async Task PhaseThatThrowsFailsItsTask()
        {
            var module = new Ixvera.Dvcprx.Dmms.InkConfiguration.Module();
            await module.Init();

            // WaitAsync turns a Connect that never completes into a TimeoutException after three
            // seconds, which also fails the assertion instead of hanging the test.
            await Assert.ThrowsAsync<NullReferenceException>(() => module.Connect().WaitAsync(TimeSpan.FromSeconds(3)));
        }
    }
}
