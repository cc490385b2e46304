/*
 * Drives the tray part through scripted host runs: each test feeds HostRun input lines such as
 * subscribe, configure and item updates, then checks the text lines the run returns and, for
 * thickness, the catalog.json file it leaves behind. PaperAmounts and CatalogMedia are helpers
 * shared by the thickness tests. Several tests pick their expected line with First, Last, Single
 * or a fixed offset, so they depend on the order of the output.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace Dmms.Tests
{
    public class TrayTests
    {
        /// <summary>
        /// Name of the part loaded in every run; each test passes it as the only element of the
        /// parts array.
        /// </summary>
        internal const string Part = "003_IxveraDvcprxDmmsTray";

        /// <summary>
        /// Builds ten paperAmount updates for one tray: the second value counts 0 to 9 and the
        /// third drops by thickness each step, so height 60000 with thickness 120 runs from 60000
        /// down to 58920.
        /// </summary>
        static string PaperAmounts(string tray, int height, int thickness) =>
            string.Concat(Enumerable.Range(0, 10).Select(s => "item " + tray + "/paperAmount 50 " + s + " " + (height - thickness * s) + "\n"));

        /// <summary>
        /// Reads the run's catalog.json afresh on every call and returns the media entry at index.
        /// </summary>
        static JsonNode CatalogMedia(HostRun host, int index) => JsonNode.Parse(File.ReadAllText(host.File("catalog.json")))["media"][index];

        [Fact]
        public void TraysComeFromTheConfigurationThePersistedDataAndTheStartUpdates()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nitem /printer/tray1/liftStatus 2\nitem /printer/rollfeeder/liftStatus 2\n");

            Assert.Contains("tray 1 assign=AS_ASSIGNED lift=TRAY_LIFT_HIGH drawer=TRAY_DRAWER_UNDEFINED inUse=False separation=True guides=10-4400x10-4400 media=A4-plain LONG_EDGE_FEED modes=normal,fast", lines);
            Assert.Contains("tray 5 assign=AS_UNASSIGNED lift=TRAY_LIFT_HIGH drawer=TRAY_DRAWER_UNDEFINED inUse=False separation=False guides=100-4400x100-4400 media=A4-plain LONG_EDGE_FEED modes=normal,fast", lines);
        }

        [Fact]
        public void FullWindowEstimatesTheThicknessWritesItToTheCatalogAndPassesItOn()
        {
            var host = new HostRun();

            var lines = host.Run(new[] { Part }, "subscribe\n" + PaperAmounts("/printer/tray1", 60000, 120));

            // The first amount line still shows the old thickness 100 before any estimate. The
            // last shows 120, and 491 equals the last height 58920 divided by 120. Tray 4 also
            // reports 120.
            Assert.Equal("amount 1 fill=50 sheets=500 thickness=100", lines.First(line => line.StartsWith("amount 1")));
            Assert.Contains("amount 4 fill=50 sheets=0 thickness=120", lines);
            Assert.Equal("amount 1 fill=50 sheets=491 thickness=120", lines.Last(line => line.StartsWith("amount 1")));
            Assert.Equal(120, (int)CatalogMedia(host, 0)["thickness"]);
            Assert.Equal(12, (int)CatalogMedia(host, 0)["thicknessAccuracy"]);
        }

        [Fact]
        public void EstimateBelowTheRequiredAccuracyKeepsTheCatalogThickness()
        {
            var host = new HostRun();

            // Thickness 150 takes the height down to 58650 by the tenth update, yet the catalog
            // keeps 130 with accuracy 50.
            var lines = host.Run(new[] { Part }, "subscribe\n" + PaperAmounts("/printer/tray3", 60000, 150));

            Assert.Equal("amount 3 fill=50 sheets=452 thickness=130", lines.Last(line => line.StartsWith("amount 3")));
            Assert.Equal(130, (int)CatalogMedia(host, 1)["thickness"]);
            Assert.Equal(50, (int)CatalogMedia(host, 1)["thicknessAccuracy"]);
        }

        [Fact]
        public void QaMappingHoldsMediaOnlyWithPaperLiftHighAndDrawerClosed()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nitem /printer/tray1/drawerStatus 2\nitem /printer/tray1/liftStatus 2\n"
                + "item /printer/tray1/paperAmount 0 0 0\nitem /printer/tray1/paperAmount 50 0 0\nitem /printer/tray1/drawerStatus 1\n");

            // Five inputs yield four qa lines. Media appears, clears after the zero amount,
            // returns with amount 50, and clears again once drawer status becomes 1.
            Assert.Equal(new[] { "qa [A4-plain Lef trays=1,4]", "qa []", "qa [A4-plain Lef trays=1,4]", "qa []" }, lines.Where(line => line.StartsWith("qa")));
        }

        [Fact]
        public void DetectedTrayTypeSetsTheDuoTray()
        {
            // No subscribe is sent here; the duo flag follows detectedTrayType 1 and then 0.
            var lines = new HostRun().Run(new[] { Part }, "item /printer/tray3/detectedTrayType 1\nitem /printer/tray3/detectedTrayType 0\n");

            Assert.Equal(new[] { "duo tray /printer/tray3 = true", "duo tray /printer/tray3 = false" }, lines.Where(line => line.StartsWith("duo")));
        }

        [Fact]
        public void ConfigureResendsEveryTraysLedsThenIsDone()
        {
            var lines = new HostRun().Run(new[] { Part }, "configure\n").ToList();

            // The fifteen lines before the done marker are taken as the LED lines, three for each
            // of the five trays. If the marker is missing, IndexOf gives -1 and GetRange throws.
            int configured = lines.IndexOf("configured DmmsTray");
            var leds = lines.GetRange(configured - 15, 15);
            Assert.Equal(new[] { "/printer/tray1", "/printer/tray2", "/printer/tray3", "/printer/tray4", "/printer/rollfeeder" },
                leds.Where(line => line.EndsWith("/inUseLed = 0")).Select(line => line.Split(' ')[2].Replace("/inUseLed", "")));
            Assert.Equal(new[] { "engine DmmsTray /printer/tray2/undefinedLed = 1", "engine DmmsTray /printer/rollfeeder/undefinedLed = 1" },
                leds.Where(line => line.EndsWith("Led = 1")));
        }

        [Fact]
        public void GuidesDecideTheAssignStateAndTheErrorLed()
        {
            var lines = new HostRun().Run(new[] { Part }, "subscribe\nitem /printer/tray1/trayInformation 10 2000 10 2000 0 1\n"
                + "item /printer/tray3/trayInformation 10 2000 10 2000 0 1\nitem /printer/tray1/trayInformation 10 4400 10 4400 0 1\n");

            // Field 2 is assign=..., and Substring(7) drops the assign= prefix. Guides shrunk to
            // 2000 make tray 1 too small and light its error LED. Widening them back to 4400
            // reassigns the tray and clears the LED, while tray 3 accepts the same 2000 guides.
            Assert.Equal(new[] { "AS_SHEET_TOO_SMALL", "AS_ASSIGNED" }, lines.Where(line => line.StartsWith("tray 1 ")).Select(line => line.Split(' ')[2].Substring(7)));
            Assert.Equal(new[] { "engine DmmsTray /printer/tray1/errorLed = 1", "engine DmmsTray /printer/tray1/errorLed = 0" }, lines.Where(line => line.Contains("tray1/errorLed")));
            Assert.StartsWith("tray 3 assign=AS_ASSIGNED", lines.Single(line => line.StartsWith("tray 3 ")));
        }
    }
}
