using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Templates.DataModel;
using Autodesk.Map.IM.Templates.Forms;
using Autodesk.Map.IM.Templates.Forms.Web;
using Autodesk.Map.IM.Templates.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.PlugIns;
using Autodesk.Map.IM.Forms;
using System.Windows.Forms;
using log4net;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.Templates
{
	public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
	{
		#region Fields

		#region ContextMenu

		public Autodesk.Map.IM.Forms.MenuItem miTemplateFormWeb = new Autodesk.Map.IM.Forms.MenuItem();
		public Autodesk.Map.IM.Forms.MenuItem miCreate = new Autodesk.Map.IM.Forms.MenuItem();
		public Autodesk.Map.IM.Forms.MenuItem miManage = new Autodesk.Map.IM.Forms.MenuItem();

		//DeskTop

		public Autodesk.Map.IM.Forms.MenuItem miSeparatorCreate = new Autodesk.Map.IM.Forms.MenuItem();
		public Autodesk.Map.IM.Forms.MenuItem miSeparatorCreateManage = new Autodesk.Map.IM.Forms.MenuItem();
		public Autodesk.Map.IM.Forms.MenuItem miSeparatorImportExport = new Autodesk.Map.IM.Forms.MenuItem();

		public Autodesk.Map.IM.Forms.MenuItem miImport = new Autodesk.Map.IM.Forms.MenuItem();
		public Autodesk.Map.IM.Forms.MenuItem miExport = new Autodesk.Map.IM.Forms.MenuItem();

		public Autodesk.Map.IM.Forms.MenuItem miTemplates = new Autodesk.Map.IM.Forms.MenuItem();
		private HashMap<long, ToolStripItem> templateIdToMenuEntry = new HashMap<long, ToolStripItem>();
		private HashMap<ToolStripItem, long> menuEntryToTemplateId = new HashMap<ToolStripItem, long>();
		private ToolStripSeparator miDesktopSeperator = new ToolStripSeparator();

		#endregion

		private bool templatesExtensionActivated;
		// waits for the web forms, which 064 keeps out (see the csproj)
#if TEMPLATE_WEB_FORMS
		private TemplateFormManageWeb webTemplateManageForm;
		private TemplateFormCreateWeb webTemplateCreateFrom;
#endif
		private FeatureGroupList featureGroupList;
		private bool datamodelValid;
		private bool dataModelReadOnly;

		#endregion

		#region Externally used methods

		#region PlugIn methods

		/// <summary>
		/// Wires the plug-in to the connection. The perimeter handler is attached before the
		/// activation test so it is always detached in OnUnload, which also detaches it before that
		/// same test.
		/// </summary>
		public override void OnPreLoad(object sender, EventArgs e)
		{

			base.OnPreLoad(sender, e);

			Document.Connection.FeatureClasses.CheckingPerimeterFcAllowed += FeatureClasses_CheckingPerimeterFcAllowed;

			// The extension counts as active only when the connection's data model codes include
			// the template code; when it is not, no other handlers, registrations or commands are
			// set up, and OnUnload and OnInitMenus skip their matching work.
			this.templatesExtensionActivated = this.templatesExtensionActivated = Document.Connection.DataModelCodes.ContainsKey(TemplateUpdatePlugin.DMCode);
			if ((!this.templatesExtensionActivated))
			{
				return;
			}
			// The first check shows only errors, not the read-only notice; the read-only state is
			// kept in dataModelReadOnly and later disables menu entries.
			this.datamodelValid = DocumentPlugIn.CheckDataModel(Document.Connection, true, false, out this.dataModelReadOnly, ShowDataModelReadOnly, ShowDataModelError);
			if ((this.datamodelValid))
			{
				this.featureGroupList = new FeatureGroupList(Document.Connection);
			}
			else
			{
				this.featureGroupList = null;
			}
			// Registered even when null, so other code sees that no feature group list is
			// available for an invalid model.
			Extensions.RegisterFeatureGroupList(Document.Connection, this.featureGroupList, false);
			Extensions.RegisterTemplatePlugIn(Document.Connection, this);
			Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
			Document.Connection.MetaTablesCleared += Connection_MetaTablesCleared;



			// The export and import commands exist only outside the web product and are keyed by
			// document name, so OnUnload must unregister with the same name.
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				ICommandRegistry commandRegistry = this.Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
				if (commandRegistry == null)
					throw new InvalidOperationException("No CommandRegistry service found");
				//register command to document
				string documentName = this.Document.Name;
				commandRegistry.Register("TBTEMPLATEEXPORT", documentName, new CommandExecute(this.TemplateExportCommand));
				commandRegistry.Register("TBTEMPLATEIMPORT", documentName, new CommandExecute(this.TemplateImportCommand));


			}

		}

		/// <summary>
		/// Outside the web product the dialog is queued on the current dispatcher instead of shown
		/// at once, because it would not appear until the client window is activated. The web
		/// product shows a plain message box right away.
		/// </summary>
		private void ShowDataModelError(string dataModelError)
		{

			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				/*The messagebox does not show until the client window is activated in the task bar */
				Dispatcher.CurrentDispatcher.BeginInvoke((GenericDelegate)(() =>
				{
					Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(null, Resources.TemplateDataModelInvalid, Resources.TitleTopobaseTemplates, TaskDialogButtons.OK, TaskDialogIcons.Error, dataModelError, false);
				}));
			}
			else
				Application.MessageBox(Resources.TemplateDataModelInvalid + "\n\n" + dataModelError);
		}

		private void ShowDataModelReadOnly(string dataModelError)
		{

			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				/*The messagebox does not show until the client window is activated in the task bar */
				Dispatcher.CurrentDispatcher.BeginInvoke((GenericDelegate)(() =>
				{
					Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(null, Resources.TemplateDataModelReadOnly, Resources.TitleTopobaseTemplates, TaskDialogButtons.OK, TaskDialogIcons.Error, dataModelError, false);
				}));
			}
			else
				Application.MessageBox(Resources.TemplateDataModelReadOnly + Environment.NewLine + Environment.NewLine + dataModelError);
		}

		/// <summary>
		/// Validates the template data model for a connection. Returns false at once, with
		/// isReadOnly false, when the template data model version is missing or differs from the
		/// latest version the update plug-in knows; none of the table checks run in that case.
		/// Otherwise every check runs, so all problems are collected into one message rather than
		/// stopping at the first.
		/// </summary>
		internal static bool CheckDataModel(TBConnection connection, bool showMessage, bool showReadOnlyMessage, out bool isReadOnly, Action<string> showDataModelReadOnly, Action<string> showDataModelError)
		{
			Autodesk.Map.IM.Data.Version docStructureVersion = connection.Versions[TemplateUpdatePlugin.DMCode];
			VersionNumber latestVersion = (new TemplateUpdatePlugin()).GetLatestVersion();

			// A version mismatch is reported only through the return value; no error callback is
			// called on this path even when showMessage is true.
			if (docStructureVersion == null || !docStructureVersion.VersionNumber.Equals(latestVersion))
			{
				isReadOnly = false;
				return false;
			}
			bool isValid = true;
			StringBuilder dataModelError = null;
			string message;
			// The feature group check sets isReadOnly directly through its out parameter, so this
			// call must come first; the later checks can only raise isReadOnly to true, never
			// reset it.
			if (!FeatureGroup.CheckDataModel(connection, out isReadOnly, out message))
			{
				isValid = false;
				AppendMessage(ref dataModelError, message);
			}
			else if (isReadOnly && showReadOnlyMessage)
			{
				AppendMessage(ref dataModelError, message);
			}
			bool isReadOnlyFeatureGroupFeature;
			// A separate flag is used here so a writable feature group feature table cannot clear
			// a read-only state already reported by the feature group table.
			if (!FeatureGroupFeature.CheckDataModel(connection, out isReadOnlyFeatureGroupFeature, out message))
			{
				isValid = false;
				AppendMessage(ref dataModelError, message);
			}
			else if (isReadOnlyFeatureGroupFeature)
			{
				isReadOnly = true;
				if (showReadOnlyMessage)
				{
					AppendMessage(ref dataModelError, message);
				}
			}

			//Check for Templates.cs
			if (!connection.Templates.IsSelectOperationAllowed(out message))
			{
				isValid = false;
				AppendMessage(ref dataModelError, message);
			}
			else if (!connection.Templates.IsInsertUpdateDelereOperationAllowed(out message))
			{
				isReadOnly = true;
				if (showReadOnlyMessage)
				{
					AppendMessage(ref dataModelError, message);
				}
			}

			//Check for TemplateExplorers.cs
			if (!connection.TemplateExplorers.IsSelectOperationAllowed(out message))
			{
				isValid = false;
				AppendMessage(ref dataModelError, message);
			}
			else if (!connection.TemplateExplorers.IsInsertUpdateDelereOperationAllowed(out message))
			{
				isReadOnly = true;
				if (showReadOnlyMessage)
				{
					AppendMessage(ref dataModelError, message);
				}
			}


			// dataModelError is still null when every check passed with nothing appended, so the
			// read-only callback relies on something having been appended whenever isReadOnly is
			// true and showReadOnlyMessage is set.
			if (isValid)
			{
				// The read-only message needs both flags; with showReadOnlyMessage false,
				// read-only is reported only through isReadOnly.
				if (showMessage && showReadOnlyMessage && isReadOnly)
				{
					showDataModelReadOnly(dataModelError.ToString());
				}
				return true;
			}
			// Reaching here means at least one check failed and appended its message, so
			// dataModelError is not null.
			if (showMessage)
			{
				showDataModelError(dataModelError.ToString());
			}
			return false;
		}

		/// <summary>
		/// Builds the message lazily: the first call creates the builder, later calls put a line
		/// break before each new message, so a single message carries no leading or trailing break.
		/// </summary>
		private static void AppendMessage(ref StringBuilder sb, string message)
		{
			if (sb == null)
			{
				sb = new StringBuilder();
			}
			else
			{
				sb.AppendLine();
			}
			sb.Append(message);
		}

		public override void OnLoad(object sender, EventArgs e)
		{
			base.OnLoad(sender, e);
			this.Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;

			Document.Connection.CloningAllowed += Connection_FeatureClassCloningAllowed;

		}

		/// <summary>
		/// Mirrors OnPreLoad and OnLoad. The perimeter handler is always detached; the rest only
		/// when the extension was activated, which matches where it was attached.
		/// </summary>
		public override void OnUnload(object sender, EventArgs e)
		{
			base.OnUnload(sender, e);
			Document.Connection.FeatureClasses.CheckingPerimeterFcAllowed -= FeatureClasses_CheckingPerimeterFcAllowed;
			if (!this.templatesExtensionActivated)
			{
				return;
			}
			TBConnection connection = this.Document.Connection;
			if (connection != null)
			{
				connection.MetaTablesCleared -= Connection_MetaTablesCleared;
				connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
				// These two handlers were attached in OnLoad regardless of activation, but are
				// detached only on this activated path.
				Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
				Document.Connection.CloningAllowed -= Connection_FeatureClassCloningAllowed;

				Extensions.UnregisterTemplatePlugIn(connection);
			}

			if (ProductInfo.CurrentlyRunning != Config.Product.Web)
			{
				ICommandRegistry commandRegistry = this.Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
				if (commandRegistry == null)
					throw new InvalidOperationException("No CommandRegistry service found");
				//unregister command from document
				string documentName = this.Document.Name;
				commandRegistry.Unregister("TBTEMPLATEEXPORT", documentName);
				commandRegistry.Unregister("TBTEMPLATEIMPORT", documentName);
			}

		}

		/// <summary>
		/// Builds the feature class context menu. The desktop gets a Templates submenu with create,
		/// manage, import and export; the web product gets flat entries. Create appears on the
		/// desktop only in the client product. Nothing is added for the smart product or when the
		/// extension is inactive.
		/// </summary>
		public override void OnInitMenus(object sender, MenusEventArgs e)
		{
			base.OnInitMenus(sender, e);
			if (ProductInfo.CurrentlyRunning == Config.Product.TopobaseSmart || !this.templatesExtensionActivated)
			{
				return;
			}
			Autodesk.Map.IM.Forms.Menu menu = e.Menus.Item(DocumentContextMenuType.AllFeatureTypes);
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				menu.MenuItems.Add(miTemplates, Resources.MenuItemTemplates);

				// Must run after miTemplates is added to the menu, because it uses
				// miTemplates.Desktop, which is null until then.
				miTemplates_DesktopItemInitialized();

				if (ProductInfo.CurrentlyRunning == Product.Client)
				{

					miTemplates.MenuItems.Add(miCreate, Resources.MenuItemCreate);
					miTemplates.MenuItems.Add(miSeparatorCreateManage, "-");
				}

				miTemplates.MenuItems.Add(miManage, Resources.MenuItemManage);
				// Manage and import change templates, so they are disabled for a read-only model;
				// export stays enabled because it only reads.
				miManage.Enabled = !dataModelReadOnly;
				miTemplates.MenuItems.Add(miSeparatorImportExport, "-");

				miTemplates.MenuItems.Add(miImport, Resources.MenuItemImport);
				miImport.Enabled = !dataModelReadOnly;
				miTemplates.MenuItems.Add(miExport, Resources.MenuItemExport);

			}
			else
			{

				menu.MenuItems.Add(miSeparatorCreate, "-");
				menu.MenuItems.Add(miTemplateFormWeb, Resources.MenuItemCreateInstanceWeb);
				miTemplateFormWeb.Enabled = !dataModelReadOnly;
				menu.MenuItems.Add(miCreate, Resources.MenuItemCreateWeb);
				miCreate.Enabled = !dataModelReadOnly;
				menu.MenuItems.Add(miManage, Resources.MenuItemManageWeb);
				miManage.Enabled = !dataModelReadOnly;
				miTemplateFormWeb.Click += new MenuItemClickEventHandler(miTemplateFormWeb_Click);

			}

			// Click handlers are attached on every call; the export and import handlers are
			// attached in the web product too, although those items are added to a menu only on
			// the desktop.
			miCreate.Click += new MenuItemClickEventHandler(miCreate_Click);
			miManage.Click += new MenuItemClickEventHandler(miManage_Click);

			miExport.Click += TemplateExportClick;
			miImport.Click += TemplateImportClick;
		}


		/// <summary>
		/// Runs each time the meta tables load. It rebuilds the template menu entries, subscribes
		/// to template list changes (removed again in MetaTablesCleared), and checks the model
		/// again.
		/// </summary>
		private void Connection_MetaTablesLoaded(object sender, EventArgs e)
		{

			this.UpdateMenuItems();
			this.Document.Connection.Templates.AfterAdd += this.TemplateList_AfterAdd;
			this.Document.Connection.Templates.AfterRemove += this.TemplateList_AfterRemove;

			// An error is shown only when the model was valid before, so an invalid model is not
			// reported again on every reload.
			bool showMessage = this.datamodelValid;

			this.datamodelValid = DocumentPlugIn.CheckDataModel(Document.Connection, showMessage, false, out dataModelReadOnly, ShowDataModelReadOnly, ShowDataModelError);
			if ((this.datamodelValid))
			{
				// An existing list is kept when the model stays valid; MetaTablesCleared has
				// already reset it.
				if ((this.FeatureGroupList == null))
					this.featureGroupList = new FeatureGroupList(Document.Connection);
			}
			else
			{
				this.featureGroupList = null;
			}
			Extensions.RegisterFeatureGroupList(Document.Connection, this.featureGroupList, false);
			miManage.Enabled = !dataModelReadOnly;

			if (ProductInfo.CurrentlyRunning == Product.Web)
			{
				miTemplateFormWeb.Enabled = !dataModelReadOnly;
				miCreate.Enabled = !dataModelReadOnly;
			}
			else
				miImport.Enabled = !dataModelReadOnly;
		}

			/// <summary>
			/// Removes the per-template desktop entries and empties both lookup maps together so
			/// they stay in step, resets the feature group list, and drops the template list
			/// subscriptions added in MetaTablesLoaded.
			/// </summary>
			private void Connection_MetaTablesCleared(object sender, EventArgs e)
		{
			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				if (miTemplates.Desktop != null)
				{
					foreach (ToolStripItem item in this.templateIdToMenuEntry.Values)
					{
						miTemplates.Desktop.ToolStripMenuItem.DropDownItems.Remove(item);
					}
					this.templateIdToMenuEntry.Clear();
					this.menuEntryToTemplateId.Clear();
				}

			}

			if ((this.FeatureGroupList != null))
			{
				this.FeatureGroupList.Reset();
			}

			this.Document.Connection.Templates.AfterAdd -= this.TemplateList_AfterAdd;
			this.Document.Connection.Templates.AfterRemove -= this.TemplateList_AfterRemove;
		}

		private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
		{
		}

		/// <summary>
		/// Cancels cloning of the templates topic 
		/// and of feature classes directly sorted in that topic
		/// </summary>
		private void Connection_FeatureClassCloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
		{
			// A handler that already denied cloning is left alone; this one can only deny, never
			// allow.
			if (e.Allowed == false)
				return;
			List<Topic> toTest = new List<Topic>();
			List<string> topicsNames = new List<string>();
			topicsNames.Add("Templates");
			foreach (string topicName in topicsNames)
			{
				Topic topic = this.Document.Connection.Topics[topicName];
				if (topic != null)
				{
					toTest.Add(topic);
					// Only the direct child topics are added, not deeper levels, so a class two
					// levels below the Templates topic can still be cloned.
					toTest.AddRange(topic.ChildTopics);
				}
			}
			foreach (Topic topicToTest in toTest)
			{
				if (e.FeatureClass.ParentTopic.Equals(topicToTest))
				{
					e.Allowed = false;
					break; ;
				}
			}

		}

		private void TemplateList_AfterRemove(object sender, MetaDataList<Template>.MetaTableEventArgs e)
		{

			this.UpdateMenuItems();
		}

		private void TemplateList_AfterAdd(object sender, MetaDataList<Template>.MetaTableEventArgs e)
		{

			this.UpdateMenuItems();
		}
		/// <summary>
		/// The two feature group catalog classes, compared by name ignoring case, are never allowed
		/// as perimeter feature classes.
		/// </summary>
		private void FeatureClasses_CheckingPerimeterFcAllowed(object sender, CheckingPerimterFcAllowedEventArgs e)
		{
			if (string.Equals(e.FeatureClass.Name, "TB_FEATURE_GROUP", StringComparison.InvariantCultureIgnoreCase))
			{
				e.PerimeterFeatureClassAllowed = false;
			}

			if (string.Equals(e.FeatureClass.Name, "TB_FEATURE_GROUP_FEATURE", StringComparison.InvariantCultureIgnoreCase))
			{
				e.PerimeterFeatureClassAllowed = false;
			}
		}

		#endregion

		#region EventHandling

		#region Desktop Events
		/// <summary>
		/// Puts the separator at the top of the desktop submenu once; the Contains test stops
		/// repeated menu setups from adding it again. The template entries are later inserted above
		/// it.
		/// </summary>
		private void miTemplates_DesktopItemInitialized()
		{
			if (miTemplates.Desktop != null)
			{
				if (!miTemplates.Desktop.ToolStripMenuItem.DropDownItems.Contains(this.miDesktopSeperator))
				{
					miTemplates.Desktop.ToolStripMenuItem.DropDownItems.Insert(0, this.miDesktopSeperator);
				}
			}

			this.UpdateMenuItems();

			// Each call adds another TreeItemClick subscription, and the handler is never removed
			// here.
			this.Document.TreeItemClick += Document_TreeItemClick;
		}

		private void Document_TreeItemClick(object sender, EventArgs e)
		{
			SetTemplatesVisibleForSelectedTreeNode();
		}


		private void miManage_Click(object sender, MenuItemClickEventArgs e)
		{


			// When the model is invalid or read-only, the check runs again only to show the reason
			// to the user, including the read-only notice; no form opens.
			if ((!this.datamodelValid) || (this.dataModelReadOnly))
			{
				bool isReadOnly;
				DocumentPlugIn.CheckDataModel(Document.Connection, true, true, out isReadOnly, ShowDataModelReadOnly, ShowDataModelError);
			}
			else
			{

		// waits for the web forms, which 064 keeps out (see the csproj)
#if TEMPLATE_WEB_FORMS
				if (ProductInfo.CurrentlyRunning == Product.Web)
				{
					// Only one web manage form is kept. An open one is closed with its Closed
					// handler detached first, so the handler does not clear the field while it is
					// being replaced.
					if (webTemplateManageForm != null)
					{
						if (webTemplateManageForm.Visible)
						{
							webTemplateManageForm.Closed -= webTemplateManageForm_Closed;
							webTemplateManageForm.Close();
						}

						if (!webTemplateManageForm.IsDisposed)
							webTemplateManageForm.Dispose();
						webTemplateManageForm = null;
					}

					webTemplateManageForm = new TemplateFormManageWeb(Document, this.FeatureGroupAvailable);
					webTemplateManageForm.Closed += webTemplateManageForm_Closed;
					webTemplateManageForm.Show();

				}
				else
#endif
				{
					Application.Desktop.Activate();
					using (TemplateManagementForm frm = new TemplateManagementForm(Document))
					{
						frm.ShowDialog(TemplateManagementForm.StartupOption.None);
					}

					// The modal form may have added or removed templates, so the menu entries are
					// rebuilt after it closes.
					UpdateMenuItems();
				}
			}
		}

		private void TemplateImportClick(object sender, MenuItemClickEventArgs e)
		{
			this.InitiateTemplateImport();
		}

		/// <remarks>
		/// args param is not used as the action is done on the selected featureclass
		/// </remarks>
		private void TemplateImportCommand(params object[] args)
		{
			this.InitiateTemplateImport();
		}

		private void TemplateExportClick(object sender, MenuItemClickEventArgs e)
		{
			InitiateTemplateExport();

		}
		/// <remarks>
		/// args param is not used as the action is done on the selected featureclass
		/// </remarks>
		private void TemplateExportCommand(params object[] args)
		{
			InitiateTemplateExport();
		}

		/// <summary>
		/// Opens the management form for export. When a feature class is selected, the templates
		/// linked to it through template explorers are pre-checked once the dialog is initialized.
		/// Export needs only a valid model, not a writable one.
		/// </summary>
		private void InitiateTemplateExport()
		{
			if ((!this.datamodelValid))
			{
				bool isReadOnly;
				DocumentPlugIn.CheckDataModel(Document.Connection, true, false, out isReadOnly, ShowDataModelReadOnly, ShowDataModelError);
				return;
			}
			else
				using (TemplateManagementForm managementForm = new TemplateManagementForm(Document))
				{
					FeatureClass selectedFeatureClass = this.Document.SelectedTreeItem as FeatureClass;
					if (selectedFeatureClass != null)
					{
						managementForm.DialogInitialized += (senderForm, eventArgs) =>
							{
								TemplateTreeController treeController = managementForm.TemplateTreeController;
								// A set is used because several explorer rows can point to the
								// same template; each template is checked only once.
								Autodesk.Map.IM.Collections.Generic.HashSet<long> templateIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
								foreach (TemplateExplorer exporientation in this.Document.Connection.TemplateExplorers[selectedFeatureClass.ID])
								{
									templateIds.Put(exporientation.TemplateId);
								}
								ICollection<Template> templatesToExport = new List<Template>();
								TemplateList templates = this.Document.Connection.Templates;
								foreach (long templateId in templateIds)
								{
									Template templateToExport = templates[templateId];
									// An explorer row can refer to a template that is not in the
									// loaded list; such ids are skipped.
									if ((templateToExport != null))
									{
										templatesToExport.Add(templateToExport);
									}
								}
								treeController.CheckedTemplates = templatesToExport;
								treeController.ExpandParentsOfSelected();
							};
					}

					Application.Desktop.Activate();
					managementForm.ShowDialog();
				}
			UpdateMenuItems();
		}

		/// <summary>
		/// Import writes templates, so it also refuses a read-only model and, in that case, shows
		/// the read-only notice.
		/// </summary>
		private void InitiateTemplateImport()
		{
			if ((!this.datamodelValid) || dataModelReadOnly)
			{
				bool isReadOnly;
				DocumentPlugIn.CheckDataModel(Document.Connection, true, true, out isReadOnly, ShowDataModelReadOnly, ShowDataModelError);
				return;
			}
			else
				using (TemplateManagementForm frm = new TemplateManagementForm(Document))
				{
					Application.Desktop.Activate();
					frm.ShowDialog(TemplateManagementForm.StartupOption.RunImport);
				}
			UpdateMenuItems();
		}

