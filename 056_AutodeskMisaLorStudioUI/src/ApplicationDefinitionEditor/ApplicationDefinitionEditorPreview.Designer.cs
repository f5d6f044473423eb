using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    partial class ApplicationDefinitionEditorPreview
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (MisaLorStudio.GetInstance() != null)
                {
                    MisaLorStudio.GetInstance().SiteConnection.SessionChanged -= new EventHandler(SiteConnection_SessionChanged);
                }
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionEditorPreview));
            this.refreshButton = new System.Windows.Forms.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // refreshButton
            // 
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            this.refreshButton.Paint += new System.Windows.Forms.PaintEventHandler(this.refreshButton_Paint);
            this.refreshButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ApplicationDefinitionEditorPreview_KeyDown);
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated);
            // 
            // ApplicationDefinitionEditorPreview
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.webBrowser);
            this.Name = "ApplicationDefinitionEditorPreview";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        private Button refreshButton;
        private ApplicationDefinitionEditor applicationDefinitionEditor;
        private System.Windows.Forms.WebBrowser webBrowser;
    }
}
