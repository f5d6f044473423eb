using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Utilities.App.FeatureExplorer;
using Autodesk.Map.IM.Utilities.App.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Properties;
using TreeNode = Autodesk.Map.IM.Forms.TreeNode;

namespace Autodesk.Map.IM.Workflows.Forms.Builder
{
	/// <summary>
	/// Builder to create the workflow container for finding and restricting non-split points
	/// </summary>
		public sealed class FindNonSplitPointOnSectionContainerBuilder
		{
			/// <summary>
			/// identifier of the action to soft split utility sections
			/// </summary>
			private const string SoftSplitOnSectionAction = "TB_WW_ACT_SOFT_SPLIT_ON_SECTION";

			/// <summary>
			/// identifier of the action to hard split utility sections
			/// </summary>
			private const string HardSplitOnSectionAction = "TB_WW_ACT_HARD_SPLIT_ON_SECTION";
			private readonly WorkflowSupport workflowSupport;
			private readonly Utility utility;
			private readonly FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers dataIdentifiers;
			private readonly FindNonSplitPointOnSectionContainerBuilder.ResourcesData resourcesData;
			private readonly FindNonSplitPointOnSectionContainerBuilder.SettingsData settingsData;
			private string attrNameToRenderResultNode;
			private readonly EventHandler onClosedEventHandler;

		    /// <summary>
		    /// 
		    /// </summary>
		    /// <param name="workflowSupport">WorkflowSupport containing the workflow explorer the container should be shown in</param>
		    /// <param name="utility">The utility for what to call the workflow</param>
		    /// <param name="dataIdentifiers">Identifier strings for the workflow container data</param>
		    /// <param name="resourcesData">Binding data for resource file</param>
		    /// <param name="settingsData">Binding data for the settings file</param>
		    public FindNonSplitPointOnSectionContainerBuilder(WorkflowSupport workflowSupport, Utility utility, FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers dataIdentifiers, FindNonSplitPointOnSectionContainerBuilder.ResourcesData resourcesData, FindNonSplitPointOnSectionContainerBuilder.SettingsData settingsData)
				: this(workflowSupport, utility, dataIdentifiers, resourcesData, settingsData, null)
			{
			}

		    /// <summary>
		    /// 
		    /// </summary>
		    /// <param name="workflowSupport">WorkflowSupport containing the workflow explorer the container should be shown in</param>
		    /// <param name="utility">The utility for what to call the workflow</param>
		    /// <param name="dataIdentifiers">Identifier strings for the workflow container data</param>
		    /// <param name="resourcesData">Binding data for resource file</param>
		    /// <param name="settingsData">Binding data for the settings file</param>
		    /// <param name="onClosedEventHandler">Event handler for closed event of the resulting workflow container</param>
		    public FindNonSplitPointOnSectionContainerBuilder(WorkflowSupport workflowSupport, Utility utility, FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers dataIdentifiers, FindNonSplitPointOnSectionContainerBuilder.ResourcesData resourcesData, FindNonSplitPointOnSectionContainerBuilder.SettingsData settingsData, EventHandler onClosedEventHandler)
			{
				if (workflowSupport == null)
				{
					throw new ArgumentNullException("workflowSupport");
				}
				if (utility == null)
				{
					throw new ArgumentNullException("utility");
				}
				if (dataIdentifiers == null)
				{
					throw new ArgumentNullException("dataIdentifiers");
				}
				if (resourcesData == null)
				{
					throw new ArgumentNullException("resourcesData");
				}
				if (settingsData == null)
				{
					throw new ArgumentNullException("settingsData");
				}
				this.workflowSupport = workflowSupport;
				this.utility = utility;
				this.dataIdentifiers = dataIdentifiers;
				this.resourcesData = resourcesData;
				this.settingsData = settingsData;
				this.onClosedEventHandler = onClosedEventHandler;
			}

