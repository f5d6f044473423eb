using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// The rows a feature container's grid shows.
    /// </summary>
    public class FeaturePropertyItemBindingList : BindingList<DynamicPropertyItem>
    {
        /// <summary>
        /// Adds the items with one reset notice at the end instead of one per item.
        /// </summary>
        public void AddRange(IEnumerable<DynamicPropertyItem> items)
        {
            bool raise = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                foreach (DynamicPropertyItem item in items)
                {
                    Add(item);
                }
            }
            finally
            {
                RaiseListChangedEvents = raise;
            }
            if (raise)
            {
                ResetBindings();
            }
        }

        /// <summary>
        /// Removes the row of the feature with the given FID; false when no row shows it.
        /// </summary>
        public bool Remove(long fid)
        {
            for (int i = 0; i < Count; i++)
            {
                var item = this[i] as FeaturePropertyItem;
                if (item != null && item.Feature != null && item.Feature.FID == fid)
                {
                    RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public DynamicPropertyItem[] ToArray()
        {
            var result = new DynamicPropertyItem[Count];
            CopyTo(result, 0);
            return result;
        }
    }
}
