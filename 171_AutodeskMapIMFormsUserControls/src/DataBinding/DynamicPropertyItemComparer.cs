/*
 * Base for DynamicPropertyItem comparers that share one ordered list of sort keys, created with
 * the object and edited in place through PropertySortInfos; subclasses implement Compare.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    public abstract class DynamicPropertyItemComparer : IComparer<DynamicPropertyItem>
    {
        private IList<PropertySortInfo> propertyNames = new List<PropertySortInfo>();
        [NotNull]
        public IList<PropertySortInfo> PropertySortInfos
        {
            get
            {
                return this.propertyNames;
            }
        }

        public abstract int Compare(DynamicPropertyItem x, DynamicPropertyItem y);
    }
}
