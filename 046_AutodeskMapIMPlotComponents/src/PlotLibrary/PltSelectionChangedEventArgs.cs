/*
 * Event data carrying a selection of generic type T, set once in the constructor and read back
 * through SelectedItems.
 */
using System;
namespace Autodesk.Map.IM.Plot.Components.PlotLibrary {
    public class PltSelectionChangedEventArgs<T> : EventArgs
    {
        private T mSelectedItems;
        public PltSelectionChangedEventArgs(T selectedItems)
        {
            this.mSelectedItems = selectedItems;
        }
        public T SelectedItems
        {
            get
            {
                return this.mSelectedItems;
            }
        }
    }
}
