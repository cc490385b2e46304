/*
 * Holds the module's shared objects: the active object, both clients and an Inner record. The
 * parameterless constructor publishes itself through the static get, asserts no other State is
 * published, and wraps a new Inner in its active object; Dispose clears get.
 */
using System;
using Ixvera.IFace.AO;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.InkConfiguration
{
    internal class State : IDisposable
    {
        internal static State get { get; private set; }

        private Inner<object> mInner;

        internal PersistClient PersistClient;
        internal SystemConfigClient SystemConfigClient;

        public State(IActiveObject activeObject)
        {
            Activeobject = activeObject;
        }

        internal IActiveObject Activeobject { get; private set; }

        /// <summary>
        /// Reads through the static get, so it depends on a State built by the parameterless
        /// constructor.
        /// </summary>
        internal static Inner InnerData => (Inner) get.mInner.Value;

        internal State()
        {
            Dus.Dus.Trace2();
            Dus.Dus.Assert(get == null, "State already set");

            get = this;

            Activeobject = ActiveObjectFactory.CreateActiveObject();
            mInner = Activeobject.CreateInner<object>(new Inner());
        }

        public void Dispose ()
        {
            Dus.Dus.Assert(Activeobject.IsScheduled);

            get = null;
        }

        internal class Inner
        {
            internal bool Connected;
        }
    }
}
