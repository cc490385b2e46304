/*
 * Publishes an engine productivity level as an engine information item. The constructor connects
 * to the engine information interface, gets the server for this module and registers itself as a
 * client. Disconnect undoes those steps in reverse order and clears both references. When the
 * server asks for configuration, the work is scheduled on the active object from State. There the
 * licensed speed is read, mapped through Convert and written as a one-element list. Unconfigure
 * only signals completion, and the other callbacks do nothing.
 */
using Ixvera.IFace.AO;
using Ixvera.IFace.Eii;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    public class EiiClient : IEngineInformationClient
    {
        private IEngineInformationInterface mEii;
        private IEngineInformationServer mEiiServer;

        public EiiClient()
        {
            mEii = EngineInformationInterfaceConnector.Connect();
            mEiiServer = mEii.GetEngineInformationServer("DmmsEngineProductivity");
            mEiiServer.RegisterClient(this);
        }

        public void Disconnect()
        {
            // Unregisters while mEiiServer is still valid, before the interface connection it came
            // from is closed.
            mEiiServer.UnregisterClient(this);
            EngineInformationInterfaceConnector.Disconnect(mEii);
            mEiiServer = null;
            mEii = null;
        }

        #region IEngineInformationClient implementation

        public void Connected()
        {

        }

        public void Disconnected()
        {

        }

        public void EngineInformationUpdate(string item, List<int> values)
        {

        }

        public void EngineStateUpdate(EngineState state)
        {

        }

        public void ExecuteConfigureActions(IClientDoneNotification onDone)
        {
            // Runs on the active object, the same thread Module uses to create and clear the
            // clients. onDone is signalled from inside the scheduled action, after this method has
            // returned.
            State.get.Activeobject.Schedule(
                () =>
                {
                    // A licensed speed that has no key in the table publishes nothing, but the
                    // configuration is still signalled done. Example: 300 ppm maps to 2.
                    int engineProductivity;
                    if (!Convert.SpeedToProductivity.TryGetValue(State.get.SystemConfigClient.getLicensedSpeed(), out engineProductivity))
                    {
                        onDone.SignalDone();
                        return;
                    }

                    Dus.Trace2("engineProductivity = " + engineProductivity, Dus.DusGroup);

                    // The item value is a list, and here it holds exactly one number.
                    List<int> values = new List<int>();
                    values.Add(engineProductivity);

                    mEiiServer.SetInformatonItemValue("/printer/engineProductivity", values);

                    onDone.SignalDone();

                });
        }

        public void ExecuteUnconfigureActions(IClientDoneNotification onDone)
        {
            // No work is needed, so this completes at once and leaves any published value in
            // place.
            onDone.SignalDone();
        }

        #endregion
    }
}
