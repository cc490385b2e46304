/*
 * Holds one process-wide IEiServer that DmmiServerSession.GetEiServer prefers over itself. Each
 * registration replaces the previous one, and registering null restores that fallback.
 */
using Ixvera.IFace.Dmmi;
using Ixvera.Proglibs.Dus;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public static class EiServerSelector
    {
        public static IEiServer EiServer { get; private set; }

        public static void RegisterEiServer(IEiServer eiServer)
        {
            Dus.Trace2();
            EiServer = eiServer;
        }
    }
}
