/*
 * Manages documents (database schemas registered on the application's system connection) and the
 * workspaces that hold them. DropDocument removes a document from the system document list and
 * drops its schema in a background job. It uses either the document's own connection or a SysDBA
 * connection that is opened once and cached on the instance. CheckIn finds or creates the
 * workspace, then finds the document by connection identifier or creates it through
 * CreateDocument. It opens the connection, handling password and version-conflict dialogs, and may
 * create grants. It then builds tree group views, fills the first group's explorer items through
 * InitializeExplorer and the recursive AddTreeItem, and links the document into the workspace.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Administrator;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Converter.Forms;
using Autodesk.Map.IM.Converter;
using ConnectionIdentifier = Autodesk.Map.IM.Data.Provider.ConnectionIdentifier;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Document = Autodesk.Map.IM.Data.Sys.Document;
    using StatusFormException = Autodesk.Map.IM.Forms.Desktop.StatusFormException;
    using Interaction = Microsoft.VisualBasic.Interaction;

    /// <summary>
    /// All members act on the parent application's system connection, whose Documents and
    /// Workspaces collections are read and changed here, so one instance should be tied to one
    /// application.
    /// </summary>
    public class WorkspaceManager
    {
        #region "Member Variables"

        /// <summary>
        /// Set once by every constructor; Application.Connection, Application.User and
        /// Application.Desktop are read through it by the check-in, drop and create paths.
        /// </summary>
        private Application mApplication;
        /// <summary>
        /// Null when the single-argument constructor is used, until DropDocument(document,
        /// identifier) is called with a non-null identifier.
        /// </summary>
        private ConnectionIdentifier mSysconnectionIdentifier;
        /// <summary>
        /// Opened on demand the first time a drop fails the privilege check, then reused by later
        /// drops on this instance so the SysDBA login is asked for only once.
        /// </summary>
        private Connection mSysDbaConnection;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Leaves the SysDBA identifier null; elevated drops then get their connection from
        /// DbSpecificsImportExportHandler.
        /// </summary>
        public WorkspaceManager(Application application)
        {
            mApplication = application;
        }

        [Obsolete("Use overloaded constructor with ConnectionIdentifier", false)]
        public WorkspaceManager(Application application, string sysDbaUsername, string sysDbaPassword)
        {
            mApplication = application;
            // Only the user name and password are set on the new Oracle identifier; every other
            // field keeps whatever ConnectionIdentifier.Create gives it.
            ConnectionIdentifier.Oracle connectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.Oracle>();
            connectionIdentifier.UserName = sysDbaUsername;
            connectionIdentifier.Password = sysDbaPassword;
            mSysconnectionIdentifier = connectionIdentifier;
        }

        /// <summary>
        /// The identifier is stored as given, so a null argument behaves like the single-argument
        /// constructor.
        /// </summary>
        public WorkspaceManager(Application application, ConnectionIdentifier connectionIdentifier)
        {
            mApplication = application;
            mSysconnectionIdentifier = connectionIdentifier;
        }
        #endregion

        #region "Properties"

        #region "Application"

        /// <summary>
        /// Provide access to the parent application
        /// </summary>
        /// <value>The parent Application</value>
        public Application Application
        {
            get { return mApplication; }
        }
        #endregion

        #region "SysDbaIdentifier"
        /// <summary>
        /// Provide access to the SysDba connection identifier
        /// </summary>
        /// <value>The connection identifier of the SysDba</value>
        internal ConnectionIdentifier SysDbaIdentifier
        {
            // Internal, so only code in this assembly can read the stored SysDBA identifier.
            get { return mSysconnectionIdentifier; }
        }
        #endregion
        #endregion

        #region "Methods"

        /// <summary>
        /// The Obsolete attribute has its error flag set to true, so the compiler rejects any call
        /// to this method; the same holds for the other obsolete members below.
        /// </summary>
        [Obsolete("This is an Oracle specific funtion and was moved to DAL.Oracle.OracleManagerHandler", true)]
        public void ExportDump(string expExeFilename, string expExeArguments, string documentName, string outputDirectory)
        {
        }

        /// <summary>
        /// Obsolete: This is an Oracle specific funtion and was moved to DAL.Oracle.OracleManagerHandler
        /// </summary>
        [Obsolete("This is an Oracle specific funtion and was moved to DAL.Oracle.OracleManagerHandler", true)]
        public bool ImportDump(WorkspaceAdminPage parent, string impExeFilename, string impExeArguments, string dumpFilename, string dumpUsername, string username, string password,
                               string defaultTablespaceName,
                               string temporaryTablespaceName, string indexTablespaceName)
        {
            // Returns a constant false and touches none of its arguments.
            return false;
        }

        [Obsolete("This is an Oracle specific funtion and was moved to DAL.Oracle.OracleManagerHandler", true)]
        public bool ImportDumpSilently(WorkspaceAdminPage parent, string impExeFilename, string impExeArguments, string dumpFilename, string dumpUsername, string username, string password,
                                       string defaultTablespaceName,
                                       string temporaryTablespaceName, string indexTablespaceName, bool OptimizeDatabase = false, bool ShowForms = true)
        {
            // Unlike ImportDump, this returns a constant true and touches none of its arguments.
            return true;
        }

        [Obsolete("This is an Oracle specific funtion and was moved to DAL.Oracle.OracleManagerHandler", true)]
        public string GetUserNameFromDump(string filename)
        {
            // Returns an empty string for any file name.
            return string.Empty;
        }

        /// <summary>
        /// MUST NOT BE USE. Better use DbSpecificsManagerHandler.OpenSysDbaConnection()
        /// </summary>
        /// <returns>Nothing</returns>
        [Obsolete("Use DbSpecificsManagerHandler.OpenSysDbaConnection() instead", true)]
        public Connection OpenSysDbaConnection()
        {
            // Returns null; elevated connections are obtained through
            // DbSpecificsImportExportHandler in DropDocument.
            return null;
        }

        #region "DropDocument"

        /// <summary>
        /// A null identifier keeps the one already stored. A non-null one replaces it for this call
        /// and for every later call on the instance.
        /// </summary>
        public void DropDocument(Document document, ConnectionIdentifier sysConnectionIdentifier)
        {
            if (!(sysConnectionIdentifier is null))
            {
                mSysconnectionIdentifier = sysConnectionIdentifier;
            }

            DropDocument(document);
        }

        /// <summary>
        /// Two outcomes: if the schema user still exists in the database, the schema is dropped as
        /// well as unregistered. Otherwise only the entry in the system document list is removed.
        /// </summary>
        public void DropDocument(Document document)
        {
            // Checked first because the calls below dereference the document's identifier and
            // connection.
            if (document is null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            // UserExists is asked through the DAL factory chosen by the document's identifier
            // type, so the check follows the database kind of that document.
            if (Autodesk.Map.IM.Data.DAL.Factory.GetInstance(document.ConnectionIdentifier).CreateDatabaseInfo((Connection)document.Connection).UserExists(document.ConnectionIdentifier))
            {
                // The database information comes from the document's own connection. The privilege
                // check below therefore tests the user the document is logged in as.
                var databaseInformation = DataModelFactory.GetInstance((Connection)document.Connection).CreateDatabaseInformation();
                string errorMessage = null;
                Connection dropConnection;
                // -- check privileges of current user
                if (!databaseInformation.HasRequiredPrivilegesTo((Connection)document.Connection, document.ConnectionIdentifier, AdminUserPrivilegeTo.ManageDatabase, out errorMessage))
                {
                    // -- privilege check failed -> try as SysDBA
                    if (mSysDbaConnection is null)
                    {
                        // Copied into a local because OpenSysDbaConnection takes the application
                        // by ref, and C# cannot pass a property by ref.
                        var application = Application;
                        // If no SysDBA connection is obtained, the method returns before the
                        // document is removed from the list, so neither the list nor the schema
                        // changes.
                        mSysDbaConnection = DbSpecificsImportExportHandler.Create(Application.Connection).OpenSysDbaConnection(ref application, AdminUserPrivilegeTo.ManageDatabase);
                        if (mSysDbaConnection is null)
                            return;
                    }
                    // The cached SysDBA connection is reused for this drop and for any later one
                    // on the same instance.
                    dropConnection = mSysDbaConnection;
                }
                else // -- connecting user has sufficient privileges to drop the document
                    dropConnection = document.Connection;

                // -- drop the document (aka schema)
                Application.Connection.Documents.Remove(document);
                // The document has already been removed from the list at this point. If the
                // background drop ends in one of the two caught exceptions, a message is shown and
                // the document stays out of the list.
                try
                {
                    // DropDocumentBackground runs as the job body; it receives the parameters
                    // passed to ShowContinuousForm below.
                    var job = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(DropDocumentBackground);
                    // The arguments after the job are passed in the order that
                    // DropDocumentBackground reads them: the connection used for the drop at index
                    // 0, then the document at index 1.
                    StatusForm<object>.ShowContinuousForm(Resources.sDropDocument, job, dropConnection, document);
                }
                catch (Autodesk.Map.IM.Exception.DbException.InsufficientDbPrivilegesException ex)
                {
                    // Insufficient privileges during the drop are reported to the user rather than
                    // thrown. Exception types other than these two propagate to the caller.
                    Application.MessageBox(ex.Message, Resources.ErrorOccured);
                }
                catch (Autodesk.Map.IM.Exception.DbException.ResourceBusyException ex)
                {
                    // A busy resource, such as objects still in use, is reported the same way.
                    Application.MessageBox(ex.Message, Resources.ErrorOccured);
                }
            }
            else
            {
                Application.Connection.Documents.Remove(document);
            }
        }

        /// <summary>
        /// Runs inside the status form's job; status is not used here, and parameters must hold a
        /// Connection followed by a Document.
        /// </summary>
        private void DropDocumentBackground(IStatusDisplay status, params object[] parameters)
        {
            var connection = (Connection)parameters[0];
            var document = (Document)parameters[1];
            // The schema is dropped with the connection DropDocument chose: the SysDBA connection
            // or the document's own connection.
            document.Drop(connection);
        }
        #endregion

        #region "CheckIn"

        /// <summary>
        /// Connects a topobase connection to a workspace.
        /// </summary>
        /// <param name="workspaceName">The name of the workspace.</param>
        /// <param name="documentCaption">The caption of the document.</param>
        /// <param name="tbConnection">A TBConnection object.</param>
        /// <param name="databaseSettings">The DatabaseSetting.</param>
        /// <returns>true if successfull</returns>
        public bool CheckIn(string workspaceName, string documentCaption, ref TBConnection tbConnection, IDatabaseSettings databaseSettings, bool createGrants)
        {
            // Loop flag for the open-retry below. It is reset before each attempt and set to true
            // only after a new Oracle password has been entered, which makes the do-while try Open
            // again.
            bool suppressGrantPrompt = false;

            // Stays false on every early return and on the missing-explorer path; only the final
            // workspace update sets it to true.
            bool bCheckInSuccess = false;

            // Matching is by workspace name. An unknown name creates a workspace with an empty
            // second argument and Guid.Empty, which is then used for the document link at the end.
            Workspace workspace;
            if (Application.Connection.Workspaces.Contains(workspaceName))
            {
                workspace = Application.Connection.Workspaces[workspaceName];
            }
            else
            {
                // -- create new anonymous workspace 
                workspace = Application.Connection.Workspaces.Add(workspaceName, "", Guid.Empty);
            }

            // -- search for matching document
            Document document = null;
            // A document already registered with an equal connection identifier is reused;
            // otherwise a new one is created and registered.
            document = GetDocument(tbConnection.Identifier);
            // CreateDocument returns null on failure, which skips the workspace link and returns
            // false. A newly created document skips the open, retry and grant steps of the other
            // branch.
            if (document is null)
            {
                // -- no matching document found : create a new one
                document = CreateDocument(documentCaption, tbConnection);
            }
            else
            {
                // -- matching document found : re-connect it to Topobase
                if (!tbConnection.IsOpen)
                {
                    // Kept for the Oracle type test and the password assignment in the
                    // invalid-password branch.
                    var connectionIdentifier = tbConnection.Identifier;
                    // In a do-while, the continue after a password change jumps to the condition,
                    // which is then true, so Open runs again. A successful Open leaves the flag
                    // false and exits the loop.
                    do
                    {
                        try
                        {
                            // Reset so that a successful Open after a password change does not
                            // loop forever.
                            suppressGrantPrompt = false;
                            // The callback runs when Open reports a version conflict; its boolean
                            // result tells Open whether to update the industry model.
                            tbConnection.Open((IStatusDisplay)null, // progress bar and log is disabled here
                                              delegate (string errorMessage, string versionNumberDetails)
                                              {
                                                  // Choosing option 1 (update) returns true. Option 2
                                                  // or the Cancel button returns false, and Open then
                                                  // decides how the refused update ends.
                                                  var Result = TaskDialog.Show(this.Application.Desktop.MainWindowHandle, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ErrorMessageVersionConflictFoundDuringLogIn, ProductInfo.CurrentProductName, errorMessage, new Dictionary<int, string> { { 1, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.OptionTextUpdateIndustryModel }, { 2, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.OptionTextCancelUpdateIndustryModel } }, TaskDialogButtons.Cancel, TaskDialogIcons.Warning, versionNumberDetails, true, null, null);
                                                  return Result == 1;
                                              });
                        }
                        catch (IncompatibleDataModelException ex)
                        {
                            // A data-model incompatibility raised directly by Open ends the
                            // check-in with an error dialog showing the exception's additional
                            // info.
                            TaskDialog.Show(Application.Desktop.MainWindowHandle, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ErrorMessageVersionConflictFoundDuringAdd, ProductInfo.CurrentProductName, ex.Message, TaskDialogButtons.Close, TaskDialogIcons.Error, ex.AdditionalInfo, false);
                            return false;
                        }
                        catch (OpenTBConnectionFailedException opConnEx)
                        {
                            // The inner exception decides the handling. Incompatible model and
                            // locked account fail at once, and an invalid user name or password
                            // may lead to a password reset. Any other inner exception falls
                            // through to the generic message below.
                            if (opConnEx.InnerException is IncompatibleDataModelException)
                            {
                                Application.MessageBox(opConnEx.Message, Resources.Information);
                                return false;
                            }
                            else if (opConnEx.InnerException is Autodesk.Map.IM.Exception.DbException.InvalidUsernamePasswordException)
                            {
                                // The client product offers no password recovery, so a wrong
                                // password ends the check-in there.
                                if (Product.Client == ProductInfo.CurrentlyRunning)
                                {
                                    Application.MessageBox(Resources.LoginDeniedUsernamePassword, Resources.Information);
                                    return false;
                                }
                                // Only administrators may reset a document password; everyone else
                                // gets the login-denied message.
                                if (!Application.User.IsAdmin)
                                {
                                    Application.MessageBox(Resources.LoginDenied, Resources.Information);
                                    return false;
                                }
                                else if (connectionIdentifier is ConnectionIdentifier.Oracle)
                                {
                                    // Cancelling this dialog denies the login. Confirming without
                                    // asking for a new password returns false with no message.
                                    using (ManageDocumentPasswordDialog dialog = new ManageDocumentPasswordDialog())
                                    {
                                        dialog.SetDocument(Application, documentCaption);
                                        if (dialog.ShowDialog() != DialogResult.OK)
                                        {
                                            Application.MessageBox(Resources.LoginDenied, Resources.Information);
                                            return false;
                                        }
                                        else if (dialog.SetNewPassword)
                                        {
                                            // The new password is set through the system
                                            // connection, so the document's own failed login is
                                            // not needed for it.
                                            using (SetPasswordDialog dialog2 = new SetPasswordDialog())
                                            {
                                                dialog2.SetDocumentName(documentCaption);
                                                dialog2.SysConnection = Application.Connection;
                                                if (dialog2.ShowDialog() != DialogResult.OK)
                                                {
                                                    Application.MessageBox(Resources.LoginDenied, Resources.Information);
                                                    return false;
                                                }
                                                ((ConnectionIdentifier.Oracle)connectionIdentifier).Password = dialog2.Password;
                                                // Setting the flag to true before continue is what
                                                // makes the do-while condition repeat the Open.
                                                suppressGrantPrompt = true;
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            // OK in the first dialog without asking for a new
                                            // password ends the check-in without a message.
                                            return false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Leaves the retry loop without returning; execution continues
                                    // at SetTBConnection.
                                    break;
                                }
                            }
                            else if (opConnEx.InnerException is Autodesk.Map.IM.Exception.DbException.AccountLockedException)
                            {
                                // The document caption fills the {0} slot of the locked-account
                                // message.
                                string errorMessage = string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.AccountIsLocked, documentCaption);
                                Application.MessageBox(errorMessage, Resources.Information);
                                return false;
                            }

                            // Reached for an inner exception of any other type, or for none at
                            // all.
                            Application.MessageBox(opConnEx.Message, Resources.Information);
                            return false;
                        }
                        catch (System.Exception openEx)
                        {
                            // Any other failure from Open ends the check-in after showing its
                            // message.
                            Application.MessageBox(openEx.Message, Resources.Information);
                            return false;
                        }
                    } while (suppressGrantPrompt);
                }
                // Reached when the connection was already open, after a successful Open, or after
                // the break for non-Oracle identifiers.
                document.SetTBConnection(tbConnection);
                // When grant creation fails, the document is set to null so check-in returns
                // false. The document stays registered in the system document list.
                if ((createGrants))
                {
                    if (!CreateGrants(tbConnection.Identifier))
                    {
                        document = null;
                    }
                }
            }

            // Null here means CreateDocument or CreateGrants failed; the method then returns false
            // without touching the workspace.
            if (document is object)
            {
                // -- Check if explorer trees exists
                if (document.TBConnection.TreeExplorer is null)
                {
                    Application.MessageBox(Resources.PleaseUpdateTheDocument, Resources.Information);
                    bCheckInSuccess = false;
                }
                else
                {
                    // Without select privilege on TB_EXPLORER_GROUP_VIEW, no group views are
                    // built, but the document is still linked to the workspace below.
                    if (Privileges.HasPrivileges(document.TBConnection.Privileges["TB_EXPLORER_GROUP_VIEW"], new PrivilegeType[] { PrivilegeType.Select }))
                    {
                        // Counts groups from 1, so only the first group in enumeration order gets
                        // a view created with true and its explorer items filled. For three
                        // groups: group 1 gets true plus InitializeExplorer, and groups 2 and 3
                        // get false.
                        int groupViewIndex = 0;
                        foreach (TreeGroup group in document.TBConnection.TreeExplorer.Groups)
                        {
                            groupViewIndex = groupViewIndex + 1;
                            if (groupViewIndex == 1)
                            {
                                var groupView = new TreeGroupView(document.TBConnection, group.ID, true, Guid.Empty);
                                document.TBConnection.TreeExplorer.GroupViewList.Add(groupView);
                                // InitializeExplorer takes its arguments by ref. Properties and
                                // foreach iteration variables cannot be passed by ref, so locals
                                // are used and the connection is written back afterwards.
                                Document localDocument = document;
                                var tempLocalDocument = localDocument.TBConnection;
                                var localGroup = group;
                                InitializeExplorer(ref tempLocalDocument, ref localGroup, ref documentCaption);
                                localDocument.TBConnection = tempLocalDocument;
                            }
                            else
                            {
                                var groupView = new TreeGroupView(document.TBConnection, group.ID, false, Guid.Empty);
                                document.TBConnection.TreeExplorer.GroupViewList.Add(groupView);
                            }
                        }
                    }
                    // The link records the workspace ID and the document ID on the document's
                    // system connection. The workspace is updated only after the link has been
                    // added.
                    workspace.Connection.WorkspaceDocumentList.Add(new WorkspaceDocument(document.TBConnection.TBSysConnection, workspace.ID, document.ID));
                    workspace.Update();
                    bCheckInSuccess = true;
                }
            }
            return bCheckInSuccess;
        }

        /// <summary>
        /// Creates the explorer root item and the tree items of a group.
        /// </summary>
        /// <param name="connection">DB-Connection</param>
        /// <param name="treeGroup">TreeExplorer - Group Object</param>
        /// <param name="docCaption">Document Caption</param>
        private void InitializeExplorer(ref TBConnection connection, ref TreeGroup treeGroup, ref string docCaption)
        {
            // Nothing is built for a null or closed connection, or when the identifier is in
            // enterprise mode.
            if ((connection != null) && connection.IsOpen && !connection.Identifier.EnterpriseMode)
            {
                // -- Create Root item
                var rootItem = new TreeItem(connection.TreeExplorer, 0);
                rootItem.Name = "Root";
                rootItem.Caption = docCaption;
                rootItem.NodeTypesAsString = "Autodesk.Map.IM.Forms.DocumentContextMenuType.Document";
                foreach (TreeGroupDef groupDef in treeGroup.GroupDefs)
                {
                    // Only group definitions that have no items yet are filled, so one already
                    // loaded is not built a second time.
                    if (groupDef.Items.Count == 0)
                    {
                        foreach (TreeDefStmt defStmt in groupDef.Definition.Statements)
                        {
                            // Each active top-level statement is run with the root as parent and a
                            // null parent key, so its {0} placeholder is not bound.
                            if ((defStmt.Statement != null) && defStmt.Statement.Active)
                            {
                                var tempConnection = connection;
                                object obj = null;
                                var localstatement = defStmt.Statement;
                                var localdefinition = groupDef.Definition;
                                var localGroupDef = groupDef;
                                AddTreeItem(ref tempConnection, ref rootItem, ref obj, ref localstatement, ref localdefinition, ref localGroupDef);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a tree item.
        /// </summary>
        /// <param name="connection">Database connection.</param>
        /// <param name="parentItem">The TreeItem that should be the parent of the new tree item.</param>
        /// <param name="parentKey">The primary key of the parent TreeItem.</param>
        /// <param name="statement">The TreeStatement to process.</param>
        /// <param name="definition">The definition.</param>
        /// <param name="groupDef">The group definition.</param>
        private void AddTreeItem(ref TBConnection connection, ref TreeItem parentItem, ref object parentKey, ref TreeStatement statement, ref TreeDefinition definition, ref TreeGroupDef groupDef)
        {
            // Placeholders in the select text: {0} becomes the bound parameter :id when a parent
            // key exists, and {5}, {6}, and so on take the parent item's values.
            string selectStatement = statement.SelectStatement;
            // The presence of {0} is tested on the original statement text, both here and when
            // binding below, so :id is added exactly when it was put into the SQL.
            if (parentKey != null && statement.SelectStatement.IndexOf("{0}", StringComparison.Ordinal) >= 0)
            {
                selectStatement = statement.SelectStatement.Replace("{0}", ":id");
            }

            if (parentItem != null && parentItem.Values.Count > 0)
            {
                int index;
                var loopTo = parentItem.Values.Count - 1;
                for (index = 0; index <= loopTo; index++)
                {
                    if (parentItem.Values[index] != null)
                    {
                        // Values[i] fills {i+5} because items collect their values from reader
                        // column 5 onwards. Parent values ["A", null] turn {5} into A and {6} into
                        // NULL, inserted as text.
                        selectStatement = selectStatement.Replace("{" + Conversions.ToString(index + 5) + "}", parentItem.Values[index].ToString());
                    }
                    else
                    {
                        selectStatement = selectStatement.Replace("{" + Conversions.ToString(index + 5) + "}", "NULL");
                    }
                }
            }

            // The command is disposed when the using block ends, after the reader and all
            // recursive child queries have run.
            using (var command = new Command(selectStatement, connection))
            {
                if (parentKey != null && statement.SelectStatement.IndexOf("{0}", StringComparison.Ordinal) >= 0)
                {
                    // The parameter type follows the key's runtime type: double becomes Double and
                    // float becomes Single. Anything else, such as an int key of 42, is bound as
                    // Int64.
                    DbDataType datatype = default;
                    if (parentKey is double)
                    {
                        datatype = DbDataType.Double;
                    }
                    else if (parentKey is float)
                    {
                        datatype = DbDataType.Single;
                    }
                    else
                    {
                        datatype = DbDataType.Int64;
                    }
                    command.Parameters.Add(new DataParameter("id", datatype, parentKey, System.Data.ParameterDirection.Input));
                }
                // A statement with a category adds a category node. At top level its key is the
                // category ID; under a parent item, the parent's key is used instead.
                if (statement.Category is object)
                {
                    object categoryId = statement.Category.ID;
                    if (parentItem is object)
                    {
                        categoryId = parentItem.Key;
                    }

                    var category = new TreeItem(connection.TreeExplorer, categoryId);
                    category.Name = statement.Category.Name;
                    category.Caption = statement.Category.Name;
                    // The group definition takes precedence over the tree definition when both are
                    // present.
                    if (groupDef is object)
                    {
                        category.GroupDefID = groupDef.ID;
                    }
                    else if (definition is object)
                    {
                        category.DefinitionID = definition.ID;
                    }
                    category.CategoryID = statement.Category.ID;
                    category.NodeTypes.AddRangeSimple(statement.Category.AllNodeTypes);
                    int categoryHash = category.GetHashCode();
                    // Duplicates are detected by the item's hash code, so re-running a statement
                    // for the same key does not add a second category node.
                    if (!groupDef.Items.Contains(categoryHash))
                    {
                        groupDef.Items.Add(category);
                    }
                }

                // Expected column layout: 0 key (rows with a null key are skipped), 1 caption
                // (default "@"), 2 name (default statement.ItemName), 4 node type name, and 5
                // onwards values. Column 3 is not read here.
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            var item = new TreeItem(connection.TreeExplorer, reader[0]);
                            item.Caption = "@";
                            if (!reader.IsDBNull(1))
                            {
                                item.Caption = reader[1].ToString();
                            }

                            item.Name = statement.ItemName;
                            if (reader.FieldCount > 2 && !reader.IsDBNull(2))
                            {
                                item.Name = reader[2].ToString();
                            }

                            item.NodeTypes.AddRangeSimple(statement.AllNodeTypes);
                            if (reader.FieldCount > 4 && !reader.IsDBNull(4))
                            {
                                var nodeType = reader[4].ToString();
                                // A node type name that is not registered in the explorer throws.
                                // The exception leaves the whole tree build and also CheckIn,
                                // which has no handler around InitializeExplorer.
                                if (connection.TreeExplorer.NodeTypes.Contains(nodeType) == true)
                                {
                                    var explorerNodeType = connection.TreeExplorer.NodeTypes[nodeType];
                                    // The item gets the named node type and also that type's
                                    // parent node types, on top of the statement's own node types.
                                    item.NodeTypes.AddSimple(explorerNodeType);
                                    item.NodeTypes.AddRangeSimple(explorerNodeType.ParentNodeTypes);
                                }
                                else
                                {
                                    throw new IMException(IMExceptionType.ExplorerNotRegisteredNodeType, statement.ID.ToString(), nodeType);
                                }
                            }

                            // These values become the {5}, {6}… substitutions for the child
                            // statements run under this item.
                            for (int index = 5, loopTo1 = reader.FieldCount - 1; index <= loopTo1; index++)
                            {
                                item.Values.Add(reader[index]);
                            }
                            if (groupDef is object)
                            {
                                item.GroupDefID = groupDef.ID;
                            }
                            else if (definition is object)
                            {
                                item.DefinitionID = definition.ID;
                            }

                            item.StatementID = statement.ID;
                            int itemHash = item.GetHashCode();
                            // Same hash-code check as for categories, so a row already present in
                            // the group definition is not added twice.
                            if (!groupDef.Items.Contains(itemHash))
                            {
                                groupDef.Items.Add(item);
                            }

                            // Depth-first recursion: each row runs its active child statements
                            // right away, with this item as parent. A row with key 17 makes a
                            // child's :id bind to 17.
                            for (int index = 0, loopTo2 = statement.ChildStatements.Count - 1; index <= loopTo2; index++)
                            {
                                var childStatementRelation = statement.ChildStatements.ElementAtOrDefault(index);
                                if (childStatementRelation.ChildStatement.Active)
                                {
                                    var tempConnection = connection;
                                    var tempParentItem = item;
                                    var tempParentKey = item.Key;
                                    var localChildStatement = childStatementRelation.ChildStatement;
                                    AddTreeItem(ref tempConnection, ref tempParentItem, ref tempParentKey, ref localChildStatement, ref definition, ref groupDef);
                                    // Written back because of the ref parameter; AddTreeItem never
                                    // reassigns parentKey, so the key stays as read from the row.
                                    item.Key = tempParentKey;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the table names of an oracle dump file to a topobase workspace.
        /// </summary>
        /// <param name="userName">The username of the dump file</param>
        /// <param name="password">The password for the dumpfile</param>
        /// <returns>The opened connection to the converted document, or null</returns>
        internal TBConnection ConvertDumpToTopobase(string userName, string password)
        {
            // Stays null unless the user creates the model and asks the converter form to add it;
            // only then is an opened connection returned.
            TBConnection topobase = null;
            AbstractConverter converter = null;
            try
            {
                // The system connection must use an Oracle identifier. Any other type makes this
                // cast throw, which the ConverterException handler does not catch.
                var dbSpecificIdentifier = (ConnectionIdentifier.Oracle)Application.Connection.Identifier;
                converter = Autodesk.Map.IM.Converter.ConverterFactory.Factory.CreateConverter(dbSpecificIdentifier.ServiceName, userName, password, Application.Connection);
            }
            catch (ConverterException converterEx)
            {
                // A converter that cannot be set up ends the method before the try/finally, so
                // there is nothing to dispose.
                Interaction.MsgBox(string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConverterSetupFailed, converterEx.Message), MsgBoxStyle.Critical, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConvertSchema);
                return null;
            }

            try
            {
                // Only two converter states lead to a prompt; in any other state the method
                // returns null after the cleanup in finally.
                if (converter.State == ConverterState.OpenedSchema)
                {
                    if (Interaction.MsgBox(string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConvertUserMessageNoStructure, userName), MsgBoxStyle.YesNo | MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConvertSchema) == MsgBoxResult.Yes)
                    {
                        // A clone of the system identifier with the dump user's credentials, so
                        // the model is created for that schema on the same service.
                        var identifier = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)Application.Connection.Identifier.Clone();
                        identifier.UserName = userName;
                        identifier.Password = password;
                        using (var createForm = new Autodesk.Map.IM.Administrator.CreateIndustryModelForm(Application, userName, identifier, true))
                        {
                            if ((createForm.ShowDialog() == DialogResult.OK))
                            {
                                var cs = createForm.CoordinateSystem;
                                if (cs is null)
                                {
                                    // With no coordinate system chosen, the primary SRID is set to
                                    // 0; otherwise the coordinate system's ID is cast to int.
                                    converter.PrimarySRID = 0;
                                }
                                else
                                {
                                    converter.PrimarySRID = (int)cs.Id;
                                }
                                Autodesk.Map.IM.Converter.Forms.ConverterForm form = new Autodesk.Map.IM.Converter.Forms.ConverterForm(converter);
                                form.ShowDialog();

                                if (form.AddToTopobase)
                                {
                                    // The returned connection is built from the create form's
                                    // identifier and is a separate object from the converter's
                                    // connections disposed in finally.
                                    TBConnection tbConnection = new TBConnection(createForm.ConnectionIdentifier, Application.Connection);
                                    tbConnection.Open();
                                    topobase = tbConnection;
                                }
                            }
                        }
                    }
                    else
                        converter.CleanupConverterObjects();
                }
                else if (converter.State == ConverterState.IncompleteConversion)
                {
                    if (Interaction.MsgBox(string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConvertUserMessageOpenConverter, userName), MsgBoxStyle.YesNo | MsgBoxStyle.Information, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.ConvertSchema) == MsgBoxResult.Yes)
                    {
                        // Continuing an incomplete conversion only shows the converter form; the
                        // method still returns null.
                        Autodesk.Map.IM.Converter.Forms.ConverterForm form = new Autodesk.Map.IM.Converter.Forms.ConverterForm(converter);
                        form.ShowDialog();
                    }
                }
            }
            finally
            {
                // Runs on every path once the converter exists and disposes both of its
                // connections, whatever state or answer led here.
                if (converter is object)
                {
                    if (converter.Connection is object)
                    {
                        converter.Connection.Dispose();
                    }

                    if (converter.TBConnection is object)
                    {
                        converter.TBConnection.Dispose();
                    }
                }
            }

            return topobase;
        }

        /// <summary>
        /// Creates the grants for workspace checkin.
        /// </summary>
        /// <param name="connectionIdentifier">The connectionidentifier.</param>
        /// <returns>true if successful</returns>
        private bool CreateGrants(ConnectionIdentifier connectionIdentifier)
        {
            bool bReturnValue;
            // A separate connection is built on the system connection just for the grants and is
            // closed on success and on the two handled failures.
            var tbConnection = new TBConnection(connectionIdentifier, mApplication.Connection);
            try
            {
                // OpenSimple is used instead of Open, so none of the version checks or dialogs
                // from CheckIn's Open call run here.
                tbConnection.OpenSimple();
                tbConnection.CreateGrants(mApplication.Connection);
                tbConnection.SetEnvironment(null);
            }
            catch (Autodesk.Map.IM.Exception.DbException.RecreatePoliciesFailedException policyEx)
            {
                // The message is built from the inner exception, so this handler depends on the
                // policy exception carrying one.
                mApplication.MessageBox(string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.msgRecreatePoliciesFailed, policyEx.InnerException.Message));
                tbConnection.Close();
                bReturnValue = false;
                return bReturnValue;
            }
            catch (IMException ex)
            {
                // Any other IM exception is shown and reported as false. Other exception types
                // propagate to CheckIn.
                mApplication.MessageBox(ex.Message);
                tbConnection.Close();
                bReturnValue = false;
                return bReturnValue;
            }

            tbConnection.Close();
            bReturnValue = true;
            return bReturnValue;
        }

        /// <summary>
        /// Gets an existing document
        /// </summary>
        /// <param name="connectionIdentifier">The document's connection identifier</param>
        /// <returns>The document for the specified connection identifier</returns>
        private Document GetDocument(ConnectionIdentifier connectionIdentifier)
        {
            // Linear scan in list order; the first document whose identifier equals the given one
            // wins. Documents without an identifier are skipped, and null means no match.
            Document selectedDocument = null;
            foreach (object document in Application.Connection.Documents)
            {
                var tmpDocument = (Document)document;
                if (tmpDocument.ConnectionIdentifier is object)
                {
                    if (tmpDocument.ConnectionIdentifier.Equals(connectionIdentifier))
                    {
                        selectedDocument = tmpDocument;
                        break;
                    }
                }
            }
            return selectedDocument;
        }

        /// <summary>
        /// Returns true when the given credentials can log in and that user owns at least one
        /// TB_TOPIC synonym. Any failure, including a bad login or a non-Oracle identifier, returns
        /// false.
        /// </summary>
        private bool IsGuestUser(string username, string password)
        {
            bool isGuestUser = false;

            try
            {
                var identifier = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)Application.Connection.Identifier.Clone();
                identifier.UserName = username;
                identifier.Password = password;
                var connection = new Autodesk.Map.IM.Data.Provider.Connection(identifier, false);

                connection.Open();
                var cTools = new Autodesk.Map.IM.Data.Tools.ConnectionTools(connection);
                // user_synonyms is the Oracle dictionary view of the logged-in user's synonyms, so
                // the count is for the user named above.
                isGuestUser = (cTools.LngValue("select count(*) from user_synonyms where synonym_name='TB_TOPIC'") > 0);
                connection.Close();
            }
            catch (System.Exception)
            {
                isGuestUser = false;
            }
            return isGuestUser;
        }

        /// <summary>
        /// Creates a new document
        /// </summary>
        /// <param name="documentCaption">The document's caption</param>
        /// <param name="tbConnection">The TBConnection object</param>
        /// <returns>The created document</returns>
        public Document CreateDocument(string documentCaption, TBConnection tbConnection)
        {
            // Guest connections skip grants, the open check and the sequence and metadata steps,
            // and are registered directly.
            bool isGuestUser = tbConnection.IsGuestUser;
            if (isGuestUser == false)
            {
                try
                {
                    // Grants and environment are set before opening, and the same two calls are
                    // repeated on the document's connection after registration.
                    tbConnection.CreateGrants(this.Application.Connection);
                    tbConnection.SetEnvironment(null);

                    try
                    {
                        // The version-conflict callback always returns true, so any industry model
                        // update is accepted without asking, unlike in CheckIn.
                        tbConnection.Open(null, (string errorMessage, string versionNumberDetails) => true);
                    }
                    catch (IndustryModelException indexEx)
                    {
                        // --- Is not a topobase document
                        log4net.LogManager.GetLogger(this.GetType()).Error("Unable to open a database connection to the selected database schema or something is wrong with its industry model meta data.", indexEx);
                        // Only an IndustryModelException raised by Open is logged and shown in
                        // this dialog. The same exception type from the other calls reaches the
                        // outer handler, which shows a plain message.
                        TaskDialog.Show((IWin32Window)null, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.NotATopobaseDocument, Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.DocumentImportTitle, TaskDialogButtons.Close, TaskDialogIcons.Error, indexEx.Message, false);
                        return null;
                    }
                    if (tbConnection.IsOpen)
                    {
                        // The FID sequence and spatial metadata are written only when the schema
                        // opened; the connection is then closed before registering.
                        tbConnection.ResetFIDSequence();
                        tbConnection.InsertOrUpdateSpatialMetaData();
                    }
                    else
                    {
                        // Open returned without error but the connection is not open, so the
                        // document is not created.
                        tbConnection.Close();
                        return null;
                    }

                    tbConnection.Close();
                }
                catch (StatusFormException statusFormEx)
                {
                    // The inner exception's message is preferred when there is one, since it holds
                    // the underlying cause.
                    if (statusFormEx.InnerException is object)
                    {
                        Application.MessageBox(statusFormEx.InnerException.Message);
                    }
                    else
                    {
                        Application.MessageBox(statusFormEx.Message);
                    }

                    return null;
                }
                catch (Autodesk.Map.IM.Exception.DbException.RecreatePoliciesFailedException policyEx)
                {
                    Application.MessageBox(string.Format(Autodesk.Map.IM.Forms.Manager.My.Resources.Resources.msgRecreatePoliciesFailed, policyEx.InnerException.Message));
                    return null;
                }
                catch (IndustryModelException indexEx)
                {
                    Application.MessageBox(indexEx.Message);
                    return null;
                }
            }

            // The document is created from the system connection, the caption and the schema
            // identifier, and added to the system document list before the final grants.
            Document document = new Document(Application.Connection, documentCaption, tbConnection.Identifier);
            Application.Connection.Documents.Add(document);
            if (isGuestUser == false)
            {
                document.TBConnection.CreateGrants(Application.Connection);
                document.TBConnection.SetEnvironment(null);
            }
            return document;
        }

        #endregion
        #endregion
    }
}
