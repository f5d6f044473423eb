/*
 * Runs a reachability trace over the structure topology between a picked start feature and a
 * picked end feature. Picks are limited to the topology's defining classes and are used as picked,
 * with no cross-section mapping. RequiresEndFeature keeps its default of true, so the base Execute
 * asks for both features. Before each not-through prompt under ArcGIS, the existing highlight is
 * cleared, so the user picks on an unmarked map.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Workflow to select structural features from the trace and to show the results
    /// </summary>
    class StructuralTracingWorkflow : SelectFromTraceWorkflow
    {
        #region vars

        protected List<FeatureClass> expectedFCs;

        #endregion

        #region ctor
        /// <summary>
        /// The topology name comes from ElectricHelper's StructureTopology.
        /// </summary>
        public StructuralTracingWorkflow(TBConnection connection)
            : base(connection, ElectricHelper.GetInstance(connection).StructureTopology.Name)
        {
            expectedFCs = new List<FeatureClass>();
            this.expectedFCs.AddRange(TopologyToTrace.DefiningFeatureClasses);

        }

        #endregion

        internal override Feature SelectStartFeature()
        {
            MapPromptFeatureResult startFeaturePromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeatureFromMap(expectedFCs, null, Properties.Resources.SelectStartFeaturePrompt);
            if (startFeaturePromptResult == null)
            {
                return null;
            }
            // A prompt result without a feature returns null here, which makes Execute end.
            return startFeaturePromptResult.Feature;
        }

        internal override Feature SelectEndFeature()
        {
            MapPromptFeatureResult endFeaturePromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeatureFromMap(expectedFCs, null, Properties.Resources.SelectEndFeaturePrompt);
            if (endFeaturePromptResult == null)
            {
                return null;
            }
            return endFeaturePromptResult.Feature;
        }

        internal override FeatureList SelectNotThroughFeatures(out bool escPressed, String prompt)
        {
            // Unhighlighting only happens when a document with an application object exists and
            // ArcGIS is the running product.
            Document doc = this.connection.GetDocument();
            if (doc != null && doc.ApplicationObject != null)
            {
                if (ProductInfo.CurrentlyRunning == Product.ArcGIS)
                {
                    ElectricHelper.GetInstance(this.connection).UnhighlightFeatures();
                }
            }
            MapPromptFeatureListResult notThroughPromptResult =
                ElectricHelper.GetInstance(this.connection).SelectFeaturesFromMap(expectedFCs, null,
                prompt);

            escPressed = notThroughPromptResult.Status == MapPromptStatus.Cancel;
            // Returned unchanged; a null or empty list means no stops at first and ends Execute's
            // loop in later rounds.
            return notThroughPromptResult.FeatureList;
        }

        /// <summary>
        /// Uses the same two-way reachability settings as the electrical workflows.
        /// </summary>
        internal override LogicalTracing PrepareTracing()
        {
            NetworkSearchTemplate st = new NetworkSearchTemplate();
            st.Direction = NetworkSearchTemplate.TraceDirection.Both;
            st.Type = NetworkSearchTemplate.TraceType.Reachability;
            LogicalTracing lt = new LogicalTracing(topologyToTrace, st);
            lt.IncludeStopFeatures = true;
            return lt;
        }
    }
}
