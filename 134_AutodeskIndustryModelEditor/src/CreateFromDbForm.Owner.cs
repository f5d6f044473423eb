using System.Windows.Interop;

namespace Autodesk.IndustryModelEditor
{
    internal partial class CreateFromDbForm
    {
        /// <summary>Shows the window modally over a Windows Forms window.</summary>
        public bool? ShowDialog([JetBrains.Annotations.NotNull] System.Windows.Forms.IWin32Window owner)
        {
            new WindowInteropHelper(this).Owner = owner.Handle;
            return this.ShowDialog();
        }
    }
}
