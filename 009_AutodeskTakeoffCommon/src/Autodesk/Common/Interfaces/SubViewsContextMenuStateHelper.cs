/*
 * Gives the context-menu state of a sub-views item that is always enabled and visible, and whose
 * checked mark follows the mChecked field.
 */
namespace Autodesk.Common.Interfaces
{
    public class SubViewsContextMenuStateHelper : ContextMenuStateHelper
    {
        public override bool Enabled
        {
            get
            {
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

        /// <summary>
        /// This class never assigns mChecked, so the mark reflects whatever value other code sets.
        /// </summary>
        public override bool Checked
        {
            get
            {
                if (mChecked)
                    return true;
                return false;
            }
        }
    }//SubViewsContextMenuStateHelper
}
