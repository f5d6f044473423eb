/*
 * Runs a load transfer: the user picks one device to open and one to close, two traces check the
 * picks, and four child workflows are then chained, one circuit workflow and one phase workflow
 * per feeder. Each child is started from the finished event of the one before it, for the
 * pre-workflow, execute and post-workflow stages alike, and the last handler returns control to
 * the base class. Fields hold the state these asynchronous steps share: the chosen devices, the
 * update cache, the status sequence and the main result. A failed check rebuilds the selection
 * container with the previous picks filled in.
 */
using System;
using Autodesk.Map.IM.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using static Autodesk.Map.IM.Map.MapLogic;
using Properties=Autodesk.Map.IM.Modules.ElectricNA.Properties;

using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.ElectricNA.API;
using JetBrains.Annotations;
using Device = Autodesk.Map.IM.Modules.Electric.Common.API.Device;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows
{
	/// <summary>
	/// Owns four child workflows. It reports itself as GUI-threaded, progress-bar-over-control or
	/// editing whenever its circuit-1 or phase-1 child does.
	/// </summary>
	internal class LoadTransfer : AdvancedMaintenanceWorkflow
	{
		/// <summary>
		/// FindStartingFeeders gives each circuit child a feeder: child 1 gets the first feeder
		/// found in the trace result and child 2 the second.
		/// </summary>
		private readonly ReconfigureCircuitAndFlow reconfigCircuit1Workflow;
		private readonly ReconfigureCircuitAndFlow reconfigCircuit2Workflow;
		/// <summary>
		/// Each phase child gets the same feeder as its circuit partner as start feature, and later
		/// that partner's TracingResult.
		/// </summary>
		private readonly ReconfigurePhase reconfigPhase1Workflow;
		private readonly ReconfigurePhase reconfigPhase2Workflow;

		/// <summary>
		/// Created in ExecuteWorkflow and passed to every child, so one progress display covers the
		/// device update and all four child runs.
		/// </summary>
		private StatusDisplaySequence reconfigCircuitsStatusSequence;

		/// <summary>
		/// Set when the selection container closes with OK, and cleared again when the container is
		/// rebuilt after a failed check. ExecuteWorkflow reads both devices without a null check.
		/// </summary>
		private Device deviceToOpen;
		private Device deviceToClose;
		/// <summary>
		/// Kept so the chained WorkflowFinished handlers can hand the same cache to each child.
		/// </summary>
		private FeatureUpdateCache featureUpdateCache;
		/// <summary>
		/// The post-workflow finished events carry only EventArgs, so the main result is kept here
		/// for each link of the post chain.
		/// </summary>
		private WorkflowResult mainWorkflowResultForPostWorkflowEvents;

		/// <summary>
		/// The keys under which the two choosers sit in the container's DataList;
		/// CheckIfSelectedFeaturesAreDifferent uses them to find the opposite chooser.
		/// </summary>
		private const string KEY_SELECT_FEATURE_TO_CLOSE_DATA = "SelectFeatureToCloseData";
		private const string KEY_SELECT_FEATURE_TO_OPEN_DATA = "SelectFeatureToOpenData";
		/// <summary>
		/// Filled lazily by the TopologySearchTemplatesFactory property.
		/// </summary>
		private TopologySearchTemplatesFactory searchTemplatesFactory;

		#region *** init & dispose ***

		/// <summary>
		/// All four children share this workflow support. None of them runs until PreWorkflow
		/// succeeds.
		/// </summary>
		public LoadTransfer([NotNull]WorkflowSupport workflowSupport)
			: base(workflowSupport)
		{
			reconfigCircuit1Workflow = new ReconfigureCircuitAndFlow(workflowSupport);
			reconfigCircuit2Workflow = new ReconfigureCircuitAndFlow(workflowSupport);
			reconfigPhase1Workflow = new ReconfigurePhase(workflowSupport);
			reconfigPhase2Workflow = new ReconfigurePhase(workflowSupport);
		}

		/// <summary>
		/// The base Dispose sits in finally, so it still runs if a child's Dispose throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					this.reconfigCircuit1Workflow.Dispose();
					this.reconfigCircuit2Workflow.Dispose();
					this.reconfigPhase1Workflow.Dispose();
					this.reconfigPhase2Workflow.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#endregion

		#region *** public properties & methods ***

		public override string Name { get { return Properties.Resources.WorkflowCaptionLoadTransfer; } }

		public override bool AllowCancel { get { return true; } }

		public override bool ExecuteInGuiThread { get { return reconfigCircuit1Workflow.ExecuteInGuiThread || reconfigPhase1Workflow.ExecuteInGuiThread; } }

		public override bool ShowProgressBarOverWorkflowControl { get { return reconfigCircuit1Workflow.ShowProgressBarOverWorkflowControl || reconfigPhase1Workflow.ShowProgressBarOverWorkflowControl; } }

		public override bool IsEditingWorkflow { get { return reconfigCircuit1Workflow.IsEditingWorkflow || reconfigPhase1Workflow.IsEditingWorkflow; } }

		/// <summary>
		/// Fetches the shared factory by name once and caches it. The cast throws if the registered
		/// instance is of another type.
		/// </summary>
		[CanBeNull]
		public TopologySearchTemplatesFactory TopologySearchTemplatesFactory
		{
			get
			{
				if (this.searchTemplatesFactory == null)
				{
					this.searchTemplatesFactory = (TopologySearchTemplatesFactory) CommonTopologySearchTemplatesFactory.GetInstance(this.Document.Connection, "TopologySearchTemplateFactory", false);
				}
				return this.searchTemplatesFactory;
			}
		}

		/// <summary>
		/// The one-argument form forwards with hideWorkflowPanel set to true.
		/// </summary>
		protected override void OnPreWorkflowFinished(WorkflowResult result)
		{
			OnPreWorkflowFinished(result, true);
		}

		/// <summary>
		/// On success the base is not told yet: the children's pre-workflows run first, in the
		/// order circuit 1, circuit 2, phase 1, phase 2. Any failure passes that result straight to
		/// the base.
		/// </summary>
		protected override void OnPreWorkflowFinished(WorkflowResult result, bool hideWorkflowPanel)
		{
			if (result == WorkflowResult.Succeeded)
			{
				// executed prior this workflow first

				reconfigCircuit1Workflow.PreWorkflowFinished += ReconfigCircuit1Workflow_PreWorkflowFinished;
				reconfigCircuit1Workflow.PreWorkflow();
			}
			else
			{
				base.OnPreWorkflowFinished(result, hideWorkflowPanel);
			}
		}

		/// <summary>
		/// Second link of the pre-workflow chain. A non-success result ends the chain with the
		/// child's result and panel flag.
		/// </summary>
		private void ReconfigCircuit1Workflow_PreWorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigCircuit1Workflow

				reconfigCircuit2Workflow.PreWorkflowFinished += ReconfigCircuit2Workflow_PreWorkflowFinished;
				reconfigCircuit2Workflow.PreWorkflow();
			}
			else
			{
				base.OnPreWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// Third link of the pre-workflow chain; on success it starts the phase 1 child.
		/// </summary>
		private void ReconfigCircuit2Workflow_PreWorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigCircuit2Workflow

				reconfigPhase1Workflow.PreWorkflowFinished += ReconfigPhase1Workflow_PreWorkflowFinished;
				reconfigPhase1Workflow.PreWorkflow();
			}
			else
			{
				base.OnPreWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// Fourth link of the pre-workflow chain; on success it starts the phase 2 child.
		/// </summary>
		private void ReconfigPhase1Workflow_PreWorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigPhase1Workflow

				reconfigPhase2Workflow.PreWorkflowFinished += ReconfigPhase2Workflow_PreWorkflowFinished;
				reconfigPhase2Workflow.PreWorkflow();
			}
			else
			{
				base.OnPreWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// The phase 2 child's result goes to the base unchanged, but the panel is kept whatever
		/// that child reported.
		/// </summary>
		private void ReconfigPhase2Workflow_PreWorkflowFinished(object sender, WorkflowEventArgs e)
		{
			//
			// executed last
			//
			base.OnPreWorkflowFinished(e.Result, false);
		}

		/// <summary>
		/// Runs the children's post-workflows in the same order as the pre-workflow chain;
		/// base.OnPostWorkflowFinished is called only after the last one.
		/// </summary>
		private void OnPostWorkflowFinished(WorkflowResult mainWorkflowResult)
		{
			mainWorkflowResultForPostWorkflowEvents = mainWorkflowResult;

			reconfigCircuit1Workflow.PostWorkflowFinished += ReconfigCircuit1Workflow_PostWorkflowFinished;
			reconfigCircuit1Workflow.PostWorkflow(mainWorkflowResultForPostWorkflowEvents);
		}

		/// <summary>
		/// Each post link starts the next child regardless of what the previous one did, since no
		/// result is checked here.
		/// </summary>
		private void ReconfigCircuit1Workflow_PostWorkflowFinished(object sender, EventArgs e)
		{
			reconfigCircuit2Workflow.PostWorkflowFinished += ReconfigCircuit2Workflow_PostWorkflowFinished;
			reconfigCircuit2Workflow.PostWorkflow(mainWorkflowResultForPostWorkflowEvents);
		}

		private void ReconfigCircuit2Workflow_PostWorkflowFinished(object sender, EventArgs e)
		{
			reconfigPhase1Workflow.PostWorkflowFinished += ReconfigPhase1Workflow_PostWorkflowFinished;
			reconfigPhase1Workflow.PostWorkflow(mainWorkflowResultForPostWorkflowEvents);
		}

		private void ReconfigPhase1Workflow_PostWorkflowFinished(object sender, EventArgs e)
		{
			reconfigPhase2Workflow.PostWorkflowFinished += ReconfigPhase2Workflow_PostWorkflowFinished;
			reconfigPhase2Workflow.PostWorkflow(mainWorkflowResultForPostWorkflowEvents);
		}

		/// <summary>
		/// End of the post chain: the whole workflow's post stage is reported finished only now.
		/// </summary>
		private void ReconfigPhase2Workflow_PostWorkflowFinished(object sender, EventArgs e)
		{
			base.OnPostWorkflowFinished();
		}

		/// <summary>
		/// Both templates are fetched or created before any trace needs them, and the returned
		/// templates are discarded. Nothing more happens until the selection container closes.
		/// </summary>
		public override void PreWorkflow()
		{
			//
			// upadate settings of TopologySearchTemplateFactory & CommonTopologySearchTemplateFactory
			//
			TopologySearchTemplatesFactory.GetOrCreateTemplate(NASearchTemplateType.LoadTransfer, Document.Connection);
			CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindFeeders, Document.Connection);

			// Nulls mean nothing is prefilled; the rebuilt container after a failed check passes
			// the previous devices instead.
			IWorkflowContainer loadTransferContainer = BuildSelectFeatureToOpenAndCloseContainer(null, null);
			loadTransferContainer.Closed += SelectStartFeaturesContainer_Closed;
			WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(loadTransferContainer);
		}

		/// <summary>
		/// Builds the two-chooser container. Prefilled features are validated without error
		/// messages before any handler is attached, so prefilling does not start the duplicate
		/// check.
		/// </summary>
		private IWorkflowContainer BuildSelectFeatureToOpenAndCloseContainer(Feature featureToOpen, Feature featureToClose)
		{
			// Captured by the delegate and shared by both choosers, so a DataChanged raised while
			// StartFeatureSelected is still running returns at once.
			bool alreadyWithinFeatureSelectedMethod = false;
			WorkflowData.DataChangedDelegate dataChangedDelegate =
				delegate(WorkflowData workflowData, EventArgs e)
				{
					if (alreadyWithinFeatureSelectedMethod)
					{
						return;
					}
					alreadyWithinFeatureSelectedMethod = true;
					try
					{
						StartFeatureSelected(workflowData, true);
					}
					finally
					{
						alreadyWithinFeatureSelectedMethod = false;
					}
				};

			//
			// create workflow container with 2 controls
			//
			List<FeatureClass> electricBaseClassesButNotConductors = new List<FeatureClass>(ElectricTopology.BaseClasses.Count);
			// One class list, without conductors, serves as the allowed classes for both choosers.
			foreach (var baseClass in ElectricTopology.BaseClasses)
			{
				if (!string.Equals("EL_CONDUCTOR", baseClass.Name, StringComparison.InvariantCultureIgnoreCase)) // conductors have circuitless state
				{
					electricBaseClassesButNotConductors.Add(baseClass);
				}
			}
			// Created with a Close button; SelectStartFeaturesContainer_Closed later treats any
			// DialogResult other than OK as a cancel.
			IWorkflowContainer container = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close, Properties.Resources.ModuleName, false);

			// open device
			IWorkflowUserControl workflowUserControl;
			var deviceToOpenData = new ChooseFeatureData(WorkflowSupport, KEY_SELECT_FEATURE_TO_OPEN_DATA, false, true, electricBaseClassesButNotConductors.ToArray());
			deviceToOpenData.Title = Properties.Resources.SelectDeviceToOpen;
			if (featureToOpen != null)
			{
				deviceToOpenData.ChosenFeatures.Add(featureToOpen);
				StartFeatureSelected(deviceToOpenData, false);
			}
			deviceToOpenData.DataChanged += dataChangedDelegate;
			// Handlers run in subscription order: validation and label first, then the
			// same-feature check against the other chooser.
			deviceToOpenData.DataChanged += CheckIfSelectedFeaturesAreDifferent;
			workflowUserControl = WorkflowUserControlFactory.Create(deviceToOpenData);
			container.AddUserControl(workflowUserControl);

			// close device
			var deviceToCloseData = new ChooseFeatureData(WorkflowSupport, KEY_SELECT_FEATURE_TO_CLOSE_DATA, false, true, electricBaseClassesButNotConductors.ToArray());
			deviceToCloseData.Title = Properties.Resources.SelectDeviceToClose;
			if (featureToClose != null)
			{
				deviceToCloseData.ChosenFeatures.Add(featureToClose);
				StartFeatureSelected(deviceToCloseData, false);
			}
			deviceToCloseData.DataChanged += dataChangedDelegate;
			deviceToCloseData.DataChanged += CheckIfSelectedFeaturesAreDifferent;
			workflowUserControl = WorkflowUserControlFactory.Create(deviceToCloseData);
			container.AddUserControl(workflowUserControl);

			return container;
		}

		/// <summary>
		/// Validates one chooser's pick. Zero or several features are ignored, a non-device only
		/// warns, and a device without exactly two connected items clears the selection. A valid
		/// device gets a label with its class caption and circuit FID. For example, a device with
		/// three connected items is cleared and a warning appears only when the flag is true.
		/// </summary>
		private void StartFeatureSelected(WorkflowData data, bool showInvalidNumberOfConnectedFeaturesErrorMessage)
		{
			// The flyout is refreshed before any early return, so each DataChanged redraws it even
			// for an ignored pick.
			WorkflowSupport.WorkflowExplorerFlyIn.Refresh();

			var chooseStartFeatureData = (ChooseFeatureData) data;
			FeatureList chosenFeatures = chooseStartFeatureData.ChosenFeatures;

			if (chosenFeatures.Count != 1)
			{
				return;
			}

			Feature chosenFeature = chosenFeatures[0];
			var device = Device.Get(chosenFeature);
			if (device == null)
			{
				// An unsupported feature keeps its selection here; only the two-connection check
				// below clears it.
				WorkflowSupport.ShowMessageBox(string.Format(Properties.Resources.OnlyPointDeviceAllowed, chosenFeature.FeatureClass.Caption, chosenFeature.FID),
					MessageBoxIcon.Warning);
				return;
			}

			// The fetcher comes from the chosen feature's class connection, not from
			// Document.Connection.
			ExpiringCollection<ILogicalTopologyFeatureItem> connectedFeatures = device.GetConnectedFeatureItems(NAFeatureItemFetcher.GetInstance(chosenFeature.FeatureClass.Connection));
			if (connectedFeatures.Count != 2)
			{
				chooseStartFeatureData.ChosenFeatures = new FeatureList();
				if (showInvalidNumberOfConnectedFeaturesErrorMessage)
				{
					WorkflowSupport.ShowMessageBox(Properties.Resources.OnlyElectricFeaturesWithTwoConnectionsAllowed,
						MessageBoxIcon.Warning);
				}
				return;
			}

			string circuitFidText;
			if (device.Circuit != null)
			{
				circuitFidText = device.Circuit.FID.ToString(CultureInfo.CurrentCulture);
			}
			else
			{
				// A device without a circuit still passes; only its label shows the no-circuit
				// text.
				circuitFidText = Properties.Resources.NoCircuit;
			}

			// The literal "{0}" is passed as the first argument, so the formatted label still
			// holds a {0} placeholder for a later formatting pass.
			chooseStartFeatureData.LabelText = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ElectricFeatureSelectorWithCircuitLabelText,
				"{0}" /* keep formatting for application */, device.FeatureClass.Caption, circuitFidText);
		}

		/// <summary>
		/// Once both choosers are complete, compares their first features by FID. On a match only
		/// the chooser that just changed is cleared, and the other keeps its pick.
		/// </summary>
		private void CheckIfSelectedFeaturesAreDifferent(WorkflowData workflowData, EventArgs e)
		{
			ChooseFeatureData chooseFeatureData = null;
			ChooseFeatureData chooseFeatureDataOther = null;
			// Any key other than the open key is treated as the close chooser.
			if (workflowData.Key.Equals(KEY_SELECT_FEATURE_TO_OPEN_DATA))
			{
				chooseFeatureData = (ChooseFeatureData) workflowData;
				chooseFeatureDataOther = (ChooseFeatureData) workflowData.DataList[KEY_SELECT_FEATURE_TO_CLOSE_DATA];
			}
			else
			{
				chooseFeatureData = (ChooseFeatureData) workflowData;
				chooseFeatureDataOther = (ChooseFeatureData) workflowData.DataList[KEY_SELECT_FEATURE_TO_OPEN_DATA];
			}

			// A null opposite chooser or one still incomplete skips the comparison.
			if (chooseFeatureData.DataComplete && chooseFeatureDataOther != null && chooseFeatureDataOther.DataComplete)
			{
				var featuresChoosen = chooseFeatureData.ChosenFeatures;
				var featuresOtherChoosen = chooseFeatureDataOther.ChosenFeatures;

				if (featuresChoosen.Count > 0 && featuresOtherChoosen.Count > 0 &&
					featuresChoosen[0].FID == featuresOtherChoosen[0].FID) // are those features still different?
				{
					// reset features
					chooseFeatureData.ChosenFeatures = new FeatureList();
					WorkflowSupport.ShowMessageBox(Properties.Resources.DontSelectSameFeatureToOpenAndClose, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// A non-OK close ends the pre-workflow as Failed. Otherwise the first pick of each chooser
		/// becomes a Device, and both checks run in a progress-bar worker whose outcome reaches
		/// CheckingSelectedFeaturesConnectivityProgressBar_Finished.
		/// </summary>
		private void SelectStartFeaturesContainer_Closed(object sender, EventArgs e)
		{
			var container = (IWorkflowContainer) sender;
			if (container.DialogResult != DialogResult.OK)
			{
				OnPreWorkflowFinished(WorkflowResult.Failed);
				return;
			}

			var deviceToOpenData = (ChooseFeatureData) container.DataList[KEY_SELECT_FEATURE_TO_OPEN_DATA];
			var deviceToCloseData = (ChooseFeatureData) container.DataList[KEY_SELECT_FEATURE_TO_CLOSE_DATA];
			deviceToOpen = Device.Get(deviceToOpenData.ChosenFeatures[0]);
			deviceToClose = Device.Get(deviceToCloseData.ChosenFeatures[0]);

			WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.PreCheckOfSelectedFeaturesRuns);
			// The first constructor argument is true unless the running product is AutoCAD.
			var progressBar = new ProgressBar<CheckingSelectedFeaturesData>(!(Product.AutoCAD == ProductInfo.CurrentlyRunning), CheckingSelectedFeaturesConnectivityWorkerMethod);
			progressBar.Finished += CheckingSelectedFeaturesConnectivityProgressBar_Finished;
			progressBar.Data = new CheckingSelectedFeaturesData();
			// The bar is placed near the flyout only outside AutoCAD and only when the children
			// ask for a progress bar over the workflow control.
			if (ShowProgressBarOverWorkflowControl && Product.AutoCAD != ProductInfo.CurrentlyRunning)
			{
				progressBar.PreferredDesktopLocation = WorkflowSupport.CalculateDesktopProgressBarLocationNearWorkflowFlyIn();
			}
			progressBar.ShowProgressBar(Properties.Resources.CheckingConnectivityBetweenSelectedDevices, true);
		}

		/// <summary>
		/// Runs the connectivity check and then the feeder search, one NextTask for each.
		/// FeaturesValid is set only when both pass and no cancel was requested; any early return
		/// leaves it false.
		/// </summary>
		private void CheckingSelectedFeaturesConnectivityWorkerMethod(IStatusDisplay statusDisplay, CheckingSelectedFeaturesData data)
		{
			var statusSequence = new StatusDisplaySequence(statusDisplay, 1, 1);
			statusSequence.NextTask();
			statusSequence.Status = Properties.Resources.CheckingConnectivityBetweenSelectedDevices;

			string errorMessage;
			// The error is copied even on cancel, so it may be null, and the Finished handler then
			// shows no warning.
			if (!CheckConnectivityBetweenSelectedFeatures(statusSequence, out errorMessage) || statusDisplay.IsCancelRequested())
			{
				data.ErrorMessage = errorMessage;
				return;
			}

			statusSequence.NextTask();
			statusSequence.Status = Properties.Resources.SearchingForCircuitsFeeders;
			// FindStartingFeeders writes its own error text into data.
			if (!FindStartingFeeders(statusSequence, data) || statusDisplay.IsCancelRequested())
			{
				return;
			}

			data.FeaturesValid = true;
		}

		/// <summary>
		/// Traces from the open device with the load-transfer template, ending at the close device,
		/// without loop detection. A false trace gives a message. An exception that HandleException
		/// handles gives false with a null message, so the caller shows no second warning, and an
		/// unhandled one is rethrown.
		/// </summary>
		private bool CheckConnectivityBetweenSelectedFeatures(IStatusDisplay statusDisplay, out string errorMessage)
		{
			NetworkSearchTemplate searchTemplate = TopologySearchTemplatesFactory.GetOrCreateTemplate(NASearchTemplateType.LoadTransfer, Document.Connection);
			var tracing = new LogicalTracing(Application, deviceToOpen.Feature, ElectricTopology, searchTemplate, Document.Connection);
			tracing.EndFeatures = new Feature[] { deviceToClose.Feature };
			tracing.DetectLoops = false;
			tracing.IncludeStopFeatures = true;
			tracing.TreatStartFeaturesAsNonStopping = true;
			tracing.ResultParseMethod = LogicalTracing.TreeParseMethod.DeepSearch;
			try
			{
				bool tracingResult = tracing.Trace(statusDisplay);
				if (tracingResult)
				{
					errorMessage = null;
					return tracingResult;
				}

				errorMessage = Properties.Resources.TwoSelectedFeaturesNotElectricallyConnected;
				return false;
			}
			catch (System.Exception ex)
			{
				if (!ex.HandleException(Document, Properties.Resources.ModuleName, tracing.CustomExceptionHandler))
				{
					throw;
				}

				errorMessage = null;
				return false;
			}
		}

		/// <summary>
		/// Traces from the close device with the find-feeders template and loop detection on. It
		/// fails on a failed trace, on loops, on anything other than two valid feeders, or when a
		/// feeder has more than one connected conductor. On success it assigns the feeders to the
		/// four children.
		/// </summary>
		private bool FindStartingFeeders(IStatusDisplay statusDisplay, CheckingSelectedFeaturesData data)
		{
			NetworkSearchTemplate searchTemplate = CommonTopologySearchTemplatesFactory.GetOrCreateTemplate(CommonSearchTemplateType.FindFeeders, Document.Connection);
			var tracing = new LogicalTracing(Application, deviceToClose.Feature, ElectricTopology, searchTemplate, Document.Connection);
			tracing.DetectLoops = true;
			tracing.IncludeStopFeatures = true;
			tracing.TreatStartFeaturesAsNonStopping = true;
			tracing.ResultParseMethod = LogicalTracing.TreeParseMethod.DeepSearch;
			try
			{
				if (!tracing.Trace(statusDisplay))
				{
					data.ErrorMessage = Properties.Resources.UnableToFindFeedersInCircuits;
					return false;
				}
			}
			catch (System.Exception ex)
			{
				if (!ex.HandleException(Document, Properties.Resources.ModuleName, tracing.CustomExceptionHandler))
				{
					throw;
				}

				data.ErrorMessage = null;
				return false;
			}

			// Loops give false with no message. The Finished handler checks LoopFeatureList before
			// the message, so the loop display takes precedence.
			if (tracing.LoopFeatureList != null)
			{
				// display loop feature list in WorkflowExplorerFlyIn
				LoopFeatureList = tracing.LoopFeatureList;
				return false;
			}

			// get feeders - find exactly 2 features with circuit in the circuits search results group
			IDevice feederOfCircuit1;
			IDevice feederOfCircuit2;
			if (!GetFeedersFromTracingResult(tracing.TracingResult, out feederOfCircuit1, out feederOfCircuit2, out data.ErrorMessage))
			{
				return false;
			}

			// optional extra checks of feeders
			ExpiringCollection<IConductor> connectedConductorsOfCircuit1 = feederOfCircuit1.GetConnectedConductors();
			// Only counts above one are rejected: a feeder with 2 conductors fails with its FID
			// and 2 in the message, while 0 or 1 pass.
			if (connectedConductorsOfCircuit1.Count > 1)
			{
				data.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LoadTransferFeederNeedsExactlyOneConnectedConductor,
					feederOfCircuit1.FID, connectedConductorsOfCircuit1.Count);
				return false;
			}
			ExpiringCollection<IConductor> connectedConductorsOfCircuit2 = feederOfCircuit2.GetConnectedConductors();
			if (connectedConductorsOfCircuit2.Count > 1)
			{
				data.ErrorMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.LoadTransferFeederNeedsExactlyOneConnectedConductor,
					feederOfCircuit2.FID, connectedConductorsOfCircuit2.Count);
				return false;
			}

			// set start features for the 2 workflows
			reconfigCircuit1Workflow.Feeder = feederOfCircuit1;
			reconfigPhase1Workflow.StartFeature = feederOfCircuit1;
			reconfigCircuit2Workflow.Feeder = feederOfCircuit2;
			reconfigPhase2Workflow.StartFeature = feederOfCircuit2;

			return true;
		}

		/// <summary>
		/// Gathers the feature class IDs of switchable device classes and scans the trace result. A
		/// device counts as a feeder when it has a circuit FID and its circuit's origin device FID
		/// equals its own FID. Exactly two feeders must be found, on different circuits with
		/// origins set and both with a phase.
		/// </summary>
		private bool GetFeedersFromTracingResult(LogicalTracingResult traceResult, out IDevice feederOfCircuit1, out IDevice feederOfCircuit2, out string errorMessage)
		{
			feederOfCircuit1 = null;
			feederOfCircuit2 = null;

			var feeders = new List<IDevice>();
			DeviceClasses deviceClasses = DeviceClassAttributesExtension.GetDeviceClassAttributes(this.Document.Connection);
			// Only switchable device classes are added to the set.
			var deviceFeatureClassIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(deviceClasses.Count);
			foreach (DeviceClass deviceClass in deviceClasses[DeviceType.Switchable])
			{
				deviceFeatureClassIds.Put(deviceClass.FeatureClassId);
			}
			foreach (Feature feature in traceResult.ResultFeatures.Features)
			{
				if (deviceFeatureClassIds.Contains(feature.FeatureClass.ID))
				{
					Device device = Device.Get(feature);
					if (device != null)
					{
						if (device.CircuitFID.HasValue)
						{
							if (device.Circuit.DeviceOriginFID.HasValue)
							{
								if (device.Circuit.DeviceOriginFID.HasValue)
								{
									if (device.Circuit.DeviceOriginFID.Value == device.FID)
									{
										feeders.Add(device);
									}
								}
							}
						}
					}
				}
			}

			// Zero, one, or three and more feeders all give the same message.
			if (feeders.Count != 2)
			{
				errorMessage =
					Properties.Resources.MakeSureExactlyOneFeederPerCircuit;
				return false;
			}

			//
			// check feeders more carefully
			//
			IDevice potentialFeeder1 = feeders[0];
			IDevice potentialFeeder2 = feeders[1];
			ICircuit circuit1 = potentialFeeder1.Circuit;
			ICircuit circuit2 = potentialFeeder2.Circuit;
			if (circuit1 == null || !circuit1.DeviceOriginFID.HasValue
				|| circuit2 == null || !circuit2.DeviceOriginFID.HasValue)
			{
				errorMessage = Properties.Resources.MakeSureBothFeedersLinkingToCircuitAndVicaVersa;
				return false;
			}
			// Compares the nullable circuit FIDs, so two feeders on one circuit are rejected.
			if (potentialFeeder1.CircuitFID.Equals(potentialFeeder2.CircuitFID))
			{
				errorMessage = Properties.Resources.BothFeedersHaveAssignedSameCircuit;
				return false;
			}
			if (potentialFeeder1.Phase == null || potentialFeeder2.Phase == null)
			{
				errorMessage = Properties.Resources.PhaseHasToBeAssignedToFeedersOfCircuits;
				return false;
			}

			feederOfCircuit1 = potentialFeeder1;
			feederOfCircuit2 = potentialFeeder2;
			errorMessage = null;
			return true;
		}

		/// <summary>
		/// An exception or a failed run ends the pre-workflow as Failed. Valid features continue it
		/// with the panel kept. Found loops are shown and highlighted with no reselection. Any
		/// other failure shows its message, if there is one, and rebuilds the selection container
		/// prefilled with the previous devices.
		/// </summary>
		private void CheckingSelectedFeaturesConnectivityProgressBar_Finished(object sender, ProgressBarEventArgs e)
		{
			if (e.Exception != null)
			{
				WorkflowSupport.HandleException(e.Exception);
				OnPreWorkflowFinished(WorkflowResult.Failed);
				return;
			}
			if (!e.Succeeded)
			{
				OnPreWorkflowFinished(WorkflowResult.Failed);
				return;
			}

			var progressBar = (ProgressBar<CheckingSelectedFeaturesData>) sender;
			CheckingSelectedFeaturesData data = progressBar.Data;
			if (data.FeaturesValid)
			{
				// Calling the override with Succeeded starts the children's pre-workflow chain.
				OnPreWorkflowFinished(WorkflowResult.Succeeded, false);
				return;
			}

			if (LoopFeatureList != null)
			{
				// IF loop features where found display in flyin
				// select this type of error always first to ensure parsers processes al features etc.
				IWorkflowContainer batchResultContainer = BuildFeatureExplorerForLoops(Properties.Resources.ErrorTextMaintenanceWorkflowLoadTransferLoopsFound);
				batchResultContainer.Closed += this.LoopsFeatureExplorerContainer_Closed;
				WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(batchResultContainer);
				// These highlights stay until PostWorkflow of the parent workflow unhighlights the
				// map.
				Document.Map.HighlightFeatures(new FeatureList(LoopFeatureList), HighlightModes.Highlight, true);
				return;
			}

			if (!string.IsNullOrEmpty(data.ErrorMessage))
			{
				WorkflowSupport.ShowMessageBox(data.ErrorMessage, MessageBoxIcon.Warning);
			}

			// The old devices are used for prefilling first and only then cleared, so a new OK
			// close must set them again.
			IWorkflowContainer loadTransferContainer = BuildSelectFeatureToOpenAndCloseContainer(deviceToOpen.Feature, deviceToClose.Feature);
			loadTransferContainer.Closed += SelectStartFeaturesContainer_Closed;
			deviceToOpen = null;
			deviceToClose = null;
			WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(loadTransferContainer);
		}

		/// <summary>
		/// Suspends the topology updater, then opens and detaches the open device and closes the
		/// close device inside one topology burst over their two classes. The children then run in
		/// the order circuit 1, phase 1, circuit 2, phase 2. This order differs from the pre and
		/// post chains because each phase child needs its circuit partner's tracing result.
		/// </summary>
		public override void ExecuteWorkflow(FeatureUpdateCache theFeatureUpdateCache, IStatusDisplay statusDisplay)
		{
			if (IsParentWorkflow)
			{
				WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.WaitWhileWorkflowRuns);
			}

			SuspendTopologyUpdater();

			this.featureUpdateCache = theFeatureUpdateCache;
			// Five tasks: the device update, then one for each child. Each handler calls NextTask
			// before it starts its child.
			this.reconfigCircuitsStatusSequence = new StatusDisplaySequence(statusDisplay, 1, 5, 5, 5, 5);

			using (Document.Connection.StartTopologyBurst(new FeatureClass[] { deviceToOpen.FeatureClass, deviceToClose.FeatureClass }))
			{
				reconfigCircuitsStatusSequence.NextTask();
				reconfigCircuitsStatusSequence.Status = Properties.Resources.UpdatingSelectedDevices;
				// Two steps, one after each device Update.
				reconfigCircuitsStatusSequence.Maximum = 2;

				deviceToOpen.State = State.Open;
				deviceToOpen.Circuit = null; // detaches also from circuit
				deviceToOpen.Phase = null; // detaches also from circuit
				deviceToClose.State = State.Close;

				deviceToOpen.Update();
				reconfigCircuitsStatusSequence.PerformStep();

				deviceToClose.Update();
				reconfigCircuitsStatusSequence.PerformStep();
			}

			reconfigCircuitsStatusSequence.NextTask();
			reconfigCircuit1Workflow.WorkflowFinished += ReconfigCircuit1Workflow_WorkflowFinished;
			reconfigCircuit1Workflow.ExecuteWorkflow(featureUpdateCache, reconfigCircuitsStatusSequence);
		}

		/// <summary>
		/// Phase 1 receives circuit 1's tracing result before it runs. A non-success result ends
		/// the whole workflow with that child's result.
		/// </summary>
		private void ReconfigCircuit1Workflow_WorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigCircuit1Workflow

				reconfigPhase1Workflow.TracingResult = reconfigCircuit1Workflow.TracingResult;
				reconfigCircuitsStatusSequence.NextTask();
				reconfigPhase1Workflow.WorkflowFinished += ReconfigPhase1Workflow_WorkflowFinished;
				reconfigPhase1Workflow.ExecuteWorkflow(featureUpdateCache, reconfigCircuitsStatusSequence);
			}
			else
			{
				OnWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// Circuit 2 starts only after phase 1 succeeds; a failure again ends the workflow with the
		/// child's result.
		/// </summary>
		private void ReconfigPhase1Workflow_WorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigPhase1Workflow

				reconfigCircuitsStatusSequence.NextTask();
				reconfigCircuit2Workflow.WorkflowFinished += ReconfigCircuit2Workflow_WorkflowFinished;
				reconfigCircuit2Workflow.ExecuteWorkflow(featureUpdateCache, reconfigCircuitsStatusSequence);
			}
			else
			{
				OnWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// Mirrors the first pair: phase 2 takes circuit 2's tracing result before it runs.
		/// </summary>
		private void ReconfigCircuit2Workflow_WorkflowFinished(object sender, WorkflowEventArgs e)
		{
			if (e.Result == WorkflowResult.Succeeded)
			{
				// executed after reconfigCircuit2Workflow

				reconfigPhase2Workflow.TracingResult = reconfigCircuit2Workflow.TracingResult;

				reconfigCircuitsStatusSequence.NextTask();
				reconfigPhase2Workflow.WorkflowFinished += ReconfigPhase2Workflow_WorkflowFinished;
				reconfigPhase2Workflow.ExecuteWorkflow(featureUpdateCache, reconfigCircuitsStatusSequence);
			}
			else
			{
				OnWorkflowFinished(e.Result, e.HideWorkflowPanel);
			}
		}

		/// <summary>
		/// The result of the last child becomes the result of the whole workflow.
		/// </summary>
		private void ReconfigPhase2Workflow_WorkflowFinished(object sender, WorkflowEventArgs e)
		{
			this.OnWorkflowFinished(e.Result, e.HideWorkflowPanel);
		}

		/// <summary>
		/// A parent workflow clears map highlights and confirms success to the user. Every call,
		/// parent or not, then runs the children's post chain.
		/// </summary>
		public override void PostWorkflow(WorkflowResult mainWorkflowResult)
		{
			if (IsParentWorkflow)
			{
				// at this stage all parents (except the workflow manager) are already lost
				this.Document.Map.UnhighlightFeatures();

				if (mainWorkflowResult == WorkflowResult.Succeeded)
				{
					this.WorkflowSupport.ShowMessageBox(Properties.Resources.LoadTransferWorkflowFinished, MessageBoxIcon.Information);
				}
			}

			this.OnPostWorkflowFinished(mainWorkflowResult);
		}

		#endregion

		#region *** data ***

		// intermediate status codes
		private class CheckingSelectedFeaturesData
		{
			/// <summary>
			/// Stays false unless the worker reaches its end, so any early return or cancel counts
			/// as invalid.
			/// </summary>
			internal bool FeaturesValid;
			/// <summary>
			/// Null or empty means the Finished handler shows no warning before rebuilding the
			/// selection.
			/// </summary>
			internal string ErrorMessage;
		}

		#endregion
	}
}
