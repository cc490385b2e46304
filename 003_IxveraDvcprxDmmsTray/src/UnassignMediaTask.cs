/*
 * A task that clears the media assigned to one tray in the shared State, then recomputes in-use
 * statuses and reports that tray's change before calling Done.
 */
using System;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    class UnassignMediaTask : ATask
    {
        private int mTrayId;

        public UnassignMediaTask(int trayId) : base()
        {
            mTrayId = trayId;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.InnerData.trayInfoData.ContainsKey(mTrayId), "Tray unknown in tray info data");
            State.get.GetTrayInfo(mTrayId).UnassignMedia();
            // Runs after the unassign, so the recomputed statuses already see the tray as empty.
            State.get.UpdateInUseStatuses(false);
            // Reports after both updates, so listeners see the final tray state.
            State.get.Report_TrayInfoChanged(mTrayId);
            Done();
        }

        public override string ToString()
        {
            return base.ToString() + ": [trayId=" + System.Convert.ToString(mTrayId) + "]";
        }
    }
}
