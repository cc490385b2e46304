/*
 * A task that applies a new lift state to one tray. Execute asserts that the tray is known to
 * State, passes the stored state to that tray's info object through UpdateLift, and then calls
 * Done.
 */
using Dus = Ixvera.Proglibs.Dus;
using Ixvera.IFace.Dmmi;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    class UpdateTrayLiftTask : ATask
    {
        internal int mTray;
        internal Ixvera.IFace.Dmmi.TrayLiftState mLift;

        public UpdateTrayLiftTask(int tray, TrayLiftState lift)
            : base()
        {
            mTray = tray;
            mLift = lift;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.get.IsTrayKnown(mTray), "");
            State.get.GetTrayInfo(mTray).UpdateLift(mLift);
            // Done is called only once the lift update has been applied.
            Done();
        }

        public override string ToString()
        {
            return base.ToString() + ": [tray=" + mTray.ToString() + "]" + "[mLift=" + mLift.ToString() + "]";
        }
    }
}
