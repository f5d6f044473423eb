using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>A combo box whose value is only chosen from its list, never typed.</summary>
    public class NotEditableComboBox : ComboBoxEdit
    {
        public NotEditableComboBox()
        {
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }
    }
}
