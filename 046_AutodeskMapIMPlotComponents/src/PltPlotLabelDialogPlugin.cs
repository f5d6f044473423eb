using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;


namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Plot label dialog plugin.
    /// </summary>
    public class PltPlotLabelDialogPlugin : PltFeatureClassDialogPlugin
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
            // Plot labels name their owner in FID_PARENT, not FID_PARENT_PLOT like the other
            // layout elements, so keep this field name when copying from the sibling plugins.
            return GetParentPlotBase(currentFeature, "FID_PARENT");
        }
    }
}
