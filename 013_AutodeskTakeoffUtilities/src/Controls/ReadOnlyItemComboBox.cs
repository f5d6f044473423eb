/*
 * Combo box in which items listed in ReadOnlyItems are drawn greyed out and cannot stay selected.
 * The constructor switches to owner-drawn, drop-down-list mode so OnDrawItem paints every item,
 * and hooks SelectedIndexChanged, which reverts a read-only pick to the last valid index kept in
 * mOldValueIndex. Read-only status is matched with List.Contains, so it depends on the items'
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    using Color = System.Drawing.Color;
    /// <summary>
    /// A derived combo box that supports read-only combo box item.
    /// Read-only items are displayed gray and they can't be selected.
    /// </summary>
    public class ReadOnlyItemComboBox : ComboBox
    {
        public ReadOnlyItemComboBox() 
        {
            // OwnerDrawFixed is what makes the control call OnDrawItem; DropDownList prevents
            // typing free text.
            SetProperties();
            HookEvents();
        }

        private void HookEvents()
        {
            this.SelectedIndexChanged += new EventHandler(ReadOnlyItemComboBox_SelectedIndexChanged);
        }

        // Property to gent read-only items
        public System.Collections.Generic.IList<object> ReadOnlyItems
        {
            // Returns the live list, so callers add or remove read-only items directly; nothing
            // here repaints when it changes.
            get { return mReadOnlyItems; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // A negative index, such as no selection, is left to the base drawing.
            if (e.Index < 0)
            {
                base.OnDrawItem(e);
                return;
            }

            e.DrawBackground();
            object item = this.Items[e.Index];

            if (item == null)
            {
                // A null item keeps the drawn background but gets no text.
                return;
            }

            Color textColor = e.ForeColor;

            // Read-only items get a control-coloured fill, a light border and grey text, and never
            // a focus rectangle even when they are the selected index.
            if (IsReadOnly(item))
            {              
                // fill with control color and no focus
                e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);

                // draw a border around the item
                Rectangle recBounds = new Rectangle(e.Bounds.X,
                                                        e.Bounds.Y,
                                                        e.Bounds.Width,
                                                        e.Bounds.Height);

                e.Graphics.DrawRectangle(System.Drawing.SystemPens.ControlLightLight, recBounds);

                textColor = System.Drawing.SystemColors.GrayText;
            }
            else if(e.Index == this.SelectedIndex)
            {
                e.DrawFocusRectangle();
            }

            // draw item text
            Rectangle rect = new Rectangle(e.Bounds.X,
                                            e.Bounds.Y,
                                            e.Bounds.Width,
                                            e.Bounds.Height);
            // Shrinks the text area by 2 px on each side; a 100 x 20 item draws text inside 96 x
            // 16.
            rect.Inflate(-2, -2);

            e.Graphics.DrawString(item.ToString(), e.Font, new SolidBrush(textColor), rect);
        }

        #region Private methods

        void ReadOnlyItemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A cleared selection (-1) needs no check.
            if (this.SelectedIndex < 0)
            {
                return;
            }

            if (this.SelectedIndex > this.Items.Count - 1 || IsReadOnly(this.Items[this.SelectedIndex]))
            {
                // Setting SelectedIndex raises this handler again; the restored index is normally
                // valid or -1, so the nested call returns or takes the else branch. mOldValueIndex
                // starts at -1, so a read-only first pick clears the selection.
                this.SelectedIndex = mOldValueIndex;
            }
            else
            {
                mOldValueIndex = this.SelectedIndex;
            }

            this.Invalidate();
        }

        private void SetProperties()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private bool IsReadOnly(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Contains compares with each element's Equals, so an equal but distinct object also
            // counts as read-only.
            return mReadOnlyItems.Contains(obj);
        }

        private List<object> mReadOnlyItems = new List<object>();

        /// <summary>
        /// Last index that passed the read-only check; -1 until one does.
        /// </summary>
        private int mOldValueIndex = -1;
        #endregion
    }
}
