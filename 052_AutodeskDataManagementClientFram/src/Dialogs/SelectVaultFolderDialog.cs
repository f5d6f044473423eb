/*
 * Shows a tree of Vault folders for the user to pick one, can create new folders along the way,
 * and reports the results through SelectedFolder, SelectedFolderPath, NewFolders and
 * NewFolderPaths. The constructor sets up events and, when a folder cone is set, styling for
 * folders that cannot be picked. The Load handler then builds the tree configuration and model
 * from the settings and chooses the starting path, which may come from a stored preference. The
 * model calls customizeGetChildrenFunc to add FutureFolder placeholders named by the settings.
 * btnOK_Click runs the caller's handler and the cone rule before it closes with OK and may store
 * the path.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using static Autodesk.DataManagement.Client.Framework.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	partial class SelectVaultFolderDialog : ThemedXtraForm
	{
		/// <summary>
		/// The caller's settings object is changed in place: PersistenceKey may get a default,
		/// GetRowStyleHandler may be installed, and future folder names are added to it.
		/// </summary>
		private SelectVaultFolderSettings m_settings = null;
		private VaultFolderNavigationTreeModel m_model = null;
		private const string SelectVaultFolderPreferenceCategory = "SelectVaultFolder";
		private const string LastFolderPathPreference = "LastFolderPath";	

		public SelectVaultFolderDialog(SelectVaultFolderSettings settings)
		{
			InitializeComponent();
			m_settings = settings;

			new XtraCommonDialogBehaviorAdapter(this);

			m_helpButtonToolStripItem.Image = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.Help).ScaleImage();

			// The controller is created inside the components container, so Dispose releases it
			// with the form; the tree shares the same controller.
			BarManager.Controller = new DevExpress.XtraBars.BarAndDockingController(components);
			vaultTreeControl1.BarAndDockingController = BarManager.Controller;

			//Set style for unselectable folders only if folder cone has been set
			if (!string.IsNullOrEmpty(settings.FolderCone))
			{
				// This must run before the next statement, so that the handler it may install on
				// the settings is the one copied to the tree.
				SetStyleForUnselectableFolder();
			}
			vaultTreeControl1.OptionsCustomizations.GetRowStyleHandler = settings.OptionsExtensibility.GetRowStyleHandler;

			vaultTreeControl1.SelectedNodesChanged += VaultTreeControl1_SelectedNodesChanged;
			// The same handler runs when loading ends, so the New Folder button state is set for
			// the first selection and not only after the user moves.
			vaultTreeControl1.EndLoadData += VaultTreeControl1_SelectedNodesChanged;
		}

		public Folder SelectedFolder
		{
			get;
			private set;
		}

		public string SelectedFolderPath
		{
			get;
			private set;
		}

		/// <summary>
		/// This list only gets real folders, and only when future folders are off; m_newFolderPaths
		/// gets a path for every folder created.
		/// </summary>
		private List<Folder> m_newFolders = new List<Folder>();
		public IEnumerable<Folder> NewFolders 
		{
			get
			{
				return m_newFolders;
			}
		}

		private List<string> m_newFolderPaths = new List<string>();
		public IEnumerable<string> NewFolderPaths
		{
			get
			{
				return m_newFolderPaths;
			}
		}

		private void SelectVaultFolderDialog_Load(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(m_settings.PersistenceKey))
			{
				m_settings.PersistenceKey = SelectVaultFolderPreferenceCategory;
			}

			VaultTreeControl.Configuration configuration = new VaultTreeControl.Configuration(
				m_settings.VaultConnection,
				m_settings.PersistenceKey,
                null);
			configuration.AddInitialColumn(SystemPropertyDefinitions.Names.Name);

			configuration.AddInitialSortCriteria(SystemPropertyDefinitions.Names.Name, true);
			configuration.AddInitialQuickListColumn(SystemPropertyDefinitions.Names.Name);
			// The CategoryGlyph quick-list column is added only when the server configuration
			// supports revisions.
			if (m_settings.VaultConnection.ConfigurationManager.SupportsRevisions)
			{
				configuration.AddInitialQuickListColumn(SystemPropertyDefinitions.Names.CategoryGlyph);
			}
			configuration.AddPropertyExtensionProvider(new FutureFolderPropertyExtensions());

			vaultTreeControl1.OptionsBehavior.InitialLevelsToExpand = m_settings.InitialLevelsOfTreeExpansion;
			string lastSelectedPath = string.Empty;
			if (m_settings.RestoreLastFolderPath)
			{
				lastSelectedPath = GetLastSelectedPath();
			}
			// A stored path wins when it is non-empty; GetLastSelectedPath already falls back to
			// InitialSelectedFolderPath when nothing is stored.
			string initialSelectedPath = string.IsNullOrEmpty(lastSelectedPath) ? m_settings.InitialSelectedFolderPath : lastSelectedPath;
			vaultTreeControl1.OptionsBehavior.InitialSelectedPath = initialSelectedPath;

			m_model = new VaultFolderNavigationTreeModel(m_settings.VaultConnection, m_settings.ShowLinkedFolders, m_settings.RootFolders);
			// The hook is set before the model is handed to the tree, so it is in place for any
			// children the tree asks for.
			m_model.ModifyChildrenFunc = customizeGetChildrenFunc;
			vaultTreeControl1.SetDataSource(configuration, m_model);

			btnNewFolder.Visible = m_settings.AllowNewFolderCreation;

			if (!string.IsNullOrEmpty(m_settings.Caption))
			{
				this.Text = m_settings.Caption;
			}
		}

		private void VaultTreeControl1_SelectedNodesChanged(object sender, EventArgs e)
		{
			// Without a folder cone this handler never changes the button's Enabled state.
			if (string.IsNullOrEmpty(m_settings.FolderCone))
			{
				return;
			}
			var selectedFolders = vaultTreeControl1.FocusedEntity as Folder;
			// A null focus or a non-Folder entity such as a FutureFolder turns the button off.
			btnNewFolder.Enabled = selectedFolders != null ? CanSelectFolderWithinFolderCone(selectedFolders) : false;
		}

		private IEnumerable<IEntity> customizeGetChildrenFunc(IVaultTreeNodeData parent, IEnumerable<IEntity> children)
		{
			// The copy keeps the given sequence unchanged, and placeholders go after the real
			// children. Example: children A and B with future names B and C add only a
			// FutureFolder C. The HashSet compares names case-sensitively.
			List<IEntity> updatedChildren = new List<IEntity>(children);
			// A parent that is neither a Folder nor a FutureFolder gives a null path, and the
			// children are then returned unchanged.
			string parentPath = getEntityPath(parent.Entity);
			if (!string.IsNullOrEmpty(parentPath))
			{
				HashSet<string> existingNames = new HashSet<string>();
				foreach (var childEntity in children)
				{
					// Linked folders are returned from the server API as Folder objects, not LinkedFolders, so account
					// for that when constructing the set of existing names.
					if (childEntity.LinkInfo == null)
					{
						existingNames.Add(childEntity.EntityName);
					}
				}

				IEnumerable<string> futureFolderNames = m_settings.GetFutureFolderNames(parentPath);
				if (futureFolderNames != null && futureFolderNames.Any())
				{
					foreach (string folderName in futureFolderNames)
					{
						if (!existingNames.Contains(folderName))
						{
							updatedChildren.Add(new FutureFolder(parentPath, folderName));
						}
					}
				}
			}
			return updatedChildren;
		}

		/// <summary>
		/// Returns null for any other entity type, and for null.
		/// </summary>
		private string getEntityPath(IEntity entity)
		{
			Folder folder = entity as Folder;
			FutureFolder futureFolder = entity as FutureFolder;
			string path = null;
			if (folder != null)
			{
				path = folder.FullName;
			}
			else if (futureFolder != null)
			{
				path = futureFolder.FullName;
			}
			return path;
		}

		private void btnNewFolder_Click(object sender, EventArgs e)
		{
			// parent is null when a FutureFolder has focus, but parentPath still holds its path,
			// so new folders can go under future folders.
			var parent = vaultTreeControl1.FocusedEntity as Folder;
			string parentPath = getEntityPath(vaultTreeControl1.FocusedEntity);

			CreateVaultFolderSettings createFolderSettings = new CreateVaultFolderSettings(m_settings.VaultConnection, parent);
			createFolderSettings.InitialFolderName = m_settings.InitialFolderNameForNewFolders;
			createFolderSettings.HelpContext = m_settings.HelpContext;

			if (m_settings.AreFutureFoldersEnabled)
			{
				// The focused node's known children are passed so that the view model can reject
				// duplicate names.
				IEnumerable<IVaultTreeNodeData> existingChildren = vaultTreeControl1.GetKnownChildren(vaultTreeControl1.FocusedTreeNode);
				createFolderSettings.OptionsExtensibility.ViewModel = new CreateFutureFolderViewModel(
					createFolderSettings,
					existingChildren);
			}

			var newFolder = Library.CreateVaultFolder(createFolderSettings);
			if (newFolder != null)
			{
				// Example: parent "$/Projects" and name "New" give "$/Projects/New". A null
				// parentPath joins as an empty string, which gives "/New".
				string path = parentPath + '/' + newFolder.EntityName;

				IEntity newEntity = null;
				if (m_settings.AreFutureFoldersEnabled)
				{
					var newFutureFolder = new FutureFolder(parentPath, newFolder.EntityName);
					newEntity = newFutureFolder;
					// In future-folder mode the folder is only registered by name with the
					// settings, and it is not added to m_newFolders.
					m_settings.AddFutureFolders(new string[] { newFutureFolder.FullName });
				}
				else
				{
					newEntity = newFolder;
					m_newFolders.Add(newFolder);
				}
				m_newFolderPaths.Add(getEntityPath(newEntity));
				// The entity is added under the focused node before SelectPath, so the new path
				// can be found in the tree.
				m_model.AddChild(vaultTreeControl1.FocusedTreeNode, newEntity);
				vaultTreeControl1.SelectPath(path);
			}
		}

		private void vaultTreeControl1_EntityDoubleClick(object sender, EntityEventArgs e)
		{
			// Double-clicking goes through the same checks as pressing OK.
			btnOK.PerformClick();
		}

		private void vaultTreeControl_Exception(object sender, ExceptionEventArgs e)
		{
			Exception error = e.Exception;
			// Unexpected exceptions leave Handled false and are not processed here.
			if (!ExceptionParser.IsExpected(error))
			{
				return;
			}
			e.Handled = true;

			// If the form is gone or already closing, the error is marked handled but no message
			// is shown.
			if (IsDisposed || DialogResult != DialogResult.None)
			{
				return;
			}

			// Abort is set before the message is shown, so the dialog is closing with a result
			// that is neither OK nor Cancel.
			DialogResult = DialogResult.Abort;
			error.ShowError(this.Text);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Both values are set even if the selection is then refused; a FutureFolder gives a
			// null SelectedFolder but a non-null path.
			SelectedFolder = vaultTreeControl1.FocusedEntity as Folder;
			SelectedFolderPath = getEntityPath(vaultTreeControl1.FocusedEntity);

			bool selectFolder = true;

			if (m_settings.OptionsExtensibility.CanSelectFolderHandler != null)
			{
				selectFolder = m_settings.OptionsExtensibility.CanSelectFolderHandler(SelectedFolder, SelectedFolderPath);
			}

			if (!string.IsNullOrEmpty(m_settings.FolderCone))
			{
				// With a cone set, a FutureFolder or an empty focus is refused because
				// SelectedFolder is null. When refused, the dialog simply stays open.
				selectFolder = selectFolder && SelectedFolder != null && CanSelectFolderWithinFolderCone(SelectedFolder);
			}

			if (selectFolder)
			{
				if (m_settings.RestoreLastFolderPath)
				{
					ApplicationPreferences.Set(SelectVaultFolderPreferenceCategory, getLastFolderPathKey(), SelectedFolderPath);
				}
				DialogResult = DialogResult.OK;
			}
		}
		
		private string getLastFolderPathKey()
		{
			// Example: server "srv" and vault "Vault" give "srv-Vault-LastFolderPath", so each
			// server and vault pair keeps its own last path.
			return string.Format("{0}-{1}-{2}",m_settings.VaultConnection.Server,m_settings.VaultConnection.Vault,LastFolderPathPreference);
		}
		
		private void m_helpButtonToolStripItem_Click(object sender, EventArgs e)
		{
			// Without a custom help provider the help button does nothing.
			if (ApplicationConfiguration.CustomHelpProvider == null)
			{
				return;
			}

			ApplicationConfiguration.CustomHelpProvider.ShowHelp(HelpIds.SelectVaultFolderDialog, m_settings.HelpContext);
		}

		/// <summary>
		/// View model used in future-folder mode: it offers no categories, builds the folder object
		/// locally, and rejects names already used by sibling nodes or by a given name list,
		/// ignoring case. Each constructor fills one of the two sources, and a null source is
		/// skipped.
		/// </summary>
		internal class CreateFutureFolderViewModel : CreateFolderDialog.CreateFolderViewModel
		{
			IEnumerable<IVaultTreeNodeData> m_existingChildren;
			IEnumerable<string> m_existingNames;

			public CreateFutureFolderViewModel(CreateVaultFolderSettings settings, IEnumerable<IVaultTreeNodeData> existingChildren)
				: base(settings)
			{
				m_existingChildren = existingChildren;
			}

			public CreateFutureFolderViewModel(CreateVaultFolderSettings settings, IEnumerable<string> existingNames)
				: base(settings)
			{
				m_existingNames = existingNames;
			}

			public override bool SupportsCategories
			{
				get
				{
					return false;
				}
			}

			public override Folder CreateFolder(string folderName, EntityCategory category)
			{
				// Only the name is set on a new web-service Folder, which is wrapped with the
				// settings' connection.
				var folder = new Autodesk.Connectivity.WebServices.Folder();
				folder.Name = folderName;
				return new Folder(m_settings.VaultConnection, folder);
			}

			public override ValidateNameErrorCode ValidateFolderName(string folderName, out string adjustedName, out string errorMessage)
			{
				// The uniqueness check runs only when base validation passes, and it tests the
				// adjusted name. Example: an existing "Parts" and a typed "parts" give
				// NameIsNotUnique.
				var ret = base.ValidateFolderName(folderName, out adjustedName, out errorMessage);
				if (ret == ValidateNameErrorCode.None)
				{
					string newName = adjustedName;
					if (m_existingChildren != null && m_existingChildren.Any(c => c.Entity.EntityName.Equals(newName, StringComparison.InvariantCultureIgnoreCase)))
					{
						errorMessage = string.Format(Resource.FolderExistsErrorMessage, newName);
						return ValidateNameErrorCode.NameIsNotUnique;
					}
					if (m_existingNames != null && m_existingNames.Any(n => n.Equals(newName, StringComparison.InvariantCultureIgnoreCase)))
					{
						errorMessage = string.Format(Resource.FolderExistsErrorMessage, newName);
						return ValidateNameErrorCode.NameIsNotUnique;
					}
				}

				return ret;
			}
		}

		private bool CanSelectFolderWithinFolderCone(Folder fldr)
		{
			// Locked or cloaked folders are refused whether or not a cone is set.
			if (fldr.Locked || fldr.IsCloaked) //Locked and cloaked folders cannot be selected
			{
				return false;
			}
			if (!string.IsNullOrEmpty(m_settings.FolderCone) && !VaultFolderUtil.IsPathBelow(fldr.FullName,m_settings.FolderCone))
			{
				return false;
			}			
			return true;
		}

		private string GetLastSelectedPath()
		{
			// When nothing is stored, InitialSelectedFolderPath is returned. A stored path outside
			// the cone is replaced by the cone path itself.
			string lastPath = ApplicationPreferences.Get(SelectVaultFolderPreferenceCategory, getLastFolderPathKey(), m_settings.InitialSelectedFolderPath);
			if (!string.IsNullOrEmpty(m_settings.FolderCone))
			{
				if (!VaultFolderUtil.IsPathBelow(lastPath, m_settings.FolderCone))
				{
					return m_settings.FolderCone;
				}
				return lastPath;
			}
			return lastPath;
		}

		private void SetStyleForUnselectableFolder()
		{
			// A handler supplied by the caller is kept. Otherwise this closure greys out every
			// Folder that fails CanSelectFolderWithinFolderCone, and leaves other entity types
			// unstyled.
			if (m_settings.OptionsExtensibility.GetRowStyleHandler == null) //GetRowStyleHandler takes precedence over coned logic
			{
				m_settings.OptionsExtensibility.GetRowStyleHandler = (style, entity) =>
				{
					var fldr = entity as Folder;
					if (fldr != null)
					{
						if (!CanSelectFolderWithinFolderCone(fldr))
						{
							style.BackColor = ThemeState.ReadOnlyGridBackgroundColor;
							style.ForeColor = ThemeState.InactiveTextColor;
						}
					}
				};
			}
		}
	}
}
