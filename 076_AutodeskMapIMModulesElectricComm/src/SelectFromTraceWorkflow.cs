/*
 * Drives an interactive trace over one logical topology and lets the user refine it round by
 * round. The constructor resolves the topology by name and fails fast on a bad connection or name.
 * Execute calls the subclass hooks in a fixed order: PrepareTracing, then the start pick, then the
 * end pick only when RequiresEndFeature is set, then the not-through pick. It then loops: trace,
 * store and highlight the result, and ask for new not-through features, which replace the previous
 * stops. An empty pick ends the loop and keeps TracedFeatures; Esc clears it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Workflow to select features from the trace and to show the results
    /// </summary>
    abstract class SelectFromTraceWorkflow
    {
        #region private vars

        /// <summary>
        /// Defaults to true; a subclass may clear it in PrepareTracing before Execute reads it.
        /// </summary>
        private bool requiresEndFeature = true;

        protected TBConnection connection;
        protected Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topologyToTrace;
        /// <summary>
        /// Null until a trace succeeds; set to null again when the user presses Esc after a trace.
        /// </summary>
        private IList<Feature> tracedFeatures;

        #endregion

        #region ctors

        public SelectFromTraceWorkflow(TBConnection connection, string topologyToTrace)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (String.IsNullOrEmpty(topologyToTrace))
            {
                throw new ArgumentNullException("topologyToTrace");
            }

            this.connection = connection;

            // A topology of another kind makes the cast yield null, which leads to the
            // ArgumentException below.
            this.topologyToTrace = this.connection.Topologies[topologyToTrace] as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

            if (this.topologyToTrace == null)
            {
                throw new ArgumentException(
                    String.Format(Properties.Resources.InvalidTopology, topologyToTrace),
                    "topologyToTrace");
            }

        }

        #endregion

        /// <summary>
        /// Executes the workflow
        /// </summary>
        public void Execute()
        {
            // Runs first so that a subclass can change RequiresEndFeature before it is read.
            LogicalTracing lt = this.PrepareTracing();
            if (lt == null)
            {
                return;
            }

            #region determine features from user

            Feature startFeature = this.SelectStartFeature();
            if (startFeature == null)
            {
                return;
            }
            Feature[] startFeatures = { startFeature };

            Feature[] endFeatures = null;
            if (this.RequiresEndFeature)
            {
                Feature endFeature = this.SelectEndFeature();
                if (endFeature == null)
                {
                    return;
                }
                endFeatures = new[] { endFeature };
            }
            else
            {
                // An empty array, not null, is passed to Trace when no end feature is needed.
                endFeatures = new Feature[0];
            }

            bool escPressed;
            FeatureList notThroughFeatures = this.SelectNotThroughFeatures(out escPressed, Properties.Resources.SelectNotThroughFeaturesPrompt);
            // Esc on the first prompt ends the workflow before any trace runs.
            if (escPressed)
            {
                return;
            }

            if (notThroughFeatures != null && notThroughFeatures.Count > 0)
            {
                foreach (Feature notThroughFeature in notThroughFeatures)
                {
                    // Each not-through feature is registered by its FID as a stop item for the
                    // first trace.
                    lt.TemporaryStopIdStates.Add(notThroughFeature.FID, TemporaryStopType.IsStopItem);
                }
            }
            #endregion

            bool done = false;

            // Disposes the tracing object on each return inside the loop.
            using (lt)
            {
                while (!done)
                {
                    TracingResult tracResult;
                    // On failure the user is told and the workflow ends; TracedFeatures keeps
                    // whatever an earlier round stored.
                    if (!lt.Trace(startFeatures, endFeatures, out tracResult))
                    {
                        ElectricHelper.GetInstance(this.connection).ShowMessageToUser(Properties.Resources.TracingCouldNotFindEndFeature, false);
                        return;
                    }
                    
                    //Convert tracingresult in featurelist
                    this.tracedFeatures = lt.ConvertTracingResult(tracResult);

                    //Highlight the traced features
                    ElectricHelper.GetInstance(this.connection).HighlightFeatures(this.tracedFeatures);

                    // determine not through features
                    notThroughFeatures = this.SelectNotThroughFeatures(out escPressed, Properties.Resources.SelectNotThroughFeaturesPromptContinue);

                    // Esc after a trace discards the result, so TracedFeatures reads null
                    // afterwards.
                    if (escPressed)
                    {
                        tracedFeatures = null;
                        return;
                    }
                    
                    // Picking nothing ends the workflow with the last trace still in
                    // TracedFeatures.
                    if (notThroughFeatures == null || notThroughFeatures.Count == 0)
                    {
                        done = true;
                        return;
                    }

                    // Stops are replaced, not accumulated: if round one stopped at A and round two
                    // picks B, the next trace stops only at B.
                    lt.TemporaryStopIdStates.Clear();

                    if (notThroughFeatures != null && notThroughFeatures.Count > 0)
                    {
                        foreach (Feature notThroughFeature in notThroughFeatures)
                        {
                            lt.TemporaryStopIdStates.Add(notThroughFeature.FID, TemporaryStopType.IsStopItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the start feature
        /// </summary>
        /// <returns></returns>
        internal abstract Feature SelectStartFeature();

        /// <summary>
        /// Selects the end feature
        /// </summary>
        /// <returns></returns>
        internal abstract Feature SelectEndFeature();

        /// <summary>
        /// Selectes the NotThrough Features
        /// </summary>
        /// <param name="escPressed"></param>
        /// <param name="prompt">The prompt the user sees</param>
        /// <returns></returns>
        internal abstract FeatureList SelectNotThroughFeatures(out bool escPressed, String prompt);

        internal abstract LogicalTracing PrepareTracing();

        /// <summary>
        /// The topology resolved by the constructor; subclasses read it to build their class lists.
        /// </summary>
        public Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology TopologyToTrace
        {
            get 
            {
                return this.topologyToTrace;
            }
        }

        /// <summary>
        /// Result of the last completed trace; read after Execute returns.
        /// </summary>
        public IList<Feature> TracedFeatures
        {
            get
            {
                return this.tracedFeatures;
            }
        }

        /// <summary>
        /// Read by Execute after PrepareTracing to decide whether to ask for an end feature.
        /// </summary>
        public bool RequiresEndFeature
        {
            get
            {
                return this.requiresEndFeature;
            }
            set
            {
                this.requiresEndFeature = value;
            }
        }
    }
}
