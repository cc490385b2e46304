/*
 * Checks host runs by the order of their printed lines: a part's server registration must appear
 * and its unregistration must come later. A run with no named parts must confirm every phase and
 * leave no Eii clients.
 */
using System.Linq;
using Xunit;

namespace Dmms.Tests
{
    public class HostTests
    {
        [Theory]
        [InlineData("004_ScannerError", "Dmmiscannererror ScannerErrorServer")]
        [InlineData("006_WaitInfo", "Dmmiwaitinfo WaitInfoServer")]
        public void ServerIsRegisteredAtInfraRegisterAndUnregisteredAtDisconnect(string part, string registration)
        {
            var lines = new HostRun().Run(new[] { part }).ToList();

            int registered = lines.IndexOf("registered " + registration);
            Assert.True(registered >= 0);
            // The unregistration line names only the first word, e.g. "unregistered Dmmiwaitinfo";
            // IndexOf gives -1 when it is missing, which fails the check.
            Assert.True(lines.IndexOf("unregistered " + registration.Split(' ')[0]) > registered);
        }

        [Fact]
        public void AllEightPartsConfirmEveryPhase()
        {
            var lines = new HostRun().Run(new string[0]);

            Assert.Contains("registered Dmmi DmmiServer", lines);
            Assert.DoesNotContain(lines, line => line.EndsWith("not confirmed"));
            Assert.Empty(Ixvera.IFace.Eii.EngineInformationInterfaceConnector.Clients);
        }
    }
}
