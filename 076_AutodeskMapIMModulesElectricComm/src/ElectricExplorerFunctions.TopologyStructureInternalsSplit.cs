/*
 * Handles explorer menu commands that connect outer conductors to devices inside structures, open
 * and delete structure internals, remove a device's outer topology, and split segments and ducts.
 * Each menu handler gets its features in one of three ways: from the named explorer containers,
 * from a grid context menu's selected features, or from a map pick. It then passes them to a
 * worker method that filters, validates and acts. Opening and deleting run inside an
 * ElectricExplorerCommand scope and use the shared document and electricHelper fields. Opening
 * also records the drawing extents in worldMapExtreme before any structure is opened in the map.
 * On the More menu, a text command is sent to the application first, and the in-process path runs
 * only when that send returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Config;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Adding this as a base class makes it possible to connect Conductors with Devices correctly using the
    /// "Add topology to device" or "Remove topology from device" in the explorer.
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        /// <summary>
        /// Adds the conductor to the device
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("AddTopology", "FunctionNameAddTopologyToDevice", "Conductor",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "StructureInternal", IconName = "ententity")]
        [FeatureContainerContextMenuItem("AddTopology", "FunctionNameAddTopologyToDevice", "Conductor",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "StructureInternal", IconName = "ententity")]
        protected virtual void Add_LogicalTopologyToDevice(object sender, MenuItemEventArgs args)
        {
            // Both selections come from the explorer's "Conductor" and "Devices" containers, not
            // from args. The handler therefore behaves the same whether it is started from the
            // More menu or the context menu.
            var conductorFeatureContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
            var conductorFeatures = conductorFeatureContainer.GetSelectedFeatures();

            var deviceFeatureContainer = electricHelper.ElectricExplorer.Containers["Devices"];
            var deviceFeatures = deviceFeatureContainer.GetSelectedFeatures();

            // An empty conductor selection is reported before an empty device selection, so with
            // both empty only the conductor message appears. Either way nothing is changed.
            if (conductorFeatures.Count == 0)
            {
                electricHelper.ShowMessageToUser(Resources.exception_SelectConductorToConnect, false);
                return;
            }

            if (deviceFeatures.Count == 0)
            {
                electricHelper.ShowMessageToUser(Resources.exception_SelectDeviceToConnect, false);
                return;
            }
            AddTopologyConn(document, conductorFeatures, deviceFeatures);
        }

        /// <summary>
        /// Keeps only outer conductors (no ExternalStructureFID) and internal devices (with one),
        /// checks the counts, asks for confirmation and then connects. Two cases are accepted. In
        /// the first, there is one internal device and any number of outer conductors, and each
        /// conductor is connected to it. In the second, there is one conductor and two devices
        /// whose ExternalStructureFID values differ, and the conductor is connected to both.
        /// Example: three outer conductors and one device give three connections. One conductor
        /// with devices in structures 10 and 11 gives two. Two devices both in structure 10 are
        /// rejected.
        /// </summary>
        internal virtual void AddTopologyConn(Document theDocument, ICollection<Feature> selectedConductors, ICollection<Feature> selectedDevices)
        {
            var conductors = new List<Conductor>(selectedConductors.Count);
            var deviceList = new List<Device>(selectedDevices.Count);

            Conductor conductorItem;
            Device device;
            long? structFid;

            // find all outer conductors
            foreach (var feature in selectedConductors)
            {
                // The as-cast means a feature that yields no Conductor is skipped silently and
                // does not stop the loop.
                conductorItem = Conductor.Get(feature) as Conductor;
                if (conductorItem != null)
                {
                    structFid = conductorItem.ExternalStructureFID;
                    // Conductors that already belong to a structure are dropped. Only those with
                    // no external structure FID count as outer.
                    if (!structFid.HasValue)
                    {
                        conductors.Add(conductorItem);
                    }
                }
            }

            // find all internal devices
            foreach (var feature in selectedDevices)
            {
                device = Device.Get(feature);
                if (device != null)
                {
                    structFid = device.ExternalStructureFID;
                    // This is the opposite rule from conductors: only devices that sit in a
                    // structure are kept.
                    if (structFid.HasValue)
                    {
                        deviceList.Add(device);
                    }
                }
            }

            // No internal Device
            if (deviceList.Count == 0)
            {
                // Each validation failure returns before the confirmation box, so no connection is
                // made when any check fails.
                electricHelper.ShowMessageToUser(Properties.Resources.exception_NoInternalDeviceForConnect, true, true);
                return;
            }

            // More than one internal Device, but not multi-connect
            if (deviceList.Count != 1)
            {
                // Check if multi-connect.
                if (!(conductors.Count == 1 && deviceList.Count == 2
                      && deviceList[0].ExternalStructureFID != deviceList[1].ExternalStructureFID))
                {
                    electricHelper.ShowMessageToUser(Properties.Resources.execption_ConductorSCanOnlyBeConnectedToOneDevice, true, true);
                    return;
                }
            }

            // No outer conductor
            if (conductors.Count == 0)
            {
                electricHelper.ShowMessageToUser(Properties.Resources.exception_NoOuterConductorForConnect, true, true);
                return;
            }

            // The confirmation text receives the outer conductor count as the first argument and
            // the internal device count as the second. Declining returns without connecting
            // anything.
            if (!theDocument.ApplicationObject.ConfirmBox(string.Format(Properties.Resources.Confirm_AddTopology, conductors.Count, deviceList.Count), Properties.Resources.DialogTitleConnectDeviceWithConductor))
            {
                return;
            }

            // Multi-connect
            if (conductors.Count == 1 && deviceList.Count > 1)
            {
                // Validation guarantees that more than one device here means exactly two, so
                // indexes 0 and 1 cover the whole list.
                ElectricFeature.ConnectInternalDeviceWithExternalConductor(conductors[0], deviceList[0]);
                ElectricFeature.ConnectInternalDeviceWithExternalConductor(conductors[0], deviceList[1]);
            }
            else
            {
                foreach (var conductor in conductors)
                {
                    // Here the device list holds exactly one entry, so every outer conductor is
                    // connected to that same device.
                    ElectricFeature.ConnectInternalDeviceWithExternalConductor(conductor, deviceList[0]);
                }
            }
        }

        /// <summary>
        /// Opens the structures internal.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("Open_StructureInternal", "FunctionNameStructureInternal", "Structural",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "StructureInternal", IconName = "elecbndcell", HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("Open_StructureInternal", "FunctionNameStructureInternal", "Structural",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "StructureInternal", IconName = "elecbndcell", HideIfMapNotAvailable = true)]
        protected virtual void Open_StructureInternal(object sender, MenuItemEventArgs args)
        {
            // Structure internals can only be opened while running as Client or Desktop. Any other
            // product gets an error box, and the same check is repeated in OpenStructureInternal.
            var ctsi = ProductInfo.CurrentlyRunning;
            if (Product.Client != ctsi && Product.Desktop != ctsi)
            {
                electricHelper.ShowExceptionMessageBox(Resources.exception_availableOnlyEmbeded);
                return;
            }
            ICollection<Feature> structures;
            // More-menu args carry no selection, so the structures are picked on the map. A grid
            // context menu supplies its own selected features, and any other args type throws.
            var container = args as FeatureContainerMoreMenuItemEventArgs;
            if (container != null)
            {
                // If the application accepts the text command, it does the work and this handler
                // stops. Otherwise the user is prompted here.
                if (ApplicationExtension.SendTBCommand(document.ApplicationObject, true, "_ELShowStructureInternal"))
                {
                    return;
                }

                var structureClasses = StructuralNode.GetStructuralFeatureClasses(document.Connection);
                MapPromptFeatureListResult results = electricHelper.SelectFeaturesFromMap(structureClasses, null, Resources.CLI_SelectTheStructures);
                // Only Cancel aborts. Any other status uses FeatureList as returned.
                if (results.Status == MapPromptStatus.Cancel)
                {
                    return;
                }

                structures = results.FeatureList;
            }
            else if (args is TBGridViewContextMenuItemEventArgs)
            {
                var tbgridViewContextMenuItemEventArgs = ((TBGridViewContextMenuItemEventArgs)args);

                structures = tbgridViewContextMenuItemEventArgs.SelectedFeatures;
            }
            else
            {
                throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
            }

            OpenStructuresInternal(structures);
        }

        /// <summary>
        /// Turns features into structural nodes, opens the ones that convert, then reports the
        /// captions of the feature classes that did not. Captions are de-duplicated, so five
        /// unconvertible features of one class add a single name to the message. The report comes
        /// after the open call, so valid structures still open when some features are invalid. If
        /// none convert, OpenStructureInternal returns at once on the empty list.
        /// </summary>
        internal void OpenStructuresInternal(ICollection<Feature> structuralNodes)
        {
            var structuresToOpen = new List<IExternalStructureFeatureItem>(structuralNodes.Count);
            var structuresWhichCanNotHaveInternal = new List<string>(structuralNodes.Count);
            foreach (var feature in structuralNodes)
            {
                var structure = StructuralNode.Get(feature);
                if (structure == null)
                {
                    string featureClassName = feature.FeatureClass.Caption;
                    if (!structuresWhichCanNotHaveInternal.Contains(featureClassName))
                    {
                        structuresWhichCanNotHaveInternal.Add(featureClassName);
                    }
                    continue;
                }

                structuresToOpen.Add(structure);
            }

            OpenStructureInternal(structuresToOpen);

            if (structuresWhichCanNotHaveInternal.Count > 0)
            {
                var issue = string.Format(Resources.errorMsg_CannotHaveStructureInternal,
                    string.Join(", ", structuresWhichCanNotHaveInternal.ToArray()));
                electricHelper.ShowMessageToUser(issue, true, false);
            }
        }
        
        /// <summary>
        /// Opens the structure internal.
        /// </summary>
        /// <param name="structures">The structures.</param>
        /// <exception cref="InvalidOperationElectricException"></exception>
        public void OpenStructureInternal([NotNull] ICollection<IExternalStructureFeatureItem> structures)
        {
            // A null collection throws, while an empty one returns quietly before the product
            // check.
            if (structures == null)
            {
                throw new ArgumentNullException("structures");
            }

            if (structures.Count == 0)
            {
                return;
            }

            var ctsi = ProductInfo.CurrentlyRunning;
            if (Product.Client != ctsi && Product.Desktop != ctsi)
            {
                electricHelper.ShowExceptionMessageBox(Resources.exception_availableOnlyEmbeded);
                return;
            }

            // Desktop without enterprise mode allows only one structure. It also warns, without
            // stopping, when the EL_STRUCTURE_DECO layer is not in the map.
            if (Product.Desktop == ctsi && !document.Connection.EnterpriseMode)
            {
                if (structures.Count > 1)
                {
                    throw new InvalidOperationElectricException(Resources.ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure);
                }
                var fc = document.Connection.FeatureClasses.Get("EL_STRUCTURE_DECO");
                if (!document.Map.ContainsLayer(fc))
                {
                    electricHelper.ShowMessageToUser(string.Format(Resources.MsgLayer0NotFound, fc.Caption), false, true);
                }
            }

            // Client is limited to one structure as well. Only Desktop in enterprise mode can open
            // several at once.
            if (Product.Client == ctsi && structures.Count > 1)
            {
                throw new InvalidOperationElectricException(Resources.ExceptionMessage_MoreThanOneStructureSelectedPleaseSelectOnlyOneStructure);
            }

            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                try
                {
                    // The drawing extents come back as an array. A null array or fewer than four
                    // values clears worldMapExtreme, otherwise the first four values build the
                    // BoundingCube. This is set before any structure is opened.
                    var st = document.ApplicationObject.MapInterface.GetDrawingExtrems(document.ApplicationObject.MapInterface.GetConnectionHandle(document.Connection));
                    if (st == null || st.Length < 4)
                    {
                        worldMapExtreme = null;
                    }
                    else
                    {
                        worldMapExtreme = new BoundingCube(st[0], st[1], st[2], st[3]);
                    }
                    // Structures open in collection order, and each one uses the same application
                    // object and map.
                    foreach (var structure in structures)
                    {
                        structure.OpenInMap(document.ApplicationObject, electricHelper.Map);
                    }
                }
                catch (MapException ex)
                {
                    electricHelper.ShowMessageToUser(ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Deletes selected structures' internal.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("Remove_Internal", "FunctionNameRemoveInternal", "Structural",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            GroupName = "StructureInternal", IconName = "delinternal", HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("Remove_Internal", "FunctionNameRemoveInternal", "Structural",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "StructureInternal", IconName = "delinternal", HideIfMapNotAvailable = true)]
        protected virtual void Remove_Internal(object sender, MenuItemEventArgs args)
        {
            // Selection and deletion both run inside this command scope, and
            // DeleteStructuresInternals opens its own nested scope as well.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                ICollection<Feature> structures;
                var container = args as FeatureContainerMoreMenuItemEventArgs;
                if (container != null)
                {
                    // The text command takes priority. The map prompt below runs only when the
                    // application does not accept it.
                    if (ApplicationExtension.SendTBCommand(document.ApplicationObject, true, "_ELDeleteStructureInternal"))
                    {
                        return;
                    }

                    var structureClasses = StructuralNode.GetStructuralFeatureClasses(document.Connection);
                    MapPromptFeatureListResult results = electricHelper.SelectFeaturesFromMap(structureClasses, null, Resources.CLI_SelectTheStructures);
                    if (results.Status == MapPromptStatus.Cancel)
                    {
                        return;
                    }

                    structures = results.FeatureList;
                }
                else if (args is TBGridViewContextMenuItemEventArgs)
                {
                    var tbgridViewContextMenuItemEventArgs = ((TBGridViewContextMenuItemEventArgs)args);

                    structures = tbgridViewContextMenuItemEventArgs.SelectedFeatures;
                }
                else
                {
                    throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
                }

                DeleteStructuresInternals(structures);
            }
        }

        /// <summary>
        /// Sorts the features into three groups. The first holds non-structures or structures that
        /// cannot have internals, whose captions are collected for an error. The second holds
        /// structures whose internal cell holds electric features, and these need confirmation. The
        /// third holds structures whose internal cell is empty. Structures that can have internals
        /// but have no internal cell fall into no group and are ignored. Only the second group
        /// triggers the yes/no prompt, while empty-cell structures are processed without asking.
        /// Example: one filled structure, one empty one and one plain point feature give a prompt,
        /// two deletions, an "empty" message and a "cannot have" message.
        /// </summary>
        public void DeleteStructuresInternals(ICollection<Feature> structuralNodes)
        {
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, null, true))
            {
                var structuresWithCell = new List<IExternalStructureFeatureItem>(structuralNodes.Count);
                var structuresWhichCanNotHaveInternal = new List<string>(structuralNodes.Count);
                var structures = new List<IExternalStructureFeatureItem>(structuralNodes.Count);
                foreach (var feature in structuralNodes)
                {
                    StructuralNode structure = StructuralNode.Get(feature);
                    if (structure == null || !structure.CanHaveInternals())
                    {
                        string featureClassName = feature.FeatureClass.Caption;
                        if (!structuresWhichCanNotHaveInternal.Contains(featureClassName))
                        {
                            structuresWhichCanNotHaveInternal.Add(featureClassName);
                        }
                    }
                    else if (structure.HasInternalCell())
                    {
                        if (structure.GetInternalElectricFeatures().Count == 0)
                        {
                            structures.Add(structure);
                        }
                        else
                        {
                            structuresWithCell.Add(structure);
                        }
                    }
                }

                if (structuresWithCell.Count > 0)
                {
                    bool isCanceled;
                    // Cancel or No returns before anything is deleted. That includes the
                    // empty-cell structures and both messages below.
                    bool doDelete = document.Map.GetYesNo(Resources.CLI_Prompt_AreYouSureYouWantToDeleteTheSelectedStructureInternals, out isCanceled);
                    if (isCanceled || !doDelete)
                    {
                        return;
                    }
                }

                // All structures are processed in one draw burst. Within each structure the steps
                // run in order: close its map, delete its internal features, clear Hor and Ver,
                // then persist with Update.
                using (document.Map.InitiateDrawBurst(true))
                {
                    foreach (var structure in structuresWithCell.Concat(structures))
                    {
                        structure.CloseMap(electricHelper.Map);
                        structure.DeleteInternalFeatures();
                        structure.Hor = null;
                        structure.Ver = null;
                        structure.Update();

                        IStructuralNode activeStructure;
                        // If the connection's active-structure user tag refers to this structure,
                        // the tag is removed, so it no longer names a structure whose internals
                        // are gone.
                        if (document.Connection.UserTags.TryGetValue(StructuralNode.ActiveStructureUserTagKey, out activeStructure)
                            && activeStructure.FID == structure.FID)
                        {
                            document.Connection.UserTags.Remove(StructuralNode.ActiveStructureUserTagKey);
                        }
                    }
                }

                // Error messages
                if (structures.Count > 0)
                {
                    // Show message that structures are empty
                    var issue = string.Format(Resources.MsgStructures0AreEmpty,
                        structures.JoinToString(", ",
                            s => string.Format("'{0}' ('{1}')", s.FeatureClass.Caption, s.FID)));
                    electricHelper.ShowMessageToUser(issue, false, false);
                }

                // Class captions are de-duplicated when collected, so each unsupported class is
                // named once.
                if (structuresWhichCanNotHaveInternal.Count > 0)
                {
                    var issue = string.Format(Resources.errorMsg_CannotHaveStructureInternal,
                        string.Join(", ", structuresWhichCanNotHaveInternal.ToArray()));
                    electricHelper.ShowMessageToUser(issue, true, false);
                }
            }
        }

        /// <summary>
        /// Removes selected devices from structure.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs" /> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("Remove_OuterTopology", "FunctionNameRemoveTopologyToConductor", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "StructureInternal", IconName = "disconductor")]
        [FeatureContainerContextMenuItem("Remove_OuterTopology", "FunctionNameRemoveTopologyToConductor", "Devices",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "StructureInternal", IconName = "disconductor")]
        protected virtual void Remove_OuterTopology(object sender, MenuItemEventArgs args)
        {
            // Works on the container the menu was raised from, resolved through
            // ElectricMenuEventArgs, and on that container's selected items.
            var eventArgs = new ElectricMenuEventArgs(args);
            var featureContainer = eventArgs.FeatureContainer;
            var selectedItems = featureContainer.SelectedItems;
            if (selectedItems.Count == 0)
            {
                return;
            }

            // Items that are not FeaturePropertyItem, or whose feature is not a Device, are
            // skipped silently. Each device produces its own message, so three devices give three
            // messages.
            foreach (DynamicPropertyItem propertyItem in selectedItems)
            {
                var featurePropertyItem = propertyItem as FeaturePropertyItem;
                if (featurePropertyItem != null)
                {
                    var device = Device.Get(featurePropertyItem.Feature);
                    if (device != null)
                    {
                        // The returned count picks the message. Zero means the device had no outer
                        // topology, and any other value reports the removal.
                        var disconnectCount = device.DisconnectAllFeatures(false);
                        if (disconnectCount == 0)
                        {
                            electricHelper.ShowMessageToUser(
                                string.Format(Resources.MsgNoOuterTopologyForDevice,
                                              device.FeatureClass.Caption, device.FID), false);
                        }
                        else
                        {
                            electricHelper.ShowMessageToUser(
                                string.Format(Resources.MsgOuterTopologyForDeviceRemoved,
                                              device.FeatureClass.Caption, device.FID), false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the selected segment.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("Split", "FunctionNameSplit", "Segment",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipSplitSegmentInTheMap",
            GroupName = "15JoinSplit", IconName = "elsplitentity", HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("Split", "FunctionNameSplit", "Segment",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            ToolTip = "FunctionToolTipSplitTheSelectedSegment",
            GroupName = "15JoinSplit", IconName = "elsplitentity", HideIfMapNotAvailable = true)]
        protected void Split_Segment(object sender, MenuItemEventArgs args)
        {
            // Nothing happens unless the helper's start conditions pass.
            if (!electricHelper.CheckActionStartConditions(false))
            {
                return;
            }

            // From the grid context menu only the first selected feature is split. That menu entry
            // is enabled only when items are selected, so index 0 exists.
            var singleArgs = args as TBGridViewContextMenuItemEventArgs;
            if (singleArgs != null)
            {
                var tbGridViewArgs = args as TBGridViewContextMenuItemEventArgs;
                SplitSegment(tbGridViewArgs.SelectedFeatures[0]);
                return;
            }

            var multiArgs = args as FeatureContainerMoreMenuItemEventArgs;
            if (multiArgs != null)
            {
                // From the More menu the "_ELSplit" "_SEGMENT" text command is tried first. If the
                // application does not accept it, the explorer's map command runs with "SEGMENT".
                if (ApplicationExtension.SendTBCommand(document.ApplicationObject, true, "_ELSplit", "_SEGMENT"))
                {
                    return;
                }

                electricHelper.ElectricExplorer.MapCommands.ELSplit("SEGMENT");
                return;
            }

            throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
        }

        /// <summary>
        /// Checks that the feature is a segment, asks the user to pick a structural node on the
        /// map, and splits the segment at that node inside a transaction. If the pick yields no
        /// feature, nothing is changed. The whole operation runs in a named command scope, and
        /// ElectricException errors are shown instead of propagating.
        /// </summary>
        internal void SplitSegment([NotNull] Feature selectedFeature)
        {
            if (selectedFeature == null)
            {
                throw new ArgumentNullException("selectedFeature");
            }

            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameSplit, true))
            {
                try
                {
                    var segment = Segment.Get(selectedFeature);
                    if (segment == null)
                    {
                        throw new InvalidOperationElectricException(string.Format(
                            Resources.ExceptionFeature0IsNotASegment,
                            selectedFeature.FID));
                    }

                    // Only structural node classes are offered in the pick, so the chosen feature
                    // should resolve to a node. The resolution is still checked below.
                    IList<FeatureClass> structuralNodeClasses = StructuralNode.GetStructuralNodeFeatureClasses(document.Connection);

                    var selectFeatureResult = electricHelper.SelectFeatureFromMap(structuralNodeClasses, null, Resources.SelectPointFeatureToSplitSegment);

                    var topologicalStructure = selectFeatureResult.Feature;
                    if (topologicalStructure != null)
                    {
                        using (document.Map.InitiateDrawBurst())
                        {
                            var structural = StructuralNode.Get(topologicalStructure);
                            if (structural == null)
                            {
                                throw new InvalidOperationElectricException(string.Format(Resources.ExceptionTextFeature0IsNotAValidStructuralNode, topologicalStructure.FID));
                            }

                            ISegment newSegment1;
                            ISegment newSegment2;
                            using (Transaction transaction = document.Connection.BeginTransaction())
                            {
                                try
                                {
                                    // If Split throws, the transaction is rolled back and
                                    // FixTransactionRelatedError runs on the Segment container for
                                    // the picked node, then the exception is rethrown. Commit
                                    // happens only when Split succeeds.
                                    segment.Split(document.Connection, structural, out newSegment1, out newSegment2);
                                }
                                catch (System.Exception)
                                {
                                    transaction.Rollback();
                                    var fc = electricHelper.ElectricExplorer.Containers["Segment"];
                                    FixTransactionRelatedError(fc, new Feature[] { structural.Feature });
                                    throw;
                                }

                                transaction.Commit();
                            }
                        }
                    }
                }
                catch (ElectricException ex)
                {
                    // ElectricException errors from any step, including the rethrown split failure
                    // when it is one, are shown to the user. Other exceptions pass through.
                    ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Splits the selected segment.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="MenuItemEventArgs"/> instance containing the event data.</param>
        [FeatureContainerMoreMenuItem("Split", "FunctionNameSplit", "Duct",
            TBGridViewContextMenuItemState.AlwaysEnabled,
            ToolTip = "FunctionToolTipSplitDuctInTheMap",
            GroupName = "15JoinSplit", IconName = "elsplitentity", HideIfMapNotAvailable = true)]
        [FeatureContainerContextMenuItem("Split", "FunctionNameSplit", "Duct",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            ToolTip = "FunctionToolTipSplitTheSelectedDuct",
            GroupName = "15JoinSplit", IconName = "elsplitentity", HideIfMapNotAvailable = true)]
        protected void Split_Duct(object sender, MenuItemEventArgs args)
        {
            // Works the same way as Split_Segment for ducts. A context menu split goes to
            // SplitDuct with the first selected feature, and the More menu uses the "_DUCT" text
            // command or the map command with "DUCT".
            if (!electricHelper.CheckActionStartConditions(false))
            {
                return;
            }

            var singleArgs = args as TBGridViewContextMenuItemEventArgs;
            if (singleArgs != null)
            {
                var tbGridViewArgs = args as TBGridViewContextMenuItemEventArgs;
                SplitDuct(tbGridViewArgs.SelectedFeatures[0]);
                return;
            }

            var multiArgs = args as FeatureContainerMoreMenuItemEventArgs;
            if (multiArgs != null)
            {
                if (ApplicationExtension.SendTBCommand(document.ApplicationObject, true, "_ELSplit", "_DUCT"))
                {
                    return;
                }

                electricHelper.ElectricExplorer.MapCommands.ELSplit("DUCT");
                return;
            }

            throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
        }
    }
}
