/// <summary>
/// Licence model codes, stored as LicenseModel in the registry; the LCManager form's constants take
/// their values from here.
/// </summary>
internal static class LCModels
{
    public const int CPAK_LICENSE_NONE = 1000;
    public const int CPAK_LICENSE_HWLOCK = 1001;
    public const int CPAK_LICENSE_SW = 1002;
    public const int CPAK_LICENSE_INET = 1003;
}
