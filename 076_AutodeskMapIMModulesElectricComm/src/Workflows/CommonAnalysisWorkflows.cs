using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.Tracing;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows;

/// <summary>
/// Plugin container for analysis workflows for the feature module.
/// </summary>
public class CommonAnalysisWorkflows : ElectricWorkflowPlugIn
    {
    private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Static so the workflow definitions are checked once per assembly load and not once per
    /// plugin instance.
    /// </summary>
    private static bool workflowDefinitionsValidityChecked = false;

    /// <summary>
    /// Stays null until a trace workflow finishes and is replaced by each later trace run.
    /// </summary>
    private IList<Feature> tracingResult;

    /// <summary>
    /// Override Workflow Definition validity check flag so we can limit
    /// checking workflow definitions once during the life of an assembly.
    /// </summary>
    protected override bool WorkflowDefinitionsValidityChecked
        {
        get { return workflowDefinitionsValidityChecked; }
        set { workflowDefinitionsValidityChecked = value; }
        }

    /// <summary>
    /// returns the result of the tracing.
    /// </summary>
    public IList<Feature> TracingResult
        {
        get { return tracingResult; }
        }

    /// <summary>
    /// Method defines what happens when a subworkflow finishes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AdvancedElectricWorkflow_Finished(object sender, WorkflowEventArgs e)
        {
        // Used by the workflows that do not record a tracing result, so TracingResult keeps its
        // earlier value after them.
        OnFinished(e.Result);
        }

    #region FindConnected

    /// <summary>
    /// Method for calling FindConnected from any menu item.
    /// </summary>
    public void FindConnected()
        {
        // The true flag shows results in the feature explorer; external callers pass false.
        FindConnected workflow = new FindConnected(this.WorkflowSupport, true);

        FindConnected_Start(workflow);
        }

    /// <summary>
    /// Method for calling FindConnected from inside an external workflow.
    /// </summary>
    public void FindConnected_ExternalCall()
        {
        FindConnected workflow = new FindConnected(this.WorkflowSupport, false);

        FindConnected_Start(workflow);
        }

    /// <summary>
    /// Validates necessary conditions for executing the workflow and starts the workflow if all conditions are true.
    /// </summary>
    /// <param name="workflow"></param>
    protected void FindConnected_Start(AdvancedAnalysisWorkflow workflow)
        {
        // On failure OnFinished still fires with Aborted, so callers always get a finished
        // notification.
        bool allConditionsAreTrue = CheckWorkflowStartConditions(true, FindConnected);

        if (!allConditionsAreTrue)
            {
            OnFinished(WorkflowResult.Failed);
            return;
            }

        AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
        executer.Finished += (sender, e) =>
                                 {
                                 // Captured before OnFinished so that handlers of the finished
                                 // event can already read TracingResult.
                                 tracingResult = workflow.AbstractTracingController.TracingResultFeatures;
                                 OnFinished(e.Result);
                                 };

        executer.ExecuteWorkflow();
        }

    #endregion FindConnected

    #region FindFedDevices

    /// <summary>
    /// Method for calling FindFedDevices from any menu item.
    /// </summary>
    public void FindFedDevices()
        {
        var workflow = new FindFedDevices(this.WorkflowSupport, true);
        FindFedDevices_Start(workflow);
        }

    /// <summary>
    /// Method for calling FindFedDevices from inside an external workflow.
    /// </summary>
    [CanBeNull]
    internal FindFedDevices FindFedDevices_ExternalCall(bool showFeatuereExplorer)
        {
        var workflow = new FindFedDevices(this.WorkflowSupport, showFeatuereExplorer);
        // Returns null when the start conditions fail, so external callers must check for null
        // before using the workflow.
        if (!FindFedDevices_Start(workflow))
            {
            return null;
            }
        return workflow;
        }

    /// <summary>
    /// Validates necessary conditions for executing the workflow and starts the workflow if all conditions are true.
    /// </summary>
    /// <param name="workflow">the FindFedDevices workflow instance.</param>
    private bool FindFedDevices_Start(FindFedDevices workflow)
        {
        bool allConditionsAreTrue = CheckWorkflowStartConditions(true, FindFedDevices);

        if (!allConditionsAreTrue)
            {
            OnFinished(WorkflowResult.Failed);
            return false;
            }

        AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
        executer.Finished += (sender, e) =>
                                 {
                                 tracingResult = workflow.AbstractTracingController.TracingResultFeatures;
                                 OnFinished(e.Result);
                                 };

        executer.ExecuteWorkflow();
        // True means the workflow was started, not that it has finished; ExecuteWorkflow may
        // return before the trace is done.
        return true;
        }

    #endregion FindFedDevices

    #region FindFeeders

    /// <summary>
    /// Method for calling FindFeeders from any menu item.
    /// </summary>
    public void FindFeeders()
        {
        var workflow = new FindFeeders(this.WorkflowSupport, true);
        FindFeeders_Start(workflow);
        }

    /// <summary>
    /// Method for calling FindFeeders from inside an external workflow.
    /// </summary>
    [CanBeNull]
    public FindFeeders FindFeeders_ExternalCall(bool showFeatuereExplorer)
        {
        var workflow = new FindFeeders(this.WorkflowSupport, showFeatuereExplorer);
        if (!FindFeeders_Start(workflow))
            {
            return null;
            }
        return workflow;
        }

    /// <summary>
    /// Validates necessary conditions for executing the workflow and starts the workflow if all conditions are true.
    /// </summary>
    /// <param name="workflow">the FindFeeders workflow instance.</param>
    private bool FindFeeders_Start(FindFeeders workflow)
        {
        bool allConditionsAreTrue = CheckWorkflowStartConditions(true, FindFeeders);

        if (!allConditionsAreTrue)
            {
            OnFinished(WorkflowResult.Failed);
            return false;
            }

        var executer = new AdvancedWorkflowExecuter(workflow);
        executer.Finished += (sender, e) =>
                                 {
                                 // The result is read from the controller when the run finishes,
                                 // including an aborted or cancelled run.
                                 tracingResult = workflow.AbstractTracingController.TracingResultFeatures;
                                 OnFinished(e.Result);
                                 };

        executer.ExecuteWorkflow();
        return true;
        }

    #endregion FindFeeders

    #region FindOpenDevices

    /// <summary>
    /// Method for calling FindOpenDevices from any menu item.
    /// </summary>
    public void FindOpenDevices()
        {
        FindOpenDevices workflow = new FindOpenDevices(this.WorkflowSupport);

        FindOpenDevices_Start(workflow);
        }

    /// <summary>
    /// Method for calling FindOpenDevices from inside an external workflow.
    /// </summary>
    [CanBeNull]
    public FindOpenDevices FindOpenDevices_ExternalCall()
        {
        FindOpenDevices workflow = new FindOpenDevices(this.WorkflowSupport);

        if (!FindOpenDevices_Start(workflow))
            {
            return null;
            }

        return workflow;
        }

    /// <summary>
    /// Validates necessary conditions for executing the workflow and starts the workflow if all conditions are true.
    /// </summary>
    /// <param name="workflow">the FindOpenDevices workflow instance.</param>
    private bool FindOpenDevices_Start(FindOpenDevices workflow)
        {
        bool allConditionsAreTrue = CheckWorkflowStartConditions(true, FindOpenDevices);

        if (!allConditionsAreTrue)
            {
            OnFinished(WorkflowResult.Failed);
            return false;
            }

        AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
        // No tracing result is stored for open devices, so TracingResult keeps whatever the last
        // trace left.
        executer.Finished += AdvancedElectricWorkflow_Finished;

        executer.ExecuteWorkflow();
        return true;
        }

    #endregion FindOpenDevices

    #region FindAlternativeSupply

    /// <summary>
    /// Method for calling FindAlternativeSupply from any menu item.
    /// </summary>
    public void FindAlternativeSupply()
        {
        FindAlternativeSupply workflow = new FindAlternativeSupply(this.WorkflowSupport);

        FindAlternativeSupply_Start(workflow);
        }

    /// <summary>
    /// Method for calling FindAlternativeSupply from inside an external workflow.
    /// </summary>
    [CanBeNull]
    public FindAlternativeSupply FindAlternativeSupply_ExternalCall()
        {
        FindAlternativeSupply workflow = new FindAlternativeSupply(this.WorkflowSupport);

        if (!FindAlternativeSupply_Start(workflow))
            {
            return null;
            }

        return workflow;
        }

    /// <summary>
    /// Validates necessary conditions for executing the workflow and starts the workflow if all conditions are true.
    /// </summary>
    /// <param name="workflow">the FindAlternativeSupply workflow instance.</param>
    private bool FindAlternativeSupply_Start(FindAlternativeSupply workflow)
        {
        bool allConditionsAreTrue = CheckWorkflowStartConditions(true, FindAlternativeSupply);

        if (!allConditionsAreTrue)
            {
            OnFinished(WorkflowResult.Failed);
            return false;
            }

        AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
        // As with FindOpenDevices, this finish path does not update TracingResult.
        executer.Finished += AdvancedElectricWorkflow_Finished;

        executer.ExecuteWorkflow();
        return true;
        }

    #endregion FindAlternativeSupply
    }
