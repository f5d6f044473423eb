/*
 * Adds a security administration entry to the admin tools menu when the application is connected
 * to Oracle, and opens the administration dialog from that entry. The dialog's guest-user events
 * keep the workspace in step with the database. Creating a guest user clones the current
 * connection identifier, swaps in the guest's credentials, opens that connection under a status
 * form and only then adds a workspace document for it. Deleting a guest user drops the workspace
 * document whose Oracle user name matches, compared case-insensitively. Errors while opening are
 * shown in a task dialog, except those the status-form exception cannot handle, which are
 * rethrown.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Security.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;


namespace Autodesk.Map.IM.Security
{
	public class ApplicationPlugIn : Forms.ApplicationPlugIn
	{
		/// <summary>
		/// Created once per plug-in instance; it is placed in the menu and given its Click handler
		/// only when the connection is Oracle.
		/// </summary>
		public MenuItem menuItemSecurityAdmin = new MenuItem();

		
		public override void OnInitMenus(object sender, MenusEventArgs e)
		{
			base.OnInitMenus(sender, e);
      // Non-Oracle connections get no menu entry, so the dialog and the guest-user handlers below
      // cannot be reached for them.
      if (Application.Connection.Identifier is  Data.Provider.ConnectionIdentifier.Oracle   )
      {
        Menu menu;
        menu = e.Menus[ApplicationMenuType.ToolsAdmin];
        menu.MenuItems.Add(menuItemSecurityAdmin, Resources.MenuItemSecurityAdmin);
        menuItemSecurityAdmin.Click += new MenuItemClickEventHandler(menuItemSecurityAdmin_Click);
      }
    }
		private void menuItemSecurityAdmin_Click(object sender, MenuItemClickEventArgs e)
		{
			// A new dialog is built on each click, and both handlers are attached before
			// ShowDialog so events raised while the modal dialog is open reach this plug-in.
			UI.SecurityAdmin securityAdmin = new Autodesk.Map.IM.Security.UI.SecurityAdmin(this.Application);
			securityAdmin.GuestUserCreated += new Events.GuestUserEventHandler(GuestUserCreated);
			securityAdmin.GuestUserDeleted += new Events.GuestUserEventHandler(GuestUserDeleted);
			securityAdmin.ShowDialog();
		}
		private void GuestUserDeleted(Object sender, Autodesk.Map.IM.Security.Events.GuestUserEventArgs e)
		{
			//Remove this guest user from Map Workspace (if exists there).
      Forms.Manager.WorkspaceManager workspManager = new Forms.Manager.WorkspaceManager(this.Application);
      Data.Sys.Document docToDrop = null;
      // The loop does not stop at the first match, so if several documents use the guest's user
      // name, the last one found is the one dropped.
      foreach (Data.Sys.Document document in this.Application.Connection.Documents)
      {
        if (document.ConnectionIdentifier is Data.Provider.ConnectionIdentifier.Oracle)
        {
          Data.Provider.ConnectionIdentifier.Oracle oracleConnection = document.ConnectionIdentifier as Data.Provider.ConnectionIdentifier.Oracle;
          if (oracleConnection.UserName.ToUpper() == e.GuestUsername.ToUpper())
          {
            docToDrop = document;
          }
        }
      }

      // Nothing is dropped when no document matches, for example when the deleted guest was never
      // opened as a workspace document.
      if (docToDrop != null)
        workspManager.DropDocument(docToDrop, e.Security.Connection.Identifier );
		}
		private void GuestUserCreated(Object sender, Autodesk.Map.IM.Security.Events.GuestUserEventArgs e)
		{
			Forms.Manager.WorkspaceManager workspManager = new Forms.Manager.WorkspaceManager(this.Application);

			// The cast yields null for any non-Oracle identifier, which leads to the
			// ArgumentException below.
			Data.Provider.ConnectionIdentifier.Oracle guestUserConnectionId = this.Application.Connection.Identifier.Clone() as Data.Provider.ConnectionIdentifier.Oracle;
			if (guestUserConnectionId == null)
			{
				throw new ArgumentException("This plugin only works with Oracle databases");
			}
			guestUserConnectionId.UserName = e.GuestUsername;
			guestUserConnectionId.Password = e.Password;

      // The using block disposes the guest connection both after the document is created and on
      // the early return after an error.
      using (var guestConnection = new Data.TBConnection(guestUserConnectionId, this.Application.Connection))
      {
        try
        {
          // The status form runs the open call and passes its status display to it; failures
          // inside the delegate reach the catch below as a StatusFormException.
          using (Forms.Desktop.StatusForm<object> statusForm = new Forms.Desktop.StatusForm<object>(delegate(IStatusDisplay status, object[] parameters)
          {
            guestConnection.Open(status, null);
          }))
          {
            statusForm.ShowDialog();
          }
        }
        catch (Forms.Desktop.StatusFormException ex)
        {
          // Open failures and database errors show the inner exception's message. Any other inner
          // exception shows the wrapper's own message only if it reports a response other than
          // None for this connection; otherwise it is rethrown.
          if (ex.InnerException is Data.OpenTBConnectionFailedException)
          {
            Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Resources.ErrorOccurredDuringOperation, Config.ProductInfo.CurrentProductName, Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.OK, Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error, ex.InnerException.Message);
          }
          else if (ex.InnerException is Exception.DbException.DatabaseException)
          {
            Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Resources.ErrorOccurredDuringOperation, Config.ProductInfo.CurrentProductName, Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.OK, Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error, ex.InnerException.Message);
          }
          else
          {
            if (ex.CanHandleException(guestConnection).Response != Exception.Response.None)
            {
              Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Resources.ErrorOccurredDuringOperation, Config.ProductInfo.CurrentProductName, Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.OK, Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error, ex.Message);
            }
            else
            {
              throw;
            }
          }
          // After any error that is shown, the method returns without creating a workspace
          // document.
          return;
        }
        // This runs only once the connection has opened, so no document is created for a
        // connection that failed to open.
        workspManager.CreateDocument(e.GuestUsername, guestConnection);
      }
		}
	}
}
