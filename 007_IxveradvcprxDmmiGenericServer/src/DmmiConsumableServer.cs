using log4net;
using Ixvera.IFace.Dmmi;
using System;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    /// <summary>
    /// Provides access to consumables.
    /// </summary>
    public class DmmiConsumableServer : IConsumableServer
    {
        /// <summary>
        /// Only traces; DmmiPrinterStatusServer creates a single instance and hands it to every
        /// caller of GetConsumableServer.
        /// </summary>
        public DmmiConsumableServer()
        {
            Ixvera.Proglibs.Dus.Dus.Trace2("");
        }

        /// <summary>
        /// Opens the toner bottle cover of a toner unit.
        /// </summary>
        /// <param name="color">Color (note 1)</param>
        public void OpenTonerBottleCover(Cmyk color, Ixvera.IFace.Dmmi.IAsyncResult openResult)
        {
            // The openResult callback is never invoked, because the method throws before any
            // asynchronous work starts.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resets the waste toner counter. Internally this will reset the toner counters, which
        /// are regarded as waste toner counters, of printheads having dots-printed life cycle counters.
        /// When this method has been invoked, reconfiguring subscribers is required by issuing a
        /// ReconfigureRequest event (provided the printhead objects exist in non-operational
        /// state) (note 1)
        /// </summary>
        public void ResetWasteTonerCounter()
        {
            // No counter is reset and no ReconfigureRequest is raised here; callers receive
            // NotImplementedException.
            Ixvera.Proglibs.Dus.Dus.Trace2("Not yet implemented");
            throw new NotImplementedException();
        }
    }
}
