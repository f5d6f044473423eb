using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    /// <summary>
    /// Desktop UI of a container control in design mode.
    /// </summary>
    [ToolboxItem(false)]
    public class UserControl : System.Windows.Forms.UserControl, IControl
    {
        private Autodesk.Map.IM.Forms.ContainerControl mOwner;

        internal UserControl(Autodesk.Map.IM.Forms.ContainerControl owner)
        {
            mOwner = owner;
        }

        public Control Owner => mOwner;
    }
}
