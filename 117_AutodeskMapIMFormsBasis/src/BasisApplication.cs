/*
 * Plugs a set of menu items and one toolbar button into the host application and wires them to
 * help, options, password change and administrator launch actions. The constructor subscribes to
 * the host's InitMenus, InitToolBars, Load and Unload events and creates every item. Each item
 * property that has a handler moves its Click subscription from the old item to the new one.
 * InitMenus and InitToolBars place items by product type, user rights and connection mode, and
 * UseAdmin decides both admin entries. Load registers four named commands that call the same
 * public methods the clicks use, and Unload removes those names again.
 */
using System;
using System.Diagnostics;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.Forms.Basis;

/// <summary>
/// Nothing in this class calls the four lifecycle handlers directly; they run only when the
/// inherited events fire.
/// </summary>
public class BasisApplication : ApplicationPlugIn
{
    /// <summary>
    /// Backing fields for the item properties below. Even the constructor writes them only through
    /// those properties, so the Click wiring in the setters stays in step with the stored item.
    /// </summary>
    private MenuItem _mnuLogin;
    private MenuItem _mnuQuit;
    private MenuItem _mnuChangePassword;
    private MenuItem _mnuOptions;
    private MenuItem _mnuWebInfo;
    private MenuItem _mnuSeparator1;
    private MenuItem _mnuHelpClient;
    private MenuItem _mnuHelpKBase;
    private MenuItem _mnuHelpWeb;
    private MenuItem _mnuHelpAdminHelp;
    private MenuItem _mnuSeparator2;
    private MenuItem _mnuSeparator3;
    private MenuItem _mnuAdmin;
    private ToolBarButton _tbbAdmin;

    /// <summary>
    /// Each item is assigned through its property rather than its field, so the setters attach the
    /// Click handlers. Assigning the fields directly would leave the items with no handler.
    /// </summary>
    public BasisApplication()
    {
        InitMenus += BasisApplication_InitMenus;
        InitToolBars += BasisApplication_InitToolBars;
        Load += BasisApplication_Load;
        Unload += BasisApplication_Unload;
        mnuLogin = new MenuItem();
        mnuQuit = new MenuItem();
        mnuChangePassword = new MenuItem();
        mnuOptions = new MenuItem();
        mnuWebInfo = new MenuItem();
        mnuSeparator1 = new MenuItem();
        mnuHelpClient = new MenuItem();
        mnuHelpKBase = new MenuItem();
        mnuHelpWeb = new MenuItem();
        mnuHelpAdminHelp = new MenuItem();
        mnuSeparator2 = new MenuItem();
        mnuSeparator3 = new MenuItem();
        mnuAdmin = new MenuItem();
        tbbAdmin = new ToolBarButton();
    }

