using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data;


namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Plot decoration label dialog plugin.
    /// </summary>
    public class PltDecorationLabelDialogPlugin : PltFeatureClassDialogPlugin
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
            // A decoration label reaches its plot only through its parent decoration, whose
            // FID_PARENT_PLOT names the plot base.
            FeatureClass decorationFeatureClass = Document.Connection.FeatureClasses["PLT_PLOT_DECORATION"];
            // Without the decoration class no parent can match, so no scale is available.
            if (null == decorationFeatureClass)
            {
                return null;
            }
            FeatureList parents = currentFeature.ParentFeatures;
            // The first parent of the decoration class wins and later ones are ignored.
            foreach (Feature parent in parents)
            {
                if (parent.FeatureClass.Equals(decorationFeatureClass))
                {
                    return GetParentPlotBase(parent, "FID_PARENT_PLOT");
                }
            }
            return null;
        }

    }
}
