/*
 * Runs tasks one at a time in arrival order. A task stays at the head of the queue while it runs.
 * It is removed, disposed and followed by the next task only when it calls Done, which may happen
 * inside Execute or later.
 */
using System;
using System.Collections.Generic;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    internal abstract class ATask : IDisposable
    {
        internal bool Finished { get; private set; }

        System.Action<ATask> mOnDone;

        internal void Start(System.Action<ATask> onDone)
        {
            // The callback is stored before Execute because a task that finishes synchronously
            // calls Done from inside Execute.
            mOnDone = onDone;
            Execute();
        }

        internal abstract void Execute();

        internal void Done()
        {
            Finished = true;
            mOnDone(this);
        }

        public virtual void Dispose()
        {
        }
    }

    internal class TaskQueue
    {
        Queue<ATask> mTasks = new Queue<ATask>();

        bool mBusy = false;

        internal void Add(ATask task)
        {
            Dus.Dus.Trace2(task.GetType().Name, "DUS");
            mTasks.Enqueue(task);
            ProcessNext();
        }

        internal void Done(ATask task)
        {
            Dus.Dus.Trace2("TASK_DONE [" + System.Convert.ToString(mTasks.Count) + "]", "DUS");
            mBusy = false;
            if (mTasks.Count > 0)
            {
                Dus.Dus.Assert(task == mTasks.Peek(), "Wrong task");
                mTasks.Dequeue();
            }

            task.Dispose();

            // A task that finishes synchronously starts the next one from inside this call, so a
            // run of such tasks nests on the call stack.
            ProcessNext();
        }

        void ProcessNext()
        {
            if (mTasks.Count > 0)
            {
                if (!mBusy)
                {
                    ATask task = mTasks.Peek();
                    Dus.Dus.Trace2("TASK_START: " + task.ToString(), "DUS");
                    mBusy = true;
                    task.Start(Done);
                }
            }
            else
            {
                Dus.Dus.Trace2("TASK_QUEUE_EMPTY", "DUS");
            }
        }
    }
}
