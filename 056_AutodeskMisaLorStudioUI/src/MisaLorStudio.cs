/*
 * Main window of the studio application. It holds the site explorer tree beside a tab control of
 * resource editors and sends File, Edit, View, Window and Help commands and toolbar clicks to
 * those editors or to the explorer. Editors come from NewControlForResource: a new resource gets a
 * tab at once, while an existing one is parked in openControl and later loaded and tabbed by
 * ApplicationIdle. Most handlers only set the updateNeeded flag, and the next idle pass recomputes
 * every menu and toolbar state in UpdateEnabledState. Recent sites and window bounds persist
 * through Preference values, and recent resources through a RecentResources list mirrored into ten
 * owner-drawn menu items. While the site connection is busy, PreFilterMessage discards most input
 * except what reaches the toolbar, where Stop lives.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

using Autodesk.Gis.Forms;
using Autodesk.Gis.Utility;

using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.MapEditor;
using Autodesk.MisaLor.Studio.UI.PreferenceFramework;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.SpatialContextUI;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor;
using Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor;
using Autodesk.MisaLor.Studio.UI.LayerEditor;
using Autodesk.MisaLor.Studio.UI.FeatureSourceEditors;
using Autodesk.MisaLor.Studio.UI.DrawingSourceEditor;
using Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor;
using Autodesk.MisaLor.Studio.UI.WatermarkEditor;
using Autodesk.MisaLor.Studio.UI.PrintLayoutEditor;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors;
using Autodesk.MisaLor.Studio.UI.SymbolDefinitionEditor;
using Autodesk.MisaLor.Studio.Site.UI;
using STUDIOPUBLISH = Autodesk.MisaLor.Studio.UI.PublishService;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Summary description for MisaLorStudio.
    /// </summary>
    public class MisaLorStudio : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Relative paths that the Uri properties and GetApplicationDefinitionViewerUri append to
        /// the site URL once a trailing slash is ensured.
        /// </summary>
        private const string MisaLorAjaxViewerLocation = @"mapviewerajax/";
        private const string MisaLorDwfViewerLocation = @"mapviewerdwf/";
        private const string MisaLorApplicationDefinitionPreviewTemplate = @"fusion/templates/misalor/preview/index.html";
        private const string MisaLorSiteAdminLocation = @"mapadmin/login.php";
        /// <summary>
        /// Position in the File menu where InitializeRecentResourcesMenu inserts the
        /// recent-resources submenu. With the designer order it lands after the disconnect item and
        /// before the separator that precedes the package item.
        /// </summary>
        private const int RECENTRESOURCEINDEX = 13;
        public const int TreeViewNodeExpansionDelay = 1000;

        private MainMenu mainMenu1;
        private Splitter splitter2;
        private MenuItem menuItemFile;
        private MenuItem menuItemNew;
        private MenuItem menuItemOpen;
        private MenuItem menuItemSeparator1;
        private MenuItem menuItemSave;
        private MenuItem menuItemSaveAs;
        private MenuItem menuItemSaveAll;
        private MenuItem menuItemSite1;
        private MenuItem menuItemSite2;
        private MenuItem menuItemSite3;
        private MenuItem menuItemSite4;
        private MenuItem menuItemSite5;
        private MenuItem menuItemSite6;
        private MenuItem menuItemSite7;
        private MenuItem menuItemSite8;
        private MenuItem menuItemSite9;
        private MenuItem menuItemSite10;
        private MenuItem menuItemExit;
        private MenuItem menuItemConnectToSite;
        private MenuItem menuItemClose;

        private MenuItem menuItemSeparator2;
        private MenuItem menuItemSeparator3;
        private MenuItem menuItemHelp;
        private MenuItem menuItemMisaLorHelp;
        private MenuItem menuItemSeparator4;
        private MenuItem menuItemMisaLorWebsite;
        private MenuItem menuItemProductWishes;
        private MenuItem menuItemAboutMisaLorStudio;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private MenuItem menuItemEdit;
        private MenuItem menuItemTools;
        private MenuItem menuItemWindow;
        private MenuItem menuItemOptions;
        private MenuItem menuItemCloseAllResources;
        private MenuItem menuItemRecentSites;
        private MenuItem menuItemSeparator5;
        private MenuItem menuItemWindows;
        private ToolBar toolBar1;
        private ImageList imageList1;
        private ToolBarButton toolBarButtonOpen;
        private ToolBarButton toolBarButtonSave;
        private ToolBarButton toolBarButtonSaveAll;
        private ToolBarButton toolBarButtonSeparator1;
        private ToolBarButton toolBarButtonCut;
        private ToolBarButton toolBarButtonCopy;
        private ToolBarButton toolBarButtonPaste;
        private ToolBarButton toolBarButtonSeparator2;
        private ToolBarButton toolBarButtonUndo;
        private ToolBarButton toolBarButtonRedo;
        private ToolBarButton toolBarButtonSiteExplorer;
        private ToolBarButton toolBarButtonSeparator3;
        private StatusBar statusBar1;
        private MenuItem menuItemEditUndo;
        private MenuItem menuItemEditRedo;
        private MenuItem menuItemEditSeparator;
        private MenuItem menuItemEditCut;
        private MenuItem menuItemEditCopy;
        private MenuItem menuItemEditPaste;
        private AboutBox aboutDialog;
        private SaveResourcesForm saveResourcesForm;
        private WindowsForm windowsForm;
        private OptionsDialogForm optionsDialogForm;
        private OpenResourceDialogForm openResourceDialogForm;
        private SelectSpatialDataSourceDialog selectSpatialDataSourceDialog;
        private MenuItem menuItemDisconnectFromSite;
        /// <summary>
        /// Set on the first idle pass, which is when ConnectToSite runs automatically with an empty
        /// URL and user name. Later passes skip that block.
        /// </summary>
        private bool firstIdle = false;
        /// <summary>
        /// Extra busy flag OR-ed into LooksBusy. Every idle pass clears it.
        /// </summary>
        private bool loadBusy = false;
        /// <summary>
        /// True from the moment OpenResource starts until the resource is found already open or its
        /// deferred load finishes in ApplicationIdle. While true it blocks a second OpenResource
        /// when a load is queued, and it lets mouse moves and left-button releases through
        /// PreFilterMessage.
        /// </summary>
        private bool openingResource = false;
        /// <summary>
        /// Set by the pre-cache tiles request from the explorer and consumed by the next
        /// OpenResource, which hands it on to the map editor.
        /// </summary>
        private bool openPreCacheTilesConfigNeeded = false;
        /// <summary>
        /// When true, the busy and progress handlers skip Application.DoEvents.
        /// </summary>
        private bool isWPFWindowOpened = false;
        private MenuItem menuItemNewFolder;
        private MenuItem menuItem1;
        private MenuItem menuItemNewLayer;
        private MenuItem menuItemNewMap;
        private MenuItem menuItemNewSymbolLibrary;
        private MenuItem menuItemNewWebLayout;
        private MenuItem menuItem4;
        private MenuItem menuItemNewSpatialDataSource;
        private SiteExplorer siteExplorer;
        private CustomTabControl tabControlEditors;
        private MenuItem menuItemEditDelete;
        private MenuItem menuItemPackageSpatialData;
        private SaveFileDialog savePackageAsFileDialog;
        private MenuItem menuItemSeparatorBeforePackage;
        private MenuItem menuItemtemSeparatorAfterPackage;
        private MenuItem menuItemHelpShowStartPage;
        private ToolBarButton toolBarButtonSeparator4;
        private ToolBarButton toolBarButtonPreview;
        private ToolBarButton toolBarButtonEdit;
        private ToolBarButton toolBarButtonSplit;
        private ToolBarButton toolBarButtonSeparator5;
        private ToolBarButton toolBarButtonHelp;
        private MenuItem menuItemPreviewMode;
        private MenuItem menuItemView;
        private MenuItem menuItemEditMode;
        private MenuItem menuItemSplitScreenMode;
        private MenuItem menuItemSiteExplorer;
        private MenuItem menuItemSeparator6;
        private ToolBarButton toolBarButtonNew;
        private ContextMenu contextMenuNew;
        private MenuItem menuItemContextNewFolder;
        private MenuItem menuItemContextNewSpatial;
        private MenuItem menuItemContextNewLayer;
        private MenuItem menuItemContextNewMap;
        private MenuItem menuItemContextWebLayout;
        private MenuItem menuItemContextNewSymbolLibrary;
        private MenuItem menuItemContextSeparator1;
        private MenuItem menuItemContextSeparator2;
        private ToolBarButton toolBarButtonSeperator6;
        private ToolBarButton toolBarButtonStop;
        private ProgressBar progressBar;
        /// <summary>
        /// Most-recently-used list of opened resources. Its change and rename events drive the ten
        /// items in menuItemResources.
        /// </summary>
        private RecentResources recentResources;                  
        /// <summary>
        /// File-menu submenu holding the ten recent-resource slots. A slot's position in it equals
        /// its index in the recent list.
        /// </summary>
        private RecentResourceMenuItem menuItemRecentResources;   
        private RecentResourceMenuItem[] menuItemResources;       
        private MenuItem menuItemHelpProgramming;
        private HelpProvider helpProvider;
        private MenuItem menuItemContextProcedureToLoadData;
        private OpenFileDialog openFileDialogNewLoadProcedure;
        private MenuItem menuItemSiteAdministration;
        private MenuItem menuItemToolsSeparator;
        private SaveFileDialog saveFileDialogSaveAsXml;
        private MenuItem menuItemSaveAsXml;
        private MenuItem menuItemContextNewPrintLayout;
        private MenuItem menuItemNewPrintLayout;
        private MenuItem menuItemNewLoadProcedure;
        private OpenFileDialog loadFileDialog;
        private MenuItem menuItemSeparator7;
        private string helpPath;
        private MenuItem menuItemNewSymbolDefinition;
        private MenuItem menuItemContextNewSymbolDefinition;
        private MenuItem menuItemContextNewApplicationDefinition;
        private MenuItem menuItemNewApplicationDefinition;
        private MenuItem menuItemNewWebLayout2;
        private MenuItem menuItemWebLayout;
        private MenuItem menuItemSubscriptionCenter;
        private MenuItem menuItemPublish;
        private MenuItem menuItem3;
        private ToolBarButton toolBarButtonPublish;
        private MenuItem menuItemNewVectorSymbol;
        private MenuItem menuItemNewFontSymbol;
        private MenuItem menuItemNewRasterSymbol;
        private MenuItem menuItemContextNewVectorSymbol;
        private MenuItem menuItemContextNewFontSymbol;
        private MenuItem menuItemContextNewRasterSymbol;
        private MenuItem menuItemNewWatermark;
        private MenuItem menuItemContextNewWatermark;

        /// <summary>
        /// Handle to the one main form. It is set first in the constructor and cleared in Dispose,
        /// and static helpers such as IsConnectedToPre2008Server reach the connection through it.
        /// </summary>
        private static MisaLorStudio instance;
        /// <summary>
        /// Cache of SiteEntry objects, most recent first. GetRecentSites and LoadRecentSites
        /// replace it from preferences, and SetMostRecentSite edits it in place.
        /// </summary>
        private static ArrayList recentSites = null;

        /// <summary>
        /// Win32 call made after a deferred open finishes, so that whichever window holds the mouse
        /// capture releases it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool ReleaseCapture();

        /// <summary>
        /// Editor that OpenResource created for an existing resource, waiting for ApplicationIdle
        /// to call Open, add its tab and record it as recent. Null when nothing is pending.
        /// </summary>
        private ResourceControl openControl;
        /// <summary>
        /// True until the Load event, so Resize events raised while the form is being built are not
        /// written to preferences.
        /// </summary>
        private bool firstTime = true;
        /// <summary>
        /// Dirty flag set by most handlers. The next idle pass clears it and runs
        /// UpdateEnabledState, so many changes are folded into one UI refresh.
        /// </summary>
        private bool updateNeeded;
        /// <summary>
        /// Cursor that was in effect when the connection went busy; it is restored when the
        /// connection goes idle again.
        /// </summary>
        private Cursor cursorOnSiteManagerBusy;

        public static int MaxTextFieldWidth = 500;
        public static int MinTextFieldWidth = 100;
        public static int TextFieldRightMargin = 40;
        public static int BrowseButtonSpacing = 8;

        /// <summary>
        /// Caps the recent-site list and matches the ten menuItemSite entries that
        /// UpdateRecentSitesUI fills.
        /// </summary>
        private static int MaxRecentSites = 10;
        /// <summary>
        /// Greatest number of raster-layer lines listed in the coordinate-system warning. Any
        /// further layers are summarised by one ellipsis line.
        /// </summary>
        private static int MaxRasterReprojectionUnmatchedCSRasterMessages = 20;
        /// <summary>
        /// Computed lazily by the HelpNamespace property and then reused.
        /// </summary>
        private static string helpNamespace = null;
        private const string HELPIDDEFAULT = "HelpID_Default.htm";

        public MisaLorStudio()
        {
            // Set before anything else. UpdateEnabledState, called later in this constructor,
            // reaches IsConnectedToPre2008Server, which reads the connection through GetInstance.
            instance = this;
            
            // Preferences are loaded from the registry store before any code reads Preference
            // values, such as the HTTP timeout and the delete confirmation below.
            RegistryBackingStore.GetInstance().Restore(typeof(Preference));

            InitializeComponent();

            // Must follow InitializeComponent, since it inserts into menuItemFile and takes its
            // icons from siteExplorer.ResourceImageList.
            InitializeRecentResourcesMenu();

            // An empty size lets the toolbar use its default button size instead of a fixed one.
            toolBar1.ButtonSize = Size.Empty;

            helpProvider.HelpNamespace = HelpNamespace;
			
			//Create and initialize the windows dialog window
            windowsForm = new WindowsForm();
			// The windows dialog raises these events for its Close and Save buttons. Both act on
			// tab positions chosen in its list, which is why it is given the same tab control.
			windowsForm.CloseWindowsClicked += new EventHandler(windowsForm_CloseWindowsClicked);
			windowsForm.SaveClicked += new EventHandler(windowsForm_SaveClicked);
			windowsForm.TabControl = tabControlEditors;

            openResourceDialogForm = new OpenResourceDialogForm();
            openResourceDialogForm.SiteExplorer = this.siteExplorer;

            // Reads recent sites from preferences into the cache and fills the Recent Sites
            // submenu. UpdateEnabledState then disables almost every command, because no site is
            // connected yet.
            this.UpdateRecentSitesUI();
            this.UpdateEnabledState();

            // Copies the HTTP preferences into the site manager singleton before any connection is
            // made.
            SiteManager.GetInstance().DefaultHttpTimeout = Preference.HttpTimeout.Value;
            SiteManager.GetInstance().HttpAllowWriteStreamBuffering = Preference.HttpAllowWriteStreamBuffering.Value;

            // The static cut/copy/paste handler reports availability through this event and keeps
            // references to the Edit menu items. Dispose unhooks the event.
            CutCopyPasteHandler.EditAvailabilityChange += new CutCopyPasteHandler.EditAvailabilityEventType( CutCopyPasteHandler_EditAvailabilityChange );
            CutCopyPasteHandler.menuItemDelete = menuItemEditDelete;
            CutCopyPasteHandler.menuItemCut = menuItemEditCut;
            CutCopyPasteHandler.menuItemCopy = menuItemEditCopy;
            CutCopyPasteHandler.menuItemPaste = menuItemEditPaste;

            // The idle handler performs the first automatic connect, the batched enabled-state
            // refresh and the deferred loading of resources queued by OpenResource.
            Application.Idle += new EventHandler(ApplicationIdle);

            // Tabs and the explorer share one image list, so indices from
            // SiteExplorer.ImageIndexFromResourceType and ImageIndexFromIconType are valid tab
            // icons.
            this.tabControlEditors.ImageList = this.siteExplorer.ResourceImageList;
            SiteExplorer.HelpNamespace = MisaLorStudio.HelpNamespace;
            SiteExplorer.RecentSites = MisaLorStudio.GetRecentSites();
            this.siteExplorer.HelpKeyword = "HelpID_Site_SiteExplorer.htm";
            // A semicolon-separated list of patterns for the file types the load-procedure
            // serializer supports. Files dropped on the explorer end up in CreateLoadProcedures.
            this.siteExplorer.DroppableFileExtensions = GetDroppableFileExtensions();
            this.siteExplorer.ShowConfirmationDialog = Preference.SiteExplorer.ConfirmResourceDelete.Value;

            // Gives the explorer the File > New submenu.
            this.siteExplorer.ContextMenuItem = menuItemNew;

            // Keeps the recent-resources menu items in step with the RecentResources list.
            recentResources.RecentResourcesChanged +=
                new RecentResources.RecentResourcesEventHandler(RecentResources_RecentResourcesChanged);
            recentResources.RecentResourceRenamed += 
                new RecentResources.RecentResourceRenamedEventHandler(RecentResources_RecentResourceRenamed);

            // Every message on this thread passes through PreFilterMessage before it is
            // dispatched.
            Application.AddMessageFilter(this);

            // Help is located in the localized help directory below the startup path.
            helpPath = System.IO.Path.Combine(Application.StartupPath, LocalizedStrings.GetString("MisaLorStudio.HelpDirectory"));

            // Optional font alias table, read once at start-up.
            SetupFontAliases();

            // default to show getting start page
            ShowGettingStartedPage();
        }

        /// <summary>
        /// Reads FontAlias.xml from the program folder, if it exists, and registers each
        /// alias-to-ASCII-name mapping with StudioStylePreviewContext. A missing file does nothing,
        /// and any read or parse error is swallowed, so start-up continues without aliases.
        /// Mappings are registered one at a time, so an error partway through leaves the earlier
        /// ones registered.
        /// </summary>
        private void SetupFontAliases()
        {
            try
            {
                string filename = Application.StartupPath + "\\FontAlias.xml";
                if (System.IO.File.Exists(filename))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(FontAlias));
                    XmlTextReader reader = new XmlTextReader(new System.IO.FileStream(filename, System.IO.FileMode.Open));
                    // The resolver is cleared so the reader does not fetch external DTDs or
                    // entities that the file references.
                    reader.XmlResolver = null;
                    FontAlias aliases = (FontAlias)serializer.Deserialize(reader);
                    foreach (FontAliasMapping mapping in aliases.Mapping)
                    {
                        StudioStylePreviewContext.AddFontAlias(mapping.Alias, mapping.AsciiName);
                    }
                    reader.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the form set in the constructor. It is null before construction and after
        /// Dispose.
        /// </summary>
        public static MisaLorStudio GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Builds the path from the startup folder, the localized help directory and the localized
        /// user guide name on first use, then caches it. The help provider, the explorer and the
        /// Help menu all use this value.
        /// </summary>
        public static string HelpNamespace
        {
            get
            {
                if (helpNamespace == null)
                {
                    string helpDirectory = System.IO.Path.Combine(Application.StartupPath, LocalizedStrings.GetString("MisaLorStudio.HelpDirectory"));
                    helpNamespace = System.IO.Path.Combine(helpDirectory, LocalizedStrings.GetString("MisaLorStudio.StudioUsersGuide"));
                }
                return helpNamespace;
            }
        }

        /// <summary>
        /// Ensures exactly one slash before the viewer path, so a site URL ending in "/site" and
        /// one ending in "/site/" both give ".../site/mapviewerajax/". Requires a connection, since
        /// SiteConnection is dereferenced.
        /// </summary>
        public string UriHtmlViewer
        {
            get
            {
                string url = SiteConnection.SiteUrl;
                string temp = url.EndsWith("/") ? url : url + "/";
                return temp + MisaLorAjaxViewerLocation;
            }
        }

        /// <summary>
        /// Same join as UriHtmlViewer, using the DWF viewer path.
        /// </summary>
        public string UriDwfViewer
        {
            get
            {
                string url = SiteConnection.SiteUrl;
                string temp = url.EndsWith("/") ? url : url + "/";
                return temp + MisaLorDwfViewerLocation;
            }
        }

        /// <summary>
        /// Joins the site URL and the preview template path in the same way as the viewer
        /// properties.
        /// </summary>
        public string GetApplicationDefinitionViewerUri(bool showLegend)
        {
            string url = SiteConnection.SiteUrl;
            string temp = url.EndsWith("/") ? url : url + "/";
            return temp + MisaLorApplicationDefinitionPreviewTemplate;
        }

        /// <summary>
        /// Site URL plus the admin login page. The Tools menu opens it in the browser.
        /// </summary>
        public string UriSiteAdmin
        {
            get
            {
                string url = SiteConnection.SiteUrl;
                string temp = url.EndsWith("/") ? url : url + "/";
                return temp + MisaLorSiteAdminLocation;
            }
        }

        public bool IsWPFWindowOpened
        {
            get { return isWPFWindowOpened; }
            set { isWPFWindowOpened = value; }
        }

        /// <summary>
        /// Reuses the last tab whose first child is a GettingStarted control and creates one only
        /// when none exists, then selects it. Calling it repeatedly never adds a second start page.
        /// </summary>
        private void ShowGettingStartedPage()
        {
            // Create a tab page for the HTML Page.  Add the
            // first tab page per the requirement. 
            TabPage htmlPage = null;
            foreach (TabPage tabPage in tabControlEditors.TabPages)
            {
                // The Controls.Count check skips tabs that have no child.
                if (tabPage.Controls.Count > 0
                    && tabPage.Controls[0] is GettingStarted)
                {
                    htmlPage = tabPage;
                }
            }

            if (htmlPage == null)
            {
                htmlPage = new TabPage();
                GettingStarted gettingStarted = new GettingStarted();
                htmlPage.Controls.Add(gettingStarted);
                gettingStarted.Dock = DockStyle.Fill;

                tabControlEditors.TabPages.Add(htmlPage);
                htmlPage.Text = LocalizedStrings.GetString("MisaLorStudio.GettingStartedPage");
                htmlPage.ToolTipText = LocalizedStrings.GetString("MisaLorStudio.GettingStartedPageToolTip");
            }
            tabControlEditors.SelectedTab = htmlPage;
        }

        /// <summary>
        /// Maps the cached list onto the ten fixed menu slots. Slot i shows entry i's URI as text
        /// and keeps its user name in Tag, which menuItemSite_Click passes back to ConnectToSite.
        /// With three entries, slots 0 to 2 are visible and 3 to 9 hidden. An entry with an empty
        /// URI hides its own slot without shifting the others, and a null list leaves the menu
        /// untouched.
        /// </summary>
        private void UpdateRecentSitesUI()
        {
            ArrayList list = MisaLorStudio.GetRecentSites();

            if (null != list)
            {
                for (int i = 0; i < MaxRecentSites; i++)
                {
                    if (i < list.Count && ((SiteEntry)list[i]).SiteURI != "")
                    {
                        menuItemRecentSites.MenuItems[i].Visible = true;
                        menuItemRecentSites.MenuItems[i].Text = ((SiteEntry)list[i]).SiteURI;
                        menuItemRecentSites.MenuItems[i].Tag = ((SiteEntry)list[i]).UserName;
                    }
                    else
                    {
                        menuItemRecentSites.MenuItems[i].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the dialogs that were created on demand and unhooks this form from the static
            // CutCopyPasteHandler event and Application.Idle, which would otherwise keep calling
            // into a disposed form. The instance field is cleared, so GetInstance returns null
            // afterwards.
            if (null != saveResourcesForm)
            {
                saveResourcesForm.Dispose();
                saveResourcesForm = null;
            }
            
            if (null != windowsForm)
            {
				// Unsubscribing with new delegate objects works because delegate equality compares
				// target and method.
				windowsForm.CloseWindowsClicked -= new EventHandler(windowsForm_CloseWindowsClicked);
				windowsForm.SaveClicked -= new EventHandler(windowsForm_SaveClicked);
                windowsForm.Dispose();
                windowsForm = null;
            }

            if (null != optionsDialogForm)
            {
                optionsDialogForm.Dispose();
                optionsDialogForm = null;
            }

            if (null != aboutDialog)
            {
                aboutDialog.Dispose();
                aboutDialog = null;
            }
            
            if (null != openResourceDialogForm)
            {
                openResourceDialogForm.Dispose();
                openResourceDialogForm = null;
            }

            if (null != selectSpatialDataSourceDialog)
            {
                selectSpatialDataSourceDialog.Dispose();
                selectSpatialDataSourceDialog = null; 
            }

            CutCopyPasteHandler.EditAvailabilityChange -= new CutCopyPasteHandler.EditAvailabilityEventType( CutCopyPasteHandler_EditAvailabilityChange );
            Application.Idle -= new EventHandler(ApplicationIdle);

            instance = null;

            if( disposing && null != components )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MisaLorStudio));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemNewFolder = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemNewLayer = new System.Windows.Forms.MenuItem();
			this.menuItemNewMap = new System.Windows.Forms.MenuItem();
			this.menuItemWebLayout = new System.Windows.Forms.MenuItem();
			this.menuItemNewApplicationDefinition = new System.Windows.Forms.MenuItem();
			this.menuItemNewWebLayout = new System.Windows.Forms.MenuItem();
			this.menuItemNewPrintLayout = new System.Windows.Forms.MenuItem();
			this.menuItemNewSymbolLibrary = new System.Windows.Forms.MenuItem();
			this.menuItemNewSymbolDefinition = new System.Windows.Forms.MenuItem();
			this.menuItemNewVectorSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemNewFontSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemNewRasterSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemNewWatermark = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItemNewSpatialDataSource = new System.Windows.Forms.MenuItem();
			this.menuItemNewLoadProcedure = new System.Windows.Forms.MenuItem();
			this.menuItemOpen = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAsXml = new System.Windows.Forms.MenuItem();
			this.menuItemSaveAll = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
			this.menuItemPublish = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemConnectToSite = new System.Windows.Forms.MenuItem();
			this.menuItemDisconnectFromSite = new System.Windows.Forms.MenuItem();
			this.menuItemSeparatorBeforePackage = new System.Windows.Forms.MenuItem();
			this.menuItemPackageSpatialData = new System.Windows.Forms.MenuItem();
			this.menuItemtemSeparatorAfterPackage = new System.Windows.Forms.MenuItem();
			this.menuItemRecentSites = new System.Windows.Forms.MenuItem();
			this.menuItemSite1 = new System.Windows.Forms.MenuItem();
			this.menuItemSite2 = new System.Windows.Forms.MenuItem();
			this.menuItemSite3 = new System.Windows.Forms.MenuItem();
			this.menuItemSite4 = new System.Windows.Forms.MenuItem();
			this.menuItemSite5 = new System.Windows.Forms.MenuItem();
			this.menuItemSite6 = new System.Windows.Forms.MenuItem();
			this.menuItemSite7 = new System.Windows.Forms.MenuItem();
			this.menuItemSite8 = new System.Windows.Forms.MenuItem();
			this.menuItemSite9 = new System.Windows.Forms.MenuItem();
			this.menuItemSite10 = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator3 = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemEditUndo = new System.Windows.Forms.MenuItem();
			this.menuItemEditRedo = new System.Windows.Forms.MenuItem();
			this.menuItemEditSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemEditCut = new System.Windows.Forms.MenuItem();
			this.menuItemEditCopy = new System.Windows.Forms.MenuItem();
			this.menuItemEditPaste = new System.Windows.Forms.MenuItem();
			this.menuItemEditDelete = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemEditMode = new System.Windows.Forms.MenuItem();
			this.menuItemSplitScreenMode = new System.Windows.Forms.MenuItem();
			this.menuItemPreviewMode = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator6 = new System.Windows.Forms.MenuItem();
			this.menuItemSiteExplorer = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemSiteAdministration = new System.Windows.Forms.MenuItem();
			this.menuItemToolsSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemOptions = new System.Windows.Forms.MenuItem();
			this.menuItemWindow = new System.Windows.Forms.MenuItem();
			this.menuItemCloseAllResources = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator5 = new System.Windows.Forms.MenuItem();
			this.menuItemWindows = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemMisaLorHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpShowStartPage = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator4 = new System.Windows.Forms.MenuItem();
			this.menuItemHelpProgramming = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator7 = new System.Windows.Forms.MenuItem();
			this.menuItemSubscriptionCenter = new System.Windows.Forms.MenuItem();
			this.menuItemMisaLorWebsite = new System.Windows.Forms.MenuItem();
			this.menuItemProductWishes = new System.Windows.Forms.MenuItem();
			this.menuItemAboutMisaLorStudio = new System.Windows.Forms.MenuItem();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.contextMenuNew = new System.Windows.Forms.ContextMenu();
			this.menuItemContextNewFolder = new System.Windows.Forms.MenuItem();
			this.menuItemContextSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewLayer = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewMap = new System.Windows.Forms.MenuItem();
			this.menuItemContextWebLayout = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewApplicationDefinition = new System.Windows.Forms.MenuItem();
			this.menuItemNewWebLayout2 = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewPrintLayout = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewSymbolLibrary = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewSymbolDefinition = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewVectorSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewFontSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewRasterSymbol = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewWatermark = new System.Windows.Forms.MenuItem();
			this.menuItemContextSeparator2 = new System.Windows.Forms.MenuItem();
			this.menuItemContextNewSpatial = new System.Windows.Forms.MenuItem();
			this.menuItemContextProcedureToLoadData = new System.Windows.Forms.MenuItem();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSaveAll = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPaste = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonUndo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRedo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPublish = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonStop = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSiteExplorer = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeparator5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonEdit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSplit = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPreview = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSeperator6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.savePackageAsFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.loadFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.openFileDialogNewLoadProcedure = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialogSaveAsXml = new System.Windows.Forms.SaveFileDialog();
			this.tabControlEditors = new Autodesk.Gis.Forms.CustomTabControl();
			this.siteExplorer = new Autodesk.MisaLor.Studio.Site.UI.SiteExplorer();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemFile,
																					  this.menuItemEdit,
																					  this.menuItemView,
																					  this.menuItemTools,
																					  this.menuItemWindow,
																					  this.menuItemHelp});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemNew,
																						 this.menuItemOpen,
																						 this.menuItemClose,
																						 this.menuItem3,
																						 this.menuItemSave,
																						 this.menuItemSaveAs,
																						 this.menuItemSaveAsXml,
																						 this.menuItemSaveAll,
																						 this.menuItemSeparator2,
																						 this.menuItemPublish,
																						 this.menuItemSeparator1,
																						 this.menuItemConnectToSite,
																						 this.menuItemDisconnectFromSite,
																						 this.menuItemSeparatorBeforePackage,
																						 this.menuItemPackageSpatialData,
																						 this.menuItemtemSeparatorAfterPackage,
																						 this.menuItemRecentSites,
																						 this.menuItemSeparator3,
																						 this.menuItemExit});
			resources.ApplyResources(this.menuItemFile, "menuItemFile");
			this.menuItemFile.Popup += new System.EventHandler(this.menuItemFile_Popup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 0;
			this.menuItemNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemNewFolder,
																						this.menuItem1,
																						this.menuItemNewLayer,
																						this.menuItemNewMap,
																						this.menuItemWebLayout,
																						this.menuItemNewPrintLayout,
																						this.menuItemNewSymbolLibrary,
																						this.menuItemNewSymbolDefinition,
																						this.menuItemNewWatermark,
																						this.menuItem4,
																						this.menuItemNewSpatialDataSource,
																						this.menuItemNewLoadProcedure});
			resources.ApplyResources(this.menuItemNew, "menuItemNew");
			// 
			// menuItemNewFolder
			// 
			this.menuItemNewFolder.Index = 0;
			resources.ApplyResources(this.menuItemNewFolder, "menuItemNewFolder");
			this.menuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItemNewLayer
			// 
			this.menuItemNewLayer.Index = 2;
			resources.ApplyResources(this.menuItemNewLayer, "menuItemNewLayer");
			this.menuItemNewLayer.Click += new System.EventHandler(this.menuItemNewLayer_Click);
			// 
			// menuItemNewMap
			// 
			this.menuItemNewMap.Index = 3;
			resources.ApplyResources(this.menuItemNewMap, "menuItemNewMap");
			this.menuItemNewMap.Click += new System.EventHandler(this.menuItemNewMap_Click);
			// 
			// menuItemWebLayout
			// 
			this.menuItemWebLayout.Index = 4;
			this.menuItemWebLayout.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemNewApplicationDefinition,
																							  this.menuItemNewWebLayout});
			resources.ApplyResources(this.menuItemWebLayout, "menuItemWebLayout");
			// 
			// menuItemNewApplicationDefinition
			// 
			this.menuItemNewApplicationDefinition.Index = 0;
			resources.ApplyResources(this.menuItemNewApplicationDefinition, "menuItemNewApplicationDefinition");
			this.menuItemNewApplicationDefinition.Click += new System.EventHandler(this.menuItemNewApplicationDefinition_Click);
			// 
			// menuItemNewWebLayout
			// 
			this.menuItemNewWebLayout.Index = 1;
			resources.ApplyResources(this.menuItemNewWebLayout, "menuItemNewWebLayout");
			this.menuItemNewWebLayout.Click += new System.EventHandler(this.menuItemNewWebLayout_Click);
			// 
			// menuItemNewPrintLayout
			// 
			this.menuItemNewPrintLayout.Index = 5;
			resources.ApplyResources(this.menuItemNewPrintLayout, "menuItemNewPrintLayout");
			this.menuItemNewPrintLayout.Click += new System.EventHandler(this.menuItemNewPrintLayout_Click);
			// 
			// menuItemNewSymbolLibrary
			// 
			this.menuItemNewSymbolLibrary.Index = 6;
			resources.ApplyResources(this.menuItemNewSymbolLibrary, "menuItemNewSymbolLibrary");
			this.menuItemNewSymbolLibrary.Click += new System.EventHandler(this.menuItemNewSymbolLibrary_Click);
			// 
			// menuItemNewSymbolDefinition
			// 
			this.menuItemNewSymbolDefinition.Index = 7;
			this.menuItemNewSymbolDefinition.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																										this.menuItemNewVectorSymbol,
																										this.menuItemNewFontSymbol,
																										this.menuItemNewRasterSymbol});
			resources.ApplyResources(this.menuItemNewSymbolDefinition, "menuItemNewSymbolDefinition");
			// 
			// menuItemNewVectorSymbol
			// 
			this.menuItemNewVectorSymbol.Index = 0;
			resources.ApplyResources(this.menuItemNewVectorSymbol, "menuItemNewVectorSymbol");
			this.menuItemNewVectorSymbol.Click += new System.EventHandler(this.menuItemNewVectorSymbol_Click);
			// 
			// menuItemNewFontSymbol
			// 
			this.menuItemNewFontSymbol.Index = 1;
			resources.ApplyResources(this.menuItemNewFontSymbol, "menuItemNewFontSymbol");
			this.menuItemNewFontSymbol.Click += new System.EventHandler(this.menuItemNewFontSymbol_Click);
			// 
			// menuItemNewRasterSymbol
			// 
			this.menuItemNewRasterSymbol.Index = 2;
			resources.ApplyResources(this.menuItemNewRasterSymbol, "menuItemNewRasterSymbol");
			this.menuItemNewRasterSymbol.Click += new System.EventHandler(this.menuItemNewRasterSymbol_Click);
			// 
			// menuItemNewWatermark
			// 
			this.menuItemNewWatermark.Index = 8;
			resources.ApplyResources(this.menuItemNewWatermark, "menuItemNewWatermark");
			this.menuItemNewWatermark.Click += new System.EventHandler(this.menuItemNewWatermark_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 9;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// menuItemNewSpatialDataSource
			// 
			this.menuItemNewSpatialDataSource.Index = 10;
			resources.ApplyResources(this.menuItemNewSpatialDataSource, "menuItemNewSpatialDataSource");
			this.menuItemNewSpatialDataSource.Click += new System.EventHandler(this.menuItemNewSpatialDataSource_Click);
			// 
			// menuItemNewLoadProcedure
			// 
			this.menuItemNewLoadProcedure.Index = 11;
			this.menuItemNewLoadProcedure.Click += new System.EventHandler(this.menuItemNewLoadedSource_Click);
			resources.ApplyResources(this.menuItemNewLoadProcedure, "menuItemNewLoadProcedure");

			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Index = 1;
			resources.ApplyResources(this.menuItemOpen, "menuItemOpen");
			this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 2;
			resources.ApplyResources(this.menuItemClose, "menuItemClose");
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 5;
			resources.ApplyResources(this.menuItemSaveAs, "menuItemSaveAs");
			this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 4;
			resources.ApplyResources(this.menuItemSave, "menuItemSave");
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItemSaveAsXml
			// 
			this.menuItemSaveAsXml.Index = 6;
			resources.ApplyResources(this.menuItemSaveAsXml, "menuItemSaveAsXml");
			this.menuItemSaveAsXml.Click += new System.EventHandler(this.menuItemSaveAsXml_Click);
			// 
			// menuItemSaveAll
			// 
			this.menuItemSaveAll.Index = 7;
			resources.ApplyResources(this.menuItemSaveAll, "menuItemSaveAll");
			this.menuItemSaveAll.Click += new System.EventHandler(this.menuItemSaveAll_Click);
			// 
			// menuItemSeparator2
			// 
			this.menuItemSeparator2.Index = 8;
			resources.ApplyResources(this.menuItemSeparator2, "menuItemSeparator2");
			// 
			// menuItemPublish
			// 
			this.menuItemPublish.Index = 9;
			resources.ApplyResources(this.menuItemPublish, "menuItemPublish");
			this.menuItemPublish.Click += new System.EventHandler(this.menuItemPublish_Click);
			// 
			// menuItemSeparator1
			// 
			this.menuItemSeparator1.Index = 10;
			resources.ApplyResources(this.menuItemSeparator1, "menuItemSeparator1");
			// 
			// menuItemConnectToSite
			// 
			this.menuItemConnectToSite.Index = 11;
			resources.ApplyResources(this.menuItemConnectToSite, "menuItemConnectToSite");
			this.menuItemConnectToSite.Click += new System.EventHandler(this.menuItemConnectToSite_Click);
			// 
			// menuItemDisconnectFromSite
			// 
			this.menuItemDisconnectFromSite.Index = 12;
			resources.ApplyResources(this.menuItemDisconnectFromSite, "menuItemDisconnectFromSite");
			this.menuItemDisconnectFromSite.Click += new System.EventHandler(this.menuItemDisconnectFromSite_Click);
			// 
			// menuItemSeparatorBeforePackage
			// 
			this.menuItemSeparatorBeforePackage.Index = 13;
			resources.ApplyResources(this.menuItemSeparatorBeforePackage, "menuItemSeparatorBeforePackage");
			// 
			// menuItemPackageSpatialData
			// 
			this.menuItemPackageSpatialData.Index = 14;
			resources.ApplyResources(this.menuItemPackageSpatialData, "menuItemPackageSpatialData");
			this.menuItemPackageSpatialData.Click += new System.EventHandler(this.menuItemPackageSpatialData_Click);
			// 
			// menuItemtemSeparatorAfterPackage
			// 
			this.menuItemtemSeparatorAfterPackage.Index = 15;
			resources.ApplyResources(this.menuItemtemSeparatorAfterPackage, "menuItemtemSeparatorAfterPackage");
			// 
			// menuItemRecentSites
			// 
			this.menuItemRecentSites.Index = 16;
			this.menuItemRecentSites.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemSite1,
																								 this.menuItemSite2,
																								 this.menuItemSite3,
																								 this.menuItemSite4,
																								 this.menuItemSite5,
																								 this.menuItemSite6,
																								 this.menuItemSite7,
																								 this.menuItemSite8,
																								 this.menuItemSite9,
																								 this.menuItemSite10});
			resources.ApplyResources(this.menuItemRecentSites, "menuItemRecentSites");
			// 
			// menuItemSite1
			// 
			this.menuItemSite1.Index = 0;
			resources.ApplyResources(this.menuItemSite1, "menuItemSite1");
			this.menuItemSite1.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite2
			// 
			this.menuItemSite2.Index = 1;
			resources.ApplyResources(this.menuItemSite2, "menuItemSite2");
			this.menuItemSite2.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite3
			// 
			this.menuItemSite3.Index = 2;
			resources.ApplyResources(this.menuItemSite3, "menuItemSite3");
			this.menuItemSite3.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite4
			// 
			this.menuItemSite4.Index = 3;
			resources.ApplyResources(this.menuItemSite4, "menuItemSite4");
			this.menuItemSite4.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite5
			// 
			this.menuItemSite5.Index = 4;
			resources.ApplyResources(this.menuItemSite5, "menuItemSite5");
			this.menuItemSite5.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite6
			// 
			this.menuItemSite6.Index = 5;
			resources.ApplyResources(this.menuItemSite6, "menuItemSite6");
			this.menuItemSite6.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite7
			// 
			this.menuItemSite7.Index = 6;
			resources.ApplyResources(this.menuItemSite7, "menuItemSite7");
			this.menuItemSite7.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite8
			// 
			this.menuItemSite8.Index = 7;
			resources.ApplyResources(this.menuItemSite8, "menuItemSite8");
			this.menuItemSite8.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite9
			// 
			this.menuItemSite9.Index = 8;
			resources.ApplyResources(this.menuItemSite9, "menuItemSite9");
			this.menuItemSite9.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSite10
			// 
			this.menuItemSite10.Index = 9;
			resources.ApplyResources(this.menuItemSite10, "menuItemSite10");
			this.menuItemSite10.Click += new System.EventHandler(this.menuItemSite_Click);
			// 
			// menuItemSeparator3
			// 
			this.menuItemSeparator3.Index = 17;
			resources.ApplyResources(this.menuItemSeparator3, "menuItemSeparator3");
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 18;
			resources.ApplyResources(this.menuItemExit, "menuItemExit");
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index = 1;
			this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemEditUndo,
																						 this.menuItemEditRedo,
																						 this.menuItemEditSeparator,
																						 this.menuItemEditCut,
																						 this.menuItemEditCopy,
																						 this.menuItemEditPaste,
																						 this.menuItemEditDelete});
			resources.ApplyResources(this.menuItemEdit, "menuItemEdit");
			// 
			// menuItemEditUndo
			// 
			this.menuItemEditUndo.Index = 0;
			resources.ApplyResources(this.menuItemEditUndo, "menuItemEditUndo");
			this.menuItemEditUndo.Click += new System.EventHandler(this.menuItemEditUndo_Click);
			// 
			// menuItemEditRedo
			// 
			this.menuItemEditRedo.Index = 1;
			resources.ApplyResources(this.menuItemEditRedo, "menuItemEditRedo");
			this.menuItemEditRedo.Click += new System.EventHandler(this.menuItemEditRedo_Click);
			// 
			// menuItemEditSeparator
			// 
			this.menuItemEditSeparator.Index = 2;
			resources.ApplyResources(this.menuItemEditSeparator, "menuItemEditSeparator");
			// 
			// menuItemEditCut
			// 
			this.menuItemEditCut.Index = 3;
			resources.ApplyResources(this.menuItemEditCut, "menuItemEditCut");
			this.menuItemEditCut.Click += new System.EventHandler(this.menuItemEditCut_Click);
			// 
			// menuItemEditCopy
			// 
			this.menuItemEditCopy.Index = 4;
			resources.ApplyResources(this.menuItemEditCopy, "menuItemEditCopy");
			this.menuItemEditCopy.Click += new System.EventHandler(this.menuItemEditCopy_Click);
			// 
			// menuItemEditPaste
			// 
			this.menuItemEditPaste.Index = 5;
			resources.ApplyResources(this.menuItemEditPaste, "menuItemEditPaste");
			this.menuItemEditPaste.Click += new System.EventHandler(this.menuItemEditPaste_Click);
			// 
			// menuItemEditDelete
			// 
			this.menuItemEditDelete.Index = 6;
			resources.ApplyResources(this.menuItemEditDelete, "menuItemEditDelete");
			this.menuItemEditDelete.Click += new System.EventHandler(this.menuItemEditDelete_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index = 2;
			this.menuItemView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemEditMode,
																						 this.menuItemSplitScreenMode,
																						 this.menuItemPreviewMode,
																						 this.menuItemSeparator6,
																						 this.menuItemSiteExplorer});
			resources.ApplyResources(this.menuItemView, "menuItemView");
			// 
			// menuItemEditMode
			// 
			this.menuItemEditMode.Index = 0;
			resources.ApplyResources(this.menuItemEditMode, "menuItemEditMode");
			this.menuItemEditMode.Click += new System.EventHandler(this.menuItemEditMode_Click);
			// 
			// menuItemSplitScreenMode
			// 
			this.menuItemSplitScreenMode.Index = 1;
			resources.ApplyResources(this.menuItemSplitScreenMode, "menuItemSplitScreenMode");
			this.menuItemSplitScreenMode.Click += new System.EventHandler(this.menuItemSplitScreenMode_Click);
			// 
			// menuItemPreviewMode
			// 
			this.menuItemPreviewMode.Index = 2;
			resources.ApplyResources(this.menuItemPreviewMode, "menuItemPreviewMode");
			this.menuItemPreviewMode.Click += new System.EventHandler(this.menuItemPreviewMode_Click);
			// 
			// menuItemSeparator6
			// 
			this.menuItemSeparator6.Index = 3;
			resources.ApplyResources(this.menuItemSeparator6, "menuItemSeparator6");
			// 
			// menuItemSiteExplorer
			// 
			this.menuItemSiteExplorer.Index = 4;
			resources.ApplyResources(this.menuItemSiteExplorer, "menuItemSiteExplorer");
			this.menuItemSiteExplorer.Click += new System.EventHandler(this.menuItemSiteExplorer_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.Index = 3;
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemSiteAdministration,
																						  this.menuItemToolsSeparator,
																						  this.menuItemOptions});
			resources.ApplyResources(this.menuItemTools, "menuItemTools");
			// 
			// menuItemSiteAdministration
			// 
			this.menuItemSiteAdministration.Index = 0;
			resources.ApplyResources(this.menuItemSiteAdministration, "menuItemSiteAdministration");
			this.menuItemSiteAdministration.Click += new System.EventHandler(this.menuItemSiteAdministration_Click);
			// 
			// menuItemToolsSeparator
			// 
			this.menuItemToolsSeparator.Index = 1;
			resources.ApplyResources(this.menuItemToolsSeparator, "menuItemToolsSeparator");
			// 
			// menuItemOptions
			// 
			this.menuItemOptions.Index = 2;
			resources.ApplyResources(this.menuItemOptions, "menuItemOptions");
			this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
			// 
			// menuItemWindow
			// 
			this.menuItemWindow.Index = 4;
			this.menuItemWindow.MdiList = true;
			this.menuItemWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuItemCloseAllResources,
																						   this.menuItemSeparator5,
																						   this.menuItemWindows});
			resources.ApplyResources(this.menuItemWindow, "menuItemWindow");
			this.menuItemWindow.Popup += new System.EventHandler(this.menuItemWindow_Click);
			// 
			// menuItemCloseAllResources
			// 
			this.menuItemCloseAllResources.Index = 0;
			resources.ApplyResources(this.menuItemCloseAllResources, "menuItemCloseAllResources");
			this.menuItemCloseAllResources.Click += new System.EventHandler(this.menuItemCloseAllResources_Click);
			// 
			// menuItemSeparator5
			// 
			this.menuItemSeparator5.Index = 1;
			resources.ApplyResources(this.menuItemSeparator5, "menuItemSeparator5");
			// 
			// menuItemWindows
			// 
			this.menuItemWindows.Index = 2;
			resources.ApplyResources(this.menuItemWindows, "menuItemWindows");
			this.menuItemWindows.Click += new System.EventHandler(this.menuItemWindows_Click);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 5;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemMisaLorHelp,
																						 this.menuItemHelpShowStartPage,
																						 this.menuItemSeparator4,
																						 this.menuItemHelpProgramming,
																						 this.menuItemSeparator7,
																						 this.menuItemSubscriptionCenter,
																						 this.menuItemMisaLorWebsite,
																						 this.menuItemProductWishes,
																						 this.menuItemAboutMisaLorStudio});
			resources.ApplyResources(this.menuItemHelp, "menuItemHelp");
			// 
			// menuItemMisaLorHelp
			// 
			this.menuItemMisaLorHelp.Index = 0;
			resources.ApplyResources(this.menuItemMisaLorHelp, "menuItemMisaLorHelp");
			this.menuItemMisaLorHelp.Click += new System.EventHandler(this.menuItemMisaLorHelp_Click);
			// 
			// menuItemHelpShowStartPage
			// 
			this.menuItemHelpShowStartPage.Index = 1;
			resources.ApplyResources(this.menuItemHelpShowStartPage, "menuItemHelpShowStartPage");
			this.menuItemHelpShowStartPage.Click += new System.EventHandler(this.menuItemHelpShowStartPage_Click);
			// 
			// menuItemSeparator4
			// 
			this.menuItemSeparator4.Index = 2;
			resources.ApplyResources(this.menuItemSeparator4, "menuItemSeparator4");
			// 
			// menuItemHelpProgramming
			// 
			this.menuItemHelpProgramming.Index = 3;
			resources.ApplyResources(this.menuItemHelpProgramming, "menuItemHelpProgramming");
			this.menuItemHelpProgramming.Click += new System.EventHandler(this.menuItemHelpProgramming_Click);
			// 
			// menuItemSeparator7
			// 
			this.menuItemSeparator7.Index = 4;
			resources.ApplyResources(this.menuItemSeparator7, "menuItemSeparator7");
			// 
			// menuItemSubscriptionCenter
			// 
			this.menuItemSubscriptionCenter.Index = 5;
			resources.ApplyResources(this.menuItemSubscriptionCenter, "menuItemSubscriptionCenter");
			this.menuItemSubscriptionCenter.Click += new System.EventHandler(this.menuItemSubscriptionCenter_Click);
			// 
			// menuItemMisaLorWebsite
			// 
			this.menuItemMisaLorWebsite.Index = 6;
			resources.ApplyResources(this.menuItemMisaLorWebsite, "menuItemMisaLorWebsite");
			this.menuItemMisaLorWebsite.Click += new System.EventHandler(this.menuItemMisaLorWebsite_Click);
			// 
			// menuItemProductWishes
			// 
			this.menuItemProductWishes.Index = 7;
			resources.ApplyResources(this.menuItemProductWishes, "menuItemProductWishes");
			this.menuItemProductWishes.Click += new System.EventHandler(this.menuItemProductWishes_Click);
			// 
			// menuItemAboutMisaLorStudio
			// 
			this.menuItemAboutMisaLorStudio.Index = 8;
			resources.ApplyResources(this.menuItemAboutMisaLorStudio, "menuItemAboutMisaLorStudio");
			this.menuItemAboutMisaLorStudio.Click += new System.EventHandler(this.menuItemAboutMisaLorStudio_Click);
			// 
			// splitter2
			// 
			resources.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.Name = "splitter2";
			this.helpProvider.SetShowHelp(this.splitter2, ((bool)(resources.GetObject("splitter2.ShowHelp"))));
			this.splitter2.TabStop = false;
			// 
			// toolBar1
			// 
			resources.ApplyResources(this.toolBar1, "toolBar1");
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonNew,
																						this.toolBarButtonOpen,
																						this.toolBarButtonSave,
																						this.toolBarButtonSaveAll,
																						this.toolBarButtonSeparator1,
																						this.toolBarButtonCut,
																						this.toolBarButtonCopy,
																						this.toolBarButtonPaste,
																						this.toolBarButtonSeparator2,
																						this.toolBarButtonUndo,
																						this.toolBarButtonRedo,
																						this.toolBarButtonSeparator3,
																						this.toolBarButtonPublish,
																						this.toolBarButtonStop,
																						this.toolBarButtonSeparator4,
																						this.toolBarButtonSiteExplorer,
																						this.toolBarButtonSeparator5,
																						this.toolBarButtonEdit,
																						this.toolBarButtonSplit,
																						this.toolBarButtonPreview,
																						this.toolBarButtonSeperator6,
																						this.toolBarButtonHelp});
			this.toolBar1.Divider = false;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.helpProvider.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.toolBar1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.toolBar1_KeyUp);
			this.toolBar1.MouseHover += new System.EventHandler(this.toolBar1_MouseHover);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.DropDownMenu = this.contextMenuNew;
			resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			this.toolBarButtonNew.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			// 
			// contextMenuNew
			// 
			this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemContextNewFolder,
																							this.menuItemContextSeparator1,
																							this.menuItemContextNewLayer,
																							this.menuItemContextNewMap,
																							this.menuItemContextWebLayout,
																							this.menuItemContextNewPrintLayout,
																							this.menuItemContextNewSymbolLibrary,
																							this.menuItemContextNewSymbolDefinition,
																							this.menuItemContextNewWatermark,
																							this.menuItemContextSeparator2,
																							this.menuItemContextNewSpatial,
																							this.menuItemContextProcedureToLoadData});
			this.contextMenuNew.Popup += new System.EventHandler(this.contextMenuNew_Popup);
			// 
			// menuItemContextNewFolder
			// 
			this.menuItemContextNewFolder.Index = 0;
			resources.ApplyResources(this.menuItemContextNewFolder, "menuItemContextNewFolder");
			this.menuItemContextNewFolder.Click += new System.EventHandler(this.menuItemContextNewFolder_Click);
			// 
			// menuItemContextSeparator1
			// 
			this.menuItemContextSeparator1.Index = 1;
			resources.ApplyResources(this.menuItemContextSeparator1, "menuItemContextSeparator1");
			// 
			// menuItemContextNewLayer
			// 
			this.menuItemContextNewLayer.Index = 2;
			resources.ApplyResources(this.menuItemContextNewLayer, "menuItemContextNewLayer");
			this.menuItemContextNewLayer.Click += new System.EventHandler(this.menuItemContextNewLayer_Click);
			// 
			// menuItemContextNewMap
			// 
			this.menuItemContextNewMap.Index = 3;
			resources.ApplyResources(this.menuItemContextNewMap, "menuItemContextNewMap");
			this.menuItemContextNewMap.Click += new System.EventHandler(this.menuItemContextNewMap_Click);
			// 
			// menuItemContextWebLayout
			// 
			this.menuItemContextWebLayout.Index = 4;
			this.menuItemContextWebLayout.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.menuItemContextNewApplicationDefinition,
																									 this.menuItemNewWebLayout2});
			resources.ApplyResources(this.menuItemContextWebLayout, "menuItemContextWebLayout");
			// 
			// menuItemContextNewApplicationDefinition
			// 
			this.menuItemContextNewApplicationDefinition.Index = 0;
			resources.ApplyResources(this.menuItemContextNewApplicationDefinition, "menuItemContextNewApplicationDefinition");
			this.menuItemContextNewApplicationDefinition.Click += new System.EventHandler(this.menuItemContextNewApplicationDefinition_Click);
			// 
			// menuItemNewWebLayout2
			// 
			this.menuItemNewWebLayout2.Index = 1;
			resources.ApplyResources(this.menuItemNewWebLayout2, "menuItemNewWebLayout2");
			this.menuItemNewWebLayout2.Click += new System.EventHandler(this.menuItemContextNewWebLayout_Click);
			// 
			// menuItemContextNewPrintLayout
			// 
			this.menuItemContextNewPrintLayout.Index = 5;
			resources.ApplyResources(this.menuItemContextNewPrintLayout, "menuItemContextNewPrintLayout");
			this.menuItemContextNewPrintLayout.Click += new System.EventHandler(this.menuItemContextNewPrintLayout_Click);
			// 
			// menuItemContextNewSymbolLibrary
			// 
			this.menuItemContextNewSymbolLibrary.Index = 6;
			resources.ApplyResources(this.menuItemContextNewSymbolLibrary, "menuItemContextNewSymbolLibrary");
			this.menuItemContextNewSymbolLibrary.Click += new System.EventHandler(this.menuItemContextNewSymbolLibrary_Click);
			// 
			// menuItemContextNewSymbolDefinition
			// 
			this.menuItemContextNewSymbolDefinition.Index = 7;
			this.menuItemContextNewSymbolDefinition.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																											   this.menuItemContextNewVectorSymbol,
																											   this.menuItemContextNewFontSymbol,
																											   this.menuItemContextNewRasterSymbol});
			resources.ApplyResources(this.menuItemContextNewSymbolDefinition, "menuItemContextNewSymbolDefinition");
			// 
			// menuItemContextNewVectorSymbol
			// 
			this.menuItemContextNewVectorSymbol.Index = 0;
			resources.ApplyResources(this.menuItemContextNewVectorSymbol, "menuItemContextNewVectorSymbol");
			this.menuItemContextNewVectorSymbol.Click += new System.EventHandler(this.menuItemContextNewVectorSymbol_Click);
			// 
			// menuItemContextNewFontSymbol
			// 
			this.menuItemContextNewFontSymbol.Index = 1;
			resources.ApplyResources(this.menuItemContextNewFontSymbol, "menuItemContextNewFontSymbol");
			this.menuItemContextNewFontSymbol.Click += new System.EventHandler(this.menuItemContextNewFontSymbol_Click);
			// 
			// menuItemContextNewRasterSymbol
			// 
			this.menuItemContextNewRasterSymbol.Index = 2;
			resources.ApplyResources(this.menuItemContextNewRasterSymbol, "menuItemContextNewRasterSymbol");
			this.menuItemContextNewRasterSymbol.Click += new System.EventHandler(this.menuItemContextNewRasterSymbol_Click);
			// 
			// menuItemContextNewWatermark
			// 
			this.menuItemContextNewWatermark.Index = 8;
			resources.ApplyResources(this.menuItemContextNewWatermark, "menuItemContextNewWatermark");
			this.menuItemContextNewWatermark.Click += new System.EventHandler(this.menuItemContextNewWatermark_Click);
			// 
			// menuItemContextSeparator2
			// 
			this.menuItemContextSeparator2.Index = 9;
			resources.ApplyResources(this.menuItemContextSeparator2, "menuItemContextSeparator2");
			// 
			// menuItemContextNewSpatial
			// 
			this.menuItemContextNewSpatial.Index = 10;
			resources.ApplyResources(this.menuItemContextNewSpatial, "menuItemContextNewSpatial");
			this.menuItemContextNewSpatial.Click += new System.EventHandler(this.menuItemContextNewSpatial_Click);
			// 
			// menuItemContextProcedureToLoadData
			// 
			this.menuItemContextProcedureToLoadData.Index = 11;
			resources.ApplyResources(this.menuItemContextProcedureToLoadData, "menuItemContextProcedureToLoadData");
			this.menuItemContextProcedureToLoadData.Click += new System.EventHandler(this.menuItemProcedureToLoadData_Click);
			// 
			// toolBarButtonOpen
			// 
			resources.ApplyResources(this.toolBarButtonOpen, "toolBarButtonOpen");
			this.toolBarButtonOpen.Name = "toolBarButtonOpen";
			// 
			// toolBarButtonSave
			// 
			resources.ApplyResources(this.toolBarButtonSave, "toolBarButtonSave");
			this.toolBarButtonSave.Name = "toolBarButtonSave";
			// 
			// toolBarButtonSaveAll
			// 
			resources.ApplyResources(this.toolBarButtonSaveAll, "toolBarButtonSaveAll");
			this.toolBarButtonSaveAll.Name = "toolBarButtonSaveAll";
			// 
			// toolBarButtonSeparator1
			// 
			this.toolBarButtonSeparator1.Name = "toolBarButtonSeparator1";
			this.toolBarButtonSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonCut
			// 
			resources.ApplyResources(this.toolBarButtonCut, "toolBarButtonCut");
			this.toolBarButtonCut.Name = "toolBarButtonCut";
			// 
			// toolBarButtonCopy
			// 
			resources.ApplyResources(this.toolBarButtonCopy, "toolBarButtonCopy");
			this.toolBarButtonCopy.Name = "toolBarButtonCopy";
			// 
			// toolBarButtonPaste
			// 
			resources.ApplyResources(this.toolBarButtonPaste, "toolBarButtonPaste");
			this.toolBarButtonPaste.Name = "toolBarButtonPaste";
			// 
			// toolBarButtonSeparator2
			// 
			this.toolBarButtonSeparator2.Name = "toolBarButtonSeparator2";
			this.toolBarButtonSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonUndo
			// 
			resources.ApplyResources(this.toolBarButtonUndo, "toolBarButtonUndo");
			this.toolBarButtonUndo.Name = "toolBarButtonUndo";
			// 
			// toolBarButtonRedo
			// 
			resources.ApplyResources(this.toolBarButtonRedo, "toolBarButtonRedo");
			this.toolBarButtonRedo.Name = "toolBarButtonRedo";
			// 
			// toolBarButtonSeparator3
			// 
			this.toolBarButtonSeparator3.Name = "toolBarButtonSeparator3";
			this.toolBarButtonSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonPublish
			// 
			resources.ApplyResources(this.toolBarButtonPublish, "toolBarButtonPublish");
			this.toolBarButtonPublish.Name = "toolBarButtonPublish";
			// 
			// toolBarButtonStop
			// 
			resources.ApplyResources(this.toolBarButtonStop, "toolBarButtonStop");
			this.toolBarButtonStop.Name = "toolBarButtonStop";
			// 
			// toolBarButtonSeparator4
			// 
			this.toolBarButtonSeparator4.Name = "toolBarButtonSeparator4";
			this.toolBarButtonSeparator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSiteExplorer
			// 
			resources.ApplyResources(this.toolBarButtonSiteExplorer, "toolBarButtonSiteExplorer");
			this.toolBarButtonSiteExplorer.Name = "toolBarButtonSiteExplorer";
			// 
			// toolBarButtonSeparator5
			// 
			this.toolBarButtonSeparator5.Name = "toolBarButtonSeparator5";
			this.toolBarButtonSeparator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonEdit
			// 
			resources.ApplyResources(this.toolBarButtonEdit, "toolBarButtonEdit");
			this.toolBarButtonEdit.Name = "toolBarButtonEdit";
			// 
			// toolBarButtonSplit
			// 
			resources.ApplyResources(this.toolBarButtonSplit, "toolBarButtonSplit");
			this.toolBarButtonSplit.Name = "toolBarButtonSplit";
			// 
			// toolBarButtonPreview
			// 
			resources.ApplyResources(this.toolBarButtonPreview, "toolBarButtonPreview");
			this.toolBarButtonPreview.Name = "toolBarButtonPreview";
			// 
			// toolBarButtonSeperator6
			// 
			this.toolBarButtonSeperator6.Name = "toolBarButtonSeperator6";
			this.toolBarButtonSeperator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonHelp
			// 
			resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(236)), ((System.Byte)(234)), ((System.Byte)(215)));
			this.imageList1.Images.SetKeyName(0, "new_generic.png");
			this.imageList1.Images.SetKeyName(1, "open.png");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "duplicate.png");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "toggle_site_explorer.png");
			this.imageList1.Images.SetKeyName(10, "preview_mode.png");
			this.imageList1.Images.SetKeyName(11, "edit_mode.png");
			this.imageList1.Images.SetKeyName(12, "splitscreen_mode.png");
			this.imageList1.Images.SetKeyName(13, "");
			this.imageList1.Images.SetKeyName(14, "stop.png");
			this.imageList1.Images.SetKeyName(15, "enable_wms.ico");
			// 
			// statusBar1
			// 
			resources.ApplyResources(this.statusBar1, "statusBar1");
			this.statusBar1.Name = "statusBar1";
			this.helpProvider.SetShowHelp(this.statusBar1, ((bool)(resources.GetObject("statusBar1.ShowHelp"))));
			// 
			// savePackageAsFileDialog
			// 
			resources.ApplyResources(this.savePackageAsFileDialog, "savePackageAsFileDialog");
			// 
			// loadFileDialog
			// 
			resources.ApplyResources(this.loadFileDialog, "loadFileDialog");
			this.loadFileDialog.Multiselect = true;
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			this.helpProvider.SetShowHelp(this.progressBar, ((bool)(resources.GetObject("progressBar.ShowHelp"))));
			// 
			// openFileDialogNewLoadProcedure
			// 
			this.openFileDialogNewLoadProcedure.Multiselect = true;
			resources.ApplyResources(this.openFileDialogNewLoadProcedure, "openFileDialogNewLoadProcedure");
			// 
			// saveFileDialogSaveAsXml
			// 
			resources.ApplyResources(this.saveFileDialogSaveAsXml, "saveFileDialogSaveAsXml");
			// 
			// tabControlEditors
			// 
			resources.ApplyResources(this.tabControlEditors, "tabControlEditors");
			this.tabControlEditors.Name = "tabControlEditors";
			this.tabControlEditors.SelectedIndex = 0;
			this.helpProvider.SetShowHelp(this.tabControlEditors, ((bool)(resources.GetObject("tabControlEditors.ShowHelp"))));
			this.tabControlEditors.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.tabControlEditors_ControlAdded);
			this.tabControlEditors.CloseButtonClick += new EventHandler(this.menuItemClose_Click);
			this.tabControlEditors.SelectedIndexChanged += new System.EventHandler(this.tabControlEditors_SelectedIndexChanged);
			this.tabControlEditors.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.tabControlEditors_ControlRemoved);
			// 
			// siteExplorer
			// 
			resources.ApplyResources(this.siteExplorer, "siteExplorer");
			this.helpProvider.SetHelpKeyword(this.siteExplorer, resources.GetString("siteExplorer.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.siteExplorer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("siteExplorer.HelpNavigator"))));
			this.siteExplorer.Name = "siteExplorer";
			this.helpProvider.SetShowHelp(this.siteExplorer, ((bool)(resources.GetObject("siteExplorer.ShowHelp"))));
			this.siteExplorer.FolderDeleted += new Autodesk.MisaLor.Studio.Site.UI.FolderInfoEventHandler(this.siteExplorer_FolderDeleted);
			this.siteExplorer.PreCacheTilesConfigOpen += new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler(this.siteExplorer_PreCacheTilesConfigOpen);
			this.siteExplorer.ConnectionChanging += new System.ComponentModel.CancelEventHandler(this.siteExplorer_ConnectionChanging);
			this.siteExplorer.ResourcePublish += new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler(this.siteExplorer_ResourcePublish);
			this.siteExplorer.ResourceOpen += new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler(this.siteExplorer_ResourceOpen);
			this.siteExplorer.FolderRenamed += new Autodesk.MisaLor.Studio.Site.UI.FolderInfoEventHandler(this.siteExplorer_FolderRenamed);
			this.siteExplorer.FilesReceived += new Autodesk.MisaLor.Studio.Site.UI.FilesReceivedEventHandler(this.siteExplorer_FilesReceived);
			this.siteExplorer.NodeSelected += new System.EventHandler(this.siteExplorer_NodeSelected);
			this.siteExplorer.ResourceRenamed += new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler(this.siteExplorer_ResourceRenamed);
			this.siteExplorer.ConnectionChanged += new Autodesk.MisaLor.Studio.Site.UI.ConnectionEventHandler(this.siteExplorer_ConnectionChanged);
			this.siteExplorer.ResourceDeleted += new Autodesk.MisaLor.Studio.Site.UI.ResourceInfoEventHandler(this.siteExplorer_ResourceDeleted);
			// 
			// MisaLorStudio
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.tabControlEditors);
			this.Controls.Add(this.siteExplorer);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.statusBar1);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Menu = this.mainMenu1;
			this.Name = "MisaLorStudio";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.MisaLorStudio_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MisaLorStudio_Closing);
			this.Move += new System.EventHandler(this.MisaLorStudio_Move);
			this.SystemColorsChanged += new System.EventHandler(this.MisaLorStudio_SystemColorsChanged);
			this.Resize += new System.EventHandler(this.MisaLorStudio_Resize);
			this.ResumeLayout(false);

		}
        #endregion

        //load the most recent sites from the registry
        private static void LoadRecentSites()
        {
            // Rebuilds recentSites from the RecentSites preference. At most MaxRecentSites strings
            // are read, null or empty ones are skipped, and each remaining string is parsed by the
            // SiteEntry constructor. For example, a stored array of twelve strings with one blank
            // among the first ten yields nine entries.
            ArrayList list = new ArrayList();

            int len = Math.Min(MaxRecentSites, Preference.RecentSites.Value.Length);

            for (int i = 0; i < len; i++)
            {
                string urls = Preference.RecentSites.Value[i];

                if (null != urls && urls != "")
                {
                    list.Add(new SiteEntry(urls));
                }
            }

            recentSites = list;
        }

        //store the most recent sites in the registry once we have
        //received events telling what the sites are
        private static void SaveRecentSites()
        {
            // Writes the cache back to the preference, one string per entry from
            // SiteEntry.ToString, dropping entries that encode to an empty string. A null cache
            // writes nothing. LoadRecentSites parses these strings back, so the two formats must
            // stay in step.
            if (null != recentSites)
            {
                ArrayList encodedArray = new ArrayList();

                for (int i = 0; i < recentSites.Count; i++)
                {
                    String encodedEntry = ((SiteEntry)recentSites[i]).ToString();

                    if (encodedEntry != "")
                        encodedArray.Add(encodedEntry);
                }

                String[] outRecentSites = new String[encodedArray.Count];
                encodedArray.CopyTo(outRecentSites);
                Preference.RecentSites.Value = outRecentSites;
            }
        }

        /// <summary>
        /// Gets the most recent sites used
        /// </summary>
        /// <returns></returns>
        private static ArrayList GetRecentSites()
        {
            // Always reloads from preferences first, so the returned list reflects what is stored
            // and the previous cache is replaced.
            LoadRecentSites();
            return recentSites;
        }

        /// <summary>
        /// Gets the index of the sites given in the array list
        /// of most recently used sites.
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        private static int RecentSiteIndexOf(string site)
        {
            // Linear search for the first entry whose URI equals site under an ordinal,
            // case-sensitive comparison; returns -1 when there is none. Expects recentSites to be
            // non-null.
            int rc = -1;

            for (int i = 0; i < recentSites.Count; i++)
            {
                if (recentSites[i] != null
                    && ((SiteEntry)recentSites[i]).SiteURI == site)
                {
                    rc = i;
                    break;
                }
            }

            return rc;
        }

        /// <summary>
        /// Sets the site which was most recently used.
        /// </summary>
        /// <param name="newSite"></param>
        private static void SetMostRecentSite(SiteEntry newSite)
        {
            // Moves a site to the front of the list and removes every older entry with the same
            // URI. If the new entry has no user name, it inherits the one from the first (most
            // recent) removed entry. Example: [A(bob), B, A(amy)] plus A with no user gives
            // [A(bob), B]. The list is then trimmed to MaxRecentSites, and nothing happens when
            // the cache has not been loaded.
            if (null != recentSites)
            {
                SiteEntry site = newSite;
                SiteEntry oldSite = null;
                int i = RecentSiteIndexOf(site.SiteURI);

                while (i != -1)
                {
                    if (oldSite == null)
                        oldSite = (SiteEntry)recentSites[i];

                    recentSites.RemoveAt(i);
                    i = RecentSiteIndexOf(site.SiteURI);
                }

                if (site.UserName == null && oldSite != null)
                    site = new SiteEntry(site.SiteURI, oldSite.UserName);


                recentSites.Insert(0, site);

                while (recentSites.Count > MaxRecentSites)
                {
                    recentSites.RemoveAt(MaxRecentSites);
                }
            }
        }

        /// <summary>
        /// The explorer's current connection. It is null while disconnected, and UpdateEnabledState
        /// and the handlers treat null as the disconnected state.
        /// </summary>
        public SiteConnection SiteConnection
        {
            get
            {
                return this.siteExplorer.SiteConnection;
            }
        }

        public SiteExplorer SiteExplorer
        {
            get { return siteExplorer; }
        }

        /// <summary>
        /// Called with empty strings by the Connect menu and the first idle pass, and with a stored
        /// URI and user name by the recent-site items. Errors from the explorer are shown through
        /// HandleError rather than thrown.
        /// </summary>
        internal void ConnectToSite( string siteUrl, string userName )
        {
            try
            {
                // The select spatial data source dialog should be disposed 
                // before a user tries to connect to a site. 
                if (null != selectSpatialDataSourceDialog)
                {
                    selectSpatialDataSourceDialog.Dispose();
                    selectSpatialDataSourceDialog = null;
                }

                this.siteExplorer.ConnectToSite(siteUrl, userName);
            }
            catch( Exception ex )
            {
                HandleError( ex );
            }
        }

        private void siteExplorer_ConnectionChanging(object sender, CancelEventArgs e)
        {
            // Don't let the connection change if the 
            // user has decided to stay connected to the old site.
            if (!e.Cancel)
            {
                // Closes every editor tab, offering to save modified ones and leaving the start
                // page. A cancel in that prompt, or in a Save As dialog it opens, cancels the
                // connection change.
                e.Cancel = SaveAndCloseTabs(false, null, false);
            }
        }

        /// <summary>
        /// Moves the busy and progress listeners from the old connection to the new one and records
        /// the new site as most recent. The save-then-load round trip makes the cache hold exactly
        /// what the preferences now store. Recent resources are cleared since they belong to the
        /// previous connection.
        /// </summary>
        private void siteExplorer_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // Remove site manager event listeners to the old site connection.
            if (null != e.SiteConnection)
            {
                e.SiteConnection.Progress -= new ProgressEventHandler(SiteManagerProgressUpdateHandler);
                e.SiteConnection.BusyChanged -= new EventHandler(SiteManagerBusyChangedHandler);
            }

            // Add site manager evente listeners to the new site connection.
            if (null != this.SiteConnection)
            {
                string url = this.SiteConnection.SiteUrl;
                this.SiteConnection.Progress += new ProgressEventHandler(SiteManagerProgressUpdateHandler);
                this.SiteConnection.BusyChanged += new EventHandler(SiteManagerBusyChangedHandler);
                try //could fail if no internet connection
                {
                    string userName = this.SiteConnection.UserName;
                    // SetMostRecentSite keeps an earlier user name when this connection reports
                    // none.
                    SetMostRecentSite(new SiteEntry(url, userName));
                    SaveRecentSites();
                    LoadRecentSites();
                    SiteExplorer.RecentSites = MisaLorStudio.recentSites;
                }
                catch (Exception)
                {
                }
            }

            // Regardless of the outcome update recent sites in the UI.
            this.UpdateRecentSitesUI();
            this.recentResources.ClearRecentResources();
            this.updateNeeded = true;
        }

        private void HandleError(Exception ex)
        {
            // Errors caught in this form's handlers are reported through the explorer's static
            // error dialog.
            SiteExplorer.HandleError(this, ex);
        }

        private bool ResourceControlOpen()
        {
            // True when at least one tab holds a resource editor other than an ErrorDisplay; the
            // start page does not count. Every tab is expected to have at least one child control,
            // since Controls[0] is read directly.
            bool opened = false;

            foreach (TabPage page in tabControlEditors.TabPages)
            {
                if (page.Controls[0] is ResourceControl)
                {
                    if (page.Controls[0] is ErrorDisplay)
                        continue;
                    opened = true;
                    break;
                }
            }
            return opened;
        }

        private void UpdateEnabledState()
        {
            // Recomputes every menu item and toolbar button from three inputs: whether a site is
            // connected, the editor in the selected tab, and the explorer's selection. It runs
            // from the idle handler when updateNeeded is set, from the New drop-down popup, and
            // once in the constructor.
            bool connected = (null != SiteConnection);
            menuItemDisconnectFromSite.Enabled = connected;
            menuItemNew.Enabled = connected;
            menuItemOpen.Enabled = connected;

            menuItemSiteAdministration.Enabled = connected;

            menuItemRecentResources.Enabled = connected;
            // Recent sites stay enabled while disconnected, because they are one way to connect.
            menuItemRecentSites.Enabled = recentSites != null && recentSites.Count > 0;

            bool open = (tabControlEditors.TabPages.Count > 0);
            // Close also applies to the start page, so any tab enables it.
            menuItemClose.Enabled = connected && open;
            // Save and Save As need the selected tab to hold a resource editor, so the start page
            // disables them.
            menuItemSaveAs.Enabled = menuItemSave.Enabled = connected && GetCurrentResourceControl() != null;

            ResourceControl ctrl = connected ? this.GetCurrentResourceControl() : null;
            menuItemSaveAsXml.Enabled = (null != ctrl) ? ctrl.CanSaveAsXmlFile : false;
            // if connected & any resource opened, always enable the "saveAll" button 
            menuItemSaveAll.Enabled = connected && ResourceControlOpen();

                // Update WMSWFS Publish menu item
            bool isMapOrFs = (null != ctrl && null != ctrl.ResourceInfo
                              && (ctrl.ResourceType == ResourceType.FeatureSource
                                  || ctrl.ResourceType == ResourceType.MapDefinition));
            // Publishing is shown only for a saved feature source or map. A new, unsaved editor
            // has no ResourceInfo, so it hides the item along with its separator.
            menuItemPublish.Enabled = isMapOrFs;
            menuItemPublish.Visible = isMapOrFs;
            menuItemSeparator2.Visible = isMapOrFs;
            
            // Also refreshed on every idle pass and whenever the File menu opens.
            menuItemPackageSpatialData.Enabled = CanPackage();

            // New Folder also depends on the explorer's current selection allowing a folder to be
            // created there.
            menuItemNewFolder.Enabled = connected && siteExplorer.CanCreateNewFolder();
            menuItemNewMap.Enabled = connected;
            menuItemNewLayer.Enabled = connected;
            // Symbol definition items are disabled when IsConnectedToPre2008Server finds a site
            // version below 1.2. Each of these calls asks the connection for its version again.
            menuItemNewSymbolDefinition.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemNewVectorSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemNewFontSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemNewRasterSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemNewSymbolLibrary.Enabled = connected;
            menuItemNewWebLayout.Enabled = connected;
            menuItemNewPrintLayout.Enabled = connected;
            menuItemNewWatermark.Enabled = connected;
            menuItemNewSpatialDataSource.Enabled = connected;
            menuItemNewLoadProcedure.Enabled = connected;

            menuItemContextNewFolder.Enabled = connected && siteExplorer.CanCreateNewFolder();
            menuItemContextNewMap.Enabled = connected;
            menuItemContextNewLayer.Enabled = connected;
            menuItemContextNewSymbolDefinition.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemContextNewVectorSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemContextNewFontSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemContextNewRasterSymbol.Enabled = connected && !IsConnectedToPre2008Server();
            menuItemContextNewSymbolLibrary.Enabled = connected;
            menuItemContextWebLayout.Enabled = connected;
            menuItemContextNewPrintLayout.Enabled = connected;
            menuItemContextNewWatermark.Enabled = connected;
            menuItemContextNewSpatial.Enabled = connected;

            // Toolbar buttons mirror their menu items.
            toolBarButtonNew.Enabled = menuItemNew.Enabled;
            toolBarButtonOpen.Enabled = menuItemOpen.Enabled;
            toolBarButtonSave.Enabled = menuItemSave.Enabled;
            toolBarButtonSaveAll.Enabled = menuItemSaveAll.Enabled;
            toolBarButtonPublish.Enabled = menuItemPublish.Enabled;
            // The publish label names the service type for the current resource. With no
            // publishable resource, only the tooltip is set, to the combined wording.
            if (isMapOrFs)
            {
                if (ctrl.ResourceType == ResourceType.FeatureSource)
                {
                    menuItemPublish.Text = LocalizedStrings.GetString("MisaLorStudio.PublishAsWFS");
                    toolBarButtonPublish.ToolTipText = LocalizedStrings.GetString("MisaLorStudio.PublishAsWFS");
                }
                else if (ctrl.ResourceType == ResourceType.MapDefinition)
                {
                    menuItemPublish.Text = LocalizedStrings.GetString("MisaLorStudio.PublishAsWMS");
                    toolBarButtonPublish.ToolTipText = LocalizedStrings.GetString("MisaLorStudio.PublishAsWMS");
                }
            }
            else
            {
                toolBarButtonPublish.ToolTipText = LocalizedStrings.GetString("MisaLorStudio.PublishAsWMSWFS");
            }

            // Clipboard commands follow the explorer's selection here.
            // CutCopyPasteHandler_EditAvailabilityChange can change them between refreshes.
            menuItemEditCut.Enabled = siteExplorer.CanCut;
            menuItemEditCopy.Enabled = siteExplorer.CanCopy;
            menuItemEditPaste.Enabled = siteExplorer.CanPaste;
            menuItemEditDelete.Enabled = siteExplorer.CanDelete;

            toolBarButtonCut.Enabled = siteExplorer.CanCut;
            toolBarButtonCopy.Enabled = siteExplorer.CanCopy;
            toolBarButtonPaste.Enabled = siteExplorer.CanPaste;

            // None disables the three view buttons and menu items. That covers the start page and
            // the disconnected state.
            PanelViewMode panelViewMode = PanelViewMode.None;
 
            if( null != ctrl )
            {
                panelViewMode = ctrl.PanelViewMode;
            }

            toolBarButtonPreview.Enabled = panelViewMode != PanelViewMode.None;
            // Pushed and Checked reflect the mode: BottomOnly is preview, TopOnly is edit, and
            // Split shows both panels.
            toolBarButtonPreview.Pushed = panelViewMode == PanelViewMode.BottomOnly;
            toolBarButtonEdit.Enabled = panelViewMode != PanelViewMode.None;
            toolBarButtonEdit.Pushed = panelViewMode == PanelViewMode.TopOnly;
            toolBarButtonSplit.Enabled = panelViewMode != PanelViewMode.None;
            toolBarButtonSplit.Pushed = panelViewMode == PanelViewMode.Split;

            menuItemSiteExplorer.Checked = siteExplorer.Visible;
            menuItemPreviewMode.Checked = panelViewMode == PanelViewMode.BottomOnly;
            menuItemPreviewMode.Enabled = ( panelViewMode != PanelViewMode.None );
            menuItemEditMode.Checked = panelViewMode == PanelViewMode.TopOnly;
            menuItemEditMode.Enabled = ( panelViewMode != PanelViewMode.None );
            menuItemSplitScreenMode.Checked = panelViewMode == PanelViewMode.Split;
            menuItemSplitScreenMode.Enabled = ( panelViewMode != PanelViewMode.None );

            UpdateUndoAndRedoEnabledState( ctrl );
        }

        private void UpdateUndoAndRedoEnabledState( ResourceControl control )
        {
            // Sets the enabled state and wording of Undo and Redo from the editor. Undo reads
            // plainly while a field is being edited, names the resource and the change for saved
            // resources, and names only the change for unsaved ones. Redo follows the same rules
            // without the editing case, and both tooltips add the localized shortcut text. With no
            // editor, both are disabled and reset to plain labels.
            if( null != control )
            {
                this.menuItemEditUndo.Enabled = control.Undoable;
                this.toolBarButtonUndo.Enabled = control.Undoable;
                if( control.Undoable &&
                    null != control.UndoableDescription )
                {
                    if( null != control.ResourceInfo )
                    {
                        if( control.IsEditing() )
                        {
                            this.menuItemEditUndo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.Undo" ) );
                        }
                        else
                        {
                            this.menuItemEditUndo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.UndoResourceChange" ), control.ResourceInfo.Name, control.UndoableDescription );
                        }
                    }
                    else
                    {
                        this.menuItemEditUndo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.UndoChange" ), control.UndoableDescription );
                    }
                }
                else
                {
                    this.menuItemEditUndo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.Undo" ) );
                }
                this.toolBarButtonUndo.ToolTipText = this.menuItemEditUndo.Text + " " + LocalizedStrings.GetString("MisaLorStudio.UndoShortcut");

                this.menuItemEditRedo.Enabled = control.Redoable;
                this.toolBarButtonRedo.Enabled = control.Redoable;
                if( control.Redoable &&
                     null != control.RedoableDescription )
                {
                    if( null != control.ResourceInfo )
                    {
                        this.menuItemEditRedo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.RedoResourceChange" ), control.ResourceInfo.Name, control.RedoableDescription );
                    }
                    else
                    {
                        this.menuItemEditRedo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.RedoChange" ), control.RedoableDescription );
                    }
                }
                else
                {
                    this.menuItemEditRedo.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.Redo" ) );
                }
                this.toolBarButtonRedo.ToolTipText = this.menuItemEditRedo.Text + " " + LocalizedStrings.GetString("MisaLorStudio.RedoShortcut");
            }
            else
            {
                this.toolBarButtonUndo.Enabled = this.menuItemEditUndo.Enabled = false;
                this.toolBarButtonRedo.Enabled = this.menuItemEditRedo.Enabled = false;
                this.toolBarButtonUndo.ToolTipText = this.menuItemEditUndo.Text = LocalizedStrings.GetString( "MisaLorStudio.Undo" ) + " " + LocalizedStrings.GetString("MisaLorStudio.UndoShortcut");
                this.toolBarButtonRedo.ToolTipText = this.menuItemEditRedo.Text = LocalizedStrings.GetString( "MisaLorStudio.Redo" ) + " " + LocalizedStrings.GetString("MisaLorStudio.RedoShortcut");
            }
        }

        /// <summary>
        /// Brings an already open resource's tab to the front. Otherwise it creates an editor and
        /// parks it in openControl, so ApplicationIdle loads it after the current event returns.
        /// openingResource and the wait cursor stay set until that load ends, and if nothing was
        /// parked they are reset at the end of this method. A pre-cache tiles request is honoured
        /// either at once on the open map editor or by flagging the new one.
        /// </summary>
        private void OpenResource( ResourceInfo resourceInfo )
        {
            // Is this thread busy with opening another resource, and we are still waiting for
            // "openControl.Open()"? This could happen if the "PreCacheTiles" button is presssed.
            // Since IO to the server can be very slow, we need to simplify the logic on the client UI side.
            // We just forget about the current "openControl", and let "openControl.Open()" open the
            // config resource behind the scence, by setting the below "openPreCacheTilesConfigNeeded",
            // and return immediately to avoid any thread-safe problem.
            if (openingResource && openControl != null)
            {
                return;
            }

            // Make sure the file type of the load procedure is supported,
            // otherwise opening it would raise an exception.
            if (resourceInfo is LoadProcedureInfo &&
                !LoadProcedureSerializer.IsSupportedType(resourceInfo as LoadProcedureInfo))
            {
                MessageBox.Show(this, LocalizedStrings.GetString("MisaLorStudio.NeedDwgSupport") ,
                                      LocalizedStrings.GetString("MisaLorStudio.OpenResourceError"));
                return;
            }

            openingResource = true;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ResourceControl control = FindResourceControl(resourceInfo);
                if (null != control)
                {
                    // Selecting the existing tab keeps one editor per resource.
                    // FindResourceControl matches on editor class and full name.
                    TabPage page = control.Parent as TabPage;
                    tabControlEditors.SelectedIndex = tabControlEditors.TabPages.IndexOf(page);
                    control.Focus();
                    // Check if the config resource behind the scence from PreCacheTiles button
                    if (openPreCacheTilesConfigNeeded)
                    {
                        // Reset this flag
                        openPreCacheTilesConfigNeeded = false;
                        // Only map editors take the pre-cache config; for any other type the flag
                        // is cleared and ignored.
                        if (control.ResourceType == ResourceType.MapDefinition)
                        {
                            (control as MapEditor.MapEditor).OpenPrecacheTilesConfig();
                        }
                    }
                }
                else
                {
                    // The editor is not yet in a tab, because NewControlForExistingResource only
                    // attaches the ResourceInfo.
                    openControl = NewControlForExistingResource( resourceInfo );
                    // Check if the config resource behind the scence from PreCacheTiles button
                    if (openPreCacheTilesConfigNeeded)
                    {
                        // Reset this flag only AFTER calling NewControlForExistingResource
                        openPreCacheTilesConfigNeeded = false;
                        if (openControl != null && openControl.ResourceType == ResourceType.MapDefinition)
                        {
                            (openControl as MapEditor.MapEditor).OpenPreCacheTilesConfigNeeded = true;
                        }
                    }
                }
            }
            catch( Exception )
            {
                //Ignore errors opening the resource and just leave things in a now open state
                //with a busy cursor.  The busy cursor forces the user to issue an explicit change
                //to the UI.
            }

            // A null openControl means the tab was already open or no editor exists for the type,
            // so the busy state is reset here rather than in ApplicationIdle.
            if( null == openControl )
            {
                this.Cursor = Cursors.Arrow;
                openingResource = false;
            }
        }

        private void InitializeRecentResourcesMenu()
        {
            // Builds the recent-resources submenu from ten hidden owner-drawn slots that share the
            // explorer's image list. menuItemResource_DrawItem and menuItemResource_MeasureItem
            // draw and size them, and RecentResources_RecentResourcesChanged later fills and shows
            // them.
            RecentResourceMenuItem.ImageList = siteExplorer.ResourceImageList;

            recentResources = new RecentResources();

            // Addd the recent resources menu item.
            menuItemRecentResources = new RecentResourceMenuItem();
            // The slot count of ten matches the loop bound in
            // RecentResources_RecentResourcesChanged.
            menuItemResources = new RecentResourceMenuItem[10];

            menuItemRecentResources.Enabled = true;
            menuItemRecentResources.Index = RECENTRESOURCEINDEX;
            menuItemRecentResources.Text = LocalizedStrings.GetString("MisaLorStudio.RecentResources");
            menuItemRecentResources.Visible = true;

            menuItemFile.MenuItems.Add(RECENTRESOURCEINDEX, menuItemRecentResources);

            // Add the MRU files as items to the recent resources menu item.
            for (int i = 0; i < 10; i++)
            {
                menuItemResources[i] = new RecentResourceMenuItem();

                menuItemResources[i].OwnerDraw = true;
                menuItemResources[i].Enabled = true;
                menuItemResources[i].Index = 0;
                menuItemResources[i].Text = String.Empty;
                menuItemResources[i].Visible = false;
                menuItemResources[i].Click += new System.EventHandler(this.menuItemResource_Click);
                menuItemResources[i].DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItemResource_DrawItem);
                menuItemResources[i].MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.menuItemResource_MeasureItem);
            }

            menuItemRecentResources.MenuItems.AddRange(menuItemResources);
        }

        private void RecentResources_RecentResourcesChanged()
        {
            // Rewrites all ten slots from the list. Slot i shows entry i's full name and icon, and
            // slots past the list's Count are hidden. The last slot, if visible, is switched off
            // before being updated and switched on again after.
            int i = 0;
            for (; i < 10; i++)
            {
                RecentResourceMenuItem item = (RecentResourceMenuItem)menuItemRecentResources.MenuItems[i];

                if (i < recentResources.Count)
                {
                    ResourceInfo resource = recentResources.GetRecentResourceAtIndex(i);

                    if (item.Index == (menuItemRecentResources.MenuItems.Count - 1)
                        && item.Visible)
                    {
                        item.Visible = false;
                    }

                    item.Text = resource.FullName;
                    item.SetImageIndex(resource);
                    item.Visible = true;
                }
                else
                {
                    item.Visible = false;
                }
            }
        }

        private void RecentResources_RecentResourceRenamed(int index)
        {
            // Updates one slot's text after a rename. The index must be below ten and refer to an
            // existing entry. Toggling Visible makes the menu rebuild the item, so the owner-drawn
            // entry is measured again for the new text.
            ResourceInfo resource = recentResources.GetRecentResourceAtIndex(index);
            RecentResourceMenuItem item = (RecentResourceMenuItem)menuItemRecentResources.MenuItems[index];

            item.Text = resource.FullName;

            item.Visible = false;
            item.Visible = true;
        }

        private void menuItemResource_Click(object sender, EventArgs e)
        {
            try
            {
                // The clicked item's position in the submenu equals its index in the recent list,
                // because the slots are filled in list order.
                OpenResource(recentResources.GetRecentResourceAtIndex(((MenuItem)sender).Index));
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        //  This is a menu item drawing function based on the sample code at:
        //  http://msdn.microsoft.com/library/default.asp?url=/library/en-us/vbcon/html/vbconDrawingMenuItemsOwner-DrawnGraphically.asp
        private void menuItemResource_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // Paints one recent-resource item: menu background first, then the text shifted right
            // by TextHorizontalOffset, leaving room for the icon drawn at ImageHorizontalOffset.
            // The highlight is painted over the plain rendering only when the state is exactly
            // NoAccelerator plus Selected. Any other combination, such as Selected with
            // accelerators shown, leaves the item unhighlighted.
            Rectangle backgroundRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            Rectangle rect = new Rectangle(e.Bounds.X + RecentResourceMenuItem.TextHorizontalOffset, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

            RecentResourceMenuItem item = (RecentResourceMenuItem)sender;

            String text = item.Text;
            StringFormat format = new StringFormat();

            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;

            //  Fill the background.
            e.Graphics.FillRectangle(new SolidBrush(SystemColors.Menu), backgroundRect);

            //  Draw the text.
            e.Graphics.DrawString(text, SystemInformation.MenuFont,
                new SolidBrush(SystemColors.MenuText), rect, format);

            //  Draw the selection rectangle if the item is selected.
            if (e.State == (DrawItemState.NoAccelerator | DrawItemState.Selected))
            {
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), backgroundRect);
                e.Graphics.DrawString(text, SystemInformation.MenuFont,
                    new SolidBrush(SystemColors.HighlightText), rect, format);
                e.DrawFocusRectangle();
            }

            // The icon index was set by SetImageIndex when the slot was filled. A null image
            // leaves only the text.
            Image img = RecentResourceMenuItem.ImageList.Images[item.ImageIndex] as Image;

            if (null != img)
            {
                SizeF imageSize = img.PhysicalDimension;

                SizeF stringSize = e.Graphics.MeasureString(item.Text, SystemInformation.MenuFont);

                int x = e.Bounds.X + RecentResourceMenuItem.ImageHorizontalOffset;
                int y = e.Bounds.Y + item.GetImageVerticalOffset(stringSize);

                e.Graphics.DrawImage(img, x, y);
            }
        }

        private void menuItemResource_MeasureItem(Object sender, MeasureItemEventArgs e)
        {
            // Item size is the text measured in the menu font plus the offsets. A text of 180 by
            // 15 pixels with offsets of, say, 20 and 6 gives 200 by 21. Fractions are truncated by
            // the int casts.
            RecentResourceMenuItem item = (RecentResourceMenuItem)sender;

            //  Set the item size to the size of the string using the
            //  menu font plus the text offsets.
            SizeF stringSize = e.Graphics.MeasureString(item.Text, SystemInformation.MenuFont);
            e.ItemWidth = (int)(stringSize.Width + RecentResourceMenuItem.TextHorizontalOffset);
            e.ItemHeight = (int)(stringSize.Height + RecentResourceMenuItem.TextVerticalOffset);
        }

        // Determine if the control is designed to edit a resource of the given type.
        private bool IsControlForResourceType( ResourceControl control, ResourceType resourceType )
        {
            // Pairs each resource type with the editor class that edits it. Types without a case
            // never match, so FindResourceControl ignores tabs for them. DrawingSource matches the
            // read-only DWF editor.
            bool isControlForResourceType = false;
            switch( resourceType )
            {
                case ResourceType.MapDefinition:
                    isControlForResourceType = (control is MapEditor.MapEditor);
                    break;
                case ResourceType.LayerDefinition:
                    isControlForResourceType = (control is LayerEditor.LayerEditor);
                    break;
                case ResourceType.SymbolLibrary:
                    isControlForResourceType = (control is SymbolLibraryEditor.SymbolLibraryEditor);
                    break;
                case ResourceType.PrintLayout:
                    isControlForResourceType = (control is PrintLayoutEditor.PrintLayoutEditor);
                    break;
                case ResourceType.WebLayout:
                    isControlForResourceType = (control is WebLayoutEditor.WebLayoutEditor);
                    break;
                case ResourceType.ApplicationDefinition:
                    isControlForResourceType = (control is ApplicationDefinitionEditor.ApplicationDefinitionEditor);
                    break;
                case ResourceType.WatermarkDefinition:
                    isControlForResourceType = (control is WatermarkEditor.WatermarkEditor);
                    break;
                case ResourceType.DrawingSource:
                    isControlForResourceType = (control is Autodesk.MisaLor.Studio.UI.DrawingSourceEditor.ReadOnlyDwfEditor);
                    break;
                case ResourceType.FeatureSource:
                    isControlForResourceType = (control is Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.FeatureSourceEditor);
                    break;
                case ResourceType.LoadProcedure:
                    isControlForResourceType = (control is LoadProcedureEditors.LoadProcedureEditor);
                    break;
                case ResourceType.SymbolDefinition:
                    isControlForResourceType = (control is SymbolDefinitionEditor.SymbolDefinitionEditor);
                    break;
                default:
                    break;
            }

            return isControlForResourceType;
        }

        internal ResourceControl NewControlForNewResource(ResourceType resourceType)
        {
            // New resources start with no ResourceInfo, and NewControlForResource tabs them at
            // once.
            return NewControlForResource(null, resourceType);
        }

        internal ResourceControl NewControlForExistingResource(ResourceInfo resourceInfo)
        {
            // Existing resources get an editor that is not yet shown; OpenResource hands it to
            // ApplicationIdle.
            return NewControlForResource(resourceInfo, resourceInfo.ResourceType);
        }

        private ResourceControl NewControlForResource(ResourceInfo resourceInfo, ResourceType resourceType)
        {
            // Creates the editor for resourceType, wires its sub-controls' events, and sets the
            // connection, target folder and supporting resource. A null resourceInfo means a new
            // resource, which is tabbed immediately with no ResourceInfo. Otherwise the
            // ResourceInfo is attached and the caller is responsible for showing the editor.
            // Unknown types return null.
            bool newResource = (null == resourceInfo);
            ResourceControl control = null;
            switch (resourceType)
            {
                case ResourceType.MapDefinition:
                    MapEditor.MapEditor mapEditor = new MapEditor.MapEditor();
                    // Layer and watermark references inside a map editor open in their own tabs
                    // through the same handler the explorer uses.
                    mapEditor.MapLayerList.LayerDrawOrderControl.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    mapEditor.MapLayerList.LayersByGroupControl.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    mapEditor.MapLayerList.LayerPropertiesControl.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    mapEditor.BaseMap.LayerProperties.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    mapEditor.BaseMap.LayersList.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    mapEditor.WatermarkList.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    // Layers currently selected in the explorer become the new map's default
                    // layers.
                    mapEditor.DefaultLayerResources = siteExplorer.GetSelectedResources(ResourceType.LayerDefinition);
                    control = mapEditor;
                    break;
                case ResourceType.DrawingSource:
                    Autodesk.MisaLor.Studio.UI.DrawingSourceEditor.ReadOnlyDwfEditor dwfEditor = new Autodesk.MisaLor.Studio.UI.DrawingSourceEditor.ReadOnlyDwfEditor();
                    control = dwfEditor;
                    break;
                case ResourceType.LayerDefinition:
                    LayerEditor.LayerEditor layerEditor = new LayerEditor.LayerEditor();
                    layerEditor.WatermarkList.ResourceOpen += new ResourceInfoEventHandler(siteExplorer_ResourceOpen);
                    control = layerEditor;
                    break;
                case ResourceType.SymbolLibrary:
                    control = new SymbolLibraryEditor.SymbolLibraryEditor();
                    break;
                case ResourceType.PrintLayout:
                    control = new PrintLayoutEditor.PrintLayoutEditor();
                    break;
                case ResourceType.WebLayout:
                    control = new WebLayoutEditor.WebLayoutEditor();
                    break;
                case ResourceType.ApplicationDefinition:
                    control = new ApplicationDefinitionEditor.ApplicationDefinitionEditor();
                    break;
                case ResourceType.WatermarkDefinition:
                    control = new WatermarkEditor.WatermarkEditor();
                    break;
                case ResourceType.FeatureSource:
                    control = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.FeatureSourceEditor();
                    break;
                case ResourceType.LoadProcedure:
                    LoadProcedureEditors.LoadProcedureEditor loadEditor = new LoadProcedureEditors.LoadProcedureEditor();
                    // Publishing from a load procedure refreshes the explorer tree.
                    loadEditor.Publish += new EventHandler(RefreshSiteExplorer);
                    control = loadEditor;
                    break;
                case ResourceType.SymbolDefinition:
                    control = new SymbolDefinitionEditor.SymbolDefinitionEditor();
                    break;
                default:
                    break;
            }

            if (null != control)
            {
                control.SiteConnection = this.SiteConnection;
                // New resources target the explorer's current folder, while existing ones keep
                // their own folder. SaveResourceAs later reads this path when no ResourceInfo
                // exists.
                control.IntendedResourcePath = (null == resourceInfo) ?
                        siteExplorer.CurrentFolder : resourceInfo.FolderName;

                if( null != siteExplorer )
                {
                    ResourceInfo selected = siteExplorer.SelectedResource;
                    if( null != selected )
                    {
                        control.SupportingResource = selected;
                    }
                }

                if (newResource)
                {
                    AddResourceControlToTabPages(control, resourceInfo, resourceType);
                }
                else
                {
                    control.ResourceInfo = resourceInfo;
                }
            }

            return control;
        }

        private void AddResourceControlToTabPages(ResourceControl newControl, 
            ResourceInfo resourceInfo, ResourceType resourceType)
        {
            // The editor is placed in the page before the page joins the tab control, because
            // tabControlEditors_ControlAdded reads the page's first child to hook ResourceChanged.
            // The tab icon index comes from the shared explorer image list.
            TabPage page = new TabPage();
            page.Controls.Add( newControl );
            newControl.Dock = DockStyle.Fill;
            tabControlEditors.TabPages.Add( page );
            tabControlEditors.SelectedTab = page;
            newControl.ResourceInfo = resourceInfo;
            page.ImageIndex = SiteExplorer.ImageIndexFromResourceType( resourceType, resourceInfo );
        }

        private ResourceControl FindResourceControl(ResourceInfo resourceInfo)
        {
            // Returns the first tab editor of the right class whose ResourceInfo has the same full
            // name. Unsaved editors have no ResourceInfo and never match; null means no tab has
            // the resource open.
            foreach( TabPage page in tabControlEditors.TabPages )
            {
                ResourceControl control = page.Controls[0] as ResourceControl;
                if( null != control )
                {
                    if( this.IsControlForResourceType( control, resourceInfo.ResourceType ) )
                    {
                        if( null != control.ResourceInfo && control.ResourceInfo.FullName == resourceInfo.FullName )
                        {
                            return control;
                        }
                    }
                }
            }
            return null;
        }

        private ResourceInfo[] GetOpenResourcesInFolder(string folderPath)
        {
            // Lists resources open in tabs whose full name lies under folderPath at any depth. The
            // trailing slash keeps a sibling such as "Data2/Roads" out when folderPath is "Data".
            System.Collections.Generic.List<ResourceInfo> list = new System.Collections.Generic.List<ResourceInfo>();

            foreach (TabPage page in tabControlEditors.TabPages)
            {
                ResourceControl control = page.Controls[0] as ResourceControl;
                if (control != null)
                {
                    string folderFullName = folderPath.EndsWith("/") ? folderPath : folderPath + "/";
                    if (control.ResourceInfo != null && control.ResourceInfo.FullName.StartsWith(folderFullName))
                    {
                        list.Add(control.ResourceInfo);
                    }
                }
            }

            return list.ToArray();
        }

        private ResourceInfo[] GetRecentResourcesInFolder(string folderPath)
        {
            // Applies the same prefix rule to the recent-resources list.
            System.Collections.Generic.List<ResourceInfo> list = new System.Collections.Generic.List<ResourceInfo>();

            for (int i = 0; i < recentResources.Count; ++i)
            {
                ResourceInfo resource = recentResources.GetRecentResourceAtIndex(i);

                // need to be careful: "FolderLibrary1_folder" starts with "FolderLibrary1"
                string folderFullName = folderPath.EndsWith("/") ? folderPath : folderPath + "/";

                if (resource.FullName.StartsWith(folderFullName))
                {
                    list.Add(resource);
                }
            }

            return list.ToArray();
        }

        private void CloseResourceControl(ResourceControl control)
        {
            // Focus moves to the explorer before the page goes away, so it is not left on a
            // removed control. Removing the page fires ControlRemoved, which unhooks
            // ResourceChanged, before the editor is closed and the page disposed. No save prompt
            // happens here.
            this.ActiveControl = siteExplorer;
            TabPage page = control.Parent as TabPage;
            tabControlEditors.TabPages.Remove( page );
            control.Close();
            page.Dispose();
        }

        /// <summary>
        /// Closes a set of tabs after offering to save modified editors. Returns true when the user
        /// cancelled, in which case nothing was closed. currentOnly picks the selected tab;
        /// otherwise a null indices picks every tab, and a non-null one picks the tabs at those
        /// positions. Editors needing a save go into one shared dialog: Cancel aborts, Yes saves
        /// the chosen ones and aborts if any Save As dialog is cancelled, and any other answer
        /// closes without saving. The start page closes only when includeStartPage is true.
        /// </summary>
        private bool SaveAndCloseTabs( bool currentOnly, int[] indices, bool includeStartPage )
        {
            //Prefetch list of controls since it is changed in saveResourcesForm.
            if (null == saveResourcesForm)
            {
                saveResourcesForm = new SaveResourcesForm();
            }

            ArrayList controls = new ArrayList();
            foreach( TabPage page in tabControlEditors.TabPages )
            {
                if( ( currentOnly && tabControlEditors.SelectedTab == page ) || ( !currentOnly && null == indices ) || ( !currentOnly && -1 != Array.IndexOf( indices, tabControlEditors.TabPages.IndexOf( page ) ) ) )
                {
                    if( page.Controls.Count > 0 )
                    {
                        controls.Add(page.Controls[0] as Control);
                    }
                }
            }

            foreach (Control control in controls)
            {
                ResourceControl resourceControl = control as ResourceControl;
                if (resourceControl != null && resourceControl.NeedsSave)
                {
                    saveResourcesForm.AddResourceControl(resourceControl);
                }
            }

            if ( saveResourcesForm.SelectedResourceControls.Count > 0)
            {
                bool cancel = false; 
                DialogResult result = this.saveResourcesForm.ShowDialog();
                if ( result == DialogResult.Cancel)
                {
                    cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    //The controls chosen to save
                    ICollection selectedControls = saveResourcesForm.SelectedResourceControls;
                    foreach (ResourceControl selectedControl in selectedControls)
                    {
                        if (this.SaveResource(selectedControl))
                        {
                            cancel = true;
                            break;
                        }
                    }
                }
                // The shared dialog is emptied on every path through the prompt, so the next call
                // starts with an empty list.
                saveResourcesForm.ClearResourceControls();

                if (cancel)
                {
                    return true;
                }
            }

            //Close the tabs that are supposed to be closed.
            foreach (Control control in controls)
            {
                if (control is ResourceControl)
                {
                    CloseResourceControl(control as ResourceControl);
                }
                else if (control is GettingStarted)
                {
                    if (includeStartPage)
                    {
                        CloseTab(control.Parent as TabPage);
                    }
                }
            }

            return false;
        }

        private void siteExplorer_FolderDeleted(object sender, FolderInfoEventArgs e)
        {
            // Treats each resource under the deleted folder as deleted by reusing
            // siteExplorer_ResourceDeleted, first for those open in tabs and then for those in the
            // recent list.
            ResourceInfo[] resources = GetOpenResourcesInFolder(e.OriginalFullName);

            foreach (ResourceInfo resource in resources)
            {
                siteExplorer_ResourceDeleted(sender, new ResourceInfoEventArgs(resource, resource.FullName));
            }

            resources = GetRecentResourcesInFolder(e.OriginalFullName);

            foreach (ResourceInfo resource in resources)
            {
                siteExplorer_ResourceDeleted(sender, new ResourceInfoEventArgs(resource, resource.FullName));
            }
        }

        private void siteExplorer_FolderRenamed(object sender, FolderInfoEventArgs e)
        {
            // Rebuilds each affected full name by replacing the old folder prefix with the new
            // folder and reports it as a rename. For example, with folder "Data", the name
            // "Data/Sub/Roads" becomes "Sub/Roads" once the prefix and its slash are skipped, and
            // ResourcePath.Combine then joins that to the new folder name. Open tabs are handled
            // first, then recent entries.
            ResourceInfo[] resources = GetOpenResourcesInFolder(e.OriginalFullName);

            foreach (ResourceInfo resource in resources)
            {
                string fullName = resource.FullName;
                string relativeName = fullName.Substring(e.OriginalFullName.Length + 1);
                string newFullName = ResourcePath.Combine(e.FolderInfo.FullName, relativeName);

                ResourceInfo newInfo = SiteConnection.NewResourceInfo(newFullName, resource.ResourceType);
                siteExplorer_ResourceRenamed(sender, new ResourceInfoEventArgs(newInfo, resource.FullName));
            }

            resources = GetRecentResourcesInFolder(e.OriginalFullName);

            foreach (ResourceInfo resource in resources)
            {
                string fullName = resource.FullName;
                string relativeName = fullName.Substring(e.OriginalFullName.Length + 1);
                string newFullName = ResourcePath.Combine(e.FolderInfo.FullName, relativeName);

                ResourceInfo newInfo = SiteConnection.NewResourceInfo(newFullName, resource.ResourceType);
                siteExplorer_ResourceRenamed(sender, new ResourceInfoEventArgs(newInfo, resource.FullName));
            }
        }

        private void siteExplorer_ResourceOpen(object sender, ResourceInfoEventArgs e)
        {
            OpenResource(e.ResourceInfo);
        }

        private void siteExplorer_PreCacheTilesConfigOpen(object sender, ResourceInfoEventArgs e)
        {
            // The flag must be set before OpenResource, which reads and clears it.
            openPreCacheTilesConfigNeeded = true;
            OpenResource(e.ResourceInfo);
        }

        private void siteExplorer_ResourceDeleted(object sender, ResourceInfoEventArgs e)
        {
            // Closes the deleted resource's tab without a save prompt and drops it from the recent
            // list. The previously selected tab is reselected afterwards if it still exists, since
            // removing a tab can move the selection.
            TabPage currentTab = tabControlEditors.SelectedTab;
            ResourceControl control = FindResourceControl(e.ResourceInfo);

            if (null != control)
            {
                CloseResourceControl(control);

                //Restore the tab that is currently selected.
                if (tabControlEditors.TabPages.Contains(currentTab))
                {
                    tabControlEditors.SelectedTab = currentTab;
                }
            }

            recentResources.RemoveFromRecentResources(e.ResourceInfo);
        }

        private void siteExplorer_ResourceRenamed(object sender, ResourceInfoEventArgs e)
        {
            // The editor is looked up by its old name, so an info for the original path is built
            // first. The recent list maps the old entry to the new one, and the open editor, if
            // any, is pointed at the new ResourceInfo.
            ResourceInfo oldInfo = SiteConnection.NewResourceInfo(e.OriginalFullName, e.ResourceInfo.ResourceType);
            ResourceControl control = FindResourceControl(oldInfo);

            recentResources.UpdateRecentResources(oldInfo, e.ResourceInfo);

            if (null != control)
            {
                control.ResourceInfo = e.ResourceInfo;
            }
        }

        private void siteExplorer_ResourcePublish(object sender, ResourceInfoEventArgs e)
        {
            PublishWMSWFS(e.ResourceInfo);
        }

        private void menuItemClose_Click(object sender, EventArgs e)
        {
            // If the selected tab is the "HTML Help Page", close the page.
            // Remember the following remark from MSDN doc.
            // "A tab page must have a parent control before it can be selected."
            TabPage selectedPage = tabControlEditors.SelectedTab;
            // Also wired to the tab control's close button. The start page is removed directly;
            // any other tab goes through SaveAndCloseTabs with a save prompt. A selected tab is
            // expected.
            if (selectedPage.Controls.Count > 0
                && selectedPage.Controls[0] is GettingStarted)
            {
                CloseTab(selectedPage);
            }
            else
            {
                SaveAndCloseTabs(true, null, true);
            }
        }

        private void CloseTab(TabPage page)
        {
            // Removes and disposes a page without a prompt and without calling Close on its
            // editor. A null page is ignored.
            if (null != page)
            {
                tabControlEditors.TabPages.Remove(page);
                page.Dispose();
            }
        }

        public void CloseTab(ResourceInfo resInfo)
        {
            // Public entry that closes every tab whose editor holds a resource with the same full
            // name, whatever the editor type, without a save prompt.
            foreach (TabPage page in tabControlEditors.TabPages)
            {
                ResourceControl control = page.Controls[0] as ResourceControl;

                if (null != control && null != control.ResourceInfo 
                    && control.ResourceInfo.FullName == resInfo.FullName)
                {
                    CloseTab(page);
                }
            }
        }

        private void menuItemCloseAllResources_Click(object sender, EventArgs e)
        {
            // Closes all tabs, start page included, behind one save prompt.
            SaveAndCloseTabs(false, null, true);
        }

        private void menuItemConnectToSite_Click(object sender, EventArgs e)
        {
            // An empty URL and user name leave the choice of site to the explorer.
            ConnectToSite( "", "" );
        }

        private string GetFilter(ResourceType resourceType)
        {
            // The filter's display name is the localized string keyed by "MisaLorStudio.Filter"
            // plus the enum name, e.g. "MisaLorStudio.FilterMapDefinition". OpenResourceDialogForm
            // turns it into a filter for that one type.
            string name = LocalizedStrings.GetString("MisaLorStudio.Filter" + resourceType.ToString());
            string filter = OpenResourceDialogForm.GetFilterString(name, new ResourceType[] { resourceType });
            return filter;
        }

        // Type-sensitive SaveAs
        private void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            TabPage page = tabControlEditors.SelectedTab;
            ResourceControl control = page.Controls[0] as ResourceControl;
            // ErrorDisplay tabs are skipped, as SaveResource also does.
            if (null != control && !(control is ErrorDisplay))
            {
                this.SaveResourceAs(control);
            }
        }

        private bool SaveResourceAs(ResourceControl resourceControl)
        {
            // Runs the shared open/save dialog in save mode for one editor and saves under the
            // chosen name, then adds it to the recent list and refreshes the explorer. Returns
            // true only when the dialog was cancelled; a save error is reported and gives false.
            OpenResourceDialogForm formSaveAs = openResourceDialogForm;

            //Set up intial folder
            string resFolder = null;
            // The starting folder is the resource's own folder, else the editor's intended folder.
            // When neither exists, the shared dialog keeps its previous InitialFolder and
            // resFolder falls back to the library root for naming.
            if (null != resourceControl.ResourceInfo)
            {
                resFolder = formSaveAs.InitialFolder = resourceControl.ResourceInfo.FolderName;
            }
            else if (null != resourceControl.IntendedResourcePath)
            {
                resFolder = formSaveAs.InitialFolder = resourceControl.IntendedResourcePath;
            }
            else
            {
                resFolder = ResourcePath.LibraryRoot;
            }

            // Set up Filters;
            try
            {
                formSaveAs.SaveAs = true;
                formSaveAs.Filter = GetFilter(resourceControl.ResourceType);
                formSaveAs.FilterIndex = 0;
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
            // Set resource name for SaveAs
            if (null != resourceControl.ResourceInfo)
            {
                formSaveAs.ResourceName = resourceControl.ResourceInfo.FullName;
            }
            else
            {
                // An unsaved editor proposes its tab title, without the modified marker, inside
                // the starting folder.
                TabPage page = resourceControl.Parent as TabPage;
                string name = page.Text.TrimEnd(new char[] { '*' }); //Workaround for bad cast from string ("Map*") to type 'string'.
                formSaveAs.ResourceName = ResourcePath.Combine(resFolder, name);
            }
            formSaveAs.ResourceType = resourceControl.ResourceType;

            // Set up OpenedResources;
            ArrayList resources = new ArrayList();
            foreach (TabPage page in tabControlEditors.TabPages)
            {
                ResourceControl control = page.Controls[0] as ResourceControl;
                if (null != control && null != control.ResourceInfo)
                {
                    resources.Add(control.ResourceInfo);
                }
            }
            ResourceInfo[] r = new ResourceInfo[resources.Count];
            resources.CopyTo(r);
            formSaveAs.OpenResources = r;

            DialogResult result = formSaveAs.ShowDialog();
            if (DialogResult.OK == result)
            {
                // A new ResourceInfo is built from the dialog's name and type, and Save writes the
                // editor's content under it.
                ResourceInfo resourceInfo = SiteConnection.NewResourceInfo(formSaveAs.ResourceName, formSaveAs.ResourceType);
                try
                {
                    resourceControl.Save(resourceInfo);
                    recentResources.AddToRecentResources(resourceInfo);
                    siteExplorer.RefreshTree();
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
            }
            return (DialogResult.Cancel == result);
        }

        private void menuItemSaveAll_Click(object sender, EventArgs e)
        { 
            // Saves every resource editor tab in order, whether changed or not. Unsaved ones get a
            // Save As dialog, and cancelling one stops the remaining saves.
            foreach (TabPage page in tabControlEditors.TabPages)
            {
                ResourceControl control = page.Controls[0] as ResourceControl;
                if ((null != control) && (SaveResource(control)))
                {
                    break;
                }
            }
        }

        private void menuItemMisaLorHelp_Click(object sender, EventArgs e)
        {
            // Opens the default topic of the user guide.
            Help.ShowHelp( this, HelpNamespace, HELPIDDEFAULT);
        }

        private void menuItemMisaLorWebsite_Click(object sender, System.EventArgs e)
        {
            LaunchUrl(LocalizedStrings.GetString("MisaLorStudio.MisaLorStudioUrl"));
        }

        private void menuItemHelpProgramming_Click(object sender, System.EventArgs e)
        {
            LaunchUrl("http://www.vendor.example/wikihelp-infrastructure-map-server");
        }

        private void menuItemProductWishes_Click(object sender, System.EventArgs e)
        {
            LaunchUrl(LocalizedStrings.GetString("MisaLorStudio.ProductWishesUrl"));
        }
        private void menuItemAboutMisaLorStudio_Click(object sender, EventArgs e)
        {
            // The About box is created on first use and kept for reuse until Dispose.
            if (null == aboutDialog)
            {
                aboutDialog = new AboutBox();
            }
            aboutDialog.ShowDialog();
        }

        private void menuItemSite_Click(object sender, EventArgs e)
        {
            // Text holds the site URI and Tag the user name, as set by UpdateRecentSitesUI.
            MenuItem item = sender as MenuItem;
            ConnectToSite( item.Text, item.Tag as string );
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            // Close raises Closing, where unsaved changes are offered for saving and the exit can
            // be cancelled.
            Close();
        }

        private void menuItemSave_Click(object sender, EventArgs e)
        {
            // Also called by the toolbar with null arguments. The start page is ignored, because
            // its control is not a ResourceControl.
            if( null == tabControlEditors.SelectedTab )
            {
                return;
            }

            Control control = tabControlEditors.SelectedTab.Controls[0];
            if( null == control )
            {
                return;
            }

            ResourceControl resourceControl = control as ResourceControl;
            if( null == resourceControl )
            {
                return;
            }

            SaveResource(resourceControl);
        }

        internal bool SaveResource(ResourceControl resourceControl)
        {
            // Shared save path for the menu, the toolbar, the windows dialog and the close
            // prompts. ErrorDisplay tabs are skipped, an editor without ResourceInfo goes through
            // Save As, and any other editor saves in place. The result is true only when the user
            // cancelled a Save As dialog, which callers use to stop a batch; errors are reported
            // and give false.
            if (resourceControl is ErrorDisplay)
            {
                return false;
            }
            bool cancelled = false;
            try
            {
                if (null == resourceControl.ResourceInfo)
                {
                    cancelled = SaveResourceAs(resourceControl);
                }
                else
                {
                    resourceControl.Save();
                }
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
            return cancelled;
        }

        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds one filter string from per-type filters joined by "|", starting with the
                // entry for (ResourceType)(-1), then opens the chosen resource if it exists on the
                // site. Symbol definitions are not among the listed types.
                OpenResourceDialogForm formOpen = openResourceDialogForm;

                StringBuilder filter = new StringBuilder();
                filter.Append( GetFilter( (ResourceType)(-1) ) + "|" );
                filter.Append( GetFilter( ResourceType.WebLayout ) + "|" );
                filter.Append( GetFilter( ResourceType.ApplicationDefinition ) + "|" );
                filter.Append( GetFilter( ResourceType.MapDefinition ) + "|" );
                filter.Append( GetFilter( ResourceType.LayerDefinition ) + "|" );
                filter.Append( GetFilter( ResourceType.FeatureSource ) + "|" );
                filter.Append( GetFilter( ResourceType.DrawingSource ) + "|" );
                filter.Append( GetFilter( ResourceType.SymbolLibrary ) + "|" );
                filter.Append( GetFilter( ResourceType.PrintLayout ) + "|" );
                filter.Append( GetFilter( ResourceType.WatermarkDefinition ) + "|" );
                filter.Append( GetFilter( ResourceType.LoadProcedure ) );
                formOpen.Filter = filter.ToString();
                

                formOpen.SaveAs = false;
                DialogResult result = formOpen.ShowDialog();
                if (DialogResult.OK == result)
                {
                    ResourceInfo resourceInfo = SiteConnection.NewResourceInfo(formOpen.ResourceName, formOpen.ResourceType);
                    // A name that does not exist on the site is silently ignored.
                    if (resourceInfo.Exists)
                    {
                        OpenResource(resourceInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void RefreshSiteExplorer(object sender, EventArgs e)
        {
            siteExplorer.RefreshTree();
        }

        private void SaveWindowSizeandPosition(bool closing, bool size)
        {
            // Position and size are stored only while the window is in its normal state, so the
            // remembered bounds are never those of a maximized or minimized window. The maximized
            // flag and the explorer width are written only on closing. Move passes size as false
            // to store the position alone.
            bool maximized = this.WindowState == FormWindowState.Maximized;
            if (closing)
            {
                Preference.AppMaximized.Value = maximized;
                Preference.SiteExplorer.Width.Value = siteExplorer.Width;
            }
            if (!maximized && this.WindowState != FormWindowState.Minimized)
            {
                Preference.AppLeft.Value = this.Location.X;
                Preference.AppTop.Value = this.Location.Y;
                if (size)
                {
                    Preference.AppWidth.Value = this.Size.Width;
                    Preference.AppHeight.Value = this.Size.Height;
                }
            }
        }

        private void MisaLorStudio_Closing(object sender, CancelEventArgs e)
        {
            // Offers to save and then closes every editor tab. If the user cancels, the close is
            // cancelled, but window and explorer preferences are still written and flushed to the
            // registry.
            bool cancel = SaveAndCloseTabs(false, null, false);

            // If we cancel the exit, exit.
            if (cancel)
            {
                e.Cancel = true;
            }

            // Save the window size and preference
            SaveWindowSizeandPosition(true, true);
            if (SiteConnection != null)
            {
                // Saved only while a site is connected; otherwise the stored value is kept.
                Preference.SiteExplorer.SortByType.Value = siteExplorer.SortByType;
            }

            RegistryBackingStore.GetInstance().Save(typeof(Preference));
        }

        private void menuItemNamedWindow_Click(object sender, EventArgs e)
        {
            // Items built by menuItemWindow_Click sit after Close All and its separator, so
            // subtracting two gives the index into RecentTabPages. The third item maps to
            // RecentTabPages[0].
            int index = menuItemWindow.MenuItems.IndexOf(sender as MenuItem) - 2;
            tabControlEditors.SelectedTab = tabControlEditors.RecentTabPages[index];
        }

        private void menuItemWindow_Click(object sender, EventArgs e)
        {
            // Rebuilds the Window menu each time it pops up: Close All, a separator, up to ten
            // recent tabs, then the Windows dialog item. The tabs are numbered &1 to &9 and 1&0,
            // so their accelerators run from 1 to 9 and 0. The selected tab is checked.
            menuItemWindow.MenuItems.Clear();
            menuItemWindow.MenuItems.Add(this.menuItemCloseAllResources);
            menuItemWindow.MenuItems.Add(this.menuItemSeparator5);

            int len = Math.Min(tabControlEditors.TabPages.Count, 10);
            for (int i = 0; i < len; ++i)
            {
                // The tenth item reads "10" with its accelerator on 0.
                string text = (i == 9) ? "1&0" : "&" + (i + 1).ToString();
                TabPage page = tabControlEditors.RecentTabPages[i];
                text = text + " " + page.Text;
                MenuItem item = new MenuItem(text, new EventHandler(menuItemNamedWindow_Click));
                item.Checked = page == tabControlEditors.SelectedTab;
                menuItemWindow.MenuItems.Add(item);
            }

            menuItemWindow.MenuItems.Add(this.menuItemWindows);
        }

        private void menuItemWindows_Click(object sender, System.EventArgs e)
        {
            // Yes selects the first highlighted row. The list rows are taken to be in tab order,
            // matching the positions passed to SaveAndCloseTabs.
            DialogResult result = windowsForm.ShowDialog();
			if (result == DialogResult.Yes)
			{
				tabControlEditors.SelectedIndex = windowsForm.ListView.SelectedIndices[0];
			}
        }

		private void windowsForm_CloseWindowsClicked(object sender, EventArgs e)
		{
			// Copied into an array because SaveAndCloseTabs matches the positions against tab
			// indices with Array.IndexOf. The start page may be closed as well.
			int[] selected = new int[windowsForm.ListView.SelectedIndices.Count];
			windowsForm.ListView.SelectedIndices.CopyTo(selected, 0);
			SaveAndCloseTabs(false, selected, true);
		}

		private void windowsForm_SaveClicked(object sender, EventArgs e)
		{
			// Saves each highlighted tab's editor and skips tabs without a resource editor.
			// Cancelling a Save As stops the loop.
			foreach (int index in windowsForm.ListView.SelectedIndices)
			{
				if (tabControlEditors.TabPages[index].Controls.Count > 0)
				{	
				    if (tabControlEditors.TabPages[index].Controls[0] is ResourceControl)
				    {
					    if (this.SaveResource(tabControlEditors.TabPages[index].Controls[0] as ResourceControl))
						{
							break;
						} 						
					}
				}
			}
		}

        private void tabControlEditors_ControlAdded( object sender, ControlEventArgs e )
        {
            // e.Control is the new TabPage, and its first child must already be in place, as
            // AddResourceControlToTabPages and ShowGettingStartedPage ensure. The editor's
            // ResourceChanged is hooked so edits set updateNeeded.
            updateNeeded = true;

            ResourceControl control = e.Control.Controls[0] as ResourceControl;
            if( null != control )
            {
                control.ResourceChanged += new EventHandler(ResourceControl_ResourceChanged);
            }
        }

        private void tabControlEditors_ControlRemoved( object sender, ControlEventArgs e )
        {
            // Counterpart of the hook in tabControlEditors_ControlAdded.
            updateNeeded = true;

            ResourceControl control = e.Control.Controls[0] as ResourceControl;
            if( null != control )
            {
                control.ResourceChanged -= new EventHandler(ResourceControl_ResourceChanged);
            }
        }

        private void ApplicationIdle( object sender, EventArgs e )
        {
            // Runs each time the message queue empties. The first pass connects with empty
            // credentials and refreshes recent sites. Every pass resets the status text, the
            // progress bar and loadBusy, refreshes states when updateNeeded is set, rebuilds the
            // title, and finishes any resource queued in openControl.
            if( !firstIdle )
            {
                firstIdle = true;
                ConnectToSite( "", "" );
                UpdateRecentSitesUI();
                updateNeeded = true;
            }
            statusBar1.Text = LocalizedStrings.GetString( "MisaLorStudio.Ready" );
            loadBusy = false;
            progressBar.Value = 0;
            ProgressBar.Visible = false;
            if( updateNeeded )
            {
                updateNeeded = false;
                UpdateEnabledState();
            }

            this.menuItemPackageSpatialData.Enabled = this.CanPackage();

            string title = LocalizedStrings.GetString("Studio.Title");
            // The title is "<title> - <explorer root text> - <user>" when the root text is
            // non-empty, with " - <tab text>" added when a tab is selected.
            title += (siteExplorer.RootNodeText == String.Empty || siteExplorer.RootNodeText == null) ? "" : " - " + siteExplorer.RootNodeText + " - " + siteExplorer.CurrentUserName;
            if (this.tabControlEditors.SelectedTab != null)
            {
                title += " - " + this.tabControlEditors.SelectedTab.Text;
            }
            this.Text = title;

            if( null != openControl )
            {
                try
                {
                    // The slow load happens here, outside the event that queued it, with the wait
                    // cursor and openingResource already set.
                    openControl.Open();
                    LoadProcedureEditor loadEditor = openControl as LoadProcedureEditor;
                    // for Load Procedure createfromsource editors
                    if (null==loadEditor || (null!=loadEditor && loadEditor.Model!=null))
                    {
                        // A load procedure editor that has no Model after Open gets no tab and is
                        // dropped. Every other editor is tabbed and recorded as recent.
                        AddResourceControlToTabPages(openControl, openControl.ResourceInfo, openControl.ResourceType);
                        recentResources.AddToRecentResources(openControl.ResourceInfo);
                    }
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
                finally
                {
                    // Cleared whether or not Open succeeded, so the busy cursor and the filter
                    // exemptions end and the next OpenResource can proceed.
                    openControl = null;
                    this.Cursor = Cursors.Arrow;
                    openingResource = false;

                    ReleaseCapture();
                }
            }
        }

        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                // While LooksBusy is true, only the Stop button acts and other clicks are ignored.
                // The view and publish buttons act on the current editor, which UpdateEnabledState
                // guarantees by disabling them when there is none.
                bool connected = (null != this.SiteConnection);
                ResourceControl control = null;
                if (connected)
                {
                    control = GetCurrentResourceControl();
                }
                if (!LooksBusy())
                {
                    if (e.Button == toolBarButtonNew)
                    {
                        menuItemNew_Click(null, EventArgs.Empty);
                    }
                    else if (e.Button == toolBarButtonOpen)
                    {
                        menuItemOpen_Click(null, EventArgs.Empty);
                    }
                    else if (e.Button == (ToolBarButton)toolBarButtonSave)
                    {
                        menuItemSave_Click(null, EventArgs.Empty);
                    }
                    else if (e.Button == toolBarButtonSaveAll)
                    {
                        menuItemSaveAll_Click(null, EventArgs.Empty);
                    }
                    else if (e.Button == toolBarButtonUndo)
                    {
                        Undo();
                    }
                    else if (e.Button == toolBarButtonRedo)
                    {
                        Redo();
                    }
                    else if (e.Button == toolBarButtonCopy)
                    {
                        DoCopy();
                    }
                    else if (e.Button == toolBarButtonCut)
                    {
                        DoCut();
                    }
                    else if (e.Button == toolBarButtonPaste)
                    {
                        DoPaste();
                    }
                    else if (e.Button == toolBarButtonSiteExplorer)
                    {
                        siteExplorer.Visible = !siteExplorer.Visible;
                    }
                    else if (e.Button == toolBarButtonPreview)
                    {
                        control.PanelViewMode = PanelViewMode.BottomOnly;
                    }
                    else if (e.Button == toolBarButtonEdit)
                    {
                        control.PanelViewMode = PanelViewMode.TopOnly;
                    }
                    else if (e.Button == toolBarButtonSplit)
                    {
                        control.PanelViewMode = PanelViewMode.Split;
                    }
                    else if (e.Button == toolBarButtonHelp)
                    {
                        Help.ShowHelp(this, HelpNamespace, HELPIDDEFAULT);
                    }
                    else if (e.Button == toolBarButtonPublish)
                    {
                        PublishWMSWFS(control.ResourceInfo);
                    }
                }
                else
                {
                    if (e.Button == toolBarButtonStop)
                    {
                        Stop();
                    }
                }
                // Any click schedules a refresh of enabled states on the next idle pass.
                updateNeeded = true;
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void DoCut()
        {
            // All four clipboard commands are passed to the static CutCopyPasteHandler with this
            // form as the sender.
            CutCopyPasteHandler.DoCutNeeded( this );
        }

        private void DoDelete()
        {
            CutCopyPasteHandler.DoDeleteNeeded( this );
        }

        private void DoCopy()
        {
            CutCopyPasteHandler.DoCopyNeeded( this );
        }

        private void DoPaste()
        {
            CutCopyPasteHandler.DoPasteNeeded( this );
        }

        private void menuItemEditCut_Click( object sender, EventArgs e )
        {
            DoCut();
        }

        private void menuItemEditCopy_Click( object sender, EventArgs e )
        {
            DoCopy();
        }

        private void menuItemEditPaste_Click( object sender, EventArgs e )
        {
            DoPaste();
        }

        private void menuItemEditDelete_Click( object sender, EventArgs e )
        {
            DoDelete();
        }

        private void siteExplorer_NodeSelected( object sender, EventArgs args )
        {
            updateNeeded = true;
        }

        private void menuItemOptions_Click(object sender, System.EventArgs e)
        {
            // The dialog is created once and reused. The delete-confirmation preference is read
            // again after it closes, since the dialog may have changed it.
            if (optionsDialogForm == null)
            {
                optionsDialogForm = new OptionsDialogForm();
            }
            optionsDialogForm.ShowDialog();
            siteExplorer.ShowConfirmationDialog = Preference.SiteExplorer.ConfirmResourceDelete.Value;
        }

        /// <summary>
        /// Fix the size and position of the window
        /// </summary>
        private void FixWindowSizeandPosition()
        {
            //
            // Since we don't have a session manager that holds state,
            // we save the state in the registry; get them out here
            // and set it back.
            //

            // Default the size and position
            int defaultWidth = 1024;
            // Restores the window bounds from preferences, where -1 means unset. The defaults are
            // 1024 by 768 at (100, 100). On primary screens 864 pixels tall or less the window
            // starts at (0, 0), and at 768 or less the default size is the working area. The
            // rectangle is then fitted to the screen it overlaps most.
            int defaultHeight = 768;
            int defaultLeft = 100;
            int defaultTop = 100;

            // If the screen resolution is 1152x864 or lower,
            // we start at the top left corner of the screen.
            if (Screen.PrimaryScreen.Bounds.Height <= 864)
            {
                // If the screen height is 768 or lower, the default
                // size is taken from the working area.
                if (Screen.PrimaryScreen.Bounds.Height <= 768)
                {
                    Rectangle rect = Screen.GetWorkingArea(this);
                    defaultWidth = rect.Width;
                    defaultHeight = rect.Height;
                }
                defaultLeft = 0;
                defaultTop = 0;
            }

            // Example: unset values on a screen 768 pixels tall with a working area of 1366 by 728
            // give the bounds (0, 0, 1366, 728).
            int left = (Preference.AppLeft.Value == -1) ? defaultLeft : Preference.AppLeft.Value;
            int top = (Preference.AppTop.Value == -1) ? defaultTop : Preference.AppTop.Value;
            int width = (Preference.AppWidth.Value == -1) ? defaultWidth : Preference.AppWidth.Value;
            int height = (Preference.AppHeight.Value == -1) ? defaultHeight : Preference.AppHeight.Value;

            // it's ok if the window is a bit off screen		
            Rectangle rcFormAppWin = new Rectangle(left, top, width, height);

            // Get the screen that it most likes resides on.
            Screen screen = Screen.PrimaryScreen;

            // Find the screen that has the most overlap
            // with the window rectangle.
            foreach (Screen testScreen in Screen.AllScreens)
            {
                // A screen replaces the current choice only when its overlap area is strictly
                // larger, so the primary screen wins ties.
                if (testScreen.Bounds.IntersectsWith(rcFormAppWin))
                {
                    Rectangle thisRect = Rectangle.Intersect(testScreen.Bounds, rcFormAppWin);
                    Rectangle mainRect = Rectangle.Intersect(screen.Bounds, rcFormAppWin);
                    if ((thisRect.Height * thisRect.Width) >
                        (mainRect.Height * mainRect.Width))
                    {
                        screen = testScreen;
                    }
                }
            }

            // Test primary
            Rectangle rcScreen = screen.Bounds;
            // The window is first shifted inside the screen, then shrunk if it is still too big.
            // For example, on a screen spanning x 0 to 1920, a window at x 1500 that is 1024 wide
            // moves to x 896.
            if (rcFormAppWin.Right > rcScreen.Right) rcFormAppWin.X = rcScreen.Right - rcFormAppWin.Width;
            if (rcFormAppWin.Left < rcScreen.Left) rcFormAppWin.X = rcScreen.Left;
            if (rcFormAppWin.Bottom > rcScreen.Bottom) rcFormAppWin.Y = rcScreen.Bottom - rcFormAppWin.Height;
            if (rcFormAppWin.Top < rcScreen.Top) rcFormAppWin.Y = rcScreen.Top;
            if (rcFormAppWin.Right > rcScreen.Right) rcFormAppWin.Width = rcScreen.Width;
            if (rcFormAppWin.Bottom > rcScreen.Bottom) rcFormAppWin.Height = rcScreen.Height;

            // Move and Resize handlers are detached so these programmatic changes are not written
            // back to preferences while the saved values are being applied.
            this.Move -= new EventHandler(MisaLorStudio_Move);
            this.Resize -= new EventHandler(MisaLorStudio_Resize);
            this.Size = new Size(rcFormAppWin.Width, rcFormAppWin.Height);
            this.Location = new Point(rcFormAppWin.Left, rcFormAppWin.Top);
            // Maximizing after setting Size and Location keeps those as the restore bounds.
            if (Preference.AppMaximized.Value == true)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            this.Move += new EventHandler(MisaLorStudio_Move);
            this.Resize += new EventHandler(MisaLorStudio_Resize);

            // Set the Site Explorer width - the height is fixed by design
            // If the width is less than the minimum, set it to default.
            int seWidth = Preference.SiteExplorer.Width.Value;
            // The explorer is at least as wide as its toolbar buttons. It falls back to 187 pixels
            // if the stored width would reach past the window's right edge.
            if (seWidth < siteExplorer.ToolBarButtonsWidth)
            {
                seWidth = siteExplorer.ToolBarButtonsWidth;
            }
            if ((siteExplorer.Left + seWidth) > rcFormAppWin.Right)
            {
                seWidth = 187;
            }
            siteExplorer.Width = seWidth;
        }

        private ResourceControl GetCurrentResourceControl()
        {
            // Returns the selected tab's editor, or null when no tab is selected or the tab holds
            // the start page.
            ResourceControl control = null;
            if (tabControlEditors != null && tabControlEditors.SelectedTab != null)
            {
                control = tabControlEditors.SelectedTab.Controls[0] as ResourceControl;
            }
            return control;
        }

        private void Undo()
        {
            // Acts only when the editor reports something undoable; an edit in progress is ended
            // before Undo is called.
            ResourceControl control = this.GetCurrentResourceControl();
            if (control != null && control.Undoable)
            {
                if (control.IsEditing())
                {
                    control.EndEditing();
                }

                control.Undo();
            }
        }

        private void menuItemEditUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void Redo()
        {
            // Passed straight to the editor, which decides whether anything can be redone.
            ResourceControl control = this.GetCurrentResourceControl();
            if (control != null)
            {
                control.Redo();
            }
        }
        private void menuItemEditRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void MisaLorStudio_Resize(object sender, EventArgs e)
        {
            // Ignored before Load; see firstTime.
            if (!firstTime) 
            {
                SaveWindowSizeandPosition(false, true);
            }
        }

        /// <summary>
        /// Publish a map or feature source as WMS or WFS.
        /// </summary>
        private void PublishWMSWFS(ResourceInfo resourceInfo)
        {
            // Determine the valid resource types of the feature source and map.
            TeltaTro teltaTro = resourceInfo as TeltaTro;
            
            // Runs the publish checks and dialog for a resource. A TeltaTro resource needs at
            // least one referenced resource and an empty NoPermissionResource, and its dialog is
            // shown only if IsCSConversionFail is false. A FeatureSourceInfo is refused for raster
            // providers, for a current user without read-write access, and when its connection
            // test throws. Any other resource type does nothing.
            if (null != teltaTro) // Map case
            {
                ResourceInfo[] layers = resourceInfo.GetReferencedResources();

                // Check if there are layers in the map
                // Return if there is no layer
                if (layers.Length == 0) 
                {
                    MessageBox.Show(LocalizedStrings.GetString("PublishServiceWMSNoLayerMsg"), LocalizedStrings.GetString("PublishServiceWMSNoLayerTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    return;
                }

                // Check if readonly permission
                STUDIOPUBLISH.PublishServiceWMSDialog dialog = new STUDIOPUBLISH.PublishServiceWMSDialog(teltaTro, siteExplorer);
                // Building the dialog fills NoPermissionResource and IsCSConversionFail, which are
                // checked before it is shown.
                if (!string.IsNullOrEmpty(dialog.NoPermissionResource))
                {
                    MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishService.NoPermissionResourceMsg"), dialog.NoPermissionResource), LocalizedStrings.GetString("PublishService.NoPermissionResourceTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!dialog.IsCSConversionFail)
                {
                    dialog.ShowDialog();
                }
            }
            else // feature source case
            {
                FeatureSourceInfo featureSourceInfo = resourceInfo as FeatureSourceInfo;
                if (null != featureSourceInfo)
                {
                    // Check provider type
                    if (featureSourceInfo.Icon == IconType.FeatureSourceRasterAtil 
                        || featureSourceInfo.Icon == IconType.FeatureSourceRasterGdal)
                    {
                        MessageBox.Show(LocalizedStrings.GetString("PublishServiceWFSRasterMsg"), LocalizedStrings.GetString("PublishServiceWFSRasterTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Check if readonly permission
                    bool enableInherit;
                    Permission[] permissions;
                    bool isWritePermission = true;
                    // The first permission whose user name matches the connected user decides. If
                    // none matches, the user is treated as having write access.
                    featureSourceInfo.GetSecurity(out enableInherit, out permissions);
                    foreach (Permission permission in permissions)
                    {
                        // Compare using name, because the objects would not match.
                        if (permission.User.Name == this.siteExplorer.SiteConnection.UserName)
                        {
                            isWritePermission = (permission.ResourceAccess == ResourceAccess.ReadWrite);
                            break;
                        }
                    }
                    if (!isWritePermission)
                    {
                        MessageBox.Show(string.Format(LocalizedStrings.GetString("PublishService.NoPermissionResourceMsg"), Environment.NewLine + featureSourceInfo.ToString()), LocalizedStrings.GetString("PublishService.NoPermissionResourceTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Check if feature source cannot be connected
                    try
                    {
                        featureSourceInfo.TestConnection();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(LocalizedStrings.GetString("PublishServiceWFSConnectFailMsg"), LocalizedStrings.GetString("PublishServiceWFSConnectFailTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    STUDIOPUBLISH.PublishServiceWFSDialog dialog = new STUDIOPUBLISH.PublishServiceWFSDialog(featureSourceInfo, siteExplorer);
                    dialog.ShowDialog();
                }
            }
        }

        private void MisaLorStudio_Move(object sender, EventArgs e)
        {
            // Move saves the position only; Resize saves the size as well.
            SaveWindowSizeandPosition(false, false);
        }

        private void MisaLorStudio_Load(object sender, EventArgs e)
        {
            // firstTime is cleared before the bounds are restored, but the restore step detaches
            // the Move and Resize handlers, so its own changes are not saved.
            firstTime = false;
            FixWindowSizeandPosition();
            siteExplorer.SortByType = Preference.SiteExplorer.SortByType.Value;
        }

        private void CutCopyPasteHandler_EditAvailabilityChange( object sender, EditAvailabilityEventArgs args )
        {
            // Applies the clipboard handler's availability directly to menu items and toolbar
            // buttons. Delete has no toolbar button.
            menuItemEditPaste.Enabled = toolBarButtonPaste.Enabled = args.Paste;
            menuItemEditCut.Enabled = toolBarButtonCut.Enabled = args.Cut;
            menuItemEditCopy.Enabled = toolBarButtonCopy.Enabled = args.Copy;
            menuItemEditDelete.Enabled = args.Delete;
        }

        private void menuItemDisconnectFromSite_Click(object sender, EventArgs e)
        {
            try
            {
                siteExplorer.DisconnectFromSite();
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void tabControlEditors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Focus moves into the new tab's first control, which for the start page is the
            // GettingStarted control. An empty selection is skipped.
            updateNeeded = true;
            if (null != tabControlEditors.SelectedTab && tabControlEditors.SelectedTab.Controls.Count > 0) //check for welcome page 
            {
                tabControlEditors.SelectedTab.Controls[0].Focus();
            }
        }

        private void menuItemNewFolder_Click(object sender, EventArgs e)
        {
            NewFolder();
        }

        private void menuItemNewLayer_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.LayerDefinition, TemplateType.None);
        }

        private void menuItemNewMap_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.MapDefinition, TemplateType.None);
        }

        private void menuItemNewSymbolLibrary_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.SymbolLibrary, TemplateType.None);
        }

        private void menuItemNewWebLayout_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.WebLayout, TemplateType.None);
        }

        private void menuItemNewApplicationDefinition_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.ApplicationDefinition, TemplateType.None);
        }

        private void menuItemNewPrintLayout_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.PrintLayout, TemplateType.None);
        }

        private void menuItemNewWatermark_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.WatermarkDefinition, TemplateType.None);
        }

        private void menuItemNewSpatialDataSource_Click(object sender, EventArgs e)
        {
            NewSpatialDataSource();
        }

        private void NewFolder()
        {
            try
            {
                siteExplorer.NewFolder();
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
        }

        private void NewResource(ResourceType resourceType, TemplateType resourceTemplateType)
        {
            // For a new resource, NewControlForNewResource has already added and selected its tab.
            // The template type is set before Open, so the editor opens with that template.
            ResourceControl control = NewControlForNewResource(resourceType);
            control.ResourceTemplateType = resourceTemplateType;
            if (null != control)
            {
                control.Open();
            }
        }

        internal void NewSpatialDataSource()
        {
            // The provider dialog is created on first use and disposed by ConnectToSite before
            // each connection. A null result after OK creates nothing.
            if (null == selectSpatialDataSourceDialog)
            {
                selectSpatialDataSourceDialog = new SelectSpatialDataSourceDialog();
            }
            if (DialogResult.OK == selectSpatialDataSourceDialog.ShowDialog())
            {
                string provider = selectSpatialDataSourceDialog.Result;
                if (provider != null)
                {
                    NewFeatureSource(provider);
                }
            }
        }

        private void NewFeatureSource(string provider)
        {
            // The tab icon is derived from the provider name, and the editor is set up for that
            // provider.
            ResourceControl control = NewControlForNewResource(ResourceType.FeatureSource);
            IconType icon = FeatureSourceInfo.ProviderNameToIcon(provider);
            (control.Parent as TabPage).ImageIndex = SiteExplorer.ImageIndexFromIconType(icon);
            FeatureSourceEditor featureEditor = control as FeatureSourceEditor;
            if (null != featureEditor)
            {
                featureEditor.InstantiateForProvider(provider);
            }
        }

        private void menuItemNewLoadedSource_Click(object sender, EventArgs e)
        {
            NewLoadProcedure();
        }

        /// <summary>
        /// Respond to site manager busy flag change and update
        /// the UI like progress indicator and mouse cursor.
        /// </summary>
        private void SiteManagerBusyChangedHandler(object sender, EventArgs e)
        {
            // On busy, remembers the cursor, shows the wait cursor and the progress bar, and pumps
            // messages once so they paint. On idle, restores the cursor and hides the bar. The bar
            // is reset to zero either way.
            if (SiteConnection.Busy)
            {
                cursorOnSiteManagerBusy = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                ProgressBar.Visible = true;
                if (!IsWPFWindowOpened)
                {
                    Application.DoEvents();
                }
            }
            else
            {
                this.Cursor = cursorOnSiteManagerBusy;
                ProgressBar.Visible = false;
            }

            progressBar.Value = 0;
        }

        /// <summary>
        /// Handler upading progress on site manager's progress
        /// event. 
        /// </summary>
        private void SiteManagerProgressUpdateHandler(object sender, ProgressEventArgs e)
        {
            // Shows the communicating status and the estimated percentage, which must lie within
            // the bar's range. It then pumps messages so both repaint during the request.
            statusBar1.Text = LocalizedStrings.GetString( "MisaLorStudio.Communicating" );
            statusBar1.Refresh();
            progressBar.Value = e.EstimatedPercentComplete;
            progressBar.Refresh();
            if (!IsWPFWindowOpened)
            {
                Application.DoEvents();
            }
        }
        

        /// <summary>
        /// Advances the progress bar by ten percent, wrapping
        /// around when it is full.
        /// </summary>
        private void IncrementProgressBar()
        {
            // Steps by a tenth of Maximum and wraps from full back to one step. With Maximum 100
            // the values run 10, 20, … 100, 10. With 95 the step is 9, so 90 goes to 95 and 95
            // goes back to 9.
            int tenPercent = progressBar.Maximum / 10;
            progressBar.Value = (progressBar.Value==progressBar.Maximum)
                ? tenPercent
                : Math.Min(progressBar.Value + tenPercent, progressBar.Maximum);

            progressBar.Refresh();
        }

        private void ResourceControl_ResourceChanged( object source, EventArgs args )
        {
            // Any change inside an editor schedules a refresh of Save, Undo and the other states.
            updateNeeded = true;
        }

        /// <summary>
        /// Returns whether the current open resource can
        /// build a package.
        /// </summary>
        /// <returns></returns>
        private bool CanPackage()
        {
            // True when the selected tab's first control implements IPackagingStrategy and reports
            // that it can build a package. A selected tab is needed whenever any tab exists.
            if (tabControlEditors.TabPages.Count > 0)
            {
                TabPage page = tabControlEditors.SelectedTab;
                IPackagingStrategy strategy = page.Controls[0] as IPackagingStrategy;

                if (strategy != null)
                {
                    return strategy.CanBuildPackage;
                }
            }
            return false;
        }

        private void menuItemPackageSpatialData_Click(object sender, EventArgs e)
        {
            TabPage page = tabControlEditors.SelectedTab;
            // The default file name is the tab title without '*' plus ".mgp", so "Parcels*"
            // becomes "Parcels.mgp". The item is enabled only through CanPackage, so the editor
            // implements IPackagingStrategy here.
            ResourceControl control = page.Controls[0] as ResourceControl;

            // Strip out the "*" representing modified
            string file = page.Text.Replace("*", "");
            savePackageAsFileDialog.FileName = file + ".mgp";

            if (savePackageAsFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    IPackagingStrategy strategy = control as IPackagingStrategy;
                    strategy.BuildPackage(savePackageAsFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    SiteExplorer.HandleError(this, ex);
                }
            }
        }

        private void menuItemFile_Popup(object sender, EventArgs e)
        {
            // Refreshes the package item and puts the resource's name into Save and Save As just
            // before the menu shows.
            menuItemPackageSpatialData.Enabled = CanPackage();

            bool connected = (null != this.SiteConnection);
            ResourceControl control = connected ? GetCurrentResourceControl() : null;

            if( null != control && null != control.ResourceInfo )
            {
                menuItemSave.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.SaveResource" ), control.ResourceInfo.Name );
                menuItemSaveAs.Text = string.Format( LocalizedStrings.GetString( "MisaLorStudio.SaveResourceAs" ), control.ResourceInfo.Name );
            }
            else
            {
                menuItemSave.Text = LocalizedStrings.GetString( "MisaLorStudio.Save" );
                menuItemSaveAs.Text = LocalizedStrings.GetString( "MisaLorStudio.SaveAs" );
            }
        }

        private void MisaLorStudio_SystemColorsChanged(object sender, EventArgs e)
        {
            Autodesk.Gis.Forms.Utilities.RegenerateColors();
        }

        private void menuItemHelpShowStartPage_Click(object sender, EventArgs e)
        {
            ShowGettingStartedPage();
        }

        private void menuItemPreviewMode_Click(object sender, EventArgs e)
        {
            // The view-mode items are enabled only when an editor is selected, so control is not
            // null here.
            ResourceControl control = this.GetCurrentResourceControl();
            control.PanelViewMode = PanelViewMode.BottomOnly;
            updateNeeded = true;
        }

        private void menuItemEditMode_Click(object sender, EventArgs e)
        {
            ResourceControl control = this.GetCurrentResourceControl();
            control.PanelViewMode = PanelViewMode.TopOnly;
            updateNeeded = true;
        }

        private void menuItemSplitScreenMode_Click(object sender, EventArgs e)
        {
            ResourceControl control = this.GetCurrentResourceControl();
            control.PanelViewMode = PanelViewMode.Split;
            updateNeeded = true;
        }

        private void menuItemSiteExplorer_Click(object sender, EventArgs e)
        {
            siteExplorer.Visible = !siteExplorer.Visible;
            updateNeeded = true;
        }

        private void menuItemContextNewFolder_Click(object sender, EventArgs e)
        {
            NewFolder();
        }

        private void menuItemContextNewSpatial_Click(object sender, EventArgs e)
        {
            NewSpatialDataSource();
        }

        private void menuItemContextNewLayer_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.LayerDefinition, TemplateType.None);
        }

        private void menuItemContextNewMap_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.MapDefinition, TemplateType.None);
        }

        private void menuItemContextNewWebLayout_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.WebLayout, TemplateType.None);
        }

        private void menuItemContextNewApplicationDefinition_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.ApplicationDefinition, TemplateType.None);
        }

        private void menuItemContextNewPrintLayout_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.PrintLayout, TemplateType.None);
        }

        private void menuItemContextNewSymbolLibrary_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.SymbolLibrary, TemplateType.None);
        }

        private void menuItemContextNewWatermark_Click(object sender, EventArgs e)
        {
            NewResource(ResourceType.WatermarkDefinition, TemplateType.None);
        }

        private void menuItemNew_Click(object sender, EventArgs e)
        {
            // Shows the New drop-down just below the toolbar New button. The toolbar handler calls
            // this with null arguments.
            this.contextMenuNew.Show(this, new System.Drawing.Point(this.toolBarButtonNew.Rectangle.Left, this.toolBarButtonNew.Rectangle.Bottom));
        }

        public bool PreFilterMessage(ref Message m)
        {
            // Returning true discards the message. While busy, it drops Win32 messages from 0x00FF
            // up to but not including 0x0400 (WM_USER), a range that holds keyboard, mouse and
            // command messages, so clicks and keys are lost. Three kinds pass anyway: the timer
            // message, anything addressed to the toolbar, and mouse moves and left-button releases
            // while a resource is opening. When not busy, nothing is filtered.
            bool busy = LooksBusy();
            bool rc = busy && m.Msg >= 0x00FF && m.Msg < 0x0400
                && (!openingResource || (m.Msg!=0x0200 && m.Msg!=0x0202)) // mouse move and left button up
                && m.Msg!=0x0113 // timer
                && m.HWnd!=toolBar1.Handle; // toolbar button with Stop label
            return rc;
        }

        private bool LooksBusy()
        {
            // True while the connection reports a request in progress or while loadBusy is set.
            return ( null != SiteConnection && SiteConnection.Busy ) || loadBusy;
        }

        private void Stop()
        {
            // Cancels the connection's current request and, if the selected tab is a symbol
            // library editor, its own load as well. Expects a selected tab.
            if( null != SiteConnection )
            {
                SiteConnection.CancelRequest();
            }

            TabPage page = tabControlEditors.SelectedTab;
            SymbolLibraryEditor.SymbolLibraryEditor sle = page.Controls[0] as SymbolLibraryEditor.SymbolLibraryEditor;
            if( null != sle )
            {
                sle.CancelLoad();
            }
        }

        private void toolBar1_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape on the toolbar acts like Stop while busy; the message filter lets toolbar
            // messages through.
            if( LooksBusy() && e.KeyCode == Keys.Escape )
            {
                Stop();
            }
        }

        public StatusBar StatusBar
        {
            get { return statusBar1; }
        }

        internal ProgressBar ProgressBar
        {
            get { return progressBar; }
        }

        private void siteExplorer_FilesReceived( object sender, FilesReceivedEventArgs e )
        {
            // Files dropped on the explorer become load procedures, as if they had been chosen in
            // the New Load Procedure dialog.
            this.CreateLoadProcedures( e.FilePaths );
        }
        
        private void menuItemProcedureToLoadData_Click( object sender, EventArgs e )
        {
            this.NewLoadProcedure();
        }

        internal void NewLoadProcedure()
        {
            // The DWG-capable filter is offered only when the FileType.Dwg type is supported,
            // matching the check in CreateLoadProcedures.
            openFileDialogNewLoadProcedure.Filter = LoadProcedureSerializer.IsSupportedType(FileType.Dwg) == true
                                                        ? LocalizedStrings.GetString("MisaLorStudio.FilterLoadProcedureFileWithDwg")
                                                        : LocalizedStrings.GetString("MisaLorStudio.FilterLoadProcedureFileWithoutDwg");

            // Several files may be chosen; CreateLoadProcedures sorts them by type.
            if( DialogResult.OK == openFileDialogNewLoadProcedure.ShowDialog() )
            {
                this.CreateLoadProcedures( openFileDialogNewLoadProcedure.FileNames );
            }
        }

        internal void CreateLoadProcedures( string[] fileNames )
        {
            // Sorts the paths into six groups by extension, ignoring case, and opens one new
            // load-procedure tab per non-empty group. The order is shape, SDF, SQLite, DWF,
            // DWG/DXF, then raster, and files with other extensions are ignored. Example: a.shp,
            // B.SHP, c.tif and d.txt give two tabs, a shape one with two files and a raster one
            // with c.tif.
            ArrayList shapeFiles = new ArrayList();
            ArrayList sdfFiles = new ArrayList();
            ArrayList sqliteFiles = new ArrayList();
            ArrayList dwfFiles = new ArrayList();
            ArrayList dwgFiles = new ArrayList();
            ArrayList rasterFiles = new ArrayList();

            //Split the files out by type
            for( int i = 0; i < fileNames.Length; i++ )
            {
                string fileName = fileNames[i];
                // Invariant upper-casing keeps the extension checks independent of the current
                // culture.
                string upperCaseFileName = fileName.ToUpper( CultureInfo.InvariantCulture );

                if( upperCaseFileName.EndsWith( ".SHP" ) )
                {
                    shapeFiles.Add( fileName );
                }
                else if( upperCaseFileName.EndsWith( ".SDF" ) )
                {
                    sdfFiles.Add( fileName );
                }
                else if( upperCaseFileName.EndsWith( ".SQLITE" ) )
                {
                    sqliteFiles.Add( fileName );
                }
                else if( upperCaseFileName.EndsWith( ".DWF" ) )
                {
                    dwfFiles.Add( fileName );
                }
                else if( upperCaseFileName.EndsWith( ".DWG" ) || upperCaseFileName.EndsWith( ".DXF" ) )
                {
                    dwgFiles.Add( fileName );
                }
                else if (upperCaseFileName.EndsWith(".TIF") || upperCaseFileName.EndsWith(".ECW")
                    || upperCaseFileName.EndsWith(".SID") || upperCaseFileName.EndsWith(".BMP") || upperCaseFileName.EndsWith(".CAL")
                    || upperCaseFileName.EndsWith(".JPG") || upperCaseFileName.EndsWith(".PNG") || upperCaseFileName.EndsWith(".TGA"))
                {
                    rasterFiles.Add( fileName );
                }
            }

            // DWG and DXF files are dropped when the serializer does not support the FileType.Dwg
            // type.
            if( dwgFiles.Count > 0 && !LoadProcedureSerializer.IsSupportedType( FileType.Dwg ) )
            {
                dwgFiles.Clear();
            }

            ArrayList[] types = { shapeFiles, sdfFiles, sqliteFiles, dwfFiles, dwgFiles, rasterFiles };

            foreach( ArrayList list in types )
            {
                if( list.Count > 0 )
                {
                    ResourceControl control = this.NewControlForNewResource( ResourceType.LoadProcedure );

                    LoadProcedureEditor editor = control as LoadProcedureEditor;
                    if( null != editor )
                    {
                        // Each editor targets the explorer's current folder, and its tab icon
                        // shows whether its files are raster.
                        editor.InstantiateForFiles( list );
                        editor.Model.RootPath = siteExplorer.CurrentFolder;

                        IconType iconType = editor.IsRaster ? IconType.LoadProcedureRaster : IconType.LoadProcedure;
                        (control.Parent as TabPage).ImageIndex = SiteExplorer.ImageIndexFromIconType(iconType);
                    }
                }
            }
        }

        public void LaunchUrl( string url )
        {
            try
            {
                // Process.Start with a URL opens it through the shell, normally in the default
                // browser.
                System.Diagnostics.Process.Start( url );
            }
            catch( System.Exception )
            {
                // if launching fails, do nothing.
            }
        }

        private void menuItemSiteAdministration_Click(object sender, EventArgs e)
        {
            this.LaunchUrl( UriSiteAdmin );
        }

        public void RefreshSiteExplorerTree()
        {
            siteExplorer.RefreshTree();
        }

        public string GetSiteExplorerRootNodeText()
        {
            return siteExplorer.RootNodeText;
        }

        private void toolBar1_MouseHover(object sender, EventArgs e)
        {
            // The undo, redo and save tooltips are refreshed on hover, so they name the current
            // resource.
            bool connected = (null != this.SiteConnection);
            ResourceControl control = connected ? GetCurrentResourceControl() : null;
            UpdateUndoAndRedoEnabledState(control);

            if( null != control && null != control.ResourceInfo )
            {
                this.toolBarButtonSave.ToolTipText = string.Format( LocalizedStrings.GetString( "MisaLorStudio.SaveResource" ), control.ResourceInfo.Name ) + " " + LocalizedStrings.GetString("MisaLorStudio.SaveShortcut");
            }
            else
            {
                this.toolBarButtonSave.ToolTipText = LocalizedStrings.GetString( "MisaLorStudio.Save" ) + " " + LocalizedStrings.GetString("MisaLorStudio.SaveShortcut");
            }
        }

        private void menuItemSaveAsXml_Click(object sender, EventArgs e)
        {
            // Suggests "<tab title without '*'>.<ResourceType>.xml" as the file name, so "Roads*"
            // for a layer gives "Roads.LayerDefinition.xml", then lets the editor write its XML
            // there. The item is enabled only when the editor supports this, so a current editor
            // exists.
            ResourceControl control = this.GetCurrentResourceControl();
            TabPage page = tabControlEditors.SelectedTab;
            saveFileDialogSaveAsXml.FileName = page.Text.Replace("*", "") + "." + control.ResourceType.ToString() + ".xml";

            if (this.saveFileDialogSaveAsXml.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    control.SaveAsXmlFile(saveFileDialogSaveAsXml.FileName);
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
            }
        }

        private string GetDroppableFileExtensions()
        {
            // Builds a semicolon-separated pattern list with one "*.<lower-case enum name>" for
            // each FileType the serializer supports. If Dwg is supported and is not the first
            // value, ";*.dwg" is added.
            Array fileTypes = System.Enum.GetValues(typeof(FileType));
            StringBuilder filterBuilder = new StringBuilder(fileTypes.Length);
            for (int i = 0; i < fileTypes.Length; i++)
            {
                if (LoadProcedureSerializer.IsSupportedType((FileType)fileTypes.GetValue(i)))
                {
                    if (i != 0)
                    {
                        filterBuilder.Append(";");
                    }
                    filterBuilder.Append("*.");
                    filterBuilder.Append(fileTypes.GetValue(i).ToString().ToLower(CultureInfo.InvariantCulture));
                }
            }

            return filterBuilder.ToString();
        }

        private void contextMenuNew_Popup(object sender, EventArgs e)
        {
            // Refreshes enabled states so the drop-down matches the connection before it shows.
            UpdateEnabledState();
        }

        internal static bool IsConnectedToPre2008Server()
        {
            bool rslt = false;
            Autodesk.MisaLor.Studio.Site.SiteConnection fdoConn = MisaLorStudio.GetInstance().SiteConnection;
            if (null != fdoConn)
            {
                try
                {
                    //example return mapAgent version:
                    // "1.2.887.0",
                    //i.e <major>.<minor>.<build>.<revision>
                    string version = fdoConn.GetSiteVersion();
                    string[] tokens = version.Split(new Char[] { '.' });
                    if (tokens.Length == 4)
                    {
                        int[] ver = new int[tokens.Length];
                        for (int cnt = 0; cnt < ver.Length; cnt++)
                        {
                            ver[cnt] = int.Parse(tokens[cnt]);
                        }

                        // A major version of 2 or higher gives at least 2.0 and so never counts as
                        // old.
                        double value = (double)ver[0] * 1.0 + (double)ver[1] * 0.1;

                        rslt = value < 1.2;
                    }
                }
                catch
                { }
            }

            return rslt;
        }
       
        public bool SaveFeatureSource(Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.FeatureSourceEditor featureSourceEditor)
        {
            // The result is true when the user cancelled a Save As.
            return this.SaveResource(featureSourceEditor);
        }

        public static bool CheckGridLayerCoordSys(string mapCSWkt, MdfBaseMapLayer mapLayer)
        {
            // For one base-map layer, compares a raster layer's coordinate system with the map's
            // and, on a mismatch, shows the warning and returns true. Non-raster layers, matching
            // systems and any exception return false with no message.
            bool stoppedOperation = false;

            try
            {
                Autodesk.Gis.CoordinateSystems.MapCoordinateSystem mapCS = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(mapCSWkt);
                System.Collections.ArrayList rasterCSMessages = new System.Collections.ArrayList();

                // check the coordinate system of the grid layer
                MdfBox2D layerExtents = new MdfBox2D(0.0, 0.0, 0.0, 0.0);
                string layerCSWkt;
                bool isRasterLayer = false;
                // GetLayerInfo supplies the layer's coordinate-system text and whether the layer
                // is raster.
                LayerEditor.LayerEditor.GetLayerInfo(mapLayer.LayerResourceID, out layerExtents, out layerCSWkt, out isRasterLayer);

                if( isRasterLayer )
                {
                    Autodesk.Gis.CoordinateSystems.MapCoordinateSystem layerCS = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem( layerCSWkt );
                    if( !mapCS.IsSameAs( layerCS ) )
                    {
                        // add the name of this raster layer to the raster list
                        string numberMessageFormat = LocalizedStrings.GetString( "MisaLorStudio.RasterReprojectionUnmatchedCSRasterCS" );
                        string layerName = mapLayer.Name;
                        string layerCode = ((layerCS != null) ? layerCS.Code : LocalizedStrings.GetString("MisaLorStudio.UnknownCSCode"));
                        string numberMessage = string.Format(numberMessageFormat, layerName, layerCode);
                        rasterCSMessages.Add(numberMessage);

                        // display message
                        string mapCode = (mapCS != null) ? mapCS.Code : LocalizedStrings.GetString("MisaLorStudio.UnknownCSCode");
                        stoppedOperation = DisplayRasterReprojectionUnmatchedCSMessage(mapCode, rasterCSMessages);
                    }
                }
            }
            catch (Exception)
            {
            }

            return stoppedOperation;
        }

        public static bool CheckGridLayerCoordSys(string mapCSWkt, MdfMapLayerCollection layers)
        {
            // Checks every layer, collects one line per raster layer whose coordinate system
            // differs from the map's, and shows them all in one warning; returns true only if that
            // warning appeared. Any exception, even on a single layer, abandons the check and
            // returns false.
            bool stoppedOperation = false;

            try
            {
                Autodesk.Gis.CoordinateSystems.MapCoordinateSystem mapCS = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(mapCSWkt);
                System.Collections.ArrayList rasterCSMessages = new System.Collections.ArrayList();

                // check the coordinate system of all grid layers
                string numberMessageFormat = LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSRasterCS");
                foreach (MdfMapLayer layer in layers)
                {
                    MdfBox2D layerExtents = new MdfBox2D(0.0, 0.0, 0.0, 0.0);
                    bool isRasterLayer = false;
                    string layerCSWkt;
                    LayerEditor.LayerEditor.GetLayerInfo(layer.LayerResourceID, out layerExtents, out layerCSWkt, out isRasterLayer);

                    if (isRasterLayer)
                    {
                        Autodesk.Gis.CoordinateSystems.MapCoordinateSystem layerCS = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem( layerCSWkt );

                        if (!mapCS.IsSameAs(layerCS))
                        {
                            // add the name of this raster layer to the raster list
                            string layerName = layer.Name;
                            string layerCode = ((layerCS != null) ? layerCS.Code : LocalizedStrings.GetString("MisaLorStudio.UnknownCSCode"));
                            string numberMessage = string.Format(numberMessageFormat, layerName, layerCode);
                            rasterCSMessages.Add(numberMessage);
                        }
                    }
                }

                // display message
                string mapCode = (mapCS != null) ? mapCS.Code : LocalizedStrings.GetString("MisaLorStudio.UnknownCSCode");
                stoppedOperation = DisplayRasterReprojectionUnmatchedCSMessage(mapCode, rasterCSMessages);
            }
            catch (Exception)
            {
            }

            return stoppedOperation;
        }

        private static bool DisplayRasterReprojectionUnmatchedCSMessage(string mapCSCode, System.Collections.ArrayList rasterCSMessages)
        {
            // Builds and shows the warning when there is at least one line: an introduction, the
            // map's code, up to MaxRasterReprojectionUnmatchedCSRasterMessages layer lines and a
            // closing note. With 25 lines, the first 20 are listed and one ellipsis line stands
            // for the rest; exactly 20 gives no ellipsis. Returns true when the warning was shown,
            // which reflects the warning rather than any choice by the user.
            bool stoppedOperation = false;

            if (0 < rasterCSMessages.Count)
            {
                // Display the warning anyway
                string caption = LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSCaption");
                string message = LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSMessage1");

                string mapCSCodeMessageFormat = LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSMapCS");
                string mapCSCodeMessage = string.Format(mapCSCodeMessageFormat, mapCSCode);
                message = message + "\n\n" + mapCSCodeMessage;

                int counter = 0;
                foreach(string numberMessage in rasterCSMessages)
                {
                    if( counter++ < MaxRasterReprojectionUnmatchedCSRasterMessages )
                    {
                        message = message + "\n" + numberMessage;
                    }
                    else
                    {
                        message = message + "\n" + LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSEllipses");
                        break;
                    }
                }
                message = message + "\n\n" + LocalizedStrings.GetString("MisaLorStudio.RasterReprojectionUnmatchedCSMessage2");

                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                stoppedOperation = true;
            }

            return stoppedOperation;
        }

        #region Subscription Center

        private void menuItemSubscriptionCenter_Click(object sender, EventArgs e)
        {
            string url = LocalizedStrings.GetString("MisaLorStudio.SubscriptionCenter");
            LaunchUrl(url);
        }

        #endregion Subscription Center

        #region Publish As WMS/WFS

        // Menu Publish As WMS/WFS
        private void menuItemPublish_Click(object sender, EventArgs e)
        {
            // Enabled only for a saved map or feature source in the current tab, so control and
            // its ResourceInfo exist here.
            bool connected = (null != this.SiteConnection);
            ResourceControl control = connected ? GetCurrentResourceControl() : null;

            PublishWMSWFS(control.ResourceInfo);
        }

        #endregion Publish As WMS/WFS

        #region SymbolDefinitionMenuHandlers

        private void menuItemNewVectorSymbol_Click(object sender, EventArgs e)
        {
            // The menu and drop-down handlers differ only in where they are wired; each pairs
            // SymbolDefinition with one template type.
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.VectorSymbol);
        }

        private void menuItemNewFontSymbol_Click(object sender, EventArgs e)
        {
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.FontSymbol);
        }

        private void menuItemNewRasterSymbol_Click(object sender, EventArgs e)
        {
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.RasterSymbol);
        }

        private void menuItemContextNewVectorSymbol_Click(object sender, EventArgs e)
        {
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.VectorSymbol);
        }

        private void menuItemContextNewFontSymbol_Click(object sender, EventArgs e)
        {
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.FontSymbol);
        }

        private void menuItemContextNewRasterSymbol_Click(object sender, EventArgs e)
        {
            this.NewResource(ResourceType.SymbolDefinition, TemplateType.RasterSymbol);
        }

        #endregion

    }
}
