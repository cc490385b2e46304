/// <summary>
/// Holds a single compile-time string constant giving the module name.
/// </summary>
struct Defines
{
    public const string ModuleName = "DMMS";
}
