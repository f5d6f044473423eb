/*
 * Edits one parameter as a row of a position label, a name box and a value box, optionally bound
 * to a RuleParam. Each box's loaded text is kept in its Tag so edits can be colored against it. An
 * empty name turns the name box salmon and raises DataChanged(false), and ValidInput reads that
 * color back. ParameterList sorts rows with CompareTo and reads results through RuleParam,
 * Position and Value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
  internal class ParameterRow : UserControl, IComparable
  {
    private System.Windows.Forms.Label lblPosition;
    private System.Windows.Forms.TextBox tbParaName;
    private System.Windows.Forms.TextBox tbParaValue;
    /// <summary>
    /// required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private RuleParam mRuleParam;

    public ParameterRow(RuleParam aRuleParam, bool nameEditable)
      : base()
    {
      InitializeComponent();
      this.RuleParam = aRuleParam;
      tbParaName.ReadOnly = !nameEditable;
    }

    /// <summary>
    /// The getter copies the three boxes back into the bound RuleParam before returning it, or
    /// returns null when the row is unbound.
    /// </summary>
    internal RuleParam RuleParam
    {
      get
      {
        if (mRuleParam == null) { return null; }
        mRuleParam.Position = Convert.ToInt32(lblPosition.Text);
        mRuleParam.Name = tbParaName.Text;
        mRuleParam.DefaultValue = tbParaValue.Text;
        return mRuleParam;
      }
      set
      {
        if (value != null)
        {
          mRuleParam = value;
          lblPosition.Text = mRuleParam.Position.ToString();
          tbParaName.Text = mRuleParam.Name;
          tbParaValue.Text = mRuleParam.DefaultValue;
          tbParaName.Tag = tbParaName.Text;
          tbParaValue.Tag = tbParaValue.Text;
        }

        // Handlers are attached after the initial text is set, so loading neither colors boxes nor
        // raises DataChanged. Order matters: the name box's color handler runs first, so the
        // salmon set by tbParaName_TextChanged is not overwritten.
        tbParaName.TextChanged += new EventHandler(this.TextBox_TextChanged);
        tbParaValue.TextChanged += new EventHandler(this.TextBox_TextChanged);
        tbParaName.TextChanged += new System.EventHandler(this.tbParaName_TextChanged);
      }
    }

    internal int Position
    {
      get { return Convert.ToInt32(lblPosition.Text); }
      set { lblPosition.Text = value.ToString(); }
    }

    internal string Value
    {
      get { return tbParaValue.Text; }
      set
      {
        // Tag is set before Text so the new value counts as unedited; null is stored as an empty
        // tag to match the box's empty text.
        tbParaValue.Tag = (value != null) ? value : string.Empty;
        tbParaValue.Text = value;
      }
    }

    internal bool ValidInput
    {
      // Salmon is set only for an empty name and is replaced by TextBox_TextChanged on the next
      // edit of the name.
      get { return tbParaName.BackColor != Color.Salmon; }
    }

    #region IComparable Members

    /// <summary>
    /// Ascending by position, e.g. 2 against 5 gives -3; when both rows are bound, reading the
    /// other row's RuleParam also writes its boxes back.
    /// </summary>
    public int CompareTo(object obj)
    {
      ParameterRow rPR = obj as ParameterRow;
      if ((this.mRuleParam != null) && (rPR.mRuleParam != null))
      {
        return mRuleParam.Position - rPR.RuleParam.Position;
      }
      else
      {
        return this.Position - rPR.Position;
      }
    }

    private void TextBox_TextChanged(object sender, System.EventArgs e)
    {
      TextBox tb = sender as TextBox;
      // Ordinal comparison with the loaded text: equal restores the window color, anything else
      // marks the field as edited.
      if (string.Compare(tb.Text, Convert.ToString(tb.Tag), StringComparison.Ordinal) == 0)
      {
        tb.BackColor = System.Drawing.SystemColors.Window;
      }
      else
      {
        tb.BackColor = MainForm.EditedFieldBackColor;
      }
    }

    private void tbParaName_TextChanged(object sender, System.EventArgs e)
    {
      TextBox tb = sender as TextBox;
      if (tb.Text.Length == 0)
      {
        tb.BackColor = Color.Salmon;
        OnDataChanged(false);
      }
      else
      {
        OnDataChanged(true);
      }
    }

    internal event ParameterList.DataChangedEventHandler DataChanged;
    private void OnDataChanged(bool valid)
    {
      if (DataChanged != null)
      {
        DataChanged(this, new ParameterList.DataChangedEventArgs(valid));
      }
    }
    #endregion IComparable Members

#pragma warning disable 0809
    [Obsolete("This constructor is only for the designer", true)]
    public ParameterRow() : base()
    {
      InitializeComponent();
    }
#pragma warning restore 0809

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterRow));
      this.lblPosition = new System.Windows.Forms.Label();
      this.tbParaName = new System.Windows.Forms.TextBox();
      this.tbParaValue = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      //
      // lblPosition
      //
      resources.ApplyResources(this.lblPosition, "lblPosition");
      this.lblPosition.Name = "lblPosition";
      //
      // tbParaName
      //
      resources.ApplyResources(this.tbParaName, "tbParaName");
      this.tbParaName.Name = "tbParaName";
      //
      // tbParaValue
      //
      resources.ApplyResources(this.tbParaValue, "tbParaValue");
      this.tbParaValue.Name = "tbParaValue";
      //
      // ParameterRow
      //
      this.Controls.Add(this.tbParaValue);
      this.Controls.Add(this.tbParaName);
      this.Controls.Add(this.lblPosition);
      this.Name = "ParameterRow";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
