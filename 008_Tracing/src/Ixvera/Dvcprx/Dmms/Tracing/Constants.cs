namespace Ixvera.Dvcprx.Dmms.Tracing
{
    /// <summary>
    /// Constants for Tracing modules
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Name used to contact apos
        /// </summary>
        public const string sModuleName = "DmmsTracing";
    }
}
