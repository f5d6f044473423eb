namespace Autodesk.Map.IM.Forms.Manager {
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Exception = System.Exception;

	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Provides <c>WorkspaceAdminPage</c> with required import and export
	/// operations depending on connection type.
	/// </summary>
	public class SqlServerImportExportHandler : DbSpecificsImportExportHandler {

		public SqlServerImportExportHandler() : base(){

		}

		/// <summary>
		/// Returns true only if the user pressed OK and every selected database checked in. Cancel
		/// returns false. OK with nothing selected returns true, because the loop never runs.
		/// </summary>
		public override bool ImportDocument(WorkspaceAdminPage workspaceAdminPage) {

			bool functionReturnValue = false;

			bool noFilesToCheck = false;

			SqlServerCheckInForm form = new SqlServerCheckInForm(workspaceAdminPage.Application);
			if (form.ShowDialog() == DialogResult.OK) {

				string workspace = workspaceAdminPage.Application.Workspace.Name;


				bool allCheckedIn = true;
				foreach (string documentName in form.Databases) {

					// clone connection identifier
					var clonedConnIdentifier = (Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.SqlServer)workspaceAdminPage.Application.Connection.Identifier.Clone();

					// refresh document name, that is a part of connection identifier
					clonedConnIdentifier.InitialCatalog = documentName;

					// Each database gets its own connection built from a cloned identifier, so the
					// application's connection keeps its catalog.
					try {
						// create new conneciton and navigate it to current database
						var connection = new Autodesk.Map.IM.Data.TBConnection(clonedConnIdentifier, workspaceAdminPage.Application.Connection);
						connection.OpenSimple();

						allCheckedIn &= workspaceAdminPage.WorkspaceManager.CheckIn(workspace, documentName, ref connection, null, false);
					} catch (Exception ex) {
						workspaceAdminPage.Application.MessageBox(ex.Message, My.Resources.Resources.ErrorOccured);
						// noFilesToCheck is always false, so one failure makes the result false.
						// The loop still goes on to the remaining databases.
						allCheckedIn &= noFilesToCheck;
					}
				}
				functionReturnValue = allCheckedIn;
			}
			return functionReturnValue;
		}

	}

}
