/*
 * Lets the user check whether the feature source being edited can be connected to, and shows the
 * outcome as text plus one of two icons. SetContext hands the control its owning editor and must
 * run before the button is used. A click takes the session feature source info, or falls back to
 * the editor's resource info, and calls TestConnection on it. A true result, a false result and a
 * thrown exception are each mapped to the text box and icon visibility, and Clear resets both.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Connections.Capabilities;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [ToolboxItem(false)]
    public class TestConnectionControl : UserControl
    {
        private System.Windows.Forms.TextBox textBoxTestConnection;
        private System.Windows.Forms.PictureBox pictureBoxTestConnectionSuccessIcon;
        private System.Windows.Forms.PictureBox pictureBoxTestConnectionWarningIcon;
        private System.Windows.Forms.Button buttonTestConnection;
        /// <summary>
        /// Set only by SetContext; the click handler dereferences it without a check, so the button
        /// must not be pressed before SetContext has run.
        /// </summary>
        private FeatureSourceEditor featureSourceEditor = null;
        private System.ComponentModel.Container components = null;

        public TestConnectionControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestConnectionControl));
            this.textBoxTestConnection = new System.Windows.Forms.TextBox();
            this.pictureBoxTestConnectionSuccessIcon = new System.Windows.Forms.PictureBox();
            this.pictureBoxTestConnectionWarningIcon = new System.Windows.Forms.PictureBox();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionSuccessIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionWarningIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxTestConnection
            // 
            resources.ApplyResources(this.textBoxTestConnection, "textBoxTestConnection");
            this.textBoxTestConnection.HideSelection = false;
            this.textBoxTestConnection.Name = "textBoxTestConnection";
            this.textBoxTestConnection.ReadOnly = true;
            this.textBoxTestConnection.TabStop = false;
            // 
            // pictureBoxTestConnectionSuccessIcon
            // 
            resources.ApplyResources(this.pictureBoxTestConnectionSuccessIcon, "pictureBoxTestConnectionSuccessIcon");
            this.pictureBoxTestConnectionSuccessIcon.Name = "pictureBoxTestConnectionSuccessIcon";
            this.pictureBoxTestConnectionSuccessIcon.TabStop = false;
            // 
            // pictureBoxTestConnectionWarningIcon
            // 
            resources.ApplyResources(this.pictureBoxTestConnectionWarningIcon, "pictureBoxTestConnectionWarningIcon");
            this.pictureBoxTestConnectionWarningIcon.Name = "pictureBoxTestConnectionWarningIcon";
            this.pictureBoxTestConnectionWarningIcon.TabStop = false;
            // 
            // buttonTestConnection
            // 
            resources.ApplyResources(this.buttonTestConnection, "buttonTestConnection");
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // TestConnectionControl
            // 
            this.Controls.Add(this.textBoxTestConnection);
            this.Controls.Add(this.pictureBoxTestConnectionSuccessIcon);
            this.Controls.Add(this.pictureBoxTestConnectionWarningIcon);
            this.Controls.Add(this.buttonTestConnection);
            this.Name = "TestConnectionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionSuccessIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTestConnectionWarningIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code

        /// <summary>
        /// Only the owning editor reference is kept, and feature source info is read from it at
        /// click time, so edits made after this call are still what gets tested.
        /// </summary>
        public void SetContext(CustomEditorBase ceb)
        {
            this.featureSourceEditor = ceb.FeatureSourceEditor;
        }

        /// <summary>
        /// Returns the control to its neutral state, with no text and neither icon shown.
        /// </summary>
        public void Clear()
        {
            this.textBoxTestConnection.Text = String.Empty;
            this.pictureBoxTestConnectionSuccessIcon.Visible = false;
            this.pictureBoxTestConnectionWarningIcon.Visible = false;
        }

        private void buttonTestConnection_Click(object sender, EventArgs e)
        {
            bool bRes = false;
            // Stays empty when TestConnection returns false without throwing, so that case shows
            // the warning icon with a blank text box.
            string message = "";

            FeatureSourceInfo info = featureSourceEditor.GetSessionFeatureSourceInfo();
            // Session info is preferred; the editor's stored resource info is used only when the
            // session yields null.
            if (info == null)
            {
                info = featureSourceEditor.ResourceInfo as FeatureSourceInfo;
            }

            try
            {
                bRes = info.TestConnection();
            }
            catch (System.Net.WebException x)
            {
                bRes = false;
                // Web errors get a message produced by the site explorer helper, while any other
                // exception shows its full ToString, stack trace included.
                message = Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.ExtractMessageFromException(x);
            }
            catch (Exception x)
            {
                bRes = false;
                message = x.ToString();
            }

            // Exactly one of the two icons is visible after every click.
            if (bRes)
            {
                this.textBoxTestConnection.Text = LocalizedStrings.GetString("TestConnectionControl.SuccessfulConnection");
                this.pictureBoxTestConnectionSuccessIcon.Visible = true;
                this.pictureBoxTestConnectionWarningIcon.Visible = false;
            }
            else
            {
                this.textBoxTestConnection.Text = message;
                this.pictureBoxTestConnectionSuccessIcon.Visible = false;
                this.pictureBoxTestConnectionWarningIcon.Visible = true;
            }
        }
    }
}
