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
                Desktop.HandleCreated += (sender, e) => Load?.Invoke(this, e);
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

        /// <summary>
        /// Raised when the desktop page is created for showing (122's option tab pages lay themselves out then).
        /// </summary>
        public event System.EventHandler Load;

        /// <summary>
        /// Whether the web page submits its data bindings (set by 122's observation tab page).
        /// </summary>
        [Browsable(false)]
        public bool IsDataBindingsSubmitControl { get; set; }

        /// <summary>
        /// Lays the page out again for the screen's DPI, through its front end.
        /// </summary>
        protected void ReLayoutUnderHiPPI()
        {
            (Gui as Ui.Interfaces.ILayout)?.ReLayoutUnderHiPPI();
        }
    }
}
