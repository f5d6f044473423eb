/*
 * Combo box that swallows Tab key messages and changes how Left and Right are handled in its
 * editable style, passing all other keys to the base class.
 */
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    class CustomDataGridComboBox : ComboBox
    {
        protected override bool ProcessKeyMessage(ref Message m)
        {
            switch( (Keys)(int)m.WParam )
            {
                case Keys.Tab:
                    return true;
                case Keys.Left:
                case Keys.Right:
                    // Only the typeable DropDown style returns false here; list styles fall
                    // through to base handling.
                    if( DropDownStyle == ComboBoxStyle.DropDown )
                        return false;
                    break;
            }
            return base.ProcessKeyMessage(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
