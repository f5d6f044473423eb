using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;


namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Plot scale bar dialog plugin.
    /// </summary>
    public class PltScalebarDialogPlugin : PltFeatureClassDialogPlugin
    {
        /// <summary>
        /// Resolves the plot base to which to use to determine the scale for evaluating reference scale dependent symbology.
        /// </summary>
        /// <param name="currentFeature">
        /// The currently loaded feature.
        /// </param>
        /// <returns>
        /// The plot base.
        /// </returns>
        protected override IPlotBase ResolvePlotBase([NotNull] Feature currentFeature)
        {
            // The owning plot or template is looked up through this record's FID_PARENT_PLOT
            // field, and its scale drives the scale bar's reference-scale dependent symbols.
            return GetParentPlotBase(currentFeature, "FID_PARENT_PLOT");
        }
    }
}
