/*
 * Drives the module's lifecycle. Init creates the shared State, Connect creates the system
 * configuration and engine information clients, Disconnect tears them down and Terminate disposes
 * State. Each step after Init runs on State's active object and confirms only after its work
 * finishes.
 */
using Ixvera.IFace.Pri2;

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
            State.get.Activeobject.Schedule(() =>
            {
                State.SystemConfigClient = new SystemConfigClient();
                State.EiiClient = new EiiClient();

                ConfirmConnect();
            });
        }

        protected override void Disconnect()
        {
            State.get.Activeobject.Schedule(() =>
            {
                // EiiClient must disconnect before its reference is dropped, so that it is
                // unregistered from the server.
                State.EiiClient.Disconnect();
                State.EiiClient = null;
                State.SystemConfigClient = null;
                ConfirmDisconnect();
            });
        }

        protected override void Terminate()
        {
            State.get.Activeobject.Schedule(() =>
            {
                State.Dispose();
                State = null;
                ConfirmTerminate();
            });
        }
    }
}
