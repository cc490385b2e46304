/*
 * Wraps one DmmiServer in the Pri2 module lifecycle: Init creates it, and Register, Connect and
 * Disconnect forward to it, each followed by the matching confirmation call.
 */
using log4net;
using Ixvera.IFace.Pri2;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public class Module : Ixvera.IFace.Pri2.Module
    {
        private DmmiServer DmmiServer;

        protected override void Init()
        {
            DmmiServer = new DmmiServer();
            base.ConfirmInit();
        }

        protected override void Register()
        {
            // Needs Init to have run first, since only Init sets DmmiServer.
            DmmiServer.RegisterServer();
            base.ConfirmRegister();
        }

        protected override void Connect()
        {
            DmmiServer.Connect();
            base.ConfirmConnect();
        }

        protected override void Disconnect()
        {
            DmmiServer.UnregisterServer();
            base.ConfirmDisconnect();
        }
    }
}
