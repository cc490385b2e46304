/*
 * A task that applies a new drawer state to one tray. Execute asserts that the tray is known to
 * State, hands the stored state to that tray's info object through UpdateDrawer, and then calls
 * Done.
 */
using Dus = Ixvera.Proglibs.Dus;
using Ixvera.IFace.Dmmi;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    class UpdateTrayDrawerTask : ATask
    {
        internal int mTray;
        internal Ixvera.IFace.Dmmi.TrayDrawerState mDrawer;

        public UpdateTrayDrawerTask(int tray, TrayDrawerState drawer)
            : base()
        {
            mTray = tray;
            mDrawer = drawer;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.get.IsTrayKnown(mTray), "");
            State.get.GetTrayInfo(mTray).UpdateDrawer(mDrawer);
            // Done comes only after the update, so completion follows the drawer change.
            Done();
        }

        public override string ToString()
        {
            // Yields the base text followed by the tray number and drawer value in brackets.
            return base.ToString() + ": [tray=" + mTray.ToString() + "]" + "[drawer=" + mDrawer.ToString() + "]";
        }
    }
}
