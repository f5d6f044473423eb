/*
 * Undoable editing commands for a map definition. Each class captures what it needs when it is
 * constructed, such as tree-node lookups, indices and saved positions, then applies its change in
 * Execute and reverses it in Undo, calling the base Command first. Edits to the main layer and
 * group lists go through MapDefInfo, while base-map groups and layers are edited directly on the
 * MdfMapDefinition collections. InsertLayerCommand adds shared bookkeeping: when the first layer
 * goes into an empty map, the map takes that layer's extents and coordinate system, and Undo
 * clears them again. Group moves remove the group and its whole subtree, reinsert the group at a
 * computed index with a new parent name, then re-add the descendants.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.MdfModel;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    /// <summary>
    /// Shared base for commands that insert a layer. Derived Execute methods call base first, so
    /// the empty-map check below sees the map before the new layer is added; inserting first would
    /// make the counts nonzero and the extents would never be copied.
    /// </summary>
    public abstract class InsertLayerCommand : Command.Command
    {
        #region Fields

        /// <summary>
        /// Layer being inserted. If it is null, no layer info is read and the extents that may be
        /// copied are all zero.
        /// </summary>
        protected MdfBaseMapLayer layer;
        protected MdfMapDefinition mapDefinition;
        /// <summary>
        /// Target position handed to the derived insert; AddLayerCommand uses -1 when no index is
        /// given.
        /// </summary>
        protected int index;
        /// <summary>
        /// Becomes true once the grid coordinate-system check returns true. Undo does not reset it,
        /// so a redo skips the check.
        /// </summary>
        protected bool coordSysMessageShown;
        /// <summary>
        /// Coordinate system reported by LayerEditor.GetLayerInfo for the layer; stays null until a
        /// layer has been read.
        /// </summary>
        protected string layerCoordSys;
        /// <summary>
        /// Set by GetLayerInfo; Execute runs the grid coordinate-system check only when this is
        /// true.
        /// </summary>
        protected bool isGridLayer;
        /// <summary>
        /// Records that this command copied the layer's extents into the map, so Undo knows to
        /// clear them; UndoExtents resets it.
        /// </summary>
        bool setExtents;

        #endregion Fields

        public InsertLayerCommand(MdfMapDefinition mapDefinition, MdfBaseMapLayer layer, int index,
            string description)
            : base(description)
        {
            this.mapDefinition = mapDefinition;
            this.layer = layer;
            this.index = index;
            this.setExtents = false;
            coordSysMessageShown = false;
            layerCoordSys = null;
            isGridLayer = false;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();

            // Runs on every Execute, including a redo, and refreshes layerCoordSys and isGridLayer
            // from the layer each time.
            ProcessInitialLayerExtents();
            //Must be done after setting the extents because the coordinate system name might
            //have been got from the layer instead of being already in the map definition.
            if (isGridLayer && !coordSysMessageShown)
                coordSysMessageShown = MisaLorStudio.CheckGridLayerCoordSys(mapDefinition.CoordinateSystem, layer);
        }

        public override void  Undo()
        {
            base.Undo();
            // Clears extents and coordinate system only if this command set them; a map that
            // already had its own values is left untouched.
            if (setExtents)
                UndoExtents();
        }

        /// <summary>
        /// Puts the map back into the empty-coordinate-system, all-zero-box state, which is exactly
        /// what ProcessInitialLayerExtents requires before it copies values again on a redo.
        /// </summary>
        void UndoExtents()
        {
            setExtents = false;
            mapDefinition.CoordinateSystem = "";
            mapDefinition.Extents = new MdfBox2D(0.00, 0.00, 0.00, 0.00);
        }

        /// <summary>
        /// Reads the layer's extents, coordinate system and grid flag, then copies the extents and
        /// coordinate system into the map only if all of these hold: no layers, no base-map layers
        /// in any group, a null or empty coordinate system, and an all-zero extents box. Example: a
        /// new map with 0 layers, "" coordinate system and box (0,0,0,0) takes the layer's box, but
        /// a map whose extents are (0,0,10,10) keeps them even with no layers.
        /// </summary>
        void ProcessInitialLayerExtents()
        {
            //Set up the map definition to the layer extents if it is the first layer being inserted
            MdfBox2D layerExtents = new MdfBox2D(0, 0, 0, 0);
            // Without a layer the box stays (0,0,0,0), while layerCoordSys and isGridLayer keep
            // whatever values they already had.
            if (layer != null)
                LayerEditor.LayerEditor.GetLayerInfo(layer.LayerResourceID, out layerExtents, out layerCoordSys, out isGridLayer);
            // Base-map layers live inside groups, so they are summed across every group rather
            // than read from a single list.
            int totBaseMapLayersCount = 0;
            foreach (MdfBaseMapLayerGroup g in mapDefinition.BaseMapLayerGroups)
                totBaseMapLayersCount += g.BaseMapLayers.Count;
            // Any existing layer, any coordinate system text or any nonzero extent coordinate
            // leaves the map unchanged and setExtents false.
            if (mapDefinition.Layers.Count == 0 && totBaseMapLayersCount == 0)
                if (mapDefinition.CoordinateSystem == null || mapDefinition.CoordinateSystem.Length == 0)
                    if (mapDefinition.Extents.MinX == 0 && mapDefinition.Extents.MinY == 0 &&
                        mapDefinition.Extents.MaxX == 0 && mapDefinition.Extents.MaxY == 0)
                    {
                        mapDefinition.Extents = layerExtents; //Uses the layer extents
                        mapDefinition.CoordinateSystem = layerCoordSys; //Uses the layer coord sys
                        setExtents = true;
                    }
        }

        #endregion Methods
    }

    /// <summary>
    /// Adds a layer to the main layer list through MapDefInfo, after the base class has done its
    /// empty-map extents setup.
    /// </summary>
    public class AddLayerCommand : InsertLayerCommand
    {
        #region Fields

        MapDefInfo mapDefInfo;

        #endregion Fields

        /// <summary>
        /// With no index given, -1 is passed on as the position to MapDefInfo.InsertLayer.
        /// </summary>
        public AddLayerCommand(MapDefInfo mapDefInfo, MdfMapLayer layer, string description)
            : this(mapDefInfo, layer, -1, description)
        {
        }

        /// <summary>
        /// The base receives mapDefInfo.Map as the definition whose layers, base groups, extents
        /// and coordinate system are inspected.
        /// </summary>
        public AddLayerCommand(MapDefInfo mapDefInfo, MdfMapLayer layer, int index, string description)
            : base(mapDefInfo.Map, layer, index, description)
        {
            this.mapDefInfo = mapDefInfo;
        }

        #region Methods

        public override void Execute()
        {
            base.Execute();
            // Inserted after base.Execute, so the first-layer check counted the map's layers
            // before this one was added.
            mapDefInfo.InsertLayer(index, layer as MdfMapLayer);
        }

        public override void Undo()
        {
            // base.Undo clears any extents this command set before the layer itself is removed.
            base.Undo();
            mapDefInfo.RemoveLayer(layer as MdfMapLayer);
        }
        #endregion Methods
    }

    /// <summary>
    /// Removes a layer through MapDefInfo and remembers its position so Undo can put it back in the
    /// same slot.
    /// </summary>
    public class RemoveLayerCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayer layer;
        /// <summary>
        /// Filled in by Execute; it has no meaning before the first Execute.
        /// </summary>
        int index;

        #endregion Fields

        public RemoveLayerCommand(MapDefInfo mapDefInfo, MdfMapLayer layer, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            this.layer = layer;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            // Captured at Execute rather than in the constructor, so each redo records the layer's
            // position at the moment of removal. If the layer is not in the list, IndexOf yields
            // -1.
            index = mapDefInfo.Layers.IndexOf(layer);
            mapDefInfo.RemoveLayer(layer);
        }

        public override void  Undo()
        {
            base.Undo();
            mapDefInfo.InsertLayer(index, layer);
        }

        #endregion Methods
    }

    /// <summary>
    /// Moves a layer between two list positions; Undo calls MoveLayer with the two indices swapped.
    /// </summary>
    public class MoveLayerCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        int oldIndex;
        int newIndex;
        LayerDrawOrder layerDrawOrder;

        #endregion Fields

        public MoveLayerCommand(MapDefInfo mapDefInfo, int oldIndex, int newIndex, LayerDrawOrder layerDrawOrder,
            string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.layerDrawOrder = layerDrawOrder;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapDefInfo.MoveLayer(oldIndex, newIndex);
        }

        public override void  Undo()
        {
            base.Undo();
            mapDefInfo.MoveLayer(newIndex, oldIndex);
        }

        #endregion Methods
    }

    /// <summary>
    /// Adds a layer group through MapDefInfo, passing -1 as the position; Undo removes the same
    /// group object.
    /// </summary>
    public class AddGroupCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;

        #endregion Fields

        public AddGroupCommand(MapDefInfo mapDefInfo, MdfMapLayerGroup group, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            this.group = group;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapDefInfo.InsertGroup(-1, group);
        }

        public override void  Undo()
        {
            base.Undo();
            mapDefInfo.RemoveGroup(group);
        }

        #endregion Methods
    }

    /// <summary>
    /// Inserts a base-map layer group directly into the map definition's BaseMapLayerGroups list at
    /// a given position.
    /// </summary>
    public class AddBaseGroupCommand : Command.Command
    {
        #region Fields

        MdfMapDefinition mapDef;
        MdfBaseMapLayerGroup group;
        int position;

        #endregion Fields

        /// <summary>
        /// Without a position the group is inserted at index 0, the front of the list.
        /// </summary>
        public AddBaseGroupCommand(MdfMapDefinition mapDef, MdfBaseMapLayerGroup group, string description)
            : this(mapDef, group, 0, description)
        {
        }

        public AddBaseGroupCommand(MdfMapDefinition mapDef, MdfBaseMapLayerGroup group, int position, string description)
            : base(description)
        {
            this.mapDef = mapDef;
            this.group = group;
            this.position = position;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapDef.BaseMapLayerGroups.Insert(position, group);
        }

        public override void  Undo()
        {
            base.Undo();
            // Removal is by reference, so Undo finds the group even if other groups have shifted
            // since Execute.
            mapDef.BaseMapLayerGroups.Remove(group);
        }

        #endregion Methods
    }

    /// <summary>
    /// Removes a base-map layer group. When that empties the group list, it also clears the map's
    /// finite display scales and keeps a copy of them for Undo.
    /// </summary>
    public class RemoveBaseGroupCommand : Command.Command
    {
        #region Fields

        MdfMapDefinition mapDef;
        MdfBaseMapLayerGroup group;
        /// <summary>
        /// Taken in the constructor, so Undo reinserts the group at the index it had when the
        /// command was created.
        /// </summary>
        int savePosition;
        /// <summary>
        /// Snapshot of the display scales; stays null until an Execute leaves no groups.
        /// </summary>
        ArrayList saveScales;

        #endregion Fields

        public RemoveBaseGroupCommand(MdfMapDefinition mapDef, MdfBaseMapLayerGroup group, string description)
            : base(description)
        {
            this.mapDef = mapDef;
            this.group = group;
            this.savePosition = this.mapDef.BaseMapLayerGroups.IndexOf(this.group);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapDef.BaseMapLayerGroups.Remove(group);
            //Remove scales if all groups were removed
            if (mapDef.BaseMapLayerGroups.Count == 0)
            {
                // The snapshot is taken only once; a later redo reuses the first copy instead of
                // reading the list again.
                if (saveScales == null)
                {
                    saveScales = new ArrayList();
                    // The scale objects are copied into a separate list because Clear below
                    // empties the map's own list.
                    foreach (MdfDisplayScale scale in mapDef.FiniteDisplayScales)
                        saveScales.Add(scale);
                }
                // Clearing happens on every Execute that leaves zero groups, including a redo.
                mapDef.FiniteDisplayScales.Clear();
            }
        }

        public override void  Undo()
        {
            base.Undo();
            //Restore scales if the first group is undone
            if (mapDef.BaseMapLayerGroups.Count == 0)
                foreach (MdfDisplayScale scale in saveScales)
                    mapDef.FiniteDisplayScales.Add(scale);
            // The group is reinserted after the scale check, because once it is back the count is
            // no longer zero; a zero count above means Execute removed the last group and cleared
            // the scales.
            mapDef.BaseMapLayerGroups.Insert(savePosition, group);
        }

        #endregion Methods
    }

    /// <summary>
    /// Adds a base-map layer to a group. The first base layer anywhere in the map also adds one
    /// finite display scale sized from the map extents.
    /// </summary>
    public class AddBaseLayerCommand : InsertLayerCommand
    {
        #region Fields

        MdfBaseMapLayerGroup group;

        #endregion Fields

        public AddBaseLayerCommand(MdfMapDefinition mapDefinition, MdfBaseMapLayerGroup group, MdfBaseMapLayer layer, 
            int position, string description)
            : base(mapDefinition, layer, position, description)
        {
            this.group = group;
            this.layer = layer;
        }

        #region Methods

        public override void  Execute()
        {
            // The base extents setup runs first, so for an empty map the extents and coordinate
            // system used below come from this layer.
            base.Execute();

            //If this is the very first base layer added, add a new zoom level. This zoom level is the maximum despite
            //the base layer being non-tiled or tiled.
            bool firstBaseLayer = true;
            // Checked before the insert below; the flag stays true only if every group is still
            // empty.
            foreach (MdfBaseMapLayerGroup g in mapDefinition.BaseMapLayerGroups)
                if (g.BaseMapLayers.Count > 0)
                    firstBaseLayer = false;

            group.BaseMapLayers.Insert(index, layer);

            if (firstBaseLayer)
            {
                // Fallback value; if anything in the try block throws, this scale is still added.
                double maxScale = 200000000;
                try
                {
                    Autodesk.Gis.CoordinateSystems.MapCoordinateSystem coordSys =
                        new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(mapDefinition.CoordinateSystem);
                    //Compute the maximum required resolution using the viewer resolution size and the extents
                    double extentsWidth = mapDefinition.Extents.MaxX - mapDefinition.Extents.MinX;
                    double extentsHeight = mapDefinition.Extents.MaxY - mapDefinition.Extents.MinY;
                    // Uses the larger side of the extents, converted from the coordinate system's
                    // units to meters.
                    double extentsSizeMeters = coordSys.ConvertDistanceToMeters(Math.Max(extentsWidth, extentsHeight));
                    double normViewerResolution = 0.1;
                    // Example: if the larger side converts to 1234 m, maxScale = 1234 / 0.1 =
                    // 12340. Log10 gives 4.09, which plus 0.5 rounds to 5, so power = 10^(5-3) =
                    // 100. Then 12340 / 100 + 0.5 = 123.9 rounds to 124, giving 12400, rounded up
                    // to three significant digits.
                    maxScale = extentsSizeMeters / normViewerResolution;
                    //Obtain the next bigger power of 10 to the value in maxScale
                    double power = Math.Pow(10, Math.Round(Math.Log10(maxScale) + 0.5) - 3);
                    //Now round maxScale to the upper limit according to the power
                    maxScale = Math.Round(maxScale / power + 0.5) * power;
                }
                catch (Exception)
                { }
                mapDefinition.FiniteDisplayScales.Add(new MdfDisplayScale(maxScale));
            }
        }

        public override void  Undo()
        {
            base.Undo();
            // Runs after base.Undo, which may already have reset the map's extents and coordinate
            // system.
            group.BaseMapLayers.Remove(layer);
            bool baseLayers = false;
            foreach (MdfBaseMapLayerGroup g in mapDefinition.BaseMapLayerGroups)
                if (g.BaseMapLayers.Count > 0)
                    baseLayers = true;
            // When no group holds a base layer any more, every finite display scale is cleared,
            // not only the one Execute added.
            if (!baseLayers)
                mapDefinition.FiniteDisplayScales.Clear();
        }

        #endregion Methods
    }

    /// <summary>
    /// Removes a base-map layer from its group, recording its index in the constructor so Undo can
    /// reinsert it there.
    /// </summary>
    public class RemoveBaseLayerCommand : Command.Command
    {
        #region Fields

        MdfBaseMapLayerGroup group;
        MdfBaseMapLayer layer;
        int savePosition;

        #endregion Fields

        public RemoveBaseLayerCommand(MdfBaseMapLayerGroup group, MdfBaseMapLayer layer, string description)
            : base(description)
        {
            this.group = group;
            this.layer = layer;
            // Captured once at construction; if the layer is not in the group this is -1.
            this.savePosition = this.group.BaseMapLayers.IndexOf(this.layer);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            group.BaseMapLayers.Remove(layer);
        }

        public override void  Undo()
        {
            base.Undo();
            group.BaseMapLayers.Insert(savePosition, layer);
        }

        #endregion Methods
    }

    /// <summary>
    /// Removes a group together with every group and layer below its tree node; Undo restores the
    /// group at its old index and re-adds the descendants.
    /// </summary>
    public class RemoveGroupCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;
        /// <summary>
        /// Descendant groups and layers are gathered from the tree in pre-order and flattened
        /// regardless of depth.
        /// </summary>
        ArrayList childGroups;
        ArrayList childLayers;
        int index;

        #endregion Fields

        public RemoveGroupCommand(MapDefInfo mapDefInfo, TreeNode node, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            // The group and all descendants are resolved by their tree-node text, so lookups
            // depend on node names matching entries in MapDefInfo.
            group = this.mapDefInfo.GetGroup(node.Text);
            index = this.mapDefInfo.LayerGroups.IndexOf(group);
            childGroups = new ArrayList();
            childLayers = new ArrayList();
            if (node.Nodes.Count > 0)
                GetChildLayersAndGroups(node);
        }

        /// <summary>
        /// Recursive pre-order walk. The starting node is visited too but skipped, because it
        /// resolves to the group itself. Group nodes go to childGroups, layer nodes to childLayers,
        /// and children are walked whatever the node type.
        /// </summary>
        private void GetChildLayersAndGroups(TreeNode node)
        {
            if (LayersByGroup.IsGroup(node) && mapDefInfo.GetGroup(node.Text) != group)
                childGroups.Add(mapDefInfo.GetGroup(node.Text));
            else if (LayersByGroup.IsLayer(node))
                childLayers.Add(mapDefInfo.GetLayer(node.Text));
            foreach (TreeNode childNode in node.Nodes)
                GetChildLayersAndGroups(childNode);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            // The group is removed first, then each descendant in the gathered order.
            mapDefInfo.RemoveGroup(group);

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);
        }

        public override void  Undo()
        {
            base.Undo();

            // The group goes back at its captured index, and the descendants are re-added with -1
            // in the same pre-order, so each parent comes before its children.
            mapDefInfo.InsertGroup(index, group);

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        #endregion Methods
    }

    /// <summary>
    /// Renames a layer and, when its legend label was empty, fills the label from the new name.
    /// </summary>
    public class RenameLayerCommand : DataCommand
    {
        #region Fields

        MdfBaseMapLayer mapLayer;
        string oldLabel;

        #endregion Fields

        public RenameLayerCommand(MdfBaseMapLayer mapLayer, string description)
            : base(null, null, description)
        {
            this.mapLayer = mapLayer;
            this.oldLabel = null;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapLayer.Name = NewValue as string;
            // The label is read after the name changes but before the label is touched, so it
            // holds the pre-rename label.
            oldLabel = mapLayer.LegendLabel;
            if (oldLabel == null || oldLabel.Length == 0)
                mapLayer.LegendLabel = NewValue as string; //If it had legend label, then it is not necessary to override it
        }

        public override void  Undo()
        {
            base.Undo();
            mapLayer.Name = OldValue as string;
            // Restores the saved label even when it was null or empty, which removes a label
            // Execute filled in. Example: "Roads" with an empty label renamed to "Streets" gets
            // label "Streets"; Undo restores name "Roads" and label "".
            mapLayer.LegendLabel = oldLabel;
        }

        #endregion Methods
    }

    /// <summary>
    /// Applies the same rename and legend-label rule as RenameLayerCommand to any
    /// MdfMapLayerGroupCommon.
    /// </summary>
    public class RenameGroupCommand : DataCommand
    {
        #region Fields

        MdfMapLayerGroupCommon mapLayerGroup;
        string oldLabel;

        #endregion Fields

        public RenameGroupCommand(MdfMapLayerGroupCommon mapLayerGroup, string description)
            : base(null, null, description)
        {
            this.mapLayerGroup = mapLayerGroup;
            this.oldLabel = null;
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();
            mapLayerGroup.Name = NewValue as string;
            oldLabel = mapLayerGroup.LegendLabel;
            if (oldLabel == null || oldLabel.Length == 0)
                mapLayerGroup.LegendLabel = NewValue as string; //If it had legend label, then it is not necessary to override it
        }

        public override void  Undo()
        {
            base.Undo();
            mapLayerGroup.Name = OldValue as string;
            mapLayerGroup.LegendLabel = oldLabel;
        }

        #endregion Methods
    }

    /// <summary>
    /// OldValue is the name of the old parent group (empty for none), and group.Group holds the parent's name.
    /// </summary>
    public class MoveGroupCommand : DataCommand //NewValue = newParentGroupName
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;
        int oldIndex;
        ArrayList childGroups;
        ArrayList childLayers;

        #endregion Fields

        public MoveGroupCommand(MapDefInfo mapDefInfo, TreeNode node, string newParentGroupName, string description)
            : base(newParentGroupName, LayersByGroup.IsRoot(node.Parent) ? "" : node.Parent.Text, description)
        {
            this.mapDefInfo = mapDefInfo;
            group = this.mapDefInfo.GetGroup(node.Text);
            // Captured at construction so Undo returns the group to this slot.
            oldIndex = this.mapDefInfo.LayerGroups.IndexOf(group);
            childGroups = new ArrayList();
            childLayers = new ArrayList();
            if (node.Nodes.Count > 0)
                GetChildLayersAndGroups(node);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();

            // The whole subtree is removed first, so the group and its descendants can be re-added
            // in order after the parent change.
            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            // The group is reinserted with -1 rather than at a specific index, and its parent name
            // is set once it is back in MapDefInfo.
            mapDefInfo.InsertGroup(-1, group);
            group.Group = NewValue as string;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        public override void  Undo()
        {
            base.Undo();

            // Undo repeats the same remove-then-reinsert sequence, but puts the group back at
            // oldIndex with the old parent name.
            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(oldIndex, group);
            group.Group = OldValue as string;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        /// <summary>
        /// Same pre-order walk as in RemoveGroupCommand, skipping the moved group itself.
        /// </summary>
        private void GetChildLayersAndGroups(TreeNode node)
        {
            if (LayersByGroup.IsGroup(node) && mapDefInfo.GetGroup(node.Text) != group)
                childGroups.Add(mapDefInfo.GetGroup(node.Text));
            else if (LayersByGroup.IsLayer(node))
                childLayers.Add(mapDefInfo.GetLayer(node.Text));
            foreach (TreeNode childNode in node.Nodes)
                GetChildLayersAndGroups(childNode);
        }

        #endregion Methods
    }

    /// <summary>
    /// Moves a group and its subtree so it sits just above a target group in the list, and takes
    /// the target's parent as its own.
    /// </summary>
    public class MoveGroupAboveCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;
        int oldIndex;
        int newIndex;
        string oldParent;
        string newParent;
        ArrayList childGroups;
        ArrayList childLayers;

        #endregion Fields

        public MoveGroupAboveCommand(MapDefInfo mapDefInfo, TreeNode node, TreeNode nodeTarget, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            group = this.mapDefInfo.GetGroup(node.Text);
            MdfMapLayerGroup groupTarget = this.mapDefInfo.GetGroup(nodeTarget.Text);
            oldIndex = this.mapDefInfo.LayerGroups.IndexOf(group);
            int idx = this.mapDefInfo.LayerGroups.IndexOf(groupTarget);
            // Moving up (the group is after the target) uses the target's index directly. Moving
            // down subtracts one, because the group is removed before reinsertion and later
            // entries shift down. Example with [A,B,C,D]: A (0) above D (3) gives 2, and inserting
            // into [B,C,D] at 2 puts A before D; D (3) above B (1) gives 1, yielding [A,D,B,C].
            if (oldIndex > idx)
                newIndex = idx;
            else
            {
                newIndex = idx;
                // Keeps the index at 0 when the target is first in the list.
                if (newIndex > 0)
                    newIndex--;
            }
            // Parent names come from the tree, with an empty string for nodes directly under the
            // root.
            oldParent = LayersByGroup.IsRoot(node.Parent) ? "" : node.Parent.Text;
            //Check for the empty string (no parent group)
            newParent = LayersByGroup.IsRoot(nodeTarget.Parent) ? "" : nodeTarget.Parent.Text; 
            childGroups = new ArrayList();
            childLayers = new ArrayList();
            if (node.Nodes.Count > 0)
                GetChildLayersAndGroups(node);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(newIndex, group);
            group.Group = newParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        public override void  Undo()
        {
            base.Undo();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(oldIndex, group);
            group.Group = oldParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        private void GetChildLayersAndGroups(TreeNode node)
        {
            if (LayersByGroup.IsGroup(node) && mapDefInfo.GetGroup(node.Text) != group)
                childGroups.Add(mapDefInfo.GetGroup(node.Text));
            else if (LayersByGroup.IsLayer(node))
                childLayers.Add(mapDefInfo.GetLayer(node.Text));
            foreach (TreeNode childNode in node.Nodes)
                GetChildLayersAndGroups(childNode);
        }

        #endregion Methods
    }

    /// <summary>
    /// Moves a group out of its parent so it becomes a sibling of that parent, placed above it in
    /// the list.
    /// </summary>
    public class MoveGroupAboveParentCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;
        int oldIndex;
        int newIndex;
        string oldParent;
        string newParent;
        ArrayList childGroups;
        ArrayList childLayers;

        #endregion Fields

        public MoveGroupAboveParentCommand(MapDefInfo mapDefInfo, TreeNode node, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            group = this.mapDefInfo.GetGroup(node.Text);
            MdfMapLayerGroup prevParent = this.mapDefInfo.GetGroup(node.Parent.Text);
            oldIndex = this.mapDefInfo.LayerGroups.IndexOf(group);
            // Takes the smaller of the parent's index and the group's own. Example: parent at 2
            // and group at 4 gives 2, so the group is inserted at the parent's slot, ahead of it;
            // if the parent's index is greater, the group keeps its current index.
            newIndex = this.mapDefInfo.LayerGroups.IndexOf(prevParent) < oldIndex ?
                this.mapDefInfo.LayerGroups.IndexOf(prevParent) : oldIndex;
            // The old parent is the immediate tree parent's text; the new parent is the
            // grandparent's text, or an empty string when the grandparent is the root.
            oldParent = node.Parent.Text;
            //Check for the empty string (no parent group)
            newParent = LayersByGroup.IsRoot(node.Parent.Parent) ? "" : node.Parent.Parent.Text; 
            childGroups = new ArrayList();
            childLayers = new ArrayList();
            if (node.Nodes.Count > 0)
                GetChildLayersAndGroups(node);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(newIndex, group);
            group.Group = newParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        public override void  Undo()
        {
            base.Undo();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(oldIndex, group);
            group.Group = oldParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        private void GetChildLayersAndGroups(TreeNode node)
        {
            if (LayersByGroup.IsGroup(node) && mapDefInfo.GetGroup(node.Text) != group)
                childGroups.Add(mapDefInfo.GetGroup(node.Text));
            else if (LayersByGroup.IsLayer(node))
                childLayers.Add(mapDefInfo.GetLayer(node.Text));
            foreach (TreeNode childNode in node.Nodes)
                GetChildLayersAndGroups(childNode);
        }

        #endregion Methods
    }

    /// <summary>
    /// Moves a group out of its parent so it becomes a sibling of that parent, placed below it in
    /// the list.
    /// </summary>
    public class MoveGroupBelowParentCommand : Command.Command
    {
        #region Fields

        MapDefInfo mapDefInfo;
        MdfMapLayerGroup group;
        int oldIndex;
        int newIndex;
        string oldParent;
        string newParent;
        ArrayList childGroups;
        ArrayList childLayers;

        #endregion Fields

        public MoveGroupBelowParentCommand(MapDefInfo mapDefInfo, TreeNode node, string description)
            : base(description)
        {
            this.mapDefInfo = mapDefInfo;
            group = this.mapDefInfo.GetGroup(node.Text);
            MdfMapLayerGroup prevParent = this.mapDefInfo.GetGroup(node.Parent.Text);
            oldIndex = this.mapDefInfo.LayerGroups.IndexOf(group);
            // Takes the larger of the parent's index and the group's own. Example: parent at 5 and
            // group at 2 gives 5; removing the group shifts the parent to 4, so inserting at 5
            // puts the group after it. Parent at 1 and group at 3 leaves newIndex at 3.
            newIndex = this.mapDefInfo.LayerGroups.IndexOf(prevParent) > oldIndex ?
                this.mapDefInfo.LayerGroups.IndexOf(prevParent) : oldIndex;
            oldParent = node.Parent.Text;
            //Check for the empty string (no parent group)
            newParent = LayersByGroup.IsRoot(node.Parent.Parent) ? "" : node.Parent.Parent.Text; 
            childGroups = new ArrayList();
            childLayers = new ArrayList();
            if (node.Nodes.Count > 0)
                GetChildLayersAndGroups(node);
        }

        #region Methods

        public override void  Execute()
        {
            base.Execute();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(newIndex, group);
            group.Group = newParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        public override void  Undo()
        {
            base.Undo();

            mapDefInfo.RemoveGroup(group);
            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.RemoveGroup(chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.RemoveLayer(chLayer);

            mapDefInfo.InsertGroup(oldIndex, group);
            group.Group = oldParent;

            foreach (MdfMapLayerGroup chGroup in childGroups)
                mapDefInfo.InsertGroup(-1, chGroup);
            foreach (MdfMapLayer chLayer in childLayers)
                mapDefInfo.InsertLayer(-1, chLayer);
        }

        private void GetChildLayersAndGroups(TreeNode node)
        {
            if (LayersByGroup.IsGroup(node) && mapDefInfo.GetGroup(node.Text) != group)
                childGroups.Add(mapDefInfo.GetGroup(node.Text));
            else if (LayersByGroup.IsLayer(node))
                childLayers.Add(mapDefInfo.GetLayer(node.Text));
            foreach (TreeNode childNode in node.Nodes)
                GetChildLayersAndGroups(childNode);
        }

        #endregion Methods
    }
}
