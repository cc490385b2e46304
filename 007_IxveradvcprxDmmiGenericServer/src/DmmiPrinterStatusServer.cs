using log4net;
using Ixvera.IFace.Dmmi;
using System;
using System.Collections.Generic;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Owns one cleaning, one consumable and one finishing server; every caller receives these
    /// shared instances rather than new ones.
    /// </summary>
    public class DmmiPrinterStatusServer : IPrinterStatusServer
    {
        private ICleaningServer cleaningServer;
        private IConsumableServer consumableServer;
        private IFinishingServer finishingServer;
        /// <summary>
        /// The three client lists only grow: nothing removes entries and nothing in this class
        /// reads them back.
        /// </summary>
        private List<IDfdClient> DfdClientList;
        private List<ICleaningClient> cleaningClientList;
        private List<IFinishingClient> finisherClientList;

        /// <summary>
        /// The lists must exist before any Get*Server or SubscribeDfdSettings call, because those
        /// methods add to them without a null check.
        /// </summary>
        public DmmiPrinterStatusServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            DfdClientList = new List<IDfdClient>();
            cleaningClientList = new List<ICleaningClient>();
            finisherClientList = new List<IFinishingClient>();

            // Each sub-server is built once here, so state added to one later would be shared by
            // all clients.
            cleaningServer = new DmmiCleaningServer();
            consumableServer = new DmmiConsumableServer();
            finishingServer = new DmmiFinishingServer();
        }

        /// <summary>
        /// Unlike the other stubs this throws without tracing, so a Subscribe call leaves no entry
        /// in the log.
        /// </summary>
        public void Subscribe(string clientName, IPrinterStatusClient client)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cancels the prepare for action request.
        /// </summary>
        public void CancelPrepareForAction()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Locks/Unlocks a physical area.
        /// areas either printer or printheads.
        /// </summary>
        /// <param name="area">The area to change lock state</param>
        /// <param name="locked">Locked or unlocked</param>
        public void ChangeLockState(LockableArea area, bool locked)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forces the printhead and the printEngine to finish their work on their log files. (note 1)
        /// </summary>
        public void FlushEngineLogging()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a reference to the cleaning server object.
        /// </summary>
        /// <returns>a pointer to the cleaning server object</returns>
        public ICleaningServer GetCleaningServer(ICleaningClient client)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            // The client is added without a null or duplicate check; calling twice with the same
            // client stores it twice.
            cleaningClientList.Add(client);
            return cleaningServer;
        }

        /// <summary>
        /// Returns a reference to the consumable server object.
        /// </summary>
        /// <returns>a pointer to the consumable server object</returns>
        public IConsumableServer GetConsumableServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return consumableServer;
        }

        /// <summary>
        /// Returns a reference to the finisher server object.
        /// </summary>
        /// <returns>a pointer to the finisher server object</returns>
        public IFinishingServer GetFinishingServer(IFinishingClient client)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            // As with cleaning clients, null and duplicate clients are stored without checks and
            // never removed.
            finisherClientList.Add(client);
            return finishingServer;
        }

        /// <summary>
        /// Queries if the next shutdown or the current shutdown is shutdown, but should be a forced shutdown 
        ///
        /// Determines if in case of a shutdown on the user interface, the shutdown should be a 
        /// regular/graceful shutdown or if it should be a forced shutdown.
        /// </summary>
        public void  NextOrCurrentShutdownIsAForcedShutdown()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Switches the printer to the open front door state.
        /// </summary>
        public void OpenFrontDoor()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// De printer zal naar de status 'prepareformaintenance' gaan. Dit gaat een regulier eindwerk proces
        /// in gang zetten. De printer wacht op de voorwaarde read, maar wacht ook op lock en nextjobType.
        /// De interface is waarschijnlijk all-or-nothing; de interface zort er voor dat alles in orde is
        ///
        /// Prepare the Engine for maintenance, the engine will do “normal wrap-up” before preparing for maintenance
        /// </summary>
        public void PrepareForAction()
        {
            // Throws, so the printer never enters the prepare state and CancelPrepareForAction has
            // nothing to cancel.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the general printer settings.
        /// This sets settings that are not saved in PSI as a file such as the engine log level.
        /// </summary>
        /// <param name="generalInfo">Info</param>
        public void SetGeneralSettings(GeneralInfo generalInfo)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the part state information
        /// </summary>
        /// <param name="module">module of the part</param>
        /// <param name="partState">part state information</param>
        public void SetPartState(string module, PartStateInfo partState)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Causes the Printer to optionally prepare itself for maintenance and return control back to the caller.
        /// DMMI clients (for example DDS) need to call this method API to start maintenance.
        /// </summary>
        /// <param name="id">Passes in what kind of maintenance the client is about to want to start</param>
        public void StartMaintenanceRequest(MaintenanceId id)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps the client without a duplicate check; the list is never read, so subscribed
        /// clients are never notified.
        /// </summary>
        public void SubscribeDfdSettings(IDfdClient client)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            DfdClientList.Add(client);
        }

        /// <summary>
        /// Call when toner is refilled. This will update the server.
        /// </summary>
        /// <param name="tonerUnit">Toner unit refilled</param>
        public void TonerRefilled(Consumable tonerUnit)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
