/*
 * A plug-in that opens and closes workspaces, i.e. sets of documents. It tracks SelectedWorkspace.
 * OpenWorkspace opens each of its documents, behind a status form outside the web product, and
 * hooks the RegenerateGraphic event of every fully opened connection. CloseWorkspace unhooks those
 * handlers and closes all documents. At startup, in enterprise mode outside the web product, it
 * takes a workspace from the command line or the per-user default once init is complete and has
 * the application open it. Workspace open and close events refresh the desktop caption.
 */
using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Provider;
using System.Collections.Generic;
using System.Globalization;
using JetBrains.Annotations;
using PlugIn = Autodesk.Map.IM.Forms.PlugIn;
using ObjectContainer = Autodesk.Map.IM.SqlSheet.ObjectContainer;

namespace Autodesk.Map.IM.Management
{
	public class WorkspacePlugIn : ApplicationPlugIn, IWorkspacePlugIn
	{
		#region Public Members

		public override void OnPreLoad([NotNull] object sender, [NotNull] EventArgs e)
		{
			base.OnPreLoad(sender, e);

			Application.WorkspaceOpened += new EventHandler(WorkspaceOpened);
			Application.WorkspaceClosed += new EventHandler(WorkspaceClosed);
			Application.Load += new EventHandler(Application_Load);
		}

		/// <summary>
		/// Removes only the workspace handlers, since Application_Load detaches itself and the init
		/// handler removes itself when it runs.
		/// </summary>
		public override void OnUnload([NotNull] object sender, [NotNull] EventArgs e)
		{
			if (Application != null)
			{
				Application.WorkspaceOpened -= new EventHandler(WorkspaceOpened);
				Application.WorkspaceClosed -= new EventHandler(WorkspaceClosed);
			}
		}

		/// <summary>
		/// Unhooks RegenerateGraphic from every document in OpenDocuments whose connection is open.
		/// With ignoreErrors, an exception here is swallowed and closing goes ahead; otherwise it
		/// is rethrown before anything is closed.
		/// </summary>
		public void CloseWorkspace(bool ignoreErrors = false)
		{
			try
			{
				foreach (Autodesk.Map.IM.Data.Sys.Document doc in OpenDocuments)
				{
					if(doc.TBConnectionIsOpen)
						doc.TBConnection.RegenerateGraphic -= new EventHandler(Connection_RegenerateGraphic);
				}
			}
			catch (System.Exception)
			{
				if (!ignoreErrors)
				{
					throw;
				}
			}

			Application.Documents.CloseAll(ignoreErrors);
			// Clearing the selection after CloseAll means the setter's own CloseAll finds nothing
			// left open.
			SelectedWorkspace = null;
		}

