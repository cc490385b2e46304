/*
 * Reads the licensed duplex speed in ppm from system configuration. Each call connects and
 * registers a client, then traces the value before returning it.
 */
using Ixvera.IFace.Systemconfig;

namespace Ixvera.Dvcprx.Dmms.EngineProductivity
{
    public class SystemConfigClient
    {
        public SystemConfigClient()
        {
            
        }

        public int getLicensedSpeed()
        {
            int speed = SystemConfigConnector.Connect().RegisterClient("DmmsEngineProductivity").GetLicenseConfiguration().GetLicensedSpeedDuplexPpm();

            Proglibs.Dus.Dus.Trace2("Licensed duplex speed = " + speed + " ppm", Proglibs.Dus.Dus.DusGroup);

            return speed;
        }
    }
}
