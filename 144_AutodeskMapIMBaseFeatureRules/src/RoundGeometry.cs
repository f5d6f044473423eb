/*
 * Rounds feature geometry coordinates to a configured number of decimals before insert or update.
 * Before rounding, it keeps an unrounded copy on the event arguments. The static
 * TryGetOriginalGeometry reads that copy back from the same FeatureCancelEventArgs, which works
 * only after the rounding rule has run on them.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// This rule plug in contains a rule to round geometry coordinates.
    /// </summary>
    public class RoundGeometry : ServerSideReplacement
    {

        private const string RuleVersion = "8.00.08";

        /// <summary>
        /// A private identity object serves as the key, so only this class can store or read the
        /// unrounded copy in the event arguments.
        /// </summary>
        private static readonly object unRoundedGeometryKey = new object();

        #region InAndUpdate

        /// <summary>
        /// FixedRuleDefId 25 lets ServerSideReplacement.GetRules drop this rule when the database
        /// rule definition with that id is not marked ClientSide.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(39, "Round geometry", "descrRoundGeometry",
            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, RuleVersion, Column = "GEOM",
            IsDefaultRule = true, FixedRuleDefId = 25)]
        [RuleParameter(1, "number of decimals to round", DefaultValue = "3")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        [RuleFeatureClassType(FeatureClassType.Basic)]
        [RuleFeatureClassType(FeatureClassType.Label)]
        [RuleFeatureClassType(FeatureClassType.CompoundLineString)]
        private void RoundGeometry_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Extract parameters out of input array and validate them.
            int parameter = ParseIntParameterValue(parameters, 0, 3);

            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                if (feature == null)
                {
                    continue;
                }

                Geometry geom = feature.Geometry;
                if (geom == null)
                {
                    continue;
                }

                // The clone must be stored before RoundGeometry changes the geometry in place,
                // otherwise only rounded coordinates would remain; the decimals count falls back
                // to 3 when the parameter is missing or not an integer.
                args.SetValue(unRoundedGeometryKey, geom.Clone());
                geom.RoundGeometry(parameter);
            }
        }

        public static bool TryGetOriginalGeometry(FeatureCancelEventArgs e, out Geometry geometry)
        {
            if (e == null)
            {
                // A null argument is rejected outright rather than reported as a missing geometry.
                throw new ArgumentNullException();
            }

            object rawGeometry;
            // Returns false when the rounding rule skipped the feature for a null feature or
            // geometry, or never ran on these arguments.
            if (e.TryGetValue(unRoundedGeometryKey, out rawGeometry))
            {
                geometry = (Geometry) rawGeometry;
                return true;
            }

            geometry = null;
            return false;
        }

        #endregion
    }
}
