using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;

namespace Autodesk.Map.IM.Modules.ElectricNA.Utils
{
    /// <summary>
    /// Handlers can set the inherited Cancel flag to stop the drag.
    /// </summary>
    public class FeatureDragCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        private List<FeaturePropertyItem> _featureItems;
        private DragDropEffects _dragDropEffects;

        /// <summary>
        /// Gets or sets the selected items to be dragged
        /// </summary>
        public List<FeaturePropertyItem> FeaturePropertyItems
        {
            get { return _featureItems; }
            set { _featureItems = value; }
        }

        /// <summary>
        /// Gets or sets the DragDropEffects of the drag and drop operation
        /// The default value is set by the DragDropEffects property of the FeatureDataGridView
        /// </summary>
        public DragDropEffects DragDropEffects
        {
            get { return _dragDropEffects; }
            set { _dragDropEffects = value; }
        }

        /// <summary>
        /// count is the initial capacity of the list, not a number of items. The list starts empty,
        /// and a negative count throws.
        /// </summary>
        public FeatureDragCancelEventArgs(int count)
        {
            _featureItems = new List<FeaturePropertyItem>(count);
        }

        /// <summary>
        /// A default capacity of 5; the list grows beyond it as needed.
        /// </summary>
        public FeatureDragCancelEventArgs() : this(5)
        {

        }
    }
}
