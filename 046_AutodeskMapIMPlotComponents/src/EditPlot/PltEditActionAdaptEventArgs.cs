using System;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Event args for <see cref="PltEditActionBase.AdaptActionToPlot"/> to allow cancellations etc.
    /// </summary>
    public class PltEditActionAdaptEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionAdaptEventArgs"/> class.
        /// </summary>
        /// <param name="pltEditAction">The PLT edit action to adapt.</param>
        /// <param name="selectedPlotBase">The selected plot base.</param>
        /// <param name="selectedNode">The selected node.</param>
        public PltEditActionAdaptEventArgs([NotNull] UniversalAction pltEditAction, [NotNull] IPlotBase selectedPlotBase, [NotNull] INodeInformation selectedNode):base(false)
        {
            // All three arguments are required, so the properties are never null after
            // construction.
            if (pltEditAction == null)
            {
                throw new ArgumentNullException("pltEditAction");
            }
            if (selectedPlotBase == null)
            {
                throw new ArgumentNullException("selectedPlotBase");
            }
            if (selectedNode == null)
            {
                throw new ArgumentNullException("selectedNode");
            }
            EditAction = pltEditAction;
            SelectedPlotBase = selectedPlotBase;
            SelectedNode = selectedNode;
        }
        /// <summary>
        /// Gets the edit action.
        /// </summary>
        /// <value>The edit action.</value>
        [NotNull]
        public UniversalAction EditAction { get; private set; }
        /// <summary>
        /// Gets the plot base.
        /// </summary>
        /// <value>The plot base.</value>
        [NotNull]
        public IPlotBase SelectedPlotBase { get; private set; }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        /// <value>The selected node.</value>
        [NotNull]
        public INodeInformation SelectedNode { get; private set; }
    }
}
