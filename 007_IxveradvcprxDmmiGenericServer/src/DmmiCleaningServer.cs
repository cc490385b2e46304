using log4net;
using Ixvera.IFace.Dmmi;
using System;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Every member of this class traces and then throws NotImplementedException, so any client
    /// that calls through the cleaning server gets an exception rather than a default value.
    /// </summary>
    public class DmmiCleaningServer : ICleaningServer
    {
        /// <summary>
        /// Only traces; the class keeps no state, so the one instance built by
        /// DmmiPrinterStatusServer is the one every cleaning client receives.
        /// </summary>
        public DmmiCleaningServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>      
        /// Returns the current cleaning level.
        /// </summary>
        /// <returns>The current cleaning level.</returns>
        public CleanMode GetCleaningLevel()
        {
            // The trace is written before the throw so the call still shows in the log even when
            // the caller swallows the exception.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the cleaning level.
        /// </summary>
        /// <param name="cleanMode">New cleaning level.</param>
        public void SetCleaningLevel(CleanMode cleanMode)
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts a series of white sheets to clean the printheads.
        /// </summary>
        public void StartWhiteSheetsSeries()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops a running series of white sheets.
        /// </summary>
        public void StopWhiteSheetsSeries()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
