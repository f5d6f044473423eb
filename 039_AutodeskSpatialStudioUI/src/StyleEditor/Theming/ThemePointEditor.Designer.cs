using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Spatial.Studio.UI.Forms;
using System;
using System.Windows.Forms;
using System.Text;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
  partial class ThemePointEditor
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemePointEditor));
      this.stylePanel = new System.Windows.Forms.Panel();
      this.markSymbolEditor = new Autodesk.Spatial.Studio.UI.StyleEditor.Theming.ThemeMarkSymbolEditor();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.previewPanel = new System.Windows.Forms.Panel();
      this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
      this.ftsPreview = new Autodesk.Spatial.Studio.UI.StyleEditor.SymbolizationPreview();
      this.lastPanel = new System.Windows.Forms.Panel();
      this.buttonReset = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.stylePanel.SuspendLayout();
      this.previewPanel.SuspendLayout();
      this.lastPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // stylePanel
      // 
      this.stylePanel.Controls.Add(this.markSymbolEditor);
      resources.ApplyResources(this.stylePanel, "stylePanel");
      this.stylePanel.Name = "stylePanel";
      this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
      // 
      // markSymbolEditor
      // 
      resources.ApplyResources(this.markSymbolEditor, "markSymbolEditor");
      this.helpProvider.SetHelpKeyword(this.markSymbolEditor, resources.GetString("markSymbolEditor.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this.markSymbolEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("markSymbolEditor.HelpNavigator"))));
      this.markSymbolEditor.Name = "markSymbolEditor";
      this.helpProvider.SetShowHelp(this.markSymbolEditor, ((bool)(resources.GetObject("markSymbolEditor.ShowHelp"))));
      // 
      // previewPanel
      // 
      this.previewPanel.Controls.Add(this.previewCaptionBar);
      this.previewPanel.Controls.Add(this.ftsPreview);
      resources.ApplyResources(this.previewPanel, "previewPanel");
      this.previewPanel.Name = "previewPanel";
      this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
      this.previewPanel.TabStop = true;
      // 
      // previewCaptionBar
      // 
      resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
      this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
      this.previewCaptionBar.HelpKeyword = null;
      this.previewCaptionBar.Name = "previewCaptionBar";
      this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
      this.previewCaptionBar.TabStop = false;
      // 
      // ftsPreview
      // 
      resources.ApplyResources(this.ftsPreview, "ftsPreview");
      this.ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.ftsPreview.Name = "ftsPreview";
      this.helpProvider.SetShowHelp(this.ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
      // 
      // lastPanel
      // 
      this.lastPanel.Controls.Add(this.cancelButton);
      this.lastPanel.Controls.Add(this.buttonReset);
      this.lastPanel.Controls.Add(this.okButton);
      resources.ApplyResources(this.lastPanel, "lastPanel");
      this.lastPanel.Name = "lastPanel";
      this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // buttonReset
      // 
      resources.ApplyResources(this.buttonReset, "buttonReset");
      this.buttonReset.Name = "buttonReset";
      this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
      this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // ThemePointEditor
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.lastPanel);
      this.Controls.Add(this.previewPanel);
      this.Controls.Add(this.stylePanel);
      this.ForeColor = System.Drawing.SystemColors.InfoText;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ThemePointEditor";
      this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.stylePanel.ResumeLayout(false);
      this.previewPanel.ResumeLayout(false);
      this.lastPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
