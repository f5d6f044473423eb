using System;

using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
   /// <summary>
    /// A wrapper class for the details of the site.
    /// </summary>
    public class SiteProperties
    {
        private string displayName = String.Empty;
        private string version = String.Empty;
        private string operatingSystemName = String.Empty;

        private SiteProperties() {}

        /// <summary>
        /// Copies the values once; later changes on the server are not reflected. Throws if
        /// SiteServer or OperatingSystem is null.
        /// </summary>
        internal SiteProperties(SiteInformation siteInformation)
        {
            displayName = siteInformation.SiteServer.DisplayName;
            version = siteInformation.SiteServer.Version;
            // The "operating system name" is taken from the OperatingSystem Version field.
            operatingSystemName = siteInformation.SiteServer.OperatingSystem.Version;
        }

        /// <summary>
        /// Gets the display name of the server.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
        }

        /// <summary>
        /// Gets the version of the server.
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }
        }

        /// <summary>
        /// Gets the operating system name.
        /// </summary>
        public string OperatingSystemName
        {
            get
            {
                return operatingSystemName;
            }
        }
    }

}
