/*
 * Provides the ISwdlServer that DmmiServerSession creates once and returns from GetSwdlServer to
 * every client.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.Proglibs.Dus;
using System;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public class DmmiSwdlServer : ISwdlServer
    {
        /// <summary>
        /// Construction only records a trace entry; the object holds no state.
        /// </summary>
        public DmmiSwdlServer()
        {
            Dus.Trace2();
        }

        public void ForceSwdlUnconditional()
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        public string GetEngineTargetName()
        {
            Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
