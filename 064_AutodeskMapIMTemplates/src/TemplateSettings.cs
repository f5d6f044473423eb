using System;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// Class that provides load/save accessors for Templates settings.
    /// </summary>
	[SettingsThemaName("Autodesk.Map.IM.Templates")]
    public class TemplateSettings : SaveRestoreSettings
    {
        private const String ThemeName = "Autodesk.Map.IM.Templates";

        /// <summary>
        /// A constructor with no arguments, so the settings framework can create the type itself.
        /// </summary>
        public TemplateSettings() { }

        /// <summary>
        /// Creates an instance of a <see cref="TemplateSettings"/> object
        /// that uses the settings of the given document.
        /// </summary>
        /// <param name="document">Document that uses this settings</param>
        /// <param name="dependency">Dependency of the settings.</param>
        protected TemplateSettings(Document document, Dependency dependency)
            : base(document.Settings)
        { // ctor
        } // ctor

        private string exportLocation;

        /// <summary>
        /// Gets or sets the lastly used import or export location.
        /// </summary>
        [SettingsName]
        public string LastUsedImportExportLocation
        { // LastUsedImportExportLocation
            get
            { // get
                return this.exportLocation;
            } // get
            set
            { // set
                this.exportLocation = value;
            } // set
        } // LastUsedImportExportLocation

        /// <summary>
        /// The document is checked here so a null gives a clear ArgumentNullException; creating the
        /// instance is left to SaveRestoreSettings.
        /// </summary>
        public static TemplateSettings GetInstane(Document document, Dependency dependency)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            return SaveRestoreSettings.GetInstance<TemplateSettings>(document, dependency);
        }
    }
}
