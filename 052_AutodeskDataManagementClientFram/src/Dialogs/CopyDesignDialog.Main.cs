using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using DevExpress.XtraBars;
using VaultHelpIds = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.HelpIds;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DMGRCLIENT = Autodesk.DataManagement.Client.Framework.Forms;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	// The dialog's main part (the Designer holds only InitializeComponent): its start from
	// Library.CopyDesign, the rule-set selection kept in the preferences, and the handlers the
	// Designer wires, worked on the four docked views and 036's copy-design model.
	internal partial class CopyDesignDialog : ThemedXtraForm
	{
		private const string PreferencesCategory = "CopyDesignDialog";
		private const string SelectedRuleSetProp = "SelectedRuleSet";

		private readonly CopyDesignSettings m_settings;
		private readonly ChildOptions m_childOptions = new ChildOptions();
		private readonly List<RuleSet> m_ruleSets = new List<RuleSet>();
		private RuleSet m_selectedRulesetActual;
		private RuleSet m_selectedRulesetPersist;

		/// <summary>The numbering schemes the naming view offers: the vault's and the dialog's None scheme.</summary>
		private SelectedNumberingSchemesModel m_namingModel;

		/// <summary>The references selected in any view, shared by the four views and the toolbar.</summary>
		private readonly ObservableProperty<IEnumerable<ReferenceEntity>> m_selectedReferences = new ObservableProperty<IEnumerable<ReferenceEntity>>();

		/// <summary>The toolbar and menu items that run a standard context-menu item, by that item's id.</summary>
		private readonly Dictionary<BarItem, string> m_menuItemIds = new Dictionary<BarItem, string>();

		public CopyDesignDialog(CopyDesignSettings settings, List<IEntity> entities, bool showInTaskBar)
		{
			InitializeComponent();
			ShowInTaskbar = showInTaskBar;
			m_menuItemIds.Add(m_copyBarButtonItem, CopyDesignContextMenus.MenuItemIds.Copy);
			m_menuItemIds.Add(m_copyBranchBarButtonItem, CopyDesignContextMenus.MenuItemIds.CopyBranch);
			m_menuItemIds.Add(m_reuseBarButtonItem, CopyDesignContextMenus.MenuItemIds.Reuse);
			m_menuItemIds.Add(m_reuseBranchBarButtonItem, CopyDesignContextMenus.MenuItemIds.ReuseBranch);
			m_menuItemIds.Add(m_excludeBarCheckItem, CopyDesignContextMenus.MenuItemIds.Exclude);
			m_menuItemIds.Add(m_detachBarButtonItem, CopyDesignContextMenus.MenuItemIds.Remove);
			copyDesignFolderViewControl.SetSelectedReferencesModel(m_selectedReferences);
			copyDesignWhereUsedControl1.SetSelectedReferencesModel(m_selectedReferences);
			copyDesignActionsControl1.SetSelectedReferencesModel(m_selectedReferences);
			copyDesignNamingControl1.SetSelectedReferencesModel(m_selectedReferences);
			copyDesignFolderViewControl.SetBarController(m_barAndDockingController);
			copyDesignWhereUsedControl1.SetBarController(m_barAndDockingController);
			copyDesignActionsControl1.SetBarController(m_barAndDockingController);
			copyDesignNamingControl1.SetBarController(m_barAndDockingController);
			m_settings = settings;
			if (settings != null && settings.DialogCaption != null)
			{
				Text = settings.DialogCaption;
			}
			IsHistoricalMode = settings != null && settings.RevisionSettings != null;
			if (settings != null && settings.VaultConnection != null)
			{
				// The model asks the server for its configuration: without a licence the server
				// refuses and the dialog is not made.
				m_copyDesignModel = new CopyDesignModel(settings.VaultConnection, CreateGatheringOptions(settings.RevisionSettings));
				var noneScheme = new NoneNumberingScheme(settings.VaultConnection.ConfigurationManager.GetEntityClass("FILE"));
				m_namingModel = new SelectedNumberingSchemesModel(settings.VaultConnection, settings.OptionsExtensibility.SupportedEntityClassIds,
					VaultHelpIds.CopyDesignDialog, settings.HelpContext, new NumberingScheme[] { noneScheme }, true, settings.PersistenceKey);
			}
			if (m_copyDesignModel != null && m_copyDesignModel.CopyAllPropertiesRuleSet != null)
			{
				m_ruleSets.Add(m_copyDesignModel.CopyAllPropertiesRuleSet);
			}
			// The rule set kept by the last dialog is selected again, else the first known one.
			string kept = DMGRCLIENT.Library.ApplicationPreferences.Get(PreferencesCategory, SelectedRuleSetProp, null);
			m_selectedRulesetPersist = m_ruleSets.FirstOrDefault(r => r.ToString() == kept) ?? m_ruleSets.FirstOrDefault();
			OnSelectedRuleSetChange(false);
			Instance = this;
			AddEntities(entities);
		}

		/// <summary>True when the dialog works on the historical versions its revision settings name.</summary>
		public bool IsHistoricalMode { get; private set; }

		/// <summary>True when the model holds entities that were added to it.</summary>
		public bool HasAddedEntity()
		{
			return m_copyDesignModel != null && !m_copyDesignModel.IsEmpty();
		}

		/// <summary>Keeps the revision settings in the dialog's settings; the dialog works on historical versions while they are set.</summary>
		public void SetRevisionSettings(CopyDesignRevisionSettings revisionSettings)
		{
			if (m_settings != null)
			{
				m_settings.RevisionSettings = revisionSettings;
			}
			IsHistoricalMode = revisionSettings != null;
		}

		/// <summary>Adds the entities to the model, which gathers their relationships.</summary>
		public void AddEntities(IEnumerable<IEntity> entities)
		{
			if (entities == null || m_copyDesignModel == null)
			{
				return;
			}
			m_copyDesignModel.AddEntities(entities.ToList(), CancellationToken.None).Commit();
		}

		private CopyDesignRelationshipGatheringOptions CreateGatheringOptions(CopyDesignRevisionSettings revisionSettings)
		{
			return new CopyDesignRelationshipGatheringOptions(revisionSettings, m_childOptions.IncludeAttachments, m_childOptions.IncludeLibraryContents);
		}

		private void SetRuleset(RuleSet ruleset)
		{
			if (ruleset == null || ruleset == m_selectedRulesetPersist)
			{
				return;
			}
			m_selectedRulesetPersist = ruleset;
			OnSelectedRuleSetChange(true);
		}

		/// <summary>Fills the rule-set box with the known rule sets and shows the selected one.</summary>
		private void UpdateRulesetMenuItems(object sender)
		{
			m_repositoryItemCBoxRuleSets.Items.Clear();
			foreach (RuleSet ruleSet in m_ruleSets)
			{
				m_repositoryItemCBoxRuleSets.Items.Add(ruleSet);
			}
			barEditItemRuleSets.EditValue = m_selectedRulesetActual;
		}

		/// <summary>Keeps the selected rule set's name for the next dialog.</summary>
		private void savePreferences()
		{
			DMGRCLIENT.Library.ApplicationPreferences.Set(PreferencesCategory, SelectedRuleSetProp, m_selectedRulesetActual?.ToString());
		}

		private void CopyDesignDialog_Load(object sender, EventArgs e)
		{
			if (m_copyDesignModel == null)
			{
				return;
			}
			copyDesignFolderViewControl.SetDataSource(m_settings, m_copyDesignModel, m_childOptions.IncludeLibraryContents);
			copyDesignWhereUsedControl1.SetDataSource(m_settings, m_copyDesignModel, m_childOptions.IncludeLibraryContents);
			copyDesignActionsControl1.SetDataSource(m_settings, m_copyDesignModel, m_childOptions.IncludeLibraryContents);
			copyDesignNamingControl1.SetNamingSchemeModel(m_settings, m_namingModel, m_copyDesignModel, m_childOptions.IncludeLibraryContents);
		}

		private void CopyDesignDialog_Shown(object sender, EventArgs e)
		{
			UpdateRulesetMenuItems(null);
		}

		private void CopyDesignDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Instance == this)
			{
				Instance = null;
			}
			savePreferences();
		}

		private void CopyDesignDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			// What a typed key does in the dialog cannot be worked out from the code.
		}

		private void CopyDesignDialog_KeyUp(object sender, KeyEventArgs e)
		{
			// What a released key does in the dialog cannot be worked out from the code.
		}

		private void m_exitBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			RecordCommand("CopyDesign.Menu.Exit");
			Close();
		}

		private void dockPanelFolders_ClosedPanel(object sender, DockPanelEventArgs e)
		{
			barCheckItemShowFolderView.Checked = false;
		}

		private void dockPanelNaming_ClosedPanel(object sender, DockPanelEventArgs e)
		{
			// The naming panel has no menu item that shows it, so nothing follows its closing.
		}

		private void barCheckItemShowFolderView_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			if (barCheckItemShowFolderView.Checked)
			{
				dockPanelFolders.Show();
			}
			else if (dockPanelFolders.Visible)
			{
				dockPanelFolders.Close();
			}
		}

		private void barMenuchildOptionChanged(object sender, ItemClickEventArgs e)
		{
			m_childOptions.IncludeAttachments = m_attachmentsBarCheckItem.Checked;
			m_childOptions.IncludeLibraryContents = m_libraryFilesBarCheckItem.Checked;
		}

		private void m_showChildrenBarSubItem_Popup(object sender, EventArgs e)
		{
			m_attachmentsBarCheckItem.Checked = m_childOptions.IncludeAttachments;
			m_libraryFilesBarCheckItem.Checked = m_childOptions.IncludeLibraryContents;
		}

		/// <summary>Fills the numbering-scheme box with the schemes selected for the naming view.</summary>
		private void m_repositoryItemCBoxNumSchemes_BeforePopup(object sender, EventArgs e)
		{
			m_repositoryItemCBoxNumSchemes.Items.Clear();
			if (m_namingModel == null)
			{
				return;
			}
			foreach (NumberingScheme scheme in m_namingModel.GetSelectedSchemesAsync().Result)
			{
				m_repositoryItemCBoxNumSchemes.Items.Add(scheme);
			}
		}

		/// <summary>Moves the copies among the selected references to the chosen numbering scheme.</summary>
		private void m_repositoryItemCBoxNumSchemes_SelectedValueChanged(object sender, EventArgs e)
		{
			var scheme = (sender as DevExpress.XtraEditors.ComboBoxEdit)?.SelectedItem as NumberingScheme;
			if (m_copyDesignModel == null || scheme == null)
			{
				return;
			}
			RecordCommand("CopyDesign.Toolbar.SelectNumberingScheme");
			List<CopyDesignEntityDefinition> copies = (m_selectedReferences.Value ?? Enumerable.Empty<ReferenceEntity>())
				.Select(r => r.Reference.Child).Where(d => d != null && d.CopyInfo != null).Distinct().ToList();
			if (copies.Count > 0)
			{
				m_copyDesignModel.SetCopiedDefinitionsNumberingScheme(copies, scheme);
			}
		}

		/// <summary>
		/// A toolbar or menu action on the selected references: the matching standard context-menu
		/// item runs when it is enabled; reuse all and reuse of libraries run on the model.
		/// </summary>
		private void menuButtonBar_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel == null)
			{
				return;
			}
			ReferenceEntity[] selection = (m_selectedReferences.Value ?? Enumerable.Empty<ReferenceEntity>()).ToArray();
			if (e.Item == m_reuseAllBarButtonItem)
			{
				m_copyDesignModel.RevertAll();
				return;
			}
			if (e.Item == m_reuseLibrariesBarButtonItem || e.Item == m_reuseLibrariesBranchBarButtonItem)
			{
				m_copyDesignModel.RevertLibraryFiles(e.Item == m_reuseLibrariesBranchBarButtonItem, selection.Select(r => r.Reference.Child).ToList());
				return;
			}
			string id;
			if (!m_menuItemIds.TryGetValue(e.Item, out id))
			{
				// Copy to, copy branch to, replace, clear action, go to folder, export and clear:
				// what these run cannot be worked out from the code (no built menu item matches).
				return;
			}
			var args = new GetContextMenuArgs(selection.FirstOrDefault(), selection, null, Point.Empty, selection.Length == 0) { MenuContents = new List<MenuItem>() };
			CopyDesignContextMenus menus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, this, m_copyDesignModel, args, false, m_childOptions.IncludeLibraryContents, null, null);
			menus.AppendStandardMenuItems(args, m_selectedReferences, true);
			MenuItem item = args.MenuContents.FirstOrDefault(m => m.ID == id);
			var state = new MenuItem.MenuItemState();
			item.OnUpdate?.Invoke(item, state);
			if (state.IsEnabled)
			{
				RecordCommand(id);
				item.OnExecute(item, state);
			}
		}

		/// <summary>Copies every definition of the model where it is used.</summary>
		private void barButtonItemCopyAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel != null)
			{
				RecordCommand("CopyDesign.Toolbar.CopyAll");
				m_copyDesignModel.CopyDefinitions(m_copyDesignModel.AllDefinitions.ToList());
			}
		}

		/// <summary>Copies the definitions of the entities that were added to the dialog, the tree's top nodes.</summary>
		private void barButtonItemCopyTopNodes_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel != null)
			{
				RecordCommand("CopyDesign.Toolbar.CopyTopNodes");
				m_copyDesignModel.CopyDefinitions(m_copyDesignModel.AllDefinitions.Where(d => m_copyDesignModel.IsAddedEntity(d.Entity)).ToList());
			}
		}

		/// <summary>Runs the copy with a progress view, then hands the result to the settings' end action.</summary>
		private void m_execCopyBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel == null)
			{
				return;
			}
			RecordCommand("CopyDesign.Toolbar.Execute");
			RecordCopiedTypes(m_copyDesignModel.AllDefinitions.Select(d => d.Entity));
			var progress = DMGRCLIENT.Library.GetProgressView(Text);
			var cancel = new CancellationTokenSource();
			Task<CopyDesignResult> copy = Task.Run(() => m_copyDesignModel.Copy(cancel.Token, progress));
			progress.ShowDialog(copy, cancel);
			m_settings?.CopyEndAction?.Invoke(copy.Result);
		}

		/// <summary>Adds the entities the settings' picker returns (by default, files picked in the select-entity dialog).</summary>
		private void m_addBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			RecordCommand("CopyDesign.Toolbar.Add");
			AddEntities(m_settings?.OptionsExtensibility.SelectEntitiesToCopy?.Invoke());
		}

		/// <summary>Opens the numbering-scheme selection on the naming view's schemes.</summary>
		private void barButtonItemNamingSchemes_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_namingModel == null)
			{
				return;
			}
			RecordCommand("CopyDesign.Toolbar.NamingSchemes");
			using (var dialog = new SelectNamingSchemesDialog(m_settings.VaultConnection, m_namingModel))
			{
				dialog.ShowDialog(this);
			}
		}

		/// <summary>Shows the dialog's help topic through the application's help provider.</summary>
		private void barButtonItemHelp_ItemClick(object sender, ItemClickEventArgs e)
		{
			showHelp();
		}

		private void showHelp()
		{
			var helpProvider = DMGRCLIENT.Library.ApplicationConfiguration.CustomHelpProvider;
			if (helpProvider != null && helpProvider.CanShowHelp(VaultHelpIds.CopyDesignDialog, m_settings?.HelpContext))
			{
				helpProvider.ShowHelp(VaultHelpIds.CopyDesignDialog, m_settings?.HelpContext);
			}
		}

		private void barCheckItemLinkDrawingsAndModel_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel != null)
			{
				m_copyDesignModel.LinkDrawingsAndModel = barCheckItemLinkDrawingsAndModel.Checked;
			}
		}

		private void barCheckItemRemoveAttachments_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel != null)
			{
				m_copyDesignModel.RemoveAttachments = barCheckItemRemoveAttachments.Checked;
			}
		}

		/// <summary>Always reuse libraries: when checked, every copied library file goes back to its original.</summary>
		private void barCheckItemReuseLibraries_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			if (m_copyDesignModel != null && barCheckItemAlwaysReuseLibraries.Checked)
			{
				m_copyDesignModel.RevertLibraryFiles(false);
			}
		}

		// The handlers below have jobs that cannot be worked out from the code: the main tree and
		// list views, help, login, export, find, the rule and scheme editors and the toolbar's
		// menu actions name no built view, window or command they run.
		private void OnCreateCustomizationForm(object sender, CreateCustomizationFormEventArgs e) { /* cannot be worked out from the code */ }
		private void BarItem_Popup(object sender, EventArgs e) { /* cannot be worked out from the code */ }
		private void barButtonItemAbout_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barButtonItemLogin_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barButtonItemLogOut_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_viewBarItem_Popup(object sender, EventArgs e) { /* cannot be worked out from the code */ }
		private void barSubItemWindows_GetItemData(object sender, EventArgs e) { /* cannot be worked out from the code */ }
		private void barSubItemWindows_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemShowTreeView_CheckedChanged(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemShowListView_CheckedChanged(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_showGridlinesBarCheckIte_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_showBandingBarButtonItem_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemDrawingView_CheckedChanged(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_AutoColSizingBarCheckItem_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_findBarButtonItem_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_findAndReplaceBarButtonItem_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_numberSchemeBarSubItem_Popup(object sender, EventArgs e) { /* cannot be worked out from the code */ }
		private void m_actionRulesBarSubItem_Popup(object sender, EventArgs e) { /* cannot be worked out from the code */ }
		private void barButtonItemActionRules_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemAutoCopyParents_CheckedChanged(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemSelectReferences_CheckedChanged(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void barCheckItemRemoveBOM_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_barButtonItemConfigurePrompts_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void m_barButtonItemManageDistrOptions_ItemClick(object sender, ItemClickEventArgs e) { /* cannot be worked out from the code */ }
		private void dockManager1_Docking(object sender, DockingEventArgs e) { /* cannot be worked out from the code */ }

		// The panels' header buttons are help buttons.
		private void dockPanelFolders_CustomButtonClick(object sender, ButtonEventArgs e) { showHelp(); }
		private void dockPanelWhereUsed_CustomButtonClick(object sender, ButtonEventArgs e) { showHelp(); }
		private void dockPanelActions_CustomButtonClick(object sender, ButtonEventArgs e) { showHelp(); }
		private void dockPanelNaming_CustomButtonClick(object sender, ButtonEventArgs e) { showHelp(); }
	}
}
