/*
 * Adds workspace open and close commands to the host application. On load, and only when the
 * connection is in enterprise mode, three command names are registered against the DoCommand
 * handlers; on unload the same names are unregistered. Opening goes through either a dialog
 * listing workspaces or a prompt offered the connection's workspace names, and both routes end in
 * the application opening the chosen name.
 */
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Manager.My.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
	public class WorkspaceOpenCloseApplicationPlugIn : Autodesk.Map.IM.Forms.ApplicationPlugIn
	{
		[AccessedThroughProperty("mApplication")]
		private Application _mApplication;

		private Application mApplication
		{
			get
			{
				return _mApplication;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mApplication = value;
			}
		}

		/// <summary>
		/// The base class raises these events, so the handlers run only once the plug-in is wired
		/// in here.
		/// </summary>
		public WorkspaceOpenCloseApplicationPlugIn()
		{
			base.InitMenus += ApplicationPlugIn_InitMenus;
			base.InitToolBars += ApplicationPlugIn_InitToolBars;
			base.Load += WorkspaceOpenCloseApplicationPlugIn_Load;
			base.Unload += WorkspaceOpenCloseApplicationPlugIn_Unload;
		}

		private void ApplicationPlugIn_InitMenus(object sender, MenusEventArgs e)
		{
			mApplication = base.Application;
		}

		private void ApplicationPlugIn_InitToolBars(object sender, ToolBarsEventArgs e)
		{
		}

		public void CloseWorkspace_DoCommand(params object[] args)
		{
			base.Application.CloseWorkspace();
		}

		public void OpenWorkspace_DoCommand(params object[] args)
		{
			OpenWorkspace();
		}

		public void OpenWorkspaceAskName_DoCommand(params object[] args)
		{
			// Each workspace name is used as both key and value, so Add throws ArgumentException
			// if two workspaces share a name.
			var dictionary = new Dictionary<string, string>();
			foreach (Autodesk.Map.IM.Data.Sys.Workspace workspace in base.Application.Connection.Workspaces)
			{
				dictionary.Add(workspace.Name, workspace.Name);
			}
			var result = base.Application.Services.GetService(typeof(ICommandAdapter));
			if (result == null)
			{
				throw new InvalidOperationException("No CommandAdapter service found");
			}
			var commandParameter = ((ICommandAdapter)result).GetCommandParameter(
				Resources.WorkspaceNamePrompt, dictionary);
			// A null or empty answer from the prompt opens nothing.
			if (!string.IsNullOrEmpty(commandParameter))
			{
				OpenNamedWorkspace(commandParameter);
			}
		}

		public void OpenWorkspace()
		{
			var openWorkspaceForm = new OpenWorkspaceForm(base.Application);
			// Opens only when the dialog returns OK and at least one list item is selected; with
			// several selected, the first item's text is used as the name.
			if (openWorkspaceForm.ShowDialog() == DialogResult.OK && openWorkspaceForm.ListViewWorkspaces.SelectedItems.Count != 0)
			{
				string text = openWorkspaceForm.ListViewWorkspaces.SelectedItems[0].Text;
				OpenNamedWorkspace(text);
			}
		}

		private void OpenNamedWorkspace(string workspacename)
		{
			base.Application.OpenWorkspace(workspacename);
		}

		private void WorkspaceOpenCloseApplicationPlugIn_Load(object sender, EventArgs e)
		{
			// Registration depends on the enterprise-mode flag, and Unload checks the same flag so
			// it removes exactly what was added.
			if ((((Connection)base.Application.Connection)).EnterpriseMode)
			{
				var result = base.Application.Services.GetService(typeof(ICommandRegistry));
				if (result == null)
				{
					throw new InvalidOperationException("No CommandRegistry service found");
				}
				var commandRegistry = (ICommandRegistry)result;
				// Each name maps to a handler taking params object[], so arguments from the
				// registry are accepted but ignored.
				commandRegistry.Register("MAPPROJECTOPEN", OpenWorkspace_DoCommand);
				commandRegistry.Register("TBWSOPENADVANCED", OpenWorkspaceAskName_DoCommand);
				commandRegistry.Register("MAPPROJECTCLOSE", CloseWorkspace_DoCommand);
			}
		}

		private void WorkspaceOpenCloseApplicationPlugIn_Unload(object sender, EventArgs e)
		{
			if ((((Connection)base.Application.Connection)).EnterpriseMode)
			{
				var result = base.Application.Services.GetService(typeof(ICommandRegistry));
				if (result == null)
				{
					throw new InvalidOperationException("No CommandRegistry service found");
				}
				var commandRegistry = (ICommandRegistry)result;
				commandRegistry.Unregister("MAPPROJECTOPEN");
				commandRegistry.Unregister("TBWSOPENADVANCED");
				commandRegistry.Unregister("MAPPROJECTCLOSE");
			}
		}
	}
}
