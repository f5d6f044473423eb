using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using ImDataAttribute = Autodesk.Map.IM.Data.Attribute;
using ImFeature = Autodesk.Map.IM.Data.Feature;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Contains data for <see cref="IPlotTemplateInstanceUpdater.PlotFeatureUpdating"/>.
    /// </summary>
    public class PlotFeatureUpdatingEventArgs : CancelEventArgs
    {
        private readonly List<ImDataAttribute> attributeUpdates = new List<ImDataAttribute>();

        public PlotFeatureUpdatingEventArgs(
            [NotNull] IPlot plot,
            [NotNull] ImFeature templateFeature,
            [NotNull] ImFeature plotFeature
            )
            : base(false)
        {
            // The template and plot features are only passed through here; the attribute list
            // starts empty and is filled only through AddAttributeUpdate.
            Plot = plot;
            TemplateFeature = templateFeature;
            PlotFeature = plotFeature;
        }

        /// <summary>
        /// The plot whose feature is to be updated.
        /// </summary>
        [NotNull]
        public IPlot Plot { get; private set; }

        /// <summary>
        /// Gets the attributes that are pending update.
        /// </summary>
        /// <returns>The attribute from the plot.</returns>
        [NotNull]
        public IEnumerable<ImDataAttribute> GetAttributeUpdates()
        {
            // The live list is returned, so updates added later show up to callers that keep the
            // reference.
            return attributeUpdates;
        }

        /// <summary>
        /// The template feature that is about to be mixed-in.
        /// </summary>
        [NotNull]
        public ImFeature TemplateFeature { get; private set; }

        /// <summary>
        /// The existing plot feature that is going to be updated in Topobase.
        /// </summary>
        [NotNull]
        public ImFeature PlotFeature { get; private set; }

        /// <summary>
        /// Adds an attribute update for the next persistence succeeding this event.
        /// </summary>
        /// <remarks>The added attribute must belong to the plot feature <see cref="PlotFeature"/>.</remarks>
        /// <param name="templateAttribute">The attribute of the template feature that holds the value to be persisted in the plot.</param>
        internal void AddAttributeUpdate([NotNull] ImDataAttribute templateAttribute)
        {
            // No check is made that the attribute belongs to the right feature, and duplicates are
            // kept.
            attributeUpdates.Add(templateAttribute);
        }
    }
}
