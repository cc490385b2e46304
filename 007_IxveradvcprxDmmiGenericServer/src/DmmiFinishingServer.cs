using log4net;
using Ixvera.IFace.Dmmi;
using System;
using System.Linq;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Provides control over the Finishing module connected to the printer.
    /// </summary>
    public class DmmiFinishingServer : IFinishingServer
    {
        /// <summary>
        /// Only traces; the single instance built by DmmiPrinterStatusServer is shared by every
        /// finishing client, and no stacker or glue state is kept.
        /// </summary>
        public DmmiFinishingServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>
        /// Ejects the current sheets from the stacker.
        /// </summary>
        /// <param name="outputLocation">a UTF-8 string containing the outputLocation. When set to
        /// "printEngine" the stack will be delivered in the output stacker located at the front of
        /// the printer. When set to "supplementalOutput" the stack will be delivered in the output
        /// located in the "Document Processor/Wide Format Pro (SuperStacker)" Finisher. When set
        /// to an empty string, the stack will be transported to the down-stream Finisher, if available.
        /// The default behavior of Plotwave has been to stack at the printEngine. (note 3)
        /// </param>
        public void EjectStack(string outputLocation)
        {
            // The outputLocation value, including the empty string meant for the down-stream
            // finisher, is neither checked nor used before the throw.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the max fill height value of the stacker. The return value is expressed as a
        /// percentage of the stacker fill height. Maximum height allowed to stack in the stacker.
        /// </summary>
        /// <returns>the max fill height value</returns>
        public int GetMaxStackerFillHeight()
        {
            // No percentage is returned; callers get NotImplementedException instead of a value in
            // the documented percentage range.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the minimum setting of the finisher's stacker fill level.
        /// </summary>
        /// <returns>minimum fillLimit preference</returns>
        public int GetMinFillLevel()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps the glue in the stacker warm during pre-heating or, otherwise, sets it to cold.
        /// </summary>
        /// <param name="keepGlueWarm">Sets keep glue warm setting. Set this to true to keep
        /// the glue warm; otherwise set this to False.</param>
        public void KeepGlueWarm(bool keepGlueWarm)
        {
            // The glue setting is not stored, so calling this has no effect beyond the trace and
            // the exception.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the stacker maximal fill height value. The value is expressed as a percentage of
        /// the stacker fill height. Maximum height allowed to stack in the stacker.
        /// </summary>
        /// <param name="maxFillHeight">the maximum stacker fill height. (note 2)</param>
        public void SetMaxStackerFillHeight(int maxFillHeight)
        {
            // maxFillHeight is not range-checked before the throw, so invalid and valid values
            // both end in the same exception.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the minimum fill level for the finisher's stacker.
        /// </summary>
        /// <param name="minFillLevel">the new minFillLevel to be set</param>
        public void SetMinFillLevel(int minFillLevel)
        {
            // No minimum is stored, so GetMinFillLevel has nothing to read back even after this is
            // called.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
