/*
 * Reads the licensed duplex speed in pages per minute from system configuration, connecting and
 * registering a client on every call, and traces the value.
 */
using Ixvera.IFace.Systemconfig;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    public class SystemConfigClient
    {
        public SystemConfigClient()
        {
        }

        public int getLicensedSpeed()
        {
            var speed = SystemConfigConnector.Connect().RegisterClient("DmmsEngineProductivity").GetLicenseConfiguration().GetLicensedSpeedDuplexPpm();
            Dus.Trace2("Licensed duplex speed = " + speed + " ppm");
            return speed;
        }
    }
}
