using System;
using System.Windows.Interop;
using Autodesk.Map.IM.Forms.WpfControls.Validation;

namespace Autodesk.Map.IM.LRS.DataModel.Forms
{
    /// <summary>
    /// The mediator that CreateLrs.xaml declares among the window's resources, and the window as
    /// the owner of the dialogs it shows.
    /// </summary>
    public partial class CreateLrs
    {
        /// <summary>
        /// The validation mediator of the window's resources (x:Name there makes no field).
        /// </summary>
        private ValidationRuleMediator ValidationMediator
        {
            get { return (ValidationRuleMediator)FindResource("ValidationMediator"); }
        }

        /// <summary>
        /// The window's handle as the owner of a WinForms dialog.
        /// </summary>
        private System.Windows.Forms.IWin32Window GetWin32Window()
        {
            return new OwnerHandle(new WindowInteropHelper(this).Handle);
        }

        private sealed class OwnerHandle : System.Windows.Forms.IWin32Window
        {
            public OwnerHandle(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
