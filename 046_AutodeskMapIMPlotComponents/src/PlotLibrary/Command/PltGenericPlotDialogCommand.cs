using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Components.PlotLibrary.Util;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Forms.AdvPlot;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception.DbException;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components.PlotLibrary.Command
{
    using Exception = System.Exception;

    /// <summary>
    /// Abstract superclass of all plot commands that handle opening and closing
    /// a plot dialog.
    /// </summary>
    /// <seealso cref="PltCommand" />
    [PltPrerequisiteOpenDoc(true, true)]
    public abstract class PltGenericPlotDialogCommand : PltCommand
    {
        private DialogZones initialLayout;
        private PltOperationRegistrator activeRegistrator;
        private string operationDescription;
        private bool handleOnClose;
        private bool validateState;
        private bool eventsAttached;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="initialLayout">The layout which is initially shown by the
        /// created instance.
        /// Must be one of the constants <see cref="DialogZones.CreateNewPlotLayout" />,
        /// <see cref="DialogZones.CreateNewPlotTemplateLayout" /> and
        /// <see cref="DialogZones.TemplateCapturingLayout" />.
        /// </param>
        /// <param name="operationDescription">Describes the operation this command will perform.</param>
        /// <param name="library">The <see cref="PltPlotLibrary " /> this instance belongs to.</param>
        /// <param name="commandText">The localized user visible
        /// text of this command. May be <c>null</c>.</param>
        /// <exception cref="ArgumentException"><paramref name="initialLayout" /> is no
        /// known layout constant. <paramref name="operationDescription" /> is <c>null</c> or an empty string.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="library" /> is <c>null</c>.</exception>
        protected PltGenericPlotDialogCommand(DialogZones initialLayout,
            string operationDescription, PltPlotLibrary library, string commandText) : base(library, commandText)
        {
            if(!initialLayout.IsLayout()) throw new ArgumentException("Parameter must specify a valid layout", "initialLayout");
            if (string.IsNullOrEmpty(operationDescription)) throw new ArgumentException(@"Parameter must not be an empty string", "operationDescription");
            this.initialLayout = initialLayout;
            this.operationDescription = operationDescription;
        }

        // Implementation of PltCommand.ExecuteCommand
        protected override void ExecuteCommand()
        {
            // A registrator left over from a previous run whose dialog never finished is released
            // first, so only one operation is registered per command at a time.
            if(null != activeRegistrator)
            {
                activeRegistrator.Dispose();
                activeRegistrator = null;
            }

            // Succeeded starts false and is only set again from HandleMainControllerFinished, so
            // any early return or exception leaves the command marked as failed.
            Succeeded = false; // Command terminates, if dialog cannot be shown
            activeRegistrator = new PltOperationRegistrator(new PltOperationImpl(operationDescription));
           
            // If the operation cannot be initiated, the dialog is never created and
            // OpeningDialogCanceled runs instead.
            bool success = activeRegistrator.InitiateOperation();

            // Holds the controller returned by Create; on the cancel path it is not used.
            PltMainFormController results = null;
            if (!success || !ContinueOpenDialog())
            {
                activeRegistrator.Dispose();
                activeRegistrator = null;

                OpeningDialogCanceled(); // Call callback method
                return;
            }

            try
            {
                // Finished is attached before InitializeMainController so
                // HandleMainControllerFinished always runs and releases the registrator, even if a
                // subclass skips the base listeners.
                results = PltMainFormController.Create(PlotLibrary.Connection);
                // Attach event listeners, initialize the main controller and finally
                // show the dialog
                results.Finished += HandleMainControllerFinished;
                InitializeMainController(results);
                results.ShowInAutoCad(initialLayout);
            }
            catch
            {
                // The registrator is always disposed; the controller only when Create returned one.
                try
                {
                    if (results != null)
                    {
                        results.Dispose();
                    }
                }
                finally
                {
                    activeRegistrator.Dispose();
                    activeRegistrator = null;
                }
                // The original exception is rethrown after cleanup, so Succeeded stays false.
                throw;
            }
        }

        /// <summary>
        /// Callback method which is called before the plot dialog
        /// is shown.
        /// </summary>
        /// <returns>Must return <c>false</c> if the dialog will not
        /// be shown because the user canceled the opening of the
        /// dialog in this method. In this case, no other callbacks
        /// will be called and the command will not be executed.
        /// </returns>
        protected virtual bool ContinueOpenDialog()
        {
            return true;
        }

        /// <summary>
        /// Callback method which is called if the the opening of
        /// the dialog is canceled because of an error or because
        /// a <see cref="ContinueOpenDialog" /> implementation returns
        /// <c>false</c>.
        /// </summary>
        protected virtual void OpeningDialogCanceled()
        {
        }

        /// <summary>
        /// Callback method which is called after the main controller
        /// creation and before it is shown so the listeners can still
        /// be attached or some settings can be changed.
        /// </summary>
        /// <param name="mainController">The main controller instance whose
        /// creation just finished.</param>
        protected virtual void InitializeMainController(PltMainFormController mainController)
        {
            // The flag lets ReleaseMainController detach only the listeners this method attached,
            // for subclasses that override without calling the base.
            this.eventsAttached = true;
            mainController.LayoutSwitched += HandleLayoutSwitched;
            mainController.StatePersisted += HandleStatePersisted;

            mainController.FooterController.ButtonClicked += HandleFooterButtonClicked;
            mainController.SaveSettingsController.UiContentChanged += HandleSaveSettingsChanged;
        }

        /// <summary>
        /// Callback method to detaches all additional event listeners from
        /// the given main controller.
        /// </summary>
        /// <param name="mainController">The main controller whose additional
        /// event listeners should be detached.</param>
        protected virtual void ReleaseMainController(PltMainFormController mainController)
        {
            if (this.eventsAttached)
            {
                mainController.LayoutSwitched -= HandleLayoutSwitched;
                mainController.StatePersisted -= HandleStatePersisted;

                mainController.FooterController.ButtonClicked -= HandleFooterButtonClicked;
                mainController.SaveSettingsController.UiContentChanged -= HandleSaveSettingsChanged;
            }
            // Finished is detached unconditionally because ExecuteCommand always attaches it,
            // independent of eventsAttached.
            mainController.Finished -= HandleMainControllerFinished;
        }
        
        /// <summary>
        /// Callback method which is called after the dialog has been
        /// finished by the user by pressing any footer button which does
        /// not cause the dialog to stay open.
        /// </summary>
        /// <param name="btnId">The integer ID of the pressed button. Will be
        /// one of the constants declared in <see cref="LayoutButton" /> or
        /// <see cref="PltTemplateCaptureController.LayoutButton" />.</param>
        /// <param name="mainController">The <see cref="PltMainFormController" />
        /// instance whose dialog has been closed.</param>
        /// <returns><c>true</c>, if the whole command succeeded and
        /// <c>false</c>, if it failed or has been canceled at some point.</returns>
        protected virtual bool ProcessDialogClosed(int btnId, PltMainFormController mainController)
        {
            try
            {
                switch (btnId)
                {
                    case (int)LayoutButton.DrawLayoutNewPlotTemplate:
                    case (int)LayoutButton.SaveNewPlotTemplateOnly:
                    case (int)LayoutButton.DrawLayout:
                    case (int)LayoutButton.SaveNewPlotOnly:
                        return CreateNewPlot(mainController);
                    case (int)LayoutButton.PlotTemplateCapture:
                        return PlotTemplateCapture(mainController);
                    case (int)LayoutButton.SaveAndPlotCapture:
                        return SaveAndPlotTemplateCapture(mainController, true);
                    case (int)LayoutButton.SaveTemplateCapture:
                        return SaveAndPlotTemplateCapture(mainController, false);
                }
            }
            catch (Exception e)
            {
                // Overflow from captured values gets a dedicated message and falls through to
                // return true, so the command still counts as succeeded.
                if (e is OverflowException || e is ValueTooLargeException)
                {
                    PltTools.ShowError(Resources.error_capturingValueTooLarge);
                }
                else
                {
                    var exceptionHandler = new PltGlobalExceptionHandler(true, false);
                    // Exceptions the global handler accepts turn into a failed command; all others
                    // propagate.
                    if (exceptionHandler.Handle(e))
                    {
                        return false;
                    }
                    throw;
                }
            }
            // Buttons not listed in the switch, and the overflow case, report success.
            return true;
        }

        // Callback which is called after the main controller has finished
        private void HandleMainControllerFinished(object sender, EventArgs e)
        {
            PltMainFormController mainController = (PltMainFormController) sender;
            // The registrator is released before processing the close result, so the operations
            // run from ProcessDialogClosed can initiate their own registrators.
            if (null != activeRegistrator)
            {
                activeRegistrator.Dispose();
            }
            activeRegistrator = null;

            ReleaseMainController(mainController);
            
            // handleOnClose is true only when HandleStatePersisted passed all validation for a
            // closing footer button.
            if (handleOnClose)
            {
                PltFooterController controller = mainController.FooterController;
                // Int32.MinValue marks that no persistent button was pressed, e.g. the dialog was
                // closed without a footer action.
                if (Int32.MinValue != controller.PersistentButtonId)
                {
                    Succeeded = ProcessDialogClosed(controller.PersistentButtonId, mainController);
                }
            }
        }

        // Callback which handles footer button click events
        private void HandleFooterButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            // Reset on every click so only the buttons below arm validation in
            // HandleStatePersisted.
            validateState = false;
            if(e.Handled)
            {
                return;
            }
            switch(e.BtnId)
            {
                case (int)LayoutButton.DrawLayoutNewPlotTemplate:
                case (int)LayoutButton.SaveNewPlotTemplateOnly:
                case (int)LayoutButton.DrawLayout:
                case (int)LayoutButton.SaveNewPlotOnly:
                case (int)LayoutButton.PlotTemplateCapture:
                case (int)LayoutButton.SaveAndPlotCapture:
                case (int)LayoutButton.SaveTemplateCapture:
                    // Close the dialog unless validation fails
                    e.SetHandled();
                    validateState = true;
                    PltMainFormController.Current.CloseForm(true);
                    break;
            }
        }

        // Called when the save settings change variable changes
        private void HandleSaveSettingsChanged(object sender, EventArgs e)
        {
            PltMainFormController current = PltMainFormController.Current;

            // This event is also fired when the whole dialog is destroyed!
            if (current.SwitchingLayout)
            {
                return;
            }
            bool usePlot = (DialogZones.CreateNewPlotLayout == current.CurrentLayout);

            // Only the plot and template creation layouts swap buttons; every other layout is left
            // untouched.
            bool useTemplate = !usePlot && (DialogZones.CreateNewPlotTemplateLayout == current.CurrentLayout);
            if (!usePlot && !useTemplate)
            {
                return;
            }

            PltFooterController footerController = current.FooterController;
            PltSavePlotController saveController = PltMainFormController.Current.SaveSettingsController;
            UiSaveSettings savingSettings = saveController.CurrentUiSettings;

            LayoutButton existingButton;
            LayoutButton newButton;
            string drawMessage;

            // When plotting is required, the "and close" variant is replaced by the draw button;
            // otherwise the reverse, so exactly one of each pair is shown.
            if (savingSettings.PlottingRequired.Value)
            {
                existingButton = usePlot ? LayoutButton.SaveNewPlotOnly : LayoutButton.SaveNewPlotTemplateOnly;
                newButton = usePlot ? LayoutButton.DrawLayout : LayoutButton.DrawLayoutNewPlotTemplate;
                drawMessage = Resources.txt_btnDrawLayout;
            }
            else
            {
                existingButton = usePlot ? LayoutButton.DrawLayout : LayoutButton.DrawLayoutNewPlotTemplate;
                newButton = usePlot ? LayoutButton.SaveNewPlotOnly : LayoutButton.SaveNewPlotTemplateOnly;
                drawMessage = Resources.txt_SavePlot;
            }

            // Lookups guard against removing a missing button or adding a duplicate when the event
            // fires repeatedly.
            if (null != footerController[(int) existingButton])
            {
                footerController.RemoveButton((int) existingButton);
            }

            if (null == footerController[(int) newButton])
            {
                footerController.AddButton((int) newButton, drawMessage);
            }
        }

        // Callback which is called just after the window has been closed. This
        // callback is invoked before the fmFinished event.
        // Used to perform validation and cancel closing if validation fails. This
        // event is registered after the "Finished" event is registered, so the
        // finished event can be disabled here.
        private void HandleStatePersisted(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cleared first so any early return, including a cancelled close, suppresses
            // ProcessDialogClosed.
            handleOnClose = false;
            // Closes not triggered by a creation button skip validation entirely.
            if(!validateState || e.Cancel)
            {
                return;
            }
            var mainController = (PltMainFormController) sender;
            var saveController = mainController.SaveSettingsController;
            UiSaveSettings settings = saveController.PersistedSettings;

            // A SavingRequired value of null is treated as not saving.
            bool requireSaving = settings.SavingRequired.HasValue && settings.SavingRequired.Value;
            if(requireSaving)
            {
                IPlotLibraryGroup target = settings.LibraryGroup;

                string name = settings.Name;

                // Without a target group or a name the close is silently cancelled; the dialog
                // stays open.
                if(null == target || string.IsNullOrEmpty(name))
                {
                    e.Cancel = true;
                    return;
                }

                // Check if name is already in use
                if(target.ContainsPlotBase(name))
                {
                    // Template groups and plot groups get different messages; for the library root
                    // the group is shown by a fixed library label instead of its name.
                    if(target is IPlotTemplateGroup)
                    {
                        PltTools.ShowError(string.Format(Resources.error_templateAlreadyExists, name));
                    }
                    else if(target is IPlotGroup)
                    {
                        string plotName;
                        if(target.Equals(PlotLibrary.Connection.Library.Root))
                        {
                            plotName = Resources.msg_PlotLibrary;
                        }
                        else
                        {
                            plotName = target.Name;
                        }

                        PltTools.ShowError(string.Format(Resources.error_plotAlreadyExists, plotName, name));
                    }

                    e.Cancel = true;
                    return;
                }
            }

            if(DialogZones.TemplateCapturingLayout == mainController.CurrentLayout)
            {
                IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> recordedCaptures = mainController.RecordedCaptures;
                

                // Only the first capture's map style document is checked; it must still be open in
                // AutoCAD or the capture cannot be rendered.
                if(recordedCaptures.Count > 0)
                {
                    var captureInfo = recordedCaptures[0].Value;
                    Document innerTemplateSession = captureInfo == null ?
                        null :
                        captureInfo.GetCurrentMapStyleInfo<Document>();

                    if (null != innerTemplateSession)
                    {
                        if (!ValidateAutoCadDocument(innerTemplateSession))
                        {
                            PltTools.ShowError(Resources.error_CurrentMapStyleDwgClosed);
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }


            // Failing the extents check expands the advanced settings so the user sees the origin
            // and scale that need changing.
            bool withinExtents = VerifyPlotWithinExtents(mainController);
            if (!withinExtents)
            {
                PltTools.ShowError(Resources.error_PlotWouldNotBeWithinSpatialExtents);
                mainController.AdvancedCreateSettingsController.UiControl.Expanded = true;
                e.Cancel = true;
                return;
            }

            handleOnClose = true;
        }

        // Performs a check if the plot would be within the bounding cube of the drawing.
        // Returns false if it was not possible to check (e.g. no scale set), 
        // and true if either the plot would be
        // within the spatial extents or it conld not be determined if the spatial
        // extents would be crossed
        private bool VerifyPlotWithinExtents([NotNull] PltMainFormController mainFormController)
        {
            // Check prerequisites
            if (!mainFormController.SettingsController.Active || !mainFormController.AdvancedCreateSettingsController.Active) // For templates: Don't check
            {
                return true;
            }
            IPlotInfo plotInfo = mainFormController.SettingsController.PlotInfo;
            AdvancedPlotSettings advancedSettings = mainFormController.AdvancedCreateSettingsController.AdvancedSettings;
            if (null == plotInfo || null == advancedSettings)
            {
                return true; // May happen if the scale combobox has no valid scale/wrong unit set
            }

            double scale = advancedSettings.Scale;
            double originX = advancedSettings.OriginX;
            double originY = advancedSettings.OriginY;
            double paperHeight = plotInfo.PaperHeight;
            double paperWidth = plotInfo.PaperWidth;
            // Scale and paper size must be finite and positive; origins must only be finite, so
            // negative coordinates are allowed.
            if (!VerifyDoubleNumbers(true, scale, paperWidth, paperHeight))
            {
                return false;
            }
            if (!VerifyDoubleNumbers(false, originX, originY))
            {
                return false;
            }

            // Plot coordinate system has mm unit
            TBConnection connection = PlotLibrary.Connection.Connection;
            var sourceUnit = connection.GetUnit(MeasuringUnitType.Distance);

            // Paper sizes are in mm and scaled to model length, e.g. 420 mm paper at 1:500 gives
            // 210 m of world width before conversion to the connection's distance unit.
            var mapScale = new Scale(1.0, scale); // Scale of 1:X
            // Convert values to world unit
            double worldWidth = mapScale.GetModelLength(paperWidth, MeasuringUnit.mm, sourceUnit);
            double worldHeight = mapScale.GetModelLength(paperHeight, MeasuringUnit.mm, sourceUnit);

            double maxX = originX + worldWidth;
            double maxY = originY + worldHeight;

            var spatialExtents = new BoundingCube(
                connection.DefaultMinX,
                connection.DefaultMinY, 
                connection.DefaultMaxX, 
                connection.DefaultMaxY);
            // The plot footprint is an axis-aligned rectangle starting at the origin; the first
            // point is repeated to close the ring.
            var result = new Polygon
            {
                new LinePoint(originX, originY),
                new LinePoint(maxX, originY),
                new LinePoint(maxX, maxY),
                new LinePoint(originX, maxY),
                new LinePoint(originX, originY)
            };

            // We do not check for crossing, as the plot can still cross a border while being mostly within
            // the extents. 
            // In addition, the spatial extents might be or not be included therefore we have
            // to check both.
            var containsPredicate = spatialExtents.Contains2DPredicate(connection.DefaultSpatialTolerance);
            if (containsPredicate(result))
            {
                return true;
            }

            // Covers also accepts a footprint touching the extents' boundary, which Contains may
            // reject.
            var coversPredicate = spatialExtents.Covers2DPredicate(connection.DefaultSpatialTolerance);
            return coversPredicate(result);
        }

        // Returns true if all given numbers are valid for plot property calculation
        private bool VerifyDoubleNumbers(bool greaterZeroRequired, params double[] numbersToVerify)
        {
            // Check parameters for infinite values
            foreach (double value in numbersToVerify)
            {
                // Precedence makes this IsInfinity || IsNaN || (greaterZeroRequired && value <=
                // 0).
                if (double.IsInfinity(value) || double.IsNaN(value) || greaterZeroRequired && (value <= 0.0))
                {
                    return false;
                }
            }
            return true;
        }

        // Callback which is called when the main form switches layouts
        private void HandleLayoutSwitched(object sender, LayoutSwitchedEventArgs e)
        {
            PltMainFormController mainController = PltMainFormController.Current;
            PltFooterController footerController = mainController.FooterController;
            PltSavePlotController saveController = mainController.SaveSettingsController;
            UiSaveSettings saveSettings = saveController.CurrentUiSettings;
            PltSettingsController plotSettingsController = mainController.SettingsController;

            if (DialogZones.CreateNewPlotLayout == e.Layout)
            {
                // Each creation layout adds exactly one footer button, picked by the same
                // PlottingRequired rule used in HandleSaveSettingsChanged.
                saveController.UiControl.SavePlotCheckBoxVisible = false;
                saveController.UiControl.HeadingText = Resources.txt_SavePlotDefinition;

                // Add specific CreatePlot buttons
                if (saveSettings.PlottingRequired.Value)
                {
                    e.AddFooterButton((int)LayoutButton.DrawLayout, Resources.txt_btnDrawLayout);
                }
                else
                {
                    e.AddFooterButton((int)LayoutButton.SaveNewPlotOnly, Resources.txt_SavePlot);
                }
                footerController.HelpContextId = Resources.help_PltCreateNewPlotForm;

                plotSettingsController.Heading = Resources.txt_CreatePlotHeading;
                plotSettingsController.SeparatorVisible = true;
            }
            else if (DialogZones.CreateNewPlotTemplateLayout == e.Layout)
            {
                saveController.UiControl.SavePlotCheckBoxVisible = false;
                saveController.UiControl.HeadingText = Resources.txt_SaveTemplateDefinition;

                // Add specific CreateTemplate buttons
                if (saveSettings.PlottingRequired.Value)
                {
                    e.AddFooterButton((int)LayoutButton.DrawLayoutNewPlotTemplate, Resources.txt_btnDrawLayout);
                }
                else
                {
                    e.AddFooterButton((int)LayoutButton.SaveNewPlotTemplateOnly, Resources.txt_SavePlot);
                }
                footerController.HelpContextId = Resources.Help_PlotNew;

                plotSettingsController.Heading = Resources.txt_CreateTemplateHeading;
                plotSettingsController.SeparatorVisible = false;
            }
        }

        /// <summary>
        /// Creates a new plot object w.r.t. the given main controller instance
        /// and renders it without instantly switching to the plot
        /// using an instance of <see cref="PltCreateNewPlotHandler" />.
        /// </summary>
        /// <param name="mainController">The main controller instance
        /// containing all information which are required for the plot layer
        /// creation.</param>
        /// <returns><c>true</c> is a plot without using template capture
        /// was created.
        /// <c>false</c>, of any error occured or a plot with template
        /// capture was created.</returns>
        private bool CreateNewPlot(PltMainFormController mainController)
        {
            var plotHandler = new PltCreateNewPlotHandler(mainController);
            // When the handler lacks information nothing is created and the command reports
            // failure.
            if (plotHandler.AllInformationAvailable)
            {
                plotHandler.Run(PlotLibrary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves a plot instantiated from the selected template with the recorded
        /// captures and, depending on <paramref name="renderNow" />, renders it
        /// and shows the plot dialog.
        /// </summary>
        /// <param name="mainController">The main dialog controller instance.</param>
        /// <param name="renderNow"><c>true</c>, if the saved plot should be rendered
        /// and shown. <c>false</c>, if the plot should only be saved.</param>
        /// <returns><c>true</c>, if the plot was saved (and rendered if requested),
        /// otherwise <c>false</c>.</returns>
        private bool SaveAndPlotTemplateCapture(PltMainFormController mainController, bool renderNow)
        {
            using(PltOperationRegistrator registrator = new PltOperationRegistrator(new
                PltOperationImpl(Resources.msg_CreatingTemporaryPlot)))
            {
                if(!registrator.InitiateOperation())
                {
                    return false;
                }

                IPlotTemplate template = mainController.TemplateSelectController.SelectedTemplate;
                if(null == template)
                {
                    return false;
                }

                PltAutoCadConnector acadConnector = PltAutoCadConnector.GetCurrent(PlotLibrary.Connection);
                PltSavePlotController saveController = mainController.SaveSettingsController;
                UiSaveSettings savingSettings = saveController.PersistedSettings;

                var target = savingSettings.LibraryGroup as IPlotGroup;
                // The as-cast yields null for template groups, so captures can only be saved into
                // plot groups.
                if(null == target) // May be an IPlotTemplateGroup
                {
                    return false;
                }

                string plotName = savingSettings.Name;
                if(string.IsNullOrEmpty(savingSettings.Name)) // Cannot be null as validated in pre-close handler
                {
                    return false;
                }

                // Re-checked here because the group may have changed since the close validation
                // ran.
                if(target.ContainsPlotBase(plotName))
                {
                    return false; // Already validated in pre-close handler
                }

                // Reset any existing draw status, otherwise the plot caused by PlotTemplateCapture will be missing!
                // In addition, a draw burst is required to prevent any additional redraws during generation
                using(new PltPlotLibraryBlockReset(PlotLibrary))
                {
                    IPlot createdPlot;

                    using(PltProgressBar progressBar = new PltProgressBar(true))
                    {
                        progressBar.StatusMessage = Resources.msg_StoringCapture;

                        using(PlotLibrary.Connection.Document.Map.InitiateDrawBurst(false))
                        {
                            // Instantiation, info update and capture application happen inside one
                            // draw burst to avoid repeated redraws.
                            createdPlot = template.Instantiate(plotName, target);

                            // Save additional plot information
                            mainController.AdditionalPlotInfoController.UpdateValues(createdPlot);

                            IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> plotMaps
                                = mainController.RecordedCaptures;
                            if (null != plotMaps)
                            {
                                using (PlotLibrary.Connection.Document.Map.InitiateDrawBurst(false))
                                {
                                    SetPlotMaps(createdPlot, plotMaps, mainController.RecordedIslandTeltaTro);
                                }

                            }
                        }

                        // Returning inside the progress bar scope ends the operation without
                        // rendering; the plot is already saved.
                        if(!renderNow)
                        {
                            return true;
                        }
                    }

                    // Marked in use before rendering; if display model inspection fails the plot
                    // stays saved but not shown.
                    createdPlot.InUse = true;

                    PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Plot, createdPlot);
                    if(!renderer.InspectDisplayModels())
                    {
                        return false;
                    }

                    renderer.Render();
                }

                // Switch to the plot layout, save the library changes, i.e. the plot,
                // and finally close the current dialog by calling PltPlotLibrary.DisplayPlot
                acadConnector.ShowPlotDialog();
            }
            return true;
        }

        /// <summary>
        /// Creates a temporary plot from the selected template with the recorded
        /// captures and renders it into a drawing using a
        /// <see cref="PltQuickPlotHandler" />.
        /// </summary>
        /// <param name="mainController">The main dialog controller instance.</param>
        /// <returns><c>true</c>, if the temporary plot was rendered,
        /// otherwise <c>false</c>.</returns>
        private bool PlotTemplateCapture(PltMainFormController mainController)
        {
            using(PltOperationRegistrator registrator =
                new PltOperationRegistrator(new PltOperationImpl(Resources.msg_CreatingTemporaryPlot)))
            {
                if(!registrator.InitiateOperation())
                {
                    return false;
                }

                IPlotTemplate template = mainController.TemplateSelectController.SelectedTemplate;
                if(null == template)
                {
                    return false;
                }
                
                // Create temporary plot
                PltSavePlotController saveController = mainController.SaveSettingsController;
                UiSaveSettings savingSettings = saveController.PersistedSettings;
                // A temporary plot may be created without a name, so null becomes an empty string.
                string name = savingSettings.Name ?? string.Empty;

                Document innerTemplateSession = null;
                IPlot createdPlot;
                IPlotLibrary library = PlotLibrary.Connection.Library;

                using(PltProgressBar progressBar = new PltProgressBar(true, false))
                {
                    progressBar.StatusMessage = Resources.msg_StoringCapture;

                    using(PlotLibrary.Connection.Document.Map.InitiateDrawBurst(false))
                    {
                        createdPlot = library.CreateTemporaryInstance(template, name);

                        // Save additional plot information
                        mainController.AdditionalPlotInfoController.UpdateValues(createdPlot);

                        IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> plotMaps = mainController.RecordedCaptures;
                        if (null != plotMaps && plotMaps.Count > 0)
                        {
                            // Save template session iff required
                            KeyValuePair<IPlotMap, PlotCaptureInfo> numberedMap = plotMaps[0];
                            // The map style document is taken only when the first capture belongs
                            // to draw index 0, matching the island map rule in SetPlotMaps.
                            if (0 == numberedMap.Key.DrawIndex)
                            {
                                // The current map style info is only requested for the map with draw index 0
                                Document currentMapStyleInfo = numberedMap.Value.GetCurrentMapStyleInfo<Document>();
                                innerTemplateSession = currentMapStyleInfo;
                            }
                            SetPlotMaps(createdPlot, plotMaps, mainController.RecordedIslandTeltaTro);
                        }
                    }
                }
                
                var renderer = new PltQuickPlotHandler(createdPlot);
                renderer.RenderIntoDwg(true, innerTemplateSession);
            }
            return true;
        }

        // Returns true if argument is an internal document and not a foreign
        // document
        private bool ValidateAutoCadDocument(Document acadDocument)
        {
            // Reference comparison against open documents decides whether the capture's document
            // is still open.
            foreach(Document doc in Application.DocumentManager)
            {
                if(doc == acadDocument) return true;
            }
            return false;
        }

        // Applies the captures from the maps to the created instance
        private void SetPlotMaps(IPlotBase createdPlot, IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> recordedCaptures,
            PltIslandTeltaTro islandTeltaTro)
        {
            foreach(var item in recordedCaptures)
            {
                var modified = false;
                IPlotMap map = item.Key;

                long index = map.DrawIndex;

                // Each captured map is matched to the instantiated plot by draw index; a missing
                // index means the template no longer matches and aborts with an exception.
                IPlotMap mapToAdapt = createdPlot.GetMap(index);
                if(null == mapToAdapt)
                {
                    var message = string.Format(Resources.error_MapPlaceholderIndexNotFound, index,
                        createdPlot.Name);
                    throw new TemplateMismatchException(message);
                }

                PlotCaptureInfo captureInfo = item.Value;
                // Capture position and display model are only copied when the capture defines them
                // and the template map does not already fix them.
                if(captureInfo.IsCaptureDefined(CaptureDefinitions.CaptureOnly))
                {
                    if(!map.IsCaptureDefined(CaptureDefinitions.CaptureOnly))
                    {
                        var normalizedCaptureInsertionPoint = captureInfo.NormalizedCapture;
                        Point worldPoint = normalizedCaptureInsertionPoint.WorldInsertion;

                        TBConnection connection = mapToAdapt.Connection.Connection;

                        // The orientation is converted from the capture's unit into the
                        // connection's angle unit before resetting the capture.
                        double angleRadians =
                            normalizedCaptureInsertionPoint.WorldOrientation
                                .FromUnitToUnit(normalizedCaptureInsertionPoint.OrientationUnit,
                                    connection.GetUnit(MeasuringUnitType.Angle));

                        mapToAdapt.ResetCapture(worldPoint, angleRadians, captureInfo.MaxScale);
                        modified = true;
                    }
                }
                if(captureInfo.IsCaptureDefined(CaptureDefinitions.DisplayModelOnly))
                {
                    if(!map.IsCaptureDefined(CaptureDefinitions.DisplayModelOnly))
                    {
                        mapToAdapt.DisplayModel = captureInfo.DisplayModel;
                        modified = true;
                    }
                }

                // Refresh runs once per map, only when something was changed.
                if(modified)
                {
                    createdPlot.Refresh();
                }
            }

            // The island map is built only for map 0 and only when the first capture is map 0;
            // invalid geometries surface as corrupted plot data.
            if(null != islandTeltaTro && 0 == recordedCaptures[0].Key.DrawIndex)
            {
                IPlotMap map = createdPlot.GetMap(0);
                try
                {
                    map.CreateIslandMap(islandTeltaTro.IslandFeatures, islandTeltaTro.Buffers);
                }
                catch(ArgumentException)
                {
                    throw new PlotDataCorruptedException(Resources.error_InvalidIslandMapGeometries);
                }
                createdPlot.Refresh();
            }
        }
    }
}
