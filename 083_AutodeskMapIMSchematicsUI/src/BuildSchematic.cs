using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Autodesk.Map.IM.Schematics.UI.Forms;
using Autodesk.Map.IM.Schematics.UI.Properties;
using Autodesk.Map.IM.Schematics.UI.Utils;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Schematics.UI
{
using Exception = System.Exception;
/// <summary>
/// Schematic workflow type to build a schematic for a set of objects
/// </summary>
internal class BuildSchematic : AdvancedSchematicsWorkflow, IReviewModifyFeatureExplorer
{
    private const String KeySelectFeaturesControl = "selectFeaturesControlKey";
    private const String KeyFeatureExplorerControl = "featureExplorerControlKey";

    private FeatureList allFeatures;
    private FeatureList nonSchematizedFeatures;
    private IWorkflowContainer selectionWorkflowContainer;
    /// <summary>
    /// The namespace string serves as the settings theme, so every feature selection in this
    /// namespace shares the same saved settings.
    /// </summary>
    private readonly String SettingsThema = typeof(BuildSchematic).Namespace;

    /// <summary>
    /// Initializes a new instance of the <see cref="BuildSchematic"/> class.
    /// </summary>
    /// <param name="workflowSupport">The workflow support.</param>
    internal BuildSchematic(WorkflowSupport workflowSupport)
        : base(workflowSupport)
    {
        // Clears any earlier registration of this instance before registering it, so it is never
        // registered twice.
        UnregisterData();
        SchematicHelper.RegisterSchematicWorkflow(this);
    }

    /// <summary>
    /// Allows to cancel the execution of a workflow or not
    /// </summary>
    public override Boolean AllowCancel
    {
        get { return false; }
    }

    public override Boolean ExecuteInGuiThread
    {
        get { return false; }
    }

    public override Boolean IsEditingWorkflow
    {
        get { return false; }
    }

    public override String Name
    {
        get { return Resources.WorkflowCaptionBuildSchematic; }
    }

    public override Boolean OpenTransactionForExecuteWorkflow
    {
        get { return false; }
    }

    public override Boolean ShowProgressBarOverWorkflowControl
    {
        get { return false; }
    }

    public override Boolean SuspendMapRegeneration
    {
        get { return true; }
    }

    /// <summary>
    /// Unregister from the schematic workflow.
    /// </summary>
    private void UnregisterData()
    {
        SchematicHelper.UnregisterSchematicWorkflow(this);
    }

    /// <summary>
    /// Builds the schema.
    /// </summary>
    /// <param name="featureList">The feature list.</param>
    /// <param name="schemaPlan">The schema plan.</param>
    /// <param name="statusDisplay">The status display.</param>
    /// <returns></returns>
    private Boolean BuildSchema(FeatureList featureList, SchemaPlan schemaPlan, IStatusDisplay statusDisplay)
    {
        var succeeded = false;
        // Both the point and the line feature class of the plan must be writable in the selected
        // job; otherwise the user is warned and nothing is drawn. When no job is selected the job
        // name shown is empty.
        if (!schemaPlan.LineFeatures.ModifiableInSelectedJob || !schemaPlan.PointFeatures.ModifiableInSelectedJob) {
            System.Windows.Forms.MessageBox.Show(String.Format(Resources.SchemaPlanFCNotModifiableInSelectedJob, schemaPlan.PointFeatures.Name, schemaPlan.LineFeatures.Name, schemaPlan.Name, Document.Connection.Jobs.Selected != null ? Document.Connection.Jobs.Selected.Name : string.Empty), Resources.SchemaPlanFCNotModifiableInSelectedJobTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return false;
        }
        // Null or empty input returns false without a message, and callers treat that as a cancel.
        if (featureList != null && featureList.Count > 0 && schemaPlan != null)
        {
            var concreteFacade = Autodesk.Map.IM.Schematics.Core.Facade.Instance;
            if (concreteFacade != null)
            {
                var schematizeCommand = concreteFacade.CreateSchematizeCommand(statusDisplay, schemaPlan, featureList);

                // Batches map drawing for the whole schematize run and ends the burst even when
                // the command throws.
                using (Document.Map.InitiateDrawBurst(false))
                {
                    try
                    {
                        schematizeCommand.Execute();
                        // Kept for PostWorkflow, which lists these features and reports drawn
                        // against not-drawn counts.
                        nonSchematizedFeatures = schematizeCommand.NotTreatedFeatures;
                        succeeded = true;
                    }
                    catch (DataStructureException existingGraphException)
                    {
                        System.Windows.Forms.MessageBox.Show(existingGraphException.Message,
                                                      Resources.ErrorDuringLayoutingGraph, System.Windows.Forms.MessageBoxButtons.OK,
                                                      System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    catch (BulkStatementFailedException ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message, Resources.ErrorDuringSave, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message, Resources.SchemaPlanFCNotModifiableInSelectedJobTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
        }

        return succeeded;
    }

    /// <summary>
    /// Fabrics a multiHashMap from a list.
    /// </summary>
    /// <param name="features">The feature list.</param>
    /// <returns>A multiHashMap.</returns>
    private static MultiHashMap<Int64, FeatureContainer, List<FeatureContainer>> GetMultiHashMapFromList(IEnumerable<Feature> features)
    {
        // Groups features by feature class ID so each class becomes one category; two features of
        // the same class share one key.
        var toReturn = new MultiHashMap<Int64, FeatureContainer, List<FeatureContainer>>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.ListManipulator<FeatureContainer>.Instance);

        foreach (var feature in features)
        {
            var container = new FeatureContainer(feature);

            toReturn.PutValue(feature.FeatureClass.ID, container);
        }

        return toReturn;
    }

    /// <summary>
    /// Gets all FCs from topology.
    /// </summary>
    /// <param name="document">The document reference.</param>
    /// <param name="topology">The topology.</param>
    /// <returns>A list of all FCs belonging to the topology.</returns>
    private IList<FeatureClass> GetAllFCsFromTopology(Document document, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topology)
    {
        var allFCs = new List<FeatureClass>();

        foreach (var fc in topology.BaseClasses)
        {
            // Only CAD and geometry feature classes of the topology are offered; attribute and
            // label classes are skipped.
            if (fc.Type == FeatureClassType.Attribute || fc.Type == FeatureClassType.Label)
                continue;
            allFCs.Add(fc);
        }

        var correspondingUtilityMd = SchematicHelper.GetCorrespondingUtilityModelOfTopology(Document.Connection.Utilities, topology);

        if (correspondingUtilityMd != null)
        {
            // Attribute feature classes of the matching utility model are added so utility
            // features can be selected too.
            foreach (UtilityEntity utilEntity in correspondingUtilityMd.Dictionary)
            {
                allFCs.Add(utilEntity.AttrFeatureClass);
            }
        }

        return allFCs;
    }

    /// <summary>
    /// Executes all necessary actions to fill the FeatureSelection control and the common schemaSettings.
    /// </summary>
    public override void PreWorkflow()
    {
        var selSchemaPlan = SchematicHelper.SelectedSchemaPlan;
        // Without a selected schema plan there is no topology to select from, so the workflow
        // cancels before any UI is built.
        if (selSchemaPlan == null)
        {
            System.Windows.Forms.MessageBox.Show(Resources.NoSchemaPlanSelected,
                                          Resources.NoSchemaPlanSelectedTitle, System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Warning);
            OnPreWorkflowFinished(WorkflowResult.Failed);
            return;
        }

        var wfcData = new GeneralWorkflowContainerData(WorkflowSupport, ConfigurationButtons);

        selectionWorkflowContainer = WorkflowContainerFactory.Create(wfcData);
        // The rest of the workflow continues only when this container closes, through the Closed
        // handler.
        selectionWorkflowContainer.Closed += workflowContainer_Closed;

        var featureSelectionData = new FeatureSelectionDataWithoutDataComplete(WorkflowSupport, GetAllFCsFromTopology(Document, selSchemaPlan.Topology), KeySelectFeaturesControl, SettingsThema);
        selectionWorkflowContainer.AddUserControl(WorkflowUserControlFactory.Create(featureSelectionData));

        //remove the FeatureSelectionFromTopology enhancement workflow (but first get hand to the "classic" control)
        featureSelectionData.FeatureSelectionEnhanced.RemoveSelectionControl("SELECT_FROM_AREA_TOPOLOGY", false);
        featureSelectionData.FeatureSelectionEnhanced.RemoveSelectionControl("SELECT_FROM_TRACE_CONTROL",false);

        //use our own version of SelectFromTraceControl
        var selectFromTraceControl = new SelectFromTraceControlDesktop(WorkflowSupport, selSchemaPlan.Topology, AcMapThemeSingleton<AcMapThemeReactor>.Instance.IsReactorActive());
        // Put at position 1 in place of the removed trace control, bound to the plan's topology.
        featureSelectionData.FeatureSelectionEnhanced.AddSelectionControl(1, selectFromTraceControl, true);
        featureSelectionData.FeatureSelectionEnhanced.FilterVisible = false;
        featureSelectionData.FeatureSelectionEnhanced.LoadFeatureGeometrie = true;

        var settingList = new SchemaSettingList<SchemaSetting>(selSchemaPlan);
        foreach (SchemaSetting setting in settingList)
        {
            // Settings with no type get no control.
            var wfData = GetWorkflowDataForSchemaSetting(setting);
            if (wfData == null)
                continue;

            selectionWorkflowContainer.AddUserControl(WorkflowUserControlFactory.Create(wfData));
        }

        WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(selectionWorkflowContainer);
    }

    /// <summary>
    /// Gets the workflow data for schema setting.
    /// </summary>
    /// <param name="setting">The setting.</param>
    /// <returns>A workflow data.</returns>
    private WorkflowData GetWorkflowDataForSchemaSetting(SchemaSetting setting)
    {
        if (setting.SettingType == null)
            return null;
        // EnumSchemaSetting and BoolSchemaSetting are tested before the general case, because the
        // final return accepts any setting.
        if (setting is EnumSchemaSetting)
            return new EnumSchemaSettingData(WorkflowSupport, setting.Key, (EnumSchemaSetting)setting);
        if (setting is BoolSchemaSetting)
            return new BoolSchemaSettingData(WorkflowSupport, setting.Key, (BoolSchemaSetting)setting);
        return new SchemaSettingData(WorkflowSupport, setting.Key, setting);
    }

    /// <summary>
    /// Workflow container has been closed
    /// </summary>
    /// <param name="sender">the workflow container</param>
    /// <param name="e">the event args</param>
    private void workflowContainer_Closed(object sender, EventArgs e)
    {
        var wfContainer = sender as IWorkflowContainer;
        if (wfContainer == null)
        {
            OnPreWorkflowFinished(WorkflowResult.Failed);
            return;
        }

        var wfcData = wfContainer.Data as GeneralWorkflowContainerData;
        if (wfcData == null)
        {
            OnPreWorkflowFinished(WorkflowResult.Failed);
            return;
        }

        //if OK hit the workflow that needs the input and the outcome has been successfully
        if (!String.Equals(wfcData.ClickedButton.Key, "OK", StringComparison.OrdinalIgnoreCase))
        {
            OnPreWorkflowFinished(WorkflowResult.Failed);
            return;
        }

        OnPreWorkflowFinished(WorkflowResult.Succeeded, false);
    }

    /// <summary>
    /// Executes the build schematic.
    /// </summary>
    /// <param name="featureUpdateCache">The feature update cache.</param>
    /// <param name="statusDisplay">The status display.</param>
    public override void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay)
    {
        //get the feature selection from the workflow container
        var selectedFeatures = SchematicHelper.GetSchematicWorkflow(Document).GetSelectionFromFeatureExplorer();

        var selSchemaPlan = SchematicHelper.SelectedSchemaPlan;

        if (selSchemaPlan == null)
            return;

        // With nothing selected, the user may take every feature of every base class of the plan's
        // topology, with no filter by class type as in the selection list.
        if ((selectedFeatures == null || selectedFeatures.Count == 0))
        {
            selectedFeatures = new FeatureList();
            if (selSchemaPlan.Topology != null)
            {
                if (System.Windows.Forms.MessageBox.Show(String.Format(Resources.SelectFeaturesFromTopology, selSchemaPlan.Topology.Name), Resources.SelectFeaturesFromTopologyTitle,
                                                  System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    foreach (var fc in selSchemaPlan.Topology.BaseClasses)
                    {
                        selectedFeatures.AddRange(fc.GetFeatures());
                    }
                }
                else
                {
                    OnWorkflowFinished(WorkflowResult.Failed, false);
                    return;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(String.Format(Resources.NoTopologyAssignedToSchemaPlan, selSchemaPlan.Name),
                                              Resources.NoTopologyAssignedToSchemaPlanTitle, System.Windows.Forms.MessageBoxButtons.OK,
                                              System.Windows.Forms.MessageBoxIcon.Warning);
                OnWorkflowFinished(WorkflowResult.Failed, false);
                return;
            }
        }

        if (selectedFeatures != null && selectedFeatures.Count > 0)
        {
            // Stored before building so PostWorkflow can report how many features were drawn.
            allFeatures = selectedFeatures;
            //build the schema for the selected features
            var succeeded = BuildSchema(selectedFeatures, selSchemaPlan, statusDisplay);
            if (succeeded)
            {
                OnWorkflowFinished(WorkflowResult.Succeeded, true);

                //perform regeneration if something has been changed.
                Document.Map.RegenenerateFromModificationLog();

                // UnregisterData runs only when the user did not cancel, so a cancelled run stays
                // registered.
                if (!statusDisplay.CancelRequested)
                // if user has cancelled do not rollback and unregister
                {
                    UnregisterData();
                }
            }
            else
            {
                OnWorkflowFinished(WorkflowResult.Failed, false);
                return;
            }
        }
        else
        {
            System.Windows.Forms.MessageBox.Show(Resources.NoFeaturesFoundToBuildSchema,
                                          Resources.NoFeaturesFoundToBuildSchemaTitle, System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Warning);
            OnWorkflowFinished(WorkflowResult.Failed, false);
            return;
        }
    }

    /// <summary>
    /// Executed after the workflow has been finished.
    /// </summary>
    /// <param name="mainWorkflowResult">The main workflow result.</param>
    public override void PostWorkflow(WorkflowResult mainWorkflowResult)
    {
        //if workflow was cancelled, return to selection
        if (mainWorkflowResult != WorkflowResult.Succeeded)
        {
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(selectionWorkflowContainer);
            return;
        }

        // When every feature was drawn only the total is reported, and PostWorkflowFinished is
        // raised straight away.
        if (nonSchematizedFeatures == null || nonSchematizedFeatures.Count == 0)
        {
            if (allFeatures != null && allFeatures.Count > 0)
            {
                System.Windows.Forms.MessageBox.Show(String.Format(Resources.SchematizedFeatures, allFeatures.Count),
                                              Resources.SchematizedFeaturesTitle, System.Windows.Forms.MessageBoxButtons.OK,
                                              System.Windows.Forms.MessageBoxIcon.Information);
            }
            OnPostWorkflowFinished();
            return;
        }

        var wfContainer = WorkflowContainerFactory.Create(WorkflowSupport, ContainerButtons.Close, Resources.ModuleName, false);
        // Here PostWorkflowFinished waits until the user closes the list of features that were not
        // drawn.
        wfContainer.Closed += postWorkflowContainer_Closed;

        var data = new Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.FeatureExplorerData() { RootNodeText = Resources.NonSchematizedFeaturesRootNode, ShowCategories = false };
        var categoriesDictionary = GetMultiHashMapFromList(nonSchematizedFeatures);

        foreach (var pair in categoriesDictionary)
        {
            var fc = Document.Connection.FeatureClasses[pair.Key];
            var currentCategory = new Category(pair.Value, fc.Caption);
            data.CategoryList.Add(currentCategory);
        }

        var feData = new Autodesk.Map.IM.Workflows.Forms.FeatureExplorerData(WorkflowSupport, KeyFeatureExplorerControl, data) { AutoHighlight = true };

        var workflowUserControl = WorkflowUserControlFactory.Create(feData);
        wfContainer.AddUserControl(workflowUserControl);

        //show the workflow container
        WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(wfContainer);

        if (allFeatures != null && allFeatures.Count > 0)
        {
            // Assumes the not-drawn features are part of allFeatures; for example 120 selected and
            // 7 not drawn reports 113 drawn.
            int schematized = allFeatures.Count - nonSchematizedFeatures.Count;
            String message = String.Format(Resources.SchematizedNonSchematizedFeatures, schematized, nonSchematizedFeatures.Count);
            System.Windows.Forms.MessageBox.Show(message,
                                          Resources.SchematizedNonSchematizedTitle, System.Windows.Forms.MessageBoxButtons.OK,
                                          System.Windows.Forms.MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Workflow container has been closed
    /// </summary>
    /// <param name="sender">the workflow container</param>
    /// <param name="e">the event args</param>
    private void postWorkflowContainer_Closed(object sender, EventArgs e)
    {
        OnPostWorkflowFinished();
    }

    /// <summary>
    /// Gets the Document.
    /// </summary>
    /// <value>The Document.</value>
    public Document Document
    {
        get { return WorkflowSupport.Document; }
    }

    /// <summary>
    /// Adds the schematics selection to feature explorer.
    /// </summary>
    /// <param name="featureList">The feature list to add.</param>
    /// <param name="form">The form for status display.</param>
    /// <returns>
    /// The number of newly added features.
    /// </returns>
    public Int32 AddSelectionToFeatureExplorer(FeatureList featureList, StatusForm<object> form)
    {
        // Throws if PreWorkflow has not yet built the selection container.
        var selectionControl = (FeatureSelectionDataWithoutDataComplete)selectionWorkflowContainer.DataList[KeySelectFeaturesControl];
        String failureReason;
        return selectionControl.FeatureSelectionEnhanced.AddSelectedFeatures(featureList, out failureReason, form);
    }

    /// <summary>
    /// Gets the selection from feature explorer.
    /// </summary>
    /// <returns>The current selection of the features.</returns>
    public FeatureList GetSelectionFromFeatureExplorer()
    {
        var selectionControl = (FeatureSelectionDataWithoutDataComplete)selectionWorkflowContainer.DataList[KeySelectFeaturesControl];

        var featureList = new FeatureList();
        foreach (var pair in selectionControl.SelectedFeatures)
        {
            featureList.AddRange(new FeatureList(pair.Value));
        }

        foreach (var pair in selectionControl.SelectedUtilityFeatures)
        {
            var utilityFeatures = new System.Collections.Generic.List<UtilityFeature>(pair.Value);
            // Each utility feature counts once, by its geometry feature, or by its attribute
            // feature if it has no geometry.
            var converteUtilFeatures = utilityFeatures.ConvertAll(x => x.GeomFeature ?? x.AttrFeature);

            featureList.AddRange(new FeatureList(converteUtilFeatures));
        }

        // Invalid utility features are included as well, so the schematize command also receives
        // them.
        foreach (var pair in selectionControl.SelectedInvalidUtilityFeatures)
        {
            featureList.AddRange(new FeatureList(pair.Value));
        }

        return featureList;
    }

    /// <summary>
    /// The container buttons
    /// </summary>
    private static readonly System.Collections.Generic.ICollection<GeneralWorkflowContainerData.ButtonData> ConfigurationButtons = new GeneralWorkflowContainerData.ButtonData[]
    {
        new GeneralWorkflowContainerData.ButtonData()
        {
            // IsDataDependant ties this button to the data state; DataComplete is always true
            // below, so an empty selection is allowed and handled in ExecuteWorkflow.
            Caption = Resources.BuildSchematicButtonText,
            Key = "OK",
            IsDataDependant = true,
        },
        new GeneralWorkflowContainerData.ButtonData()
        {
            Caption = Resources.CancelButtonText,
            Key = "CANCEL",
            IsDataDependant = false,
        },
    };

    /// <summary>
    /// Class should overwrite variable <see cref="FeatureSelectionData.DataComplete"/> to return always true
    /// </summary>
    private class FeatureSelectionDataWithoutDataComplete : FeatureSelectionData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionData"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="key">The key.</param>
        /// <param name="settingsThema">The settings thema.</param>
        public FeatureSelectionDataWithoutDataComplete(WorkflowSupport workflowSupport, String key, String settingsThema)
            : base(workflowSupport, key, settingsThema) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionData"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="availableFeatureClasses">The available feature classes.</param>
        /// <param name="key">The key.</param>
        /// <param name="settingsThema">The settings thema.</param>
        public FeatureSelectionDataWithoutDataComplete(WorkflowSupport workflowSupport, System.Collections.Generic.IList<FeatureClass> availableFeatureClasses, String key, String settingsThema)
            : base(workflowSupport, availableFeatureClasses, key, settingsThema) {}

        /// <summary>
        /// Defines if the state of the data is complete or not
        /// </summary>
        public override Boolean DataComplete
        {
            // Always complete, so OK can be pressed with no features selected; an empty selection
            // then falls back to the whole topology.
            get { return true; }
        }
    }
}
}
