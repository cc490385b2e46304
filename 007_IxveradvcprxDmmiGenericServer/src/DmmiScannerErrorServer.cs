using log4net;
using Ixvera.IFace.Dmmi;
using System.Collections.Generic;
using KeyValuePair = Ixvera.IFace.Dmmi.KeyValuePair;
using System.Linq;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Add, Clear and DoAction only trace and return without throwing, so callers see success
    /// although no error is stored and no client is alerted.
    /// </summary>
    public class DmmiScannerErrorServer : IErrorServer
    {
        private List<IErrorClient> errorClientList;

        public DmmiScannerErrorServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            errorClientList = new List<IErrorClient>();
        }

        public void Subscribe(string clientName, IErrorClient client)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
            // The client is kept without a duplicate check and never removed; clientName is
            // ignored.
            errorClientList.Add(client);
        }

        /// <summary>
        /// Adds a new error to the server. This causes the server to alert all clients.
        /// </summary>
        public void Add(Error error)
        {
            // Returns silently, so the stored subscribers are never notified of the error.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
        }

        /// <summary>
        /// Clears all errors of the specific type/code from the error server. 
        /// </summary>
        public void Clear(ErrorType type, OptionalString code)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
        }

        /// <summary>
        /// Forwards a user request to the error and maintenance assistants.
        /// </summary>
        public void DoAction(string action, List<KeyValuePair> data, IErrorActionMonitor monitor)
        {
            // The monitor is never called back, so a caller waiting on it for completion gets no
            // result.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
        }
    }
}
