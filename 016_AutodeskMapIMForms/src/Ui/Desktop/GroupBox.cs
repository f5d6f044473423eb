/*
 * Wraps a WinForms group box as the desktop side of a forms-library group box. It holds the
 * library control that created it and hands it back through IControl.Owner, so code holding only
 * the desktop control can reach the library object.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class GroupBox : System.Windows.Forms.GroupBox, Ui.Interfaces.IControl, Ui.Interfaces.IGroupBox
    {
        #region Class Members
        Autodesk.Map.IM.Forms.GroupBox mOwner;
        #endregion

        #region Constructors
        internal GroupBox(Autodesk.Map.IM.Forms.GroupBox owner)
        {
            mOwner = owner;
        }
        #endregion

        #region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
        #endregion
    }
}
