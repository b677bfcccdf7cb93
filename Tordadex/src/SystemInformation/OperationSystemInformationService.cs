/*
 * Turns an OperatingSystem's platform and version into a Windows product name. The outer switch
 * picks the 9x family (Win32Windows) or the NT family (Win32NT), and then Major and Minor choose
 * the name. Any platform, major or minor not listed leaves "Unknown". ComputerInformationService
 * checks only the first word of the result against "Windows", so "Unknown" stops its memory query.
 */
using System;

namespace Tordadex.SystemInformation
{
    /// <summary>
    /// OSに関する情報を取得するクラスです
    /// </summary>
    public static class OperationSystemInformationService
    {
        /// <summary>
        /// Windows上で実行している場合、Windowsのバージョン名を文字列で取得します。
        /// </summary>
        /// <param name="osInfo">OSの識別情報</param>
        /// <returns>Windowsのバージョン名</returns>
        public static string GetSystemName(OperatingSystem osInfo)
        {
            // This fallback is returned for other platforms, such as Unix, and for any version not
            // matched below.
            string systemName = "Unknown";

            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                    // The 9x family matches only major 4, with minors 0, 10 and 90: 4.10 gives
                    // "Windows 98", while 4.3 stays "Unknown".
                    if (osInfo.Version.Major == 4)
                    {
                        switch (osInfo.Version.Minor)
                        {
                            case 0:
                                systemName = "Windows 95";
                                break;
                            case 10:
                                systemName = "Windows 98";
                                break;
                            case 90:
                                systemName = "Windows Me";
                                break;
                        }
                    }
                    break;
                case PlatformID.Win32NT:
                    // NT 4 is matched by major alone, whatever its minor.
                    if (osInfo.Version.Major == 4)
                    {
                        systemName = "Windows NT 4.0";
                    }
                    else if (osInfo.Version.Major == 5)
                    {
                        switch (osInfo.Version.Minor)
                        {
                            case 0:
                                systemName = "Windows 2000";
                                break;
                            case 1:
                                systemName = "Windows XP";
                                break;
                            case 2:
                                systemName = "Windows Server 2003";
                                break;
                        }
                    }
                    else if (osInfo.Version.Major == 6)
                    {
                        // Under major 6, minor 4 is named "Windows 8.x", and minor 5 or higher
                        // stays "Unknown"; for example, 6.1 gives "Windows 7".
                        switch (osInfo.Version.Minor)
                        {
                            case 0:
                                systemName = "Windows Vista";
                                break;
                            case 1:
                                systemName = "Windows 7";
                                break;
                            case 2:
                                systemName = "Windows 8";
                                break;
                            case 3:
                                systemName = "Windows 8.1";
                                break;
                            case 4:
                                systemName = "Windows 8.x";
                                break;
                        }
                    }
                    else if (osInfo.Version.Major == 10)
                    {
                        // Any minor under major 10 gives "Windows 10".
                        systemName = "Windows 10";
                    }
                    break;
            }

            return systemName;
        }

    }
}
