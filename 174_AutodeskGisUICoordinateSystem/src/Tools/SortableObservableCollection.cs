/*
 * Re-sorts an observable collection in place with its comparer. RefreshSort clears the collection
 * and re-adds the items in order, so observers see a reset, then one add per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Gis.UI.CoordinateSystem.Tools
{
    internal class SortableObservableCollection<T> : ObservableCollection<T>
    {
        private IComparer<T> comparer;

        public SortableObservableCollection(IComparer<T> comparer) : base()
        {
            this.comparer = comparer;
        }

        public void RefreshSort()
        {
            List<T> list = this.ToList<T>();
            list.Sort(this.comparer);
            this.Clear();
            foreach (var item in list)
            {
                base.Add(item);
            }
        }
    }
}
