/*
 * Reads and writes per-user string settings. GetSetting only opens the key, so reading never
 * creates it, while SaveSetting creates the key when it is missing.
 */
using Microsoft.Win32;

namespace FolderLockerFree
{
    /// <summary>
    /// Per-user settings, kept as string values under HKEY_CURRENT_USER\Software\app.
    /// </summary>
    public static class RegistryHelper
    {
        public static string GetSetting(string app, string key, string defaultValue)
        {
            using (RegistryKey appKey = Registry.CurrentUser.OpenSubKey("Software\\" + app))
            {
                // A missing key and a missing value both give defaultValue; a value stored as
                // another registry type fails the string cast.
                return appKey == null ? defaultValue : (string)appKey.GetValue(key, defaultValue);
            }
        }

        public static void SaveSetting(string app, string key, string value)
        {
            using (RegistryKey appKey = Registry.CurrentUser.CreateSubKey("Software\\" + app))
            {
                appKey.SetValue(key, value);
            }
        }
    }
}
