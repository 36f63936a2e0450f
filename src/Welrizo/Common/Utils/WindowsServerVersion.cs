namespace Welrizo.Common.Utils
{
    /// <summary>
    /// Windows Server releases, oldest to newest, so values can be compared numerically.
    /// </summary>
    public enum WindowsServerVersion
    {
        Unknown = 0,
        WindowsNT40,
        Windows2000,
        Windows2003,
        Windows2008,
        Windows2008R2,
        Windows2012,
        Windows2012R2,
        Windows2016,
        Windows2019,
        Windows2022,
        Windows2025
    }
}
