/*
 * A Windows Forms dialog for choosing a flow direction (forward, backward or both) from a
 * drop-down list. The combo box holds the three localized resource strings. The Flow property maps
 * between those strings and the Flow enum in both directions, and starts at Both. OK sets the OK
 * result and closes the form. Cancel works through the button's own DialogResult. Help opens the
 * help topic through the document given to the constructor.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
  public class SetFlowDialogDesktop : System.Windows.Forms.Form
  {
    /// <summary>
    /// Used only to reach the application object for help.
    /// </summary>
    private Document document;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel pnlTop;
    private System.Windows.Forms.Label lblSetFlow;
    private System.Windows.Forms.Panel pnlBottom;
    private System.Windows.Forms.Button btnHelp;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Panel pnlFill;
    private System.Windows.Forms.ComboBox cbxFlow;

    public SetFlowDialogDesktop(Document document)
    {
      this.InitializeComponent();

      // The items must exist before the Flow setter runs, because the setter selects an entry by
      // its string.
      cbxFlow.Items.Clear();
      cbxFlow.Items.Add(Resources.SetFlowForward);
      cbxFlow.Items.Add(Resources.SetFlowBackward);
      cbxFlow.Items.Add(Resources.SetFlowBoth);
      this.Flow = Flow.Both;
      this.document = document;
    }

    public Flow Flow
    {
      get
      {
        // Matches the selected item by string equality. If nothing is selected, no branch matches
        // and the getter throws.
        if (Resources.SetFlowForward.Equals(this.cbxFlow.SelectedItem))
          return Flow.Forward;
        if (Resources.SetFlowBackward.Equals(this.cbxFlow.SelectedItem))
          return Flow.Backward;
        if (Resources.SetFlowBoth.Equals(this.cbxFlow.SelectedItem))
          return Flow.Both;

        throw new InvalidOperationException();
      }
      set
      {
        switch (value)
        {
          case Flow.Forward:
            this.cbxFlow.SelectedItem = Resources.SetFlowForward;
            break;
          case Flow.Backward:
            this.cbxFlow.SelectedItem = Resources.SetFlowBackward;
            break;
          case Flow.Both:
            this.cbxFlow.SelectedItem = Resources.SetFlowBoth;
            break;
          default:
            // Any value other than the three named flows, such as a cast integer, is rejected.
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      this.document.ApplicationObject.ShowHelp(Resources.help_SetFlowDialog);
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      // Cancel needs no handler because btnCancel carries DialogResult.Cancel and is the form's
      // CancelButton.
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(SetFlowDialogDesktop));
      this.pnlTop = new System.Windows.Forms.Panel();
      this.lblSetFlow = new System.Windows.Forms.Label();
      this.pnlBottom = new System.Windows.Forms.Panel();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnHelp = new System.Windows.Forms.Button();
      this.pnlFill = new System.Windows.Forms.Panel();
      this.cbxFlow = new System.Windows.Forms.ComboBox();
      this.pnlTop.SuspendLayout();
      this.pnlBottom.SuspendLayout();
      this.pnlFill.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlTop
      // 
      this.pnlTop.Controls.Add(this.lblSetFlow);
      resources.ApplyResources(this.pnlTop, "pnlTop");
      this.pnlTop.Name = "pnlTop";
      // 
      // lblSetFlow
      // 
      resources.ApplyResources(this.lblSetFlow, "lblSetFlow");
      this.lblSetFlow.Name = "lblSetFlow";
      this.lblSetFlow.Tag = "";
      // 
      // pnlBottom
      // 
      this.pnlBottom.Controls.Add(this.btnOk);
      this.pnlBottom.Controls.Add(this.btnCancel);
      this.pnlBottom.Controls.Add(this.btnHelp);
      resources.ApplyResources(this.pnlBottom, "pnlBottom");
      this.pnlBottom.Name = "pnlBottom";
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.UseVisualStyleBackColor = true;
      this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
      // 
      // pnlFill
      // 
      this.pnlFill.Controls.Add(this.cbxFlow);
      resources.ApplyResources(this.pnlFill, "pnlFill");
      this.pnlFill.Name = "pnlFill";
      // 
      // cbxFlow
      // 
      resources.ApplyResources(this.cbxFlow, "cbxFlow");
      this.cbxFlow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxFlow.FormattingEnabled = true;
      this.cbxFlow.Name = "cbxFlow";
      // 
      // SetFlowDialogDesktop
      // 
      this.AcceptButton = this.btnOk;
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.btnCancel;
      this.ControlBox = false;
      this.Controls.Add(this.pnlFill);
      this.Controls.Add(this.pnlBottom);
      this.Controls.Add(this.pnlTop);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SetFlowDialogDesktop";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.pnlTop.ResumeLayout(false);
      this.pnlBottom.ResumeLayout(false);
      this.pnlFill.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
