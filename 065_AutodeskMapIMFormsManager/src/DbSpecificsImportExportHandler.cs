/*
 * Gives database-specific import and export of documents, choosing the handler for a system
 * connection by its database type. Create first asks the connection for an already registered
 * instance; if none exists, it registers the Oracle, SQLite or SQL Server subclass and asks again,
 * so later calls reuse that registration. Subclasses must supply ImportDocument, while
 * ExportDocument and OpenSysDbaConnection have default behaviour that subclasses may override.
 */
#region Namespace Imports

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using Microsoft.VisualBasic;
using JetBrains.Annotations;
#endregion

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Interaction = Microsoft.VisualBasic.Interaction;

   /// <summary>
   /// MAP Database specifics of Import &amp; Export
   /// </summary>
   public abstract class DbSpecificsImportExportHandler : IDbSpecificType
   {
      #region Methods

      #region Public

      /// <summary>
      /// Create a DbSpecific import/export handler for a system database.
      /// </summary>
      /// <returns>Specific instance for the database</returns>
      [CanBeNull]
      public static DbSpecificsImportExportHandler Create(SysConnection connection)
      {

         DbSpecificsImportExportHandler system;

         if (!connection.TryGetDbSpecificInstance(out system))
         {
            // For any other database type no subclass is registered, so the second lookup finds
            // nothing and Create returns null, as its CanBeNull attribute allows.
            switch (connection.Identifier.DatabaseType)
            {
               case ConnectionIdentifier.Oracle.Type:
                  connection.RegisterDbSpecificType<DbSpecificsImportExportHandler, OracleImportExportHandler>(false);
                  break;
               case ConnectionIdentifier.SQLite.Type:
                  connection.RegisterDbSpecificType<DbSpecificsImportExportHandler, SqLiteImportExportHandler>(false);
                  break;
               case ConnectionIdentifier.SqlServer.Type:
                  connection.RegisterDbSpecificType<DbSpecificsImportExportHandler, SqlServerImportExportHandler>(false);
                  break;
            }

            // Looks up again so the caller gets the instance the connection creates from the
            // registration just made.
            connection.TryGetDbSpecificInstance(out system);
         }

         return system;
      }

      #endregion

      #region Abstract

      /// <summary>
      /// Import of a document
      /// </summary>
      public abstract bool ImportDocument(WorkspaceAdminPage workspaceAdminPage);
      #endregion

      #region Virtual
      /// <summary>
      /// By default export is unsupported and only shows an error dialog; a subclass must override
      /// this to export.
      /// </summary>
      public virtual void ExportDocument(Document document)
      {
         TaskDialog.Show(Resources.ExportNotSupported, Resources.ExportNotPossible, TaskDialogButtons.OK, TaskDialogIcons.Error);
      }
      /// <summary>
      /// Repeats a login dialog until a connection with the requested privilege opens, returning
      /// that open connection, or returns null if the user cancels.
      /// </summary>
      public virtual Connection OpenSysDbaConnection(ref Application application, AdminUserPrivilegeTo privilege)
      {
         Connection userConnection = null;
         bool connectionSucceeded = false;
         while (!connectionSucceeded)
         {
            // Every attempt starts the login form from a clone of the application's current
            // connection identifier.
            ConnectionIdentifier loginId = application.Connection.Identifier.Clone();
            LoginForm userConnectionLogin = new LoginForm(application, ref loginId);
            if (userConnectionLogin.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
               userConnection = null;
               break;
            }
            try
            {
               ConnectionIdentifier newUserId = userConnectionLogin.Identifier;
               userConnection = new Connection(newUserId);
               userConnection.Open();

               IDatabaseInformation userInfo = DataModelFactory.GetInstance(userConnection).CreateDatabaseInformation();
               string missingPriviledge = null;
               if (userInfo.HasRequiredPrivilegesTo(userConnection, privilege, out missingPriviledge))
               {
                  connectionSucceeded = true;
                  // Leaving here skips the reset below, so the open connection is returned.
                  break;
               }
               else
               {
                  // A connection without the privilege is closed before the user is asked to log
                  // in as SysDba again.
                  userConnection.Close();
                  application.MsgBox(Resources.PleaseLoginAsSysDba);
               }
            }
            catch (IMException impex)
            {
               IMException ex = impex;
               // An IMException while opening or checking is reported as a failed logon and the
               // loop retries; other exceptions leave the method.
               Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, Resources.sLogonFailed);
            }

            // Clearing after a failed attempt means a cancel on the next attempt never returns an
            // unusable connection.
            userConnection = null;
         }

         return userConnection;
      }

      #endregion

      #endregion
   }
}
