using DevExpress.XtraEditors;

namespace Autodesk.iLogic.CommonUI.UI
{
    /// <summary>The program's push button: a suite button that follows the program's theme.</summary>
    public class CommonButton : SimpleButton
    {
    }
}
