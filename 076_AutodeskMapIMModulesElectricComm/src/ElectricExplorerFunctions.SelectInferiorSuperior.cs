/*
 * Adds menu handlers that collect features related to the current selection in a feature container
 * and load them into the electric explorer's named containers. The SelectInferior handlers, for
 * segments, ducts, circuits, conductors and structures, follow links downward (ducts, conductors,
 * nodes, devices, fibers, internals); the SelectSuperior handlers, for conductors and ducts,
 * follow links upward (segments, ducts, circuits, structures). Each handler wraps the menu
 * arguments, reads the container's selected features and runs its work inside a disposed
 * ElectricExplorerCommand. ElectricException is shown through ShowException, and other exceptions
 * propagate. All handlers share the electricHelper, document connection and FeatureItemFetcher
 * members of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities.App;

using Attribute = Autodesk.Map.IM.Data.Attribute;
using System.Collections;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        /// <summary>
        /// Each handler is registered twice, in the More menu and the context menu, with the same
        /// key, container name ("Segment" here), group and icon; the inferior entries use
        /// DisplayIndex 200 against 100 for the superior ones in the same "10Select" group.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior",
                        "Segment", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        [FeatureContainerContextMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior",
            "Segment", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        protected void SelectInferior_Segment(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            // The command object is created in a using block, so it is disposed whenever the block
            // is left, including after ShowException runs in the catch.
            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                // Only ElectricException is caught here; any other exception thrown inside leaves
                // the handler after the command has been disposed.
                try
                {
                    FeatureList selectedFeatures = container.GetSelectedFeatures();

                    int count = selectedFeatures.Count;

                    // Capacity is two entries per selected segment, for example 10 segments
                    // reserve 20 slots; the list grows if GetConnectedNodes returns more.
                    List<IFeatureItem> structures = new List<IFeatureItem>(count * 2);
                    // Wraps the selected rows as ISegment items through FeatureItemFetcher, so the
                    // per-segment lookups below operate on typed items rather than raw features.
                    FeatureItemCollection<ISegment> selectedSegments = selectedFeatures.GetFeatureItems<ISegment>(FeatureItemFetcher);

                    // Ducts are fetched from EL_DUCT in a single GetFeatures call over the FIDs
                    // gathered from every selected segment, rather than one query per segment.
                    FeatureList containedDucts = document.Connection.FeatureClasses.Get("EL_DUCT").GetFeatures(
                        false, selectedSegments.GetDuctsFID(false));

                    FeatureList containedConductors = document.Connection.FeatureClasses.Get("EL_CONDUCTOR").GetFeatures(
                        false, selectedSegments.GetConductorsFID(false));

                    foreach (ISegment segment in selectedSegments)
                    {
                        // The explicit cast throws InvalidCastException, which the catch does not
                        // handle, if a segment item does not implement
                        // ILineStringLogicalTopologyFeatureItem; a node shared by two selected
                        // segments is appended once for each of them.
                        structures.AddRange(((ILineStringLogicalTopologyFeatureItem)segment).GetConnectedNodes());
                    }

                    // Results go to three other explorer containers looked up by name, not back
                    // into the container the menu was opened on.
                    var ducts = electricHelper.ElectricExplorer.Containers["Duct"];
                    electricHelper.AddFeaturesToContainer(ducts, containedDucts, false);

                    var conductors = electricHelper.ElectricExplorer.Containers["Conductor"];
                    electricHelper.AddFeaturesToContainer(conductors, containedConductors, false);

                    var structurals = electricHelper.ElectricExplorer.Containers["Structural"];
                    electricHelper.AddFeaturesToContainer(structurals, structures, false);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Same registration pattern as the segment handler, bound to the "Duct" container.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Duct", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        [FeatureContainerContextMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Duct", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        protected void SelectInferior_Duct(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    FeatureList selectedFeatures = container.GetSelectedFeatures();

                    int count = selectedFeatures.Count;

                    // Despite its name, this list receives what GetInnerDucts returns for each
                    // selected duct.
                    List<IFeatureItem> outerDucts = new List<IFeatureItem>(count);
                    // Presized at five conductors per selected duct; the list grows beyond that if
                    // needed.
                    List<IFeatureItem> conductors = new List<IFeatureItem>(count * 5);

                    FeatureItemCollection<IDuct> selectedDucts = selectedFeatures.GetFeatureItems<IDuct>(FeatureItemFetcher);
                    foreach (IDuct duct in selectedDucts)
                    {
                        outerDucts.AddRange(duct.GetInnerDucts(false));
                        conductors.AddRange(duct.GetConductors());
                    }

                    // Second pass picks up the conductors of the ducts found in the first pass; it
                    // does not call GetInnerDucts again, so it goes no deeper than what the first
                    // pass returned.
                    foreach (IDuct duct in outerDucts)
                    {
                        conductors.AddRange(duct.GetConductors());
                    }

                    // The ducts found are added to the same container the menu was invoked on,
                    // while conductors go to the "Conductor" container.
                    electricHelper.AddFeaturesToContainer(container, outerDucts, false);

                    var conductorsContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
                    electricHelper.AddFeaturesToContainer(conductorsContainer, conductors, false);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Registered for the "Circuit" container.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Circuit", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        [FeatureContainerContextMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Circuit", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        protected void SelectInferior_Circuit(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    FeatureList selectedFeatures =container.GetSelectedFeatures();
                    // A plain Feature list is used because circuit members can be of different
                    // kinds; they are converted with GetFeatures before being collected.
                    List<Feature> containedFeatures = new List<Feature>();

                    var circuits = selectedFeatures.GetFeatureItems<ICircuit>(FeatureItemFetcher);
                    foreach (ICircuit circuit in circuits)
                    {
                        containedFeatures.AddRange(circuit.GetRelatedFeatureItems().GetFeatures());
                    }

                    // The mixed list is handed to the explorer as a whole instead of to one named
                    // container as the other handlers do.
                    electricHelper.AddFeaturesToElectricExplorer(containedFeatures, electricHelper.ElectricExplorer);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }
        /// <summary>
        /// Registered for the "Conductor" container.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        [FeatureContainerContextMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        protected void SelectInferior_Conductor(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    FeatureList selectedFeatures =container.GetSelectedFeatures();
                    IFeatureContainer devices = electricHelper.ElectricExplorer.Containers["Devices"];
                    List<IFeatureItem> fibers = new List<IFeatureItem>();

                    var conductors = selectedFeatures.GetFeatureItems<IConductor>(FeatureItemFetcher);
                    foreach (IConductor conductor in conductors)
                    {
                        // Devices are added once per conductor, so AddFeaturesToContainer is
                        // called as many times as there are selected conductors.
                        FeatureItemCollection<IDevice> containedDevices = conductor.GetConnectedDevices();
                        electricHelper.AddFeaturesToContainer(devices, containedDevices, false);
                    }

                    electricHelper.AddFeaturesToContainer(devices, fibers, false);

                    var fiberClass = document.Connection.FeatureClasses.Get("EL_FIBER");
                    // The array is sized to the selection count and filled in enumeration order,
                    // holding the conductor FIDs that fibers reference through FID_CONDUCTOR.
                    long[] val = new long[selectedFeatures.Count];

                    int i = 0;
                    foreach (Feature conductor in selectedFeatures)
                    {
                        val[i++] = conductor.FID;
                    }

                    List<long> fibersFid = new List<long>();
                    // The helper yields pairs of a condition string and its parameters over the
                    // FID_CONDUCTOR attribute; each pair is run as its own GetFeatureIDs query and
                    // all returned fiber IDs are appended to one list.
                    var query = Autodesk.Map.IM.Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(
                        document.Connection, "FID_CONDUCTOR", val, "fid", fiberClass.Attributes.Get("FID_CONDUCTOR"));
                    foreach (var item in query)
                    {
                        string condition = item.Key;
                        var parameters = item.Value;

                        fibersFid.AddRange(fiberClass.GetFeatureIDs(condition, parameters));
                    }

                    // Fiber items are fetched once for all collected IDs after every condition has
                    // been queried, then added to the "Fiber" container.
                    var fibersFeatureItems = FeatureItemFetcher.GetFeatureItems<IFiber>(fibersFid.ToArray());
                    IFeatureContainer fiberContainer = electricHelper.ElectricExplorer.Containers["Fiber"];
                    electricHelper.AddFeaturesToContainer(fiberContainer, fibersFeatureItems, false);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Registered for the "Structural" container.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Structural", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        [FeatureContainerContextMenuItemAttribute("SelectInferior", "FunctionNameSelectInferior", "Structural", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 200, GroupName = "10Select", IconName = "SelectOutline")]
        protected void SelectInferior_Structures(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    ICollection<Feature> items = container.GetSelectedFeatures();
                    // Returns before any collection on an empty selection; the using block still
                    // disposes the command.
                    if (items.Count == 0) { return; }
                    List<Feature> containedFeatures = new List<Feature>();

                    foreach (Feature feature in items)
                    {
                        // Features that are not valid structural nodes, or whose node reports it
                        // cannot have internals, are skipped without notice.
                        if (StructuralNode.IsValidFeature(feature))
                        {
                            StructuralNode structuralNode = StructuralNode.Get(feature);
                            if (structuralNode.CanHaveInternals())
                            {
                                containedFeatures.AddRange(structuralNode.GetInternalElectricFeatures().GetFeatures());
                            }
                        }
                    }

                    // As in the circuit handler, the collected internal features are passed to the
                    // explorer as one list rather than to a named container.
                    electricHelper.AddFeaturesToElectricExplorer(containedFeatures, electricHelper.ElectricExplorer);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Registered as SelectSuperior for the "Conductor" container, with DisplayIndex 100 and
        /// the parents icon.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectSuperior", "FunctionNameSelectSuperior", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 100, GroupName = "10Select", IconName = "SelectParents")]
        [FeatureContainerContextMenuItemAttribute("SelectSuperior", "FunctionNameSelectSuperior", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 100, GroupName = "10Select", IconName = "SelectParents")]
        protected void SelectSuperior_Conductor(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;

            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    FeatureList selectedFeatures = container.GetSelectedFeatures();

                    // Duct and segment FIDs are resolved through static helpers from the
                    // connection and the selection's FIDs, not through typed conductor items.
                    IEnumerable<long> ductsFids = ConductorCollectionExtensionMethods.GetDuctsFID(document.Connection, selectedFeatures.FIDs, false);
                    FeatureList containedDucts = document.Connection.FeatureClasses.Get("EL_DUCT").GetFeatures(
                        false, ductsFids);

                    IEnumerable<long> segmentsFids = ConductorCollectionExtensionMethods.GetSegmentsFID(document.Connection, selectedFeatures.FIDs, false);
                    FeatureList containedSegments = document.Connection.FeatureClasses.Get("EL_SEGMENT").GetFeatures(
                        false, segmentsFids);

                    // A null FID_CIRCUIT becomes -1 before Distinct, so conductors with circuits
                    // 7, 7 and null yield the IDs {7, -1}, and -1 is passed to GetFeatures with
                    // the rest.
                    var circuitsFids = selectedFeatures.Select(f => f.Attributes.Get("FID_CIRCUIT").IsDBNull ? -1 :
                                                                    f.Attributes.Get("FID_CIRCUIT").ValueLong).Distinct();

                    FeatureList containedCircuits = document.Connection.FeatureClasses.Get("EL_CIRCUIT").GetFeatures(
                        false, circuitsFids);

                    // Same null-to--1 mapping and Distinct for the external structure FID, read
                    // through the ElectricFeature attribute constant.
                    var structuresFids = selectedFeatures.Select(f => f.Attributes.Get(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE).IsDBNull ? -1 :
                                                                      f.Attributes.Get(ElectricFeature.ATTRIBUTE_FID_EXTERNAL_STRUCTURE).ValueLong).Distinct();

                    // Structure IDs can belong to different feature classes, so they are grouped
                    // by class and each class is queried once with its own ID collection.
                    IDictionary<FeatureClass, ICollection<long>> structurals = document.Connection.FeatureClasses.GetFeatureClassesWithFIDs(structuresFids);
                    List<Feature> containedStructures = new List<Feature>();
                    foreach (var structural in structurals)
                    {
                        containedStructures.AddRange(structural.Key.GetFeatures(false, structural.Value));
                    }

                    // Each parent kind goes to its own named container: segments, then ducts,
                    // circuits and structures.
                    var segments = electricHelper.ElectricExplorer.Containers["Segment"];
                    electricHelper.AddFeaturesToContainer(segments, containedSegments, false);

                    var ducts = electricHelper.ElectricExplorer.Containers["Duct"];
                    electricHelper.AddFeaturesToContainer(ducts, containedDucts, false);

                    var circuits = electricHelper.ElectricExplorer.Containers["Circuit"];
                    electricHelper.AddFeaturesToContainer(circuits, containedCircuits, false);

                    var structurals2 = electricHelper.ElectricExplorer.Containers["Structural"];
                    electricHelper.AddFeaturesToContainer(structurals2, containedStructures, false);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Registered as SelectSuperior for the "Duct" container.
        /// </summary>
        [FeatureContainerMoreMenuItemAttribute("SelectSuperior", "FunctionNameSelectSuperior", "Duct", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 100, GroupName = "10Select", IconName = "SelectParents")]
        [FeatureContainerContextMenuItemAttribute("SelectSuperior", "FunctionNameSelectSuperior", "Duct", TBGridViewContextMenuItemState.AlwaysEnabled, DisplayIndex = 100, GroupName = "10Select", IconName = "SelectParents")]
        protected void SelectSuperior_Duct(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            IFeatureContainer container = eventArgs.FeatureContainer;
            
            using (ElectricExplorerCommand command = new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    FeatureList selectedFeatures = container.GetSelectedFeatures();

                    int count = selectedFeatures.Count;

                    List<IFeatureItem> outerDucts = new List<IFeatureItem>(count);
                    List<IFeatureItem> segments = new List<IFeatureItem>();

                    FeatureItemCollection<IDuct> selectedDucts = selectedFeatures.GetFeatureItems<IDuct>(FeatureItemFetcher);
                    foreach (IDuct duct in selectedDucts)
                    {
                        // Each outer duct of a selected duct is collected along with its segments;
                        // an outer duct shared by two selected ducts is appended twice.
                        foreach (IDuct outerDuct in duct.GetOuterDucts(false))
                        {
                            outerDucts.Add(outerDuct);
                            segments.AddRange(outerDuct.GetSegments(false, true));
                        }
                        // The selected duct's own segments are collected as well, so the Segment
                        // container receives segments of both the selection and its outer ducts.
                        segments.AddRange(duct.GetSegments(false, true));
                    }

                    // The variable holds the Segment container itself, not features; the collected
                    // segments are added to it on the next line.
                    var containedSegments = electricHelper.ElectricExplorer.Containers["Segment"];
                    electricHelper.AddFeaturesToContainer(containedSegments, segments, false);

                    var containedDucts = electricHelper.ElectricExplorer.Containers["Duct"];
                    electricHelper.AddFeaturesToContainer(containedDucts, outerDucts, false);
                }
                catch (ElectricException ex)
                {
                    ShowException(ex);
                }
            }
        }
    }
}
