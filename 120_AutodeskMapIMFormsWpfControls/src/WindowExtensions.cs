using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls
{
    /// <summary>
    /// Makes a window that is shown modeless (the wizard window) modal for a while.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Disables the window's parent, its WPF owner or else the native window that owns it, until
        /// the returned object is disposed. A window without a parent is left as it is.
        /// </summary>
        [NotNull]
        public static IDisposable MakeModal([NotNull] this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException("window");
            }
            Window owner = window.Owner;
            if (owner != null)
            {
                bool wasEnabled = owner.IsEnabled;
                owner.IsEnabled = false;
                return new CustomDisposable(() => owner.IsEnabled = wasEnabled);
            }
            IntPtr ownerHandle = new WindowInteropHelper(window).Owner;
            if (ownerHandle != IntPtr.Zero)
            {
                // EnableWindow returns true when the window was disabled before; such a window stays disabled.
                bool wasDisabled = EnableWindow(ownerHandle, false);
                return new CustomDisposable(() =>
                {
                    if (!wasDisabled)
                    {
                        EnableWindow(ownerHandle, true);
                    }
                });
            }
            return new CustomDisposable(() => { });
        }

        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool enable);
    }
}
