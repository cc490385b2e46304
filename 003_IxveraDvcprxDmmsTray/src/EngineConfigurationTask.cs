/*
 * Queued task that resends all three engine LED states for every registered tray, even where the
 * cached values already match, then signals the waiting client and completes.
 */
using System.Collections.Generic;
using Ixvera.IFace.Eii;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    internal class EngineConfigurationTask : ATask
    {
        IClientDoneNotification mOnDone;

        public EngineConfigurationTask(IClientDoneNotification onDone)
        {
            mOnDone = onDone;
        }

        internal override void Execute()
        {
            foreach (KeyValuePair<int, TrayInfo> entry in State.InnerData.trayInfoData)
            {
                entry.Value.UpdateEngineLeds(true);
            }

            mOnDone.SignalDone();

            Done();
        }
    }
}
