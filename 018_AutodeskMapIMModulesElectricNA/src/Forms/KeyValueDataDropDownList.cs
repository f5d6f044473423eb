/*
 * Shows a borderless popup form that lists key/value pairs below or above a parent control and
 * lets the user pick one with the mouse, arrow and paging keys, or by typing. Only a small pool of
 * Label rows is created, sized by MaxVisibleEntries and the free screen height. UpdateList refills
 * those rows from DataSource, starting at the scrollbar's value. Each row's Tag carries an
 * ItemInfo, so mouse events map back to the data index. Selection runs through SelectedIndex into
 * SelectEntry, which scrolls the index into view and highlights its row. Closing sets DialogResult
 * to OK (click or Enter) or Cancel (Escape or losing activation).
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

#endregion

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    /// <summary>
    /// A data drop down that renders data entries
    /// </summary>
    public partial class KeyValueDataDropDownList<TKey> : Form
    {
        #region Initiali

        /// <summary>
        /// Initializes a new instance of <see cref="KeyValueDataDropDownList{TKey}" />.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        public KeyValueDataDropDownList(Control parentControl)
        {
            // InitializeComponent must run first so pnlEntries and vScrollBar exist before any
            // DataSource assignment builds rows in them.
            InitializeComponent();
            this.parentControl = parentControl;

            // The timer ends a type-ahead run after a pause in typing. OnKeyPress sets its
            // interval and restarts it on each accepted key.
            inputTimer.Tick += inputTimer_Tick;
        }

        #endregion

        #region Data members

        /// <summary>
        /// Holds the entries in display order. SelectedIndex, the scrollbar value and each row's
        /// ItemInfo all refer to indexes into this list.
        /// </summary>
        private List<KeyValuePair<TKey, string>> dataSource = new List<KeyValuePair<TKey, string>>(100);
        /// <summary>
        /// The pooled Label rows. Null means not yet built; ContainerInitialized tests for that,
        /// and the DataSource setter resets it to force a rebuild.
        /// </summary>
        private List<Control> representationContainers;
        private int maxVisibleEntries = 10;
        /// <summary>
        /// -1 means nothing is selected. Other values are kept within 0..DataSource.Count-1 by
        /// SelectEntry.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// The label currently highlighted, so MarkSelected can restore its normal look before
        /// highlighting another.
        /// </summary>
        private Control selectedControl;

        // Reference to the parent control
        private readonly Control parentControl;

        // The maximum height that we can have
        private int maxHeight;

        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread alongside the key handlers that
        /// share inputPattern.
        /// </summary>
        private readonly Timer inputTimer = new Timer();
        private string inputPattern = string.Empty;
        /// <summary>
        /// Only a single word character (letter, digit or underscore) feeds the type-ahead search.
        /// </summary>
        private readonly Regex regInputKey = new Regex(@"[\w]", RegexOptions.Compiled);

        /// <summary>
        /// Index of the last type-ahead hit in the current typing run, or -1 when a new run starts.
        /// </summary>
        private int lastInputMatch = -1;
        private readonly object lockObject = new object();



        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the parent control of this control.
        /// </summary>
        public Control ParentControl
        {
            get { return parentControl; }
        }

        /// <summary>
        /// Gets or sets the data source for this datadropdown.
        /// </summary>
        /// <value>The data source.</value>
        public List<KeyValuePair<TKey, string>> DataSource
        {
            get { return dataSource; }
            set
            {
                // Assigning null gives an empty list, not null. The containers are rebuilt on
                // each assignment, so the rows and scrollbar follow the new list.
                dataSource = value;
                if (dataSource == null)
                {
                    dataSource = new List<KeyValuePair<TKey, string>>(100);
                }
                // Initialize the representation containers
                representationContainers = null;
                // InitContainers builds only when representationContainers is null, which the
                // previous line guarantees. It also repositions the form and resets the scroll to
                // the top.
                InitContainers();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of visible entries.
        /// </summary>
        /// <value>The max visible entries.</value>
        public int MaxVisibleEntries
        {
            get { return maxVisibleEntries; }
            set { maxVisibleEntries = value; }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public KeyValuePair<TKey, string> SelectedItem
        {
            get
            {
                // Goes through SelectedIndex, so an unset selection yields EmptyItem rather than
                // failing.
                if (SelectedIndex > -1)
                {
                    return DataSource[SelectedIndex];
                }
                return EmptyItem;
            }
            set
            {
                // Clearing first means a value that is not found leaves nothing selected. Like any
                // SelectedIndex assignment, this throws until the rows exist. Matching uses
                // KeyValuePair equality, so both key and text must match, and the first equal
                // entry wins.
                SelectedIndex = -1;
                for (int i = 0; i < DataSource.Count; i++)
                {
                    if (value.Equals(DataSource[i]))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected.
        /// </summary>
        /// <value>The index of the selected.</value>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // Rows are built by the DataSource setter or OnLoad. Before either runs there is
                // nothing to highlight or scroll.
                if (!ContainerInitialized)
                {
                    throw new InvalidOperationException(
                        Resources.ExceptionYouHaveToDefineTheDataSourceFirst);
                }
                SelectEntry(value);
            }
        }

        // Indicates if the container is initialized and has been set up.
        private bool ContainerInitialized
        {
            get { return (representationContainers != null); }
        }

        /// <summary>
        /// Gets or sets the selected key.
        /// </summary>
        /// <value>The selected key.</value>
        public TKey SelectedKey
        {
            get
            {
                if (selectedIndex > -1)
                {
                    return DataSource[SelectedIndex].Key;
                }
                // With no selection the default of TKey is returned (null for reference keys, 0
                // for numeric keys).
                return (TKey)default(TKey);
            }
            set
            {
                SelectedIndex = -1;
                for (int i = 0; i < DataSource.Count; i++)
                {
                    var compareKey = DataSource[i].Key;

                    // A null key matches only a null key. When keys repeat, the first entry with
                    // an equal key is selected; no match leaves the selection at -1.
                    if ((value == null && compareKey == null) ||
                        (value != null && value.Equals(compareKey)))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the max height.
        /// </summary>
        /// <value>The max height.</value>
        private int MaxHeight
        {
            get
            {
                // Computed once, on first use, from the parent's position at that moment. A result
                // of 0 would be computed again on the next call.
                if (maxHeight == 0)
                {
                    // Determine the screen dimensions
                    int spaceNorth =
                        (parentControl.PointToScreen(Point.Empty).Y -
                         Screen.GetWorkingArea(parentControl).Top);
                    int spaceSouth =
                        (Screen.GetWorkingArea(parentControl).Height - (spaceNorth + parentControl.Height));
                    // Takes the larger of the free space above and below the parent, less one row.
                    // Example: working area top 0 and height 1000, parent at screen Y 300 with
                    // height 20, row height 13: north 300, south 1000-320=680, so 680-13=667.
                    maxHeight = Math.Max(spaceNorth, spaceSouth) - DefaultFont.Height;
                }
                return maxHeight;
            }
        }

        /// <summary>
        /// Returned by SelectedItem when nothing is selected: the default key and null text. Being
        /// a static field of a generic class, one instance exists per TKey.
        /// </summary>
        public static KeyValuePair<TKey, string> EmptyItem = new KeyValuePair<TKey, string>((TKey) default(TKey), null);

        #endregion

        #region Container initializer

        /// <summary>
        /// Initializes the containers.
        /// </summary>
        private void InitContainers()
        {
            // Not initialize more than once
            if (ContainerInitialized)
            {
                return;
            }

            // Never more rows than entries or MaxVisibleEntries. The loop below may stop earlier
            // when screen height runs out.
            int maxEntries = Math.Min(DataSource.Count, MaxVisibleEntries);

            try
            {
                pnlEntries.SuspendLayout();

                // Clear existing controls, just in case
                pnlEntries.Controls.Clear();

                // Create a label foreach entry
                representationContainers = new List<Control>(1);
                int requiredHeight = 0;

                for (int i = 0; i < maxEntries; i++)
                {
                    var holder = new Label();
                    holder.Click += box_Click;
                    holder.MouseDown += box_MouseDown;
                    holder.MouseEnter += box_MouseEnter;
                    holder.MouseWheel += box_MouseWheel;
                    holder.Height = DefaultFont.Height;
                    holder.Text = i.ToString();
                    holder.Location = new Point(0, requiredHeight);
                    holder.Width = pnlEntries.ClientSize.Width;

                    // Stops before a row whose bottom would reach MaxHeight. Example: row height
                    // 13, MaxHeight 50: rows start at 0, 13 and 26; then 39+13=52 ≥ 50 ends the
                    // loop with three rows and requiredHeight 39.
                    if (requiredHeight + DefaultFont.Height >= MaxHeight)
                    {
                        break;
                    }

                    requiredHeight += holder.Height;
                    pnlEntries.Controls.Add(holder);
                    representationContainers.Add(holder);
                }

                // With no data there are no rows, so the form still gets two rows of height
                // instead of collapsing.
                if (representationContainers.Count == 0)
                {
                    requiredHeight = DefaultFont.Height * 2; // 'add' some margins
                }

                // The extra 2 pixels match the gap between panel1 (264 high) and pnlEntries (262
                // high) in the designer layout, taken by panel1's single border.
                ClientSize = new Size(ClientSize.Width, (requiredHeight + 2)); // add a margin of 2.
            }
            finally
            {
                pnlEntries.ResumeLayout(false);
                pnlEntries.PerformLayout();
            }

            // The scrollbar appears only when some entries don't fit in the rows.
            vScrollBar.Visible = (DataSource.Count > representationContainers.Count);

            // Configure the scrollbar, set the value implicitly to 0
            vScrollBar.Minimum = vScrollBar.Value = 0;
            // The range runs over entry indexes, and the value is the index shown in the top row.
            // UpdateList pulls the start back so the last page stays full.
            vScrollBar.Maximum = DataSource.Count - 1;

            // Positioning needs the final Height set above. UpdateList then fills the rows and
            // sets each Tag that the mouse handlers depend on.
            SetStartLocation();
            UpdateList();
            pnlEntries.Focus();
        }

        #endregion

        #region Control events

        private void box_MouseWheel(object sender, MouseEventArgs e)
        {
            // Converts wheel movement to rows. Example: 3 scroll lines and a delta of 120 against
            // the standard 120 gives 3. A positive delta moves the top index toward the start of
            // the list.
            int lines = SystemInformation.MouseWheelScrollLines * e.Delta / SystemInformation.MouseWheelScrollDelta;

            int targetPosition = vScrollBar.Value - lines;
            // Example: 25 entries, 10 rows, top index 14, three lines down: 14+3=17 is clamped to
            // 25-10=15.
            targetPosition = Math.Max(targetPosition, 0);
            // The target is clamped to the last top index that keeps the last page full.
            targetPosition = Math.Min(targetPosition, Math.Max(DataSource.Count - representationContainers.Count, 0));

            if (vScrollBar.Value != targetPosition)
            {
                vScrollBar.Value = targetPosition;
            }
        }

        // Change the selected index when entering
        private void box_MouseEnter(object sender, EventArgs e)
        {
            // Hovering selects, so the highlight follows the pointer. The Tag was set by
            // UpdateList for the entry currently shown in this row.
            var info = (ItemInfo) ((Control) sender).Tag;
            SelectedIndex = info.Index;
        }

        // Change the selected index when entering
        private void box_MouseDown(object sender, MouseEventArgs e)
        {
            var info = (ItemInfo) ((Control) sender).Tag;
            SelectedIndex = info.Index;
        }

        // Finalize the dialog
        private void box_Click(object sender, EventArgs e)
        {
            var info = (ItemInfo) ((Control) sender).Tag;
            SelectedIndex = info.Index;

            // A click accepts the entry under the pointer and closes with OK. The selection is
            // left in place, so it can still be read after closing.
            DialogResult = DialogResult.OK;
            Close();
        }

        // Update the list, causing the control to re-paint
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Rows are reused, so scrolling only changes which entries UpdateList writes into
            // them.
            UpdateList();
        }

        private void inputTimer_Tick(object sender, EventArgs e)
        {
            // Two seconds without an accepted key ends the typing run. The next key starts a fresh
            // pattern, searched from the current selection.
            inputPattern = string.Empty;
            lastInputMatch = -1;

            inputTimer.Stop();
        }



        #endregion



        #region Private methods

        /// <summary>
        /// Stored in each row's Tag to map the label back to its data index and entry.
        /// </summary>
        private struct ItemInfo
        {
            public static ItemInfo Empty;

            private readonly int index;
            private readonly KeyValuePair<TKey, string> item;

            public ItemInfo(int index, KeyValuePair<TKey, string> item)
            {
                this.index = index;
                this.item = item;
            }

            public int Index
            {
                get { return index; }
            }

            public KeyValuePair<TKey, string> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Marks the specified a entry selected
        /// </summary>
        /// <param name="control">The control.</param>
        private void MarkSelected(Control control)
        {
            try
            {
                // Layout is suspended on both the old and the new label while their look changes,
                // and resumed in the finally block.
                if (selectedControl != null)
                {
                    selectedControl.SuspendLayout();
                }

                if (control != null)
                {
                    control.SuspendLayout();
                }

                // Restores the old row to normal colors, then reapplies the gray italic look for
                // null or empty entries. For empty text the key is shown in parentheses, as
                // UpdateList does.
                if (selectedControl != null)
                {
                    selectedControl.ForeColor = SystemColors.ControlText;
                    selectedControl.BackColor = SystemColors.Window;

                    var info = (ItemInfo) selectedControl.Tag;

                    if (info.Item.Value == null || (object) DBNull.Value == info.Item.Value)
                    {
                        selectedControl.Font = new Font(DefaultFont, FontStyle.Italic);
                        selectedControl.ForeColor = SystemColors.GrayText;
                    }
                    else if (info.Item.Value.ToString().Equals(string.Empty))
                    {
                        selectedControl.Text = string.Format("({0})", info.Item.Key);
                        selectedControl.Font = new Font(DefaultFont, FontStyle.Italic);
                        selectedControl.ForeColor = SystemColors.GrayText;
                    }
                }

                if (control != null)
                {
                    control.ForeColor = SystemColors.HighlightText;
                    control.BackColor = SystemColors.Highlight;
                    control.Focus();
                }
            }
            finally
            {
                if (selectedControl != null)
                {
                    selectedControl.ResumeLayout(true);
                }

                if (control != null)
                {
                    control.ResumeLayout(true);
                }

                // Updated in finally, so the tracked row follows the request even if restyling
                // throws. Passing null clears it.
                selectedControl = control;
            }
        }

        /// <summary>
        /// Sets the specified value back to the parent.
        /// </summary>
        private void SetValueToParent(string value)
        {
            parentControl.Text = value;
        }

        /// <summary>
        /// Sets the start location allowing the control to position itself below or on top of the parent control
        /// Depending on the space available.
        /// </summary>
        private void SetStartLocation()
        {
            // Places the form directly below the parent at the same width. If that runs past the
            // bottom of the working area, it flips above. Example: parent top 900, height 20, form
            // height 150, area bottom 1000: 920+150 > 1000, so Y becomes 900-150=750.
            Point loc = ParentControl.PointToScreen(Point.Empty);
            loc.Offset(0, ParentControl.Height);

            Location = loc;
            Width = ParentControl.Width;

            // Determine the screen dimensions
            int topping = ParentControl.PointToScreen(Point.Empty).Y;
            int bottom = loc.Y;
            int screenBottom = Screen.GetWorkingArea(ParentControl).Bottom;

            // No more space downward, try upwards
            if ((bottom + Height) > screenBottom)
            {
                int newLocation = (topping - Height);
                Location = new Point(loc.X, newLocation);
            }
        }

        /// <summary>
        /// Selects an entry.
        /// </summary>
        /// <param name="index">The index.</param>
        private void SelectEntry(int index)
        {
            // The index is clamped into range, but -1 or an empty list deselects instead of being clamped to 0.
            int localIndex = Math.Min(index, DataSource.Count - 1);
            localIndex = Math.Max(localIndex, 0);

            // Example with 20 entries: 50 becomes 19, -5 becomes 0, and -1 deselects.
            if (index != -1 && DataSource.Count > 0)
            {
                selectedIndex = localIndex;

                // Scrolling may change the scrollbar value, and the ValueChanged refill then
                // already highlights the row. The loop below covers the case where no scroll was
                // needed.
                ScrollToPosition(SelectedIndex);

                // Mark the contols
                foreach (Control control in representationContainers)
                {
                    ItemInfo info = ((ItemInfo) control.Tag);

                    if (info.Index == localIndex)
                    {
                        MarkSelected(control);
                    }
                }
            }
            else
            {
                // Removes the highlight before dropping the index.
                MarkSelected(null);
                selectedIndex = -1;
            }
        }

        /// <summary>
        /// Scrolls the given data source item index into view.
        /// When the index is already in view, there is no change made.
        /// </summary>
        /// <param name="index">The index.</param>
        private void ScrollToPosition(int index)
        {
            // When every entry has a row, the scrollbar stays at 0.
            if (DataSource.Count <= representationContainers.Count)
            {
                return; // no scrolling necissary
            }

            int topIndex = vScrollBar.Value;
            int bottomIndex = (vScrollBar.Value + (representationContainers.Count - 1));

            // An index above the view becomes the top row; one below it becomes the bottom row.
            // Example: 10 rows, top 0, index 14: 14-9=5, so entries 5..14 are shown.
            if (index < topIndex)
            {
                int target = Math.Max(index, 0);
                vScrollBar.Value = target;
            }
            else if (index > bottomIndex)
            {
                int target = Math.Min(index, vScrollBar.Maximum);
                target = Math.Max((target - (representationContainers.Count - 1)), 0);
                vScrollBar.Value = target;
            }
        }

        /// <summary>
        /// Updates the list controls.
        /// </summary>
        private void UpdateList()
        {
            lock (lockObject)
            {
                try
                {
                    // Ensures the rows exist before they are filled. Once they are built, this
                    // call returns at once.
                    InitContainers();
                    pnlEntries.SuspendLayout();

                    int drawCount = representationContainers.Count;
                    int index = vScrollBar.Value;
                    // The first entry shown is pulled back so the rows never run past the end of
                    // the list. Example: 25 entries, 10 rows, scrollbar value 20: maxIndex is
                    // min(30,25)=25, so the start index is 15 and entries 15..24 fill the rows.
                    int maxIndex = index + drawCount;
                    maxIndex = Math.Min(maxIndex, DataSource.Count);
                    index = Math.Max(0, maxIndex - drawCount);

                    // Clears the old highlight first, since the row it was on may now show another
                    // entry.
                    MarkSelected(null);
                    for (int i = 0; i < representationContainers.Count; i++)
                    {
                        Control current = representationContainers[i];
                        KeyValuePair<TKey, string> item = DataSource[index];

                        // Null text shows as "(null)" and empty text shows the key in parentheses,
                        // both in gray italic. MarkSelected restores this look when a row loses
                        // the highlight.
                        if (item.Value == null)
                        {
                            current.Text = "(null)";
                            current.Font = new Font(DefaultFont, FontStyle.Italic);
                            current.ForeColor = SystemColors.GrayText;
                        }
                        else if (item.Value.ToString().Equals(string.Empty))
                        {
                            current.Text = string.Format("({0})", item.Key);
                            current.Font = new Font(DefaultFont, FontStyle.Italic);

                            current.ForeColor = SystemColors.GrayText;
                        }
                        else
                        {
                            current.Text = item.Value.ToString();
                            current.ForeColor = SystemColors.ControlText;
                            current.Font = DefaultFont;
                        }

                        // Relies on this info being available for selection of the item
                        current.Tag = new ItemInfo(index, item);
                        // The selected entry is highlighted only if it falls within the rows being
                        // filled.
                        if ((SelectedIndex) == index)
                        {
                            MarkSelected(current);
                        }

                        current.Refresh();
                        index++;
                    }
                }
                finally
                {
                    pnlEntries.ResumeLayout(false);
                }
            }
        }

        #endregion

       

        #region Override Methods

       
        /// <summary>
        /// When the form loses focus, make sure it cancels the input.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            // Losing activation, such as a click elsewhere, closes the popup. A result already set
            // by a click or Enter is kept; otherwise it becomes Cancel.
            if (DialogResult == DialogResult.None)
                DialogResult = DialogResult.Cancel;

            base.OnDeactivate(e);
            this.Close();
        }

        /// <summary>
        /// Modified the behavior to set the correct client size.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Builds the rows if DataSource was never set, giving the empty two-row height. The
            // width then follows the parent.
            InitContainers();
            Width = ParentControl.Width;
            base.OnLoad(e);
        }

        /// <summary>
        /// Overrides the key press event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so these keys reach the form before its child
            // controls.
            if (e.KeyCode == Keys.Down)
            {
                // Move down
                int value = SelectedIndex;
                // From no selection (-1), Down selects entry 0; at the end it stays on the last
                // entry. With an empty list the result is -1, which deselects.
                value = Math.Min(++value, (DataSource.Count - 1));
                SelectedIndex = value;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Move up
                int value = SelectedIndex;
                // Both -1 and 0 end at 0, so Up from no selection also selects the first entry.
                value = Math.Max(--value, 0);
                SelectedIndex = value;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                // Move to first row
                int value = (SelectedIndex) - (representationContainers.Count - 1);
                SelectedIndex = Math.Max(0, value);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                // Move to last row
                int value = (SelectedIndex) + (representationContainers.Count - 1);
                SelectedIndex = Math.Min(DataSource.Count - 1, value);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Overrides the key up.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Escape drops the selection before cancelling, while Enter keeps it for the OK
                // result.
                SelectedIndex = (-1);
                DialogResult = DialogResult.Cancel;
                e.Handled = true;
                this.Close();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                DialogResult = DialogResult.OK;
                e.Handled = true;
                this.Close();
            }
            else if (e.KeyCode == Keys.Home)
            {
                SelectedIndex = 0;
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.End)
            {
                // With an empty list, End passes -1 and so deselects.
                SelectedIndex = DataSource.Count - 1;
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Returns the first index from startIndex onward whose text contains value, ignoring case
        /// under invariant rules. Entries with null or empty text match on their key's string
        /// instead. A null value matches only entries with null text. There is no wrap-around, and
        /// -1 means no hit. Example: "ab" matches "Cable".
        /// </summary>
        public int FindValue(string value, int startIndex)
        {
            startIndex = Math.Max(startIndex, 0);

            for (int i = startIndex; i < DataSource.Count; i++)
            {
                var item = DataSource[i];

                if (value != null || item.Value != null)
                {
                    if (value != null &&
                        item.Value != null &&
                        item.Value.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        return i;
                    }
                    if (value != null && string.IsNullOrEmpty(item.Value))
                    {
                        if (item.Key != null && item.Key.ToString().IndexOf(value, StringComparison.InvariantCultureIgnoreCase) > -1)
                        {
                            return i;
                        }
                    }
                }
                else
                {
                    return i;
                }
            }
            return -1; // nothing found
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            Regex inputKey = this.regInputKey;
            char c = e.KeyChar;

            // Non-word characters pass to the base handler without touching the pattern.
            if (inputKey.Match(c.ToString()).Success)
            {
                inputTimer.Stop();
                this.inputPattern = String.Concat(this.inputPattern.AsSpan(), new ReadOnlySpan<char>(ref c));

                // The first key of a run searches from the current selection, so the selection may
                // stay where it is. Later keys search only after the previous hit, and the
                // increment sticks even when the search misses. Example: with entries Cable and
                // Cap, 'c' hits 0, then 'a' searches "ca" from 1 and lands on Cap.
                int startSearchIndex = (lastInputMatch == -1) ? this.SelectedIndex : ++this.lastInputMatch;

                int result = this.FindValue(this.inputPattern, startSearchIndex);
                if (result != -1)
                {
                    this.lastInputMatch = result;
                    this.SelectedIndex = result;
                }

                // Each accepted key restarts the two-second window that inputTimer_Tick uses to
                // end the run.
                inputTimer.Interval = 2000;
                inputTimer.Start();

                e.Handled = true;

            }
            base.OnKeyPress(e);

        }


        #endregion

    }
}
