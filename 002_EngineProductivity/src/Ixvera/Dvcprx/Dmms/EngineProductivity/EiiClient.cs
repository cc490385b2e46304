/*
 * Publishes an engine productivity value to the engine information server. The constructor
 * connects and registers this client. When ExecuteConfigureActions is called, work scheduled on
 * the shared active object reads the licensed speed, looks it up in Convert and sets
 * /printer/engineProductivity before signalling onDone. Disconnect undoes the registration.
 */
using Ixvera.IFace.Eii;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity {
    public class EiiClient : IEngineInformationClient {
        private IEngineInformationInterface mEii = null;
        private IEngineInformationServer mEiiServer;

        public EiiClient()
        {
            // Connect, fetch the server, then register: each step needs the result of the one
            // before.
            mEii = EngineInformationInterfaceConnector.Connect();
            mEiiServer = mEii.GetEngineInformationServer("DmmsEngineProductivity");
            mEiiServer.RegisterClient(this);
        }

        public void Disconnect()
        {
            // Unregister while the interface that supplied the server is still connected.
            mEiiServer.UnregisterClient(this);
            EngineInformationInterfaceConnector.Disconnect(mEii);
            mEiiServer = null;
            mEii = null;
        }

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
            // Scheduled on the active object so it runs in sequence with the module's other
            // scheduled work; onDone is signalled inside it, not when this method returns.
            State.get.Activeobject.Schedule(() =>
            {

                // A licensed speed missing from the table publishes nothing, and onDone is still
                // signalled.
                int engineProductivity;
                if (!Convert.SpeedToProductivity.TryGetValue(State.get.SystemConfigClient.getLicensedSpeed(), out engineProductivity))
                {
                    onDone.SignalDone();
                    return;
                }
                Dus.Trace2("engineProductivity = " + engineProductivity);

                List<int> values = new List<int>();
                values.Add(engineProductivity);
                // Example: a licensed speed of 272 publishes a one-element list holding 11.
                mEiiServer.SetInformatonItemValue("/printer/engineProductivity", values);

                onDone.SignalDone();
            });
        }

        public void ExecuteUnconfigureActions(IClientDoneNotification onDone)
        {
            // There is nothing to undo, so completion is signalled immediately.
            onDone.SignalDone();
        }
    }
}
