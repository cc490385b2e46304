/*
 * Serves the scanner error interface by registering itself with ServerConnector; Get hands out
 * this same instance, and the error operations have empty bodies.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.IFace.Dmmiscannererror;
using Ixvera.IFace.Pri2;
using System.Collections.Generic;
using KeyValuePair = Ixvera.IFace.Dmmi.KeyValuePair;

namespace Ixvera.Dvcprx.Dmms.ScannerError
{
    class ScannerErrorServer : IErrorServer, IServer
    {
        public void Register()
        {
            ServerConnector.RegisterServer(this);
        }

        public void Unregister()
        {
            ServerConnector.UnregisterServer();
        }

        public void Add(Error error) { }

        public void Clear(ErrorType type, OptionalString code) { }

        public void DoAction(string action, List<KeyValuePair> data, IErrorActionMonitor monitor) { }

        public void Subscribe(string clientName, IErrorClient client) { }

        /// <summary>
        /// Returns this instance rather than a new one, the same object that Register passed.
        /// </summary>
        public IErrorServer Get() 
        {
            return this;
        }
    }
}
