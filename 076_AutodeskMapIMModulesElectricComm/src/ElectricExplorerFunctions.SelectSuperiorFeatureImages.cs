/*
 * Menu handlers here take the features selected in one explorer container, collect related
 * features, and add them to other named containers ("Conductor", "Structural", "Circuit",
 * "Segment"). Each handler does this inside an ElectricExplorerCommand scope and reports any
 * ElectricException through ShowException. Item-added handlers choose an image name for each new
 * container item, based on the feature's ducts, conductors, connection flow, internals or external
 * structure. Each image rule is a pair of overloads: a public event overload that checks the
 * sender and passes args.Item to a second overload, which holds the rule. The file also zooms the
 * map back to a stored extent once, and checks that both conductors and devices are selected
 * before linking them by topology.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// This class contains common independent functions that are available for tasks
    /// regardless of domains.
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        #region Select Superior Feature Containers

        /// <summary>
        /// Extracts the devices from the selected devices and then selects the devices' connected conductors and circuits connected to them. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [FeatureContainerMoreMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        [FeatureContainerContextMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        protected void SelectSuperior_Devices(object sender, MenuItemEventArgs args)
        {
            // Wrapping the raw menu arguments gives access to the feature container the command
            // was invoked from, which is the source of the selection.
            var electricArgs = new ElectricMenuEventArgs(args);

            var sourceFc = electricArgs.FeatureContainer;
            // The command object is created before any container is changed and is disposed when
            // the block exits, whether the work finishes or an exception escapes.
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true))
            {
                // Only ElectricException is caught and shown to the user; any other exception
                // propagates after the command scope has been disposed.
                try
                {
                    // The selection is read once, so features selected after this point are not
                    // part of this run.
                    var selectedFeatures = sourceFc.GetSelectedFeatures();

                    // Conductors from all devices are appended without duplicate checks, so two
                    // devices sharing one conductor contribute it twice to the list handed to the
                    // container.
                    List<IFeatureItem> cInList = new List<IFeatureItem>();
                    List<IFeatureItem> cOutList = new List<IFeatureItem>();
                    List<Feature> externalStructureList = new List<Feature>();
                    // Capacity is sized to the selection count, but a device can add up to two
                    // circuits (input and output), so the list may grow past it; circuits are not
                    // deduplicated here.
                    List<IFeatureItem> circuitsInvolved = new List<IFeatureItem>(selectedFeatures.Count);

                    // GetFeatureItems filters the selection through FeatureItemFetcher, so
                    // selected rows that do not resolve to an IDevice are skipped rather than
                    // causing an error.
                    foreach (IDevice device in selectedFeatures.GetFeatureItems<IDevice>(FeatureItemFetcher))
                    {
                        cInList.AddRange(device.GetConnectedConductors());

                        var inputCircuit = device.Circuit;
                        if (inputCircuit != null)
                            circuitsInvolved.Add(inputCircuit);
                        // An output circuit is added only when the device both reports
                        // HasOutputCircuit and returns a non-null OutputCircuit.
                        if (device.HasOutputCircuit && device.OutputCircuit != null)
                        {
                            circuitsInvolved.Add(device.OutputCircuit);
                        }

                        // Only the concrete Common.API.Device type exposes ExternalStructure, so
                        // other IDevice implementations contribute conductors and circuits but no
                        // structure.
                        var xsDevice = device as Common.API.Device;

                        if (xsDevice != null)
                        {
                            var xs = xsDevice.ExternalStructure;

                            // Structures are deduplicated by feature; for example, three devices
                            // in the same external structure add that structure's feature once.
                            if (xs != null && !externalStructureList.Contains(xs.Feature))
                            {
                                externalStructureList.Add(xs.Feature);
                            }
                        }
                    }

                    // Target containers are looked up by fixed key, and each collected list goes
                    // to the container that holds features of that kind.
                    var containerIn = this.electricHelper.ElectricExplorer.Containers["Conductor"];
                    this.electricHelper.AddFeaturesToContainer(containerIn, cInList, false);
                    this.electricHelper.AddFeaturesToContainer(containerIn, cOutList, false);

                    // External structures are Feature objects rather than feature items, which is
                    // why they are kept in a separate list and passed on their own.
                    var containerStructural = this.electricHelper.ElectricExplorer.Containers["Structural"];
                    this.electricHelper.AddFeaturesToContainer(containerStructural, externalStructureList, false);

                    var containerCircuit = this.electricHelper.ElectricExplorer.Containers["Circuit"];
                    this.electricHelper.AddFeaturesToContainer(containerCircuit, circuitsInvolved, false);
                }
                catch (ElectricException e)
                {
                    // Showing the exception inside the using block means the user sees the error
                    // before the explorer command is disposed.
                    ShowException(e);
                }
            }
        }

        /// <summary>
        /// Extracts the structures from the selected features and then selects the structures'
        /// connected segments.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [FeatureContainerMoreMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Structural",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        [FeatureContainerContextMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Structural",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        protected void SelectSuperior_Structures(object sender, MenuItemEventArgs args)
        {
            // Same flow as the device handler: resolve the source container, read its selection,
            // collect related features and add them to one target container.
            var electricArgs = new ElectricMenuEventArgs(args);

            var sourceFc = electricArgs.FeatureContainer;
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    var selectedFeatures = sourceFc.GetSelectedFeatures();

                    List<IFeatureItem> cList = new List<IFeatureItem>();

                    // Each selected structural node adds all of its connected segments; a segment
                    // touching two selected nodes is listed twice.
                    foreach (IStructuralNode structure in selectedFeatures.GetFeatureItems<IStructuralNode>(FeatureItemFetcher))
                    {

                        cList.AddRange(structure.GetConnectedSegments());
                    }

                    // All collected segments are added to the "Segment" container in one call
                    // after the loop, not one by one.
                    var container = this.electricHelper.ElectricExplorer.Containers["Segment"];
                    this.electricHelper.AddFeaturesToContainer(container, cList, false);
                }
                catch (ElectricException e)
                {
                    ShowException(e);
                }
            }
        }

        /// <summary>
        /// Extracts the structures from the selected poles and towers and then selects the structures'
        /// connected segments.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        [FeatureContainerMoreMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        [FeatureContainerContextMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        protected void SelectSuperior_StructuralNode(object sender, MenuItemEventArgs args)
        {
            // This handler is bound through TargetKey to the Pole and Tower containers, and it
            // runs the same segment collection as the structure handler.
            var electricArgs = new ElectricMenuEventArgs(args);

            var sourceFc = electricArgs.FeatureContainer;
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    var selectedFeatures = sourceFc.GetSelectedFeatures();

                    List<IFeatureItem> cList = new List<IFeatureItem>();

                    // Poles and towers are read through IStructuralNode, so the segment lookup
                    // does not depend on which of the two kinds was selected.
                    foreach (IStructuralNode structure in selectedFeatures.GetFeatureItems<IStructuralNode>(FeatureItemFetcher))
                    {

                        cList.AddRange(structure.GetConnectedSegments());
                    }

                    var container = this.electricHelper.ElectricExplorer.Containers["Segment"];
                    this.electricHelper.AddFeaturesToContainer(container, cList, false);
                }
                catch (ElectricException e)
                {
                    ShowException(e);
                }
            }
        }

        /// <summary>
        /// Extracts the fibers from the selected devices and then selects the connecting conductors.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [FeatureContainerMoreMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Fiber",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        [FeatureContainerContextMenuItem("SelectSuperior",
            "FunctionNameSelectSuperior", "Fiber",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "10Select",
            DisplayIndex = 100,
            IconName = "SelectSuperior")]
        protected void SelectSuperior_Fiber(object sender, MenuItemEventArgs args)
        {
            // Collects the conductor that carries each selected fiber and adds those conductors to
            // the "Conductor" container.
            var electricArgs = new ElectricMenuEventArgs(args);

            var sourceFc = electricArgs.FeatureContainer;
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    var selectedFeatures = sourceFc.GetSelectedFeatures();

                    // Capacity matches the selection count, since each fiber yields at most one
                    // conductor.
                    List<IFeatureItem> cList = new List<IFeatureItem>(selectedFeatures.Count);

                    foreach (IFiber fiber in selectedFeatures.GetFeatureItems<IFiber>(FeatureItemFetcher))
                    {
                        var conductor = fiber.GetConductor();
                        // Fibers without a conductor are skipped, and a conductor shared by
                        // several fibers is added once; for example, four selected fibers of one
                        // cable yield a single entry.
                        if (conductor != null && !cList.Contains(conductor))
                        {
                            cList.Add(conductor);
                        }
                    }

                    var container = this.electricHelper.ElectricExplorer.Containers["Conductor"];
                    this.electricHelper.AddFeaturesToContainer(container, cList, false);
                }
                catch (ElectricException e)
                {
                    ShowException(e);
                }
            }
        }
        #endregion

        #region FeatureImageApply

        /// <summary>
        /// The direct cast throws if the sender is not an IFeatureContainer; the null check only
        /// guards a null sender, and then no image is set.
        /// </summary>
        public void FeatureImageApply_Segment(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var nameHolder = (IFeatureContainer)sender;
            if (nameHolder == null)
            {
                return;
            }

            FeatureImageApply_Segment(args.Item);
        }

        /// <summary>
        /// Ducts take priority over conductors. Among segments with ducts, duct-in-duct wins over
        /// duct with conductors, and plain ducts fall back to SegmentDuctFilter. For example, a
        /// segment with ducts holding cables but no inner duct gets SegmentDuctWithConductors,
        /// while a segment with no ducts but a conductor gets ConductorFilter.
        /// </summary>
        public virtual void FeatureImageApply_Segment(DynamicPropertyItem dynamicPropertyItem)
        {
            // The direct cast throws if the item is not a FeaturePropertyItem; the feature on it
            // drives every check below.
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var feature = item.Feature;
            var segment = feature.GetFeatureItem<ISegment>(FeatureItemFetcher);
            // When the feature does not resolve to a segment, the item keeps whatever image name
            // it already had.
            if (segment == null)
            {
                return;
            }
            var d = segment.HasDucts();
            if (d)
            {
                if (segment.HasDuctInDuct())
                {
                    item.FeatureImageName = TiffNames.DuctInDuct.ToString();
                    return;
                }
                else if (segment.HasDuctWithConductors())
                {
                    item.FeatureImageName = TiffNames.SegmentDuctWithConductors.ToString();
                    return;
                }
                item.FeatureImageName = TiffNames.SegmentDuctFilter.ToString();
                return;
            }
            // Conductors are checked only for segments without ducts, because every duct branch
            // above returns early.
            bool c = segment.HasConductors();
            if (c)
            {
                item.FeatureImageName = TiffNames.ConductorFilter.ToString();
                return;
            }

            // NormalFeature is the fallback for a segment that has neither ducts nor conductors.
            item.FeatureImageName = TiffNames.NormalFeature.ToString();
        }

        public void FeatureImageApply_Duct(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Duct(args.Item);
        }

        /// <summary>
        /// A duct gets one of two images depending only on whether it carries conductors; a feature
        /// that is not a duct leaves the image unchanged.
        /// </summary>
        public virtual void FeatureImageApply_Duct(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var duct = item.Feature.GetFeatureItem<Common.API.IDuct>(FeatureItemFetcher);
            if (duct == null) { return; }

            if (duct.HasConductors())
            {
                item.FeatureImageName = TiffNames.DuctWithConductors.ToString();
            }
            else
            {
                item.FeatureImageName = TiffNames.DuctFilter.ToString();
            }
        }

        public void FeatureImageApply_Conductor(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Conductor(args.Item);
        }

        /// <summary>
        /// Four icons come from two tests: whether HasConnections returns Flow.Both, and whether an
        /// external structure FID is set. Any other flow value, including None, selects the
        /// Topology-suffixed icons.
        /// </summary>
        public virtual void FeatureImageApply_Conductor(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            if (item != null)
            {
                // The type pattern rejects both a null result and a result that is not a
                // Conductor, leaving the image unchanged in either case.
                if (!(Conductor.Get(item.Feature) is Conductor conductor))
                {
                    return;
                }

                if (conductor.HasConnections() == Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.Both)
                {
                    // A non-null ExternalStructureFID selects the Structure variant of the icon
                    // within each connection branch.
                    if (conductor.ExternalStructureFID != null)
                    {
                        item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Conductor_Connected_Structure.ToString();
                    }
                    else
                    {
                        item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Conductor_Connected.ToString();
                    }
                }
                else
                {
                    if (conductor.ExternalStructureFID != null)
                    {
                        item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Conductor_Connected_Structure_Topology.ToString();
                    }
                    else
                    {
                        item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Conductor_Connected_Topology.ToString();
                    }
                }
            }   
        }

        public void FeatureImageApply_Devices(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Devices(args.Item);
        }

        /// <summary>
        /// Unlike the conductor rule, any flow other than None counts as connected. For example, a
        /// device with only one connected side gets a Connected icon, while a conductor in the same
        /// state would not.
        /// </summary>
        public virtual void FeatureImageApply_Devices(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var device = Device.Get(item.Feature);
            // A feature that Device.Get cannot resolve keeps its existing image name.
            if (device == null)
            {
                return;
            }
            bool hasTopology = false;
            if (device.HasConnections() != Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None)
            {
                hasTopology = true;
            }
            if (hasTopology)    //hasTopology is true
            {
                if (device.ExternalStructureFID != null)
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Device_Connected_Structure.ToString();
                else
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Device_Connected.ToString();
            }
            else    // hasTopology is false
            {
                // Devices without topology still get a separate icon when they reference an
                // external structure.
                if (device.ExternalStructureFID != null)
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Device_Structure.ToString();
                else
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Device.ToString();
            }
        }

        public void FeatureImageApply_Tower(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Tower(args.Item);
        }

        /// <summary>
        /// Towers are split only by whether they carry conductors; a feature that is not a tower is
        /// left as it is.
        /// </summary>
        public virtual void FeatureImageApply_Tower(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var tower = item.Feature.GetFeatureItem<Common.API.ITower>(FeatureItemFetcher);
            if (tower == null)
            {
                return;
            }

            if (tower.HasConductors())
            {
                item.FeatureImageName = TiffNames.TowerWithConductors.ToString();
            }
            else
            {
                item.FeatureImageName = TiffNames.TowerFilter.ToString();
            }
        }

        public void FeatureImageApply_Pole(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Pole(args.Item);
        }

        /// <summary>
        /// Same rule as towers, with the pole-specific pair of image names.
        /// </summary>
        public virtual void FeatureImageApply_Pole(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var pole = item.Feature.GetFeatureItem<Common.API.IPole>(FeatureItemFetcher);
            if (pole == null)
            {
                return;
            }

            if (pole.HasConductors())
            {
                item.FeatureImageName = TiffNames.PoleWithConductors.ToString();
            }
            else
            {
                item.FeatureImageName = TiffNames.PoleFilter.ToString();
            }
        }

        public void FeatureImageApply_Fiber(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Fiber(args.Item);
        }

        /// <summary>
        /// Every fiber item gets the same image, without looking at the feature.
        /// </summary>
        public virtual void FeatureImageApply_Fiber(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            if (item != null)
            {
                item.FeatureImageName = TiffNames.FiberFilter.ToString();
            }
        }

        public void FeatureImageApply_Circuit(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null) { return; }

            FeatureImageApply_Circuit(args.Item);
        }

        /// <summary>
        /// Circuit items all get NormalFeatureNoColors regardless of their feature.
        /// </summary>
        public virtual void FeatureImageApply_Circuit(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            if (item != null)
            {
                item.FeatureImageName = TiffNames.NormalFeatureNoColors.ToString();
            }
        }
    
        public void FeatureImageApply_Structures(object sender, FeatureContainerItemAddedEventArgs args)
        {
            var fc = (IFeatureContainer)sender;
            if (fc == null)
            {
                return;
            }

            FeatureImageApply_Structures(args.Item);
        }

        /// <summary>
        /// The image depends on connection flow and on whether the node has internals. A node with
        /// internals gets Segment_Connected_Structure_Internals whether or not it is connected.
        /// </summary>
        public void FeatureImageApply_Structures(DynamicPropertyItem dynamicPropertyItem)
        {
            var item = (FeaturePropertyItem)dynamicPropertyItem;
            var structNode = item.Feature.GetFeatureItem<Common.API.IStructuralNode>(FeatureItemFetcher);
            if (structNode == null)
            {
                return;
            }
            // The concrete StructuralNode is needed for the internals checks that the
            // IStructuralNode interface read above does not provide.
            StructuralNode featureSn = StructuralNode.Get(item.Feature);
            // Short-circuit evaluation skips CanHaveInternals and HasInternalCell when Get returns
            // null, and skips HasInternalCell for nodes that cannot have internals.
            var hasInternals = featureSn != null && featureSn.CanHaveInternals() && featureSn.HasInternalCell();

            // Connection state only changes the icon for nodes without internals: connected ones
            // get Segment_Structure_Connected, and the others get Segment_Structure.
            if (structNode.HasConnections() != Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow.None)
            {
                if (hasInternals)
                {
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Connected_Structure_Internals.ToString();
                }
                else
                {
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Structure_Connected.ToString();
                }
            }
            else
            {
                if (hasInternals)
                {
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Connected_Structure_Internals.ToString();
                }
                else
                {
                    item.FeatureImageName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Segment_Structure.ToString();
                }
            }
        }

        #endregion

        /// <summary>
        /// Zooms the map once to the stored extent, then clears it, so later calls do nothing until
        /// the field is assigned again.
        /// </summary>
        public void ReturnWorldMap(object sender, EventArgs e)
        {
            if (this.worldMapExtreme is null)
                return;
            // The map interface needs the connection handle of the document's connection plus the
            // extent corners in MinX, MinY, MaxX, MaxY order.
            this.document.ApplicationObject.MapInterface.ZoomGoTo(this.document.ApplicationObject.MapInterface.GetConnectionHandle(this.document.Connection), this.worldMapExtreme.MinX, this.worldMapExtreme.MinY, this.worldMapExtreme.MaxX, this.worldMapExtreme.MaxY);
            this.worldMapExtreme = null;
        }

        /// <summary>
        /// Adds logical topology between the selected conductors and the selected devices.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [FeatureContainerMoreMenuItem("AddTopology",
            "FunctionNameAddTopologyToConductor", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "StructureInternal",
            IconName = "LT_AddTopolgy")]
        [FeatureContainerContextMenuItem("AddTopology",
            "FunctionNameAddTopologyToConductor", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "StructureInternal",
            IconName = "LT_AddTopolgy")]
        protected virtual void Add_LogicalTopologyToConductor(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            // Selections are read from the fixed "Conductor" and "Devices" containers, not from
            // the container the menu was invoked on, so both lists must be selected there.
            var cFeatureContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
            var conductorFeatures = cFeatureContainer.GetSelectedFeatures();

            var dFeatureContainer = electricHelper.ElectricExplorer.Containers["Devices"];
            var devFeatures = dFeatureContainer.GetSelectedFeatures();

            // Conductors are checked first, so when both selections are empty only the conductor
            // message is shown and nothing is connected.
            if (conductorFeatures.Count == 0)
            {
                electricHelper.ShowMessageToUser(Resources.exception_SelectConductorToConnect, false);
                return;
            }

            if (devFeatures.Count == 0)
            {
                electricHelper.ShowMessageToUser(Resources.exception_SelectDeviceToConnect, false);
                return;
            }

            // Reached only when both selections hold at least one feature; both selections are
            // passed on together with the current document.
            AddTopologyConn(document, conductorFeatures, devFeatures);
        }
    }
}
