/*
 * Gives one caption control for both front ends: the constructor builds the desktop or web label
 * once, and TextAlign and ToolTipText pass straight through to it, so the label keeps no text
 * settings of its own.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical label: a caption on a form.
    /// </summary>
    [ToolboxItem(true)]
    public class Label : Control
    {
        /// <summary>
        /// The same object as Gui, kept under its label interface so the alignment and tooltip
        /// members can reach it without a cast on each call.
        /// </summary>
        private readonly ILabel mGui;

        public Label()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.Label(this);
            }
            else
            {
                mGui = new Ui.Web.Label(this);
            }
            // The explicit cast throws if the chosen label does not also implement IControl.
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.Label Desktop => (Ui.Desktop.Label)base.Desktop;

        [Browsable(false)]
        public new Ui.Web.Label Web => (Ui.Web.Label)base.Web;

        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            // Read back from the GUI object, so the value is whatever that implementation last
            // stored.
            get { return mGui.TextAlignHorizontal; }
            set { mGui.TextAlignHorizontal = value; }
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return mGui.ToolTipText; }
            set { mGui.ToolTipText = value; }
        }
    }
}
