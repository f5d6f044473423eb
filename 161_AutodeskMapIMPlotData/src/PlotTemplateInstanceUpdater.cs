using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Brings the plots made from a template in line with it again: the plotter and paper settings
    /// and the scale, and on request the display models of the plot and of its maps. Each plot is
    /// updated on its own; a handler of <see cref="Updating"/> may skip a plot or stop the run, and
    /// a plot that fails is reported through <see cref="UpdateFailed"/> while the others go on.
    /// </summary>
    internal class PlotTemplateInstanceUpdater : IPlotTemplateInstanceUpdater
    {
        private readonly PlotTemplate template;
        private readonly List<IPlot> plots;
        private bool updateAllSettings = true;

        internal PlotTemplateInstanceUpdater([NotNull] PlotTemplate template, [NotNull] IEnumerable<IPlot> plots)
        {
            this.template = template ?? throw new ArgumentNullException(nameof(template));
            this.plots = new List<IPlot>(plots ?? throw new ArgumentNullException(nameof(plots)));
        }

        public IPlotTemplate PlotTemplate => this.template;

        public IEnumerable<IPlot> GetPreviewAffected()
        {
            return this.plots.ToList();
        }

        public bool UpdateAllSettings
        {
            set { this.updateAllSettings = value; }
        }

        public bool UpdatePlotDisplayModels { get; set; }

        public bool UpdateMapDisplayModels { get; set; }

        public bool UpdateEmptyMapDisplayModels { get; set; }

        public event EventHandler<PlotUpdatingEventArgs> Updating;

        public event EventHandler<PlotUpdatedEventArgs> Updated;

        public event EventHandler<PlotUpdateFailedEventArgs> UpdateFailed;

        public event EventHandler<PlotFeatureUpdatingEventArgs> FeatureUpdating;

        /// <returns>The plots that were updated.</returns>
        public IEnumerable<IPlot> Update()
        {
            var updated = new List<IPlot>();
            foreach (IPlot plot in this.plots)
            {
                var updating = new PlotUpdatingEventArgs(plot);
                this.Updating?.Invoke(this, updating);
                if (updating.CancelAll)
                {
                    break;
                }

                if (updating.Cancel)
                {
                    continue;
                }

                try
                {
                    this.UpdatePlot(plot);
                }
                catch (System.Exception ex) when (this.UpdateFailed != null)
                {
                    this.UpdateFailed(this, new PlotUpdateFailedEventArgs(plot, ex));
                    continue;
                }

                updated.Add(plot);
                this.Updated?.Invoke(this, new PlotUpdatedEventArgs(plot));
            }

            return updated;
        }

        private void UpdatePlot(IPlot plot)
        {
            if (this.updateAllSettings)
            {
                var info = (PlotInfo)this.template.PlotInfo;
                info.SetAllModified(true);
                plot.PlotInfo = info;
                plot.PlotScale = this.template.PlotScale;
            }

            if (this.UpdatePlotDisplayModels)
            {
                plot.DisplayModel = this.template.DisplayModel;
            }

            if (this.UpdateMapDisplayModels || this.UpdateEmptyMapDisplayModels)
            {
                // Maps are matched by their draw order.
                foreach (IPlotMap templateMap in this.template.Maps)
                {
                    IPlotMap map = plot.GetMap(templateMap.DrawIndex);
                    if (map != null && (this.UpdateMapDisplayModels || map.DisplayModel == null))
                    {
                        map.DisplayModel = templateMap.DisplayModel;
                    }
                }
            }

            plot.Update();
        }
    }
}
