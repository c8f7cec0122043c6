/// <summary>
/// Same codes as the constants in the LCManager form; both sets must keep the same values.
/// </summary>
internal static class LCModels
{
    public const int CPAK_LICENSE_NONE = 1000;
    public const int CPAK_LICENSE_HWLOCK = 1001;
    public const int CPAK_LICENSE_SW = 1002;
    public const int CPAK_LICENSE_INET = 1003;
}
