/*
 * A task that stores one tray's bounds as minimum and maximum x and z values, plus a
 * separation-enabled flag and a sheet-undefined flag. When executed, it asserts that the tray is
 * known to State, forwards all six values to that tray's info object through UpdateInformation,
 * and then calls Done.
 */
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    class UpdateTrayInformationTask : ATask
    {
        internal int mTray;
        internal int mMinx;
        internal int mMinz;
        internal int mMaxx;
        internal int mMaxz;
        internal bool mSeparationEnabled;
        internal bool mSheetUndefined;

        /// <summary>
        /// The fields are assigned by name rather than by position, so the assignment order below
        /// does not matter.
        /// </summary>
        public UpdateTrayInformationTask(int tray, int minx, int minz, int maxx, int maxz, bool separationEnabled, bool sheetUndefined):
            base()
        {
            mTray = tray;
            mMinx = minx;
            mMaxx = maxx;
            mMinz = minz;
            mMaxz = maxz;
            mSeparationEnabled = separationEnabled;
            mSheetUndefined = sheetUndefined;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.get.IsTrayKnown(mTray), "");
            // The arguments follow the min-x, min-z, max-x, max-z order, which must match
            // UpdateInformation's parameters; swapping x and z here would store the bounds on the
            // wrong axes.
            State.get.GetTrayInfo(mTray).UpdateInformation(mMinx, mMinz, mMaxx, mMaxz, mSeparationEnabled, mSheetUndefined);
            Done();
        }

        public override string ToString()
        {
            // Lists each field in brackets under its member name after the base text.
            return base.ToString() + ": [tray=" + mTray.ToString() + "]" + "[mMinx=" + mMinx.ToString() + "]" + "[mMaxx=" + mMaxx.ToString() + "]" + "[mMinz=" + mMinz.ToString() + "]" + "[mMaxz=" + mMaxz.ToString() + "]" + "[mSeparationEnabled=" + mSeparationEnabled.ToString() + "]" + "[mMinx=" + mMinx.ToString() + "]" + "[mSheetUndefined=" + mSheetUndefined.ToString() + "]";
        }

    }
}
