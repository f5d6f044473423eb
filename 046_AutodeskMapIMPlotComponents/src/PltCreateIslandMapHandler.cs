using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Api;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Runs the island map settings form of a plot map. An accept button takes the chosen island features and buffers
    /// (when valid) and, if the handler applies them, makes the map an island map; a cancel button or closing the form
    /// takes none. Either way <see cref="SetIslandMapFinished"/> tells the result.
    /// </summary>
    public class PltCreateIslandMapHandler
    {
        private readonly PltIslandMapSettingsForm form;
        private readonly bool applyIslandMap;
        private bool finished;

        /// <summary>Runs the given form; the caller adds its buttons and applies the result itself unless
        /// <paramref name="applyIslandMap"/> is set.</summary>
        public PltCreateIslandMapHandler(PltIslandMapSettingsForm form, bool applyIslandMap)
        {
            if (null == form)
                throw new ArgumentNullException("form");
            this.form = form;
            this.applyIslandMap = applyIslandMap;
            form.ButtonClicked += HandleButtonClicked;
            form.FormClosed += HandleFormClosed;
            form.IslandMapSettingsControl.PropertyChanged += (sender, e) => PerformValidation();
        }

        /// <summary>Runs an island map settings form of its own, with OK and Cancel, for the given map; OK makes
        /// the map an island map.</summary>
        public PltCreateIslandMapHandler(IPlotMap plotMap)
            : this(CreateForm(plotMap), true)
        {
        }

        private static PltIslandMapSettingsForm CreateForm(IPlotMap plotMap)
        {
            if (null == plotMap)
                throw new ArgumentNullException("plotMap");
            PltIslandMapSettingsForm form = new PltIslandMapSettingsForm(plotMap);
            form.SavePanelVisible = false;
            form.AddButton(1, Properties.Resources.btn_Ok);
            form.AddButton(2, Properties.Resources.btn_Cancel);
            form.SetAcceptButton(1);
            form.SetCancelButton(2);
            return form;
        }

        /// <summary>Raised when the form is left: with the island settings when accepted, else with none.</summary>
        public event EventHandler<PltIslandMapEventArgs> SetIslandMapFinished;

        /// <summary>Raised when the accept buttons are validated; a listener may cancel to disable them.</summary>
        public event EventHandler<CancelEventArgs> AcceptButtonValidated;

        /// <summary>Whether the form may run while another plot operation is running.</summary>
        public bool AllowRunningOperation { get; set; }

        /// <summary>Whether the active drawing is made quiescent (its running command cancelled) when the form closes.</summary>
        public bool QuiescentDocumentOnClose { get; set; }

        /// <summary>Shows the form, unless another plot operation runs and that is not allowed.</summary>
        public void Run()
        {
            if (!AllowRunningOperation && !PltTools.VerifyRunningOperations(GetType()))
                return;
            PerformValidation();
            form.Show();
        }

        /// <summary>Enables the accept buttons when island features are chosen and no listener objects.</summary>
        public void PerformValidation()
        {
            CancelEventArgs args = new CancelEventArgs(!HasIslandFeatures());
            if (null != AcceptButtonValidated)
                AcceptButtonValidated(this, args);
            form.EnableAcceptButtons(!args.Cancel);
        }

        private bool HasIslandFeatures()
        {
            Autodesk.Map.IM.Data.FeatureList features = form.IslandMapSettingsControl.SelectedFeatures;
            return null != features && features.Count > 0;
        }

        private void HandleButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            if (form.IsAcceptButton(e.BtnId))
            {
                PerformValidation();
                PltIslandTeltaTro islandTeltaTro = new PltIslandTeltaTro(form.IslandMapSettingsControl.SelectedFeatures, form.IslandMapSettingsControl.Buffers);
                if (applyIslandMap)
                    form.PlotMap.CreateIslandMap(islandTeltaTro.IslandFeatures, islandTeltaTro.Buffers);
                Finish(islandTeltaTro);
            }
            else if (form.IsCancelButton(e.BtnId))
            {
                Finish(null);
            }
        }

        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            Finish(null);
        }

        private void Finish(PltIslandTeltaTro islandTeltaTro)
        {
            if (finished)
                return;
            finished = true;
            form.Close();
            if (QuiescentDocumentOnClose)
            {
                Autodesk.AutoCAD.ApplicationServices.Document document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                if (null != document && !document.Editor.IsQuiescent)
                    document.SendStringToExecute("\x03\x03", true, false, false);
            }
            if (null != SetIslandMapFinished)
                SetIslandMapFinished(this, new PltIslandMapEventArgs(islandTeltaTro));
        }
    }
}
