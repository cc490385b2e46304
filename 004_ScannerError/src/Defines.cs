/// <summary>
/// Holds the module name as a constant string for compile-time use.
/// </summary>
struct Defines
{
    public const string ModuleName = "DMMS";
}
