/*
 * Reports the state of a context-menu item for deleting instances. The item is enabled only when
 * the section type is Sheet or Raster and at least one item is selected. It is always visible and
 * never checked.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Common.Interfaces
{
    public class DeleteInstancesContextMenuStateHelper : ContextMenuStateHelper
    {
        public override bool Enabled
        {
            get
            {
                // With any other section type, or with a selection count of zero, the item stays
                // disabled.
                if (SectionType == SectionType.Sheet || SectionType == SectionType.Raster)
                {
                    if (SelectedCount >= 1)
                        return true;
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
                return false;
            }
        }
    }//DeleteInstancesContextMenuStateHelper
}
