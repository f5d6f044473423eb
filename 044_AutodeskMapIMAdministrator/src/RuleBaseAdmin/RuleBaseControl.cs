/*
 * Shows one RuleBase as a panel item with an active check box, its definition name, priority,
 * group number and trigger events. The display is refreshed from the RuleBase on each paint, and
 * the check box writes back into it. Items order by priority, and the jump methods move this item
 * relative to another by rewriting its priority. Changes are reported through RuleBaseChanged.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Label = System.Windows.Forms.Label;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
  internal class RuleBaseControl : RuleBasePanelItem
  {
    private CheckBox cbActive;
    private TextBox tbPriority;
    private Label lblPriority;
    private TextBox tbTriggerEvents;
    private Label lblGroupNo;
    private Label lblEvents;
    private System.ComponentModel.Container components = null;
    private Label lblRuleBaseDefName;


    public RuleBaseControl() : base()
    {
      InitializeComponent();
      TabStop = true;
    }


    /// <summary>
    /// Orders by ascending priority and never returns 0: a tie returns 1.
    /// </summary>
    public override int CompareTo(object obj)
    {
      RuleBaseControl rbc = obj as RuleBaseControl;
      if (rbc.RuleBase.Priority <= this.RuleBase.Priority)
      {
        return 1;
      }
      else
      {
        return -1;
      }
    }

    #region EventHandlers
    internal delegate void RuleBaseChangedEventHandler(RuleBase ruleBase);

    internal event RuleBaseChangedEventHandler RuleBaseChanged;
    private void OnRuleBaseChanged()
    {
      if (RuleBaseChanged != null)
      {
        RuleBaseChanged(RuleBase);
      }
    }
    #endregion EventHandlers

    /// <summary>
    /// Kept in the inherited pmDataObject; the getter yields null when that object is not a
    /// RuleBase.
    /// </summary>
    internal RuleBase RuleBase
    {
      get
      {
        return this.pmDataObject as RuleBase;
      }
      set
      {
        this.pmDataObject = value;
      }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      // A rule base without a definition disables the control and shows a warning text instead of
      // its fields.
      if (RuleBase.RuleDef == null)
      {
        this.Enabled = false;
        this.lblRuleBaseDefName.Text = Properties.Resources.InvalidRuleBaseFoundRemoveTheRuleBaseSinceNoDefinitionCanBeFound;
        return;
      }
      // Setting Checked here fires cbActive_CheckedChanged, which raises RuleBaseChanged only when
      // the value actually differs.
      cbActive.Checked = RuleBase.Active;
      lblRuleBaseDefName.Text = RuleBase.RuleDef.Name;
      tbPriority.Text = RuleBase.Priority.ToString();
      if (RuleBase.RuleDef.HasGroup)
      {
        lblGroupNo.Text = RuleBase.RuleDef.GroupID.ToString();
      }
      else
      {
        lblGroupNo.Text = String.Empty;
      }
      // Each set event is appended with a trailing comma that is cut off at the end, so two set
      // events give their two texts joined by one comma; with none set, a no-events text is shown.
      System.Text.StringBuilder eventString = new System.Text.StringBuilder();
      if (RuleBase.BeforeInsert)
      {
        eventString.Append(Properties.Resources.RuleBaseBiTriggerEvent).Append(',');
      }
      if (RuleBase.BeforeUpdate)
      {
        eventString.Append(Properties.Resources.RuleBaseBuTriggerEvent).Append(',');
      }
      if (RuleBase.BeforeDelete)
      {
        eventString.Append(Properties.Resources.RuleBaseBdTriggerEvent).Append(',');
      }
      if (RuleBase.AfterInsert)
      {
        eventString.Append(Properties.Resources.RuleBaseAiTriggerEvent).Append(',');
      }
      if (RuleBase.AfterUpdate)
      {
        eventString.Append(Properties.Resources.RuleBaseAuTriggerEvent).Append(',');
      }
      if (RuleBase.AfterDelete)
      {
        eventString.Append(Properties.Resources.RuleBaseAdTriggerEvent).Append(',');
      }
      if (eventString.Length > 0)
      {
        tbTriggerEvents.Text = eventString.ToString(0, eventString.Length - 1);
      }
      else
      {
        tbTriggerEvents.Text = Properties.Resources.RuleBaseNoTriggerEvent;
      }
      base.OnPaint(e);
    }

    private void cbActive_CheckedChanged(object sender, EventArgs e)
    {
      // The comparison keeps paint-time syncing from marking the rule base as changed.
      if (RuleBase.Active != cbActive.Checked)
      {
        RuleBase.Active = cbActive.Checked;
        OnRuleBaseChanged();
      }

      // The other fields are enabled or greyed to follow the check box, whether or not the value
      // changed.
      bool enabled = cbActive.Checked;
      lblRuleBaseDefName.Enabled = enabled;
      lblPriority.Enabled = enabled;
      tbPriority.Enabled = enabled;
      lblEvents.Enabled = enabled;
      tbTriggerEvents.Enabled = enabled;
    }

    /// <summary>
    /// Moves this item ahead of item by giving it item's priority minus one, e.g. 5 becomes 4; with
    /// no item it lowers its own priority by one. Items that are not RuleBaseControl, or that hold
    /// this same rule base, are ignored.
    /// </summary>
    internal override void JumpBeforeItem(RuleBasePanelItem item)
    {
      if (item != null && !(item is RuleBaseControl)) { return; }
      if (item == null)
      {
        // Priority is not taken below 0; the warning is shown and nothing changes.
        if (RuleBase.Priority > 0)
        {
          RuleBase.Priority--;
        }
        else
        {
          MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.MsgBoxWarningCannotDecreasePriority, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      else
      {
        RuleBaseControl rbc = item as RuleBaseControl;
        if (this.RuleBase == rbc.RuleBase)
        {
          return;
        }
        if (rbc.RuleBase.Priority > 0)
        {
          RuleBase.Priority = rbc.RuleBase.Priority - 1;
        }
        else
        {
          MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.MsgBoxWarningCannotDecreasePriority, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      // Raised only when a priority was actually written.
      OnRuleBaseChanged();
    }

    /// <summary>
    /// Mirror of JumpBeforeItem: takes item's priority plus one, e.g. 5 becomes 6, or raises its
    /// own by one, and stops at Int32.MaxValue so the addition cannot overflow.
    /// </summary>
    internal override void JumpBehindItem(RuleBasePanelItem item)
    {
      if (item != null && !(item is RuleBaseControl)) { return; }
      if (item == null)
      {
        if (RuleBase.Priority < Int32.MaxValue)
        {
          RuleBase.Priority++;
        }
        else
        {
          MessageBox.Show(String.Format(CultureInfo.CurrentCulture,
            Properties.Resources.MsgBoxWarningCannotIncreasePriority,
            Int32.MaxValue), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      else
      {
        RuleBaseControl rbc = item as RuleBaseControl;
        if (this.RuleBase == rbc.RuleBase)
        {
          return;
        }
        if (rbc.RuleBase.Priority < Int32.MaxValue)
        {
          RuleBase.Priority = rbc.RuleBase.Priority + 1;
        }
        else
        {
          MessageBox.Show(String.Format(System.Globalization.CultureInfo.CurrentCulture,
            Properties.Resources.MsgBoxWarningCannotIncreasePriority,
            Int32.MaxValue), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }
      }
      OnRuleBaseChanged();
    }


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
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleBaseControl));
      this.cbActive = new System.Windows.Forms.CheckBox();
      this.tbPriority = new System.Windows.Forms.TextBox();
      this.lblPriority = new System.Windows.Forms.Label();
      this.lblEvents = new System.Windows.Forms.Label();
      this.tbTriggerEvents = new System.Windows.Forms.TextBox();
      this.lblGroupNo = new System.Windows.Forms.Label();
      this.lblRuleBaseDefName = new System.Windows.Forms.Label();
      this.SuspendLayout();
      //
      // cbActive
      //
      resources.ApplyResources(this.cbActive, "cbActive");
      this.cbActive.Name = "cbActive";
      this.cbActive.CheckedChanged += new System.EventHandler(this.cbActive_CheckedChanged);
      //
      // tbPriority
      //
      resources.ApplyResources(this.tbPriority, "tbPriority");
      this.tbPriority.Name = "tbPriority";
      this.tbPriority.ReadOnly = true;
      this.tbPriority.TabStop = false;
      //
      // lblPriority
      //
      resources.ApplyResources(this.lblPriority, "lblPriority");
      this.lblPriority.Name = "lblPriority";
      //
      // lblEvents
      //
      resources.ApplyResources(this.lblEvents, "lblEvents");
      this.lblEvents.Name = "lblEvents";
      //
      // tbTriggerEvents
      //
      resources.ApplyResources(this.tbTriggerEvents, "tbTriggerEvents");
      this.tbTriggerEvents.Name = "tbTriggerEvents";
      this.tbTriggerEvents.ReadOnly = true;
      this.tbTriggerEvents.TabStop = false;
      //
      // lblGroupNo
      //
      resources.ApplyResources(this.lblGroupNo, "lblGroupNo");
      this.lblGroupNo.Name = "lblGroupNo";
      //
      // lblRuleBaseDefName
      //
      resources.ApplyResources(this.lblRuleBaseDefName, "lblRuleBaseDefName");
      this.lblRuleBaseDefName.AutoEllipsis = true;
      this.lblRuleBaseDefName.Name = "lblRuleBaseDefName";
      //
      // RuleBaseControl
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.lblRuleBaseDefName);
      this.Controls.Add(this.lblGroupNo);
      this.Controls.Add(this.tbTriggerEvents);
      this.Controls.Add(this.lblEvents);
      this.Controls.Add(this.lblPriority);
      this.Controls.Add(this.tbPriority);
      this.Controls.Add(this.cbActive);
      this.Name = "RuleBaseControl";
      this.Controls.SetChildIndex(this.cbActive, 0);
      this.Controls.SetChildIndex(this.tbPriority, 0);
      this.Controls.SetChildIndex(this.lblPriority, 0);
      this.Controls.SetChildIndex(this.lblEvents, 0);
      this.Controls.SetChildIndex(this.tbTriggerEvents, 0);
      this.Controls.SetChildIndex(this.lblGroupNo, 0);
      this.Controls.SetChildIndex(this.lblRuleBaseDefName, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
