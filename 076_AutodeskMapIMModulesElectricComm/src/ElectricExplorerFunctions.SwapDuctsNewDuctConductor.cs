/*
 * Runs the explorer's duct swap, new duct and new conductor actions: menu handlers pick a
 * registered command or an in-process workflow, and helper methods check and rewrite duct links
 * and cross sections. A swap first checks that both ducts share the right segments, then rewrites
 * the linking records, then swaps the ducts in each segment's logical cross section. The
 * cross-section swap runs with a cross-section feature rule suspended and the map inside a draw
 * burst, and the suspension is always undone in a finally block. The creation handlers first offer
 * the action to a command through SendTBCommand and only run the local workflow when that call
 * returns false or when segments or ducts are already selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    using Exception = System.Exception;
  public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
  {
    #region Methods

    /// <summary>
    /// Swaps two inner ducts held in two DuctDuct records; both outer ducts must run over exactly
    /// the same segments, compared by FID, or the user gets a message and nothing changes.
    /// </summary>
    private void SwapDucts(DuctDuct ductDuct1, DuctDuct ductDuct2)
    {
      var ductOne = ductDuct1.GetDuct();
      var ductTwo = ductDuct2.GetDuct();
      var outerDuct1 = ductDuct1.GetOuterDuct();
      var segs1 = outerDuct1.GetSegments(false);
      var outerDuct2 = ductDuct2.GetOuterDuct();
      var segs2 = outerDuct2.GetSegments(false);
      // The sets match when the counts are equal and every FID of segs1 occurs in segs2; for
      // example {10,11} against {11,10} matches, while {10,11} against {10,12} differs because 11
      // is not found.
      var segmentsDiffer = false;
      if (segs1.Count != segs2.Count)
      {
        segmentsDiffer = true;
      }
      else
      {
        foreach (var seg in segs1)
        {
          var inFirstOnly = true;
          foreach (var iseg in segs2)
          {
            if (iseg.FID == seg.FID)
            {
              inFirstOnly = false;
              break;
            }
          }
          if (!inFirstOnly) continue;
          segmentsDiffer = true;
          break;
        }
      }
      if (segmentsDiffer)
      {
        electricHelper.ShowMessageToUser(Resources.CantSwapDuctsWithDifferentSegments, true, true);
        return;
      }

      // Swap the ductFIDs in the DuctDuct records, and save the change
      var tempDuctFid = ductDuct1.DuctFID;
      ductDuct1.DuctFID = ductDuct2.DuctFID;
      ductDuct2.DuctFID = tempDuctFid;
      // Both records are saved before the cross sections change, so the swap goes ahead even if no
      // segment has a cross section to update.
      ductDuct1.Update();
      ductDuct2.Update();

      // Get the duct crossSections and swap the ducts in the cross section.
      var disableCreate = electricHelper.SuspendFeatureRuleMoveInCrossSection();
      try
      {
        using (document.Map.InitiateDrawBurst(true))
        {
          // Looping over segs1 alone is enough because the check above proved segs2 holds the same
          // segment FIDs.
          foreach (ISegment segment in segs1)
          {
            var csec = segment.GetLogicalCrossSection();
            csec.SwapCsDucts(ductOne, ductTwo);
          }
        }
      }
      finally
      {
        electricHelper.ResumeFeatureRuleMoveInCrossSection(disableCreate);
      }
    }

    /// <summary>
    /// Swaps an inner duct (ductOne, held in ductDuct) with a duct linked directly to a segment
    /// (ductTwo); every segment of ductOne's outer duct must also be a segment of ductTwo.
    /// </summary>
    private void SwapDucts(DuctDuct ductDuct, SegmentDuct segmentDuct)
    {
      var ductOne = ductDuct.GetDuct();
      var outerDuctNotToSwap = ductDuct.GetOuterDuct();
      var segmentsNotToSwap = outerDuctNotToSwap.GetSegments(false);
      var ductTwo = segmentDuct.GetDuct();
      var segmentsToSwap = ductTwo.GetSegments(false);
      // If selected Duct is in the outerdict we are done.
      if (ductDuct.OuterDuctFID == ductTwo.FID)
      {
        // Reached when ductTwo is the outer duct that holds ductOne, so the two cannot trade
        // places.
        electricHelper.ShowMessageToUser(Resources.CantSwapDuctWithItsInnerDuct, true, true);
        return;
      }

      // If selected Duct is a outerduct we need to check inner segments are a subset of the outer duct segments.
      if (segmentsNotToSwap.Count > segmentsToSwap.Count)
      {
        // An outer duct on more segments than ductTwo cannot have all of its segments inside
        // ductTwo's set, so this fails before the per-segment search.
        electricHelper.ShowMessageToUser(Resources.CantSwapDuctsWithDifferentSegments, true, true);
        return;
      }

      // Each outer-duct segment FID must be found among ductTwo's segments; the first one missing
      // stops the swap with a message, before any record is written.
      foreach (var segment in segmentsNotToSwap)
      {
        var subsetFound = false;
        foreach (var segmentOfDuct in segmentsToSwap)
        {
          if (segmentOfDuct.FID == segment.FID)
          {
            subsetFound = true;
            break;
          }
        }

        if (!subsetFound)
        {
          electricHelper.ShowMessageToUser(Resources.CantSwapDuctsWithDifferentSegments, true, true);
          return;
        }
      }

      // Fix the outer duct of the inner duct
      ductDuct.DuctFID = ductTwo.FID;
      // The DuctDuct record now names ductTwo as the inner duct of the outer duct that held
      // ductOne.
      ductDuct.Update();

      // Get the duct crossSections and swap the ducts in the cross section.
      var disableCreate = electricHelper.SuspendFeatureRuleMoveInCrossSection();
      try
      {
        using (document.Map.InitiateDrawBurst(true))
        {
          // Only the outer duct's segments are changed; segments that ductTwo covers beyond them
          // keep their links to ductTwo.
          foreach (ISegment segment in segmentsNotToSwap)
          {
            // On each of these segments the SegmentDuct record of ductTwo is repointed to ductOne,
            // which is the mirror of the DuctDuct change above.
            var ductDuct2 = segment.GetLogicalCrossSection().GetSegmentDuct(ductTwo);
            ductDuct2.DuctFID = ductOne.FID;
            ductDuct2.Update();
            var csec = segment.GetLogicalCrossSection();
            csec.SwapCsDucts(ductOne, ductTwo);
          }
        }
      }
      finally
      {
        electricHelper.ResumeFeatureRuleMoveInCrossSection(disableCreate);
      }
    }

    /// <summary>
    /// Writes only the exception message to the log, without the stack trace, and shows the same
    /// message to the user.
    /// </summary>
    protected void ShowException(Exception ex)
    {
      Log.Error(ex.Message);
      electricHelper.ShowMessageToUser(ex.Message, true, true);
    }

    /// <summary>
    /// Makes the user pick two cross-section ducts on the map; on return both are set, or one is
    /// null because the user cancelled, and callers must check both.
    /// </summary>
    private void GetSelectedCsDucts(out CrossSectionDuct csDuct1, out CrossSectionDuct csDuct2)
    {
      csDuct1 = null;
      csDuct2 = null;
      var csDuctFC = document.Connection.FeatureClasses.Get("EL_CS_DUCT");
      var csFC = document.Connection.FeatureClasses.Get("EL_CS_ORIGIN");
      var segmentFC = document.Connection.FeatureClasses.Get("EL_SEGMENT");
      var ductFC = document.Connection.FeatureClasses.Get("EL_DUCT");
      Feature scdFeature = null;
      FeatureClass scdFeatureClass = null;
      int subObjId = 0;
      int featureId = 0;

      // The first pick repeats until the chosen feature is a cross-section duct whose cross
      // section, segment and duct can all be found; each missing link shows a message first.
      while (true)
      {
        document.Map.ChooseFeature(
          string.Format(Resources.selectfeature_first0CSDuct, csDuctFC.Name),
          out scdFeature, out scdFeatureClass, out subObjId, out featureId);
        // A null feature from ChooseFeature means the user cancelled, so csDuct2 stays null as
        // well.
        if (scdFeature == null)
        {
          csDuct1 = null;
          return;
        }

        // If the picked feature is not a cross-section duct, Get gives null and the loop asks
        // again without a message.
        csDuct1 = CrossSectionDuct.Get(document.Connection, scdFeature.FID);
        if (csDuct1 != null)
        {
          var cs = csDuct1.GetCrossSection();
          if (cs == null)
          {
            electricHelper.ShowMessageToUser(string.Format(
              Resources.exception_canntFind0LinkedWith12,
              csFC.Name,
              csDuctFC.Name,
              Convert.ToInt64(csDuct1.FID)), true, true);
          }
          else
          {
            var segment = cs.GetSegment();
            if (segment == null)
            {
              electricHelper.ShowMessageToUser(string.Format(
                Resources.exception_canntFind0LinkedWith12,
                segmentFC.Name,
                csFC.Name,
                Convert.ToInt64(cs.FID)), true, true);
            }

            else
            {
              var duct = csDuct1.GetDuct();
              if (duct == null)
              {
                electricHelper.ShowMessageToUser(string.Format(
                  Resources.exception_canntFind0LinkedWith12,
                  ductFC.Name,
                  csDuctFC.Name,
                  Convert.ToInt64(csDuct1.FID)), true, true);
              }

              else break;
            }
          }
        }
      }

      // The second pick has the same checks, and also skips picking the first duct again and
      // refuses a duct from another cross section.
      while (true)
      {
        document.Map.ChooseFeature(string.Format(Resources.selectfeature_Second0CSDuct, csDuctFC.Name), out scdFeature,
          out scdFeatureClass, out subObjId, out featureId);
        if (scdFeature == null)
        {
          csDuct2 = null;
          return;
        }

        csDuct2 = CrossSectionDuct.Get(document.Connection, scdFeature.FID);
        if (csDuct2 == null)
        {
          continue;
        }

        // Picking the same duct twice is ignored without a message, and the prompt repeats.
        if (csDuct1.FID == csDuct2.FID)
        {
          continue;
        }

        if (csDuct1.CrossSectionFID != csDuct2.CrossSectionFID)
        {
          electricHelper.ShowMessageToUser(Resources.exception_canntSwapTwoCSDuctInDifferentCS, true, true);
          continue;
        }

        var cs = csDuct2.GetCrossSection();
        if (cs == null)
        {
          electricHelper.ShowMessageToUser(string.Format(
            Resources.exception_canntFind0LinkedWith12,
            csFC.Name,
            csDuctFC.Name,
            Convert.ToInt64(csDuct2.FID)), true, true);
          continue;
        }

        var segment = cs.GetSegment();
        if (segment == null)
        {
          electricHelper.ShowMessageToUser(string.Format(
            Resources.exception_canntFind0LinkedWith12,
            segmentFC.Name,
            csFC.Name,
            Convert.ToInt64(cs.FID)), true, true);
          continue;
        }

        var duct = csDuct2.GetDuct();
        if (duct == null)
        {
          electricHelper.ShowMessageToUser(string.Format(
            Resources.exception_canntFind0LinkedWith12,
            ductFC.Name,
            csDuct2.FeatureClass.Name,
            Convert.ToInt64(csDuct2.FID)), true, true);
          continue;
        }

        // Reached only when all checks pass, so csDuct1 and csDuct2 belong to the same cross
        // section.
        break;
      }
    }

    /// <summary>
    /// Asks the user which of the segments related to the swap should be updated and returns them;
    /// the list is empty on cancel.
    /// </summary>
    private List<ISegment> GetSegmentsToUpdate(List<ISegment> allRelatedSegments, ISegment currentSegment, IDuct duct1,
      IDuct duct2)
    {
      // Cancel stays the default when the MisaLor keyword prompt returns an unknown option.
      var opt = SegmentUpdateOption.Cancel;
      // duct1 and duct2 fill the placeholders of the resource text by their FIDs.
      var message = String.Format(Resources.SwapDuct01SegmentUpdateMsg, duct1.FID, duct2.FID);
      // Desktop products show a modal dialog. MisaLor cannot, so it asks through a keyword prompt
      // on the map.
      if (ProductInfo.CurrentlyRunning != Product.Web)
      {
        var so = new SegmentUpdateOptionsForm(document);
        so.Message = message;
        so.Desktop.ShowDialog();
        // The option comes from the form after the modal dialog closes, so closing without a
        // choice leaves whatever default the form holds.
        opt = so.Option;
      }
      else
      {
        // For MisaLor, we cannot use Dialog Form
        var map = document.ApplicationObject.Documents.Active.Map;

        // Define options
        var options = new[]
        {
          Resources.SegmentUpdateOptionAll,
          Resources.SegmentUpdateOptionCurrent,
          Resources.SegmentUpdateOptionSelected,
          Resources.SegmentUpdateOptionCancel
        };

        // Get user's choice
        var keyChosen = map.GetKeyword(message, options);

        // Set option
        if (keyChosen == -1)
        {
          // GetKeyword gives -1 when no option is chosen; any other index is matched against the
          // resource strings by text.
          opt = SegmentUpdateOption.Cancel;
        }
        else if (options[keyChosen].Equals(Resources.SegmentUpdateOptionAll))
        {
          opt = SegmentUpdateOption.Update_All;
        }
        else if (options[keyChosen].Equals(Resources.SegmentUpdateOptionCurrent))
        {
          opt = SegmentUpdateOption.Update_Current;
        }
        else if (options[keyChosen].Equals(Resources.SegmentUpdateOptionSelected))
        {
          opt = SegmentUpdateOption.Update_Selected;
        }
      }

      if (opt == SegmentUpdateOption.Cancel)
      {
        return new List<ISegment>(0);
      }
      else if (opt == SegmentUpdateOption.Update_All)
      {
        // Update_All hands back the caller's own list instance, not a copy.
        return allRelatedSegments;
      }

      var ret = new List<ISegment>();
      // Update_Selected keeps only the rows selected in the Segment container whose FID matches
      // one of allRelatedSegments, in selection order; selected segments outside that list are
      // dropped.
      if (opt == SegmentUpdateOption.Update_Selected)
      {
        const string containerName = "Segment";
        var ec = electricHelper.ElectricExplorer;
        var selected = ec.Containers[containerName];
        var selItems = selected.SelectedItems;
        foreach (var o in selItems)
        {
          if (o is FeaturePropertyItem objProperty)
          {
            foreach (var iSegment in allRelatedSegments)
            {
              // FIDs are compared with Equals, so a selection that matches nothing gives an empty
              // list, the same result as cancel.
              if (iSegment.FID.Equals(objProperty.Feature.FID))
              {
                ret.Add(iSegment);
                break;
              }
            }
          }
        }
      }
      else
      {
        // The remaining option, Update_Current, returns just the segment the action started from.
        ret.Add(currentSegment);
      }

      return ret;
    }

    #endregion Methods

    #region Handlers and supporting methods

    /// <summary>
    /// Context menu for New->Duct
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    [FeatureContainerNewMenuItem("CreateNew", "FunctionNameNewDuct", "Duct",
      TBGridViewContextMenuItemState.AlwaysEnabled,
      IconName = "NewDuct",
      GroupName = "10New",
      HideIfMapNotAvailable = true
    )]
    [FeatureContainerHistoryClickedHandler("CreateNew", "FunctionNameNewDuct", "Duct", IconName = "NewDuct",
      GroupName = "10New",
      HideIfMapNotAvailable = true
    )]
    protected void CreateNew_Duct(object sender, MenuItemEventArgs args)
    {
      // Start conditions are checked here, before any command is sent, so CreateNewDuct itself
      // does not check them.
      if (!electricHelper.CheckActionStartConditions(false))
      {
        return;
      }

      var allSeg = electricHelper.ElectricExplorer.Containers["Segment"];

      // A click on a history entry passes that entry's FID to the command so it can reuse it; the
      // New menu item passes "0".
      if (args is FeatureContainerHistoryMenuItemEventArgs histClick)
      {
        if (allSeg.SelectedItems.Count == 0)
        {
          // With no segment selected the command is tried first; only a false result falls through
          // to the local workflow with an empty selection.
          if (document.ApplicationObject.SendTBCommand(true, "_ELCreateDuct",
            histClick.HistoryItem.Feature.FID.ToString()))
          {
            return;
          }
        }

        CreateNewDuct(allSeg.GetSelectedFeatures(), histClick.HistoryItem.Feature);
      }
      else if (args is FeatureContainerNewMenuItemEventArgs)
      {
        if (allSeg.SelectedItems.Count == 0 &&
            document.ApplicationObject.SendTBCommand(true, "_ELCreateDuct", "0"))
        {
          return;
        }

        CreateNewDuct(allSeg.GetSelectedFeatures(), null);
      }
      else
      {
        // Only the history and New menu argument types are handled; any other type throws.
        throw new NotSupportedException($"{args.GetType()} is not supported");
      }
    }

    /// <summary>
    /// Creates ducts along the selected segments through CreateNewDuctWorkflow; the history feature
    /// may be null.
    /// </summary>
    internal void CreateNewDuct([CanBeNull] ICollection<Feature> selectedSegments,
      [CanBeNull] Feature historyFeature)
    {
      using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameCreateDuct, true))
      {
        // A null selection becomes an empty array so the loop below runs zero times.
        if (selectedSegments == null)
        {
          selectedSegments = new Feature[0];
        }

        // The container will also contain selected segments from earlier ducts on the first invocation of the command.
        var targetContainer = electricHelper.ElectricExplorer.Containers["Duct"];

        // The workflow works on the Duct container, which takes in the new features.
        var createNewData = new CreateNewDuctWorkflowData(document.Connection, targetContainer);
        var createNew = new CreateNewDuctWorkflow(createNewData)
        {
          ContinuousCreation = electricHelper.ElectricSettings.ContinuousCreate
        };

        createNewData.HistoryFeatureOrNull = historyFeature;
        foreach (var feature in selectedSegments)
        {
          // Each selected feature is turned into an ISegment item before it is added.
          var segment = FeatureItemFetcher.GetFeatureItem<ISegment>(feature);
          createNewData.SelectedSegments.Add(segment);
        }

        // The segments are sorted before the check, so the order of selection does not matter,
        // only whether they form an unbroken run.
        createNewData.SelectedSegments.Sort();
        // Non-consecutive segments stop creation with a message; the return still disposes the
        // command scope.
        if (!createNewData.SelectedSegments.Consecutive)
        {
          electricHelper.ShowMessageToUser(Resources.ErrorMessage_CantCreateDuctSegmentsNotConsecutive, true, false);
          return;
        }

        createNew.Execute();
        var newDucts = createNew.GetNewFeatures();

        // The feature form opens for all new duct FIDs at once, and only when the setting asks for
        // it and at least one duct was made.
        if (electricHelper.DisplayFormForNewFeatures && newDucts.Count > 0)
        {
          var featureClass = document.Connection.FeatureClasses.Get("EL_DUCT");
          var dialog = document.Dialogs.Item(featureClass);
          dialog.Show(newDucts.GetFIDs().ToArray());
        }
      }
    }

    /// <summary>
    /// Context menu for New->Conductor
    /// </summary>
    [FeatureContainerNewMenuItem("CreateNew", "FunctionNameNewConductor", "Conductor",
      TBGridViewContextMenuItemState.AlwaysEnabled,
      ToolTip = "FunctionToolTipNewConductor",
      IconName = "NewConductor",
      GroupName = "10New",
      HideIfMapNotAvailable = true
    )]
    [FeatureContainerHistoryClickedHandler(
      "CreateNew", "FunctionNameNewConductor", "Conductor",
      IconName = "NewConductor",
      GroupName = "10New",
      HideIfMapNotAvailable = true
    )]
    protected void CreateNew_Conductor(object sender, MenuItemEventArgs args)
    {
      var allDucts = electricHelper.ElectricExplorer.Containers["Duct"];
      var allSeg = electricHelper.ElectricExplorer.Containers["Segment"];
      if (args is FeatureContainerHistoryMenuItemEventArgs histClick)
      {
        // The command is tried only when neither segments nor ducts are selected; any selection
        // goes straight to the local workflow.
        if (allSeg.SelectedItems.Count == 0 && allDucts.SelectedItems.Count == 0)
        {
          if (document.ApplicationObject.SendTBCommand(true, "_ELAddUndergroundConductor",
            histClick.HistoryItem.Feature.FID.ToString()))
          {
            return;
          }
        }

        CreateNewConductor(allDucts.GetSelectedFeatures(), allSeg.GetSelectedFeatures(),
          histClick.HistoryItem.Feature);
      }
      else if (args is FeatureContainerNewMenuItemEventArgs)
      {
        if (allSeg.SelectedItems.Count == 0 && allDucts.SelectedItems.Count == 0 &&
            document.ApplicationObject.SendTBCommand(true, "_ELAddUndergroundConductor", "0"))
        {
          return;
        }

        CreateNewConductor(allDucts.GetSelectedFeatures(), allSeg.GetSelectedFeatures(), null);
      }
      else
      {
        throw new NotSupportedException($"{args.GetType()} is not supported");
      }
    }

    internal void CreateNewConductor([CanBeNull] ICollection<Feature> selectedDucts,
      [CanBeNull] ICollection<Feature> selectedSegments, [CanBeNull] Feature historyFeatureOrNull)
    {
      // Start conditions are checked here rather than in the menu handler, so every caller of
      // CreateNewConductor is checked.
      if (!electricHelper.CheckActionStartConditions(false))
      {
        return;
      }

      if (selectedSegments == null)
      {
        selectedSegments = new Feature[0];
      }

      if (selectedDucts == null)
      {
        selectedDucts = new Feature[0];
      }

      // The container may also contain selected conductors from earlier duct/conductor on the first invocation of the command.
      var targetContainer = electricHelper.ElectricExplorer.Containers["Conductor"];

      FeatureItemCollection<IFeatureItem> newFeatures;
      using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameCreateConductor, true))
      {
        // Selected ducts take precedence: when any duct is selected the selected segments are
        // ignored.
        if (selectedDucts.Count > 0)
        {
          newFeatures = CreateNew_Conductor_DuctsSelected(targetContainer, selectedDucts, historyFeatureOrNull);
        }
        else
        {
          newFeatures = CreateNew_Conductor_SegmentsSelected(targetContainer, selectedSegments,
            historyFeatureOrNull);
        }

        // newFeatures is checked for null as well as for zero count before the form is shown.
        if (newFeatures != null && newFeatures.Count > 0 && electricHelper.DisplayFormForNewFeatures)
        {
          // Show form
          var featureClass = document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
          var dialog = document.Dialogs.Item(featureClass);
          dialog.Show(newFeatures.GetFIDs().ToArray());
        }
      }
    }

    [FeatureContainerNewMenuItem("1DigitizeNewConductor", "FunctionNameDigitizeNewConductor", "Conductor",
      TBGridViewContextMenuItemState.AlwaysEnabled,
      ToolTip = "FunctionToolTipDigitizeNewConductor",IconName = "DigitizeNewConductor",
      GroupName = "11New",
      HideIfMapNotAvailable = true)]
    [FeatureContainerHistoryClickedHandler("1DigitizeNewConductor", "FunctionNameDigitizeNewConductor", "Conductor",
      IconName = "DigitizeNewConductor",
      GroupName = "11New",
      HideIfMapNotAvailable = true)]
    protected void DigitizeNew_Conductor(object sender, MenuItemEventArgs args)
    {
      // Digitizing always tries the command first, whatever is selected, and uses
      // DigitizeConductor only when the command is not carried out.
      if (args is FeatureContainerHistoryMenuItemEventArgs histClick)
      {
        // Check if there is an command to execute using options
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateLinestringConductor",
          histClick.HistoryItem.Feature.FID.ToString()))
        {
          return;
        }

        // The history feature is passed on; the New menu path passes null.
        DigitizeConductor(histClick.HistoryItem.Feature);
      }
      else if (args is FeatureContainerNewMenuItemEventArgs)
      {
        // Check if there is an command to execute using options
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateLinestringConductor", "0"))
        {
          return;
        }

        DigitizeConductor(null);
      }
      else
      {
        throw new NotSupportedException($"{args.GetType()} is not supported");
      }
    }

    #endregion Handlers and supporting methods
  }
}
