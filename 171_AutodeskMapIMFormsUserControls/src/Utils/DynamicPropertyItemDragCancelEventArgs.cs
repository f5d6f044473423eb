using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.Utils
{
    /// <summary>
    /// Cancelable event data for starting a drag of dynamic property items. Cancel comes from
    /// CancelEventArgs, and the effect is stored here.
    /// </summary>
    public class DynamicPropertyItemDragCancelEventArgs : CancelEventArgs
    {
        private DragDropEffects _dragDropEffects;

        /// <summary>
        /// The dynamic feature with the highest resolution from which the item should be dragged
        /// or null if not available.
        /// </summary>
        [CanBeNull]
        public List<DynamicPropertyItem> DynamicPropertyItems { get; set; }

        /// <summary>
        /// The effect of the drag operation.
        /// </summary>
        public DragDropEffects DragDropEffects
        {
            get { return _dragDropEffects; }
            set { _dragDropEffects = value; }
        }

        /// <param name="count">
        /// Initial count of dynamic linework resolutions for which a dynamic feature property
        /// could be dragged from.
        /// </param>
        public DynamicPropertyItemDragCancelEventArgs(int count)
        {
            // The count only sets the initial capacity, so the list always starts empty and grows
            // as needed. A negative count throws ArgumentOutOfRangeException.
            DynamicPropertyItems = new List<DynamicPropertyItem>(count);
        }

        /// <summary>
        /// Uses a default capacity of 5.
        /// </summary>
        public DynamicPropertyItemDragCancelEventArgs(): this(5)
        {
        }
    }
}
