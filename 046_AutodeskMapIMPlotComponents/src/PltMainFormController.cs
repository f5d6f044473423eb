using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Controls the plot dialog (<see cref="PltMainForm"/>): it makes the form and a controller for each of its
    /// zones, shows the form over the CAD host's window in a layout, switches layouts, and, when a footer
    /// button closes the dialog, validates and persists the zones' state before the form closes. One dialog is
    /// current at a time.
    /// </summary>
    public class PltMainFormController : IDisposable
    {
        private static PltMainFormController current;

        private readonly PltMainForm form;
        private DialogZones currentLayout = DialogZones.Unknown;
        private bool finished;

        private PltMainFormController(IPlotConnection plotConnection)
        {
            form = new PltMainForm(plotConnection);
            FooterController = new PltFooterController(form);
            TemplateSelectController = new PltSelectTemplateController(plotConnection, form.selectTemplateControl);
            SettingsController = new PltSettingsController(plotConnection, form.plotSettingsControl);
            DisplayModelController = new PltDisplayModelInfoController(plotConnection, form.plotDisplayModelControl);
            CaptureMapController = new PltCaptureMapSettingsController(form.captureControl);
            SaveSettingsController = new PltSavePlotController(plotConnection, form.savePlotControl);
            AdvancedCreateSettingsController = new PltCreateAdvancedSettingsController(form.advancedSettings);
            AdditionalPlotInfoController = new PltAdditionalPlotInfoController(form.addPlotInfoControl);

            FooterController.CancelButtonClicked += HandleCancelButtonClicked;
            form.Shown += HandleFormShown;
            form.FormClosed += HandleFormClosed;
        }

        /// <summary>Gets the current dialog's controller, or null when none was made or it was disposed.</summary>
        public static PltMainFormController Current
        {
            get { return current; }
        }

        /// <summary>Makes the controller of a new plot dialog and makes it the current one; a previous one is disposed.</summary>
        public static PltMainFormController Create(IPlotConnection plotConnection)
        {
            if (null != current)
            {
                current.Dispose();
            }
            current = new PltMainFormController(plotConnection);
            return current;
        }

        public event EventHandler Initialized;

        public event EventHandler Finished;

        public event EventHandler<CancelEventArgs> StatePersisted;

        public event EventHandler<LayoutSwitchedEventArgs> LayoutSwitched;

        public PltMainForm Form
        {
            get { return form; }
        }

        public PltFooterController FooterController { get; private set; }

        public PltSelectTemplateController TemplateSelectController { get; private set; }

        public PltSettingsController SettingsController { get; private set; }

        public PltDisplayModelInfoController DisplayModelController { get; private set; }

        public PltCaptureMapSettingsController CaptureMapController { get; private set; }

        public PltSavePlotController SaveSettingsController { get; private set; }

        public PltCreateAdvancedSettingsController AdvancedCreateSettingsController { get; private set; }

        public PltAdditionalPlotInfoController AdditionalPlotInfoController { get; private set; }

        /// <summary>Gets the zone controllers, in the order of the dialog's zones, the footer last.</summary>
        public IEnumerable<IPltUserControlController> Controllers
        {
            get
            {
                yield return TemplateSelectController;
                yield return SettingsController;
                yield return DisplayModelController;
                yield return CaptureMapController;
                yield return SaveSettingsController;
                yield return AdvancedCreateSettingsController;
                yield return AdditionalPlotInfoController;
                yield return FooterController;
            }
        }

        public string Title
        {
            get { return form.Text; }
            set { form.Text = value; }
        }

        /// <summary>Gets or sets whether the form is covered while its zones are laid out.</summary>
        public bool Covered
        {
            get { return form.Covered; }
            set { form.Covered = value; }
        }

        public DialogZones CurrentLayout
        {
            get { return currentLayout; }
        }

        /// <summary>Gets whether a layout switch is under way (zones are shown, hidden and refilled).</summary>
        public bool SwitchingLayout { get; private set; }

        /// <summary>Gets whether the form was closed.</summary>
        public bool Closed { get; private set; }

        /// <summary>Gets or sets the captures recorded for the plot's maps while the dialog ran.</summary>
        public IList<KeyValuePair<IPlotMap, PlotCaptureInfo>> RecordedCaptures { get; set; }

        /// <summary>Gets or sets the island map settings recorded while the dialog ran.</summary>
        public PltIslandTeltaTro RecordedIslandTeltaTro { get; set; }

        /// <summary>Shows the dialog in the given layout, owned by the CAD host's main window when there is one.</summary>
        public void ShowInAutoCad(DialogZones layout)
        {
            SwitchLayout(layout);
            var owner = new AutoCadWindowWrapper(IntPtr.Zero);
            if (IntPtr.Zero == owner.Handle)
            {
                // No host window to own it: the dialog stands alone.
                form.Show();
            }
            else
            {
                form.Show(owner);
            }
        }

        /// <summary>Switches the dialog to the given layout: the zones of the layout become active and visible,
        /// the others inactive, and the footer is refilled by the <see cref="LayoutSwitched"/> handlers.</summary>
        public void SwitchLayout(DialogZones layout)
        {
            if (!DialogZonesHelper.IsLayout(layout))
            {
                throw new ArgumentException("Parameter must specify a valid layout", "layout");
            }

            SwitchingLayout = true;
            try
            {
                FooterController.Clear();
                foreach (DialogZones zone in DialogZonesHelper.GetSingleZones())
                {
                    IPltUserControlController controller = GetZoneController(zone);
                    bool active = (layout & zone) != DialogZones.Unknown;
                    if (null != controller && controller.Active != active && controller.CanSetActive(active))
                    {
                        controller.Active = active;
                    }
                }
                currentLayout = layout;
                form.ZonesVisibility = layout;

                EventHandler<LayoutSwitchedEventArgs> handler = LayoutSwitched;
                if (null != handler)
                {
                    handler(this, new LayoutSwitchedEventArgs(layout, FooterController));
                }
            }
            finally
            {
                SwitchingLayout = false;
            }
            ValidateAndEnableButtons();
        }

        /// <summary>Closes the dialog. With <paramref name="persistState"/> the active zones are validated first
        /// (an invalid one keeps the dialog open), their state is persisted, and the <see cref="StatePersisted"/>
        /// handlers may still keep the dialog open.</summary>
        public void CloseForm(bool persistState)
        {
            if (persistState)
            {
                foreach (IPltUserControlController controller in Controllers)
                {
                    if (controller.Active && !controller.Validate(true))
                    {
                        return;
                    }
                }
                foreach (IPltUserControlController controller in Controllers)
                {
                    if (controller.Active)
                    {
                        controller.PersistUiState();
                    }
                }

                CancelEventArgs e = new CancelEventArgs();
                EventHandler<CancelEventArgs> handler = StatePersisted;
                if (null != handler)
                {
                    handler(this, e);
                }
                if (e.Cancel)
                {
                    return;
                }
            }
            form.Close();
        }

        /// <summary>Hides the dialog (while the user works in the drawing) or shows it again.</summary>
        public void HideForm(bool hide)
        {
            form.Visible = !hide;
        }

        /// <summary>Enables the footer's buttons when every active zone holds valid input.</summary>
        public void ValidateAndEnableButtons()
        {
            bool valid = true;
            foreach (IPltUserControlController controller in Controllers)
            {
                if (controller != FooterController && controller.Active && !controller.Validate(false))
                {
                    valid = false;
                    break;
                }
            }
            foreach (System.Windows.Forms.Button button in FooterController.GetButtons())
            {
                button.Enabled = valid;
            }
        }

        /// <summary>Fits the form's height to its visible zones.</summary>
        public void CompactForm()
        {
            form.ZonesVisibility = form.ZonesVisibility;
        }

        private IPltUserControlController GetZoneController(DialogZones zone)
        {
            switch (zone)
            {
                case DialogZones.SelectTemplate: return TemplateSelectController;
                case DialogZones.PrinterSettings: return SettingsController;
                case DialogZones.DisplayModel: return DisplayModelController;
                case DialogZones.CaptureMapSettings: return CaptureMapController;
                case DialogZones.SavePlot: return SaveSettingsController;
                case DialogZones.AdvancedCreateSettings: return AdvancedCreateSettingsController;
                case DialogZones.AdditionalPlotInfo: return AdditionalPlotInfoController;
                case DialogZones.Footer: return FooterController;
                default: return null;
            }
        }

        private void HandleFormShown(object sender, EventArgs e)
        {
            EventHandler handler = Initialized;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void HandleCancelButtonClicked(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        private void HandleFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Closed = true;
            OnFinished();
        }

        private void OnFinished()
        {
            if (finished)
            {
                return;
            }
            finished = true;
            EventHandler handler = Finished;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            foreach (IPltUserControlController controller in Controllers)
            {
                if (null != controller)
                {
                    controller.Dispose();
                }
            }
            if (!form.IsDisposed)
            {
                form.Dispose();
            }
            if (current == this)
            {
                current = null;
            }
        }
    }
}
