// Stand-in for the system configuration service (Systemconfig): the printer configuration comes from
// DATA_DIR/systemconfig.json. The licence configuration stands in for a licence server and always
// refuses: no licensed MO7 ink, no licensed speed.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Ixvera.IFace.Systemconfig
{
    public enum ModuleType { MODULE_ENGINE, MODULE_FEEDER }

    public interface ISystemConfig
    {
        IServerSession RegisterClient(string name);
    }

    public interface IServerSession
    {
        ILicenseConfig GetLicenseConfiguration();
        IPrinterConfig GetPrinterConfiguration();
        IEngineConfig UpdateEngineConfiguration();
        void UnregisterClient();
    }

    public interface ILicenseConfig
    {
        bool IsMo7Licensed();
        int GetLicensedSpeedDuplexPpm();
    }

    public interface IPrinterConfig
    {
        List<IModule> GetAvailableModules();
        List<IInputTray> GetAvailableInputTrays();
    }

    public interface IModule
    {
        ModuleType GetModuleType();
        int GetMaxX();
        int GetMaxZ();
    }

    public interface IInputTray
    {
        string GetMri();
        int GetTrayNumber();
        int GetMaxSheets();
    }

    public interface IEngineConfig
    {
        void SetDuotray(string mri, bool duoTray);
    }

    public static class SystemConfigConnector
    {
        public static ISystemConfig Connect() => new SystemConfig();

        public static void Disconnect(ISystemConfig systemConfig)
        {
        }
    }

    class SystemConfig : ISystemConfig, IServerSession, ILicenseConfig, IEngineConfig
    {
        public IServerSession RegisterClient(string name) => this;

        public void UnregisterClient()
        {
        }

        public ILicenseConfig GetLicenseConfiguration() => this;

        public bool IsMo7Licensed() => false;

        public int GetLicensedSpeedDuplexPpm() => 0;

        public IPrinterConfig GetPrinterConfiguration() =>
            JsonSerializer.Deserialize<PrinterConfig>(File.ReadAllText(StandIn.DataFile("systemconfig.json")),
                new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } });

        public IEngineConfig UpdateEngineConfiguration() => this;

        public void SetDuotray(string mri, bool duoTray) => StandIn.Print("duo tray " + mri + " = " + (duoTray ? "true" : "false"));
    }

    class PrinterConfig : IPrinterConfig
    {
        public List<Module> Modules { get; set; } = new List<Module>();
        public List<InputTray> InputTrays { get; set; } = new List<InputTray>();

        public List<IModule> GetAvailableModules() => new List<IModule>(Modules);

        public List<IInputTray> GetAvailableInputTrays() => new List<IInputTray>(InputTrays);
    }

    class Module : IModule
    {
        public ModuleType Type { get; set; }
        public int MaxX { get; set; }
        public int MaxZ { get; set; }

        public ModuleType GetModuleType() => Type;
        public int GetMaxX() => MaxX;
        public int GetMaxZ() => MaxZ;
    }

    class InputTray : IInputTray
    {
        public string Mri { get; set; }
        public int Number { get; set; }
        public int MaxSheets { get; set; }

        public string GetMri() => Mri;
        public int GetTrayNumber() => Number;
        public int GetMaxSheets() => MaxSheets;
    }
}
