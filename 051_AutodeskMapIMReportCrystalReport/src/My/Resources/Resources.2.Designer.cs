using System.Globalization;
using System.Resources;

namespace Autodesk.Map.IM.Report.CrystalReports10.My.Resources
{
    internal sealed class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Autodesk.Map.IM.Report.CrystalReports10.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string doesNot => ResourceManager.GetString("doesNot", Culture);
        internal static string errorFileNotFound => ResourceManager.GetString("errorFileNotFound", Culture);
        internal static string errorSAPCrystalEngineNotInstalled => ResourceManager.GetString("errorSAPCrystalEngineNotInstalled", Culture);
        internal static string errorTopobaseReportCrystalReports10 => ResourceManager.GetString("errorTopobaseReportCrystalReports10", Culture);
        internal static string msgDatabaseNotSupported => ResourceManager.GetString("msgDatabaseNotSupported", Culture);
        internal static string msgOnlyEnterpriseSupported => ResourceManager.GetString("msgOnlyEnterpriseSupported", Culture);
        internal static string msgReportError => ResourceManager.GetString("msgReportError", Culture);
        internal static string reportNameExists => ResourceManager.GetString("reportNameExists", Culture);
    }
}
