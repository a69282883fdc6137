/*
 * Reads the running application's name and version string from MAUI's AppInfo.Current.
 */
using ObbeNex.Base;

namespace ObbeNex.App
{
    public static class CProgrammInformation
    {
        public static string GetPrgName()
        {
            return Microsoft.Maui.ApplicationModel.AppInfo.Current.Name;
        }

        public static string GetPrgVersion()
        {
            return Microsoft.Maui.ApplicationModel.AppInfo.Current.VersionString;
        }
    }
}
