/*
 * Holds one grid column's settings as public fields: caption, name, position, width, current text,
 * a Windows Forms control, a dialog control and a text format. The constructor creates the format
 * and zeroes ExtendedWidth.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.DialogControls;

namespace Autodesk.Map.IM.Forms.GridControl
{
    internal class GridColumn
    {
        public string Caption;
        public string Name;
        public int Left;
        public int Width;
        public string Value;
        public System.Windows.Forms.Control Control;
        public Autodesk.Map.IM.Forms.DialogControls.Control DialogControl;
        public StringFormat Format;
        public int ExtendedWidth;
        public GridColumn()
        {
            Format = new StringFormat();
            ExtendedWidth = 0;
        }
    }
}