			#region public methods
			/// <summary>
			/// Set or get the attribute name which is rendered as the networkConnector node text
			/// </summary>
			public string AttrNameToRenderResultNode
			{
				get
				{
					return this.attrNameToRenderResultNode;
				}
				set
				{
					// Null and empty strings are both stored as null.
					if (string.IsNullOrEmpty(value))
					{
						this.attrNameToRenderResultNode = null;
					}
					else
					{
						this.attrNameToRenderResultNode = value;
					}
				}
			}

		    /// <summary>
		    /// builds the container
		    /// </summary>
		    /// <returns>The container for using in the workflow explorer</returns>
		    public IWorkflowContainer BuildContainer()
			{
				IWorkflowContainer workflowContainer = WorkflowContainerFactory.Create(this.workflowSupport, ContainerButtons.OkCancel, this.resourcesData.ApplicationName, false);
				// use the eventhandler provided by user
				if (onClosedEventHandler != null)
				{
				    workflowContainer.Closed += onClosedEventHandler;
				}
				else
				{
				    workflowContainer.Closed += this.FindNonSplitPointOnSection_Closed;
				}
				var featureClasses = this.utility.Dictionary.GetFeatureClasses(Autodesk.Map.IM.Data.FeatureClassType.Basic);
				ChooseFeatureClassData data = new ChooseFeatureClassData(this.workflowSupport, this.dataIdentifiers.ChosenFeatureClassesDataId, featureClasses, true, true, true, this.settingsData.SettingsThema, this.settingsData.ChosenFeatureClassesKey);
				IChooseFeatureClassControl control = WorkflowUserControlFactory.Create(data) as IChooseFeatureClassControl;
				workflowContainer.AddUserControl(control);
				// Only point features of this utility can be chosen to restrict the result.
				ChooseFeatureData data2 = new ChooseFeatureData(this.workflowSupport, this.dataIdentifiers.ChoseFeatureDataId, true, false, new FeatureClass[]
				{
					this.utility.PointFeatureClass
				});
				data2.Title = Resources.ChooseFeaturesToRestrictResult;
				IWorkflowUserControl control2 = WorkflowUserControlFactory.Create(data2);
				workflowContainer.AddUserControl(control2);
				// The fly-in is refreshed whenever the chosen points change.
				data2.DataChanged += this.ChooseFeatureDataChanged;
				return workflowContainer;
			}

		    /// <summary>
		    /// refreshes the workflow container after the data has changed
		    /// </summary>
		    /// <param name="data">unused</param>
		    /// <param name="e">unused</param>
		    private void ChooseFeatureDataChanged(WorkflowData data, EventArgs e)
			{
				this.workflowSupport.WorkflowExplorerFlyIn.Refresh();
			}
			#endregion public methods

			#region private methods

