// Stand-in for the log server (Logi): for one host run it keeps the logging clients registered per
// session, so the host can ask them to log to disk.
using System.Collections.Generic;

namespace Ixvera.IFace.Logi
{
    public interface ILog
    {
        IServerSession RegisterClient(string name);
    }

    public interface IServerSession
    {
        void RegisterLoggingClient(ILoggingClient client);
        void UnregisterClient();
    }

    public interface ILoggingClient
    {
        void LoggingToDisk(ILoggingToDiskReplyHandler replyHandler);
    }

    public interface ILoggingToDiskReplyHandler
    {
        void Done();
    }

    public static class LogConnector
    {
        /// <summary>The registered logging clients with their session names, for the host.</summary>
        public static readonly List<KeyValuePair<string, ILoggingClient>> Clients = new List<KeyValuePair<string, ILoggingClient>>();

        public static ILog Connect() => new Log();

        class Log : ILog
        {
            public IServerSession RegisterClient(string name) => new ServerSession(name);
        }

        class ServerSession : IServerSession
        {
            readonly string mName;
            ILoggingClient mClient;

            internal ServerSession(string name) => mName = name;

            public void RegisterLoggingClient(ILoggingClient client)
            {
                mClient = client;
                lock (Clients)
                    Clients.Add(new KeyValuePair<string, ILoggingClient>(mName, client));
            }

            public void UnregisterClient()
            {
                lock (Clients)
                    Clients.Remove(new KeyValuePair<string, ILoggingClient>(mName, mClient));
            }
        }
    }
}
