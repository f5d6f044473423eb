/*
 * Makes a context-menu entry enabled only when exactly one item is selected, while the entry is
 * always visible and never checked. The selection count comes from the ContextMenuStateHelper
 * base.
 */
namespace Autodesk.Common.Interfaces
{
    public class LocateInstanceContextMenuStateHelper : ContextMenuStateHelper
    {
        #region public property -- ContextMenuStateHelper override

        public override bool Enabled
        {
            get
            {
                // No selection and a multiple selection both disable the entry.
                if (SelectedCount == 1)
                {
                    return true;
                }
                else return false;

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
