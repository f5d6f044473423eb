/*
 * Shows a picture combo box as a select list of the items' texts, marking the owner's selected
 * item. The element has an id but no name and this view reads no postback, so a choice made in the
 * page does not reach the owner; the pictures are not drawn.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Forms.Web;

namespace Autodesk.Map.IM.Forms.Ui.Web
{
    /// <summary>
    /// Web view of a <see cref="Autodesk.Map.IM.Forms.PictureComboBox"/>: a drop-down list of the
    /// items' texts with the selected item chosen.
    /// </summary>
    public class PictureComboBox : Control, IPictureComboBox
    {
        private readonly Autodesk.Map.IM.Forms.PictureComboBox mOwner;

        internal PictureComboBox(Autodesk.Map.IM.Forms.PictureComboBox owner) : base(owner)
        {
            mOwner = owner;
        }

        public override void Render(Page page)
        {
            page.Write("<select id='" + mOwner.Guid + "'");
            if (!mOwner.Visible)
            {
                page.Write(" style='visibility:hidden;'");
            }
            page.WriteLine(">");
            PictureComboBoxItem selected = mOwner.Items.SelectedItem;
            foreach (PictureComboBoxItem item in mOwner.Items)
            {
                // An item is marked selected only when it is the same instance as SelectedItem.
                page.WriteLine("<option" + (ReferenceEquals(item, selected) ? " selected='selected'" : "") + ">" + Tools.ToHtml(item.Text) + "</option>");
            }
            page.WriteLine("</select>");
        }
    }
}
