/*
 * Defines the baseline 1.0.0 step of the plotting data model, whose structure update does nothing
 * and whose real work happens in RunPostInit. That method attaches feature rules to the plot
 * class, the map placeholder class and six template element classes, resets the connection's rule
 * bases, then gives the three protection rules parent class and field names per class. It finishes
 * by checking that exactly one root plot group exists, creating it when none is found and failing
 * the update when more than one is found.
 */
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Plot.Data.FeatureRules;
using Autodesk.Map.IM.Plot.Data.Properties;
using Autodesk.Map.IM.Plot.Data.Model;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Plot.Data
{
    public class Version10000 : DocumentStructureUpdateVersionBase, IVersionUpdatePostStep
    {
        /// <summary>
        /// Left empty: this step changes no structure itself, all setup is done in RunPostInit.
        /// </summary>
        public override void UpdateStructure()
        {
        }

        public override VersionNumber Version => new VersionNumber(1, 0, 0);

       

        public override string Commentary => Resources.DataModelCommentary;

        /// <summary>
        /// The step always applies; no database state is checked before it runs.
        /// </summary>
        public override bool UpdateCondition => true;


        

        /// <summary>
        /// Virtual so that a provider-specific subclass can run this setup first and then adjust
        /// further items, as Version10000SqlServer does for the scale label.
        /// </summary>
        public virtual void RunPostInit()
        {
            // A single FeatureRules instance supplies all rule methods registered in this step.
            var featureRules = new FeatureRules.FeatureRules();

            // PLOT class
            var mapPlanClass = TBConnection.FeatureClasses["PLT_PLOT"];
            // The plot class receives only these two rules, and neither is given rule parameters
            // below.
            AddFeatureRule(featureRules.ValidatePlot_BIU, mapPlanClass);
            AddFeatureRule(featureRules.CreateMainPlotCover_AIU, mapPlanClass);


            // Map placeholder class
            var modelInstClass = TBConnection.FeatureClasses["PLT_PLOT_MAP"];
            // The map placeholder class gets seven rules, the most of any class here, including
            // the three template-instance protection rules that are parameterized further down.
            AddFeatureRule(featureRules.ValidateMapPlaceHolder_BIU, modelInstClass);
            AddFeatureRule(featureRules.MoveModelInsertionPoint_AIU, modelInstClass);
            AddFeatureRule(featureRules.UpdatePlotCover_BD, modelInstClass);
            AddFeatureRule(featureRules.UpdatePlotCover_AD, modelInstClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, modelInstClass);
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, modelInstClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, modelInstClass);


            // Table 
            var tableClass = TBConnection.FeatureClasses["PLT_PLOT_TBL"];
            // Each of the six template element classes from here on gets the same three protection
            // rules, and every one of them is given parameters after the reset.
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, tableClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, tableClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, tableClass);

            // Decoration Table 
            var decTableClass = TBConnection.FeatureClasses["PLT_PLOT_DECORATION_TBL"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, decTableClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, decTableClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, decTableClass);

            // Decoration 
            var decClass = TBConnection.FeatureClasses["PLT_PLOT_DECORATION"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, decClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, decClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, decClass);

            // Image 
            var imageClass = TBConnection.FeatureClasses["PLT_PLOT_IMAGE"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, imageClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, imageClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, imageClass);

            // Legend 
            var legendClass = TBConnection.FeatureClasses["PLT_PLOT_LEGEND"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, legendClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, legendClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, legendClass);

            // North arrow 
            var northArrowClass = TBConnection.FeatureClasses["PLT_PLOT_NA"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, northArrowClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, northArrowClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, northArrowClass);

            // Scale bar 
            var scaleBarClass = TBConnection.FeatureClasses["PLT_PLOT_SCALEBAR"];
            AddFeatureRule(featureRules.PreventInsertOnTemlateInstances_BI, scaleBarClass);
            AddFeatureRule(featureRules.PreventDeleteOnTemlateInstances_BD, scaleBarClass);
            AddFeatureRule(featureRules.PreventEditGeometryOnTemlateInstances_BU, scaleBarClass);

            // The reset comes after every AddFeatureRule call and before every
            // DefineRuleParameters call; keep new registrations above it and new parameters below
            // it.
            TBConnection.RuleBases.Reset();

            // Each call pairs a rule and a class with a parent class name and a field name, here
            // PLT_PLOT and FID_PARENT_PLOT; the same pair is used for the placeholder, decoration,
            // image, legend, north arrow and scale bar classes.
            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, modelInstClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, modelInstClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, modelInstClass, "PLT_PLOT", "FID_PARENT_PLOT");

            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, decClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, decClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, decClass, "PLT_PLOT", "FID_PARENT_PLOT");

            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, imageClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, imageClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, imageClass, "PLT_PLOT", "FID_PARENT_PLOT");

            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, legendClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, legendClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, legendClass, "PLT_PLOT", "FID_PARENT_PLOT");

            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, northArrowClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, northArrowClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, northArrowClass, "PLT_PLOT", "FID_PARENT_PLOT");

            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, scaleBarClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, scaleBarClass, "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, scaleBarClass, "PLT_PLOT", "FID_PARENT_PLOT");

            // The table class uses PLT_PLOT with FID_PARENT instead of FID_PARENT_PLOT.
            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, tableClass, "PLT_PLOT", "FID_PARENT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, tableClass, "PLT_PLOT", "FID_PARENT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, tableClass, "PLT_PLOT", "FID_PARENT");

            // The decoration table passes two class and field pairs in this order:
            // PLT_PLOT_DECORATION with FID_PARENT, then PLT_PLOT with FID_PARENT_PLOT.
            VersionUtils.DefineRuleParameters(featureRules.PreventInsertOnTemlateInstances_BI, decTableClass, "PLT_PLOT_DECORATION", "FID_PARENT", "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventDeleteOnTemlateInstances_BD, decTableClass, "PLT_PLOT_DECORATION", "FID_PARENT", "PLT_PLOT", "FID_PARENT_PLOT");
            VersionUtils.DefineRuleParameters(featureRules.PreventEditGeometryOnTemlateInstances_BU, decTableClass, "PLT_PLOT_DECORATION", "FID_PARENT", "PLT_PLOT", "FID_PARENT_PLOT");

            // A null result is handled like an empty one: either leads to creating the root group.
            var rootGroup = PlotGroup.GetRootGroupFeatures(TBConnection);
            if (rootGroup == null || rootGroup.Count == 0)
            {
                try
                {
                    // Creation errors become StructureUpdateException so the update stops with a
                    // readable message: UpdateFailedException gives the root-not-created text, a
                    // duplicate root gives the duplicate-root text.
                    PlotGroup.CreateRootGroup(TBConnection);
                }
                catch (UpdateFailedException)
                {
                    throw new StructureUpdateException(Resources.MsgRootGroupNotCreated);
                }
                catch (LibraryItemRootDuplicateException)
                {
                    throw new StructureUpdateException(Resources.MsgDuplicateRootGroup("8CBD951E-A6CE-4CE7-86DB-C89D4005EB28"));
                }
            }
            else if (rootGroup.Count > 1)
            {
                // More than one root group is not repaired here; the step throws the same
                // duplicate message as a duplicate found during creation.
                throw new StructureUpdateException(Resources.MsgDuplicateRootGroup("8CBD951E-A6CE-4CE7-86DB-C89D4005EB28"));
            }


        }
    }
}
