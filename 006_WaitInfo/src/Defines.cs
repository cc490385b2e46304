/// <summary>
/// Holds the module name as a compile-time string constant.
/// </summary>
struct Defines
{
    public const string ModuleName = "DMMS";
}
