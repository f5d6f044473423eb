using System.ComponentModel;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical splitter: lets the user resize the docked form control beside it.
    /// </summary>
    [ToolboxItem(true)]
    public class Splitter : Control
    {
        public Splitter()
        {
            if (IsDesktop)
            {
                Gui = new Ui.Desktop.Splitter(this);
            }
            else
            {
                Gui = new Ui.Web.Splitter(this);
            }
        }

        [Browsable(false)]
        public new Ui.Desktop.Splitter Desktop => (Ui.Desktop.Splitter)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.Splitter Web => (Ui.Web.Splitter)base.Web;
    }
}
