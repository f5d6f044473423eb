namespace Autodesk.Takeoff.Plugin.GAEB.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The plug-in's strings, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Autodesk.Takeoff.Plugin.GAEB.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string STR_TEMPLATEEXPORTERNAME
        {
            get { return ResourceManager.GetString("STR_TEMPLATEEXPORTERNAME", Culture); }
        }

        internal static string STR_TEMPLATEEXPORTEREXTENSION
        {
            get { return ResourceManager.GetString("STR_TEMPLATEEXPORTEREXTENSION", Culture); }
        }

        internal static string STR_TEMPLATEEXPORTERDESC
        {
            get { return ResourceManager.GetString("STR_TEMPLATEEXPORTERDESC", Culture); }
        }

        internal static string STR_TEMPLATEIMPORTERNAME
        {
            get { return ResourceManager.GetString("STR_TEMPLATEIMPORTERNAME", Culture); }
        }

        internal static string STR_WORKBOOKEXPORTERNAME
        {
            get { return ResourceManager.GetString("STR_WORKBOOKEXPORTERNAME", Culture); }
        }

        internal static string STR_WORKBOOKEXPORTEREXTENSION
        {
            get { return ResourceManager.GetString("STR_WORKBOOKEXPORTEREXTENSION", Culture); }
        }

        internal static string STR_WORKBOOKEXPORTERDESC
        {
            get { return ResourceManager.GetString("STR_WORKBOOKEXPORTERDESC", Culture); }
        }
    }
}
