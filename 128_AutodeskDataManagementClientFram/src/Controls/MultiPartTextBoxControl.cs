/*
 * Wraps a DevExpress combo box whose text holds a semicolon-separated list of parts. Typing raises
 * ManualTextChange and then PredictPart, whose handler supplies suggestions that are loaded into
 * the drop-down and shown. Two flags keep code-driven and typed changes apart: m_externalChange
 * mutes the TextChanged handler while code writes the text, and m_internalChange turns the Parts
 * setter into a no-op while that handler runs. Outside FullEdit the editor is read-only, and
 * clicks and arrow keys select whole parts; PartialEdit also lets Delete or Backspace remove whole
 * selected parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Forms.Controls.Designers;
using System.Collections;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
  [Designer(typeof(HorizontalResizeOnlyControlDesigner))]
  public class MultiPartTextBoxControl : DevExpress.XtraEditors.XtraUserControl
  {
    bool m_externalChange = false;
    bool m_internalChange = false;

    /// <summary>
    /// Start and length of the part last selected by a click or arrow key. A value of -1 means
    /// none, and these values are how a repeat click on the same part is recognized.
    /// </summary>
    int m_lastStart = -1;
    int m_lastLen = -1;
    EditModeOption m_editMode = EditModeOption.FullEdit;

    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;

    public class PredictPartEventArgs : EventArgs
    {
      internal PredictPartEventArgs(string textToMatch, IEnumerable<string> parts)
      {
        TextToMatch = textToMatch;
        MatchingParts = parts;
      }

      public string TextToMatch { get; private set; }
      /// <summary>
      /// Left settable so a PredictPart handler can return its suggestions; null or an empty
      /// sequence closes and clears the drop-down.
      /// </summary>
      public IEnumerable<string> MatchingParts { get; set; }
    }

    public event EventHandler ManualTextChange;

    public event EventHandler<PredictPartEventArgs> PredictPart;

    public enum EditModeOption
    {
      ReadOnly,
      PartialEdit,
      FullEdit
    }

    public MultiPartTextBoxControl()
    {
      InitializeComponent();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public EditModeOption EditMode
    {
      get { return m_editMode; }
      set
      {
        m_editMode = value;
        comboBoxEdit1.Properties.ReadOnly = (m_editMode != EditModeOption.FullEdit);
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public IEnumerable<string> Parts
    {
      // Splits on ';', trims each piece and drops empty ones, so "a; ;b;" gives ["a", "b"].
      get
      {
        var retVal = new List<string>();
        foreach (var part in comboBoxEdit1.Text.Split(';'))
        {
          string trimmed = part.Trim();
          if (trimmed.Length > 0)
            retVal.Add(trimmed);
        }
        return retVal;
      }
      set
      {
        // Don't stake anything when sets Parts because we are changing it internally
        if (m_internalChange) return;

        m_externalChange = true;

        comboBoxEdit1.ClosePopup();
        // Joined with "; ", so ["a", "b"] becomes "a; b", which the getter's split and trim turn
        // back into the same list.
        string input = string.Join("; ", value.ToArray());
        comboBoxEdit1.Text = input;

        m_externalChange = false;
      }
    }

    public override string Text
    {
      get
      {
        return comboBoxEdit1.Text;
      }
      set
      {
        m_externalChange = true;

        comboBoxEdit1.Text = value;

        m_externalChange = false;
      }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
      return new Size(comboBoxEdit1.Width, comboBoxEdit1.Height);
    }

    private void comboBoxEdit1_Enter(object sender, EventArgs e)
    {
      // Start with everything to be selected
      comboBoxEdit1.SelectionStart = 0;
      comboBoxEdit1.SelectionLength = comboBoxEdit1.Text.Length;
    }

    private void comboBoxEdit1_TextChanged(object sender, EventArgs e)
    {
      // Don't handle event when code used to change Parts
      if (m_externalChange) return;

      m_internalChange = true;

      if (ManualTextChange != null)
        ManualTextChange(this, EventArgs.Empty);

      string pfx = comboBoxEdit1.Text;

      // TextToMatch is the whole combo text, not just the part being typed.
      if (PredictPart != null && !string.IsNullOrEmpty(pfx))
      {
        PredictPartEventArgs args = new PredictPartEventArgs(pfx, null);
        PredictPart(this, args);

        if (args.MatchingParts != null && args.MatchingParts.Count() > 0)
        {
          comboBoxEdit1.Properties.BeginUpdate();
          comboBoxEdit1.ClosePopup();
          comboBoxEdit1.Properties.Items.Clear();
          comboBoxEdit1.Properties.Items.AddRange(args.MatchingParts.ToArray());
          comboBoxEdit1.Properties.EndUpdate();
          comboBoxEdit1.ShowPopup();
        }
        else
        {
          comboBoxEdit1.ClosePopup();
          comboBoxEdit1.Properties.Items.Clear();
        }
      }
      else
      {
        // Nothing? ClosePopup in any case and don't change Text
        comboBoxEdit1.ClosePopup();
      }

      m_internalChange = false;
    }

    /// <summary>
    /// Finds the part around pos. After pos is clamped to 1..Length-1 (then not below 0), start is
    /// just past the nearest ';' before pos, or 0, and end is just past the next ';' at or after
    /// pos, or Length. For "ab; cd; ef" and pos 5 this gives start 3 and end 7, the range " cd;"
    /// with its leading space and trailing ';'. Text shorter than two characters gives start -1,
    /// which callers reject or never match.
    /// </summary>
    void getBoundsFromPosition(int pos, out int start, out int end)
    {
      if (pos < 1)
        pos = 1;

      if (pos > comboBoxEdit1.Text.Length - 1)
        pos = comboBoxEdit1.Text.Length - 1;

      if (pos < 0)
        pos = 0;
      
      int j;
      for (j = pos - 1; j > 0;  j--)
      {
        if (comboBoxEdit1.Text[j].Equals(';'))
        {
          j++;
          break;
        }
      }
      int indexStart = j;

      for (j = pos; j < comboBoxEdit1.Text.Length; j++)
      {
        if (comboBoxEdit1.Text[j].Equals(';'))
        {
          j++;
          break;
        }
      }
      int indexEnd = j;

      start = indexStart;
      end = indexEnd;
    }

    private void comboBoxEdit1_MouseDown(object sender, MouseEventArgs e)
    {
      if (EditMode == EditModeOption.FullEdit)
        return;

      // Deferred with BeginInvoke so that SelectionStart is read after the current mouse message
      // has been processed.
      BeginInvoke(new MethodInvoker(
        () =>
        {
          int start = 0;
          int end = 0;
          getBoundsFromPosition(comboBoxEdit1.SelectionStart, out start, out end);
          if (start >= 0 && end <= comboBoxEdit1.Text.Length)
          {
            int len = end - start;

            // A first click on a part selects it. A second click on the same part leaves the
            // editor's own caret placement and resets the memory, so a third click selects the
            // part again.
            if (m_lastStart != start || m_lastLen != len)
            {
              comboBoxEdit1.SelectionStart = start;
              comboBoxEdit1.SelectionLength = len;

              m_lastStart = start;
              m_lastLen = len;
            }
            else
            {
              m_lastLen = m_lastStart = -1;
            }
          }
        }));
    }

    private void comboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Close drop down when selection chagnges
      comboBoxEdit1.ClosePopup();
    }

    private void comboBoxEdit1_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
    {
      // Suggestions stay in the list only while the drop-down is open; each TextChanged with a
      // match refills it.
      comboBoxEdit1.Properties.Items.Clear();
    }

    private void comboBoxEdit1_KeyDown(object sender, KeyEventArgs e)
    {
      if (EditMode == EditModeOption.FullEdit)
        return;

      if (EditMode == EditModeOption.PartialEdit)
      {
        if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
        {
          int start;
          int end;
          int startDummy;
          int endDummy = 0;

          getBoundsFromPosition(comboBoxEdit1.SelectionStart, out start, out end);
          // Finds the part holding the last selected character; deletion goes ahead only when the
          // selection runs from a part's start to that part's end. In "ab; cd; ef", a selection at
          // start 3 with length 4 yields start 3 and end 7, so " cd;" is removed.
          getBoundsFromPosition(comboBoxEdit1.SelectionStart + comboBoxEdit1.SelectionLength - 1, out startDummy, out endDummy);

          if (comboBoxEdit1.SelectionStart == start &&
              comboBoxEdit1.SelectionStart + comboBoxEdit1.SelectionLength == endDummy)
          {
            // The editor is read-only outside FullEdit, so the lock is lifted only for Cut.
            // Handled keeps the key from reaching the editor.
            comboBoxEdit1.Properties.ReadOnly = false;
            comboBoxEdit1.Cut();
            comboBoxEdit1.Properties.ReadOnly = true;
            e.Handled = true;
          }
        }
      }

      // Move left keyboard handler
      if (e.KeyCode == Keys.Left && comboBoxEdit1.SelectionLength > 1)
      {
        int start;
        int end;

        getBoundsFromPosition(comboBoxEdit1.SelectionStart, out start, out end);
        // Steps to the part holding the character before the current part's start. From " cd;" at
        // 3 it looks at index 2 and selects "ab;" (0..3). This runs in ReadOnly as well as
        // PartialEdit, and only when more than one character is selected.
        getBoundsFromPosition(start - 1, out start, out end);

        if (start >= 0 && end <= comboBoxEdit1.Text.Length)
        {
          int len = end - start;

          comboBoxEdit1.SelectionStart = start;
          comboBoxEdit1.SelectionLength = len;

          m_lastStart = start;
          m_lastLen = len;
          e.Handled = true;
        }
      }
      // Move right keyboard handler
      else if (e.KeyCode == Keys.Right && comboBoxEdit1.SelectionLength > 1)
      {
        int start;
        int end;

        getBoundsFromPosition(comboBoxEdit1.SelectionStart, out start, out end);
        // Looks one past end, skipping index end itself; from " cd;" (end 7) it selects " ef"
        // (7..10). Recording m_lastStart and m_lastLen lets a following click on the same part
        // count as a repeat.
        getBoundsFromPosition(end + 1, out start, out end);

        if (start >= 0 && end <= comboBoxEdit1.Text.Length)
        {
          int len = end - start;

          comboBoxEdit1.SelectionStart = start;
          comboBoxEdit1.SelectionLength = len;

          m_lastStart = start;
          m_lastLen = len;
          e.Handled = true;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
      this.SuspendLayout();
      this.comboBoxEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.comboBoxEdit1.Location = new System.Drawing.Point(0, 0);
      this.comboBoxEdit1.Margin = new System.Windows.Forms.Padding(0);
      this.comboBoxEdit1.Name = "comboBoxEdit1";
      this.comboBoxEdit1.Properties.AutoComplete = false;
      this.comboBoxEdit1.Properties.CycleOnDblClick = false;
      this.comboBoxEdit1.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Style3D;
      this.comboBoxEdit1.Properties.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.LiveResize;
      this.comboBoxEdit1.Properties.PopupSizeable = true;
      this.comboBoxEdit1.Size = new System.Drawing.Size(306, 20);
      this.comboBoxEdit1.TabIndex = 0;
      this.comboBoxEdit1.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit1_SelectedIndexChanged);
      this.comboBoxEdit1.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.comboBoxEdit1_Closed);
      this.comboBoxEdit1.TextChanged += new System.EventHandler(this.comboBoxEdit1_TextChanged);
      this.comboBoxEdit1.Enter += new System.EventHandler(this.comboBoxEdit1_Enter);
      this.comboBoxEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxEdit1_KeyDown);
      this.comboBoxEdit1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.comboBoxEdit1_MouseDown);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.comboBoxEdit1);
      this.Name = "MultiPartTextBoxControl";
      this.Size = new System.Drawing.Size(306, 30);
      ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
