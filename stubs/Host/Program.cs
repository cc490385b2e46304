// The host stand-in (not part of the printer controller): plays the module framework that loads the
// DMMS parts and drives their phases, and, on commands read from standard input, the engine, the log
// server and a DMMI client. See README.md for its start command and commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Ixvera;
using Ixvera.IFace.Devicecontrol;
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Eii;
using Ixvera.IFace.Logi;
using Ixvera.IFace.Persisti;
using Ixvera.IFace.Pri2;
using FeedDirection = Ixvera.IFace.Dmmi.FeedDirection;
using Module = Ixvera.IFace.Pri2.Module;

namespace DmmsHost
{
    public static class Host
    {
        /// <summary>How long the host waits for a phase to be confirmed or a configure to be done.</summary>
        static readonly TimeSpan sWait = TimeSpan.FromSeconds(3);

        public static void Main(string[] args) => Run(args[0], args.Skip(1).ToList(), Console.In, Console.Out);

        /// <summary>Loads the parts (none: all), runs their phases and commands, then stops them.</summary>
        public static void Run(string dataDir, List<string> partNames, TextReader input, TextWriter output)
        {
            StandIn.DataDir = dataDir;
            StandIn.Out = TextWriter.Synchronized(output);
            PersistConnector.Reset();
            EngineInformationInterfaceConnector.Clients.Clear();
            LogConnector.Clients.Clear();
            EngineSideServer.RegisterAll();

            if (partNames.Count == 0)
                partNames = Directory.GetFiles(AppContext.BaseDirectory, "0*_*.dll").Select(Path.GetFileNameWithoutExtension).OrderBy(name => name).ToList();
            var parts = partNames.Select(name => (name, module: Load(name))).ToList();

            RunPhases(parts, Phase.Init, Phase.InfraRegister, Phase.Register, Phase.Connect, Phase.Prepare, Phase.Start);
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                try { Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
                catch (Exception e) { Console.Error.WriteLine(line + ": " + e); }
            }
            RunPhases(parts, Phase.Stop, Phase.Disconnect, Phase.Terminate);
        }

        static Module Load(string name)
        {
            var type = Assembly.Load(name).GetTypes().Single(t => typeof(Module).IsAssignableFrom(t) && !t.IsAbstract);
            return (Module)Activator.CreateInstance(type);
        }

        static void RunPhases(List<(string name, Module module)> parts, params Phase[] phases)
        {
            foreach (var phase in phases)
                foreach (var (name, module) in parts)
                    if (!Await(() => module.Request(phase)))
                        StandIn.Print(name + " " + phase + " not confirmed");
        }

        static bool Await(Func<Task> request)
        {
            try { return request().Wait(sWait); }
            catch (Exception e) { Console.Error.WriteLine(e); return false; }
        }

        static void Command(string[] words)
        {
            var engineClients = EngineInformationInterfaceConnector.Clients.ToList();
            var trayServer = new Lazy<ITrayServer>(() => Ixvera.IFace.Dmmitray.ServerConnector.Connect().Get());
            var client = new DmmiClient();
            switch (words.FirstOrDefault())
            {
                case "configure":
                case "unconfigure":
                    foreach (var (name, engineClient) in engineClients)
                    {
                        var done = new Reply(words[0] + "d " + name);
                        if (words[0] == "configure")
                            engineClient.ExecuteConfigureActions(done);
                        else
                            engineClient.ExecuteUnconfigureActions(done);
                        done.Replied.Task.Wait(sWait);
                    }
                    break;
                case "item":
                    engineClients.ForEach(c => c.Value.EngineInformationUpdate(words[1], words.Skip(2).Select(int.Parse).ToList()));
                    break;
                case "disconnected":
                    engineClients.ForEach(c => c.Value.Disconnected());
                    break;
                case "flush":
                    foreach (var (name, loggingClient) in LogConnector.Clients.ToList())
                        loggingClient.LoggingToDisk(new Reply("logging to disk done " + name));
                    break;
                case "subscribe":
                    trayServer.Value.Subscribe("host", client);
                    trayServer.Value.SubscribeQaMediaInfo("host", client);
                    break;
                case "assign":
                    trayServer.Value.AssignMediaToTray(int.Parse(words[1]), Media(words.Skip(3)), Direction(words[2]));
                    break;
                case "unassign":
                    trayServer.Value.UnassignMediaToTray(int.Parse(words[1]));
                    break;
                case "open":
                    trayServer.Value.OpenTray(int.Parse(words[1]));
                    break;
                case "separation":
                    trayServer.Value.EnableSeparation(int.Parse(words[1]));
                    break;
                case "hold":
                    trayServer.Value.HoldMedia(Media(words.Skip(2)), Direction(words[1]), client);
                    break;
                case "lock":
                    trayServer.Value.LockTraysWithMedia(Media(words.Skip(2)), Direction(words[1]), client);
                    break;
                case "unlock":
                    trayServer.Value.UnlockTraysWithMedia(Media(words.Skip(2)), Direction(words[1]));
                    break;
                case "dmmi":
                    Dmmi(DmmiConnector.Connect());
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + string.Join(" ", words));
                    break;
            }
        }

