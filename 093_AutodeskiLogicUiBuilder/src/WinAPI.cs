using System;
using System.Windows.Forms;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Window ownership and activation by handle, for the program's own windows.
    /// </summary>
    internal static class WinAPI
    {
        /// <summary>Makes the window with the owner handle own the form (no change when either is unknown).</summary>
        internal static void SetWindowOwner(IntPtr handle, IntPtr ownerHandle)
        {
            Form form = Control.FromHandle(handle) as Form;
            Form owner = ownerHandle == IntPtr.Zero ? null : Control.FromHandle(ownerHandle) as Form;
            if (form != null && owner != null && owner != form)
                form.Owner = owner;
        }

        internal static IntPtr GetWindowOwner(IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            return form?.Owner?.Handle ?? IntPtr.Zero;
        }

        internal static void SetActiveWindow(IntPtr handle)
        {
            (Control.FromHandle(handle) as Form)?.Activate();
        }
    }
}
