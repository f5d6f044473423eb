/*
 * Shows text in a read-only, multiline, monospaced box that fills a 700 by 500 window; the
 * overridden Text reads and writes that box, while Title sets the window caption.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>A window that shows a text read-only (the code a template generates), titled by Title.</summary>
    public class ShowTextDialog : Form
    {
        /// <summary>
        /// Word wrap is off and both scroll bars are on, so long generated lines stay whole and
        /// scroll sideways instead of breaking.
        /// </summary>
        private readonly TextBox txtText = new TextBox
                                           {
                                               Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both,
                                               WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f)
                                           };

        public ShowTextDialog()
        {
            this.Size = new Size(700, 500);
            this.Controls.Add(this.txtText);
        }

        /// <summary>
        /// Title goes through base.Text because the overridden Text is routed to the box rather
        /// than to the caption.
        /// </summary>
        public string Title
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>The text shown.</summary>
        public override string Text
        {
            get { return this.txtText?.Text ?? base.Text; }
            set { if (this.txtText != null) this.txtText.Text = value; else base.Text = value; }
        }
    }
}
