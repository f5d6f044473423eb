using Microsoft.Win32;

namespace Autodesk.Takeoff.Utilities
{
    /// <summary>
    /// Reads the product's values from the registry.
    /// </summary>
    public static class RegistryUtils
    {
        public enum Hive
        {
            CurrentUser,
            LocalMachine
        }

        /// <summary>
        /// The product's key below Software\Autodesk.
        /// </summary>
        public static string MainKey
        {
            get { return "Takeoff"; }
        }

        /// <summary>
        /// The product information key.
        /// </summary>
        public static string ProductInfo
        {
            get { return string.Format(@"Software\Autodesk\{0}\ProductInfo", MainKey); }
        }

        /// <summary>
        /// Returns the value's text, or an empty string when the key or the value is missing.
        /// </summary>
        public static string GetString(Hive hive, string keyPath, string valueName)
        {
            RegistryKey root = hive == Hive.LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            using (RegistryKey key = root.OpenSubKey(keyPath, false))
            {
                object value = key == null ? null : key.GetValue(valueName);
                return value == null ? string.Empty : value.ToString();
            }
        }
    }
}
