/*
 * Runs a reachability trace over the electrical topology that starts from one picked feature and
 * has no end feature. The constructor builds the list of feature classes the user may pick: the
 * topology's defining classes plus the cross-section conductor class. Start and not-through picks
 * both go through GetReasonableFeatureForSelectedFeature, which replaces a cross-section conductor
 * pick with its conductor's geometry feature. PrepareTracing clears RequiresEndFeature, and the
 * base Execute calls it before it reads that flag, so Execute skips SelectEndFeature for this
 * workflow.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Workflow for electric circuit tracing without an end feature
    /// </summary>
    class CircuitTracingWorkflow : SelectFromTraceWorkflow
    {
        #region vars

        /// <summary>
        /// Class looked up by name in the constructor; only its ID is used, compared against each
        /// picked feature's class ID to detect cross-section picks.
        /// </summary>
        protected FeatureClass csConductorFc;

        /// <summary>
        /// Classes offered to every map selection prompt; filled once in the constructor.
        /// </summary>
        protected List<FeatureClass> expectedFCs;

        #endregion

        #region ctor

        /// <summary>
        /// When ElectricHelper has no instance for the connection, a null topology name is passed
        /// on and the base constructor throws ArgumentNullException.
        /// </summary>
        public CircuitTracingWorkflow(TBConnection connection)
            : base(
                connection,
                ElectricHelper.GetInstance(connection) != null ?
                ElectricHelper.GetInstance(connection).ElectricalTopology.Name : null)
        {
            this.csConductorFc = this.connection.FeatureClasses.Get("EL_CS_CONDUCTOR");

            this.expectedFCs = new List<FeatureClass>();
            // TopologyToTrace is already set here because the base constructor resolved it from
            // the topology name.
            this.expectedFCs.AddRange(TopologyToTrace.DefiningFeatureClasses);
            this.expectedFCs.Add(csConductorFc);
        }

        #endregion

        /// <summary>
        /// Returns null when the prompt gives no result or no feature, or when a cross-section pick
        /// has no conductor; Execute stops on any of these.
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
        /// No end feature exists for this workflow; with RequiresEndFeature cleared by
        /// PrepareTracing, Execute does not call this.
        /// </summary>
        internal override Feature SelectEndFeature()
        {
            return null;
        }

        internal override FeatureList SelectNotThroughFeatures(out bool escPressed, String prompt)
        {
            MapPromptFeatureListResult notThroughPromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeaturesFromMap(expectedFCs, null,
                prompt);

            // Only a Cancel status counts as Esc; an empty pick is a normal result.
            escPressed = notThroughPromptResult.Status == MapPromptStatus.Cancel;

            FeatureList ntfl = new FeatureList();

            Feature fCrossSection = null;
            if (notThroughPromptResult.FeatureList != null && notThroughPromptResult.FeatureList.Count > 0)
            {
                foreach (Feature f in notThroughPromptResult.FeatureList)
                {
                    // A cross-section pick whose conductor cannot be found maps to null and is
                    // dropped, so the list may be shorter than the pick or empty.
                    fCrossSection = GetReasonableFeatureForSelectedFeature(f);
                    if (fCrossSection != null)
                    {
                        ntfl.Add(fCrossSection);
                    }
                }
            }

            return ntfl;
        }

        internal override LogicalTracing PrepareTracing()
        {
            NetworkSearchTemplate st = new NetworkSearchTemplate();
            st.Direction = NetworkSearchTemplate.TraceDirection.Both;
            st.Type = NetworkSearchTemplate.TraceType.Reachability;
            // Must be set here, because Execute reads RequiresEndFeature only after PrepareTracing
            // returns.
            this.RequiresEndFeature = false;
            LogicalTracing lt = new LogicalTracing(topologyToTrace, st);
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
            // Example: picking a cross-section conductor returns its conductor's GeomFeature;
            // picking any other class returns the same feature unchanged.
            if (selectedFeature.FeatureClass.ID == this.csConductorFc.ID)
            {
                CrossSectionConductor crossSection = new CrossSectionConductor(selectedFeature);
                IConductor conductor = crossSection.GetConductor();
                // A null result here tells both callers to drop the pick.
                if (conductor != null)
                {
                    return conductor.GeomFeature;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return selectedFeature;
            }
        }
    }
}
