/*
 * Holds one sort key for the comparers: a property name, fixed once constructed, and a list
 * direction that can be changed afterwards; Descending flips the key's comparison result.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    public class PropertySortInfo
    {
        public string PropertyName
        {
            get;
            private set;
        }

        public ListSortDirection SortDirection
        {
            get;
            set;
        }

        public PropertySortInfo(string propertyName, ListSortDirection sortDirection)
        {
            PropertyName = propertyName;
            SortDirection = sortDirection;
        }
    }
}
