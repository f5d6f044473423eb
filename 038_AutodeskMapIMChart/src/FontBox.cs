/*
 * Shows a font as "name, size" text. A click on the control or its docked label runs PickFont,
 * which opens the font dialog on the current font; on OK the SelectedFont setter stores the
 * choice, rewrites the text and raises SelectedFontChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Chart
{
    /// <summary>
    /// Shows the name and size of a font; a click opens the font dialog to pick another.
    /// </summary>
    internal class FontBox : UserControl
    {
        private readonly Label mText = new Label();
        private Font mSelectedFont;

        public event EventHandler SelectedFontChanged;

        public FontBox()
        {
            this.Height = 21;
            mText.Dock = DockStyle.Fill;
            mText.TextAlign = ContentAlignment.MiddleLeft;
            // The label fills the whole control, so most clicks reach the label rather than the
            // control; that is why both are hooked.
            mText.Click += (sender, e) => this.PickFont();
            this.Controls.Add(mText);
            this.Click += (sender, e) => this.PickFont();
        }

        public Font SelectedFont
        {
            get
            {
                return mSelectedFont;
            }
            set
            {
                // Equal fonts, or null set over null, return early without the event.
                if (object.Equals(mSelectedFont, value))
                {
                    return;
                }
                mSelectedFont = value;
                // A 12-point Arial shows as "Arial, 12"; null clears the text.
                mText.Text = value == null ? string.Empty : value.Name + ", " + value.SizeInPoints;
                if (SelectedFontChanged != null)
                {
                    SelectedFontChanged(this, EventArgs.Empty);
                }
            }
        }

        private void PickFont()
        {
            using (FontDialog dialog = new FontDialog())
            {
                // With nothing selected yet, the dialog opens on the control's own font.
                dialog.Font = mSelectedFont ?? this.Font;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.SelectedFont = dialog.Font;
                }
            }
        }
    }
}
