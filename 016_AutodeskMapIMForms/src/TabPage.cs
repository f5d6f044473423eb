using System.ComponentModel;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical tab page: one page of a tab control, holding other form controls.
    /// </summary>
    [ToolboxItem(false)]
    public class TabPage : ContainerControl
    {
        public TabPage()
        {
            if (IsDesktop)
            {
                Gui = new Ui.Desktop.TabPage(this);
            }
            else
            {
                Gui = new Ui.Web.TabPage(this);
            }
        }

        [Browsable(false)]
        public new Ui.Desktop.TabPage Desktop => (Ui.Desktop.TabPage)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.TabPage Web => (Ui.Web.TabPage)base.Web;
    }
}
