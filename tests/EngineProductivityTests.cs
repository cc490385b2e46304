/*
 * Runs each engine productivity part with a single "configure" line and compares the published
 * engine item and the confirmation lines.
 */
using Xunit;

namespace Dmms.Tests
{
    public class EngineProductivityTests
    {
        [Fact]
        public void ConfigurePublishesTheClassOfTheLicensedSpeed()
        {
            var lines = new HostRun().Run(new[] { "002_EngineProductivity" }, "configure\n");

            // lines[^2] and lines[^1] are the last two non-empty output lines, so the published
            // value must come directly before the configured message.
            Assert.Equal(new[] { "engine DmmsEngineProductivity /printer/engineProductivity = 0", "configured DmmsEngineProductivity" },
                new[] { lines[^2], lines[^1] });
        }

        [Fact]
        public void SpeedMissingFromTheTableIsNotPublishedButDone()
        {
            var lines = new HostRun().Run(new[] { "005_EngineProductivity" }, "configure\n");

            Assert.DoesNotContain(lines, line => line.StartsWith("engine DmmsEngineProductivity"));
            Assert.Contains("configured DmmsEngineProductivity", lines);
            Assert.DoesNotContain(lines, line => line.EndsWith("not confirmed"));
        }
    }
}
