/*
 * Reads the "Licensing" section from the application config through ConfigurationManager and
 * exposes its four settings, turning empty path and error-log strings into null. Instance builds
 * the shared object on first call, and Refresh discards it so that the next Instance call builds a
 * new one from whatever GetSection then returns.
 */
using System.Configuration;
using Autodesk.Connectivity.LicenseWrapper;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// A singleton that holds the settings from the config file,
    /// and provides default values for any settings that aren't
    /// specified.
    /// </summary>
    public class LicensingConfiguration
    {
        LicensingSection m_licensing;

        public LicensingConfiguration(LicensingSection licensing)
        {
            m_licensing = licensing;
        }

        /// <summary>
        /// Maps both null and "" to null, so callers need only test for null; for example,
        /// appPath="" gives a null AppPath.
        /// </summary>
        static string EmptyStringAsNull(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            else
                return s;
        }

        public string AppPath
        {
            get
            {
                return EmptyStringAsNull(m_licensing.AppPath);
            }
        }
        public LicenseManager.ProductEdition Edition
        {
            get
            {
                return m_licensing.Edition;
            }
        }
        public string ErrorLog
        {
            get
            {
                return EmptyStringAsNull(m_licensing.ErrorLog);
            }
        }
        public bool Enabled
        {
            get
            {
                return m_licensing.Enabled;
            }
        }

        static LicensingConfiguration m_instance = null;

        public static LicensingConfiguration Instance()
        {
            if (m_instance == null)
            {
                // The as cast yields null both when the section is missing and when it is some
                // other section type.
                LicensingSection licensing =
                    ConfigurationManager.GetSection("Licensing") as LicensingSection;

                // A fresh section supplies the declared defaults: Edition Unknown and Enabled
                // true.
                if (licensing == null)
                    licensing = new LicensingSection();
                m_instance = new LicensingConfiguration(licensing);
            }
            return m_instance;
        }

        public static void Refresh()
        {
            m_instance = null;
        }
    }
}
