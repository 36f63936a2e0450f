/*
 * Works out the Windows desktop and server release from the major, minor and build numbers in
 * Environment.OSVersion. It caches both results in static fields when the type is first used, and
 * lets callers test whether a cached release falls within a range. Both detectors read the same
 * version numbers, so both fields get a value on any machine, whether it is a desktop or a server.
 */
using System;

namespace Welrizo.Common.Utils
{
    /// <summary>
    /// Provides methods for working with the environment
    /// </summary>
    public static class EnvironmentUtils
    {
        /// <summary>
        /// These build thresholds are consulted only when the version is 10.0, and each is compared
        /// with &gt;=.
        /// </summary>
        private const int WindowsDesktop11Build = 22000;
        private const int WindowsServer2016Build = 14393;
        private const int WindowsServer2019Build = 17763;
        private const int WindowsServer2022Build = 20348;
        private const int WindowsServer2025Build = 26100;

        /// <summary>
        /// Evaluated once during type initialization; OSVersionValid reads these cached values, so
        /// later calls to the Get methods do not change them.
        /// </summary>
        private static readonly WindowsDesktopVersion desktopVersion = GetWindowsDesktopVersion();
        private static readonly WindowsServerVersion serverVersion = GetWindowsServerVersion();

        /// <summary>
        /// Maps major.minor to a desktop release, for example 6.1 to Windows7; any pair not listed
        /// here gives Unknown.
        /// </summary>
        public static WindowsDesktopVersion GetWindowsDesktopVersion()
        {
            switch (Environment.OSVersion.Version.Major)
            {
                case 5:
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 1:
                            return WindowsDesktopVersion.WindowsXP;
                        case 2:
                            return WindowsDesktopVersion.WindowsXPx64;
                    }
                    // An unlisted minor such as 5.0 breaks out of the switch and reaches the
                    // Unknown return below.
                    break;

                case 6:
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 0:
                            return WindowsDesktopVersion.WindowsVista;
                        case 1:
                            return WindowsDesktopVersion.Windows7;
                        case 2:
                            return WindowsDesktopVersion.Windows8;
                        case 3:
                            return WindowsDesktopVersion.Windows81;
                    }
                    break;

                case 10:
                    if (Environment.OSVersion.Version.Minor == 0)
                    {
                        // Windows 11 still reports 10.0, so only the build tells it apart: build
                        // 22631 gives Windows11, while 19045 gives Windows10.
                        if (Environment.OSVersion.Version.Build >= WindowsDesktop11Build)
                        {
                            return WindowsDesktopVersion.Windows11;
                        }
                        return WindowsDesktopVersion.Windows10;
                    }
                    break;
            }
            return WindowsDesktopVersion.Unknown;
        }

        /// <summary>
        /// Maps the same version numbers to a server release; major 4 returns WindowsNT40 whatever
        /// the minor is.
        /// </summary>
        public static WindowsServerVersion GetWindowsServerVersion()
        {
            switch (Environment.OSVersion.Version.Major)
            {
                case 4:
                    return WindowsServerVersion.WindowsNT40;

                case 5:
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 0:
                            return WindowsServerVersion.Windows2000;
                        case 2:
                            return WindowsServerVersion.Windows2003;
                    }
                    break;

                case 6:
                    switch (Environment.OSVersion.Version.Minor)
                    {
                        case 0:
                            return WindowsServerVersion.Windows2008;
                        case 1:
                            return WindowsServerVersion.Windows2008R2;
                        case 2:
                            return WindowsServerVersion.Windows2012;
                        case 3:
                            return WindowsServerVersion.Windows2012R2;
                    }
                    break;

                case 10:
                    if (Environment.OSVersion.Version.Minor == 0)
                    {
                        // Checks run from the highest threshold down, so the first match wins:
                        // build 19045 skips 2025 and 2022 and gives Windows2019. Any 10.0 build
                        // below 17763, including one below 14393, falls through to Windows2016.
                        if (Environment.OSVersion.Version.Build >= WindowsServer2025Build)
                        {
                            return WindowsServerVersion.Windows2025;
                        }
                        if (Environment.OSVersion.Version.Build >= WindowsServer2022Build)
                        {
                            return WindowsServerVersion.Windows2022;
                        }
                        if (Environment.OSVersion.Version.Build >= WindowsServer2019Build)
                        {
                            return WindowsServerVersion.Windows2019;
                        }
                        return WindowsServerVersion.Windows2016;
                    }
                    break;
            }
            return WindowsServerVersion.Unknown;
        }

        /// <summary>
        /// Both bounds are inclusive, and passing Unknown as the maximum removes the upper bound.
        /// The comparisons use the enum's underlying values, so a range only makes sense if those
        /// values increase with each release.
        /// </summary>
        public static bool OSVersionValid(WindowsDesktopVersion minimumOSVersion, WindowsDesktopVersion maximumOSVersion)
        {
            if (desktopVersion >= minimumOSVersion)
            {
                if (maximumOSVersion == WindowsDesktopVersion.Unknown || desktopVersion <= maximumOSVersion)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same inclusive range test as the desktop overload, but against the cached server
        /// release.
        /// </summary>
        public static bool OSVersionValid(WindowsServerVersion minimumOSVersion, WindowsServerVersion maximumOSVersion)
        {
            if (serverVersion >= minimumOSVersion)
            {
                if (maximumOSVersion == WindowsServerVersion.Unknown || serverVersion <= maximumOSVersion)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
