using Autodesk.MisaLor.Studio.Load;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public partial class W2DSymbolEditor : System.Windows.Forms.UserControl
    {
        private ColorComboBox comboBoxFill;
        private System.Windows.Forms.Label labelFill;
        private ColorComboBox comboBoxLine;
        private System.Windows.Forms.Label labelLine;
        private ColorComboBox comboBoxText;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.GroupBox horizontalLine1;
        private System.Windows.Forms.HelpProvider helpProvider;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(W2DSymbolEditor));
            this.comboBoxFill = new ColorComboBox();
            this.labelFill = new System.Windows.Forms.Label();
            this.comboBoxLine = new ColorComboBox();
            this.labelLine = new System.Windows.Forms.Label();
            this.comboBoxText = new ColorComboBox();
            this.labelText = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // comboBoxFill
            // 
            resources.ApplyResources(this.comboBoxFill, "comboBoxFill");
            this.comboBoxFill.Color = System.Drawing.Color.Empty;
            this.comboBoxFill.Name = "comboBoxFill";
            this.comboBoxFill.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.comboBoxFill, ((bool)(resources.GetObject("comboBoxFill.ShowHelp"))));
            this.comboBoxFill.ShowTransparent = false;
            this.comboBoxFill.Tooltip = "";
            this.comboBoxFill.SelectedIndexChanged += new System.EventHandler(this.comboBoxFill_SelectedIndexChanged);
            // 
            // labelFill
            // 
            resources.ApplyResources(this.labelFill, "labelFill");
            this.labelFill.Name = "labelFill";
            this.helpProvider.SetShowHelp(this.labelFill, ((bool)(resources.GetObject("labelFill.ShowHelp"))));
            // 
            // comboBoxLine
            // 
            resources.ApplyResources(this.comboBoxLine, "comboBoxLine");
            this.comboBoxLine.Color = System.Drawing.Color.Empty;
            this.comboBoxLine.Name = "comboBoxLine";
            this.comboBoxLine.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.comboBoxLine, ((bool)(resources.GetObject("comboBoxLine.ShowHelp"))));
            this.comboBoxLine.ShowTransparent = false;
            this.comboBoxLine.Tooltip = "";
            this.comboBoxLine.SelectedIndexChanged += new System.EventHandler(this.comboBoxLine_SelectedIndexChanged);
            // 
            // labelLine
            // 
            resources.ApplyResources(this.labelLine, "labelLine");
            this.labelLine.Name = "labelLine";
            this.helpProvider.SetShowHelp(this.labelLine, ((bool)(resources.GetObject("labelLine.ShowHelp"))));
            // 
            // comboBoxText
            // 
            resources.ApplyResources(this.comboBoxText, "comboBoxText");
            this.comboBoxText.Color = System.Drawing.Color.Empty;
            this.comboBoxText.Name = "comboBoxText";
            this.comboBoxText.ShowDefault = true;
            this.helpProvider.SetShowHelp(this.comboBoxText, ((bool)(resources.GetObject("comboBoxText.ShowHelp"))));
            this.comboBoxText.ShowTransparent = false;
            this.comboBoxText.Tooltip = "";
            this.comboBoxText.SelectedIndexChanged += new System.EventHandler(this.comboBoxText_SelectedIndexChanged);
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            this.helpProvider.SetShowHelp(this.labelText, ((bool)(resources.GetObject("labelText.ShowHelp"))));
            // 
            // horizontalLine1
            // 
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.Name = "horizontalLine1";
            this.helpProvider.SetShowHelp(this.horizontalLine1, ((bool)(resources.GetObject("horizontalLine1.ShowHelp"))));
            this.horizontalLine1.TabStop = false;
            // 
            // W2DSymbolEditor
            // 
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.comboBoxText);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.comboBoxFill);
            this.Controls.Add(this.labelFill);
            this.Controls.Add(this.comboBoxLine);
            this.Controls.Add(this.labelLine);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "W2DSymbolEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
    }
}
