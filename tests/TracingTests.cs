/*
 * Runs the tracing part on fresh data for each input and keeps only the flush trigger and done
 * lines. Each test then compares their order: one trigger shared by queued flushes, an immediate
 * answer when unconfigured, and answers on engine disconnect.
 */
using System.Linq;
using Xunit;

namespace Dmms.Tests
{
    public class TracingTests
    {
        const string Trigger = "engine DmmsTracing /printer/flushLoggingTrigger = 0";
        const string Done = "logging to disk done DmmsTracing";

        static string[] Run(string input) => new HostRun().Run(new[] { "008_Tracing" }, input)
            .Where(line => line == Trigger || line == Done).ToArray();

        [Fact]
        public void ConfiguredRequestsShareOneTriggerAndAreAnsweredWhenTheFlushIsReady()
        {
            Assert.Equal(new[] { Trigger, Done, Done }, Run("configure\nflush\nflush\nitem /printer/flushLoggingReady 1\n"));
        }

        [Fact]
        public void UnconfiguredRequestIsAnsweredAtOnce()
        {
            Assert.Equal(new[] { Done }, Run("flush\n"));
            // Each Run uses a new HostRun, so the second input starts from the sample data again.
            Assert.Equal(new[] { Done }, Run("configure\nunconfigure\nflush\n"));
        }

        [Fact]
        public void EngineDisconnectAnswersTheQueueAndLeavesThePartUnconfigured()
        {
            Assert.Equal(new[] { Trigger, Done, Done }, Run("configure\nflush\ndisconnected\nflush\n"));
        }
    }
}
