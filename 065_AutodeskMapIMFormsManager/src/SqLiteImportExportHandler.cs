/*
 * Imports a SQLite file into the current workspace as a document. It shows
 * SqLiteDocumentSelection, opens a TBConnection on the chosen file, and checks that connection
 * into the workspace under the entered name. If no name was entered, the file name is used
 * instead. ImportDocument returns false when the dialog is cancelled or when any step throws.
 * OpenSysDbaConnection ignores the requested privilege and returns the application's existing
 * connection.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Ui.Desktop;
using System;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Exception = System.Exception;

    public class SqLiteImportExportHandler : DbSpecificsImportExportHandler
    {
        public SqLiteImportExportHandler() : base()
        {
        }

        public override bool ImportDocument(WorkspaceAdminPage workspaceAdminPage)
        {
            // Starts as false, so cancelling the dialog returns false.
            bool result = default;
            var form = new SqLiteDocumentSelection();
            if (form.ShowDialog() == DialogResult.OK)
            {
                var connectionIdentifier = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
                connectionIdentifier.FileName = form.FileName;
                try
                {
                    // Builds the connection from the file identifier together with the
                    // application's current connection.
                    var conn = new TBConnection(connectionIdentifier, workspaceAdminPage.Application.Connection);
                    conn.OpenSimple();
                    string workspace = workspaceAdminPage.Application.Workspace.Name;
                    string newName = form.DocumentName;
                    if (string.IsNullOrEmpty(newName))
                    {
                        // Uses the file name including its extension, e.g. C:\data\roads.sqlite
                        // gives "roads.sqlite".
                        newName = new FileInfo(form.FileName).Name;
                    }

                    // The CheckIn result becomes the method's return value.
                    result = workspaceAdminPage.WorkspaceManager.CheckIn(workspace, newName, ref conn, null, false);
                }
                catch (Exception ex)
                {
                    // Failures from opening the file or checking it in are shown to the user and
                    // reported as false rather than rethrown.
                    workspaceAdminPage.Application.MessageBox(ex.Message, My.Resources.Resources.ErrorOccured);
                    result = false;
                }
            }

            return result;
        }

        public override Autodesk.Map.IM.Data.Provider.Connection OpenSysDbaConnection(ref Application application, AdminUserPrivilegeTo privilege)
        {
            // No separate login takes place here; the caller gets the application's own connection
            // object.
            Autodesk.Map.IM.Data.Provider.Connection explicitConnection = application.Connection;
            return explicitConnection;
        }
    }
}
