/*
 * Hooks an existing combobox's DrawItem and SelectedIndexChanged events. Every change the
 * controller makes itself runs through RunUpdating, so the change handler ignores it. A change the
 * user makes notifies the picked item. If that item may not stay selected, the
 * UnselectableItemSelected event lets the owner name the index to fall back to, with the last
 * selectable index offered first. Dispose unhooks both events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComboBoxItem = Autodesk.Map.IM.Plot.Components.PltDisplayModelInfo.ComboBoxItem;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Runs an owner-drawn combobox of <see cref="ComboBoxItem"/>s: draws separators as lines,
    /// tells an item when the user picks it, and lets no unselectable item (separator, action) stay
    /// selected.
    /// </summary>
    public class PltComboBoxController : IDisposable
    {
        private ComboBox comboBox;
        /// <summary>
        /// True while the controller itself changes the items or the selection.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Index of the last selectable item that was selected, or -1; offered to the handler as
        /// the fallback.
        /// </summary>
        private int lastSelectableIndex = -1;

        public PltComboBoxController(ComboBox comboBox)
        {
            if (comboBox == null)
                throw new ArgumentNullException("comboBox");

            this.comboBox = comboBox;
            this.comboBox.DrawItem += HandleDrawItem;
            this.comboBox.SelectedIndexChanged += HandleSelectedIndexChanged;
        }

        /// <summary>
        /// Raised when the user picked an item that can not stay selected; the handler sets
        /// <see cref="UnselectableItemSelectedEventArgs.NewIndex"/> to the index to select instead (-1 clears).
        /// </summary>
        public event EventHandler<UnselectableItemSelectedEventArgs> UnselectableItemSelected;

        /// <summary>
        /// The selected item; setting it selects without telling the item.
        /// </summary>
        public ComboBoxItem SelectedItem
        {
            get { return comboBox.SelectedItem as ComboBoxItem; }
            set { RunUpdating(() => comboBox.SelectedItem = value); }
        }

        public IEnumerable<ComboBoxItem> GetComboBoxItems()
        {
            return comboBox.Items.OfType<ComboBoxItem>().ToList();
        }

        public void Add(ComboBoxItem item)
        {
            RunUpdating(() => comboBox.Items.Add(item));
        }

        public void Insert(int index, ComboBoxItem item)
        {
            RunUpdating(() => comboBox.Items.Insert(index, item));
        }

        public void Clear()
        {
            RunUpdating(() => comboBox.Items.Clear());
        }

        public void Dispose()
        {
            if (comboBox != null)
            {
                comboBox.DrawItem -= HandleDrawItem;
                comboBox.SelectedIndexChanged -= HandleSelectedIndexChanged;
                comboBox = null;
            }
        }

        private void RunUpdating(Action action)
        {
            // The previous flag is restored rather than cleared, so nested calls keep the outer
            // update's protection.
            bool wasUpdating = updating;
            try
            {
                updating = true;
                action();
            }
            finally
            {
                updating = wasUpdating;
                // Runs even if the action throws; for example, after Clear there is no selected
                // item, so the value becomes -1.
                lastSelectableIndex = SelectedItem != null && SelectedItem.IsSelectable ? comboBox.SelectedIndex : -1;
            }
        }

        private void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            if (updating)
                return;

            ComboBoxItem item = SelectedItem;
            if (item == null)
                return;

            // Notified before the selectability check, so an action item still does its work
            // although it will not stay selected.
            item.NotifyCurrentlySelected();

            // The item's handler may have selected another item meanwhile.
            item = SelectedItem;
            // The item's handler may also have disposed this controller, which nulls comboBox.
            if (item == null || comboBox == null)
                return;

            if (item.IsSelectable)
            {
                lastSelectableIndex = comboBox.SelectedIndex;
                return;
            }

            var args = new UnselectableItemSelectedEventArgs(item, lastSelectableIndex);
            if (UnselectableItemSelected != null)
                UnselectableItemSelected(this, args);

            // An index at or past the end clears the selection; for example, with 5 items a
            // NewIndex of 7 becomes -1.
            int newIndex = args.NewIndex < comboBox.Items.Count ? args.NewIndex : -1;
            // Done inside RunUpdating so that this reselection does not run the handler again.
            RunUpdating(() => comboBox.SelectedIndex = newIndex);
        }

        private void HandleDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // The box raises -1 when it draws with no selection; the background and the focus
            // rectangle are still drawn.
            if (e.Index < 0 || e.Index >= comboBox.Items.Count)
                return;

            ComboBoxItem item = comboBox.Items[e.Index] as ComboBoxItem;
            if (item == null)
                return;

            if (item is SeparatorComboBoxItem)
            {
                Rectangle rc = e.Bounds;
                // A line just below the middle of the row: with Y=20 and Height=15 it is drawn at
                // y=20+7+1=28.
                int y = rc.Y + rc.Height / 2 + 1;
                e.Graphics.DrawLine(Pens.Black, rc.X + 1, y, rc.Width - 1, y);
                return;
            }

            // The brush uses the state's fore colour, so selected rows get the highlight text
            // colour, and it is disposed after each item.
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(item.Text, e.Font, brush, e.Bounds);
            }
        }
    }
}
