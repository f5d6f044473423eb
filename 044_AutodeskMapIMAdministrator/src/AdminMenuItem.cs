/*
 * A menu item that carries a settable integer index and exposes its submenu entries as MenuItems.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Administrator
{
    class AdminMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Starts at zero and takes any value assigned, with no range check.
        /// </summary>
        int _index = 0;

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        public ToolStripItemCollection MenuItems
        {
            get
            {
                // This is the live drop-down collection, so changes here show in the submenu.
                return DropDownItems;
            }
        }
    }
}
