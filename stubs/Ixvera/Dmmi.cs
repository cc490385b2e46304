// Stand-in for the DMMI interface (Dmmi) between the printer and its clients: the types the parts
// use, with the members that are called on them, and the connectors that hold the registered
// servers, printing each registration.
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Devicecontrol;

namespace Ixvera.IFace.Dmmi
{
    public interface IDmmi
    {
        ICounterServer GetPrinterBillingCounterServer(string name);
        ICounterServer GetScannerBillingCounterServer(string name);
        IErrorServer GetPrinterErrorServer(string name);
        IErrorServer GetScannerErrorServer(string name);
        ISettings GetSettingsServer(string name);
        ITrayServer GetTrayServer(string name);
        IWaitInfoServer GetWaitInfoServer(string client_name);
        IColorCalibrationServer GetColorCalibrationServer(string name);
        IConsumableBlacklistServer GetConsumableBlacklistServer(string name);
        IServerSession RegisterClient(string name);
    }

    public interface IServerSession
    {
        IPrinterStatusServer GetPrinterStatus(IPrinterStatusClient client);
        IScannerStatusServer GetScannerStatus(IScannerStatusClient client);
        IMaintenanceCounterServer GetMaintenanceCounterServer();
        ISwdlServer GetSwdlServer(ISwdlClient client);
        IEngineBackupServer GetEngineBackupServer(IEngineBackupClient client);
        IEiServer GetEiServer(string clientName);
        ISerial GetSerial();
    }

    public interface IPrinterStatusServer
    {
        ICleaningServer GetCleaningServer(ICleaningClient client);
        IConsumableServer GetConsumableServer();
        IFinishingServer GetFinishingServer(IFinishingClient client);
    }

    public interface IEiServer
    {
        void SetEiItem(string resource, string item, int value);
        void SetEiItemList(string resource, string item, List<int> values);
        int GetEiItem(string resource, string item);
        List<int> GetEiItemList(string resource, string item);
    }

    public interface ISerial
    {
        List<SerialBilling> GetSerialAndBillingInfo();
        void ResetSerial(Units unit);
        void SetSerial(int serial);
    }

    public interface ICounterServer { }
    public interface IErrorServer { }
    public interface ISettings { }
    public interface IWaitInfoServer { }
    public interface IColorCalibrationServer { }
    public interface IConsumableBlacklistServer { }
    public interface ICleaningServer { }
    public interface IConsumableServer { }
    public interface IFinishingServer { }
    public interface IScannerStatusServer { }
    public interface IMaintenanceCounterServer { }
    public interface ISwdlServer { }
    public interface IEngineBackupServer { }
    public interface IServiceServer { }
    public interface IOmappServer { }
    public interface IColorCalibration { }
    public interface IPrinterStatusClient { }
    public interface IScannerStatusClient { }
    public interface ICleaningClient { }
    public interface IFinishingClient { }
    public interface IDfdClient { }
    public interface IEngineBackupClient { }
    public interface ISwdlClient { }
    public interface IServiceClient { }
    public interface ISessionIdentifierClient { }
    public interface IErrorClient { }
    public interface IErrorActionMonitor { }
    public interface IWaitInfoClient { }
    public interface IAsyncResult { }

    public enum CleanMode { }
    public enum Cmyk { }
    public enum LockableArea { }
    public enum MaintenanceId { }
    public enum Units { }
    public enum ErrorType { }
    public class Error { }
    public class OptionalString { }
    public class KeyValuePair { }
    public class WaitInfo { }
    public class GeneralInfo { }
    public class PartStateInfo { }
    public class Consumable { }
    public class SerialBilling { }

    public interface ITrayServer
    {
        void Subscribe(string clientName, ITrayClient client);
        void SubscribeQaMediaInfo(string clientName, IQaMediaInfoClient client);
        void AssignMediaToTray(int trayId, MediaInfo media, FeedDirection direction);
        void UnassignMediaToTray(int trayId);
        void EnableSeparation(int trayId);
        void HoldMedia(MediaInfo media, FeedDirection direction, IMediaHoldNotification notification);
        void LockTraysWithMedia(MediaInfo media, FeedDirection direction, IMediaLockNotification notification);
        void UnlockTraysWithMedia(MediaInfo media, FeedDirection direction);
        void OpenTray(int trayId);
    }

    public interface ITrayClient
    {
        void TrayInfoChanged(int trayId, TrayInfo tray);
        void PaperAmountChanged(int trayId, PaperAmount amount);
    }

    public interface IQaMediaInfoClient
    {
        void QaMediaMappingChanged(List<QaMediaAssociation> mapping);
    }

    public interface IMediaHoldNotification
    {
        void MediaHeld(MediaInfo media, FeedDirection direction, int count, List<PrintMode> printModes);
        void FailedToHoldMedia();
    }

