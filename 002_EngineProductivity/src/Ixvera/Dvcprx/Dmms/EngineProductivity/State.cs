/*
 * Holds the module-wide singleton. Its constructor asserts that none exists, publishes itself
 * through the static get property and creates the active object on which the module schedules its
 * work. It also keeps both client references and an Inner data object created through that active
 * object.
 */
using System;
using Ixvera.IFace.AO;
using Ixvera.IFace.Systemconfig;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity {
    internal class State : IDisposable
    {
        internal static State get
        {
            get;
            private set;
        }
        internal IActiveObject Activeobject
        {
            get;
            private set;
        }

        internal static Inner InnerData
        {
            // Casts the stored value back to Inner, and throws if no State currently exists.
            get { return (Inner)(get.mInner.Value); }
        }

        Inner<object> mInner;
        internal EiiClient EiiClient;
        internal SystemConfigClient SystemConfigClient;

        internal State()
        {
            Dus.Assert(get == null, "State already set");
            get = this;
            Activeobject = ActiveObjectFactory.CreateActiveObject();

            this.mInner = Activeobject.CreateInner<object>(new Inner());
        }

        public void Dispose()
        {
            // Dispose expects to run as scheduled work on the active object, and it clears the
            // singleton.
            Dus.Assert(Activeobject.IsScheduled);
            get = null;
        }

        internal class Inner
        {
            internal bool Connected;
        }
    }

}
