/*
 * User control that shows a schema report web page for the feature source being edited, served by
 * the site in an embedded browser. SetContext must be called first: it records the editor, checks
 * the site version to decide whether the feature is available, and subscribes to feature source
 * and resource changes; the constructor subscribes to session changes. Each such change marks the
 * report stale and turns the refresh button orange. Clicking Refresh saves the current edits into
 * a session-scoped scratch resource when the editor allows it, then points the browser at that
 * resource. Navigating while the report is stale prompts for a refresh, and disposal deletes any
 * scratch copy this control created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [ToolboxItem(true)]
	public class SchemaControl : System.Windows.Forms.UserControl
	{
        private System.ComponentModel.IContainer components;
        private WebBrowser featureBrowser;
        private Button refreshButton;
        private string sessionId;
        private string url;
        private string version;
        /// <summary>
        /// True until a SetBrowserUrl call completes its try block; until then it suppresses the
        /// stale prompt and the session-change marking.
        /// </summary>
        private Boolean isLoading;
        /// <summary>
        /// Set when the user declines the refresh prompt, so later navigations do not ask again;
        /// cleared once the report is current.
        /// </summary>
        private Boolean ignoreRefresh;
        private FeatureSourceEditor featureSourceEditor;
        /// <summary>
        /// The resource the report describes; temporaryIsScratchCopy records whether this control
        /// created it and must delete it, as opposed to using the editor's own resource.
        /// </summary>
        private FeatureSourceInfo temporaryFeatureResource;
        private Boolean temporaryIsScratchCopy;
        /// <summary>
        /// True while the report may not reflect the current edits.
        /// </summary>
        private Boolean featureSourceModified;
        /// <summary>
        /// Whether the site version meets the minimum; when false, the browser and the button are
        /// hidden.
        /// </summary>
        private Boolean isValid;
        private SiteConnection connection;

        #region Constructors


		public SchemaControl()
        {
            this.InitializeComponent();
            this.sessionId = "";
            this.url = "";
            this.version = "";          
            this.featureSourceEditor = null;
            this.temporaryFeatureResource = null;
            this.isLoading = true;
            this.ignoreRefresh = false;

            // Subscribes only when a studio instance exists, matching the guarded unsubscribe in
            // Dispose.
            MisaLorStudio studio = MisaLorStudio.GetInstance();
            if (studio != null)
            {
                studio.SiteConnection.SessionChanged += new System.EventHandler(this.SiteConnection_SessionChanged);
            }
        }

        #endregion

        #region Implementation


        /// <summary>
        /// Sets the connection, version check and event hooks that every later step relies on.
        /// featureSourceModified starts true, so the button shows stale until the first refresh.
        /// </summary>
        public void SetContext(FeatureSourceEditor fse)
        {
            this.featureSourceEditor = fse;
            ResourceControl rc = ResourceControl.FindResourceControl(fse);

            this.connection = MisaLorStudio.GetInstance().SiteConnection;
            this.version = this.connection.GetSiteProperties().Version;
            this.isValid = this.IsVersionValid();

            this.featureSourceEditor.FeatureSource.FeatureSourceChanged +=
                new FeatureSourceChangedEventHandler(this.FeatureSource_FeatureSourceChanged);
            rc.ResourceChanged += new System.EventHandler(this.SchemaControl_ResourceChanged);

            this.featureSourceModified = true;
            this.UpdateControlAvailability();
        }
        

        /// <summary>
        /// Builds the report URL from the site URL, the basic or flexible layout preference, the
        /// temporary resource's string form and the session id, leaving schema and class names
        /// blank. On an exception, the message is shown and the browser is hidden.
        /// </summary>
        public void SetBrowserUrl()
        {
            try
            {
                if (this.isValid)
                {
                    // The session id is read again on each call, because the session can change
                    // after SetContext.
                    this.sessionId = this.connection.SessionId;
                    this.url = this.connection.SiteUrl + "/schemareport/describeschema.php?viewer=" + (Preference.UseBasicLayout.Value ? "basic" : "flexible") +
                        "&resId=" + this.temporaryFeatureResource +
                        "&sessionId=" + this.sessionId +
                        "&schemaName=&className=";

                    this.featureBrowser.Url = new System.Uri(this.url);
                }
                else
                { 
                    this.featureBrowser.Hide(); 
                    this.refreshButton.Hide();   
                }

                this.isLoading = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                this.featureBrowser.Hide();
            }
            
        }

        private Boolean IsVersionValid()
        {
            // Check that version in site is acceptable for these resources.
            String[] siteVersion = this.version.Split('.');
            String[] minimumVersion = { "1", "2", "0", "0" };
            for (int i = 0; i < 4; i++)
            {
                if (Int32.Parse(minimumVersion[i]) > Int32.Parse(siteVersion[i]))
                {
                    return false;
                }
                else if (Int32.Parse(minimumVersion[i]) < Int32.Parse(siteVersion[i]))
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Tries to make a scratch copy; if temporaryFeatureResource is still null afterwards, the
        /// editor's own resource is used instead and marked as not owned, so it is never deleted.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            this.featureSourceEditor.GetSessionFeatureSourceInfo();
            this.SetTempFeatureResource();
            if (this.temporaryFeatureResource == null)
            {
                this.temporaryFeatureResource = this.featureSourceEditor.ResourceInfo as FeatureSourceInfo;
                this.temporaryIsScratchCopy = false;
            }
            // Cleared before the URL is set, so the prompt in featureBrowser_Navigating does not
            // fire again for this same navigation.
            this.featureSourceModified = false;
            this.SetBrowserUrl();

            this.UpdateControlAvailability();
        }

        /// <summary>
        /// Ignored while loading; after that, a new session makes the session id in the report URL
        /// out of date.
        /// </summary>
        protected virtual void SiteConnection_SessionChanged(object sender, EventArgs e)
        {
            if (!this.isLoading)
            {
                this.featureSourceModified = true;
                this.UpdateControlAvailability();
            }
        }

        /// <summary>
        /// Provider, extension and parameter changes mark the report stale.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceProvider:
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated:
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    this.featureSourceModified = true;
                    this.UpdateControlAvailability();
                    break;
            }
        }

        private void SchemaControl_ResourceChanged(object source, EventArgs args)
        {
            this.featureSourceModified = true;
            this.UpdateControlAvailability();
        }

        /// <summary>
        /// Orange means stale. White means current and also resets ignoreRefresh, so the next
        /// change prompts again.
        /// </summary>
        protected void UpdateControlAvailability()
        {
            if (this.isValid)
            {
               
                if (this.featureSourceModified)
                {
                    this.refreshButton.BackColor = System.Drawing.Color.FromArgb(255, 195, 95);
                }
                else
                {
                    this.refreshButton.BackColor = System.Drawing.Color.White;
                    this.ignoreRefresh = false;
                }
            }
            else
            {
                this.featureBrowser.Hide();
                this.refreshButton.Hide();
            }
        }

        /// <summary>
        /// Static counter shared by all instances, so each scratch resource name is distinct; it is
        /// incremented after use.
        /// </summary>
        private static int uniqueTempID = 0;

        /// <summary>
        /// Runs only when the editor allows a session copy. It deletes this control's previous
        /// scratch copy, creates a new session resource, copies the editor's stored resource onto
        /// it if there is one, then saves the in-memory edits over it. Example: counter 3 gives
        /// TempVersion3 and leaves 4. Errors go to the site explorer's handler.
        /// </summary>
        private void SetTempFeatureResource()
        {
            try
            {
                if (this.featureSourceEditor.CustomEditorCanCreateSessionCopy())
                {
                    if (this.temporaryFeatureResource != null && this.temporaryIsScratchCopy)
                    {
                        this.temporaryFeatureResource.Delete();
                    }

                    SiteConnection conn = MisaLorStudio.GetInstance().SiteConnection;
                    String tempResId = "Session:" + conn.SessionId + "//FeatureSourceEditorsScratch/TempVersion" + uniqueTempID++;
                    this.temporaryFeatureResource = conn.NewFeatureSourceInfo(tempResId);
                    this.temporaryIsScratchCopy = true;

                    if (this.featureSourceEditor.ResourceInfo != null)
                    {
                        this.featureSourceEditor.ResourceInfo.CopyTo(tempResId, true);
                    }

                    this.featureSourceEditor.FeatureSource.SaveChanges(this.temporaryFeatureResource, null);
                }
            }
            catch (Exception e)
            {
                MisaLorStudio studio = MisaLorStudio.GetInstance();
                studio.SiteExplorer.HandleError(this, e);
            }

        }
        #endregion

        #region Windows Forms Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaControl));

            this.featureBrowser = new System.Windows.Forms.WebBrowser();
            this.refreshButton = new System.Windows.Forms.Button();

            this.SuspendLayout();

			#region featureBrowser
			resources.ApplyResources(this.featureBrowser, "featureBrowser");
			this.featureBrowser.IsWebBrowserContextMenuEnabled = false;
			this.featureBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.featureBrowser.Name = "featureBrowser";
			this.featureBrowser.ScriptErrorsSuppressed = true;
			this.featureBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.featureBrowser_Navigating);
			#endregion
			#region refreshButton
			resources.ApplyResources(this.refreshButton, "refreshButton");
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.UseVisualStyleBackColor = true;
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			#endregion

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.featureBrowser);
			this.Name = "SchemaControl";
            this.ResumeLayout(false);
        
        }


        /// <summary>
        /// Prompts only when the report is stale, loading is done and the user has not declined.
        /// Yes refreshes, which navigates again with featureSourceModified now false; No suppresses
        /// prompts until the report is current.
        /// </summary>
        private void featureBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (!this.ignoreRefresh && !this.isLoading && this.featureSourceModified)
            {
                DialogResult dr = MessageBox.Show("The feature source definition has changed. You must Refresh to display current data.\nRefresh now?",
                    "Feature Source Changed",
                    MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    this.refreshButton_Click(this, null);
                    this.ignoreRefresh = false;
                }
                else
                {
                    this.ignoreRefresh = true;
                }
            }
            
        }


        /// <summary>
        /// Removes the session handler (a new delegate to the same method and target matches the
        /// one added) and deletes the scratch copy when this control owns it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            if (disposing && MisaLorStudio.GetInstance() != null)
                MisaLorStudio.GetInstance().SiteConnection.SessionChanged -= new System.EventHandler(this.SiteConnection_SessionChanged);
            if (this.temporaryFeatureResource != null && this.temporaryIsScratchCopy)
            {
                this.temporaryFeatureResource.Delete();
            }
            base.Dispose(disposing);
        }

        #endregion

	}

}
