using System.Windows;
using System.Windows.Interop;

namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
    /// <summary>
    /// The wizard window that shows the page, as the owner of the WinForms task dialogs the page shows.
    /// </summary>
    public partial class ManageMapMainUserPage
    {
        private System.Windows.Forms.IWin32Window GetWin32Window()
        {
            return new OwnerHandle(new WindowInteropHelper(Window.GetWindow(this)).Handle);
        }

        private sealed class OwnerHandle : System.Windows.Forms.IWin32Window
        {
            public OwnerHandle(System.IntPtr handle)
            {
                this.Handle = handle;
            }

            public System.IntPtr Handle { get; private set; }
        }
    }
}
