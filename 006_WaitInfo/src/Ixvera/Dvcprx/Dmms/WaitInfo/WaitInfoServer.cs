using System;

using Pri2 = Ixvera.IFace.Pri2;
using MyName = Ixvera.IFace.Dmmiwaitinfo;
using MyIF   = Ixvera.IFace.Dmmi;

namespace Ixvera.Dvcprx.Dmms.WaitInfo
{
    /// <summary>
    /// Implements both the wait-info interface and the connector's server interface; Get hands this
    /// same instance back, so both roles share one object.
    /// </summary>
    class WaitInfoServer
    : MyIF.IWaitInfoServer
    , MyName.IServer
    {
        public void Register()
        {
            MyName.ServerConnector.RegisterServer(this);
        }

        public void Unregister()
        {
            MyName.ServerConnector.UnregisterServer();
        }

        /// <summary>
        /// Subscriptions and wait changes are accepted and dropped: no client is stored, so none is
        /// ever notified.
        /// </summary>
        public void Subscribe(String clientName, MyIF.IWaitInfoClient client)
        {
        }

        public void AddWait(string waitName, MyIF.WaitInfo waitInfo)
        {
        }

        public void RemoveWait(string waitName)
        {
        }

        public MyIF.IWaitInfoServer Get()
        {
            return this;
        }
    }
}
