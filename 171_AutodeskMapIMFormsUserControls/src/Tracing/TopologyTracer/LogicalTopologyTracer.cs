using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Utilities;
using LogicalNetworkTracing = Autodesk.Map.IM.LogicalTopology.Tracing.LogicalTracing;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.TopologyTracer
{
    /// <summary>
    /// Implements a tracer for network features with logical connectivity.
    /// </summary>
    public class LogicalTopologyTracer : ITopologyTracer
    {
        /// <summary>
        /// Stores the principal model the tracer is working with.
        /// </summary>
        private AbstractTracingController abstractTracingController;

        /// <summary>
        /// Stores the network to trace.
        /// </summary>
        private Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology;

        /// <summary>
        /// Stores the tracing parameters.
        /// </summary>
        private ITracingContainerData tracingContainerData;

        /// <summary>
        /// Stores the initial network search template settings.
        /// </summary>
        private NetworkSearchTemplate originalNetworkSearchTemplate;

        /// <summary>
        /// Stores an individual copy of the network search template.
        /// </summary>
        private NetworkSearchTemplate temporaryNetworkSearchTemplate;

        /// <summary>
        /// Stores results with geometry features.
        /// </summary>
        private readonly IList<Feature> resultFeaturesGeometry = new List<Feature>();

        /// <summary>
        /// Stores results with attributes.
        /// </summary>
        private readonly IList<Feature> resultFeaturesAttribute = new List<Feature>();

        /// <summary>
        /// Stores whether the trace operation should be aborted or not.
        /// </summary>
        private bool abortTracing = false;

        /// <summary>
        /// Filters the result features. This function is called when the results are 
        /// generated and can be used to augument or filter the tracing results, e.g. 
        /// if logical and geometrical feature tuples should be generated, if not connected 
        /// features should be added or if features of a specific class should be removed.
        /// </summary>
        /// <value>The result feature filter.</value>
        public event TracingResultFilterEventHandler OnTracingResultFeatureChanged;

        /// <summary>
        /// Traces the topology.
        /// </summary>
        /// <param name="abstractTracingController">The data abstractTracingController object.</param>
        /// <param name="tracingResultFeatures">This will return the features created by the trace.</param>
        /// <param name="originalTracingResult">This will return the unconverted result of the trace.</param>
        public void Trace(
            AbstractTracingController abstractTracingController,
            out System.Collections.Generic.IList<Feature> tracingResultFeatures, out Autodesk.Map.IM.Tracing.TracingResult originalTracingResult)
        {
            if (abstractTracingController == null)
            {
                throw new System.ArgumentNullException(nameof(abstractTracingController));
            }

            if (abstractTracingController.TracingContainerData == null)
            {
                throw new System.ArgumentException("abstractTracingController.TracingContainerData");
            }

            if (abstractTracingController.Topology == null)
            {
                throw new System.ArgumentException("abstractTracingController.Topology");
            }

            if (abstractTracingController.TracingContainerData.SelectedNetworkSearchTemplate == null)
            {
                throw new System.ArgumentException("abstractTracingController.TracingContainerData.SelectedNetworkSearchTemplate");
            }

            // Reset first, so a StopTracing call left over from an earlier trace does not cancel
            // this one.
            abortTracing = false;
            this.abstractTracingController = abstractTracingController;
            this.tracingContainerData = this.AbstractTracingController.TracingContainerData;
            this.logicalTopology = (Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)this.AbstractTracingController.Topology;
            // The selected template itself is not changed. Direction and stop conditions go into
            // the clone made below.
            this.originalNetworkSearchTemplate = this.TracingContainerData.SelectedNetworkSearchTemplate;

            // clear old results
            resultFeaturesGeometry.Clear();
            resultFeaturesAttribute.Clear();
            // Both result lists belong to this tracer and are reused by every call, so results of
            // the previous trace are gone from here on.
            originalTracingResult = null;

            // clone the template
            this.temporaryNetworkSearchTemplate = OriginalNetworkSearchTemplate.Clone();

            // set the direction from GUI
            if (tracingContainerData.TraceDirection != TemporaryNetworkSearchTemplate.Direction)
            {
                // Written only when the chosen direction differs from the template's own.
                TemporaryNetworkSearchTemplate.Direction = tracingContainerData.TraceDirection;
            }

            // add conditions to stop at
            AddUserStopConditionsToTemplate(TemporaryNetworkSearchTemplate);

            // execute the trace
            TracingAlgorithm.IsCancelRequested isCancelRequested = this.ShouldTracingAbort;
            // The algorithm polls ShouldTracingAbort through this delegate, which is how
            // StopTracing reaches a running trace. The using block disposes the tracing object on
            // every path, including the rethrows below.
            using (LogicalNetworkTracing logicalTracing = new LogicalNetworkTracing(
                this.LogicalTopology,
                this.TemporaryNetworkSearchTemplate,
                isCancelRequested))
            {
                try
                {
                    Autodesk.Map.IM.Tracing.TracingResult tracingResult;

                    if (this.TracingContainerData.StopFeatures != null)
                    {
                        foreach (Feature feature in this.TracingContainerData.StopFeatures)
                        {
                            logicalTracing.TemporaryStopIdStates[feature.FID] =
                                Autodesk.Map.IM.Tracing.TemporaryStopType.IsStopItem;
                        }
                    }

                    // This runs after the stop-feature loop, so a feature that is both a start and
                    // a stop feature ends as STOP_AT_FEATURE when IncludeStopFeatures is set.
                    logicalTracing.IncludeStopFeatures = this.TracingContainerData.IncludeStopFeatures;
                    if (logicalTracing.IncludeStopFeatures)
                    {
                        // StartFeatures must not be null on this path.
                        foreach (Feature feature in this.TracingContainerData.StartFeatures)
                        {
                            logicalTracing.TemporaryStopIdStates[feature.FID] =
                                Autodesk.Map.IM.Tracing.TemporaryStopType.NoStopItem;
                        }
                    }

                    // A false return leaves both result lists empty and originalTracingResult
                    // null.
                    if (logicalTracing.Trace(this.TracingContainerData.StartFeatures, this.TracingContainerData.EndFeatures, out tracingResult))
                    {
                        // Checked again after the trace returns: a cancelled trace stores no
                        // result, even if the algorithm finished.
                        if (!this.ShouldTracingAbort())
                        {
                            originalTracingResult = tracingResult;

                            ICollection<Feature> renderableResult = logicalTracing.ConvertTracingResult(tracingResult);

                            // finally trigger the filter event
                            if (null != this.OnTracingResultFeatureChanged)
                            {
                                // The filter may replace the collection, and its return value is
                                // used as is. It must therefore not return null.
                                renderableResult = this.OnTracingResultFeatureChanged(this, renderableResult);
                            }

                            // Without a utility model the same feature goes into both lists, so
                            // each index of the two lists refers to the same feature.
                            if (null == this.AbstractTracingController.UtilityModel)
                            {
                                foreach (Feature feature in renderableResult)
                                {
                                    resultFeaturesGeometry.Add(feature);
                                    resultFeaturesAttribute.Add(feature);
                                }
                            }
                            else
                            {
                                CreateUtilityModelResult(renderableResult);
                            }
                        }
                    }
                }
                catch (ConnectionsNotSupportedException exception)
                {
                    // The feature named by the error is added to the geometry list before
                    // rethrowing, so ShowTracingErrorMessage can highlight it next to the message.
                    Feature feature = logicalTracing.GetFeatureFor(exception.Id);
                    if (null != feature)
                    {
                        resultFeaturesGeometry.Add(feature);
                    }

                    throw;
                }
                catch (NegativeCostsNotSupportedException exception)
                {
                    // Same as above, for the feature that has negative costs.
                    Feature feature = logicalTracing.GetFeatureFor(exception.Id);
                    if (null != feature)
                    {
                        resultFeaturesGeometry.Add(feature);
                    }

                    throw;
                }
            }

            // The caller gets the tracer's own list, not a copy, and the next Trace call clears
            // it. When an exception escapes, this assignment is not reached.
            tracingResultFeatures = resultFeaturesGeometry;
        }

        /// <summary>
        /// Aborts an ongoing trace operation.
        /// Remember to take care of the cleanup of the environment things changed from the outside.
        /// </summary>
        public void StopTracing()
        {
            // This only sets a flag. The trace stops the next time the algorithm or
            // CreateUtilityModelResult polls it.
            abortTracing = true;
        }

        /// <summary>
        /// Higlights the result features.
        /// </summary>
        public void HighlightFeatures()
        {
            if (null == this.AbstractTracingController || null == this.AbstractTracingController.Document)
            {
                return;
            }

            // Without a valid highlight canvas nothing is highlighted.
            if (!this.AbstractTracingController.Document.Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                return;
            }

            // Nothing to do if no trace has run yet or the last trace found nothing.
            if (null == this.TemporaryNetworkSearchTemplate || null == this.ResultFeaturesGeometry || 
                0 == this.ResultFeaturesGeometry.Count)
            {
                return;
            }

            // Only the highlight actions of the working copy are honoured; other actions leave the
            // map untouched.
            if ((Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate.TraceAction.Highlight == this.TemporaryNetworkSearchTemplate.Action) ||
                (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate.TraceAction.HighlightAndShowInTree == this.TemporaryNetworkSearchTemplate.Action))
            {
                // Existing highlights are cleared first, so the map shows only this trace's
                // result.
                this.AbstractTracingController.Document.Map.UnhighlightFeatures();

                var featureList = new Autodesk.Map.IM.Data.FeatureList(this.ResultFeaturesGeometry);
                this.AbstractTracingController.Document.Map.HighlightFeatures(featureList, MapLogic.HighlightModes.Highlight, true);
            }
        }

        /// <summary>
        /// This is the handler for the documented exceptions. This way for each tracers
        /// documented exceptions no handling code is needed in the main code.
        /// </summary>
        /// <param name="ex">The exception that occured.</param>
        /// <returns>True if the exception could be handled, false if the exception is unknown.</returns>
        public bool ShowTracingErrorMessage(System.Exception ex)
        {
            if (ex is Autodesk.Map.IM.Forms.Desktop.StatusFormException)
            {
                // Wrappers are unwrapped recursively. A wrapper with no inner exception ends in
                // false.
                return this.ShowTracingErrorMessage(ex.InnerException);
            }

            if (ex is Autodesk.Map.IM.Tracing.InvalidTopologyDefinitionException ||
                ex is DirectionNotSupportedException || ex is ConnectionsNotSupportedException ||
                ex is NegativeCostsNotSupportedException || ex is InvalidTraceConditionException)
            {
                if (null == this.AbstractTracingController ||
                    null == this.AbstractTracingController.Document || 
                    null == this.AbstractTracingController.Document.ApplicationObject || 
                    null == this.ResultFeaturesGeometry)
                {
                    // Any missing link reports the error as unhandled, so the caller must show it.
                    return false;
                }
                
                // This list may hold the feature added by Trace before rethrowing. It is added to
                // the existing highlights without clearing them.
                if (0 < this.ResultFeaturesGeometry.Count)
                {
                    var featureList = new Autodesk.Map.IM.Data.FeatureList(this.ResultFeaturesGeometry);
                    this.AbstractTracingController.Document.Map.HighlightFeatures(featureList, MapLogic.HighlightModes.Highlight, true);
                }

                this.AbstractTracingController.Document.ApplicationObject.MessageBox(ex.Message, Properties.Resources.TRMessageBoxTitle);

                return true;
            }

            return false;
        }

        #region Properties
        /// <summary>
        /// Gets the feature tuples as a result of the last trace.
        /// </summary>
        /// <value>The features as a result of the last trace.</value>
        public IList<Feature> ResultFeaturesGeometry
        {
            get
            {
                return this.resultFeaturesGeometry;
            }
        }

        /// <summary>
        /// Gets the results with attributes.
        /// </summary>
        public IList<Feature> ResultFeaturesAttribute
        {
            get
            {
                return this.resultFeaturesAttribute;
            }
        }
        #endregion Properties

        /// <summary>
        /// Callback allowing for an abort of tracing operations.
        /// </summary>
        /// <returns>Whether the operation should abort or not.</returns>
        private bool ShouldTracingAbort()
        {
            return this.abortTracing;
        }

        /// <summary>
        /// Adds all the conditions the user wants us to stop at on top to
        /// the template we will use.
        /// </summary>
        private void AddUserStopConditionsToTemplate(Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate template)
        {
            if (null == this.TracingContainerData ||
                null == this.TracingContainerData.StopConditions)
            {
                return;
            }

            foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchCondition condition in this.TracingContainerData.StopConditions)
            {
                bool templateAlreadyHasCondition = false;
                // Conditions already in the template are matched by ID and skipped, so a stop
                // condition is never added twice.
                foreach (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplateCondition templateCondition in template.Conditions)
                {
                    if (condition.ID == templateCondition.SearchConditionID)
                    {
                        templateAlreadyHasCondition = true;
                        break;
                    }
                }

                if (!templateAlreadyHasCondition)
                {
                    // The chosen condition object itself is marked active before it is wrapped
                    // into the template.
                    condition.Active = true;
                    template.Conditions.Add(new NetworkSearchTemplateCondition(condition));
                }
            }
        }

        /// <summary>
        /// Generates a tracing result consisting of the utility features instead
        /// of simple logical features.
        /// </summary>
        /// <param name="geometricFeatures">The geometric features to resolve.</param>
        private void CreateUtilityModelResult(IEnumerable<Feature> geometricFeatures)
        {
            // Features are grouped by utility feature class so each class can resolve its own
            // features in batches.
            MultiHashMap<UtilityFeatureClass, Feature, List<Feature>> geometricFeaturesAL =
                new MultiHashMap<UtilityFeatureClass, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);

            int couter = 0;
            foreach (Feature geometricFeature in geometricFeatures)
            {
                couter++;
                // The abort flag is polled once per 201 features, when the counter passes 200 and
                // is reset to zero.
                if (couter > 200)
                {
                    couter = 0;
                    // An abort empties both lists, so a cancelled run never returns partial
                    // results.
                    if (this.ShouldTracingAbort())
                    {
                        // Abort
                        resultFeaturesGeometry.Clear();
                        resultFeaturesAttribute.Clear();
                        return;
                    }
                }
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(geometricFeature);

                if (null != utilityFeatureClass)
                {
                    geometricFeaturesAL.AddValue(utilityFeatureClass, geometricFeature);
                }
                else 
                {
                    // Features with no utility feature class are kept unchanged in both lists.
                    resultFeaturesGeometry.Add(geometricFeature);
                    resultFeaturesAttribute.Add(geometricFeature);
                }
            }

            // Each class is resolved in batches of 200; for example, 450 features of one class
            // resolve as 200, 200 and a final 50. The buffer is cleared after each batch, so no
            // feature is resolved twice.
            List<Feature> unresolvedResult = new List<Feature>(200);
            foreach (var nextUFC in geometricFeaturesAL)
            {
                foreach (Feature feature in nextUFC.Value)
                {
                    unresolvedResult.Add(feature);
                    if (unresolvedResult.Count == 200)
                    {
                        // The abort check comes before each full batch is resolved.
                        if (this.ShouldTracingAbort())
                        {
                            // Abort
                            resultFeaturesGeometry.Clear();
                            resultFeaturesAttribute.Clear();
                            return;
                        }
                        UtilityFeature[] utilityFeatures =
                            nextUFC.Key.GetUtilityFeaturesFromGeomFeatures((ICollection<Feature>)unresolvedResult);

                        foreach (UtilityFeature utilityFeature in utilityFeatures)
                        {
                            // GeomFeature and AttrFeature are added in the same order, which keeps
                            // the two lists aligned by index.
                            resultFeaturesGeometry.Add(utilityFeature.GeomFeature);
                            resultFeaturesAttribute.Add(utilityFeature.AttrFeature);
                        }

                        unresolvedResult.Clear();
                    }
                }

                // The remainder of a class is resolved before the abort check and is then
                // discarded if an abort was requested.
                if (unresolvedResult.Count > 0)
                {
                    UtilityFeature[] utilityFeatures =
                        nextUFC.Key.GetUtilityFeaturesFromGeomFeatures((ICollection<Feature>)unresolvedResult);

                    foreach (UtilityFeature utilityFeature in utilityFeatures)
                    {
                        resultFeaturesGeometry.Add(utilityFeature.GeomFeature);
                        resultFeaturesAttribute.Add(utilityFeature.AttrFeature);
                    }

                    unresolvedResult.Clear();

                    if (this.ShouldTracingAbort())
                    {
                        // Abort
                        resultFeaturesAttribute.Clear();
                        resultFeaturesGeometry.Clear();
                        return;
                    }
                }
            }
        }

        #region Internals
        /// <summary>
        /// Gets the AbstractTracingController.
        /// </summary>
        /// <value>The AbstractTracingController.</value>
        private AbstractTracingController AbstractTracingController
        {
            get { return this.abstractTracingController; }
        }

        /// <summary>
        /// Gets the logical network to trace.
        /// </summary>
        /// <value>The logical network to trace.</value>
        private Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology LogicalTopology
        {
            get { return this.logicalTopology; }
        }

        /// <summary>
        /// Gets the tracing container data.
        /// </summary>
        /// <value>The tracing container data.</value>
        private ITracingContainerData TracingContainerData
        {
            get { return this.tracingContainerData; }
        }

        /// <summary>
        /// Gets the network search template as it was before a trace.
        /// </summary>
        /// <value>The network search template as it was before a trace.</value>
        private NetworkSearchTemplate OriginalNetworkSearchTemplate
        {
            get { return this.originalNetworkSearchTemplate; }
        }

        /// <summary>
        /// Gets the working copy of the network search template we used for tracing.
        /// </summary>
        /// <value>The for-trace-adapted network search template.</value>
        private NetworkSearchTemplate TemporaryNetworkSearchTemplate
        {
            get { return this.temporaryNetworkSearchTemplate; }
        }
        #endregion Internals
    }
}
