using System.ComponentModel;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical host panel: a plain container that other form controls are placed into at run
    /// time, such as the option page shown in the options dialog.
    /// </summary>
    [ToolboxItem(false)]
    public class MigrationControl : ContainerControl
    {
        public MigrationControl()
        {
            if (IsDesktop)
            {
                Gui = new Ui.Desktop.MigrationControl(this);
            }
        }

        [Browsable(false)]
        public new Ui.Desktop.MigrationControl Desktop => (Ui.Desktop.MigrationControl)base.Desktop;
    }
}
