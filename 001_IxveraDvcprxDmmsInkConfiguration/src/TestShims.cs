/*
 * Routes every external connection and active-object creation through one replaceable static
 * instance. Each method is virtual and forwards to the matching connector or factory, so a
 * subclass assigned to Instance can supply substitutes for Module, PersistClient and
 * SystemConfigClient.
 */
using Ixvera.IFace.AO;
using Ixvera.IFace.Persisti;
using Ixvera.IFace.Systemconfig;

namespace Ixvera.Dvcprx.Dmms.InkConfiguration
{
    public class TestShims
    {
        public static TestShims Instance = new TestShims();

        public virtual IPersist ConnectPersist()
        {
            return PersistConnector.Connect();
        }

        public virtual ISystemConfig ConnectSystemConfig()
        {
            return SystemConfigConnector.Connect();
        }

        public virtual IActiveObject CreateActiveObject()
        {
            return ActiveObjectFactory.CreateActiveObject();
        }

        public virtual void DisconnectPersist(IPersist proxy)
        {
            PersistConnector.Disconnect(proxy);
        }

        public virtual void DisconnectSystemSettings(ISystemConfig proxy)
        {
            SystemConfigConnector.Disconnect(proxy);
        }

    }
}
