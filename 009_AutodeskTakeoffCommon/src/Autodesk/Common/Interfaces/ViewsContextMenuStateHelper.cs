/*
 * Enables its context-menu entry only when exactly one item is selected, and keeps the entry
 * always visible and never checked. The count is read from the ContextMenuStateHelper base.
 */
namespace Autodesk.Common.Interfaces
{
    public class ViewsContextMenuStateHelper : ContextMenuStateHelper
    {
        #region public property -- ContextMenuStateHelpr override

        public override bool Enabled
        {
            get
            {
                // Any count other than one, including zero, disables the entry.
                if (SelectedCount != 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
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

        #endregion
    }
}
