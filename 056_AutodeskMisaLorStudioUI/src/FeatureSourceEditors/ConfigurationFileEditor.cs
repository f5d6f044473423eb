/*
 * A modal dialog that shows a configuration file's text in an editable box and hands the edited
 * text back. The caller sets ConfigurationFile, shows the dialog, and reads ConfigurationFile
 * again when the result is OK. The property reads and writes the text box directly, so the text
 * can still be read after Close hides the dialog. The box accepts Return and Tab, so Enter adds a
 * line break there instead of pressing the OK button.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class ConfigurationFileEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox textBoxConfiguration;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.ComponentModel.Container components = null;

        public ConfigurationFileEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This has to be set here to persist through the Designer
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationFileEditor));
            this.textBoxConfiguration = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // textBoxConfiguration
            // 
            this.textBoxConfiguration.AcceptsReturn = true;
            this.textBoxConfiguration.AcceptsTab = true;
            resources.ApplyResources(this.textBoxConfiguration, "textBoxConfiguration");
            this.textBoxConfiguration.Name = "textBoxConfiguration";
            this.helpProvider.SetShowHelp(this.textBoxConfiguration, ((bool)(resources.GetObject("textBoxConfiguration.ShowHelp"))));
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ConfigurationFileEditor
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxConfiguration);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationFileEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before Close so that ShowDialog returns OK to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public string ConfigurationFile
        {
            get { return textBoxConfiguration.Text; }
            set
            {
                // Select(0, 0) sets an explicit empty selection at the start, so the caret begins
                // at position 0 and the new text is not shown highlighted.
                textBoxConfiguration.Text = value;
                textBoxConfiguration.Select(0, 0);
            }
        }
    }
}
