/*
 * Runs a reachability trace over the electrical topology between a picked start feature and a
 * picked end feature. The user picks from the topology's defining classes plus the cross-section
 * conductor class. Every pick, whether start, end or not-through, passes through
 * GetReasonableFeatureForSelectedFeature, which swaps a cross-section conductor for its
 * conductor's geometry feature. PrepareTracing leaves RequiresEndFeature at its default of true,
 * so the base Execute asks for both features before tracing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Workflow to select electric features from the trace and to show the results
    /// </summary>
    class ElectricTracingWorkflow : SelectFromTraceWorkflow
    {
        #region vars

        /// <summary>
        /// Class found by name; only its ID is used, to recognise cross-section picks.
        /// </summary>
        protected FeatureClass csConductorFc;

        /// <summary>
        /// Classes allowed in the start, end and not-through prompts; built once in the
        /// constructor.
        /// </summary>
        protected List<FeatureClass> expectedFCs;

        #endregion

        #region ctor

        /// <summary>
        /// A missing ElectricHelper instance yields a null topology name, which the base
        /// constructor rejects with ArgumentNullException.
        /// </summary>
        public ElectricTracingWorkflow(TBConnection connection)
            : base(
                connection,
                ElectricHelper.GetInstance(connection) != null ?
                ElectricHelper.GetInstance(connection).ElectricalTopology.Name : null)
        {
            this.csConductorFc = this.connection.FeatureClasses.Get("EL_CS_CONDUCTOR");

            this.expectedFCs = new List<FeatureClass>();
            // Relies on the base constructor having already resolved TopologyToTrace.
            this.expectedFCs.AddRange(TopologyToTrace.DefiningFeatureClasses);
            this.expectedFCs.Add(csConductorFc);
        }

        #endregion

        /// <summary>
        /// Null from a missing result, a missing feature or a cross-section pick without a
        /// conductor makes Execute end before tracing.
        /// </summary>
        internal override Feature SelectStartFeature()
        {
            MapPromptFeatureResult startFeaturePromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeatureFromMap(expectedFCs, null, Properties.Resources.SelectStartFeaturePrompt);
            if (startFeaturePromptResult == null)
            {
                return null;
            }
            if (startFeaturePromptResult.Feature == null)
            {
                return null;
            }

            // its not very nice to check for the fc this way.. but ti'st the only way atm
            return GetReasonableFeatureForSelectedFeature(startFeaturePromptResult.Feature);
        }

        /// <summary>
        /// Called by Execute because RequiresEndFeature stays true here; it applies the same null
        /// rules and cross-section mapping as the start pick.
        /// </summary>
        internal override Feature SelectEndFeature()
        {
            MapPromptFeatureResult endFeaturePromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeatureFromMap(expectedFCs, null, Properties.Resources.SelectEndFeaturePrompt);
            if (endFeaturePromptResult == null)
            {
                return null;
            }
            if (endFeaturePromptResult.Feature == null)
            {
                return null;
            }

            // its not very nice to check for the fc this way.. but ti'st the only way atm
            return GetReasonableFeatureForSelectedFeature(endFeaturePromptResult.Feature);
        }

        internal override FeatureList SelectNotThroughFeatures(out bool escPressed, String prompt)
        {
            MapPromptFeatureListResult notThroughPromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeaturesFromMap(expectedFCs, null, 
                prompt);

            // Esc is recognised only by a Cancel status; selecting nothing is not a cancel.
            escPressed = notThroughPromptResult.Status == MapPromptStatus.Cancel;
            
            FeatureList ntfl = new FeatureList();

            Feature fCrossSection = null;
            if (notThroughPromptResult.FeatureList != null && notThroughPromptResult.FeatureList.Count > 0)
            {
                foreach (Feature f in notThroughPromptResult.FeatureList)
                {
                    // Cross-section picks without a conductor come back null and are skipped, so
                    // an all-unresolvable pick yields an empty list, which Execute treats as no
                    // stops.
                    fCrossSection = GetReasonableFeatureForSelectedFeature(f);
                    if (fCrossSection != null)
                    {
                        ntfl.Add(fCrossSection);
                    }
                }
            }

            return ntfl;
        }

        /// <summary>
        /// Searches in both directions for reachability and does not touch RequiresEndFeature, so
        /// the default end-feature requirement holds.
        /// </summary>
        internal override LogicalTracing PrepareTracing()
        {
            NetworkSearchTemplate st = new NetworkSearchTemplate();
            st.Direction = NetworkSearchTemplate.TraceDirection.Both;
            st.Type = NetworkSearchTemplate.TraceType.Reachability;
            LogicalTracing lt = new LogicalTracing(topologyToTrace, st);
            // Stop features are the not-through picks that Execute registers in
            // TemporaryStopIdStates.
            lt.IncludeStopFeatures = true;
            return lt;
        }

        /// <summary>
        /// returns the a feature that seems more reasonable for a given selected feature.
        /// </summary>
        /// <param name="selectedFeature">selected feature to check</param>
        /// <returns>a reasonable feature</returns>
        /// <remarks>
        /// the 'if' concept is not very nice but it works for now..
        /// </remarks>
        private Feature GetReasonableFeatureForSelectedFeature(Feature selectedFeature)
        {
            // Example: a cross-section conductor pick becomes its conductor's GeomFeature; a
            // feature of any other class is returned as picked.
            if (selectedFeature.FeatureClass.ID == this.csConductorFc.ID)
            {
                CrossSectionConductor crossSection = new CrossSectionConductor(selectedFeature);
                IConductor conductor = crossSection.GetConductor();
                // Null tells the callers to drop this pick or end the workflow.
                if (conductor == null)
                {
                    return null;
                }
                else
                {
                    return conductor.GeomFeature;
                }
            }
            else
            {
                return selectedFeature;
            }
        }
    }
}
