using System;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection
{
    /// <summary>
    /// FeatureSelectionExplorer user control
    /// </summary>
    public partial class FeatureSelectionExplorerControl : UserControl
    {
        private FeatureSelectionEnhancedLayer featureSelectionLayer;
        private ExplorerUniversalController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionExplorerControl"/> class.
        /// </summary>
        /// <param name="isThemeSupportable">if set to <c>true</c> themes are supported.</param>
        public FeatureSelectionExplorerControl(bool isThemeSupportable)
        {
            // Must be set before InitializeComponent, which passes IsThemeSupportable to the
            // FeatureExplorerUserControl constructor.
            this.IsThemeSupportable = isThemeSupportable;
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionExplorerControl"/> class.
        /// </summary>
        public FeatureSelectionExplorerControl(): this(false) { }

        /// <summary>
        /// Initializes the specified feature selection layer.
        /// </summary>
        /// <param name="featureSelectionLayer">The feature selection layer.</param>
        internal void Initialize(FeatureSelectionEnhancedLayer featureSelectionLayer)
        {
            // Same checks the controller makes, so bad input is rejected before any state is
            // changed.
            if (featureSelectionLayer == null) { throw new ArgumentNullException("featureSelectionLayer"); }
            if (featureSelectionLayer.Document == null) { throw new ArgumentException("No Topobase document is on the layer.", "featureSelectionLayer"); }

            this.featureSelectionLayer = featureSelectionLayer;

            // The designer shows the zoom-on-click button by default. It is hidden only when the
            // map cannot zoom.
            if (!this.featureSelectionLayer.Document.Map.IsValid(Map.MapLogic.Members.ZoomGoTo))
            {
                this.featureExplorerUserControl.ShowZoomOnClickButton = false;
            }
            // The controller attaches itself to the layer's selection events and to the explorer
            // control.
            controller = new ExplorerUniversalController(featureSelectionLayer.Document, featureExplorerUserControl, featureSelectionLayer);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is theme supportable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is theme supportable; otherwise, <c>false</c>.
        /// </value>
        public bool IsThemeSupportable { get; }
    }
}
