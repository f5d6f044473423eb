/*
 * Edits a WMS feature source: a server URL typed or picked from recent entries, a protocol
 * version, optional credentials, a connection test and a coordinate system override. The URL box
 * and version list are combined into the single FeatureServer parameter by appending a version
 * query argument, and each user edit is pushed as an undoable command. When that parameter changes
 * in the model, it is split back into URL and version for the controls. A static list of recent
 * URLs is loaded from preferences once per process, shared by all instances, and written back in
 * PostSave, while Save stores the override document in the feature source data.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using System.Web;
using System.Collections.Specialized;

#endregion Using Directives

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Editor for native Wms Provider including Coordinate System Override
    /// </summary>
    public class WmsEditor : CustomEditorBase
    {
        /// <summary>
        /// Parameter names under which the server URL and credentials are stored in the feature
        /// source.
        /// </summary>
        private const string SERVER   = "FeatureServer";
        private const string USERNAME = "Username";
        private const string PASSWORD = "Password";

        /// <summary>
        /// The maximum number of recent server Urls that are remembered.
        /// </summary>
        private const int    MaxServerUrlCount = 8;

        private System.Windows.Forms.ComboBox comboBoxService;
        private System.Windows.Forms.ComboBox comboBoxVersions;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelVersion;
        private OptionalCredentialsControl optionalCredentialsControl;
        private CollapsiblePanel collapsiblePanelCoordinateSystemOverride;
        private CollapsiblePanel collapsiblePanelConfiguration;
        private WmsCoordSysControl wmsSpatialContextCoorSysControl;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Kept oldest first, since new URLs are appended and trimming removes index 0, whereas the
        /// combo box shows the same entries newest first.
        /// </summary>
        private static System.Collections.Generic.List<string> recentWMSServerUrls;

        /// <summary>
        /// Runs once before the first editor is created, so every instance starts from the same
        /// list.
        /// </summary>
        static WmsEditor()
        {
            // Load the recent WMS server Urls
            LoadRecentWMSServerUrls();
        }

        /// <summary>
        /// Setting this to false swallows exactly one TextChanged event, so a model-driven text
        /// update is not echoed back as a new command; that swallowed event sets it back to true.
        /// </summary>
        private bool comboBoxServiceUIChange = true;

        /// <summary>
        /// InitialComboBox must come before PopulateControls, because comparing the model URL with
        /// the GUI URL reads the version selection it sets.
        /// </summary>
        public WmsEditor(FeatureSourceEditor featureSourceEditor) : base(featureSourceEditor)
        {
            InitializeComponent();

            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            FeatureSourceData.FeatureSourceDataChanged += new FeatureSourceData.FeatureSourceDataChangedEventHandler(FeatureSourceData_FeatureSourceDataChanged);

            //access subpanels
            this.optionalCredentialsControl.CredentialsControl.CredentialsChanged += new CredentialsControl.CredentialsEventHandler(UpdateUI);
            this.optionalCredentialsControl.SetContext(this, USERNAME, PASSWORD); //for credentials control
            this.testConnectionControl1.SetContext(this);
            this.wmsSpatialContextCoorSysControl.SetContext(this, this.helpProvider.GetHelpKeyword(this));

            InitialComboBox();
            PopulateControls();
            UpdateUI();

            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        /// <summary>
        /// Inserting each entry at index 0 reverses the order, so a list a, b, c shows as c, b, a.
        /// The first version entry added in InitializeComponent becomes the default.
        /// </summary>
        protected void InitialComboBox()
        {
            this.comboBoxService.Items.Clear();
            if (recentWMSServerUrls != null && recentWMSServerUrls.Count > 0)
            {
                foreach (string url in recentWMSServerUrls)
                {
                    this.comboBoxService.Items.Insert(0, url);
                }
            }

            this.comboBoxVersions.SelectedIndex = 0; 
        }
        /// <summary>
        /// A null override document leaves the feature source untouched; otherwise the bytes are
        /// decoded with StreamReader's default UTF-8 with byte-order-mark detection.
        /// </summary>
        public override void Save(ResourceInfo destination)
        {
            byte[] byteArray1 = wmsSpatialContextCoorSysControl.CreateConfigDocument();
            if (byteArray1 == null) return;
            FeatureSource.ConfigurationDocument = "config.xml"; //set feature source configuration setting

            MemoryStream stream1 = new MemoryStream(byteArray1);
            StreamReader reader1 = new StreamReader(stream1);
            FeatureSourceData.ConfigurationDocument = reader1.ReadToEnd(); //set feature source CoordSysOvverride XML
            reader1.Close();
        }
        protected override void RegisterControls()
        {
            optionalCredentialsControl.CredentialsControl.RegisterControls();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WmsEditor));
            this.labelServer = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.comboBoxService = new System.Windows.Forms.ComboBox();
            this.comboBoxVersions = new System.Windows.Forms.ComboBox();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelCoordinateSystemOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelConfiguration = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.wmsSpatialContextCoorSysControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.WmsCoordSysControl();
            this.optionalCredentialsControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.OptionalCredentialsControl();
            this.collapsiblePanelConfiguration.SuspendLayout();
            this.collapsiblePanelCoordinateSystemOverride.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelCoordinateSystemOverride
            // 
            this.collapsiblePanelCoordinateSystemOverride.CollapsedSize = new System.Drawing.Size(638, 18);
            this.collapsiblePanelCoordinateSystemOverride.Controls.Add(this.wmsSpatialContextCoorSysControl);
            resources.ApplyResources(this.collapsiblePanelCoordinateSystemOverride, "collapsiblePanelCoordinateSystemOverride");
            this.collapsiblePanelCoordinateSystemOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelCoordinateSystemOverride, resources.GetString("collapsiblePanelCoordinateSystemOverride.HelpKeyword"));
            this.collapsiblePanelCoordinateSystemOverride.Name = "collapsiblePanelCoordinateSystemOverride";
            this.helpProvider.SetShowHelp(this.collapsiblePanelCoordinateSystemOverride, ((bool)(resources.GetObject("collapsiblePanelCoordinateSystemOverride.ShowHelp"))));
            this.collapsiblePanelCoordinateSystemOverride.UncollapsedSize = new System.Drawing.Size(638, 250);
            // 
            // wmsSpatialContextCoorSysControl
            // 
            resources.ApplyResources(this.wmsSpatialContextCoorSysControl, "wmsSpatialContextCoorSysControl");
            this.wmsSpatialContextCoorSysControl.Name = "wmsSpatialContextCoorSysControl";
            this.wmsSpatialContextCoorSysControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // collapsiblePanelConfiguration
            // 
            this.collapsiblePanelConfiguration.CollapsedSize = new System.Drawing.Size(638, 18);
            this.collapsiblePanelConfiguration.Controls.Add(this.optionalCredentialsControl);
            this.collapsiblePanelConfiguration.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfiguration.Controls.Add(this.comboBoxService);
            this.collapsiblePanelConfiguration.Controls.Add(this.comboBoxVersions);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelServer);
            this.collapsiblePanelConfiguration.Controls.Add(this.labelVersion);
            resources.ApplyResources(this.collapsiblePanelConfiguration, "collapsiblePanelConfiguration");
            this.collapsiblePanelConfiguration.HelpKeyword = "HelpID_FeatureSourceEditors_WMSEditor.htm";
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelConfiguration, resources.GetString("collapsiblePanelConfiguration.HelpKeyword"));
            this.collapsiblePanelConfiguration.Name = "collapsiblePanelConfiguration";
            this.helpProvider.SetShowHelp(this.collapsiblePanelConfiguration, ((bool)(resources.GetObject("collapsiblePanelConfiguration.ShowHelp"))));
            this.collapsiblePanelConfiguration.UncollapsedSize = new System.Drawing.Size(638, 431);
            // 
            // optionalCredentialsControl
            // 
            resources.ApplyResources(this.optionalCredentialsControl, "optionalCredentialsControl");
            this.optionalCredentialsControl.Name = "optionalCredentialsControl";
            this.helpProvider.SetShowHelp(this.optionalCredentialsControl, ((bool)(resources.GetObject("optionalCredentialsControl.ShowHelp"))));
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // comboBoxService
            // 
            resources.ApplyResources(this.comboBoxService, "comboBoxService");
            this.comboBoxService.Name = "comboBoxService";
            this.comboBoxService.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBoxService.TextChanged += new EventHandler(this.comboBoxService_TextChanged);
            this.helpProvider.SetShowHelp(this.comboBoxService, ((bool)(resources.GetObject("comboBoxService.ShowHelp"))));
            // 
            // comboBoxVersions
            // 
            resources.ApplyResources(this.comboBoxVersions, "comboBoxVersions");
            this.comboBoxVersions.Name = "comboBoxVersions";
            this.comboBoxVersions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxVersions.FormattingEnabled = true;
            this.comboBoxVersions.SelectionChangeCommitted += new EventHandler(this.comboBoxVersions_SelectionChangeCommitted);
            this.helpProvider.SetShowHelp(this.comboBoxVersions, ((bool)(resources.GetObject("comboBoxVersions.ShowHelp"))));

            this.comboBoxVersions.Items.Clear();
            this.comboBoxVersions.Items.AddRange(new object[] {
                resources.GetString("comboBoxVersions.ServerVersion130"),
                resources.GetString("comboBoxVersions.ServerVersion111"),
                resources.GetString("comboBoxVersions.ServerVersion110"),
                resources.GetString("comboBoxVersions.ServerVersion100")});



            // 
            // labelServer
            // 
            resources.ApplyResources(this.labelServer, "labelServer");
            this.labelServer.Name = "labelServer";
            this.helpProvider.SetShowHelp(this.labelServer, ((bool)(resources.GetObject("labelServer.ShowHelp"))));
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            this.helpProvider.SetShowHelp(this.labelVersion, ((bool)(resources.GetObject("labelVersion.ShowHelp"))));
            // 
            // WmsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelCoordinateSystemOverride);
            this.Controls.Add(this.collapsiblePanelConfiguration);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "WmsEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.WmsEditor_Resize);
            this.collapsiblePanelConfiguration.ResumeLayout(false);
            this.collapsiblePanelCoordinateSystemOverride.ResumeLayout(false);
            this.ResumeLayout(false);
            this.collapsiblePanelConfiguration.PerformLayout();
            this.collapsiblePanelCoordinateSystemOverride.PerformLayout();
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code

        /// <summary>
        /// Server URL and version are filled from the model before the credential fields.
        /// </summary>
        protected void PopulateControls()
        {
            GetVersionAndUrlFromFeatureSource();
            optionalCredentialsControl.CredentialsControl.PopulateControls();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user selection, not when SelectedItem is set in
        /// code, so model-driven version changes produce no command.
        /// </summary>
        private void comboBoxVersions_SelectionChangeCommitted(object sender, EventArgs e)
        {
            GUIFeatureServerUrlChanged();
        }

        private void comboBoxService_TextChanged(object sender, EventArgs e)
        {
            if (comboBoxServiceUIChange)
            {
                GUIFeatureServerUrlChanged();
            }
            else
            {
                comboBoxServiceUIChange = true;
            }
        }

        private void GUIFeatureServerUrlChanged()
        {
            string fsServerUrl = GetServerUrlFromGUI();
            string propServerUrl = this.FeatureSource[SERVER];
            // A command is added only when the composed URL differs from the stored value, so
            // repeated identical events add nothing to the undo history.
            if (fsServerUrl != propServerUrl)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new ConnectionPropertyCommand(FeatureSource, SERVER, fsServerUrl, LocalizedStrings.GetString("WmsEditor.ServiceNameChange")));
            }
        }

        /// <summary>
        /// For example, the text "srv/wms" with version "1.1.1" gives "srv/wms?version=1.1.1",
        /// while "srv/wms?map=x" gives "srv/wms?map=x&amp;version=1.1.1". An empty version text
        /// falls back to the first list item.
        /// </summary>
        private string GetServerUrlFromGUI()
        {
            string fsServerUrl = this.comboBoxService.Text.Trim();
            string version = string.Empty;
            if (this.comboBoxVersions.Text.Length > 0)
            {
                version = this.comboBoxVersions.Text;
            }
            else
            {
                version = this.comboBoxVersions.Items[0] as string;
            }
            if (fsServerUrl.Contains("?"))
            {
                fsServerUrl = fsServerUrl + "&version=" + version;
            }
            else
            {
                fsServerUrl = fsServerUrl + "?version=" + version;
            }

            return fsServerUrl;
        }

        /// <summary>
        /// Inverse of GetServerUrlFromGUI. For "srv/wms?map=x&amp;version=1.1.1" the query part
        /// yields version "1.1.1", the "?version" search fails, the "&amp;version" search succeeds,
        /// and the service URL becomes "srv/wms?map=x".
        /// </summary>
        private void GetVersionAndUrlFromFeatureSource()
        {
            string fsServerUrl = this.FeatureSource[SERVER].Trim();
            string serverUrl = GetServerUrlFromGUI();

            // When the model already equals what the controls would produce, nothing is touched,
            // which avoids feedback loops.
            if (fsServerUrl != serverUrl)
            {
                string version = string.Empty;
                string serviceUrl = string.Empty;
                int nPos = fsServerUrl.IndexOf('?');
                if (fsServerUrl.Contains("?"))
                {
                    // The substring keeps the leading '?', which ParseQueryString skips.
                    string queryString = fsServerUrl.Substring(nPos);
                    NameValueCollection queryDic = HttpUtility.ParseQueryString(queryString);
                    version = queryDic["version"];

                    nPos = fsServerUrl.LastIndexOf("?version", StringComparison.OrdinalIgnoreCase);
                    if (nPos < 0)
                    {
                        nPos = fsServerUrl.LastIndexOf("&version", StringComparison.OrdinalIgnoreCase);
                    }
                    if (nPos >= 0)
                    {
                        serviceUrl = fsServerUrl.Substring(0, nPos);
                    }
                    else
                    {
                        // A query without a version argument keeps the whole string as the service
                        // URL, and the version then falls back to index 0.
                        serviceUrl = fsServerUrl;
                    }
                }
                else
                {
                    serviceUrl = fsServerUrl;
                }
                
                if (String.IsNullOrEmpty(version))
                {
                    this.comboBoxVersions.SelectedIndex = 0;
                }
                else
                {
                    // A version not in the list leaves the current selection unchanged.
                    if (this.comboBoxVersions.Items.Contains(version))
                    {
                        this.comboBoxVersions.SelectedItem = version;
                    }
                }

                // The guard matters because assigning identical text raises no TextChanged, which
                // would leave the flag false and swallow the user's next edit.
                if (this.comboBoxService.Text.Trim() != serviceUrl)
                {
                    this.comboBoxServiceUIChange = false;
                    this.comboBoxService.Text = serviceUrl;
                }
            }
        }

        private void UpdateUI()
        {
        }

        /// <summary>
        /// Event handler for notification of changes to the featureSource of the FDO editor.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            //Do nothing if we are ignoring resource change events
            if (IgnoreModelEvents)
            {
                return;
            }

            switch (arg.ChangeType)
            {
                // Only a change to the server parameter refreshes the controls; credential updates
                // are ignored here.
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    {
                        NameValuePair pair = arg.Data as NameValuePair;

                        switch (pair.Name)
                        {
                            case SERVER:
                                GetVersionAndUrlFromFeatureSource();
                                break;
                            case USERNAME:
                            case PASSWORD:
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Event handler for notification of external changes to the data of the FDO editor.
        /// </summary>
        private void FeatureSourceData_FeatureSourceDataChanged(System.EventArgs eventArgs)
        {
            //Do nothing if we are ignoring resource change events
            if (IgnoreModelEvents)
            {
                return;
            }

            if (eventArgs is FeatureSourceData.StringChanged)
            {
                FeatureSourceData.StringChanged arg = eventArgs as FeatureSourceData.StringChanged;
                switch (arg.Property)
                {
                }
            }
        }

        private void WmsEditor_Resize(object sender, EventArgs e)
        {
            int vScrollWidth = this.VScroll ? 38 : 21;
            int maxWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            // With Width 700, no vertical scroll, combo X at 120 and right margin M, the width is
            // 700 - 120 - (M + 21), capped at MaxTextFieldWidth.
            int textWidth = maxWidth - this.comboBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + vScrollWidth);
            if (textWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                textWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            this.comboBoxService.Width = textWidth;
        }

        /// <summary>
        /// Clears the credentials of the given feature source.
        /// </summary>
        /// <param name="featureSource"></param>
        public static void Initialize(FeatureSource featureSource)
        {
            featureSource[USERNAME] = null;
            featureSource[PASSWORD] = null;
        }

        /// <summary>
        /// Load the recently WMS Server Urls
        /// </summary>
        private static void LoadRecentWMSServerUrls()
        {
            int count = Preference.RecentWMSServerUrls.Value.Length;
            recentWMSServerUrls = new System.Collections.Generic.List<string>();
            // With nothing stored, a built-in list of seven servers is used as the seed.
            if (count == 0)
            {
                recentWMSServerUrls.AddRange(new string[] { 
                    "http://mesonet.agron.iastate.edu/cgi-bin/wms/nexrad/n0r.cgi",
                    "http://www.cgkn.net/cgi-bin/cgknwms",
                    "http://mapconnect.ga.gov.au/wmsconnector/com.esri.wms.Esrimap?Servicename=GDA94_MapConnect_SDE_250kmap_WMS",
                    "http://www.ga.gov.au/wms/getmap?dataset=national",
                    "http://demo.cubewerx.com/demo/cubeserv/cubeserv.cgi?",
                    "http://terraservice.net/ogccapabilities.ashx",
                    "http://wms.jpl.nasa.gov/wms.cgi"
                    });
            }
            else
            {
                // Keeps only the newest MaxServerUrlCount entries: with 11 stored, saveCount is 8
                // and start is 3, so indices 3 to 10 are read. Empty entries are skipped.
                int saveCount = Math.Min(MaxServerUrlCount, count);
                int start = count - saveCount;
                for (int i = 0; i < saveCount; i++)
                {
                    string url = Preference.RecentWMSServerUrls.Value[i + start];
                    if (!string.IsNullOrEmpty(url))
                    {
                        recentWMSServerUrls.Add(url);
                    }
                }
            }
        }
        /// <summary>
        /// Save the recently WMS Server Urls
        /// </summary>
        private void SaveRecentWMSServerUrls()
        {
            // Stores the service URL without the version argument. The duplicate check is exact
            // and case-sensitive.
            string url = comboBoxService.Text.Trim();
            if (!string.IsNullOrEmpty(url))
            {
                bool exist = false;
                foreach (string strinfo in recentWMSServerUrls)
                {
                    exist = (url == strinfo);
                    if (exist)
                    {
                        break;
                    }
                }
                if (!exist)
                {               
                    recentWMSServerUrls.Add(url);
                    // The list and the combo box are trimmed at opposite ends because their orders
                    // are reversed; both drop the oldest entry.
                    if (recentWMSServerUrls.Count > MaxServerUrlCount)
                    {
                        recentWMSServerUrls.RemoveAt(0);
                    }
                    comboBoxService.Items.Insert(0, url);
                    if (comboBoxService.Items.Count > MaxServerUrlCount)
                    {
                        comboBoxService.Items.RemoveAt(comboBoxService.Items.Count - 1);
                    }
                }
            }

            // The whole list replaces the stored preference; an empty list leaves the preference
            // as it was.
            if (recentWMSServerUrls.Count > 0)
            {
                string[] urls = new string[recentWMSServerUrls.Count];
                recentWMSServerUrls.CopyTo(urls);
                Preference.RecentWMSServerUrls.Value = urls;
            }
        }
        /// <summary>
        /// Records the URL that was just saved into the recent list before running the base
        /// post-save steps.
        /// </summary>
        public override void PostSave()
        {
            SaveRecentWMSServerUrls();

            base.PostSave();
        }

    }
}