    /// <summary>
    /// The login item gets no Click handler here; in the web product InitMenus gives it client-side
    /// click code instead.
    /// </summary>
    public virtual MenuItem mnuLogin
    {
        get => _mnuLogin;
        // Synchronized locks on the instance for the setter, so concurrent assignments to the item
        // properties are serialized.
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _mnuLogin = value;
    }
    public virtual MenuItem mnuQuit
    {
        get => _mnuQuit;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _mnuQuit = value;
    }
    public virtual MenuItem mnuChangePassword
    {
        get => _mnuChangePassword;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            // Shared by every handler-carrying setter: detach from the current item, store the new
            // one, then attach to it. A null value leaves no subscription. Assigning the same item
            // again detaches and reattaches it, so it still ends with exactly one subscription.
            MenuItemClickEventHandler eventValue = mnuChangePassword_Click;
            MenuItem _mnuChangePassword_item = _mnuChangePassword;
            if (_mnuChangePassword_item != null)
            {
                _mnuChangePassword_item.Click -= eventValue;
            }

            _mnuChangePassword = value;
            _mnuChangePassword_item = _mnuChangePassword;
            if (_mnuChangePassword_item != null)
            {
                _mnuChangePassword_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuOptions
    {
        get => _mnuOptions;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuOptions_Click;
            MenuItem _mnuOptions_item = _mnuOptions;
            if (_mnuOptions_item != null)
            {
                _mnuOptions_item.Click -= eventValue;
            }

            _mnuOptions = value;
            _mnuOptions_item = _mnuOptions;
            if (_mnuOptions_item != null)
            {
                _mnuOptions_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuWebInfo
    {
        get => _mnuWebInfo;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuWebInfo_Click;
            MenuItem _mnuWebInfo_item = _mnuWebInfo;
            if (_mnuWebInfo_item != null)
            {
                _mnuWebInfo_item.Click -= eventValue;
            }

            _mnuWebInfo = value;
            _mnuWebInfo_item = _mnuWebInfo;
            if (_mnuWebInfo_item != null)
            {
                _mnuWebInfo_item.Click += eventValue;
            }
        }
    }
    /// <summary>
    /// Separator items take no Click handler, so the setter only stores the value.
    /// </summary>
    public virtual MenuItem mnuSeparator1
    {
        get => _mnuSeparator1;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _mnuSeparator1 = value;
    }
    public virtual MenuItem mnuHelpClient
    {
        get => _mnuHelpClient;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuHelpClient_Click;
            MenuItem _mnuHelpClient_item = _mnuHelpClient;
            if (_mnuHelpClient_item != null)
            {
                _mnuHelpClient_item.Click -= eventValue;
            }

            _mnuHelpClient = value;
            _mnuHelpClient_item = _mnuHelpClient;
            if (_mnuHelpClient_item != null)
            {
                _mnuHelpClient_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuHelpKBase
    {
        get => _mnuHelpKBase;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuHelpKBase_Click;
            MenuItem _mnuHelpKBase_item = _mnuHelpKBase;
            if (_mnuHelpKBase_item != null)
            {
                _mnuHelpKBase_item.Click -= eventValue;
            }

            _mnuHelpKBase = value;
            _mnuHelpKBase_item = _mnuHelpKBase;
            if (_mnuHelpKBase_item != null)
            {
                _mnuHelpKBase_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuHelpWeb
    {
        get => _mnuHelpWeb;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuHelpWeb_Click;
            MenuItem _mnuHelpWeb_item = _mnuHelpWeb;
            if (_mnuHelpWeb_item != null)
            {
                _mnuHelpWeb_item.Click -= eventValue;
            }

            _mnuHelpWeb = value;
            _mnuHelpWeb_item = _mnuHelpWeb;
            if (_mnuHelpWeb_item != null)
            {
                _mnuHelpWeb_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuHelpAdminHelp
    {
        get => _mnuHelpAdminHelp;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuHelpAdminHelp_Click;
            MenuItem _mnuHelpAdminHelp_item = _mnuHelpAdminHelp;
            if (_mnuHelpAdminHelp_item != null)
            {
                _mnuHelpAdminHelp_item.Click -= eventValue;
            }

            _mnuHelpAdminHelp = value;
            _mnuHelpAdminHelp_item = _mnuHelpAdminHelp;
            if (_mnuHelpAdminHelp_item != null)
            {
                _mnuHelpAdminHelp_item.Click += eventValue;
            }
        }
    }
    public virtual MenuItem mnuSeparator2
    {
        get => _mnuSeparator2;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _mnuSeparator2 = value;
    }
    public virtual MenuItem mnuSeparator3
    {
        get => _mnuSeparator3;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set => _mnuSeparator3 = value;
    }
    public virtual MenuItem mnuAdmin
    {
        get => _mnuAdmin;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            MenuItemClickEventHandler eventValue = mnuAdmin_Click;
            MenuItem _mnuAdmin_item = _mnuAdmin;
            if (_mnuAdmin_item != null)
            {
                _mnuAdmin_item.Click -= eventValue;
            }

            _mnuAdmin = value;
            _mnuAdmin_item = _mnuAdmin;
            if (_mnuAdmin_item != null)
            {
                _mnuAdmin_item.Click += eventValue;
            }
        }
    }
    public virtual ToolBarButton tbbAdmin
    {
        get => _tbbAdmin;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            // Toolbar buttons raise a plain EventHandler Click, unlike the menu items, so
            // tbbAdmin_Click has the standard event signature.
            EventHandler eventValue = tbbAdmin_Click;
            ToolBarButton _tbbAdmin_item = _tbbAdmin;
            if (_tbbAdmin_item != null)
            {
                _tbbAdmin_item.Click -= eventValue;
            }

            _tbbAdmin = value;
            _tbbAdmin_item = _tbbAdmin;
            if (_tbbAdmin_item != null)
            {
                _tbbAdmin_item.Click += eventValue;
            }
        }
    }

    private void BasisApplication_InitMenus(object sender, MenusEventArgs e)
    {
        _ = e.Menus[ApplicationMenuType.Workspace];
        // In the web product, quit and login run as browser JavaScript. The login code opens the
        // login page in a window named by the session id, so repeated clicks reuse one window per
        // session.
        if (Product.Web == ProductInfo.CurrentlyRunning)
        {
            mnuQuit.Web.OnClickCode = "parent.parent.logoutAppl();";
            mnuLogin.Web.OnClickCode = "parent.parent.open('Login.aspx','" + Application.SessionId + "')";
        }

        // Tools menu order is the admin entry if UseAdmin allows it, then password change only for
        // enterprise-mode connections, then the separator and Options, which are always added. For
        // example, a non-admin user on a non-enterprise connection sees only the separator and
        // Options.
        var toolsMenu = e.Menus[ApplicationMenuType.Tools];
        if (UseAdmin())
        {
            toolsMenu.MenuItems.Add(mnuAdmin, Resources.Administrator);
        }

        if (((Connection)Application.Connection).EnterpriseMode)
        {
            toolsMenu.MenuItems.Add(mnuChangePassword, Resources.ChangeUserPassword);
        }

        toolsMenu.MenuItems.Add(mnuSeparator2, "-");
        toolsMenu.MenuItems.Add(mnuOptions, Resources.MenuApplicationOptions);
        // Client help and admin help go to two different menus, each with one item.
        e.Menus[ApplicationMenuType.Help].MenuItems.Add(mnuHelpClient, Resources.ClientHelp);
        e.Menus[ApplicationMenuType.HelpAdmin].MenuItems.Add(mnuHelpAdminHelp, Resources.sHelp);
    }

    private void BasisApplication_InitToolBars(object sender, ToolBarsEventArgs e)
    {
        if (UseAdmin())
        {
            // Uses the same UseAdmin test as InitMenus, so the admin menu entry and this button
            // appear or are missing together.
            e.ToolBars.Item(ApplicationToolbarType.Main).Buttons.Add(tbbAdmin, "TopobaseAdmin", Resources.OpenAdministrator);
        }
    }

    /// <summary>
    /// Returns true only outside the web product and for an admin user, and then only if the
    /// administrator plug-in is loaded here or an installation is reported. For example, a desktop
    /// admin user with no plug-in loaded and AdminIsInstalled false gets false, so neither admin
    /// entry appears.
    /// </summary>
    private bool UseAdmin()
    {
        bool UseAdmin = false;
        if (Product.Web != ProductInfo.CurrentlyRunning && Application.User.IsAdmin)
        {
            if (Application.PlugIns["Autodesk.Map.IM.Administrator.ApplicationPlugIn"] != null)
            {
                UseAdmin = true;
            }
            else if (InstallationInfo.AdminIsInstalled)
            {
                UseAdmin = true;
            }
        }

        return UseAdmin;
    }

    private void mnuHelpClient_Click(object sender, MenuItemClickEventArgs e)
    {
        this.ShowApplicationHelp();
    }

    /// <summary>Display the application online help</summary>
    public void ShowApplicationHelp(params object[] args)
    {
        // args is ignored. The params signature lets the same method serve both the menu click and
        // the command registry in Load; the other public actions follow the same pattern.
        Application.ShowHelp();
    }

    private void mnuHelpAdminHelp_Click(object sender, MenuItemClickEventArgs e)
    {
        // Uses the two-argument ShowHelp overload, unlike the client help item, which calls it
        // with no arguments.
        Application.ShowHelp("", "");
    }

    /// <summary>
    /// Starts the address with Process.Start directly rather than through Application.OpenUrl,
    /// which the next handler uses.
    /// </summary>
    private void mnuHelpKBase_Click(object sender, MenuItemClickEventArgs e)
    {
        Process.Start("http://kbase.example/asp_kbase/KBase.asp");
    }

    private void mnuHelpWeb_Click(object sender, MenuItemClickEventArgs e)
    {
        Application.OpenUrl("http://www.vendor.example");
    }

    private void mnuChangePassword_Click(object sender, MenuItemClickEventArgs e)
    {
        ChangePassword();
    }

    /// <summary>Change password of current user</summary>
    public void ChangePassword(params object[] args)
    {
        // Each call constructs a new form.
        new ChangePasswordForm(Application).Show();
    }

    private void mnuWebInfo_Click(object sender, MenuItemClickEventArgs e)
    {
        // Queues JavaScript through the web layer. Because the window is named, repeated clicks
        // reuse one browser window.
        string sScript = "window.open('Info.aspx','WebInfo');";
        Application.Web.AddJavaScriptCode(sScript);
    }

    private void mnuOptions_Click(object sender, MenuItemClickEventArgs e)
    {
        ShowApplicationOptionDialog();
    }

    /// <summary>Show general app (side bar) option dialog</summary>
    public void ShowApplicationOptionDialog(params object[] args)
    {
        Application.ShowOptionDialog();
    }

    /// <summary>
    /// The toolbar button and the admin menu item both route to StartAdmin.
    /// </summary>
    private void tbbAdmin_Click(object sender, EventArgs e)
    {
        StartAdmin();
    }

    private void mnuAdmin_Click(object sender, MenuItemClickEventArgs e)
    {
        StartAdmin();
    }

    /// <summary>Start administrator</summary>
    public void StartAdmin(params object[] args)
    {
        // Stays empty when the plug-in is absent and no install location is known. That empty
        // value later selects the not-installed message.
        string sAdminExe = string.Empty;
        // Without the plug-in, the path is the install location plus a bin subfolder; with it, the
        // executable comes from this host's own bin directory. The file name is appended with no
        // separator, so FullName and BinDirectory must end with one.
        if (Application.PlugIns["Autodesk.Map.IM.Administrator.ApplicationPlugIn"] == null)
        {
            var dirAdmin = InstallationInfo.AdminLocationFromVertical;
            if (dirAdmin is not null)
            {
                sAdminExe = dirAdmin.FullName + @"bin\Autodesk.InfrastructureAdministrator.exe";
            }
        }
        else
        {
            sAdminExe = Application.BinDirectory + @"Autodesk.InfrastructureAdministrator.exe";
        }

        // Only one administrator process is allowed. If any process with that name already runs,
        // nothing is started and the user is told so. GetProcessesByName takes the name without
        // its extension.
        if (Process.GetProcessesByName("Autodesk.InfrastructureAdministrator").Length == 0)
        {
            string sWorkspaceName = "";
            if (Application.Workspace is not null)
            {
                // The workspace pair is added only when a workspace is open. For example,
                // workspace Water gives "Workspace=Water;".
                sWorkspaceName = "Workspace=" + Application.Workspace.Name + ";";
            }

            // Call exe
            if (!string.Empty.Equals(sAdminExe))
            {
                var connection = (Connection)Application.Connection;
                // The leading space separates the arguments from the executable path when the two
                // are joined at the Shell call. The arguments are KEY=value; pairs in this order:
                // user, workspace, database-specific keys, then type, enterprise flag and full
                // identifier. For example, user u with password p and no workspace starts as "
                // Username=u;Password=p;".
                string sAdminConnection = " Username=" + Application.User.Name + ";Password=" + Application.User.Password + ";" + sWorkspaceName;
                // CompareString with false compares case-sensitively and returns 0 on equality, so
                // the database type must match exactly. Any other type gets no database-specific
                // keys.
                if (Operators.CompareString(connection.Identifier.DatabaseType, "Oracle", false) == 0)
                {
                    var identifier = (ConnectionIdentifier.Oracle)connection.Identifier;
                    sAdminConnection = sAdminConnection + "TBSYSUSERNAME=" + identifier.UserName + ";TBSYSPASSWORD=" + identifier.Password + ";TBSYSSERVICE=" + identifier.ServiceName + ";";
                }
                else if (Operators.CompareString(connection.Identifier.DatabaseType, "SQL Server", false) == 0)
                {
                    var identifier = (ConnectionIdentifier.SqlServer)connection.Identifier;
                    // The authentication mode is compared ignoring case. Any other value, null
                    // included, selects the integrated-authentication key with no user name or
                    // password.
                    if (string.Equals(identifier.AuthenticationMode, "SQLServerAuthentication", StringComparison.OrdinalIgnoreCase))
                    {
                        sAdminConnection += "TBSYSAUTHENTICATION=SQLServerAuthentication;DBUSERNAME=" + identifier.UserName + ";DBPASSWORD=" + identifier.Password;
                    }
                    else
                    {
                        sAdminConnection += "TBSYSAUTHENTICATION=WindowsAuthentication";
                    }

                    // Neither authentication branch ends with ';', so this line starts with one to
                    // close the previous pair.
                    sAdminConnection = sAdminConnection + ";TBSYSSERVERNAME=" + identifier.ServerName + ";TBSYSDATABASE=" + identifier.InitialCatalog + ";";
                }

                // Braces keep the full connection string's own semicolons inside a single
                // TbSysIdentifier value. Conversions.ToString renders the enterprise flag as True
                // or False.
                sAdminConnection = sAdminConnection + "TbSysDatabaseType=" + connection.Identifier.DatabaseType + ";TbSysDatabaseIsEnterprise=" + Conversions.ToString(connection.Identifier.EnterpriseMode) + ";TbSysIdentifier={" + connection.Identifier.FullConnectionString + "};";
                try
                {
                    // Shell starts the program without waiting, so this method returns at once. A
                    // failure to start is caught and shown with the executable path and the
                    // exception message.
                    Microsoft.VisualBasic.Interaction.Shell(sAdminExe + sAdminConnection, AppWinStyle.NormalFocus);
                }
                catch (System.Exception sAdminStartException)
                {
                    // Keeps the Visual Basic Err state in step with the caught exception, then
                    // clears it after the message is shown.
                    ProjectData.SetProjectError(sAdminStartException);
                    System.Exception ex = sAdminStartException;
                    Application.MessageBox(string.Format(Resources.CanNotStartShell, sAdminExe) + "\r\n" + ex.Message);
                    ProjectData.ClearProjectError();
                }
            }
            else
            {
                // An empty executable path means no administrator location was found, so nothing
                // is launched.
                Application.MessageBox(Resources.AdminNotInstalled);
                return;
            }
        }
        else
        {
            Application.MessageBox(Resources.AdminAlreadyStarted);
        }
    }

    private void BasisApplication_Load(object sender, EventArgs e)
    {
        // A missing command registry throws rather than letting the plug-in load without its
        // commands. Unload must remove exactly the four names registered here.
        var commandRegistry = (ICommandRegistry)Application.Services.GetService(typeof(ICommandRegistry)) ?? throw new InvalidOperationException("No CommandRegistry service found");

        commandRegistry.Register("TBADMIN", StartAdmin);

        commandRegistry.Register("TBAPPOPTIONS", ShowApplicationOptionDialog);

        commandRegistry.Register("TBPASSWORDCH", ChangePassword);

        commandRegistry.Register("TBHELP", ShowApplicationHelp);
    }

    private void BasisApplication_Unload(object sender, EventArgs e)
    {
        // Looks the registry up again instead of keeping it from Load, and throws the same way
        // when it is absent.
        var commandRegistry = (ICommandRegistry)Application.Services.GetService(typeof(ICommandRegistry)) ?? throw new InvalidOperationException("No CommandRegistry service found");

        commandRegistry.Unregister("TBADMIN");
        commandRegistry.Unregister("TBAPPOPTIONS");
        commandRegistry.Unregister("TBPASSWORDCH");
        commandRegistry.Unregister("TBHELP");
    }
}
