/*
 * Declares the attributes of the Licensing configuration section: appPath, edition, errorLog and
 * enabled. Each getter reads the base ConfigurationSection indexer with the same key its
 * ConfigurationProperty attribute declares.
 */
using System.Configuration;
using Autodesk.Connectivity.LicenseWrapper;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// This is a ConfigurationSection that allows you to specify the
    /// application path, the product edition, the error log and
    /// whether licensing is enabled.
    /// </summary>
    public class LicensingSection : ConfigurationSection
    {
        /// <summary>
        /// Each key is used twice, in the property attribute and in the indexer lookup, so both
        /// uses must stay spelled alike.
        /// </summary>
        const string appPathProperty = "appPath";
        const string editionProperty = "edition";
        const string errorLogProperty = "errorLog";
        const string enabledProperty = "enabled";

        [ConfigurationProperty(appPathProperty, IsRequired = false)]
        public string AppPath
        {
            get
            {
                return (string)base[appPathProperty];
            }
        }

        /// <summary>
        /// When edition is omitted, the getter returns ProductEdition.Unknown.
        /// </summary>
        [ConfigurationProperty(editionProperty, DefaultValue=LicenseManager.ProductEdition.Unknown)]
        public LicenseManager.ProductEdition Edition
        {
            get
            {
                return (LicenseManager.ProductEdition)base[editionProperty];
            }
        }

        /// <summary>
        /// With no default declared, an omitted errorLog reaches LicensingConfiguration, which
        /// reports empty text as null.
        /// </summary>
        [ConfigurationProperty(errorLogProperty, IsRequired = false)]
        public string ErrorLog
        {
            get
            {
                return (string)base[errorLogProperty];
            }
        }

        /// <summary>
        /// Licensing stays on unless the config gives enabled="false".
        /// </summary>
        [ConfigurationProperty(enabledProperty, DefaultValue = true)]
        public bool Enabled
        {
            get
            {
                return (bool)base[enabledProperty];
            }
        }
    }
}
