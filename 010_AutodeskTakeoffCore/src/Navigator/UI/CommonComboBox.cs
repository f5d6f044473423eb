/*
 * A combo box that cannot be typed into and whose rows are drawn by hand: the box paints each
 * row's background and focus rectangle, and hands the content to CommonComboBoxItem.Draw. Draw
 * puts the icon in the left half of the row and the name in the right half, and subclasses can
 * override it.
 */
using System.Drawing;

namespace Autodesk.Takeoff.Core.Navigator.UI
{
    #region -- class CommonComboBox --
    public class CommonComboBox : System.Windows.Forms.ComboBox
    {
        #region -- public Functions --
        public CommonComboBox()
        {
            // OwnerDrawFixed makes the control raise OnDrawItem for every row at one fixed height;
            // DropDownList rules out typed text.
            DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        }

        public void AddItem(CommonComboBoxItem item)
        {
            Items.Add(item);
        }
        #endregion

        #region -- protected & private Functions --
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // Index -1 is raised when there is no item to paint, such as the closed box with
            // nothing selected.
            if (e.Index == -1)
                return;

            e.DrawBackground();

            // Entries that are not CommonComboBoxItem, such as strings added straight to Items,
            // get only the background and focus rectangle.
            CommonComboBoxItem comboBoxItem = Items[e.Index] as CommonComboBoxItem;
            if (comboBoxItem != null)
                comboBoxItem.Draw(e.Graphics, Font, e.Bounds);

            e.DrawFocusRectangle();

            base.OnDrawItem(e);
        }
        #endregion
    }
    #endregion

    #region -- class CommonComboBoxItem --
    public class CommonComboBoxItem
    {
        #region -- public Functions --
        public CommonComboBoxItem(string name, Icon icon)
        {
            mName = name;
            mIcon = icon;
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Icon Image
        {
            get { return mIcon; }
            set { mIcon = value; }
        }

        public virtual void Draw(System.Drawing.Graphics g, System.Drawing.Font f, System.Drawing.Rectangle bound)
        {
            if (g == null)
                return;

            if (mIcon != null)
                g.DrawIcon(mIcon, new Rectangle(bound.X + 2, bound.Y, bound.Width / 2 - 4, bound.Height));

            if (!string.IsNullOrEmpty(mName))
            {
                System.Drawing.StringFormat format = new System.Drawing.StringFormat();
                format.Alignment = System.Drawing.StringAlignment.Near;
                format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;

                // The name starts at the row's midpoint and is trimmed with an ellipsis when too
                // long; it is always black, even on a highlighted row.
                g.DrawString(mName, f, System.Drawing.Brushes.Black,
                             new RectangleF(bound.Width / 2, bound.Top, bound.Width / 2, bound.Height), format);
            }
        }
        #endregion

        #region -- Private Data Member --
        private string mName;
        private Icon mIcon;
        #endregion
    }
    #endregion
}
