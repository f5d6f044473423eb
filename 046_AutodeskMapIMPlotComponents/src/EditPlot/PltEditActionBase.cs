using System;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{

    /// <summary>
    /// Abstract action class which is created by <see cref="PltEditPlotController"/> instances and used to execute custom actions inside the <see cref="PltFeatureExplorerController"/> and <see cref="PltStateExplorerController"/>.
    /// </summary>
    public abstract class PltEditActionBase : UniversalAction
    {
        #region fields

        private PltEditPlotController editPlotController;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionBase"/> class with no predefined properties or methods.
        /// </summary>
        protected PltEditActionBase(string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled)
            : this(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, null, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionBase"/> class with predefined methods to adapt to a selection change in the 
        /// <see cref="PltFeatureExplorerController"/> or <see cref="PltStateExplorerController"/> and a method which will be called when the action is executed (clicked).
        /// </summary>
        protected PltEditActionBase(string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, adaptActionToSelection, executeAction)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionBase"/> class with no predefined properties or methods.
        /// </summary>
        protected PltEditActionBase([CanBeNull]PltEditPlotController editPlotControllerArg, string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, adaptActionToSelection, executeAction)
        {
            editPlotController = editPlotControllerArg;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionBase"/> class with no predefined properties or methods.
        /// </summary>
        protected PltEditActionBase([CanBeNull]PltEditPlotController editPlotControllerArg, string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, bool visible, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, visible, adaptActionToSelection, executeAction)
        {
            editPlotController = editPlotControllerArg;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PltEditActionBase"/> class with no predefined properties or methods.
        /// </summary>
        protected PltEditActionBase(string key, string contextMenuCaption, string tooltipText, string toolbarImageName, bool enabled, bool visible, GenericDelegate<UniversalController, UniversalAction> adaptActionToSelection, GenericDelegate<UniversalController, UniversalAction> executeAction)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, visible, adaptActionToSelection, executeAction)
        { }

        /// <summary>
        /// Adapts to plot from the specified controller.
        /// <remarks>
        /// The <see cref="UniversalAction.Enabling"/> and <see cref="UniversalAction.Pressing"/> callbacks might be used at this code location. If not implemented, this default implementation
        /// just stores away the controller instance.
        /// </remarks>
        /// </summary>
        public virtual void AdaptActionToPlot([NotNull] PltEditPlotController controller, [NotNull] IPlot selectedPlot, [NotNull] INodeInformation selectedNode)
        {
            // Only the first adaptation binds the controller; later calls, even from another
            // controller, keep the first one.
            if (EditPlotController == null)
            {
                SetEditPlotController(controller);
            }
        }

        /// <summary>
        /// Adapts to template from the specified controller.
        /// <remarks>
        /// The <see cref="UniversalAction.Enabling"/> and <see cref="UniversalAction.Pressing"/> callbacks might be used at this code location. If not implemented, this default implementation
        /// just stores away the controller instance.
        /// </remarks>
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="selectedTemplate">The selected template.</param>
        public virtual void AdaptActionToTemplate([NotNull] PltEditPlotController controller, [NotNull] IPlotTemplate selectedTemplate, [NotNull] INodeInformation selectedNode)
        {
            // Same binding rule as AdaptActionToPlot: the first controller wins and later ones are
            // ignored.
            if (EditPlotController == null)
            {
                SetEditPlotController(controller);
            }
        }

        /// <summary>
        /// Sets the edit plot controller at the action instance, if not already done when adapting to a new node via <see cref="AdaptActionToPlot"/> or <see cref="AdaptActionToTemplate"/>.
        /// </summary>
        /// <param name="controller">The <see cref="PltEditPlotController"/> responsible for handling the action.</param>
        public virtual void SetEditPlotController([NotNull] PltEditPlotController controller)
        {
            // A null controller is rejected rather than stored, since null means not bound yet.
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            // Rebinding throws, even to the same controller, so callers check EditPlotController
            // first as the Adapt methods do.
            if (editPlotController != null)
            {
                throw new InvalidOperationException("This PltPlotEditAction cannot be set to a different PltEditPlotController");
            }
            editPlotController = controller;
        }

        /// <summary>
        /// Gets the <see cref="PltEditPlotController"/> which has initialized this action instance.
        /// </summary>
        /// <value>The edit plot controller.</value>
        [CanBeNull]
        public PltEditPlotController EditPlotController
        {
            get { return editPlotController; }
        }
    }
}
