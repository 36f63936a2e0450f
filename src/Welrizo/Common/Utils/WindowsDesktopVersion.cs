namespace Welrizo.Common.Utils
{
    /// <summary>
    /// Windows desktop releases, oldest to newest, so values can be compared numerically.
    /// </summary>
    public enum WindowsDesktopVersion
    {
        Unknown = 0,
        WindowsXP,
        WindowsXPx64,
        WindowsVista,
        Windows7,
        Windows8,
        Windows81,
        Windows10,
        Windows11
    }
}