		    /// <summary>
		    /// handles the closed event of the workflow container
		    /// performs the search for non split points with the defined parameters
		    /// and initializes the container to show the results
		    /// </summary>
		    /// <param name="sender">the workflow container</param>
		    /// <param name="e">unused</param>
		    private void FindNonSplitPointOnSection_Closed(object sender, EventArgs e)
			{
				IWorkflowContainer inputContainer = sender as IWorkflowContainer;
				// only open the result window if the container was closed with ok
				if (inputContainer.DialogResult != DialogResult.OK)
				{
					this.workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
					return;
				}
				ChooseFeatureClassData rawData = inputContainer.DataList[this.dataIdentifiers.ChosenFeatureClassesDataId] as ChooseFeatureClassData;
				ChooseFeatureData chosenFeatures = inputContainer.DataList[this.dataIdentifiers.ChoseFeatureDataId] as ChooseFeatureData;
				FindNonSplitPoints tracing = new FindNonSplitPoints(this.workflowSupport.Document, this.utility, rawData.SelectedFeatureClasses);
				tracing.RestrictResult(chosenFeatures.ChosenFeatures);
				// Logical Network uses a ProgressBarTask that can stop the trace; other products
				// use a continuous status form with its cancel button disabled.
				if (ProductInfo.CurrentlyRunning != Config.Product.LogicalNetwork)
				{
					StatusForm<UtilityTracing> statusForm = StatusForm<UtilityTracing>.CreateContinuousForm(this.TraceJob);
					statusForm.Status = Resources.SearchingForNonSplitPoints;
					statusForm.CancelButtonEnabled = false;
					statusForm.SetParameters(new UtilityTracing[]
					{
						tracing
					});
					try
					{
						statusForm.CancelClicked += this.statusForm_CancelClicked;
						statusForm.ShowDialog();
					}
					finally
					{
						statusForm.CancelClicked -= this.statusForm_CancelClicked;
						// The result container is shown in finally, so it also appears after a
						// failed or stopped trace, built from whatever features were found.
						this.ShowSplitSectionOnPointContainer(tracing);
					}
					return;
				}
				ProgressBarTask task = new ProgressBarTask();
				task.Canceled += delegate (object sender2, EventArgs e2)
				{
					tracing.StopTracing();
				};
				task.Execute += delegate (object sender2, EventArgs e2)
				{
					// The bar has only two steps; it jumps to full once the trace ends.
					task.Max = 2L;
					task.Status = Resources.SearchingForNonSplitPoints;
					try
					{
						tracing.StartTrace();
					}
					finally
					{
						task.Value = 2L;
						task.Done();
						// As in the other branch, results are shown even if StartTrace throws.
						this.ShowSplitSectionOnPointContainer(tracing);
					}
				};
				task.Run();
			}

		    /// <summary>
		    /// creates a new workflow container with the features found for the trace
		    /// </summary>
		    /// <param name="tracing">UtilityTracing containing the features found</param>
		    private void ShowSplitSectionOnPointContainer(FindNonSplitPoints tracing)
			{
				// With no results, the explorer is cleared and a warning shown instead of an empty
				// result container.
				if (tracing.FoundFeatures.Count == 0)
				{
					this.workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
					this.workflowSupport.Application.MessageBox(Resources.WarningNoNonSplitPointsFound);
					return;
				}
				IWorkflowContainer resultContainer = WorkflowContainerFactory.Create(this.workflowSupport, ContainerButtons.Close, this.resourcesData.ApplicationName, false);
				resultContainer.Closed += this.splitSectionOnPointContainer_Closed;
				FeatureExplorerUtilityData data = new FeatureExplorerUtilityData(this.workflowSupport, "UtilityFeatureListData", this.resourcesData.ResultTreeRootName, tracing.FoundFeatures as System.Collections.ICollection, this.AttrNameToRenderResultNode);
				AbstractFeatureExplorerController controller = data.Controller;
				// The default delete action is replaced by the soft and hard split actions.
				controller.RemoveAction("TB_ACT_DELETE");
				Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action action = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action(SoftSplitOnSectionAction, "SoftSplit", Resources.SoftSplitOnSectionCaption, Resources.SoftSplitOnSectionTooltip, true, true, true);
				action.Execute += this.SoftSplitOnSectionAction_Execute;
				action.AdaptActionToSelection += this.SplitOnSectionAction_AdaptActionToSelection;
				controller.AddAction(action);
				Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action action2 = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action(HardSplitOnSectionAction, "HardSplit", Resources.HardSplitOnSectionCaption, Resources.HardSplitOnSectionTooltip, true, true, true);
				action2.Execute += this.HardSplitOnSectionAction_Execute;
				action2.AdaptActionToSelection += this.SplitOnSectionAction_AdaptActionToSelection;
				controller.AddAction(action2);
				IWorkflowUserControl control = WorkflowUserControlFactory.Create(data);
				resultContainer.AddUserControl(control);
				this.workflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(resultContainer);
			}

		    /// <summary>
		    /// hides the user controls when the result container was closed
		    /// </summary>
		    /// <param name="sender">unused</param>
		    /// <param name="e">unused</param>
		    private void splitSectionOnPointContainer_Closed(object sender, EventArgs e)
			{
				this.workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}

