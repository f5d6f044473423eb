/*
 * A DocumentForm version of the flow dialog that also carries a feature and a copy of link flags
 * for the caller to read after closing. The constructor fills the combo box with the three flow
 * strings and selects Both. It also rekeys each Link by its FidFrom and FidTo pair. Flow converts
 * between the selected key and the Flow enum. OK and Cancel close the form with the matching
 * result. Help opens the same help topic as the desktop dialog.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Label = Autodesk.Map.IM.Forms.Label;
using System.ComponentModel;
using Flow = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
  public class SetFlowDialogWeb : DocumentForm
  {
    /// <summary>
    /// Keyed by the (FidFrom, FidTo) pair of long values instead of by Link objects. The values are
    /// copied from the constructor's map.
    /// </summary>
    private HashMap<KeyValuePair<long, long>, bool> links;
    private Data.Feature feature;

    private IContainer components;
    private Label label1;
    private Autodesk.Map.IM.Forms.ComboBox cbxFlow;
    private Autodesk.Map.IM.Forms.Button btnOk;
    private Autodesk.Map.IM.Forms.Button ctnCancel;
    private Autodesk.Map.IM.Forms.Button btnHelp;

    public SetFlowDialogWeb(Document document, Data.Feature feature, HashMap<Link, bool> links)
      : base(document)
    {
      InitializeComponent();

      cbxFlow.Items.Clear();
      cbxFlow.Items.Add(Resources.SetFlowForward);
      cbxFlow.Items.Add(Resources.SetFlowBackward);
      cbxFlow.Items.Add(Resources.SetFlowBoth);
      this.Flow = Flow.Both;
      // Capacity is preset to the input count. For example, a map with three links yields three
      // pair keys.
      this.links = new HashMap<KeyValuePair<long, long>, bool>(links.Count);
      foreach (var link in links)
      {
        this.links.Add(new KeyValuePair<long, long>(link.Key.FidFrom, link.Key.FidTo), link.Value);
      }
      this.feature = feature;
    }

    public Flow Flow
    {
      get
      {
        // Reads SelectedKey instead of SelectedItem, matching the string that the setter stores
        // through Items.SelectedKey.
        if (Resources.SetFlowForward.Equals(this.cbxFlow.SelectedKey))
          return Flow.Forward;
        if (Resources.SetFlowBackward.Equals(this.cbxFlow.SelectedKey))
          return Flow.Backward;
        if (Resources.SetFlowBoth.Equals(this.cbxFlow.SelectedKey))
          return Flow.Both;

        // Reached when no key is selected or the key matches none of the three strings.
        throw new InvalidOperationException();
      }
      set
      {
        switch (value)
        {
          case Flow.Forward:
            this.cbxFlow.Items.SelectedKey = Resources.SetFlowForward;
            break;
          case Flow.Backward:
            this.cbxFlow.Items.SelectedKey = Resources.SetFlowBackward;
            break;
          case Flow.Both:
            this.cbxFlow.Items.SelectedKey = Resources.SetFlowBoth;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Returns the dialog's own map, not a copy, so changes made by the caller show up in the
    /// dialog's state.
    /// </summary>
    public HashMap<KeyValuePair<long, long>, bool> Links { get { return links; } }

    public Data.Feature Feature { get { return feature; } }

    private void btnHelp_Click(object sender, EventArgs e)
    {
      Document.ApplicationObject.ShowHelp(Resources.help_SetFlowDialog);
    }

    private void btnOk_Click(object sender, EventArgs e)
    {
      // Both buttons close through Close(DialogResult) because this form sets no result on its
      // Cancel button.
      Close(System.Windows.Forms.DialogResult.OK);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      Close(System.Windows.Forms.DialogResult.Cancel);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(SetFlowDialogWeb));
      this.label1 = new Label();
      this.cbxFlow = new Autodesk.Map.IM.Forms.ComboBox();
      this.btnOk = new Autodesk.Map.IM.Forms.Button();
      this.ctnCancel = new Autodesk.Map.IM.Forms.Button();
      this.btnHelp = new Autodesk.Map.IM.Forms.Button();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      // 
      // cbxFlow
      // 
      resources.ApplyResources(this.cbxFlow, "cbxFlow");
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.Click += new EventHandler(this.btnOk_Click);
      // 
      // ctnCancel
      // 
      resources.ApplyResources(this.ctnCancel, "ctnCancel");
      this.ctnCancel.Click += new EventHandler(this.btnCancel_Click);
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
      // 
      // SetFlowDialogWeb
      // 
      this.ContainerName = "btnHelp";
      this.Controls.Add(this.label1);
      this.Controls.Add(this.cbxFlow);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.ctnCancel);
      this.Controls.Add(this.btnHelp);
      resources.ApplyResources(this, "$this");
    }
  }
}
