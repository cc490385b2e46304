/*
 * A task that carries a tray number and three amount readings: percentage, separations and stack
 * height. When executed, it asserts that the tray is known to State, passes all three readings to
 * that tray's info object through UpdateAmount, and then calls Done.
 */
using Ixvera.IFace.Dmmi;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    class UpdateTrayAmountTask : ATask
    {
        internal int mTray;
        internal int mPercentage;
        internal int mSeparations;
        internal int mStackHeight;
        public UpdateTrayAmountTask(int tray, int percentage, int separations,
            int stackheight) : base()
        {
            mTray = tray;
            mPercentage = percentage;
            mSeparations = separations;
            mStackHeight = stackheight;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.get.IsTrayKnown(mTray), "");
            // The readings go to UpdateAmount in the constructor's order, so both parameter lists
            // must stay aligned.
            State.get.GetTrayInfo(mTray).UpdateAmount(mPercentage, mSeparations, mStackHeight);
            Done();

        }

        public override string ToString()
        {
            // Appends each field in brackets to the base text; for example, tray 2, 40, 3 and 120
            // give [tray=2][percentage=40][separations = 3][stackheight = 120].
            return base.ToString() + ": [tray=" + mTray.ToString() + "]" + "[percentage=" + mPercentage.ToString() + "]" + "[separations = " + mSeparations.ToString() + "]" + "[stackheight = " + mStackHeight.ToString() + "]";
        }

    }
}
