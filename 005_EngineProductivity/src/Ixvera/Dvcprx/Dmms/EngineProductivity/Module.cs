/*
 * Drives the module lifecycle. Init creates State, which sets up the active object. Connect,
 * Disconnect and Terminate each schedule their work on that object and confirm only after it has
 * run. Clients are therefore created and released on that thread. Connect needs State from Init,
 * and Disconnect must come before Terminate, because Terminate clears State.get.
 */
using Ixvera.IFace.AO;
using Ixvera.IFace.Pri2;
using Ixvera.Proglibs.Dus;
using Ixvera.IFace.Eii;
using Ixvera.IFace.Systemconfig;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    public class Module : Ixvera.IFace.Pri2.Module
    {
        private State State;

        protected override void Init()
        {
            State = new State();

            ConfirmInit();
        }

        protected override void Connect()
        {
            State.get.Activeobject.Schedule(
                () =>
                {
                    State.SystemConfigClient = new SystemConfigClient();
                    State.EiiClient = new EiiClient();

                    ConfirmConnect();
                });
        }

        protected override void Disconnect()
        {
            State.get.Activeobject.Schedule(
                () =>
                {
                    // The Eii client is unregistered and disconnected before its reference is
                    // dropped.
                    State.EiiClient.Disconnect();

                    State.EiiClient = null;
                    State.SystemConfigClient = null;

                    ConfirmDisconnect();
                });
        }

        protected override void Terminate()
        {
            State.get.Activeobject.Schedule(
                () =>
                {
                    // This runs inside the scheduled action because Dispose asserts that the
                    // active object is scheduled.
                    State.Dispose();
                    State = null;

                    ConfirmTerminate();
                });
        }
    }
}
