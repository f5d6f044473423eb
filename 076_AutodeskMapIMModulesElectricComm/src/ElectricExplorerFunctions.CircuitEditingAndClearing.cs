/*
 * Context-menu actions for the electric explorer's feature containers that build and edit circuits
 * and empty containers. Creating a circuit from a trace and adding map-selected features both go
 * through AddItemsToCircuit. That method creates or reuses the circuit, sets each feature's
 * CircuitFID while the topology updater is suspended, then runs the registered value propagators
 * and gathers their errors into one message box. Reconfiguring hands each selected circuit to a
 * maintenance workflow, and choosing a feeder loops over map prompts until a feeder device is
 * found directly or inside a structure. The circuit actions check start conditions first, work
 * inside a map draw burst and catch only ElectricException to show it; clearing first tries the
 * _ELClearContainer toolbar command and clears the container itself only when SendTBCommand
 * returns false.
 */
using theClass = Autodesk.Map.IM.Data.FeatureClass;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Autodesk.Map.IM.CommandRegistry.API.Util;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls;
    using Autodesk.Map.IM.Forms.UserControls.DataBinding;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Forms.UserControls.GridView;
    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.Genuine;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Map;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.Properties;
    using Autodesk.Map.IM.Modules.Electric.Common.Topology;
    using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
    using Autodesk.Map.IM.Tools.Extensions;
    using Autodesk.Map.IM.Workflows;

    using JetBrains.Annotations;

    public abstract partial class ElectricExplorerFunctions
    {
        /// <summary>
        /// Runs a circuit trace, puts every traced electric feature into a newly created circuit,
        /// shows that circuit in the "Circuit" container and optionally opens its form. Only
        /// ElectricException is caught; any other exception propagates, but the finally block still
        /// unhighlights features.
        /// </summary>
        internal void CreateCircuitFromTrace(Feature historyFeatureOrNull)
        {
            try
            {
                // The true argument is passed to the helper's start check; when it fails, the
                // method returns and only the finally block runs.
                if (!this.electricHelper.CheckActionStartConditions(true))
                {
                    return;
                }

                // Every early return below leaves through this using block, so the draw burst is
                // disposed on each path.
                using (this.document.Map.InitiateDrawBurst())
                {
                    var fidsOfSelectedCircuit = new List<IElectricFeature>();

                    // The workflow runs synchronously here, and its TracedFeatures are read
                    // straight after Execute returns.
                    var workflow = new CircuitTracingWorkflow(this.document.Connection);
                    workflow.Execute();
                    var tracedFeatures = workflow.TracedFeatures;

                    // A null result ends the action with nothing created.
                    if (tracedFeatures == null)
                    {
                        return;
                    }

                    // The traced features are resolved through FeatureItemFetcher into
                    // ElectricFeature items and copied into the list handed to AddItemsToCircuit.
                    var electricFeaturesOfInternalCircuit =
                        tracedFeatures.GetFeatureItems<ElectricFeature>(this.FeatureItemFetcher);
                    foreach (ElectricFeature electricFeature in electricFeaturesOfInternalCircuit)
                    {
                        fidsOfSelectedCircuit.Add(electricFeature);
                    }

                    // Passing null as the circuit makes AddItemsToCircuit create and insert a new
                    // one; the history feature, if any, is applied to that new circuit.
                    var newCircuit = this.AddItemsToCircuit(fidsOfSelectedCircuit, null, historyFeatureOrNull);

                    // Null means the user refused to reassign features that already belong to
                    // another circuit, so nothing is added to the container.
                    if (newCircuit == null)
                    {
                        return;
                    }

                    // The new circuit is shown through the explorer's container registered under
                    // the "Circuit" key.
                    var container = this.electricHelper.ElectricExplorer.Containers["Circuit"];
                    this.electricHelper.AddFeaturesToContainer(container, new[] { newCircuit }, true);

                    // The form opens only when the helper's DisplayFormForNewFeatures setting is
                    // on, and it shows only the new circuit's FID.
                    if (this.electricHelper.DisplayFormForNewFeatures)
                    {
                        Dialog dialog = this.document.Dialogs.Item(newCircuit.FeatureClass);
                        dialog.Show(new[] { newCircuit.Feature.FID });
                    }
                }
            }
            catch (ElectricException elex)
            {
                this.ShowException(elex);
            }
            finally
            {
                // Runs after success, an early return or a caught or uncaught exception alike.
                this.electricHelper.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Offered in the Circuit container only when exactly one row is selected, and hidden when
        /// no map is available.
        /// </summary>
        [FeatureContainerContextMenuItem("AddElementsFromMap", "FunctionNameAddElementsFromMap", "Circuit",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "11Add", IconName = "LineString",
            HideIfMapNotAvailable = true)]
        protected void AddElementsFromMapToExistingCircuit([NotNull] object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            // Guards again at run time: the handler needs grid arguments with exactly one selected
            // feature, whatever the menu state allowed.
            if (args is not TBGridViewContextMenuItemEventArgs tbGridArgs ||
                tbGridArgs.SelectedFeatures.Count != 1)
            {
                return;
            }

            // A selection that Circuit.Get cannot turn into a circuit ends the action silently.
            Circuit currentCircuit = Circuit.Get(tbGridArgs.SelectedFeatures[0]);
            if (currentCircuit == null)
            {
                return;
            }

            // The explorer command scope wraps the whole action, including the start-condition
            // check inside it.
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameCreateCircuit, true))
            {
                try
                {
                    if (!this.electricHelper.CheckActionStartConditions(true))
                    {
                        return;
                    }

                    using (this.document.Map.InitiateDrawBurst())
                    {
                        var addedElectricFeatures = new List<IElectricFeature>();

                        // The prompt accepts conductors, cross-section conductors and every device
                        // class; cross-section conductors are mapped to their conductor further
                        // down.
                        var theClasses = new List<theClass>
                        {
                            this.document.Connection.FeatureClasses.Get("EL_CONDUCTOR"),
                            this.document.Connection.FeatureClasses
                                .Get("EL_CS_CONDUCTOR")
                        };
                        theClasses.AddRange(Device.GetDeviceFeatureClasses(this.document.Connection));

                        string caption = Resources.SelectConductorsDevicesForNewCircuit;
                        MapPromptFeatureListResult promptResult =
                            this.electricHelper.SelectFeaturesFromMap(theClasses, null, caption);
                        // Only Cancel aborts; any other status goes on, even with an empty list.
                        if (promptResult.Status == MapPromptStatus.Cancel)
                        {
                            return;
                        }

                        // With an empty feature list the loop is skipped and AddItemsToCircuit
                        // gets an empty list, so no feature is changed and no error is shown.
                        if (promptResult.FeatureList.Count != 0)
                        {
                            FeatureItemCollection<IFeatureItem> selectedFeatures =
                                promptResult.FeatureList.GetFeatureItems(this.electricHelper.FeatureItemFetcher);

                            // add features of selected circuit to collection
                            foreach (IFeatureItem item in selectedFeatures)
                            {
                                IElectricFeature elItem;

                                // A cross-section conductor is replaced by the conductor returned
                                // by GetConductor, so the circuit is assigned to that conductor
                                // and not to the cross-section feature.
                                if (item is CrossSectionConductor conductor)
                                {
                                    elItem = conductor.GetConductor();
                                    if (elItem == null)
                                    {
                                        // The message names the cross-section conductor's FID; the
                                        // loop then skips it and goes on with the rest.
                                        this.electricHelper.ShowMessageToUser(
                                            string.Format(
                                                Resources.errorMsg_InvalidCsConductor,
                                                item.FID),
                                            false);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Every other selected item is used as an IElectricFeature
                                    // directly.
                                    elItem = (IElectricFeature)item;
                                }

                                addedElectricFeatures.Add(elItem);
                            }
                        }

                        // Adds to the selected circuit, with no history feature; the returned
                        // circuit is not needed here.
                        this.AddItemsToCircuit(addedElectricFeatures, currentCircuit, null);
                    }
                }
                catch (ElectricException elex)
                {
                    this.ShowException(elex);
                }
                finally
                {
                    this.electricHelper.UnhighlightFeatures();
                }
            }
        }

        /// <summary>
        /// Assigns the electric features to the given circuit, or to a newly created one.
        /// </summary>
        /// <param name="electricFeatures">
        /// The electric features to assign.
        /// </param>
        /// <param name="circuitOrNull">
        /// The circuit, or null to create a new one.
        /// </param>
        /// <param name="historyFeatureOrNull">
        /// The history feature.
        /// </param>
        /// <returns>
        /// The <see cref="ICircuit"/>, or null if the user declined the reassignment.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        [CanBeNull]
        private ICircuit AddItemsToCircuit(
            [NotNull] IEnumerable<IElectricFeature> electricFeatures,
            [CanBeNull] ICircuit circuitOrNull,
            Feature historyFeatureOrNull)
        {
            // Checked before any circuit is created or inserted, so a null list leaves the
            // database untouched.
            if (electricFeatures == null)
            {
                throw new ArgumentNullException("electricFeatures");
            }

            ICircuit circuit;
            // An existing circuit is reused; a history feature is applied to it only if it is of
            // the circuit's feature class, with true passed as the last argument.
            if (circuitOrNull != null)
            {
                circuit = circuitOrNull;
                if ((historyFeatureOrNull != null) && (historyFeatureOrNull.FeatureClass == circuit.FeatureClass))
                {
                    this.electricHelper.ApplyHistoryFeature(circuit, historyFeatureOrNull, true);
                }
            }
            else
            {
                // A new circuit gets the history feature with false as the last argument, and this
                // happens before Insert writes the circuit.
                circuit = Circuit.CreateNew(this.document.Connection);
                if ((historyFeatureOrNull != null) && (historyFeatureOrNull.FeatureClass == circuit.FeatureClass))
                {
                    this.electricHelper.ApplyHistoryFeature(circuit, historyFeatureOrNull, false);
                }

                // The circuit is inserted here, before the reassignment question, so its FID
                // exists when features are compared to it and assigned to it.
                circuit.Insert();
            }

            // Features with no circuit, or already in this circuit, never cause a question. The
            // first feature that sits in another circuit asks once for the whole batch.
            foreach (IElectricFeature eItem in electricFeatures)
            {
                if (eItem.CircuitFID != null && eItem.CircuitFID != circuit.FID)
                {
                    // Some features already belong to another circuit; ask whether to reassign them.
                    bool setAlwaysNoForCircuitAssignment;
                    bool yesfeedback = this.electricHelper.ShowConfirmMessageBox(
                        Resources.ConductorSDeviceSAlreadyAssignedToACircuitAssignFeature,
                        false,
                        out setAlwaysNoForCircuitAssignment);
                    // A "no" answer leaves every feature's circuit as it was and returns null to
                    // the caller.
                    if (!yesfeedback)
                    {
                        return null;
                    }

                    // One "yes" covers all features, so the loop stops at the first conflict.
                    break;
                }
            }

            // Reassignment needs the connection's topology updater, and its absence throws
            // InvalidOperationException, which the callers' ElectricException handlers do not
            // catch.
            var propagater = CommonElectricTopologyUpdater.GetTopologyUpdater(circuit.Connection);
            if (propagater == null)
            {
                throw new InvalidOperationException("TopologyUpdater not found");
            }

            // While the controller holds suspended at true, the features are updated one by one
            // and each changed feature is only registered with the updater; the propagators run
            // afterwards.
            using (propagater.suspended.GetController(setValue: true))
            {
                foreach (ElectricFeature eItem in electricFeatures)
                {
                    // Features already in this circuit are neither updated nor registered. For
                    // example, with features in circuits 5, null and 9 assigned to circuit 9, only
                    // the first two are written.
                    if (eItem.CircuitFID != circuit.FID)
                    {
                        eItem.CircuitFID = circuit.FID;
                        eItem.Update();

                        // Registration is what later lets propagater[eItem.FeatureInTopology]
                        // return a propagator for this feature.
                        propagater.RegiterValuePropagaterForFeature(eItem);
                    }
                }
            }

            // The propagators run only after every feature has its new CircuitFID and the
            // suspended scope has ended.
            var errors = new List<string>();
            bool shouldDisplayErrors = false;
            foreach (ElectricFeature eItem in electricFeatures)
            {
                // Features for which the updater returns no propagator are skipped.
                ElectricValuesPropagator vp = propagater[eItem.FeatureInTopology];
                if (vp != null)
                {
                    // Execute returning false is a failure; result holds the inverted value, so
                    // true here means the propagation failed.
                    bool result = !vp.Execute(eItem, propagater);
                    shouldDisplayErrors |= result;
                    // Errors are gathered only from failed propagators. Duplicates are dropped, so
                    // failures reporting "A, B" and "B" produce the message "A" and "B" on two
                    // lines.
                    if (result && vp.Errors.Count > 0)
                    {
                        foreach (string error in vp.Errors)
                        {
                            if (!errors.Contains(error))
                            {
                                errors.Add(error);
                            }
                        }

                        // Each propagator's error list is cleared once its errors are copied, so
                        // they are not gathered again.
                        vp.Errors.Clear();
                    }
                }
            }

            // Show the errors if appropriate
            if (shouldDisplayErrors && errors.Count > 0)
            {
                // A failure that reported no error text shows no message.
                this.document.ApplicationObject.MessageBox(errors.JoinToString(Environment.NewLine));
            }

            // The circuit is returned even when propagation failed.
            return circuit;
        }

        /// <summary>
        /// Offered in the Circuit container whenever at least one row is selected.
        /// </summary>
        [FeatureContainerContextMenuItem("ReconfigureCircuit", "FunctionNameReconfigureCircuit", "Circuit",
            TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "41Modify",
            IconName = "Reconfigure", HideIfMapNotAvailable = true)]
        protected void ReconfigureSelectedCircuits([NotNull] object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            if (args is not TBGridViewContextMenuItemEventArgs tbGridViewArgs)
            {
                return;
            }

            // The selection is resolved to circuits through FeatureItemFetcher; when none resolve,
            // the method returns before the start check.
            FeatureItemCollection<ICircuit> circuitsToReconfigure =
                tbGridViewArgs.SelectedFeatures.GetFeatureItems<ICircuit>(this.FeatureItemFetcher);
            if (circuitsToReconfigure.Count == 0)
            {
                return;
            }

            // Unlike the other circuit actions, the start conditions are checked before the
            // explorer command scope is opened.
            if (!this.electricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameCreateCircuit, true))
            {
                try
                {
                    using (this.document.Map.InitiateDrawBurst())
                    {
                        foreach (ICircuit circuit in circuitsToReconfigure)
                        {
                            // Each circuit gets its own workflow instance and its own Finished
                            // handler, and the handler captures that iteration's circuit.
                            var workflow = new MaintenanceWorkflows();
                            // Whenever Finished reports Succeeded, the circuit is taken off the
                            // dashboard's invalid-circuit list.
                            workflow.Finished += (innerSender, innerE) =>
                            {
                                if (innerE.Result == WorkflowResult.Succeeded)
                                {
                                    this.electricDashboard.RemoveItemFromInvalidCircuits(circuit);
                                }
                            };

                            // CallWorkflow runs the workflow's external-call method on this
                            // circuit and returns its outcome through result.
                            CallWorkflow(
                                workflow.ReconfigureCircuitAndFlow_ExternalCall,
                                circuit,
                                out bool result,
                                true);
                            // A true result also takes the circuit off the invalid-circuit list,
                            // so both this check and the Finished handler can remove it.
                            if (result)
                            {
                                this.electricDashboard.RemoveItemFromInvalidCircuits(circuit);
                            }
                        }
                    }
                }
                catch (ElectricException elex)
                {
                    this.ShowException(elex);
                }
                finally
                {
                    this.electricHelper.UnhighlightFeatures();
                }
            }
        }

        /// <summary>
        /// Offered in the Circuit container only when exactly one row is selected, and hidden when
        /// no map is available.
        /// </summary>
        [FeatureContainerContextMenuItem("SelectCircuitFeeder", "FunctionNameSelectStartFeeder", "Circuit",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "41Modify",
            IconName = "OriginRemove", HideIfMapNotAvailable = true)]
        // Select feeder device for a circuit. Structures can have internal devices
        protected void SelectStartFeederForCircuit([NotNull] object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            if (args is not TBGridViewContextMenuItemEventArgs tbGridArgs ||
                tbGridArgs.SelectedFeatures.Count != 1)
            {
                return;
            }

            // A selection that Circuit.Get cannot turn into a circuit ends the action silently.
            Circuit currentCircuit = Circuit.Get(tbGridArgs.SelectedFeatures[0]);
            if (currentCircuit == null)
            {
                return;
            }

            if (!this.electricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameCreateCircuit, true))
            {
                try
                {
                    using (this.document.Map.InitiateDrawBurst())
                    {
                        IDevice selectedFeederDevice = null;
                        // Each "continue" shows a message and prompts again; the loop is left only
                        // by choosing a feeder (break) or by cancelling (return).
                        while (true)
                        {
                            // The selectable classes are rebuilt on every pass: all structural
                            // classes plus every device class whose device type is Feeder.
                            IList<theClass> selectableFeatureClasses =
                                StructuralNode.GetStructuralFeatureClasses(this.document.Connection);
                            IList<theClass> deviceFeatureClasses =
                                Device.GetDeviceFeatureClasses(this.document.Connection);
                            foreach (theClass fc in deviceFeatureClasses)
                            {
                                if (fc.GetDeviceType() == DeviceType.Feeder)
                                {
                                    selectableFeatureClasses.Add(fc);
                                }
                            }

                            // A prompt that returns no feature is handled the same way as Cancel.
                            MapPromptFeatureResult result = this.electricHelper.SelectFeatureFromMap(
                                selectableFeatureClasses,
                                null,
                                Resources.CLI_Msg_SelectFeederDevice);
                            if (result.Status == MapPromptStatus.Cancel || result.Feature == null)
                            {
                                // cancel action because the user was asked to select a feeder device
                                return;
                            }

                            // A picked structure is searched for its internal feeder devices; any
                            // other pick must itself be a feeder device.
                            if (StructuralNode.IsValidFeature(result.Feature))
                            {
                                StructuralNode structure = StructuralNode.Get(result.Feature);
                                // A structure that cannot hold internal features cannot hold a
                                // feeder, so the user is asked again.
                                if (!structure.CanHaveInternals())
                                {
                                    this.electricHelper.ShowMessageToUser(
                                        Resources.CLI_Msg_SelectedStructureCannotHaveInternalFeatures, false);
                                    continue;
                                }

                                // Only internal features that are valid devices of type Feeder are
                                // collected.
                                var selectableDevices = new List<IDevice>();
                                foreach (IStructureInternalFeatureItem internalElectricFeature in
                                         structure.GetInternalElectricFeatures())
                                {
                                    if (!Device.IsValidFeature(internalElectricFeature.Feature))
                                    {
                                        continue;
                                    }

                                    var device = Device.Get(internalElectricFeature.Feature);
                                    if (device?.GetDeviceType() == DeviceType.Feeder)
                                    {
                                        selectableDevices.Add(device);
                                    }
                                }

                                // A structure with no internal feeder sends the user back to the
                                // map prompt.
                                if (selectableDevices.Count <= 0)
                                {
                                    this.electricHelper.ShowMessageToUser(
                                        Resources.CLI_Msg_StructureHasNoFeederDevice, false);
                                    continue;
                                }

                                // With several feeders the user chooses one from a keyword list,
                                // but only when there are at most ten of them.
                                if (selectableDevices.Count > 1)
                                {
                                    // more than one possible device, try to select one via options
                                    this.electricHelper.ShowMessageToUser(
                                        Resources
                                            .CLI_Msg_StructureContainsMoreThenOneFeederDevice,
                                        false,
                                        false);
                                    if (selectableDevices.Count <= 10)
                                    {
                                        // show options if there are up to 10 feeder possibilities
                                        selectableDevices.Sort((x, y) => x.FID.CompareTo(y.FID));
                                        // The keywords are added in ascending FID order, and the
                                        // returned index is used against the same sorted list. For
                                        // feeders 42, 7 and 19 the list is 7, 19, 42, and choosing
                                        // "19" gives index 1.
                                        var keywordOptions = new MapPromptKeywordOptions(
                                            Resources
                                                .CLI_Msg_SelectTheFeederDevice, null);
                                        foreach (IDevice selectableDevice in selectableDevices)
                                        {
                                            keywordOptions.KeyWordList.Add(
                                                selectableDevice.FID.ToString(),
                                                selectableDevice.FID.ToString(),
                                                string.Format(
                                                    "{0} ({1})",
                                                    selectableDevice.FID,
                                                    selectableDevice.FeatureClass.Caption));
                                        }

                                        int index = this.document.Map.GetKeyword(keywordOptions);
                                        // A negative index ends the whole action without changing
                                        // the circuit.
                                        if (index < 0)
                                        {
                                            return;
                                        }

                                        // The break leaves the while loop directly, skipping the
                                        // single-feeder message below.
                                        selectedFeederDevice = selectableDevices[index];
                                        break;
                                    }
                                    else
                                    {
                                        // let user select another feature
                                        this.electricHelper.ShowMessageToUser(
                                            Resources
                                                .CLI_Msg_UseInternalViewToSelectTheFeederDevice,
                                            false,
                                            false);
                                        // With more than ten feeders no choice is offered, and the
                                        // map prompt starts again.
                                        continue;
                                    }
                                }

                                // Reached only when the structure holds exactly one feeder, which
                                // is then chosen automatically.
                                this.electricHelper.ShowMessageToUser(
                                    string.Format(
                                        Resources
                                            .CLI_Msg_FeederDevice0FoundInStructure1,
                                        selectableDevices[0].FID,
                                        structure.FID),
                                    false,
                                    false);
                                selectedFeederDevice = selectableDevices[0];
                            }
                            else
                            {
                                // A non-structural pick must resolve to a device, and that
                                // device's type must be Feeder.
                                selectedFeederDevice = Device.Get(result.Feature);
                                if (selectedFeederDevice == null)
                                {
                                    this.electricHelper.ShowMessageToUser(
                                        string.Format(
                                            Resources
                                                .CLI_Msg_SelectedFeature0IsNotADevice,
                                            result.Feature.FeatureClass.Caption), false);
                                    continue;
                                }

                                if (selectedFeederDevice.GetDeviceType() != DeviceType.Feeder)
                                {
                                    this.electricHelper.ShowMessageToUser(
                                        string.Format(
                                            Resources
                                                .CLI_Msg_TheSelectedFeature01IsNotAValidFeederDevice2,
                                            selectedFeederDevice.FeatureClass.Caption,
                                            selectedFeederDevice.FID,
                                            selectedFeederDevice.GetDeviceType()), false);
                                    continue;
                                }
                            }

                            // Reached only after a feeder was chosen without errors, by structure
                            // or by direct pick.
                            break;
                        }

                        if (selectedFeederDevice == null)
                        {
                            return;
                        }

                        bool assignDeviceToCircuit = false;
                        // The user is asked only when the feeder has no circuit or belongs to
                        // another one; a feeder already in this circuit needs no change.
                        if (selectedFeederDevice.CircuitFID == null
                            || selectedFeederDevice.CircuitFID.Value != currentCircuit.FID)
                        {
                            assignDeviceToCircuit = this.document.Map.GetYesNo(
                                string.Format(
                                    Resources
                                        .CLI_Msg_AssignTheCircuit0ToTheSelectedFeederDevice1,
                                    currentCircuit.FID,
                                    selectedFeederDevice.FID),
                                out bool wasCancelled);
                            // Cancel ends the action, while "No" still sets the feeder as the
                            // circuit's origin and leaves the device's own circuit unchanged.
                            if (wasCancelled)
                            {
                                return;
                            }
                        }

                        // The circuit's DeviceOriginFID is written whatever the answer was, and
                        // before the device is changed.
                        currentCircuit.DeviceOriginFID = selectedFeederDevice.FID;
                        currentCircuit.Update();

                        // Only a "Yes" answer moves the device itself into the circuit.
                        if (assignDeviceToCircuit)
                        {
                            selectedFeederDevice.Circuit = currentCircuit;
                            selectedFeederDevice.Update();
                        }
                    }
                }
                catch (ElectricException elex)
                {
                    this.ShowException(elex);
                }
            }
        }

        /// <summary>
        /// Removes all selected features from a container
        /// </summary>
        [FeatureContainerMoreMenuItem("ClearSelected", "FunctionNameClearSelected", null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "20Selection",
            IconName = "RemoveFeatureSet")]
        [FeatureContainerContextMenuItem("ClearSelected", "FunctionNameClearSelected", null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "20Selection",
            IconName = "RemoveFeatureSet")]
        [TargetKey("Conductor")]
        [TargetKey("Devices")]
        [TargetKey("Duct")]
        [TargetKey("Fiber")]
        [TargetKey("Circuit")]
        [TargetKey("Segment")]
        [TargetKey("Structural")]
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        protected void ClearSelected(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            // The event arguments are wrapped to reach the container the menu was opened on.
            var elArgs = new ElectricMenuEventArgs(args);

            // toolbar button
            if (this.document.ApplicationObject.SendTBCommand(
                    true,
                    "_ELClearContainer",
                    new[] { "_YES", "_" + elArgs.FeatureContainer.Name }))
            {
                // When SendTBCommand returns true, the container is left to the toolbar command
                // and not cleared here.
                return;
            }

            // Otherwise the selected items are removed directly, inside an explorer command scope
            // with no command name.
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true))
            {
                this.ClearSelected(elArgs.FeatureContainer);
            }
        }

        /// <summary>
        /// Removes the container's currently selected items one at a time and shows an
        /// ElectricException if one occurs.
        /// </summary>
        internal void ClearSelected(IFeatureContainer featureContainer)
        {
            try
            {
                // The selection is copied first, so removing items cannot disturb the loop even if
                // the selection shrinks as items leave the container.
                var selected = new List<DynamicPropertyItem>(featureContainer.SelectedItems);
                foreach (DynamicPropertyItem item in selected)
                {
                    featureContainer.Items.Remove(item);
                }
            }
            catch (ElectricException elex)
            {
                this.ShowException(elex);
            }
        }

        /// <summary>
        /// Offered in the same containers as ClearSelected and also enabled only when items are
        /// selected, but it empties the whole container.
        /// </summary>
        [FeatureContainerMoreMenuItem(
            "ClearAll",
            "FunctionNameClearAll",
            null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "20Selection",
            IconName = "RemoveFeatureSetAll")]
        [FeatureContainerContextMenuItem(
            "ClearAll",
            "FunctionNameClearAll",
            null,
            TBGridViewContextMenuItemState.EnableWhenItemsSelected,
            GroupName = "20Selection",
            IconName = "RemoveFeatureSetAll")]
        [TargetKey("Conductor")]
        [TargetKey("Devices")]
        [TargetKey("Duct")]
        [TargetKey("Fiber")]
        [TargetKey("Circuit")]
        [TargetKey("Segment")]
        [TargetKey("Structural")]
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        protected void ClearAll(object sender, Autodesk.Map.IM.Forms.UserControls.MenuAttributes.MenuItemEventArgs args)
        {
            try
            {
                // The same toolbar command is tried as in ClearSelected, with "_NO" in place of
                // "_YES" before the container name.
                var elArgs = new ElectricMenuEventArgs(args);

                // toolbar button
                if (this.document.ApplicationObject.SendTBCommand(
                        true,
                        "_ELClearContainer",
                        new[] { "_NO", "_" + elArgs.FeatureContainer.Name }))
                {
                    return;
                }

                // When the toolbar command is not sent, every item is removed at once, with no
                // explorer command scope.
                elArgs.FeatureContainer.Items.Clear();
            }
            catch (ElectricException elex)
            {
                this.ShowException(elex);
            }
        }
    }
}
