/// <summary>
/// Holds a single compile-time constant naming this module.
/// </summary>
internal struct Defines
{
    public const string ModuleName = "DMMS";
}
