using log4net;
using Ixvera.IFace.Dmmi;
using System;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Provides access to Engine backup/restore services.
    /// </summary>
    public class DmmiEngineBackupServer : IEngineBackupServer
    {
        /// <summary>
        /// Only traces; the class keeps no autobackup flag, so GetAutoBackup cannot report what
        /// SetAutoBackup was given.
        /// </summary>
        public DmmiEngineBackupServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>
        /// Forces an immediate backup of the engine.
        /// Force the backup of the engine data to the PSI Hard Disk immediately.
        /// </summary>
        public void ForceBackup()
        {
            // Throws instead of returning, so a caller cannot take a normal return as proof that a
            // backup was written.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the current setting of the engine autobackup property.
        /// </summary>
        /// <returns> Returns true if autobackup is enabled; otherwise returns false.</returns>
        public bool GetAutoBackup()
        {
            // Throws rather than returning false, so callers must handle the exception and not
            // rely on a default value.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the autobackup feature of the engine. If enabled, the engine will find the right
        /// moment to backup its state.
        /// </summary>
        /// <param name="enabled">Set this to true to enable the autobackup feature; otherwise
        /// set this to false.</param>
        public void SetAutoBackup(bool enabled)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
