using System.Threading.Tasks;

using Ixvera.IFace.Pri2;
using Ixvera.Proglibs.AO;

namespace Ixvera.Dvcprx.Dmms.Tracing
{
    public class Module : ModuleRequest
    {
        /// <summary>
        /// Both clients share this single active object, so their callbacks are serialized.
        /// </summary>
        private IActiveObject ActiveObject = TestShims.Instance.CreateActiveObject();
        EiiClient EiiClient;
        LogiClient LogiClient;

        public Module()
        {
            EiiClient = new EiiClient(ActiveObject);
            // EiiClient must exist first, because LogiClient forwards flush requests to it.
            LogiClient = new LogiClient(ActiveObject, EiiClient);
        }

        public override Task Connect()
        {
            //// Connect Active objects.
            //// If AO needs to speak with other modules, connect in this method.
            //// Do not connect any other windows handles or interfaces obtained locally at this time.
            return ActiveObject.Schedule(() =>
            {
                // EII is connected first so the server is registered before any logging request
                // can reach LoggingRequired.
                EiiClient.Connect();
                LogiClient.Connect();
            });
        }

        public override Task Disconnect()
        {
            return ActiveObject.Schedule(() =>
            {
                EiiClient.Disconnect();
                LogiClient.Disconnect();
            });
        }
    }
}
