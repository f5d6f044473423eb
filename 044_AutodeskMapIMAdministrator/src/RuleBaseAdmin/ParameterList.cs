/*
 * Lists the parameters of a rule definition or of a rule base as stacked ParameterRow controls and
 * saves edits back. The RuleParams or RuleBase setter fills the rows, and ControlAdded lays out
 * each row and indexes it by position. Edits to an attached trigger text box are scanned after a
 * pause for %P tokens, which enable or create rows. Row changes surface as one DataChanged event
 * carrying the overall validity. SaveChanges writes to the rule parameters if RuleParams was set,
 * otherwise to the rule base.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
  internal class ParameterList : UserControl
  {
    private RuleParams mRuleParams;
    private RuleBase mRuleBase;
    private TBConnection mTBConnection;
    /// <summary>
    /// Maps each position to its ParameterRow; entries are added only in
    /// ParameterList_ControlAdded.
    /// </summary>
    private Hashtable mAllParamRows = new Hashtable();
    private TextBox mTbTriggerText;
    /// <summary>
    /// Debounce timer: the designer's 1 ms interval becomes 500 ms after the first tick.
    /// </summary>
    private Timer timerTriggerTextChanged;
    private System.ComponentModel.IContainer components;

    public ParameterList()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Sorts all children by position through ParameterRow.CompareTo, then stacks them and sets the
    /// tab order to match.
    /// </summary>
    private void ParameterList_ControlAdded(object sender, ControlEventArgs e)
    {
      ArrayList paramRows = new ArrayList(Controls);
      paramRows.Sort();
      // All rows take the first sorted row's height, e.g. height 25 and positions 3, 1, 2 put rows
      // 1, 2, 3 at y 0, 25 and 50.
      Int32 height = (paramRows[0] as UserControl).Height;
      for (int i = 0, n = paramRows.Count; i < n; i++)
      {
        UserControl row = paramRows[i] as UserControl;
        row.Location = new Point(0, height * i);
        row.TabIndex = i;
      }
      if (e.Control is ParameterRow)
      {
        ParameterRow pRow = e.Control as ParameterRow;
        mAllParamRows.Add(pRow.Position, pRow);
      }
      e.Control.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
    }

    /// <summary>
    /// Validity is recomputed over all rows rather than taken from the one row that changed.
    /// </summary>
    private void pRow_DataChanged(object sender, ParameterList.DataChangedEventArgs e)
    {
      OnDataChanged(this.ValidInput);
    }

    private void tbTriggerText_TextChanged(object sender, System.EventArgs e)
    {
      timerTriggerTextChanged.Stop();
      timerTriggerTextChanged.Start();
    }

    private void timerTriggerTextChanged_Tick(object sender, System.EventArgs e)
    {
      timerTriggerTextChanged.Interval = 500;
      timerTriggerTextChanged.Stop();
      // Rows are never removed here; a row whose token disappeared just stays disabled, and
      // disabled rows are skipped when saving.
      foreach (ParameterRow pRow in mAllParamRows.Values)
      {
        pRow.Enabled = false;
      }
      string inputText = mTbTriggerText.Text;
      // Matches %P followed by one or two digits: "%P12" yields 12, and "%P123" is matched as
      // "%P12".
      Regex regex = new Regex("%P[0-9][0-9]?", RegexOptions.Singleline);
      foreach (Match match in regex.Matches(inputText))
      {
        int param;
        if (Int32.TryParse(match.ToString().Substring(2), out param))
        {
          if (mAllParamRows.ContainsKey(param))
          {
            (mAllParamRows[param] as ParameterRow).Enabled = true;
          }
          else if ((param > 0) && (param <= RuleBase.MaxNumofParameters))
          {
            // A token for a position with no row, within 1..MaxNumofParameters, gets a new
            // editable row; ControlAdded registers it, so a repeat of the same token finds it
            // through ContainsKey.
            RuleParam rp = new RuleParam(mTBConnection, param, match.ToString(), string.Empty);
            ParameterRow pr = new ParameterRow(rp, true);
            pr.DataChanged += new ParameterList.DataChangedEventHandler(pRow_DataChanged);
            this.Controls.Add(pr);
          }
        }
      }
    }

    internal TextBox TriggerTextBox
    {
      set
      {
        mTbTriggerText = value;
        mTbTriggerText.TextChanged += new System.EventHandler(tbTriggerText_TextChanged);
      }
    }

    /// <summary>
    /// Names are editable here. Controls.Clear does not raise ControlAdded, so the position map is
    /// cleared separately.
    /// </summary>
    internal RuleParams RuleParams
    {
      set
      {
        mRuleParams = value;
        this.Controls.Clear();
        mAllParamRows.Clear();
        foreach (RuleParam ruleParam in mRuleParams)
        {
          ParameterRow pRow = new ParameterRow(ruleParam, true);
          pRow.DataChanged += new ParameterList.DataChangedEventHandler(pRow_DataChanged);
          this.Controls.Add(pRow);
        }
      }
    }

    /// <summary>
    /// Names are read-only here: one row per definition parameter, then the rule base's stored
    /// values are copied in.
    /// </summary>
    internal RuleBase RuleBase
    {
      set
      {
        mRuleBase = value;
        this.Controls.Clear();
        mAllParamRows.Clear();
        foreach (RuleParam ruleParam in mRuleBase.RuleDef.Parameters)
        {
          ParameterRow pRow = new ParameterRow(ruleParam, false);
          pRow.DataChanged += new ParameterList.DataChangedEventHandler(pRow_DataChanged);
          this.Controls.Add(pRow);
        }
        string[] parameters = mRuleBase.Parameters;
        // parameters[i] belongs to position i + 1 and a null entry is left alone, e.g.
        // parameters[0] = "x" fills the row at position 1.
        for (int i = 0; i < parameters.Length; i++)
        {
          if (mRuleBase.RuleDef.Parameters.Contains(i + 1) && (parameters[i] != null))
          {
            ParameterRow pRow = mAllParamRows[i + 1] as ParameterRow;
            pRow.Value = parameters[i];
          }
          else if (parameters[i] != null)
          {
            // Unbound row for a stored value with no definition parameter; Position is set before
            // Controls.Add so ControlAdded keys it as i + 1.
            ParameterRow pRow = new ParameterRow(null, false);
            pRow.Value = parameters[i];
            pRow.Position = i + 1;
            this.Controls.Add(pRow);
          }
        }
      }
    }

    internal long? RuleDefID
    {
      get;
      set;
    }

    internal TBConnection TBConnection
    {
      set
      {
        mTBConnection = value;
      }
    }

    /// <summary>
    /// True only if no row reports invalid input; an empty list counts as valid.
    /// </summary>
    internal bool ValidInput
    {
      get
      {
        foreach (ParameterRow pRow in mAllParamRows.Values)
        {
          if (!pRow.ValidInput)
          {
            return false;
          }
        }
        return true;
      }
    }

    #region DataChangedEvent
    internal event ParameterList.DataChangedEventHandler DataChanged;
    private void OnDataChanged(bool valid)
    {
      if (DataChanged != null)
      {
        DataChanged(this, new ParameterList.DataChangedEventArgs(valid));
      }
    }

    internal class DataChangedEventArgs : EventArgs
    {
      private bool mValid;
      internal DataChangedEventArgs(bool valid)
      {
        mValid = valid;
      }
      internal bool Valid
      {
        get
        {
          return mValid;
        }
      }
    }

    internal delegate void DataChangedEventHandler(object sender, ParameterList.DataChangedEventArgs e);
    #endregion DataChangedEvent

    #region Saving changes
    internal void SaveChanges()
    {
      if (mRuleParams != null)
      {
        SaveRuleDefParams();
      }
      else
      {
        SaveRuleBaseParams();
      }
    }

    /// <summary>
    /// Writes enabled rows into mRuleParams: new parameters are added, known ones updated, and
    /// parameters with no matching enabled row are removed.
    /// </summary>
    private void SaveRuleDefParams()
    {
      bool pActiveWarningShown = false;
      ArrayList pAllPositions = new ArrayList();
      foreach (ParameterRow row in this.Controls)
      {
        if (row.Enabled)
        {
          RuleParam rp;
          try
          {
            rp = row.RuleParam;
            pAllPositions.Add(rp.Position);
          }
          catch (ArgumentException)
          {
            if (!pActiveWarningShown)
            {
              pActiveWarningShown = true;
              MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.SomeValuesAreNotSaved, Autodesk.Map.IM.Administrator.Properties.Resources.Info, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The failed row's position is still recorded so its existing parameter survives the
            // removal loop; the warning above shows once per save.
            pAllPositions.Add(row.Position);
            continue;
          }

          if (!mRuleParams.Contains(rp))
          {
            // A new parameter with a negative RuleDefID takes this list's RuleDefID, which must be
            // set by then.
            if (rp.RuleDefID < 0)
            {
              if (!RuleDefID.HasValue) { throw new InvalidOperationException(); }
            }
            if (rp.RuleDefID < 0)
            {
              rp.RuleDefID = (long)RuleDefID;
            }
            mRuleParams.Add(rp);
          }
          else
          {
            rp.Update();
          }
        }
      }
      for (int i = mRuleParams.Count - 1; i >= 0; i--)
      {
        RuleParam rp = mRuleParams[i];
        if (!pAllPositions.Contains(rp.Position))
        {
          mRuleParams.Remove(rp);
        }
      }
    }

    /// <summary>
    /// Includes unbound rows, writing each row's value under its position.
    /// </summary>
    private void SaveRuleBaseParams()
    {
      foreach (ParameterRow pRow in mAllParamRows.Values)
      {
        mRuleBase.SetParameter(pRow.Position, pRow.Value);
      }
    }
    #endregion Saving changes

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterList));
      this.timerTriggerTextChanged = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      //
      // timerTriggerTextChanged
      //
      this.timerTriggerTextChanged.Interval = 1;
      this.timerTriggerTextChanged.Tick += new System.EventHandler(this.timerTriggerTextChanged_Tick);
      //
      // ParameterList
      //
      this.Name = "ParameterList";
      resources.ApplyResources(this, "$this");
      this.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.ParameterList_ControlAdded);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
