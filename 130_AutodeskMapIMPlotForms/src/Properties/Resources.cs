/*
 * Exposes the plot forms' localized strings through one lazily created ResourceManager. Each
 * property reads one key using the class's static Culture.
 */
namespace Autodesk.Map.IM.Plot.Forms.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of the plot forms (Properties/Resources.resx), read by the plot administration page.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Built on first access and then reused. A wrong base name only shows up at the
                // first GetString, as a MissingManifestResourceException.
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Autodesk.Map.IM.Plot.Forms.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Null means lookups use the thread's CurrentUICulture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property reads its string on every call, so a changed Culture takes effect at the
        /// next read; a missing key gives null.
        /// </summary>
        internal static string AdminPageTitle => ResourceManager.GetString("AdminPageTitle", Culture);

        internal static string AdminPageTitleMenuItem => ResourceManager.GetString("AdminPageTitleMenuItem", Culture);

        internal static string Text_UnitCaption => ResourceManager.GetString("Text_UnitCaption", Culture);

        internal static string Msg_InvalidInsertPointValue => ResourceManager.GetString("Msg_InvalidInsertPointValue", Culture);

        internal static string Msg_InvalidDefaultScale => ResourceManager.GetString("Msg_InvalidDefaultScale", Culture);

        internal static string Msg_InvalidBuffer => ResourceManager.GetString("Msg_InvalidBuffer", Culture);

        internal static string help_PlotAdminPage => ResourceManager.GetString("help_PlotAdminPage", Culture);
    }
}
