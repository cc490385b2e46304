/*
 * Creates the Eii connection, the logging connection and the active object. Because these methods
 * are virtual and Instance is a replaceable static, a subclass assigned to Instance can supply
 * substitutes.
 */
using Ixvera.IFace.Eii;
using Ixvera.IFace.Logi;
using Ixvera.Proglibs.AO;

namespace Ixvera.Dvcprx.Dmms.Tracing
{
    public class TestShims
    {
        public static TestShims Instance = new TestShims();

        public virtual IEngineInformationInterface Connect_Eii()
        {
            return EngineInformationInterfaceConnector.Connect();
        }

        public virtual ILog Connect_Logi()
        {
            return LogConnector.Connect();
        }

        public virtual IActiveObject CreateActiveObject()
        {
            return ActiveObjectFactory.CreateActiveObject();
        }
    }
}
