/*
 * Adds menu handlers that create structures, fibers and circuits from the explorer's feature
 * containers, plus a helper that asks for and checks a device location. Each handler first calls
 * SendTBCommand with a command name and either the history feature's FID or "0". If that call
 * returns true, the handler stops; otherwise it does the work in this process. Work runs inside an
 * ElectricExplorerCommand scope, and batches of map changes run inside a draw burst. Fiber and
 * circuit creation end in a finally block that clears highlights. They show the feature form for
 * the new FIDs only when electricHelper.DisplayFormForNewFeatures is set.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// ElectricExplorerFunctions
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        /// <summary>
        /// Asks the user for a point, then an orientation and an elevation if the class wants them,
        /// and repeats until the point passes the job checks. It returns null when the point prompt
        /// gives no point. It throws OperationCanceledException when the orientation or elevation
        /// prompt is cancelled.
        /// </summary>
        [CanBeNull]
        private Graphic.Point GetDeviceLocation([NotNull] FeatureClass fc, [NotNull] string prompt, out double? orientation)
        {
            Graphic.Point locationPoint;

            while (true)
            {
                // Reset on every pass, so an orientation entered for a point that was later
                // rejected does not leak out with the next point.
                orientation = null;

                locationPoint = document.Map.GetPoint(prompt);
                if (locationPoint == null)
                {
                    return null;
                }

                // Orientation is asked for only for classes with UserDefinedOrientation; for other
                // classes the out value stays null.
                if (fc.UserDefinedOrientation)
                {
                    MeasuringUnit visualUnits = document.Connection.GetUnit(MeasuringUnitType.Angle);

                    // The orientation prompt defaults to 0, in the connection's angle unit.
                    Map.MeasuringUnitOptions.MeasuringUnitDoubleOption orientationOptions =
                        new Map.MeasuringUnitOptions.MeasuringUnitDoubleOption(visualUnits, 0);

                    if (document.Map.GetOrientation(
                        Properties.Resources.Exception_SpecifyRotationAngle, locationPoint,
                        orientationOptions, out var orientationValue))
                    {
                        orientation = orientationValue;
                    }
                    else
                    {
                        // Cancelling the orientation aborts the whole placement with an exception,
                        // whereas cancelling the point prompt just returns null.
                        throw new Exception.OperationCanceledException(Properties.Resources.Exception_DefineOrientationAborted);
                    }
                }

                if (fc.UserDefinedElevation)
                {
                    // The default is the picked point's own Z, so accepting the prompt unchanged
                    // keeps that height.
                    var promptOptions = new MapPromptDoubleOptions(Properties.Resources.PromptEnterHeightOfPoint)
                    {
                        DefaultValue = locationPoint.Z
                    };
                    var promptResult = document.Map.GetNumber(promptOptions);
                    // Only Cancel aborts here; any other status goes on to store the entered value
                    // as the point's Z.
                    if (promptResult.Status == MapPromptStatus.Cancel)
                    {
                        throw new Exception.OperationCanceledException(Properties.Resources.Exception_DefiningZAborted);
                    }

                    locationPoint.Z = Convert.ToDouble(promptResult.Value);
                }

                // Without jobs there are no structure or perimeter checks, and the first point
                // that comes through the prompts is accepted.
                if (!document.Connection.IsJobEnabled)
                {
                    return locationPoint;
                }
                
                // An external structure at the point takes precedence over the perimeter test: if
                // the structure can be updated, the point is accepted wherever the perimeter lies.
                var structureOrNull = API.StructuralNode.GetExternalStructure(document.Connection, locationPoint);
                if (structureOrNull != null)
                {
                    if (!structureOrNull.IsDatabaseOperationAllowed(Data.Provider.PrivilegeType.Update))
                    {
                        string promptText = string.Format(Properties.Resources.exception_ExternalStructure01NotModifiable,
                            structureOrNull.FeatureClass.Caption, structureOrNull.FID);
                        electricHelper.ShowMessageBox(promptText, MessageBoxIcon.Warning);
                        // Restarts the loop, so the user picks a new point and answers the
                        // orientation and elevation prompts again.
                        continue;
                    }
                    return locationPoint;
                }
                
                //check to see if the device is inside a job perimeter (if there is one)
                var jobs = document.Connection.Jobs.Selected;
                // If the class has no job dictionary entry, there is no perimeter to test, and the
                // point is accepted.
                var jobDictionaryEntry = document.Connection.JobDictionary[fc];
                if (jobDictionaryEntry == null)
                {
                    break;
                }
                var perimeter = jobs.GetJobPerimeter(jobDictionaryEntry.PerimeterFeatureClass);
                // The test uses the perimeter's bounding box, including Z, not its exact outline;
                // with no perimeter any point passes. With bounds X 0..100, Y 0..50 and Z 0..10,
                // point (50, 20, 5) is accepted and (120, 20, 5) is rejected on X.
                if (perimeter == null || (perimeter.Geometry.Bounds.MinX <= locationPoint.X && locationPoint.X <= perimeter.Geometry.Bounds.MaxX && perimeter.Geometry.Bounds.MinY <= locationPoint.Y && locationPoint.Y <= perimeter.Geometry.Bounds.MaxY && perimeter.Geometry.Bounds.MinZ <= locationPoint.Z && locationPoint.Z <= perimeter.Geometry.Bounds.MaxZ))
                {
                    break;
                }
                // After the warning the loop asks for a new point.
                electricHelper.ShowMessageBox(Resources.PromptSelectPointOutPerimeter, MessageBoxIcon.Warning);
            }

            // Reached only through the break statements above, which mark an accepted point.
            return locationPoint;
        }

        /// <summary>
        /// Create New Structures
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [FeatureContainerHistoryClickedHandler("CreateNew", null, "Structural", HideIfMapNotAvailable = true)]
        public void CreateNew_Structures(object sender, MenuItemEventArgs args)
        {
            // If the start conditions fail, the handler returns before any command scope is
            // opened.
            if (!electricHelper.CheckActionStartConditions(false))
            {
                return;
            }
            // The command scope covers the whole action and is disposed on every exit, including
            // the early returns.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer,
                Properties.Resources.CommandNameCreateStructure))
            {
                FeatureClass fc = null;
                try
                {
                    // A history click reuses the history feature's class and passes the class name
                    // with a leading underscore and the feature's FID. The plain "new" item below
                    // passes "0" instead of an FID.
                    if (args is FeatureContainerHistoryMenuItemEventArgs newStructureFromHistory)
                    {
                        fc = newStructureFromHistory.HistoryItem.Feature.FeatureClass;

                        // A true result means the external command took over, so no digitizing
                        // happens here.
                        if (
                            document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure",
                                "_" + newStructureFromHistory.HistoryItem.Feature.FeatureClass.Name,
                                newStructureFromHistory.HistoryItem.Feature.FID.ToString()))
                        {
                            return;
                        }

                        // The history feature is passed on so its values are applied to each
                        // digitized structure. Continuous creation follows the user's settings.
                        DigitizeNewFeature<IStructuralNode>(fc, newStructureFromHistory.FeatureContainer, newStructureFromHistory.HistoryItem.Feature, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
                    }
                    else if (args is FeatureContainerNewMenuItemEventArgs newStructure)
                    {
                        fc = newStructure.FeatureClass;

                        if (document.ApplicationObject.SendTBCommand(true, "_ELCreateStructure",
                            "_" + newStructure.FeatureClass.Name, "0"))
                        {
                            return;
                        }

                        DigitizeNewFeature<IStructuralNode>(fc, newStructure.FeatureContainer, null, electricHelper.DisplayFormForNewFeatures, electricHelper.ElectricSettings.ContinuousCreate);
                    }
                }
                catch (ElectricException electricException)
                {
                    ShowException(electricException);
                }
                catch (NotSupportedException notSupportedException)
                {
                    string message = notSupportedException.Message;
                    if (fc != null)
                    {
                        message = string.Format(Resources.FeatureClassNotSupportedAsNewStructure,
                            fc.Caption);
                    }

                    electricHelper.ShowMessageToUser(message, true, true);
                }
            }
        }

        /// <summary>
        /// Digitizes one feature of the class or, with digitizeNewUntilAbort, keeps digitizing
        /// until the prompt yields null. It returns every item created, which may be none. Each
        /// item gets the history feature's values if one is given and is added to the container if
        /// one is given.
        /// </summary>
        public GeometryFeatureItemCollection<T> DigitizeNewFeature<T> ([NotNull]FeatureClass featureClass, [CanBeNull] IFeatureContainer featureContainer, 
            [CanBeNull] Feature historyFeatureOrNull, bool showForm, bool digitizeNewUntilAbort)
            where T: class, IGeometryFeatureItem
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException(nameof(featureClass));
            }
            // A history feature of another class is rejected before any prompt is shown.
            if (historyFeatureOrNull != null && !featureClass.Equals(historyFeatureOrNull.FeatureClass))
            {
                throw new ArgumentException("FeatureClass does not match from historyFeatureOrNull");
            }
            
            var promptPart = string.Format(Resources.DigitizePrompt, featureClass.Caption);

            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, promptPart))
            {
                // The result collection is tied to the class's connection, so the FIDs it returns
                // belong to that connection.
                var result = new GeometryFeatureItemCollection<T>(featureClass.Connection);

                do
                {
                    // Each feature gets its own draw burst, so it appears on the map before the
                    // next prompt.
                    using (document.Map.InitiateDrawBurst())
                    {
                        var fe = FeatureItemFetcher.DigitizeFeatureItem<T>(document, featureClass.Name, promptPart);

                        if (fe == null)
                        {
                            // Ending the loop keeps the features already digitized; cancelling the
                            // first prompt returns an empty collection.
                            break;
                        }

                        if (historyFeatureOrNull != null)
                        {
                            electricHelper.ApplyHistoryFeature(fe, historyFeatureOrNull, true);
                        }

                        if (featureContainer != null)
                        {
                            // Items are added to the container one at a time as they are made, not
                            // in a batch at the end.
                            electricHelper.AddFeaturesToContainer(featureContainer, new[] { fe }, false);
                        }

                        result.Add(fe);
                    }
                } while (digitizeNewUntilAbort);

                // The form opens once for all new FIDs, and only if at least one feature was
                // created.
                if (showForm && result.Count > 0)
                {
                    var activeForm = document.Dialogs.Item(featureClass);
                    activeForm.Show(result.GetFIDs().ToArray());
                }

                return result;
            }
        }

        /// <summary>
        /// The same method serves both the history click and the plain "new" menu item of the Fiber
        /// container.
        /// </summary>
        [FeatureContainerHistoryClickedHandler("CreateNew", "FunctionNameNewFiber", "Fiber", GroupName = "10New", HideIfMapNotAvailable = true),
         FeatureContainerNewMenuItem("CreateNew", "FunctionNameNewFiber", "Fiber", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", HideIfMapNotAvailable = true)]
        protected void CreateNew_Fiber(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateFiber))
            {
                // A history click passes the history feature's FID to the command; the plain "new"
                // item passes "0" and no history feature.
                if (args is FeatureContainerHistoryMenuItemEventArgs featureContainerHistoryMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateFiber",
                        featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature.FID.ToString()))
                    {
                        return;
                    }

                    CreateFiber(featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature);
                }
                else if (args is FeatureContainerNewMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateFiber", "0"))
                    {
                        return;
                    }

                    CreateFiber(null);
                }
                else
                {
                    // Any other argument type throws while the command scope is still open, and
                    // the scope is disposed as the exception leaves the using block.
                    throw new NotSupportedException($"{args.GetType()} is not supported");
                }
            }
        }

        /// <summary>
        /// Asks how many fibers to make, finds the conductor they belong to, then inserts that many
        /// fibers linked to its FID and adds each one to the Fiber container. The conductor comes
        /// from the history fiber, the one conductor selected in the Conductor container, or a map
        /// pick.
        /// </summary>
        internal void CreateFiber([CanBeNull]Feature historyFeatureOrNull)
        {
            try
            {
                // This check is inside the try, so the finally block still clears highlights after
                // an early return.
                if (!electricHelper.CheckActionStartConditions(false))
                {
                    return;
                }

                IConductor selectedConductor = null;

                int numberOfFibers;
                var electricSettings = electricHelper.ElectricSettings;
                // Loops until the user enters a positive whole number or leaves the prompt.
                while (true)
                {
                    // The prompt defaults to the count used last time.
                    var promptOptions = new MapPromptDoubleOptions(Properties.Resources.NumberOfFibersToCreate, electricSettings.LastNumberOfFibers);
                    var promptResult = document.Map.GetNumber(promptOptions);

                    // Any status other than OK, not just Cancel, ends the action without creating
                    // anything.
                    if (promptResult.Status != MapPromptStatus.OK)
                    {
                        return;
                    }

                    // Values such as 0 or -2 show an error, and the prompt repeats.
                    if (promptResult.Value.Value <= 0)
                    {
                        electricHelper.ShowMessageToUser(Resources.ErrorMSG_ValueMustBeGreaterThan0,
                            true, false);
                        continue;
                    }

                    // The cast drops the fraction, so a nonzero difference shows the input was not
                    // whole. For 3.5 the cast gives 3 and the difference is 0.5, so the input is
                    // rejected; 4.0 gives 4 and is accepted.
                    var number = (int)promptResult.Value.Value;
                    if (number - promptResult.Value.Value != 0)
                    {
                        electricHelper.ShowMessageToUser(
                            Resources.ErrorMSG_ValueIsNotAnInteger, true, false);
                        continue;
                    }

                    numberOfFibers = number;
                    break;
                }
                // The count is stored only after a valid entry, so an invalid entry or a cancel
                // leaves the previous default in place.
                electricSettings.LastNumberOfFibers = numberOfFibers;

                // With a history feature, the conductor selection in the container is ignored and
                // the history fiber's conductor is used. If that fiber has no ConductorFID,
                // nothing is created.
                if(historyFeatureOrNull != null)
                {
                    IFiber history = electricHelper.FeatureItemFetcher.GetFeatureItem<IFiber>(historyFeatureOrNull);
                    if (history.ConductorFID.HasValue)
                    {
                        selectedConductor = history.GetConductor();
                    }
                }
                else
                {
                    // gets conductor for selected features
                    IFeatureContainer conductorContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
                    ICollection<Feature> selectedConductors = conductorContainer.GetSelectedFeatures();

                    // No selection leads to a map pick; exactly one selected conductor is used
                    // directly; more than one shows a message and stops.
                    switch (selectedConductors.Count)
                    {
                        case 0:
                        {
                            // The map pick accepts the conductor geometry class and the
                            // cross-section conductor class.
                            List<FeatureClass> supportedConductors = new List<FeatureClass>();
                            supportedConductors.Add(API.Conductor.GetGeometryFeatureClass(document.Connection));
                            supportedConductors.Add(document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR"));
                            
                            var conductorPrompt = Properties.Resources.SelectConductorForNewFibers;
                            var fcPromptResult = electricHelper.SelectFeatureFromMap(supportedConductors, null, conductorPrompt);
                            
                            // A map pick that yields no feature ends the action.
                            if (fcPromptResult.Feature == null)
                            {
                                return;
                            }

                            var selectedFeature = fcPromptResult.Feature.GetFeatureItem(electricHelper.FeatureItemFetcher);
                            
                            // A cross-section conductor is resolved to its conductor. A feature of
                            // neither kind leaves selectedConductor null, and the check below
                            // stops the action.
                            if (selectedFeature is IConductor)
                            {
                                selectedConductor = electricHelper.FeatureItemFetcher.GetFeatureItem<IConductor>(fcPromptResult.Feature);
                            }
                            else if (selectedFeature is CrossSectionConductor)
                            {
                                CrossSectionConductor cs = new CrossSectionConductor(fcPromptResult.Feature);
                                selectedConductor = cs.GetConductor();
                            }
                            break;
                        }
                        case 1:
                        {
                            // ICollection has no indexer, so the single element is read through an
                            // enumerator.
                            var enumerator = selectedConductors.GetEnumerator();
                            enumerator.MoveNext();
                            selectedConductor = electricHelper.FeatureItemFetcher.GetFeatureItem<IConductor>(enumerator.Current);
                            break;
                        }
                        default:
                            electricHelper.ShowMessageToUser(Resources.TooManyConductorsSelectedInContainer, true, false);
                            return;
                    }
                }

                // Catches every path above that did not produce a conductor, including a
                // cross-section conductor that has none.
                if (selectedConductor == null)
                {
                    return;
                }

                // The conductor stays highlighted while the fibers are created; the finally block
                // clears it.
                electricHelper.HighlightFeatures(new[] {selectedConductor}, true);

                var fiberContainer = electricHelper.ElectricExplorer.Containers["Fiber"];

                // The first class of the Fiber container decides which form shows the new fibers.
                var fiberFC = fiberContainer.FeatureClasses[0];

                List<long> createdFIDs = new List<long>();
                using (document.Map.InitiateDrawBurst())
                {
                    // Each fiber is linked to the conductor and inserted before it is added to the
                    // container. Its FID is read only after Insert.
                    for (int i = 0; i < numberOfFibers; i++)
                    {
                        IFiber newFiber = electricHelper.FeatureItemFetcher.CreateNew<IFiber>();
                        newFiber.ConductorFID = selectedConductor.FID;

                        // History values are applied only when the history feature has the same
                        // class as the new fiber.
                        if (historyFeatureOrNull != null && 
                            historyFeatureOrNull.FeatureClass == newFiber.FeatureClass)
                        {
                            electricHelper.ApplyHistoryFeature(newFiber, historyFeatureOrNull, false);
                        }

                        newFiber.Insert();

                        electricHelper.AddFeaturesToContainer(fiberContainer, new [] { newFiber }, false);

                        createdFIDs.Add(newFiber.FID);
                    }
                }

                // All created FIDs are shown together in one form.
                if (electricHelper.DisplayFormForNewFeatures && numberOfFibers > 0)
                {
                    var activeForm = document.Dialogs.Item(fiberFC);
                    activeForm.Show(createdFIDs.ToArray());
                }
            }
            catch (ElectricException exception)
            {
                // Only ElectricException is shown to the user; other exceptions propagate after
                // the finally block runs.
                ShowException(exception);
            }
            finally
            {
                electricHelper.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Uses the same dispatch as the fiber handler, with the "_ELCreateCircuitFromSelection"
        /// command: the history FID or "0" is sent, and the method runs locally if the command
        /// returns false.
        /// </summary>
        [UsedImplicitly]
        [FeatureContainerHistoryClickedHandler("CreateNew", "FunctionNameNewCircuit", "Circuit", GroupName = "10New", IconName = "NewCircuit", HideIfMapNotAvailable = true),
         FeatureContainerNewMenuItem("CreateNew", "FunctionNameNewCircuit", "Circuit", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", IconName = "NewCircuit", HideIfMapNotAvailable = true)]
        protected void CreateNew_Circuit(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateCircuit))
            {
                if (args is FeatureContainerHistoryMenuItemEventArgs featureContainerHistoryMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateCircuitFromSelection",
                        featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature.FID.ToString()))
                    {
                        return;
                    }

                    CreateCircuitFromSelection(featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature);
                }
                else if (args is FeatureContainerNewMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateCircuitFromSelection", "0"))
                    {
                        return;
                    }

                    CreateCircuitFromSelection(null);
                }
                else
                {
                    throw new NotSupportedException($"{args.GetType()} is not supported");
                }
            }
        }

        /// <summary>
        /// Collects electric features for a new circuit and hands them to AddItemsToCircuit. The
        /// features come from the Conductor and Devices container selections when a selection is
        /// visible, and from a map selection otherwise. The resulting circuit is added to the
        /// Circuit container.
        /// </summary>
        internal void CreateCircuitFromSelection([CanBeNull] Feature historyFeatureOrNull)
        {
            try
            {
                if (!electricHelper.CheckActionStartConditions(false))
                {
                    return;
                }

                IFeatureContainer conductorContainer = electricHelper.ElectricExplorer.Containers["Conductor"];
                ICollection<Feature> selectedConductors = conductorContainer.GetSelectedFeatures();

                IFeatureContainer deviceContainer = electricHelper.ElectricExplorer.Containers["Devices"];
                ICollection<Feature> selectedDevices = deviceContainer.GetSelectedFeatures();

                using (document.Map.InitiateDrawBurst())
                {
                    var electricFeatures = new List<IElectricFeature>();

                    // A container counts as visible only when it is both visible and expanded.
                    var isDevicesContainerVisible =
                        deviceContainer.Visible && deviceContainer.Expanded;
                    var isConductorsContainerVisible =
                        conductorContainer.Visible && conductorContainer.Expanded;

                    // If either container has a visible selection, the selections of both
                    // containers are used. For example, with two conductors selected in an
                    // expanded Conductor container and one device selected in a collapsed Devices
                    // container, all three features go into the circuit.
                    if (
                        (selectedConductors.Count != 0 &&
                         isConductorsContainerVisible) ||
                        (selectedDevices.Count != 0 &&
                         isDevicesContainerVisible))
                    {
                        //if the user selected features in the container then use the selected devices in the container for the new circuit
                        electricHelper.ShowMessageToUser(
                            Properties.Resources.CLI_Message_UseSelectedElectricFeaturesInElectricExplorerToCreate,
                            false);

                        electricFeatures.AddRange(
                            selectedConductors.GetFeatureItems<IElectricFeature>(FeatureItemFetcher));

                        electricFeatures.AddRange(selectedDevices.GetFeatureItems<IElectricFeature>(FeatureItemFetcher));
                    }
                    else
                    {
                        // A selection that exists only in hidden or collapsed containers is
                        // ignored after an explanatory message, and the user picks on the map
                        // instead.
                        if ((selectedConductors.Count != 0 &&
                             isConductorsContainerVisible == false) ||
                            (selectedDevices.Count != 0 &&
                             isDevicesContainerVisible == false))
                        {
                            //if the user has selected features but they are not in the electric explorer or the selected container is not visible then show a message that they must select from the map
                            electricHelper.ShowMessageToUser(
                                Properties.Resources.CLI_Prompt_ElectricFeaturesAreSelectedInTheElectricExplorerBut,
                                false);
                        }

                        //prompt the user to select a Device and Conductor
                        List<FeatureClass> classes = new List<FeatureClass>();
                        // The map selection accepts conductors, cross-section conductors and every
                        // device class.
                        classes.Add(document.Connection.FeatureClasses.Get("EL_CONDUCTOR"));
                        classes.Add(
                            document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR"));
                        classes.AddRange(API.Device.GetDeviceFeatureClasses(document.Connection));

                        var electricFeaturesPromptText = Properties.Resources.SelectConductorsDevicesForNewCircuit;
                        MapPromptFeatureListResult promptResult =
                            electricHelper.SelectFeaturesFromMap(classes, null, electricFeaturesPromptText);

                        // Only Cancel stops here; an empty selection continues with an empty list
                        // into AddItemsToCircuit.
                        if (promptResult.Status == MapPromptStatus.Cancel)
                        {
                            return;
                        }

                        if (promptResult.FeatureList.Count != 0)
                        {
                            FeatureItemCollection<IFeatureItem> scannedFeatures =
                                promptResult.FeatureList.GetFeatureItems(electricHelper.FeatureItemFetcher);

                            foreach (var featureItem in scannedFeatures)
                            {
                                IElectricFeature electricFeature;
                                // A cross-section conductor is replaced by its conductor. If it
                                // has none, a message names its FID and the item is skipped, while
                                // the other items are kept.
                                if (featureItem is CrossSectionConductor crossSectionConductor)
                                {
                                    electricFeature = crossSectionConductor.GetConductor();
                                    if (electricFeature == null)
                                    {
                                        electricHelper.ShowMessageToUser(
                                            string.Format(
                                                Resources.errorMsg_InvalidCsConductor,
                                                featureItem.FID), true, false);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Every other item is cast directly, so the classes offered in
                                    // the prompt must all yield electric features.
                                    electricFeature = (IElectricFeature) featureItem;
                                }

                                electricFeatures.Add(electricFeature);
                            }
                        }
                    }
                    
                    // A null result from AddItemsToCircuit ends the action without touching the
                    // Circuit container or opening a form.
                    var newCircuit = AddItemsToCircuit(electricFeatures, null, historyFeatureOrNull);
                    if (newCircuit == null)
                    {
                        return;
                    }

                    // The new circuit is added to the Circuit container and, when the setting is
                    // on, shown in its class's form by its FID.
                    var circuitContainer = electricHelper.ElectricExplorer.Containers["Circuit"];
                    electricHelper.AddFeaturesToContainer(circuitContainer, new[] { newCircuit }, false);
                    if (electricHelper.DisplayFormForNewFeatures)
                    {
                        var activeForm = document.Dialogs.Item(newCircuit.FeatureClass);
                        activeForm.Show(new[] { newCircuit.Feature.FID });
                    }
                }
            }
            catch (ElectricException exception)
            {
                // Only ElectricException is shown to the user; the finally block clears highlights
                // on every exit.
                ShowException(exception);
            }
            finally
            {
                electricHelper.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Follows the same dispatch with the "_ELCreateCircuitFromTrace" command and the
        /// create-circuit command caption, calling CreateCircuitFromTrace when the command returns
        /// false.
        /// </summary>
        [UsedImplicitly]
        [FeatureContainerHistoryClickedHandler("CreateNewFromTrace", "FunctionNameCircuitFromTrace", "Circuit", GroupName = "10New", IconName = "CircuitFromTrace", HideIfMapNotAvailable = true),
         FeatureContainerNewMenuItem("CreateNewFromTrace", "FunctionNameCircuitFromTrace", "Circuit", TBGridViewContextMenuItemState.AlwaysEnabled, GroupName = "10New", IconName = "CircuitFromTrace", HideIfMapNotAvailable = true)]
        protected void CreateNew_CircuitFromTrace(object sender, MenuItemEventArgs args)
        {
            ElectricMenuEventArgs eventArgs = new ElectricMenuEventArgs(args);
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateCircuit))
            {
                if (args is FeatureContainerHistoryMenuItemEventArgs featureContainerHistoryMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateCircuitFromTrace",
                        featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature.FID.ToString()))
                    {
                        return;
                    }

                    CreateCircuitFromTrace(featureContainerHistoryMenuItemEventArgs.HistoryItem.Feature);
                }
                else if (args is FeatureContainerNewMenuItemEventArgs)
                {
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCreateCircuitFromTrace", "0"))
                    {
                        return;
                    }

                    CreateCircuitFromTrace(null);
                }
                else
                {
                    throw new NotSupportedException($"{args.GetType()} is not supported");
                }
            }
        }
    }
}
