/*
 * Gives typed access to the strings embedded in this assembly under the base name
 * "Autodesk.Map.IM.Chart.Properties.Resources". Every string property reads its key through one
 * shared ResourceManager, which is created on first use, with the culture held in Culture. A null
 * culture lets the lookup follow the current UI culture.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Chart.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Never null, since the getter creates the manager whenever the field is still null.
        /// </summary>
        [NotNull]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's name, or string lookups
                    // throw MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Chart.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // Static, so a culture set here changes every later lookup of every property.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looked up on each read, so a changed Culture takes effect at once; a key absent from the
        /// resources yields null.
        /// </summary>
        internal static string BarChartNeedsTwoColumns { get { return ResourceManager.GetString("BarChartNeedsTwoColumns", resourceCulture); } }

        internal static string ChartWizzardTitle { get { return ResourceManager.GetString("ChartWizzardTitle", resourceCulture); } }

        internal static string MinorStepHasToBeSmallerThanMajor { get { return ResourceManager.GetString("MinorStepHasToBeSmallerThanMajor", resourceCulture); } }

        internal static string PointChartNeedsThreeColumns { get { return ResourceManager.GetString("PointChartNeedsThreeColumns", resourceCulture); } }

        internal static string PreViewLabelBar { get { return ResourceManager.GetString("PreViewLabelBar", resourceCulture); } }

        internal static string PreViewLabelData { get { return ResourceManager.GetString("PreViewLabelData", resourceCulture); } }

        internal static string PreViewLabelPiper { get { return ResourceManager.GetString("PreViewLabelPiper", resourceCulture); } }

        internal static string PreViewLabelPorsche { get { return ResourceManager.GetString("PreViewLabelPorsche", resourceCulture); } }

        internal static string PreViewLabelSlice { get { return ResourceManager.GetString("PreViewLabelSlice", resourceCulture); } }
    }
}
