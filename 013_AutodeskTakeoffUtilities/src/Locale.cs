/*
 * Reads the product's locale settings from HKEY_LOCAL_MACHINE under a ProductInfo key whose path
 * includes RegistryUtils.MainKey, returning 1033 or "en-US" when the key or value is missing. Each
 * method opens the key read-only and disposes it.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace Autodesk.Takeoff.Utilities
{
    public class Locale
    {
        /// <summary>
        /// Returns the product locale id, 1033 (en-US) if none is registered.
        /// </summary>
        public static int GetProductLCID()
        {
            int langId = 1033;

            string regPath = string.Format("software\\Autodesk\\{0}\\ProductInfo", RegistryUtils.MainKey);

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath, false))
            {
                if (key != null)
                {
                    object langIdObj = key.GetValue("LocaleID");
                    if (langIdObj != null)
                    {
                        // The unboxing cast only succeeds for a value stored as a DWORD; a value
                        // of any other registry type throws InvalidCastException.
                        langId = (int)langIdObj;
                    }
                }
            }

            return langId;
        }
        //get the product locale.
        public static string GetProductLocale()
        {
            string productLocale = "en-US";

            string regPath = string.Format("software\\Autodesk\\{0}\\ProductInfo", RegistryUtils.MainKey);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath, false))
            {
                if (key != null)
                {
                    object localeObj = key.GetValue("Locale");
                    if (localeObj != null)
                    {
                        // ToString accepts a value of any registry type, so no cast is needed
                        // here.
                        productLocale = localeObj.ToString();
                    }
                }
            }

            return productLocale;
        }
    }
}
