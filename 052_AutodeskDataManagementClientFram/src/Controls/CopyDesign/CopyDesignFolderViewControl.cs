/*
 * Shows the copy-design model's definitions in a themed Vault tree, grouped under their
 * destination folders, with folder-level copy, copy-to, reuse and rename actions, drag and drop,
 * and in-place property editing. SetDataSource attaches a CopyDesignModel, and configureColumns
 * builds the column configuration and the tree model; it waits until the control is visible. The
 * nested DefinitionsInFolderViewTreeModel listens to model events and collects added and removed
 * definitions between BeginEvents and EndEvents. It applies them to an in-memory TreeViewDataSet
 * that maps folder paths, folder entities and definitions to tree nodes. While the control is
 * hidden, changes only mark the tree model dirty, and a full reload runs once it is shown again.
 * TreeViewPropertyEditorProvider sends cell edits to the model and batches them while a
 * find-and-replace-all runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.TreeModelUtilities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions;
using Autodesk.DataManagement.Client.Framework.Vault.Models;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

using ColumnSettings = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.ColumnSettings;
using DerivedEntityPropertyExtensions = Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign.DerivedEntityPropertyExtensions;
using Connection = Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection;
using Image = System.Drawing.Image;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;
using PropertyEditor = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor;
using Resource = Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource;
using Settings = Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

#endregion

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    /// <summary>
    /// Implements ICopyDesignMainViewHandler mostly by forwarding to the inner tree control, and
    /// adds copy-design behavior through the handler delegates set in the constructor.
    /// </summary>
    internal class CopyDesignFolderViewControl : DevExpress.XtraEditors.XtraUserControl, ICopyDesignMainViewHandler
    {
        /// <summary>
        /// Model whose Reset and EndEvents this control subscribes to; SetDataSource swaps or
        /// clears it.
        /// </summary>
        private CopyDesignModel m_model;
        private Settings.CopyDesignSettings m_settings;
        /// <summary>
        /// Rebuilt by every configureColumns call and null until the first one, which
        /// VisibleChanged and LoadFromModel check for.
        /// </summary>
        private DefinitionsInFolderViewTreeModel m_treeModel;
        /// <summary>
        /// Cancelled when the window handle is destroyed, and handed to every
        /// CopyDesignContextMenus instance this control creates.
        /// </summary>
        private readonly CancellationTokenSource m_ctsHandleDestroyed;
        /// <summary>
        /// Decides whether configureColumns adds the full set of initial columns, and is passed on
        /// to the standard context-menu items.
        /// </summary>
        private bool m_isMainView;

        /// <summary>
        /// Set from outside through SetSelectedReferencesModel and only forwarded to
        /// AppendStandardMenuItems.
        /// </summary>
        private ObservableProperty<IEnumerable<ReferenceEntity>> m_selectedReferencesModel;

        private IContainer components;
        private ThemedVaultTreeControl vaultTreeControl;

        public event EventHandler<GetContextMenuArgs> GetContextMenu;
        public event Action ColumnChanged;

        public ICopyDesignMainViewHandler MainView
        {
            get { return vaultTreeControl; }
        }

        public IEnumerable<IEntity> SelectedEntities 
        {
            get { return vaultTreeControl.SelectedEntities; }
        }

        /// <summary>
        /// Set when columns must be configured while the control is hidden. VisibleChanged then
        /// runs configureColumns and clears it, and reloadGrid returns early while it is set.
        /// </summary>
        private bool m_isConfigureColumnsPending;

        /// <summary>
        /// True once configureColumns has bound the tree; set back to false when SetDataSource
        /// receives a null model.
        /// </summary>
        public bool IsFullyInitialized { get; private set; }

        /// <summary>
        /// Passed to each property extension when it lists its available property definitions.
        /// </summary>
        private bool m_initialConnectionProvided;
        private bool m_includeLibraries;

        /// <summary>
        /// Recreated on every SetDataSource call and given to the column configuration as the
        /// tree's editor provider; it also receives the replace-all start and end notifications.
        /// </summary>
        private TreeViewPropertyEditorProvider m_treeViewPropertyEditorProvider;

        /// <summary>
        /// Key under which the tree's column configuration is stored; it defaults to the
        /// folders-panel key and can be set in the designer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string PersistenceKey { get; set; } = "CopyDesign-FoldersPanel";

        /// <summary>
        /// Wires the tree's multi-select, drag source, clipboard, drag-over, drop and style
        /// handlers to this control's methods. The tree stays empty until SetDataSource supplies a
        /// model and the columns are configured.
        /// </summary>
        public CopyDesignFolderViewControl()
        {
            InitializeComponent();
            m_ctsHandleDestroyed = new CancellationTokenSource();

            vaultTreeControl.OptionsBehavior.MultiSelect = true;
            vaultTreeControl.OptionsBehavior.IsDragSource = true;
            vaultTreeControl.OptionsCustomizations.CustomizeClipboardDataHandler = customizeClipboardData;
            vaultTreeControl.OptionsCustomizations.DragOverHandler = OnDragOver;
            vaultTreeControl.OptionsCustomizations.DropHandler = OnDrop;
            vaultTreeControl.OptionsCustomizations.GetRowStyleHandler = ConfigureRowStyle;
            vaultTreeControl.OptionsCustomizations.GetCellStyleHandler = ConfigureCellStyle;
            vaultTreeControl.AllowFocusColumnChanged += VaultTreeControl_AllowFocusColumnChanged;
            vaultTreeControl.SetImmediateEditorToFalse();
        }

        public void SetSelectedReferencesModel(ObservableProperty<IEnumerable<ReferenceEntity>> model)
        {
            m_selectedReferencesModel = model;
        }

        /// <summary>
        /// Stores the settings and flags on every call, even when the same model is passed again,
        /// and only then returns early for that model. A new model takes over the event
        /// subscriptions from the old one, and columns are configured now if the control is
        /// visible, or deferred through m_isConfigureColumnsPending otherwise. A null model
        /// unsubscribes, drops any pending configuration and unbinds the tree.
        /// </summary>
        public void SetDataSource(Settings.CopyDesignSettings settings, CopyDesignModel model, bool includeLibraries, bool initialConnectionProvided = false, bool mainView = true)
        {
            m_settings = settings;
            m_initialConnectionProvided = initialConnectionProvided;
            m_includeLibraries = includeLibraries;
            m_treeViewPropertyEditorProvider = new TreeViewPropertyEditorProvider(model);
            
            m_isMainView = mainView;

            if (model != null)
            {
                // Same instance: its handlers are already attached, and attaching them again would
                // make every event run them twice.
                if (m_model == model)
                {
                    return;
                }

                // Detaches from the previous model so its events no longer reach this control.
                if (m_model != null)
                {
                    m_model.Reset -= m_model_Reset;
                    m_model.EndEvents -= m_model_EndEvents;
                }

                m_model = model;
                // Column setup needs the control to be shown; otherwise the work waits for
                // VisibleChanged.
                if (Visible)
                {
                    configureColumns();
                    updateBars();
                }
                else
                {
                    m_isConfigureColumnsPending = true;
                }
                m_model.Reset += m_model_Reset;
                m_model.EndEvents += m_model_EndEvents;
            }
            else
            {
                if (m_model != null)
                {
                    m_model.Reset -= m_model_Reset;
                    m_model.EndEvents -= m_model_EndEvents;
                    m_model = null;
                }

                m_isConfigureColumnsPending = false;

                // Unbinds both the configuration and the tree model, so IsFullyInitialized goes
                // back to false with it.
                vaultTreeControl.SetDataSource(null, null);
                IsFullyInitialized = false;
            }
        }

        public void SetBarController(BarAndDockingController barAndDockingController)
        {
            vaultTreeControl.BarAndDockingController = barAndDockingController;
        }

        /// <summary>
        /// Styles a row in two passes. The first comes from the copy-design reference whose child
        /// is the row's definition, if there is one. The second applies CopyDesignPropertyUtils'
        /// model-wide rules and runs for every row, folders and headers included.
        /// </summary>
        private void ConfigureRowStyle(Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style style, IEntity entity)
        {
            var reference = GetReferenceByDefinitionEntity(entity);
            if (reference != null)
            {
                CopyDesignPropertyUtils.SetRowStyle(reference, style);
            }

            CopyDesignPropertyUtils.ConfigureRowStyle(m_model, style, entity);
        }

        /// <summary>
        /// Only the action column gets per-cell coloring from the reference; every other column
        /// keeps the row style.
        /// </summary>
        private void ConfigureCellStyle(Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.Style style, IEntity entity, PropertyDefinition propDef, object value)
        {

            if (propDef != CopyDesignPropertyUtils.ActionPropDef)
            {
                return;
            }

            var reference = GetReferenceByDefinitionEntity(entity);
            if (reference != null)
            {
                CopyDesignPropertyUtils.SetCellColor(reference, style);
            }
        }

        /// <summary>
        /// Returns the first reference in m_model.AllReferences whose Child is the row's
        /// definition. Folders, headers and definitions that no reference points to give null. The
        /// search walks all references on each call, and it runs for every row and every action
        /// cell that is styled.
        /// </summary>
        private CopyDesignReference GetReferenceByDefinitionEntity(IEntity entity)
        {
                if (entity is DefinitionEntity)
                {
                    var defEnt = entity as DefinitionEntity;
                    if (defEnt != null)
                    {
                        return m_model.AllReferences.Where(x => x.Child == defEnt.Definition)
                            .FirstOrDefault();
                    }
                }

            return null;
        }

        /// <summary>
        /// Defers while hidden by setting the pending flag; otherwise clears the flag so reloadGrid
        /// can run.
        /// </summary>
        private void updateBars()
        {
            if (!Visible)
            {
                m_isConfigureColumnsPending = true;
                return;
            }
            m_isConfigureColumnsPending = false;
            reloadGrid();
        }

        /// <summary>
        /// Starts batching on the editor provider so the edits from one replace-all are applied
        /// together in EndReplaceAll.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllStart(object sender, EventArgs e)
        {
            if (m_treeViewPropertyEditorProvider != null)
            {
                m_treeViewPropertyEditorProvider.BeginReplaceAll();
            }
        }

        /// <summary>
        /// Applies the batched replace-all edits to the model and clears the batch.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllEnd(object sender, EventArgs e)
        {
            if (m_treeViewPropertyEditorProvider != null)
            {
                m_treeViewPropertyEditorProvider.EndReplaceAll();
            }
        }
        
        /// <summary>
        /// Returns at once while column configuration is still pending; it runs on model Reset and
        /// EndEvents as well as from updateBars.
        /// </summary>
        private void reloadGrid()
        {
            if (m_isConfigureColumnsPending)
            {
                return;
            }

            var defEntities = new List<DefinitionEntity>();

            foreach (var def in m_model.AllDefinitions)
            {
                var defEntity = new DefinitionEntity(def);
                defEntities.Add(defEntity);
            }
        }

        private ColumnSettings getAndInitializeListViewColumnSetting(VaultBrowserControl.Configuration config, string propDefSystemName)
        {
            ColumnSettings colSettings = config.GetColumnSettings(propDefSystemName);
            if (colSettings != null)
            {
                colSettings.CanBeFiltered = false;
                colSettings.CanBeGrouped = false;
                colSettings.CanBeMoved = true;
            }
            return colSettings;
        }

        /// <summary>
        /// When the control is shown, any deferred column setup runs first, so the tree model
        /// exists before SetActive. SetActive then reloads the tree model if changes arrived while
        /// it was hidden, and updateBars runs once settings and model are both present.
        /// </summary>
        private void CopyDesignFolderViewControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (m_isConfigureColumnsPending)
                {
                    configureColumns();
                    m_isConfigureColumnsPending = false;
                }

                if (m_treeModel != null)
                {
                    m_treeModel.SetActive();
                }

                if (m_settings != null && m_model != null)
                {
                    updateBars();
                }
            }
        }

        /// <summary>
        /// Builds the tree's context menu. For a click on items rather than white space, a
        /// selection made only of definitions gets the shared copy-design menus; these are built
        /// for references when the clicked entity is a ReferenceEntity. Any other selection gets
        /// the folder actions. Select All is always removed, and the finished menu is passed to
        /// GetContextMenu subscribers.
        /// </summary>
        private void vaultTreeControl_GetContextMenu(object sender, GetContextMenuArgs e)
        {
            if (!e.InWhiteSpace)
            {
                // All returns true on an empty selection, so an empty selection also takes this
                // branch.
                if (e.SelectedEntities.All(selectedEnt => selectedEnt is DefinitionEntity))
                {
                    CopyDesignContextMenus contextMenus;

                    // In getCopyToMenuItem the same argument slot receives the clipboard's
                    // reference-intent flag; here it is always true.
                    if (e.ClickedEntity is ReferenceEntity)
                    {
                        contextMenus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, e, true,
                            m_includeLibraries, null,  m_ctsHandleDestroyed);
                    }
                    else
                    {
                        contextMenus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, e, m_includeLibraries, null, m_ctsHandleDestroyed);
                    }

                    contextMenus.AppendStandardMenuItems(e, m_selectedReferencesModel, m_isMainView);
                }
                else
                {
                    // Folder actions, starting a new group. Each item decides its own visibility
                    // in OnUpdate from the selection in e.
                    var additionalMenuItems = new List<MenuItem>();

                    var copyItem = new FolderCopyMenuItem(this, e, m_treeModel, m_model);
                    copyItem.BeginGroup = true;
                    additionalMenuItems.Add(copyItem);

                    var copyToItem = new FolderCopyToMenuItem(this, e, m_treeModel, m_model);
                    additionalMenuItems.Add(copyToItem);

                    var reuseItem = new FolderReuseMenuItem(this, e, m_treeModel, m_model);
                    additionalMenuItems.Add(reuseItem);

                    // Rename is offered only for a single selected folder that appears in exactly
                    // one tree node and has a parent node. The names of its siblings, minus its
                    // own, become InUseFolderNames, which go to the rename dialog's view model.
                    // For siblings A, B and C under one parent, renaming B gets {A, C}.
                    var renameItem = new FolderRenameMenuItem(this, e, m_treeModel, m_model);
                    IEntity selectedFolder = renameItem.GetSingleFolderFromSelectionSet();
                    if (selectedFolder != null)
                    {
                        var treeNodes = vaultTreeControl.GetEntityNodes(selectedFolder);
                        // A folder shown in more than one place, or not shown at all, has no
                        // single parent to read sibling names from, so rename is left out.
                        if (treeNodes.Count() == 1)
                        {
                            var parentNode = treeNodes.First().ParentNodeData;
                            if (parentNode != null)
                            {
                                var inUseFolderNames = new HashSet<string>();
                                foreach (var childNode in vaultTreeControl.GetKnownChildren(parentNode))
                                {
                                    inUseFolderNames.Add(childNode.Entity.EntityName);
                                }
                                inUseFolderNames.Remove(selectedFolder.EntityName);
                                renameItem.InUseFolderNames = inUseFolderNames;

                                renameItem.BeginGroup = true;
                                additionalMenuItems.Add(renameItem);
                            }
                        }
                    }
                    // Set even when rename is not added; after a rename, the tree selects the
                    // folder at its new path.
                    renameItem.FolderRenamedFunc = (originalLoc, newLoc) => {
                        vaultTreeControl.SelectPath(newLoc);
                    };

                    if (additionalMenuItems.Any())
                    {
                        e.MenuContents.AddRange(additionalMenuItems);
                    }
                }
            }

            // Select All is stripped from every menu, whether it holds folder actions or
            // definition actions.
            var selectAll = e.MenuContents.FirstOrDefault(m => m.ID == MenuItemIds.SelectAll);
            if (selectAll != null)
            {
                e.MenuContents.Remove(selectAll);
            }

            // Subscribers receive the menu only after this control's items are in place.
            GetContextMenu?.Invoke(sender, e);
        }

        /// <summary>
        /// Decides the clipboard and drag data for the selection. Exactly one folder or future
        /// folder becomes FolderClipboardData. Otherwise a selection made only of definitions
        /// becomes DefinitionEntitiesClipboardData; an empty selection counts here, because All is
        /// then true. Any mix returns false and adds nothing.
        /// </summary>
        private bool customizeClipboardData(IDataObject data, IEnumerable<IEntity> selectedEntities)
        {
            if (selectedEntities.Count() == 1)
            {
                var entity = selectedEntities.First();
                if (isFolderEntity(entity))
                {
                    data.SetData(FolderClipboardData.ClipboardFormat, new FolderClipboardData(entity));
                    return true;
                }
            }

            if (selectedEntities.All(entity => entity is DefinitionEntity))
            {
                data.SetData(DefinitionEntitiesClipboardData.ClipboardFormat,
                    new DefinitionEntitiesClipboardData(selectedEntities));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the drag effect. A dragged folder may move onto any folder node unless the dragged
        /// folder is the vault root. Other data may only land on a folder node, and only when the
        /// copy-to menu item built from the dragged references or definitions reports itself
        /// enabled and visible. Everything else gets None.
        /// </summary>
        private void OnDragOver(IVaultTreeNodeData dragOverNode, DragEventArgs e)
        {
            var folderClipboardData = FolderClipboardData.GetClipboardData(e.Data);
            if (folderClipboardData != null && dragOverNode != null)
            {
                if (isRootFolderEntity(folderClipboardData.FolderEntity))
                {
                    e.Effect = DragDropEffects.None;
                }
                else
                {
                    e.Effect = isFolderNode(dragOverNode) ? DragDropEffects.Move : DragDropEffects.None;
                }
            }
            else
            {
                // Stays None when the target is not a folder or the drag data holds neither
                // references nor definitions, because getCopyToMenuItem then returns null.
                var dropEffect = DragDropEffects.None;
                if (dragOverNode != null && isFolderNode(dragOverNode))
                {
                    var copyMenuItem = getCopyToMenuItem(e);
                    if (copyMenuItem != null)
                    {
                        var state = new MenuItem.MenuItemState();
                        copyMenuItem.OnUpdate(null, state);
                        dropEffect = state.IsEnabled && state.IsVisible ? DragDropEffects.Move : DragDropEffects.None;
                    }
                }

                e.Effect = dropEffect;
            }
        }

        /// <summary>
        /// Carries out the drop as a copy-to into the target folder. A target that is not a Folder
        /// or FutureFolder has no path, and the drop is ignored. A dragged folder keeps its name
        /// under the target: dropping $/A/B on $/C copies its definitions to $/C/B. Other data goes
        /// through the copy-to item built from the clipboard with the target path.
        /// </summary>
        private void OnDrop(IVaultTreeNodeData dropNode, DragEventArgs e)
        {
            if (dropNode == null)
            {
                return;
            }

            string parentFolderPath = getFolderPathFromEntity(dropNode.Entity);
            if (parentFolderPath == null)
            {
                return;
            }

            FolderClipboardData folderClipboardData = FolderClipboardData.GetClipboardData(e.Data);
            if (folderClipboardData != null && dropNode != null)
            {
                // Builds a menu context as if the dragged folder alone were selected and clicked,
                // so the copy-to item's single-folder lookup finds it.
                var entityCtxArgs = new GetContextMenuArgs(folderClipboardData.FolderEntity, folderClipboardData.FolderEntity.ToSingleItemEnumerable<IEntity>(), null, Point.Empty, false);
                var copyToItem = new FolderCopyToMenuItem(this, entityCtxArgs, m_treeModel, m_model);
                // A preset destination makes FolderCopyToOnExecute skip the folder dialog.
                copyToItem.DestinationFolderPath = parentFolderPath + "/" + folderClipboardData.FolderEntity.EntityName;
                copyToItem.OnExecute(null, null);
            }
            else
            {
                var menuItem = getCopyToMenuItem(e, parentFolderPath);
                if (menuItem != null)
                {
                    menuItem.OnExecute(null, null);
                }
            }
        }

        /// <summary>
        /// Both model notifications, EndEvents and Reset, lead to reloadGrid.
        /// </summary>
        private void m_model_EndEvents(object sender, EventArgs e)
        {
            reloadGrid();
        }

        private void m_model_Reset(object sender, EventArgs e)
        {
            reloadGrid();
        }

        /// <summary>
        /// Passes the tree's focus-column change on to ColumnChanged subscribers.
        /// </summary>
        private void VaultTreeControl_AllowFocusColumnChanged()
        {
            ColumnChanged?.Invoke();
        }

        private bool isFolderNode(IVaultTreeNodeData node)
        {
            if (node == null) return false;
            return isFolderEntity(node.Entity);
        }

        /// <summary>
        /// Folders and future folders both count as folders for dragging, dropping and the
        /// clipboard format.
        /// </summary>
        private bool isFolderEntity(IEntity entity)
        {
            if (entity == null) return false;
            var folder = entity as Folder;
            var futureFolder = entity as FutureFolder;
            return folder != null || futureFolder != null;
        }

        /// <summary>
        /// Only a real Folder can be the vault root; a FutureFolder never counts as one.
        /// </summary>
        private bool isRootFolderEntity(IEntity entity)
        {
            if (entity == null) return false;
            var folder = entity as Folder;
            return folder != null && folder.IsVaultRoot;
        }

        /// <summary>
        /// Builds the copy-to item for dragged data. References win over definitions when both are
        /// present. With neither, the result is null, and both callers then treat the drop as not
        /// allowed. When parentPath is given, it is the destination passed to CreateCopyToMenuItem.
        /// </summary>
        private MenuItem getCopyToMenuItem(DragEventArgs e, string parentPath = null)
        {
            bool referenceActionIntent;
            var referenceEntities = getReferenceEntitiesFromClipboard(e.Data, out referenceActionIntent);
            var definitionEntities = getDefinitionEntitiesFromClipboard(e.Data);
            CopyDesignContextMenus contextMenus = null;
            if (referenceEntities.Any())
            {
                var referenceCtxArgs = new GetContextMenuArgs(referenceEntities.First(),
                    referenceEntities, null, Point.Empty, false);
                contextMenus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, referenceCtxArgs, referenceActionIntent,
                            m_includeLibraries, null, m_ctsHandleDestroyed);
            }
            else if(definitionEntities.Any())
            {
                var entityCtxArgs = new GetContextMenuArgs(definitionEntities.First(),
                    definitionEntities, null, Point.Empty, false);
                contextMenus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, entityCtxArgs, m_includeLibraries, null, m_ctsHandleDestroyed);
            }
            MenuItem copyToMenuItem = null;
            if (contextMenus != null)
            {
                copyToMenuItem = contextMenus.CreateCopyToMenuItem(parentPath);
            }
            return copyToMenuItem;
        }

        /// <summary>
        /// Reads the reference entities and their reference-operation intent from the drag data;
        /// without such data it yields an empty sequence and false.
        /// </summary>
        private IEnumerable<ReferenceEntity> getReferenceEntitiesFromClipboard(IDataObject dataObject, out bool isReferenceOperationIntent)
        {
            isReferenceOperationIntent = false;
            var referenceEntities = Enumerable.Empty<ReferenceEntity>();
            var clipboardData = ReferenceEntitiesClipboardData.GetClipboardData(dataObject);
            if (clipboardData != null)
            {
                referenceEntities = clipboardData.ReferenceEntities;
                isReferenceOperationIntent = clipboardData.IsReferenceOperationIntent;
            }
            return referenceEntities;
        }

        /// <summary>
        /// Reads the dragged definitions; the result is empty when the data holds none.
        /// </summary>
        private IEnumerable<DefinitionEntity> getDefinitionEntitiesFromClipboard(IDataObject dataObject)
        {
            var definitionEntities = Enumerable.Empty<DefinitionEntity>();
            var clipboardData = DefinitionEntitiesClipboardData.GetClipboardData(dataObject);
            if (clipboardData != null)
            {
                definitionEntities = clipboardData.DefinitionEntities;
            }
            return definitionEntities;
        }

        /// <summary>
        /// Builds the column configuration and a fresh tree model and binds both to the tree.
        /// Property definitions come from every property extension plus the copy-design custom
        /// ones. Name is always shown and cannot be moved, and the main view adds further initial
        /// columns. It needs m_settings and m_model to be set, which SetDataSource does before any
        /// path reaches this method.
        /// </summary>
        private void configureColumns()
        {
            var propertyDefsFromExtensions = new PropertyDefinitionDictionary();
            foreach (var extension in m_settings.OptionsExtensibility.PropertyExtensions)
            {
                propertyDefsFromExtensions.Add(extension.Value.GetAvailablePropertyDefinitions(m_settings.VaultConnection, m_initialConnectionProvided));
            }
            propertyDefsFromExtensions.Add(CopyDesignPropertyUtils.DefinitionCustomPropDefs);

            var config = new VaultTreeControl.Configuration(m_settings.VaultConnection, PersistenceKey,
                propertyDefsFromExtensions);

            config.AddPropertyExtensionProvider(
                new DerivedEntityPropertyExtensions(m_model, m_settings.OptionsExtensibility.SupportedEntityClassIds.ToArray()));
            config.AddPropertyExtensionProvider(new FutureFolderPropertyExtensions());
            config.AddPropertyExtensionProvider(new HeaderEntityPropertyProvider());
            CopyDesignPropertyUtils.ConfigureDefinitionColumnSettings(config);
            config.AddInitialColumn("Name");
            config.UnhiddenColumns = new []{"Name", "CopyDesign:ActionStatus"};
            config.GetColumnSettings("Name").CanBeMoved = false;
            if (m_isMainView)
            {    
                config.AddInitialColumn("ClientFileName");
                config.AddInitialColumn("CopyDesign:DestinationPath");
                config.AddInitialColumn("Revision");
                config.AddInitialColumn("State");
                config.AddInitialColumn("CopyDesign:Action");
                config.AddInitialColumn("CategoryGlyph");
                config.AddInitialColumn("CopyDesign:ActionStatus");
            }
            // IsActive is passed in so the tree model can tell whether the control is visible when
            // model events arrive; its constructor subscribes to the model's events.
            m_treeModel = new DefinitionsInFolderViewTreeModel(m_settings.VaultConnection, m_model, IsActive);

            config.PropertyEditorProvider = m_treeViewPropertyEditorProvider;

            // The tree is bound before LoadFromModel, so it is already attached when the load
            // raises RootContentLoading and RootContentLoaded.
            vaultTreeControl.SetDataSource(config, m_treeModel, true);
            m_treeModel.LoadFromModel();
            IsFullyInitialized = true;
        }

        /// <summary>
        /// Visibility stands for activity: the tree model applies incremental changes only while
        /// this returns true, and otherwise marks itself dirty.
        /// </summary>
        public bool IsActive()
        {
            return Visible;
        }

        /// <summary>
        /// Starts a full asynchronous reload of the tree from the model; before the columns are
        /// configured there is no tree model, and nothing happens.
        /// </summary>
        public void LoadFromModel()
        {
            m_treeModel?.LoadFromModel();
        }

        /// <summary>
        /// Signals cancellation to every context menu that received the token once the window
        /// handle is gone.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            m_ctsHandleDestroyed.Cancel();
        }

        /// <summary>
        /// Returns the full path of a Folder or FutureFolder; any other entity, and null, gives
        /// null.
        /// </summary>
        private static string getFolderPathFromEntity(IEntity entity)
        {
            string folderPath = null;
            var folder = entity as Folder;
            var futureFolder = entity as FutureFolder;
            if (folder != null)
            {
                folderPath = folder.FullName;
            }
            else if (futureFolder != null)
            {
                folderPath = futureFolder.FullName;
            }
            return folderPath;
        }

        /// <summary>
        /// This and the following handler members forward to the inner tree control through its
        /// ICopyDesignMainViewHandler implementation.
        /// </summary>
        public bool GridLinesVisible()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).GridLinesVisible();
        }

        public void ToggleShowGridLines()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleShowGridLines();
        }
        
        public bool BandingVisible()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).BandingVisible();
        }
        
        public void ToggleShowBanding()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleShowBanding();
        }
        
        public bool IsAtomaticColumnSizingSet()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).IsAtomaticColumnSizingSet();
        }
        
        public void ToggleAutomaticColumnSizing()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleAutomaticColumnSizing();
        }
        
        public void UpdateMenuItems(BarManager barManager, bool isRootClicked = false)
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).UpdateMenuItems(barManager, isRootClicked);
        }

        /// <summary>
        /// Hooks replace-all start and end so that the edits from one replace-all reach the model
        /// as a single batch; the handlers are added again on each call.
        /// </summary>
        public IFindAndReplaceProvider GetFindAndReplaceProvider()
        {
            var provider = ((ICopyDesignMainViewHandler) vaultTreeControl).GetFindAndReplaceProvider();
            provider.ReplaceAllStart += findAndReplaceProvider_ReplaceAllStart;
            provider.ReplaceAllEnd += findAndReplaceProvider_ReplaceAllEnd;
            return provider;
        }

        public Control GetExportView()
        {
            return vaultTreeControl.GetExportView();
        }

        public void HideEditor()
        {
            vaultTreeControl.HideEditor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree, applies the localized resources, and attaches the context-menu and
        /// visibility handlers that drive the rest of the control.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CopyDesignFolderViewControl));
            vaultTreeControl = new ThemedVaultTreeControl();
            SuspendLayout();
            // 
            // vaultTreeControl
            // 
            vaultTreeControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(vaultTreeControl, "vaultTreeControl");
            vaultTreeControl.Name = "vaultTreeControl";
            vaultTreeControl.GetContextMenu += vaultTreeControl_GetContextMenu;
            vaultTreeControl.OptionsBehavior.EnableAppearanceFocusedCell = true;
            // 
            // CopyDesignFolderViewControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(vaultTreeControl);
            Name = "CopyDesignFolderViewControl";
            VisibleChanged += CopyDesignFolderViewControl_VisibleChanged;
            ResumeLayout(false);
        }
        
        #region Nested Classes

        /// <summary>
        /// Common base for the folder menu items. It stores the menu context, tree model and model,
        /// and shows the item only when exactly one Folder or FutureFolder is selected. Derived
        /// items set OnExecute and use m_waitingControl to show a wait cursor while they run.
        /// </summary>
        private class FolderMenuItemBase : MenuItem
        {
            protected GetContextMenuArgs m_args;
            protected DefinitionsInFolderViewTreeModel m_treeModel;
            protected CopyDesignModel m_model;
            protected Control m_waitingControl;
            public FolderMenuItemBase(string text, Image image, Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(text, image, null, null)
            {
                m_args = args;
                m_treeModel = treeModel;
                m_model = model;
                m_waitingControl = waitingControl;
                OnUpdate = FolderSelectionOnUpdate;
            }

            protected virtual void FolderSelectionOnUpdate(MenuItem item, MenuItem.MenuItemState state)
            {
                IEntity entity = GetSingleFolderFromSelectionSet();
                state.IsVisible = entity != null;
            }

            /// <summary>
            /// Returns the selected entity only when the selection has exactly one item and that
            /// item is a Folder or FutureFolder; otherwise it returns null.
            /// </summary>
            public IEntity GetSingleFolderFromSelectionSet()
            {
                var selectedEntity = m_args.SelectedEntities.FirstOrDefault();
                if (m_args.SelectedEntities.Count() != 1
                    || !(selectedEntity is Folder || selectedEntity is FutureFolder))
                {
                    return null;
                }

                return selectedEntity;
            }

            /// <summary>
            /// Returns every definition in the folder's subtree, nested folders included, as
            /// currently held by the tree model's data set; the result is empty when no single
            /// folder is selected.
            /// </summary>
            protected IEnumerable<CopyDesignEntityDefinition> getDefsFromSingleFolder()
            {
                IEntity entity = GetSingleFolderFromSelectionSet();
                if (entity != null)
                {
                    return m_treeModel.GetAllChildDefinitions(entity);
                }
                return Enumerable.Empty<CopyDesignEntityDefinition>();
            }
        }

        /// <summary>
        /// Reuse action: passes every definition under the selected folder to the model's
        /// RevertDefinitions in one call.
        /// </summary>
        private class FolderReuseMenuItem : FolderMenuItemBase
        {
            public FolderReuseMenuItem(Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.ReuseMenuText, Internal.VaultFormsImages.GetImage(Internal.VaultFormsImages.ImageIds16.ReuseAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderReuseOnExecute;
            }

            protected void FolderReuseOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                // A folder without definitions does nothing, and no wait cursor is shown.
                var defs = getDefsFromSingleFolder();
                if (defs.Any())
                {
                    using (new ControlWaitCursorScoper(m_waitingControl))
                    {
                        m_model.RevertDefinitions(defs);
                    }
                }
            }
        }

        /// <summary>
        /// Copy action: passes every definition under the selected folder to the model's
        /// CopyDefinitions in one call, under a wait cursor.
        /// </summary>
        private class FolderCopyMenuItem : FolderMenuItemBase
        {
            public FolderCopyMenuItem(Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.CopyMenuText, Internal.VaultFormsImages.GetImage(Internal.VaultFormsImages.ImageIds16.CopyAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderCopyOnExecute;
            }

            protected void FolderCopyOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var defs = getDefsFromSingleFolder();
                if (defs.Any())
                {
                    using (new ControlWaitCursorScoper(m_waitingControl))
                    {
                        m_model.CopyDefinitions(defs);
                    }
                }
            }
        }

        /// <summary>
        /// Copy-to action: sends the definitions under the selected folder to a new folder and
        /// keeps their layout below it. The item is hidden for the vault root.
        /// </summary>
        private class FolderCopyToMenuItem : FolderMenuItemBase
        {
            /// <summary>
            /// When set, this is the full destination folder path and the folder dialog is skipped;
            /// the drop handler and the rename action set it.
            /// </summary>
            public string DestinationFolderPath { get; set; }

            public FolderCopyToMenuItem(Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.CopyToMenuText, Internal.VaultFormsImages.GetImage(Internal.VaultFormsImages.ImageIds16.CopyAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderCopyToOnExecute;
            }

            protected override void FolderSelectionOnUpdate(MenuItem item, MenuItem.MenuItemState state)
            {
                base.FolderSelectionOnUpdate(item, state);
                if (state.IsVisible)
                {
                    var folder = GetSingleFolderFromSelectionSet() as Folder;
                    if (folder != null && folder.IsVaultRoot)
                    {
                        state.IsVisible = false;
                    }
                }
            }

            /// <summary>
            /// Replaces the selected folder's path at the start of each definition's folder path
            /// with the destination, matching case-insensitively. For the folder $/A/B and
            /// destination $/C/B, a definition in $/A/B/Sub maps to $/C/B/Sub, and one in $/A/B
            /// maps to $/C/B. Definitions whose path does not start with the folder's path are left
            /// out of the map.
            /// </summary>
            protected void FolderCopyToOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                IEntity folderEntity = GetSingleFolderFromSelectionSet();
                var defs = getDefsFromSingleFolder();
                if (folderEntity != null && defs.Any())
                {
                    string parentFolderPath = getFolderPathFromEntity(folderEntity);
                    // A selected folder without a path stops the action with an exception.
                    if (string.IsNullOrEmpty(parentFolderPath))
                    {
                        throw new Exception("Invalid parent folder");
                    }
                    
                    string destFolderPath = null;
                    // Without a preset destination, the user picks a parent folder, with folder
                    // creation and future folders allowed, and the selected folder's name is
                    // appended to it. A cancelled dialog leaves destFolderPath null, and nothing
                    // is copied.
                    if (string.IsNullOrEmpty(DestinationFolderPath))
                    {
                        var settings = new Settings.SelectVaultFolderSettings(m_treeModel.VaultConnection);
                        settings.AllowNewFolderCreation = true;
                        settings.InitialLevelsOfTreeExpansion = 1;
                        settings.PersistenceKey = "CopyDesignSelectFolder";
                        settings.ShowLinkedFolders = true;
                        settings.RestoreLastFolderPath = true;
                        settings.AreFutureFoldersEnabled = true;
                        // Future folders known to the open copy-design dialog, if there are any,
                        // are offered as choices too.
                        var futureFolders = CopyDesignDialog.Instance?.FutureFolders;
                        if (futureFolders != null && futureFolders.Any())
                        {
                            settings.AddFutureFolders(futureFolders);
                        }

                        SelectVaultFolderResults result = Library.SelectVaultFolder(settings);
                        if (result != null)
                        {
                            destFolderPath = result.SelectedFolderFullName + "/" + folderEntity.EntityName;
                        }
                    }
                    else
                    {
                        destFolderPath = DestinationFolderPath;
                    }

                    if (!(string.IsNullOrEmpty(destFolderPath)))
                    {
                        var definitionToDestinationFolderPathMap =
                            new Dictionary<CopyDesignEntityDefinition, string>();
                        foreach (var def in defs)
                        {
                            string defParentFolderPath = def.FolderPath;
                            if (defParentFolderPath.StartsWith(parentFolderPath,
                                StringComparison.InvariantCultureIgnoreCase))
                            {
                                string mappedDestPath =
                                    destFolderPath + defParentFolderPath.Remove(0, parentFolderPath.Length);

                                definitionToDestinationFolderPathMap[def] = mappedDestPath;
                            }
                        }

                        // The whole map goes to the model in one call, as a read-only dictionary.
                        using (new ControlWaitCursorScoper(m_waitingControl))
                        {
                            m_model.CopyDefinitionsTo(definitionToDestinationFolderPathMap.ToDictionaryReadonly());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rename for future folders only. The rename is a copy-to of the folder's definitions into
        /// a sibling path with the new name, followed by removal of the old folder's nodes from the
        /// tree model.
        /// </summary>
        private class FolderRenameMenuItem : FolderMenuItemBase
        {
            public IEnumerable<string> InUseFolderNames { get; set; }
            public Action<string, string> FolderRenamedFunc { get; set; }

            public FolderRenameMenuItem(Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.RenameFolderMenuItemText, null, waitingControl, args, treeModel, model)
            {
                OnExecute = FolderRenameOnExecute;
                // Replaces the base visibility rule, so a real Folder never shows this item.
                OnUpdate = FolderRenameOnUpdate;
            }

            protected void FolderRenameOnUpdate(MenuItem item, MenuItem.MenuItemState state)
            {
                IEntity entity = GetSingleFolderFromSelectionSet();
                state.IsVisible = entity != null && entity is FutureFolder;
            }

            /// <summary>
            /// Shows the create-folder dialog, prefilled with the current name and with a view
            /// model built from InUseFolderNames. For a future folder whose FolderPath is $/A and
            /// the new name New, the definitions are copied to $/A/New, the old path is removed
            /// from the tree, and FolderRenamedFunc receives the old and new paths. Cancelling the
            /// dialog changes nothing.
            /// </summary>
            protected void FolderRenameOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var settings = new CreateVaultFolderSettings(m_treeModel.VaultConnection, null);
                var futureFolder = GetSingleFolderFromSelectionSet() as FutureFolder;
                if (futureFolder == null)
                {
                    return;
                }
                settings.InitialFolderName = futureFolder.EntityName;
                settings.Caption = "Rename Folder";
                var originalFullName = futureFolder.FullName;
                settings.OptionsExtensibility.ViewModel = new SelectVaultFolderDialog.CreateFutureFolderViewModel(settings, InUseFolderNames);
                var newFolder = Library.CreateVaultFolder(settings);
                if (newFolder != null)
                {
                    var copyToMenuItem = new FolderCopyToMenuItem(m_waitingControl, m_args, m_treeModel, m_model);
                    copyToMenuItem.DestinationFolderPath = futureFolder.FolderPath + "/" + newFolder.EntityName;
                    copyToMenuItem.OnExecute(copyToMenuItem, state);
                    // The old folder's nodes are dropped only after the copy-to has run on the
                    // definitions found under it.
                    m_treeModel.RemoveFolderAtPath(originalFullName);
                    if (FolderRenamedFunc != null)
                    {
                        FolderRenamedFunc(originalFullName, copyToMenuItem.DestinationFolderPath);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an in-memory folder tree from the copy-design model's definitions and keeps it
        /// current from model events. The tree control asks it for root nodes and children and
        /// learns of changes through its events.
        /// </summary>
        internal class DefinitionsInFolderViewTreeModel : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
        {
            public event EventHandler RootContentLoading;
            public event EventHandler RootContentLoaded;
            public event EventHandler<TreeRelationshipEventArgs> NodesAdded;
            public event EventHandler<EntitiesEventArgs> EntitiesRemoved;
            /// <summary>
            /// Update and replacement notifications are never raised; subscriptions to them are
            /// discarded.
            /// </summary>
            public event EventHandler<EntitiesEventArgs> EntitiesUpdated
            {
                add { }
                remove { }
            }
            public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced
            {
                add { }
                remove { }
            }

            public event EventHandler BeginUpdates;
            public event EventHandler EndUpdates;
            /// <summary>
            /// Path of the vault root folder; folder paths that do not start with it go under the
            /// inaccessible header.
            /// </summary>
            private const string c_rootFolderPath = "$";
            private readonly Connection m_conn;
            private readonly CopyDesignModel m_model;
            private readonly PropertyDefinition m_entityIconPropDef;
            /// <summary>
            /// Set when definition changes arrive while the view is inactive; SetActive then
            /// reloads everything instead of replaying those changes.
            /// </summary>
            private bool m_isDirty;
            /// <summary>
            /// Replaced by a new data set on each full load. It starts as the shared empty set,
            /// which is also what the tree sees while a load runs.
            /// </summary>
            private TreeViewDataSet m_dataSet = s_emptyDataSet;
            /// <summary>
            /// Definitions to add and to remove, collected between BeginEvents and EndEvents. A
            /// changed definition is put in both sets, so it is removed and then added back in its
            /// new place.
            /// </summary>
            private HashSet<CopyDesignEntityDefinition> m_defsAdded = new HashSet<CopyDesignEntityDefinition>();
            private HashSet<CopyDesignEntityDefinition> m_defsRemoved = new HashSet<CopyDesignEntityDefinition>();
            private Func<bool> IsActive { get; set; }

            private static readonly TreeViewDataSet s_emptyDataSet = new TreeViewDataSet();

            /// <summary>
            /// Subscribes to the model's event bracket and change events. isActiveFunc decides
            /// whether a change is applied now or only marks the model dirty.
            /// </summary>
            public DefinitionsInFolderViewTreeModel(Connection vltConn, CopyDesignModel model, Func<bool> isActiveFunc)
            {
                m_conn = vltConn;
                m_model = model;
                m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
                model.BeginEvents += model_BeginEvents;
                model.EndEvents += model_EndEvents;
                model.DefinitionsDestinationFolderChanged += model_DefinitionsDestinationFolderChanged;
                model.DefinitionsNameChanged += model_DefinitionsNameChanged;
                model.ReferencesAndDefinitionsChanged += model_ReferencesAndDefinitionsChanged;
                model.Reset += model_Reset;
                IsActive = isActiveFunc;
            }

            public Connection VaultConnection => m_conn;

            /// <summary>
            /// Starts a full reload from all of the model's definitions without awaiting it.
            /// </summary>
            public void LoadFromModel()
            {
                loadDefinitionsAsync(m_model.AllDefinitions).Forget();
            }

            /// <summary>
            /// Reads the current data set, so during a reload the result comes from the empty set.
            /// </summary>
            public IEnumerable<CopyDesignEntityDefinition> GetAllChildDefinitions(IEntity parentEntity)
            {
                return m_dataSet.GetChildDefinitions(parentEntity);
            }

            /// <summary>
            /// Called when the view becomes visible; it reloads only if changes were missed while
            /// the view was hidden.
            /// </summary>
            public void SetActive()
            {
                if (m_isDirty)
                {
                    m_isDirty = false;
                    LoadFromModel();
                }
            }

            /// <summary>
            /// A container can expand only when the data set holds a child set for it; leaf nodes
            /// never expand.
            /// </summary>
            public bool? CanExpand(IVaultTreeNodeData nodeData)
            {
                var containerData = nodeData as IContainerNodeData;
                if (containerData == null)
                {
                    return false;
                }
                return m_dataSet.ContainerContents.ContainsKey(containerData);
            }

            /// <summary>
            /// Children are already in memory, so this completes at once and returns the model
            /// itself as the reporter, without using depth or the cancellation token.
            /// </summary>
            public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
            {
                return TaskUtil.CompletedTaskWithResult<IVaultTreeNodeRelationshipReporter>(this);
            }

            /// <summary>
            /// Drops the folder at path and everything under it from the data set and tells the
            /// tree which entities went away; when nothing matched, no event is raised.
            /// </summary>
            public void RemoveFolderAtPath(string path)
            {
                IEnumerable<IEntity> removedEntities = m_dataSet.RemoveFolder(path);
                if (removedEntities.Any() && EntitiesRemoved != null)
                {
                    EntitiesRemoved(this, new EntitiesEventArgs(removedEntities));
                }
            }

            /// <summary>
            /// A null parent asks for the roots: the $ folder, then the inaccessible header, then
            /// the undefined-location header, each only if present. Any other parent gets its
            /// stored child set, or nothing.
            /// </summary>
            public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
            {
                if (parent == null)
                {
                    var rootNodes = new List<IVaultTreeNodeData>();

                    IContainerNodeData rootFolderData;
                    if (m_dataSet.PathToFolderMap.TryGetValue(c_rootFolderPath, out rootFolderData))
                    {
                        rootNodes.Add(rootFolderData);
                    }

                    var inaccessibleHeader = m_dataSet.InaccessibleRootHeaderNodeData;
                    if (inaccessibleHeader != null)
                    {
                        rootNodes.Add(inaccessibleHeader);
                    }

                    var undefinedHeader = m_dataSet.UndefinedRootHeaderNodeData;
                    if (undefinedHeader != null)
                    {
                        rootNodes.Add(undefinedHeader);
                    }

                    return rootNodes;
                }

                var containerData = parent as IContainerNodeData;
                if (containerData == null)
                {
                    return Enumerable.Empty<IVaultTreeNodeData>();
                }

                HashSet<IVaultTreeNodeData> children;
                if (!m_dataSet.ContainerContents.TryGetValue(containerData, out children))
                {
                    return Enumerable.Empty<IVaultTreeNodeData>();
                }

                return children;
            }

            /// <summary>
            /// A model reset rebuilds the whole tree, even while the view is hidden.
            /// </summary>
            private void model_Reset(object sender, EventArgs e)
            {
                LoadFromModel();
            }

            /// <summary>
            /// While active, folds the change into the pending sets. Added definitions leave the
            /// removed set and removed ones leave the added set, so a definition removed and then
            /// added in one batch keeps only the add. A definition whose reference was modified, or
            /// that was itself modified, goes into both sets so its node is rebuilt. While
            /// inactive, only the dirty flag is set.
            /// </summary>
            private void model_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
            {
                if (IsActive())
                {
                    m_defsAdded.UnionWith(e.DefinitionsAdded);
                    m_defsRemoved.ExceptWith(e.DefinitionsAdded);

                    m_defsAdded.ExceptWith(e.DefinitionsRemoved);
                    m_defsRemoved.UnionWith(e.DefinitionsRemoved);

                    if (e.ReferencesModified.Any())
                    {
                        var defsWritten = new List<CopyDesignEntityDefinition>();
                        foreach (var refMod in e.ReferencesModified)
                        {
                            if (!e.DefinitionsModified.Contains(refMod.Reference.Child) && !defsWritten.Contains(refMod.Reference.Child))
                            {
                                // only add the child def if it is not already being modified.
                                defsWritten.Add(refMod.Reference.Child);
                            }
                        }

                        if (defsWritten.Any())
                        {
                            m_defsAdded.UnionWith(defsWritten);
                            m_defsRemoved.UnionWith(defsWritten);
                        }
                    }

                    if (e.DefinitionsModified != null && e.DefinitionsModified.Any())
                    {
                        m_defsAdded.UnionWith(e.DefinitionsModified);
                        m_defsRemoved.UnionWith(e.DefinitionsModified);
                    }
                }
                else
                {
                    m_isDirty = true;
                }
            }

            /// <summary>
            /// A moved definition goes into both sets, so its node is removed from the old folder
            /// and added under the new one.
            /// </summary>
            private void model_DefinitionsDestinationFolderChanged(object sender, CopyDesignDefinitionsEventArgs e)
            {
                if (IsActive())
                {
                    m_defsAdded.UnionWith(e.Definitions);
                    m_defsRemoved.UnionWith(e.Definitions);
                }
                else
                {
                    m_isDirty = true;
                }
            }

            /// <summary>
            /// Renamed definitions go into both sets as well, so their nodes are rebuilt.
            /// </summary>
            private void model_DefinitionsNameChanged(object sender, CopyDesignDefinitionsEventArgs e)
            {
                if (IsActive())
                {
                    m_defsAdded.UnionWith(e.Definitions);
                    m_defsRemoved.UnionWith(e.Definitions);
                }
                else
                {
                    m_isDirty = true;
                }
            }

            /// <summary>
            /// Closes a batch of model events: it applies the pending adds and removes, then raises
            /// EndUpdates. The sets are copied before the await, and the update is awaited through
            /// IgnoreFaultAndCancellation before EndUpdates is raised.
            /// </summary>
            private async void model_EndEvents(object sender, EventArgs e)
            {
                if (m_defsAdded.Any() || m_defsRemoved.Any())
                {
                    await updateDefinitionsAsync(m_defsAdded.ToList(), m_defsRemoved.ToList()).IgnoreFaultAndCancellation();
                }

                processEndUpdates();
            }

            private void processEndUpdates()
            {
                EndUpdates?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Opens a batch: it tells the tree that updates are starting and clears the sets
            /// collected for the previous batch.
            /// </summary>
            private void model_BeginEvents(object sender, EventArgs e)
            {
                BeginUpdates?.Invoke(this, EventArgs.Empty);
                m_defsAdded.Clear();
                m_defsRemoved.Clear();
            }

            /// <summary>
            /// While the new data set is built on a worker thread, the tree sees the empty set,
            /// between RootContentLoading and RootContentLoaded. Parent folders of the definitions'
            /// file iterations are loaded first, and then TreeViewDataSet is built from all
            /// definitions, including its folder lookup through the web service.
            /// </summary>
            private async Task loadDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> defs)
            {
                m_dataSet = s_emptyDataSet;
                RootContentLoading?.Invoke(this, EventArgs.Empty);
                var treeViewDataSet = await Task.Run(() =>
                {
                    // An entity that is not a FileIteration becomes null in this sequence.
                    IEnumerable<FileIteration> fileIterations = defs.Select(d => d.Entity as FileIteration);
                    m_conn.FileManager.LoadParentFolders(fileIterations);

                    return new TreeViewDataSet(this, defs);
                });
                m_dataSet = treeViewDataSet;
                RootContentLoaded?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Loads parent folders for the added definitions on a worker thread, with faults
            /// ignored. It then removes before adding, so a definition in both sets ends up in its
            /// new place. Removals are reported through EntitiesRemoved and additions through
            /// NodesAdded, each added node paired with its parent.
            /// </summary>
            private async Task updateDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> defsAdded,
                IEnumerable<CopyDesignEntityDefinition> defsRemoved)
            {
                await Task.Run(() =>
                {
                    IEnumerable<FileIteration> fileIterations =
                        defsAdded.Select(d => d.Entity as FileIteration);
                    m_conn.FileManager.LoadParentFolders(fileIterations);
                }).IgnoreFault();

                IEnumerable<IEntity> removedNodes = m_dataSet.RemoveDefinitions(defsRemoved);
                if (removedNodes.Any() && EntitiesRemoved != null)
                {
                    EntitiesRemoved(this, new EntitiesEventArgs(removedNodes));
                }

                IEnumerable<IVaultTreeNodeData> addedNodes = m_dataSet.AddDefinitions(defsAdded);

                if (addedNodes.Any() && NodesAdded != null)
                {
                    var eventArgs = new TreeRelationshipEventArgs();
                    foreach (var node in addedNodes)
                    {
                        eventArgs.AddRelationship(node.ParentNodeData, node);
                    }

                    NodesAdded(this, eventArgs);
                }
            }

            #region Tree Model Data Classes

            /// <summary>
            /// Indexes the folder tree: folder path to container node (case-insensitive), folder
            /// entity to container node, container to child nodes, and definition to its container.
            /// The header nodes for inaccessible and undefined locations are created when first
            /// needed.
            /// </summary>
            private class TreeViewDataSet
            {
                private DefinitionsInFolderViewTreeModel m_treeModel;
                private InaccessibleHeaderNodeData m_inaccessibleHeaderNodeData;
                private UndefinedLocationNodeData m_undefinedLocationNodeData;

                private readonly Dictionary<string, IContainerNodeData> m_pathToFolderMap =
                    new Dictionary<string, IContainerNodeData>(StringComparer.InvariantCultureIgnoreCase);

                private readonly Dictionary<IEntity, IContainerNodeData> m_folderToNodeData =
                    new Dictionary<IEntity, IContainerNodeData>();

                private readonly Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> m_containerContents =
                    new Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>>();

                private readonly Dictionary<CopyDesignEntityDefinition, IContainerNodeData> m_defToContainer =
                    new Dictionary<CopyDesignEntityDefinition, IContainerNodeData>();

                /// <summary>
                /// Empty set with no tree model, used as the shared placeholder.
                /// </summary>
                public TreeViewDataSet()
                {
                }

                public TreeViewDataSet(DefinitionsInFolderViewTreeModel treeModel,
                    IEnumerable<CopyDesignEntityDefinition> defs)
                {
                    m_treeModel = treeModel;
                    AddDefinitions(defs);
                }

                /// <summary>
                /// Collects every definition under the folder with an explicit stack, going down
                /// into child containers; an unknown folder gives an empty list.
                /// </summary>
                public IEnumerable<CopyDesignEntityDefinition> GetChildDefinitions(IEntity parentEntity)
                {
                    var defs = new List<CopyDesignEntityDefinition>();

                    IContainerNodeData folderData = null;
                    if (m_folderToNodeData.TryGetValue(parentEntity, out folderData))
                    {
                        var stack = new Stack<IContainerNodeData>();
                        stack.Push(folderData);
                        while (stack.Any())
                        {
                            var container = stack.Pop();
                            HashSet<IVaultTreeNodeData> children;
                            if (m_containerContents.TryGetValue(container, out children))
                            {
                                foreach (var child in children)
                                {
                                    var childContainer = child as IContainerNodeData;
                                    if (childContainer != null)
                                    {
                                        stack.Push(childContainer);
                                    }
                                    else
                                    {
                                        var defEntity = child.Entity as DefinitionEntity;
                                        if (defEntity != null)
                                        {
                                            defs.Add(defEntity.Definition);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return defs;
                }

                /// <summary>
                /// Removes the folder at folderPath (matched ignoring case) and its whole subtree
                /// from the path, entity and definition indexes and from the content map. The list
                /// is reversed, so the folder itself comes last, after the entities found under it.
                /// </summary>
                public IEnumerable<IEntity> RemoveFolder(string folderPath)
                {
                    var entitiesRemoved = new List<IEntity>();

                    IContainerNodeData folderData = null;
                    if (m_pathToFolderMap.TryGetValue(folderPath, out folderData))
                    {

                        var stack = new Stack<IContainerNodeData>();
                        stack.Push(folderData);
                        while (stack.Any())
                        {
                            var container = stack.Pop();

                            // Each container's path entry is removed by the path of its own
                            // entity, so the key must match that entity's FullName, ignoring case.
                            string pathToRemove = getFolderPathFromEntity(container.Entity);
                            entitiesRemoved.Add(container.Entity);
                            m_pathToFolderMap.Remove(pathToRemove);
                            m_folderToNodeData.Remove(container.Entity);

                            HashSet<IVaultTreeNodeData> children = null;
                            if (m_containerContents.TryGetValue(container, out children))
                            {
                                foreach (var child in children)
                                {
                                    var childContainer = child as IContainerNodeData;
                                    if (childContainer != null)
                                    {
                                        stack.Push(childContainer);
                                    }
                                    else
                                    {
                                        var defEntity = child.Entity as DefinitionEntity;
                                        if (defEntity != null)
                                        {
                                            m_defToContainer.Remove(defEntity.Definition);
                                        }
                                        entitiesRemoved.Add(child.Entity);
                                    }
                                }

                                m_containerContents.Remove(container);
                            }
                        }
                    }

                    entitiesRemoved.Reverse();

                    return entitiesRemoved;
                }

                /// <summary>
                /// For each known definition, removes its node from its container's child set and
                /// forgets its container. The returned list holds a new DefinitionEntity for each
                /// definition removed, not folder entities.
                /// </summary>
                public IEnumerable<IEntity> RemoveDefinitions(IEnumerable<CopyDesignEntityDefinition> defsToRemove)
                {
                    var modifiedFolders = new List<IEntity>();
                    foreach (var def in defsToRemove)
                    {
                        IContainerNodeData folderData = null;
                        if (m_defToContainer.TryGetValue(def, out folderData))
                        {
                            HashSet<IVaultTreeNodeData> folderChildren;
                            if (m_containerContents.TryGetValue(folderData, out folderChildren))
                            {
                                var defEntity = new DefinitionEntity(def);
                                modifiedFolders.Add(defEntity);
                                // Matching uses Equals against a freshly built DefinitionEntity,
                                // so the node is found only if DefinitionEntity equality follows
                                // the wrapped definition.
                                folderChildren.RemoveWhere(d => d.Entity.Equals(defEntity));
                            }

                            m_defToContainer.Remove(def);
                        }
                    }

                    return modifiedFolders;
                }

                /// <summary>
                /// Creates nodes for the definitions and for any ancestor folders not seen yet. All
                /// folder paths and their ancestors are collected case-insensitively and looked up
                /// in one FindFoldersByPaths call. Each definition then gets a node under its
                /// folder, or under the undefined-location header when it has no folder path. A
                /// walk up the container's paths to root links each container into its parent. The
                /// result holds the new containers and every new definition node.
                /// </summary>
                public IEnumerable<IVaultTreeNodeData> AddDefinitions(
                    IEnumerable<CopyDesignEntityDefinition> defsToAdd)
                {
                    // Keyed by definition, so a definition listed twice makes ToDictionary throw.
                    var folderPathToDef = defsToAdd.ToDictionary(d => d, d => d.FolderPath);

                    var pathsToCreate =
                        new HashSet<string>(folderPathToDef.Values.WhereNotNull().SelectMany(VaultFolderUtil.CalculatePathsToRoot), StringComparer.InvariantCultureIgnoreCase);
                    var changedNodes = new List<IVaultTreeNodeData>();
                    var pathToFolderNodeDataDict = new Dictionary<string, IContainerNodeData>(StringComparer.InvariantCultureIgnoreCase);
                    if (pathsToCreate.Count > 0)
                    {
                        // Results from FindFoldersByPaths are read by index, so folders[i] belongs
                        // to reversedPaths[i].
                        string[] reversedPaths = pathsToCreate.Reverse().ToArray();
                        var webServiceManager = m_treeModel.VaultConnection.GetWebServiceManagerOrThrow();
                        Autodesk.Connectivity.WebServices.Folder[] folders = webServiceManager.DocumentService.FindFoldersByPaths(reversedPaths);
                        for (int i = 0; i < folders.Length; ++i)
                        {
                            string pathToCreate = reversedPaths[i];

                            bool isFirstOccurrenceOfNode;
                            IContainerNodeData pathNodeData;
                            // A negative Id is treated as a folder that does not exist yet, and a
                            // FutureFolder is built from the path's parent and name instead.
                            if (folders[i].Id < 0)
                            {
                                string parentPath = VaultFolderUtil.GetParentFolderPath(pathToCreate);
                                string name = VaultFolderUtil.GetName(pathToCreate);
                                var futureFolder = new FutureFolder(parentPath, name);

                                pathNodeData = getOrCreateFutureFolderNodeData(futureFolder, pathToCreate, out isFirstOccurrenceOfNode);
                            }
                            else
                            {
                                var folderEntity = new Folder(m_treeModel.VaultConnection, folders[i]);
                                pathNodeData = getOrCreateFolderNodeData(folderEntity, pathToCreate, out isFirstOccurrenceOfNode);
                            }
                            // Holds every path from this call, including those mapped to the
                            // inaccessible header, which never enter m_pathToFolderMap.
                            pathToFolderNodeDataDict.Add(pathToCreate, pathNodeData);
                            if (isFirstOccurrenceOfNode)
                            {
                                changedNodes.Add(pathNodeData);
                            }
                        }
                    }

                    foreach (var kvp in folderPathToDef)
                    {
                        var def = kvp.Key;
                        var folderPath = kvp.Value;

                        IContainerNodeData folderContainerData;
                        if (folderPath == null)
                        {
                            bool isFirstOccurrenceOfNode;
                            folderContainerData = getOrCreateUndefinedLocationNodeData(out isFirstOccurrenceOfNode);
                            if (isFirstOccurrenceOfNode)
                            {
                                changedNodes.Add(folderContainerData);
                            }
                        }
                        else
                        {
                            // Relies on the definition's own folder path being among the paths
                            // collected above; the indexer throws for a missing path.
                            folderContainerData = pathToFolderNodeDataDict[folderPath];
                        }
                        
                        var defNodeData = new EntityTreeNodeData(new DefinitionEntity(def), folderContainerData);
                        addContainerContent(folderContainerData, defNodeData);
                        changedNodes.Add(defNodeData);
                        m_defToContainer[def] = folderContainerData;

                        // Walks from the definition's container toward the root. Each path must
                        // already be in m_pathToFolderMap, and each step adds the current node to
                        // its parent's children and sets that parent on it.
                        var pathsToRoot = folderContainerData.GetPathsToRoot();

                        IContainerNodeData currentNode = folderContainerData;
                        foreach (var dirtyFolderPath in pathsToRoot)
                        {
                            var dirtyFolderContainer = m_pathToFolderMap[dirtyFolderPath];
                            addContainerContent(dirtyFolderContainer, currentNode);

                            currentNode.SetParentNodeData(dirtyFolderContainer);

                            currentNode = dirtyFolderContainer;
                        }
                    }

                    return changedNodes;
                }

                public Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> ContainerContents
                {
                    get { return m_containerContents; }
                }

                public InaccessibleHeaderNodeData InaccessibleRootHeaderNodeData
                {
                    get { return m_inaccessibleHeaderNodeData; }
                }

                public UndefinedLocationNodeData UndefinedRootHeaderNodeData
                {
                    get { return m_undefinedLocationNodeData; }
                }

                public Dictionary<string, IContainerNodeData> PathToFolderMap => m_pathToFolderMap;

                /// <summary>
                /// Uses an Add overload that takes a single child, not Dictionary.Add, which would
                /// need a whole set.
                /// </summary>
                private void addContainerContent(IContainerNodeData container, IVaultTreeNodeData content)
                {
                    m_containerContents.Add(container, content);
                }

                /// <summary>
                /// These two helpers wrap a Folder or FutureFolder in its own node type and share
                /// the get-or-create logic below.
                /// </summary>
                private IContainerNodeData getOrCreateFolderNodeData(Folder folder, string path,
                    out bool isFirstOccurrenceOfNode)
                {
                    Func<Folder, IContainerNodeData> createContainerNodeDataFunc = f => new FolderTreeNodeData(f);
                    return getOrCreateContainerNodeData(folder, createContainerNodeDataFunc, path,
                        out isFirstOccurrenceOfNode);
                }

                private IContainerNodeData getOrCreateFutureFolderNodeData(FutureFolder futureFolder, string path,
                    out bool isFirstOccurrenceOfNode)
                {
                    Func<FutureFolder, IContainerNodeData> createContainerNodeDataFunc =
                        f => new FutureFolderTreeNodeData(f);
                    return getOrCreateContainerNodeData(futureFolder, createContainerNodeDataFunc, path,
                        out isFirstOccurrenceOfNode);
                }

                /// <summary>
                /// Returns the node for a container entity, creating it and indexing it by entity
                /// and path the first time; isFirstOccurrenceOfNode tells the caller the node is
                /// new. A null entity or path falls back to the undefined-location header, and a
                /// path outside $ to the single inaccessible header. Lookup is by entity, so the
                /// same entity seen under another path keeps its first node and path.
                /// </summary>
                private IContainerNodeData getOrCreateContainerNodeData<TEntityType>(TEntityType containerEntity,
                    Func<TEntityType, IContainerNodeData> createContainerNodeDataFunc, string path,
                    out bool isFirstOccurrenceOfNode) where TEntityType : IEntity
                {
                    isFirstOccurrenceOfNode = false;

                    if (containerEntity == null || path == null)
                    {
                        return getOrCreateUndefinedLocationNodeData(out isFirstOccurrenceOfNode);
                    }
                    if (!path.StartsWith(c_rootFolderPath)) // folder is not under the root folder so we must be given a link path which is not under root.
                    {
                        if (m_inaccessibleHeaderNodeData == null)
                        {
                            m_inaccessibleHeaderNodeData = new InaccessibleHeaderNodeData();
                            isFirstOccurrenceOfNode = true;
                        }
                        return m_inaccessibleHeaderNodeData;
                    }

                    if (!m_folderToNodeData.ContainsKey(containerEntity))
                    {
                        var folderData = createContainerNodeDataFunc(containerEntity);
                        m_folderToNodeData[containerEntity] = folderData;
                        m_pathToFolderMap[path] = folderData;
                        isFirstOccurrenceOfNode = true;
                    }

                    return m_folderToNodeData[containerEntity];
                }

                /// <summary>
                /// Single shared header for definitions without a folder path, created on first
                /// use.
                /// </summary>
                private IContainerNodeData getOrCreateUndefinedLocationNodeData(out bool isFirstOccurrenceOfNode)
                {
                    isFirstOccurrenceOfNode = false;
                    if (m_undefinedLocationNodeData == null)
                    {
                        m_undefinedLocationNodeData = new UndefinedLocationNodeData();
                        isFirstOccurrenceOfNode = true;
                    }

                    return m_undefinedLocationNodeData;
                }
            }

            /// <summary>
            /// Leaf node for one definition, tied to the container it was added under.
            /// </summary>
            private class EntityTreeNodeData : VaultTreeNodeDataWithParent<IEntity, IContainerNodeData>
            {
                public EntityTreeNodeData(IEntity entity, IContainerNodeData parentNodeData) : base(entity, parentNodeData)
                {
                }
            }

            /// <summary>
            /// Header node for definitions with no folder. It has no paths to root, so the parent
            /// walk in AddDefinitions stops at it.
            /// </summary>
            private class UndefinedLocationNodeData : ContainerNodeData<HeaderEntity>
            {
                public UndefinedLocationNodeData() : base(new HeaderEntity(Resource.CopyDesignUndefinedLocationFolder,
                    new ImageInfo(Resource.CopyDesignUndefinedLocationFolder,
                        () => Utils.FrameworkVaultImages.GetImage(Utils.FrameworkVaultImages.ImageIds16.FolderClosed))))
                {
                }

                public override IEnumerable<string> GetPathsToRoot()
                {
                    return Enumerable.Empty<string>();
                }
            }

            #endregion
        }

        /// <summary>
        /// Drag and clipboard payload for a single folder, stored under its own format name.
        /// </summary>
        private class FolderClipboardData
        {
            public static string ClipboardFormat = "CopyDesignFolderClipboardData";

            public FolderClipboardData(IEntity folderEntity)
            {
                FolderEntity = folderEntity;
            }

            public IEntity FolderEntity { get; private set; }

            /// <summary>
            /// Returns null when the data has no entry in this format, or when that entry is not a
            /// FolderClipboardData.
            /// </summary>
            public static FolderClipboardData GetClipboardData(IDataObject dataObject)
            {
                FolderClipboardData clipboardData = null;
                if (dataObject.GetDataPresent(ClipboardFormat))
                {
                    clipboardData = dataObject.GetData(ClipboardFormat) as FolderClipboardData;
                }

                return clipboardData;
            }
        }

        /// <summary>
        /// Decides which tree cells can be edited and with which editor, and applies edits to the
        /// copy-design model. Name and destination path edits go to the model's override calls, and
        /// other properties go to the model's property editor. Between BeginReplaceAll and
        /// EndReplaceAll, edits are collected and applied together.
        /// </summary>
        private class TreeViewPropertyEditorProvider : IPropertyEditorProvider
        {
            public const string EntityName = "Name";

            /// <summary>
            /// Last values taken as valid for name and destination folder.
            /// IsPropertyInstanceEditable refreshes them, and both are passed by reference to the
            /// validation helper.
            /// </summary>
            private string m_lastValidName;
            private string m_lastValidDestinationFolder;

            private CopyDesignModel m_copyDesignModel;

            /// <summary>
            /// Non-null only during a replace-all; maps each edited entity to its new value.
            /// </summary>
            private Dictionary<IEntity, object> m_replaceAllChanges;

            /// <summary>
            /// Property of the most recent edit in the current replace-all; EndReplaceAll applies
            /// the whole batch to this one property.
            /// </summary>
            private PropertyDefinition m_currentEditedPropDef;

            private CopyDesignPropertyEditor CopyDesignPropEditor
            {
                get { return m_copyDesignModel.CopyDesignPropEditor; }
            }

            public TreeViewPropertyEditorProvider(CopyDesignModel copyDesignModel)
            {
                m_copyDesignModel = copyDesignModel;
            }
            public void BeginReplaceAll()
            {
                m_replaceAllChanges = new Dictionary<IEntity, object>();
            }

            /// <summary>
            /// Applies the batch by property: destination paths and names become string overrides
            /// keyed by entity, and anything else goes to the property editor. Nothing is applied
            /// when no edit arrived. Both fields are cleared afterwards in every case.
            /// </summary>
            public void EndReplaceAll()
            {
                if (m_replaceAllChanges != null && m_currentEditedPropDef != null)
                {
                    if (m_currentEditedPropDef.SystemName == "CopyDesign:DestinationPath")
                    {
                        m_copyDesignModel.SetCopiedDefinitionsDestinationFolderOverride(
                            m_replaceAllChanges.ToDictionary(t => t.Key, t => (string)t.Value));
                    }
                    else if (m_currentEditedPropDef.SystemName == EntityName)
                    {
                        m_copyDesignModel.SetCopiedDefinitionsNameOverride(
                            m_replaceAllChanges.ToDictionary(t => t.Key, t => (string)t.Value));
                    }
                    else
                    {
                        CopyDesignPropEditor.SetPropertyValue(m_currentEditedPropDef, m_replaceAllChanges);
                    }
                }

                m_currentEditedPropDef = null;
                m_replaceAllChanges = null;
            }

            /// <summary>
            /// Destination path gets a Vault folder text box and name a plain text box. Any other
            /// property gets the default editor only when the model's property editor has one for
            /// it, and no editor otherwise.
            /// </summary>
            public PropertyEditor GetEditor(PropertyDefinition propDef)
            {
                if (propDef.SystemName == "CopyDesign:DestinationPath")
                {
                    return PropertyEditor.VaultFolderEditorTextBox;
                }
                if (propDef.SystemName == EntityName)
                {
                    return PropertyEditor.TextBox;
                }
                if (!CopyDesignPropEditor.HasEditor(propDef))
                {
                    return PropertyEditor.None;
                }
                return PropertyEditor.Default;
            }

            /// <summary>
            /// Only definition rows are editable. Name is editable unless the definition is a copy
            /// using a numbering scheme other than the model's None scheme, and destination path is
            /// always editable. Any property, Name included, is also editable when the property
            /// editor allows it for the base entity's iteration. The current name or folder is
            /// remembered for later validation.
            /// </summary>
            public bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef)
            {
                var definitionEntity = entity as DefinitionEntity;
                if (definitionEntity == null || definitionEntity.Definition == null)
                {
                    return false;
                }

                bool allowNameEditing = propDef.SystemName == EntityName;

                var numberingScheme = definitionEntity.Definition.CopyInfo?.NumberingScheme;
                if (definitionEntity.Definition.IsCopy && numberingScheme != m_copyDesignModel.NoneNumberingScheme)
                {
                    allowNameEditing = false;
                }

                bool allowDestinationFolderEditing =
                    propDef.SystemName == "CopyDesign:DestinationPath";

                if (allowNameEditing && m_lastValidName != definitionEntity.EntityName)
                {
                    m_lastValidName = definitionEntity.EntityName;
                }

                if (allowDestinationFolderEditing &&
                    m_lastValidDestinationFolder != definitionEntity.Definition.FolderPath)
                {
                    m_lastValidDestinationFolder = definitionEntity.Definition.FolderPath;
                }

                bool allowFilePropEdit = CopyDesignPropEditor.IsPropertyEditable(
                    definitionEntity.BaseEntity.EntityIterationId, propDef);

                return (allowNameEditing || allowDestinationFolderEditing || allowFilePropEdit);
            }

            /// <summary>
            /// Validation is handed to CopyDesignPropertyUtils, which receives the remembered last
            /// valid name and folder by reference and may update them.
            /// </summary>
            public bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef,
                ref object editValue, BaseContainerValidateEditorEventArgs e)
            {
                return CopyDesignPropertyUtils.ValidatePropertyEdit(ref editValue, propDef, ref m_lastValidName,
                    ref m_lastValidDestinationFolder, e);
            }

            /// <summary>
            /// Outside a replace-all, name and destination edits go straight to the model: a
            /// destination path copies the single definition there, and a name sets its name
            /// override. During a replace-all, every edit is only recorded, keyed by the
            /// definition's entity, and its property is remembered. Rows that are not definitions
            /// are ignored.
            /// </summary>
            public void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue)
            {
                var definitionEntity = entity as DefinitionEntity;
                if (definitionEntity == null)
                {
                    return;
                }

                if (propDef.SystemName == "CopyDesign:DestinationPath" ||
                    propDef.SystemName == EntityName)
                {
                    // Only leading whitespace is removed from name and destination values.
                    string strVal = editValue.ToString().TrimStart();

                    if (m_replaceAllChanges == null)
                    {
                        if (propDef.SystemName == "CopyDesign:DestinationPath")
                        {
                            m_copyDesignModel.CopyDefinitionsTo(
                                new List<CopyDesignEntityDefinition> { definitionEntity.Definition }, strVal);
                        }
                        else if (propDef.SystemName == EntityName)
                        {
                            m_copyDesignModel.SetCopiedDefinitionsNameOverride(definitionEntity.Definition, strVal);
                        }
                    }
                    else
                    {
                        m_currentEditedPropDef = propDef;
                        m_replaceAllChanges[definitionEntity.Definition.Entity] = strVal;
                    }
                }
                else
                {
                    if (m_replaceAllChanges == null)
                    {
                        CopyDesignPropEditor.SetPropertyValue(definitionEntity.Definition, propDef,
                            editValue);
                    }
                    else
                    {
                        m_currentEditedPropDef = propDef;
                        m_replaceAllChanges[definitionEntity.Definition.Entity] = editValue;
                    }
                }
            }

            /// <summary>
            /// Hands the editor's text selection setup to CopyDesignPropertyUtils.
            /// </summary>
            public void SetPropertySelection(PropertyDefinition propDef, DevExpress.XtraEditors.TextEdit edit)
            {
                CopyDesignPropertyUtils.SetPropertySelection(propDef, edit);
            }
        }

        #endregion
    }
}
