/*
 * Serves as the session object that hands out the per-area servers to clients. The constructor
 * creates one printer status, scanner status, maintenance counter, Swdl and engine backup server,
 * and the matching getters return those same instances to every caller. The session also
 * implements IEiServer and ISerial itself. GetEiServer returns the server registered in
 * EiServerSelector when there is one and otherwise this session, while GetSerial always returns
 * this session.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public class DmmiServerSession : IServerSession, IEiServer, ISerial
    {
        /// <summary>
        /// Assigned only in the constructor, so every getter call over the session's life returns
        /// the same object.
        /// </summary>
        private IPrinterStatusServer printerStatusServer;
        private IScannerStatusServer scannerStatusServer;
        private IMaintenanceCounterServer maintenanceCounterServer;
        private ISwdlServer swdlServer;
        private IEngineBackupServer engineBackupServer;

        public DmmiServerSession(ref ICounterServer printerCounterServer, ref ICounterServer scannerCounterServer)
        {
            Dus.Trace2();
            printerStatusServer = new DmmiPrinterStatusServer();
            scannerStatusServer = new DmmiScannerStatusServer();
            maintenanceCounterServer = new DmmiMaintenanceCounterServer();
            swdlServer = new DmmiSwdlServer();
            engineBackupServer = new DmmiEngineBackupServer();
        }

        public IColorCalibration GetColorCalibration()
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// The registry is read on each call, so an IEiServer registered after this session was
        /// built is still picked up. Until one is registered, the session itself is returned.
        /// </summary>
        public IEiServer GetEiServer(string clientName)
        {
            Dus.Trace2("Selecting the EiServer");
            if (EiServerSelector.EiServer != null)
            {
                Dus.Trace2("Ei Server available");
                return EiServerSelector.EiServer;
            }
            return this;
        }

        public IEngineBackupServer GetEngineBackupServer(IEngineBackupClient client)
        {
            Dus.Trace2();
            return engineBackupServer;
        }

        public IMaintenanceCounterServer GetMaintenanceCounterServer()
        {
            Dus.Trace2();
            return maintenanceCounterServer;
        }

        public IOmappServer GetOmappServer()
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Every client receives the same instance; the client argument does not select or create a
        /// separate server.
        /// </summary>
        public IPrinterStatusServer GetPrinterStatus(IPrinterStatusClient client)
        {
            Dus.Trace2();
            return printerStatusServer;
        }

        public IScannerStatusServer GetScannerStatus(IScannerStatusClient client)
        {
            Dus.Trace2();
            return scannerStatusServer;
        }

        /// <summary>
        /// The returned ISerial is this session, so callers reach the explicit ISerial members
        /// declared below.
        /// </summary>
        public ISerial GetSerial()
        {
            Dus.Trace2("Dummy");
            return this;
        }

        public IServiceServer GetServiceServer(IServiceClient client)
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public ISwdlServer GetSwdlServer(ISwdlClient client)
        {
            Dus.Trace2();
            return swdlServer;
        }

        public void SetOfflineModulesToAbsent()
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public void SubscribeSessionIdentifierClient(ISessionIdentifierClient client)
        {
            Dus.Trace2("Not yet implemented");
        }

        public void UnregisterClient()
        {
            Dus.Trace2("Not yet implemented");
        }

        /// <summary>
        /// Explicit implementation: callable only through an IEiServer reference, such as the one
        /// GetEiServer returns when nothing is registered in EiServerSelector.
        /// </summary>
        void IEiServer.SetEiItem(string resource, string item, int value)
        {
            throw new NotImplementedException();
        }

        void IEiServer.SetEiItemList(string resource, string item, List<int> values)
        {
            throw new NotImplementedException();
        }

        int IEiServer.GetEiItem(string resource, string item)
        {
            throw new NotImplementedException();
        }

        List<int> IEiServer.GetEiItemList(string resource, string item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Likewise reachable only through an ISerial reference, as returned by GetSerial.
        /// </summary>
        List<SerialBilling> ISerial.GetSerialAndBillingInfo()
        {
            throw new NotImplementedException();
        }

        void ISerial.ResetSerial(Units unit)
        {
            throw new NotImplementedException();
        }

        void ISerial.SetSerial(int serial)
        {
            throw new NotImplementedException();
        }
    }
}
