/*
 * Implements the application engine shared by the desktop and web products: it owns the system
 * connection, the selected user, the plug-in collections, menus and toolbars, and it offers
 * message, help, workspace, e-mail and script services that branch on the running product. Login
 * picks a login plug-in and calls Init, which opens and checks the connection and user, loads
 * application and license keys, reads, filters and sorts all plug-in definitions, splits them into
 * per-type collections, and then runs PostInit to start the map interface, menus, toolbars and the
 * desktop or web front end. InitErrors is the shared failure channel: callers compare its Count
 * before and after a step to decide success. LogOut, and Dispose through it, close forms,
 * plug-ins, the desktop, the connection handlers and helper connections in a fixed order.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Abstract base whose protected internal constructor builds every per-application collection
    /// with a back-reference to this instance and, outside web mode, hooks the process-wide
    /// exception handlers that Dispose later unhooks.
    /// </summary>
    public abstract class ApplicationImpl : Application
    {

        #region Private data members

        /// <summary>
        /// Null until a caller assigns it through the write-only SetSessionId property.
        /// </summary>
        private string mSessionId = null;
        /// <summary>
        /// Created in Init right after mConnection is adopted, and set to null again by
        /// LogOutSysConnection and Dispose.
        /// </summary>
        private Autodesk.Map.IM.Data.Tools.ConnectionTools mConnectionTools = null;
        /// <summary>
        /// Assigned in Init only after the connection passes the system-user check; a connection
        /// that fails that check is never stored here.
        /// </summary>
        private Autodesk.Map.IM.Data.Sys.SysConnection mConnection;
        /// <summary>
        /// Holds the user name exactly as passed to Init (including the literal WINDOWS_USERNAME),
        /// and is returned by Username only while no user is selected on the connection.
        /// </summary>
        private string mUsername = "";
        /// <summary>
        /// Created on first read of Desktop and kept until Dispose; the Desktop getter refuses to
        /// create it in web mode.
        /// </summary>
        private ApplicationDesktop mDesktop = null;
        private ApplicationWeb mWeb = null;
        /// <summary>
        /// Backing field for mMapInterface; assign through that property instead so the
        /// ExecuteCommand subscription follows the instance.
        /// </summary>
        private Autodesk.Map.IM.Map.MapInterface mMapInterfaceInstance;
        private ApplicationDialogs mDialogs;
        private DocumentsImplementation mDocuments;
        private ErrorStack mInitErrors;
        private WarningList mWarningList;
        private Menus mMenus;
        /// <summary>
        /// Keys and values are the same menu name; filled by LoadMenuFilter with names that have
        /// filter rows for every user group of the current user.
        /// </summary>
        private System.Collections.Hashtable mMenuFilter = new System.Collections.Hashtable();
        private ToolBars mToolbars = new ToolBars(true);
        private PlugIns mPlugIns;
        private PlugIns mDialogControlPlugIns;
        private PlugIns mOptionPlugIns;
        private PlugIns mApplicationAdminPagePlugIns;
        private PlugIns mWorkspaceAdminPagePlugIns;
        /// <summary>
        /// Replaced as a whole by SortPlugIns, so a reference taken from AllPlugIns before a reload
        /// keeps pointing at the older collection.
        /// </summary>
        private PlugIns mAllPlugins; // Plugins for the plugins config dialog

        private System.Collections.Hashtable mEventHandlers = new System.Collections.Hashtable();
        private string mLanguageInfoText = Autodesk.Map.IM.Forms.My.Resources.Resources.Information;
        /// <summary>
        /// Exposed through Forms; CloseForms closes and disposes the values that are FormBase or
        /// ApplicationForm instances and ignores the rest.
        /// </summary>
        private System.Collections.Hashtable knownForms = new System.Collections.Hashtable();
        private Autodesk.Map.IM.Forms.Web.Page mWebPage = new Autodesk.Map.IM.Forms.Web.Page();
        /// <summary>
        /// Keyed by toolbar name; each value is a Hashtable of item names (key equals value) that
        /// LoadApplicationToolbars marks as filtered for this user.
        /// </summary>
        private System.Collections.Hashtable mApplicationToolBarFilters = new System.Collections.Hashtable();
        /// <summary>
        /// Keyed by toolbar name; each value is a Hashtable of the item names stored for that
        /// toolbar. Passed with the filter table to ToolBar.InitFilterApplication.
        /// </summary>
        private System.Collections.Hashtable mApplicationToolBarItems = new System.Collections.Hashtable();

        /// <summary>
        /// Trimmed, upper-cased application keys with no duplicates, filled by LoadApplicationKeys;
        /// a plug-in that names an ApplicationKey is admitted only if that key is in this list.
        /// </summary>
        private System.Collections.ArrayList mKeys = new System.Collections.ArrayList();
        /// <summary>
        /// False until InitMapInterface succeeds, and set to true there only in web mode.
        /// </summary>
        private bool mAllowInteraction = false;
        private ApplicationInfo mInfo = null;
        /// <summary>
        /// Holds only license keys whose database row is inactive; a plug-in whose LicenseKey
        /// attribute matches one of these is left out of AllPlugIns.
        /// </summary>
        private System.Collections.Hashtable mLicenseKeys = new System.Collections.Hashtable();
        /// <summary>
        /// Every license key seen so far, upper-cased; LoadAllPlugInDefinitions uses it to insert a
        /// plug-in's key into the database only once.
        /// </summary>
        private System.Collections.Hashtable mAllLicenseKeys = new System.Collections.Hashtable();
        /// <summary>
        /// Set in Init from the ViewMode command-line option; stays false in web mode.
        /// </summary>
        private bool mViewMode = false;
        private SecurityLog mSecurityLog;
        private string mIpAddress = "";
        /// <summary>
        /// Cache of open helper connections keyed by trimmed, upper-cased document name; filled by
        /// GetHelperConnection and closed by CloseHelperConnects.
        /// </summary>
        private System.Collections.Hashtable mHelperConnectionTools = new System.Collections.Hashtable();
        /// <summary>
        /// Assembly names collected from ReferenceAssembly plug-ins, without duplicates.
        /// </summary>
        private System.Collections.ArrayList mReferenceAssemblies = new System.Collections.ArrayList();
        private Commands mCommands = new Commands();
        private Autodesk.Map.IM.Forms.Specialized.SharedValueCollection mSharedValues = new Autodesk.Map.IM.Forms.Specialized.SharedValueCollection();
        private bool mLicenseInit = false;
        private LogFile mLogFile;
        /// <summary>
        /// Guards LogOut so its teardown runs once; Init resets it to false so a new session can be
        /// logged out again.
        /// </summary>
        private bool mIsLoggedOut = false;

        /// <summary>
        /// When set, Init resolves the WINDOWS_USERNAME login through this principal instead of the
        /// identity of the running process.
        /// </summary>
        protected System.Security.Principal.IPrincipal mLoginPrincipal;

        private Autodesk.Map.IM.Services.ServiceRegistry mServices = new Autodesk.Map.IM.Services.ServiceRegistry();

        private bool? mKeepFormsInMemory;
        private bool mUseCommandLine = true;
        /// <summary>
        /// On the desktop a new dialog is created for every ShowOptionDialog call; in web mode it
        /// is reused until disposed.
        /// </summary>
        private ApplicationOptionsDialog mOptionForm;
        /// <summary>
        /// Reused until disposed and cleared by CloseAdminDialog; MessageBox lowers its TopMost
        /// flag for the duration of a desktop message box.
        /// </summary>
        private Autodesk.Map.IM.Forms.Desktop.AdministratorForm mAdminForm;
        private AbstractLoginPlugIn mLoginPlugIn;
        private LoginInfo mLoginInfo;
        /// <summary>
        /// Computed on first read of ClientIdentity and cached; an empty value means not yet
        /// computed.
        /// </summary>
        private string mClientIdentity = "";

        /// <summary>
        /// The setter removes the ExecuteCommand handler from the old instance before adding it to
        /// the new one, so only the current map interface forwards commands; assigning null just
        /// unsubscribes. The Synchronized attribute makes concurrent setters on this instance run
        /// one at a time.
        /// </summary>
        private Autodesk.Map.IM.Map.MapInterface mMapInterface
        {
            get
            {
                return mMapInterfaceInstance;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                if (mMapInterfaceInstance != null)
                {
                    mMapInterfaceInstance.ExecuteCommand -= mMapInterface_ExecuteCommand;
                }
                mMapInterfaceInstance = value;
                if (mMapInterfaceInstance != null)
                {
                    mMapInterfaceInstance.ExecuteCommand += mMapInterface_ExecuteCommand;
                }
            }
        }

        /// <summary>
        /// Runs the command-line script after the base handling of init-complete; in web mode
        /// PostInit calls this directly, and RunScript does nothing there.
        /// </summary>
        protected internal override void OnInitComplete()
        {
            base.OnInitComplete();

            RunScript();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Get the Application object (self reference)
        /// </summary>
        public override Autodesk.Map.IM.Forms.Application ApplicationObject
        {
            // Returns this instance, so code that goes through ApplicationObject.InitErrors and
            // code that uses this.InitErrors touch the same error stack.
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Access to the forms hashtable
        /// </summary>
        protected internal override System.Collections.Hashtable Forms
        {
            get
            {
                return knownForms;
            }
            set
            {
                knownForms = value;
            }
        }

        /// <summary>
        /// Access to the ViewMode flag
        /// </summary>
        public override bool ViewMode
        {
            get
            {
                return mViewMode;
            }
        }

        protected internal override bool AllowInteraction
        {
            get
            {
                return mAllowInteraction;
            }
        }

        protected internal override Autodesk.Map.IM.Forms.Web.Page Page
        {
            get
            {
                return mWebPage;
            }
        }

        /// <summary>
        /// Failures during login, initialization and workspace opening are collected here; success
        /// is judged by Count being zero or unchanged, not by a return value.
        /// </summary>
        public override Autodesk.Map.IM.Forms.ErrorStack InitErrors
        {
            get
            {
                return this.mInitErrors;
            }
        }

        public override Autodesk.Map.IM.Forms.PlugIns PlugIns
        {
            get
            {
                return mPlugIns;
            }
        }

        public override Autodesk.Map.IM.Forms.PlugIns OptionPlugIns
        {
            get
            {
                return mOptionPlugIns;
            }
        }

        protected internal override Autodesk.Map.IM.Forms.PlugIns ApplicationAdminPagePlugIns
        {
            get
            {
                return mApplicationAdminPagePlugIns;
            }
        }

        protected internal override Autodesk.Map.IM.Forms.PlugIns WorkspaceAdminPagePlugIns
        {
            get
            {
                return mWorkspaceAdminPagePlugIns;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Autodesk.Map.IM.Forms.PlugIns DialogControlPlugIns
        {
            get
            {
                return mDialogControlPlugIns;
            }
        }

        protected internal override System.Collections.Hashtable EventHandlers
        {
            get
            {
                return mEventHandlers;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Autodesk.Map.IM.Forms.PlugIns AllPlugIns
        {
            get
            {
                return mAllPlugins;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Autodesk.Map.IM.Map.MapInterface MapInterface
        {
            get
            {
                // Null before PostInit has run InitMapPlugIn, after InitMapInterface fails, and
                // after UnloadPlugIns.
                return mMapInterface;
            }
        }

        public override ApplicationDialogs Dialogs
        {
            get
            {
                return mDialogs;
            }
        }

        /// <summary>
        /// Get the reference to the documents collection
        /// </summary>
        /// <returns>Reference to the documents collection</returns>
        public override Documents Documents
        {
            get
            {
                return mDocuments;
            }
        }

        protected internal override Menus Menus
        {
            get
            {
                return mMenus;
            }
        }

        protected internal override Autodesk.Map.IM.Forms.ToolBars ToolBars
        {
            get
            {
                return mToolbars;
            }
        }

        public override Autodesk.Map.IM.Forms.ApplicationDesktop Desktop
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
            get
            {
                // Lazy creation: in web mode the Visual Basic Err.Raise call throws before
                // construction, so mDesktop stays null; on the desktop the first call creates the
                // object and later calls return the same one.
                if (mDesktop == null)
                {
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
                    {
                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, Autodesk.Map.IM.Forms.My.Resources.Resources.NotPossibleInWebMode, null, null);
                    }

                    mDesktop = new ApplicationDesktop((Autodesk.Map.IM.Forms.Application)this);
                }
                return mDesktop;

            }
        }

        public override ApplicationWeb Web
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
            get
            {
                // Mirror of Desktop: outside web mode the raised error prevents creation, so only
                // the web product ever gets an ApplicationWeb instance.
                if (mWeb == null)
                {
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
                    {
                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, Autodesk.Map.IM.Forms.My.Resources.Resources.NotPossibleInDesktopMode, null, null);
                    }

                    mWeb = new ApplicationWeb(this);
                }
                return mWeb;
            }
        }

        /// <summary>
        /// Web mode always reports a UI. On the desktop the answer depends on whether the desktop
        /// already has a main control, and reading it creates the desktop object through the lazy
        /// getter if needed.
        /// </summary>
        protected internal override bool ShowUI
        {
            get
            {
                bool val;
                if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
                {
                    val = true;
                }
                else
                {
                    val = this.Desktop.MainControl != null;
                }
                return val;
            }
        }

        public override bool UseCommandLine
        {
            get
            {
                return mUseCommandLine;
            }
            set
            {
                mUseCommandLine = value;
            }
        }

        public override Autodesk.Map.IM.Services.ServiceRegistry Services
        {
            get
            {
                return mServices;
            }
        }

        public override Autodesk.Map.IM.PlugInHandler.PlugInTarget TargetPlatform
        {
            get
            {
                return Autodesk.Map.IM.PlugInHandler.Handler.CurrentlyRunningPlugInTarget;
            }
        }

        #endregion

        #region Public properties - Application environment

        public override Autodesk.Map.IM.Forms.ApplicationMode Mode
        {
            get
            {
                Autodesk.Map.IM.Forms.ApplicationMode val;
                // Decides through Server.IsWeb, while most other members here compare
                // ProductInfo.CurrentlyRunning with the web product value.
                if (Server.IsWeb())
                {
                    val = ApplicationMode.Web;
                }
                else
                {
                    val = ApplicationMode.Desktop;
                }
                return val;
            }
        }

        public override string SessionId
        {
            get
            {
                return mSessionId;
            }
        }

        protected internal override string SetSessionId
        {
            set
            {
                mSessionId = value;
            }
        }

        public override Autodesk.Map.IM.Settings.Database Settings
        {
            get
            {
                // Looked up from Connection on every read and not cached, so it follows whatever
                // connection is current.
                return Autodesk.Map.IM.Settings.Extensions.GetSettings(Connection);
            }
        }

        public override Autodesk.Map.IM.Data.Sys.User User
        {
            get
            {
                // Null before Init adopts a connection and after LogOutSysConnection clears it.
                if (Connection == null)
                    return null;

                return Connection.SelectedUser;
            }
        }

        public override string BinDirectory
        {
            get
            {
                return Server.BinDirectory();
            }
        }

        /// <summary>
        /// Web mode uses the installation log directory. Otherwise the per-machine setting is read
        /// with the installation directory as its default, and a configured path that does not
        /// exist falls back to the installation directory; the setter writes the setting without
        /// checking the path, so a missing folder is ignored by the getter.
        /// </summary>
        public override string LogDirectory
        {
            get
            {
                string val;
                string programDirectory = Autodesk.Map.IM.Config.InstallationInfo.LogDirectory;
                if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    val = programDirectory;
                }
                else
                {
                    string programLogDirectory = this.Settings.ReadString("TOPOBASE", "LogDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, programDirectory);
                    if (!System.IO.Directory.Exists(programLogDirectory))
                    {
                        programLogDirectory = programDirectory;
                    }
                    val = programLogDirectory;
                }
                return val;
            }
            set
            {
                this.Settings.Write("TOPOBASE", "LogDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, value);
            }
        }

        public override string PicsDirectory
        {
            get
            {
                return Autodesk.Map.IM.Config.InstallationInfo.PicsDirectory;
            }
        }

        /// <summary>
        /// Same resolution as LogDirectory: web uses the installation data directory, the desktop
        /// uses the per-machine DataDirectory setting only when that folder exists.
        /// </summary>
        public override string DataDirectory
        {
            get
            {
                string val;
                string programDirectory = Autodesk.Map.IM.Config.InstallationInfo.DataDirectory;
                if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    val = programDirectory;
                }
                else
                {
                    string programDataDirectory = this.Settings.ReadString("TOPOBASE", "DataDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, programDirectory);
                    if (!System.IO.Directory.Exists(programDataDirectory))
                    {
                        programDataDirectory = programDirectory;
                    }
                    val = programDataDirectory;
                }
                return val;
            }
            set
            {
                this.Settings.Write("TOPOBASE", "DataDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, value);
            }
        }

        /// <summary>
        /// The setter is empty and marked obsolete, so assignments have no effect and reads always
        /// come from the installation info.
        /// </summary>
        public override string TempDirectory
        {
            get
            {
                return Autodesk.Map.IM.Config.InstallationInfo.TempDirectory;
            }
            [System.Obsolete("The temporary directory can't be changed.", false)]
            set
            {
            }
        }

        /// <summary>
        /// Same resolution as LogDirectory, using the ReportDirectory setting and the installation
        /// report directory as fallback.
        /// </summary>
        public override string ReportDirectory
        {
            get
            {
                string val;
                string programDirectory = Autodesk.Map.IM.Config.InstallationInfo.ReportDirectory;
                if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    val = programDirectory;
                }
                else
                {
                    string programReportDirectory = this.Settings.ReadString("TOPOBASE", "ReportDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, programDirectory);
                    if (!System.IO.Directory.Exists(programReportDirectory))
                    {
                        programReportDirectory = programDirectory;
                    }
                    val = programReportDirectory;
                }
                return val;
            }
            set
            {
                this.Settings.Write("TOPOBASE", "ReportDirectory", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, value);
            }
        }

        public override string RootDirectory
        {
            get
            {
                return Server.RootDirectory();
            }
        }

        /// <summary>
        /// Access to the connection object
        /// </summary>
        public override Autodesk.Map.IM.Data.Sys.SysConnection Connection
        {
            get
            {
                return mConnection;
            }
        }

        public override Autodesk.Map.IM.Data.Tools.ConnectionTools ConnectionTools
        {
            get
            {
                return mConnectionTools;
            }
        }

        /// <summary>
        /// Prefers the selected user's name; before a user is selected it returns the name given to
        /// Init, or an empty string before any Init.
        /// </summary>
        public override string Username
        {
            get
            {
                string val;
                if (this.User == null)
                {
                    val = mUsername;
                }
                else
                {
                    val = this.User.Name;
                }
                return val;
            }
        }

        /// <summary>
        /// Requires a selected user: User is null without a connection, and this getter reads
        /// User.ID directly.
        /// </summary>
        public override string UserId
        {
            get
            {
                return this.User.ID.ToString();
            }
        }

        /// <summary>
        /// Computed once per instance. Web mode gets a fixed label; on the desktop domain, machine
        /// and user are joined by slashes, trimmed and upper-cased, for example domain corp,
        /// machine pc1 and user user1 give CORP/PC1/USER1.
        /// </summary>
        public override string ClientIdentity
        {
            get
            {
                if (string.IsNullOrEmpty(mClientIdentity))
                {
                    if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                    {
                        mClientIdentity = "Web";
                    }
                    else
                    {
                        string newValue = ((System.Environment.UserDomainName + "/") +
                                    (System.Environment.MachineName + ("/" + System.Environment.UserName)));
                        mClientIdentity = newValue.Trim().ToUpper();
                    }
                }
                return mClientIdentity;
            }
        }

        #endregion

        #region  Public methods - user interaction

        /// <summary>
        /// Display a message box with an OK button
        /// </summary>
        public override void MsgBox(string prompt)
        {
            MessageBox(prompt);
        }

        /// <summary>
        /// The entry is added to InitErrors before the box is shown; when an exception is given its
        /// message is appended after a blank line.
        /// </summary>
        private void ErrBoxEx(System.Exception exceptionValue, string message)
        {
            this.InitErrors.Add(exceptionValue, message);
            if ((exceptionValue != null))
            {
                message = (message + "\r\n\r\n" + exceptionValue.Message);
            }
            MessageBox(message);
        }

        /// <summary>
        /// Displays a message in a message box with the OK button.
        /// </summary>
        public override void MessageBox(string prompt, string title)
        {
            MessageBox(prompt, title, System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// A null or empty title becomes the localized Information caption. On the desktop the
        /// admin form's TopMost flag is cleared while the modal box is open so the box is not
        /// covered by it, and it is set again afterwards.
        /// </summary>
        public override void MessageBox(string prompt, string title, System.Windows.Forms.MessageBoxIcon messageBoxIcon)
        {
            if (title == null) title = "";
            if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(title, "", false) == 0))
            {
                title = Autodesk.Map.IM.Forms.My.Resources.Resources.Information;
            }
            if ((Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web))
            {
                this.Desktop.Activate();
                bool TopMost = false;
                // Returns the first address that DNS lists for the local host name, of whatever
                // address family comes first, or an empty string if the lookup fails.
                if (mAdminForm != null && mAdminForm.TopMost)
                {
                    TopMost = true;
                    mAdminForm.TopMost = false;
                }
                System.Windows.Forms.MessageBox.Show(prompt, title, System.Windows.Forms.MessageBoxButtons.OK, messageBoxIcon);
                if (TopMost)
                {
                    mAdminForm.TopMost = true;
                }
            }
            else
            {
                // In web mode the prompt goes through Tools.ToJava before it is placed in the
                // single-quoted alert literal; the script is queued on the page, so this call
                // returns without waiting for the user.
                string js = ("alert('" + (Tools.ToJava(prompt) + "');\r\n"));
                this.Web.AddJavaScriptCode(js);
            }
        }

        /// <summary>
        /// Displays a message in a message box with the OK button.
        /// </summary>
        public override void MessageBox(string prompt)
        {
            MessageBox(prompt, "");
        }

        /// <summary>
        /// The Courier dialog is used only on the desktop and only when requested; every other case
        /// falls back to the plain two-argument MessageBox.
        /// </summary>
        public override void MessageBox(string prompt, string title, bool useCourierFont)
        {
            if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(title, "", false) == 0))
            {
                title = Autodesk.Map.IM.Forms.My.Resources.Resources.Information;
            }
            Autodesk.Map.IM.Forms.Desktop.MessageBoxCourier messageBox;
            if (useCourierFont & (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning))
            {
                messageBox = new Autodesk.Map.IM.Forms.Desktop.MessageBoxCourier();
                messageBox.Text = title;
                messageBox.Message = prompt;
                messageBox.ShowDialog();
            }
            else
            {
                MessageBox(prompt, title);
            }
        }

        /// <summary>
        /// Displays a message in a message box with the OK and Cancel buttons to return a boolean value.
        /// </summary>
        public override bool ConfirmBox(string prompt)
        {
            // Yes maps to true and No to false; the caption is the current product name. Web mode
            // hands the question to the web front end.
            bool val;
            if ((Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web))
            {
                this.Desktop.Activate();
                val = System.Windows.Forms.MessageBox.Show(prompt, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None) == System.Windows.Forms.DialogResult.Yes;
            }
            else
            {
                val = this.Web.ConfirmBox(prompt, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
            }
            return val;
        }

        public override bool ConfirmBox(string prompt, string title)
        {
            bool val;
            if ((Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web))
            {
                this.Desktop.Activate();
                val = System.Windows.Forms.MessageBox.Show(prompt, title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.None) == System.Windows.Forms.DialogResult.Yes;
            }
            else
            {
                val = this.Web.ConfirmBox(prompt, title);
            }
            return val;
        }

        public override void Continue(Autodesk.Map.IM.Forms.Events.InteractionEventHandler functionAddress)
        {
            Continue(functionAddress, null);
        }

        /// <summary>
        /// On the desktop the handler runs at once, synchronously and with a null sender; in web
        /// mode handler and arguments are stored on Server for a later request to pick up, so
        /// nothing runs during this call.
        /// </summary>
        public override void Continue(Autodesk.Map.IM.Forms.Events.InteractionEventHandler functionAddress, object data)
        {
            Autodesk.Map.IM.Forms.Events.InteractionEventArgs args = new Autodesk.Map.IM.Forms.Events.InteractionEventArgs();
            args.Data = data;
            if ((Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web))
            {
                functionAddress(null, args);
            }
            else
            {
                Autodesk.Map.IM.Forms.Server.ActiveInteractionContinueAddress = functionAddress;
                Autodesk.Map.IM.Forms.Server.ActiveInteractionContinueArgs = args;
            }
        }

        #endregion

        #region  Initialization

        /// <summary> 
        /// Creates the directories used for the application.
        /// </summary>
        private void CreateDirectories()
        {
            // Each directory is checked and created independently and failures are swallowed, so
            // one unwritable path does not stop the others. The directory getters re-read the
            // settings on every access.
            if (System.IO.Directory.Exists(this.LogDirectory) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.LogDirectory);
                }
                catch (System.Exception ex)
                {
                }
            }
            if (System.IO.Directory.Exists(this.TempDirectory) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.TempDirectory);
                }
                catch (System.Exception ex)
                {
                }
            }
            if (System.IO.Directory.Exists(this.DataDirectory) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.DataDirectory);
                }
                catch (System.Exception ex)
                {
                }
            }
            if (System.IO.Directory.Exists(this.ReportDirectory) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.ReportDirectory);
                }
                catch (System.Exception ex)
                {
                }
            }
            if (System.IO.Directory.Exists(this.PicsDirectory) == false)
            {
                try
                {
                    System.IO.Directory.CreateDirectory(this.PicsDirectory);
                }
                catch (System.Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Initialize the a new engine instance.
        /// </summary>
        protected internal void Init(Data.Sys.SysConnection sysConnection, string Username, string Password)
        {
            // Convenience overload for an already created connection: empty web map name, the
            // application key TBDesktop and the local address from GetIPAddress.
            Init(sysConnection, Username, Password, "", "TBDesktop", GetIPAddress());
        }

        /// <summary>
        /// Opens a fresh connection from the identifier. Every open failure records one message in
        /// InitErrors, disposes the connection and returns; the exception types only choose which
        /// message text is used.
        /// </summary>
        protected internal override void Init(Data.Provider.ConnectionIdentifier connectionIdentifier, string Username, string Password, string webMapName, string webApplicationKey, string IpAddress)
        {
            var connection = new Data.Sys.SysConnection(connectionIdentifier);
            try
            {
                connection.Open();
                if (!connection.IsOpen)
                {
                    this.InitErrors.AddSimple(null, Autodesk.Map.IM.Forms.My.Resources.Resources.CouldNotLogin);
                    connection.Dispose();
                    return;
                }
            }
            catch (Autodesk.Map.IM.Exception.DbException.NullPasswordGivenException ex)
            {
                this.InitErrors.AddSimple(null, Autodesk.Map.IM.Forms.My.Resources.Resources.ErrMsgNullPwd);
                connection.Dispose();
                return;
            }
            catch (Autodesk.Map.IM.Exception.DbException.InvalidUsernamePasswordException ex)
            {
                this.InitErrors.AddSimple(null, string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.CheckTBSys, ex.Message));
                connection.Dispose();
                return;
            }
            catch (Autodesk.Map.IM.Exception.IMException ex)
            {
                this.InitErrors.AddSimple(null, ex.Message);
                connection.Dispose();
                return;
            }
            catch (System.InvalidOperationException ex)
            {
                this.InitErrors.AddSimple(null, ex.Message);
                connection.Dispose();
                return;
            }
            catch (System.Exception ex)
            {
                this.InitErrors.AddSimple(null, ex.Message);
                connection.Dispose();
                return;
            }

            // The count is taken before the call because InitErrors may already hold entries; any
            // growth means the inner Init failed, and the connection opened here is disposed.
            int oldErrorCount = this.ApplicationObject.InitErrors.Count;
            Init(connection, Username, Password, webMapName, webApplicationKey, IpAddress);
            if (this.ApplicationObject.InitErrors.Count > oldErrorCount)
            {
                connection.Dispose();
            }
        }

        /// <summary>
        /// Initialize the a new engine instance.
        /// </summary>
        protected internal void Init(Data.Sys.SysConnection sysConnection, string Username, string Password, string webMapName, string webApplicationKey, string IpAddress)
        {
            // Cleared at the start so a LogOut after this Init runs its teardown again.
            mIsLoggedOut = false;

            if (Autodesk.Map.IM.Config.Product.ArcGIS == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning ||
                    Autodesk.Map.IM.Config.Product.ArcGISEmbedded == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                mLicenseInit = true;
            }

            // Null credentials are turned into empty strings so the settings write and
            // SetSelectedUser never receive null.
            if ((Username == null))
            {
                Username = "";
            }
            if ((Password == null))
            {
                Password = "";
            }

            var settings = new Settings.Disk();
            string prefix = null;

            // The Admin product stores its last user name under a separate section, for example
            // Admin_Login instead of Login, so both products remember their own last login.
            if (Autodesk.Map.IM.Config.Product.Admin == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                prefix = "Admin_";
            }
            else
            {
                prefix = "";
            }

            // The last user name is written only outside web mode and only while the default login
            // plug-in is active; if Init runs before Login has set a plug-in, the is test is false
            // and nothing is written.
            if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning))
            {
                if (LoginPlugIn is DefaultLoginPlugIn)
                    settings.Write(prefix + "Login", "LastUserName", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, Username);
            }

            mIpAddress = IpAddress;

            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                // True only when the ViewMode option, trimmed and upper-cased, equals TRUE, so "
                // true " counts and any other value or a missing option gives false.
                mViewMode = (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Autodesk.Map.IM.Forms.Server.GetCommandLineOption("ViewMode").Trim().ToUpper(), "TRUE", false) == 0);
            }

            // Server.MapName must be set here, before LoadAllPlugInDefinitions and InitMapPlugIn,
            // because both filter plug-ins by this name; web mode takes the caller's map name and
            // the other products get fixed names.
            switch (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                case Autodesk.Map.IM.Config.Product.ArcGIS:
                    Server.MapName = "AutoCAD Map 3D";
                    break;
                case Autodesk.Map.IM.Config.Product.Web:
                    Server.MapName = webMapName;
                    break;
                default:
                    Server.MapName = "Empty";
                    break;
            }

            // A connection that is not a system user is rejected before mConnection is assigned,
            // so the previous connection field stays as it was.
            if ((!sysConnection.IsTopobaseSystemUser))
            {
                this.InitErrors.AddSimple(null, Autodesk.Map.IM.Forms.My.Resources.Resources.NoTBSysUser);
                return;
            }
            this.mConnection = sysConnection;

            // Subscribed as soon as mConnection is set; LogOut unsubscribes before
            // LogOutSysConnection clears the field.
            SetupUserGroupHandler();

            this.mConnectionTools = new Data.Tools.ConnectionTools(mConnection);

            // Check for structure version conflicts
            string localErrorMessage = null;
            string detailsErrorMessage = null;
            int checkResult;
            // A non-zero result means the stored structure version conflicts with this program.
            checkResult = mConnection.CheckStructureVersion(out localErrorMessage, out detailsErrorMessage);
            if (checkResult != 0)
            {
                if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning))
                {
                    Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(  this.Desktop.MainWindowHandle,
                                                                    My.Resources.Resources.ErrorMessageVersionConflictFoundDuringLogIn,
                                                                    Autodesk.Map.IM.Config.ProductInfo.CurrentProductName,
                                                                    localErrorMessage,
                                                                    Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.Close,
                                                                    Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error,
                                                                    detailsErrorMessage,
                                                                    true);
                    // The desktop branch shows its own dialog and raises the error Count directly
                    // instead of adding an entry, so count-based checks in Login and the
                    // identifier Init still see a failure although no message is stored.
                    this.ApplicationObject.InitErrors.Count++;

                    return;
                }
                else
                {
                    // Web mode cannot show the dialog, so both texts are stored as one error
                    // separated by a blank line.
                    this.InitErrors.AddSimple(null, localErrorMessage + "\r\n\r\n" + detailsErrorMessage);
                    return;
                }
            }

            this.mUsername = Username;
            // The literal WINDOWS_USERNAME selects the operating-system user instead of a name and
            // password; the ordinal Visual Basic comparison is case-sensitive, so only that exact
            // spelling triggers it.
            if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Username, "WINDOWS_USERNAME", false) == 0))
            {
                Autodesk.Map.IM.Data.Sys.User user = null;
                try
                {
                    // mLoginPrincipal takes precedence; without it the connection resolves the
                    // identity of the running process.
                    if (mLoginPrincipal != null)
                    {
                        user = this.Connection.SetSelectedUserToOSUser(mLoginPrincipal);
                    }
                    else
                    {
                        user = this.Connection.SetSelectedUserToOSUser();
                    }
                }
                catch (Autodesk.Map.IM.Data.InvalidUsernameException ex)
                {
                    this.InitErrors.AddSimple(null, ex.Message);
                    return;
                }
                
                Username = user.Name.Trim().ToUpper();
            }
            else
            {
                if (this.Connection == null)
                {
                    return;
                }
                try
                {
                    // An invalid user name reports the exception text, while a wrong password
                    // reports a fixed message that names the user instead of the exception
                    // details.
                    this.Connection.SetSelectedUser(Username, Password);
                }
                catch (Autodesk.Map.IM.Data.InvalidUsernameException ex)
                {
                    this.InitErrors.AddSimple(null, ex.Message);
                    return;
                }
                catch (Autodesk.Map.IM.Data.InvalidPasswordException ex)
                {
                    this.InitErrors.AddSimple(null, string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.msgLoginDenied, Username));
                    return;
                }
            }

            // The Admin product requires an administrator; a guest connection gets its own message
            // before the general one.
            if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) && (Autodesk.Map.IM.Config.Product.Admin == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) && !this.User.IsAdmin)
            {
                if (this.Connection.IsGuestUser)
                {
                    this.InitErrors.AddSimple(null, Autodesk.Map.IM.Forms.My.Resources.Resources.AdminIsDisabled);
                    return;
                }
                this.InitErrors.AddSimple(null, string.Format(Autodesk.Map.IM.Forms.My.Resources.Resources.OnlyAdminCanStartAdmin, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName));
                return;
            }

            // The error stack is disabled before the loading phase; Login turns it on again around
            // its next Init call.
            this.InitErrors.Enabled = false;
            if (!this.mConnection.HasMetaTablesLoaded)
            {
                this.mConnection.LoadMetaTables();
            }

            //Create the directories used from application
            CreateDirectories();

            //Force creation of repository keys
            this.Settings.Write("Language", "IsLanguageEnabled", Autodesk.Map.IM.Settings.Dependency.AllUsers, true);

            //Add and Load Language Settings
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(this.Settings.ReadString("TOPOBASE", "LANGUAGE", Autodesk.Map.IM.Settings.Dependency.CurrentMachine), "", false) == 0)
            {
                // An empty LANGUAGE setting is initialized to EN for this machine.
                this.Settings.Write("TOPOBASE", "LANGUAGE", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, "EN");
            }

            mLanguageInfoText = Autodesk.Map.IM.Forms.My.Resources.Resources.Information;

            // The operation id stays Guid.Empty when debug logging is off; the EndOperation line
            // in finally is then dropped by log4net because the logger's debug level is disabled.
            var performanceOperationId = Guid.Empty;
            var performanceLogger = log4net.LogManager.GetLogger(Autodesk.Map.IM.Logging.PerformanceStrings.PerformanceLoggerName);
            // Order matters: application and license keys must be loaded before
            // LoadAllPlugInDefinitions filters on them, AllPlugIns must be filled before
            // LoadPlugInDefinitions splits it by type, and PostInit needs those collections.
            try
            {
                if (performanceLogger.IsDebugEnabled)
                {
                    performanceOperationId = Guid.NewGuid();
                    performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.BeginOperation, performanceOperationId, "Init Application");
                    if (Autodesk.Map.IM.Logging.PerformanceStrings.LogStackTrace)
                    {
                        performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                    }
                }

                //Load the application keys
                LoadApplicationKeys(webApplicationKey);

                //Load the license keys
                LoadLicenseKeys();

                //Load Plugin-Info
                LoadAllPlugInDefinitions(false);

                //Load Plugins
                LoadPlugInDefinitions();

                //Initialize Other things
                PostInit();

                // Broadcast that the Application is initialized
                OnApplicationInitialized(this);
            }
            finally
            {
                performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.EndOperation, performanceOperationId);
            }

        }

        /// <summary>
        /// Runs in this order: map plug-in from AllPlugIns, PlugIns.Init, OnPreLoad, menus, toolbar
        /// data, standard toolbars, OnInitToolbars, filters, then the web or desktop front end and
        /// finally OnLoad.
        /// </summary>
        private void PostInit()
        {
            //Initialize Map
            InitMapPlugIn();

            // init plugins
            this.PlugIns.Init();

            //Event## OnPreLoad
            this.OnPreLoad();

            //Initialize menus
            InitializeMenus();

            //Load Toolbar Info
            Autodesk.Map.IM.Data.Sys.Forms.ToolBarList toolbarTable = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarList(this.ConnectionTools.Connection);
            // The toolbar list is read once and reused for the filter tables and for every
            // toolbar's InitFilterApplication call.
            LoadApplicationToolbars(toolbarTable);

            //preload main standard toolbar
            this.ToolBars.Add(ApplicationToolbarType.Main);
            // The two standard toolbars exist before OnInitToolbars so handlers can see and extend
            // them; filters are applied afterwards so toolbars added by handlers are filtered too.
            this.ToolBars.Add(ApplicationToolbarType.MainAdmin);

            Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs args = new Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs();
            args.ToolBars = this.ToolBars;
            OnInitToolbars(args);

            // apply filters
            foreach (Autodesk.Map.IM.Forms.ToolBar item in this.ToolBars)
            {
                // Every toolbar, including those added by event handlers, receives the same item
                // and filter tables.
                item.InitFilterApplication(this.ConnectionTools, mApplicationToolBarItems, mApplicationToolBarFilters, toolbarTable);
            }

            // Show application desktop
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                // Web mode loads the page and reports init-complete here; the desktop instead
                // finishes through Desktop.InitDone.
                this.Web.Load();
                OnInitComplete();
            }
            else
            {
                this.Desktop.InitDone();
            }

            OnLoad();
        }

        /// <summary>
        /// Rebuilds both per-toolbar tables from scratch: items are matched to a toolbar by BarId,
        /// and a filter name is kept only when its rows match every user group of the current user.
        /// </summary>
        private void LoadApplicationToolbars(Autodesk.Map.IM.Data.Sys.Forms.ToolBarList toolBarList)
        {
            var tbi = new Autodesk.Map.IM.Data.Tools.RecordReader(this.Connection);
            var tbif = new Autodesk.Map.IM.Data.Tools.RecordReader(this.Connection);

            mApplicationToolBarItems.Clear();
            mApplicationToolBarFilters.Clear();
            long tbID;
            string itemName;
            string barName;

            var toolBarItemList = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemList(ConnectionTools.Connection);
            foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBar tb in toolBarList)
            {
                barName = tb.Name;
                tbID = tb.ID;
                System.Collections.Hashtable filterList = new System.Collections.Hashtable();
                System.Collections.Hashtable itemList = new System.Collections.Hashtable();
                // Hashtable.Add throws on a repeated key, so toolbar names in the list must be
                // unique.
                mApplicationToolBarFilters.Add(barName, filterList);
                mApplicationToolBarItems.Add(barName, itemList);

                foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBarItem item in toolBarItemList)
                {
                    if (item.BarId == tbID)
                    {
                        itemName = item.Name;
                        if (!itemList.ContainsKey(itemName))
                            itemList.Add(itemName, itemName);
                    }
                }

                // A user with no groups has a count of zero and no matching rows, so no filters
                // are added for that user.
                int userGroupCount = this.User.UserGroups.Count;

                // get all filters for the current user groups
                var filterUserGroupList = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilterList(ConnectionTools.Connection);
                var countHashTable = new Dictionary<string, int>();

                foreach (Autodesk.Map.IM.Data.Sys.UserGroup group in this.User.UserGroups)
                {
                    foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilter filter in filterUserGroupList)
                    {
                        // only toolbars of the usergroup
                        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(filter.UserGroupId, group.ID.ToString(), false) != 0)
                        {
                            continue;
                        }

                        // Each matching row adds one, so the count equals the number of matching
                        // rows. Example: a user in three groups with filter rows for Print in two
                        // of them gives 2, which is not 3, so Print stays unfiltered.
                        if (!countHashTable.ContainsKey(filter.Name))
                        {
                            countHashTable.Add(filter.Name, 0);
                        }

                        countHashTable[filter.Name] = countHashTable[filter.Name] + 1;
                    }
                }

                // The filter rows are not narrowed by toolbar, so each toolbar's filter table
                // receives the same set of names.
                foreach (KeyValuePair<string, int> entry in countHashTable)
                {
                    // toolbar is added to internal filter collection
                    if (entry.Value == userGroupCount)
                    {
                        itemName = entry.Key;
                        if (!filterList.ContainsKey(itemName))
                            filterList.Add(itemName, itemName);
                    }
                }
            }
        }

        /// <summary>
        /// Only the desktop front end has post-unload work.
        /// </summary>
        protected internal override void PostUnload()
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                this.Desktop.PostUnload();
            }
        }
        #endregion

        #region  Logout

        /// <summary>
        /// Runs once until the next Init. Forms close before plug-ins unload, the desktop quits
        /// after that, and the user handlers are detached while mConnection is still set, since
        /// LogOutSysConnection clears it.
        /// </summary>
        protected internal override void LogOut(bool ignoreErrors)
        {
            if (!mIsLoggedOut)
            {
                mIsLoggedOut = true;

                CloseForms(ignoreErrors);
                UnloadPlugIns();

                // close the application desktop
                if (mDesktop != null)
                {
                    mDesktop.Quit();
                }

                // Must precede LogOutSysConnection; afterwards mConnection is null and the
                // handlers could no longer be detached.
                UnloadUserGroupHandler();

                // close topoBase connection
                LogOutSysConnection(ignoreErrors);

                // Failures in Terminate are only logged, even when ignoreErrors is false, so the
                // helper connections below are still closed.
                if (LoginPlugIn != null)
                {
                    try
                    {
                        LoginPlugIn.Terminate();
                    }
                    catch (System.Exception ex)
                    {
                        log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Error(System.String.Format("Exception while calling LoginPlugIn.Terminate: {0}", ex.Message));
                    }
                }

                // close helper connections
                CloseHelperConnects(ignoreErrors);

                // Clears the globally active application only if it is this instance.
                if (System.Object.ReferenceEquals(this, Application.Active))
                {
                    Application.OnApplicationActivated(null);
                }
            }
        }

        /// <summary>
        /// The base version only drops the references and does not close or dispose the connection;
        /// subclasses override it for further teardown.
        /// </summary>
        protected internal virtual void LogOutSysConnection(bool ignoreErrors)
        {
            this.mConnection = null;
            this.mConnectionTools = null;
        }

        /// <summary>
        /// Unloads and empties the running plug-ins, then disposes the map interface; assigning
        /// null through the property also removes the ExecuteCommand handler.
        /// </summary>
        private void UnloadPlugIns()
        {
            // unload plugins which were loaded after the application was loaded
            this.PlugIns.Unload();
            this.PlugIns.Clear();

            // Dispose map interface plugin
            if ((mMapInterface != null))
            {
                mMapInterface.Dispose();
                mMapInterface = null;
            }
        }

        /// <summary>
        /// When ignoreErrors is false, the first Close failure is rethrown, so that form and every
        /// form after it are neither closed nor disposed.
        /// </summary>
        protected void CloseForms(bool ignoreErrors)
        {
            // Works on a copy of the values so the loop is not affected if closing a form changes
            // the Forms table.
            var keys = new System.Collections.ArrayList(this.Forms.Values);
            foreach (object key in keys)
            {
                if (key is Autodesk.Map.IM.Forms.Base.FormBase)
                {
                    Autodesk.Map.IM.Forms.Base.FormBase formBase = (Autodesk.Map.IM.Forms.Base.FormBase)key;
                    try
                    {
                        formBase.Close();
                    }
                    catch (System.Exception ex)
                    {
                        if (!ignoreErrors)
                        {
                            throw;
                        }
                    }
                    formBase.Dispose();
                }
                else if (key is Autodesk.Map.IM.Forms.Desktop.ApplicationForm)
                {
                    Autodesk.Map.IM.Forms.Desktop.ApplicationForm form = (Autodesk.Map.IM.Forms.Desktop.ApplicationForm)key;
                    try
                    {
                        form.Close();
                    }
                    catch (System.Exception ex)
                    {
                        if (!ignoreErrors)
                        {
                            throw;
                        }
                    }
                    form.Dispose();
                }
            }
        }
        #endregion

        #region  Map PlugIns

        /// <summary>
        /// The first map plug-in whose name equals Server.MapName wins. If none loads, the
        /// built-in empty connector is used, so mMapInterface is normally set after this.
        /// </summary>
        private void InitMapPlugIn()
        {
            var mapName = Server.MapName;

            foreach (Autodesk.Map.IM.Forms.PlugIn item in this.AllPlugIns)
            {
                if ((item.PlugInType == Autodesk.Map.IM.TbpReader.PlugInType.Map)
                            && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(item.Name, mapName, false) == 0)
                {
                    InitMapInterface(item, null, null);
                    break;
                }
            }

            if ((mMapInterface == null))
            {
                // Fallback when no map plug-in matched or loading failed: the empty connector is
                // loaded by assembly name.
                InitMapInterface(null, "Autodesk.Map.IM.EmptyConnector", "Autodesk.Map.IM.EmptyConnector.MyMap");
            }
        }

        /// <summary>
        /// Loads the type from the plug-in's assembly or from an assembly name, then creates it
        /// with the first constructor shape that exists. Any failure leaves mMapInterface null and
        /// shows a message instead of throwing.
        /// </summary>
        private void InitMapInterface(PlugIn plugIn, string assemblyname, string typeName)
        {
            try
            {
                System.Reflection.Assembly assembly;
                System.Type T;
                if (plugIn != null)
                {
                    assembly = plugIn.PlugInDefinition.GetOrLoadAssembly();
                    // Both GetType calls throw on a missing type and ignore case, so a class name
                    // that differs only in case still resolves.
                    T = assembly.GetType(plugIn.ClassNamespace + "." + plugIn.ClassName, true, true);
                }
                else
                {
                    assembly = System.Reflection.Assembly.Load(assemblyname);
                    T = assembly.GetType(typeName, true, true);
                }

                object[] constructorParam;
                // Preference order: (Application, bool), (bool, Application), (Application),
                // (bool), then parameterless. The bool tells the map interface whether the running
                // product is the one tested here.
                if ((T.GetConstructor(new System.Type[] { typeof(Autodesk.Map.IM.Forms.Application), typeof(bool) }) != null ))
                {
                    constructorParam = new object[] { this, Autodesk.Map.IM.Config.Product.ArcGIS == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning };
                }
                else if ((T.GetConstructor(new System.Type[] { typeof(bool), typeof(Autodesk.Map.IM.Forms.Application) }) != null ))
                {
                    constructorParam = new object[] { Autodesk.Map.IM.Config.Product.ArcGIS == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning, this };
                }
                else if ((T.GetConstructor(new System.Type[] { typeof(Autodesk.Map.IM.Forms.Application) }) != null ))
                {
                    constructorParam = new object[] { this };
                }
                else if ((T.GetConstructor(new System.Type[] { typeof(bool) }) != null ))
                {
                    constructorParam = new object[] { Autodesk.Map.IM.Config.Product.ArcGIS == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning };
                }
                else
                {
                    constructorParam = null;
                }

                if (plugIn != null)
                {
                    if (constructorParam != null)
                    {
                        mMapInterface = (Autodesk.Map.IM.Map.MapInterface)(plugIn.PlugInDefinition.CreateInstance(assembly, constructorParam));
                    }
                    else
                    {
                        mMapInterface = (Autodesk.Map.IM.Map.MapInterface)(plugIn.PlugInDefinition.CreateInstance(assembly));
                    }
                }
                else
                {
                    if (constructorParam != null)
                    {
                        mMapInterface = (Autodesk.Map.IM.Map.MapInterface)(Activator.CreateInstance(T, constructorParam));
                    }
                    else
                    {
                        mMapInterface = (Autodesk.Map.IM.Map.MapInterface)(Activator.CreateInstance(T));
                    }
                }

                // Web map interfaces get a back-reference to this application after construction.
                if ((mMapInterface is Autodesk.Map.IM.Forms.WebClient.IMap))
                {
                    var webMapInterface = (Autodesk.Map.IM.Forms.WebClient.IMap)mMapInterface;
                    webMapInterface.Application = this;
                }

                // Interaction is allowed only in web mode.
                mAllowInteraction = false;
                if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    mAllowInteraction = true;
                }
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                mMapInterface = null;
                this.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.ErrorLoadingMapInterface);
            }
            catch (System.Exception ex)
            {
                mMapInterface = null;
                this.MessageBox(ex.Message);
            }
        }

        #endregion

        #region Information about the Engine
        /// <summary>
        /// The version of the Forms engine
        /// </summary>
        public override long FormsVersion
        {
            get
            {
                return Server.Version;
            }
        }


        /// <summary>
        /// Loads all PlugInDefinitions
        /// </summary>
        protected internal override void LoadAllPlugInDefinitions(bool infoMode)
        {
            // In info mode an already filled list is kept as is. Otherwise the list is rebuilt:
            // info mode adds every definition unfiltered, normal mode applies the license, map
            // name, application key, job, namespace and inactive-license checks before sorting.
            if (!(infoMode && (this.AllPlugIns.Count > 0)))
            {
                // Requires an open Connection, since the job support flag is read from it.
                bool supportsJobs = Connection.SupportsJobs;
                var mapName = Autodesk.Map.IM.Forms.Server.MapName;
                AllPlugIns.Clear();

                foreach (Autodesk.Map.IM.TbpReader.TbpFile tbpFile in Autodesk.Map.IM.TbpReader.TbpFile.GetTbpFiles())
                {
                    foreach (Autodesk.Map.IM.TbpReader.PlugInDefinition pi in tbpFile.GetPlugInDefinitions(true))
                    {
                        if (infoMode)
                        {
                            AllPlugIns.Add(new PlugIn(pi));
                        }
                        else
                        {
                            //block registration of plugins, which concern the missing license keys

                            if (!string.IsNullOrEmpty(pi.GetAttribute("LicenseKey")))
                            {
                                // A license key not yet known is remembered upper-cased and
                                // inserted into the database as an active key, so each key is
                                // inserted at most once per application instance.
                                string key = pi.GetAttribute("LicenseKey").Trim().ToUpper();
                                if (!mAllLicenseKeys.ContainsKey(key))
                                {
                                    mAllLicenseKeys.Add(key, key);

                                    Autodesk.Map.IM.Data.Sys.Forms.LicenseKeyList licenseKeyList = new Autodesk.Map.IM.Data.Sys.Forms.LicenseKeyList(ApplicationObject.Connection);
                                    Autodesk.Map.IM.Data.Sys.Forms.LicenseKey licenseKey = new Autodesk.Map.IM.Data.Sys.Forms.LicenseKey();
                                    licenseKey.Key = pi.GetAttribute("LicenseKey");
                                    licenseKey.Active = true;
                                    licenseKeyList.Insert(licenseKey);
                                }
                            }

                            // The map name filter is not applied to map plug-ins. InitMapPlugIn
                            // needs them all in AllPlugIns to pick the one matching
                            // Server.MapName.
                            if (string.IsNullOrEmpty(pi.GetAttribute("MapName")) || Microsoft.VisualBasic.CompilerServices.Operators.CompareString(pi.GetAttribute("MapName"), mapName, false) == 0 || pi.PlugInType == Autodesk.Map.IM.TbpReader.PlugInType.Map)
                            {
                                // Plug-ins without an ApplicationKey pass; otherwise the attribute
                                // must appear in Keys exactly as written.
                                if (string.IsNullOrEmpty(pi.GetAttribute("ApplicationKey")) || this.Keys.Contains(pi.GetAttribute("ApplicationKey")))
                                {
                                    //wenn kein JobServer vorhanden ist nur Plugins laden, die nicht von Jobservern abhängig sind
                                    if (supportsJobs | !string.Equals(pi.GetAttribute("RequireJobs"), "True", StringComparison.OrdinalIgnoreCase))
                                    {
                                        string ns = pi.Namespace;
                                        // block plugin
                                        if (!String.Equals(ns, "Autodesk.Map.IM.Generic.Basis"))
                                        {
                                            // Plug-ins whose license key is in the inactive list
                                            // are left out.
                                            if (string.IsNullOrEmpty(pi.GetAttribute("LicenseKey")) || !mLicenseKeys.ContainsKey(pi.GetAttribute("LicenseKey")))
                                            {
                                                var plugIn = new Autodesk.Map.IM.Forms.PlugIn(pi);
                                                AllPlugIns.Add(plugIn);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Sorting runs only after a full rebuild, not in the early-return info case.
                SortPlugIns();
            }
        }

        /// <summary>
        /// Orders plug-ins by Priority while keeping load order for equal priorities, and stores
        /// the result as a new AllPlugIns collection.
        /// </summary>
        private void SortPlugIns()
        {
            var list = new System.Collections.ArrayList();
            var hash = new System.Collections.Hashtable();
            int i = 0;
            string s;
            foreach (Autodesk.Map.IM.Forms.PlugIn plugIn in this.AllPlugIns)
            {
                i += 1;
                // Builds a zero-padded key so string order equals numeric order for non-negative
                // priorities up to six digits. Example: priorities 5, 1, 5 give 000005:0000000001,
                // 000001:0000000002 and 000005:0000000003, which sort to the second, first, then
                // third plug-in.
                s = Microsoft.VisualBasic.Strings.Format(plugIn.Priority, "000000") + ":" + Microsoft.VisualBasic.Strings.Format(i, "0000000000");
                list.Add(s);
                hash.Add(i, plugIn);
            }
            list.Sort();
            Autodesk.Map.IM.Forms.PlugIns newPlugIns = new PlugIns(this);
            foreach (object item in list)
            {
                s = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(item);
                // Recovers the sequence number after the colon and uses it to fetch the plug-in
                // back from the hash.
                i = System.Convert.ToInt32(Math.Round(Microsoft.VisualBasic.Conversion.Val(s.Substring(s.IndexOf(":", StringComparison.Ordinal) + 1))));
                newPlugIns.Add((Autodesk.Map.IM.Forms.PlugIn)hash[i]);
            }
            mAllPlugins = newPlugIns;
        }

        public override System.Collections.ArrayList ReferenceAssemblies
        {
            get
            {
                return mReferenceAssemblies;
            }
        }

        /// <summary>
        /// Loads specific PlugInDefinitions
        /// </summary>
        private void LoadPlugInDefinitions()
        {
            // Only PlugIns and DialogControlPlugIns are cleared here; the option, admin-page and
            // workspace-page collections are only appended to.
            var mapName = Autodesk.Map.IM.Forms.Server.MapName;
            this.PlugIns.Clear();
            this.DialogControlPlugIns.Clear();

            foreach (Autodesk.Map.IM.Forms.PlugIn plugIn in this.AllPlugIns)
            {
                switch (plugIn.PlugInType)
                {
                    case Autodesk.Map.IM.TbpReader.PlugInType.ApplicationPlugIn:
                    case Autodesk.Map.IM.TbpReader.PlugInType.ApplicationFlyIn:
                        // Each per-type collection receives a clone, so AllPlugIns keeps its own
                        // instances.
                        this.PlugIns.Add(plugIn.Clone());
                        break;
                    case Autodesk.Map.IM.TbpReader.PlugInType.DialogControl: // DialogView Content (i.e. Tab)
                        DialogControlPlugIns.Add(plugIn.Clone());
                        break;
                        
                    case Autodesk.Map.IM.TbpReader.PlugInType.ApplicationOptionPage: // Option
                        OptionPlugIns.Add(plugIn.Clone());
                        break;
                    case Autodesk.Map.IM.TbpReader.PlugInType.ApplicationAdminPage: // Admin
                        ApplicationAdminPagePlugIns.Add(plugIn.Clone());
                        break;
                    case Autodesk.Map.IM.TbpReader.PlugInType.WorkspaceAdminPage: // WindowGroup Admin
                        WorkspaceAdminPagePlugIns.Add(plugIn.Clone());
                        break;
                    case Autodesk.Map.IM.TbpReader.PlugInType.ReferenceAssembly:
                        // Reference assemblies are stored by name only, without duplicates.
                        if (!ReferenceAssemblies.Contains(plugIn.AssemblyName))
                            ReferenceAssemblies.Add(plugIn.AssemblyName);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Every collection is created with a back-reference to this instance before any login, so
        /// the getters never return null until Dispose.
        /// </summary>
        protected internal ApplicationImpl()
        {
            mUsername = "";
            mDialogs = new ApplicationDialogs(this);
            mDocuments = new DocumentsImplementation(this);
            mInitErrors = new ErrorStack(this);
            mWarningList = new WarningList(this);
            mMenus = new Menus(this);
            mPlugIns = new PlugIns(this);
            mDialogControlPlugIns = new PlugIns(this);
            mOptionPlugIns = new PlugIns(this);
            mApplicationAdminPagePlugIns = new PlugIns(this);
            mWorkspaceAdminPagePlugIns = new PlugIns(this);
            mAllPlugins = new PlugIns(this);
            mSecurityLog = new SecurityLog((Application)this);
            mLogFile = new LogFile(this);

            mInfo = new ApplicationInfo(this);

            // Hooked here and unhooked as the last step of Dispose.
            SetupExceptionHandler();
        }

        #endregion

        #region Refreshing the web application
        public override void Refresh()
        {
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                this.Web.Refresh();
            }
        }

        #endregion

        #region Exception Handling

        /// <summary>
        /// Outside web mode, UI-thread exceptions and unhandled exceptions of the application
        /// domain are both routed to OnGlobalException.
        /// </summary>
        private void SetupExceptionHandler()
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            { 
                System.Windows.Forms.Application.ThreadException += HandleAppException;
                AppDomain.CurrentDomain.UnhandledException += HandleDomainException;
            }
        }

        private void UnloadExceptionHandler()
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                System.Windows.Forms.Application.ThreadException -= HandleAppException;
                AppDomain.CurrentDomain.UnhandledException -= HandleDomainException;
            }
        }

        private void HandleAppException(object sender, System.Threading.ThreadExceptionEventArgs tex)
        {
            OnGlobalException(sender, tex.Exception);
        }

        private void HandleDomainException(object sender, UnhandledExceptionEventArgs uex)
        {
            System.Exception ex = (System.Exception)uex.ExceptionObject;
            OnGlobalException(sender, ex);

            if (uex.IsTerminating)
            {
                // When the runtime reports a terminating exception, the process exits with code 1
                // after the dialog has been shown.
                System.Environment.Exit(1);
            }
        }

        protected string GetIPAddress()
        {
            string val;
            string retVal = "";
            try
            {
                retVal = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0].ToString();
            }
            catch (System.Exception ex)
            {
            }
            val = retVal;
            return val;
        }

        /// <summary>
        /// ThreadAbortException is ignored, so aborted threads do not open the exception dialog.
        /// </summary>
        private void OnGlobalException(object sender, System.Exception ex)
        {
            #region "Java-Exception-Bugfix"
            if (!(ex is System.Threading.ThreadAbortException))
            {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
            #endregion
        }
        #endregion

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region Dialogs

        public override void OpenDialog(string name, string filter)
        {
            OpenDialog(name, filter, false);
        }

        /// <summary>
        /// An unknown name does nothing. With the bypass handler, the document's OnInfo may rewrite
        /// name and filter; an empty name then cancels, and the new name must also resolve to a
        /// dialog.
        /// </summary>
        public override void OpenDialog(string name, string filter, bool useBypassHandler)
        {
            Autodesk.Map.IM.Forms.Dialog dialog = this.Dialogs.Item(name);
            if ((dialog != null))
            {
                if (useBypassHandler)
                {
                    // Name and filter are passed by reference, so the values after this call are
                    // the ones used below.
                    dialog.Document.OnInfo(ref name, ref filter);
                    if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name, "", false) == 0))
                        return;
                    dialog = this.Dialogs.Item(name);
                    if ((dialog == null))
                        return;
                }
                dialog.Show(filter);
            }
        }

        #endregion

        #region FormLocator

        /// <summary>
        /// FormLocator is constructed only for its effect on the form; the instance is not kept.
        /// </summary>
        public override void LocateForm(System.Windows.Forms.Form form)
        {
            new Autodesk.Map.IM.Forms.FormLocator(Connection, form, "", true);
        }

        public override void LocateForm(System.Windows.Forms.Form form, bool saveSize)
        {
            new Autodesk.Map.IM.Forms.FormLocator(Connection, form, Microsoft.VisualBasic.CompilerServices.Conversions.ToString(saveSize), true);
        }

        public override void LocateForm(System.Windows.Forms.Form form, string name, bool saveSize)
        {
            new Autodesk.Map.IM.Forms.FormLocator(Connection, form, name, saveSize);
        }

        #endregion

        #region Help

        public override void ShowHelp()
        {
            ShowHelp("", "", "");
        }

        public override void ShowHelp(string helpContext)
        {
            ShowHelp("", helpContext, helpContext);
        }

        /// <summary>
        /// Default help file names used by the desktop and web help paths.
        /// </summary>
        internal const String DEFAULT_HELPFILE = @"AdministratorGuide.chm";
        internal const String DEFAULT_WEBHELPFILE = @"index.html";
        internal const String DEFAULT_WEBHELPFILE_PARAMETER = @"?contextId=";
        internal const String DEFAULT_MAINHELPSUBDIRECTORY = "help";
        /// <summary>
        /// Minus one means no help process yet; passed by reference so desktop help can track the
        /// process it started across calls.
        /// </summary>
        private int lastHelpProcessId = -1;

        public override void ShowHelp(string desktopFilename, string desktopContext)
        {
            ShowHelp(desktopFilename, desktopContext, "");
        }

        /// <summary>
        /// Web mode builds a relative help URL and opens it from the page; the desktop delegates to
        /// ApplicationDesktop.ShowHelp with the file and context.
        /// </summary>
        public override void ShowHelp(string desktopFilename, string desktopContext, string webUrl)
        {                
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                if (String.IsNullOrEmpty(webUrl))
                {
                    webUrl = DEFAULT_WEBHELPFILE;
                }
                else
                {
                    // Only the file name without extension becomes the context id, for example
                    // Topics\intro.htm gives index.html?contextId=intro, which the next steps turn
                    // into help/index.html?contextId=intro.
                    webUrl = DEFAULT_WEBHELPFILE + DEFAULT_WEBHELPFILE_PARAMETER + System.IO.Path.GetFileNameWithoutExtension(webUrl);
                }

                webUrl = webUrl.Replace(@"\", @"/");
                if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(Microsoft.VisualBasic.Strings.Left(webUrl, 1), "/", false) != 0)
                {
                    webUrl = "/" + webUrl;
                }

                webUrl = DEFAULT_MAINHELPSUBDIRECTORY + webUrl;
                // The script prefixes a base URL when the page defines the global object it tests,
                // otherwise the path is opened relative to the current page.
                string js = "var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL()+'../appext/' : '';\r\n";
                js = js + "window.open(baseURL+'" + webUrl + "');"; 

                this.Web.AddJavaScriptCode(js);
            }
            else
            {
                // The single-argument ShowHelp passes its context both here and as the web URL, so
                // each mode picks the part it uses.
                ApplicationDesktop.ShowHelp(this, ref lastHelpProcessId, desktopFilename, desktopContext);
            }
        }

        #endregion

        #region mMapInterface_ExecuteCommand
        /// <summary>
        /// Forwards each command raised by the map interface as a server event with an empty
        /// argument.
        /// </summary>
        private void mMapInterface_ExecuteCommand(object sender, Autodesk.Map.IM.Map.MapInterface.ExecuteCommandEventArgs e)
        {
            Autodesk.Map.IM.Forms.Server.FireEvent(e.Command, "");
        }
        #endregion

        #region SuddenDeath
        /// <summary>
        /// log4net is shut down first so buffered log output is written before the process is
        /// killed.
        /// </summary>
        public override void SuddenDeath()
        {
            log4net.LogManager.Shutdown();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            // Reached only if Kill returns while the process is still running; it then shows a
            // message and tries again, without end.
            while (true)
            {
                System.Windows.Forms.MessageBox.Show(Autodesk.Map.IM.Forms.My.Resources.Resources.ColdNotStopProcess);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        #endregion

        /// <summary>
        /// Empty keys are skipped and all keys are trimmed and upper-cased. mAllLicenseKeys is not
        /// cleared here, so keys from earlier loads stay in it.
        /// </summary>
        private void LoadLicenseKeys()
        {
            mLicenseKeys.Clear();

            foreach (Autodesk.Map.IM.Data.Sys.Forms.LicenseKey licensekey in new Autodesk.Map.IM.Data.Sys.Forms.LicenseKeyList(this.Connection))
            {
                    if ((!string.IsNullOrEmpty(licensekey.Key)))
                    {
                        string account = licensekey.Key.Trim().ToUpper();
                        if ((account.Length > 0))
                        {
                            // Only inactive rows go into mLicenseKeys, which
                            // LoadAllPlugInDefinitions uses to block plug-ins.
                            if (!licensekey.Active && !mLicenseKeys.ContainsKey(account))
                                mLicenseKeys.Add(account, account);

                            if (!mAllLicenseKeys.ContainsKey(account))
                                mAllLicenseKeys.Add(account, account);
                        }
                    }
            }
        }

        /// <summary>
        /// Rebuilds Keys with the caller's default key first, then every key row from the database,
        /// trimmed, upper-cased and without duplicates; for example " tbdesktop " becomes
        /// TBDESKTOP.
        /// </summary>
        private void LoadApplicationKeys(string defaultAppKey)
        {
            var tbi = new Autodesk.Map.IM.Data.Tools.RecordReader(this.Connection);

            if (defaultAppKey == null)
                defaultAppKey = "";
            defaultAppKey = defaultAppKey.Trim().ToUpper();
            Keys.Clear();
            // A positive comparison with the empty string means the key is not empty, so an empty
            // default adds nothing.
            if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(defaultAppKey, "", false) > 0)
                Keys.Add(defaultAppKey);

            foreach (Autodesk.Map.IM.Data.Sys.Forms.ApplicationKey row in new Autodesk.Map.IM.Data.Sys.Forms.ApplicationKeyList(this.Connection))
            {
                string account = row.Key.Trim().ToUpper();
                if (!Keys.Contains(account))
                    Keys.Add(account);
            }
             
        }

        public override System.Collections.ArrayList Keys
        {
            get
            {
                return mKeys;
            }
        }

        /// <summary>
        /// The desktop shows a new modal dialog on each call; web mode reuses one dialog until it
        /// is disposed.
        /// </summary>
        public override void ShowOptionDialog()
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) 
            {
                mOptionForm = new Forms.ApplicationOptionsDialog(this);
                mOptionForm.Desktop.ShowDialog();
            }
            else
            {
                // Recreated only when missing or disposed, so web state survives between calls.
                if ((mOptionForm == null || mOptionForm.IsDisposed))
                {
                    mOptionForm = new Forms.ApplicationOptionsDialog(this);
                }
                mOptionForm.Show();
            }
        }

        public override Autodesk.Map.IM.Forms.ApplicationInfo Info
        {
            get
            {
                return mInfo;
            }
        }

        public override System.Collections.Hashtable MenuFilter
        {
            get
            {
                return mMenuFilter;
            }
            // Replacing the table refreshes the desktop menus at once; web mode only stores it.
            set
            {
                mMenuFilter = value;
                if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    this.Desktop.RefreshMenuFilter();
                }
            }
        }

        /// <summary>
        /// Returns true only after an Init that leaves InitErrors empty. The loop ends on success,
        /// on a null LoginInfo, or when GetLoginInfo throws; after a failed attempt with another
        /// plug-in the default plug-in takes over and keeps asking.
        /// </summary>
        protected internal override bool Login()
        {
            AbstractLoginPlugIn loginPlugIn = null;

            bool tryAgain = true, result = false;

            DefaultLoginPlugIn defaultLoginPlugIn = new DefaultLoginPlugIn();
            defaultLoginPlugIn.Initialize(this);
            this.SetLoginPlugIn = defaultLoginPlugIn;  // Wird für jeden Fall gesetzt, hier werden auch Exceptions abgefangen, bei denen LoginPlugIn nicht mehr null ist und das falsche Login-Panel anzeigt

            // The first supported plug-in whose Initialize returns true is used; the default
            // plug-in is the fallback when none accepts.
            var supportedPlugIns = AbstractLoginPlugIn.GetLoginPlugIns();

            if ((supportedPlugIns.Count > 0))
            {
                foreach (AbstractLoginPlugIn m_LoginPlugIn in supportedPlugIns)
                {
                    if (m_LoginPlugIn.Initialize(this))
                    {
                        loginPlugIn = m_LoginPlugIn;
                        break;
                    }
                }
            }

            if (loginPlugIn == null)
            {
                //fallback to default plugin
                loginPlugIn = defaultLoginPlugIn;
            }

            var logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
             
            // Each attempt clears the errors, enables collection only for the duration of Init,
            // and then judges the attempt by the error count.
            do
            {
                LoginInfo loginInfo;
                
                try
                {                    
                    loginInfo = loginPlugIn.GetLoginInfo(string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName));
                    if (loginInfo == null)
                    {
                        logger.Info("The login info from LoginPlugIn is null");
                        tryAgain = false;
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    logger.Error(String.Format("Exeption while call LoginInPlugIn.GetLoginInfo: {0}", ex.Message));
                    tryAgain = false;
                    break;
                }

                // Cleared before each attempt so errors from a failed try do not count against the
                // next one.
                this.ApplicationObject.InitErrors.Clear();
                this.ApplicationObject.InitErrors.Enabled = true;
                this.SetLoginPlugIn = loginPlugIn;
                Init(loginInfo.ConnectionIdentifier, loginInfo.Username, loginInfo.Password, "", "TBDesktop", GetIPAddress());
                this.ApplicationObject.InitErrors.Enabled = false;

                // The LoginInfo is kept only after a successful attempt.
                if ((this.InitErrors.Count == 0))
                {
                    // store login info, e.g. for reuse when re-opening the workspace
                    LoginInfo = loginInfo;
                    tryAgain = false;
                    result = true;
                    break;
                }
                else
                {
                    // A custom plug-in gets one attempt; after its first failure the loop keeps
                    // going with the default plug-in.
                    if (!(loginPlugIn is DefaultLoginPlugIn))
                    {
                        loginPlugIn = defaultLoginPlugIn;
                    }
                    result = false;
                }
            }
            while (tryAgain);            

            return result;
        }

        /// <summary>
        /// Adds the six standard menus, lets OnInitMenus handlers extend them, then loads this
        /// user's filter, records every menu name in the system table, and refreshes the desktop.
        /// </summary>
        private void InitializeMenus()
        {
            this.Menus.Add(ApplicationMenuType.Workspace);
            this.Menus.Add(ApplicationMenuType.Tools);
            this.Menus.Add(ApplicationMenuType.Help);
            this.Menus.Add(ApplicationMenuType.WorkspaceAdmin);
            this.Menus.Add(ApplicationMenuType.ToolsAdmin);
            this.Menus.Add(ApplicationMenuType.HelpAdmin);
            // Handlers run after the standard menus exist and before filtering, so menus they add
            // are filtered and stored too.
            Autodesk.Map.IM.Forms.Events.MenusEventArgs args = new Autodesk.Map.IM.Forms.Events.MenusEventArgs();
            args.Menus = this.Menus;
            OnInitMenus(args);
            LoadMenuFilter();
            UpdateMenuItemTable();
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                this.Desktop.RefreshMenuFilter();
            }
        }

        /// <summary>
        /// Same rule as the toolbar filters: a menu name is filtered only when its filter rows
        /// match every user group of the current user, counted once per matching row.
        /// </summary>
        private void LoadMenuFilter()
        {
            mMenuFilter.Clear();

            // determine the number of user groups
            int count = this.User.UserGroups.Count;

            // get all filters for the current user groups
            string menuName;
            var filterUserGroupList = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(this.Connection);
            var countHashTable = new Dictionary<string, int>();

            // With no user groups the count is zero and no rows match, so nothing is filtered.
            foreach (Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter filter in filterUserGroupList)
            {
                foreach (Autodesk.Map.IM.Data.Sys.UserGroup group in this.User.UserGroups)
                {
                    if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(filter.UserGroupId, group.ID.ToString(), false) == 0))
                    {
                        // only menus of the usergroup
                        if (!countHashTable.ContainsKey(filter.Name))
                        {
                            countHashTable.Add(filter.Name, 0);
                        }

                        countHashTable[filter.Name] = countHashTable[filter.Name] + 1;
                    }
                }
            }

            // check if the menu has matches for all user groups
            foreach (KeyValuePair<string, int> entry in countHashTable)
            {
                // menu is added to internal filter collection
                if (entry.Value == count)
                {
                    menuName = entry.Key;
                    if ((!this.mMenuFilter.ContainsKey(menuName)))
                        this.mMenuFilter.Add(menuName, menuName);
                }
            }
        }

        /// <summary>
        /// Adds every top-level menu and nested item that is not yet in the system menu table;
        /// existing rows are left untouched.
        /// </summary>
        private void UpdateMenuItemTable()
        {
            var menuItems = new System.Collections.Hashtable();

            // fill in hash table for existing menu entries in the menu table
            string name;
            var menuTable = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemList(this.Connection);
            foreach (Autodesk.Map.IM.Data.Sys.Forms.MenuItem item in menuTable)
            {
                name = item.Name;
                if ((!menuItems.ContainsKey(name)))
                    menuItems.Add(name, name);
            }

            var menus = this.Menus;
            foreach (Menu menu in menus)
            {
                name = menu.Name;
                // Menus with an empty name are skipped along with their children.
                if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name, "", false) > 0))
                {
                    if ((!menuItems.ContainsKey(name)))
                    {
                        menuItems.Add(name, name);
                        Autodesk.Map.IM.Data.Sys.Forms.MenuItem row = new Autodesk.Map.IM.Data.Sys.Forms.MenuItem();
                        row.Name = name;
                        row.ParentName = "";
                        row.Caption = menu.Text;
                        menuTable.Add(row);
                    }
                    UpdateMenuItemTableChildMenus(name, menu.MenuItems, menuItems, menuTable);
                }
            }
        }

        /// <summary>
        /// Item names are stored as paths joined by a vertical bar. Example: menu Tools with item
        /// Export holding Csv gives rows Tools|Export with parent Tools and Tools|Export|Csv with
        /// parent Tools|Export.
        /// </summary>
        private void UpdateMenuItemTableChildMenus(string parentName, Autodesk.Map.IM.Forms.MenuItems menuItems, System.Collections.Hashtable menuItemList, Autodesk.Map.IM.Data.Sys.Forms.MenuItemList menuItemTable)
        {
            string name;
            foreach (Autodesk.Map.IM.Forms.MenuItem item in menuItems)
            {
                if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(item._Internal.Name, "", false) > 0))
                {
                    // The dynamic placeholder item and everything below it are not stored.
                    if (!(string.Compare(item._Internal.Name, "Autodesk.Map.IM.Forms.SpecialMenuType.Dynamic", StringComparison.Ordinal) == 0))
                    {
                        name = parentName + "|" + item._Internal.Name;
                        if ((!menuItemList.ContainsKey(name)))
                        {
                            menuItemList.Add(name, name);
                            Autodesk.Map.IM.Data.Sys.Forms.MenuItem row = new Autodesk.Map.IM.Data.Sys.Forms.MenuItem();
                            row.Name = name;
                            row.ParentName = parentName;
                            row.Caption = item.Description;
                            menuItemTable.Add(row);
                        }
                        if ((item.MenuItems.Count > 0))
                        {
                            UpdateMenuItemTableChildMenus(name, item.MenuItems, menuItemList, menuItemTable);
                        }
                    }
                }
            }
        }


        public override string VersionString
        {
            get
            {
                return Server.VersionString;
            }
        }

        public override long Version
        {
            get
            {
                return Server.Version;
            }
        }

        #region SecurityLog

        public override SecurityLog SecurityLog
        {
            get
            {
                return mSecurityLog;
            }
        }

        public override string IpAddress
        {
            get
            {
                return mIpAddress;
            }
        }

        #endregion
        /// <summary>
        /// Returns an open helper connection for a document, opening and caching it on first use;
        /// it returns null when no document matches or opening fails, and a failed open is not
        /// cached so the next call tries again.
        /// </summary>
        protected internal override Autodesk.Map.IM.Data.Tools.ConnectionTools GetHelperConnection(string documentName)
        {
            // A null documentName throws here; the name is matched ignoring case against document
            // names.
            documentName = documentName.Trim().ToUpper();
            Autodesk.Map.IM.Data.Tools.ConnectionTools helperConnect;

            if ((mHelperConnectionTools.ContainsKey(documentName)))
            {
                helperConnect = (Autodesk.Map.IM.Data.Tools.ConnectionTools)mHelperConnectionTools[documentName];
            }
            else
            {
                helperConnect = null;

                foreach (Autodesk.Map.IM.Data.Sys.Document document in this.Connection.Documents)
                {
                    if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(document.Name.ToUpper(), documentName, false) == 0))
                    {
                        Autodesk.Map.IM.Data.Provider.Connection tempHelperConnect = new Data.Provider.Connection(document.ConnectionIdentifier);
                        try
                        {
                            // Open errors are swallowed, leaving the result null.
                            tempHelperConnect.Open();
                            Autodesk.Map.IM.Data.Tools.ConnectionTools tempConnectionTools = new Data.Tools.ConnectionTools(tempHelperConnect);
                            helperConnect = tempConnectionTools;
                            mHelperConnectionTools.Add(documentName, tempConnectionTools);
                        }
                        catch (System.Exception ex)
                        {
                        }
                    }
                }
            }
            return helperConnect;
        }

        /// <summary>
        /// Close errors are rethrown unless ignoreErrors is set, and then the remaining connections
        /// are not handled. The cache itself is cleared in Dispose.
        /// </summary>
        protected internal override void CloseHelperConnects(bool ignoreErrors)
        {
            Autodesk.Map.IM.Data.Tools.ConnectionTools helperConnect;
            foreach (System.Collections.DictionaryEntry entry in mHelperConnectionTools)
            {
                helperConnect = ((Autodesk.Map.IM.Data.Tools.ConnectionTools)entry.Value);
                try
                {
                    helperConnect.Connection.Close();
                }
                catch (System.Exception ex)
                {
                    if (!ignoreErrors)
                    {
                        throw;
                    }
                }
                helperConnect.Connection.Dispose();
            }
        }

        public override void Interaction(Autodesk.Map.IM.Forms.Events.InteractionEventHandler functionAddress)
        {
            Interaction(functionAddress, null);
        }

        /// <summary>
        /// The handler runs through Server.RunInteractionThread with a null sender and the data in
        /// the event arguments.
        /// </summary>
        public override void Interaction(Autodesk.Map.IM.Forms.Events.InteractionEventHandler functionAddress, object data)
        {
            Autodesk.Map.IM.Forms.Events.InteractionEventArgs args = new Autodesk.Map.IM.Forms.Events.InteractionEventArgs();
            args.Data = data;
            Autodesk.Map.IM.Forms.Server.RunInteractionThread(functionAddress, null, 0, args);
        }

        public override void OpenUrl(string url)
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                this.Desktop.ShowDocument(url);
            }
            else
            {
                // The URL is encoded with JavaScriptStringEncode so quotes in it cannot end the
                // single-quoted script literal.
                this.Web.AddJavaScriptCode("window.open('" + System.Web.HttpUtility.JavaScriptStringEncode(url) + "');");
            }
        }

        public override void ShowAdminDialog()
        {
            ShowAdminDialog("", "");
        }

        /// <summary>
        /// Desktop only and only for administrators. The non-short-circuit &amp; evaluates
        /// User.IsAdmin in web mode as well, so a selected user is required in both modes.
        /// </summary>
        public override void ShowAdminDialog(string parent, string name)
        {
            if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) & this.ApplicationObject.User.IsAdmin)
            {
                if (mAdminForm == null || mAdminForm.IsDisposed)
                {
                    mAdminForm = new Autodesk.Map.IM.Forms.Desktop.AdministratorForm();
                }

                mAdminForm.TopMost = true;
                mAdminForm.Show();

                // An element is activated when either the parent or the name is non-empty.
                if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name, "", false) > 0) | (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(parent, "", false) > 0))
                {
                    mAdminForm.ActivateAdminElement(parent, name);
                }

                mAdminForm.ShowInTaskbar = false;
                mAdminForm.ShowInTaskbar = true;
                mAdminForm.BringToFront();
                mAdminForm.Activate();
            }
        }

        public override void CloseAdminDialog()
        {
            if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) & this.ApplicationObject.User.IsAdmin)
            {
                if ((mAdminForm != null && !mAdminForm.IsDisposed))
                {
                    mAdminForm.Close();
                    // Clearing the reference makes the next ShowAdminDialog create a new form.
                    mAdminForm = null;
                }
            }
        }

        public override void CloseAdminDialogPlugins()
        {
            if (!(Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning) & this.ApplicationObject.User.IsAdmin)
            {
                if ((mAdminForm != null && !mAdminForm.IsDisposed))
                {
                    mAdminForm.ClosePlugIns();
                }
            }
        }

        /// <summary>
        /// All overloads route to the name-and-status version; a null status uses the plug-in's
        /// plain OpenWorkspace.
        /// </summary>
        public override bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace workspace)
        {
            return OpenWorkspace(workspace.Name, null);
        }
        public override bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace name, Autodesk.Map.IM.Data.Util.IStatusDisplay status)
        {
            return OpenWorkspace(name.Name, status);
        }
        public override bool OpenWorkspace(string name)
        {
            return OpenWorkspace(name, null);
        }

        /// <summary>
        /// Returns false for an unknown workspace, a missing workspace plug-in, a cancelled close
        /// of the current workspace, or errors while opening. Unexpected exceptions force-close the
        /// workspace and are rethrown only if the shared handler cannot handle them.
        /// </summary>
        public override bool OpenWorkspace(string name, Autodesk.Map.IM.Data.Util.IStatusDisplay status)
        {
            bool result = false;
            // Application event senders are registered before anything else so opening events can
            // be delivered.
            Autodesk.Map.IM.Forms.Server.RegisterApplicationEventSenders();

            var performanceOperationId = Guid.Empty;
            var performanceLogger = log4net.LogManager.GetLogger(Autodesk.Map.IM.Logging.PerformanceStrings.PerformanceLoggerName);
            try
            {
                if (performanceLogger.IsDebugEnabled)
                {
                    performanceOperationId = Guid.NewGuid();
                    performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.BeginOperation, performanceOperationId, "Open Workspace " + name);
                    if (Autodesk.Map.IM.Logging.PerformanceStrings.LogStackTrace)
                    {
                        performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                    }
                }

                // Names are checked against the connection's workspaces before any state changes.
                if (!this.ApplicationObject.Connection.Workspaces.Contains(name))
                {
                    result = false;
                }
                else
                {
                    this.OpenWorkspaceInProgress = true;
                    PlugIn wsPlugIn = this.ApplicationObject.PlugIns.Item("Autodesk.Map.IM.Management.WorkspacePlugIn");
                    if (wsPlugIn == null)
                    {
                        return false;
                    }

                    var workspacePlugIn = (IWorkspacePlugIn)wsPlugIn.PlugInObject;
                    // An already open workspace is closed first; if its closing is cancelled, the
                    // new one is not opened.
                    if (workspacePlugIn.SelectedWorkspace != null && !CloseWorkspace())
                    {
                        this.OpenWorkspaceInProgress = false;
                        return false;
                    }

                    try
                    {
                        // The desktop main window and admin form stay locked while opening;
                        // finally unlocks them even when opening throws.
                        LockMenu(true);

                        workspacePlugIn.SelectedWorkspace = this.ApplicationObject.Connection.Workspaces[name];
                        // Errors from opening are collected fresh and judged by the count after
                        // the finally block.
                        this.ApplicationObject.InitErrors.Clear();
                        this.ApplicationObject.InitErrors.Enabled = true;

                        OnWorkspaceOpening();
                        if (status == null)
                        {
                            workspacePlugIn.OpenWorkspace();
                        }
                        else
                        {
                            workspacePlugIn.OpenWorkspace(status);
                        }

                        // The opened workspace becomes the default only when the machine setting
                        // asks to reopen the last workspace.
                        if (this.ApplicationObject.Settings.ReadBoolean("MANAGEMENT", "OPEN_LAST_WORKSPACE", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, false))
                        {
                            this.ApplicationObject.Settings.Write("MANAGEMENT", "DEFAULT_WORKSPACE", Autodesk.Map.IM.Settings.Dependency.CurrentMachine, workspacePlugIn.SelectedWorkspace.ID.ToString());
                        }
                    }
                    finally
                    {
                        LockMenu(false);
                        this.ApplicationObject.InitErrors.Enabled = false;
                    }

                    this.OpenWorkspaceInProgress = false;

                    // Any collected error closes the half-opened workspace and reports failure.
                    if (this.ApplicationObject.InitErrors.Count > 0)
                    {
                        this.ApplicationObject.CloseWorkspace();
                        return false;
                    }

                    OnWorkspaceOpened();
                    result = true;
                }
            }
            catch (System.Exception ex)
            {
                this.OpenWorkspaceInProgress = false;
                CloseWorkspace(true, true);
                var canHandle = Autodesk.Map.IM.Exception.Extensions.CanHandleException(ex);
                var errorHandled = Extensions.HandleException(this, ex, canHandle, null);
                // A handled value of zero means the exception was not handled, and it is rethrown.
                if (Microsoft.VisualBasic.CompilerServices.Conversions.ToLong(errorHandled) == 0)
                {
                    // Exception could not be handled -> rethrow
                    throw;
                }
                result = false;
            }
            finally
            {
                performanceLogger.DebugFormat(Autodesk.Map.IM.Logging.PerformanceStrings.EndOperation, performanceOperationId);
            }

            this.OpenWorkspaceInProgress = false;
            return result;
        }

        /// <summary>
        /// Activates the application in order to show the user interface.
        /// </summary>
        public override void Activate()
        {
            OnApplicationActivated();
        }

        /// <summary>
        /// Only acts on the desktop with a UI: locks the main control, hides its control box and
        /// disables an open admin form.
        /// </summary>
        private void LockMenu(bool locked)
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                if (ShowUI)
                {
                    this.Desktop.MainControl.Locked = locked;
                    this.Desktop.MainControl.ControlBox = !locked;
                    if ((mAdminForm != null && !mAdminForm.IsDisposed))
                    {
                        mAdminForm.Enabled = !locked;
                    }
                }
            }
        }

        public override bool CloseWorkspace()
        {
            return CloseWorkspace(false, false);
        }

        /// <summary>
        /// Raises the closing event, which may cancel unless force is set, then closes through the
        /// workspace plug-in and raises the closed event. With ignoreErrors each stage's exceptions
        /// are swallowed; the result is true whenever the cancel check is passed.
        /// </summary>
        protected internal override bool CloseWorkspace(bool force, bool ignoreErrors)
        {
            Autodesk.Map.IM.Forms.Events.CancelEventArgs cancelArgs = new Autodesk.Map.IM.Forms.Events.CancelEventArgs();
            cancelArgs.Cancel = false;
            try
            {
                base.OnWorkspaceClosing(cancelArgs);
            }
            catch (System.Exception ex)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }

            // Force overrides a cancel request.
            if ((cancelArgs.Cancel && !force))
            {
                return false;
            }

            try
            {
                OnWorkspaceClose();
            }
            catch (System.Exception ex)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }

            // Without the workspace plug-in only the events run.
            PlugIn wsPlugIn = this.ApplicationObject.PlugIns.Item("Autodesk.Map.IM.Management.WorkspacePlugIn");
            if (wsPlugIn != null)
            {
                var workspacePlugIn = (IWorkspacePlugIn)wsPlugIn.PlugInObject;
                workspacePlugIn.CloseWorkspace(ignoreErrors);
            }

            try
            {
                // Document event senders are cleared after OnWorkspaceClosed has been raised.
                OnWorkspaceClosed();
                Autodesk.Map.IM.Forms.Server.ClearDocumentEventSenders();
            }
            catch (System.Exception ex)
            {
                if (!ignoreErrors)
                {
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Null when the workspace plug-in is missing or has no selected workspace.
        /// </summary>
        public override Autodesk.Map.IM.Data.Sys.Workspace Workspace
        {
            get
            {
                Autodesk.Map.IM.Data.Sys.Workspace selectedWs = null;
                PlugIn wsPlugIn = this.ApplicationObject.PlugIns.Item("Autodesk.Map.IM.Management.WorkspacePlugIn");
                if (wsPlugIn != null)
                {
                    var workspacePlugIn = (IWorkspacePlugIn)wsPlugIn.PlugInObject;
                    if (workspacePlugIn.SelectedWorkspace != null)
                    {
                        selectedWs = workspacePlugIn.SelectedWorkspace;
                    }
                }
                return selectedWs;
            }
        }

        /// <summary>
        /// Ermöglicht den Zugriff auf die Commands-Auflistung.
        /// </summary>
        public override Commands Commands
        {
            get
            {
                return mCommands;
            }
        }

        /// <summary>
        /// Gibt die SharedValueCollection zurück. Diese dient dem sharen von Objekten zur Laufzeit.
        /// </summary>
        public override Autodesk.Map.IM.Forms.Specialized.SharedValueCollection SharedValues
        {
            get
            {
                return mSharedValues;
            }
        }

        public override AbstractLoginPlugIn LoginPlugIn
        {
            get
            {
                return mLoginPlugIn;
            }
        }

        protected internal override AbstractLoginPlugIn SetLoginPlugIn
        {
            set
            {
                mLoginPlugIn = value;
            }
        }

        public override Forms.LoginInfo LoginInfo
        {
            get
            {
                return mLoginInfo;
            }
            set
            {
                mLoginInfo = value;
            }
        }

        /// <summary>
        /// Paired with UnloadUserGroupHandler; subscribing twice without unloading would run each
        /// handler twice.
        /// </summary>
        private void SetupUserGroupHandler()
        {
            if ((mConnection != null))
            {
                mConnection.UserGroupRemoving += UserGroupRemoving;
                mConnection.UserRemoving += UserRemoving;
            }
        }

        private void UnloadUserGroupHandler()
        {
            if ((mConnection != null))
            {
                mConnection.UserGroupRemoving -= UserGroupRemoving;
                mConnection.UserRemoving -= UserRemoving;
            }
        }

        private void UserGroupRemoving(object sender, Autodesk.Map.IM.Events.UserGroupEventArgs e)
        {
            // Group settings are removed first, then the refresh marker is updated.
            RemoveUserGroupSpecificSettings(e.UserGroup.ID.ToString());
            RefreshMetaTableInfo();
        }

        private void UserRemoving(object sender, Autodesk.Map.IM.Events.UserEventArgs e)
        {
            RemoveUserSpecificSettings(e.User);
            RefreshMetaTableInfo();
        }

        /// <summary>
        /// A user that is being removed leaves no settings of its own behind.
        /// </summary>
        private void RemoveUserSpecificSettings(Autodesk.Map.IM.Data.Sys.User user)
        {
            this.Settings.Delete(user);
        }

        /// <summary>
        /// Writes the current time to a setting shared by all users, so each user or group removal
        /// gives it a new value.
        /// </summary>
        private void RefreshMetaTableInfo()
        {
            this.ApplicationObject.Settings.Write("SYSTEM", "METATABLEREFRESH", Autodesk.Map.IM.Settings.Dependency.AllUsers, Microsoft.VisualBasic.DateAndTime.Now.ToString());
        }

        /// <summary>
        /// A user group that is being removed leaves no menu or toolbar filters behind.
        /// </summary>
        private void RemoveUserGroupSpecificSettings(string userGroupId)
        {
            DeleteMenuFilter(userGroupId);
            DeleteToolbarFilter(userGroupId);
        }

        /// <summary>
        /// Rows are collected first and deleted afterwards, so the list is not changed while it is
        /// enumerated.
        /// </summary>
        private void DeleteMenuFilter(string userGroupId)
        {
            var menuItemFilterList = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(ApplicationObject.Connection);
            List<Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter> deleteMenuItemFilterList = new List<Data.Sys.Forms.MenuItemFilter>();
            foreach (Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter menuItem in menuItemFilterList)
            {
                if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(menuItem.UserGroupId, userGroupId, false) == 0))
                {
                    deleteMenuItemFilterList.Add(menuItem);
                }
            }

            foreach (Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter menuItem in deleteMenuItemFilterList)
            {
                menuItemFilterList.Delete(menuItem);
            }
        }

        private void DeleteToolbarFilter(string userGroupId)
        {
            var toolBarItemFilterList = new Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilterList(ApplicationObject.Connection);
            List<Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilter> deleteMenuItemFilterList = new List<Data.Sys.Forms.ToolBarItemFilter>();
            foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilter menuItem in toolBarItemFilterList)
            {
                if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(menuItem.UserGroupId, userGroupId, false) == 0))
                {
                    deleteMenuItemFilterList.Add(menuItem);
                }
            }

            foreach (Autodesk.Map.IM.Data.Sys.Forms.ToolBarItemFilter menuItem in deleteMenuItemFilterList)
            {
                toolBarItemFilterList.Delete(menuItem);
            }
        }

        protected internal override WarningList WarningList
        {
            get
            {
                return mWarningList;
            }
        }

        public override LogFile LogFile
        {
            get
            {
                return mLogFile;
            }
        }


        #region Compile and Execute Methods for DynamicCode

        /// <summary>
        /// Compiles Visual Basic source against the framework and product assemblies and returns an
        /// instance of the last public class in the result, or null with details in errorMessage.
        /// Test mode adds an earlier compile whose warnings are collected, prefixed with Warning:.
        /// </summary>
        public override object Compile(string sourceCode, int lineOffset, bool testMode, ref string errorMessage)
        {
            System.Collections.Generic.List<Microsoft.CodeAnalysis.Diagnostic> errors = null;
            errorMessage = "";
            object newObj;

            // The DLL names are appended directly to this path, so BinDirectory must end with a
            // directory separator.
            string baseDir = ApplicationObject.BinDirectory;

            System.Collections.Generic.List<Microsoft.CodeAnalysis.PortableExecutableReference> references;
            references = new System.Collections.Generic.List<Microsoft.CodeAnalysis.PortableExecutableReference>() {
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysDataAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysPriCoreAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysRuntimeAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.SysWinFormAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.MSVBAssembly),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(Autodesk.Map.IM.Tools.AssemblyGenerator.MSVBCoreAssembly),

                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Forms.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Forms.Report.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Data.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Data.Tools.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Graphic.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Settings.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Util.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Exception.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Map.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Utilities.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Utilities.App.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Config.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.PlaneGeometry.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.Tracing.dll"),
                Autodesk.Map.IM.Tools.AssemblyGenerator.GetPortableRef(baseDir + "Autodesk.Map.IM.LogicalTopology.dll")
            };

            // Both helpers rewrite sourceCode by reference before compiling.
            Autodesk.Map.IM.Forms.DialogControls.Tools.AddCodeReferences(ref sourceCode, references);
            Autodesk.Map.IM.Forms.DialogControls.Tools.AddImports(ref sourceCode);

            // First step compilation:
            // Create the compiled assembly in memory
            if (testMode == true)
            {
                try
                {
                    // This compile, with explicit options such as Option Strict Off, is used only
                    // to collect warnings; its assembly is discarded.
                    Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilationOptions options = new Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilationOptions(Microsoft.CodeAnalysis.OutputKind.DynamicallyLinkedLibrary, null, null, "Script", null, null, Microsoft.CodeAnalysis.VisualBasic.OptionStrict.Off, true, true, false, null, false, Microsoft.CodeAnalysis.OptimizationLevel.Release, true, null, null, default(System.Collections.Immutable.ImmutableArray<byte>), default(System.Nullable<bool>), Microsoft.CodeAnalysis.Platform.AnyCpu, Microsoft.CodeAnalysis.ReportDiagnostic.Error, null, true, false, null, null, null, null, null, false, false, Microsoft.CodeAnalysis.MetadataImportOptions.Public);
                    System.Reflection.Assembly newAssembly = Autodesk.Map.IM.Tools.AssemblyGenerator.CreateAssembly(Autodesk.Map.IM.Tools.AssemblyGenerator.CompileVB(sourceCode, references, options), out errors);
                }
                catch (System.Exception ex)
                {
                    errorMessage = ex.Message + "\r\n\r\n";
                    return null;
                }

                // Check for errors in this code
                if (errors.Count > 0)
                {
                    // Only warnings are reported here; errors are reported by the second compile.
                    foreach (Microsoft.CodeAnalysis.Diagnostic compilerError in errors)
                    {
                        if (compilerError.Severity == Microsoft.CodeAnalysis.DiagnosticSeverity.Warning)
                        {
                            errorMessage = errorMessage + "Warning:" + compilerError.ToString();
                        }
                    }
                }
            }

            System.Reflection.Assembly assembly;
            try
            {
                // The real compile passes null options; if CreateAssembly throws, any warning text
                // already collected stays in front of the exception message.
                assembly = Autodesk.Map.IM.Tools.AssemblyGenerator.CreateAssembly(Autodesk.Map.IM.Tools.AssemblyGenerator.CompileVB(sourceCode, references, null), out errors);
            }
            catch (System.Exception ex)
            {
                errorMessage = errorMessage + ex.Message + "\r\n\r\n";
                return null;
            }

            // Check for errors in this code
            if (errors.Count > 0)
            {
                // Every diagnostic of this compile is reported with the Error: prefix and no
                // object is created.
                foreach (Microsoft.CodeAnalysis.Diagnostic compilerError in errors)
                {
                    errorMessage = errorMessage + "Error:" + compilerError.ToString();
                }
                newObj = null;
            }
            else
            {
                try
                {
                    // If no public class exists, the type name stays empty, GetType throws, and
                    // the message is returned with null.
                    string objTypename = "";
                    System.Type[] types = assembly.GetTypes();
                    for (int i = 0; i <= types.Length - 1; i++)
                    {
                        System.Type type = types[i];
                        if (type.IsClass && type.IsPublic)
                        {
                            objTypename = type.FullName;
                        }
                    }
                    // When several public classes exist, the last one in GetTypes order is
                    // instantiated with its parameterless constructor.
                    newObj = Activator.CreateInstance(assembly.GetType(objTypename, true, true));
                }
                catch (System.Exception ex)
                {
                    errorMessage = errorMessage + ex.Message + "\r\n\r\n";
                    newObj = null;
                }
            }

            return newObj;
        }
        #endregion

        /// <summary>
        /// Desktop only: reads the file named by the RunScript command-line argument, wraps it in a
        /// class, compiles it, reports any error text, and calls Init on the resulting object. Any
        /// exception is shown in the Courier message box.
        /// </summary>
        private void RunScript()
        {
            if (Autodesk.Map.IM.Config.Product.Web != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                try
                {
                    // An empty argument means no script, and nothing happens.
                    string runfilename = this.Desktop.GetCommandLineArg("RunScript");
                    if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(runfilename, "", false) > 0))
                    {
                        string mycode;
                        //Read runfile
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(runfilename))
                        {
                            // The file body becomes the body of a class that inherits
                            // ApplicationScript, so it must contain member declarations valid
                            // inside that class.
                            mycode = "Public Class BatchTest\r\n";
                            mycode = mycode + "inherits Autodesk.Map.IM.Forms.Specialized.ApplicationScript\r\n";
                            mycode = mycode + sr.ReadToEnd() + "\r\n";
                            mycode = mycode + "End Class\r\n";
                            sr.Close();
                        }

                        //Execute runfile
                        string errorMessage = "";
                        // Compiled without test mode, so errorMessage carries compile or creation
                        // errors only, never warnings.
                        Autodesk.Map.IM.Forms.Specialized.ApplicationScript myobject = (Autodesk.Map.IM.Forms.Specialized.ApplicationScript)(Compile(mycode, -2, false, ref errorMessage));
                        if ((Microsoft.VisualBasic.CompilerServices.Operators.CompareString(errorMessage, "", false) > 0))
                        {
                            this.ApplicationObject.MessageBox(errorMessage);
                        }
                        if ((myobject != null))
                        {
                            myobject.Init(this);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    new Autodesk.Map.IM.Forms.Desktop.MessageBoxCourier { Message = ex.Message }.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Builds a mailto URI and opens it through OpenUrl; subject and body are escaped with
        /// EscapeDataString, while addresses, cc and bcc are appended as given.
        /// </summary>
        public override void SendEMail(String emailAddresses, String cc, String bcc, String subject, String body)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("mailto:");
            sb.Append(emailAddresses);
            // The first parameter gets a question mark and each later one an ampersand. Example:
            // addresses ops, subject Hi there and cc qa give mailto:ops?subject=Hi%20there&cc=qa.
            string separator = "?";

            if (!String.IsNullOrEmpty(subject))
            {
                subject = System.Uri.EscapeDataString(subject);
                sb.Append(separator + "subject=");
                sb.Append(subject);
                separator = "&";
            }

            if (!String.IsNullOrEmpty(cc))
            {
                sb.Append(separator + "cc=");
                sb.Append(cc);
                separator = "&";
            }

            if (!String.IsNullOrEmpty(bcc))
            {
                sb.Append(separator + "bcc=");
                sb.Append(bcc);
                separator = "&";
            }

            if (!String.IsNullOrEmpty(body))
            {
                body = System.Uri.EscapeDataString(body);
                sb.Append(separator + "body=");
                sb.Append(body);
            }

            OpenUrl(sb.ToString());
        }

        /// <summary>
        /// The exception argument is not used; only title and message are shown. A null title
        /// becomes the product name.
        /// </summary>
        public override void ShowErrorMessage(System.Exception ex, string title, string message)
        {
            if (title == null)
            {
                title = Autodesk.Map.IM.Config.ProductInfo.CurrentProductName;
            }
            if (Autodesk.Map.IM.Config.Product.Web == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                MessageBox(message, title);
            }
            else
            {
                // The wrapper lets OnShowingErrorMessage handlers take over the message before any
                // box is shown.
                var msgBoxObj = new MessageBoxInvokeWrapper(message, title, OnShowingErrorMessage);
                // Off the UI thread the call is queued with BeginInvoke, so this method returns
                // before the box appears.
                if (Desktop.InvokeRequired)
                {
                    Action showMsgBoxMethod = msgBoxObj.ShowDesktop;
                    Desktop.BeginInvoke(showMsgBoxMethod);
                }
                else
                {
                    msgBoxObj.ShowDesktop();
                }
            }
        }

        /// <summary>
        /// Captures message, title and handler so the display can be queued to the UI thread as a
        /// parameterless Action.
        /// </summary>
        private class MessageBoxInvokeWrapper
        {
            private string msg;
            private string title;
            private Autodesk.Map.IM.Forms.Events.ShowMessageHandler showMessageHandler;

            internal MessageBoxInvokeWrapper(string message, string title, Autodesk.Map.IM.Forms.Events.ShowMessageHandler handler)
            {
                msg = message;
                this.title = title;
                showMessageHandler = handler;
            }

            internal void ShowDesktop()
            {
                var eventArgs = new Autodesk.Map.IM.Forms.Events.ShowMessageEventArgs();
                eventArgs.Message = msg;
                eventArgs.Title = title;
                // A handler that sets Handled suppresses the standard error box.
                showMessageHandler(this, eventArgs);

                if (!eventArgs.Handled)
                {
                    System.Windows.Forms.MessageBox.Show(msg, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// LogOut runs first with errors ignored, then the desktop, login info, services,
        /// connection and all collections are released, and the exception handlers are unhooked
        /// last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (!disposedValue)
            {
                if (disposing)
                {
                    // LogOut calls Desktop.Quit, so it must run before the desktop is disposed and
                    // cleared.
                    this.LogOut(true);

                    if ((this.mDesktop != null))
                    {
                        this.mDesktop.Dispose();
                        this.mDesktop = null;
                    }

                    Autodesk.Map.IM.Forms.Server.ClearApplicationEventSenders();
                    if ((this.LoginInfo != null))
                    {
                        this.LoginInfo.Dispose();
                        this.LoginInfo = null;
                    }

                    this.Services.Dispose();

                    this.mConnectionTools = null;

                    if ((mConnection != null))
                    {
                        this.mConnection.Dispose();
                        this.mConnection = null;
                    }

                    this.mDialogs = null;
                    this.mDocuments.CloseAll(true);
                    this.mDocuments = null;
                    this.mInitErrors.Clear();
                    this.mInitErrors = null;
                    this.mWarningList = null;
                    this.mMenus.Dispose();
                    this.mMenus = null;
                    this.mMenuFilter.Clear();
                    this.mToolbars = null;
                    this.mPlugIns.Reset();
                    this.mPlugIns = null;
                    this.mDialogControlPlugIns.Clear();
                    this.mDialogControlPlugIns = null;
                    this.mOptionPlugIns.Clear();
                    this.mOptionPlugIns = null;
                    this.mApplicationAdminPagePlugIns.Clear();
                    this.mApplicationAdminPagePlugIns = null;
                    this.mWorkspaceAdminPagePlugIns.Clear();
                    this.mWorkspaceAdminPagePlugIns = null;
                    this.mAllPlugins.Clear();
                    this.mAllPlugins = null;
                    this.mEventHandlers.Clear();
                    this.knownForms.Clear();
                    this.mWebPage.Clear();
                    this.mApplicationToolBarFilters.Clear();
                    this.mApplicationToolBarItems.Clear();
                    this.mKeys.Clear();
                    this.mInfo = null;
                    this.mLicenseKeys.Clear();
                    this.mAllLicenseKeys.Clear();
                    this.mSecurityLog = null;
                    this.mHelperConnectionTools.Clear();
                    this.mReferenceAssemblies.Clear();
                    this.mCommands = null;
                    this.mSharedValues = null;
                    this.mLogFile = null;
                    mLoginPrincipal = null;

                    this.UnloadExceptionHandler();
                }
            }
            // Set even when disposing is false, so a later call does nothing.
            this.disposedValue = true;
        }
    }
}