        static FeedDirection Direction(string word) => word == "sef" ? FeedDirection.SHORT_EDGE_FEED : FeedDirection.LONG_EDGE_FEED;

        /// <summary>Media from F=V words, each setting the MediaInfo field F.</summary>
        static MediaInfo Media(IEnumerable<string> fields)
        {
            var media = new MediaInfo();
            foreach (var field in fields.Select(word => word.Split('=', 2)))
            {
                var property = typeof(MediaInfo).GetProperty(field[0]);
                property.SetValue(media, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, field[1])
                    : System.Convert.ChangeType(field[1], property.PropertyType));
            }
            return media;
        }

        static void Dmmi(IDmmi server)
        {
            Show("printer billing counter", server.GetPrinterBillingCounterServer("host"));
            Show("scanner billing counter", server.GetScannerBillingCounterServer("host"));
            Show("printer error", server.GetPrinterErrorServer("host"));
            Show("scanner error", server.GetScannerErrorServer("host"));
            Show("settings", server.GetSettingsServer("host"));
            Show("tray", server.GetTrayServer("host"));
            Show("wait info", server.GetWaitInfoServer("host"));
            Show("colour calibration", server.GetColorCalibrationServer("host"));
            Show("consumable blacklist", server.GetConsumableBlacklistServer("host"));
            var session = server.RegisterClient("host");
            Show("session", session);
            var printerStatus = session.GetPrinterStatus(null);
            Show("printer status", printerStatus);
            Show("cleaning", printerStatus.GetCleaningServer(null));
            Show("consumable", printerStatus.GetConsumableServer());
            Show("finishing", printerStatus.GetFinishingServer(null));
            Show("scanner status", session.GetScannerStatus(null));
            Show("maintenance counter", session.GetMaintenanceCounterServer());
            Show("swdl", session.GetSwdlServer(null));
            Show("engine backup", session.GetEngineBackupServer(null));
            Show("ei server", session.GetEiServer("host"));
            Show("serial", session.GetSerial());
        }

        static void Show(string what, object server) => StandIn.Print(what + ": " + (server?.ToString() ?? "null"));

        /// <summary>A reply from a part: an engine client's done or a logging client's done.</summary>
        class Reply : IClientDoneNotification, ILoggingToDiskReplyHandler
        {
            readonly string mText;
            internal readonly TaskCompletionSource Replied = new TaskCompletionSource();

            internal Reply(string text) => mText = text;

            public void SignalDone() => Done();

            public void Done()
            {
                StandIn.Print(mText);
                Replied.TrySetResult();
            }
        }

        /// <summary>The DMMI client of the tray server: prints what it is told.</summary>
        class DmmiClient : ITrayClient, IQaMediaInfoClient, IMediaHoldNotification, IMediaLockNotification
        {
            public void TrayInfoChanged(int trayId, TrayInfo tray) =>
                StandIn.Print("tray " + trayId + " assign=" + tray.AssignState + " lift=" + tray.LiftState + " drawer=" + tray.DrawerState
                    + " inUse=" + tray.InUse + " separation=" + tray.SeparationEnabled + " guides=" + tray.SliderMinX + "-" + tray.SliderMaxX
                    + "x" + tray.SliderMinZ + "-" + tray.SliderMaxZ + " media=" + tray.Media.Name + " " + tray.Direction
                    + " modes=" + Names(tray.MediaPrintModes));

            public void PaperAmountChanged(int trayId, PaperAmount amount) =>
                StandIn.Print("amount " + trayId + " fill=" + amount.FillPercentage + " sheets=" + amount.NumberOfSheets + " thickness=" + amount.PaperThickness);

            public void QaMediaMappingChanged(List<QaMediaAssociation> mapping) =>
                StandIn.Print("qa [" + string.Join("; ", mapping.Select(association => association.PrintedMedia.Media.Name + " "
                    + association.PrintedMedia.Direction + " trays=" + string.Join(",", association.AssociatedQaMedia.InputTrays))) + "]");

            public void MediaHeld(MediaInfo media, FeedDirection direction, int count, List<PrintMode> printModes) =>
                StandIn.Print("held " + media.Name + " " + direction + " count=" + count + " modes=" + Names(printModes));

            public void FailedToHoldMedia() => StandIn.Print("failed to hold media");

            public void TraysWithMediaLocked(MediaInfo media, FeedDirection direction) => StandIn.Print("locked " + media.Name + " " + direction);

            static string Names(List<PrintMode> modes) => string.Join(",", (modes ?? new List<PrintMode>()).Select(mode => mode.Name));
        }
    }
}
