/*
 * Gives one captioned frame for both front ends: the constructor picks the desktop or web
 * implementation by IsDesktop, and Desktop and Web return it under its own type.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical group box: a captioned frame around other form controls.
    /// </summary>
    [ToolboxItem(true)]
    public class GroupBox : ContainerControl
    {
        public GroupBox()
        {
            if (IsDesktop)
            {
                Gui = new Ui.Desktop.GroupBox(this);
            }
            else
            {
                Gui = new Ui.Web.GroupBox(this);
            }
        }

        /// <summary>
        /// The cast assumes base.Desktop holds the desktop implementation the constructor set.
        /// </summary>
        [Browsable(false)]
        public new Ui.Desktop.GroupBox Desktop => (Ui.Desktop.GroupBox)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.GroupBox Web => (Ui.Web.GroupBox)base.Web;
    }
}
