/*
 * Drives the tray part through input lines (subscribe, assign, unassign, hold, lock, open,
 * separation, item) and checks the printed tray, amount, hold, lock and engine lines. It also
 * checks persist.json for what an unassignment saves. The media strings are key=value descriptions
 * given after the feed direction.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Dmms.Tests
{
    public class TrayServiceTests
    {
        const string Part = TrayTests.Part;
        const string A4 = "Name=A4-plain MediaColor=white Description=plain Width=2100 Length=2970 Weight=80";
        const string A3 = "Name=A3-coated MediaColor=white Description=coated Width=2970 Length=4200 Weight=120";
        const string Tabs = "Name=tabs Width=2100 Length=2970 Tab=True InsertType=PG_INSERT";

        [Fact]
        public void AssignedMediaIsPersistedAndLoadedByTheNextRun()
        {
            var host = new HostRun();

            var lines = host.Run(new[] { Part }, "subscribe\nassign 2 sef " + A3 + "\nassign 3 lef " + Tabs + "\n");
            // The second run uses the same HostRun, and so the persist.json the first run wrote.
            // The test expects tray 2 to still carry A3-coated and tray 3 to be in use when this
            // run locks the tabs media assigned to it before.
            var nextLines = host.Run(new[] { Part }, "subscribe\nitem /printer/tray2/liftStatus 2\nlock lef " + Tabs + "\n");

            Assert.Contains("tray 2 assign=AS_ASSIGNED lift=TRAY_LIFT_NOT_CONNECTED drawer=TRAY_DRAWER_UNDEFINED inUse=False separation=True guides=10-4400x10-4400 media=A3-coated SHORT_EDGE_FEED modes=photo", lines);
            Assert.Contains("amount 2 fill=50 sheets=0 thickness=130", lines);
            Assert.Contains("engine DmmsTray /printer/tray2/undefinedLed = 0", lines);
            Assert.Contains("tray 2 assign=AS_ASSIGNED lift=TRAY_LIFT_HIGH drawer=TRAY_DRAWER_UNDEFINED inUse=False separation=True guides=10-4400x10-4400 media=A3-coated SHORT_EDGE_FEED modes=photo", nextLines);
            Assert.Contains(nextLines, line => line.StartsWith("tray 3 ") && line.Contains("inUse=True"));
        }

        [Fact]
        public void UnassignedTrayIsPersistedUndefined()
        {
            var host = new HostRun();

            var lines = host.Run(new[] { Part }, "subscribe\nunassign 1\n");

            Assert.StartsWith("tray 1 assign=AS_UNASSIGNED", lines.Single(line => line.StartsWith("tray 1 ")));
            Assert.Contains("engine DmmsTray /printer/tray1/undefinedLed = 1", lines);
            // Persisted keys are the enum names. The pattern needs ATTR_SHEET_DEFINED "0" to
            // follow ATTR_INPUT_NUM "1" with only whitespace between them, so it depends on the
            // order of the attributes in the file.
            Assert.Matches("\"ATTR_INPUT_NUM\": \"1\",\\s*\"ATTR_SHEET_DEFINED\": \"0\"", File.ReadAllText(host.File("persist.json")));
        }

        [Fact]
        public void HoldGivesTheEnabledPrintModesOfTheCatalogMedia()
        {
            var lines = new HostRun().Run(new[] { Part }, "hold lef " + A4 + "\nhold lef Name=unknown\n");

            // A media name not in the catalog is expected to print "failed to hold media" instead
            // of a held line.
            Assert.Equal(new[] { "held A4-plain LONG_EDGE_FEED count=1 modes=normal,fast", "failed to hold media" },
                lines.Where(line => line.StartsWith("held") || line.StartsWith("failed")));
        }

        [Fact]
        public void LockTouchesOnlyTraysWithTheSameMediaAndDirection()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nlock sef " + A4 + "\nlock lef " + A4 + "\nunlock lef " + A4 + "\n");

            Assert.Equal(new[] { "locked A4-plain SHORT_EDGE_FEED", "locked A4-plain LONG_EDGE_FEED" }, lines.Where(line => line.StartsWith("locked")));
            // Word 5 of a tray line is "inUse=...", and Substring(6) drops "inUse=", so "tray 1
            // assign=AS_ASSIGNED lift=.. drawer=.. inUse=True ..." gives "1 True". The sef lock is
            // expected to print no tray line at all.
            Assert.Equal(new[] { "1 True", "4 True", "1 False", "4 False" },
                lines.Where(line => line.StartsWith("tray ")).Select(line => line.Split(' ')[1] + " " + line.Split(' ')[5].Substring(6)));
            Assert.Equal(new[] { "/printer/tray1/inUseLed = 1", "/printer/tray4/inUseLed = 1", "/printer/tray1/inUseLed = 0", "/printer/tray4/inUseLed = 0" },
                lines.Where(line => line.Contains("inUseLed")).Select(line => line.Substring("engine DmmsTray ".Length)));
        }

        [Fact]
        public void OpenTrayOpensAtOnceAndClosesAgainOnceAfterFiveSeconds()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nopen 2\nwait 7\nitem /printer/tray2/drawerStatus 1\nwait 6\n");

            // The wait lines hold input for 7 and then 6 seconds while the host keeps running. The
            // five tray 2 states therefore include changes made by the host's own timing, not only
            // by input lines, and the run takes at least 13 seconds.
            Assert.Equal(new[] { "TRAY_LIFT_NOT_CONNECTED TRAY_DRAWER_OPEN", "TRAY_LIFT_LOW TRAY_DRAWER_OPEN", "TRAY_LIFT_HIGH TRAY_DRAWER_OPEN", "TRAY_LIFT_HIGH TRAY_DRAWER_CLOSED", "TRAY_LIFT_HIGH TRAY_DRAWER_OPEN" },
                lines.Where(line => line.StartsWith("tray 2 ")).Select(line => Regex.Match(line, "lift=(\\S+) drawer=(\\S+)").Result("$1 $2")));
        }

        [Fact]
        public void EnableSeparationIsRequestedFromTheEngine()
        {
            var lines = new HostRun().Run(new[] { Part }, "separation 2\n");

            Assert.Contains("engine DmmsTray /printer/tray2/requestedSeparationEnabled = 1", lines);
        }

        [Fact]
        public void MediaTooLargeForTheGuidesIsTooSmallUnlessTheFeederCannotDetectIt()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nassign 2 lef Name=large Length=4450 Width=2100\nassign 2 lef Name=larger Length=4600 Width=2100\n");

            // Word 2 is "assign=...", and Substring(7) drops "assign=". Length 4450 is expected as
            // AS_SHEET_TOO_SMALL with errorLed 1, and length 4600 as AS_ASSIGNED with errorLed 0.
            Assert.Equal(new[] { "AS_SHEET_TOO_SMALL", "AS_ASSIGNED" }, lines.Where(line => line.StartsWith("tray 2 ")).Select(line => line.Split(' ')[2].Substring(7)));
            Assert.Equal(new[] { "engine DmmsTray /printer/tray2/errorLed = 1", "engine DmmsTray /printer/tray2/errorLed = 0" }, lines.Where(line => line.Contains("tray2/errorLed")));
        }
    }
}
