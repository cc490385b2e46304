// Stand-in for the engine information interface (Eii): for one host run it keeps each registered
// client with the name of the server it registered at, prints the items set on the engine, and lets
// the host play the engine towards every client.
using System.Collections.Generic;

namespace Ixvera.IFace.Eii
{
    public enum EngineState { }

    public interface IEngineInformationInterface
    {
        IEngineInformationServer GetEngineInformationServer(string name);
    }

    public interface IEngineInformationServer
    {
        void RegisterClient(IEngineInformationClient client);
        void UnregisterClient(IEngineInformationClient client);
        void SetInformatonItemValue(string item, List<int> values);
    }

    public interface IEngineInformationClient
    {
        void Disconnected();
        void EngineInformationUpdate(string item, List<int> values);
        void ExecuteConfigureActions(IClientDoneNotification onDone);
        void ExecuteUnconfigureActions(IClientDoneNotification onDone);
    }

    public interface IClientDoneNotification
    {
        void SignalDone();
    }

    public static class EngineInformationInterfaceConnector
    {
        /// <summary>The registered clients with their server names, for the host.</summary>
        public static readonly List<KeyValuePair<string, IEngineInformationClient>> Clients = new List<KeyValuePair<string, IEngineInformationClient>>();

        public static IEngineInformationInterface Connect() => new EngineInformationInterface();

        public static void Disconnect(IEngineInformationInterface eii)
        {
        }

        class EngineInformationInterface : IEngineInformationInterface
        {
            public IEngineInformationServer GetEngineInformationServer(string name) => new EngineInformationServer(name);
        }

        class EngineInformationServer : IEngineInformationServer
        {
            readonly string mName;

            internal EngineInformationServer(string name) => mName = name;

            public void RegisterClient(IEngineInformationClient client)
            {
                lock (Clients)
                    Clients.Add(new KeyValuePair<string, IEngineInformationClient>(mName, client));
            }

            public void UnregisterClient(IEngineInformationClient client)
            {
                lock (Clients)
                    Clients.Remove(new KeyValuePair<string, IEngineInformationClient>(mName, client));
            }

            public void SetInformatonItemValue(string item, List<int> values) => StandIn.Print("engine " + mName + " " + item + " = " + string.Join(",", values));
        }
    }
}
