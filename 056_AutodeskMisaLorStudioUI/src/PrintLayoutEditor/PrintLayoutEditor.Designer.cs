using System.Resources;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.PrintLayoutEditor
{
	public partial class PrintLayoutEditor : ResourceControl
	{
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        private StudioCaptionBar captionBar;
        private System.Windows.Forms.Button buttonValidate;
        private System.Windows.Forms.TextBox textBoxXML;
        private System.Windows.Forms.ListBox listBoxMessages;
        private System.Windows.Forms.PictureBox pictureBoxOK;
        private System.Windows.Forms.Label labelValid;
        private HelpProvider helpProvider;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintLayoutEditor));
            this.captionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.buttonValidate = new System.Windows.Forms.Button();
            this.textBoxXML = new System.Windows.Forms.TextBox();
            this.listBoxMessages = new System.Windows.Forms.ListBox();
            this.pictureBoxOK = new System.Windows.Forms.PictureBox();
            this.labelValid = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).BeginInit();
            this.SuspendLayout();
            // 
            // captionBar
            // 
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "HelpID_PrintLayoutEditor.htm";
            this.captionBar.HelpNamespace = Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBar.Name = "captionBar";
            this.helpProvider.SetShowHelp(this.captionBar, ((bool)(resources.GetObject("captionBar.ShowHelp"))));
            // 
            // buttonValidate
            // 
            resources.ApplyResources(this.buttonValidate, "buttonValidate");
            this.buttonValidate.Name = "buttonValidate";
            this.helpProvider.SetShowHelp(this.buttonValidate, ((bool)(resources.GetObject("buttonValidate.ShowHelp"))));
            this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
            // 
            // textBoxXML
            // 
            this.textBoxXML.AcceptsTab = true;
            resources.ApplyResources(this.textBoxXML, "textBoxXML");
            this.textBoxXML.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxXML.HideSelection = false;
            this.textBoxXML.Name = "textBoxXML";
            this.helpProvider.SetShowHelp(this.textBoxXML, ((bool)(resources.GetObject("textBoxXML.ShowHelp"))));
            this.textBoxXML.TextChanged += new System.EventHandler(this.textBoxXML_TextChanged);
            // 
            // listBoxMessages
            // 
            resources.ApplyResources(this.listBoxMessages, "listBoxMessages");
            this.listBoxMessages.Name = "listBoxMessages";
            this.helpProvider.SetShowHelp(this.listBoxMessages, ((bool)(resources.GetObject("listBoxMessages.ShowHelp"))));
            this.listBoxMessages.SelectedIndexChanged += new System.EventHandler(this.listBoxMessages_SelectedIndexChanged);
            // 
            // pictureBoxOK
            // 
            resources.ApplyResources(this.pictureBoxOK, "pictureBoxOK");
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.helpProvider.SetShowHelp(this.pictureBoxOK, ((bool)(resources.GetObject("pictureBoxOK.ShowHelp"))));
            this.pictureBoxOK.TabStop = false;
            // 
            // labelValid
            // 
            resources.ApplyResources(this.labelValid, "labelValid");
            this.labelValid.Name = "labelValid";
            this.helpProvider.SetShowHelp(this.labelValid, ((bool)(resources.GetObject("labelValid.ShowHelp"))));
            // 
            // PrintLayoutEditor
            // 
            this.Controls.Add(this.labelValid);
            this.Controls.Add(this.pictureBoxOK);
            this.Controls.Add(this.listBoxMessages);
            this.Controls.Add(this.textBoxXML);
            this.Controls.Add(this.buttonValidate);
            this.Controls.Add(this.captionBar);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "PrintLayoutEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
