/*
 * Sets the state of a lock-style context-menu entry. It is enabled only in Sheet or Raster
 * sections with at least one selection, always visible, and checked when every selected item is
 * locked. It reads SectionType, SelectedCount, mLockedCount and mSelectedCount from the
 * ContextMenuStateHelper base.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Common.Interfaces
{
    public class LockInstancesContextMenuStateHelper : ContextMenuStateHelper
    {
        #region public property -- ContextMenuStateHelpr override

        public override bool Enabled
        {
            get
            {
                //These menu items should not be enabled when global views are selected.
                if (SectionType == SectionType.Sheet || SectionType == SectionType.Raster) 
                {
                    if (SelectedCount >= 1)
                    {
                        return true;
                    }
                    
                }

                return false;
            }
        }

        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        public override bool Checked
        {
            get
            {
                // Example: 3 locked of 3 selected shows checked, while 2 of 3 or 0 of 0 shows
                // unchecked. This reads the mSelectedCount field, not the SelectedCount property
                // used by Enabled.
                if (mLockedCount > 0 && mLockedCount == mSelectedCount)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion
    }
}