    public interface IMediaLockNotification
    {
        void TraysWithMediaLocked(MediaInfo media, FeedDirection direction);
    }

    public enum FeedDirection { LONG_EDGE_FEED, SHORT_EDGE_FEED }

    public enum InsertType { NO_INSERT, PG_INSERT, TR_INSERT }

    public enum AssignState { AS_UNASSIGNED, AS_ASSIGNED, AS_SHEET_TOO_SMALL }

    public enum TrayLiftState { TRAY_LIFT_NOT_CONNECTED, TRAY_LIFT_LOW, TRAY_LIFT_MOVING, TRAY_LIFT_MEDIUM, TRAY_LIFT_HIGH, TL_ERROR }

    public enum TrayDrawerState { TRAY_DRAWER_UNDEFINED, TRAY_DRAWER_OPEN, TRAY_DRAWER_CLOSED }

    public record MediaInfo
    {
        public string Name { get; set; } = "";
        public string MediaColor { get; set; } = "";
        public string Description { get; set; } = "";
        public int Width { get; set; }
        public int Length { get; set; }
        public int Weight { get; set; }
        public int CycleCount { get; set; }
        public int Punchcount { get; set; }
        public bool Tab { get; set; }
        public InsertType InsertType { get; set; }
        public bool Oriented { get; set; }
    }

    public record TrayInfo
    {
        public MediaInfo Media { get; set; }
        public FeedDirection Direction { get; set; }
        public int SliderMinX { get; set; }
        public int SliderMaxX { get; set; }
        public int SliderMinZ { get; set; }
        public int SliderMaxZ { get; set; }
        public bool InUse { get; set; }
        public bool IsPresent { get; set; }
        public bool SeparationEnabled { get; set; }
        public AssignState AssignState { get; set; }
        public TrayLiftState LiftState { get; set; }
        public TrayDrawerState DrawerState { get; set; }
        public string MediaId { get; set; }
        public List<PrintMode> MediaPrintModes { get; set; }
    }

    public record PaperAmount
    {
        public int FillPercentage { get; set; }
        public int? NumberOfSheets { get; set; }
        public int? PaperThickness { get; set; }
        public bool HasNumberOfSheets => NumberOfSheets.HasValue;
        public bool HasPaperThickness => PaperThickness.HasValue;
    }

    public record MediaTrayInfo
    {
        public int EngineMediaId { get; set; }
        public List<int> InputTrays { get; set; }
        public OrientedMedia QaMediaIdentifier { get; set; }

        public virtual bool Equals(MediaTrayInfo other) => other != null && EngineMediaId == other.EngineMediaId
            && InputTrays.SequenceEqual(other.InputTrays) && QaMediaIdentifier == other.QaMediaIdentifier;

        public override int GetHashCode() => EngineMediaId ^ (QaMediaIdentifier?.GetHashCode() ?? 0);

        public override string ToString() => "{ EngineMediaId = " + EngineMediaId + ", InputTrays = [" + string.Join(",", InputTrays) + "], QaMediaIdentifier = " + QaMediaIdentifier + " }";
    }

    public record QaMediaAssociation
    {
        public OrientedMedia PrintedMedia { get; set; }
        public int QaInterval { get; set; }
        public MediaTrayInfo AssociatedQaMedia { get; set; }
        public int SheetsPerInterval { get; set; }
    }

    public class DmmiConnector : ServerConnectorBase<IDmmi> { }

    /// <summary>Holds the server registered at one connector.</summary>
    public class ServerConnectorBase<TServer> where TServer : class
    {
        static TServer sServer;

        static string Name => typeof(TServer).Namespace.Substring("Ixvera.IFace.".Length);

        public static void RegisterServer(TServer server)
        {
            sServer = server;
            StandIn.Print("registered " + Name + " " + server.GetType().Name);
        }

        public static void UnregisterServer()
        {
            sServer = null;
            StandIn.Print("unregistered " + Name);
        }

        public static TServer Connect() => sServer;
    }
}

namespace Ixvera.IFace.Dmmitray
{
    public interface IServer { Dmmi.ITrayServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiwaitinfo
{
    public interface IServer { Dmmi.IWaitInfoServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiscannererror
{
    public interface IServer { Dmmi.IErrorServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiprintererror
{
    public interface IServer { Dmmi.IErrorServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiprinterbillingcounter
{
    public interface IServer { Dmmi.ICounterServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiscannerbillingcounter
{
    public interface IServer { Dmmi.ICounterServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmicolorcalibration
{
    public interface IServer { Dmmi.IColorCalibrationServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmiconsumableblacklist
{
    public interface IServer { Dmmi.IConsumableBlacklistServer Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}

namespace Ixvera.IFace.Dmmisettings
{
    public interface IServer { Dmmi.ISettings Get(); }
    public class ServerConnector : Dmmi.ServerConnectorBase<IServer> { }
}