		public bool OpenWorkspace()
		{
			// With no selection, any open documents are closed and failure is reported.
			if (SelectedWorkspace == null)
			{
				Application.Documents.CloseAll();
				return false;
			}

			if (ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
			{
				// Outside the web product the opening runs as a job in a status form on the GUI
				// thread. The job writes its bool into the shared container, which starts as
				// false, so a job that never runs reports false.
				StatusForm<ObjectContainer> form = new StatusForm<ObjectContainer>(
					(IStatusDisplay status, ObjectContainer[] parameters) =>
					{
						Application.Info.StatusDisplay = status;
						var opened = OpenWorkspace(status);
						parameters[0].O = (object)opened;
					});

				string msg =
					Application.Connection.EnterpriseMode
					? Properties.Resources.OpeningWorkspaceStatus
					: Properties.Resources.OpeningFile;
				form.Text = String.Format(msg, SelectedWorkspace.Name, CultureInfo.CurrentUICulture);

				form.DoJobInGuiThread = true;
				ObjectContainer result = new ObjectContainer { O = false };
				form.SetParameters(new ObjectContainer[] { result });

				// While the form runs, every WorkspaceClosing request is cancelled. The finally
				// removes that handler and hides the info display even when the job throws.
				CancelEventHandler handler = (sender, e) => { e.Cancel = true; };
				try
				{
					Application.WorkspaceClosing += handler;
					form.ShowAndStartJobInGuiThread();
				}
				finally
				{
					Application.WorkspaceClosing -= handler;
					Application.Info.Hide();
				}
				return (bool)result.O;
			}
			// The web product opens directly, and the null status is replaced by a dummy display.
			return OpenWorkspace(null);
		}

		public bool OpenWorkspace(IStatusDisplay status)
		{
			// Open documents are closed first, before the selection is checked.
			Application.Documents.CloseAll();

			if (status == null)
			{
				status = new DummyStatusDisplay();
			}

			if (SelectedWorkspace != null)
			{
				if (SelectedWorkspace.Documents.Count == 0)
				{
					// All Documents deleted...
					return false;
				}

				IList<long> srIds = new List<long>();		// SpatialReferenceSystem IDs
				bool srNullMixed = false;					// non-null srid & srid null mixed

				bool firstDocument = true;

				Autodesk.Map.IM.Data.Sys.Documents docs = SelectedWorkspace.Documents;
				StatusDisplaySequence statusDisplaySequence = new StatusDisplaySequence(status);
				// Each document gets an equal share of the progress. Its range is 0 to 100 for a
				// full open or 0 to 1 for a simple open, and it is set to the maximum afterwards
				// so the share completes even if Open reported less.
				statusDisplaySequence.AddEqualWeighedTasks(docs.Count, 1);
				foreach (Autodesk.Map.IM.Data.Sys.Document document in docs)
				{
					statusDisplaySequence.NextTask();
					statusDisplaySequence.Minimum = 0;

					// In the web product only the first successfully opened document is opened
					// fully. firstDocument flips only after a non-null full open, so if the first
					// Open returns null, the next document is tried fully too.
					if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web && !firstDocument)
					{
						// The web client only supports one open document. To open another one, you have to close the first one... one only light weighted opened document is okay.
						statusDisplaySequence.Maximum = 1;
						Application.Documents.OpenSimple(document.Name);
						statusDisplaySequence.Value = statusDisplaySequence.Maximum;
					}
					else
					{
						// full weighted opened documents
						statusDisplaySequence.Maximum = 100;
						Autodesk.Map.IM.Forms.Document openedDocument = Application.Documents.Open(document.Name, statusDisplaySequence);
						statusDisplaySequence.Value = 100;
						if (openedDocument != null)
						{
							openedDocument.Connection.SetSessionContext("LOGIN_NAME", Application.Username);

							ICsDescription sr = openedDocument.Connection.DefaultCoordinateSystem;
							// A missing coordinate system counts as SRID 0. For example, SRIDs
							// 4326 then 0: 0 is new and the list is non-empty, so the mix is
							// flagged. 0 then 4326 also flags it, because the list contains 0.
							// 4326 then 31467 does not. Once flagged, checking stops.
							int srid = sr == null ? 0 : (int)sr.Id;
							int srIdInt;
							if (!srNullMixed)
							{
								if (!srIds.Contains(srIdInt = srid))
								{
									srNullMixed = (srIdInt == 0 && srIds.Count > 0 || srIdInt != 0 && srIds.Contains(0));
									srIds.Add(srIdInt);
								}
							}
							// Only fully opened documents are hooked, which CloseWorkspace later
							// unhooks.
							openedDocument.Connection.RegenerateGraphic += Connection_RegenerateGraphic;
							firstDocument = false;
						}
					}
				}

				if (srNullMixed)
				{
					Application.MessageBox(Properties.Resources.msgOneSridNullOthersNot, ProductInfo.CurrentProductName);
				}
			}

			// Success means at least one document ended up open, so a partial open still returns
			// true.
			return (Application.Documents.Count > 0);
		}

		public Workspace SelectedWorkspace
		{
			get
			{
				return m_oWorkspace;
			}
			set
			{
				// Assigning a different workspace closes every open document first; assigning the
				// same one keeps them open.
				if (m_oWorkspace != value)
				{
					Application.Documents.CloseAll();
				}
				m_oWorkspace = value;
			}
		}

