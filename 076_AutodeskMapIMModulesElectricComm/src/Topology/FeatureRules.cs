/*
 * Feature rules that keep electric topology values consistent. Before a link is inserted or
 * updated, CheckLink tests whether electric values propagate across it in both directions. After a
 * line or polygon feature is inserted or updated, the feature's propagator from the shared
 * topology updater is run. Errors are gathered per batch of event arguments and shown in one
 * message box through the document's application object. A BoolFlag is held around this work, and
 * the propagate rules return early while it is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Topology
{
    using LogicalTopology = global::Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class FeatureRules : FeatureRulePlugIn
    {
        protected const string VALIDATE_GROUP_NAME = "ValidateElectricToplogy";
        protected const string PROPAGATE_GROUP_NAME = "PropagateElectricValues";
        protected const string RULE_VERSION = "1.00.00";

        private static readonly VersionNumber RuleVersionNumber = new VersionNumber(RULE_VERSION);
        private CommonElectricTopologyUpdater updater;
        private IFeatureItemFetcher featureItemFetcher;

        public const string PROPAGATE_ELECTRIC_VALUES_AU = "PropagateElectricValues_AU";
        public const string PROPAGATE_ELECTRIC_VALUES_AI = "PropagateElectricValues_AI";

        /// <summary>
        /// Looked up from the connection on first access and cached. When the lookup returns null,
        /// nothing is cached and the next access tries again; every rule treats a null updater as
        /// nothing to do.
        /// </summary>
        [CanBeNull]
        protected CommonElectricTopologyUpdater Updater
        {
            get
            {
                if (updater == null)
                {
                    updater = CommonElectricTopologyUpdater.GetTopologyUpdater(Connection);
                }

                return updater;
            }
        }

        /// <summary>
        /// Runs CheckLink on each inserted feature unless the updater is missing, suspended or
        /// busy. When a document is available, all failure messages are shown joined by line breaks
        /// in one message box. The event arguments are not changed.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(55, "ValidateElectricToplogy_BI", "FeatureRuleDescrValidateConnectivity", RuleTriggerEvent.BeforeInsert, RULE_VERSION, Group = VALIDATE_GROUP_NAME)]
        public void ValidateElectricToplogy_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            var errorMessages = new List<string>();
            var validationSucceeded = true;
            foreach (var eventArg in eventArgs)
            {
                var feature = eventArg.Feature;
                if (Updater != null && !Updater.suspended.Value && !Updater.updating.Value)
                {
                    // The local updating flag is held while CheckLink runs its propagators.
                    using (updating.GetController())
                    {
                        string errorMessage;
                        if (!CheckLink(feature, out errorMessage))
                        {
                            validationSucceeded = false;
                            errorMessages.Add(errorMessage);

                        }
                    }
                }
            }

            // Nothing is shown when every feature passed or was skipped.
            if (!validationSucceeded && errorMessages.Count > 0)
            {
                var document = Connection.GetDocument();
                document?.ApplicationObject.MessageBox(errorMessages.JoinToString(Environment.NewLine));
            }
        }

        /// <summary>
        /// Same check as the insert rule, run for updated features.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(55, "ValidateElectricToplogy_BU", "FeatureRuleDescrValidateConnectivity", RuleTriggerEvent.BeforeUpdate, RULE_VERSION, Group = VALIDATE_GROUP_NAME)]
        public void ValidateElectricToplogy_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            var validationSucceeded = true;
            var errorMessages = new List<string>();
            foreach (var eventArg in eventArgs)
            {
                var feature = eventArg.Feature;
                if (Updater != null && !Updater.suspended.Value && !Updater.updating.Value)
                {
                    using (updating.GetController())
                    {
                        string errorMessage;
                        if (!CheckLink(feature, out errorMessage))
                        {
                            validationSucceeded = false;
                            errorMessages.Add(errorMessage);

                        }
                    }
                }
            }

            if (!validationSucceeded && errorMessages.Count > 0)
            {
                var document = Connection.GetDocument();
                document?.ApplicationObject.MessageBox(errorMessages.JoinToString(Environment.NewLine));
            }
        }

        /// <summary>
        /// Runs after a line or polygon feature is inserted. Each feature that resolves to an
        /// electric feature and has a propagator in the updater gets it executed, and a failed run
        /// with errors is shown to the user.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDef(150, PROPAGATE_ELECTRIC_VALUES_AI, "FeatureRuleDescrPropagateElectricValues", RuleTriggerEvent.AfterInsert, RULE_VERSION, Group = PROPAGATE_GROUP_NAME)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        public void PropagateElectricValues_AI([NotNull] FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Skips the whole batch while the updating flag is set; the controller scopes in this
            // class hold that flag.
            if (updating.Value)
            {
                return;
            }

            if (Updater == null)
            {
                return;
            }

            using (updating.GetController())
            {
                foreach (var eventArg in eventArgs)
                {
                    var feature = eventArg.Feature;
                    var electricFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(feature);
                    if (electricFeature != null)
                    {
                        // The propagator is chosen by the feature's topology feature, and features
                        // without one are skipped.
                        var propagator = Updater[electricFeature.FeatureInTopology];
                        if (propagator != null && !propagator.Execute(electricFeature, Updater) && propagator.Errors.Count > 0)
                        {
                            var document = Connection.GetDocument();
                            document?.ApplicationObject.MessageBox(propagator.Errors.JoinToString(Environment.NewLine));
                        }
                    }
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(150, PROPAGATE_ELECTRIC_VALUES_AU, "FeatureRuleDescrPropagateElectricValues", RuleTriggerEvent.AfterUpdate, RULE_VERSION, Group = PROPAGATE_GROUP_NAME)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Polygon)]
        public void PropagateElectricValues_AU([NotNull] FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            if (updating.Value)
            {
                return;
            }

            if (Updater == null)
            {
                return;
            }

            using (updating.GetController())
            {
                foreach (var eventArg in eventArgs)
                {
                    var feature = eventArg.Feature;
                    var electricFeature = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(feature);
                    if (electricFeature != null)
                    {
                        var propagator = Updater[electricFeature.FeatureInTopology];
                        // Same flow as the insert rule, for updated features.
                        if (propagator != null && !propagator.Execute(electricFeature, Updater) && propagator.Errors.Count > 0)
                        {
                            var document = Connection.GetDocument();
                            if (document != null)
                            {
                                document.ApplicationObject.MessageBox(propagator.Errors.JoinToString(Environment.NewLine));
                                // Errors are cleared after display so that later runs of this
                                // propagator start empty. This happens only when a document was
                                // found, and the insert rule does not clear them.
                                propagator.Errors.Clear();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true with a null message unless the feature belongs to the electrical topology's
        /// connectivity class. For such a link, when both ends are electric features and neither
        /// has its own propagator in the updater, a one-link propagator is built from each end
        /// toward the other and both are run. The link is correct only if both runs succeed, and
        /// the message joins the errors of both runs.
        /// </summary>
        protected bool CheckLink([NotNull] Feature feature, [CanBeNull] out string errorMessage)
        {
            var electricalTopology = ((LogicalTopology)Connection.GetElectricHelper().ElectricalTopology);
            var linkIsCorrect = true;
            errorMessage = null;
            if (electricalTopology != null && feature.FeatureClass.ID == electricalTopology.ConnectivityClass.ID)
            {
                using (var logicalTopologyAnalysis = new ElementFinder(electricalTopology))
                {
                    Feature featureFrom, featureTo;
                    LogicalTopology.Flow flow;
                    if (logicalTopologyAnalysis.FeaturesOfConnectivityFeature(feature, out featureFrom, out featureTo, out flow))
                    {
                        var electricFeatureFrom = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(featureFrom);
                        var electricFeatureTo = FeatureItemFetcher.GetFeatureItem<ElectricFeature>(featureTo);
                        // Both propagator lookups must return null. A link touching a feature that
                        // has a registered propagator is not checked and counts as correct.
                        if (electricFeatureFrom != null && electricFeatureTo != null && Updater != null && Updater[electricFeatureFrom.FeatureInTopology] == null && Updater[electricFeatureTo.FeatureInTopology] == null)
                        {
                            var interactingFeaturesToFlow = new List<KeyValuePair<Feature, LogicalTopology.Flow>>();
                            interactingFeaturesToFlow.Add(new KeyValuePair<Feature, LogicalTopology.Flow>(featureTo, flow));
                            var propagator = new ElectricValuesPropagator(Connection, electricalTopology, new KeyValuePair<Feature, List<KeyValuePair<Feature, LogicalTopology.Flow>>>(featureFrom, interactingFeaturesToFlow));
                            var errors = new IM.Collections.Generic.HashSet<string>();
                            // &= evaluates both sides, so the reverse run below still happens
                            // after this one fails, and its errors are collected too.
                            linkIsCorrect &= propagator.Execute(electricFeatureFrom, Updater);
                            foreach (var error in propagator.Errors)
                            {
                                errors.Put(error);
                            }
                            interactingFeaturesToFlow.Clear();
                            // Seen from the other end the direction flips: a Forward link from A
                            // to B is checked from B toward A as Backward. Any other flow value is
                            // passed on unchanged.
                            switch (flow)
                            {
                                case LogicalTopology.Flow.Forward:
                                    flow = LogicalTopology.Flow.Backward;
                                    break;
                                case LogicalTopology.Flow.Backward:
                                    flow = LogicalTopology.Flow.Forward; break;
                            }
                            interactingFeaturesToFlow.Add(new KeyValuePair<Feature, LogicalTopology.Flow>(featureFrom, flow));
                            propagator = new ElectricValuesPropagator(Connection, electricalTopology, new KeyValuePair<Feature, List<KeyValuePair<Feature, LogicalTopology.Flow>>>(featureTo, interactingFeaturesToFlow));
                            linkIsCorrect &= propagator.Execute(electricFeatureTo, Updater);
                            foreach (var error in propagator.Errors)
                            {
                                errors.Put(error);
                            }

                            if (!linkIsCorrect)
                            {
                                errorMessage = errors.JoinToString(Environment.NewLine);
                            }
                        }
                    }
                }
            }

            return linkIsCorrect;
        }

        /// <summary>
        /// Checks circuit, voltage and phase between two features, in that order, and returns true
        /// without checking when either end is a stop feature. A check that fails or reports
        /// overpower adds the circuits of both ends to its failure set. Only a failed check adds
        /// its message and makes the result false, so overpower alone records circuits but still
        /// passes. All messages are shown together as one error.
        /// </summary>
        protected bool IsLinkValid(ElectricFeature elFeature, ElectricFeature interacting, LogicalTopology.Flow flow, IM.Collections.Generic.HashSet<ICircuit> circuitFailures, IM.Collections.Generic.HashSet<ICircuit> phaseFailures, IM.Collections.Generic.HashSet<ICircuit> voltageFailures)
        {
            var resuit = true;
            var errorMessages = new StringBuilder();
            if (!elFeature.IsStopFeature && !interacting.IsStopFeature)
            {
                string errorMessage;
                var check = true;
                var overpower = false;
                string wireAttributeName;
                check = elFeature.CheckCircuitOfLink(interacting, flow, out wireAttributeName, out errorMessage, out overpower);
                if (!check || overpower)
                {
                    if (interacting.Circuit != null)
                    {
                        circuitFailures.Put(interacting.Circuit); 
                    }

                    // When the circuit check names the output-circuit attribute, the feature's
                    // output circuit is recorded instead of its circuit.
                    if (wireAttributeName.Equals("FID_OUTPUT_CIRCUIT", StringComparison.Ordinal))
                    {
                        if (elFeature.OutputCircuit != null)
                        {
                            circuitFailures.Put(elFeature.OutputCircuit);
                        }
                    }
                    else
                    {
                        if (elFeature.Circuit != null)
                        {
                            circuitFailures.Put(elFeature.Circuit);
                        }
                    }
                }

                if (!check)
                {
                    errorMessages.AppendLine(errorMessage);
                    // A blank line separates messages; Trim removes the trailing one before
                    // display.
                    errorMessages.AppendLine();
                    resuit = false;
                }

                string voltError;
                check = elFeature.CheckVoltageOfLink(interacting, flow, out wireAttributeName, out voltError, out overpower);
                // The attribute name from the voltage check is not used: voltage failures always
                // record the feature's main circuit.
                if (!check || overpower)
                {
                    if (interacting.Circuit != null)
                    {
                        voltageFailures.Put(interacting.Circuit); 
                    }

                    if (elFeature.Circuit != null)
                    {
                        voltageFailures.Put(elFeature.Circuit);
                    }
                }

                if (!check)
                {
                    errorMessages.AppendLine(voltError);
                    errorMessages.AppendLine();
                    resuit = false;
                }

                check = elFeature.CheckPhaseOfLink(interacting, flow, out errorMessage, out overpower);
                if (!check || overpower)
                {
                    if (interacting.Circuit != null)
                    {
                        phaseFailures.Put(interacting.Circuit); 
                    }

                    if (elFeature.Circuit != null)
                    {
                        phaseFailures.Put(elFeature.Circuit);
                    }
                }

                if (!check)
                {
                    errorMessages.AppendLine(errorMessage);
                    errorMessages.AppendLine();
                    resuit = false;
                }
            }

            if (!resuit)
            {
                ShowMessage(errorMessages.ToString().Trim(), LogLevel.Error);
            }

            return resuit;
        }

        /// <summary>
        /// Created once per instance with the named electric feature fetcher and reused by every
        /// rule.
        /// </summary>
        [NotNull]
        protected IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    featureItemFetcher = IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher");
                }

                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Shared by all rules of one plug-in instance. The validate rules hold it while checking,
        /// and the propagate rules hold it while propagating and return early if it is set.
        /// </summary>
        protected BoolFlag updating = new BoolFlag();
    }

    /// <summary>
    /// Carries a feature, its interacting features with their flow, and a settable
    /// CancelLinkGeomFeatures list that the constructor leaves null.
    /// </summary>
    public class LinksCreatingCancelEventArgs : EventArgs
    {
        public Feature Feature { get; private set; }

        public List<KeyValuePair<Feature, LogicalTopology.Flow>> InteractingFeaturesToFlow { get; private set; }

        public List<Feature> CancelLinkGeomFeatures { get; set; }

        public LinksCreatingCancelEventArgs(Feature feature, List<KeyValuePair<Feature, LogicalTopology.Flow>> interactingFeaturesToFlow)
        {
            Feature = feature;
            InteractingFeaturesToFlow = interactingFeaturesToFlow;
        }
    }
}
