/*
 * Imports and exports Oracle schemas for the workspace manager by running the Oracle export and
 * import executables whose paths the user picks, then registering the resulting schemas.
 * ImportDocument offers two routes: importing a dump file (ImportDump, ImportDumpSilently, then
 * CheckIn for the new user) or checking in existing schemas directly through CheckIn.
 * ExportDocument and ExportDump build an export command line for one document's schema while that
 * document's maintenance job is leased. Several steps need a DBA login from OpenSysDbaConnection.
 * Both executables start after PrepareNLSEnvironment has set NLS_LANG in this process, so the
 * child process inherits it.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using Autodesk.Map.IM.Settings;
using log4net;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Oracle;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Tools;
using Oracle = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle;


#endregion

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Interaction = Microsoft.VisualBasic.Interaction;

    /// <summary>
    /// Oracle-specific handler behind the workspace admin page. Every method reads the current
    /// connection identifier and casts it to the Oracle identifier type, so it is only usable while
    /// the application is connected to an Oracle database.
    /// </summary>
    public class OracleImportExportHandler : DbSpecificsImportExportHandler
    {
        public OracleImportExportHandler() : base()
        {
        }

        /// <summary>
        /// Shows a task dialog with two custom command buttons and dispatches on the returned id.
        /// The result of the chosen import route is passed straight back to the admin page.
        /// </summary>
        public override bool ImportDocument(WorkspaceAdminPage workspaceAdminPage)
        {
            bool functionReturnValue = false;
            // The ids 1001 and 1002 are the values TaskDialog.Show returns for these custom
            // buttons. Each caption is a header and a description joined by a newline.
            var dButtonTitles = new Dictionary<int, string>() { { 1001, string.Format("{0}{1}{2}", Resources.ImportOption1Header, Environment.NewLine, Resources.ImportOption1Description) }, { 1002, string.Format("{0}{1}{2}", Resources.ImportOption2Header, Environment.NewLine, Resources.ImportOption2Description) } };
            int result = TaskDialog.Show(workspaceAdminPage, Resources.SelectImportMethod, Resources.DocumentImportTitle, string.Empty, dButtonTitles, TaskDialogButtons.OK | TaskDialogButtons.Cancel | TaskDialogButtons.Retry, TaskDialogIcons.None, string.Empty, false, null, null);
            // Any other result, such as OK, Cancel, Retry or closing the dialog, runs neither
            // route and leaves the return value false.
            if (result == 1001)
            {
                functionReturnValue = this.ImportDump(workspaceAdminPage);
            }
            else if (result == 1002)
            {
                functionReturnValue = this.CheckIn(workspaceAdminPage);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Exports the schema of an open document by showing the export form and calling ExportDump
        /// with its values. The form is shown again after a file error, so the user can pick
        /// another directory.
        /// </summary>
        public void ExportDocument(Document document)
        {
            bool retry; // indicates whether the whole export process should be repeated
            // For a database reporting version 11.2, comparing against {11} gives a non-negative
            // result. The method then returns after the error dialog and never shows the export
            // form.
            if (Operators.CompareString(document.Connection.Identifier.DatabaseType, "Oracle", false) ==
                0 // the export utility doesn't work with oracle server 11 or later
                && Autodesk.Map.IM.Data.DAL.Factory.GetInstance(document.Connection).CreateDatabaseInfo(document.Connection).GetDatabaseVersion()
                    .CompareVersionTo(new int[] { 11 }) >= 0)
            {
                TaskDialog.Show(Resources.ExportNotPossible, Resources.OracleExportUtility, Resources.OracleExpNoMoreSupportedWithOracle11, TaskDialogButtons.OK, TaskDialogIcons.Error);
                return;
            }

            // retry is cleared at the start of each pass. The form comes back only when one of the
            // two catch blocks sets it, and cancelling the form ends the loop.
            do
            {
                retry = false;
                var dumpExportForm = new DumpExportForm(document.ApplicationObject);
                if (dumpExportForm.ShowDialog() == DialogResult.OK)
                {
                    var workspaceManager = new WorkspaceManager(document.ApplicationObject);
                    var oraConnId = (Oracle)document.Connection.Identifier;
                    try
                    {
                        this.ExportDump(document.ApplicationObject, dumpExportForm.TextExecutable.Text, dumpExportForm.TextArguments.Text, document.Name, dumpExportForm.DirectoryText.Text);
                    }
                    // if an alrady existing export file cant be deleted for whatever reason
                    catch (IOException ioex)
                    {
                        document.ApplicationObject.MessageBox(ioex.Message, Resources.ErrorOccured);
                        retry = true;
                    }
                    // if we have no rights so store the script file
                    catch (UnauthorizedAccessException aex)
                    {
                        // The file name is cut out of the system message before it is shown. For
                        // user GIS, "Access to the path 'C:\out\GIS.bat' is denied." becomes
                        // "Access to the path 'C:\out\' is denied.", which points the user at the
                        // directory.
                        string filename = oraConnId.UserName + ".bat";
                        string msg = aex.Message;
                        int i = msg.IndexOf(filename, StringComparison.Ordinal);
                        if (i >= 0)
                        {
                            msg = msg.Remove(i, filename.Length);
                        }

                        document.ApplicationObject.MessageBox(msg, Resources.ErrorOccured);
                        retry = true;
                    }
                }
            } while (retry);
        }

        /// <summary>
        /// Runs the export executable for the schema owned by the document's Oracle user, writing
        /// USER.dmp and USER.log into outputDirectory. Afterwards it shows the log, or, when no log
        /// appeared, runs a batch file that repeats the command and pauses so the console output
        /// stays visible.
        /// </summary>
        public void ExportDump(Application application, string expExeFilename, string expExeArguments,
            string documentName, string outputDirectory)
        {
            Job selectedJob = null;
            Autodesk.Map.IM.Data.TBConnection documentConnection;
            Document doc;

            // The system document supplies the connection identifier even when the document is
            // also open in the application. Its TBConnection is only used directly when no open
            // document exists.
            Autodesk.Map.IM.Data.Sys.Document gsysDocument = application.Connection.Documents[documentName];
            // A missing executable returns before the job lease is taken, so nothing needs
            // releasing.
            if (!File.Exists(expExeFilename))
            {
                application.MsgBox(string.Format(Resources.OracleExportExecutableNotFound, expExeFilename));
                return;
            }

            string expCmdLine = expExeFilename;
            var oraConnId = (Oracle)gsysDocument.TBConnection.Identifier;
            {
                var withBlock = oraConnId;
                // The full connection string, credentials included, is passed as the userid
                // argument inside single quotes.
                expCmdLine = expCmdLine + " userid='" + gsysDocument.TBConnection.Identifier.FullConnectionString + "'";
                // Adds a trailing backslash so file names can be appended: "C:\out" becomes
                // "C:\out\", while "C:\out\" stays as it is.
                if (Operators.CompareString(Strings.Right(outputDirectory, 1), @"\", false) != 0)
                {
                    outputDirectory = outputDirectory + @"\";
                }

                // For user GIS and directory "C:\out\" this appends " owner=GIS
                // file='C:\out\GIS.dmp' log='C:\out\GIS.log' " followed by the extra arguments
                // typed in the form.
                expCmdLine = expCmdLine + " owner=" + withBlock.UserName + " file='" + outputDirectory + withBlock.UserName + ".dmp' log='" + outputDirectory + withBlock.UserName + ".log' " + expExeArguments;
            }

            // An open document provides the live connection and its selected job, which the
            // finally block restores. Without one, the system document's connection is used and
            // closed at the end.
            doc = application.Documents[documentName];
            if (doc is null)
            {
                documentConnection = gsysDocument.TBConnection;
            }
            else
            {
                selectedJob = doc.Connection.Jobs.Selected;
                documentConnection = doc.Connection;
            }

            // Leases the maintenance job for five minutes around the export. Lease(TimeSpan.Zero)
            // in the finally block gives it back even when the shell call throws.
            documentConnection.Jobs.MaintenanceJob.Lease(new TimeSpan(0, 5, 0));
            try
            {
                PrepareNLSEnvironment(application);
                // Wait is true with a timeout of -1, so this call blocks until the export process
                // exits, however long it takes.
                Interaction.Shell(expCmdLine, AppWinStyle.NormalFocus, true, -1);
                // The log is opened without waiting, so the method returns while the editor stays
                // open.
                if (File.Exists(outputDirectory + oraConnId.UserName + ".log"))
                {
                    Interaction.Shell("NOTEPAD.EXE " + outputDirectory + oraConnId.UserName + ".log", AppWinStyle.NormalFocus, false, -1);
                }
                else
                {
                    // When no log file was produced, the exact command line goes into USER.bat
                    // followed by PAUSE. Running it with a wait repeats the export in a console
                    // that stays open, so its output can be read. A write failure here surfaces as
                    // the IOException or UnauthorizedAccessException that ExportDocument handles.
                    string scriptFileName = outputDirectory + oraConnId.UserName + ".bat";
                    var sw = new StreamWriter(scriptFileName, false, System.Text.Encoding.Default);
                    sw.WriteLine(expCmdLine);
                    sw.WriteLine("PAUSE");
                    sw.Close();
                    Interaction.Shell(scriptFileName, AppWinStyle.NormalFocus, true, -1);
                }
            }
            finally
            {
                documentConnection.Jobs.MaintenanceJob.Lease(TimeSpan.Zero);

                // A job selected before the export is restored on the open document; when no
                // document is open, the connection taken from the system document is closed.
                if (!(selectedJob is null))
                {
                    doc.Connection.Jobs.Selected = selectedJob;
                }
                else if (doc is null)
                {
                    documentConnection.Close();
                }
            }
        }

        /// <summary>
        /// Interactive dump import. It checks that the log directory is writable, lets the user
        /// pick a .dmp file, and pre-fills the import form with the user name read from the dump.
        /// It then loops until the import either succeeds and is checked in, or the user cancels.
        /// </summary>
        private bool ImportDump(WorkspaceAdminPage workspaceAdminPage)
        {
            bool functionReturnValue = false;
            if (this.IsLogDirectoryOk(workspaceAdminPage))
            {
                // The file dialog starts in the Template folder under the application root
                // directory and accepts a single .dmp file.
                var openFileDialog = new OpenFileDialog() { InitialDirectory = workspaceAdminPage.Application.RootDirectory + @"Template\", Multiselect = false, Filter = Resources.sOracleDumpFiles + @" (*.dmp)|*.dmp;", Title = Resources.msgSelectDumpToImport };
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string defaultUserName;
                    try
                    {
                        // An IOException while reading the dump is reported as the file being
                        // locked by another process, and the import ends with false.
                        defaultUserName = this.GetUserNameFromDump(openFileDialog.FileName);
                    }
                    catch (IOException ex)
                    {
                        workspaceAdminPage.Application.MessageBox(Resources.FileUsedByOtherProcess);
                        return functionReturnValue;
                    }

                    // The user name found in the dump pre-fills the target user field. The same
                    // value is passed later as the source user of the import, even if the target
                    // name is changed.
                    var oDumpImportForm = new DumpImportForm(workspaceAdminPage.Application) { TextUsername = { Text = defaultUserName }, LabelDumpFile = { Text = openFileDialog.FileName } };
                    // Each pass shows the import form again with the values already entered. The
                    // loop leaves only through cancel, through the break after a completed
                    // attempt, or through an exception that no catch block here handles.
                    while (true)
                    {
                        if (!(oDumpImportForm.ShowDialog() == DialogResult.OK))
                        {
                            functionReturnValue = false;
                            break;
                        }

                        string password = oDumpImportForm.TextPassword.Text;
                        Autodesk.Map.IM.Data.TBConnection tempConnection = null;
                        try
                        {
                            // The public ImportDump reports its own errors and returns false. It
                            // also returns false when the DBA login is cancelled or the new user
                            // cannot be created.
                            if (this.ImportDump(workspaceAdminPage, oDumpImportForm.TextExecutable.Text, oDumpImportForm.TextArguments.Text, openFileDialog.FileName, defaultUserName, oDumpImportForm.TextUsername.Text, oDumpImportForm.TextPassword.Text, oDumpImportForm.ListDefaultTS.Items.SelectedKey, oDumpImportForm.ListTempTS.Items.SelectedKey, oDumpImportForm.ListIndexTS.Items.SelectedKey))
                            {
                                var usernames = new ArrayList();
                                string workspaceName = workspaceAdminPage.Application.Workspace.Name;
                                usernames.Add(oDumpImportForm.TextUsername.Text);
                                // The password typed in the form is handed on as originalPassword,
                                // so CheckIn does not prompt for it again.
                                functionReturnValue = this.CheckIn(workspaceAdminPage, workspaceName, usernames, true, password);
                            }
                            else
                            {
                                // A false result goes back to the form instead of ending, so the
                                // user can correct a name, password or tablespace and retry.
                                continue;
                            }
                        }
                        catch (IsNotIndustryModelException ex)
                        {
                            var usernames = new ArrayList();
                            string workspaceName = workspaceAdminPage.Application.Workspace.Name;
                            usernames.Add(oDumpImportForm.TextUsername.Text);
                            // A null result from the conversion leaves the import as failed
                            // without a message from this method.
                            tempConnection = workspaceAdminPage.WorkspaceManager.ConvertDumpToTopobase(oDumpImportForm.TextUsername.Text, password);
                            if (!(tempConnection is null))
                            {
                                tempConnection.Open();
                                functionReturnValue = workspaceAdminPage.WorkspaceManager.CheckIn(workspaceName, oDumpImportForm.TextUsername.Text, ref tempConnection, (Autodesk.Map.IM.Data.DAL.Extensions.GetDatabaseSettings(tempConnection)), true);
                            }
                            else
                            {
                                functionReturnValue = false;
                            }
                        }
                        finally
                        {
                            // The converted connection is disposed in every case, including when
                            // CheckIn throws. Any replacement connection CheckIn returns through
                            // ref is disposed too.
                            if (tempConnection is not null)
                            {
                                tempConnection.Dispose();
                            }
                        }
                        // Any completed attempt, successful or not, ends the loop.
                        break;
                    }
                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Checks in schemas that already exist in the database. A DBA login is required before the
        /// schema list is shown, and cancelling or failing that login returns false at once.
        /// </summary>
        private bool CheckIn(WorkspaceAdminPage workspaceAdminPage)
        {
            bool functionReturnValue = false;
            Application application = workspaceAdminPage.Application;
            // The connection from OpenSysDbaConnection is only tested for null here and is not
            // used further in this method.
            if (this.OpenSysDbaConnection(ref application, AdminUserPrivilegeTo.Administrator) is not null)
            {
                var oOracleCheckInForm = new OracleCheckInForm(workspaceAdminPage.Application);
                if (oOracleCheckInForm.ShowDialog() == DialogResult.OK)
                {
                    string workspaceName = workspaceAdminPage.Application.Workspace.Name;
                    var usernames = new ArrayList();
                    // Only the schemas ticked in the form are collected. With none ticked, the
                    // loop in CheckIn does not run and the result stays false.
                    foreach (string username in oOracleCheckInForm.ListSchemas.CheckedItems)
                        usernames.Add(username);
                    // An empty originalPassword makes CheckIn prompt for each schema's password.
                    functionReturnValue = this.CheckIn(workspaceAdminPage, workspaceName, usernames, createGrants: true, originalPassword: "");
                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Checks in an alien Oracle user schema as a new industry model
        /// </summary>
        /// <param name="workspaceAdminPage">The admin page</param>
        /// <param name="workspaceName">The workspace name</param>
        /// <param name="usernames">The Oracle usernames of the users whose schemas should be checked in</param>
        /// <returns>True if all schemas were checked in successfully, otherwise false</returns>
        private bool CheckIn(WorkspaceAdminPage workspaceAdminPage, string workspaceName,
            ArrayList usernames, bool createGrants, string originalPassword)
        {
            // The result is overwritten for each user name, so the value returned belongs to the
            // last schema handled. Leaving a password prompt empty returns immediately with
            // whatever earlier schemas produced, and skips the rest.
            bool functionReturnValue = false;
            foreach (string username in usernames)
            {
                // The application's Oracle identifier is cloned so that changing the user and
                // password never touches the application's own connection.
                var oraConnectionId = (Oracle)workspaceAdminPage.WorkspaceManager.Application.Connection.Identifier.Clone();
                {
                    var withBlock = oraConnectionId;
                    if (withBlock is null)
                    {
                        throw new ArgumentException("This method only works for Oracle databases");
                    }

                    withBlock.UserName = username;
                    string password = originalPassword;
                    // Repeats until a test login succeeds. A password that arrives non-empty
                    // through originalPassword is tried first without a prompt.
                    while (true)
                    {
                        if (Operators.CompareString(password, "", false) == 0)
                        {
                            // An empty answer, or a cancelled input box, ends the whole check-in
                            // in the next step.
                            password = InputBox.Show(string.Format(Resources.msgPasswordForUser1, username), Resources.sPassword, "", true);
                            if (Operators.CompareString(password, "", false) == 0)
                            {
                                return functionReturnValue;
                            }
                        }

                        string loginErrorMessage = "";
                        try
                        {
                            // A separate cloned identifier is used for the test login, so a failed
                            // attempt leaves oraConnectionId untouched until the password is
                            // confirmed.
                            var oConnectionId = (Oracle)workspaceAdminPage.WorkspaceManager.Application.Connection.Identifier.Clone();
                            oConnectionId.UserName = username;
                            oConnectionId.Password = password;
                            using (var testConnection = new Autodesk.Map.IM.Data.TBConnection(oConnectionId, workspaceAdminPage.WorkspaceManager.Application.Connection))
                            {
                                // OpenSimple is enough to prove the credentials.
                                // CheckIndexTableSpaceEntry, with no default name, may prompt for
                                // an index tablespace and write it into TB_INFO before the real
                                // check-in.
                                testConnection.OpenSimple();
                                CheckIndexTableSpaceEntry(testConnection, "");
                                testConnection.Close();
                            }
                            break;
                        }
                        catch (IMException ex)
                        {
                            // check if account is locked
                            if (ex.Number == 28000L)
                            {
                                Interaction.MsgBox(string.Format(Resources.AccountIsLocked, username), MsgBoxStyle.Information, Resources.Information);
                                return functionReturnValue;
                            }
                            // Every other login failure keeps the server's message, shows it under
                            // the invalid-password text, and clears the password so the next pass
                            // prompts again.
                            loginErrorMessage = ex.Message;
                        }

                        Interaction.MsgBox(Resources.InvalidPassword + "\r\n\r\n" + loginErrorMessage, MsgBoxStyle.Information, Resources.Information);
                        password = "";
                    }

                    // From here the confirmed password is set on the identifier used for the
                    // check-in connection.
                    withBlock.Password = password;
                    // The connection is passed by ref to WorkspaceManager.CheckIn, so the finally
                    // block disposes whatever object the variable refers to after the call.
                    var connection = new Autodesk.Map.IM.Data.TBConnection(oraConnectionId, workspaceAdminPage.WorkspaceManager.Application.Connection);
                    try
                    {
                        connection.OpenSimple();
                        // A schema without the industry model structure is converted first and
                        // checked in through the converted connection. Grants are always created
                        // on that path, whatever createGrants says.
                        if (!connection.CheckIndustryModelStructure())
                        {
                            // convert to topobase document and try to do the check in
                            Autodesk.Map.IM.Data.TBConnection tempConnection = workspaceAdminPage.WorkspaceManager.ConvertDumpToTopobase(username, password);
                            if (tempConnection is not null)
                            {
                                try
                                {
                                    // The converted connection is closed only after a successful
                                    // CheckIn; the finally block disposes it either way.
                                    functionReturnValue = workspaceAdminPage.WorkspaceManager.CheckIn(workspaceName, username, ref tempConnection, (Autodesk.Map.IM.Data.DAL.Extensions.GetDatabaseSettings(tempConnection)), true);
                                    tempConnection.Close();
                                }
                                finally
                                {
                                    tempConnection.Dispose();
                                }
                            }
                        }
                        else
                        {
                            // A schema that already has the structure is checked in directly, with
                            // settings read from its own connection and the caller's createGrants
                            // flag.
                            var settings = new OracleDatabaseSettings(connection);
                            functionReturnValue = workspaceAdminPage.WorkspaceManager.CheckIn(workspaceName, username, ref connection, settings, createGrants);
                            connection.Close();
                        }
                    }
                    finally
                    {
                        connection.Dispose();
                    }
                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Probes the log directory by writing temp.tmp into it. The import later places its log
        /// and batch files there. The directory path is concatenated directly, so it must end with
        /// a separator.
        /// </summary>
        private bool IsLogDirectoryOk(WorkspaceAdminPage workspaceAdminPage)
        {
            // 1 check the log directory
            try
            {
                // Only UnauthorizedAccessException becomes a message and false. Other I/O errors,
                // such as a missing directory, propagate to the caller.
                var writer = new StreamWriter(workspaceAdminPage.Application.LogDirectory + "temp.tmp");
                writer.WriteLine("test");
                writer.Close();
            }
            catch (UnauthorizedAccessException ex)
            {
                workspaceAdminPage.Application.MessageBox(string.Format(Resources.AccessDeniedToFolderXY, workspaceAdminPage.Application.LogDirectory));
                return false;
            }

            return true;
        }

        #region IDbSpecificsImportExportHandler Members

        /// <summary>
        /// Prompts for a DBA login until it succeeds or is cancelled. On success it returns the
        /// open connection, and the caller owns and must close it. Cancelling returns null.
        /// </summary>
        public override Autodesk.Map.IM.Data.Provider.Connection OpenSysDbaConnection(ref Application application, AdminUserPrivilegeTo privilege)
        {
            Autodesk.Map.IM.Data.Provider.Connection functionReturnValue;
            Autodesk.Map.IM.Data.Provider.Connection connection = null;
            while (true)
            {
                // A new login form is built on every pass. The user name is pre-filled from the
                // per-user MANAGER/DBA_USERNAME setting, defaulting to SYSTEM. The service comes
                // from the current connection and cannot be chosen separately.
                var loginForm = new SysDbaLoginForm(application);
                // read the values of the last time from ini file
                loginForm.TextUsername.Text = application.Settings.ReadString("MANAGER", "DBA_USERNAME", Dependency.CurrentUser, "SYSTEM");
                var oraConnectInfo = (Oracle)(application.Connection.Identifier);
                loginForm.TextService.Text = oraConnectInfo.ServiceName;
                // Cancelling leaves the loop with connection set to null, so the method returns
                // null.
                if (!(loginForm.ShowDialog() == DialogResult.OK))
                {
                    connection = null;
                    break;
                }

                // The typed user name is saved before the login is tried, so even a failed login
                // is offered again next time.
                application.Settings.Write("MANAGER", "DBA_USERNAME", Dependency.CurrentUser, loginForm.TextUsername.Text);
                try
                {
                    // The application identifier is cloned and only the user, password and SYSDBA
                    // flag change, so the DBA connection goes to the same database and service.
                    var oConnectionId = (Oracle)application.Connection.Identifier.Clone();
                    oConnectionId.UserName = loginForm.TextUsername.Text;
                    oConnectionId.Password = loginForm.TextPassword.Text;
                    oConnectionId.AsSysDba = loginForm.CheckBoxAsSysDba.Checked;
                    connection = new Autodesk.Map.IM.Data.Provider.Connection(oConnectionId);
                    connection.Open();

                    var tools = new ConnectionTools(connection);
                    // The login counts only when the connected user holds the DBA or SYSDBA role.
                    // A plain user with valid credentials is disconnected and asked to log in
                    // again.
                    if (tools.LngValue("select count(*) from USER_ROLE_PRIVS where granted_role='DBA' or granted_role='SYSDBA'") > 0L)
                        break;

                    connection.Close();
                    application.MsgBox(Resources.PleaseLoginAsSysDba);
                }
                catch (IMException ex)
                {
                    // A failed logon shows the server message and the loop shows the form again.
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, Resources.sLogonFailed);
                }

                // Clearing the reference keeps a rejected or failed connection from being returned
                // if the loop were left by another path.
                connection = null;
            }

            // Only the successful break leaves a non-null, open connection here.
            functionReturnValue = connection;
            return functionReturnValue;
        }

        /// <summary>
        /// Interactive wrapper around ImportDumpSilently. It turns each known failure into a
        /// message box and returns false, then offers to optimise the database after a successful
        /// import. Exceptions that Extensions.HandleException does not handle are rethrown to the
        /// caller.
        /// </summary>
        public bool ImportDump(WorkspaceAdminPage parent, string impExeFilename, string impExeArguments, string dumpFilename, string dumpUsername, string username, string password, string defaultTablespaceName, string temporaryTablespaceName, string indexTablespaceName)
        {
            bool isCheckinSuccessful = false;
            try
            {
                // The assignment inside the condition is intended: it stores the import result,
                // which is returned at the end unless a catch block returns first.
                if (isCheckinSuccessful = this.ImportDumpSilently(parent, impExeFilename, impExeArguments, dumpFilename, dumpUsername, username, password, defaultTablespaceName, temporaryTablespaceName, indexTablespaceName))
                {
                    // Optimisation is offered only after a successful import. Declining it still
                    // returns true.
                    if (MessageBox.Show(parent, Resources.OptimizeDatabaseNowQuestion, ProductInfo.CurrentProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // optimize the database (since the import adds and removes many records)
                        Autodesk.Map.IM.Data.TBConnection optimizeConnection = null;
                        try
                        {
                            // The optimisation runs as the newly imported user, on a cloned
                            // identifier holding the credentials entered in the form.
                            Oracle connectionId = (Oracle)parent.Application.Connection.Identifier.Clone();
                            connectionId.UserName = username;
                            connectionId.Password = password;
                            optimizeConnection = new Autodesk.Map.IM.Data.TBConnection(connectionId, parent.Application.Connection);
                            try
                            {
                                optimizeConnection.Open();
                                // OptimizeDatabase runs as a background job under a continuous
                                // status form, with optimizeConnection as its parameter.
                                var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(this.OptimizeDatabase);
                                StatusForm<object>.ShowContinuousForm(Resources.OptimizingDatabase, job, optimizeConnection);
                            }
                            catch (OpenTBConnectionFailedException oex)
                            {
                                MessageBox.Show(parent, Resources.OptimizeFailed, Resources.Optimize, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        finally
                        {
                            if (optimizeConnection is not null)
                            {
                                optimizeConnection.Dispose();
                            }
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // The parameter names match those thrown by ImportDumpSilently's validation. An
                // ArgumentNullException with any other name falls through and returns false,
                // because the assignment never completed.
                if (Operators.CompareString(ex.ParamName, "username", false) == 0)
                {
                    MessageBox.Show(parent, Resources.PleaseEnterAUsername, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (Operators.CompareString(ex.ParamName, "password", false) == 0)
                {
                    MessageBox.Show(parent, Resources.PleaseEnterAPassword, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (DatabaseUserAlreadyExistsException dex)
            {
                // The import refuses to overwrite an existing database user, and the message names
                // that user.
                string msg = Resources.msgDumpfileNotImported + "\r\n" + string.Format(Resources.msgDatabaseuserAlreadyExists1, dex.DatabaseUser);
                MessageBox.Show(parent, msg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (OracleImportExecutableNotFoundException oeex)
            {
                MessageBox.Show(parent, string.Format(Resources.OracleImportExecutableNotFound, oeex.ImpExeFilename), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (OracleImportExecutableException oeex)
            {
                // The message includes the underlying error and the full command that was run.
                string msg = Resources.CouldNorRunDumpimport + "\r\n\r\n" + oeex.InnerException.Message + "\r\n\r\n" + oeex.ImportStatement;
                MessageBox.Show(parent, msg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (ImportException ex)
            {
                // ImportException means the import left the new user with no tables. That user is
                // then dropped with CASCADE, and any error from the drop is ignored.
                string msg = Resources.msgDumpfileNotImported + "\r\n" + Resources.msgErrorWhileImport;
                MessageBox.Show(parent, msg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                try
                {
                    // The name is trimmed, upper-cased and has any double quote doubled, matching
                    // how ImportDumpSilently created it. For example, " scott " becomes "SCOTT".
                    parent.Application.ConnectionTools.Execute("DROP USER \"" + username.Trim().ToUpper().Replace("\"", "\"\"") + "\" CASCADE");
                }
                catch (System.Exception e)
                {
                }

                return false;
            }
            catch (RecreatePoliciesFailedException ex)
            {
                string msg = string.Format(Resources.msgRecreatePoliciesFailed, ex.InnerException.Message);
                MessageBox.Show(parent, msg, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            catch (TableViewNotExistsException ex)
            {
                // The failing command text, when present, is added on its own line. The method
                // then continues to its final return, which yields false.
                string message = "";
                if (!string.IsNullOrEmpty(ex.CommandText))
                {
                    message = "\r\n" + ex.CommandText;
                }

                MessageBox.Show(parent, ex.Message + message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                // Exceptions without a specific handler go to the shared handler under the
                // dump-import title. Those it does not handle are rethrown unchanged, which is how
                // IsNotIndustryModelException reaches the private ImportDump.
                if (!Extensions.HandleException(ex, parent.Application, Resources.ImportOption1Header))
                {
                    throw;
                }

                return false;
            }

            return isCheckinSuccessful;
        }

        /// <summary>
        /// Background job body for the optimisation offered after an import. It expects the
        /// TBConnection as its first parameter, as passed to ShowContinuousForm.
        /// </summary>
        private void OptimizeDatabase(IStatusDisplay status, params object[] parameters)
        {
            var connection = (Autodesk.Map.IM.Data.TBConnection)parameters[0];
            connection.OptimizeDatabase();
        }

        /// <summary>
        /// Imports a dump into a new Oracle user without the wrapper's messages. It validates the
        /// input, creates the user, runs the import executable, and checks that the result is an
        /// industry model. It then prepares it with grants, environment settings, sequences,
        /// spatial metadata and spatial indexes. Failures the caller must handle are thrown as
        /// exceptions. A cancelled DBA login, or a failure to create or open the user, returns
        /// false after a dialog.
        /// </summary>
        public bool ImportDumpSilently(WorkspaceAdminPage parent, string impExeFilename, string impExeArguments, string dumpFilename, string dumpUsername, string username, string password, string defaultTablespaceName, string temporaryTablespaceName, string indexTablespaceName, bool OptimizeDatabase = false, bool ShowForms = true)
        {
            bool isCheckInSuccessful = true;
            // The password is checked before the user name, so with both empty the caller sees the
            // password error first.
            if (String.IsNullOrEmpty(password.Trim()))
                throw new ArgumentNullException("password");

            // The user name is trimmed and upper-cased before any check or use. For example, "
            // scott " becomes "SCOTT", the name used for the user, the log file and the import
            // target.
            username = username.Trim().ToUpper();
            if (String.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");

            // The existence check compares upper-cased names against all_users, so a target user
            // that already exists under any letter case stops the import before anything is
            // created.
            if (parent.Application.ConnectionTools.LngValue("select count(*) from all_users where upper(username)='" + username.ToUpper().Replace("'", "''") + "'") > 0L)
                throw new DatabaseUserAlreadyExistsException(username);

            // Checked after the database checks and before the user is created, so a wrong
            // executable path leaves nothing to clean up.
            if (!File.Exists(impExeFilename))
                throw new OracleImportExecutableNotFoundException(impExeFilename);


            {
                int pid = 0;
                var v_with = impExeArguments;

                // only needed if user starting imp doesnt have DBA-Rights (at least this is not enough : IMP_FULL_DATABASE)
                if (parent.Application.ConnectionTools.LngValue("select count(*) from USER_ROLE_PRIVS where GRANTED_ROLE='IMP_FULL_DATABASE'") == 0L)
                {
                    // Without IMP_FULL_DATABASE on the current user, a DBA login supplies the
                    // userid for the import. Cancelling it returns false before the target user is
                    // created.
                    Application application = parent.Application;
                    Autodesk.Map.IM.Data.Provider.Connection connection = this.OpenSysDbaConnection(ref application, AdminUserPrivilegeTo.Administrator);
                    if (connection is null)
                    {
                        isCheckInSuccessful = false;
                        return isCheckInSuccessful;
                    }

                    // Only the DBA connection string is taken; the DBA connection is closed again
                    // at once.
                    v_with = v_with + " userid='" + connection.Identifier.FullConnectionString + "'";
                    connection.Close();
                }
                else
                {
                    v_with = v_with + " userid='" + parent.Application.Connection.Identifier.FullConnectionString + "'";
                }

                // For dump user OLD and target SCOTT this appends " file='<dump>'
                // log='<LogDirectory>SCOTT.log' fromuser=OLD touser=SCOTT". The import therefore
                // remaps the dump's schema into the new user and logs into the application log
                // directory.
                v_with = v_with + " file='" + dumpFilename + "' log='" + parent.Application.LogDirectory + username + ".log' fromuser=" + dumpUsername + " touser=" + username;
                // The cloned identifier with the new user's credentials is reused for the user
                // creation, the table count and the final setup connection.
                var connectionCopy = (Oracle)parent.Application.Connection.Identifier.Clone();
                {
                    connectionCopy.UserName = username;
                    connectionCopy.Password = password;
                }

                // The default and temporary tablespaces apply when the user is created. The index
                // tablespace is added to the same settings object later, before SetEnvironment.
                var settings = new OracleDatabaseSettings(parent.Application.Connection);
                {
                    settings.DefaultTablespace = defaultTablespaceName;
                    settings.TemporaryTablespace = temporaryTablespaceName;
                }

                try
                {
                    // The user is created through this not-yet-open connection. The open and close
                    // that follow prove the new account can log in before the import starts.
                    var connection = new Autodesk.Map.IM.Data.Provider.Connection(connectionCopy, false);
                    connection.CreateUser(parent.Application.Connection, settings);
                    connection.Open();
                    connection.Close();
                }
                catch (IndustryModelException ex)
                {
                    // Failing to create or log in as the user is logged, shown in a dialog, and
                    // ends the import with false.
                    LogManager.GetLogger(this.GetType()).Error("Unable to create a user or open a database connection to it.", ex);
                    TaskDialog.Show(parent, Resources.UnableToCreateUserAndConnect, Resources.DocumentImportTitle, TaskDialogButtons.Close, TaskDialogIcons.Error, ex.Message, false);
                    isCheckInSuccessful = false;
                    return isCheckInSuccessful;
                }

                // Lets pending window messages be processed before the blocking wait for the
                // import process.
                System.Windows.Forms.Application.DoEvents();
                try
                {
                    // gets the NLS settings from the metadata database and sets NLS_LANGUAGE and NLS_TERRITORY to that values
                    this.PrepareNLSEnvironment(parent.Application);
                    // The process inherits this process's environment, including the NLS_LANG
                    // value just set. WaitForExit blocks until the import finishes.
                    var process = new Process() { StartInfo = { Arguments = v_with, FileName = impExeFilename, WindowStyle = ProcessWindowStyle.Normal } };
                    process.Start();
                    process.WaitForExit();
                    // Despite its name, pid holds the process exit code. Only a negative code is
                    // treated as failure here.
                    pid = process.ExitCode;
                    process.Close();
                    if (pid < 0)
                    {
                        isCheckInSuccessful = false;
                        throw new OracleImportFailed(impExeFilename + " " + v_with);
                    }
                }
                catch (System.Exception ex)
                {
                    // Every failure in starting or running the import, including the negative exit
                    // code thrown just above, is rethrown as OracleImportExecutableException
                    // carrying the full command.
                    throw new OracleImportExecutableException(impExeFilename + " " + v_with, ex);
                }

                // With ShowForms false nothing is opened, so an unattended caller is never blocked
                // by a console window.
                if (ShowForms)
                {
                    if (File.Exists(parent.Application.LogDirectory + username + ".log"))
                    {
                        Interaction.Shell("NOTEPAD.EXE " + parent.Application.LogDirectory + username + ".log", AppWinStyle.NormalFocus, false, -1);
                    }
                    else
                    {
                        string scriptFileName = parent.Application.LogDirectory + username + ".bat";
                        var sw = new StreamWriter(scriptFileName, false, System.Text.Encoding.Default);
                        sw.WriteLine(impExeFilename + " " + v_with);
                        sw.WriteLine("PAUSE");
                        sw.Close();
                        Interaction.Shell(scriptFileName, AppWinStyle.NormalFocus, true, -1);
                    }
                }

                int numTablesAfter;
                bool isIndustryModel;
                using (var connection = new Autodesk.Map.IM.Data.TBConnection(connectionCopy, parent.Application.Connection))
                {
                    var tools = new ConnectionTools(connection);
                    connection.OpenSimple();
                    // Success is judged by the new schema's contents, not by the import's exit
                    // status: at least one table, plus both TB_VERSION and TB_DICTIONARY.
                    numTablesAfter = (int)tools.LngValue("select count(*) from user_tables");
                    // The non-short-circuit & always runs both existence queries.
                    isIndustryModel = tools.ObjectExists("TB_VERSION") & tools.ObjectExists("TB_DICTIONARY");

                    // Writes the index tablespace into TB_INFO while the schema is still open in
                    // simple mode. It runs before the emptiness test, which throws only after this
                    // connection is disposed.
                    this.CheckIndexTableSpaceEntry(connection, indexTablespaceName);

                    connection.Close();
                }

                // An empty schema throws ImportException, and the public ImportDump then drops the
                // user it created.
                if (numTablesAfter == 0)
                    throw new ImportException();

                // Tables without the system tables throw IsNotIndustryModelException, which the
                // private ImportDump handles by converting the schema and checking it in.
                if (!isIndustryModel)
                    throw new IsNotIndustryModelException();

                {
                    // From here the imported schema is prepared as an industry model. Grants are
                    // created before the first open, and the environment is set with the index
                    // tablespace before the full open.
                    Autodesk.Map.IM.Data.TBConnection tempConnection = null;
                    try
                    {
                        tempConnection = new Autodesk.Map.IM.Data.TBConnection(connectionCopy, parent.Application.Connection);

                        tempConnection.CreateGrants(parent.Application.Connection);

                        tempConnection.OpenSimple();
                        settings.IndexTablespace = indexTablespaceName;
                        tempConnection.SetEnvironment(settings);

                        // The delegate always returns true, so the full open may update the
                        // industry model structure of the imported schema without asking.
                        tempConnection.Open(null, new Autodesk.Map.IM.Data.TBConnection.AllowIndustryModelUpdateDelegate((server, document) => true));

                        if (tempConnection.IsOpen)
                        {
                            // needed since import can already insert rows into the TB_META_DATA_SEQ sequence
                            tempConnection.ResetFIDSequence();
                            // insert TB_DOCUMENT_BOUNDARIES as user_sdo_geom_metadata
                            tempConnection.InsertOrUpdateSpatialMetaData();
                            // Collects the IDs of error feature classes from area topologies and
                            // from intersections, so the spatial-index loop below can skip them.
                            var systemFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                            // top error feature classes
                            foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in tempConnection.Topologies)
                            {
                                if (topology.Type == TopologyType.Area)
                                {
                                    var areaTopology = (Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology)topology;
                                    systemFeatureClasses.Add(areaTopology.ErrorPolygonClass.ID);
                                }
                            }
                            // intersection error feature classes
                            foreach (Intersection intersection in tempConnection.Intersections)
                            {
                                systemFeatureClasses.Add(intersection.IntersectionErrorFeatureClass.ID);
                            }

                            // Feature classes whose spatial index creation throws a
                            // DatabaseException are collected by caption and reported together,
                            // instead of stopping the import.
                            var tablesToSpatialIndex = new List<string>();
                            foreach (FeatureClass featureClass in tempConnection.FeatureClasses)
                            {
                                // The non-short-circuit & evaluates all three conditions for every
                                // feature class. Only classes without a valid spatial index, not
                                // in the error set, and whose table exists get an index.
                                if (featureClass.ExistsValidSpatialIndex == false
                                    // (symbol and grid feature classes, skipped here in other versions, are no feature class types in this one)
                                    & systemFeatureClasses.Contains(featureClass.ID) == false            // dont create for system feature classes (TB_ERROR_POLYGON,   TB_ERROR_INTERSECTION, TB_OVERLAP_ERROR)
                                    & featureClass.TableDoesNotExist == false)                   // as the dump is a schema dump from other environment the owner could also be different or the table might not even exist
                                {
                                    try
                                    {
                                        featureClass.CreateSpatialIndex();
                                    }
                                    catch (DatabaseException dex)
                                    {
                                        tablesToSpatialIndex.Add(featureClass.Caption);
                                    }
                                }
                            }

                            if (tablesToSpatialIndex.Count > 0)
                            {
                                // Builds a bullet list for the dialog: captions ["Roads", "Pipes"]
                                // become "-  Roads\r\n-  Pipes".
                                string tables = "-  " + String.Join("\r\n-  ", tablesToSpatialIndex.ToArray());
                                TaskDialog.Show(parent, Resources.CreateSpatialIndexFailed, Resources.DocumentImportTitle, string.Format(Resources.RecommendedToRunOneClickMaintenance, PlugInInfo.DBMaintenanceName), TaskDialogButtons.OK, TaskDialogIcons.Warning, tables, false);
                            }

                            try
                            {
                                // A DatabaseException here only produces a warning naming the
                                // three perimeter system tables, and the import still counts as
                                // successful.
                                tempConnection.SpatialDataForSystemTables();
                            }
                            catch (DatabaseException dex)
                            {
                                TaskDialog.Show(parent, Resources.CreateSpatialIndexFailedForSystemTables, Resources.DocumentImportTitle, string.Format(Resources.RecommendedToRunOneClickMaintenance, PlugInInfo.DBMaintenanceName), TaskDialogButtons.OK, TaskDialogIcons.Warning, "TB_JOB_PERIMETER, TB_PERIMETER, TB_TMP_PERIMETER", false);
                            }

                            // This flag is the boolean parameter, which shares its name with the
                            // method below.
                            if (OptimizeDatabase)
                            {
                                // optimize the database (since the import adds and removes many records)
                                tempConnection.OptimizeDatabase();
                            }
                        }
                    }
                    catch (IndustryModelException ex)
                    {
                        // An IndustryModelException from grants, environment setup or opening the
                        // imported schema ends with a dialog and false, and the user and data stay
                        // in place.
                        LogManager.GetLogger(this.GetType()).Error("Unable to open a database connection to the imported industry model or something is wrong with its industry model meta data.", ex);
                        TaskDialog.Show(parent, Resources.NotATopobaseDocument, Resources.DocumentImportTitle, TaskDialogButtons.Close, TaskDialogIcons.Error, ex.Message, false);
                        isCheckInSuccessful = false;
                        return isCheckInSuccessful;
                    }
                    finally
                    {
                        // Dispose failures are only logged as warnings, so they cannot overturn a
                        // result already reached.
                        if (tempConnection is not null)
                        {
                            try
                            {
                                tempConnection.Dispose();
                            }
                            catch (System.Exception ex)
                            {
                                LogManager.GetLogger(this.GetType()).Warn("Unable to dispose a database connection to the imported industry model. Something is wrong with its meta data.", ex);
                                // don't handle the exception here, otherwise the checkin will be aborted. the user is able to simply log in the database again /: from the user point of view, this isn't a big issue.
                            }
                        }
                    }
                }
            }

            return isCheckInSuccessful;
        }

        #endregion

        /// <summary>
        /// Sets NLS_LANG environment variable for oracle import
        /// </summary>
        /// <param name="app"></param>
        /// <remarks></remarks>
        private void PrepareNLSEnvironment(Application app)
        {
            // include the TERRITORY setting; without it the imported document gets errors.
            string sql = "SELECT value FROM nls_database_parameters WHERE parameter = '{0}'";
            // Reads the database's language, territory and character set from
            // nls_database_parameters through the application connection. This runs before both
            // the export and the import.
            string language = app.ConnectionTools.StrValue(string.Format(sql, "NLS_LANGUAGE"));
            string territory = app.ConnectionTools.StrValue(string.Format(sql, "NLS_TERRITORY"));
            string charSet = app.ConnectionTools.StrValue(string.Format(sql, "NLS_CHARACTERSET"));
            // For AMERICAN, AMERICA and AL32UTF8 this yields "AMERICAN_AMERICA.AL32UTF8".
            string nls_lang = language + "_" + territory + "." + charSet;
            // The variable is set for this whole process, so every child process started later
            // inherits it, not only the current one.
            Environment.SetEnvironmentVariable("NLS_LANG", nls_lang);
        }

        /// <summary>
        /// Reads the username from the dump file to allow importing as a different user
        /// </summary>
        /// <param name="filename">The dump file</param>
        /// <returns>The original username</returns>
        /// <remarks>Reads the first 10000 characters from the dump and searches for the CONNECT username command
        /// (which is the first and only username in the dump)</remarks>
        public string GetUserNameFromDump(string filename)
        {
            // A zero-length file returns an empty name, which ends up as the user name pre-filled
            // in the import form.
            string functionReturnValue;
            var fileInfo = new FileInfo(filename);
            if (fileInfo.Length == 0L)
            {
                functionReturnValue = string.Empty;
            }
            else
            {
                // get first 10000 characters of file
                var binReader = new BinaryReader(File.OpenRead(filename));
                // The buffer holds 10001 characters, while at most 10000 are requested from the
                // reader.
                var buf = new char[10001];
                char value;
                string bufAsString = "";
                string username = "";
                // The size limit is kept as a string and converted back and forth. Its value is
                // 10000, or one less than the file length when the file is shorter; a 500-byte
                // file reads at most 499 characters.
                string maxSize = Conversions.ToString(10000);
                if (Conversions.ToDouble(maxSize) > fileInfo.Length)
                {
                    maxSize = Conversions.ToString(fileInfo.Length - 1L);
                }

                // BinaryReader.Read decodes bytes as characters, so the count is in characters.
                // The reader is closed right after this single read.
                binReader.Read(buf, 0, Conversions.ToInteger(maxSize));
                binReader.Close();
                // The whole buffer, including slots the read did not fill, is appended character
                // by character into one string that is then searched.
                var loopTo = buf.Length - 1;
                for (int i = 0; i <= loopTo; i++)
                {
                    value = buf[i];
                    bufAsString = bufAsString + value.ToString();
                }

                // determine part between CONNECT  and \n
                if (Strings.InStr(bufAsString, "CONNECT ", CompareMethod.Binary) > 0)
                {
                    // The two StrSplit calls cut the text at "CONNECT " and then at "\n", leaving
                    // the text between them in username.
                    Tools.StrSplit(ref bufAsString, ref username, "CONNECT ");
                    Tools.StrSplit(ref username, ref bufAsString, "\n");
                    functionReturnValue = username;
                }
                else
                {
                    // the user name above could not be extracted. Instead return the document name without embedded extension.
                    filename = Strings.Mid(filename, Strings.InStrRev(filename, @"\", -1, CompareMethod.Binary) + 1);
                    // The fallback takes the part after the last backslash, then the part before
                    // the first dot: "C:\dumps\gis.v2.dmp" gives "gis.v2.dmp" and then "gis".
                    filename = Strings.Left(filename, Strings.InStr(filename, ".", CompareMethod.Binary) - 1);
                    functionReturnValue = filename;
                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Makes sure TB_INFO row 1003 (INDEX_TABLESPACE) names an existing tablespace of the
        /// connected user. A missing row is inserted, and an empty or unknown name is replaced. A
        /// non-empty defaultIndexTablespaceName is used when given; otherwise the user picks from a
        /// list.
        /// </summary>
        internal void CheckIndexTableSpaceEntry(Autodesk.Map.IM.Data.TBConnection connection, string defaultIndexTablespaceName)
        {
            // Guest users are skipped entirely, as are schemas without a TB_INFO table.
            if (!connection.IsGuestUser)
            {
                var tools = new ConnectionTools(connection);

                if (tools.ObjectExists("TB_INFO"))
                {
                    // The trigger is looked up once. When exactly one TB_INFO_AIU exists, it is
                    // disabled around each write to TB_INFO and enabled again afterwards.
                    bool hasInfoTrigger = tools.LngValue("select count(*) from user_triggers where trigger_name = 'TB_INFO_AIU'") == 1L;
                    if (tools.LngValue("select count(*) from TB_INFO where ID=1003") == 0L)
                    {
                        string indexTablespaceName = "";
                        // CompareString with "" is greater than zero only for a non-empty string.
                        // For an empty or null default, the tablespace form is shown.
                        if (Operators.CompareString(defaultIndexTablespaceName, "", false) > 0)
                        {
                            indexTablespaceName = defaultIndexTablespaceName;
                        }
                        else
                        {
                            // The form lists the user's PERMANENT tablespaces in name order with
                            // the first one preselected. The selected entry is taken after the
                            // dialog closes, however it was closed.
                            var form = new IndexTablespaceForm();
                            tools.FillList(form.listTablespace, "select TABLESPACE_NAME from user_tablespaces where CONTENTS='PERMANENT' order by TABLESPACE_NAME");
                            if (form.listTablespace.Items.Count > 0)
                            {
                                form.listTablespace.SelectedIndex = 0;
                            }

                            form.ShowDialog();
                            indexTablespaceName = Conversions.ToString(form.listTablespace.SelectedItem);
                        }

                        if (hasInfoTrigger)
                        {
                            tools.Execute("alter trigger TB_INFO_AIU disable");
                        }

                        // Inserts the row for id 1003 with the chosen name, with any quote doubled
                        // by QuoteSqlText.
                        tools.Execute("insert into TB_INFO (id,param,value_char,commentary) values (1003,'INDEX_TABLESPACE', '" + QuoteSqlText(indexTablespaceName) + "','index tablespace')");
                        if (hasInfoTrigger)
                        {
                            tools.Execute("alter trigger TB_INFO_AIU enable");
                        }
                    }
                    else
                    {
                        // The stored name is trimmed before it is checked.
                        string indexTableSpaceName = tools.StrValue("select value_char from TB_INFO where ID=1003");
                        indexTableSpaceName = indexTableSpaceName.Trim();
                        // Replacement happens when the stored name is empty or matches no
                        // tablespace in user_tablespaces, compared in upper case. A value of
                        // "idx_data" therefore still matches a tablespace named IDX_DATA and is
                        // kept.
                        if (Operators.CompareString(indexTableSpaceName, "", false) == 0 | tools.LngValue("select count(*) from user_tablespaces where upper(tablespace_name)='" + QuoteSqlText(indexTableSpaceName.ToUpper()) + "'") == 0L)
                        {
                            string indexTablespaceName = "";
                            if (Operators.CompareString(defaultIndexTablespaceName, "", false) > 0)
                            {
                                indexTablespaceName = defaultIndexTablespaceName;
                            }
                            else
                            {
                                var form = new IndexTablespaceForm();
                                tools.FillList(form.listTablespace, "select TABLESPACE_NAME from user_tablespaces where CONTENTS='PERMANENT' order by TABLESPACE_NAME");
                                if (form.listTablespace.Items.Count > 0)
                                {
                                    form.listTablespace.SelectedIndex = 0;
                                }

                                form.ShowDialog();
                                indexTablespaceName = Conversions.ToString(form.listTablespace.SelectedItem);
                            }

                            if (hasInfoTrigger)
                            {
                                tools.Execute("alter trigger TB_INFO_AIU disable");
                            }

                            // Only value_char is updated; the rest of row 1003 stays unchanged.
                            tools.Execute("update TB_INFO set value_char='" + QuoteSqlText(indexTablespaceName) + "' where id=1003");
                            if (hasInfoTrigger)
                            {
                                tools.Execute("alter trigger TB_INFO_AIU enable");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside an SQL string literal: "IDX'1" becomes "IDX''1".
        /// Null is returned unchanged.
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            return value is null ? value : value.Replace("'", "''");
        }
    }
}
