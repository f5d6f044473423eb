using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

using log4net;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Forms.Specialized;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Logging;

using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;
using CancelEventHandler = Autodesk.Map.IM.Forms.Events.CancelEventHandler;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Provides access to application properties and methods (members) that apply to the overall Forms API.
    /// </summary>
    public abstract class Application : MarshalByRefObject, IApplicationEvents, IPlugInHost, IMapLogicContext, IDisposable
    {
        /// <summary>
        /// Gets the active application.<br/>
        /// WARNING: Application.Instance is obsolete, please use Application.Active.
        /// </summary>
        [Obsolete("There can now be multiple Application instances or none at all. Change your architecture, e.g. to an ApplicationPlugIn. Also see the Application.Active property.", true)]
        public static Application Instance { get { return Active; } }

        /// <summary>
        /// Reports whether the control is in the background for out of view mode.
        /// </summary>
        /// <value><b>bool</b>: Reports whether the control is in the background for out of view mode.</value>
        public bool IsInBackgroundMode { get { return _IsInBackgroundMode; } set { _IsInBackgroundMode = value; } }

        private bool _IsInBackgroundMode = false;

        // the last application to call Application.Activate(this) in OnApplicationActivated below
        private static Application activeApplication;
        /// <summary>
        /// The currently active application.
        /// </summary>
        public static Application Active { get { return activeApplication; } private set { activeApplication = value; } }

        /// <summary>
        /// Happens, when an application is activated at the teltatro infrastructure (e.g. because another application was before active).
        /// </summary>
        public static event ApplicationActivatedHandler ApplicationActivated;

        /// <summary>
        /// Activates the specified application on the TeltaTro infrastructure.
        /// </summary>
        /// <param name="application">the application to activate.</param>
        public static void Activate(Application application) { OnApplicationActivated(application); }

        /// <summary>
        /// Activates this application on the TeltaTro infrastructure.
        /// </summary>
        protected void OnApplicationActivated() { OnApplicationActivated(this); }

        /// <summary>
        /// Makes the specified application the active one and triggers the ApplicationActivated event.
        /// </summary>
        /// <param name="application">the application to activate.</param>
        protected static void OnApplicationActivated(Application application) {
            // Performance trace for activation. The begin line is written only when debug logging
            // is on, and the finally block writes the matching end line with the same trace id.
            ILog log = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
            // Stays Guid.Empty when debug logging is off. log4net's DebugFormat checks the level
            // itself, so the end line in finally is dropped in that case as well.
            Guid traceGuid = Guid.Empty;
            try {
                if (log.IsDebugEnabled) {
                    traceGuid = Guid.NewGuid();
                    log.DebugFormat(PerformanceStrings.BeginOperation, traceGuid, "Activate Application");
                    // A stack trace is captured only when both debug logging and
                    // PerformanceStrings.LogStackTrace are enabled, because building one is
                    // costly.
                    if (PerformanceStrings.LogStackTrace) {
                        log.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                    }
                }
                // Active is set before the event is raised, so handlers already see
                // Application.Active == application. Nothing here rejects null, so passing null
                // leaves no active application. If a handler throws, the new Active is kept and
                // the end trace is still written.
                activeApplication = application;
                // ApplicationActivated is static, so every subscriber hears about every
                // application. The activated instance is both the sender and the payload.
                Server.RaiseEv(ApplicationActivated, application, new ApplicationActivatedEventArgs(application));
            } finally {
                // Runs even when setting Active or raising the event throws, so each begin entry
                // gets an end entry.
                log.DebugFormat(PerformanceStrings.EndOperation, traceGuid);
            }
        }

        /// <summary>
        /// Allows the developer to catch where in the Forms code the error was raised so it can be reported in a custom way.
        /// </summary>
        public static event ShowMessageHandler ShowingErrorMessage;

        /// <summary>
        /// Called to report a decent error at the location where this has been raised in the desktop or web application.
        /// </summary>
        /// <param name="sender">the source of the event.</param>
        /// <param name="e">the event arguments, including the error.</param>
        protected void OnShowingErrorMessage(object sender, ShowMessageEventArgs e) {
            // Copies the static event into a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            ShowMessageHandler handler = ShowingErrorMessage;
            if (handler != null) {
                // The event is static, so handlers registered for any application receive errors
                // raised by this one.
                handler(sender, e);
            }
        }

        /// <summary>
        /// Happens, when an application instance completes its instantiation.
        /// </summary>
        public static event ApplicationInitializedHandler ApplicationInitialized;

        /// <summary>
        /// Triggers the ApplicationInitialized event.
        /// </summary>
        /// <param name="application">the application that has been initialized.</param>
        protected void OnApplicationInitialized(Application application) { Server.RaiseEv(ApplicationInitialized, application, new ApplicationInitializedEventArgs(application)); }

        /// <summary>
        /// Happens, when a workspace is started opening.
        /// </summary>
        public event EventHandler WorkspaceOpening;

        /// <summary>
        /// Called before a workspace is opened. By default, it triggers the WorkspaceOpening event.
        /// </summary>
        protected virtual void OnWorkspaceOpening() { Server.RaiseEv(WorkspaceOpening, this, null); }

        /// <summary>
        /// Happens, when the workspace has been opened.
        /// </summary>
        public event EventHandler WorkspaceOpened;

        /// <summary>
        /// Called after a workspace has been opened. By default, it triggers the WorkspaceOpened event.
        /// </summary>
        protected virtual void OnWorkspaceOpened() { Server.RaiseEv(WorkspaceOpened, this, null); }

        /// <summary>
        /// Happens, when the workspace has been closed.
        /// </summary>
        public event EventHandler WorkspaceClosed;

        /// <summary>
        /// Called after a workspace has been closed. By default, it triggers the WorkspaceClosed event.
        /// </summary>
        protected virtual void OnWorkspaceClosed() { Server.RaiseEv(WorkspaceClosed, this, null); }

        /// <summary>
        /// Happens when the application asks plug-ins if the workspace can be closed. A plug-in can use this to save data to database or cancel the closing of the workspace.
        /// </summary>
        public event CancelEventHandler WorkspaceClosing;

        /// <summary>
        /// Called when a workspace is about to be closed. By default, it triggers the WorkspaceClosing event.
        /// </summary>
        /// <param name="eventArgs">Some info, e.g. if the event has been cancelled.</param>
        protected virtual void OnWorkspaceClosing(CancelEventArgs eventArgs) {
            // All WorkspaceClosing handlers share this one eventArgs instance, so a handler that
            // sets Cancel is seen by handlers after it and by the caller.
            Server.RaiseEv(WorkspaceClosing, this, eventArgs);
        }

        /// <summary>
        /// Triggered after OnWorkspaceClosing passes; the workspace is about to close.
        /// </summary>
        public event EventHandler WorkspaceClose;

        /// <summary>
        /// Called before a workspace is closed.
        /// </summary>
        protected virtual void OnWorkspaceClose() { Server.RaiseEv(WorkspaceClose, this, null); }

        /// <summary>
        /// Happens, when the workspace was opened, closed or refreshed in this session.
        /// </summary>
        public event EventHandler WorkspaceRefreshed;

        /// <summary>
        /// Variable to control whether WorkspaceRefreshed event should be generated while opening a new workspace or connecting to a database. 
        /// If this variable is true, WorkspaceRefreshed event will be skipped.
        /// </summary>
        private bool mOpenWorkspaceInProgress = false;

        /// <summary>
        /// Whether a workspace is being opened or a database is being connected; while true, the WorkspaceRefreshed event is skipped.
        /// </summary>
        protected internal bool OpenWorkspaceInProgress { get { return mOpenWorkspaceInProgress; } set { mOpenWorkspaceInProgress = value; } }

        /// <summary>
        /// Called after a workspace was opened, closed or refreshed. By default, it triggers the WorkspaceRefreshed event. In order to receive this event,
        /// the plug-in has to be add itself to Active application (I.e. Application.Active.WorkspaceRefreshed += myRefreshmethod)
        /// </summary>
        protected internal virtual void OnWorkspaceRefreshed()
        {
            //don't generate WorkspaceRefreshed event if this event was generated from Open Workspace or connect to Database event
            if (OpenWorkspaceInProgress == false)
                Server.RaiseEv(WorkspaceRefreshed, this, EventArgs.Empty);
        }

        /// <summary>
        /// The Preload event of the application
        /// </summary>
        public event EventHandler PreLoad;
        /// <summary>
        /// Raises the PreLoad event.
        /// </summary>
        protected virtual void OnPreLoad() { Server.RaiseEv(PreLoad, this, null); }

        /// <summary>
        /// The Load event of the application
        /// </summary>
        public event EventHandler Load;

        /// <summary>
        /// Raises the Load event.
        /// </summary>
        protected virtual void OnLoad() { Server.RaiseEv(Load, this, null); }

        /// <summary>
        /// Called when the application exits.
        /// </summary>
        public event EventHandler Unload;

        /// <summary>
        /// Called when the application exits.
        /// </summary>
        protected internal virtual void OnUnload() { Server.RaiseEv(Unload, true, this, (EventArgs)null); }

        /// <summary>
        /// Happens, after having opened a database or when initializing a web-page.
        /// </summary>
        public event EventHandler InitComplete;

        /// <summary>
        /// Raises the InitComplete event.
        /// </summary>
        protected internal virtual void OnInitComplete() { Server.RaiseEv(InitComplete, this, (EventArgs)null); }

        /// <summary>
        /// Happens, during IMAPP init or when rebuilding the menus.
        /// </summary>
        public event MenusEventHandler InitMenus;

        /// <summary>
        /// Raises the InitMenus event.
        /// </summary>
        protected virtual void OnInitMenus(MenusEventArgs e) { Server.RaiseEv(InitMenus, this, e); }

        /// <summary>
        /// Backing field for the explicitly implemented IApplicationEvents.InitToolBars.
        /// Subscribers must go through the interface to reach it, and OnInitToolbars raises from
        /// this field directly.
        /// </summary>
        private ToolBarsEventHandler InitToolbarsEvent;

        /// <summary>
        /// Happens, during IMAPP init or when rebuilding the toolbars.
        /// </summary>
        event ToolBarsEventHandler IApplicationEvents.InitToolBars {
            // Lock-free add: the delegate in InitToolbarsEvent is read, combined into a new
            // delegate and written back only if no other thread replaced the field in between. If
            // another thread did, CompareExchange returns a different value and the loop retries
            // with the fresh one, so concurrent subscriptions are never lost.
            add {
                ToolBarsEventHandler backup;
                ToolBarsEventHandler combined;
                do {
                    backup = InitToolbarsEvent;
                    combined = (ToolBarsEventHandler)Delegate.Combine(backup, value);
                } while ((object)Interlocked.CompareExchange(ref InitToolbarsEvent, combined, backup) != backup);
            }
            // Same retry loop as add. Delegate.Remove with a handler that was never added returns
            // the field unchanged, and the swap then succeeds on the first pass. Removing the last
            // handler leaves the field null.
            remove {
                ToolBarsEventHandler backup;
                ToolBarsEventHandler remaining;
                do {
                    backup = InitToolbarsEvent;
                    remaining = (ToolBarsEventHandler)Delegate.Remove(backup, value);
                } while ((object)Interlocked.CompareExchange(ref InitToolbarsEvent, remaining, backup) != backup);
            }
        }

        /// <summary>
        /// Raises the InitToolBars event.
        /// </summary>
        protected virtual void OnInitToolbars(ToolBarsEventArgs e) {
            // Raises from the backing field rather than the event, because an explicit interface
            // event cannot be invoked by name.
            Server.RaiseEv(InitToolbarsEvent, this, e);
        }

        /// <summary>
        /// Happens, on external web call. for example, the WORKSPACEOPEN command in a sqlsheet
        /// </summary>
        public event WebPageLoadEventHandler ExternalWebCall;
        /// <summary>
        /// Raises the ExternalWebCall event.
        /// </summary>
        /// <param name="e">the arguments of the web call.</param>
        protected internal virtual void OnExternalWebCall(WebPageLoadEventArgs e) { Server.RaiseEv(ExternalWebCall, this, e); }

        /// <summary>
        /// Happens, when the forms API is asked if the application can switch between edit and view mode.
        /// </summary>
        public event CancelEventHandler EditModeChanging;

        /// <summary>
        /// Triggers the EditModeChanging event.
        /// </summary>
        /// <param name="eventArgs">Some info, e.g. if the mode change has been cancelled.</param>
        public virtual void OnEditModeChanging(CancelEventArgs eventArgs) { Server.RaiseEv(EditModeChanging, this, eventArgs); }
        
        /// <summary>
        /// Happens, when the view and edit modes have been switched.
        /// </summary>
        public event EventHandler EditModeChanged;

        /// <summary>
        /// Triggers the EditModeChanged event.
        /// </summary>
        public virtual void OnEditModeChanged() { Server.RaiseEv(EditModeChanged, this, null); }

        #region session, login
        /// <summary>
        /// The current application mode: embedded or not
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is Product.Client (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsEmbedded { get { return ProductInfo.CurrentlyRunning == Config.Product.Client; } }
        /// <summary>
        /// The current application mode: standalone or not
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is Product.ClientStandalone (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsStandalone { get { return ProductInfo.CurrentlyRunning == Config.Product.ClientStandalone; } }
        /// <summary>
        /// Flat mode has been removed and kept for backwards compatibility
        /// </summary>
        [Obsolete("Flat mode is no longer supported, the windows user settings are used.", true)]
        public virtual bool FlatMode { get { return false; } set { } }
        /// <summary>
        /// Flat mode has been removed and kept for backwards compatibility
        /// </summary>
        [Obsolete("Flat mode is no longer supported, the windows user settings are used.", true)]
        public virtual FlatStyle FlatStyle => FlatStyle.System;

        /// <summary>
        /// The current application mode: web (Web only) or not
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is Product.Web (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsWeb { get { return ProductInfo.CurrentlyRunning == Config.Product.Web; } }

        /// <summary>
        /// The current application mode: Desktop (preferred) or not
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is not Product.Web (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsDesktop { get { return ProductInfo.CurrentlyRunning != Config.Product.Web; } }

        /// <summary>
        /// The current application mode: Desktop or standalone
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is Product.Client or Product.ClientStandalone (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsClientLoaded { get { return ProductInfo.CurrentlyRunning == Config.Product.Client || ProductInfo.CurrentlyRunning == Config.Product.ClientStandalone; } }

        /// <summary>
        /// The current application mode: Admin or not
        /// </summary>
        [Obsolete("Check that Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning is Product.Admin (in Autodesk.Map.IM.Config.dll).", true)]
        public virtual bool IsAdminApp { get { return ProductInfo.CurrentlyRunning == Config.Product.Admin; } }
        #endregion
        #region Events
        /// <summary>
        /// Fire an event that was registered using RegisterEvent with Guid and no passed in value
        /// </summary>
        /// <param name="eventGuid">Guid of event to fire</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use Autodesk.Map.IM.Forms.Server.FireEvent(eventGuid, String.Empty) instead.", true)]
        public virtual void Fire(string eventGuid) { Server.FireEvent(eventGuid, ""); }

        /// <summary>
        /// Fire an event that was registered using RegisterEvent using the Gui and passing the value
        /// </summary>
        /// <param name="eventGuid">Guid of event to fire</param>
        /// <param name="value">Value to pass in event</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use Autodesk.Map.IM.Forms.Server.FireEvent(eventGuid, value) instead.", true)]
        public virtual void Fire(string eventGuid, string value) { Server.FireEvent(eventGuid, value); }

        /// <summary>
        /// Register an event with a Guid
        /// </summary>
        /// <param name="guid">the guid with the event</param>
        /// <param name="sender">the event sender</param>
        [Obsolete("Use Autodesk.Map.IM.Forms.Server.AddEvent(..) instead.", true)]
        protected internal virtual void AddEvent(string guid, object sender) { Server.AddEvent(guid, sender); }

        /// <summary>
        /// Cancel an event
        /// </summary>
        /// <param name="guid">the guid with the event to remove</param>
        [Obsolete("Use Autodesk.Map.IM.Forms.Server.RemoveEvent(..) instead.", true)]
        protected internal virtual void RemoveEvent(string guid) { Server.RemoveEvent(guid); }
        #endregion Events
        #region Workspace Plug-Ins & related functions
        /// <summary>
        /// Determine whether the workspace can be closed by notifying all plug-ins.
        /// </summary>
        /// <returns>Whether the workspace can be closed.</returns>
        public virtual bool CanCloseWorkspace() {
            // A new args object per call, so a Cancel set during an earlier closing check does not
            // carry over.
            CancelEventArgs e = new CancelEventArgs();
            // Goes through the virtual OnWorkspaceClosing. An override that does not call the base
            // skips the plug-in handlers entirely.
            OnWorkspaceClosing(e);
            // The workspace may close only if no handler set Cancel.
            return !e.Cancel;
        }
        #endregion
        #region IDisposable Support
        /// <summary>
        /// Set by Dispose(bool). It is internal, so code in this assembly can tell whether the
        /// instance has been disposed.
        /// </summary>
        internal bool disposedValue;

        /// <summary>
        /// Abstract members below make up the host contract; desktop and web front ends each supply
        /// them.
        /// </summary>
        public abstract bool ViewMode { get; }

        protected internal abstract bool AllowInteraction { get; }

        protected internal abstract Page Page { get; }

        protected internal abstract Hashtable Forms { get; set; }

        public abstract ErrorStack InitErrors { get; }

        public abstract PlugIns PlugIns { get; }

        public abstract PlugIns OptionPlugIns { get; }

        protected internal abstract PlugIns ApplicationAdminPagePlugIns { get; }

        protected internal abstract PlugIns WorkspaceAdminPagePlugIns { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract PlugIns DialogControlPlugIns { get; }

        protected internal abstract Hashtable EventHandlers { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract PlugIns AllPlugIns { get; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract MapInterface MapInterface { get; }

        public abstract ApplicationDialogs Dialogs { get; }

        public abstract Documents Documents { get; }

        protected internal abstract Forms.Menus Menus { get; }

        protected internal abstract ToolBars ToolBars { get; }

        /// <summary>
        /// The application itself, as documents and dialogs name their application.
        /// </summary>
        public abstract Application ApplicationObject { get; }

        public abstract ApplicationDesktop Desktop { get; }

        public abstract ApplicationWeb Web { get; }

        protected internal abstract bool ShowUI { get; }

        public abstract bool UseCommandLine { get; set; }

        public abstract PlugInTarget TargetPlatform { get; }

        public abstract ServiceRegistry Services { get; }

        public abstract ApplicationMode Mode { get; }

        public abstract string SessionId { get; }

        /// <summary>
        /// Write-only counterpart to SessionId, limited to derived classes and this assembly, so
        /// plug-ins can read the session id but not change it.
        /// </summary>
        protected internal abstract string SetSessionId { set; }

        public abstract Database Settings { get; }

        public abstract Autodesk.Map.IM.Data.Sys.User User { get; }

        public abstract string BinDirectory { get; }

        public abstract string LogDirectory { get; set; }

        public abstract string PicsDirectory { get; }

        public abstract string DataDirectory { get; set; }

        public abstract string TempDirectory { get; set; }

        public abstract string ReportDirectory { get; set; }

        public abstract string RootDirectory { get; }

        public abstract SysConnection Connection { get; }

        public abstract ConnectionTools ConnectionTools { get; }

        public abstract string Username { get; }

        public abstract string UserId { get; }

        public abstract string ClientIdentity { get; }

        public abstract void MsgBox(string prompt);

        public abstract void MessageBox(string prompt, string title);

        public abstract void MessageBox(string prompt, string title, MessageBoxIcon messageBoxIcon);

        public abstract void MessageBox(string prompt);

        public abstract void MessageBox(string prompt, string title, bool useCourierFont);

        public abstract bool ConfirmBox(string prompt);

        public abstract bool ConfirmBox(string prompt, string title);

        public abstract void Continue(InteractionEventHandler functionAddress);

        public abstract void Continue(InteractionEventHandler functionAddress, object data);

        /// <summary>
        /// Abstract start-up entry. The connection, credentials, web map, web application key and
        /// client IP are passed in one call.
        /// </summary>
        protected internal abstract void Init(ConnectionIdentifier connectionIdentifier, string Username, string Password, string webMapName, string webApplicationKey, string IpAddress);

        protected internal abstract bool Login();

        protected internal abstract void PostUnload();

        protected internal abstract void LogOut(bool ignoreErrors);

        public abstract long FormsVersion { get; }

        protected internal abstract void LoadAllPlugInDefinitions(bool infoMode);

        public abstract ArrayList ReferenceAssemblies { get; }

        public abstract void Refresh();

        public abstract void OpenDialog(string name, string filter);

        public abstract void OpenDialog(string name, string filter, bool useBypassHandler);

        public abstract void LocateForm(System.Windows.Forms.Form form);

        public abstract void LocateForm(System.Windows.Forms.Form form, bool saveSize);

        public abstract void LocateForm(System.Windows.Forms.Form form, string name, bool saveSize);

        public abstract void ShowHelp();

        public abstract void ShowHelp(string helpContext);

        public abstract void ShowHelp(string desktopFilename, string desktopContext);

        public abstract void ShowHelp(string desktopFilename, string desktopContext, string webUrl);

        public abstract void SuddenDeath();

        public abstract ArrayList Keys { get; }

        public abstract void ShowOptionDialog();

        public abstract ApplicationInfo Info { get; }

        public abstract Hashtable MenuFilter { get; set; }

        public abstract string VersionString { get; }

        public abstract long Version { get; }

        public abstract SecurityLog SecurityLog { get; }

        public abstract string IpAddress { get; }

        protected internal abstract ConnectionTools GetHelperConnection(string documentName);

        protected internal abstract void CloseHelperConnects(bool ignoreErrors);

        public abstract void Interaction(InteractionEventHandler functionAddress);

        public abstract void Interaction(InteractionEventHandler functionAddress, object data);

        public abstract void OpenUrl(string url);

        public abstract void ShowAdminDialog();

        public abstract void ShowAdminDialog(string parent, string name);

        public abstract void CloseAdminDialog();

        public abstract void CloseAdminDialogPlugins();

        public abstract bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace name);

        public abstract bool OpenWorkspace(string name);

        public abstract bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace name, IStatusDisplay status);

        public abstract bool OpenWorkspace(string name, IStatusDisplay status);

        public abstract bool CloseWorkspace();

        /// <summary>
        /// Internal variant of CloseWorkspace. The force and ignoreErrors flags are kept out of the
        /// public overload.
        /// </summary>
        protected internal abstract bool CloseWorkspace(bool force, bool ignoreErrors);

        public abstract Autodesk.Map.IM.Data.Sys.Workspace Workspace { get; }
        public abstract Commands Commands { get; }
        public abstract SharedValueCollection SharedValues { get; }

        protected internal abstract WarningList WarningList { get; }

        public abstract LogFile LogFile { get; }

        /// <summary>
        /// Compilation errors come back through errorMessage, which is passed by ref.
        /// </summary>
        public abstract object Compile(string sourceCode, int lineOffset, bool testMode, ref string errorMessage);

        public abstract AbstractLoginPlugIn LoginPlugIn { get; }

        /// <summary>
        /// Write-only counterpart to LoginPlugIn, limited to derived classes and this assembly.
        /// </summary>
        protected internal abstract AbstractLoginPlugIn SetLoginPlugIn { set; }

        public abstract void SendEMail(string emailAddresses, string cc, string bcc, string subject, string body);

        /// <summary>
        /// Separate from the static Activate(Application). The activeApplication field is assigned
        /// only in OnApplicationActivated, so an implementation must go through that path for
        /// Active to change.
        /// </summary>
        public abstract void Activate();

        public abstract LoginInfo LoginInfo { get; set; }

        /// <summary>
        /// Instances are created only through derived hosts. Background mode starts off.
        /// </summary>
        protected Application()
        {
            _IsInBackgroundMode = false;
        }

        public abstract void ShowErrorMessage(System.Exception ex, string title, string message);


        protected virtual void Dispose(bool disposing)
        {
            // Only marks the instance; nothing is released here. Overrides must call the base so
            // disposedValue stays accurate.
            this.disposedValue = true;
        }

        /// <summary>
        /// Calling Dispose more than once just sets the flag again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this instance. This matters for derived
            // classes that declare one.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
