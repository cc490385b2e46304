/*
 * Exposes the tracing Module through ForwardingModule, with no setup of its own.
 */
using Ixvera.IFace.Pri2;

namespace Ixvera.Dvcprx.Dmms.Tracing
{
    public class Pri2Module : ForwardingModule<Module>
    {
        public Pri2Module()
        {
        }
    }
}
