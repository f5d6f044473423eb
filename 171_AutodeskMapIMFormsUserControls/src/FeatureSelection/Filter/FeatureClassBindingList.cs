using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.Filter
{
    /// <summary>
    /// Provides a binding list of feature classes used for binding operations related to the Filter aspect of FeatureSelection.
    /// </summary>
    internal class FeatureClassBindingList : BindingList<FeatureClass>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClassBindingList"/> class with the specified list of feature classes.
        /// </summary>
        /// <param name="list">The list of feature classes to initialize the binding list with.</param>
        internal FeatureClassBindingList(List<FeatureClass> list) : base(list)
        {
        }
        #region Add
        /// <summary>
        /// Adds a range of feature classes to the binding list.
        /// </summary>
        /// <param name="list">The collection of FeatureClass objects to add.</param>
        internal void AddRange(ICollection<FeatureClass> list)
        {
            // Not necessary to suspend bindings since an addition of item to the binding list is a raising notification event.
            foreach (FeatureClass fc in list)
            {
                // Each Add raises its own ListChanged. A null collection throws, and duplicates
                // are added again rather than skipped.
                Add(fc);
            }
        }
        #endregion
        #region Sort
        /// <summary>
        /// Sorts the items in the binding list by their feature class.
        /// </summary>
        internal void ApplySortByFeatureClass()
        {
            ((List<FeatureClass>)Items).Sort(CompareFeatureClassByCaption);
            // Sorting the wrapped List directly raises no ListChanged, so ResetBindings makes
            // bound controls reread the list. The cast holds because the constructor passes a
            // List<FeatureClass>.
            ResetBindings();
        }

        /// <summary>
        /// Compares the captions of two feature classes.
        /// </summary>
        /// <param name="x">The first feature class.</param>
        /// <param name="y">The second feature class.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the captions of the feature classes.
        /// If the return value is less than zero, <paramref name="x"/> precedes <paramref name="y"/> in the sort order.
        /// If the return value is zero, <paramref name="x"/> and <paramref name="y"/> appear in the same position in the sort order.
        /// If the return value is greater than zero, <paramref name="x"/> follows <paramref name="y"/> in the sort order.
        /// </returns>
        private static int CompareFeatureClassByCaption(FeatureClass x, FeatureClass y)
        {
            // Null feature classes sort before all others, and two nulls compare equal.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Ordinal comparison is case-sensitive by character code, so "Zone" sorts before
            // "road" ('Z' is 0x5A, 'r' is 0x72). Equal captions can swap places because List.Sort
            // is not stable.
            return string.Compare(x.Caption, y.Caption, StringComparison.Ordinal);
        }
        #endregion
    }
}
