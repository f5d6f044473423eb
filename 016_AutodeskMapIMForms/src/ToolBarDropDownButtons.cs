/*
 * Keeps a reference to the owning button and a private list, and exposes the list only through
 * enumeration; nothing in this class adds items to it.
 */
using System.Collections;

namespace Autodesk.Map.IM.Forms
{
    public class ToolBarDropDownButtons : IEnumerable
    {
        private ToolBarButton mParentButton;

        private ArrayList mItems;

        internal ToolBarDropDownButtons(ToolBarButton parentButton)
        {
            this.mItems = new ArrayList();
            this.mParentButton = parentButton;
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator result = this.mItems.GetEnumerator();
            return result;
        }
    }
}
