using DevExpress.XtraEditors;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>The program's text box: a suite text edit that follows the program's theme.</summary>
    public class CommonTextEdit : TextEdit
    {
    }
}
