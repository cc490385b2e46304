using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmiprinterbillingcounter;
using Ixvera.IFace.Dmmiscannerbillingcounter;
using Ixvera.IFace.Dmmiprintererror;
using Ixvera.IFace.Dmmiwaitinfo;
using Ixvera.IFace.Dmmicolorcalibration;
using Ixvera.IFace.Dmmiconsumableblacklist;
using Ixvera.IFace.Dmmisettings;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    // The server object
    public class DmmiServer : IDmmi
    {
        // Server objects
        private ICounterServer printerCounterServer;
        /// <summary>
        /// All these fields except scannerErrorServer and trayServer stay null until RegisterServer
        /// runs; their getters return null before then.
        /// </summary>
        private ICounterServer scannerCounterServer;
        private IErrorServer printerErrorServer;
        private IErrorServer scannerErrorServer;
        private ISettings settingsServer;
        private ITrayServer trayServer;
        private IServerSession serverSession;
        private IWaitInfoServer waitInfoServer;
        private IColorCalibrationServer colorCalibrationServer;
        private IConsumableBlacklistServer consumableBlacklistServer;

        /// <summary>
        /// Only the locally implemented servers are built here; the ones supplied by the engine are
        /// connected in RegisterServer.
        /// </summary>
        public DmmiServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            scannerErrorServer = new DmmiScannerErrorServer();
            trayServer = new DmmiTrayServer();
        }

        /// <summary>
        ///  The printer server. Provides access to printer billing.
        /// </summary>
        public ICounterServer GetPrinterBillingCounterServer(string name)
        {
            // The name argument is ignored by every getter; all callers share the same instance.
            return printerCounterServer;
        }

        /// <summary>
        /// Scanner billing counter server
        /// </summary>
        /// <param name="name">name of the instance</param>
        public ICounterServer GetScannerBillingCounterServer(string name)
        {
            return scannerCounterServer;
        }

        /// <summary>
        /// Printer Errors communication
        /// </summary>
        public IErrorServer GetPrinterErrorServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return printerErrorServer;
        }

        /// <summary>
        /// Scanner Errors communication
        /// </summary>
        public IErrorServer GetScannerErrorServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return scannerErrorServer;
        }

        /// <summary>
        /// Returns a server object that communicates between settings, maintenance assistant for settings
        /// purpose and checker client objects interested in settings.
        /// </summary>
        public ISettings GetSettingsServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return settingsServer;
        }

        /// <summary>
        /// Returns the tray server object
        /// </summary>
        /// <param name="name">name of the instance</param>
        public ITrayServer GetTrayServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return trayServer;
        }

        /// <summary>
        /// Returns a server object that communicates the current wait info state of the Engine 
        /// and its trays to a client.
        /// </summary>
        public IWaitInfoServer GetWaitInfoServer(string client_name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return waitInfoServer;
        }

        /// <summary>
        /// Returns a server object that communicates the current Color Calibration state and engine tone curve adjustments.
        /// </summary>
        public IColorCalibrationServer GetColorCalibrationServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return colorCalibrationServer;
        }

        /// <summary>
        /// Communication between the server and the client about consumables
        /// </summary>
        public IConsumableBlacklistServer GetConsumableBlacklistServer(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return consumableBlacklistServer;
        }

        /// <summary>
        /// Gives access to the server life-time object, which exists per job.
        /// </summary>        
        public IServerSession RegisterClient(string name)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            return serverSession;
        }

        /// <summary>
        /// Registers the server in the engine
        /// </summary>
        public void RegisterServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            printerCounterServer = Ixvera.IFace.Dmmiprinterbillingcounter.ServerConnector.Connect().Get();
            scannerCounterServer = Ixvera.IFace.Dmmiscannerbillingcounter.ServerConnector.Connect().Get();
            printerErrorServer = Ixvera.IFace.Dmmiprintererror.ServerConnector.Connect().Get();
            waitInfoServer = Ixvera.IFace.Dmmiwaitinfo.ServerConnector.Connect().Get();
            // Must run after both counter servers are connected, otherwise the session receives
            // null counter servers.
            serverSession = new DmmiServerSession(ref printerCounterServer, ref scannerCounterServer);
            colorCalibrationServer = Ixvera.IFace.Dmmicolorcalibration.ServerConnector.Connect().Get();
            consumableBlacklistServer = Ixvera.IFace.Dmmiconsumableblacklist.ServerConnector.Connect().Get();
            settingsServer = Ixvera.IFace.Dmmisettings.ServerConnector.Connect().Get();
            // Runs last, so the engine can only reach this object once every server field has been
            // filled in.
            DmmiConnector.RegisterServer(this);
        }

        /// <summary>
        /// Only traces; the connection work is done in RegisterServer.
        /// </summary>
        public void Connect()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>
        /// Unregisters the server in the engine
        /// </summary>
        public void UnregisterServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            // The field references are kept after unregistering, so getters still return the old
            // servers.
            DmmiConnector.UnregisterServer();
        }
    }
}
