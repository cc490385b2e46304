/*
 * Implements the scanner status interface, but accepts the double-sheet detection setting and
 * ignores it.
 */
using log4net;
using Ixvera.IFace.Dmmi;

namespace Ixvera.dvcprx.DmmiGenericServer
{
    public class DmmiScannerStatusServer : IScannerStatusServer
    {
        public void SetDoubleSheetDetection(bool doubleSheetDetection)
        {
            // Not available
        }
    }
}
