// Stands in for the DevExpress WinForms suite: DevExpress.XtraLayout.Customization.UserCustomizationForm, the base of a layout's
// own customization window, a plain suite form here (only the members the parts call).
namespace DevExpress.XtraLayout.Customization
{
    /// <summary>A layout customization window that a program registers in place of the built-in one.</summary>
    public partial class UserCustomizationForm : DevExpress.XtraEditors.XtraForm
    {
    }
}
