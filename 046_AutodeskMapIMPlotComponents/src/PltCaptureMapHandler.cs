using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Forms;
using Autodesk.Map.IM.Data.UnitSupport;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Display.GraphicsGeneration;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Components.Properties;
using System.Globalization;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.Project;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Graphic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Coordinates the sequence of operations while running the capturing process from beginning to end. The capturing of plot map <see cref="IPlotTemplate"/> 
    /// is not a linear process but requires the user to go back and forth between the capturing step and the island creation step.
    /// </summary>
    public class PltCaptureMapHandler
    {
        /// <summary>
        /// True if all maps of a template are captured.
        /// </summary>
        private bool isTemplateCapturing;

        /// <summary>
        /// Counts UiContentChanged events received while HandleSaveSettingsChanged is already
        /// rebuilding the footer. It is 0 whenever no rebuild is running.
        /// </summary>
        private int applyingSaveSettingsCount;

        private IPlotBase plotBase;

        /// <summary>
        /// The <see cref="PltIslandTeltaTro"/> object that has been recorded by the operator and can now be accessed externally.
        /// </summary>
        private PltIslandTeltaTro recordedIslandTeltaTro;

        private IPlotConnection plotConnection;

        /// <summary>
        /// Set only in own-form mode. It is disposed and cleared when capturing finishes or fails.
        /// </summary>
        private PltOperationRegistrator activeRegistrator;

        private PltMainFormController mainController;

        /// <summary>
        /// When true, mainController belongs to the caller and is not disposed in
        /// HandleControllerFinished.
        /// </summary>
        private bool isRunningAttached;

        /// <summary>
        /// Set once capturing gets past VerifyCapturingPrerequisites. A second RunCapturing throws,
        /// and Detach requires it to be set.
        /// </summary>
        private bool doCaptureCalled;

        /// <summary>
        /// Read by the island form's event handlers to revalidate the accept button.
        /// </summary>
        private PltCreateIslandMapHandler activeIslandMapCreationHandler;

        /// <summary>
        /// Convenience method, creating a new instance of <see cref="BlockedOperations"/> based on which properties (<see cref="CaptureDefinitions"/>) are set for 
        /// a specific map on how it has been captured before. Maybe only certain aspects of a plottable thing shall be re-captured, this method
        /// makes such scenarios accessible from business logic code in the UI level.
        /// </summary>
        public static BlockedOperations CreateFromIPlotMap(IPlotMap plotMap)
        {
            if (null == plotMap)
                throw new ArgumentNullException("plotMap");

            // Each aspect already captured on the map blocks its own modification. For example, a
            // map with captured orientation and scale yields ModifyingRotation | ModifyingScale =
            // 5.
            BlockedOperations operations = BlockedOperations.None;
            if(plotMap.IsCaptureDefined(CaptureDefinitions.DisplayModel))
                operations |= BlockedOperations.ModifyingDisplayModel;
            if(plotMap.IsCaptureDefined(CaptureDefinitions.WorldOrientation))
                operations |= BlockedOperations.ModifyingRotation;
            if(plotMap.IsCaptureDefined(CaptureDefinitions.WorldInsertionPoint))
                operations |= BlockedOperations.ModifyingInsertionPoint;
            if(plotMap.IsCaptureDefined(CaptureDefinitions.WorldScale))
                operations |= BlockedOperations.ModifyingScale;
            return operations;
        }

        /// <summary>
        /// Defines which parts of a modification to a <see cref="IPlotMap"/> object shall not be allowed. This is solely for
        /// cases where saved template containing map containers shall be captured again. By default, each value is set
        /// to <see cref="BlockedOperations.None"/>, but when using <see cref="CreateFromIPlotMap"/> the properties of a
        /// <see cref="IPlotMap"/> objects are evaluated and appropriate operations are disabled, for example the properties
        /// <see cref="IPlotMap.WorldOrientation"/> has been captured before, each further capture of the very same aspect of the
        /// map makes no sense so you may want to disable capturing world orientation in such cases. 
        /// </summary>
        [Flags]
        public enum BlockedOperations : long
        {
            /// <summary>
            /// All capturing properties are enabled.
            /// </summary>
            None = 0,

            /// <summary>
            /// If <see cref="IPlotMap.PaperToWorldScale"/> has been set before, further modifying the scale is prohibited.
            /// </summary>
            ModifyingScale = 1,

            /// <summary>
            /// If <see cref="IPlotMap.WorldInsertionPoint"/> has already been set, you can additionally disable modifying
            /// this property, preventing translating the map.
            /// </summary>
            ModifyingInsertionPoint = 2,

            /// <summary>
            /// If <see cref="IPlotMap.WorldOrientation"/>, you can additionally disable modifying this property, preventing
            /// turning the map. To do so, set this flag.
            /// </summary>
            ModifyingRotation = 4,

            /// <summary>
            /// If <see cref="IPlotMap.DisplayModel"/> has already been set, you can additionally disable modifying
            /// this property.
            /// </summary>
            ModifyingDisplayModel = 8,

            /// <summary>
            /// No operation is allowed and so additional control is disabled.
            /// </summary>
            All = ModifyingScale | ModifyingInsertionPoint | ModifyingRotation | ModifyingDisplayModel 
        }

        /// <summary>
        /// Raised when the capturing has been canceled by the operator.
        /// </summary>
        public event EventHandler CapturingCanceled;

        protected virtual void OnCapturingCanceled(EventArgs eventArgs)
        {
            if (null != CapturingCanceled)
            {
                CapturingCanceled(this, eventArgs);
            }
        }

        /// <summary>
        /// Raised when the capturing has been finished and the map has been re-captured.
        /// </summary>
        public event EventHandler<MapCapturedEventArgs> CapturingDone;

        protected virtual void OnCapturingDone(MapCapturedEventArgs eventArgs)
        {
            if (null != CapturingDone)
            {
                CapturingDone(this, eventArgs);
            }
        }

        /// <summary>
        /// Raised when a new map capture has been stored.
        /// </summary>
        public event EventHandler<MapCaptureStoredEventArgs> CapturingStored;

        protected virtual void OnCapturingStored(MapCaptureStoredEventArgs eventArgs)
        {
            if (null != CapturingStored)
            {
                CapturingStored(this, eventArgs);
            }
        }

        /// <summary>
        /// Creates a capturing handler, allowing to do everything necessary for displaying a non-linear user interface allowing the user
        /// to edit the capturing properties of a <see cref="IPlotMap"/> object. To run the recapturing phase, call the method
        /// <see cref="RunCapturing()"/>, which requires <see cref="RequiresCapturing"/> to be true.
        /// </summary>
        /// <param name="plotMap">The <see cref="IPlotMap"/> you want to recapture.</param>
        public PltCaptureMapHandler(IPlotMap plotMap)
            : this(null == plotMap ? null : plotMap.Parent, null == plotMap ? null : new IPlotMap[] { plotMap })
        {
        }

        /// <summary>
        /// Creates a capturing handler, allowing to do everything necessary for displaying a non-linear user interface,
        /// allowing the user to edit the capturing properties of all <see cref="IPlotMap"/>s associated to an
        /// <see cref="IPlotTemplate"/> object. To run the recapturing phase, call the method
        /// <see cref="RunCapturing()"/>, which requires <see cref="RequiresCapturing"/> to be true.
        /// </summary>
        /// <param name="plotBase">The <see cref="IPlotBase"/> whose <see cref="IPlotMap"/>s you want to recapture.</param>
        public PltCaptureMapHandler(IPlotTemplate plotBase)
            : this(plotBase, plotBase.GetMaps(0, false))
        {
            // Set after the private constructor has built toCapture. Only this constructor enables
            // next/back navigation and footer rebuilding.
            isTemplateCapturing = true;
        }

        /// <summary>
        /// The key is the plot map to be recaptured and the value is the capture parameters.
        /// </summary>
        private List<KeyValuePair<IPlotMap, PlotCaptureInfo>> toCapture = new List<KeyValuePair<IPlotMap, PlotCaptureInfo>>();

        /// <summary>
        /// Keeps track of the index of the currently displayed map capturing information.
        /// </summary>
        private int currentCaptureIndex = int.MinValue;

        /// <summary>
        /// Creates a capturing handler for the given maps.
        /// </summary>
        /// <param name="plotBase">For the base of all PLT objects: either a template or a saved plot.</param>
        /// <param name="toCaptureArg">The maps for which we need to re-capture the paper to world relation.</param>
        private PltCaptureMapHandler(IPlotBase plotBase, IEnumerable<IPlotMap> toCaptureArg)
        {
            if (null == plotBase)
                throw new ArgumentNullException("plotBase");

            UnrotateDwg = true;
            UpdateUcs = true;
            RefreshAfterCapture = true;
            ZoomTo = true;
            BlockedOperationsSettings = BlockedOperations.None;
            StartCaptureInPlotDwg = false;

            this.plotBase = plotBase;
            plotConnection = plotBase.Connection;

            // Checked before any map is read from the connection.
            if (!plotConnection.Valid)
                throw new ConnectionInvalidatedException();

            // The order of the maps given here is the order of navigation. Entry 0 also decides
            // the drawing's projection, is the map stored by SaveCapture, and is the one used for
            // island settings. An empty sequence leaves RequiresCapturing false, and RunCapturing
            // then throws.
            foreach (IPlotMap plotMap in toCaptureArg)
            {
                PlotCaptureInfo captureInfo = new PlotCaptureInfo(plotMap, plotMap.GetPlotMapLengthUnit());
                toCapture.Add(new KeyValuePair<IPlotMap, PlotCaptureInfo>(plotMap, captureInfo)); 
            }
        }

        /// <summary>
        /// If <c>true</c>, the capturing is done in the plot drawing instead of a newly opened drawing. Defaults to <c>false</c>.
        /// </summary>
        public bool StartCaptureInPlotDwg { get; set; }

        public bool UnrotateDwg { get; set; }

        public bool UpdateUcs { get; set; }

        public bool RefreshAfterCapture { get; set; }

        public bool ZoomTo { get; set; }

        /// <summary>
        /// Defines restrictions to the capturing process of a plot map <see cref="IPlotTemplate"/> previously done.
        /// Pay attention that this is not merely a recapturing, it doesn't make sense to capture an
        /// already captured plot map without changing its bounds, scale or display model. Instead use this property
        /// to disable certain aspects of the capturing for each <see cref="IPlotMap"/> bound to an <see cref="IPlotTemplate"/>.
        /// </summary>
        public BlockedOperations BlockedOperationsSettings { get; set; }

        /// <summary>
        /// Returns true if there's at least one map available that can be captured.
        /// </summary>
        public bool RequiresCapturing
        {
            get { return 0 != toCapture.Count; }
        }

        /// <summary>
        /// Returns a copy of the list of all maps to capture, each with its capture information.
        /// </summary>
        /// <returns>Recorded capture information.</returns>
        public IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> RecordedCaptures
        {
            get
            {
                // A new list is returned, so callers cannot add, remove or reorder the handler's
                // entries.
                return new List<KeyValuePair<IPlotMap, PlotCaptureInfo>>(toCapture);
            }
        }

        /// <summary>
        /// If non-null, an island map has been set up and its island map information is available.
        /// </summary>
        public PltIslandTeltaTro RecordedIslandTeltaTro
        {
            get { return recordedIslandTeltaTro; }
        }

        /// <summary>
        /// Requires less knowledge how to handle foreign application's main forms, because this method displays its own form.
        /// </summary>
        public void RunCapturing()
        {
            RunCapturing(false);
        }

        /// <summary>
        /// Runs the capturing either in its own form or attached to the current <see cref="PltMainFormController"/>.
        /// Attaching is not possible if <see cref="PltMainFormController.Current"/> returns null.
        /// </summary>
        /// <param name="attachToCurrentMainController">Specify if you want to use the default method or embed the operation.</param>
        public void RunCapturing(bool attachToCurrentMainController)
        {
            DoCaptureInternal(attachToCurrentMainController);
            if (null == mainController)
            {
                return;
            }

            string formerError = string.Empty;

            // This dereferences mainController, which DoCaptureInternal sets.
            IUiErrorProvider errorProvider = mainController.CaptureMapController.UiControl.DefaultErrorProvider;
            if (null != errorProvider)
            {
                // Remember the current error to avoid duplicates later.
                formerError = errorProvider.GetError() ?? string.Empty;
            }

            if (attachToCurrentMainController)
            {
                PltFooterController footerController = mainController.FooterController;
                // In attached mode with an inactive footer, the footer is not rebuilt and errors
                // are not merged.
                if (!footerController.Active)
                {
                    return;
                }

                // In embedded mode you gain control back over the UI, re-initialize footers if required.
                InitializeFooterPanels();

                errorProvider = mainController.CaptureMapController.UiControl.DefaultErrorProvider;

                // And finally append errors from the footer panel that may have applied due to the current settings.
                if (null != errorProvider)
                {
                    string currentError = errorProvider.GetError();
                    if (!string.IsNullOrEmpty(currentError))
                    {
                        if (!string.IsNullOrEmpty(formerError))
                        {
                            // Former errors are separated by blank lines. appendError becomes true
                            // when the current error is already one of them, and then nothing is
                            // appended. For example, former "A\n\nB" with current "B" stays
                            // "A\n\nB", while current "C" gives "A\n\nB\n\nC".
                            string[] errors = formerError.Split(new string[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
                            if (null != errors)
                            {
                                bool appendError = false;
                                foreach (string error in errors)
                                {
                                    if (0 == string.CompareOrdinal(error, currentError))
                                    {
                                        appendError = true;
                                        break;
                                    }
                                }

                                if (!appendError)
                                {
                                    formerError = formerError + "\n\n" + currentError;
                                }
                            }
                            else
                            {
                                formerError = currentError;
                            }
                        }
                        else
                        {
                            formerError = currentError;
                        }
                    }

                    // The merged text is written back even when the current error is empty, so the
                    // former error is shown again.
                    errorProvider.ShowError(formerError);

                    return;
                }
            }
            else
            {
                // In the own form, associate the help topic.
                mainController.FooterController.HelpContextId = Resources.help_PltCaptureMapSettingsForm;
            }
        }

        /// <summary>
        /// Returns true if there is a next map to capture.
        /// </summary>
        public bool HasNextCapture()
        {
            if (!isTemplateCapturing)
            {
                throw new InvalidOperationException("Cannot forward to the next map place holder if not in 'template capturing mode'");
            }
            if (int.MinValue == currentCaptureIndex)
            {
                throw new InvalidOperationException();
            }

            // For example, with three maps, index 2 is the last one and returns false.
            return currentCaptureIndex < toCapture.Count - 1;
        }

        /// <summary>
        /// Returns true if there is a previous map to capture.
        /// </summary>
        public bool HasPreviousCapture()
        {
            if (!isTemplateCapturing)
            {
                throw new InvalidOperationException("Cannot move back to the previous map place holder if not in 'template capturing mode'");
            }
            if (int.MinValue == currentCaptureIndex)
            {
                throw new InvalidOperationException();
            }

            return currentCaptureIndex > 0;
        }

        /// <summary>
        /// Navigate to the next map if there is one and the current input is valid; otherwise only the footer
        /// buttons are refreshed.
        /// </summary>
        public void TryMoveToNextCapture()
        {
            bool hasNext = HasNextCapture();

            // Only moving forward validates the current input. Moving back never validates.
            if (hasNext && mainController.CaptureMapController.Validate(true))
            {
                SetPlotMap(currentCaptureIndex + 1);
            }
            else
            {
                InitializeFooterPanels();
            }
        }

        public void TryMovePreviousCapture()
        {
            bool hasNext = HasPreviousCapture();

            if (hasNext)
            {
                SetPlotMap(currentCaptureIndex - 1);
            }
            else
            {
                InitializeFooterPanels();
            }
        }

        /// <summary>
        /// Detaches the capturing handler from the events of the main controller.
        /// </summary>
        /// <exception cref="InvalidOperationException">The handler is not in template capturing mode or the capturing hasn't been started.</exception>
        public void Detach()
        {
            if (!isTemplateCapturing)
            {
                throw new InvalidOperationException();
            }

            if (!doCaptureCalled)
            {
                throw new InvalidOperationException();
            }

            AttachEvents(false);
        }

        #region PRIVATE METHODS

        /// <summary>
        /// Verifies all prerequisites by the environment.
        /// </summary>
        /// <exception cref="InvalidOperationException">The capturing is already running or this capturing handler is not configured to 'do' any capturing.</exception>
        /// <exception cref="NotInApplicationContextException">This method can only be called in AutoCAD application context,
        /// so can be called in AutoCAD content within ObjectARX.</exception>
        /// <exception cref="ApplicationNotQuiescentException">The application is not quiescent, so capturing isn't possible currently.</exception>
        private void DoCaptureInternal(bool attachToCurrentMainController)
        {
            PltMainFormController controller;
            // Verification runs before doCaptureCalled is set. A call rejected here therefore
            // leaves the handler able to try again, but any call that gets past this point makes
            // later calls throw.
            this.VerifyCapturingPrerequisites(attachToCurrentMainController, out controller);

            doCaptureCalled = true;
            isRunningAttached = attachToCurrentMainController;
            try
            {
                //
                // 1. Ensure the current application context is fulfilling all criteria to run the capturing
                //

                if (!attachToCurrentMainController)
                {
                    // A registrator is created only in own-form mode. If the operation cannot be
                    // initiated, CapturingCanceled is raised, and the registrator is disposed even
                    // if a subscriber throws. The method then returns without creating
                    // mainController.
                    activeRegistrator = new PltOperationRegistrator(new PltOperationImpl(Resources.txt_CaptureMap));
                    bool initiated = activeRegistrator.InitiateOperation();
                    if (!initiated)
                    {
                        try
                        {
                            OnCapturingCanceled(new EventArgs());
                        }
                        finally
                        {
                            activeRegistrator.Dispose();
                            activeRegistrator = null;
                        }
                        return;
                    }
                }

                PltAutoCadConnector autoCad = PltAutoCadConnector.GetCurrent(plotConnection);
                PltPlotDwg plotDwg = autoCad.GetPlotDwg(plotBase);
                // The drawing is switched, or the UCS reset, only when the plot drawing is the
                // active document. Otherwise the current document is left as it is.
                if (null != plotDwg && plotDwg.AcadDocument == autoCad.ActiveDocument)
                {
                    //
                    // 2. Open either the original drawing or the plot dwg as specified
                    //

                    if (!StartCaptureInPlotDwg)
                    {
                        autoCad.OpenDocument();

                        // During capturing we have to ensure the documents spatial reference is predefined and the closest match
                        // to the plot map's display model spatial reference.
                        
                        // We can only rely on the first map that has been selected. In batch capturing mode, the spatial reference
                        // may change, i.e. each map can in fact have its own spatial reference, but only a single spatial reference
                        // can be applied to a drawing, so we accept this limitation and settle with it (the fallback is to set
                        // the standard coordinate system of the connection).
                        if (null != toCapture && toCapture.Count > 0)
                        {
                            IPlotMap currentMap = toCapture[0].Key;
                            string cs = string.Empty;
                            MeasuringUnit unit = MeasuringUnit.Unspecified;
                            IDisplayModelMap displayModel = PltApiUtils.LoadDisplayModelMap(currentMap);
                            if (null == displayModel || !PltApiUtils.GetCsInfoFromDisplayModelMap(displayModel, ref cs, ref unit))
                            {
                                ICsDescription defaultCs = plotConnection.Connection.DefaultCoordinateSystem;
                                if (null != defaultCs)
                                {
                                    cs = defaultCs.GetCoordinateSystemCode() ?? string.Empty;
                                }
                            }

                            // The projection is changed while the active document is locked. A
                            // failure here is swallowed and capturing continues without it.
                            using (new PltDocumentLocker(autoCad.ActiveDocument))
                            {
                                MapApplication app = HostMapApplicationServices.Application;
                                try
                                {
                                    ProjectModel project = app.ActiveProject;
                                    project.Projection = cs;
                                }
                                catch(MapException)
                                {
                                    // Ignore, because we can't really do anything about it. It's an optimization.
                                }
                                catch(InvalidOperationException)
                                {
                                    // Ignore, because we can't really do anything about it. It's an optimization.
                                }
                            }
                        }
                    }
                    else
                    {
                        // If we continue capturing in the original plot dwg, ensure that the related UCS is set back as well, as
                        // captured initially.
                        if (UnrotateDwg)
                        {
                            plotDwg.PlotUcsView = false;
                        }
                    }
                }

                //
                // 3. Now capture both the extensions and captured values
                //

                mainController = attachToCurrentMainController ? controller : PltMainFormController.Create(plotConnection);
                PltCaptureMapSettingsController captureController = mainController.CaptureMapController;

                //
                // 4. Handle all further global events
                //

                AttachEvents(true);

                //
                // 5. Open the UI either desktopized or embedded, because we need the additional UI components.
                //

                if (!attachToCurrentMainController)
                {
                    mainController.Title = Resources.txt_CaptureMapSettingsFormTitle;
                    mainController.ShowInAutoCad(DialogZones.SingleCapturingLayout);
                }
                else
                {
                    // In attached mode the form has already been shown
                    // (VerifyCapturingPrerequisites requires ShownCalled), so capturing is
                    // initiated directly.
                    InitiateCapturing();
                }
            }
            catch
            {
                // On failure the registrator is disposed and handlers are removed before
                // rethrowing. doCaptureCalled stays true, so this handler cannot be run again.
                try
                {
                    if (null != activeRegistrator)
                    {
                        activeRegistrator.Dispose();
                    }
                }
                finally
                {
                    activeRegistrator = null;

                    AttachEvents(false);
                }

                throw;
            }
        }

        /// <summary>
        /// Handles the "Save capture" button, and the others (if templated capturing is enabled).
        /// </summary>
        private void HandlerFooterButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            // Another subscriber has already processed this click.
            if (e.Handled)
            {
                return;
            }

            bool intercept = false;

            PltCaptureMapSettingsController controller = mainController.CaptureMapController;

            switch (mainController.CurrentLayout)
            {
                case DialogZones.SingleCapturingLayout:
                    // Button 1 is "Save capture", added in HandleMainControllerInitialized.
                    // HandleControllerFinished treats PersistentButtonId 1 as the save result.
                    bool saveCapture = 1 == e.BtnId;
                    if (saveCapture)
                    {
                        mainController.CloseForm(true);
                        intercept = true;
                    }
                    break;
                
                case DialogZones.TemplateCapturingLayout:
                    // Button IDs used here are 3 back, 4 next and 10 island settings. Clicks are
                    // ignored while the capture controller cannot become active.
                    if (mainController.CaptureMapController.CanSetActive(false))
                    {
                        switch (e.BtnId)
                        {
                            case 4: // the "next map" button
                                TryMoveToNextCapture();
                                break;
                            case 3: // the "prev map" button
                                TryMovePreviousCapture();
                                break;
                            case 10: // open island map settings form
                                RunIslandSettingsForm();
                                break;
                        }
                    }

                    // Every click in the template layout is marked handled, including IDs not
                    // listed and clicks ignored above.
                    intercept = true;
                    break;
            }

            if (intercept)
            {
                e.SetHandled();
            }
        }

        private void RunIslandSettingsForm()
        {
            // The current map's edits are written back before the main form is hidden, so they
            // survive the switch to the island form.
            WriteCurrentCaptureInfoToList();
            mainController.CaptureMapController.UiControl.DeactivateCapturing();
            
            try
            {
                mainController.HideForm(true);

                // True only when the whole list holds a single map, not when the current map is
                // the last of several. Only then does the island form show the save panel and the
                // save/plot buttons.
                bool isLastPlotMap = 1 == toCapture.Count;
                PltIslandMapSettingsForm islandMapSettingsForm = new PltIslandMapSettingsForm(toCapture[0].Key);

                // Position the island map creation form at the exact position of the template form
                islandMapSettingsForm.StartPosition = FormStartPosition.Manual;
                // The location is read from the main form after it has been hidden.
                islandMapSettingsForm.Location = mainController.Form.Location;
                
                activeIslandMapCreationHandler = new PltCreateIslandMapHandler(islandMapSettingsForm, false);
                activeIslandMapCreationHandler.AllowRunningOperation = true;
                activeIslandMapCreationHandler.QuiescentDocumentOnClose = true;
                activeIslandMapCreationHandler.SetIslandMapFinished += (object sender, PltIslandMapEventArgs eventArgs) => {
                    // NOTE: where possible and applicable, all activities from the original CaptureMapFormController object are
                    // considered to be persistent, so don't go back to zero. If changing the island map causes incorrect values,
                    // adjust the calling code.

                    PltCaptureMapSettingsController controller = mainController.CaptureMapController;

                    // context changed, ensure we re-activate the old UI
                    mainController.HideForm(false);

                    // Sync our buffered settings for save settings with the UI data inside the island map settings command,
                    // because we want to allow slide through the next and last map capture within a logical unit of operator activity.
                    mainController.SaveSettingsController.CurrentUiSettings = islandMapSettingsForm.SavePlotDefinitionControl.CurrentUiSettings;
                    mainController.AdditionalPlotInfoController.ReadFromControl(islandMapSettingsForm.AdditionalPlotInfoControl, (IPlotTemplate)plotBase);

                    // After the island form finishes, map 0 and its stored capture info are
                    // reloaded into the main UI. currentCaptureIndex is not changed.
                    controller.Load(toCapture[0].Key, toCapture[0].Value);
                    controller.UiControl.ActivateCapturing();

                    PltIslandTeltaTro islandTeltaTro = eventArgs.IslandTeltaTro;
                    if (null != islandTeltaTro)
                    {
                        // 4 continues to the next map. 5, 6 and 7 (plot, save and plot, save) are
                        // replayed on the main footer, so the save or plot is handled there. Other
                        // IDs only record nothing.
                        switch (islandMapSettingsForm.LastButtonId)
                        {
                            case 4:
                                recordedIslandTeltaTro = islandTeltaTro;
                                TryMoveToNextCapture();
                                break;
                            case 6:
                            case 7:
                            case 5:
                                recordedIslandTeltaTro = islandTeltaTro;
                                mainController.FooterController.PerformClick(islandMapSettingsForm.LastButtonId); // call recursively once again
                                break;
                        }
                    }
                    else
                    {
                        recordedIslandTeltaTro = null;
                        // int.MinValue as LastButtonId marks cancel in the island form. The cancel
                        // is forwarded to the main footer.
                        if (int.MinValue == islandMapSettingsForm.LastButtonId)
                        {
                            // cancel was pressed in the island map settings form
                            mainController.FooterController.PerformCancelClick();
                        }
                    }
                };

                // Override settings according to the current selection, which may be controlled manually as the operator has toggled
                // the option to create an island and he want's to use that setting instead.
                islandMapSettingsForm.SavePanelVisible = isLastPlotMap;
                if (isLastPlotMap)
                {
                    UiSaveSettings uiUserSettings = mainController.SaveSettingsController.CurrentUiSettings;
                    islandMapSettingsForm.SavePlotDefinitionControl.CurrentUiSettings = uiUserSettings;

                    using (PltAdditionalPlotInfoController controller = new PltAdditionalPlotInfoController(islandMapSettingsForm.AdditionalPlotInfoControl))
                    {
                        controller.ReadFromControl(mainController.AdditionalPlotInfoController.UiControl, (IPlotTemplate)plotBase);
                    }

                    if (uiUserSettings.SavingRequired.Value)
                    {
                        if (uiUserSettings.PlottingRequired.Value)
                        {
                            islandMapSettingsForm.AddButton(6, Resources.txt_btnSaveAndPlot); // add our custom button
                        }
                        else
                        {
                            islandMapSettingsForm.AddButton(7, Resources.txt_SavePlot); // add our custom button
                        }
                    }
                    else
                    {
                        islandMapSettingsForm.AddButton(5, Resources.txt_btnPlot); // add our custom button
                    }
                }
                else
                {
                    islandMapSettingsForm.AddButton(4, Resources.txt_btnNext); // add our custom button
                }

                islandMapSettingsForm.AddButton(3, Resources.txt_btnBack); // add our custom button

                // Rebuilds the save/plot buttons from the current save settings in the same way as
                // above, then revalidates so the accept state matches the new choice.
                islandMapSettingsForm.SavePlotDefinitionControl.PropertyChanged += (object sender, PropertyChangedEventArgs args) => {
                    // Danger: this routine causes the footer panel ID values to alter
                    islandMapSettingsForm.FooterButtons = null; // clear all
                    UiSaveSettings userSettings = islandMapSettingsForm.SavePlotDefinitionControl.CurrentUiSettings;
                    if (userSettings.SavingRequired.Value)
                    {
                        if (userSettings.PlottingRequired.Value)
                        {
                            islandMapSettingsForm.AddButton(6, Resources.txt_btnSaveAndPlot); // add our custom button
                        }
                        else
                        {
                            islandMapSettingsForm.AddButton(7, Resources.txt_SavePlot); // add our custom button
                        }
                    }
                    else
                    {
                        islandMapSettingsForm.AddButton(5, Resources.txt_btnPlot); // add our custom button
                    }

                    islandMapSettingsForm.AddButton(3, Resources.txt_btnBack); // add our custom button

                    // for Accept
                    activeIslandMapCreationHandler.PerformValidation();
                };

                // Several IDs are registered as accept, so whichever of 4, 5, 6 or 7 is present
                // acts as accept.
                islandMapSettingsForm.SetCancelButton(3); // goBack button id
                islandMapSettingsForm.SetAcceptButton(6); // saveAndPlot button id
                islandMapSettingsForm.SetAcceptButton(7); // save button id
                islandMapSettingsForm.SetAcceptButton(5); // plot button id
                islandMapSettingsForm.SetAcceptButton(4); // if !isLastPlotMap -> next button id
                
                // Ensure the operator can't accept while saving is selected in an invalid state.
                activeIslandMapCreationHandler.AcceptButtonValidated += (object sender, CancelEventArgs cancelEventArgs) => {
                    if (cancelEventArgs.Cancel)
                    {
                        // Don't do anything than blindly respect it.
                        return;
                    }

                    bool savePlotDefinitionVisible = islandMapSettingsForm.SavePanelVisible;
                    bool isSaveButtonId = savePlotDefinitionVisible && islandMapSettingsForm.SavePlotDefinitionControl.SavePlotBase;

                    // Accept is refused only when there is a single map, saving is selected and
                    // the save definition is invalid. An earlier Cancel is kept as it is.
                    cancelEventArgs.Cancel = isLastPlotMap && isSaveButtonId && !islandMapSettingsForm.SavePlotDefinitionControl.SaveDefinitionValid; // disable if erroneous save is selected in a wrong state
                };

                activeIslandMapCreationHandler.Run();
            }
            catch
            {
                // Re-shows the main form when the island form fails to start, then rethrows.
                mainController.HideForm(false);

                throw;
            }
        }

        /// <summary>
        /// After the main controller has been initialized, initialize the capturing data and the UI once.
        /// </summary>
        private void HandleMainControllerInitialized(object sender, EventArgs e)
        {
            this.InitiateCapturing();

            // after main has fully initialized
            mainController.FooterController.AddButton(1, Resources.txt_btnSaveCapture); // Save capture
        }

        /// <summary>
        /// Refreshes the footer buttons after another display model has been selected.
        /// </summary>
        private void HandleDisplayModelSelected(object sender, DisplayModelEventArgs e)
        {
            InitializeFooterPanels();
        }

        private void HandleSaveSettingsChanged(object sender, EventArgs e)
        {
            // UiContentChanged can fire again while the footer is being rebuilt. A nested call
            // only raises the counter and returns, and the outer call repeats the rebuild once per
            // nested call. For example, if two events arrive during the first rebuild, the counter
            // reaches 3, and the loop runs two more rebuilds (3→2, 2→1) before stopping at 0.
            applyingSaveSettingsCount++;
            if (applyingSaveSettingsCount > 1)
            {
                return;
            }

            do
            {
                InitializeFooterPanels();
            } while (--applyingSaveSettingsCount > 0);

        }

        /// <summary>
        /// While using the operator UI we can explicitly react on cancel or OK by the operator.
        /// </summary>
        private void HandleControllerFinished(object sender, EventArgs e)
        {
            bool ok = false;
            try
            {
                // Handlers are removed first, so no footer or settings events reach this handler
                // while the UI is torn down.
                this.AttachEvents(false);

                //
                // 1. Get the UI result and process it (store back if we clicked Save Capture (and not Cancel))
                //

                PltFooterController footerController = mainController.FooterController;
                // Only button 1 counts as saving. Any other closing of the form is treated as
                // cancel.
                ok = 1 == footerController.PersistentButtonId;
                if (ok)
                {
                    PltCaptureMapSettingsController captureMapController = mainController.CaptureMapController;
                    try
                    {
                        // A missing capture info is treated as a cancel rather than as an error.
                        PlotCaptureInfo captureInfo = !captureMapController.CaptureInfo.HasValue ? null : captureMapController.CaptureInfo.Value.Value;
                        if (null != captureInfo)
                        {
                            // The map is stored before CapturingDone is raised, so subscribers see
                            // the stored values.
                            SaveCapture(captureInfo, captureMapController.ScaleDefinition);
                            OnCapturingDone(new MapCapturedEventArgs(captureInfo));
                        }
                        else
                        {
                            OnCapturingCanceled(new EventArgs());
                            ok = false;
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // Can happen after having digitized a great distance leading to coordinates being too large.
                        if(exception is OverflowException || exception is ValueTooLargeException)
                        {
                            PltTools.ShowError(Resources.error_capturingValueTooLarge);
                        }
                        else
                        {
                            PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                            if(!handler.Handle(exception))
                            {
                                // Rethrows to the outer catch, which offers the exception to a
                                // second global handler. If that one rejects it too, ResetPlotDwg
                                // is not reached.
                                throw;
                            }
                        }
                        
                        OnCapturingCanceled(new EventArgs());
                        ok = false;
                    }
                }
            }
            catch (System.Exception capturingFinishedException)
            {
                PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(capturingFinishedException))
                {
                    throw;
                }
            }
            finally
            {
                try
                {
                    // A controller passed in by the caller is left alive. The registrator is
                    // disposed even if disposing the controller throws.
                    if (!isRunningAttached && null != mainController)
                    {
                        mainController.Dispose();
                    }
                }
                finally
                {
                    if(null != activeRegistrator)
                    {
                        activeRegistrator.Dispose();
                    }
                }

                mainController = null;
                activeRegistrator = null;
            }

            //
            // 2. Reset the plot dwg - we can do it in any case
            //

            try
            {
                // Runs whether the capture was saved or canceled. Only an exception escaping above
                // skips it.
                ResetPlotDwg(!ok);
            }
            catch (System.Exception e2)
            {
                PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                if (!handler.Handle(e2))
                {
                    throw;
                }
            }
        }

        private void ResetPlotDwg(bool canceled)
        {
            //
            // 1. Get the plot dwg or fail if it isn't open
            //
            PltAutoCadConnector autoCad = PltAutoCadConnector.GetCurrent(plotConnection);
            PltPlotDwg plotDwg = autoCad.GetPlotDwg(plotBase);
            // If the plot drawing is closed, the operator is told and nothing else is done,
            // including no zoom.
            if (null == plotDwg)
            {
                PltTools.ShowError(string.Format(Resources.error_OriginalPlotDwgClosed, plotBase.Name));
                return;
            }

            //
            // 2. Now make it active after we don't need it anymore
            //
            autoCad.ActiveDocument = plotDwg.AcadDocument;
            IGraphicsGenerator graphicsGenerator = plotConnection.Document.ApplicationObject.Services.GetService<IGraphicsGenerator>();
            if (null != graphicsGenerator)
            {
                // Clears the display model left on the graphics generator from capturing.
                graphicsGenerator.DisplayModel = null;
            }

            // The sheet is re-rendered only after a saved capture. Templates use FastEdit and
            // saved plots use Edit.
            if (RefreshAfterCapture && !canceled)
            {
                plotBase.InUse = true;

                PltPlotRenderer renderer;
                if (plotBase is IPlotTemplate)
                {
                    renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.FastEdit, plotBase);
                }
                else
                {
                    renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Edit, plotBase);
                }

                // If the display models fail inspection, the sheet is rendered as an empty drawing
                // instead.
                if (!renderer.InspectDisplayModels())
                {
                    renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.EmptyDwg, plotBase);
                }

                renderer.Render();

                // The renderer's drawing replaces the local one, so the zoom targets the rendered
                // document.
                plotDwg = renderer.PlotDwg;
            }
            else if (UpdateUcs)
            {
                // Give the operator a kind of 'live' performance, highlighting the captured / saved area.
                plotDwg.PlotUcsView = true;
            }

            if (ZoomTo)
            {
                // The zoom covers the whole paper cover of the sheet, not a single map.
                Polygon paperCover = plotBase.PaperCover;
                BoundingCube bounds = paperCover.Bounds;
                // Finally, zoom to the extents of the plot map so the operator has some context and isn't feeling (totally) lost.
                PltTools.ZoomToGeometryAsync(bounds, 1, plotDwg.AcadDocument, true);
            }
        }

        /// <summary>
        /// Ensures we keep track of all changes to each individual map once the operator is switching back and forth.
        /// </summary>
        private void WriteCurrentCaptureInfoToList()
        {
            // Store values being captured currently
            PltCaptureMapSettingsController controller = mainController.CaptureMapController;

            // Save the new value associated. Pay attention not to store back the values if the UI doesn't provide
            // any capture information.
            PlotCaptureInfo updatedCaptureInfo = controller.UiControl.ProvideCaptureInfo();
            // A null capture info from the UI leaves the stored entry unchanged.
            if (null != updatedCaptureInfo)
            {
                // Since properties of KeyValuePair<K,V> are only getters, we need to recreate the pair.
                KeyValuePair<IPlotMap, PlotCaptureInfo> oldPair = toCapture[currentCaptureIndex];
                KeyValuePair<IPlotMap, PlotCaptureInfo> newPair = new KeyValuePair<IPlotMap, PlotCaptureInfo>(oldPair.Key, updatedCaptureInfo);
                toCapture[currentCaptureIndex] = newPair;
            }
        }

        /// <summary>
        /// Simulate a fresh load of the capturing user interface, initializing it with a new set of capture definitions.
        /// </summary>
        private void SetPlotMap(int newCaptureIndex)
        {
            // Ensure we have a snapshot of all updated information so far
            WriteCurrentCaptureInfoToList();

            // Load new values
            PltCaptureMapSettingsController controller = mainController.CaptureMapController;

            // Deactivate the controller while the map specific settings are changed.
            controller.Active = false;

            PlotCaptureInfo newCaptureInfo = toCapture[newCaptureIndex].Value;
            IPlotMap plotMap = toCapture[newCaptureIndex].Key;
            controller.UiControl.DisplayModelInfoControl.AllowCurrentMapStyle = 0 == plotMap.DrawIndex;

            controller.Active = true;

            // Restrictions are replaced for each map, not accumulated across navigation.
            BlockedOperationsSettings = CreateFromIPlotMap(toCapture[newCaptureIndex].Key);
            
            controller.UiControl.BlockedOperationsOverride = BlockedOperationsSettings;
            controller.Load(plotMap, newCaptureInfo);
            // Updated after Load but before InitializeFooterPanels, which reads the index for the
            // heading and the next/back buttons.
            currentCaptureIndex = newCaptureIndex;

            InitializeFooterPanels();

            controller.UiControl.ActivateCapturing(true);
        }

        /// <summary>
        /// Initiates the capturing process after its initialization has been done or the operator has gone back to the capturing
        /// user interface from somewhere else.
        /// </summary>
        private void InitiateCapturing()
        {
            PltCaptureMapSettingsController controller = mainController.CaptureMapController;

            // define the scenario
            IPlotMap currentPlotMap = toCapture[0].Key;
            if (isTemplateCapturing) // template style capturing?
            {
                currentCaptureIndex = 0; // set the "current" selected capture
                
                // We need to block the increasing of disabled operations based on previous capturing sessions only when
                // multiple maps are edited since we now use the full UI to perform capturing for each individual map
                // (back and forth navigation).
                BlockedOperationsSettings = CreateFromIPlotMap(currentPlotMap);

                mainController.CaptureMapController.Heading = Resources.txt_CaptureEditMode;
            }
            else
            {
                mainController.CaptureMapController.Heading = Resources.txt_CaptureEditMode;

                if (plotBase is IPlot)
                {
                    IPlot plot = (IPlot)plotBase;
                    IPlotTemplate template = plot.PlotTemplate;
                    if (null != template) // orphan maps can have no template
                    {
                        // For a saved plot, the blocked aspects come from the template's map with
                        // the same DrawIndex, so what the template fixed cannot be changed when
                        // recapturing the plot's map.
                        IPlotMap map = template.GetMap(currentPlotMap.DrawIndex);
                        BlockedOperationsSettings = CreateFromIPlotMap(map);
                    }
                }
            }

            // allow the current map style only for the first map of a template
            controller.UiControl.DisplayModelInfoControl.AllowCurrentMapStyle = isTemplateCapturing && 0 == currentPlotMap.DrawIndex;

            if (isTemplateCapturing)
            {
                controller.UiControl.BlockedOperationsOverride = BlockedOperationsSettings;
            }
            else
            {
                // In single-map mode the restrictions are OR'ed into whatever override the control
                // already holds, so earlier restrictions stay in force. Template mode overwrites
                // the override for each map instead.
                controller.UiControl.BlockedOperationsOverride |= BlockedOperationsSettings;
            }

            // See comment above, allows us to disable rotation, for example.
            controller.Load(currentPlotMap);

            // if violated, something's wrong
            if (!controller.UiControl.CanActivateCapturing())
            {
                // Propagates to the caller. In own-form mode this means out of the Initialized
                // event.
                throw new InvalidOperationException();
            }

            // initialize the UI
            controller.UiControl.ActivateCapturing(isTemplateCapturing);
        }


        private void VerifyCapturingPrerequisites(bool attachToCurrentMainController, out PltMainFormController mainFormController)
        {
            // Checks run in this order: a single run, the attach target, the connection, at least
            // one map, a quiescent editor, the application context, and finally switching to model
            // space.
            if (doCaptureCalled)
                throw new InvalidOperationException("DoCapture can only be called once");

            mainFormController = PltMainFormController.Current;
            if (attachToCurrentMainController)
            {
                if (null == mainFormController || !mainFormController.Form.ShownCalled || mainFormController.Closed)
                {
                    throw new InvalidOperationException("No PltMainFormController is currently available or the associated form hasn't been opened or has already been closed - attaching is not possible");
                }
            }

            if (null != activeRegistrator)
            {
                activeRegistrator.Dispose();
                activeRegistrator = null;
            }

            if (!plotConnection.Valid)
                throw new ConnectionInvalidatedException();

            if (!RequiresCapturing)
                throw new InvalidOperationException("This PltCaptureMapHandler is not configured to do any capturing - check [RequiresCapturing] first");

            PltAutoCadConnector autoCad = PltAutoCadConnector.GetCurrent(plotConnection);

            // Usually in a template context we don't have any open dwg
            Autodesk.AutoCAD.ApplicationServices.Document acadDocument = autoCad.ActiveDocument;
            // With no open document, quiescence is not checked and model space is not switched.
            if (null != acadDocument && !acadDocument.Editor.IsQuiescent)
            {
                // The application isn't quiescent (e.g. a GetPoint or GetString is running in the original application) - 
                // so running the capturing isn't possible
                throw new ApplicationNotQuiescentException();
            }

            if (!autoCad.ApplicationContext)
            {
                // This method can only be called in AutoCAD application context, so can be called in AutoCAD content 
                // within ObjectARX.
                throw new NotInApplicationContextException();
            }

            // Switch to model space if we are in a drawing
            if (null != acadDocument && !autoCad.ModelSpaceActive)
            {
                autoCad.SetModelSpaceActive();
            }
        }

        private void AttachEvents(bool attach)
        {
            if (attach)
            {
                mainController.Finished += HandleControllerFinished;

                // Load data and setup the capturing UI once after the footer and center panel are initialized
                mainController.Initialized += HandleMainControllerInitialized;

                PltFooterController footerController = mainController.FooterController;
                footerController.ButtonClicked += HandlerFooterButtonClicked;

                PltCaptureMapSettingsController captureMapController = mainController.CaptureMapController;
                captureMapController.UiControl.DisplayModelInfoControl.DisplayModelSelected += HandleDisplayModelSelected;

                PltSavePlotController savePlotController = mainController.SaveSettingsController;
                savePlotController.UiContentChanged += this.HandleSaveSettingsChanged;
            }
            else
            {
                // Detaching tolerates a missing controller or UI control. Removing a handler that
                // isn't subscribed has no effect, so repeated calls with false are harmless.
                if (null != mainController)
                {
                    mainController.Finished -= HandleControllerFinished;

                    mainController.Initialized -= HandleMainControllerInitialized;

                    PltFooterController footerController = mainController.FooterController;
                    footerController.ButtonClicked -= HandlerFooterButtonClicked;

                    PltCaptureMapSettingsController captureMapController = mainController.CaptureMapController;
                    PltCaptureMapSettingsControl uiControl = captureMapController.UiControl;
                    PltDisplayModelInfo displayModelInfo = uiControl?.DisplayModelInfoControl;
                    if (null != displayModelInfo)
                    {
                        displayModelInfo.DisplayModelSelected -= HandleDisplayModelSelected;
                    }

                    PltSavePlotController savePlotController = mainController.SaveSettingsController;
                    savePlotController.UiContentChanged -= this.HandleSaveSettingsChanged;
                }
            }
        }

        private void SaveCapture(PlotCaptureInfo captureInfo, IPlotScaleDef fixedScaleDef)
        {
            PlotCaptureInsertionPoint captureIp = captureInfo.NormalizedCapture;
            TBConnection connection = plotConnection.Connection;
            // The orientation is converted from the capture's unit to the connection's angle unit.
            // For example, 90 in degrees becomes about 1.5708 if the connection uses radians.
            double worldOrientation = Conversion.FromUnitToUnit(captureIp.WorldOrientation, captureIp.OrientationUnit, connection.GetUnit(MeasuringUnitType.Angle));
            using (PltProgressBar progressBar = new PltProgressBar(true))
            {
                progressBar.StatusMessage = Resources.msg_StoringCapture;

                // Only entry 0 is stored. This path is reached through the save button of the
                // single-capture layout.
                IPlotMap plotMap = toCapture[0].Key;

                //
                // Store the capture while suspending the drawing of the map
                //

                MapLogic map = plotConnection.Document.Map;

                using (map.InitiateDrawBurst(false))
                {
                    // Changes made if and only if the operator has completed the capturing dialog
                    if (null == fixedScaleDef)
                    {
                        plotMap.ResetCapture(captureIp.WorldInsertion, worldOrientation, captureInfo.PaperToWorldScale);
                    }
                    else
                    {
                        plotMap.ResetCapture(captureIp.WorldInsertion, worldOrientation, fixedScaleDef);
                    }

                    using (new PlotEntityUpdateContext(plotMap))
                    {
                        plotMap.DisplayModel = captureInfo.DisplayModel;
                    }
                }

                // The plot is refreshed only after the draw burst has ended.
                plotBase.Refresh();
            }
        }

        /// <summary>
        /// If <see cref="isTemplateCapturing"/> is set, makes acceptable buttons for all sub tasks of the capturing process available and
        /// enabled or disabled, as given by rules.
        /// </summary>
        private void InitializeFooterPanels()
        {
            // Single-map capturing uses a fixed footer, so there is nothing to rebuild.
            if (!isTemplateCapturing)
            {
                return;
            }

            // Change notifications are suppressed while buttons are rebuilt, and all buttons go
            // through the cleaner's scope.
            using (new NotificationSuppression(this.mainController, true, true))
            {
                PltCaptureMapSettingsController controller = mainController.CaptureMapController;
                PltFooterController footerController = mainController.FooterController;
                using (PltFooterButtonCleaner footerButtonCleaner = PltFooterButtonCleaner.CreateFooterButtonCleaner(footerController))
                {
                    PltDisplayModelInfo displayModelInfoControl = controller.UiControl.DisplayModelInfoControl;
                    string displayModelMap = null == displayModelInfoControl.DisplayModelInfo ? null : displayModelInfoControl.DisplayModelInfo.DisplayModelMap;
                    IDisplayModel currentSelected = displayModelInfoControl.SelectedDisplayModel;
                    int maxPlotMaps = toCapture.Count;
                    IPlotMap plotMap = toCapture[currentCaptureIndex].Key;
                    long drawIndex = plotMap.DrawIndex;
                    PltSavePlotControl savePlotUiControl = mainController.SaveSettingsController.UiControl;
                    PltSavePlotController savePlotController = mainController.SaveSettingsController;
                    PltAdditionalPlotInfoController additionalPlotInfoController = mainController.AdditionalPlotInfoController;
                    bool isSingleMap = 1 == maxPlotMaps;

                    if (isSingleMap)
                    {
                        mainController.CaptureMapController.Heading = Resources.txt_CaptureQuickPlotSingle;
                    }
                    else
                    {
                        // Shown 1-based. For example, index 0 of three maps reads as 1 of 3.
                        mainController.CaptureMapController.Heading = string.Format(CultureInfo.InvariantCulture, Resources.txt_CaptureQuickPlotMultiple, currentCaptureIndex + 1, maxPlotMaps);
                    }

                    bool setSaveVisibleAttribute;
                    // check if we are at the first map and it is an island map - if this is the case
                    // we provide the NEXT SETTINGS button if the create island map checkbox is checked
                    if (0 != drawIndex || !IsIslandMapDisplayModel(currentSelected, displayModelMap))
                    {
                        savePlotUiControl.CreateIslandPanelVisible = false;

                        if (isSingleMap)
                        {
                            setSaveVisibleAttribute = true;
                        }
                        else
                        {
                            // The save panel appears only on the last map. Every map except the
                            // first gets a back button.
                            if(HasNextCapture())
                            {
                                footerButtonCleaner.AddButton(4, Resources.txt_btnNext); // next map
                                setSaveVisibleAttribute = false;
                            }
                            else
                            {
                                setSaveVisibleAttribute = true;
                            }

                            if(HasPreviousCapture())
                            {
                                footerButtonCleaner.AddButton(3, Resources.txt_btnBack); // previous map
                            }
                        }
                    }
                    else
                    {
                        savePlotUiControl.CreateIslandPanelVisible = true;

                        bool autoIsland = savePlotController.UiControl.CreateIslandMapCheckBox.Checked;
                        // When the island checkbox is checked, the save panel is hidden and button
                        // 10 leads to the island form, which carries the save choices itself.
                        if (autoIsland)
                        {
                            footerButtonCleaner.AddButton(10, Resources.txt_btnNextIslandSettings); // next for island settings form
                            setSaveVisibleAttribute = false;
                        }
                        else if (isSingleMap)
                        {
                            setSaveVisibleAttribute = true;
                        }
                        else
                        {
                            footerButtonCleaner.AddButton(4, Resources.txt_btnNext); // next map
                            setSaveVisibleAttribute = false;
                        }
                    }

                    if (setSaveVisibleAttribute)
                    {
                        MakeSavePlotVisible(footerButtonCleaner);
                        additionalPlotInfoController.ContentVisible = true;
                    }
                    else
                    {
                        savePlotUiControl.SavePlotDefinitionVisible = false;
                        additionalPlotInfoController.ContentVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Enables all buttons (if required) that allow you to save back the settings state to the plot.
        /// </summary>
        private void MakeSavePlotVisible(PltFooterButtonCleaner footerButtonCleaner)
        {
            PltSavePlotController savePlotController = mainController.SaveSettingsController;
            bool overridesMapStyle;
            // On the first map the live UI state is read. On any other map the UI shows another
            // map, so the stored capture info of map 0 decides. A null capture info counts as not
            // overriding.
            if (0 == currentCaptureIndex)
            {
                overridesMapStyle = !mainController.CaptureMapController.IsCurrentMapStyle;
            }
            else
            {
                PlotCaptureInfo captureInfo = toCapture[0].Value;
                overridesMapStyle = null != captureInfo && null == captureInfo.GetCurrentMapStyleInfo<Autodesk.AutoCAD.ApplicationServices.Document>();
            }

            savePlotController.SetFooterButtons(overridesMapStyle, footerButtonCleaner);
        }

        /// <summary>
        /// Determine if the chosen display model refers a plot island or not.
        /// </summary>
        private bool IsIslandMapDisplayModel(IDisplayModel displayModel, string mapResourceId)
        {
            // A missing display model or empty resource ID counts as no island.
            if (null == displayModel || string.IsNullOrEmpty(mapResourceId))
            {
                return false;
            }

            foreach (IDisplayModelMap displayModelMap in displayModel.Maps)
            {
                if (ResourceIdComparer.Instance.Equals(displayModelMap.ResourceId, mapResourceId))
                {
                    // A map counts as an island map when it has at least one layer of the
                    // PLT_PLOT_ISLAND_COVER feature class. Any matching map with such a layer is
                    // enough.
                    IList<IDisplayModelLayer> islandCoverLayers = displayModelMap.GetLayers(plotConnection.GetPlotFeatureClass("PLT_PLOT_ISLAND_COVER"));
                    if (0 != islandCoverLayers.Count)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
