/*
 * Serves wait information through a static connector: Register passes this object to the connector
 * and Unregister removes the registration.
 */
using System;

using Pri2 = Ixvera.IFace.Pri2;
using Dmmiwaitinfo = Ixvera.IFace.Dmmiwaitinfo;
using Dmmi = Ixvera.IFace.Dmmi;

namespace Ixvera.Dvcprx.Dmms.WaitInfo
{
    class WaitInfoServer
    : Dmmi.IWaitInfoServer
    , Dmmiwaitinfo.IServer
    {
        public void Register()
        {
            Dmmiwaitinfo.ServerConnector.RegisterServer(this);
        }

        public void Unregister()
        {
            Dmmiwaitinfo.ServerConnector.UnregisterServer();
        }

        public void Subscribe(String clientName, Dmmi.IWaitInfoClient client)
        {
        }

        public void AddWait(string waitName, Dmmi.WaitInfo waitInfo)
        {
        }

        public void RemoveWait(string waitName)
        {
        }

        /// <summary>
        /// Returns this same instance as the Dmmi server interface, so callers reach the object
        /// that was registered.
        /// </summary>
        public Dmmi.IWaitInfoServer Get()
        {
            return this;
        }
    }
}
