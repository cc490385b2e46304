// Stand-in for the module framework's plug-in types (Pri2): a module goes through its phases when
// the host requests them and confirms each one.
using System;
using System.Threading.Tasks;

namespace Ixvera.IFace.Pri2
{
    public enum Phase { Init, InfraRegister, Register, Connect, Prepare, Start, Stop, Disconnect, Terminate }

    public abstract class Module
    {
        readonly TaskCompletionSource[] mConfirmations = new TaskCompletionSource[9];

        /// <summary>Called by the host: runs the phase; the task completes when it is confirmed.</summary>
        public Task Request(Phase phase)
        {
            var confirmation = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            mConfirmations[(int)phase] = confirmation;
            Run(phase);
            return confirmation.Task;
        }

        private protected virtual void Run(Phase phase)
        {
            new Action[] { Init, InfraRegister, Register, Connect, Prepare, Start, Stop, Disconnect, Terminate }[(int)phase]();
        }

        private protected void Confirm(Phase phase) => mConfirmations[(int)phase]?.TrySetResult();

        protected virtual void Init() => ConfirmInit();
        protected virtual void InfraRegister() => ConfirmInfraRegister();
        protected virtual void Register() => ConfirmRegister();
        protected virtual void Connect() => ConfirmConnect();
        protected virtual void Prepare() => ConfirmPrepare();
        protected virtual void Start() => ConfirmStart();
        protected virtual void Stop() => ConfirmStop();
        protected virtual void Disconnect() => ConfirmDisconnect();
        protected virtual void Terminate() => ConfirmTerminate();

        protected void ConfirmInit() => Confirm(Phase.Init);
        protected void ConfirmInfraRegister() => Confirm(Phase.InfraRegister);
        protected void ConfirmRegister() => Confirm(Phase.Register);
        protected void ConfirmConnect() => Confirm(Phase.Connect);
        protected void ConfirmPrepare() => Confirm(Phase.Prepare);
        protected void ConfirmStart() => Confirm(Phase.Start);
        protected void ConfirmStop() => Confirm(Phase.Stop);
        protected void ConfirmDisconnect() => Confirm(Phase.Disconnect);
        protected void ConfirmTerminate() => Confirm(Phase.Terminate);
    }

    /// <summary>A module whose phases are tasks; each completed task confirms its phase.</summary>
    public abstract class ModuleRequest
    {
        public virtual Task Init() => Task.CompletedTask;
        public virtual Task InfraRegister() => Task.CompletedTask;
        public virtual Task Register() => Task.CompletedTask;
        public virtual Task Connect() => Task.CompletedTask;
        public virtual Task Prepare() => Task.CompletedTask;
        public virtual Task Start() => Task.CompletedTask;
        public virtual Task Stop() => Task.CompletedTask;
        public virtual Task Disconnect() => Task.CompletedTask;
        public virtual Task Terminate() => Task.CompletedTask;
    }

    public class ForwardingModule<T> : Module where T : ModuleRequest, new()
    {
        readonly T mRequest = new T();

        private protected override void Run(Phase phase)
        {
            var request = new Func<Task>[] { mRequest.Init, mRequest.InfraRegister, mRequest.Register, mRequest.Connect,
                mRequest.Prepare, mRequest.Start, mRequest.Stop, mRequest.Disconnect, mRequest.Terminate }[(int)phase];
            request().ContinueWith(task =>
            {
                if (task.IsCompletedSuccessfully)
                    Confirm(phase);
            });
        }
    }
}
