using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows;

/// <summary>
/// Abstract base class for Advanced Maintenance workflows.
/// </summary>
public abstract class AdvancedMaintenanceWorkflow : AdvancedElectricWorkflow
    {
    #region Private fields

    private IList<Feature> loopFeatureList;

    #endregion Private fields

    #region Construction

    /// <summary>
    /// Creates a new instance of the <see cref="AdvancedMaintenanceWorkflow"/> class.
    /// </summary>
    /// <param name="workflowSupport"></param>
    protected AdvancedMaintenanceWorkflow(WorkflowSupport workflowSupport) : base(workflowSupport)
        {
        }

    #endregion Construction
    #region Overriden members

    /// <inheritdoc />
    public override bool OpenTransactionForExecuteWorkflow
        {
        // Maintenance workflows edit data, so they need the transaction that the container opens
        // before ExecuteWorkflow.
        get { return true; }
        }

    /// <inheritdoc />
    public override bool SuspendMapRegeneration
        {
        get
            {
            // Map regeneration is suspended because maintenance changes many features at once.
            return true;
            }
        }

    /// <inheritdoc />
    public override bool IsEditingWorkflow
        {
        get { return true; }
        }

    #endregion Overriden members
    #region Protected Properties

    /// <summary>
    /// Gets and sets the loop feature list.
    /// </summary>
    protected IList<Feature> LoopFeatureList
        {
        get { return loopFeatureList; }
        set
            {
            // The list can be emptied but not set to null; it starts as null until a derived class
            // assigns it.
            if (value == null)
                {
                throw new ArgumentNullException("value");
                }
            loopFeatureList = value;
            }
        }

    #endregion Protected Properties

    #region Protected Subroutines

    /// <summary>
    /// Builds the container for modal display of Loop Feature Explorer. May return null on failure.
    /// </summary>
    /// <param name="labelText"></param>
    /// <returns></returns>
    protected IWorkflowContainer BuildFeatureExplorerForLoops(string labelText)
        {
        // This only guards the case where no list was ever assigned, because the setter rejects
        // null.
        if (LoopFeatureList == null)
            {
            throw new InvalidOperationException("Can't build loop feature explorer without necessary data.");
            }

        //Create the WorkflowContainer instance.
        IWorkflowContainer workflowContainer = WorkflowContainerFactory.Create(WorkflowSupport,
                                                                               ContainerButtons.Close,
                                                                               Resources.ModuleName,
                                                                               false);

        //Create the data and the control for the label part.
        LabelData labelData = new LabelData(WorkflowSupport, "Label", labelText);
        // The label is added before the explorer, so it shows above the list.
        IWorkflowUserControl labelControl = WorkflowUserControlFactory.Create(labelData);
        workflowContainer.AddUserControl(labelControl);

        //Create the data and the control for the feature list part.
        FeatureExplorerData data = new FeatureExplorerData(WorkflowSupport, "FeatureExplorer", Resources.RootNodeFoundLoopsInCircuit, LoopFeatureList);
        // The explorer gets the live list, so changes to LoopFeatureList made before display show
        // up in it.
        IWorkflowUserControl control = WorkflowUserControlFactory.Create(data);
        workflowContainer.AddUserControl(control);

        // The caller must show the container and hook LoopsFeatureExplorerContainer_Closed to it
        // to finish the post-workflow.
        return workflowContainer;
        }

    /// <summary>
    /// Event handler for the Closed event of the container.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void LoopsFeatureExplorerContainer_Closed(object sender, EventArgs e)
        {
        // Closing the loop explorer is what ends the post-workflow for this maintenance run.
        OnPostWorkflowFinished();
        }

    #endregion Protected Subroutines
    }
