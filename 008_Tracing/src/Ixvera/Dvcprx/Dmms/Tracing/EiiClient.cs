/*
 * Connects the tracing module to an engine information server and turns logging flush requests
 * into one trigger write whose completion releases every waiting caller. LoggingRequired queues a
 * callback and, for the first pending request while configured, writes
 * "/printer/flushLoggingTrigger". A later "flushLoggingReady" update, a disconnect, or an
 * unconfigured state runs ReportDone, which calls and then clears all queued callbacks. The
 * Configured flag and the callback list live in the Inner object behind mInnerData, which the
 * configure and unconfigure actions change. Connect must run first, because it sets mEiiServer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixvera.Proglibs.AO;
using Ixvera.IFace.Eii;

namespace Ixvera.Dvcprx.Dmms.Tracing
{
    public class EiiClient : IEngineInformationClient
    {
        private IActiveObject ActiveObject;

        private IEngineInformationInterface mEii;
        private IEngineInformationServer mEiiServer;
        /// <summary>
        /// EngineInformationUpdate acts only on items whose last path segment is in this set.
        /// </summary>
        private HashSet<string> mEiItems = new HashSet<string>()
        {
            "flushLoggingReady"
        };

        internal class Inner
        {
            internal bool Configured = false;
            internal List<Action> Notifiers = new List<Action>();
        };

        /// <summary>
        /// Holds the Configured flag and the pending callbacks that LoggingRequired, ReportDone and
        /// the configure actions share.
        /// </summary>
        internal IInner<Inner> mInnerData;

        public EiiClient(IActiveObject activeObject)
        {
            ActiveObject = activeObject;
            mInnerData = activeObject.CreateInner(new Inner());
        }

        public void Connect()
        {
            mEii = TestShims.Instance.Connect_Eii();

            mEiiServer = mEii.GetEngineInformationServer(Constants.sModuleName);
            mEiiServer.RegisterClient(this);
        }

        public void Disconnect()
        {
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
            // After a disconnect no ready update will arrive, so waiting callers are released and
            // the client counts as unconfigured.
            mInnerData.Schedule((id) =>
            {
                ReportDone();
                id.Configured = false;
            });
        }

        public void EngineInformationUpdate(string item, List<int> values)
        {
            ActiveObject.Schedule(() =>
            {
                // Takes the text after the last '/', so "/printer/flushLoggingReady" gives
                // "flushLoggingReady". An item with no '/' gives -1 + 1 = 0, so the whole item is
                // used.
                string lPart = item.Substring(item.LastIndexOf('/') + 1);
                if (!mEiItems.Contains(lPart))
                {
                    return;
                }

                switch (lPart)
                {
                    case "flushLoggingReady":
                        ReportDone();
                        break;

                    default:
                        break;
                }
            });
        }

        public void EngineStateUpdate(EngineState state)
        {
        }

        public void ExecuteConfigureActions(IClientDoneNotification onDone)
        {
            mInnerData.Schedule((id) =>
            {
                id.Configured = true;
                onDone.SignalDone();
            });
        }

        public void ExecuteUnconfigureActions(IClientDoneNotification onDone)
        {
            mInnerData.Schedule((id) =>
            {
                id.Configured = false;
                onDone.SignalDone();
            });
        }

        /// <summary>
        /// Trigger flush logging
        /// </summary>
        /// <param name="onDone">Called when done called from server, or if for some reason not configured</param>
        internal void LoggingRequired(Action onDone)
        {
            Inner lInner = mInnerData.Value;
            // The callback is added before the checks, so the ReportDone call below also invokes
            // it.
            lInner.Notifiers.Add(onDone);

            // When the client is not configured, nothing is triggered, and this callback and any
            // earlier ones run at once.
            if (!lInner.Configured)
            {
                ReportDone();
                return;
            }

            // Requests that arrive before the ready update only join the list, so one trigger
            // write serves them all.
            if (lInner.Notifiers.Count == 1) //First request triggers server
            {
                mEiiServer.SetInformatonItemValue("/printer/flushLoggingTrigger",new List<int>() { 0 });
            }
        }

        private void ReportDone()
        {
            Inner lInner = mInnerData.Value;

            foreach (Action lDone in lInner.Notifiers)
            {
                lDone();
            }

            // Clearing sets the count back to zero, so the next request writes the trigger again.
            lInner.Notifiers.Clear();
        }
    }
}
