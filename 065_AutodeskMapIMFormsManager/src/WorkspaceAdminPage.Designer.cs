using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Document = Autodesk.Map.IM.Data.Sys.Document;
    using Button = System.Windows.Forms.Button;
    using GroupBox = System.Windows.Forms.GroupBox;
    using Label = System.Windows.Forms.Label;
    using ListBox = System.Windows.Forms.ListBox;
    using TextBox = System.Windows.Forms.TextBox;

	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public class WorkspaceAdminPage : ApplicationAdminPage
	{
		public WorkspaceAdminPage() : base()
		{
			ActivatedFirstTime += new EventHandler(WorkspaceAdminPage_ActivatedFirstTime);
			Closing += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(WorkspaceAdminPage_Closing);
			Load += new EventHandler(WorkspaceAdminPage_Load);
			mWorkspaceNameChanged = false;
			mInitDocumentList = false;
			InitializeComponent();
		} //end Sub New
		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} //end Sub Dispose
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Forms.Manager.WorkspaceAdminPage));
			LabelWorkspacename = new Label();
			TextBoxWorkspacename = new TextBox();
			CtrlErrorProvider = new ErrorProvider(components);
			ButtonUp = new Button();
			ButtonUp.Click += new EventHandler(ButtonUp_Click);
			ButtonDown = new Button();
			ButtonDown.Click += new EventHandler(ButtonDown_Click);
			ButtonAdd = new Button();
			ButtonAdd.Click += new EventHandler(ButtonAdd_Click);
			ButtonImport = new Button();
			ButtonImport.Click += new EventHandler(ButtonImport_Click);
			LabelDocumentsInWorkspace = new Label();
			GroupWorkspaceManager = new GroupBox();
			ButtonHelp = new Button();
			ButtonHelp.Click += new EventHandler(ButtonHelp_Click);
			GroupDocuments = new GroupBox();
			ButtonDropDocument = new Button();
			ButtonDropDocument.Click += new EventHandler(ButtonDropDocument_Click);
			ButtonAddDocument = new Button();
			ButtonAddDocument.Click += new EventHandler(ButtonAddDocument_Click);
			ButtonRemoveDocument = new Button();
			ButtonRemoveDocument.Click += new EventHandler(ButtonRemoveDocument_Click);
			ListDocumentsInWorkspace = new ListBox();
			ListDocumentsInWorkspace.Enter += new EventHandler(ListDocumentsInWorkspace_Enter);
			ListAllDocuments = new ListBox();
			ListAllDocuments.Enter += new EventHandler(ListAllDocuments_Enter);
			LabelAllDocuments = new Label();
            ((System.ComponentModel.ISupportInitialize)CtrlErrorProvider).BeginInit();
			GroupWorkspaceManager.SuspendLayout();
			GroupDocuments.SuspendLayout();
		    SuspendLayout();
			//LabelWorkspacename
		    resources.ApplyResources(LabelWorkspacename, "LabelWorkspacename");
		    LabelWorkspacename.Name = "LabelWorkspacename";
			//TextBoxWorkspacename
		    resources.ApplyResources(TextBoxWorkspacename, "TextBoxWorkspacename");
		    TextBoxWorkspacename.Name = "TextBoxWorkspacename";
			//CtrlErrorProvider
		    CtrlErrorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
		    CtrlErrorProvider.ContainerControl = this;
			//ButtonUp
		    resources.ApplyResources(ButtonUp, "ButtonUp");
		    ButtonUp.Name = "ButtonUp";
		    ButtonUp.UseVisualStyleBackColor = true;
			//ButtonDown
		    resources.ApplyResources(ButtonDown, "ButtonDown");
		    ButtonDown.Name = "ButtonDown";
		    ButtonDown.UseVisualStyleBackColor = true;
			//ButtonAdd
		    resources.ApplyResources(ButtonAdd, "ButtonAdd");
		    ButtonAdd.Name = "ButtonAdd";
		    ButtonAdd.UseVisualStyleBackColor = true;
			//ButtonImport
		    resources.ApplyResources(ButtonImport, "ButtonImport");
		    ButtonImport.Name = "ButtonImport";
		    ButtonImport.UseVisualStyleBackColor = true;
			//LabelDocumentsInWorkspace
		    resources.ApplyResources(LabelDocumentsInWorkspace, "LabelDocumentsInWorkspace");
		    LabelDocumentsInWorkspace.Name = "LabelDocumentsInWorkspace";
			//GroupWorkspaceManager
		    GroupWorkspaceManager.Controls.Add(ButtonHelp);
		    GroupWorkspaceManager.Controls.Add(GroupDocuments);
		    GroupWorkspaceManager.Controls.Add(LabelWorkspacename);
		    GroupWorkspaceManager.Controls.Add(TextBoxWorkspacename);
		    resources.ApplyResources(GroupWorkspaceManager, "GroupWorkspaceManager");
		    GroupWorkspaceManager.Name = "GroupWorkspaceManager";
		    GroupWorkspaceManager.TabStop = false;
			//ButtonHelp
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
		    ButtonHelp.Name = "ButtonHelp";
		    ButtonHelp.UseVisualStyleBackColor = true;
			//GroupDocuments
		    resources.ApplyResources(GroupDocuments, "GroupDocuments");
		    GroupDocuments.Controls.Add(ButtonAddDocument);
		    GroupDocuments.Controls.Add(ButtonRemoveDocument);
		    GroupDocuments.Controls.Add(ListDocumentsInWorkspace);
		    GroupDocuments.Controls.Add(ListAllDocuments);
		    GroupDocuments.Controls.Add(LabelAllDocuments);
		    GroupDocuments.Controls.Add(ButtonDropDocument);
		    GroupDocuments.Controls.Add(ButtonImport);
		    GroupDocuments.Controls.Add(ButtonAdd);
		    GroupDocuments.Controls.Add(LabelDocumentsInWorkspace);
		    GroupDocuments.Controls.Add(ButtonDown);
		    GroupDocuments.Controls.Add(ButtonUp);
		    GroupDocuments.Name = "GroupDocuments";
		    GroupDocuments.TabStop = false;
			//ButtonAddDocument
            resources.ApplyResources(ButtonAddDocument, "ButtonAddDocument");
		    ButtonAddDocument.Name = "ButtonAddDocument";
		    ButtonAddDocument.UseVisualStyleBackColor = true;
			//ButtonRemoveDocument
		    resources.ApplyResources(ButtonRemoveDocument, "ButtonRemoveDocument");
		    ButtonRemoveDocument.Name = "ButtonRemoveDocument";
		    ButtonRemoveDocument.UseVisualStyleBackColor = true;
			//ListDocumentsInWorkspace
		    resources.ApplyResources(ListDocumentsInWorkspace, "ListDocumentsInWorkspace");
		    ListDocumentsInWorkspace.DisplayMember = "Name";
		    ListDocumentsInWorkspace.FormattingEnabled = true;
		    ListDocumentsInWorkspace.Name = "ListDocumentsInWorkspace";
			//ListAllDocuments
			ListAllDocuments.DisplayMember = "Name";
		    ListAllDocuments.FormattingEnabled = true;
		    resources.ApplyResources(ListAllDocuments, "ListAllDocuments");
		    ListAllDocuments.Name = "ListAllDocuments";
		    ListAllDocuments.Sorted = true;
			//LabelAllDocuments
		    resources.ApplyResources(LabelAllDocuments, "LabelAllDocuments");
		    LabelAllDocuments.Name = "LabelAllDocuments";
			//ButtonDropDocument
		    resources.ApplyResources(ButtonDropDocument, "ButtonDropDocument");
		    ButtonDropDocument.Name = "ButtonDropDocument";
		    ButtonDropDocument.UseVisualStyleBackColor = true;
		    //WorkspaceAdminPage
		    resources.ApplyResources(this, "$this");
		    AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
		    AutoScaleMode = AutoScaleMode.Dpi;
		    Controls.Add(GroupWorkspaceManager);
		    Name = "WorkspaceAdminPage";
            ((System.ComponentModel.ISupportInitialize)CtrlErrorProvider).EndInit();
            GroupWorkspaceManager.ResumeLayout(false);
            GroupWorkspaceManager.PerformLayout();
            GroupDocuments.ResumeLayout(false);
            GroupDocuments.PerformLayout();
            ResumeLayout(false);

		} //end Sub InitializeComponent
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		internal virtual Label LabelWorkspacename {get;set;}

		internal virtual TextBox TextBoxWorkspacename {get;set;}

		internal virtual ErrorProvider CtrlErrorProvider {get;set;}

		internal virtual Button ButtonDown {get;set;}

		internal virtual Button ButtonUp {get;set;}

		internal virtual Button ButtonAdd {get;set;}

		internal virtual Button ButtonImport {get;set;}

		internal virtual Label LabelDocumentsInWorkspace {get;set;}

		internal virtual GroupBox GroupWorkspaceManager {get;set;}

		internal virtual GroupBox GroupDocuments {get;set;}

		internal virtual Button ButtonHelp {get;set;}

		internal virtual Button ButtonDropDocument {get;set;}

		internal virtual Button ButtonAddDocument {get;set;}

		internal virtual Button ButtonRemoveDocument {get;set;}

		internal virtual ListBox ListDocumentsInWorkspace {get;set;}

		internal virtual ListBox ListAllDocuments {get;set;}

		internal virtual Label LabelAllDocuments {get;set;}
		#region Fields
		private bool mWorkspaceNameChanged = false;
		private WorkspaceManager mManager = null;
		private bool mInitDocumentList = false;
		private WorkspaceNameValidator mValidator;
		private Application mApplication;
		#endregion
		#region Properties

		/// <summary>
		/// Represents the WorkspaceManager of the current document
		/// </summary>
		/// <value>The WorkspaceManager</value>
		/// <returns>
		/// Document workspaceManager.
		/// </returns>
		protected internal WorkspaceManager WorkspaceManager
		{
			get {return mManager;}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Called when the button Add is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			if (!(AddAnotherIndustryModel() == Autodesk.Map.IM.Forms.Desktop.TaskDialogResult.No))
			{
				//Show the dialog with the information for a new workspace and import.
				using (Administrator.CreateIndustryModelForm createIndustryModelForm = new Administrator.CreateIndustryModelForm(Application))
				{
					if (ListDocumentsInWorkspace.Items.Count <= 0)
					{
						string documentName = this.Application.Workspace.Name;
						//Create a new industry Model Caption that specifies the industry model that has just been added to the workspace.
						createIndustryModelForm.DocumentCaption = documentName;
						switch (createIndustryModelForm.ConnectionIdentifier.DatabaseType)
						{
						case "Oracle":
							createIndustryModelForm.SetDefaultPropertyValue("UserName", RemoveWhitespace(documentName, true));
							break;
						case "SQL Server":
							createIndustryModelForm.SetDefaultPropertyValue("InitialCatalog", RemoveWhitespace(documentName, false));
							break;
						}
					}
					else if (createIndustryModelForm.ConnectionIdentifier.DatabaseType == "SQL Server")
					{
						//Database for a new industry model cannot be same as Database of workspace
						createIndustryModelForm.SetDefaultPropertyValue("InitialCatalog", string.Empty);
					}
					if (createIndustryModelForm.ShowDialog() == DialogResult.OK)
					{
						using (TBConnection connectionToImport = new TBConnection(createIndustryModelForm.ConnectionIdentifier, this.Application.Connection))
						{
							connectionToImport.Open();
							TBConnection connection = connectionToImport;
							this.WorkspaceManager.CheckIn(this.Application.Workspace.Name, createIndustryModelForm.DocumentCaption, ref connection, createIndustryModelForm.DatabaseSettings, false);
						}
						ReOpenWorkspace();
					}
				}
			}
		} //end sub ButtonAdd_Click

		/// <summary>
		/// Called when the button Up is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonUp_Click(object sender, EventArgs e)
		{
			if (ListDocumentsInWorkspace.SelectedItems.Count > 0 & ListDocumentsInWorkspace.SelectedIndex > 0 & ListDocumentsInWorkspace.Items.Count > 1)
			{
				SwapItems(ListDocumentsInWorkspace.SelectedIndex - 1, ListDocumentsInWorkspace.SelectedIndex);
			}
		} //end Sub ButtonUp_Click

		/// <summary>
		/// Called when the button Down is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonDown_Click(object sender, EventArgs e)
		{
			if (ListDocumentsInWorkspace.SelectedItems.Count > 0 && ListDocumentsInWorkspace.SelectedIndex < ListDocumentsInWorkspace.Items.Count - 1)
			{
				SwapItems(ListDocumentsInWorkspace.SelectedIndex, ListDocumentsInWorkspace.SelectedIndex + 1);
			}
		} //end sub ButtonDown_Click

		/// <summary>
		/// Called when the page is activated the first time
		/// </summary>
		private void WorkspaceAdminPage_ActivatedFirstTime(object sender, EventArgs e)
		{
			mManager = new WorkspaceManager(Application);
			LabelDocumentsInWorkspace.Text = string.Format(My.Resources.Resources.DocumentsInWorkspace, Application.Workspace.Name);
			RefreshDocumentList();
			LabelAllDocuments.Text = string.Format(My.Resources.Resources.AvailableDocumentsInTbsys, Application.Connection.Identifier.ShortConnectionString);
			Application.Connection.Documents.Added += DocumentAdded;
			Application.Connection.Documents.Removed += DocumentRemoved;
		} //end sub WorkspaceAdminPage_ActivatedFirstTime

		/// <summary>
		/// Called when the button Import is pressed
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonImport_Click(object sender, EventArgs e)
		{
			//Show import form
			if (!(AddAnotherIndustryModel() == Autodesk.Map.IM.Forms.Desktop.TaskDialogResult.No))
			{
                DbSpecificsImportExportHandler handler = DbSpecificsImportExportHandler.Create(Application.Connection);
				if (!object.ReferenceEquals(handler, null) && handler.ImportDocument(this))
				{
					//Refresh workspace and open current
					ReOpenWorkspace();
				}
			}
		} //end sub ButtonImport_Click

		/// <summary>
		/// Called when the button Help is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(My.Resources.Resources.help_WorkspaceAdminPage);
		} //end Sub ButtonHelp_Click

		/// <summary>
		/// Called when the button DropDocument is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonDropDocument_Click(object sender, EventArgs e)
		{
			if (this.ListAllDocuments.SelectedIndex >= 0)
			{
				Cursor.Current = Cursors.WaitCursor;
				Document selectedDocument = (Document)this.ListAllDocuments.SelectedItem;

				bool deleteDocument = true;
				foreach (WorkspaceDocument workspaceDocument in this.Application.Connection.WorkspaceDocumentList)
				{
					if (workspaceDocument.DocumentId.Equals(selectedDocument.ID))
					{
						deleteDocument = false;
                        string wsName = workspaceDocument.WorkspaceId.ToString();
                        Workspace workspace = this.Application.Connection.Workspaces[workspaceDocument.WorkspaceId];
                        if (workspace != null)
                        {
                            wsName = workspace.Name;
                        }
						MessageBox.Show(this, string.Format(My.Resources.Resources.CanNotDropDocument, selectedDocument.Name, wsName), My.Resources.Resources.DropDocument, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}
				}
				Cursor.Current = Cursors.Default;

				if (deleteDocument)
				{
					string name = string.Format(My.Resources.Resources.DropUserMessage1, selectedDocument.Name) + "\r\n" + My.Resources.Resources.DropUserMessage2;
                    //ask the user if the document should really be dropped
					if (MessageBox.Show(this, name, My.Resources.Resources.DropDocument, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						try
						{
							this.mManager.DropDocument(selectedDocument);
						}
						catch
						{
							MessageBox.Show(this, My.Resources.Resources.UnableToDropUser, My.Resources.Resources.DropDocument, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				//Refresh the lists
				RefreshDocumentList();
			}
		} //end sub ButtonDropDocument_Click

		/// <summary>
		/// Called when the button AddDocument is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonAddDocument_Click(object sender, EventArgs e)
		{
			if (ListAllDocuments.SelectedItems.Count > 0)
			{
				if (!(AddAnotherIndustryModel() == Autodesk.Map.IM.Forms.Desktop.TaskDialogResult.No))
				{
					Document selectedDocument = (Document)ListAllDocuments.SelectedItem;
					if (!ListDocumentsInWorkspace.Items.Contains(selectedDocument))
					{
						Cursor.Current = Cursors.WaitCursor;
						string workspaceName = Application.Workspace.Name;
						bool addAgain;
						do
						{
							addAgain = false;
							try
							{
								TBConnection documentConnection = selectedDocument.SimpleTBConnection;
								WorkspaceManager.CheckIn(workspaceName, selectedDocument.Name, ref documentConnection, null, false);
							}
							catch (System.Exception ex)
							{
								if (ex.InnerException is Autodesk.Map.IM.Exception.DbException.InvalidUsernamePasswordException)
								{
									SetPasswordDialog dlg = new SetPasswordDialog();
									dlg.SetDocumentName(selectedDocument.Name);
									dlg.SysConnection = this.Application.Connection;
									if (dlg.ShowDialog() == DialogResult.OK)
									{
										addAgain = true;
									}
								}
								else if (ex.InnerException is Autodesk.Map.IM.Exception.DbException.UserDoesNotExistException)
								{
									Application.MessageBox(My.Resources.Resources.MsgUserDoesNotExistAnymoreAndWillBeRemoved);
									Application.Connection.Documents.Remove(selectedDocument.Name);
								}
								else if (ex.InnerException is Autodesk.Map.IM.Exception.DbException.DatabaseException)
								{
									Application.MessageBox(ex.Message);
								}
								else
								{
									throw;
								}
							}
						} while (addAgain);
						Cursor.Current = Cursors.Default;
						//Reopen the workspace
						ReOpenWorkspace();
					}// document not in list
				}
			}
		} //end sub ButtonAddDocument_Click

		/// <summary>
		/// Called when the button RemoveDocument is clicked
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ButtonRemoveDocument_Click(object sender, EventArgs e)
		{
			if (ListDocumentsInWorkspace.SelectedItems.Count > 0)
			{
				Document selectedDocument = (Document)ListDocumentsInWorkspace.SelectedItem;
				Cursor.Current = Cursors.WaitCursor;
				WorkspaceDocument remove = null;
				foreach (WorkspaceDocument workspaceDocument in Application.Workspace.WorkspaceDocuments)
				{
					if (object.Equals(workspaceDocument.Document, selectedDocument))
					{
						remove = workspaceDocument;
						break;
					}
				}
				if (remove != null)
				{
					Application.Connection.WorkspaceDocumentList.Remove(remove);
				}
				Cursor.Current = Cursors.Default;
				//Reopen the workspace
				ReOpenWorkspace();
			}
		} //end sub ButtonRemoveDocument_Click

		/// <summary>
		/// Remove selection from ListAllDocuments
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ListDocumentsInWorkspace_Enter(object sender, EventArgs e)
		{
			ListAllDocuments.SelectedIndex = -1;
		} //end sub ListDocumentsInWorkspace_Enter

		/// <summary>
		/// Remove selection from ListDocumentsInWorkspace
		/// </summary>
		/// <param name="sender">Object that raised the Click event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void ListAllDocuments_Enter(object sender, EventArgs e)
		{
			ListDocumentsInWorkspace.SelectedIndex = -1;
		} //end sub ListAllDocuments_Enter

		/// <summary>
		/// OnClosing: clean up databinding for TextBoxName
		/// </summary>
		/// <param name="sender">Object that raised the Closing event</param>
		/// <param name="e">CancelEventArgs</param>
		/// <remarks></remarks>
		private void WorkspaceAdminPage_Closing(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
		{
			TextBoxWorkspacename.DataBindings.Clear();
		} //end sub WorkspaceAdminPage_Closing

		/// <summary>
		/// OnLoad: setup databinding for TextBoxName
		/// </summary>
		/// <param name="sender">Object that raised the Load event</param>
		/// <param name="e">EventArgs</param>
		/// <remarks></remarks>
		private void WorkspaceAdminPage_Load(object sender, EventArgs e)
		{
			this.ButtonAddDocument.Image = IconAsImage.Right;
			this.ButtonRemoveDocument.Image = IconAsImage.Left;
			this.ButtonUp.Image = IconAsImage.Up;
			this.ButtonDown.Image = IconAsImage.Down;
			mApplication = this.Application;
			this.mValidator = new WorkspaceNameValidator(mApplication);
			this.TextBoxWorkspacename.DataBindings.Add(new System.Windows.Forms.Binding("Text", mValidator,
				"WorkspaceNameProperty", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.mValidator.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler((validator, args) => this.OnDataModified(args));
			CtrlErrorProvider.DataSource = mValidator;
			if (mApplication.Workspace != null
				&& !string.IsNullOrEmpty(mApplication.Workspace.Name))
			{
				this.mValidator.WorkspaceNameProperty = mApplication.Workspace.Name;
			}
			int? maxLength = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(mApplication.Connection, "TB_WORKSPACE", "Name").GetMaxLength();
			if (!maxLength.HasValue)
			{
				this.TextBoxWorkspacename.MaxLength = 0;
			}
			else
			{
				this.TextBoxWorkspacename.MaxLength = maxLength.Value;
			}
			ErrorProvider errorProvider = CtrlErrorProvider;
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
			CtrlErrorProvider = errorProvider;
		} //end sub WorkspaceAdminPage_Load

		/// <summary>
		/// Save the workspaceName
		/// Open the workspace with the new name
		/// </summary>
		/// <param name="args">EventArgs</param>
		private void OnDataModified(object args)
		{
			try
			{
				this.TextBoxWorkspacename.ForeColor = System.Drawing.Color.Black;
				if (mValidator.IsValid)
				{
					SaveName();
				}
			}
			catch (System.Exception ex)
			{
				if (!Extensions.HandleException(ex, mApplication, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName))
				{
					throw ex;
				}
				this.TextBoxWorkspacename.ForeColor = System.Drawing.Color.Red;
			}
		} //end Sub OnDataModified

		/// <summary>
		/// Checks if Edit Set is configured, that only one document is in the Workspace.
		/// </summary>
		/// <returns>TaskDialogResult.No if another document cannot be added and no has been clicked</returns>
		/// <remarks></remarks>
		private TaskDialogResult AddAnotherIndustryModel()
		{
			TaskDialogResult returnValue;
			// Only one industry model can be added in Edit Set.
            if (this.Application.Workspace.Documents != null
                && this.Application.Workspace.Documents.Count == 1
                && this.Application.Workspace.EditSetDrawingTemplate != null
                && !string.IsNullOrEmpty(this.Application.Workspace.EditSetFileName)) 
            {
				returnValue = TaskDialog.Show(My.Resources.Resources.EditSetAndOfflineEditingAddAnotherIndustryModel, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, TaskDialogButtons.YesNo, TaskDialogIcons.None);
			}
			else
			{
				returnValue = TaskDialogResult.Yes;
			}
			return returnValue;
		} //end AddAnotherIndustryModel

		/// <summary>
		/// Swap two documents in the list in the current workspace in the database
		/// </summary>
		/// <param name="index1">The first document</param>
		/// <param name="index2">The second document</param>
		/// <remarks></remarks>
		private void SwapItems(int index1, int index2)
		{
			ArrayList objects = new ArrayList();
			objects.AddRange(new System.Collections.Generic.List<WorkspaceDocument>(Application.Workspace.WorkspaceDocuments));
			WorkspaceDocument objectToMove = (WorkspaceDocument)objects[index1];
			objects[index1] = objects[index2];
			objects[index2] = objectToMove;
			int priority = objects.Count - 1;
			foreach (WorkspaceDocument workspaceDocument in objects)
			{
				workspaceDocument.Priority = priority;
				workspaceDocument.Update();
				priority -= 1;
			}
			Application.Connection.LoadMetaTables();
			ReOpenWorkspace();
		} //end sub SwapItems

		/// <summary>
		/// Save to database
		/// </summary>
		private void SaveName()
		{
			mApplication.Workspace.Name = mValidator.WorkspaceNameProperty;
			mApplication.Workspace.Update();
			LabelDocumentsInWorkspace.Text = string.Format(My.Resources.Resources.DocumentsInWorkspace, Application.Workspace.Name);
		} //end SaveName

		/// <summary>
		/// Removes all whitespace characters from the value string.
		/// </summary>
		/// <param name="value">Input string.</param>
		/// <param name="convertToUpper">Convert all characters to upper case if true.</param>
		/// <returns>
		/// String with whitespace characters removed.
		/// </returns>
		private string RemoveWhitespace(string value, bool convertToUpper)
		{
			System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
			if (!string.IsNullOrEmpty(value))
			{
				foreach (char chr in value)
				{
					if (!char.IsWhiteSpace(chr))
					{
						char currentChar = chr;
						if (convertToUpper)
						{
							currentChar = char.ToUpperInvariant(chr);
						}
						returnValue.Append(currentChar);
					}
				}
			}
			return returnValue.ToString();
		} //end function RemoveWhitespace

		/// <summary>
		/// Called when a document as been added to the database
		/// </summary>
		/// <param name="sender">Object that raised the Event</param>
		/// <param name="e">DocumentEventArgs</param>
		/// <remarks></remarks>
		private void DocumentAdded(object sender, Autodesk.Map.IM.Events.DocumentEventArgs e)
		{
			RefreshDocumentList();
		} //end sub DocumentAdded

		/// <summary>
		/// Called when a document as been removed from the database
		/// </summary>
		/// <param name="sender">Object that raised the Event</param>
		/// <param name="e">DocumentEventArgs</param>
		/// <remarks></remarks>
		private void DocumentRemoved(object sender, Autodesk.Map.IM.Events.DocumentEventArgs e)
		{
			RefreshDocumentList();
		} //end sub DocumentRemoved

		/// <summary>
		/// Init the list of documents
		/// </summary>
		/// <remarks></remarks>
		private void RefreshDocumentList()
		{
			mInitDocumentList = true;
			LabelDocumentsInWorkspace.Text = string.Format(My.Resources.Resources.DocumentsInWorkspace, Application.Workspace.Name);
			ListDocumentsInWorkspace.Items.Clear();
			List<WorkspaceDocument> documents = new List<WorkspaceDocument>(Application.Workspace.WorkspaceDocuments);
			//check if a missing document
			foreach (WorkspaceDocument workspaceDocument in documents)
			{
				if (object.ReferenceEquals(null, workspaceDocument.Document))
				{
					//Missing document, remove object
					if (Application.ConfirmBox(string.Format(My.Resources.Resources.MsgUserDoesNotExistAnymoreConfirmWillBeRemoved, workspaceDocument.DocumentId, Application.Workspace.Name)))
					{
						Application.Connection.WorkspaceDocumentList.Remove(workspaceDocument);
					}
				}
				else
				{
					ListDocumentsInWorkspace.Items.Add(workspaceDocument.Document);
				}
			}
			ListAllDocuments.Items.Clear();
			foreach (Document listDocument in Application.Connection.Documents)
			{
				ListAllDocuments.Items.Add(listDocument);
			}
			mInitDocumentList = false;
		} //end sub RefreshDocumentList

		/// <summary>
		/// Refresh the workspace
		/// </summary>
		private void ReOpenWorkspace()
		{
			string wsName = Application.Workspace.Name;
			Application.CloseWorkspace();
			Application.OpenWorkspace(wsName);
		}

		private void OpenWorkspace(string workspacename)
		{
			Application.OpenWorkspace(workspacename);
		}
		#endregion
        /// <summary>
        /// Gets if plug-in it available. It shall not be possible to edit documents
        /// in a standalone workspace.
        /// </summary>
        /// <returns></returns>
        public override bool IsPlugInAvailable
        {
            get
            {
                return Application.Connection.EnterpriseMode;
            }
        }
    } //end Class WorkspaceAdminPage
} //end Namespace
