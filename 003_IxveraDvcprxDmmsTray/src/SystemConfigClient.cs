/*
 * Connects to the system configuration service on construction and reads the feeder's maximum
 * detectable sheet size. It then rebuilds the two Convert maps between tray identifiers and tray
 * numbers. TrayInfo reads the detectable sizes when deciding whether a media fits a tray, and
 * SetDuoTray passes a flag to the engine configuration through the open session.
 */
using ModuleType = Ixvera.IFace.Systemconfig.ModuleType;
using Dus = Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.Tray
{
    public class SystemConfigClient
    {
        Ixvera.IFace.Systemconfig.ISystemConfig mServer;
        Ixvera.IFace.Systemconfig.IServerSession mSession;
        Ixvera.IFace.Systemconfig.IPrinterConfig mPrinter;
        /// <summary>
        /// These defaults stay when no feeder module is reported.
        /// </summary>
        public int MaxDetectableXSize = 4877;
        public int MaxDetectableZSize = 3200;

        public SystemConfigClient()
        {
            mServer = Ixvera.IFace.Systemconfig.SystemConfigConnector.Connect();
            mSession = mServer.RegisterClient("MediaLibrary");

            mPrinter = mSession.GetPrinterConfiguration();
            foreach (Ixvera.IFace.Systemconfig.IModule module in mPrinter.GetAvailableModules())
            {
                if (module.GetModuleType() == ModuleType.MODULE_FEEDER)
                {
                    MaxDetectableXSize = module.GetMaxX();
                    MaxDetectableZSize = module.GetMaxZ();
                    // Only the first feeder module found sets the limits.
                    break;
                }
            }

            Dus.Dus.Trace2("Max detectable size (x=" + MaxDetectableXSize + ", z=" + MaxDetectableZSize + ")", "DUS");

            Convert.MapMriToTrayId.Clear();
            Convert.MapTrayIdToMri.Clear();

            foreach (Ixvera.IFace.Systemconfig.IInputTray tray in mPrinter.GetAvailableInputTrays())
            {
                // Both maps hold the rewritten identifier, so lookups must use that form.
                string mri = tray.GetMri().Replace("/rollfeeder/tray", "/rollfeeder");
                Dus.Dus.Trace2(mri, "DUS");
                Convert.MapMriToTrayId.Add(mri, tray.GetTrayNumber());
                Convert.MapTrayIdToMri.Add(tray.GetTrayNumber(), mri);
            }
        }

        internal void SetDuoTray(string mri, bool value)
        {
            mSession.UpdateEngineConfiguration().SetDuotray(mri, value);
        }

        public void Disconnect()
        {
            // Only drops the references; SetDuoTray needs mSession and must not be called
            // afterwards.
            mPrinter = null;
            mSession = null;
            mServer = null;
        }
    }
}
