namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    partial class ThemeLabelEditor
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeLabelEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.ftsPreview = new Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.lastPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.textSymbolEditor = new ThemeTextSymbolEditor();
            this.previewPanel.SuspendLayout();
            this.lastPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewPanel
            // 
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Controls.Add(this.ftsPreview);
            this.previewPanel.Controls.Add(this.previewCaptionBar);
            this.previewPanel.Name = "previewPanel";
            this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
            this.previewPanel.TabStop = true;
            // 
            // ftsPreview
            // 
            this.ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ftsPreview, "ftsPreview");
            this.ftsPreview.Name = "ftsPreview";
            this.helpProvider.SetShowHelp(this.ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
            this.ftsPreview.ShowSymbolsFor = Autodesk.Gis.StylePreview.ShowSymbolsFor.AllSymbols;
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm" +
                "";
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // lastPanel
            // 
            resources.ApplyResources(this.lastPanel, "lastPanel");
            this.lastPanel.Controls.Add(this.cancelButton);
            this.lastPanel.Controls.Add(this.buttonReset);
            this.lastPanel.Controls.Add(this.okButton);
            this.lastPanel.Name = "lastPanel";
            this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
            this.lastPanel.TabStop = true;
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
            // textSymbolEditor
            // 
            resources.ApplyResources(this.textSymbolEditor, "textSymbolEditor");
            this.textSymbolEditor.Name = "textSymbolEditor";
            this.helpProvider.SetShowHelp(this.textSymbolEditor, ((bool)(resources.GetObject("textSymbolEditor.ShowHelp"))));
            // 
            // ThemeLabelEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.lastPanel);
            this.Controls.Add(this.previewPanel);
            this.Controls.Add(this.textSymbolEditor);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeLabelEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.previewPanel.ResumeLayout(false);
            this.lastPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ThemeTextSymbolEditor textSymbolEditor;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Panel previewPanel;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.SymbolizationPreview  ftsPreview;
        private Autodesk.MisaLor.Studio.UI.StudioCaptionBar  previewCaptionBar;
        private System.Windows.Forms.Panel lastPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button okButton;
    }
}
