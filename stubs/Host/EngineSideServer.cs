// Host stand-in (not part of the printer controller): plain stand-ins for the engine-side DMMI
// servers that no part provides; each only tells its name.
using Ixvera.IFace.Dmmi;

namespace DmmsHost
{
    class EngineSideServer : Ixvera.IFace.Dmmiprinterbillingcounter.IServer, Ixvera.IFace.Dmmiscannerbillingcounter.IServer,
        Ixvera.IFace.Dmmiprintererror.IServer, Ixvera.IFace.Dmmicolorcalibration.IServer,
        Ixvera.IFace.Dmmiconsumableblacklist.IServer, Ixvera.IFace.Dmmisettings.IServer,
        ICounterServer, IErrorServer, IColorCalibrationServer, IConsumableBlacklistServer, ISettings
    {
        readonly string mName;

        EngineSideServer(string name) => mName = name;

        public override string ToString() => mName + " stand-in";

        internal static void RegisterAll()
        {
            Ixvera.IFace.Dmmiprinterbillingcounter.ServerConnector.RegisterServer(new EngineSideServer("printer billing counter"));
            Ixvera.IFace.Dmmiscannerbillingcounter.ServerConnector.RegisterServer(new EngineSideServer("scanner billing counter"));
            Ixvera.IFace.Dmmiprintererror.ServerConnector.RegisterServer(new EngineSideServer("printer error"));
            Ixvera.IFace.Dmmicolorcalibration.ServerConnector.RegisterServer(new EngineSideServer("colour calibration"));
            Ixvera.IFace.Dmmiconsumableblacklist.ServerConnector.RegisterServer(new EngineSideServer("consumable blacklist"));
            Ixvera.IFace.Dmmisettings.ServerConnector.RegisterServer(new EngineSideServer("settings"));
        }

        ICounterServer Ixvera.IFace.Dmmiprinterbillingcounter.IServer.Get() => this;
        ICounterServer Ixvera.IFace.Dmmiscannerbillingcounter.IServer.Get() => this;
        IErrorServer Ixvera.IFace.Dmmiprintererror.IServer.Get() => this;
        IColorCalibrationServer Ixvera.IFace.Dmmicolorcalibration.IServer.Get() => this;
        IConsumableBlacklistServer Ixvera.IFace.Dmmiconsumableblacklist.IServer.Get() => this;
        ISettings Ixvera.IFace.Dmmisettings.IServer.Get() => this;
    }
}
