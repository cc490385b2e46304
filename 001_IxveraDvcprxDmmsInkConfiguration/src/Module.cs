/*
 * Runs the ink-configuration module's lifecycle: each lifecycle override queues its work as one
 * action on a single active object and reports completion or failure through a Task. Init creates
 * the shared State, InfraRegister creates and registers the persistence client, Connect picks the
 * licensed ink type from system configuration and writes it to persisted settings, and Disconnect
 * and Terminate tear these down. Each step dereferences what an earlier step created, so the calls
 * must come in that order.
 */
using System;
using System.Threading.Tasks;
using Ixvera.Dvcprx.Dmms.InkConfiguration;
using Ixvera.IFace.AO;
using Ixvera.IFace.Persisti;
using Ixvera.IFace.Pri2;
using Ixvera.IFace.Systemconfig;
using Dus = Ixvera.Proglibs.Dus;

struct Defines
{
    public const string ModuleName = "DMMS";
}

namespace Ixvera.Dvcprx.Dmms.InkConfiguration
{
    public class Pri2Module : ForwardingModule<Module>
    {
    }


    public class Module : ModuleRequest
    {
        /// <summary>
        /// Created while the Module is constructed, so any replacement assigned to
        /// TestShims.Instance must be in place before then.
        /// </summary>
        IActiveObject mActiveObject = TestShims.Instance.CreateActiveObject();

        /// <summary>
        /// Null until Init runs and again after Terminate; every other lifecycle action
        /// dereferences it.
        /// </summary>
        internal State state;

        /// <summary>
        /// Runs the action on the single scheduler so lifecycle steps never overlap. If the action
        /// throws, the returned task fails with its exception.
        /// </summary>
        private Task Schedule(Action action)
        {
            // Bridges the queued callback to a Task that completes only after the action has
            // actually run on the active object.
            var tcs = new TaskCompletionSource<bool>();

            mActiveObject.Schedule(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(true);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });

            return tcs.Task;
        }


        public override Task Init()
        {
            return Schedule(() =>
            {
                Dus.Dus.Trace2();

                state = new State(mActiveObject);
            });
        }


        public override Task Connect()
        {
            Dus.Dus.Trace2();

            return Schedule(() =>
            {
                state.PersistClient.Connect();

                state.SystemConfigClient = new SystemConfigClient();
                state.SystemConfigClient.Connect();

                // Needs both clients ready: the persist client from InfraRegister and the
                // system-config client connected just above.
                state.PersistClient.SetInkType(state.SystemConfigClient.GetInkType());
            });
        }

        public override Task Disconnect()
        {
            return Schedule(() =>
            {
                state.PersistClient.Disconnect();
                state.SystemConfigClient.Disconnect();
                // After this, another InfraRegister is needed before Connect, because Connect
                // calls the persist client without creating it.
                state.PersistClient = null;
                state.SystemConfigClient = null;
            });
        }

        public override Task Terminate()
        {
            return Schedule(() =>
            {
                state.Dispose();
                state = null;
            });
        }

        public override Task InfraRegister()
        {
            return Schedule(() =>
            {
                state.PersistClient = new PersistClient();
                state.PersistClient.Infraregister();
            });
        }

    }
}
