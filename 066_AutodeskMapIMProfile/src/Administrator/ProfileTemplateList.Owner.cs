using System.Windows.Interop;

namespace Autodesk.Map.IM.Profile.Administrator
{
    /// <summary>
    /// The window as the owner of the WinForms task dialogs it shows.
    /// </summary>
    public partial class ProfileTemplateList
    {
        private System.Windows.Forms.IWin32Window GetWin32Window()
        {
            return new OwnerHandle(new WindowInteropHelper(this).Handle);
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
