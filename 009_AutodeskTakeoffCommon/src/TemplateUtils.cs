/*
 * Works out two catalog folder paths: one under the user's local application data and a default
 * one read from the machine registry.
 */
#region USING_DIRECTIVES

using Autodesk.Takeoff.Utilities;
using Microsoft.Win32;

#endregion

namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// Templates utility class.
    /// </summary>
    public sealed class TemplateUtils
    {
        #region constructor
        private TemplateUtils(){}
        #endregion

        /// <summary>
        /// Local template path.
        /// </summary>
        public static string GetAppDataTemplatePath
        {
            get
            {
                // Path.Combine inserts the separator between the application data path and
                // Catalogs.
                return System.IO.Path.Combine(System.Windows.Forms.Application.LocalUserAppDataPath, "Catalogs");
            }
        }

        /// <summary>
        /// Gets the default Template path.
        /// </summary>
        public static string GetDefaultTemplatePath
        {
            get
            {
                // RegistryUtils.MainKey names the product subkey under Software in
                // HKEY_LOCAL_MACHINE.
                string productKey = string.Format(@"Software\Autodesk\{0}\ProductInfo", Autodesk.Takeoff.Utilities.RegistryUtils.MainKey);
                RegistryKey existingProductInfoKey = Registry.LocalMachine.OpenSubKey(productKey);

                if (existingProductInfoKey != null)
                {
                    object loc = existingProductInfoKey.GetValue("Location");

                    if (loc != null)
                    {
                        string appLocationString = loc.ToString();
                        // Plain concatenation adds no separator, so Location must end with one:
                        // "C:\App\" gives "C:\App\Catalogs".
                        appLocationString += "Catalogs";
                        return appLocationString;
                    }
                }

                // A missing key or Location value gives an empty string, which callers must check
                // before using the path.
                return string.Empty;
            }
        }
    }
}
