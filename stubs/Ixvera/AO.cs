// Stand-in for the controller's active objects (Ixvera.IFace.AO and Ixvera.Proglibs.AO): one worker
// thread per object runs the scheduled actions in order; an action's exception is written to
// standard error and the worker goes on.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Ixvera.IFace.AO
{
    public interface IActiveObject
    {
        bool IsScheduled { get; }
        Task Schedule(Action action);
        Inner<T> CreateInner<T>(T value);
    }

    /// <summary>A value owned by an active object.</summary>
    public class Inner<T> : Proglibs.AO.IInner<T>
    {
        readonly ActiveObject mOwner;

        internal Inner(ActiveObject owner, T value)
        {
            mOwner = owner;
            Value = value;
        }

        public T Value { get; }

        public Task Schedule(Action<T> action) => mOwner.Schedule(() => action(Value));
    }

    public static class ActiveObjectFactory
    {
        public static IActiveObject CreateActiveObject() => new ActiveObject();
    }

    class ActiveObject : IActiveObject, Proglibs.AO.IActiveObject
    {
        readonly BlockingCollection<Action> mActions = new BlockingCollection<Action>();
        readonly Thread mWorker;

        internal ActiveObject()
        {
            mWorker = new Thread(() =>
            {
                foreach (var action in mActions.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine(e); }
                }
            }) { IsBackground = true };
            mWorker.Start();
        }

        public bool IsScheduled => Thread.CurrentThread == mWorker;

        public Task Schedule(Action action)
        {
            var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            mActions.Add(() =>
            {
                try { action(); }
                catch (Exception e) { done.SetException(e); throw; }
                done.SetResult();
            });
            return done.Task;
        }

        public Inner<T> CreateInner<T>(T value) => new Inner<T>(this, value);

        Proglibs.AO.IInner<T> Proglibs.AO.IActiveObject.CreateInner<T>(T value) => CreateInner(value);
    }
}

namespace Ixvera.Proglibs.AO
{
    public interface IActiveObject
    {
        Task Schedule(Action action);
        IInner<T> CreateInner<T>(T value);
    }

    public interface IInner<T>
    {
        T Value { get; }
        Task Schedule(Action<T> action);
    }

    public static class ActiveObjectFactory
    {
        public static IActiveObject CreateActiveObject() => (IActiveObject)IFace.AO.ActiveObjectFactory.CreateActiveObject();
    }
}
