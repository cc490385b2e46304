/*
 * Queued task that assigns a media and feed direction to one tray that must already be registered.
 * It then refreshes the in-use state of the trays and reports the tray's info and paper amount.
 * The task finishes synchronously inside Execute.
 */
using System;
using Ixvera.IFace.Devicecontrol;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    internal class AssignMediaTask : ATask
    {
        int mMediaId;
        int mTrayId;
        Ixvera.IFace.Dmmi.MediaInfo mMedia;
        Ixvera.IFace.Dmmi.FeedDirection mDirection;

        public AssignMediaTask(int trayId,
            Ixvera.IFace.Dmmi.MediaInfo media, Ixvera.IFace.Dmmi.FeedDirection direction)
        {
            mMediaId = -1;
            mTrayId = trayId;
            mMedia = media;
            mDirection = direction;
        }

        internal override void Execute()
        {
            Dus.Dus.Assert(State.InnerData.trayInfoData.ContainsKey(mTrayId), "Tray unknown in tray info data");

            State.get.GetTrayInfo(mTrayId).AssignMedia(mMedia, mDirection);

            State.get.UpdateInUseStatuses();

            State.get.Report_TrayInfoChanged(mTrayId);
            State.get.Report_PaperAmountChanged(mTrayId);

            // Done comes last because it hands control back to the queue, which may start the next
            // task at once. The reports above therefore go out before that happens.
            Done();
        }

        public override string ToString()
        {
            return base.ToString() + ": [mediaId=" + System.Convert.ToString(mMediaId) + "][trayId=" + System.Convert.ToString(mTrayId) 
                + "][media=" + mMedia + "][direction=" + mDirection.ToString() + "]";
        }
    }
}
