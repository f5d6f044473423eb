/*
 * Version 1.0.1 step that attaches the SetFixedPosition_AIU rule to seven plot element classes:
 * table, decoration table, decoration, image, legend, north arrow and scale bar. It always applies
 * and changes no columns; all its work is in UpdateStructure.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data
{
    public class Version10001 : DocumentStructureUpdateVersionBase
    {

        #region Properties

        public override VersionNumber Version => new VersionNumber(1, 0, 1);


        public override string Commentary => Resources.Version10001Description;

        /// <summary>
        /// Always true, so the step runs whenever the updater reaches it.
        /// </summary>
        public override bool UpdateCondition => true;

        #endregion  Properties

        #region Methods

        public override void UpdateStructure()
        {
            // One FeatureRules instance serves every registration; classes are found with
            // GetFeatureClass here, not through the connection's FeatureClasses collection as in
            // the 1.0.0 step.
            var featureRules = new FeatureRules.FeatureRules();

            // Table 
            var tableClass = GetFeatureClass("PLT_PLOT_TBL");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, tableClass);

            // Decoration Table 
            var decTableClass = GetFeatureClass("PLT_PLOT_DECORATION_TBL");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, decTableClass);

            // Decoration 
            var decClass = GetFeatureClass("PLT_PLOT_DECORATION");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, decClass);

            // Image 
            var imageClass = GetFeatureClass("PLT_PLOT_IMAGE");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, imageClass);

            // Legend 
            var legendClass = GetFeatureClass("PLT_PLOT_LEGEND");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, legendClass);

            // North arrow 
            var northArrowClass = GetFeatureClass("PLT_PLOT_NA");
            AddFeatureRule(featureRules.SetFixedPosition_AIU, northArrowClass);

            // Scale bar 
            var scaleBarClass = GetFeatureClass("PLT_PLOT_SCALEBAR");
            // The plot and map placeholder classes do not get this rule.
            AddFeatureRule(featureRules.SetFixedPosition_AIU, scaleBarClass);
        }

        #endregion  Methods

    }
}
