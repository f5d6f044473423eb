/*
 * Builds and drives a network-trace workflow in three stages. The constructor creates an OK/Cancel
 * pre-workflow container holding a user control built from a TracingContainerData object, which is
 * bound to the topology and tracing settings. PreWorkflow shows that container, and closing it
 * raises PreWorkflowFinished, with Succeeded only for an OK result. ExecuteWorkflow runs the trace
 * through the controller owned by that data object, stores any result features back in it, and
 * raises WorkflowFinished. PostWorkflow then either shows a Close-only container with a feature
 * explorer over the results or raises PostWorkflowFinished directly, while data changes carrying
 * result features are forwarded through TracingResultFeaturesAdded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Forms.UserControls.Tracing.Result;

using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Workflows.Forms.Builder
{
    using Exception = System.Exception;
	/// <summary>
	/// This class builds a workflow container for a network trace.
	/// </summary>
	public class NetworkTraceContainerBuilder : IAdvancedWorkflow
	{
		/// <summary>
		/// Set once in the constructor after a null check, so it is never null afterwards.
		/// </summary>
		private readonly WorkflowSupport workflowSupport;
		/// <summary>
		/// The constructor assigns this field directly because tracingContainerData does not exist
		/// yet; later changes should go through the Topology setter so the data object and
		/// controller stay in step.
		/// </summary>
		private Topology topology;
		/// <summary>
		/// Key under which the pre-workflow TracingContainerData is created.
		/// </summary>
		private const string NameTracingContainerData = "TracingContainerData";
		/// <summary>
		/// Key for the result feature explorer data built in DisplayResultContainer.
		/// </summary>
		private const string NameNetworkTraceFeatureExplorerData = "NetworkTraceFeatureExplorerData";
		/// <summary>
		/// Created by InitializeWorkflowContainer during construction; PreWorkflow and
		/// AbstractTracingController throw InvalidOperationException if it is null.
		/// </summary>
		private TracingContainerData tracingContainerData;
		/// <summary>
		/// Read by PostWorkflow to choose between showing the result container and finishing at
		/// once.
		/// </summary>
		private readonly bool displayResultFeaturesInFeatureExplorer;

		/// <summary>
		/// Feature explorer data that shows a finished trace's result features; it passes null for
		/// the last two base constructor arguments and turns settings persistence into no-ops.
		/// </summary>
		public class NetworkTraceResultFeatureExplorerData : FeatureExplorerCommonData
		{
			/// <summary>
			/// Created lazily on the first read of Controller and reused after that.
			/// </summary>
			private AbstractFeatureExplorerController controller;
			/// <summary>
			/// Must have the same count as featuresToShow; the constructor enforces this.
			/// </summary>
			protected readonly IList<Feature> featuresToHighlight;
			protected readonly IList<Feature> featuresToShow;

			/// <summary>
			/// Initializes a new instance of the <see cref="NetworkTraceResultFeatureExplorerData"/> class.
			/// </summary>
			/// <param name="workflowSupport">The workflow support.</param>
			/// <param name="key">The key.</param>
			/// <param name="featuresToHighlight">The features to highlight.</param>
			/// <param name="featuresToShow">The features to show.</param>
			public NetworkTraceResultFeatureExplorerData(WorkflowSupport workflowSupport,
			                                             string key,
			                                             IList<Feature> featuresToHighlight,
			                                             IList<Feature> featuresToShow) : base(workflowSupport, key, null, null)
			{
				// Null lists are rejected here because Controller hands both lists straight to the
				// tracing controller.
				if (featuresToHighlight == null)
					throw new ArgumentNullException("featuresToHighlight");
				if (featuresToShow == null)
					throw new ArgumentNullException("featuresToShow");
				// Unequal counts, for example 3 features to highlight and 2 to show, throw an
				// ArgumentException that has no parameter name.
				if (featuresToHighlight.Count != featuresToShow.Count)
					throw new ArgumentException();
				this.featuresToShow = featuresToShow;
				this.featuresToHighlight = featuresToHighlight;
			}

			/// <summary>
			/// Gets the controller. When the featureExplorerData object is getting saved, this
			/// controller object gets saved aswell.
			/// </summary>
			public override AbstractFeatureExplorerController Controller
			{
				get
				{
					if (controller == null)
					{
						// The product check runs only on the first access; whichever controller is
						// created then is cached for every later access.
						if (Product.Web != ProductInfo.CurrentlyRunning)
						{
							controller = new TracingControllerDesktop(Document, featuresToShow, featuresToHighlight);
						}
						else
						{
							controller = new TracingControllerWeb(Document, featuresToShow, featuresToHighlight);
						}
					}
					return controller;
				}
			}

			/// <summary>
			/// We don't want to save the settings.
			/// </summary>
			public override void SaveSettings()
			{
			}

			/// <summary>
			/// We don't want to retrieve the settings.
			/// </summary>
			public override void RetrieveSettings()
			{
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkTraceContainerBuilder"/> class.
		/// </summary>
		/// <param name="workflowSupport">The workflow support.</param>
		/// <param name="topology">The topology.</param>
		/// <param name="displayResultFeaturesInFeatureExplorer">true to display the result features in the feature explorer.</param>
		public NetworkTraceContainerBuilder(WorkflowSupport workflowSupport, Topology topology, bool displayResultFeaturesInFeatureExplorer, TracingSettingsData tracingSettingsData)
			: this(workflowSupport, topology, displayResultFeaturesInFeatureExplorer, true, tracingSettingsData)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="NetworkTraceContainerBuilder"/> class.
		/// </summary>
		/// <param name="workflowSupport">The workflow support.</param>
		/// <param name="topology">The topology.</param>
		/// <param name="displayResultFeaturesInFeatureExplorer">true to display the result features in the feature explorer.</param>
		public NetworkTraceContainerBuilder(WorkflowSupport workflowSupport, Topology topology, bool displayResultFeaturesInFeatureExplorer, bool stopConditionEditorVisible, TracingSettingsData tracingSettingsData)
		{
			// workflowSupport, topology and tracingSettingsData are required;
			// stopConditionEditorVisible and the display flag have no checks.
			if (workflowSupport == null)
				throw new ArgumentNullException("workflowSupport");
			if (topology == null)
				throw new ArgumentNullException("topology");
			if (tracingSettingsData == null)
				throw new ArgumentNullException("tracingSettingsData");

			// These assignments must come before InitializeWorkflowContainer, which reads
			// Topology, TracingSettingsData and StopConditionEditorVisible.
			this.workflowSupport = workflowSupport;
			this.topology = topology;

			this.displayResultFeaturesInFeatureExplorer = displayResultFeaturesInFeatureExplorer;
			this.StopConditionEditorVisible = stopConditionEditorVisible;
			this.TracingSettingsData = tracingSettingsData;

			// Initialize WorkflowContainer
			this.InitializeWorkflowContainer();
		}

		/// <summary>
		/// The setter updates three places: the field, the pre-workflow data object and its tracing
		/// controller.
		/// </summary>
		public Topology Topology
		{
			get
			{
				return this.topology;
			}
			set
			{
				this.topology = value;
				this.tracingContainerData.Topology = this.topology;
				// Goes through the AbstractTracingController property, so it throws
				// InvalidOperationException if tracingContainerData is null.
				this.AbstractTracingController.Topology = this.topology;
			}
		}

		public Autodesk.Map.IM.Forms.Document Document
		{
			get { return this.WorkflowSupport.Document; }
		}

		/// <summary>
		/// Exposes the controller owned by the pre-workflow data object instead of keeping a
		/// separate reference.
		/// </summary>
		public AbstractTracingController AbstractTracingController
		{
			get
			{
				if (this.tracingContainerData == null)
				{
					throw new InvalidOperationException("The TracingContainerData object cannot be null when calling the AbstractTracingController property.");
				}
				return this.tracingContainerData.AbstractTracingController;
			}
		}

		/// <summary>
		/// The prework container
		/// </summary>
		public IWorkflowContainer PreWorkflowContainer { get; private set; }

		/// <summary>
		/// Gets or sets the settings data for tracing.
		/// </summary>
		private TracingSettingsData TracingSettingsData { get; set; }

		/// <summary>
		/// Show or hide the Stop condition editor user interface
		/// </summary>
		private bool StopConditionEditorVisible { get; set; }

		/// <summary>
		/// Gets the workflow support.
		/// </summary>
		public WorkflowSupport WorkflowSupport
		{
			get { return this.workflowSupport; }
		}

		#region IAdvancedWorkflow Members
		/// <summary>
		/// Stored only; nothing in this class reads it.
		/// </summary>
		public bool IsParentWorkflow { get; set; }

		public virtual bool AllowCancel
		{
			get { return true; }
		}

		/// <summary>
		/// False lets the workflow host run ExecuteWorkflow outside the GUI thread.
		/// </summary>
		public virtual bool ExecuteInGuiThread
		{
			get { return false; }
		}

		public virtual bool IsEditingWorkflow
		{
			get { return false; }
		}

		public virtual string Name
		{
			get { return Properties.Resources.NetworkTracingCaption; }
		}

		public virtual bool OpenTransactionForExecuteWorkflow
		{
			get { return false; }
		}

		public virtual bool ShowProgressBarOverWorkflowControl
		{
			get { return false; }
		}

		/// <summary>
		/// True asks the host to suspend map regeneration while the workflow runs.
		/// </summary>
		public virtual bool SuspendMapRegeneration
		{
			get { return true; }
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Only calls GC.SuppressFinalize; the containers and event subscriptions created here are
		/// left untouched.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
		#endregion

		/// <summary>
		/// Carries the non-empty result list that FireTracingResultFeaturesAdded passes on to
		/// TracingResultFeaturesAdded subscribers.
		/// </summary>
		public class TracingResultFeaturesAddedEventArgs : EventArgs
		{
			private readonly IList<Feature> tracingResultFeatures;

			internal TracingResultFeaturesAddedEventArgs(IList<Feature> tracingResultFeatures)
			{
				this.tracingResultFeatures = tracingResultFeatures;
			}

			public IList<Feature> TracingResultFeatures
			{
				get { return this.tracingResultFeatures; }
			}
		}

		public event EventHandler<TracingResultFeaturesAddedEventArgs> TracingResultFeaturesAdded;

		public event EventHandler<WorkflowEventArgs> PreWorkflowFinished;
		/// <summary>
		/// This overload passes hideWorkflowPanel as true.
		/// </summary>
		protected virtual void OnPreWorkflowFinished(WorkflowResult result)
		{
			OnPreWorkflowFinished(result, true);
		}
		protected virtual void OnPreWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
		{
			if (this.PreWorkflowFinished != null)
			{
				this.PreWorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
			}
		}
		public event EventHandler<WorkflowEventArgs> WorkflowFinished;
		/// <summary>
		/// This overload uses the WorkflowEventArgs constructor that takes no hideWorkflowPanel
		/// value.
		/// </summary>
		protected virtual void OnWorkflowFinished(WorkflowResult result)
		{
			if (this.WorkflowFinished != null)
			{
				this.WorkflowFinished(this, new WorkflowEventArgs(result));
			}
		}
		protected virtual void OnWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
		{
			if (WorkflowFinished != null)
			{
				WorkflowFinished(this, new WorkflowEventArgs(result, hideWorkflowPanel));
			}
		}
		public event EventHandler<EventArgs> PostWorkflowFinished;
		/// <summary>
		/// The event args carry Succeeded and hideWorkflowPanel false, whether this is reached from
		/// a closed result container, from the no-display path or from WorkflowFailed.
		/// </summary>
		protected virtual void OnPostWorkflowFinished()
		{
			if (this.PostWorkflowFinished != null)
			{
				this.PostWorkflowFinished(this, new WorkflowEventArgs(WorkflowResult.Succeeded, false));
			}
		}

		/// <summary>
		/// Requires the state set up by the constructor. If InitializeUI returns false, it returns
		/// without showing anything and without raising PreWorkflowFinished.
		/// </summary>
		public void PreWorkflow()
		{
			if (this.tracingContainerData == null)
			{
				throw new InvalidOperationException("The TracingContainerData object cannot be null when calling the PreWorkflow method.");
			}
			if (this.PreWorkflowContainer == null)
			{
				throw new InvalidOperationException("The IWorkflowContainer object cannot be null when calling the PreWorkflow method.");
			}
			if (!this.tracingContainerData.InitializeUI())
			{
				return;
			}

			// Passing true makes the flyin restore its previous contents once this container is
			// hidden.
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(this.PreWorkflowContainer, true);
		}

		/// <summary>
		/// Any DialogResult other than OK, such as Cancel, hides the shown controls with restore
		/// and reports Failed. OK reports Succeeded, and both paths pass hideWorkflowPanel false.
		/// </summary>
		private void PreWorkflowContainer_Closed(object sender, EventArgs e)
		{
			IWorkflowContainer container = (IWorkflowContainer)sender;
			if (container.DialogResult != DialogResult.OK)
			{
				WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
				OnPreWorkflowFinished(WorkflowResult.Failed, false);
				return;
			}
			OnPreWorkflowFinished(WorkflowResult.Succeeded, false);
		}

		/// <summary>
		/// Non-empty result features are re-raised as TracingResultFeaturesAdded. On the web
		/// product a change with no results refreshes the flyin instead, and on desktop such a
		/// change does nothing.
		/// </summary>
		private void TracingContainerData_DataChanged(WorkflowData data, EventArgs e)
		{
			TracingContainerData tContainerData = data as TracingContainerData;
			if (tContainerData != null)
			{
				if (tContainerData.TracingResultFeatures != null && tContainerData.TracingResultFeatures.Count > 0)
				{
					FireTracingResultFeaturesAdded(tContainerData.TracingResultFeatures);
				}
				else if (Product.Web == ProductInfo.CurrentlyRunning)
				{
					WorkflowSupport.WorkflowExplorerFlyIn.Refresh();
				}
			}
		}

		/// <summary>
		/// Runs the main workflow logic
		/// </summary>
		public void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay)
		{
			// Prepare for stepping
			statusDisplay.Maximum = 1;

			//set AbstractTracingController.IsResultDisplayedInFeatureExplorer to false because the results can be
			//displayed better if the user is able to see the message fields (desktop only)
			this.tracingContainerData.AbstractTracingController.IsResultDisplayedInFeatureExplorer = false;
			// A false return from Trace hides the controls, reports Failed and returns before the
			// status step.
			if (!this.tracingContainerData.AbstractTracingController.Trace())
			{
				WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls(false);
				OnWorkflowFinished(WorkflowResult.Failed, false);
				return;
			}

			// Step the tracing-step
			statusDisplay.PerformStep();
			// Results are copied only when at least one feature was found, so an empty trace
			// leaves any list stored earlier in tracingContainerData as it was.
			if (this.tracingContainerData.AbstractTracingController.TracingResultFeatures.Count > 0)
			{
				this.tracingContainerData.TracingResultFeatures = this.tracingContainerData.AbstractTracingController.TracingResultFeatures;
			}
			OnWorkflowFinished(WorkflowResult.Succeeded, false);
		}

		/// <summary>
		/// Any result other than Succeeded goes to WorkflowFailed, which subclasses may override.
		/// </summary>
		public void PostWorkflow(WorkflowResult mainWorkflowResult)
		{
			if (mainWorkflowResult == WorkflowResult.Succeeded)
			{
				if (this.displayResultFeaturesInFeatureExplorer)
				{
					DisplayResultContainer();
				}
				else
				{
					OnPostWorkflowFinished();
				}
			}
			else
			{
				WorkflowFailed();
			}
		}

		/// <summary>
		/// Shows the workflow container with the found features in the featureexplorer
		/// </summary>
		protected virtual void DisplayResultContainer()
		{
			// This container offers only a Close button; its Closed handler raises
			// PostWorkflowFinished, so on this path the event waits until the user closes the
			// result view.
			IWorkflowContainer resultWorkflowContainer = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.Close, ProductInfo.CurrentProductName, false);
			resultWorkflowContainer.Closed += PostWorkflowContainer_Closed;

			// The geometry result list becomes featuresToHighlight and the attribute list becomes
			// featuresToShow; if their counts differ, the constructor throws.
			NetworkTraceResultFeatureExplorerData networkTraceResultFeatureExplorerData = new NetworkTraceResultFeatureExplorerData(workflowSupport,
			                                NameNetworkTraceFeatureExplorerData,
			                                this.tracingContainerData.AbstractTracingController.TopologyTracer.ResultFeaturesGeometry,
			                                this.tracingContainerData.AbstractTracingController.TopologyTracer.ResultFeaturesAttribute);
			IWorkflowUserControl workflowUserControl = WorkflowUserControlFactory.Create(networkTraceResultFeatureExplorerData);
			resultWorkflowContainer.AddUserControl(workflowUserControl);

			// Uses the overload without the restore flag, unlike the pre-workflow container.
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(resultWorkflowContainer);
		}

		/// <summary>
		/// Performs work when the workflow has failed.
		/// </summary>
		protected virtual void WorkflowFailed()
		{
			// Only raises PostWorkflowFinished; subclasses may add their own failure handling.
			OnPostWorkflowFinished();
		}

		/// <summary>
		/// Protected so that subclasses overriding DisplayResultContainer can attach it to their
		/// own containers.
		/// </summary>
		protected void PostWorkflowContainer_Closed(object sender, EventArgs e)
		{
			OnPostWorkflowFinished();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public virtual bool HandleException(Exception ex)
		{
			// Returns false for every exception.
			return false;
		}

		/// <summary>
		/// Initializes the static workflow container(s).
		/// </summary>
		private void InitializeWorkflowContainer()
		{
			//Prework container
			if (this.PreWorkflowContainer == null)
			{
				// Guarded by the null check, so a repeat call does nothing. It reads the Topology
				// property, which already returns the field set in the constructor.
				this.PreWorkflowContainer = WorkflowContainerFactory.Create(this.WorkflowSupport,
																	   ContainerButtons.OkCancel,
																	   ProductInfo.CurrentProductName,
																	   false);
				this.PreWorkflowContainer.Closed += PreWorkflowContainer_Closed;
				this.tracingContainerData = new TracingContainerData(this.WorkflowSupport, NameTracingContainerData, Topology, this.TracingSettingsData);
				// Set on the data object before the user control is created from it at the end of
				// this block.
				this.tracingContainerData.StopConditionEditorVisible = StopConditionEditorVisible;
				this.tracingContainerData.DataChanged += TracingContainerData_DataChanged;

				this.PreWorkflowContainer.AddUserControl(WorkflowUserControlFactory.Create(this.tracingContainerData));
			}
		}

		private void FireTracingResultFeaturesAdded(IList<Feature> tracingResultFeatures)
		{
			// Null or empty lists raise nothing.
			if (tracingResultFeatures == null || tracingResultFeatures.Count == 0)
			{
				return;
			}

			// Without subscribers no event args are allocated.
			if (this.TracingResultFeaturesAdded != null)
			{
				TracingResultFeaturesAddedEventArgs tracingResultFeaturesAddedEventArgs = new TracingResultFeaturesAddedEventArgs(tracingResultFeatures);
				this.TracingResultFeaturesAdded(this, tracingResultFeaturesAddedEventArgs);
			}
		}
	}
}
