/*
 * Runs a find-connected trace over either the electric or the structural logical topology. The
 * topology and search template come from the first start feature. The trace options control's
 * direction and include-stop-features setting are copied into the tracing container, and the
 * result can be narrowed to a chosen phase. A nested validator checks each picked start or stop
 * feature and unwraps cross-section conductors, cross-section ducts and ducts into conductor
 * features. It also requires start and stop to share a topology. The handlers and defaults read
 * the trace options from PreWorkflowContainer under TraceDataKey, so that entry must exist before
 * they run.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using static Autodesk.Map.IM.Modules.Electric.Common.Workflows.AdvancedAnalysisWorkflow;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	/// <summary>
	/// Extends the advanced-analysis workflow with a choice between electric and structural
	/// topology, phase filtering of the result and a start/stop validator. The one-argument
	/// constructor defaults to showing the result in the feature explorer.
	/// </summary>
	internal class FindConnected : AdvancedAnalysisWorkflow
	{
		/// <summary>
		/// Creates a new <see cref="FindConnected"/>-instance
		/// </summary>
		public FindConnected(WorkflowSupport workflowSupport) : this(workflowSupport, true)
		{
		}

		/// <summary>
		/// Creates a new <see cref="FindConnected"/>-instance
		/// </summary>
		public FindConnected(WorkflowSupport workflowSupport, bool displayResultInFeatureExplorer)
			: base(workflowSupport, displayResultInFeatureExplorer, true)
		{
		}

		/// <summary>
		/// With no start feature this falls back to the workflow's current Topology. Otherwise only
		/// the class of the first start feature decides. Electric base classes give
		/// ElectricTopology, and any other class, even one in neither topology, gives
		/// StructuralTopology.
		/// </summary>
		protected override LogicalTopology LogicalTopology
		{
			get
			{
				if (TracingFeatureSelectionData.StartFeatures == null || TracingFeatureSelectionData.StartFeatures.Count == 0)
				{
					return (LogicalTopology)Topology;
				}

				// Later start features are never checked, so a mixed selection follows whichever
				// feature is first.
				return ElectricTopology.BaseClasses.Contains(TracingFeatureSelectionData.StartFeatures[0].FeatureClass) ? ElectricTopology : StructuralTopology;
			}
		}

		protected override NetworkSearchTemplate NetworkSearchTemplate
		{
			get
			{
				// The electric topology gets the connected-electric search template and every other topology
				// gets the structural one. This depends on LogicalTopology being evaluated first.
				if (ElectricTopology == LogicalTopology)
				{
					// The factory is cast to CommonTopologySearchTemplatesFactory to reach
					// GetOrCreateTemplate, which takes the template type and the document
					// connection.
					return ((CommonTopologySearchTemplatesFactory)TopologySearchTemplatesFactory).GetOrCreateTemplate(CommonSearchTemplateType.FindAllConnectedElectric, Document.Connection);
				}

				return ((CommonTopologySearchTemplatesFactory)TopologySearchTemplatesFactory).GetOrCreateTemplate(CommonSearchTemplateType.FindAllConnectedStructural, Document.Connection);
			}
		}

		/// <summary>
		/// Subscribes to the trace options data, so later edits in the control flow into
		/// TracingContainerData through TraceOptionsControl_DataChanged.
		/// </summary>
		protected override void RegisterToRequiredEventsSpecific()
		{
			TraceData traceData = (TraceData)PreWorkflowContainer.DataList[TraceDataKey];

			traceData.DataChanged += TraceOptionsControl_DataChanged;
		}

		protected override void AddControlsToWorkflowContainerSpecific()
		{
			// Builds the trace options control through the base class and hosts it in the
			// pre-workflow container.
			IWorkflowUserControl buildTraceOptionsControl = BuildTraceOptionsControl(true, true, true);

			PreWorkflowContainer.AddUserControl(buildTraceOptionsControl);
		}

		/// <summary>
		/// Copies direction and the include-stop-features flag from the options data to the tracing
		/// container. Each property is written only when it differs, so an unchanged value is never
		/// set again.
		/// </summary>
		private void TraceOptionsControl_DataChanged(WorkflowData data, EventArgs e)
		{
			TraceData traceData = (TraceData)data;

			// The direct cast yields null only for a null argument; any object of another type
			// throws InvalidCastException before this check.
			if (traceData != null)
			{
				if (TracingContainerData.TraceDirection != traceData.TraceDirection)
				{
					TracingContainerData.TraceDirection = traceData.TraceDirection;
				}

				if (TracingContainerData.IncludeStopFeatures != traceData.IncludeStopFeatures)
				{
					TracingContainerData.IncludeStopFeatures = traceData.IncludeStopFeatures;
				}
			}
		}

		/// <summary>
		/// After the base handling, a StartFeatures change with at least one feature re-picks the
		/// template and topology. Emptying the start features leaves both as they were.
		/// </summary>
		protected override void TracingContainerData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.TracingContainerData_PropertyChanged(sender, e);

			if (e.PropertyName == "StartFeatures" && TracingContainerData != null)
			{
				if (TracingContainerData.StartFeatures != null && TracingContainerData.StartFeatures.Count > 0)
				{
					// Both reads go through LogicalTopology, which looks at
					// TracingFeatureSelectionData.StartFeatures rather than the
					// TracingContainerData list checked above. If that list is empty, it falls
					// back to the current Topology.
					TracingContainerData.SelectedNetworkSearchTemplate = NetworkSearchTemplate;

					Topology = LogicalTopology;

					// Uses as rather than a direct cast, so an entry that is not TraceData just
					// skips re-applying the direction.
					TraceData traceData = PreWorkflowContainer.DataList[TraceDataKey] as TraceData;

					if (traceData != null)
					{
						TracingContainerData.TraceDirection = traceData.TraceDirection;
					}
				}
			}
		}

		/// <summary>
		/// Seeds the tracing container from the current trace options and installs the start/stop
		/// validator on the feature selection control.
		/// </summary>
		protected override void SetDefaultValuesToDataObjectSpecific()
		{
			TraceData traceData = (TraceData)PreWorkflowContainer.DataList[TraceDataKey];

			TracingContainerData.TraceDirection = traceData.TraceDirection;
			TracingContainerData.IncludeStopFeatures = traceData.IncludeStopFeatures;
			// The flow-direction combo box is enabled only when the container supports directions.
			traceData.ComboBoxFlowDirectionEnabled = TracingContainerData.SupportsDirections;

			// The feature selection control is looked up by its string key. The validator gets the
			// controller's TracingContainerData, so it checks against the same start and stop
			// lists the trace uses.
			TracingFeatureSelectionData tracingFeatureSelectionData = (TracingFeatureSelectionData)AbstractTracingController.GetControl("TRACING_FEATURE_SELECTION").Data;
			tracingFeatureSelectionData.TracingFeatureSelectionValidator = new FindConnectedStartStopFeatureValidator(AbstractTracingController.TracingContainerData, ElectricTopology, StructuralTopology, FeatureItemFetcher);
		}

		/// <summary>
		/// A null input throws even when no phase is selected. With a phase, base GetFeatures
		/// applies the phase filter and its result is cast to IList&lt;Feature&gt;, so that call
		/// must return a list.
		/// </summary>
		protected override IList<Feature> FilterTracingResult(IList<Feature> features)
		{
			if (features == null)
			{
				throw new ArgumentNullException("features");
			}

			// Only filter result if a phase is selected, if no phase is selected the result shouldn't be filtered
			if (!SelectedPhase.HasValue)
			{
				return features;
			}

			IResultFilter filter = new ResultFilterPhaseFeature(SelectedPhase.Value, FeatureItemFetcher);

			return (IList<Feature>)GetFeatures(features, filter);
		}

		/// <summary>
		/// Gets the phase that said be used for to filter the result on
		/// </summary>
		/// <remarks>This can be <c>null</c> this indicates that the user hasn't selected a phase</remarks>
		private Phase? SelectedPhase
		{
			// A phase exists only when the options data has a selected item whose Tag is set. The
			// Tag is cast directly to Phase, so it must hold a Phase value.
			get
			{
				TraceData traceData = (TraceData)PreWorkflowContainer.DataList[TraceDataKey];
				if (traceData.SelectedPhase != null && traceData.SelectedPhase.Tag != null)
				{
					return (Phase)traceData.SelectedPhase.Tag;
				}

				return null;
			}
		}

		#region Helper classes

		/// <summary>
		/// Filter for filtering the tracing result on phase
		/// </summary>
		private class ResultFilterPhaseFeature : IResultFilter
		{
			private readonly Phase selectedPhase;
			private readonly IFeatureItemFetcher featureItemFetcher;

			public ResultFilterPhaseFeature(Phase selectedPhase, IFeatureItemFetcher featureItemFetcher)
			{
				this.selectedPhase = selectedPhase;
				this.featureItemFetcher = featureItemFetcher;
			}

			/// <summary>
			/// Keeps a feature only when its ElectricFeature item has a phase compatible with the
			/// selected one. For example, with a phase selected, a feature whose item is not an
			/// ElectricFeature, or has no phase, is dropped.
			/// </summary>
			public bool Filter([JetBrains.Annotations.NotNull] Feature currentFeature)
			{
				ElectricFeature correspondingElectricFeature = featureItemFetcher.GetFeatureItem<ElectricFeature>(currentFeature);
				if (correspondingElectricFeature != null)
				{
					if (correspondingElectricFeature.Phase.HasValue)
					{
						return PhaseOperations.IsPhaseCompatible(correspondingElectricFeature.Phase.Value, selectedPhase);
					}
				}

				return false;
			}
		}

		/// <summary>
		/// <see cref="ITracingFeatureSelectionValidator"/>-instance for validating if tracing start and stop feature are from the same 'topology'
		/// </summary>
		private class FindConnectedStartStopFeatureValidator : ITracingFeatureSelectionValidator
		{
			private readonly ITracingContainerData tracingContainerData;
			private readonly LogicalTopology electricTopology;
			private readonly LogicalTopology structuralTopology;
			private readonly IFeatureItemFetcher featureItemFetcher;

			/// <summary>
			/// All four dependencies are required; a null for any of them throws
			/// ArgumentNullException at construction.
			/// </summary>
			public FindConnectedStartStopFeatureValidator(ITracingContainerData tracingContainerData, LogicalTopology electricTopology,
				LogicalTopology structuralTopology, IFeatureItemFetcher featureItemFetcher)
			{
				if (tracingContainerData == null)
				{
					throw new ArgumentNullException("tracingContainerData");
				}

				if (electricTopology == null)
				{
					throw new ArgumentNullException("electricTopology");
				}

				if (structuralTopology == null)
				{
					throw new ArgumentNullException("structuralTopology");
				}

				if (featureItemFetcher == null)
				{
					throw new ArgumentNullException("featureItemFetcher");
				}

				this.tracingContainerData = tracingContainerData;
				this.electricTopology = electricTopology;
				this.structuralTopology = structuralTopology;
				this.featureItemFetcher = featureItemFetcher;
			}

			private ITracingContainerData TracingContainerData
			{
				get { return tracingContainerData; }
			}

			private LogicalTopology ElectricTopology
			{
				get { return electricTopology; }
			}

			private LogicalTopology StructuralTopology
			{
				get { return structuralTopology; }
			}

			/// <summary>
			/// Resolves the picked feature, possibly replacing it through the ref parameter. It
			/// then rejects electric stop features and checks topology. With no stop feature, the
			/// start must belong to the electric or structural topology; with one, it must share
			/// the first stop feature's topology.
			/// </summary>
			public bool ValidateStartFeature(ref Feature feature, ICollection<FeatureClass> filteredFeatureClasses, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
			{
				if (feature == null)
				{
					throw new ArgumentNullException("feature");
				}

				LogicalTopologyFeatureItem startFeatureItem = null;
				additionalSelectedFeatures = new List<Feature>();
				// ResolveFeature may swap feature for a conductor's topology feature and fill
				// additionalSelectedFeatures with a duct's remaining conductors.
				bool featuresResolved = ResolveFeature(ref feature, out startFeatureItem, out errorMessage, ref additionalSelectedFeatures);
				if (!featuresResolved || startFeatureItem == null)
				{
					return false;
				}

				ElectricFeature startElectricFeatureItem = startFeatureItem as ElectricFeature;
				if (startElectricFeatureItem != null && startElectricFeatureItem.IsStopFeature)
				{
					errorMessage = Properties.Resources.StartFeatureIsStopCondition;
					return false;
				}

				// A null topology on the resolved item fails the no-stop-feature check below but
				// is accepted when the stop feature has no topology.
				LogicalTopology startFeatureTopology = startFeatureItem.Topology;

				if (TracingContainerData.StopFeatures.Count == 0)
				{
					// validate if the start feature is of the electric or structural topology
					if (startFeatureTopology != null)
					{
						if (startFeatureTopology.Equals(ElectricTopology) || startFeatureTopology.Equals(StructuralTopology))
						{
							errorMessage = null;
							return true;
						}
					}

					errorMessage = Properties.Resources.SelectElectricalOrStructuralFeature;
					return false;
				}

				// validate if the start feature is of the same topology as the stop feature
				Feature stopFeature = TracingContainerData.StopFeatures[0];
				LogicalTopologyFeatureItem stopFeatureItem = featureItemFetcher.GetFeatureItem<LogicalTopologyFeatureItem>(stopFeature);
				LogicalTopology stopFeatureTopology = null;
				if (stopFeatureItem != null)
				{
					stopFeatureTopology = stopFeatureItem.Topology;
				}

				// If the first stop feature has no logical topology item, the start feature is
				// accepted without comparing topologies.
				if (stopFeatureTopology != null)
				{
					if (stopFeatureTopology.Equals(startFeatureTopology))
					{
						errorMessage = null;
						return true;
					}

					// Example: a structural stop feature and an electric start feature give the
					// same-topology message, which names the structural topology.
					errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.SelectStartFeatureFromSameTopology, stopFeatureTopology.Name);
					return false;
				}

				errorMessage = null;
				return true;
			}

			/// <summary>
			/// Mirrors ValidateStartFeature with the roles swapped. It does not reject features
			/// flagged IsStopFeature, and it treats a null StartFeatures list like an empty one.
			/// </summary>
			public bool ValidateStopFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
			{
				if (feature == null)
				{
					throw new ArgumentNullException("feature");
				}

				LogicalTopologyFeatureItem stopFeatureItem = null;
				additionalSelectedFeatures = new List<Feature>();
				bool featuresResolved = ResolveFeature(ref feature, out stopFeatureItem, out errorMessage, ref additionalSelectedFeatures);
				if (!featuresResolved || stopFeatureItem == null)
				{
					return false;
				}

				LogicalTopology stopFeatureTopology = stopFeatureItem.Topology;

				if (TracingContainerData.StartFeatures == null || TracingContainerData.StartFeatures.Count == 0)
				{
					// validate if the stop feature is of the electric or structural topology
					if (stopFeatureTopology != null)
					{
						if (stopFeatureTopology.Equals(ElectricTopology) || stopFeatureTopology.Equals(StructuralTopology))
						{
							errorMessage = null;
							return true;
						}
					}

					errorMessage = Properties.Resources.SelectElectricalOrStructuralFeature;
					return false;
				}

				// validate if the start feature is of the same topology as the stop feature
				Feature startFeature = TracingContainerData.StartFeatures[0];
				LogicalTopologyFeatureItem startFeatureItem = featureItemFetcher.GetFeatureItem<LogicalTopologyFeatureItem>(startFeature);
				LogicalTopology startFeatureTopology = null;
				if (startFeatureItem != null)
				{
					startFeatureTopology = startFeatureItem.Topology;
				}

				// If the first start feature has no logical topology item, the stop feature is
				// accepted as is.
				if (startFeatureTopology != null)
				{
					if (startFeatureTopology.Equals(stopFeatureTopology))
					{
						errorMessage = null;
						return true;
					}

					errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.SelectStopFeatureFromSameTopology, startFeatureTopology.Name);
					return false;
				}

				errorMessage = null;
				return true;
			}

			public bool ValidateEndFeature(ref Feature feature, out string errorMessage, out ICollection<Feature> additionalSelectedFeatures)
			{
				throw new NotImplementedException("The find connected workflow in ElectricCE does not support end feature(s).");
			}

			/// <summary>
			/// Maps the picked feature to a logical topology item in a fixed order: a cross-section
			/// conductor becomes its conductor, and a cross-section duct or a duct becomes its
			/// conductors. Any other LogicalTopologyFeatureItem is used as is. On success, feature
			/// is rewritten to the item's FeatureInTopology.
			/// </summary>
			private bool ResolveFeature(ref Feature feature, out LogicalTopologyFeatureItem startFeatureItem, out string errorMessage, ref ICollection<Feature> additionalSelectedFeatures)
			{
				IFeatureItem selectedFeatureItem = featureItemFetcher.GetFeatureItem<IFeatureItem>(feature);
				// The list is replaced here, so any list the caller passed in is discarded.
				additionalSelectedFeatures = new List<Feature>();

				// Unwrap cross section conductor to select the conductor
				if (selectedFeatureItem is CrossSectionConductor)
				{
					CrossSectionConductor crossSectionConductor = (CrossSectionConductor)selectedFeatureItem;
					feature = null;
					// The conductor is cast directly, so a conductor that is not a
					// LogicalTopologyFeatureItem throws InvalidCastException instead of returning
					// false.
					startFeatureItem = (LogicalTopologyFeatureItem)crossSectionConductor.GetConductor();

					if (startFeatureItem == null)
					{
						errorMessage = Properties.Resources.SelectElectricalOrStructuralFeature;
						return false;
					}

					feature = startFeatureItem.FeatureInTopology;
					errorMessage = null;
					return true;
				}

				// Unwrap cross section duct to select the conductors of the duct
				if (selectedFeatureItem is CrossSectionDuct)
				{
					CrossSectionDuct crossSectionDuct = (CrossSectionDuct)selectedFeatureItem;
					feature = null;
					var duct = crossSectionDuct.GetDuct();

					// A cross-section with no duct and a duct with no conductors give the same
					// empty-duct message.
					if (duct == null)
					{
						startFeatureItem = null;
						errorMessage = Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
						return false;
					}

					var conductors = duct.GetConductors();

					if (conductors == null || conductors.Count == 0)
					{
						startFeatureItem = null;
						errorMessage = Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
						return false;
					}
					// Example: a duct with three conductors makes the first the resolved feature
					// and adds the other two to additionalSelectedFeatures.
					startFeatureItem = (LogicalTopologyFeatureItem)conductors[0];
					feature = startFeatureItem.FeatureInTopology;

					for (int i = 1; i < conductors.Count; i++)
					{
						additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
					}

					errorMessage = null;
					return true;
				}

				// Unwrap duct to select its conductors
				if (selectedFeatureItem is Duct)
				{
					// The item is cast to IDuct to reach GetConductors; the rest matches the
					// cross-section duct branch, without the missing-duct check.
					IDuct duct = (IDuct)selectedFeatureItem;
					feature = null;
					var conductors = duct.GetConductors();
					if (conductors == null || conductors.Count == 0)
					{
						startFeatureItem = null;
						errorMessage = Properties.Resources.SelectedDuctIsEmptySelectDeviceConductorAsStartFeature;
						return false;
					}
					startFeatureItem = (LogicalTopologyFeatureItem)conductors[0];
					feature = startFeatureItem.FeatureInTopology;

					for (int i = 1; i < conductors.Count; i++)
					{
						additionalSelectedFeatures.Add(conductors[i].FeatureInTopology);
					}

					errorMessage = null;
					return true;
				}

				// This test comes after the cross-section and duct checks, so those types are
				// unwrapped even if they are LogicalTopologyFeatureItem themselves.
				if (selectedFeatureItem is LogicalTopologyFeatureItem)
				{
					startFeatureItem = (LogicalTopologyFeatureItem)selectedFeatureItem;
					feature = startFeatureItem.FeatureInTopology;
					errorMessage = null;
					return true;
				}

				// Any other item, or no item at all, cannot be traced and is rejected with the
				// generic selection message.
				startFeatureItem = null;
				errorMessage = Properties.Resources.SelectElectricalOrStructuralFeature;
				return false;
			}
		}

		#endregion Helper classes
	}
}
