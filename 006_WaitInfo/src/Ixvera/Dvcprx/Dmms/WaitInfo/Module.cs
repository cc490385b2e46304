/*
 * Ties a wait-info server's lifetime to the module's Init, InfraRegister and Disconnect callbacks,
 * each of which confirms to the base class after its step.
 */
using Pri2 = Ixvera.IFace.Pri2;

namespace Ixvera.Dvcprx.Dmms.WaitInfo
{
    public class Module
    : Pri2.Module
    {
        /// <summary>
        /// Null until Init runs, so InfraRegister and Disconnect need Init called first.
        /// </summary>
        WaitInfoServer WaitInfoServer;

        protected override void Init()
        {
            WaitInfoServer = new WaitInfoServer();
            ConfirmInit();
        }

        protected override void InfraRegister()
        {
            WaitInfoServer.Register();
            ConfirmInfraRegister();
        }

        protected override void Disconnect()
        {
            WaitInfoServer.Unregister();
            ConfirmDisconnect();
        }
    }
}
