/*
 * Menu handlers for the electric explorer on the North American data model. They select conductors
 * through the cross sections of poles and towers, create transmission conductors from selected
 * segments or poles/towers, add extended cross sections at a digitized origin, load trace results
 * into the explorer, and send circuits with phase failures to the dashboard. Menu attributes route
 * the user's commands to these handlers. Several handlers first pass a command to the host with
 * SendTBCommand and run the in-process method only when that call returns false. The handlers
 * share the base class's electricHelper, document and electricDashboard. The CE-only operations
 * inherited from the base class throw NotSupportedException here.
 */
namespace Autodesk.Map.IM.Modules.ElectricNA;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;
using log4net;

/// <summary>
/// Overrides and extends the common electric explorer functions with handlers for poles, towers and
/// transmission conductors.
/// </summary>
public class ElectricExplorerFunctions : Electric.Common.ElectricExplorerFunctions {
    private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricExplorerFunctions));

    internal ElectricExplorerFunctions([NotNull] Document document)
        : base(document)
    {
      // The updater for this connection can be absent, so the phase-failure subscription is made
      // only when one is returned.
      var topologyUpdater = CommonElectricTopologyUpdater.GetTopologyUpdater(document.Connection);
      if (topologyUpdater != null)
      {
        topologyUpdater.PhaseFailure += FeatureRules_PhaseFailure;
      }
    }

    /// <summary>
    /// Turns features from the explorer containers into typed items such as ISegment and
    /// TransmissionFeatureItem for the creation paths below.
    /// </summary>
    private IFeatureItemFetcher FeatureItemFetcher => electricHelper.FeatureItemFetcher;

    #region Select Inferior / Superior

    /// <summary>
    ///   Creates a selection in <see cref="ElectricExplorer" /> of (crossing) conductors of <see cref="Pole" /> /
    ///   <see cref="Tower" />s.
    /// </summary>
    [FeatureContainerMoreMenuItem("SelectInferior", "FunctionNameSelectInferior", null,
      TBGridViewContextMenuItemState.EnableWhenItemsSelected, DisplayIndex = 200, GroupName = "10Select",
      IconName = "ImagesFindNext16")]
    [FeatureContainerContextMenuItem("SelectInferior", "FunctionNameSelectInferior", null,
      TBGridViewContextMenuItemState.EnableWhenItemsSelected, DisplayIndex = 200, GroupName = "10Select",
      IconName = "ImagesFindNext16")]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    protected override void SelectInferior_PoleTower(object sender, MenuItemEventArgs args)
    {
      var e = new ElectricMenuEventArgs(args);
      IFeatureContainer sourceContainer = e.FeatureContainer;

      // The using block disposes the command object on every exit from the handler, including when
      // an exception other than ElectricException escapes.
      using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
      {
        try
        {
          ICollection<Feature> selectedSourceFeatures = sourceContainer.GetSelectedFeatures();

          // The capacity is the selection count, but the list keeps only the features whose
          // structural node is a pole or tower item.
          var transmissionFeatures = new List<TransmissionFeatureItem>(selectedSourceFeatures.Count);

          foreach (Feature sourceFeature in selectedSourceFeatures)
          {
            var node = StructuralNode.Get(sourceFeature);
            // The pattern match also rejects a null node, so features without a structural node
            // are dropped silently.
            if (node is TransmissionFeatureItem featureItem)
            {
              transmissionFeatures.Add(featureItem);
            }
          }

          var conductors = new List<IFeatureItem>();

          foreach (var tran_item in transmissionFeatures)
          {
            var cs = tran_item.GetCrossSection();

            // A pole or tower without a cross section gets its own message with its FID. It is
            // then skipped, so the remaining selected items still add their conductors.
            if (cs == null)
            {
              // is User's error
              if (tran_item is Pole)
              {
                electricHelper.ShowMessageToUser(
                    string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.NoCrossSectionFoundOnPole0, tran_item.FID), true, false);
              }
              else
              {
                electricHelper.ShowMessageToUser(
                    string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.NoCrossSectionFoundOnTower0, tran_item.FID), true, false);
              }

              continue;
            }

            FeatureItemCollection<CrossSectionConductor> css = cs.GetCrossSectionConductors();
            // Cross-section conductors with no conductor attached are skipped. A conductor reached
            // from two poles is added once for each pole.
            foreach (CrossSectionConductor csc in css)
            {
              if (csc.GetConductor() != null)
              {
                conductors.Add(csc.GetConductor());
              }
            }
          }

          // The results always go to the Conductor container, whichever container the command was
          // started from.
          IFeatureContainer destinationContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
          electricHelper.AddFeaturesToContainer(destinationContainer, conductors, false);
        }
        catch (ElectricException exception)
        {
          // Only ElectricException is shown to the user here. Other exception types propagate
          // after the command scope is disposed.
          ShowException(exception);
        }
      }
    }

    #endregion

    #region Create New Conductor - Transmission
    /// <summary>
    /// Reached through the history-item and new-item menu attributes rather than direct calls.
    /// </summary>
    [UsedImplicitly] // Called by reflection.
    [FeatureContainerHistoryClickedHandler("CreateNewTransmission", "FunctionNameNewConductorTransmission",
    "Conductor", GroupName = "10New", IconName = "EditorAddLine16",
    HideIfMapNotAvailable = true)]
    [FeatureContainerNewMenuItem("CreateNewTransmission", "FunctionNameNewConductorTransmission",
      "Conductor", TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "10New",
      IconName = "EditorAddLine16", HideIfMapNotAvailable = true)]
    internal void CreateNew_Conductor_Transmission(object sender, MenuItemEventArgs args)
    {
      var e = new ElectricMenuEventArgs(args);
      Feature historyFeature = e.HistoryFeature;

      // The start-condition check runs before the command scope opens, so a refused start creates
      // no command.
      if (!electricHelper.CheckActionStartConditions(true))
      {
        return;
      }

      using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.CreateConductorLinestringCommandName, true))
      {
        if (args is FeatureContainerHistoryMenuItemEventArgs eventArgs)
        {
          var data = eventArgs;
          // A history item passes the FID of its feature to the host command. If the host does not
          // take the command, the same feature is used for the local creation.
          if (!document.ApplicationObject.SendTBCommand(true, "_ELCreateTransmissionConductor", data.HistoryItem.Feature.FID.ToString()))
          {
            CreateTransmissionConductor(data.HistoryItem.Feature);
          }
        }
        else if (args is FeatureContainerNewMenuItemEventArgs)
        {
          // The new-item menu has no history feature. It sends "0" to the host, and the local
          // fallback receives null.
          if (!document.ApplicationObject.SendTBCommand(true, "_ELCreateTransmissionConductor", "0"))
          {
            CreateTransmissionConductor(null);
          }
        }
        else
        {
          // Only the history and new-item argument types are handled. Any other argument type
          // reaches this throw inside the command scope.
          throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
        }
      }
    }

    /// <summary>
    /// Chooses how to create transmission conductors from the current selections in the Segment,
    /// Pole and Tower containers, then may open the conductor form for the results.
    /// </summary>
    internal void CreateTransmissionConductor(Feature historyFeatureOrNull)
    {
      IFeatureContainer conductorContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
      FeatureItemCollection<IFeatureItem> newConductors = null;

      IFeatureContainer segmentContainer = electricHelper.ElectricExplorer.Containers["Segment"];
      ICollection<DynamicPropertyItem> selectedSegmentPropertyItems = segmentContainer.SelectedItems;

      IFeatureContainer polesContainer = electricHelper.ElectricExplorer.Containers["Pole"];
      List<DynamicPropertyItem> selectedPolesTowersPropertyItems = new();
      selectedPolesTowersPropertyItems.AddRange(polesContainer.SelectedItems);

      IFeatureContainer towerContainer = electricHelper.ElectricExplorer.Containers["Tower"];
      selectedPolesTowersPropertyItems.AddRange(towerContainer.SelectedItems);

      // Selected segments take priority. For example, 2 segments and 1 pole give the segment path.
      // With 0 segments and 3 poles/towers the pole path runs. With nothing selected, the segment
      // path runs with an empty collection.
      if (selectedSegmentPropertyItems.Count > 0 || selectedPolesTowersPropertyItems.Count == 0)
      {
        // Create new conductor(s): selected segments
        newConductors = this.CreateNew_Conductor_Transmission_SegmentsSelected(conductorContainer, selectedSegmentPropertyItems, historyFeatureOrNull);
      }
      else if (selectedPolesTowersPropertyItems.Count > 0)
      {
        // Create new conductor(s): selected poles or towers
        newConductors = this.CreateNew_Conductor_Transmission_PolesTowersSelected(conductorContainer, selectedPolesTowersPropertyItems, historyFeatureOrNull);
      }

      // show forms for attribute editing

      if (newConductors != null && newConductors.Count > 0 && electricHelper.DisplayFormForNewFeatures)
      {
        var fc = document.Connection.FeatureClasses.Get(DMConst.EL_CONDUCTOR._Name);
        var d = document.Dialogs.Item(fc);
        d.Show(newConductors.GetFIDs().ToArray());
      }
    }

    /// <summary>
    /// Fills the workflow data with the selected segments, requires them to be consecutive, then
    /// runs the workflow and returns the features it created.
    /// </summary>
    private FeatureItemCollection<IFeatureItem> CreateNew_Conductor_Transmission_SegmentsSelected(
        IFeatureContainer conductorContainer, ICollection<DynamicPropertyItem> selectedSegments, Feature historyFeatureOrNull)
    {
      var createNewTransmissionWorkflowData = new CreateNewTransmissionWorkflowData(document.Connection, conductorContainer);

      // ContinuousCreation is copied from the current settings each time a workflow is built.
      var createNewTransmissionWorkflow = new CreateNewTransmissionWorkflow(createNewTransmissionWorkflowData) { ContinuousCreation = electricHelper.ElectricSettings.ContinuousCreate };

      // The history feature is set on the shared data object before Execute, so the workflow sees
      // it even though the data was passed in at construction.
      createNewTransmissionWorkflowData.HistoryFeatureOrNull = historyFeatureOrNull;

      // Now convert Selection to ISegment Features

      FeaturePropertyItem propertyItem;
      foreach (DynamicPropertyItem item in selectedSegments)
      {
        propertyItem = item as FeaturePropertyItem;
        // Selection items that are not FeaturePropertyItem carry no feature and are skipped.
        if (propertyItem != null)
        {
          Feature segmentFeature = propertyItem.Feature;
          var segment = FeatureItemFetcher.GetFeatureItem<ISegment>(segmentFeature);
          createNewTransmissionWorkflowData.SelectedSegments.Add(segment);
        }
      }

      // Sorting comes before both the Consecutive check and Execute, so both see the collection's
      // sort order rather than the order of the selection.
      createNewTransmissionWorkflowData.SelectedSegments.Sort();

      // Returning null makes CreateTransmissionConductor skip the attribute form.
      if (!createNewTransmissionWorkflowData.SelectedSegments.Consecutive)
      {
        electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ErrorMessage_CantCreateConductorSegmentsNotConsecutive, true, false);
        return null;
      }

      createNewTransmissionWorkflow.Execute();

      return createNewTransmissionWorkflow.GetNewFeatures();
    }

    /// <summary>
    /// Collects the segments that lie between the selected poles/towers, then sorts them, checks
    /// they are consecutive and runs the creation workflow, as the segment path does.
    /// </summary>
    private FeatureItemCollection<IFeatureItem> CreateNew_Conductor_Transmission_PolesTowersSelected(
        IFeatureContainer conductorContainer, List<DynamicPropertyItem> selectedPoleTowerPropertyItems, Feature historyFeatureOrNull)
    {
      var createNewTransmissionWorkflowData = new CreateNewTransmissionWorkflowData(document.Connection, conductorContainer);

      var createNewTransmissionWorkflow = new CreateNewTransmissionWorkflow(createNewTransmissionWorkflowData) { ContinuousCreation = electricHelper.ElectricSettings.ContinuousCreate };

      createNewTransmissionWorkflowData.HistoryFeatureOrNull = historyFeatureOrNull;

      // Only selected features whose item is a TransmissionFeatureItem take part in collecting
      // segments.
      var poleTowers = new List<TransmissionFeatureItem>(selectedPoleTowerPropertyItems.Count);

      FeaturePropertyItem propertyItem;
      foreach (DynamicPropertyItem item in selectedPoleTowerPropertyItems)
      {
        propertyItem = item as FeaturePropertyItem;
        if (propertyItem != null)
        {
          IFeatureItem featureItem = FeatureItemFetcher.GetFeatureItem(propertyItem.Feature);
          var poleOrTower = featureItem as TransmissionFeatureItem;
          if (poleOrTower != null)
          {
            poleTowers.Add(poleOrTower);
          }
        }
      }

      foreach (var pt in poleTowers)
      {
        // Every segment attached to each selected pole or tower is checked to see whether its
        // other end qualifies.
        ICollection<ISegment> connectedSegments = pt.GetConnectedSegments();
        foreach (var s in connectedSegments)
        {
          //do not add if segment that is not in selection
          var nodes = ((Segment)s).GetConnectedNodes();
          // Removing the current pole or tower leaves only the segment's other node or nodes for
          // the test below.
          nodes.Remove(pt);
          // A segment is taken when its single other node is a selected pole or tower, or when its
          // first other node is not a pole or tower at all. For example, if poles A and B are
          // selected, the segment A–B qualifies. A segment from A to an unselected pole C does
          // not.
          if ((nodes.Count == 1 && nodes[0] is TransmissionFeatureItem &&
              poleTowers.Contains((TransmissionFeatureItem)nodes[0])) ||
              !(nodes[0] is TransmissionFeatureItem))
          {
            // A segment between two selected poles is reached from both ends, and this check adds
            // it only once.
            if (createNewTransmissionWorkflowData.SelectedSegments.Contains(s) == false)
            {
              createNewTransmissionWorkflowData.SelectedSegments.Add(s);
            }
          }
        }
      }


      createNewTransmissionWorkflowData.SelectedSegments.Sort();

      if (!createNewTransmissionWorkflowData.SelectedSegments.Consecutive)
      {
        // The error text differs from the segment path, but the same null result stops the
        // attribute form.
        electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ErrorMessage_CantCreateConductorPolesTowersHaveNoConsecutiveSegments, true, false);
        return null;
      }

      createNewTransmissionWorkflow.Execute();

      return createNewTransmissionWorkflow.GetNewFeatures();
    }
   
    #endregion

    #region CreateNew / AddExtendedCrossSection

    /// <summary>
    /// Extends the <see cref="CrossSection"/> of the given <see cref="Pole"/>s / <see cref="Tower"/>s with the tamplate <see cref="Autodesk.Map.IM.Data.Doc.Templates.ExtendedTemplate"/>.
    /// </summary>
    [FeatureContainerMoreMenuItem("AddExtendedCrossSection", "FunctionNameAddExtendedCrossSection", null,
      TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "20CrossSection",
      IconName = "ELCrossSection", HideIfMapNotAvailable = true)]
    [FeatureContainerContextMenuItem("AddExtendedCrossSection", "FunctionNameAddExtendedCrossSection", null,
      TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "20CrossSection",
      IconName = "ELCrossSection", HideIfMapNotAvailable = true)]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    protected override void AddExtendedCrossSection_PoleTower(object sender, MenuItemEventArgs args)
    {
      var e = new ElectricMenuEventArgs(args);
      IFeatureContainer sourceContainer = e.FeatureContainer;

      using (new Electric.Common.ElectricExplorerCommand(electricHelper.ElectricExplorer, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.AddExtendedCrossSectionPoleCommandName, true))
      {
        // For the More menu, the host command is tried first. Only if the host declines are poles
        // and towers picked on the map. Both outcomes end the handler here.
        if (args is FeatureContainerMoreMenuItemEventArgs )
        {
          if (!document.ApplicationObject.SendTBCommand(true, "_ELAddExtendedCrossSection"))
          {
              FeatureClass poleFc = document.Connection.FeatureClasses.Get("EL_POLE");
              FeatureClass towerFc = document.Connection.FeatureClasses.Get("EL_TOWER");

              // The map prompt accepts only EL_POLE and EL_TOWER features.
              MapPromptFeatureListResult result = electricHelper.SelectFeaturesFromMap(new[] { poleFc, towerFc }, null, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.MapStandard_SelectObject);

              // A cancelled prompt or an empty pick list ends the handler without any changes.
              if (result.Status == MapPromptStatus.Cancel || result.FeatureList.Count == 0)
              {
                return;
              }
                            
              AddExtendedCrossSection(result.FeatureList); 
              
            return;
          }
          else
          {
            return;
          }
        
        }

        // For the context menu, the features already selected in the source container are used
        // directly, with no map prompt.
        if (args is TBGridViewContextMenuItemEventArgs)
        {
          AddExtendedCrossSection(sourceContainer.GetSelectedFeatures());
          return;
        }

        // Argument types other than the More menu and grid context menu are not supported and
        // throw inside the command scope.
        throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
      }
    }

 


    /// <summary>
    /// Processes the features one at a time, highlighting each while its extended cross section is
    /// created. The highlight is cleared after the loop.
    /// </summary>
    internal void AddExtendedCrossSection(IEnumerable<Feature> features)
    {
      try
      {

        foreach (var feature in features)
        {
          // The explicit cast throws InvalidCastException for a node of another type, while a null
          // node passes the cast and is skipped below.
          var transmissionFeature = (TransmissionFeatureItem)StructuralNode.Get(feature);
          if (transmissionFeature != null)
          {
            electricHelper.HighlightFeatures(new FeatureList(feature), true);
            this.AddExtendedCrossSectionForTransmissionFeature(transmissionFeature);
          }
        }

        // Reached only when the loop completes. An ElectricException jumps straight to the catch,
        // so this unhighlight call is skipped in that case.
        electricHelper.UnhighlightFeatures();
      }
      catch (ElectricException exception)
      {
        this.ShowException(exception);
      }      
    }

    /// <summary>
    /// Performs four checks in order, each ending with a message or a silent return: the item must
    /// have an extended template, the template must contain a cross-section origin feature, a basic
    /// cross section must exist, and the user must digitize a point. Only after all four does it
    /// create the extended cross section and its legend.
    /// </summary>
    private void AddExtendedCrossSectionForTransmissionFeature(TransmissionFeatureItem transmissionFeatureItem)
    {
      if (transmissionFeatureItem.ExtendedTemplate == null)
      {
        // Could be done by the user.
        string t;
        if (transmissionFeatureItem is Pole)
        {
          t = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.PoleHasNoTemplateAssigned;
        }
        else
        {
          t = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.TowerHasNoTemplateAssigned;
        }

        electricHelper.ShowMessageToUser(string.Format(t, transmissionFeatureItem.FID), true, false);
        return;
      }

      bool match = false;
      var fc = document.Connection.FeatureClasses.Get(DMConst.EL_CS_ORIGIN._Name);

      // The template qualifies once any of its features belongs to the EL_CS_ORIGIN feature class.
      // The loop stops at the first match.
      foreach (TemplateFeature feature in transmissionFeatureItem.ExtendedTemplate.Features)
      {
        if (feature.FeatureClassID == fc.ID)
        {
          match = true;
          break;
        }
      }

      if (!match)
      {
        electricHelper.ShowMessageToUser(string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.exception_TheExtendTemplate0HasNoCrossSectionFeature, transmissionFeatureItem.ExtendedTemplate.ID),
            true, false);
        return;
      }

      CrossSection cs = transmissionFeatureItem.GetCrossSection();

      if (cs == null)
      {
        // Could have been done by the user.
        electricHelper.ShowMessageToUser(
            string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.exception_ThereIsNoBasicCrossSectionFor0,
              transmissionFeatureItem.FeatureClass.Caption), true, false);
        return;
      }

      var point = document.Map.GetPoint(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.DigitizeOriginCrossSection);

      // A null point means the user gave no point, and nothing is created, with no message.
      if (point == null)
      {
        return;
      }
      // Creating the extended cross section and drawing its legend happen inside one draw burst
      // that is disposed when the block ends.
      using (document.Map.InitiateDrawBurst(true))
      {
        // The orientation value equals π/2. The legend is built from the geometry of the pole or
        // tower itself.
        var csNew = transmissionFeatureItem.CreateNewExtendedCrossSection(point, new MathOrientation(1.5707963267948966, false));
          csNew.CreateCSLegend(
              ((StructuralNode)transmissionFeatureItem).Geometry);
      }
    }

    #endregion

    #region Select from trace

    /// <summary>
    /// Starts the connected-trace workflow. The results arrive later in Workflow_Finished through
    /// the Finished event, which is attached before the workflow is called.
    /// </summary>
    public override void SelectFromTrace(IElectricExplorer theElectricExplorer)
    {
      try
      {
        var workflow = new AnalysisWorkflows();

        workflow.Finished += this.Workflow_Finished;
        CallWorkflow(workflow.FindConnected_ExternalCall);

      }
      catch (ElectricException e)
      {
        this.ShowException(e);
      }
    }

    /// <summary>
    /// Only the Failed result is rejected. Any other result reads the tracing result from the
    /// workflow that raised the event.
    /// </summary>
    private void Workflow_Finished(object sender, WorkflowEventArgs e)
    {
      // Workflow back. See if it is successful
      if (e.Result == Autodesk.Map.IM.Workflows.WorkflowResult.Failed)
      {
        return;
      }

      AnalysisWorkflows afw = (AnalysisWorkflows)sender;

      var features = afw.TracingResult;
      try
      {
        // A null tracing result leaves the explorer and the highlighting unchanged.
        if (features != null)
        {
          // The features are added to the explorer before they are highlighted.
          electricHelper.AddFeaturesToElectricExplorer(features, electricHelper.ElectricExplorer);
          electricHelper.HighlightFeatures(features);
        }
      }
      catch (ElectricException ex)
      {
        ShowException(ex);
      }
    }

    #endregion

    #region Not supported in this edition

    /// <summary>
    /// The duct-area and conductor operations below are inherited handlers that this edition
    /// rejects with NotSupportedException.
    /// </summary>
    protected override void Digitize_DuctAreaContextMenu(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void Create_DuctAreaContextMenu(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void Digitize_DuctArea(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void Create_DuctArea(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void CreateNew_LabelConductors(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void CloneNew_Conductor(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void Merge_Conductors(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void Extend_Conductors(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    protected override void CreateNew_MultiConductor(object sender, MenuItemEventArgs args)
    {
      throw new NotSupportedException("Supported only in ElectricCE");
    }

    #endregion

    /// <summary>
    /// Raised by the topology updater subscribed in the constructor. It wraps the failing circuit
    /// in a dashboard item under invalid phases, and running that item calls ReconfigPhase_Execute.
    /// </summary>
    private void FeatureRules_PhaseFailure(object sender, CircuitEventArgs e)
    {
      try
      {
        var dashboardItem = new FeatureDashboardItem<ICircuit>(e.Circuit);
        dashboardItem.Execute += ReconfigPhase_Execute;
        electricDashboard.AddItemToInvalidPhases(dashboardItem);
      }
      catch (ElectricException ex)
      {
        ShowException(ex);
      }
    }
  }
