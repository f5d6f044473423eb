/*
 * Configures a plot edit dialog so that existing plots can be edited but not inserted or deleted.
 * On load it wires up the plotter settings control, the display model control and the plot update
 * handler callbacks, each only if the form contains that control. On saving, it checks that the
 * plot still exists and that its paper size equals its template's, then copies the settings
 * control's values into the attribute controls. On moving between records, it enables or disables
 * controls depending on create mode and on whether the plot has a template. All members work
 * through the shared Dialog and PlotConnection from the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Map.IM.Api;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Display.DisplayModelManagement;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Forms;

using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;

    /// <summary>
    /// Dialog plugin for plot edit dialogs.
    /// </summary>
    /// <remarks>
    /// This plugin handles the following tasks:
    /// <list type="bullet">
    /// <item>Forbid inserting of new plots.</item>
    /// <item>Connect plot setting controls with their corresponding datasource.</item>
    /// <item>Disable controls for a plot, when its plottemplate has bound attributes.</item>
    /// <item>Disable all controls when edit mode is active.</item>
    /// <item>Add and remove display model from plot.</item>
    /// </list>
    ///</remarks>
    public class PltPlotDialogPlugin : PltFeatureClassDialogPlugin
    {
        /// <summary>
        /// Creates a new plugin instance.
        /// </summary>
        public PltPlotDialogPlugin()
        {
            // Both record actions are switched off, so this dialog can only show and edit plots
            // that already exist.
            AllowRecordInsertion = false;
            AllowRecordDeletion = false;

            // disable control blocking when record is saved while
            // move button is pressed
            BlockControlsOnRecordMove = false;
        }

        /// <summary>
        /// Initializes the plot dialog.
        /// </summary>
        protected override void OnPltDialogPluginLoad()
        {
            PltSettingsControl plotterSettingsControl;
            // The settings control is optional on the form; without it, paper size is later read
            // from the PAPER_WIDTH and PAPER_HEIGHT controls.
            if (TryGetPlotterSettingsControl(out plotterSettingsControl))
            {
                InitPltSettingControl(plotterSettingsControl);
            }

            PltDisplayModelInfo displayModelControl;
            if (TryGetDisplayModelControl(out displayModelControl))
            {
                // The provider is built on the current plot connection and supplies last used plot
                // display models to the control.
                displayModelControl.DisplayModelSettingsProvider = new PltDisplayModelInfoController.LastUsedPlotDisplayModelsProvider(PlotConnection);

                displayModelControl.AllowDisplayModelUnset = false;
                displayModelControl.AllowRemoveDisplayModel = true;

                displayModelControl.DisplayModelCaption = Properties.Resources.txt_PlotDisplayModel;
                displayModelControl.LoadValues(PlotConnection, null);
                // Subscribes the control to the same two record events this plugin overrides, so
                // it follows record changes and saves together with the plot.
                displayModelControl.RegisterDialogRecordEvents(Dialog, RecordActions.RecordMoved | RecordActions.RecordUpdating);
                // Choosing a display model switches the dialog to edit mode, so the choice becomes
                // a pending change on the record.
                displayModelControl.DisplayModelSelected += (e, m) => { Dialog.Mode = DialogMode.Edit; };

                displayModelControl.AllowDefaultRepositoryFallback = true;
                displayModelControl.SilentDisplayModelLoadErrorHandling = true;
            }

            // initialize plot update handler
            PltDialogPlotUpdateHandler plotUpdateHandler = GetPlotUpdateHandler();

            // Passed as a method group, so the handler re-evaluates the DISPLAYMODEL and
            // DISPLAYMODEL_MAP lookup each time it enumerates the result.
            plotUpdateHandler.GetDisplayModelControls = GetDisplayModelControls;
            // Builds the prompt texts used when a display model is assigned to a template that
            // already has plots; each of the three texts embeds the template name.
            plotUpdateHandler.InitDisplayModelUpdateDialog = (IPlotTemplate plotTemplate, out string mainInstruction, out string updateAllButtonText, out string keepDmButtonText) =>
                {
                    // init dialog
                    string templateName = plotTemplate.Name;

                    mainInstruction = string.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_AssignDisplayModelToTemplateWithPlots, templateName);
                    updateAllButtonText = string.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_UpdatePlotInstanceTaskDialogButton, templateName);
                    keepDmButtonText = String.Format(Autodesk.Map.IM.Plot.Components.Properties.Resources.txt_DontUpdatePlotInstanceTaskDialogButton, templateName);
                };
            plotUpdateHandler.CreatePlotUpdater = (plotTemplate, currentFeature) =>
                {
                    // Every updater created through this callback is switched to update the
                    // display models of the template's plots as well.
                    var plotUpdater = plotTemplate.CreatePlotUpdater();
                    plotUpdater.UpdatePlotDisplayModels = true;
                    return plotUpdater;
                };
        }

        /// <inheritdoc/>
        public override void OnRecordUpdating(object sender, RecordModifyCancelEventArgs e)
        {
            // The base checks run first, and a cancel from them ends this handler before any
            // lookup or message.
            base.OnRecordUpdating(sender, e);

            if (e.Cancel)
            {
                return;
            }

            IPlotConnection plotConnection;
            long plotId;

            if (!VerifyActiveRecord(out plotConnection, out plotId))
            {
                e.Cancel = true;
                return;
            }

            // The active record may refer to a plot that no longer exists in the library; saving
            // is then refused with an error.
            IPlotBase plotBase = PlotConnection.Library.FindPlotBase(plotId);

            if (null == plotBase)
            {
                PltTools.ShowError(Autodesk.Map.IM.Plot.Components.Properties.Resources.error_PlotTemplateNoLongerExists);
                e.Cancel = true;
                return;
            }

            // variables to be updated based on the plot's source
            PltSettingsControl plotterSettingsControl =
                FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotSettingControl), true) as PltSettingsControl;

            // paper dimenions are retrieved from different sources
            double paperWidth, paperHeight;
            // Stays null when there is no settings control, which is safe because the attribute
            // write-back below returns early in that case.
            IPlotInfo plotInfo = null;

            // update plot info
            if (null != plotterSettingsControl)
            {
                try
                {
                    // Reading PlotInfo can throw PaperNotSupportedException, caught below; an
                    // invalid or missing plot info also cancels the save without a message.
                    plotInfo = plotterSettingsControl.PlotInfo;

                    if (null == plotInfo || !plotInfo.IsValid)
                    {
                        // dont save dialog data, if it is invalid
                        e.Cancel = true;
                        return;
                    }

                    paperWidth = plotInfo.PaperWidth;
                    paperHeight = plotInfo.PaperHeight;
                }
                catch (PaperNotSupportedException)
                {
                    PltTools.ShowError(Properties.Resources.error_pixelPaperNotSupported);
                    e.Cancel = true;
                    return;
                }
                catch (Exception exception)
                {
                    // Any other failure goes to the global handler and the save is cancelled, so
                    // no partial settings reach the record.
                    PltGlobalExceptionHandler handler = new PltGlobalExceptionHandler(true, false);
                    handler.Handle(exception);
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                // try to get the control rendering the paper size
                Control paperWidthControl = Dialog.Controls["PAPER_WIDTH"];
                // Without a settings control, the paper size comes from the numeric values of the
                // PAPER_WIDTH and PAPER_HEIGHT controls, and both must exist on the form.
                if (null == paperWidthControl)
                {
                    PltTools.ShowError(String.Format(Properties.Resources.error_ControlForAttributeNotFoundOnForm,
                            "PAPER_WIDTH"));
                    e.Cancel = true;
                    return;
                }

                Control paperHeightControl = Dialog.Controls["PAPER_HEIGHT"];
                if (null == paperHeightControl)
                {
                    PltTools.ShowError(String.Format(Properties.Resources.error_ControlForAttributeNotFoundOnForm,
                            "PAPER_HEIGHT"));
                    e.Cancel = true;
                    return;
                }

                paperWidth = paperWidthControl.ValueNumeric;
                paperHeight = paperHeightControl.ValueNumeric;
            }

            // A plot base that is not an IPlot, or a plot without a template, skips the size
            // comparison.
            IPlot plot = plotBase as IPlot;
            IPlotTemplate plotTemplate = plot == null ? null : plot.PlotTemplate;

            if (null != plotTemplate)
            {
                // compare dimension with plot template size
                IPlotInfo templatePlotInfo = plotTemplate.PlotInfo;
                // Exact double comparison: a template of 297 by 210 and a plot of 420 by 297
                // differ, so the save is cancelled; both dimensions must match exactly.
                if (templatePlotInfo.PaperWidth != paperWidth || templatePlotInfo.PaperHeight != paperHeight)
                {
                    PltTools.ShowError(Autodesk.Map.IM.Plot.Components.Properties.Resources.msg_PaperSizeDifferentWithTemplate);
                    e.Cancel = true;
                    return;
                }
            }

            // Without a settings control the attribute controls already hold the values typed by
            // the user, so there is nothing to copy back.
            if (null == plotterSettingsControl)
            {
                return;
            }

            // Maps each attribute to its new text value; sizes use the current culture's ToString,
            // and orientation is stored as "1" for landscape and "0" for portrait.
            Dictionary<string, string> attributeValues = new Dictionary<string, string>
                {
                    {"PLOTTERNAME", plotInfo.PlotterName},
                    {"PAPER_NAME", plotInfo.PaperName},
                    {"PAPER_WIDTH", plotInfo.PaperWidth.ToString()},
                    {"PAPER_HEIGHT", plotInfo.PaperHeight.ToString()},
                    {"LANDSCAPE", plotInfo.IsLandscape ? "1" : "0"},
                    {"PLOTSTYLE", plotInfo.PlotStylesheet}
                };

            // A missing control cancels the save in the middle of the loop, so controls handled
            // before it keep their updated values.
            foreach (KeyValuePair<string, string> attributeValue in attributeValues)
            {
                string attribute = attributeValue.Key;

                Control control = Dialog.Controls[attribute];

                // cancel saving, when attribute cannot be related to a control
                if (control == null)
                {
                    PltTools.ShowError(String.Format(Properties.Resources.error_ControlForAttributeNotFoundOnForm,
                            attribute));
                    e.Cancel = true;
                    return;
                }

                // update value of current control
                control.Value = attributeValue.Value;
            }
        }

        /// <inheritdoc/>
        public override void OnRecordMoved(object sender, RecordMovedEventArgs e)
        {
            // The base handler runs first; without an active plot connection nothing here is
            // updated.
            base.OnRecordMoved(sender, e);

            IPlotConnection plotConnection;
            if (!VerifyActivePlotConnection(out plotConnection))
            {
                return;
            }

            IPlotLibrary plotLibrary = plotConnection.Library;

            PltSettingsControl plotterSettingsControl;
            bool hasPltSettingsControl = TryGetPlotterSettingsControl(out plotterSettingsControl);

            bool isCreateMode = Dialog.Mode == DialogMode.Create;

            if (hasPltSettingsControl)
            {
                // In create mode the settings control is fully locked; otherwise all options start
                // enabled and may be narrowed further below.
                plotterSettingsControl.UiEnabledControls = isCreateMode ? PltSettingsControl.ModificationOptions.None : PltSettingsControl.ModificationOptions.All;
            }

            // Create mode stops here, so no existing plot values or template restrictions are
            // applied to a new record.
            if (isCreateMode)
            {
                return;
            }

            if (Dialog.Record.Available)
            {
                long plotId = Dialog.Record.Fid();
                // FindPlotBase may return null; LoadPlotterSettings then clears the settings
                // control, and the plot is treated as having no template.
                IPlotBase plotBase = plotLibrary.FindPlotBase(plotId);

                LoadPlotterSettings(plotBase);

                // fetch plot template for plot
                IPlot plot = plotBase as IPlot;
                IPlotTemplate plotTemplate = plot == null ? null : plot.PlotTemplate;
                bool hasPlotTemplate = null != plotTemplate;

                if (hasPlotTemplate)
                {
                    // block and disable controls of plot template restricted attributes
                    var templateBlockedAttributes = Data.Model.DMConst.GetTemplateBlockedAttributes("PLT_PLOT");
                    // Both attribute lists are for the PLT_PLOT table; blocked attributes are
                    // always disabled, while predefined ones are passed with the template's
                    // feature to SetControlsEnabledOnNull.
                    var templatePredefinedAttributes = Data.Model.DMConst.GetTemplatePredefinedAttributes("PLT_PLOT");

                    SetControlsEnabled(templateBlockedAttributes, false);
                    SetControlsEnabledOnNull(templatePredefinedAttributes, plotTemplate.Feature);
                }
                else
                {
                    // enable template restricted attributes, when no template is attached
                    SetControlsEnabled(Data.Model.DMConst.GetTemplateBlockedAttributes("PLT_PLOT"), true);
                    // Re-enables both attribute sets, because a previous record with a template
                    // may have left them disabled.
                    SetControlsEnabled(Data.Model.DMConst.GetTemplatePredefinedAttributes("PLT_PLOT"), true);
                }

                // load plot and paper attributes into plot settings control
                if (hasPltSettingsControl)
                {
                    // With a template, the Device and PaperSize flags are removed from All, so
                    // plotter and paper size stay fixed while the other options remain editable.
                    PltSettingsControl.ModificationOptions enabledControlsOptions =
                        PltSettingsControl.ModificationOptions.All;

                    if (hasPlotTemplate)
                    {
                        // disable changing plotter and paper size
                        enabledControlsOptions &= ~PltSettingsControl.ModificationOptions.Device;
                        enabledControlsOptions &= ~PltSettingsControl.ModificationOptions.PaperSize;
                    }

                    plotterSettingsControl.UiEnabledControls = enabledControlsOptions;
                }
            }
            else if (hasPltSettingsControl)
            {
                // With no current record, the settings control is emptied and locked.
                plotterSettingsControl.PlotInfo = null;
                plotterSettingsControl.UiEnabledControls = PltSettingsControl.ModificationOptions.None;
            }
        }

        /// <inheritdoc/>
        protected override void OnMetaTablesLoaded()
        {
            // Without a connector for this plot connection there are no plotter devices to
            // refresh.
            PltAutoCadConnector plotConnector = PltAutoCadConnector.GetCurrent(PlotConnection);
            if (null == plotConnector)
            {
                return;
            }

            // re-initialize available plotter devices
            plotConnector.ResetPlotters();
        }

        /// <inheritdoc/>
        protected override IPlotBase ResolvePlotBase(Feature currentFeature)
        {
            if (null == currentFeature)
            {
                // A null feature cannot be resolved and is rejected instead of being looked up in
                // the library.
                throw new ArgumentNullException("currentFeature");
            }

            return PlotConnection.Library.FindPlotBase(currentFeature.FID);
        }

        private IEnumerable<Control> GetDisplayModelControls()
        {
            // Yields only the controls that exist: first the plot display model, then the main map
            // display model, so the sequence may be empty.
            Control plotDisplayModelControl = Dialog.Controls["DISPLAYMODEL"];
            if (null != plotDisplayModelControl)
            {
                yield return plotDisplayModelControl;
            }

            Control mainMapDisplayModelControl = Dialog.Controls["DISPLAYMODEL_MAP"];
            if (null != mainMapDisplayModelControl)
            {
                yield return mainMapDisplayModelControl;
            }
        }

        /// <summary>
        /// Initializes the form control that rules the plotter settings according to the passed settings.
        /// </summary>
        private void LoadPlotterSettings(IPlotBase plotBase)
        {
            // update controls that represent plot template and physical plotter/paper
            PltSettingsControl plotterSettingsControl =
                FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotSettingControl), true) as PltSettingsControl;
            // Uses the same lookup as TryGetPlotterSettingsControl; a form without the control
            // leaves nothing to load.
            if (null == plotterSettingsControl)
            {
                return;
            }

            // attach plot info data
            IPlotInfo plotInfo = null == plotBase ? null : plotBase.PlotInfo;
            // A null plot base sets PlotInfo to null, which clears the control.
            plotterSettingsControl.PlotInfo = plotInfo;
        }

        private bool TryGetPlotterSettingsControl(out PltSettingsControl plotterSettingsControl)
        {
            // The "as" cast gives null when the registered control is missing or has another type,
            // and the method then returns false.
            plotterSettingsControl = FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotSettingControl), true) as PltSettingsControl;
            return null != plotterSettingsControl;
        }

        private bool TryGetDisplayModelControl(out PltDisplayModelInfo displayModelControl)
        {
            displayModelControl = FrmControlRegistry.Instance.GetRuntimeControl(Dialog, typeof(FrmPlotDisplayModelControl), true) as PltDisplayModelInfo;
            return null != displayModelControl;
        }

        private void InitPltSettingControl(PltSettingsControl settingControl)
        {
            if (null == settingControl)
            {
                throw new ArgumentNullException("settingControl");
            }

            // Loads the plotter values and makes any settings change switch the dialog to edit
            // mode, the same way as the display model control.
            MethodInvoker initMethod = () =>
            {
                settingControl.LoadValues(PlotConnection, false);
                settingControl.SettingsChanged += (e, m) => { Dialog.Mode = DialogMode.Edit; };
            };

            // Invoke runs the initialization synchronously on the control's UI thread when called
            // from another thread; otherwise it runs directly.
            if (settingControl.InvokeRequired)
            {
                settingControl.Invoke(initMethod);
            }
            else
            {
                initMethod();
            }
        }
    }
}
