/*
 * Holds the single process-wide state: an active object that runs module work, the two client
 * references, and inner data created through that object. The constructor asserts that no other
 * instance exists and publishes itself through get. Dispose clears get and must run on the active
 * object.
 */
using Ixvera.IFace.AO;
using Ixvera.Proglibs.Dus;
using System;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    internal class State : IDisposable
    {
        internal static State get { get; private set; }

        internal IActiveObject Activeobject { get; private set; }

        internal EiiClient EiiClient;
        internal SystemConfigClient SystemConfigClient;

        private Inner<object> mInner;

        internal static Inner InnerData
        {
            get
            {
                // Casts the stored object back to Inner and reads through get, so it needs a live
                // State.
                return (Inner)get.mInner.Value;
            }
        }

        internal State()
        {
            Dus.Assert(get == null, "State already set");

            get = this;

            Activeobject = ActiveObjectFactory.CreateActiveObject();
            mInner = Activeobject.CreateInner<object>(new Inner());
        }

        public void Dispose()
        {
            Dus.Assert(Activeobject.IsScheduled);

            get = null;
        }

        internal class Inner
        {
            internal bool Connected = false;
        }
    }
}
