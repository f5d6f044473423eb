/*
 * Lists the four predefined button choices for a form, including None.
 */
namespace Autodesk.iLogic.UiBuilder
{
    public enum FormPredefinedButtonsEnum
    {
        None,

        OkCancelApply,
        
        OkCancel,
        
        Done,
    }
}
