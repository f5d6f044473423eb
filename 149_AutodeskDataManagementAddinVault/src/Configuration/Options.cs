/*
 * Holds the Vault add-in's settings. Some are plain properties with defaults from the constructor.
 * Others pass through to shared global state: UseLargeStatusIcons goes to
 * ApplicationConfiguration, HelpDomainId to the HelpManager singleton, and AppFont to
 * SystemOptions plus the shared SystemFonts slots. SystemOptions is not set by the constructor, so
 * it must be assigned before AppFont is used.
 */
using System.Drawing;

using Autodesk.DataManagement.Addin.Framework.Configuration;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Connectivity.Common;

using SystemFonts = Connectivity.Common.SystemFonts;

namespace Autodesk.DataManagement.Addin.Vault.Configuration
{
    public class Options
    {
        public Options()
        {
            ConfigFile = "Autodesk.DataManagement.Addin.Vault.config";
            SupportBaseVault = true;
            SupportRevision = false;
            SupportItem = false;
            DisplayStatusIcon = false;
            // This writes the global ApplicationConfiguration flag, so constructing any Options
            // resets large status images to false for the whole application.
            this.UseLargeStatusIcons = false;
            this.Theme = UITheme.Default;
        }

        public bool SupportBaseVault { get; set; }
        public bool SupportRevision { get; set; }
        public bool SupportItem { get; set; }
        
        public bool DisplayStatusIcon { get; set; }
        
        public bool UseLargeStatusIcons
        {
            get
            {
                return ApplicationConfiguration.UseLargeStatusImages;
            }
            set
            {
                ApplicationConfiguration.UseLargeStatusImages = value;
            }
        }
        
        public UITheme Theme { get; set; }

        /// <summary>
        /// AddinApplicationPrerences copies this value into its HelpNamespace.
        /// </summary>
        public string HelpFileFullPathName { get; set; }

        /// <summary>
        /// Failures from HelpManager are swallowed. A failed read returns an empty string, and a
        /// failed write silently drops the value.
        /// </summary>
        public string HelpDomainId
        {
            get
            {
                try
                {
                    return HelpManager.Instance.HelpDomainId;
                }
                catch
                {
                    return string.Empty;
                }
            }
            set
            {
                try
                {
                    HelpManager.Instance.HelpDomainId = value;
                }
                catch
                {
                    /* Do nothing */
                }
            }
        } 

        /// <summary>
        /// Get/set the config file
        /// </summary>
        public string ConfigFile { get; set; }

        /// <summary>
        /// The source of the Associations
        /// </summary>
        public string AssociationSource { get; set; }

        /// <summary>
        /// The source of the Content Service
        /// </summary>
        public string ContentSource { get; set; }

        public Font AppFont
        {
            get
            {
                return SystemOptions.Font;
            }
            // One assignment updates SystemOptions and all five SystemFonts slots together. The
            // getter reads only SystemOptions.Font, so a later direct change to a SystemFonts slot
            // is not reflected here.
            set
            {
                SystemOptions.Font = value;
                SystemFonts.IconTitleFont = value;
                SystemFonts.MenuFont = value;
                SystemFonts.MessageBoxFont = value;
                SystemFonts.StatusFont = value;
                SystemFonts.TooltipControllerFont = value;
            }
        }

        /// <summary>
        /// Default system options
        /// </summary>
        public Autodesk.DataManagement.Addin.Framework.Configuration.Options SystemOptions { get; set; }
    }
}
