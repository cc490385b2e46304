/*
 * Registers with the logging server under the module name and answers its logging-to-disk requests
 * by waiting for an engine-side flush. Each request is scheduled on the shared active object and
 * passed to EiiClient.LoggingRequired, and the reply handler is told Done once that flush finishes
 * or is skipped. Connect must run before Disconnect.
 */
using Ixvera.Proglibs.AO;
using Ixvera.IFace.Logi;

namespace Ixvera.Dvcprx.Dmms.Tracing
{
    public class LogiClient
    {
        private IActiveObject mActiveObject;

        private ILog mServer;
        private IServerSession mServerSession;

        EiiClient mEiiClient;

        public LogiClient(IActiveObject activeObject, EiiClient eiiClient)
        {
            mActiveObject = activeObject;
            mEiiClient = eiiClient;
        }

        public void Connect()
        {
            mServer = TestShims.Instance.Connect_Logi();

            mServerSession = mServer.RegisterClient(Constants.sModuleName);
            mServerSession.RegisterLoggingClient(new LogiLoggingClient(this));
        }

        public void Disconnect()
        {
            mServerSession.UnregisterClient();
            mServerSession = null;
        }

        /// <summary>
        /// Keeps a reference to its owner so that it can reach the owner's active object and
        /// EiiClient.
        /// </summary>
        private class LogiLoggingClient : ILoggingClient
        {
            private LogiClient mOwner;

            public LogiLoggingClient(LogiClient owner)
            {
                mOwner = owner;
            }

            public void LoggingToDisk(ILoggingToDiskReplyHandler replyHandler)
            {
                // Scheduling here puts LoggingRequired on the same active object that EiiClient's
                // ready updates run on.
                mOwner.mActiveObject.Schedule(() =>
                {
                    mOwner.mEiiClient.LoggingRequired(() =>
                    {
                        replyHandler.Done();
                    });
                });
            }
        }
    }
}
