using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Autodesk.Takeoff.Utilities
{
    /// <summary>
    /// Class encapsulates calls to the Win32 API for retrieving the product information
    /// from the local machine hive in the registry.
    /// </summary>
    public sealed class ProductInfo
    {
        private ProductInfo() { }

        /// <summary>
        /// Returns the serial number for the product.
        /// </summary>
        public static string SerialNumber
        {
            get
            {
                // When the key or a value is missing, these placeholders are used, so the result
                // always has the form "prefix-number", such as "000-00000000".
                string serialPrefix = "000", serialNumber = "00000000";
                // The key path depends on RegistryUtils.MainKey. The key is opened read-only under
                // HKEY_LOCAL_MACHINE.
                string s = String.Format(@"SOFTWARE\Autodesk\{0}\ProductInfo", RegistryUtils.MainKey);
                
                using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(s, false))
                {
                    if (baseKey != null)
                    {
                        Object buffer = baseKey.GetValue("SerialPrefix");
                        if (buffer != null)
                        {
                            serialPrefix = buffer.ToString();
                        }

                        buffer = baseKey.GetValue("SerialNumber");
                        if (buffer != null)
                        {
                            serialNumber = buffer.ToString();
                        }
                    }
                }
                
                return String.Format("{0}-{1}", serialPrefix, serialNumber);
            }
        }
        /// <summary>
        /// Returns the installed language abbreviation.
        /// 
        /// Example : ENU - US English
        /// </summary>
        public static string LanguageAbbrev
        {
            get
            {
                return RegistryUtils.GetString(RegistryUtils.Hive.LocalMachine, RegistryUtils.ProductInfo, "LangAbbrev");
            }
        }
        /// <summary>
        /// Returns Operating system locale information.
        /// 
        /// Example: en-us
        /// </summary>
        public static string Locale
        {
            get
            {
                return RegistryUtils.GetString(RegistryUtils.Hive.LocalMachine, RegistryUtils.ProductInfo, "Locale");
            }
        }




    }
}
