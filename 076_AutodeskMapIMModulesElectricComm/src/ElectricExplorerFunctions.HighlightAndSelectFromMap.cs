/*
 * Handles the menu items on the electric explorer's feature-container grids: flipping selection,
 * highlighting on the map, refreshing the grid, and adding features picked on the map. Each
 * handler catches ElectricException and reports it through ShowException; other exceptions
 * propagate to the caller. Each select-from-map menu handler first offers the work to the
 * "_ELAddFromMap" command via SendTBCommand and only falls back to its internal overload when that
 * call returns false. The internal overloads run inside an ElectricExplorerCommand scope, build
 * the list of pickable feature classes, let the user pick, convert the picked features to the
 * container's item type and add them with AddFeaturesToContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.Electric.Common;

public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
{
    /// <summary>
    /// InvertSelection is registered for these nine container keys, in both the More menu and the
    /// context menu, and stays enabled even with nothing selected.
    /// </summary>
    [TargetKey("Conductor")]
    [TargetKey("Devices")]
    [TargetKey("Duct")]
    [TargetKey("Fiber")]
    [TargetKey("Circuit")]
    [TargetKey("Segment")]
    [TargetKey("Structural")]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    [FeatureContainerMoreMenuItem(
        "InvertSelection",
        "FunctionNameInvertSelection",
        null,
        TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "20Selection", IconName = "Grid_InvertSelection_Default_16x16")]
    [FeatureContainerContextMenuItem(
        "InvertSelection",
        "FunctionNameInvertSelection",
        null,
        TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "20Selection", IconName = "Grid_InvertSelection_Default_16x16")]
    protected void InvertSelection(object sender, MenuItemEventArgs args)
    {
        var argument = new ElectricMenuEventArgs(args);
        var container = argument.FeatureContainer;

        // The toggling runs inside an ElectricExplorerCommand scope; the using block disposes it
        // even when an exception escapes.
        using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
        {
            try
            {
                // Each item's Selected flag is flipped, so a container of 3 items with 1 selected
                // ends with the other 2 selected; an empty container is left as it is.
                foreach (FeaturePropertyItem fpi in container.Items)
                {
                    fpi.Selected = !fpi.Selected;
                }

                // The map is auto-zoomed to the highlight only when the running product is Plant;
                // in other products only the grid selection changes.
                if (ProductInfo.CurrentlyRunning == Product.Plant)
                {
                    AutoZoomHighlight(container);
                }
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
    }

    [TargetKey("Conductor")]
    [TargetKey("Devices")]
    [TargetKey("Duct")]
    [TargetKey("Fiber")]
    [TargetKey("Circuit")]
    [TargetKey("Segment")]
    [TargetKey("Structural")]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    [FeatureContainerMoreMenuItem(
        "HighlightAll",
        "FunctionNameHighlightAll",
        null,
        TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "30Highlight", IconName = "Grid_HighlightAll_Default_16x16", HideIfMapNotAvailable = true)]
    protected void HighlightAll(object sender, MenuItemEventArgs args)
    {
        try
        {
            // When the start conditions fail the handler returns without doing anything and
            // without showing an error.
            if (!electricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            var argument = new ElectricMenuEventArgs(args);
            // Highlights every feature in the container, whether or not it is selected in the
            // grid.
            electricHelper.HighlightAllFeatures(argument.FeatureContainer, true);
        }
        catch (ElectricException ex)
        {
            ShowException(ex);
        }
    }

    /// <summary>
    /// The menu state attribute enables this item only when an item is selected, so it is normally
    /// invoked with a non-empty selection.
    /// </summary>
    [TargetKey("Conductor")]
    [TargetKey("Devices")]
    [TargetKey("Duct")]
    [TargetKey("Fiber")]
    [TargetKey("Circuit")]
    [TargetKey("Segment")]
    [TargetKey("Structural")]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    [FeatureContainerMoreMenuItem(
        "HighlightSelected",
        "FunctionNameHighlightSelected",
        null,
        TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "30Highlight", IconName = "Grid_HighlightSelected_Default_16x16", HideIfMapNotAvailable = true)]
    [FeatureContainerContextMenuItem(
        "HighlightSelected",
        "FunctionNameHighlightSelected",
        null,
        TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "30Highlight", IconName = "Grid_HighlightSelected_Default_16x16", HideIfMapNotAvailable = true)]
    protected void HighlightSelected(object sender, MenuItemEventArgs args)
    {
        try
        {
            if (!electricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            var argument = new ElectricMenuEventArgs(args);
            // Only the container's selected features are highlighted, unlike HighlightAll above.
            electricHelper.HighlightSelectedFeatures(argument.FeatureContainer, true);
        }
        catch (ElectricException ex)
        {
            ShowException(ex);
        }
    }

    [TargetKey("Conductor")]
    [TargetKey("Devices")]
    [TargetKey("Duct")]
    [TargetKey("Fiber")]
    [TargetKey("Circuit")]
    [TargetKey("Segment")]
    [TargetKey("Structural")]
    [TargetKey("Pole")]
    [TargetKey("Tower")]
    [FeatureContainerMoreMenuItem(
        "RefreshGrid",
        "FunctionNameRefresh",
        null,
        TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "99Refresh", IconName = "Grid_Refresh_Default_16x16", ToolTip = "FunctionToolTipRefreshTheCurrentList")]
    protected void RefreshItems(object sender, MenuItemEventArgs args)
    {
        try
        {
            var argument = new ElectricMenuEventArgs(args);
            // Resetting the bindings makes the grid redraw from the container's current item list;
            // no features are added or removed here.
            argument.FeatureContainer.Items.ResetBindings();
        }
        catch (ElectricException ex)
        {
            ShowException(ex);
        }
    }

    /// <summary>
    /// Unlike the handlers above, this menu item is registered only for the "Duct" container, sits
    /// first in the "10Select" group and is hidden when no map is available.
    /// </summary>
    [FeatureContainerMoreMenuItem(
        "SelectFromMap",
        "FunctionNameSelectFromMap",
        "Duct",
        TBGridViewContextMenuItemState.AlwaysEnabled,
        GroupName = "10Select",
        DisplayIndex = 10,
        IconName = "Grid_SelectFromMap_Default_16x16",
        HideIfMapNotAvailable = true)]
    protected virtual void SelectFromMap_Duct(object sender, MenuItemEventArgs args)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        var eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
        // The command name is followed by "_" plus the container name, for example "_Duct"; a true
        // result means the command took over, so nothing else is done here.
        if (document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name))
        {
            return;
        }

        // The fallback path starts without any preselected features.
        SelectFromMap_Duct(null);
    }

    /// <summary>
    /// Can also be called with a list of already picked features, which is handed on to
    /// SelectFeaturesFromMap together with the pickable classes.
    /// </summary>
    internal void SelectFromMap_Duct(FeatureList? preSelected)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
        {
            try
            {
                var container = electricHelper.ElectricExplorer.Containers["Duct"];

                // Only the duct area class is null-checked before it is added; the other three
                // classes go into the list exactly as returned by Get.
                var ductClass = document.Connection.FeatureClasses.Get("EL_CS_DUCT");
                var segmentClass = document.Connection.FeatureClasses.Get("EL_SEGMENT");
                var aerialClass = document.Connection.FeatureClasses.Get("EL_DUCT");
                var ethmConduitAreaClass = document.Connection.FeatureClasses["EL_DUCT_AREA"];

                var featureClassess = new List<FeatureClass> { ductClass, aerialClass, segmentClass};

                if (ethmConduitAreaClass != null)
                {
                    featureClassess.Add(ethmConduitAreaClass);
                }

                // The line feature class of every location definition is also pickable;
                // definitions whose class cannot be found are skipped.
                foreach (var def in document.Connection.LocationDefs)
                {
                    var fcBeingUsed = document.Connection.FeatureClasses[def.LineFeatureClassID];
                    if (fcBeingUsed is not null) {
                        featureClassess.Add(fcBeingUsed); 
                    }
                }
         
                // A null result or an empty pick ends the action without touching the container.
                var mpfr = electricHelper.SelectFeaturesFromMap(featureClassess, preSelected, null);
                if (mpfr == null || mpfr.FeatureList.Count == 0)
                {
                    return;
                }

                var items = new List<IFeatureItem>();
                // Picked features are wrapped as feature items through FeatureItemFetcher, and
                // each item is then mapped to the ducts it stands for.
                var selectedItems = ExtendFeature.GetFeatureItems(mpfr.FeatureList, FeatureItemFetcher);
                foreach (var featureItem in selectedItems)
                {
                    switch (featureItem)
                    {
                        // A duct is added as is; a cross-section duct is replaced by its duct and
                        // dropped when it has none; a duct area adds its duct without a null
                        // check; a segment adds all of its ducts.
                        case IDuct:
                            items.Add(featureItem);
                            break;
                        case CrossSectionDuct csDuct:
                        {
                            var duct = csDuct.GetDuct();

                            if (duct != null)
                            {
                                items.Add(duct);
                            }

                            break;
                        }
                        case IDuctArea area:
                        {
                            items.Add(area.GetDuct());
                            break;
                        }
                        case ISegment segment:
                        {
                            items.AddRange(segment.GetDucts(false));
                            break;
                        }
                        default:
                            // Any other item type throws NotSupportedException, which is not an
                            // ElectricException and so is not caught below.
                            throw new NotSupportedException();
                    }
                }

                // Picking a segment and one of its ducts can put the same duct into the list
                // twice; the list is passed on without removing repeats.
                electricHelper.AddFeaturesToContainer(container, items, false);
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
    }

    [FeatureContainerMoreMenuItem(
        "SelectFromMap",
        "FunctionNameSelectFromMap",
        "Conductor",
        TBGridViewContextMenuItemState.AlwaysEnabled,
        GroupName = "10Select",
        DisplayIndex = 10,
        IconName = "Grid_SelectFromMap_Default_16x16",
        HideIfMapNotAvailable = true)]
    protected void SelectFromMap_Conductor(object sender, MenuItemEventArgs args)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        var eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
        if (document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name))
        {
            return;
        }

        SelectFromMap_Conductor(null);
    }

    internal void SelectFromMap_Conductor(FeatureList? preSelected)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
        {
            try
            {
                var container = electricHelper.ElectricExplorer.Containers["Conductor"];

                // Conductors can be picked through their cross-section class, the conductor class
                // itself, or the geometry class that Conductor.GetGeometryFeatureClass returns.
                var crossSectionClass = document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                var conductorClass = document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
                var geometryClass = Conductor.GetGeometryFeatureClass(document.Connection);

                var featureClassess = new List<FeatureClass> { crossSectionClass, conductorClass, geometryClass };

                var mpfr = electricHelper.SelectFeaturesFromMap(featureClassess, preSelected, null);
                if (mpfr == null || mpfr.FeatureList.Count == 0)
                {
                    return;
                }

                var results = new List<Feature>();

                // Grouping by class lets each kind of picked feature be turned into conductors in
                // its own way.
                var featuresByClass = mpfr.FeatureList.GroupByFeatureClass();
                if (featuresByClass.TryGetValue(conductorClass, out var conductorFeatureList))
                {
                    // Picked conductor features need no lookup and go straight into the results.
                    results.AddRange(conductorFeatureList);
                }

                // The FID sequence is built lazily by chaining Concat calls, and is only
                // enumerated when the features are fetched below.
                var conductorFids = Enumerable.Empty<long>();
                // Geometry features point back to their conductor through FID_ATTR, used only if
                // the class has that attribute; a null value becomes -1. For example, values 12,
                // null and 12 yield 12, -1 and 12, which Distinct later reduces to 12 and -1.
                if (geometryClass.Attributes.Contains("FID_ATTR")
                    && featuresByClass.TryGetValue(geometryClass, out var geometryFeatureList))
                {
                    conductorFids = geometryFeatureList.Select(f =>
                    {
                        var attr = f.Attributes.Get("FID_ATTR");
                        return attr.IsDBNull ? -1 : attr.ValueLong;
                    }).Concat(conductorFids);
                }

                if (featuresByClass.TryGetValue(crossSectionClass, out var crossSectionFeatureList))
                {
                    // Cross-section features are turned into conductor FIDs by GetConductorsFID,
                    // and those FIDs are put in front of the ones already gathered.
                    conductorFids = document.Connection.GetConductorsFID(crossSectionFeatureList.FIDs)
                        .Concat(conductorFids);
                }

                // Conductors fetched by FID come first, followed by the directly picked
                // conductors; the same conductor can appear in both parts.
                results = document.Connection.FeatureClasses.Get("EL_CONDUCTOR").GetFeatures(false, conductorFids.Distinct()).Concat(results).ToList();


                // Distinct drops repeats according to Feature's equality before the features are
                // added to the container.
                electricHelper.AddFeaturesToContainer(container, results.Distinct(), false);
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
    }

    [FeatureContainerMoreMenuItem(
        "SelectFromMap",
        "FunctionNameSelectFromMap",
        "Segment",
        TBGridViewContextMenuItemState.AlwaysEnabled,
        GroupName = "10Select",
        DisplayIndex = 10,
        IconName = "Grid_SelectFromMap_Default_16x16",
        HideIfMapNotAvailable = true)]
    protected void SelectFromMap_Segment(object sender, MenuItemEventArgs args)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        var eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
        if (document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name))
        {
            return;
        }

        SelectFromMap_Segment(null);
    }

    internal void SelectFromMap_Segment(FeatureList? preSelected)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
        {
            try
            {
                var container = electricHelper.ElectricExplorer.Containers["Segment"];

                // The pickable classes are the container's own feature classes plus the extra ones
                // from Segment.GetMapSelectableFeatureClasses.
                var featureClasses = new List<FeatureClass>(container.FeatureClasses);
                featureClasses.AddRange(Segment.GetMapSelectableFeatureClasses(document.Connection));

                var mpfr = electricHelper.SelectFeaturesFromMap(featureClasses, preSelected, null);
                if (mpfr == null || mpfr.FeatureList.Count == 0)
                {
                    return;
                }

                // The capacity is preset to the number of picked features; the real count depends
                // on how many segments come back.
                var items = new List<IFeatureItem>(mpfr.FeatureList.Count);
                // GetSegmentsFromSelectableFeatureClasses turns the picked features, of any of the
                // selectable classes, into the segments they belong to.
                foreach (var segment in Segment.GetSegmentsFromSelectableFeatureClasses(mpfr.FeatureList))
                {
                    items.Add(segment);
                }

                electricHelper.AddFeaturesToContainer(container, items, false);
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
    }

    [FeatureContainerMoreMenuItem(
        "SelectFromMap",
        "FunctionNameSelectFromMap",
        "Fiber",
        TBGridViewContextMenuItemState.AlwaysEnabled,
        GroupName = "10Select",
        DisplayIndex = 10,
        IconName = "Grid_SelectFromMap_Default_16x16",
        HideIfMapNotAvailable = true)]
    protected void SelectFromMap_Fiber(object sender, MenuItemEventArgs args)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        var eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
        if (document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name))
        {
            return;
        }

        SelectFromMap_Fiber(null);
    }

    internal void SelectFromMap_Fiber(FeatureList? preSelected)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
        {
            try
            {
                var container = electricHelper.ElectricExplorer.Containers["Fiber"];

                // Fibers are reached through conductors, so the same three classes as in conductor
                // picking are offered on the map.
                var crossSectionClass = document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                var conductorClass = document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
                var geometryClass = Conductor.GetGeometryFeatureClass(document.Connection);

                var featureClassess = new List<FeatureClass> { crossSectionClass, conductorClass, geometryClass };

                var mpfr = electricHelper.SelectFeaturesFromMap(featureClassess, preSelected, null);
                if (mpfr == null || mpfr.FeatureList.Count == 0)
                {
                    return;
                }

                var selectedItems = ExtendFeature.GetFeatureItems(mpfr.FeatureList, FeatureItemFetcher);

                foreach (var item in selectedItems)
                {
                    // A conductor item is used directly and a cross-section conductor is resolved
                    // to its conductor; any other item type throws NotSupportedException, which
                    // the catch below does not handle.
                    var conductor = item switch
                    {
                        IConductor conductorItem => conductorItem,
                        CrossSectionConductor csConductor => (csConductor as CrossSectionConductor)?.GetConductor(),
                        _ => throw new NotSupportedException()
                    };
                    // A cross-section conductor without a conductor is skipped, and the loop moves
                    // on to the next item.
                    if (conductor == null)
                    {
                        continue;
                    }

                    // Fibers are added once per conductor, so AddFeaturesToContainer may run
                    // several times in one action; conductors with no fibers are skipped.
                    var fibers = conductor.GetFibers();
                    if (fibers.Count > 0)
                    {
                        electricHelper.AddFeaturesToContainer(container, fibers, false);
                    }
                }
            }
            catch (ElectricException ex)
            {
                ShowException(ex);
            }
        }
    }

    [FeatureContainerMoreMenuItem(
        "SelectFromMap",
        "FunctionNameSelectFromMap",
        "Circuit",
        TBGridViewContextMenuItemState.AlwaysEnabled,
        GroupName = "10Select",
        DisplayIndex = 10,
        IconName = "Grid_SelectFromMap_Default_16x16",
        HideIfMapNotAvailable = true)]
    protected void SelectFromMap_Circuit(object sender, MenuItemEventArgs args)
    {
        if (!electricHelper.CheckActionStartConditions(true))
        {
            return;
        }

        var eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
        if (document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name))
        {
            return;
        }

        // With no preselected features, the internal Circuit overload is left to let the user pick
        // on the map.
        SelectFromMap_Circuit(null);
    }
}
