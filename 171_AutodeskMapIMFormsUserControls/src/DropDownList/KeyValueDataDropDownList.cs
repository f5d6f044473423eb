/*
 * Shows a borderless pop-up list of key and display-text pairs under a parent control and lets the
 * user pick one with the mouse, the keyboard or by typing. Assigning DataSource, or loading the
 * form, builds a fixed set of label rows: at most MaxVisibleEntries, and no taller than the screen
 * room beside the parent. The scroll bar's value is the data index of the top row, and UpdateList
 * refills the rows from it. Selection goes through SelectEntry, which clamps the index, scrolls it
 * into view and highlights its row. Clicking or Enter closes with OK; Escape or losing activation
 * closes with Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.UserControls.DropDownList
{
  using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
  using Properties;

  public class KeyValueDataDropDownList<TKey> : Form
  {
    #region Private types

    /// <summary>
    /// Stored in each row's Tag: the data index the row shows and the pair shown, read back when
    /// the row is clicked, hovered or restyled.
    /// </summary>
    struct ItemInfo
    {
      private readonly int index;
      private readonly KeyValuePair<TKey, string> item;
      public static ItemInfo Empty;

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

    #endregion

    #region Private fields

    /// <summary>
    /// Default pair returned by SelectedItem when nothing is selected.
    /// </summary>
    public static KeyValuePair<TKey, string> EmptyItem;

    /// <summary>
    /// The label rows in display order; null until InitContainers runs and reset to null when
    /// DataSource changes, which is how ContainerInitialized tells whether the rows exist.
    /// </summary>
    private List<System.Windows.Forms.Control> representationContainers;
    /// <summary>
    /// Row currently highlighted, so MarkSelected can restore its normal look before highlighting
    /// another.
    /// </summary>
    private System.Windows.Forms.Control selectedControl;
    readonly System.Windows.Forms.Control parentControl;
    int maxHeight;
    private IContainer components;
    private System.Windows.Forms.Panel pnlEntries;
    private VScrollBar vScrollBar;
    private System.Windows.Forms.Panel panel1;
    #endregion

    #region Constructors

    /// <summary>
    /// The parent control fixes the list's position, its width and the height it may take.
    /// </summary>
    public KeyValueDataDropDownList(System.Windows.Forms.Control parentControl)
    {
      InitializeComponent();
      this.parentControl = parentControl;
      inputTimer.Tick += inputTimer_Tick;
    }
    #endregion

    #region Properties
    public System.Windows.Forms.Control ParentControl
    {
      get { return parentControl; }
    }

    List<KeyValuePair<TKey, string>> dataSource = new List<KeyValuePair<TKey, string>>(100);
    public List<KeyValuePair<TKey, string>> DataSource
    {
      get { return dataSource; }
      // A null list becomes an empty one, so DataSource is never null. The rows are built again for
      // each list, so the rows and the scroll bar follow the new list.
      set
      {
        dataSource = value;
        if (dataSource == null)
          dataSource = new List<KeyValuePair<TKey, string>>(100);

        representationContainers = null;
        InitContainers();
      }
    }

    int maxVisibleEntries = 10;
    public int MaxVisibleEntries
    {
      get { return maxVisibleEntries; }
      set { maxVisibleEntries = value; }
    }

    //Selected values of the component
    public KeyValuePair<TKey, string> SelectedItem
    {
      get
      {
        return SelectedIndex > -1 ? DataSource[SelectedIndex] : EmptyItem;
      }
      // Matches key and text together; if no pair is equal, the selection stays cleared.
      set
      {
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

    int selectedIndex = -1;
    public int SelectedIndex
    {
      get { return selectedIndex; }
      // Setting requires the rows to exist, which assigning DataSource or loading the form
      // ensures; this also applies to SelectedItem and SelectedKey.
      set
      {
        if (!ContainerInitialized)
          throw new InvalidOperationException(
            Resources.ExceptionYouHaveToDefineTheDataSourceFirst);

        SelectEntry(value);
      }
    }

    public TKey SelectedKey
    {
      get { return selectedIndex > -1 ? DataSource[SelectedIndex].Key : default(TKey); }
      // Selects the first pair whose key equals the value, treating two nulls as equal; no match
      // leaves nothing selected.
      set
      {
        SelectedIndex = -1;
        for (int i = 0; i < DataSource.Count; i++)
        {
          TKey keyToCompare = DataSource[i].Key;
          if ((value == null && keyToCompare == null) ||
              (value != null && value.Equals(keyToCompare)))
          {
            SelectedIndex = i;
            return;
          }
        }
      }
    }

    int MaxHeight
    {
      // Computed once on first use: the larger of the working-area space above and below the
      // parent, less one font height. For a parent 100 pixels below the top of a 1000-pixel area
      // and 20 high, with a 13-pixel font, that is max(100, 880) - 13 = 867.
      get
      {
        if (maxHeight == 0)
        {
          int heightAbove = ParentControl.PointToScreen(Point.Empty).Y -
            Screen.GetWorkingArea(ParentControl).Top;

          int heightBelow = Screen.GetWorkingArea(ParentControl).Height -
            (heightAbove + ParentControl.Height);

          maxHeight = Math.Max(heightAbove, heightBelow) - DefaultFont.Height;
        }

        return maxHeight;
      }
    }

    bool ContainerInitialized
    {
      get { return representationContainers != null; }
    }
    #endregion

    #region Event handlers

    void box_MouseWheel(object sender, MouseEventArgs e)
    {
      // With the usual delta of 120 and 3 lines, one notch up (+120) gives 3 and scrolls up 3 rows.
      var scrollLines = SystemInformation.MouseWheelScrollLines * e.Delta /
                        SystemInformation.MouseWheelScrollDelta;

      var newIndex = vScrollBar.Value + (-1 * scrollLines);
      newIndex = Math.Max(newIndex, 0);
      // Clamped to the last top index that keeps the last page full.
      newIndex = Math.Min(newIndex, Math.Max(DataSource.Count - representationContainers.Count, 0));

      if (vScrollBar.Value != newIndex)
        vScrollBar.Value = newIndex;
    }

    /// <summary>
    /// Hovering a row selects it, so the highlight follows the mouse.
    /// </summary>
    void box_MouseEnter(object sender, EventArgs e)
    {
      var info = (ItemInfo) ((System.Windows.Forms.Control) sender).Tag;
      SelectedIndex = info.Index;
    }

    void box_MouseDown(object sender, MouseEventArgs e)
    {
      var info = (ItemInfo) ((System.Windows.Forms.Control) sender).Tag;
      SelectedIndex = info.Index;
    }

    /// <summary>
    /// Click selects the row and closes with OK.
    /// </summary>
    void box_Click(object sender, EventArgs e)
    {
      var info = (ItemInfo) ((System.Windows.Forms.Control) sender).Tag;
      SelectedIndex = info.Index;

      DialogResult = DialogResult.OK;
      Close();
    }

    private void vScrollBar_ValueChanged(object sender, EventArgs e)
    {
      UpdateList();
    }

    /// <summary>
    /// After two seconds with no typed character, the incremental search pattern starts over.
    /// </summary>
    private void inputTimer_Tick(object sender, EventArgs e)
    {
      inputPattern = string.Empty;
      lastInputMatch = -1;
      inputTimer.Stop();
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Restores the previous row's normal colours, grey italics for a null or empty text, then
    /// highlights and focuses the new row; passing null only clears the highlight. selectedControl
    /// is updated in the finally block even if restyling throws.
    /// </summary>
    void MarkSelected(System.Windows.Forms.Control control)
    {
      try
      {
        if (selectedControl != null)
          selectedControl.SuspendLayout();

        if (control != null)
          control.SuspendLayout();

        if (selectedControl != null)
        {
          selectedControl.ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
          selectedControl.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;

          // set the default font on item if necessary
          var itemInfo = (ItemInfo) selectedControl.Tag;
          if (itemInfo.Item.Value == null || ReferenceEquals(DBNull.Value, itemInfo.Item.Value))
          {
            selectedControl.Font = new Font(DefaultFont, FontStyle.Italic);
            selectedControl.ForeColor = SystemColors.GrayText;
          }
          else if (itemInfo.Item.Value.ToString().Equals(string.Empty))
          {
            // where placeholder is used as attribute display value
            selectedControl.Text = string.Format("({0})", itemInfo.Item.Key);
            selectedControl.Font = new Font(DefaultFont, FontStyle.Italic);
            selectedControl.ForeColor = SystemColors.GrayText;
          }
        }

        if (control != null)
        {
          control.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
          control.Focus();
        }
      }
      finally
      {
        if (selectedControl != null)
          selectedControl.ResumeLayout(true);

        if (control != null)
          control.ResumeLayout(true);

        selectedControl = control;
      }
    }


    void SetValueToParent(string value)
    {
      parentControl.Text = value;
    }

    void SetStartLocation()
    {
      Point pLoc = ParentControl.PointToScreen(Point.Empty);
      pLoc.Offset(0, ParentControl.Height);
      Location = pLoc;
      Width = ParentControl.Width;

      // If the list does not fit below the parent within the working area, it is placed above the
      // parent instead.
      int hScreen = ParentControl.PointToScreen(Point.Empty).Y;
      int hBox = pLoc.Y;
      int hDesktop = Screen.GetWorkingArea(ParentControl).Bottom;

      if ((hBox + Height) > hDesktop)
      {
        var y = (hScreen - Height);
        Location = new Point(pLoc.X, y);
      }
    }

    void SelectEntry(int index)
    {
      // The index is clamped to 0..Count-1; -1 or an empty list clears the selection instead.
      var maxpos = Math.Min(index, DataSource.Count - 1);
      maxpos = Math.Max(maxpos, 0);
      if (index != -1 && DataSource.Count > 0)
      {
        selectedIndex = maxpos;
        ScrollToPosition(SelectedIndex);

        // When the scroll value changes, UpdateList has already refilled the rows before this loop
        // looks for the row showing the index.
        foreach (var box in representationContainers)
        {
          if (((ItemInfo) box.Tag).Index == maxpos)
            MarkSelected(box);
        }
      }
      else
      {
        MarkSelected(null);
        selectedIndex = -1;
      }
    }

    /// <summary>
    /// Scrolls the least needed to bring the index into view. With 10 rows and the top at 0, index
    /// 12 moves the top to 3, showing 3 to 12; index 2 with the top at 5 moves the top to 2.
    /// Nothing scrolls when every item already has a row.
    /// </summary>
    void ScrollToPosition(int index)
    {
      if (DataSource.Count <= representationContainers.Count)
        return;

      var topItemIndex = vScrollBar.Value;
      var bottomItemIndex = vScrollBar.Value + (representationContainers.Count - 1);

      if (index < topItemIndex)
      {
        var newIndex = Math.Max(index, 0);
        vScrollBar.Value = newIndex;
      }
      else if (index > bottomItemIndex)
      {
        var newIndex = Math.Min(index, vScrollBar.Maximum);
        newIndex = Math.Max(newIndex - (representationContainers.Count - 1), 0);
        vScrollBar.Value = newIndex;
      }
    }

    object lockObject = new object();

    void UpdateList()
    {
      lock (lockObject)
      {
        try
        {
          InitContainers();
          pnlEntries.SuspendLayout();
          pnlEntries.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;

          // The window is pulled back so the last page stays full: with 20 items, 10 rows and a
          // scroll value of 15, the end index is capped at 19 and the rows show 10 to 19.
          var startIndex = vScrollBar.Value;
          var endIndex = startIndex + (representationContainers.Count - 1);
          endIndex = Math.Min(endIndex, DataSource.Count - 1);
          startIndex = Math.Max(0, endIndex - (representationContainers.Count - 1));

          MarkSelected(null);

          for (int i = 0; i < representationContainers.Count; i++)
          {
            var box = representationContainers[i];
            var item = DataSource[startIndex];
            // A null text shows the resource text for DBNull in grey italics; an empty text shows
            // the key in parentheses.
            if (item.Value == null)
            {
              box.Text = Resources.DBNull_Entry_Text_In_ComboBox;
              box.Font = new Font(DefaultFont, FontStyle.Italic);
              box.ForeColor = SystemColors.GrayText;
            }
            else if (item.Value.ToString().Equals(string.Empty))
            {
              // where placeholder is used as attribute display value
              box.Text = string.Format("({0})", item.Key);
              box.Font = new Font(DefaultFont, FontStyle.Italic);
              box.ForeColor = SystemColors.GrayText;
            }
            else
            {
              box.Text = item.Value.ToString();
              box.Font = DefaultFont;
            }

            // Tag records which data index this row now shows, for the mouse handlers and
            // SelectEntry.
            box.Tag = new ItemInfo(startIndex, item);

            if (SelectedIndex == startIndex)
              MarkSelected(box);

            box.Refresh();
            startIndex++;
          }
        }
        finally
        {
          pnlEntries.ResumeLayout(false);
        }
      }
    }

    /// <summary>
    /// Does nothing once the rows exist. It assigns representationContainers before calling
    /// UpdateList, so UpdateList's own call back here returns at once.
    /// </summary>
    void InitContainers()
    {
      if (ContainerInitialized)
        return;

      var containerAmount = Math.Min(DataSource.Count, MaxVisibleEntries);

      var top = 0;
      try
      {
        pnlEntries.SuspendLayout();
        pnlEntries.Controls.Clear();
        representationContainers = new List<System.Windows.Forms.Control>(1);

        for (var i = 0; i < containerAmount; i++)
        {
          var box = new AcMapThemedLabel
          {
            BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor,
            Height = DefaultFont.Height,
            Text = i.ToString(),
            Location = new Point(0, top),
            Width = pnlEntries.ClientSize.Width
          };

          box.Click += box_Click;
          box.MouseDown += box_MouseDown;
          box.MouseEnter += box_MouseEnter;
          box.MouseWheel += box_MouseWheel;

          // Stops adding rows once the next one would reach MaxHeight, so there can be fewer rows
          // than MaxVisibleEntries.
          if (top + DefaultFont.Height >= MaxHeight)
            break;

          top += box.Height;
          pnlEntries.Controls.Add(box);
          representationContainers.Add(box);
        }

        if (representationContainers.Count == 0)
        {
          // There should be at least one container
          top = DefaultFont.Height * 2;
        }

        // The form's height is the rows' total height plus two pixels; with no rows it keeps room
        // for two font heights.
        ClientSize = new Size(ClientSize.Width, top + 2);
      }
      finally
      {
        pnlEntries.ResumeLayout(false);
        pnlEntries.PerformLayout();
      }

      // The scroll bar ranges over data indexes 0 to Count-1 and is shown only when some items
      // have no row.
      vScrollBar.Visible = DataSource.Count > representationContainers.Count;
      vScrollBar.Minimum = vScrollBar.Value = 0;
      vScrollBar.Maximum = DataSource.Count - 1;
      SetStartLocation();
      UpdateList();
      pnlEntries.Focus();
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Losing activation closes the list, counting as Cancel unless a result, such as OK from a
    /// click, was already set.
    /// </summary>
    protected override void OnDeactivate(EventArgs e)
    {
      if (DialogResult == DialogResult.None)
        DialogResult = DialogResult.Cancel;

      base.OnDeactivate(e);
      Close();
    }

    protected override void OnLoad(EventArgs e)
    {
      InitContainers();
      Width = ParentControl.Width;
      base.OnLoad(e);
    }

    /// <summary>
    /// From no selection, Down and Up both select the first item. Page keys move by one less than
    /// the row count, so one row stays in view across the jump.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Down)
      {
        var newIndex = SelectedIndex;
        newIndex = Math.Min(++newIndex, DataSource.Count -1);
        SelectedIndex = newIndex;

        e.Handled = true;
      }
      else if (e.KeyCode == Keys.Up)
      {
        var newIndex = SelectedIndex;
        newIndex = Math.Max(--newIndex, 0);
        SelectedIndex = newIndex;
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.PageUp)
      {
        var newIndex = SelectedIndex - (representationContainers.Count - 1);
        SelectedIndex = Math.Max(0, newIndex);
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.PageDown)
      {
        var newIndex = SelectedIndex + (representationContainers.Count - 1);
        SelectedIndex = Math.Min(DataSource.Count - 1, newIndex);
        e.Handled = true;
      }

      base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        // Escape clears the selection before closing with Cancel.
        case Keys.Escape:
          SelectedIndex = -1;
          DialogResult = DialogResult.Cancel;
          e.Handled = true;
          Close();
          break;
        case Keys.Enter:
          DialogResult = DialogResult.OK;
          e.Handled = true;
          Close();
          break;
        case Keys.Home:
          SelectedIndex = 0;
          e.Handled = true;
          break;
        // With an empty list this sets -1, which clears the selection.
        case Keys.End:
          SelectedIndex = DataSource.Count - 1;
          e.Handled = true;
          break;
      }

      base.OnKeyUp(e);

    }

    /// <summary>
    /// Returns the first index from startIndex, with negatives counted as 0, whose text contains
    /// value, ignoring case under the invariant culture; items with a null or empty text are
    /// matched on their key's string instead. For example, "ab" matches "Cab". A null value matches
    /// only an item whose text is null, and -1 means no match.
    /// </summary>
    public int FindValue(string value, int startIndex)
    {
      startIndex = Math.Max(startIndex, 0);

      for (int i = startIndex; i < DataSource.Count; i++)
      {
        var item = DataSource[i];
        if (value != null || item.Value != null)
        {
          if (value != null
              && item.Value != null
              && item.Value.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) > -1)
            return i;

          if (value != null
              && string.IsNullOrEmpty(item.Value)
              && item.Key != null
              && item.Key.ToString().IndexOf(value, StringComparison.InvariantCultureIgnoreCase) > -1)
            return i;
        }
        else
          return i;
      }

      return -1;
    }


    Timer inputTimer = new Timer();
    string inputPattern = string.Empty;
    /// <summary>
    /// Only word characters feed the typed-search pattern.
    /// </summary>
    System.Text.RegularExpressions.Regex regInputKey = new System.Text.RegularExpressions.Regex(@"[\w]", System.Text.RegularExpressions.RegexOptions.Compiled);
    int lastInputMatch = -1;

    /// <summary>
    /// Each typed character extends the pattern and searches from the current selection, or from
    /// the row after the last match once one has been found. A miss keeps the selection but still
    /// extends the pattern, and the timer restarts so the pattern lasts two seconds past the last
    /// key.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (regInputKey.Match(e.KeyChar.ToString()).Success)
      {
        inputTimer.Stop();
        inputPattern += e.KeyChar;
        int startIndex = lastInputMatch == -1 ? SelectedIndex : ++lastInputMatch;
        int res = FindValue(inputPattern, startIndex);
        if (res != -1)
        {
          lastInputMatch = res;
          SelectedIndex = res;
        }
        inputTimer.Interval = 2000;
        inputTimer.Start();
        e.Handled = true;
      }

      base.OnKeyPress(e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// KeyPreview lets the form handle navigation and search keys while a row label has focus.
    /// </summary>
    private void InitializeComponent()
    {
      pnlEntries = new System.Windows.Forms.Panel();
      vScrollBar = new VScrollBar();
      panel1 = new System.Windows.Forms.Panel();
      panel1.SuspendLayout();
      SuspendLayout();
      //
      // pnlEntries
      //
      pnlEntries.Dock = DockStyle.Fill;
      pnlEntries.Location = new Point(0, 0);
      pnlEntries.Name = "pnlEntries";
      pnlEntries.Size = new Size(265, 262);
      pnlEntries.TabIndex = 1;
      //
      // vScrollBar
      //
      vScrollBar.Dock = DockStyle.Right;
      vScrollBar.Location = new Point(265, 0);
      vScrollBar.Name = "vScrollBar";
      vScrollBar.Size = new Size(17, 262);
      vScrollBar.TabIndex = 0;
      vScrollBar.ValueChanged += vScrollBar_ValueChanged;
      //
      // panel1
      //
      panel1.BorderStyle = BorderStyle.FixedSingle;
      panel1.Controls.Add(pnlEntries);
      panel1.Controls.Add(vScrollBar);
      panel1.Dock = DockStyle.Fill;
      panel1.Location = new Point(0, 0);
      panel1.Name = "panel1";
      panel1.Size = new Size(284, 264);
      panel1.TabIndex = 0;
      //
      // KeyValueDataDropDownList
      //
      ClientSize = new Size(284, 264);
      Controls.Add(panel1);
      FormBorderStyle = FormBorderStyle.None;
      KeyPreview = true;
      Name = "KeyValueDataDropDownList";
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.Manual;
      panel1.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion
  }
}
