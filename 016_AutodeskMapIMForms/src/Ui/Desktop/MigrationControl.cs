/*
 * Wraps a plain WinForms panel for a forms-library migration control. It holds the library control
 * that created it and returns it through IControl.Owner.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class MigrationControl : System.Windows.Forms.Panel, Ui.Interfaces.IControl, Ui.Interfaces.IMigrationControl
    {
        #region Class Members
        Autodesk.Map.IM.Forms.MigrationControl mOwner;
        #endregion

        #region Constructors

        internal MigrationControl(Autodesk.Map.IM.Forms.MigrationControl owner)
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
