/*
 * Opens one workspace document by name and carries what the document needs while it is open.
 * Connect finds the system document with that name, opens its connection and sets up the
 * connection tools, settings and map logic. Init then loads feature rules, takes the matching
 * plug-ins out of the application's list, builds the Document context menu and the main toolbars,
 * and reads the user-group filters of the toolbars, raising PreLoad, InitMenus, InitToolBars and
 * Load along the way. Show puts the document in the desktop client or refreshes the web client.
 * Close undoes these steps in reverse. Dialogs, the desktop and web views, the security log and
 * the report engine are created on first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.TbpReader;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The document of an open workspace: its connection, plug-ins, dialogs, menus and toolbars.
    /// <see cref="DocumentsImplementation"/> creates it and calls Init (or InitSimple), Show and Close.
    /// </summary>
    public class DocumentImplementation : Document
    {
        private readonly Documents mDocuments;
        /// <summary>
        /// Set by Connect to the trimmed, upper-cased name on every call.
        /// </summary>
        private string mName = "";
        /// <summary>
        /// The system document's ID as text; set only once its connection has opened.
        /// </summary>
        private string mId = "";
        /// <summary>
        /// True only between the end of a successful Init and Close.
        /// </summary>
        private bool mIsInitialized;
        /// <summary>
        /// Null until Connect succeeds. Connect returns at once while this is set, so a second Init
        /// or InitSimple reuses it. Close disposes it and sets it back to null.
        /// </summary>
        private TBConnection mConnection;
        private ConnectionTools mConnectionTools;
        private Autodesk.Map.IM.Settings.Database mSettings;
        private Autodesk.Map.IM.Map.MapLogic mMap;
        private DocumentDesktop mDesktop;
        private DocumentWeb mWeb;
        private Dialogs mDialogs;
        private DocumentManager mDocumentManager;
        private SecurityLog mSecurityLog;
        private ReportEngineTB mReportEngine;
        private readonly PlugIns mPlugIns;
        private readonly PlugIns mOptionPlugIns;
        private readonly PlugIns mAdminPagePlugIns;
        private readonly Menus mContextMenus;
        private readonly ToolBars mToolBars = new ToolBars(false);
        private readonly Commands mCommands = new Commands();
        /// <summary>
        /// Forms the document keeps open. CloseForms closes those that are WinForms forms and then
        /// empties the table.
        /// </summary>
        private readonly Hashtable mForms = new Hashtable();
        /// <summary>
        /// The filter tables below are replaced as a whole by LoadDocumentToolbars and
        /// LoadDialogToolbars, or by their setters.
        /// </summary>
        private Hashtable mDialogToolBarItem = new Hashtable();
        private Hashtable mDialogToolBarFilters = new Hashtable();
        private Hashtable mDocumentBarFilters = new Hashtable();
        private Hashtable mDocumentBarItems = new Hashtable();
        private Hashtable mMenuFilter = new Hashtable();
        private readonly Hashtable mMenuFilterNodes = new Hashtable();
        private readonly Hashtable mLicenseKeys = new Hashtable();
        /// <summary>
        /// Null until the first read of DirectoryAliases.
        /// </summary>
        private Hashtable mDirectoryAliases;
        private readonly ArrayList mKeys = new ArrayList();
        /// <summary>
        /// Null until the first read of DMCodes. It is filled from the connection at that moment
        /// and kept afterwards.
        /// </summary>
        private ArrayList mDMCodes;
        private object mSelectedTreeItem;

        internal DocumentImplementation(Documents documents)
        {
            mDocuments = documents;
            // Each plug-in collection is bound to this document. LoadPlugIns sorts the
            // application's plug-ins into the three of them by type.
            mPlugIns = new PlugIns(this);
            mOptionPlugIns = new PlugIns(this);
            mAdminPagePlugIns = new PlugIns(this);
            mContextMenus = new Menus(this);
        }

        #region Properties

        protected internal override Hashtable Forms => mForms;

        protected internal override Hashtable DialogToolBarItem { get => mDialogToolBarItem; set => mDialogToolBarItem = value; }

        protected internal override Hashtable DocumentBarFilters { get => mDocumentBarFilters; set => mDocumentBarFilters = value; }

        protected internal override Hashtable DocumentBarItems { get => mDocumentBarItems; set => mDocumentBarItems = value; }

        public override Hashtable DialogToolBarFilters { get => mDialogToolBarFilters; set => mDialogToolBarFilters = value; }

        public override Hashtable MenuFilter { get => mMenuFilter; set => mMenuFilter = value; }

        protected internal override Hashtable MenuFilterNodes => mMenuFilterNodes;

        protected internal override Hashtable LicenseKeys => mLicenseKeys;

        /// <summary>
        /// The directory aliases of TB_GN_DIRECTORY_ALIAS (directory name upper-cased -> alias), read once.
        /// </summary>
        public override Hashtable DirectoryAliases
        {
            get
            {
                // Read only once. If there are no connection tools or the table does not exist,
                // the empty table is kept and returned from then on.
                if (mDirectoryAliases == null)
                {
                    mDirectoryAliases = new Hashtable();
                    if (mConnectionTools != null && mConnectionTools.ObjectExists("TB_GN_DIRECTORY_ALIAS"))
                    {
                        var reader = new RecordReader(mConnection);
                        reader.Open("select * from TB_GN_DIRECTORY_ALIAS");
                        while (reader.Read())
                        {
                            // Names are trimmed and upper-cased before comparison, so "c:\data "
                            // and "C:\DATA" give the same key "C:\DATA". Only the first such row's
                            // alias is kept.
                            string key = reader.StrValue("DIRECTORYNAME").Trim().ToUpper();
                            if (!mDirectoryAliases.ContainsKey(key))
                                mDirectoryAliases.Add(key, reader.StrValue("ALIASNAME").Trim());
                        }
                        reader.Close();
                    }
                }
                return mDirectoryAliases;
            }
        }

        /// <summary>
        /// The application keys of the document: those of the application.
        /// </summary>
        public override ArrayList Keys => mKeys;

        /// <summary>
        /// Like the other lazy properties below, created on first access and reused after that.
        /// </summary>
        public override DocumentManager DocumentManager => mDocumentManager ??= new DocumentManager(this);

        /// <summary>
        /// The data model codes of the document's connection, as their numbers' text (as 044's module list compares them).
        /// </summary>
        public override ArrayList DMCodes
        {
            get
            {
                // The codes are stored as text. DataModeCodeExists compares with an exact string
                // match: a code 5 is stored as "5", so an attribute value "05" would not match it.
                if (mDMCodes == null)
                {
                    mDMCodes = new ArrayList();
                    if (mConnection != null)
                        foreach (DMCode code in mConnection.DataModelCodes)
                            mDMCodes.Add(code.Code.ToString());
                }
                return mDMCodes;
            }
        }

        protected internal override bool DataModeCodeExists(string code) => DMCodes.Contains(code);

        [Obsolete("Document views are not supported in Map3D 2013 anymore. Use SysConnection.WorkspaceDocumentList instead")]
        public override WorkspaceDocumentViews DocumentViews => null;

        public override PlugIns PlugIns => mPlugIns;

        public override PlugIns OptionPlugIns => mOptionPlugIns;

        protected internal override PlugIns AdminPagePlugIns => mAdminPagePlugIns;

        public override bool IsInitialized => mIsInitialized;

        public override Dialogs Dialogs => mDialogs ??= new Dialogs(this);

        public override Documents Documents => mDocuments;

        public override Application ApplicationObject => mDocuments.Application;

        public override DocumentDesktop Desktop => mDesktop ??= new DocumentDesktop(this);

        public override DocumentWeb Web => mWeb ??= new DocumentWeb(this);

        protected internal override DocumentDesktop SetDesktop { set => mDesktop = value; }

        public override object SelectedTreeItem { get => mSelectedTreeItem; set => mSelectedTreeItem = value; }

        public override Menus ContextMenus => mContextMenus;

        protected internal override ToolBars ToolBars => mToolBars;

        public override string Name => mName;

        public override string Id => mId;

        public override Autodesk.Map.IM.Map.MapLogic Map => mMap;

        public override ConnectionTools ConnectionTools => mConnectionTools;

        public override TBConnection Connection => mConnection;

        public override Autodesk.Map.IM.Settings.Database Settings => mSettings;

        public override SecurityLog SecurityLog => mSecurityLog ??= new SecurityLog(this);

        public override Commands Commands => mCommands;

        public override ReportEngineTB ReportEngine => mReportEngine ??= new ReportEngineTB(this);

        #endregion

        #region Events

        /// <summary>
        /// Each raiser below does nothing when no handler is attached.
        /// </summary>
        protected internal override void OnLoad() => GetLoadEvent()?.Invoke(this, EventArgs.Empty);

        protected internal override void OnPreLoad() => GetPreLoadEvent()?.Invoke(this, EventArgs.Empty);

        protected internal override void OnUnload() => GetUnloadEvent()?.Invoke(this, EventArgs.Empty);

        protected internal override void OnInitMenus(Menus m) => GetInitMenusEvent()?.Invoke(this, new MenusEventArgs { Menus = m });

        protected internal override void OnInitToolBars(ToolBars t) => GetInitToolBarsEvent()?.Invoke(this, new ToolBarsEventArgs { ToolBars = t });

        protected internal override void OnInitComplete() => GetInitCompleteEvent()?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The bypass handlers may change the dialog name and filter of the dialog to open.
        /// </summary>
        protected internal override void OnInfo(ref string name, ref string filter)
        {
            // With no handlers attached, name and filter stay as they were.
            InfoEventHandler handler = GetInfoEvent();
            if (handler == null)
                return;
            var args = new InfoEventArgs { DialogName = name, Filter = filter };
            handler(this, args);
            // The values are copied back after the handlers run. A handler that clears the name
            // makes OpenDialog return without opening anything.
            name = args.DialogName;
            filter = args.Filter;
        }

        protected internal override void OnFlyInInit() => GetFlyInInitEvent()?.Invoke(this, EventArgs.Empty);

        protected internal override void OnActivated() => GetActivatedEvent()?.Invoke(this, EventArgs.Empty);

        protected internal override void OnDeActivated() => GetDeActivatedEvent()?.Invoke(this, EventArgs.Empty);

        public override void InvokeTreeItemClick(object sender, EventArgs e) => GetTreeItemClickEvent()?.Invoke(sender, e);

        public override void InvokeTreeItemDoubleClick(object sender, EventArgs e) => GetTreeItemDoubleClickEvent()?.Invoke(sender, e);

        protected internal override void OnMetatableCleanUp(object sender, EventArgs e) => GetMetatableCleanUpEvent()?.Invoke(sender, e);

        #endregion

        #region Init and close

        [Obsolete("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter.")]
        protected internal override bool Init(string name, WorkspaceDocumentViews documentViews, IStatusDisplay display) => Init(name, display);

        /// <summary>
        /// Connects to the document's data source, loads its plug-ins, menus and toolbars and
        /// raises PreLoad, InitMenus, InitToolBars and Load. False when no system document of
        /// that name has a data source or the connection cannot be opened.
        /// </summary>
        protected internal override bool Init(string name, IStatusDisplay display)
        {
            // If no connection can be made, nothing is loaded and the document stays not
            // initialized.
            if (!Connect(name))
                return false;

            // the feature rules are loaded and attached before the document's plug-ins work with the connection
            new Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler(mConnection, mMap, ApplicationObject.Workspace).LoadAndStartFeatureRules();
            LoadPlugIns();
            // The plug-ins are initialized before PreLoad, so PreLoad handlers see them ready.
            mPlugIns.Init();
            OnPreLoad();

            // The Document menu exists before InitMenus, so handlers can extend it.
            mContextMenus.Add(DocumentContextMenuType.Document);
            OnInitMenus(mContextMenus);

            // The main toolbars are added before InitToolBars. The filters are read after it, so
            // toolbars added by handlers are filtered as well.
            mToolBars.Add(DocumentToolbarType.Main);
            mToolBars.Add(DocumentToolbarType.MainAdmin);
            OnInitToolBars(mToolBars);
            LoadDocumentToolbars();
            LoadDialogToolbars();

            // Set just before Load, so Load handlers already see IsInitialized as true.
            mIsInitialized = true;
            OnLoad();
            return true;
        }

        [Obsolete("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter.")]
        protected internal override void InitSimple(string name, WorkspaceDocumentViews documentViews) => InitSimple(name);

        /// <summary>
        /// Connects without loading plug-ins or data; the document stays not initialized, so a later
        /// Open runs Init on it.
        /// </summary>
        protected internal override void InitSimple(string name) => Connect(name);

        private bool Connect(string name)
        {
            mName = (name ?? "").Trim().ToUpper();
            // An existing connection is kept without checking the new name against it.
            if (mConnection != null)
                return true;

            Application application = ApplicationObject;
            foreach (Data.Sys.Document document in application.Connection.Documents)
            {
                // Entries without a connection identifier are skipped. The entry's name is trimmed
                // and compared without regard to case against the normalized name.
                if (document.ConnectionIdentifier == null || !string.Equals(document.Name.Trim(), mName, StringComparison.OrdinalIgnoreCase))
                    continue;
                var connection = new TBConnection(document.ConnectionIdentifier, application.Connection);
                try
                {
                    // If opening fails, the error is recorded in the application's InitErrors and
                    // the connection disposed. The method then returns false without trying any
                    // later entry with the same name.
                    connection.Open();
                }
                catch (System.Exception ex)
                {
                    application.InitErrors.AddSimple(ex, ex.Message);
                    connection.Dispose();
                    return false;
                }
                // These fields are set only after Open succeeded, so a failed attempt leaves the
                // document without a connection.
                mId = document.ID.ToString();
                mConnection = connection;
                mConnectionTools = new ConnectionTools(connection);
                mSettings = new Autodesk.Map.IM.Settings.Database(connection, application.UserId);
                mMap = Autodesk.Map.IM.Map.MapLogicService.GetInstance().CreateMapLogic(application, connection);
                // The application's keys are appended to this document's list.
                mKeys.AddRange(application.Keys);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the document's plug-ins out of the application's plug-in definitions.
        /// </summary>
        private void LoadPlugIns()
        {
            // Clearing first keeps a repeated load from adding the same plug-ins twice.
            mPlugIns.Clear();
            mOptionPlugIns.Clear();
            mAdminPagePlugIns.Clear();
            foreach (PlugIn plugIn in ApplicationObject.AllPlugIns)
            {
                // a module's plug-in (its tbp entry names the module's data model code) is for the documents that hold that model
                string dataModelCode = plugIn.PlugInDefinition?.GetAttribute("DataModelCode");
                // A plug-in with no DataModelCode attribute is taken by every document. One with a
                // code is taken only if the connection has that code.
                if (!string.IsNullOrEmpty(dataModelCode) && !DataModeCodeExists(dataModelCode))
                    continue;
                // Plug-in types other than the four listed here are not taken by the document.
                switch (plugIn.PlugInType)
                {
                    case PlugInType.DocumentPlugIn:
                    case PlugInType.DocumentFlyIn:
                        // A clone is added, not the application's own PlugIn object.
                        mPlugIns.Add(plugIn.Clone());
                        break;
                    case PlugInType.DocumentOptionPage:
                        mOptionPlugIns.Add(plugIn.Clone());
                        break;
                    case PlugInType.DocumentAdminPage:
                        mAdminPagePlugIns.Add(plugIn.Clone());
                        break;
                }
            }
        }

        /// <summary>
        /// Registers the document toolbars in TB_GN_DOCUMENT_BAR and hides the items that all of
        /// the user's groups filter (TB_GN_DOCUMENT_BAR_FILTER).
        /// </summary>
        protected internal override void LoadDocumentToolbars()
        {
            mDocumentBarFilters = ReadBarFilters("TB_GN_DOCUMENT_BAR", "TB_GN_DOCUMENT_BAR_FILTER", false);
            // Each toolbar gets the item table and the freshly read filters.
            foreach (ToolBar toolBar in mToolBars)
                toolBar.InitFilterDocument(mConnectionTools, "TB_GN_DOCUMENT_BAR", mDocumentBarItems, mDocumentBarFilters);
        }

        /// <summary>
        /// Reads the dialog toolbar items that all of the user's groups filter, per toolbar id
        /// (TB_GN_DIALOG_BAR_FILTER); dialogs apply them to their context menus.
        /// </summary>
        protected internal override void LoadDialogToolbars()
        {
            // Keyed by bar id here, while document toolbars are keyed by bar name. A lookup must
            // use the same kind of key.
            mDialogToolBarFilters = ReadBarFilters("TB_GN_DIALOG_BAR", "TB_GN_DIALOG_BAR_FILTER", true);
        }

        /// <summary>
        /// bar key (id or name) -> items filtered in every user group of the user, as in the
        /// application's toolbar filters.
        /// </summary>
        private Hashtable ReadBarFilters(string barTable, string filterTable, bool byId)
        {
            var result = new Hashtable();
            // If the filter table is missing, no item is filtered. Only the filter table is
            // checked for existence, not the bar table.
            if (!mConnectionTools.ObjectExists(filterTable))
                return result;
            var groups = new Hashtable();
            // Groups are keyed by their ID as text, so they match USERGROUP_ID as read by
            // StrValue.
            foreach (Autodesk.Map.IM.Data.Sys.UserGroup group in ApplicationObject.User.UserGroups)
                groups[group.ID.ToString()] = group;
            var counts = new Hashtable();
            var reader = new RecordReader(mConnection);
            reader.Open("select b.id bar_id, b.name bar_name, f.name item_name, f.usergroup_id from " + barTable + " b, " + filterTable + " f where f.bar_id = b.id");
            while (reader.Read())
            {
                // Rows for groups the user does not belong to are ignored.
                if (!groups.ContainsKey(reader.StrValue("USERGROUP_ID")))
                    continue;
                object bar = byId ? (object)reader.LngValue("BAR_ID") : reader.StrValue("BAR_NAME");
                var items = (Hashtable)counts[bar];
                if (items == null)
                    counts[bar] = items = new Hashtable();
                string item = reader.StrValue("ITEM_NAME");
                // Counts how many of the user's groups filter each item, one per row.
                items[item] = (items[item] == null ? 0 : (int)items[item]) + 1;
            }
            reader.Close();
            foreach (DictionaryEntry bar in counts)
            {
                var filtered = new Hashtable();
                foreach (DictionaryEntry item in (Hashtable)bar.Value)
                    if ((int)item.Value == groups.Count)
                        filtered[item.Key] = item.Key;
                result[bar.Key] = filtered;
            }
            return result;
        }

        /// <summary>
        /// Shows the document: its tab page in the desktop client; the web client is refreshed.
        /// </summary>
        protected internal override void Show()
        {
            // In the web client the documents are refreshed instead of showing a tab. InitComplete
            // is raised on both paths.
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
            {
                mDocuments.Refresh();
                OnInitComplete();
                return;
            }
            // Without a UI, the desktop view is not created here.
            if (ApplicationObject.ShowUI)
                Desktop.Show();
            OnInitComplete();
        }

        protected internal override void Done(bool ignoreErrors)
        {
            OnFlyInInit();
        }

        public override void Close() => Close(false);

        protected internal override void Close(bool ignoreErrors)
        {
            // Forms and dialogs close first. Unload is raised while the plug-ins and the
            // connection are still there, then the plug-ins are unloaded and the tab page removed
            // before the connection closes.
            CloseForms(ignoreErrors);
            if (mDialogs != null)
                mDialogs.UnloadAll();
            OnUnload();
            mPlugIns.Unload();
            mPlugIns.Reset();
            if (mDesktop != null)
                mDesktop.Close();
            if (mConnection != null)
            {
                try
                {
                    // A failure here is rethrown unless ignoreErrors is set. When it is rethrown,
                    // the connection is neither disposed nor cleared and IsInitialized stays true.
                    mConnection.Close();
                }
                catch (System.Exception)
                {
                    if (!ignoreErrors)
                        throw;
                }
                mConnection.Dispose();
                mConnection = null;
            }
            mIsInitialized = false;
        }

        /// <summary>
        /// Closes the forms the document keeps open (options, managers) and its open dialogs.
        /// </summary>
        protected internal override void CloseForms(bool ignoreErrors)
        {
            // The loop runs over a copy, so the table can change while a form closes without
            // breaking the enumeration.
            foreach (object form in new ArrayList(mForms.Values))
            {
                try
                {
                    // Values that are not forms are not closed, but Clear still removes them.
                    if (form is System.Windows.Forms.Form winForm)
                        winForm.Close();
                }
                catch (System.Exception)
                {
                    if (!ignoreErrors)
                        throw;
                }
            }
            mForms.Clear();
        }

        #endregion

        #region Dialogs

        public override void OpenDialog(string name, string filter) => OpenDialog(name, filter, false);

        public override void OpenDialog(string name, string filter, bool useBypassHandler)
        {
            if (useBypassHandler)
            {
                // The bypass handlers run only when asked for. They may redirect the request to
                // another dialog or filter.
                OnInfo(ref name, ref filter);
                if (string.IsNullOrEmpty(name))
                    return;
            }
            Dialog dialog = Dialogs.Item(name);
            // If no dialog is returned for the name, nothing is opened.
            if (dialog != null)
                dialog.Show(filter);
        }

        public override void OpenDialog(string name, long[] fids, bool useBypassHandler)
        {
            OpenDialog(name, FidFilter(fids), useBypassHandler);
        }

        /// <summary>
        /// Opens the dialog of the feature class that holds the feature with this fid.
        /// </summary>
        public override void OpenDialog(long fid)
        {
            // If no feature class holds the fid, nothing is opened.
            FeatureClass featureClass = mConnection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (featureClass != null)
                OpenDialog(featureClass.Name, new[] { fid }, true);
        }

        public override void OpenDialog(Feature feature) => OpenDialog(feature.FeatureClass.Name, new[] { feature.FID }, true);

        public override void OpenDialog(FeatureList features)
        {
            var pairs = new List<FcFidPair>();
            foreach (Feature feature in features)
                pairs.Add(new FcFidPair(feature.FeatureClass, feature.FID));
            OpenDialog(pairs);
        }

        /// <summary>
        /// Opens one dialog per feature class, filtered on that class's fids.
        /// </summary>
        public override void OpenDialog(IList<FcFidPair> features)
        {
            // Features are grouped by feature class, so a list covering two classes opens two
            // dialogs.
            foreach (var entry in features.ToFcFidMap())
                OpenDialog(entry.Key.Name, new List<long>(entry.Value).ToArray(), true);
        }

        public override void OpenDialog(FeatureClass featureClass, string filter) => OpenDialog(featureClass.Name, filter, true);

        private static string FidFilter(long[] fids)
        {
            // Invariant culture keeps the numbers plain digits: fids {12, 40} give "FID in
            // (12,40)", and an empty array gives "FID in ()".
            return "FID in (" + string.Join(",", Array.ConvertAll(fids, f => f.ToString(System.Globalization.CultureInfo.InvariantCulture))) + ")";
        }

        #endregion

        #region Forms, menus

        public override void Refresh()
        {
            if (mDesktop != null)
                mDesktop.Refresh();
        }

        public override void LocateForm(System.Windows.Forms.Form form) => new FormLocator(mConnection, form, "", true);

        /// <summary>
        /// The save-size flag reaches the locator as the text "True" or "False". The other overload
        /// passes an empty string.
        /// </summary>
        public override void LocateForm(System.Windows.Forms.Form form, bool saveSize) => new FormLocator(mConnection, form, saveSize.ToString(), true);

        /// <summary>
        /// A menu named itemName that holds the items of the named context menus, with the
        /// document's menu filter applied.
        /// </summary>
        public override Menu GetMenu(string itemName, params string[] MenuDefinitions)
        {
            // Definitions that name no context menu are skipped. The items are copied into a list
            // before adding, so the source collection is not enumerated while the new menu
            // changes.
            var menu = new Menu { Name = itemName };
            foreach (string definition in MenuDefinitions)
            {
                Menu source = mContextMenus.Item(definition);
                if (source == null)
                    continue;
                foreach (MenuItem item in new ArrayList((ICollection)ToList(source.MenuItems)))
                    menu.MenuItems.Add(item);
            }
            // The document's menu filter is applied to the joined menu, not to the source menus.
            menu.MenuItems.SetFilter(mMenuFilter, mMenuFilterNodes);
            return menu;
        }

        private static ArrayList ToList(MenuItems items)
        {
            var list = new ArrayList();
            foreach (MenuItem item in items)
                list.Add(item);
            return list;
        }

        /// <summary>
        /// The context menu of a tree node: the menu named after the node, else the given one.
        /// </summary>
        public override Menu GetNodeMenu(string nodeName, Menu menuItem)
        {
            // If no context menu is named after the node, the given menu is returned, which may
            // itself be null.
            Menu menu = mContextMenus.Item(nodeName);
            return menu ?? menuItem;
        }

        public override void ShowOptionDialog()
        {
            var dialog = new DocumentOptionsDialog(this);
            // The web client shows the options dialog without waiting, while the desktop client
            // shows it modally.
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
                dialog.Show();
            else
                dialog.Desktop.ShowDialog();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Only the desktop view is disposed here, and only if it was ever created. The
            // connection is released by Close.
            if (disposing && mDesktop != null)
                mDesktop.Dispose();
            base.Dispose(disposing);
        }
    }
}
