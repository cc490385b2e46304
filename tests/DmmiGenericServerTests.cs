/*
 * Checks the Dmmi generic server twice: a host run of the wait-info and Dmmi server parts fed the
 * line "dmmi", judged by its printed lines, and a direct check that GetEiServer returns the server
 * registered with the static EiServerSelector, else the session itself. The finally block clears
 * that registration so it cannot reach later tests.
 */
using System.Linq;
using Ixvera.dvcprx.DmmiGenericServer;
using Ixvera.IFace.Dmmi;
using Xunit;

namespace Dmms.Tests
{
    public class DmmiGenericServerTests
    {
        [Fact]
        public void ClientReachesEveryServerThroughTheDmmiServer()
        {
            var lines = new HostRun().Run(new[] { "006_WaitInfo", "007_IxveradvcprxDmmiGenericServer" }, "dmmi\n");

            Assert.Contains("registered Dmmi DmmiServer", lines);
            Assert.Contains("wait info: Ixvera.Dvcprx.Dmms.WaitInfo.WaitInfoServer", lines);
            Assert.Contains("printer billing counter: printer billing counter stand-in", lines);
            Assert.Contains("ei server: Ixvera.dvcprx.DmmiGenericServer.DmmiServerSession", lines);
            // Exactly 20 printed lines must hold ": " without ending in ": null", so any lookup
            // that newly prints null changes the count.
            Assert.Equal(20, lines.Count(line => line.Contains(": ") && !line.EndsWith(": null")));
            Assert.Contains("unregistered Dmmi", lines);
        }

        [Fact]
        public void EiServerIsTheRegisteredOneElseTheSession()
        {
            ICounterServer counter = null;
            var session = new DmmiServerSession(ref counter, ref counter);
            var registered = new DmmiServerSession(ref counter, ref counter);

            Assert.Same(session, session.GetEiServer("client"));
            try
            {
                EiServerSelector.RegisterEiServer(registered);
                Assert.Same(registered, session.GetEiServer("client"));
            }
            finally
            {
                EiServerSelector.RegisterEiServer(null);
            }
        }
    }
}
