/*
 * Adds a shift-coordinates entry to the document context menu for feature types with geometry, and
 * opens a ShiftCoordDialog on the document when the entry is clicked. The constructor subscribes
 * to InitMenus and then assigns the menu item through the property, whose setter attaches the
 * Click handler. InitMenus later inserts that same item with its resource caption.
 */
using Autodesk.Map.IM.Forms.Events;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Utils
{
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        private MenuItem _myShiftCoord;
        public DocumentPlugIn()
        {
            this.InitMenus += new MenusEventHandler(DocumentPlugIn_InitMenus);
            this.myShiftCoord = new MenuItem();
        }
        public virtual MenuItem myShiftCoord
        {
            get
            {
                return _myShiftCoord;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MenuItemClickEventHandler handler = new MenuItemClickEventHandler(myShiftCoord_Click);
                if (_myShiftCoord != null)
                {
                    _myShiftCoord.Click -= handler;
                }

                _myShiftCoord = value;
                if (_myShiftCoord != null)
                {
                    _myShiftCoord.Click += handler;
                }
            }
        }

        private void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            e.Menus.Item(DocumentContextMenuType.AllFeatureTypesWithGeometry).MenuItems.Add(myShiftCoord, Forms.Utils.My.Resources.Resources.shiftCoordinates);
        }
        private void myShiftCoord_Click(object sender, MenuItemClickEventArgs e)
        {
            // Show is used rather than ShowDialog, so the dialog stays open without blocking the
            // document.
            new ShiftCoordDialog(Document).Show();
        }
    }
}