		[CanBeNull]
		public Workspace DefaultWorkspace
		{
			get
			{
				Workspace result = null;
				// In the web product there is never a default. Otherwise the stored id is read; a
				// string that does not parse as a Guid is treated like no default, and Guid.Empty
				// yields null.
				if (ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
				{
					string wsIDStr = Application.Settings.ReadString("MANAGEMENT", "DEFAULT_WORKSPACE", Autodesk.Map.IM.Settings.Dependency.CurrentUser);
					Guid wsID = Guid.Empty;
					if (!String.IsNullOrEmpty(wsIDStr))
					{
						try
						{
							wsID = new Guid(wsIDStr);
						}
						catch (FormatException)
						{
							// Do nothing
						}
						catch (OverflowException)
						{
							// Do nothing
						}
					}

					if (!Guid.Empty.Equals(wsID))
					{
						result = Application.Connection.Workspaces[wsID];
					}
				}

				return result;

			}
		}

		[NotNull]
		public Autodesk.Map.IM.Data.Sys.Documents OpenDocuments
		{
			get
			{
				// Without a selection, a new Documents collection over the application connection
				// is returned rather than null.
				if (SelectedWorkspace != null)
				{
					return SelectedWorkspace.Documents;
				}
				else
				{
					// If no workspace was selected return all documents
					return new Autodesk.Map.IM.Data.Sys.Documents(Application.Connection);
				}
			}
		}

		#endregion

		#region Private fields

		private Workspace m_oWorkspace = null;
		#endregion

		#region Events

		private void Application_Load([NotNull] object sender, [NotNull] EventArgs e)
		{
			// Detaches itself, so the check runs only for the first Load.
			Application.Load -= new EventHandler(Application_Load);

			if (ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web && Application.Connection.EnterpriseMode)
			{
				Application.InitComplete += new EventHandler(Application_InitComplete);
			}
		}

		private void Application_InitComplete([NotNull] object sender, [NotNull] EventArgs e)
		{
			Application.InitComplete -= new EventHandler(Application_InitComplete);

			Workspace workspace = null;
			string workspaceName = String.Empty;
			if (Application.UseCommandLine)
			{
				workspaceName = Application.Desktop.GetCommandLineArg("Workspace");
			}

			// A workspace named on the command line takes precedence. If that name is unknown, the
			// method returns without falling back to the default.
			if (!String.IsNullOrEmpty(workspaceName))
			{
				if (Application.Connection.Workspaces.Contains(workspaceName))
				{
					workspace = Application.Connection.Workspaces[workspaceName];
				}
				else
				{
					return;
				}
			}

			if (workspace == null)
			{
				workspace = DefaultWorkspace;
			}

			if (workspace != null)
			{
				// A workspace is opened only if it differs from the application's current one.
				// SelectedWorkspace is set first, so its setter closes the open documents.
				if (Application.Workspace == null || workspace.ID != Application.Workspace.ID)
				{
					SelectedWorkspace = workspace;
					Application.OpenWorkspace(SelectedWorkspace.Name);
				}
			}
		}

		private void WorkspaceOpened([NotNull] object sender, [NotNull] EventArgs e)
		{
			SetCaption();
		}

		private void WorkspaceClosed([NotNull] object sender, [NotNull] EventArgs e)
		{
			SetCaption();
		}


		private void Connection_RegenerateGraphic([NotNull] object sender, [NotNull] EventArgs e)
		{
			RegenerateGraphic();
		}

		#endregion

		#region Private methods
		private void RegenerateGraphic()
		{
			// The message appears only when no document is open as the graphic is regenerated.
			if (Application.Documents.Count <= 0)
			{
				Application.MessageBox(Properties.Resources.msgCurrentlyNoWorkspaceOpen, ProductInfo.CurrentProductName);
			}
		}

		private void SetCaption()
		{
			// The web product leaves the caption unchanged. Elsewhere it becomes the product name,
			// with " - " and the workspace name appended when one is selected.
			if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				return;
			}

			string productName = ProductInfo.CurrentProductName;
			Application.Desktop.Caption = productName;
			if (SelectedWorkspace != null)
			{
				Application.Desktop.Caption += " - " + SelectedWorkspace.Name;
			}
		}
		#endregion
	}
}
