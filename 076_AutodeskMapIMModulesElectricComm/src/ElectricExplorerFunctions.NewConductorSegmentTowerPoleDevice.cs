/*
 * Creates new electric network features (conductors, segments, towers, poles and devices) from
 * Electric Explorer menu and history actions. Each entry handler checks the start conditions and
 * opens an ElectricExplorerCommand. It then offers the action to a TB command through
 * SendTBCommand, stopping if that call returns true and otherwise digitizing on the map through
 * DigitizeNewFeature or DigitizeNew_Device. A history item supplies a feature whose attributes
 * ApplyHistoryFeature copies onto each new feature. Conductors are either digitized directly or
 * built from consecutive selected segments or ducts, and digitizing loops repeat while continuous
 * creation is on, opening one form for all new FIDs at the end when configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;
using FeatureContainer = Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

namespace Autodesk.Map.IM.Modules.Electric.Common;

public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
{
  internal void DigitizeConductor([CanBeNull] Feature historyFeatureOrNull)
  {
    // The start conditions are checked here before the command opens, and again inside the try
    // after digitizeConductorFromEE is set. A failure at that second check still goes through
    // finally, which clears the flag.
    if (electricHelper.CheckActionStartConditions(true) == false)
    {
      return;
    }

    using ElectricExplorerCommand command = new(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateConductor, true);

    // Every conductor digitized in this call is added to the container named "Conductor", whatever
    // the history feature's class is.
    var electricExplorerContainer = electricHelper.ElectricExplorer.Containers["Conductor"];

    // The flag stays true for the whole digitizing session; the finally block resets it on normal
    // exit, early return or exception alike.
    digitizeConductorFromEE = true;
    try
    {
      if (electricHelper.CheckActionStartConditions(true) == false)
      {
        return;
      }

      var newConductorIDs = new List<long>();
      // With no settings object, continuous creation defaults to true, so the loop runs until
      // DigitizeFeatureItem returns null.
      bool continuousCreate = electricHelper.ElectricSettings?.ContinuousCreate ?? true;
      do
      {
        FeatureClass conductorFC = document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
        string prompt = string.Format(Properties.Resources.DigitizePrompt, conductorFC.Caption);
        // A null result ends the loop; conductors already created in earlier passes stay in the
        // container and in newConductorIDs.
        var conductor = FeatureItemFetcher.DigitizeFeatureItem<IConductor>(document, conductorFC.Name, prompt);
        if (conductor == null)
        {
          break;
        }

        // History attributes are copied only when the history feature belongs to the same feature
        // class as the new conductor; otherwise it is silently ignored.
        if (historyFeatureOrNull != null && historyFeatureOrNull.FeatureClass == conductor.FeatureClass)
        {
          electricHelper.ApplyHistoryFeature(conductor, historyFeatureOrNull, true);
        }

        electricHelper.AddFeaturesToContainer(electricExplorerContainer, new IConductor[] { conductor }, false);
        newConductorIDs.Add(conductor.FID);
      }
      while (continuousCreate);

      // One dialog is opened for all collected FIDs, e.g. three conductors digitized in a row give
      // a single form showing those three FIDs; nothing opens if none were created.
      if (electricHelper.DisplayFormForNewFeatures && newConductorIDs.Count > 0)
      {
        Dialog dialog = document.Dialogs.Item(document.Connection.FeatureClasses.Get("EL_CONDUCTOR"));
        dialog.Show(newConductorIDs.ToArray());
      }
    }
    catch (ElectricException ex)
    {
      // Only ElectricException is reported to the user here; any other exception propagates after
      // the flag is reset.
      ShowException(ex);
    }
    finally
    {
      digitizeConductorFromEE = false;
    }
  }

  /// <summary>
  /// Wraps the selected segment features in a CreateNewConductorWorkflow and returns its new
  /// features, or null when the segments do not form a consecutive run.
  /// </summary>
  private FeatureItemCollection<IFeatureItem> CreateNew_Conductor_SegmentsSelected(FeatureContainer.IFeatureContainer conductorContainer, ICollection<Feature> selectedSegments, Feature historyFeatureOrNull)
  {
    CreateNewConductorWorkflowData environment = new(document.Connection, conductorContainer);

    CreateNewConductorWorkflow workflow = new(environment)
    {
      ContinuousCreation = electricHelper.ElectricSettings.ContinuousCreate
    };

    environment.HistoryFeatureOrNull = historyFeatureOrNull;
    foreach (Feature feature in selectedSegments)
    {
      ISegment segment = FeatureItemFetcher.GetFeatureItem<ISegment>(feature);
      environment.SelectedSegments.Add(segment);
    }

    // Sorting comes first because Consecutive is tested on the sorted collection, so the order in
    // which segments were selected does not matter.
    environment.SelectedSegments.Sort();
    if (environment.SelectedSegments.Consecutive == false)
    {
      electricHelper.ShowMessageToUser(Properties.Resources.ErrorMessage_CantCreateConductorSegmentsNotConsecutive, false);
      return null;
    }

    // GetNewFeatures is read only after Execute has run the workflow.
    workflow.Execute();
    return workflow.GetNewFeatures();
  }

  /// <summary>
  /// Builds one conductor across the selected ducts, linking it to each duct and giving it the
  /// geometry of all their segments. Returns null on empty input or any failed check, before
  /// anything is inserted.
  /// </summary>
  private FeatureItemCollection<IFeatureItem> CreateNew_Conductor_DuctsSelected(FeatureContainer.IFeatureContainer conductorContainer, ICollection<Feature> selectedDuctPropertyItems, Feature historyFeatureOrNull)
  {
    if (selectedDuctPropertyItems.Count == 0)
    {
      return null;
    }

    // The draw burst is disposed when the method returns, including on every early return below.
    using var burst = document.Map.InitiateDrawBurst(true);

    var newFeatures = new FeatureItemCollection<IFeatureItem>(document.Connection);
    var allSegments = new LineStringFeatureItemCollection<ISegment>(document.Connection);
    var selectedDucts = new LineStringFeatureItemCollection<IDuct>(document.Connection);

    foreach (Feature feature in selectedDuctPropertyItems)
    {
      IDuct duct = FeatureItemFetcher.GetFeatureItem<IDuct>(feature);
      // Each duct must have a template; the message names the duct's class caption, its FID and
      // the caption of its FID_TEMPLATE attribute.
      if (duct.Template == null)
      {
        string msg = string.Format(Properties.Resources.ErrorMessage_AttributeShouldHaveValue, duct.FeatureClass.Caption, duct.FID, ((Feature)duct.Feature).Attributes.Get("FID_TEMPLATE").Caption);
        electricHelper.ShowMessageToUser(msg, false);
        return null;
      }

      // A duct with no unassigned snappoint has no room for another conductor, so the whole
      // request is rejected.
      if (duct.GetUnassignedSnappoint(true).Length == 0)
      {
        string msg = string.Format(Properties.Resources.ErrorMessage_NoUnassignedSnappointsAvailableInDuct, duct.FID);
        electricHelper.ShowMessageToUser(msg, false);
        return null;
      }

      selectedDucts.Add(duct);
      var segments = duct.GetSegments(false);
      foreach (ISegment segment in segments)
      {
        // Two selected ducts that share a segment would put the conductor on that segment twice,
        // so a duplicate aborts the request.
        if (allSegments.Contains(segment))
        {
          electricHelper.ShowMessageToUser(Properties.Resources.CantAddConductorToSameSegment, false);
          return null;
        }

        allSegments.Add(segment);
      }
    }

    // Both the combined segments and the ducts themselves must be consecutive after sorting;
    // either gap stops creation with the same message.
    allSegments.Sort();
    if (allSegments.Consecutive == false)
    {
      electricHelper.ShowMessageToUser(Properties.Resources.ErrorMessage_CantCreateConductorDuctsNotConsecutive, false);
      return null;
    }

    selectedDucts.Sort();
    if (selectedDucts.Consecutive == false)
    {
      electricHelper.ShowMessageToUser(Properties.Resources.ErrorMessage_CantCreateConductorDuctsNotConsecutive, false);
      return null;
    }

    var conductor = FeatureItemFetcher.CreateNew<IConductor>();
    // The conductor is inserted before the try block; if linking below throws, the finally still
    // applies history and adds the inserted conductor to the container.
    conductor.Insert();

    try
    {
      newFeatures.Add(conductor);
      foreach (IDuct duct in selectedDucts)
      {
        // Ducts are linked first without geometry; the conductor's geometry is then appended once
        // from the full sorted segment collection.
        duct.AddConductorWithoutGeometry(conductor);
      }

      conductor.AppendGeometry(allSegments);
    }
    finally
    {
      if (historyFeatureOrNull != null)
      {
        electricHelper.ApplyHistoryFeature(conductor, historyFeatureOrNull, true);
      }

      electricHelper.AddFeaturesToContainer(conductorContainer, newFeatures, false);
    }

    return newFeatures;
  }

  /// <summary>
  /// The two attributes register this method both for a history-item click and for the container's
  /// New menu entry.
  /// </summary>
  [FeatureContainer.FeatureContainerHistoryClickedHandlerAttribute("CreateNew_Segment", "FunctionNameNewSegment", "Segment", GroupName = "10New", HideIfMapNotAvailable = true)]
  [FeatureContainer.FeatureContainerNewMenuItemAttribute("CreateNew_Segment", "FunctionNameNewSegment", "Segment", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", HideIfMapNotAvailable = true)]
  protected void CreateNew_Segment(object sender, MenuItemEventArgs args)
  {
    if (electricHelper.CheckActionStartConditions(true) == false)
    {
      return;
    }

    using var command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateSegment, true);

    // Declared outside the try so the NotSupportedException handler can build a class-specific
    // message when the class was already resolved.
    FeatureClass featureClass = null;

    try
    {
      // The history path passes the history feature's FID to the TB command and the new-menu path
      // passes "0"; args of any other type do nothing here.
      if (args is FeatureContainer.FeatureContainerHistoryMenuItemEventArgs historyArgs)
      {
        featureClass = historyArgs.HistoryItem.Feature.FeatureClass;
        // A true result from SendTBCommand means the command handled creation, so no map
        // digitizing happens in this method.
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateSegment", historyArgs.HistoryItem.Feature.FID.ToString()))
        {
          return;
        }

        DigitizeNewFeature<ISegment>(featureClass, historyArgs.FeatureContainer, historyArgs.HistoryItem.Feature, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
      }
      else if (args is FeatureContainer.FeatureContainerNewMenuItemEventArgs newArgs)
      {
        // The new-menu path always uses the container's first feature class.
        featureClass = newArgs.FeatureContainer.FeatureClasses[0];
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateSegment", "0"))
        {
          return;
        }

        DigitizeNewFeature<ISegment>(featureClass, newArgs.FeatureContainer, null, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
      }
    }
    catch (ElectricException ex)
    {
      ShowException(ex);
    }
    catch (NotSupportedException ex)
    {
      // The exception's own message is the fallback; when the class is known it is replaced by a
      // message naming that class's caption.
      var msg = ex.Message;
      if (featureClass != null)
      {
        msg = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewSegment, featureClass.Caption);
      }

      electricHelper.ShowMessageToUser(msg, true, true);
    }
  }

  /// <summary>
  /// Same history and new-menu pattern as segment creation, but for ITower, with the
  /// NotSupportedException handled inside each branch.
  /// </summary>
  [FeatureContainer.FeatureContainerHistoryClickedHandlerAttribute("CreateNew", "FunctionNameNewTower", "Tower", HideIfMapNotAvailable = true)]
  [FeatureContainer.FeatureContainerNewMenuItemAttribute("CreateNew", "FunctionNameNewTower", "Tower", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", HideIfMapNotAvailable = true)]
  protected void CreateNew_Tower(object sender, MenuItemEventArgs args)
  {
    if (electricHelper.CheckActionStartConditions(true) == false)
    {
      return;
    }

    using var command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreatePole, true);

    FeatureClass featureClass = null;

    try
    {
      if (args is FeatureContainer.FeatureContainerHistoryMenuItemEventArgs historyArgs)
      {
        featureClass = historyArgs.HistoryItem.Feature.FeatureClass;
        // The structure command receives "_" followed by the name of the container's first feature
        // class, plus the history FID.
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure", "_" + historyArgs.FeatureContainer.FeatureClasses[0].Name, historyArgs.HistoryItem.Feature.FID.ToString()))
        {
          return;
        }

        try
        {
          DigitizeNewFeature<ITower>(featureClass, historyArgs.FeatureContainer, historyArgs.HistoryItem.Feature, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
        }
        catch (NotSupportedException ex)
        {
          var msg = ex.Message;
          if (featureClass != null)
          {
            msg = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewTower, featureClass.Caption);
          }

          electricHelper.ShowMessageToUser(msg, true, true);
        }
      }
      else if (args is FeatureContainer.FeatureContainerNewMenuItemEventArgs newArgs)
      {
        featureClass = newArgs.FeatureContainer.FeatureClasses[0];
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure", "_" + newArgs.FeatureContainer.FeatureClasses[0].Name, "0"))
        {
          return;
        }

        try
        {
          DigitizeNewFeature<ITower>(featureClass, newArgs.FeatureContainer, null, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
        }
        catch (NotSupportedException ex)
        {
          var msg = ex.Message;
          if (featureClass != null)
          {
            msg = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewTower, featureClass.Caption);
          }

          electricHelper.ShowMessageToUser(msg, true, true);
        }
      }
      else
      {
        // Args of any other type raise NotSupportedException, which is not caught by the
        // ElectricException handler below and so reaches the caller.
        throw new NotSupportedException(args.GetType().ToString());
      }
    }
    catch (ElectricException ex)
    {
      ShowException(ex);
    }
  }

  /// <summary>
  /// Mirrors CreateNew_Tower, differing in digitizing IPole and in reporting the pole-specific
  /// unsupported-class message.
  /// </summary>
  [FeatureContainer.FeatureContainerHistoryClickedHandlerAttribute("CreateNew", "FunctionNameNewPole", "Pole", HideIfMapNotAvailable = true)]
  [FeatureContainer.FeatureContainerNewMenuItemAttribute("CreateNew", "FunctionNameNewPole", "Pole", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", HideIfMapNotAvailable = true)]
  protected void CreateNew_Pole(object sender, MenuItemEventArgs args)
  {
    if (electricHelper.CheckActionStartConditions(true) == false)
    {
      return;
    }

    using var command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreatePole, true);

    FeatureClass featureClass = null;

    try
    {
      if (args is FeatureContainer.FeatureContainerHistoryMenuItemEventArgs historyArgs)
      {
        featureClass = historyArgs.HistoryItem.Feature.FeatureClass;
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure", "_" + historyArgs.FeatureContainer.FeatureClasses[0].Name, historyArgs.HistoryItem.Feature.FID.ToString()))
        {
          return;
        }

        try
        {
          DigitizeNewFeature<IPole>(featureClass, historyArgs.FeatureContainer, historyArgs.HistoryItem.Feature, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
        }
        catch (NotSupportedException ex)
        {
          var msg = ex.Message;
          if (featureClass != null)
          {
            msg = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewPole, featureClass.Caption);
          }

          electricHelper.ShowMessageToUser(msg, true, true);
        }
      }
      else if (args is FeatureContainer.FeatureContainerNewMenuItemEventArgs newArgs)
      {
        featureClass = newArgs.FeatureContainer.FeatureClasses[0];
        // With no history item the structure command gets "0" in place of a FID.
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure", "_" + newArgs.FeatureContainer.FeatureClasses[0].Name, "0"))
        {
          return;
        }

        try
        {
          DigitizeNewFeature<IPole>(featureClass, newArgs.FeatureContainer, null, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
        }
        catch (NotSupportedException ex)
        {
          var msg = ex.Message;
          if (featureClass != null)
          {
            msg = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewPole, featureClass.Caption);
          }

          electricHelper.ShowMessageToUser(msg, true, true);
        }
      }
      else
      {
        throw new NotSupportedException(args.GetType().ToString());
      }
    }
    catch (ElectricException ex)
    {
      ShowException(ex);
    }
  }

  /// <summary>
  /// Only a history-click attribute is shown on this handler; the new-menu branch below takes its
  /// class from newArgs.FeatureClass rather than the container's first class.
  /// </summary>
  [FeatureContainer.FeatureContainerHistoryClickedHandlerAttribute("CreateNew", null, "Devices", HideIfMapNotAvailable = true)]
  public void CreateNew_Devices(object sender, MenuItemEventArgs args)
  {
    if (electricHelper.CheckActionStartConditions(true) == false)
    {
      return;
    }

    using ElectricExplorerCommand command = new(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateDevice, true);

    // Read once, so the setting in effect when the handler starts governs the whole digitizing
    // loop.
    var continuousCreate = electricHelper.ElectricSettings.ContinuousCreate;
    try
    {
      if (args is FeatureContainer.FeatureContainerHistoryMenuItemEventArgs historyArgs)
      {
        // For devices the TB command gets "_" plus the history feature's own class name.
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateDevice", "_" + historyArgs.HistoryItem.Feature.FeatureClass.Name, historyArgs.HistoryItem.Feature.FID.ToString()))
        {
          return;
        }

        DigitizeNew_Device(historyArgs.HistoryItem.Feature.FeatureClass, historyArgs.FeatureContainer, historyArgs.HistoryItem.Feature, electricHelper.DisplayFormForNewFeatures, continuousCreate);
      }
      else if (args is FeatureContainer.FeatureContainerNewMenuItemEventArgs newArgs)
      {
        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateDevice", "_" + newArgs.FeatureClass.Name, "0"))
        {
          return;
        }

        DigitizeNew_Device(newArgs.FeatureClass, newArgs.FeatureContainer, null, electricHelper.DisplayFormForNewFeatures, continuousCreate);
      }
    }
    catch (ElectricException ex)
    {
      ShowException(ex);
    }
  }

  /// <summary>
  /// Digitizes devices of class fc until digitizing returns no point or, when digitizeNewUntilAbort
  /// is false, after one pass. Returns every device created, which may be empty.
  /// </summary>
  public FeatureItemCollection<IDevice> DigitizeNew_Device([NotNull] FeatureClass fc, [CanBeNull] FeatureContainer.IFeatureContainer featureContainer, [CanBeNull] Feature historyFeature, bool showForm, bool digitizeNewUntilAbort)
  {
    if (fc == null)
    {
      throw new ArgumentNullException(nameof(fc));
    }

    // A history feature of another class is rejected up front rather than ignored.
    if (historyFeature != null && fc.Equals(historyFeature.FeatureClass) == false)
    {
      throw new ArgumentException("FeatureClass does not match from historyFeature");
    }

    // When a non-default location definition is selected, the generic DigitizeNewFeature path is
    // used instead of the device-specific logic below.
    if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef)
    {
      return DigitizeNewFeature<IDevice>(fc, featureContainer, historyFeature, showForm, digitizeNewUntilAbort);
    }

    var prompt = string.Format(Properties.Resources.DigitizePrompt, fc.Caption);

    using var command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, prompt, true);

    var outNewFeatures = new FeatureItemCollection<IDevice>(fc.Connection);
    do
    {
      // A draw burst is opened and disposed per pass, so the map updates after each device.
      using var burst = document.Map.InitiateDrawBurst();

      var digitizedPoint = GetDeviceLocation(fc, prompt, out var digitizedOrientation);
      if (digitizedPoint == null)
      {
        break;
      }

      Device newDevice = null;
      // A point lying in an external structure is handled directly here, with the device tied to
      // that structure's FID; all other points go through CreateNewDevice.
      var externalStructure = StructuralNode.GetExternalStructure(fc.Connection, digitizedPoint);
      if (externalStructure != null)
      {
        var ded = Device.CreateNew(fc.Connection, fc.Name);
        ded.ExternalStructureFID = externalStructure.FID;
        ded.Geometry = digitizedPoint;
        // Z is copied only for classes with user-defined elevation; orientation only when
        // digitizing returned one.
        if (fc.UserDefinedElevation)
        {
          ded.Z = digitizedPoint.Z;
        }

        if (digitizedOrientation != null)
        {
          ded.Orientation = (double)digitizedOrientation;
        }

        // Neighbour points are searched before Insert, on the device's geometry feature.
        document.Map.SearchNeighbourPoints(ded.GeomFeature);

        var insertOk = ded.Insert();
        if (insertOk)
        {
          newDevice = ded;
        }
      }
      else
      {
        newDevice = CreateNewDevice(fc, digitizedPoint, digitizedOrientation);
      }

      // continue jumps to the while test, so a failed insert with digitizeNewUntilAbort false ends
      // the loop, while with it true the user is asked for the next point.
      if (newDevice == null)
      {
        continue;
      }

      if (historyFeature != null)
      {
        electricHelper.ApplyHistoryFeature(newDevice, historyFeature, true);
      }

      if (featureContainer != null)
      {
        electricHelper.AddFeaturesToContainer(featureContainer, new[] { newDevice }, false);
      }

      outNewFeatures.Add(newDevice);
    }
    while (digitizeNewUntilAbort);

    // One form is opened for all new FIDs, e.g. two devices placed give one dialog over both.
    if (showForm && outNewFeatures.Count > 0)
    {
      Dialog dialog = document.Dialogs.Item(fc);
      dialog.Show(outNewFeatures.GetFIDs().ToArray());
    }

    return outNewFeatures;
  }

  /// <summary>
  /// Runs CreateNewDeviceWorkflow with the forbid-duplicate-device rule suspended, returning the
  /// workflow's device, which may be null.
  /// </summary>
  [CanBeNull]
  private Device CreateNewDevice([NotNull] FeatureClass fc, [NotNull] Point point, double? orientation)
  {
    var featureRules = CommonFeatureRules.GetFeatureRules(fc.Connection);
    // The prior rule state is captured so the finally block restores exactly that state, even if
    // the workflow throws.
    var currForbidDuplicateState = featureRules.SuspendForbidDuplicateDevice();

    try
    {
      CreateNewDeviceWorkflowData workflowData = new(document.Connection, fc, point, orientation);

      CreateNewDeviceWorkflow workflow = new(workflowData);
      workflow.Execute();
      
      return workflow.NewDevice;
    }
    finally
    {
      featureRules.ResumeForbidDuplicateDevice(currForbidDuplicateState);
    }
  }
}
