/*
 * Overrides the base context menu state so the item is enabled only when the base reports exactly
 * one selected item, is always visible and is never checked.
 */
namespace Autodesk.Common.Interfaces
{
    public class InstancePropertiesContextMenuStateHelper : ContextMenuStateHelper
    {
        public override bool Enabled
        {
            get
            {
                if (base.SelectedCount != 1)
                {
                    return false;
                }
                return true;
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
    }
}
