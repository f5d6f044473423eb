/*
 * Gives the report's text by key from the embedded resource set, with a resource manager created
 * on first use. No culture is passed, so each lookup uses the current UI culture.
 */
namespace Autodesk.Map.IM.Report.Default.My.Resources
{
    /// <summary>
    /// The report's strings (Resources.resx beside this file), as Report.cs reads them.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The check is not locked, so concurrent first calls may each create a manager,
                // and the last assignment is kept.
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Report.Default.My.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// GetString returns null when the key is missing.
        /// </summary>
        internal static string Information => ResourceManager.GetString("Information");

        internal static string NoPrintersAreInstalled => ResourceManager.GetString("NoPrintersAreInstalled");

        internal static string ReportTextDefault => ResourceManager.GetString("ReportTextDefault");
    }
}
