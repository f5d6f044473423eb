/*
 * Defines an edit action that removes all decoration texts of the selected plot or template once
 * the user confirms. The constructor binds HandleExecuteAction as the execute callback. The
 * attributes enable the action for static-text category nodes and require update privilege. A run
 * registers an operation, asks a Yes/No question, checks the drawing prerequisites through the
 * controller, and then calls DeleteText with null. Failures go to the global exception handler,
 * which either rethrows them or disables and hides the action.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
  using Exception = System.Exception;

  /// <summary>
  /// Edit action for removing all plot text instances associated with a plot instance.
  /// </summary>
  [PltEditActionNodeTypeEnabler(ValidNodeInformationType = typeof(PltPlotStaticTextCategoryNode), Enabled = true, Visible = true)]
  [PltEditActionNodeTypeEnabler(ValidNodeInformationType = null, Enabled = false, Visible = false)]
  [PltEditActionRequiredPrivilege(Privilege = PrivilegeType.Update)]
  public class PltEditRemoveAllTextAction : PltEditActionBase
  {
    /// <summary>
    /// ActionKey of PltEditRemoveAllTextAction
    /// </summary>
    internal const string RemoveAllTextActionKey = "ACT_PLT_REMOVE_ALL_TEXT";


    /// <summary>
    /// C'tor
    /// </summary>
    /// <param name="editPlotController"></param>
    public PltEditRemoveAllTextAction(PltEditPlotController editPlotController) :
      base(editPlotController, RemoveAllTextActionKey, Resources.menu_RemoveAllText, Resources.menu_RemoveAllTextTooltip, IconNames.Edit_DeletePlotText.ToString(), false, false,
      editPlotController.AdaptPltEditAction, null)
    {
      // The execute callback is set here in the body, because it is a method of this instance.
      ExecuteAction = HandleExecuteAction;
    }


    private void HandleExecuteAction(UniversalController controller, UniversalAction action)
    {
      // The using block disposes the registrator on every exit, including the early returns and a
      // rethrown exception.
      using (PltOperationRegistrator op = new PltOperationRegistrator(new PltOperationImpl(Resources.menu_RemoveAllText)))
      {
        // If the operation cannot be initiated, the user is not asked and nothing is deleted.
        if (!op.InitiateOperation())
          return;
        IPlotBase plot;
        try
        {
          // Button2 makes No the default button, so pressing Enter keeps the texts; any answer
          // other than Yes leaves the plot unchanged.
          if (DialogResult.Yes != MessageBox.Show(new AutoCadWindowWrapper(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle), Resources.msg_ReallyRemoveAllDecoText,
            ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            return;
          // The cast expects a PltEditPlotController; any other controller type throws
          // InvalidCastException, which the catch below receives.
          PltEditPlotController pc = (PltEditPlotController)controller;
          // The plot to edit comes from the out parameter; when the check returns false, the
          // method returns without deleting.
          if (!pc.VerifyDwgPrerequisites(true, true, out plot))
            return;
          // Null is passed as the text list to DeleteText, which then deletes all texts of the plot.
          plot.DeleteText((System.Collections.Generic.IEnumerable<IPlotText>)null);
        }
        catch (Exception ex)
        {
          PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
          // Handle returning true means the exception was dealt with; on false it is rethrown.
          bool rethrow = !handler.Handle(ex);
          // A bare throw keeps the original stack trace.
          if (rethrow)
            throw;
          // After a handled failure, the action is disabled and hidden.
          action.Enabled = false;
          action.Visible = false;
        }
      }
    }

    /// <summary>
    /// Adapt action to selected IPlot.
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="selectedPlot"></param>
    /// <param name="selectedNode"></param>
    public override void AdaptActionToPlot(PltEditPlotController controller, IPlot selectedPlot, INodeInformation selectedNode)
    {
      // Plots and templates share one adaptation routine.
      AdaptActionToPlotBase(controller, selectedPlot, selectedNode);
    }

    /// <summary>
    /// Adapt action to selected IPlotTemplate.
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="selectedTemplate"></param>
    /// <param name="selectedNode"></param>
    public override void AdaptActionToTemplate(PltEditPlotController controller, IPlotTemplate selectedTemplate, INodeInformation selectedNode)
    {
      AdaptActionToPlotBase(controller, selectedTemplate, selectedNode);
    }

    private void AdaptActionToPlotBase(PltEditPlotController controller, IPlotBase selectedTemplate, INodeInformation selectedNode)
    {
      // Only Visible is set; the controller, the selection and the node are not used, so the
      // result is the same for any selection.
      Visible = true;
    }
  }
}
