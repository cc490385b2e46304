// ============================================================================
// Description:
//      Defines the constants used by the DMMS modules.
// ============================================================================

// ----------------------------------------------------------------------------
// Global definitions
// ----------------------------------------------------------------------------
internal struct Defines
{
    /// <summary>
    /// Shared name for the DMMS modules, distinct from the "DmmsTracing" registration name.
    /// </summary>
    public const string ModuleName = "DMMS";
}
