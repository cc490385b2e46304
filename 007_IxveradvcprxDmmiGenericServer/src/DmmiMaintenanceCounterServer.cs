using log4net;
using Ixvera.IFace.Dmmi;
using System;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// The local maintenance counter server object's purpose is to give maintenance assistants
    /// access to free maintenance counters implemented on the engine. These are typically maintenance
    /// counters (values like "next service": COVERAGE, DATE, DAYS,...) for the Printer itself.
    /// Maintenance assistants will (in the sequence of things to happen) first check the counters,
    /// which should simply "clear" the next service value (request to service the engine). After the
    /// engine has been fully serviced, the setMaintenanceCounter will be used to update all maintenance
    /// counters.
    /// </summary>
    public class DmmiMaintenanceCounterServer : IMaintenanceCounterServer
    {
        /// <summary>
        /// Only traces; the class keeps no counters, so get and set by MRI and counter name both
        /// end in NotImplementedException.
        /// </summary>
        public DmmiMaintenanceCounterServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>
        /// Gets the value of a maintenance counter for a given device. The devices that
        /// may be used are coupled with the MRIs handed out during lookup of the device
        /// objects.
        /// </summary>
        /// <param name="mri">The device MRI</param>
        /// <param name="counterName">name of maintenance counter</param>
        /// <returns>the actual content of the counter</returns>
        public int GetMaintenanceCounter(string mri, string counterName)
        {
            // Neither mri nor counterName is checked, so null or unknown names end in the same
            // exception as valid ones.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the value of a maintenance counter for a given device. See GetMaintenanceCounter
        /// for devices.
        /// </summary>
        /// <param name="mri">the device MRI</param>
        /// <param name="counterName">name of the maintenance counter</param>
        /// <param name="counterValue">new value of the maintenance counter</param>
        public void SetMaintenanceCounter(string mri, string counterName, int counterValue)
        {
            // counterValue is discarded; no value written here can be read back through
            // GetMaintenanceCounter.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