#if TEMPLATE_WEB_FORMS
		/// <summary>
		/// Fires after the template toolbar window has been closed
		/// </summary>
		private void webTemplateManageForm_Closed(object sender, EventArgs e)
		{
			if (webTemplateManageForm != null)
			{
				webTemplateManageForm.Dispose();
				webTemplateManageForm = null;
			}
		}
#endif

		private void miCreate_Click(object sender, MenuItemClickEventArgs e)
		{

			// Only errors are shown here, not the read-only notice, even when creation is refused
			// because the model is read-only.
			if ((!this.datamodelValid) || dataModelReadOnly)
			{
				bool isReadOnly;
				DocumentPlugIn.CheckDataModel(Document.Connection, true, false, out isReadOnly, ShowDataModelReadOnly, ShowDataModelError);
			}
			else
				if (ProductInfo.CurrentlyRunning == Product.Web)
				{
					// In the web product creation runs as a map interaction, so the map prompts in
					// CreateNewTemplate happen inside that interaction.
					Application.Interaction(InteractionCreateNewTemplate);
				}
				else
				{
					CreateNewTemplate();
				}
		}

		private void InteractionCreateNewTemplate(object sender, InteractionEventArgs e)
		{
			CreateNewTemplate();
		}

		/// <summary>
		/// Creates a template when one menu item is clicked
		/// </summary>
		private void templateMenuItem_Click_Desktop(object sender, System.EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			long templateID;
			if ((item != null) &&
				(menuEntryToTemplateId.TryGetValue(item, out templateID)))
			{
				Template template = Document.Connection.Templates[templateID];

				if (template != null)
				{
					CreateInstance(template);
				}
			}
		}

		private void miTemplateFormWeb_Click(object sender, MenuItemClickEventArgs e)
		{
			FeatureClass fc = this.Document.SelectedTreeItem as FeatureClass;
			if (fc != null)
			{
				SelectTemplateFormWeb form = new SelectTemplateFormWeb(this.Document, fc);
				form.Confirmed += selectTemplateForm_Confirmed;

				form.Show();
			}
		}

		private void selectTemplateForm_Confirmed(object sender, ConfirmedEventArgs e)
		{
			if (e.Result == DialogResult.OK)
			{
				SelectTemplateFormWeb selectTemplateForm = (SelectTemplateFormWeb)sender;
				Template template = selectTemplateForm.Template;
				if (template != null)
				{
					Application.Interaction(InteractionInstanciateTemplate, template);
				}
			}
		}

		private void InteractionInstanciateTemplate(object sender, InteractionEventArgs e)
		{
			Template template = (Template)e.Data;

			CreateInstance(template);
		}

		public event EventHandler<FeaturesForTemplateEventArgs> GetFeaturesForTemplate;

		/// <summary>
		/// Adds the utility features for the given features to the collection, then lets
		/// subscribers add more or read fidsToIgnore. Both edit the collection that was passed in,
		/// so subscribers see the utility features.
		/// </summary>
		internal void OnGetFeaturesForTemplate(ICollection<Feature> features, ICollection<long> fidsToIgnore)
		{
			foreach (Feature utilityFeature in UtilityDocumentPlugIn.GetUtilityFeaturesForTemplate(Document, features, fidsToIgnore))
			{
				features.Add(utilityFeature);
			}
			if (GetFeaturesForTemplate != null)
			{
				FeaturesForTemplateEventArgs e = new FeaturesForTemplateEventArgs(features, fidsToIgnore);
				GetFeaturesForTemplate(this, e);
			}
		}

		public event EventHandler<CreateTemplateEventArgs> TemplateCreating;

		internal void OnTemplateCreating(ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations)
		{
			if (TemplateCreating != null)
			{
				CreateTemplateEventArgs e = new CreateTemplateEventArgs(templateFeatures, templateRelations);
				TemplateCreating(this, e);
			}
		}

		public event EventHandler<TemplateInstantiationEventArgs> TemplateInstantiating;

		/// <summary>
		/// The utility handling runs before subscribers in every one of these notifications. Failed
		/// instantiation calls the same completion step as success, so what TemplateInstantiating
		/// started is always closed.
		/// </summary>
		internal void OnTemplateInstantiating(TemplateInstantiationEventArgs args)
		{
			UtilityDocumentPlugIn.TemplateInstantiating(Document, args.NewInstances.Values);
			if (TemplateInstantiating != null)
			{
				this.TemplateInstantiating(this, args);
			}
		}

		public event EventHandler<TemplateInstantiationEventArgs> TemplateInstantiated;

		internal void OnTemplateInstantiated(TemplateInstantiationEventArgs args)
		{
			UtilityDocumentPlugIn.TemplateInstantingDone(Document, args.NewInstances.Values);
			if (TemplateInstantiated != null)
			{
				this.TemplateInstantiated(this, args);
			}
		}

		public event EventHandler<TemplateInstantiationEventArgs> TemplateInstantiationFailed;

		internal void OnTemplateInstantiationFailed(TemplateInstantiationEventArgs args)
		{
			UtilityDocumentPlugIn.TemplateInstantingDone(Document, args.NewInstances.Values);
			if (TemplateInstantiationFailed != null)
			{
				this.TemplateInstantiationFailed(this, args);
			}
		}


		public event EventHandler<TemplateInstanceModificationEventArgs> TemplateInstanceModifying;

		internal void OnTemplateInstanceModifying(TemplateInstanceModificationEventArgs args)
		{
			UtilityDocumentPlugIn.TemplateInstanceModifying(Document, args.Features);
			if (TemplateInstanceModifying != null)
			{
				this.TemplateInstanceModifying(this, args);
			}
		}

		public event EventHandler<TemplateInstanceModificationEventArgs> TemplateInstanceModified;

		internal void OnTemplateInstanceModified(TemplateInstanceModificationEventArgs args)
		{
			UtilityDocumentPlugIn.TemplateInstanceModified(Document, args.Features);
			if (TemplateInstanceModified != null)
			{
				this.TemplateInstanceModified(this, args);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Rebuilds the per-template desktop entries from scratch: old entries are removed and both
		/// maps cleared before new ones are added, so an entry and its id stay one-to-one. The web
		/// product keeps no such entries.
		/// </summary>
		public void UpdateMenuItems()
		{
			if (ProductInfo.CurrentlyRunning == Product.Web)
				return;

			if (miTemplates.Desktop != null)
			{
				foreach (ToolStripItem item in templateIdToMenuEntry.Values)
				{
					miTemplates.Desktop.ToolStripMenuItem.DropDownItems.Remove(item);
				}
				templateIdToMenuEntry.Clear();
				menuEntryToTemplateId.Clear();

				//Create menu entries for templates if Template module is in use with Topobase Client and user has SELECT privilege for Template table
				if (ProductInfo.CurrentlyRunning == Product.Client)
				{
					List<ToolStripItem> menuItems = new List<ToolStripItem>();
					string message;

					// Entries are listed when the model is valid, or when it is not but the user
					// can still select from the template table.
					if ((this.datamodelValid) || Document.Connection.Templates.IsSelectOperationAllowed(out message))
					{
						foreach (Template template in Document.Connection.Templates)
						{
							// Templates without a saved id get no entry, because the maps are
							// keyed by id.
							if (template.ID.HasValue)
							{
								ToolStripItem item = new ToolStripMenuItem();
								item.Text = template.Name;
								this.menuEntryToTemplateId.Add(item, template.ID.Value);
								this.templateIdToMenuEntry.Add(template.ID.Value, item);
								item.Click += templateMenuItem_Click_Desktop;
								// Entries stay visible but disabled for a read-only model, since
								// using one inserts data.
								item.Enabled = !dataModelReadOnly;
								menuItems.Add(item);
							}
						}
					}

					if (menuItems.Count > 0)
					{
						menuItems.Sort(new FormsMenuItemComparer());
						// The list is sorted, then inserted at index 0 from last to first, so it
						// ends up in sorted order at the top, above the separator. For sorted A,
						// B, C, inserting C, then B, then A gives A, B, C.
						for (int i = menuItems.Count - 1; i >= 0; i--)
						{
							miTemplates.Desktop.ToolStripMenuItem.DropDownItems.Insert(0, menuItems[i]);
						}
					}
				}
				SetTemplatesVisibleForSelectedTreeNode();
			}

		}

		/// <summary>
		/// Places copies of a template. After checking the model, job and privileges for every
		/// feature class in the template, it asks for a point and an orientation and inserts an
		/// instance, repeating until the user cancels. Each placed instance is returned; on any
		/// refusal the list returned so far is returned and nothing more is inserted.
		/// </summary>
		public ICollection<TemplateInstance> CreateInstance(Template template)
		{
			if (template == null)
				throw new ArgumentNullException("template");

			List<TemplateInstance> result = new List<TemplateInstance>();

			string checkResult = null;

			try
			{
				// Only templates with feature tracking need the feature group tables to be valid
				// and writable.
				if (template.EnableFeatureTracking)
				{
					/* IA_TMPL_16 */
					bool readOnly;
					if ((!this.datamodelValid) || dataModelReadOnly)
					{
						DocumentPlugIn.CheckDataModel(Document.Connection, true, true, out readOnly, ShowDataModelReadOnly, ShowDataModelError);
						return result;
					}
				}


				//add missing loads

				template.Features.LoadLazyValues();
				string featureClassName;
				// With feature tracking, both feature group catalog classes must be modifiable in
				// the selected job; featureClassName names the first one that is not.
				if (template.EnableFeatureTracking && !this.GetFeatureGroupModifiableInSelectedJob(out featureClassName))
				{
					Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ErrorFeatureClassNotModifiableInJob, featureClassName));
					return result;
				}
				foreach (TemplateFeature templateFeature in template.Features)
				{
					FeatureClass fc = Document.Connection.FeatureClasses[templateFeature.FeatureClassID];
					if (fc == null)
					{
						Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.FeatureClassNotFound, templateFeature.FeatureClassID));
						return result;
					}
					Autodesk.Map.IM.Data.Provider.PrivilegeType[] privileges =
						new Autodesk.Map.IM.Data.Provider.PrivilegeType[]{                
                                Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, 
                                Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert };
					if (!fc.IsDatabaseOperationAllowed(privileges, out checkResult))
					{
						Application.MessageBox(checkResult);
						return result;
					}

					if (!fc.ModifiableInSelectedJob)
					{
						Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.ErrorFeatureClassNotModifiableInJob, fc.Caption));
						return result;
					}

					// Every feature class must match the feature group list in job enablement.
					// The check is skipped when FeatureGroupList is null, which happens when the
					// model is invalid.
					if (this.FeatureGroupList != null && fc.IsJobEnabled != this.FeatureGroupList.IsJobEnabled)
					{
						string message = fc.IsJobEnabled ? Resources.ErrorCreateInstanceFcJobEnabled : Resources.ErrorCreateInstanceFcJobDisabled;
						Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture, message, fc.Caption));
						return result;
					}
				}

				if (!Document.Map.IsConnected(true))
					return result;

				MapPromptStatus status = default(MapPromptStatus);
				bool placed = true;
				// placed is set to false after a successful insert, which asks for another point;
				// a cancelled prompt, a missing point, a refused orientation or a handled insert
				// error leaves it true and ends the loop.
				do
				{
					placed = true;
					Point pt;
					if (ProductInfo.CurrentlyRunning != Product.Web)
						pt = Document.Map.GetPoint(Resources.SelectRefPoint, out status);
					else
					{
						//must use the following, but have messagebox and no snapping
						pt = Document.Map.GetPoint(Resources.SelectRefPoint);
						status = MapPromptStatus.OK;
					}

					double azimuth;
					if ((status == MapPromptStatus.OK) &&
						 (pt != null) &&
						 (Document.Map.GetOrientation(Resources.SelectRefPoint, pt, out azimuth)))
					{
						// The azimuth in degrees is turned into a mathematical angle in radians,
						// using a quarter turn (0.5 * pi) as the reference.
						double cartesianRad = Conversion.FromAzimuth(azimuth, MeasuringUnit.DegreeClockwise, 0.5 * Math.PI);
						MathOrientation orientation = new MathOrientation(cartesianRad, false);

						TemplateInstance instance = new TemplateInstance(Document.Connection, Document.Map, template.ID.Value);
						try
						{
							instance.Insert(pt, orientation);
							result.Add(instance);
							placed = false;
						}
						catch (System.Exception ex)
						{
							// An insert error that HandleException reports as handled only ends
							// the loop; anything else is rethrown and leaves the method.
							if (!ex.HandleException(Document, null)) throw;
						}
					}

				} while (!placed);
			}
			catch (InvalidTemplateException ex)
			{
				Application.MessageBox(
					String.Format(System.Globalization.CultureInfo.CurrentCulture, 
                    Resources.InstantiateTemplateFailed, ex.Message));
			}
			catch (UniqueConstraintViolatedException ex)
			{
				Application.MessageBox(
					String.Format(System.Globalization.CultureInfo.CurrentCulture,
					Resources.ErrorConstraintViolated, ex.Message));
			}
			return result;
		}

		public Autodesk.Map.IM.Templates.Data.FeatureGroupList FeatureGroupList
		{
			get
			{
				return featureGroupList;
			}
		}

		public bool FeatureGroupAvailable
		{
			get
			{
				return datamodelValid;
			}
		}

		[DelegationMethod]
		public bool FeatureGroupModifiableInSelectedJob
		{
			get
			{
				string featureClassName;
				return this.GetFeatureGroupModifiableInSelectedJob(out featureClassName);
			}
		}

		[DelegationMethod]
		public bool GetFeatureGroupModifiableInSelectedJob(out string featureClassName)
		{
			return GetFeatureGroupModifiableInSelectedJob(Document.Connection, out featureClassName);
		}

		public Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules TopologyRules
		{
			get
			{
				return GetTopologyRules(Document.Connection);
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Starts creating a template from the current map selection. It needs a selected feature
		/// class, a connected map, a non-empty selection that contains that class and has uniform
		/// job enablement, and then a reference point and orientation. Any missing step ends it
		/// without a message.
		/// </summary>
		private void CreateNewTemplate()
		{

			FeatureClass fc = this.Document.SelectedTreeItem as FeatureClass;
			if (fc == null)
				return;

			if (!Document.Map.IsConnected(true))
				return;

			FeatureList selectedFeatures = this.Document.Map.GetFeatures();
			if (selectedFeatures == null || selectedFeatures.Count == 0)
				return;

			ICollection<TemplateFeatureInformation> templateFeatures = TemplateAdministration.GetFeaturesForTemplate(Document.Connection, selectedFeatures, false, true);

			if (!CheckFeaturesValidForTemplate(fc, templateFeatures))
				return;

			Point pt;
			MapPromptStatus status = default(MapPromptStatus);
			if (ProductInfo.CurrentlyRunning != Product.Web)
				pt = Document.Map.GetPoint(Resources.SelectRefPoint, out status);
			else
			{
				//must use the following, but have messagebox and no snapping
				pt = Document.Map.GetPoint(Resources.SelectRefPoint);
				status = MapPromptStatus.OK;
			}

			if ((status != MapPromptStatus.OK) ||
				 (pt == null))

				return;

			double azimuth;
			if (!Document.Map.GetOrientation(Resources.SelectRefPoint, pt, out azimuth))
				return;

			double cartesianRad = Conversion.FromAzimuth(azimuth, MeasuringUnit.DegreeClockwise, 0.5 * Math.PI);
			MathOrientation orientation = new MathOrientation(cartesianRad, false);

			if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				using (TemplateManagementForm managementForm = new TemplateManagementForm(Document))
				{
					managementForm.DialogInitialized += (senderForm, eventArgs) =>
						{
							// Loading is deferred until the dialog is initialized, because the
							// form has to exist first; pt and orientation are captured by the
							// lambda.
							managementForm.LoadCreateTemplateInfo(pt, orientation, fc, selectedFeatures, templateFeatures);
						};
					Application.Desktop.Activate();
					managementForm.ShowDialog(TemplateManagementForm.StartupOption.None);
				}
				UpdateMenuItems();
			}
			else
			{
		// waits for the web forms, which 064 keeps out (see the csproj)
#if TEMPLATE_WEB_FORMS
				// Only one web create form is kept; its handlers are detached before Close so the
				// old form cannot confirm or clear the field.
				if (webTemplateCreateFrom != null)
				{
					if (webTemplateCreateFrom.Visible)
					{
						webTemplateCreateFrom.Closed -= webTemplateCreateFrom_Closed;
						webTemplateCreateFrom.Confirmed -= createTemplateForm_Confirmed;
						webTemplateCreateFrom.Close();
					}

					if (!webTemplateCreateFrom.IsDisposed)
						webTemplateCreateFrom.Dispose();
					webTemplateCreateFrom = null;
				}

				webTemplateCreateFrom = new TemplateFormCreateWeb(Document, fc, selectedFeatures, templateFeatures, pt, orientation);
				webTemplateCreateFrom.Confirmed += createTemplateForm_Confirmed;
				webTemplateCreateFrom.Closed += webTemplateCreateFrom_Closed;

				webTemplateCreateFrom.Show();
#endif
			}
		}

#if TEMPLATE_WEB_FORMS
		/// <summary>
		/// Fires after the template create toolbar window has been closed
		/// </summary>
		private void webTemplateCreateFrom_Closed(object sender, EventArgs e)
		{
			if (webTemplateCreateFrom != null)
			{
				webTemplateCreateFrom.Dispose();
				webTemplateCreateFrom = null;
			}
		}

		private void createTemplateForm_Confirmed(object sender, ConfirmedEventArgs e)
		{
			TemplateFormCreateWeb form = sender as TemplateFormCreateWeb;
			if (form != null)
			{
				if (e.Result == DialogResult.OK)
				{
					CreateTemplateInDB(Document.Connection, form.TemplateName,
						form.TemplateFeatures, form.TemplateRelations,
						form.OriginPoint, form.OriginOrientaion, form.TemplateFeatureTrackingEnabled, form.AccessEnabledFeatureClasses);
				}
			}
		}
#endif

		/// <summary>
		/// Saves the template, then links it to each access feature class with one explorer row per
		/// class. template.ID must already be set when CreateTemplate returns, or .Value throws.
		/// </summary>
		internal static Autodesk.Map.IM.Data.Doc.Templates.Template CreateTemplateInDB(TBConnection tbConnection, string templateName, ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations, Point point, MathOrientation orientation, bool featureTrackingenabled, ICollection<FeatureClass> accessFeatureClasses)
		{
			Template template = TemplateAdministration.CreateTemplate(tbConnection.Templates, point, orientation, templateName, templateFeatures, templateRelations, featureTrackingenabled);

			foreach (FeatureClass fc in accessFeatureClasses)
			{
				TemplateExplorer templateExplorer = new TemplateExplorer(fc.ID, template.ID.Value);
				tbConnection.TemplateExplorers.Add(templateExplorer);
			}
			return template;
		}

		/// <summary>
		/// Checks if a FeatureClass is part of Template.
		/// </summary>
		/// <returns>True if the feature class is part of the Template</returns>
		private bool CheckFeaturesValidForTemplate(FeatureClass fc, ICollection<TemplateFeatureInformation> templateFeatures)
		{
			bool fcInGroup = false;

			foreach (TemplateFeatureInformation templateFeatureInformation in templateFeatures)
			{
				if (templateFeatureInformation.Feature.FeatureClass.IsJobEnabled != this.FeatureGroupList.IsJobEnabled)
				{
					Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture,
						this.FeatureGroupList.IsJobEnabled ?
						Resources.FeatureClassJobDisabled : Resources.FeatureClassJobEnabled,
						templateFeatureInformation.Feature.FeatureClass.Caption), ProductInfo.CurrentProductName);
					return false;
				}

				if (templateFeatureInformation.Feature.FeatureClass == fc)
				{
					fcInGroup = true;
				}
			}
			if (!fcInGroup)
			{
				Application.MessageBox(String.Format(System.Globalization.CultureInfo.CurrentCulture,
					Resources.FeatureNotInFc, fc.Caption), ProductInfo.CurrentProductName);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Hides every template entry, then shows only those linked to the selected feature class
		/// through explorers. The separator is shown only when at least one entry is visible.
		/// Create is enabled by select and insert rights, checked on both the attribute and
		/// geometry classes when the selection is an attribute table.
		/// </summary>
		private void SetTemplatesVisibleForSelectedTreeNode()
		{
			foreach (var templateItem in templateIdToMenuEntry.Values)
			{
				templateItem.Visible = false;
			}
			FeatureClass selectedFeatureClass = this.Document.SelectedTreeItem as FeatureClass;
			if (selectedFeatureClass != null)
			{
				bool setSeparatorVisible = false;
				string message;
				if ((this.datamodelValid) || Document.Connection.TemplateExplorers.IsSelectOperationAllowed(out message))
				{
					foreach (TemplateExplorer templateExplorer in Document.Connection.TemplateExplorers[selectedFeatureClass.ID])
					{
						Template template = Document.Connection.Templates[templateExplorer.TemplateId];
						if (template != null)
						{
							if (template.ID.HasValue)
							{
								ToolStripItem templateItem;
								if (this.templateIdToMenuEntry.TryGetValue(template.ID.Value, out templateItem))
								{
									templateItem.Visible = true;
									setSeparatorVisible = true;
								}
							}
						}
					}
				}
				this.miDesktopSeperator.Visible = setSeparatorVisible; //so separator will not be showing up even when there is no template available for this feature class


				if (!selectedFeatureClass.IsAttributeTable)
				{
					miCreate.Enabled = selectedFeatureClass.IsDatabaseOperationAllowed(
						new Autodesk.Map.IM.Data.Provider.PrivilegeType[]{
						Autodesk.Map.IM.Data.Provider.PrivilegeType.Select,
						Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert});
				}
				else
				{
					UtilityFeatureClass utilityFc = UtilityFeatureClassFactory.GetInstance(selectedFeatureClass);
					// An attribute table that is not a utility feature class cannot be used as a
					// source, so create is disabled.
					if (utilityFc != null)
					{
						miCreate.Enabled =
							utilityFc.AttrFeatureClass.IsDatabaseOperationAllowed(
							new Autodesk.Map.IM.Data.Provider.PrivilegeType[]{
                            Autodesk.Map.IM.Data.Provider.PrivilegeType.Select,
                            Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert}) &&
							utilityFc.GeomFeatureClass.IsDatabaseOperationAllowed(
							new Autodesk.Map.IM.Data.Provider.PrivilegeType[]{
                            Autodesk.Map.IM.Data.Provider.PrivilegeType.Select,
                            Autodesk.Map.IM.Data.Provider.PrivilegeType.Insert});
					}
					else
						miCreate.Enabled = false;
				}
			}
		}

		#region Methods that don't need to use connection merger

		/// <summary>
		/// Both feature group catalog classes must be modifiable in the job; featureClassName gets
		/// the name of the first that is not. When either class is missing, the result is true with
		/// an empty name.
		/// </summary>
		public static bool GetFeatureGroupModifiableInSelectedJob(TBConnection connection, out string featureClassName)
		{
			featureClassName = string.Empty;

			FeatureClass featureGroupCatalogFc = connection.FeatureClasses["TB_FEATURE_GROUP"];
			FeatureClass featureGroupFeatureCatalogFc = connection.FeatureClasses["TB_FEATURE_GROUP_FEATURE"];
			if (featureGroupCatalogFc != null && featureGroupFeatureCatalogFc != null)
			{
				if (!featureGroupCatalogFc.ModifiableInSelectedJob)
				{
					featureClassName = featureGroupCatalogFc.Name;
					return false;
				}
				if (!featureGroupFeatureCatalogFc.ModifiableInSelectedJob)
				{
					featureClassName = featureGroupFeatureCatalogFc.Name;
					return false;
				}
			}

			return true;
		}

		public static Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules GetTopologyRules(TBConnection connection)
		{
			return Autodesk.Map.IM.FeatureRules.Extensions.GetFeatureRulePlugIn<Autodesk.Map.IM.LogicalTopology.FeatureRules.LogicalTopologyRules>(connection);
		}

		public static TemplateRules GetTemplateRules(TBConnection connection)
		{
			return Autodesk.Map.IM.FeatureRules.Extensions.GetFeatureRulePlugIn<TemplateRules>(connection);
		}


		#endregion

		#endregion
	}
}
