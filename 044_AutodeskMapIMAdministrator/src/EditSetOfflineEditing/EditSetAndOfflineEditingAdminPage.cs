/*
 * Lets an administrator assign a DWG drawing template to the current workspace, replace it, or
 * remove it, and shows the name of the template currently assigned. Load creates the drawing
 * selector and refreshes the labels. Browse puts the chosen path in the text box and enables Save.
 * Save runs SaveTemplateToDatabase inside a status form: the drawing is opened, its bytes and file
 * name are written to the workspace in a transaction, and then the UI is refreshed. Remove clears
 * both values the same way. The page is offered only when the connection is in enterprise mode.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Tools.DrawingSelector;
using Autodesk.Map.IM.Util.Help;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Workspace = Autodesk.Map.IM.Data.Sys.Workspace;
using IOPath = System.IO.Path;

namespace Autodesk.Map.IM.Administrator.EditSetOfflineEditing
{
	public partial class EditSetAndOfflineEditingAdminPage : WorkspaceAdminPage
	{
		private readonly ILog logger = LogManager.GetLogger(typeof(EditSetAndOfflineEditingAdminPage));
		/// <summary>
		/// Created only in the Load handler; Browse and Save dereference it, so they rely on Load
		/// having run first.
		/// </summary>
		private EditSetOfflineEditingDrawingSelectorAdmin drawingSelector;

		public EditSetAndOfflineEditingAdminPage()
		{
			InitializeComponent();

			// These handlers are detached again in the Unload handler.
			Load += EditSetAndOfflineEditingAdminPage_Load;
			Unload += EditSetAndOfflineEditingAdminPage_Unload;
		}

		private void EditSetAndOfflineEditingAdminPage_Load(object sender, EventArgs e)
		{
			Text = Properties.Resources.EditSetAndOfflineEditingTitle;
			MenuItemText = Properties.Resources.EditSetAndOfflineEditingTitle;

			btnBrowse.Image = ImageResources.Desktop.IconAsImage.Open;

			btnBrowse.Focus();

			UpdateUi();

			// A document count other than one, such as zero or two, disables Remove, Browse and
			// Save. Because UpdateUi runs first, this overrides the Remove state it set; a null
			// Documents collection leaves the buttons as UpdateUi set them.
			if (Workspace != null && Workspace.Documents != null && Workspace.Documents.Count != 1)
			{
				EnableOrDisableControls(false);
			}

			drawingSelector = new EditSetOfflineEditingDrawingSelectorAdmin(Application, this);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			string drawingFile;
			// On cancel or failure, the text box and the Save button stay unchanged.
			if (drawingSelector.OpenDrawingSimple(out drawingFile, BaseDrawingSelector.DrawingExtensions.Dwg, Properties.Resources.EditSetAndOfflineEditingSelectIndustryModelTemplateTitle, string.Empty))
			{
				txtTemplate.Text = drawingFile;
				btnSave.Enabled = true;
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			var templateFile = txtTemplate.Text;

			if (string.IsNullOrEmpty(templateFile))
			{
				return;
			}

			// A missing file only shows a warning, and nothing is written to the workspace.
			if (!File.Exists(templateFile))
			{
				TaskDialog.Show(string.Format(Properties.Resources.ExceptionFileDoesNotExistsMainInstruction, templateFile), ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.ExclamationMark);
				return;
			}

			// The overwrite prompt appears only when a template is already assigned; answering No
			// leaves the stored template untouched.
			if (IsDrawingTemplateAssigned && TaskDialog.Show(Properties.Resources.EditSetAndOfflineEditingSaveMainInstruction, ProductInfo.CurrentProductName,
				Properties.Resources.EditSetAndOfflineEditingSaveTemplateContent, TaskDialogButtons.YesNo, TaskDialogIcons.WarningBlueBar) == TaskDialogResult.No)
			{
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// The file path is passed as parameters[0] to SaveTemplateToDatabase. Cancel is
				// disabled so the save can't be interrupted part way through the transaction.
				using (var statusForm = StatusForm<object>.CreateContinuousForm(SaveTemplateToDatabase))
				{
					statusForm.CancelButtonEnabled = false;
					statusForm.AbortThreadOnCancel = false;
					statusForm.Status = Properties.Resources.EditSetAndOfflineEditingIndustryModelReading;
					statusForm.SetParameters(new object[] { templateFile });

					statusForm.ShowDialog();
				}
			}
			catch (System.Exception exception)
			{
				if (!exception.HandleException(Application, ProductInfo.CurrentProductName))
				{
					ExceptionDialog.Dialog.ShowExceptionDialog(this, exception, false, true);
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Nothing happens unless a template is assigned and the user confirms with Yes.
			if (IsDrawingTemplateAssigned && TaskDialog.Show(Properties.Resources.EditSetAndOfflineEditingRemoveTemplateMainInstruction, ProductInfo.CurrentProductName,
				Properties.Resources.EditSetAndOfflineEditingRemoveTemplateContent, TaskDialogButtons.YesNo, TaskDialogIcons.WarningBlueBar) == TaskDialogResult.Yes)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;

					using (var statusForm = StatusForm<object>.CreateContinuousForm(RemoveTemplateFromDatabase))
					{
						statusForm.CancelButtonEnabled = false;
						statusForm.AbortThreadOnCancel = false;
						statusForm.Status = Properties.Resources.EditSetAndOfflineEditingIndustryModelRemoving;
						statusForm.SetParameters(new object[] { txtTemplate.Text });

						statusForm.ShowDialog();
					}
				}
				catch (System.Exception exception)
				{
					if (!exception.HandleException(Application, ProductInfo.CurrentProductName))
					{
						ExceptionDialog.Dialog.ShowExceptionDialog(this, exception, false, true);
					}
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Detaches the handlers attached in the constructor.
		/// </summary>
		private void EditSetAndOfflineEditingAdminPage_Unload(object sender, Forms.Events.CancelEventArgs e)
		{
			Load -= EditSetAndOfflineEditingAdminPage_Load;
			Unload -= EditSetAndOfflineEditingAdminPage_Unload;
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_EditSetAndOfflineEditingAdminPage);
		}

		private void EditSetAndOfflineEditingAdminPage_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_EditSetAndOfflineEditingAdminPage);
		}

		private Autodesk.Map.IM.Data.Sys.SysConnection SysConnection
		{
			get
			{
				return Workspace.Connection;
			}
		}

		private Autodesk.Map.IM.Data.Sys.Workspace Workspace
		{
			get
			{
				return Application.Workspace;
			}
		}

		/// <summary>
		/// Both parts must be present: a non-null byte array and a non-empty file name.
		/// </summary>
		private bool IsDrawingTemplateAssigned
		{
			get
			{
				return Workspace.EditSetDrawingTemplate != null && !string.IsNullOrEmpty(Workspace.EditSetFileName);
			}
		}

		/// <summary>
		/// Runs as the work of the status form, possibly off the UI thread, which is why UI calls
		/// check InvokeRequired.
		/// </summary>
		private void SaveTemplateToDatabase(IStatusDisplay form, params object[] parameters)
		{
			var templateFile = (string)parameters[0];

			string errorMessage;

			IList<string> convertedDrawings;
			// If the drawing can't be opened, any error message is shown on the UI thread and the
			// method returns before a transaction starts. A failure with an empty message returns
			// silently.
			if (!drawingSelector.OpenDrawing(out convertedDrawings, out errorMessage, BaseDrawingSelector.DrawingExtensions.Dwg, templateFile, string.Empty, string.Empty, FileAccess.Read))
			{
				if (!string.IsNullOrEmpty(errorMessage))
				{
					if (InvokeRequired)
					{
						this.Invoke(new GenericDelegate(() => TaskDialog.Show(Properties.Resources.ExceptionCannotOpenDrawingTemplateMainInstruction, ProductInfo.CurrentProductName, errorMessage, TaskDialogButtons.OK, TaskDialogIcons.ExclamationMark)));
					}
					else
					{
						TaskDialog.Show(Properties.Resources.ExceptionCannotOpenDrawingTemplateMainInstruction, ProductInfo.CurrentProductName, errorMessage, TaskDialogButtons.OK, TaskDialogIcons.ExclamationMark);
					}
				}

				return;
			}

			form.Status = Properties.Resources.EditSetAndOfflineEditingIndustryModelSaving;

			using (Transaction trans = SysConnection.BeginTransaction())
			{
				try
				{
					var templateDrawingFile = templateFile;

					// When the selector produced a temporary copy, its bytes are stored, but the
					// name still comes from the chosen path. For example, choosing C:\t\plant.dwg
					// stores the name "plant.dwg".
					if (!string.IsNullOrEmpty(drawingSelector.TemporaryDrawingFile))
					{
						templateDrawingFile = drawingSelector.TemporaryDrawingFile;
					}

					var documentAsByte = drawingSelector.GetDrawingAsByteArray(templateDrawingFile);

					Workspace.EditSetDrawingTemplate = documentAsByte;
					Workspace.EditSetFileName = IOPath.GetFileName(templateFile);

					// UpdateWorkspace changes controls, so it is marshalled to the UI thread. It
					// runs before Commit, so a failure in Workspace.Update is rolled back.
					if (InvokeRequired)
					{
						Invoke(new GenericDelegate(UpdateWorkspace));
					}
					else
					{
						UpdateWorkspace();
					}

					trans.Commit();
				}
				catch (System.Exception exception)
				{
					// After the rollback, the exception is rethrown only when HandleException
					// reports that it did not handle it.
					trans.Rollback();
					if (!exception.HandleException(Application, ProductInfo.CurrentProductName))
					{
						throw;
					}
				}
				finally
				{
					// The temporary copy's directory is removed whether the save succeeded or
					// failed.
					if (!string.IsNullOrEmpty(drawingSelector.TemporaryDrawingFile))
					{
						DeleteDirectory(drawingSelector.TemporaryDrawingFile);
					}
				}
			}
		}

		private void RemoveTemplateFromDatabase(IStatusDisplay form, params object[] parameters)
		{
			using (Transaction trans = SysConnection.BeginTransaction())
			{
				try
				{
					// Clearing both values makes IsDrawingTemplateAssigned false and leads
					// UpdateUi to show the no-template text.
					Workspace.EditSetDrawingTemplate = null;
					Workspace.EditSetFileName = null;

					if (InvokeRequired)
					{
						Invoke(new GenericDelegate(UpdateWorkspace));
					}
					else
					{
						UpdateWorkspace();
					}

					trans.Commit();
				}
				catch (System.Exception exception)
				{
					trans.Rollback();
					if (!exception.HandleException(Application, ProductInfo.CurrentProductName))
					{
						throw;
					}
				}
			}
		}

		private void UpdateWorkspace()
		{
			Workspace.Update();

			UpdateUi();
		}

		/// <summary>
		/// Every call clears the selected path and disables Save, so after a save or remove the
		/// user must browse again before saving.
		/// </summary>
		private void UpdateUi()
		{
			if (Workspace == null || string.IsNullOrEmpty(Workspace.EditSetFileName))
			{
				lblCurrentAssignedTemplate.Text = Properties.Resources.EditSetAndOfflineEditingNoTemplate;
				btnRemove.Enabled = false;
			}
			else
			{
				lblCurrentAssignedTemplate.Text = Workspace.EditSetFileName;
				btnRemove.Enabled = true;
			}

			txtTemplate.Text = string.Empty;
			btnSave.Enabled = false;
		}

		/// <summary>
		/// Despite the parameter name, this sets Enabled, not Visible.
		/// </summary>
		private void EnableOrDisableControls(bool isVisible)
		{
			btnRemove.Enabled = isVisible;
			btnBrowse.Enabled = isVisible;
			btnSave.Enabled = isVisible;
		}

		/// <summary>
		/// Deletes the entire directory that contains the file, recursively, not just the file
		/// itself. It does nothing if the file is absent, and failures are only logged as warnings.
		/// </summary>
		private void DeleteDirectory(string fileToDelete)
		{
			if (!File.Exists(fileToDelete))
			{
				return;
			}

			try
			{
				var directory = IOPath.GetDirectoryName(fileToDelete);

				if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
				{
					Directory.Delete(directory, true);
				}
			}
			catch (System.Exception ex)
			{
				logger.Warn(ex.Message, ex);
			}
		}

        #region WorkspaceAdminPage Implementation

        /// <summary>
        /// Decides whether the page is offered: only when the connection identifier reports
        /// enterprise mode.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
				return Application.Connection.Identifier.EnterpriseMode;
            }
		}

		#endregion
	}
}
