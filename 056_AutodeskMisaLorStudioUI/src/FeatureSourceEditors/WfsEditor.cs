/*
 * Editor panel for a WFS feature source. The user picks a server URL from an editable list of
 * recent servers and a version from a fixed list, and the two are combined into one FeatureServer
 * parameter of the form url?version=v. User edits flow from the combo boxes through
 * GUIFeatureServerUrlChanged, which issues a ConnectionPropertyCommand. Model changes to
 * FeatureServer flow back through GetVersionAndUrlFromFeatureSource, which splits the stored URL
 * to refill the combos. The recent-URL list is a static field shared by all instances. It is
 * loaded once from preferences, and after each save the current URL is added and the list is
 * written back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using System.Collections.Specialized;
using System.Web;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class WfsEditor : CustomEditorBase
    {
        const string SERVER = "FeatureServer";
        const string USERNAME = "Username";
        const string PASSWORD = "Password";

        /// <summary>
        /// Upper bound for both the stored recent-URL list and the server combo's item list.
        /// </summary>
        private const int MaxServerUrlCount = 8;

        private System.Windows.Forms.ComboBox comboBoxService;
        private System.Windows.Forms.ComboBox comboBoxVersions;
        private TestConnectionControl testConnectionControl1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelVersion;
        private OptionalCredentialsControl optionalCredentialsControl;
        private CollapsiblePanel collapsiblePanelConfigure;
        private CollapsiblePanel collapsiblePanelJoin;
        private JoinControl joinControl;
        private CollapsiblePanel collapsiblePanelCoordSysOverride;
        private WfsCoordSysControl spatialContextCoordSysControl;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Shared by every WfsEditor instance. The oldest URL is at index 0 and the newest at the
        /// end.
        /// </summary>
        private static List<string> recentWFSServerUrls;

        static WfsEditor()
        {
            LoadRecentWFSServerUrls();
        }

        //ugly way to temporarily disable some/all of the UI-initiated change-events
        bool comboBoxServiceUIChange = true;

        /// <summary>
        /// InitialComboBox runs before PopulateControls so the version combo already has a
        /// selection when the stored URL is compared against the URL built from the GUI.
        /// </summary>
        public WfsEditor(FeatureSourceEditor featureSourceEditor)
            : base(featureSourceEditor)
        {
            InitializeComponent();
            FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            FeatureSourceData.FeatureSourceDataChanged += new FeatureSourceData.FeatureSourceDataChangedEventHandler(FeatureSourceData_FeatureSourceDataChanged);
            optionalCredentialsControl.CredentialsControl.CredentialsChanged += UpdateUI;
            optionalCredentialsControl.SetContext(this, USERNAME, PASSWORD);
            testConnectionControl1.SetContext(this);
            spatialContextCoordSysControl.SetContext(this, helpProvider.GetHelpKeyword(this));

            InitialComboBox();

            PopulateControls();
            UpdateUI();

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
            joinControl.SetFeatureSource(this.FeatureSource);
        }

        protected override void RegisterControls()
        {
            optionalCredentialsControl.CredentialsControl.RegisterControls();
        }

        protected void InitialComboBox()
        {
            comboBoxService.Items.Clear();
            // Inserting each URL at index 0 reverses the order, so the newest recent URL appears
            // at the top of the drop-down.
            if (recentWFSServerUrls != null && recentWFSServerUrls.Count > 0)
            {
                foreach (string url in recentWFSServerUrls)
                {
                    comboBoxService.Items.Insert(0, url);
                }
            }

            // Selects the first version item so a freshly opened editor always has a version to
            // build the URL with.
            comboBoxVersions.SelectedIndex= 0;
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WfsEditor));
            this.labelServer = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.comboBoxService = new System.Windows.Forms.ComboBox();
            this.comboBoxVersions = new System.Windows.Forms.ComboBox();
            this.testConnectionControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.TestConnectionControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.collapsiblePanelConfigure = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.optionalCredentialsControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.OptionalCredentialsControl();
            this.collapsiblePanelJoin = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.joinControl = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.JoinControl();
            this.spatialContextCoordSysControl = new WfsCoordSysControl();
            this.collapsiblePanelCoordSysOverride = new Autodesk.MisaLor.Studio.UI.CollapsiblePanel();
            this.collapsiblePanelConfigure.SuspendLayout();
            this.collapsiblePanelJoin.SuspendLayout();
            this.collapsiblePanelCoordSysOverride.SuspendLayout();
            this.SuspendLayout();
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
            // comboBoxService
            // 
            resources.ApplyResources(this.comboBoxService, "comboBoxService");
            this.comboBoxService.Name = "comboBoxService";
            this.comboBoxService.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBoxService.TextChanged += delegate
            {
                if (comboBoxServiceUIChange)
                {
                    GUIFeatureServerUrlChanged();
                }
                else
                {
                    comboBoxServiceUIChange = true;
                }
            };

            this.helpProvider.SetShowHelp(this.comboBoxService, ((bool)(resources.GetObject("comboBoxService.ShowHelp"))));
            // 
            // comboBoxVersions
            //
            resources.ApplyResources(this.comboBoxVersions, "comboBoxVersions");
            this.comboBoxVersions.Name = "comboBoxVersions";
            this.comboBoxVersions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxVersions.FormattingEnabled = true;
            this.comboBoxVersions.SelectionChangeCommitted += delegate
            {
                GUIFeatureServerUrlChanged();
            };
            this.helpProvider.SetShowHelp(this.comboBoxVersions, ((bool)(resources.GetObject("comboBoxVersions.ShowHelp"))));
            this.comboBoxVersions.Items.Clear();
            this.comboBoxVersions.Items.AddRange(new object[] {
            resources.GetString("comboBoxVersions.ServerVersion110"),
            resources.GetString("comboBoxVersions.ServerVersion100")});
            // 
            // testConnectionControl1
            // 
            resources.ApplyResources(this.testConnectionControl1, "testConnectionControl1");
            this.testConnectionControl1.Name = "testConnectionControl1";
            this.helpProvider.SetShowHelp(this.testConnectionControl1, ((bool)(resources.GetObject("testConnectionControl1.ShowHelp"))));
            // 
            // collapsiblePanelConfigure
            // 
            this.collapsiblePanelConfigure.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelConfigure.Controls.Add(this.optionalCredentialsControl);
            this.collapsiblePanelConfigure.Controls.Add(this.testConnectionControl1);
            this.collapsiblePanelConfigure.Controls.Add(this.comboBoxService);
            this.collapsiblePanelConfigure.Controls.Add(this.comboBoxVersions);
            this.collapsiblePanelConfigure.Controls.Add(this.labelServer);
            this.collapsiblePanelConfigure.Controls.Add(this.labelVersion);
            resources.ApplyResources(this.collapsiblePanelConfigure, "collapsiblePanelConfigure");
            this.collapsiblePanelConfigure.HelpKeyword = "HelpID_FeatureSourceEditors_WFSEditor.htm";
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelConfigure, resources.GetString("collapsiblePanelConfigure.HelpKeyword"));
            this.collapsiblePanelConfigure.Name = "collapsiblePanelConfigure";
            this.helpProvider.SetShowHelp(this.collapsiblePanelConfigure, ((bool)(resources.GetObject("collapsiblePanelConfigure.ShowHelp"))));
            this.collapsiblePanelConfigure.UncollapsedSize = new System.Drawing.Size(600, 437);
            // 
            // optionalCredentialsControl
            // 
            resources.ApplyResources(this.optionalCredentialsControl, "optionalCredentialsControl");
            this.optionalCredentialsControl.Name = "optionalCredentialsControl";
            // 
            // collapsiblePanelJoin
            // 
            this.collapsiblePanelJoin.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelJoin.Controls.Add(this.joinControl);
            resources.ApplyResources(this.collapsiblePanelJoin, "collapsiblePanelJoin");
            this.collapsiblePanelJoin.HelpKeyword = "HelpID_FeatureSourceEditors_Join.htm";
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelJoin, resources.GetString("collapsiblePanelJoin.HelpKeyword"));
            this.collapsiblePanelJoin.Name = "collapsiblePanelJoin";
            this.helpProvider.SetShowHelp(this.collapsiblePanelJoin, ((bool)(resources.GetObject("collapsiblePanelJoin.ShowHelp"))));
            this.collapsiblePanelJoin.UncollapsedSize = new System.Drawing.Size(600, 625);
            // 
            // joinControl
            // 
            resources.ApplyResources(this.joinControl, "joinControl");
            this.joinControl.Name = "joinControl";
            // 
            // collapsiblePanelCoordSysOverride
            // 
            resources.ApplyResources(this.collapsiblePanelCoordSysOverride, "collapsiblePanelCoordSysOverride");
            this.collapsiblePanelCoordSysOverride.CollapsedSize = new System.Drawing.Size(600, 18);
            this.collapsiblePanelCoordSysOverride.Controls.Add(this.spatialContextCoordSysControl);
            this.collapsiblePanelCoordSysOverride.HelpKeyword = "HelpID_FeatureSourceEditors_CoordinateSystemOverrides.htm";
            this.helpProvider.SetHelpKeyword(this.collapsiblePanelCoordSysOverride, resources.GetString("collapsiblePanelCoordSysOverride.HelpKeyword"));
            this.collapsiblePanelCoordSysOverride.Name = "collapsiblePanelCoordSysOverride";
            this.helpProvider.SetShowHelp(this.collapsiblePanelCoordSysOverride, ((bool)(resources.GetObject("collapsiblePanelCoordSysOverride.ShowHelp"))));
            this.collapsiblePanelCoordSysOverride.UncollapsedSize = new System.Drawing.Size(600, 170);
            // 
            // spatialContextCoordSysControl
            // 
            resources.ApplyResources(this.spatialContextCoordSysControl, "spatialContextCoorSysControl");
            this.spatialContextCoordSysControl.Name = "spatialContextCoorSysControl";
            this.spatialContextCoordSysControl.Dock = DockStyle.Fill;
            // 
            // WfsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collapsiblePanelJoin);
            this.Controls.Add(this.collapsiblePanelCoordSysOverride);
            this.Controls.Add(this.collapsiblePanelConfigure);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "WfsEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.WfsEditor_Resize);
            this.collapsiblePanelConfigure.ResumeLayout(false);
            this.collapsiblePanelConfigure.PerformLayout();
            this.collapsiblePanelJoin.ResumeLayout(false);
            this.collapsiblePanelCoordSysOverride.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected void PopulateControls()
        {
            //get version and url from feature source
            GetVersionAndUrlFromFeatureSource();
            //populate user name/password
            optionalCredentialsControl.CredentialsControl.PopulateControls();
        }

        void UpdateUI()
        {
        }
        #endregion

        private void GUIFeatureServerUrlChanged()
        {
            // generate the Url
            string url = GetServerUrlFromGUI();

            //update feature source data
            string urlInFeatureSource = FeatureSource[SERVER];

            if (url != urlInFeatureSource)
            {
                //change Url
                CommandHandler.FindCommandHandler(this).AddCommand(new ConnectionPropertyCommand(FeatureSource, SERVER, url, LocalizedStrings.GetString("WfsEditor.ServiceNameChange")));
            }
        }

        /// <summary>
        /// Generate the version specific Url based on "Feature Server URL" and "Version" combobox
        /// </summary>
        /// <returns></returns>
        private string GetServerUrlFromGUI()
        {
            // Builds the full parameter value. For example, a server text of srv/wfs?map=a with
            // version v gives srv/wfs?map=a&version=v, while srv/wfs gives srv/wfs?version=v.
            string url = comboBoxService.Text.Trim();

            string version = string.Empty;
            if (comboBoxVersions.Text.Length > 0)
            {
                version = comboBoxVersions.Text;
            }
            else
            {
                // Falls back to the first version item when the combo shows no text.
                version = (comboBoxVersions.Items[0] as string);
            }

            if (url.Contains("?"))
            {
                url = url + "&version=" + version;
            }
            else
            {
                url = url + "?version=" + version;
            }

            return url;
        }

        /// <summary>
        /// Extract version and url from the featuresource data
        /// </summary>
        private void GetVersionAndUrlFromFeatureSource()
        {
            string urlInFeatureSource = FeatureSource[SERVER].Trim();
            string guiUrl = GetServerUrlFromGUI();

            // If the stored value already equals what the GUI would build, the combos are left
            // untouched.
            if (urlInFeatureSource != guiUrl)
            {
                //extract version
                string version = string.Empty;
                string url = string.Empty;

                // Everything from the first '?' onward is parsed as the query string to read the
                // version parameter.
                int i= urlInFeatureSource.IndexOf('?');
                if (urlInFeatureSource.Contains("?"))
                {
                    string parameters = urlInFeatureSource.Substring(i);
                    NameValueCollection nvc = HttpUtility.ParseQueryString(parameters);
                    version = nvc["version"];

                    // The URL shown to the user is cut at the last ?version or &version (ignoring
                    // case). For example, srv/wfs?map=a&version=v becomes srv/wfs?map=a, and a
                    // value with no version parameter is shown whole.
                    i= urlInFeatureSource.LastIndexOf("?version", StringComparison.OrdinalIgnoreCase);
                    if (i < 0)
                        i = urlInFeatureSource.LastIndexOf("&version", StringComparison.OrdinalIgnoreCase);
                    if (i >= 0)
                    {
                        url = urlInFeatureSource.Substring(0, i);
                    }
                    else
                    {
                        url = urlInFeatureSource;
                    }
                }
                else
                {
                    url = urlInFeatureSource;
                }

                if (string.IsNullOrEmpty(version))
                {
                    // A stored URL without a version falls back to the first version item,
                    // matching the fallback in GetServerUrlFromGUI.
                    if (comboBoxVersions.SelectedIndex != 0)
                        comboBoxVersions.SelectedIndex = 0;
                }
                else
                {
                    //update version combo box
                    if (comboBoxVersions.Items.Contains(version) && comboBoxVersions.SelectedText != version)
                        comboBoxVersions.SelectedItem = version;
                }

                //update server url
                if (comboBoxService.Text.Trim() != url)
                {
                    // Clearing the flag makes the TextChanged handler skip the next change, so
                    // this model-driven update does not send a command back to the model. The
                    // handler then sets the flag to true again. The text is only assigned when it
                    // differs, so that event fires.
                    comboBoxServiceUIChange = false;
                    comboBoxService.Text = url;
                }
            }
        }

        void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Only updates of the FeatureServer parameter resync the combos. Credential updates
            // and other change types are left to their own controls.
            if (IgnoreModelEvents) return;

            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    NameValuePair nvp = arg.Data as NameValuePair;
                    switch (nvp.Name)
                    {
                        case SERVER:
                            //get version and url from feature source
                            GetVersionAndUrlFromFeatureSource();
                            break;
                        case USERNAME:
                        case PASSWORD:
                            //nothing to do
                            break;
                    }
                    break;
            }
        }

        void FeatureSourceData_FeatureSourceDataChanged(EventArgs eventArgs)
        {
            if (IgnoreModelEvents) return;

            if (eventArgs is FeatureSourceData.StringChanged)
            {
                FeatureSourceData.StringChanged sc = (FeatureSourceData.StringChanged)eventArgs;
                string s = sc.Property.ToString();
            }
        }

        private void WfsEditor_Resize(object sender, EventArgs e)
        {
            // Reserves 38 pixels while a vertical scrollbar shows, and 21 otherwise.
            int scrollWidth = this.VScroll ? 38 : 21;

            int width = Math.Max(this.Width, this.AutoScrollMinSize.Width);
            // For example, with Width 700, combo X 100 and no scrollbar, the server combo gets 700
            // - 100 - (TextFieldRightMargin + 21), capped at MaxTextFieldWidth.
            int debtorControlWidth = width - comboBoxService.Location.X - (MisaLorStudio.TextFieldRightMargin + scrollWidth);
            if (debtorControlWidth > MisaLorStudio.MaxTextFieldWidth)
                debtorControlWidth = MisaLorStudio.MaxTextFieldWidth;

            comboBoxService.Width = debtorControlWidth;

            // The coordinate-system and test-connection controls are sized from the span between
            // the server label's left edge and the resized combo's right edge. The
            // coordinate-system control gets 24 extra pixels.
            int controlWidth = comboBoxService.Bounds.Right - labelServer.Bounds.Left;
            spatialContextCoordSysControl.Width = controlWidth + 24;
            this.testConnectionControl1.Width = controlWidth;
        }

        public override bool SupportsSpatialContextControl
        {
            get { return true; }
        }

        public static void Initialize(FeatureSource featureSource)
        {
            //clear user name and password

            featureSource["Username"] = null;
            // Both credentials are set to null, so a newly initialized WFS source starts without a
            // user name or password.
            featureSource["Password"] = null;
        }

        /// <summary>
        /// Load 8 last WFS server urls or few default urls
        /// </summary>
        private static void LoadRecentWFSServerUrls()
        {
            // Reads the persisted recent-URL array. When it is empty, three built-in default
            // servers are used instead.
            int urlCount = Preference.RecentWFSServerUrls.Value.Length;            
            recentWFSServerUrls = new List<string>();

            if (urlCount == 0)
            {
                recentWFSServerUrls.AddRange(new string[] { 
                    "http://www.weather.gov/forecasts/xml/OGC_services/ndfdOWSserver.php",
                    "http://frameworkwfs.usgs.gov/framework/wfs/wfs.cgi?datastore=GNIS",
                    "http://frameworkwfs.usgs.gov/framework/wfs/wfs.cgi?DATASTORE=Framework"
                });
            }
            else
            {
                // Keeps only the newest entries, taken from the end of the array. For example,
                // with 11 stored URLs, retrieveCount is 8 and firstIndexToRetrieve is 3, so
                // indices 3 through 10 are read. Empty entries are skipped, which can leave fewer
                // than 8.
                int retrieveCount = Math.Min(WfsEditor.MaxServerUrlCount, urlCount);

                //retrieve the last "retrieveCount" urls
                int firstIndexToRetrieve = urlCount - retrieveCount;
                for (int i = 0; i < retrieveCount; i++)
                {
                    string s = Preference.RecentWFSServerUrls.Value[i + firstIndexToRetrieve];
                    if (!string.IsNullOrEmpty(s))
                    {
                        recentWFSServerUrls.Add(s);
                    }
                }
            }
        }

        /// <summary>
        /// Add the latest server url to the "Recent WFS server url"
        /// </summary>
        private void SaveRecentWFSServerUrls()
        {
            // Records the server text as the user typed it, without the version parameter that is
            // stored in the feature source.
            string url = comboBoxService.Text.Trim();

            if (!string.IsNullOrEmpty(url))
            {
                bool urlInList = false;
                foreach (var s in recentWFSServerUrls)
                {
                    urlInList = (url == s);
                    if (urlInList)
                        break;
                }

                // A URL already in the list is neither added again nor moved. A new URL is
                // appended as the newest, and the oldest one (index 0) is dropped once there are
                // more than 8.
                if (!urlInList)
                {
                    recentWFSServerUrls.Add(url);

                    if (recentWFSServerUrls.Count > WfsEditor.MaxServerUrlCount)
                    {
                        recentWFSServerUrls.RemoveAt(0);
                    }

                    //update GUI 
                    comboBoxService.Items.Insert(0, url);

                    // The combo mirrors the list in reverse order. The new URL goes on top, and
                    // the bottom item, which is the oldest, is removed past 8 items.
                    if (comboBoxService.Items.Count > WfsEditor.MaxServerUrlCount)
                    {
                        comboBoxService.Items.RemoveAt(comboBoxService.Items.Count-1);
                    }
                }
            }

            // The whole shared list is written back to preferences. This happens even when the URL
            // was already present or the text was empty, as long as the list is not empty.
            if (recentWFSServerUrls.Count > 0)
            {
                string[] urlArray = new string[recentWFSServerUrls.Count];
                recentWFSServerUrls.CopyTo(urlArray);

                //save
                Preference.RecentWFSServerUrls.Value = urlArray;
            }

        }

        /// <summary>
        /// Runs after the feature source is saved, so only URLs that were part of a save are added
        /// to the recent list.
        /// </summary>
        public override void PostSave()
        {
            // update recent WFS server urls
            SaveRecentWFSServerUrls();

            base.PostSave();
        }
    }
}
