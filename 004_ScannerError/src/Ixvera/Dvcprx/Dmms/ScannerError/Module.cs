/*
 * Binds one scanner-error server to the module lifecycle: it is created in Init, registered in
 * InfraRegister and unregistered in Disconnect, and each hook confirms after its work.
 */
using Ixvera.IFace.Pri2;

namespace Ixvera.Dvcprx.Dmms.ScannerError
{
    public class Module : IFace.Pri2.Module
    {
        ScannerErrorServer ScannerErrorServer;

        protected override void Init()
        {
            // Later hooks dereference this field, so Init must run first.
            ScannerErrorServer = new ScannerErrorServer();
            ConfirmInit();
        }

        protected override void InfraRegister()
        {
            ScannerErrorServer.Register();
            ConfirmInfraRegister();
        }

        protected override void Disconnect()
        {
            ScannerErrorServer.Unregister();
            ConfirmDisconnect();
        }
    }
}