		    /// <summary>
		    /// handles the cancellation of search for non splitpoints
		    /// </summary>
		    /// <param name="sender"></param>
		    /// <param name="e"></param>
		    private void statusForm_CancelClicked(object sender, EventArgs e)
			{
				StatusForm<UtilityTracing> statusForm = sender as StatusForm<UtilityTracing>;
				statusForm.CancelButtonEnabled = false;
				// Only the first parameter is stopped; TraceJob likewise traces only
				// parameters[0].
				UtilityTracing parameter = statusForm.Parameters[0];
				if (parameter != null)
				{
					parameter.StopTracing();
				}
			}

		    /// <summary>
		    /// Adapt selected action depending on the current selection
		    /// </summary>
		    /// <param name="sender">Action that is supposed to be called</param>
		    /// <param name="e">information about the selected feature</param>
		    private void SplitOnSectionAction_AdaptActionToSelection(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
		{
			Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action action = (Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action)sender;
			// The split actions are enabled only while a tree node is selected.
			action.Enabled = e.TreeNode != null;
		}

		    /// <summary>
		    /// handles the actions to do for a hard split of the selected section(s)
		    /// </summary>
		    /// <param name="sender">the action that was performed</param>
		    /// <param name="e">information about the selection</param>
		    private void HardSplitOnSectionAction_Execute(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
		{
			SplitOnSection(e, true);
		}

		    /// <summary>
		    /// handles the actions to do for a soft split of the selected section(s)
		    /// </summary>
		    /// <param name="sender">the action that was performed</param>
		    /// <param name="e">information about the selection</param>
		    private void SoftSplitOnSectionAction_Execute(object sender, Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e)
		{
			SplitOnSection(e, false);
		}

		    /// <summary>
		    /// splits the selected network line(s) in half at the associated point(s)
		    /// </summary>
		    /// <param name="e">the selected feature(s)</param>
		    /// <param name="hardSplit">wether to perform a hard split (removing the point) or a soft split</param>
		    /// <remarks> 
		    ///     it is a bit unfortunate that we need to add a variation of the dbms tb_wwsplit_line_at_point branch here - it needs to be kept in sync
		    /// </remarks>
		    private void SplitOnSection(Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs e, bool hardSplit)
		    {
		        object treeNode = null;

		        // Logical Network uses the product's own TreeNode type, while other products use
		        // the Windows Forms TreeNode; the controller expects the matching type.
		        if (ProductInfo.CurrentlyRunning == Config.Product.LogicalNetwork)
		        {
		            treeNode = e.TreeNode as TreeNode;
		        }
		        else
		        {
		            treeNode = e.TreeNode as System.Windows.Forms.TreeNode;
		        }
		        IUtilityFeatureController utilityFeatureController = e.Controller as IUtilityFeatureController;
		        var featuresForTreeNode = utilityFeatureController.GetFeaturesForTreeNode(treeNode, true);
		        if (featuresForTreeNode.Count == 0)
		        {
		            return;
		        }
		        // One feature is split directly, without a progress form or draw burst; two or
		        // more go through a cancellable status form that runs in the GUI thread.
		        if (featuresForTreeNode.Count == 1)
		        {
		            this.SplitOnSectionProgress(null, new object[]
		            {
						e,
						hardSplit,
						featuresForTreeNode
		            });
		            return;
		        }


		        // The draw burst wraps the whole status-form job.
		        using (this.workflowSupport.Document.Map.InitiateDrawBurst())
		        {
		            using (StatusForm<object> statusForm = new StatusForm<object>(SplitOnSectionProgress))
		            {
		                statusForm.SetParameters(new object[]
		                {
							e,
							hardSplit,
							featuresForTreeNode
		                });
		                // Cancel only sets CancelRequested, which the split loop checks after each
		                // point, so a point is never left half split.
		                statusForm.AbortThreadOnCancel = false;
		                statusForm.CancelButtonEnabled = true;
		                statusForm.DoJobInGuiThread = true;
		                statusForm.ShowAndStartJobInGuiThread();
		            }
		        }
		    }

			private void SplitOnSectionProgress(IStatusDisplay status, params object[] parameters)
			{
			    UtilityLine lineA = null, lineB = null;
			    // A single selected feature is split without a status form, so a display that
			    // ignores progress is put in its place.
			    if (null == status) status = new DummyStatusDisplay();

				// The parameter order is e, hardSplit, features, matching both callers in
				// SplitOnSection.
				var e = (Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.SelectionEventArgs)parameters[0];
				bool hardSplit = (bool)parameters[1];
			    var containedFeatures = (ICollection<UtilityFeature>)parameters[2];

				status.Minimum = 0;
                // The bar covers one step per point plus half a step per point for each batch;
                // e.g. 120 points give 120 + 60 = 180, of which 120 come from PerformStep and 25 +
                // 25 + 10 from the per-batch increments below.
                status.Maximum = containedFeatures.Count + containedFeatures.Count / 2;
			    status.Status = hardSplit ? Resources.HardSplitOnSectionCaption : Resources.SoftSplitOnSectionCaption;

			    bool splitFailed = false;
                StringBuilder errorBuilder = new StringBuilder();

                // Points are split in batches of 50, each inside its own topology burst, so the
                // burst for one batch is disposed before the next batch starts.
                foreach (var section in  containedFeatures.Partitiate(50))
				{
					bool cancel = false;
    			    var utility = section[0].UtilityFeatureClass.Utility;
                    using (ITopologyBurst topologyBurst = utility.TBConnection.StartTopologyBurst(new FeatureClass[]
                                                            {
                                                            utility.PointFeatureClass,
                                                            utility.LineFeatureClass
                                                            }))
				    {
						// Loop over the selected features (normally this contains only 1)
				        foreach (UtilityPoint point in section)
				        {
				            ICollection<UtilityLine> sections = FindNonSplitPoints.FindNonSplitSectionsForPoint(this.workflowSupport.Document, this.utility, point);
				            try
				            {
					            bool splitSucceeded = true;
							    foreach (UtilityLine line in sections)
							    {
				                    // The &= keeps every line of the point being split even after
				                    // one split fails; the point counts as failed if any split
				                    // returned false.
				                    splitSucceeded &= line.Split(workflowSupport.Document, point.Point, out lineA, out lineB, hardSplit);
							    }
					            if (!splitSucceeded)
					            {
                                    // Put modified state on the attributes
                                    point.GeomFeature.Attributes["GEOM"].Modified = true;
					                // A failed split marks the point geometry as modified and
					                // stores it, then a single warning is shown once all batches
					                // are done.
					                point.UtilityFeatureClass.UpdateModified(point);
					                splitFailed = true;
					            }
				            }
				            catch (FeatureOutsideJobPerimeterException e1)
				            {
					            errorBuilder.AppendLine(e1.Message);
				            }
				            catch (FeatureLockedException e1)
				            {
					            errorBuilder.AppendLine(e1.Message);
				            }
				            catch (IndustryModelException e1)
				            {
				                if (IndustryModelException.IsDatabaseOperationException(e1))
				                {
				                    // The burst is disposed here, before the message box is shown
				                    // and the loop is left; the using block disposes it again on
				                    // exit.
				                    topologyBurst.Dispose();
				                    workflowSupport.Application.MessageBox(e1.Message, Resources.MessageBoxTitle);
				                    cancel = true;
				                    // Leaves only the inner point loop; the cancel flag makes the
				                    // outer batch loop stop too.
				                    break;
				                }
				                // Only database operation failures are turned into a message and a
				                // cancel; every other IndustryModelException propagates to the
				                // caller.
				                throw;
				            }
				            // The step and the cancel check come after the try block, so a point
				            // that failed with a collected error still advances the bar.
				            status.PerformStep();
				            if (status.CancelRequested)
				            {
				                status.Status = Resources.CancellingTheWorkflow;
				                cancel = true;
				                break;
				            }
				        }
				    }
                    if (cancel)
                    {
                        break;
                    }
                    // Adds the half-step share for this batch after its burst is disposed; a
                    // cancelled batch breaks out before this and never adds it.
                    status.Value += section.Count / 2;
				}
                if (errorBuilder.Length > 0)
				{
                    workflowSupport.Application.MessageBox(errorBuilder.ToString(), Resources.MessageBoxTitle);
				}
				// The tree node is removed even when the run was cancelled or some splits failed.
				e.Controller.RemoveTreeNode(e.TreeNode);
				this.workflowSupport.WorkflowExplorerFlyIn.Refresh();

				if (splitFailed)
				{
				    workflowSupport.Application.MessageBox(Resources.SplitFailedCheckTopologyManually);
				}
			}

		    /// <summary>
		    /// starts the search for non split points
		    /// </summary>
		    /// <param name="progressForm"></param>
		    /// <param name="parameters"></param>
		    private void TraceJob(IStatusDisplay progressForm, params UtilityTracing[] parameters)
			{
				// An empty parameter array is rejected before StartTrace is called.
				if (parameters.Length == 0)
				{
					throw new ArgumentException(Resources.ExceptionTextNoTracingSet, "parameters");
				}
				parameters[0].StartTrace();
			}
			#endregion

		    /// <summary>
		    /// identifiers of the workflow data classes for uniquely accessing
		    /// </summary>
		    public sealed class DataIdentifiers
			{
				internal readonly string ChosenFeatureClassesDataId;
				internal readonly string ChoseFeatureDataId;

			    /// <summary>
			    /// 
			    /// </summary>
			    /// <param name="chosenFeatureClassesDataId">unique identifier of the choosen feature classes data class</param>
			    /// <param name="chooseFeatureDataId">unique identifier of the chose feature data data class</param>
			    public DataIdentifiers(string chosenFeatureClassesDataId, string chooseFeatureDataId)
				{
					if (string.IsNullOrEmpty(chosenFeatureClassesDataId))
					{
						throw new ArgumentNullException("chosenFeatureClassesDataId");
					}
					if (string.IsNullOrEmpty(chooseFeatureDataId))
					{
						throw new ArgumentNullException("chooseFeatureDataId");
					}
					this.ChosenFeatureClassesDataId = chosenFeatureClassesDataId;
					this.ChoseFeatureDataId = chooseFeatureDataId;
				}
			}

		    /// <summary>
		    /// Binding data for resource file
		    /// </summary>
		    public sealed class ResourcesData
			{
				internal readonly string ApplicationName;
				internal readonly string ResultTreeRootName;

			    /// <summary>
			    /// 
			    /// </summary>
			    /// <param name="applicationName">Title for the search for non split point (restrict result) container</param>
			    /// <param name="resultTreeRootName">Title for the result tree listing the found non split points</param>
			    public ResourcesData(string applicationName, string resultTreeRootName)
				{
					if (string.IsNullOrEmpty(applicationName))
					{
						throw new ArgumentNullException("applicationName");
					}
					if (string.IsNullOrEmpty(resultTreeRootName))
					{
						throw new ArgumentNullException("resultTreeRootName");
					}
					this.ApplicationName = applicationName;
					this.ResultTreeRootName = resultTreeRootName;
				}
			}

		    /// <summary>
		    /// Binding data for the settings file
		    /// </summary>
		    public sealed class SettingsData
			{
				internal readonly string SettingsThema;
				internal readonly string ChosenFeatureClassesKey;

			    /// <summary>
			    /// 
			    /// </summary>
			    /// <param name="settingsThema">Theme (category) for sections of settings in the settings file</param>
			    /// <param name="chosenFeatureClassesKey">Key in settings file for the selection of restricted features</param>
			    public SettingsData(string settingsThema, string chosenFeatureClassesKey)
				{
					if (string.IsNullOrEmpty(settingsThema))
					{
						throw new ArgumentNullException("settingsThema");
					}
					// The settings key alone may be null or empty; only the theme is required.
					this.SettingsThema = settingsThema;
					this.ChosenFeatureClassesKey = chosenFeatureClassesKey;
				}
			}
		}
}
