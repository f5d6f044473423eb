/*
 * Shows copy design definitions in a tree grouped by destination folder path, and turns folder
 * menu commands, drag and drop and in-place edits into calls on the copy design model.
 * SetDataSource stores the model. When the control is visible, configureColumns builds a column
 * configuration and a DefinitionsInFolderViewTreeModel and binds both to the inner tree; while
 * hidden, that work waits on m_isConfigureColumnsPending until the VisibleChanged handler runs it.
 * The tree model gathers definitions to remove and re-add between the model's BeginEvents and
 * EndEvents and applies them to a TreeViewDataSet that indexes folders, containers and
 * definitions. While the control is hidden it only marks itself dirty and reloads fully on
 * SetActive. Folder items and drops gather every definition under a folder and copy, reuse or
 * relocate them, while the nested editor provider applies Name and destination path edits at once
 * or in a find-and-replace batch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Properties;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.TreeModelUtilities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Models.Styling.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;
using Task = System.Threading.Tasks.Task;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    /// <summary>
    /// This control depicts the definitions in the copy design tool in a hierarchical folder structure per the definition path.
    /// </summary>
    internal class CopyDesignFolderViewControl 
        : XtraUserControl, ICopyDesignMainViewHandler
    {
        #region Private Member Variables

        /// <summary>
        /// Model whose definitions are shown. SetDataSource subscribes its Reset and EndEvents and
        /// removes those handlers from the previous instance before replacing it.
        /// </summary>
        private Models.CopyDesignModel m_model;
        /// <summary>
        /// Supplies the connection, property extensions and entity class ids used by
        /// configureColumns, and is passed to every context menu set.
        /// </summary>
        private CopyDesignSettings m_settings;

        /// <summary>
        /// Handed to the tree configuration and read only inside configureColumns, so a change
        /// takes effect the next time columns are configured.
        /// </summary>
        public string PersistenceKey { get; set; } = "CopyDesign-FoldersPanel";

        /// <summary>
        /// Created anew by each configureColumns call and null before the first one, so handlers
        /// that use it check for null.
        /// </summary>
        private DefinitionsInFolderViewTreeModel m_treeModel;

        /// <summary>
        /// Cancelled in OnHandleDestroyed and passed to every context menu set, so work those menus
        /// start can see that this control's handle is gone.
        /// </summary>
        private readonly CancellationTokenSource m_ctsHandleDestroyed;

        /// <summary>
        /// False for a secondary view: only the Name column is added initially, and the flag is
        /// passed on to AppendStandardMenuItems.
        /// </summary>
        private bool m_isMainView;
        /// <summary>
        /// Observable of selected references, passed to AppendStandardMenuItems when a definition
        /// menu opens. It stays null until SetSelectedReferencesModel is called.
        /// </summary>
        private ObservableProperty<IEnumerable<ReferenceEntity>> m_selectedReferencesModel;

        #region Member variables for initialization
        
        /// <summary>
        /// Set when a model arrives while the control is hidden. reloadGrid returns early while it
        /// is set, and the VisibleChanged handler runs configureColumns and clears it.
        /// </summary>
        private bool m_isConfigureColumnsPending;
        /// <summary>
        /// Forwarded to each property extension when its available property definitions are listed
        /// in configureColumns.
        /// </summary>
        private bool m_initialConnectionProvided;
        /// <summary>
        /// Forwarded to every context menu set built for right-clicks and drags.
        /// </summary>
        private bool m_includeLibraries;

        #endregion Member variables for initialization

        /// <summary>
        /// Rebuilt on each SetDataSource call and attached to the column configuration.
        /// Find-and-replace start and end notifications are routed to it.
        /// </summary>
        private TreeViewPropertyEditorProvider m_treeViewPropertyEditorProvider;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Inner tree that renders the nodes. Most view-handler members near the end of the class
        /// forward to it.
        /// </summary>
        private ThemedVaultTreeControl vaultTreeControl;

        #endregion Member Variables


        #region Constructors / Form events

        /// <summary>
        /// Constructor for the copy design control.
        /// </summary>
        public CopyDesignFolderViewControl()
        {
            // Must run first, because it creates vaultTreeControl, which the following lines
            // configure.
            InitializeComponent();
            m_ctsHandleDestroyed = new CancellationTokenSource();
            // Multi-select and dragging let several definitions or one folder be dragged.
            // customizeClipboardData decides what goes on the data object, and OnDragOver and
            // OnDrop handle the target side.
            vaultTreeControl.OptionsBehavior.MultiSelect = true;
            vaultTreeControl.OptionsBehavior.IsDragSource = true;
            vaultTreeControl.OptionsCustomizations.CustomizeClipboardDataHandler = customizeClipboardData;
            vaultTreeControl.OptionsCustomizations.DragOverHandler = OnDragOver;
            vaultTreeControl.OptionsCustomizations.DropHandler = OnDrop;
            // The tree calls these style handlers per row and per cell while painting, so their
            // lookups run often.
            vaultTreeControl.OptionsCustomizations.GetRowStyleHandler = ConfigureRowStyle;
            vaultTreeControl.OptionsCustomizations.GetCellStyleHandler = ConfigureCellStyle;
            vaultTreeControl.AllowFocusColumnChanged += VaultTreeControl_AllowFocusColumnChanged;

            vaultTreeControl.SetImmediateEditorToFalse();
        }

        /// <summary>
        /// Stores the observable later handed to AppendStandardMenuItems for definition context
        /// menus.
        /// </summary>
        public void SetSelectedReferencesModel(ObservableProperty<IEnumerable<ReferenceEntity>> model)
        {
            m_selectedReferencesModel = model;
        }
      
        /// <summary>
        /// Exposes the inner tree itself as the view handler, bypassing this control's forwarding
        /// members.
        /// </summary>
        public ICopyDesignMainViewHandler MainView => vaultTreeControl;

        public IEnumerable<IEntity> SelectedEntities => vaultTreeControl.SelectedEntities;

        /// <summary>
        /// Binds the control to settings and a model, or detaches it when model is null. Settings,
        /// flags and a new editor provider are stored before any check, so they change even when
        /// the same model instance is passed again and the method returns early. A new model has
        /// its columns configured at once when visible and deferred otherwise, and Reset and
        /// EndEvents move from the old model to the new one.
        /// </summary>
        public void SetDataSource(CopyDesignSettings settings, Models.CopyDesignModel model, bool includeLibraries, bool initialConnectionProvided = false, bool mainView = true)
        {
            m_settings = settings;
            m_initialConnectionProvided = initialConnectionProvided;
            m_includeLibraries = includeLibraries;
            
            m_treeViewPropertyEditorProvider = new TreeViewPropertyEditorProvider(model);

            m_isMainView = mainView;
            if (model != null)
            {
                if (ReferenceEquals(m_model, model))
                {
                    // Since the copy design model does not support replacing an existing model with another instance,
                    // bail out to avoid resetting ourselves unnecessarily and expensively.
                    return;
                }

                // Unsubscribing first keeps the old model's events from reloading this grid after
                // the swap.
                if (m_model != null)
                {
                    m_model.Reset -= m_model_Reset;
                    m_model.EndEvents -= m_model_EndEvents;
                }
                m_model = model;


                // Columns and the tree model are built only while visible. When hidden, the flag
                // leaves that work to CopyDesignFolderViewControl_VisibleChanged.
                if (Visible)
                {
                    configureColumns();
                    updateBars();
                }
                else
                {
                    m_isConfigureColumnsPending = true;
                }

                // Handlers are attached after the first configuration, so only later model
                // activity triggers reloadGrid through them.
                m_model.Reset += m_model_Reset;
                m_model.EndEvents += m_model_EndEvents;
            }
            else
            {
                // Detaching: the model's handlers are removed and the field cleared so no further
                // events reach this control.
                if (m_model != null)
                {
                    m_model.Reset -= m_model_Reset;
                    m_model.EndEvents -= m_model_EndEvents;
                    m_model = null;
                }

                // Sets the original tree state of the tree view (used when changing models)
                m_isConfigureColumnsPending = false;

                // Clears the inner tree's configuration and data so nothing of the detached model
                // stays visible. IsFullyInitialized then reports that configureColumns must run
                // again.
                vaultTreeControl.SetDataSource(null, null, true);

                IsFullyInitialized = false;
            }

        }

        /// <summary>
        /// Hands the shared bar and docking controller to the inner tree.
        /// </summary>
        public void SetBarController(BarAndDockingController barAndDockingController)
        {
            vaultTreeControl.BarAndDockingController = barAndDockingController;
        }

        /// <summary>
        /// Row style callback. The reference whose child is this row's definition styles the row
        /// first, then the model-wide row styling runs after it. Folder and header rows get only
        /// the model-wide step.
        /// </summary>
        private void ConfigureRowStyle(Style style, IEntity entity)
        {
            // Needs m_model to be set when the row holds a definition, since the lookup scans the
            // model's references.
            CopyDesignReference copyRef = GetReferenceByDefinitionEntity(entity);
            if (copyRef != null)
            {
                CopyDesignPropertyUtils.SetRowStyle(copyRef, style);
            }

            // BUGFIX: VPE-9785
            // Update row color according to CopyDesignModel stylingService scheme
            CopyDesignPropertyUtils.ConfigureRowStyle(m_model, style, entity);
        }

        /// <summary>
        /// Cell style callback. Only the Action column is colored, from the matching reference.
        /// Every other column returns without changes.
        /// </summary>
        private void ConfigureCellStyle(Style style, IEntity entity, PropertyDefinition propDef, object value)
        {
            if (propDef != CopyDesignPropertyUtils.ActionPropDef)
            {
                return;
            }

            CopyDesignReference copyRef = GetReferenceByDefinitionEntity(entity);
            if (copyRef != null)
            {
                CopyDesignPropertyUtils.SetCellColor(copyRef, style);
            }

        }

        /// <summary>
        /// Returns the first reference in the model whose Child equals the definition wrapped by
        /// entity. AllReferences is scanned linearly on every call. Non-definition entities such as
        /// folders and headers, and definitions without a reference, give null.
        /// </summary>
        private CopyDesignReference GetReferenceByDefinitionEntity(IEntity entity)
        {
            CopyDesignReference copyRef = null;
            if (entity is DefinitionEntity)
            {
                DefinitionEntity defEnt = entity as DefinitionEntity;
                if (defEnt != null)
                {
                    copyRef = m_model.AllReferences
                        .Where(x => x.Child == defEnt.Definition)
                        .FirstOrDefault();
                }
            }
            return copyRef;
        }


        #endregion Constructors / Form events


        #region Public Static Methods

        #endregion Public Static Methods

        #region Public Instance Methods
        /// <summary>
        /// Refreshes only while visible. When hidden, it sets the pending flag so the
        /// VisibleChanged handler repeats the work. The flag is cleared before reloadGrid because
        /// reloadGrid returns early while it is set.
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
        #endregion Public Instance Methods

        #region Protected Methods

        #endregion Protected Methods

        #region Private Methods
        
        /// <summary>
        /// Called when a Replace All batch starts. It puts the editor provider into collecting
        /// mode, so each replaced value is stored instead of being sent to the model one at a time.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllStart(object sender, EventArgs e)
        {
            if (m_treeViewPropertyEditorProvider != null)
            {
                m_treeViewPropertyEditorProvider.BeginReplaceAll();
            }
        }
        /// <summary>
        /// Called when the batch ends. The provider applies all collected values to the model in
        /// one call and leaves collecting mode.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllEnd(object sender, EventArgs e)
        {
            if (m_treeViewPropertyEditorProvider != null)
            {
                m_treeViewPropertyEditorProvider.EndReplaceAll();
            }
        }

        /// <summary>
        /// Returns at once while column configuration is pending, because no configured tree is
        /// bound to the model yet.
        /// </summary>
        private void reloadGrid()
        {
            if (m_isConfigureColumnsPending)
            {
                return;
            }

            List<DefinitionEntity> defs = new List<DefinitionEntity>();
            foreach (CopyDesignEntityDefinition copyDefinition in m_model.AllDefinitions)
            {
                defs.Add(new DefinitionEntity(copyDefinition));
            }
        }

        /// <summary>
        /// Fetches the column setting for a property system name and, if one exists, bars filtering
        /// and grouping while keeping it movable. Returns null when the configuration has no
        /// setting for that name.
        /// </summary>
        private ColumnSettings getAndInitializeListViewColumnSetting(VaultBrowserControl.Configuration config, string propDefSystemName)
        {
            ColumnSettings colSetting = config.GetColumnSettings(propDefSystemName);
            if (colSetting != null)
            {
                colSetting.CanBeFiltered = false;
                colSetting.CanBeGrouped = false;
                colSetting.CanBeMoved = true;
            }
            return colSetting;
        }

        /// <summary>
        /// Runs deferred work when the control becomes visible, in a fixed order: columns first so
        /// a tree model exists, then SetActive so changes missed while hidden cause a reload, then
        /// updateBars. Hiding the control does nothing here; the tree model notices through
        /// IsActive instead.
        /// </summary>
        private void CopyDesignFolderViewControl_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.Visible)
            {
                // Configure columns here if needed, then clear the flag.
                if (m_isConfigureColumnsPending)
                {
                    configureColumns();
                    m_isConfigureColumnsPending = false;
                }

                // It is possible that the model has been reset while we are hidden, so ensure
                // that our data is up to date by asking our model whether we should be updating.
                if (m_treeModel != null)
                {
                    // SetActive reloads only if the tree model marked itself dirty while IsActive
                    // returned false.
                    m_treeModel.SetActive();
                }

                // updateBars needs both settings and a model, so it is skipped for a control that
                // has never been given data.
                if (m_settings != null && m_model != null)
                {
                    updateBars();
                }
            }
        }



        /// <summary>
        /// Builds the context menu for the inner tree. When every selected entity is a definition,
        /// the copy design menu sets are used, the reference variant when the clicked entity is a
        /// reference. Otherwise the folder commands are offered. White-space clicks skip both
        /// branches. Select All is always removed, and GetContextMenu subscribers see the final
        /// contents.
        /// </summary>
        private void vaultTreeControl_GetContextMenu(object sender, GetContextMenuArgs e)
        {
            if (!e.InWhiteSpace)
            {
                // All returns true for an empty selection, so a click outside white space with
                // nothing selected takes the definition branch.
                bool isDefinition = e.SelectedEntities
                    .All(selectedEnt => selectedEnt is DefinitionEntity);

                if (isDefinition)
                {
                    CopyDesignContextMenus menus;

                    if (e.ClickedEntity is ReferenceEntity)
                    {
                        menus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, e, true, m_includeLibraries, null, m_ctsHandleDestroyed);
                    }
                    else
                    {
                        menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, e, m_includeLibraries, null, m_ctsHandleDestroyed);
                    }

                    menus.AppendStandardMenuItems(e, m_selectedReferencesModel, m_isMainView);
                }
                else
                {
                    // Folder operations:
                    List<MenuItem> menuItems = new List<MenuItem>();
                    // Each folder item gets the current menu args and hides itself unless exactly
                    // one folder or future folder is selected. Copy and Rename each start a new
                    // group.
                    FolderCopyMenuItem copyFolderMenu = new FolderCopyMenuItem(this, e, m_treeModel, m_model);
                    copyFolderMenu.BeginGroup = true;
                    menuItems.Add(copyFolderMenu);
                    FolderCopyToMenuItem copyFolderToMenu = new FolderCopyToMenuItem(this, e, m_treeModel, m_model);
                    menuItems.Add(copyFolderToMenu);
                    FolderReuseMenuItem revertFolderMenu = new FolderReuseMenuItem(this, e, m_treeModel, m_model);
                    menuItems.Add(revertFolderMenu);

                    // Rename is added only when the clicked folder maps to exactly one tree node
                    // that has a parent. The names of that parent's known children are gathered so
                    // the rename dialog knows which names are taken.
                    FolderRenameMenuItem renameFolderMenu = new FolderRenameMenuItem(this, e, m_treeModel, m_model);
                    var clickedNode = renameFolderMenu.GetSingleFolderFromSelectionSet();
                    if (clickedNode != null)
                    {
                        var selectedNodes = vaultTreeControl.GetEntityNodes(clickedNode);
                        if (selectedNodes.Count() == 1)
                        {
                            var selectedNode = selectedNodes.First();
                            var parentNode = selectedNode.ParentNodeData;
                            if (parentNode != null)
                            {
                                HashSet<string> inUse = new HashSet<string>();
                                var children = vaultTreeControl.GetKnownChildren(parentNode);
                                foreach (var n in children)
                                {
                                    inUse.Add(n.Entity.EntityName);
                                }

                                // Example: siblings A, B and C with C clicked give {A, B}. The
                                // clicked folder's own name is removed, so keeping it unchanged
                                // does not count as a clash.
                                inUse.Remove(clickedNode.EntityName);

                                renameFolderMenu.InUseFolderNames = inUse;
                                renameFolderMenu.BeginGroup = true;
                                menuItems.Add(renameFolderMenu);
                            }
                        }
                    }
                    // After a rename, the tree selects the new folder path passed back by the
                    // rename item.
                    renameFolderMenu.FolderRenamedFunc = (originalLoc, newLoc) =>
                    {
                        vaultTreeControl.SelectPath(newLoc);
                    };


                    if (menuItems.Any())
                    {
                        e.MenuContents.AddRange(menuItems);
                    }
                }
            }


            // Select All is dropped from every menu this control shows, whichever branch ran
            // above.
            MenuItem selectAllMenu =
                e.MenuContents.FirstOrDefault(m => m.ID == MenuItemIds.SelectAll);
            if (selectAllMenu != null)
            {
                e.MenuContents.Remove(selectAllMenu);
            }

            // Forwards the finished args to this control's own GetContextMenu subscribers.
            GetContextMenu?.Invoke(sender, e);
        }

        /// <summary>
        /// Both model notifications reload the grid. reloadGrid itself returns while column
        /// configuration is pending.
        /// </summary>
        private void m_model_EndEvents(object sender, EventArgs e)
        {
            reloadGrid();
        }

        private void m_model_Reset(object sender, EventArgs e)
        {
            reloadGrid();
        }

        #endregion Private Methods


        #region folder handling

        /// <summary>
        /// Base for the folder commands. It keeps the menu args, tree model, copy design model and
        /// the control that shows the wait cursor. By default it shows the item only when exactly
        /// one folder or future folder is selected.
        /// </summary>
        private class FolderMenuItemBase : MenuItem
        {
            protected GetContextMenuArgs m_args;
            protected DefinitionsInFolderViewTreeModel m_treeModel;
            protected CopyDesignModel m_model;
            protected Control m_waitingControl;

            public FolderMenuItemBase(string text, Image image, Control waitingControl, GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(text, image)
            {
                m_args = args;
                m_treeModel = treeModel;
                m_model = model;
                m_waitingControl = waitingControl;
                
                // Subclasses set OnExecute and may replace or override this update handler.
                OnUpdate = FolderSelectionOnUpdate;
            }

            protected virtual void FolderSelectionOnUpdate(MenuItem item, MenuItem.MenuItemState state)
            {
                var singleFolder = GetSingleFolderFromSelectionSet();
                // The folder needs to be selected.
                state.IsVisible = singleFolder != null;
            }

            /// <summary>
            /// Returns the single selected entity when the selection holds exactly one Folder or
            /// FutureFolder. Zero, several, or non-folder selections give null.
            /// </summary>
            public IEntity GetSingleFolderFromSelectionSet()
            {
                IEntity clickedEntity = m_args.SelectedEntities.FirstOrDefault();
                if (m_args.SelectedEntities.Count() != 1 ||
                    !(clickedEntity is Folder || clickedEntity is FutureFolder))
                {
                    return null;
                }
                return clickedEntity;
            }

            /// <summary>
            /// Collects every definition below the selected folder, nested subfolders included,
            /// through the tree model's data set. Returns empty when no single folder is selected
            /// or the folder has no node.
            /// </summary>
            protected IEnumerable<CopyDesignEntityDefinition> getDefsFromSingleFolder()
            {
                IEntity folderEntity = GetSingleFolderFromSelectionSet();

                if (folderEntity != null)
                {
                    return m_treeModel.GetAllChildDefinitions(folderEntity);
                }

                return Enumerable.Empty<CopyDesignEntityDefinition>();
            }
        }

        /// <summary>
        /// Reuse command: reverts every definition under the folder in one RevertDefinitions call.
        /// </summary>
        class FolderReuseMenuItem : FolderMenuItemBase
        {
            public FolderReuseMenuItem(Control waitingControl, Currency.GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.ReuseMenuText, VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.ReuseAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderReuseOnExecute;
            }

            protected void FolderReuseOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var defs = getDefsFromSingleFolder();
                // An empty folder makes no model call and shows no wait cursor.
                if (defs.Any())
                {
                    // BUGFIX: VPE-9592
                    // Change mouse cursor to hourglass
                    using (new ControlWaitCursorScoper(m_waitingControl))
                    {
                        // The wait cursor stays on the waiting control only for the duration of
                        // this call.
                        m_model.RevertDefinitions(defs);
                    }
                }
            }
        }

        /// <summary>
        /// Copy command: marks every definition under the folder for copying with a single
        /// CopyDefinitions call.
        /// </summary>
        class FolderCopyMenuItem : FolderMenuItemBase
        {
            public FolderCopyMenuItem(Control waitingControl, Currency.GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.CopyMenuText, VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.CopyAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderCopyOnExecute;
            }

            protected void FolderCopyOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var defs = getDefsFromSingleFolder();
                if (defs.Any())
                {
                    // BUGFIX: VPE-9592
                    // Change mouse cursor to hourglass
                    using (new ControlWaitCursorScoper(m_waitingControl))
                    {
                        m_model.CopyDefinitions(defs);
                    }
                }
            }
        }

        /// <summary>
        /// Copy To command: moves the copy destination of every definition under the folder to a
        /// new folder, keeping each definition's path relative to the clicked folder. The target
        /// comes from DestinationFolderPath when set, as drops and renames do, and from a folder
        /// picker otherwise.
        /// </summary>
        class FolderCopyToMenuItem : FolderMenuItemBase
        {
            /// <summary>
            /// Full target path for the clicked folder itself, not for its parent. When null or
            /// empty, the execute handler asks the user.
            /// </summary>
            public string DestinationFolderPath { get; set; }

            public FolderCopyToMenuItem(Control waitingControl, Currency.GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.CopyToMenuText, VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.CopyAction), waitingControl, args, treeModel, model)
            {
                OnExecute = FolderCopyToOnExecute;
            }

            /// <summary>
            /// Starts from the base visibility, then also hides the item for the vault root folder,
            /// so the root cannot be copied as a whole.
            /// </summary>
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

            protected void FolderCopyToOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var folderEntity = GetSingleFolderFromSelectionSet();
                var defs = getDefsFromSingleFolder();
                if (folderEntity != null && defs.Any())
                {
                    // The folder's full name is the prefix that is cut from each definition path
                    // below. A folder reporting no path throws.
                    string folderEntityPath = getFolderPathFromEntity(folderEntity);

                    if (string.IsNullOrEmpty(folderEntityPath))
                    {
                        throw new System.Exception("Invalid parent folder");
                    }

                    string destinationFolder = null;
                    if (string.IsNullOrEmpty(DestinationFolderPath))
                    {
                        // The picker allows creating new folders, shows linked and future folders,
                        // and restores the last chosen path under its own persistence key.
                        var createFolderSettings = new SelectVaultFolderSettings(m_treeModel.VaultConnection);
                        createFolderSettings.AllowNewFolderCreation = true;
                        createFolderSettings.InitialLevelsOfTreeExpansion = 1;
                        createFolderSettings.PersistenceKey = "CopyDesignSelectFolder";
                        createFolderSettings.ShowLinkedFolders = true;
                        createFolderSettings.RestoreLastFolderPath = true;
                        createFolderSettings.AreFutureFoldersEnabled = true;
                        // Future folders already known to the open copy design dialog, if one
                        // exists, are offered as choices too.
                        var futureFolders = CopyDesignDialog.Instance?.FutureFolders;
                        if (futureFolders != null && futureFolders.Any())
                        {
                            createFolderSettings.AddFutureFolders(futureFolders);
                        }

                        // A null result, such as a cancelled picker, leaves destinationFolder null
                        // and the method ends without changes. Example: picking $/Dest for folder
                        // Parts gives $/Dest/Parts.
                        var folderResult = Library.SelectVaultFolder(createFolderSettings);
                        if (folderResult != null)
                        {
                            destinationFolder = folderResult.SelectedFolderFullName + "/" + folderEntity.EntityName;
                        }
                    }
                    else
                    {
                        destinationFolder = DestinationFolderPath;
                    }

                    if (!string.IsNullOrEmpty(destinationFolder))
                    {
                        // Each definition's folder path has the clicked folder's path cut from its
                        // start and the destination put in its place. Example: moving $/A/Parts to
                        // $/B/Parts maps $/A/Parts to $/B/Parts and $/A/Parts/Sub to
                        // $/B/Parts/Sub.
                        Dictionary<CopyDesignEntityDefinition, string> newDestinations = new Dictionary<CopyDesignEntityDefinition, string>();
                        foreach (CopyDesignEntityDefinition copyDefinition in defs)
                        {
                            string copyDefFolderPath = copyDefinition.FolderPath;
                            // The prefix test ignores case. A definition whose path does not start
                            // with the folder path is left out of the dictionary and keeps its
                            // destination.
                            if (copyDefFolderPath.StartsWith(folderEntityPath, System.StringComparison.InvariantCultureIgnoreCase))
                            {
                                string newCopyDefFolderPath = destinationFolder + copyDefFolderPath.Remove(0, folderEntityPath.Length);
                                newDestinations[copyDefinition] = newCopyDefFolderPath;
                            }
                        }
                        // BUGFIX: VPE-9592
                        // Change mouse cursor to hourglass
                        using (new ControlWaitCursorScoper(m_waitingControl))
                        {
                            // All new destinations go to the model in a single read-only
                            // dictionary, under the wait cursor.
                            m_model.CopyDefinitionsTo(newDestinations.ToDictionaryReadonly());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rename command for future folders. A rename is carried out as a Copy To of the folder's
        /// definitions into a sibling folder with the new name, followed by removing the old folder
        /// from the tree model.
        /// </summary>
        class FolderRenameMenuItem : FolderMenuItemBase
        {
            /// <summary>
            /// Sibling names handed to the rename dialog's view model. The context menu builder
            /// sets them only when it adds this item.
            /// </summary>
            public IEnumerable<string> InUseFolderNames { get; set; }
            /// <summary>
            /// Called with the old full name and the new destination path after a rename. The
            /// context menu uses it to select the new folder.
            /// </summary>
            public Action<string, string> FolderRenamedFunc { get; set; }

            public FolderRenameMenuItem(Control waitingControl, Currency.GetContextMenuArgs args, DefinitionsInFolderViewTreeModel treeModel, CopyDesignModel model)
                : base(Resource.RenameFolderMenuItemText, null, waitingControl, args, treeModel, model)
            {
                OnExecute = FolderRenameOnExecute;
                // Replaces the base update handler, so visibility depends on the selection being a
                // FutureFolder and an existing server folder never shows Rename.
                OnUpdate = FolderRenameOnUpdate;
            }

            protected void FolderRenameOnUpdate(MenuItem item, MenuItem.MenuItemState state)
            {
                var folder = GetSingleFolderFromSelectionSet();

                // The folder needs to be selected.             
                state.IsVisible = folder != null && folder is FutureFolder;
            }

            /// <summary>
            /// Opens the folder dialog as a rename. On a result, it copies the definitions to the
            /// new path, removes the old nodes and reports the change. A cancelled dialog leaves
            /// everything as it was.
            /// </summary>
            protected void FolderRenameOnExecute(MenuItem item, MenuItem.MenuItemState state)
            {
                var createFolderSettings = new CreateVaultFolderSettings(m_treeModel.VaultConnection, null);
                var folderEntity = GetSingleFolderFromSelectionSet() as FutureFolder;
                if (folderEntity == null)
                {
                    return;
                }
                
                // The dialog starts with the current name, and the view model gets the sibling
                // names.
                createFolderSettings.InitialFolderName = folderEntity.EntityName;
                createFolderSettings.Caption = "Rename Folder";

                // The old full name is saved before anything changes, since it is needed to remove
                // the old subtree afterwards.
                var oldFolderPath = folderEntity.FullName;
                createFolderSettings.OptionsExtensibility.ViewModel = new SelectVaultFolderDialog.CreateFutureFolderViewModel(createFolderSettings, InUseFolderNames);

                var results = Library.CreateVaultFolder(createFolderSettings);
                if (results != null)
                {
                    // Example: a future folder with FolderPath $/A renamed to New gets the
                    // destination $/A/New. Reusing the Copy To item with that destination moves
                    // every definition below the old folder, nested ones included.
                    FolderCopyToMenuItem copyToFolder = new FolderCopyToMenuItem(m_waitingControl, m_args, m_treeModel, m_model);

                    copyToFolder.DestinationFolderPath = folderEntity.FolderPath + "/" + results.EntityName;
                    copyToFolder.OnExecute(copyToFolder, state);

                    // Removing by the old path drops the old folder and its subtree from the data
                    // set and raises EntitiesRemoved for them.
                    m_treeModel.RemoveFolderAtPath(oldFolderPath);

                    if (FolderRenamedFunc != null)
                    {
                        FolderRenamedFunc(oldFolderPath, copyToFolder.DestinationFolderPath);
                    }

                }
            }
        }

        /// <summary>
        /// Tree model that lists copy design definitions under their destination folders. A full
        /// load builds a TreeViewDataSet on a worker thread and swaps it in. Between the model's
        /// BeginEvents and EndEvents, it gathers definitions to remove and re-add, then applies
        /// them to the current data set and raises EntitiesRemoved and NodesAdded. While the owning
        /// control reports inactive, change events only set a dirty flag, and SetActive reloads.
        /// </summary>
        internal class DefinitionsInFolderViewTreeModel : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
        {
            /// <summary>
            /// Path of the vault root. GetChildren(null) looks up the root node under it, and
            /// folder paths not starting with it go under the inaccessible header.
            /// </summary>
            private const string c_rootFolderPath = "$";

            private readonly Connection m_conn;
            private readonly CopyDesignModel m_model;
            private readonly PropertyDefinition m_entityIconPropDef;

            /// <summary>
            /// Current snapshot of nodes. loadDefinitionsAsync replaces it as a whole, and
            /// incremental updates change it in place. It starts as the shared empty data set.
            /// </summary>
            private TreeViewDataSet m_dataSet = s_emptyDataSet;

            /// <summary>
            /// Supplied by the owning control. When it returns false, change events are not tracked
            /// one by one and the model is marked dirty instead.
            /// </summary>
            private Func<bool> IsActive { get; set; }
            /// <summary>
            /// Set when changes arrive while inactive. SetActive clears it and reloads from the
            /// model.
            /// </summary>
            private bool m_isDirty;

            /// <summary>
            /// Definitions to remove and re-add when the current event batch ends; both sets are
            /// cleared on BeginEvents. A definition in both is removed first and then added back,
            /// which moves its node to its new folder or name.
            /// </summary>
            private HashSet<CopyDesignEntityDefinition> m_defsAdded = new HashSet<CopyDesignEntityDefinition>();
            private HashSet<CopyDesignEntityDefinition> m_defsRemoved = new HashSet<CopyDesignEntityDefinition>();

            public event EventHandler RootContentLoading;
            public event EventHandler RootContentLoaded;

            /// <summary>
            /// Subscribes to the model's batch, change and reset events. The connection's property
            /// manager is queried here, so the connection must be set.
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

            public Connection VaultConnection
            {
                get
                {
                    return m_conn;
                }
            }

            /// <summary>
            /// Starts a full reload and returns at once without awaiting it. Completion is visible
            /// only through RootContentLoaded.
            /// </summary>
            public void LoadFromModel()
            {
                loadDefinitionsAsync(m_model.AllDefinitions).Forget();
            }

            public void SetActive()
            {
                if (m_isDirty)
                {
                    // The flag is cleared before reloading, so a second call does nothing until
                    // new changes are missed.
                    m_isDirty = false;
                    LoadFromModel();
                }
            }

            /// <summary>
            /// A model reset always reloads, whether the control is active or not.
            /// </summary>
            private void model_Reset(object sender, EventArgs e)
            {
                this.LoadFromModel();
            }

            /// <summary>
            /// Folds one change notification into the pending sets, or only marks the model dirty
            /// while inactive.
            /// </summary>
            private void model_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
            {
                if (IsActive())
                {
                    // Upon a changed reference we should remove and re-add the child definition
                    //  to reflect the new parent-child relationship
                    m_defsAdded.UnionWith(e.DefinitionsAdded);
                    // Order matters. Example: a definition listed as both added and removed in
                    // this event is added, then subtracted from the additions, then put into the
                    // removals, so it ends up in the removed set only.
                    m_defsRemoved.ExceptWith(e.DefinitionsAdded);
                    m_defsAdded.ExceptWith(e.DefinitionsRemoved);
                    m_defsRemoved.UnionWith(e.DefinitionsRemoved);

                    if (e.ReferencesModified.Any())
                    {
                        // BUGFIX: VPE-9622
                        // Limit definitions to re-add as children to reflected modified references. Editing a reference required
                        //  re-adding modified references even if the reference child was not among those modified definitions.
                        //  However re-adding reference children which were also other modified definitions lead to duplicate children in the tree.
                        List<CopyDesignEntityDefinition> refChildModified = new List<CopyDesignEntityDefinition>();
                        // Each modified reference contributes its child once, unless the child is
                        // already a modified definition, which the block below handles. Putting
                        // the child in both sets re-creates its node.
                        foreach (var refModified in e.ReferencesModified)
                        {
                            CopyDesignEntityDefinition refUpdateChild = refModified.Reference.Child;
                            if (!e.DefinitionsModified.Contains(refUpdateChild)
                                && !refChildModified.Contains(refUpdateChild))
                            {
                                // Child reference is not also a modified definition. Add for forced children update.
                                refChildModified.Add(refUpdateChild);
                            }
                        }
                        if (refChildModified.Any())
                        {
                            m_defsAdded.UnionWith(refChildModified);
                            m_defsRemoved.UnionWith(refChildModified);
                        }
                    }

                    // Add new children tree nodes to reflect changes after refresh
                    if (e.DefinitionsModified != null
                        && e.DefinitionsModified.Any())
                    {
                        // Modified definitions go into both sets, so each is removed and added
                        // again with its current folder and name.
                        m_defsAdded.UnionWith(e.DefinitionsModified); 
                        m_defsRemoved.UnionWith(e.DefinitionsModified);
                    }
                }
                else
                {
                    // While inactive, individual changes are not tracked; the dirty flag makes
                    // SetActive do a full reload.
                    m_isDirty = true;
                }

            }

            /// <summary>
            /// A destination folder change is handled as a removal and re-addition of each affected
            /// definition, so its node moves under the new folder.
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
            /// Name changes take the same removal and re-addition path, so each node shows its new
            /// name.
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

            public event EventHandler<TreeRelationshipEventArgs> NodesAdded;
            public event EventHandler<EntitiesEventArgs> EntitiesRemoved;

            /// <summary>
            /// The empty accessors discard subscriptions to this event and to NodesEntityReplaced,
            /// so neither is ever raised; updates always arrive as removals and additions.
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
            /// <summary>
            /// At the end of a model batch, pending removals and additions are applied if there are
            /// any, ignoring any fault or cancellation in that work. EndUpdates is raised in every
            /// case. The sets are cleared at the next BeginEvents, not here.
            /// </summary>
            private async void model_EndEvents(object sender, EventArgs e)
            {
                if (m_defsAdded.Any() || m_defsRemoved.Any())
                {
                    // Fetch the parent folders for the changed definitions to make
                    // sure the correct full path is provided to the tree nodes
                    // that will be created
                    await updateDefinitionsAsync(m_defsAdded.ToList(), m_defsRemoved.ToList())
                        .IgnoreFaultAndCancellation();
                        
                }
                processEndUpdates();
            }

            public event EventHandler EndUpdates;

            private void processEndUpdates()
            {
                if (EndUpdates != null)
                {
                    EndUpdates(this, EventArgs.Empty);
                }
            }


            /// <summary>
            /// Raises BeginUpdates, then empties the pending sets so each batch starts clean.
            /// </summary>
            private void model_BeginEvents(object sender, EventArgs e)
            {
                if (BeginUpdates != null)
                {
                    BeginUpdates(this, EventArgs.Empty);
                }

                m_defsAdded.Clear();
                m_defsRemoved.Clear();
            }

            /// <summary>
            /// A node can expand only when it is a container with an entry in the current data
            /// set's contents map. Leaves and unknown containers give false, never null.
            /// </summary>
            public System.Nullable<bool> CanExpand(IVaultTreeNodeData nodeData)
            {
                var node = nodeData as IContainerNodeData;
                if (node == null)
                {
                    return false;
                }

                return m_dataSet.ContainerContents.ContainsKey(node);
            }

            /// <summary>
            /// Everything is already in memory, so the tree gets this model back as a completed
            /// reporter and reads children through GetChildren. Depth and the token are not used.
            /// </summary>
            public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
            {
                // Since the nodes and their relationships are the defacto state
                // this operation is a state query
                return TaskUtil.CompletedTaskWithResult((IVaultTreeNodeRelationshipReporter)this);
            }

            /// <summary>
            /// Removes the folder at path and every folder and definition below it from the data
            /// set, then raises EntitiesRemoved once. An unknown path raises nothing.
            /// </summary>
            public void RemoveFolderAtPath(string path)
            {
                var removedEntities = m_dataSet.RemoveFolder(path);
                if (removedEntities.Any())
                {
                    if (EntitiesRemoved != null)
                    {
                        EntitiesRemoved(this, new EntitiesEventArgs(removedEntities));
                    }
                }
            }

            /// <summary>
            /// Full reload. The empty data set is put in place and RootContentLoading raised first,
            /// so the tree shows nothing while loading. Parent folders are loaded and a new
            /// TreeViewDataSet is built on the thread pool; its constructor includes the server
            /// folder lookup. After the await, the new set replaces the old one and
            /// RootContentLoaded is raised.
            /// </summary>
            private async Task loadDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> defs)
            {
                m_dataSet = s_emptyDataSet;
                // The event is copied to a local before the null check, so an unsubscribe between
                // check and call cannot leave a null delegate.
                var rootContentLoadingEvent = RootContentLoading;
                if (rootContentLoadingEvent != null)
                {
                    rootContentLoadingEvent(this, EventArgs.Empty);
                }

                var newDataSet = await Task.Run(() =>
                {
                    var fileIterations = defs.Select(d => d.Entity as FileIteration);
                    m_conn.FileManager.LoadParentFolders(fileIterations);
                    return new TreeViewDataSet(this, defs);
                });

                m_dataSet = newDataSet;

                var rootContentLoadedEvent = RootContentLoaded;
                if (rootContentLoadedEvent != null)
                {
                    rootContentLoadedEvent(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Incremental update. Parent folders for added definitions are loaded on the thread
            /// pool, with any failure ignored. Removals are then applied before additions, so a
            /// definition in both lists ends up with a fresh node. Results are reported through
            /// EntitiesRemoved and NodesAdded.
            /// </summary>
            private async Task updateDefinitionsAsync(IEnumerable<CopyDesignEntityDefinition> defsAdded, IEnumerable<CopyDesignEntityDefinition> defsRemoved)
            {
                await Task.Run(() =>
                {
                    var fileIterations = defsAdded.Select(d => d.Entity as FileIteration);
                    m_conn.FileManager.LoadParentFolders(fileIterations);
                }).IgnoreFault();

                var removedEntities = m_dataSet.RemoveDefinitions(defsRemoved);
                if (removedEntities.Any() && EntitiesRemoved != null)
                {
                    EntitiesRemoved(this, new EntitiesEventArgs(removedEntities));
                }

                // AddDefinitions runs after the await rather than inside Task.Run, server folder
                // query included.
                var addedNodes = m_dataSet.AddDefinitions(defsAdded);
                if (addedNodes.Any() && NodesAdded != null)
                {
                    // Every added node, whether folder, header or definition, is reported with the
                    // parent set for it during AddDefinitions; header nodes report a null parent
                    // unless one was set.
                    var relationshipArgs = new TreeRelationshipEventArgs();
                    foreach (var addedNode in addedNodes)
                    {
                        relationshipArgs.AddRelationship(addedNode.ParentNodeData, addedNode);
                    }
                    NodesAdded(this, relationshipArgs);
                }
            }

            /// <summary>
            /// With a null parent, returns the roots in a fixed order: the vault root folder, then
            /// the inaccessible header, then the undefined location header, each only if the data
            /// set has it. For any other node, returns the container's contents, or empty for
            /// leaves and containers not in the data set.
            /// </summary>
            public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
            {
                if (parent == null)
                {
                    var result = new List<IVaultTreeNodeData>();

                    IContainerNodeData rootFolderNodeData;
                    if (m_dataSet.PathToFolderMap.TryGetValue(c_rootFolderPath, out rootFolderNodeData))
                    {
                        result.Add(rootFolderNodeData);
                    }

                    var inaccessibleHeaderNodeData = m_dataSet.InaccessibleRootHeaderNodeData;
                    if (inaccessibleHeaderNodeData != null)
                    {
                        result.Add(inaccessibleHeaderNodeData);
                    }

                    var undefinedLocationNodeData = m_dataSet.UndefinedRootHeaderNodeData;
                    if (undefinedLocationNodeData != null)
                    {
                        result.Add(undefinedLocationNodeData);
                    }
                    return result;
                }
                else
                {
                    IContainerNodeData node = parent as IContainerNodeData;
                    if (node == null)
                    {
                        // Cannot have children since it is not a container.
                        return Enumerable.Empty<IVaultTreeNodeData>();
                    }

                    HashSet<IVaultTreeNodeData> children;
                    if (!m_dataSet.ContainerContents.TryGetValue(node, out children))
                    {
                        return Enumerable.Empty<IVaultTreeNodeData>();
                    }

                    // The data set's own HashSet is returned, not a copy, so it reflects later
                    // updates.
                    return children;
                }
            }

            /// <summary>
            /// Delegates to the data set. The result includes definitions in nested folders.
            /// </summary>
            public IEnumerable<CopyDesignEntityDefinition> GetAllChildDefinitions(IEntity parentEntity)
            {
                return m_dataSet.GetChildDefinitions(parentEntity);
            }

            /// <summary>
            /// Shared empty data set used before the first load and at the start of every reload.
            /// It has no tree model and holds no nodes.
            /// </summary>
            private readonly static TreeViewDataSet s_emptyDataSet = new TreeViewDataSet();

            #region TVDataSet

            /// <summary>
            /// Indexes of the current tree: folder paths to nodes (ignoring case), folder entities
            /// to nodes, containers to their contents, and definitions to their containers.
            /// AddDefinitions, RemoveFolder and RemoveDefinitions update these maps so nodes can be
            /// found by path, entity or definition.
            /// </summary>
            private class TreeViewDataSet
            {
                private DefinitionsInFolderViewTreeModel m_treeModel;

                InaccessibleHeaderNodeData m_inaccessibleHeaderNodeData = null;
                UndefinedLocationNodeData m_undefinedLocationNodeData = null;

                /// <summary>
                /// Only folders under the vault root get an entry here. Header nodes are never
                /// added.
                /// </summary>
                private readonly Dictionary<string, IContainerNodeData> m_pathToFolderMap =
                    new Dictionary<string, IContainerNodeData>(StringComparer.InvariantCultureIgnoreCase);

                private readonly Dictionary<IEntity, IContainerNodeData> m_folderToNodeData =
                    new Dictionary<IEntity, IContainerNodeData>();

                // Maps containers (like folders) to its contents. Each container has a list tracked
                // by the dictionary. The list itself is tracked as a HashSet since contents can only
                // belong to one folder. This also allows for efficient lookups when removing an item
                // from its parent, helping with rename operations.
                private readonly Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> m_containerContents =
                    new Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>>();

                /// <summary>
                /// Lets RemoveDefinitions find a definition's container without searching every
                /// folder.
                /// </summary>
                private readonly Dictionary<CopyDesignEntityDefinition, IContainerNodeData> m_defToContainer =
                    new Dictionary<CopyDesignEntityDefinition, IContainerNodeData>();

                public TreeViewDataSet()
                {
                }

                /// <summary>
                /// Builds the whole set by adding every definition at once. That queries the server
                /// for folders, which is why loadDefinitionsAsync calls it on a worker thread.
                /// </summary>
                public TreeViewDataSet(DefinitionsInFolderViewTreeModel treeModel, IEnumerable<CopyDesignEntityDefinition> defs)
                {
                    m_treeModel = treeModel;
                    AddDefinitions(defs);
                }

                /// <summary>
                /// Walks depth-first from the folder's node using an explicit stack, pushing nested
                /// containers and collecting definition leaves. An entity with no node gives an
                /// empty list. The result order follows HashSet enumeration and is not fixed.
                /// </summary>
                public IEnumerable<CopyDesignEntityDefinition> GetChildDefinitions(IEntity parentEntity)
                {
                    List<CopyDesignEntityDefinition> collectedDefinitions = new List<CopyDesignEntityDefinition>();

                    IContainerNodeData parentNode = null;
                    if (m_folderToNodeData.TryGetValue(parentEntity, out parentNode))
                    {
                        Stack<IContainerNodeData> nodesToProcess = new Stack<IContainerNodeData>();
                        nodesToProcess.Push(parentNode);

                        while (nodesToProcess.Any())
                        {
                            IContainerNodeData curNode = nodesToProcess.Pop();
                            HashSet<IVaultTreeNodeData> curNodeContents;
                            if (m_containerContents.TryGetValue(curNode, out curNodeContents))
                            {
                                foreach (var content in curNodeContents)
                                {
                                    IContainerNodeData contentAsContainer = content as IContainerNodeData;
                                    if (contentAsContainer != null)
                                    {
                                        nodesToProcess.Push(contentAsContainer);
                                    }

                                    else
                                    {
                                        DefinitionEntity defEntity = content.Entity as DefinitionEntity;
                                        if (defEntity != null)
                                        {
                                            collectedDefinitions.Add(defEntity.Definition);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return collectedDefinitions;
                }

                /// <summary>
                /// Removes a folder and its whole subtree from the path, entity, contents and
                /// definition maps, walking with a stack. Each folder is collected before its
                /// contents during the walk, and the reversal at the end puts contents before the
                /// folders that hold them.
                /// </summary>
                public IEnumerable<IEntity> RemoveFolder(string folderPath)
                {
                    List<IEntity> allRemovedEntities = new List<IEntity>();

                    IContainerNodeData parentNode = null;
                    if (m_pathToFolderMap.TryGetValue(folderPath, out parentNode))
                    {
                        Stack<IContainerNodeData> nodesToProcess = new Stack<IContainerNodeData>();
                        nodesToProcess.Push(parentNode);

                        while (nodesToProcess.Any())
                        {
                            IContainerNodeData curNode = nodesToProcess.Pop();
                            // Each folder is removed from the path map under its own full name, so
                            // nested folders lose their path entries too.
                            string curNodePath = getFolderPathFromEntity(curNode.Entity);
                            allRemovedEntities.Add(curNode.Entity);
                            m_pathToFolderMap.Remove(curNodePath);
                            m_folderToNodeData.Remove(curNode.Entity);
                            HashSet<IVaultTreeNodeData> curNodeContents = null;
                            if (m_containerContents.TryGetValue(curNode, out curNodeContents))
                            {
                                foreach (var content in curNodeContents)
                                {
                                    var contentAsContainer = content as IContainerNodeData;
                                    if (contentAsContainer != null)
                                    {
                                        nodesToProcess.Push(contentAsContainer);
                                    }
                                    else
                                    {
                                        // Definition leaves also lose their container entry, so
                                        // RemoveDefinitions will later skip them.
                                        DefinitionEntity defEntity = content.Entity as DefinitionEntity;
                                        if (defEntity != null)
                                        {
                                            m_defToContainer.Remove(defEntity.Definition);
                                        }
                                        allRemovedEntities.Add(content.Entity);
                                    }
                                }
                                // The container's content set is dropped once all its children
                                // have been handled.
                                m_containerContents.Remove(curNode);
                            }
                        }
                    }

                    // It important that the folder is removed after its children to maintain a logical order.
                    allRemovedEntities.Reverse();

                    return allRemovedEntities;
                }

                /// <summary>
                /// For each definition with a known container, removes its node from that container
                /// and drops the definition's container entry. Nodes are matched with Equals
                /// against a new DefinitionEntity for the same definition. Definitions that were
                /// never added are skipped and not reported.
                /// </summary>
                public IEnumerable<IEntity> RemoveDefinitions(IEnumerable<CopyDesignEntityDefinition> defsToRemove)
                {
                    List<IEntity> allRemovedEntities = new List<IEntity>();

                    foreach( var def in defsToRemove)
                    {
                        IContainerNodeData parentNode = null;
                        if(m_defToContainer.TryGetValue(def, out parentNode))
                        {
                            HashSet<IVaultTreeNodeData> containerContent = null;
                            if(m_containerContents.TryGetValue(parentNode, out containerContent))
                            {
                                // Find the definition and remove it.
                                DefinitionEntity defEntity = new DefinitionEntity(def);
                                // The new DefinitionEntity is what gets reported as removed, not
                                // the instance held by the removed node.
                                allRemovedEntities.Add(defEntity);
                                containerContent.RemoveWhere(d => d.Entity.Equals(defEntity));
                            }
                            // The container entry is dropped even when the container has no
                            // content set.
                            m_defToContainer.Remove(def);

                        }

                    }

                    return allRemovedEntities;
                }
                
                /// <summary>
                /// Adds nodes for the given definitions and for the folders they need, and returns
                /// every node created: new folder nodes, a new header and one node per definition.
                /// Folder paths are resolved in one FindFoldersByPaths call, and paths that do not
                /// exist yet become future folders.
                /// </summary>
                public IEnumerable<IVaultTreeNodeData> AddDefinitions(IEnumerable<CopyDesignEntityDefinition> defsToAdd)
                {
                    // Build a collection of paths taking hierarchy into account.
                    var defToPathMap = defsToAdd.ToDictionary(d => d, d => d.FolderPath);

                    // Each folder path and, through CalculatePathsToRoot, its ancestors go into a
                    // set that ignores case, so each folder is queried and created once even when
                    // many definitions share it.
                    var finalPathToCreate = new HashSet<string>(defToPathMap.Values.WhereNotNull()
                        .SelectMany(VaultFolderUtil.CalculatePathsToRoot), StringComparer.InvariantCultureIgnoreCase);

                    var newlyAddedItems = new List<IVaultTreeNodeData>();
                    var paths2Nodes = new Dictionary<string, IContainerNodeData>(StringComparer.InvariantCultureIgnoreCase);

                    if (finalPathToCreate.Count != 0)
                    {
                        // The server response is read by index against this same array, so each
                        // folder entry is matched to the path at the same position.
                        string[] folderPathsToCreate = finalPathToCreate.Reverse().ToArray();

                        Autodesk.Connectivity.WebServices.Folder[] existingFolders = m_treeModel.VaultConnection.GetWebServiceManagerOrThrow().DocumentService.FindFoldersByPaths(folderPathsToCreate);

                        for (int responseFolderIndex = 0; responseFolderIndex < existingFolders.Length; ++responseFolderIndex)
                        {
                            string curFolderPath = folderPathsToCreate[responseFolderIndex];
                            var response = existingFolders[responseFolderIndex];

                            bool isFirstOccurrence;
                            IContainerNodeData node;
                            // A negative Id is treated as a folder that does not exist on the
                            // server yet, so a FutureFolder is built from the parent path and the
                            // last name segment.
                            if (response.Id < 0)
                            {
                                var parentFolderPath = VaultFolderUtil.GetParentFolderPath(curFolderPath);
                                var name = VaultFolderUtil.GetName(curFolderPath);
                                var futurefolder = new FutureFolder(parentFolderPath, name);
                                node = getOrCreateFutureFolderNodeData(futurefolder, curFolderPath, out isFirstOccurrence);
                            }
                            else
                            {
                                var folder = new Folder(m_treeModel.VaultConnection, existingFolders[responseFolderIndex]);
                                node = getOrCreateFolderNodeData(folder, curFolderPath, out isFirstOccurrence);
                            }

                            // Add never meets a duplicate here, because the source set holds each
                            // path once, ignoring case.
                            paths2Nodes.Add(curFolderPath, node);

                            // Only nodes created by this call are returned. A folder already in
                            // the data set from an earlier call is reused without being reported
                            // again.
                            if (isFirstOccurrence)
                            {
                                newlyAddedItems.Add(node);
                            }
                        }
                    }

                    // Map definitions to their respective parents.
                    foreach (var defPathPair in defToPathMap)
                    {
                        var def = defPathPair.Key;
                        var containerPath = defPathPair.Value;

                        IContainerNodeData defContainerNodeData;
                        bool isFirstOccurrence;
                        // Definitions without a folder path share one undefined location header,
                        // created on first use.
                        if (containerPath == null)
                        {
                            defContainerNodeData = getOrCreateUndefinedLocationNodeData(out isFirstOccurrence);
                            if (isFirstOccurrence)
                            {
                                newlyAddedItems.Add(defContainerNodeData);
                            }
                        }
                        else
                        {
                            // Uses the node resolved above for this definition's folder path.
                            defContainerNodeData = paths2Nodes[containerPath];
                        }

                        // A fresh leaf node is made for the definition under its container and
                        // listed as newly added.
                        var defEntityData = new EntityTreeNodeData(new DefinitionEntity(def), defContainerNodeData);
                        addContainerContent(defContainerNodeData, defEntityData);
                        newlyAddedItems.Add(defEntityData);

                        // Recorded so RemoveDefinitions can later find this node's container.
                        m_defToContainer[def] = defContainerNodeData;

                        // Populate folders as children (links parent child relationship).
                        var pathsToRoot = defContainerNodeData.GetPathsToRoot();
                        var child = defContainerNodeData;
                        foreach (var path in pathsToRoot)
                        {
                            var parent = m_pathToFolderMap[path];
                            addContainerContent(parent, child);
                            child.SetParentNodeData(parent);

                            child = parent;
                        }
                    }

                    return newlyAddedItems;
                }

                public Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> ContainerContents
                {
                    get
                    {
                        return m_containerContents;
                    }
                }

                public InaccessibleHeaderNodeData InaccessibleRootHeaderNodeData
                {
                    get
                    {
                        return m_inaccessibleHeaderNodeData;
                    }
                }

                public UndefinedLocationNodeData UndefinedRootHeaderNodeData
                {
                    get
                    {
                        return m_undefinedLocationNodeData;
                    }
                }

                public Dictionary<string, IContainerNodeData> PathToFolderMap
                {
                    get
                    {
                        return m_pathToFolderMap;
                    }
                }
                /// <summary>
                /// Goes through an Add overload that takes a single content item rather than a
                /// whole set.
                /// </summary>
                private void addContainerContent(IContainerNodeData container, IVaultTreeNodeData content)
                {
                    m_containerContents.Add(container, content);
                }

                private IContainerNodeData getOrCreateFolderNodeData(Folder folder, string path, out bool isFirstOccurenceOfNode)
                {
                    Func<Folder, IContainerNodeData> createContainerNodeDataFunc = f => new FolderTreeNodeData(f);
                    return getOrCreateContainerNodeData(folder, createContainerNodeDataFunc, path, out isFirstOccurenceOfNode);
                }

                private IContainerNodeData getOrCreateFutureFolderNodeData(FutureFolder futureFolder, string path, out bool isFirstOccurenceOfNode)
                {
                    Func<FutureFolder, IContainerNodeData> createContainerNodeDataFunc = f => new FutureFolderTreeNodeData(f);
                    return getOrCreateContainerNodeData(futureFolder, createContainerNodeDataFunc, path, out isFirstOccurenceOfNode);
                }

                /// <summary>
                /// Returns the node for a folder entity, creating it the first time. A null entity
                /// or path gives the undefined location header, and a path outside the vault root
                /// gives the single inaccessible header; neither is registered by path. The out
                /// flag is true only when this call created a node. Example: $/Designs is created
                /// and registered once, and later calls with the same entity return that node.
                /// </summary>
                private IContainerNodeData getOrCreateContainerNodeData<TEntityType>(TEntityType containerEntity, Func<TEntityType, IContainerNodeData> createContainerNodeDataFunc, string path, out bool isFirstOccurenceOfNode)
                    where TEntityType : IEntity
                {
                    isFirstOccurenceOfNode = false;

                    if (containerEntity == null ||
                        path == null)
                    {
                        return getOrCreateUndefinedLocationNodeData(out isFirstOccurenceOfNode);
                    }

                    if (!path.StartsWith(c_rootFolderPath))
                    {
                        if (m_inaccessibleHeaderNodeData == null)
                        {
                            m_inaccessibleHeaderNodeData = new InaccessibleHeaderNodeData();
                            isFirstOccurenceOfNode = true;
                        }

                        return m_inaccessibleHeaderNodeData;
                    }

                    // Keyed by entity, so the folder's equality decides whether two lookups share
                    // one node.
                    if (!m_folderToNodeData.ContainsKey(containerEntity))
                    {
                        var nodeData = createContainerNodeDataFunc(containerEntity);
                        m_folderToNodeData[containerEntity] = nodeData;
                        m_pathToFolderMap[path] = nodeData;
                        isFirstOccurenceOfNode = true;
                    }

                    return m_folderToNodeData[containerEntity];
                }

                /// <summary>
                /// Creates the undefined location header once per data set. The out flag is true
                /// only on that first call.
                /// </summary>
                private IContainerNodeData getOrCreateUndefinedLocationNodeData(out bool isFirstOccurenceOfNode)
                {
                    isFirstOccurenceOfNode = false;
                    if (m_undefinedLocationNodeData == null)
                    {
                        m_undefinedLocationNodeData = new UndefinedLocationNodeData();
                        isFirstOccurenceOfNode = true;
                    }

                    return m_undefinedLocationNodeData;
                }
            }
            #endregion

            #region HelperClasses

            /// <summary>
            /// Leaf node for a definition, holding the entity and its container as parent.
            /// </summary>
            private class EntityTreeNodeData : VaultTreeNodeDataWithParent<IEntity, IContainerNodeData>
            {
                public EntityTreeNodeData(IEntity entity, IContainerNodeData parentNodeData)
                    : base(entity, parentNodeData)
                {
                }
            }

            /// <summary>
            /// Root header grouping definitions without a destination folder. Its caption and icon
            /// come from resources.
            /// </summary>
            private class UndefinedLocationNodeData : ContainerNodeData<HeaderEntity>
            {
                public UndefinedLocationNodeData()
                    : base(new HeaderEntity(Resource.CopyDesignUndefinedLocationFolder, new ImageInfo(Resource.CopyDesignUndefinedLocationFolder, () =>
                    {
                        return FrameworkVaultImages.GetImage(FrameworkVaultImages.ImageIds16.PostJobsHS);
                    })))
                {

                }

                /// <summary>
                /// Returns no ancestor paths, so AddDefinitions never links it under a folder and
                /// it stays a root returned by GetChildren(null).
                /// </summary>
                public override IEnumerable<string> GetPathsToRoot()
                {
                    return Enumerable.Empty<string>();
                }
            }

            #endregion
        }

        #endregion folder handling

        /// <summary>
        /// Forwards the inner tree's AllowFocusColumnChanged to ColumnChanged subscribers.
        /// </summary>
        private void VaultTreeControl_AllowFocusColumnChanged()
        {
            ColumnChanged?.Invoke();
        }


        /// <summary>
        /// Payload put on the data object when a single folder is dragged or copied. Its own format
        /// name lets the drop side tell folder drags apart from definition or reference drags.
        /// </summary>
        class FolderClipboardData
        {
            public static string ClipboardFormat = "CopyDesignFolderClipboardData";

            public FolderClipboardData (IEntity folderEntity)
            {
                FolderEntity = folderEntity;
            }

            public IEntity FolderEntity { get; private set; }

            /// <summary>
            /// Returns the folder payload when the data object carries this format and the stored
            /// object is of this type, otherwise null.
            /// </summary>
            public static FolderClipboardData GetClipboardData(IDataObject dataObject)
            {
                FolderClipboardData result = null;
                if (dataObject.GetDataPresent(FolderClipboardData.ClipboardFormat))
                {
                    result = dataObject.GetData(FolderClipboardData.ClipboardFormat) as FolderClipboardData;
                }

                return result;
            }
        }

        /// <summary>
        /// Decides what the tree puts on the data object for a drag or copy. A single folder
        /// becomes folder data; a selection made only of definitions becomes definition data;
        /// anything else, such as references mixed with definitions, gives false. An empty
        /// selection passes the All test and is stored as definition data.
        /// </summary>
        private bool customizeClipboardData(IDataObject data, IEnumerable<IEntity> selectedEntities)
        {
            if (selectedEntities.Count() == 1)
            {
                var selectedEntity = selectedEntities.First();
                if (isFolderEntity(selectedEntity))
                {
                    FolderClipboardData folderData = new FolderClipboardData(selectedEntity);
                    data.SetData(FolderClipboardData.ClipboardFormat, folderData);
                    return true;
                }
            }

            if (selectedEntities.All(e => e is DefinitionEntity))
            {
                data.SetData(DefinitionEntitiesClipboardData.ClipboardFormat, new DefinitionEntitiesClipboardData(selectedEntities));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the drag effect over a node. A dragged folder may go onto any folder or future
        /// folder unless it is the vault root itself. Other drags are allowed only onto folders,
        /// and only when the Copy To item built from the dragged references or definitions would be
        /// both enabled and visible.
        /// </summary>
        private void OnDragOver(IVaultTreeNodeData dragOverNode, DragEventArgs e)
        {
            FolderClipboardData folderData = FolderClipboardData.GetClipboardData(e.Data);
            if (folderData != null && dragOverNode != null)
            {
                if (isRootFolderEntity(folderData.FolderEntity))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                e.Effect = isFolderNode(dragOverNode) ? DragDropEffects.Copy : DragDropEffects.None;
                return;
            }

            var copyEffect = DragDropEffects.None;
            if (dragOverNode != null && isFolderNode(dragOverNode))
            {
                var copyToMenu = getCopyToMenuItem(e);
                if (copyToMenu != null)
                {
                    // A fresh state is passed through the item's update handler, with no target
                    // path, just to read whether it is enabled and visible.
                    var menuState = new MenuItem.MenuItemState();
                    copyToMenu.OnUpdate(null, menuState);
                    copyEffect = menuState.IsEnabled && menuState.IsVisible
                        ? DragDropEffects.Copy
                        : DragDropEffects.None;
                }
            }

            e.Effect = copyEffect;
        }

        /// <summary>
        /// Handles a drop onto a folder node; drops outside a node or onto a non-folder do nothing.
        /// A dragged folder is copied beneath the target: dropping Parts onto $/B sets the
        /// destination $/B/Parts. Other drags run the Copy To item from the menu sets with the
        /// target path.
        /// </summary>
        private void OnDrop(IVaultTreeNodeData dropNode, DragEventArgs e)
        {
            if (dropNode == null)
            {
                return;
            }

            var parentFolder = getFolderPathFromEntity(dropNode.Entity);
            if (parentFolder == null)
            {
                return;
            }

            var clipboardData = FolderClipboardData.GetClipboardData(e.Data);
            if (clipboardData != null && dropNode != null)
            {
                // The menu args treat the dragged folder as both the clicked and the only selected
                // entity, so the Copy To item finds it as the single folder.
                var ctxt = new Currency.GetContextMenuArgs(clipboardData.FolderEntity, clipboardData.FolderEntity.ToSingleItemEnumerable(), null, System.Drawing.Point.Empty, false);
                FolderCopyToMenuItem copyMenu = new FolderCopyToMenuItem(this, ctxt, m_treeModel, m_model);
                copyMenu.DestinationFolderPath = parentFolder + "/" + clipboardData.FolderEntity.EntityName;
                copyMenu.OnExecute(null, null);
                return;
            }

            // Null when the data holds neither references nor definitions, in which case nothing
            // happens.
            var copyToMenu = getCopyToMenuItem(e, parentFolder);
            copyToMenu?.OnExecute(null, null);
        }

        /// <summary>
        /// A null node gives false; otherwise the node's entity decides.
        /// </summary>
        private bool isFolderNode(IVaultTreeNodeData node)
        {
            if (node == null)
            {
                return false;
            }

            return isFolderEntity(node.Entity);
        }

        /// <summary>
        /// True for Folder and FutureFolder entities. Null gives false.
        /// </summary>
        private bool isFolderEntity(IEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            var normalFolder = entity as Folder;
            var futureFolder = entity as FutureFolder;
            return normalFolder != null || futureFolder != null;
        }

        /// <summary>
        /// True only for an existing Folder marked as the vault root. Future folders never count as
        /// root.
        /// </summary>
        private bool isRootFolderEntity(IEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            Folder normalFolder = entity as Folder;
            return normalFolder != null && normalFolder.IsVaultRoot;
        }


        /// <summary>
        /// Builds the Copy To item for dragged data. Reference data takes priority over definition
        /// data; the first entity becomes the clicked one and all of them form the selection. For
        /// references, the clipboard's operation flag is passed through. With neither kind present,
        /// null is returned. parentPath is null while dragging and the target folder on drop.
        /// </summary>
        private MenuItem getCopyToMenuItem(DragEventArgs e, string parentPath = null)
        {
            // To do a copy to on the entities, we need to extract who they'll be copied to to figure out the available actions.
            bool actionRequested = false;
            var refs = getReferenceEntitiesFromClipboard(e.Data, out actionRequested);
            var defs = getDefinitionEntitiesFromClipboard(e.Data);

            CopyDesignContextMenus menus = null;
            if (refs.Any())
            {
                var ctxt = new Currency.GetContextMenuArgs(refs.First(), refs, null, System.Drawing.Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, ctxt, actionRequested, m_includeLibraries, null, m_ctsHandleDestroyed);
            }
            else if (defs.Any())
            {
                var ctxt = new Currency.GetContextMenuArgs(defs.First(), defs, null, System.Drawing.Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, ctxt, m_includeLibraries, null, m_ctsHandleDestroyed);
            }

            MenuItem copyToMenu = null;
            if (menus != null)
            {
                copyToMenu = menus.CreateCopyToMenuItem(parentPath);
            }

            return copyToMenu;
        }

        /// <summary>
        /// Reads reference entities and the operation intent flag from the data object. An absent
        /// format gives an empty sequence and false.
        /// </summary>
        private IEnumerable<ReferenceEntity> getReferenceEntitiesFromClipboard(IDataObject dataObject, out bool isReferenceOperationIntent)
        {
            isReferenceOperationIntent = false;
            var res = Enumerable.Empty<ReferenceEntity>();

            var refData = ReferenceEntitiesClipboardData.GetClipboardData(dataObject);
            if (refData != null)
            {
                res = refData.ReferenceEntities;
                isReferenceOperationIntent = refData.IsReferenceOperationIntent;
            }

            return res;
        }

        /// <summary>
        /// Reads definition entities from the data object. An absent format gives an empty
        /// sequence.
        /// </summary>
        private IEnumerable<DefinitionEntity> getDefinitionEntitiesFromClipboard(IDataObject dataObject)
        {
            var res = Enumerable.Empty<DefinitionEntity>();

            var refData = DefinitionEntitiesClipboardData.GetClipboardData(dataObject);
            if (refData != null)
            {
                res = refData.DefinitionEntities;
            }

            return res;
        }

        #region Initialization
        /// <summary>
        /// Builds the column configuration and a new tree model and binds them to the inner tree.
        /// Property definitions come from every property extension in the settings plus the copy
        /// design custom ones. Then derived entity, future folder and header providers are added,
        /// and the definition column settings go last. Needs m_settings and m_model to be set.
        /// </summary>
        void configureColumns()
        {
            var allPropDefs = new PropertyDefinitionDictionary();

            // CDID Property Extensions
            foreach (var propExt in m_settings.OptionsExtensibility.PropertyExtensions)
            {
                // The initial connection flag tells each extension whether the connection was
                // supplied up front.
                allPropDefs.Add(propExt.Value.GetAvailablePropertyDefinitions(m_settings.VaultConnection, m_initialConnectionProvided));
            }
            // CDID Specific
            allPropDefs.Add(CopyDesignPropertyUtils.DefinitionCustomPropDefs);

            // PersistenceKey is read here, so later changes to it apply only on the next
            // configuration.
            var config = new VaultTreeControl.Configuration(m_settings.VaultConnection, PersistenceKey, allPropDefs);

            // DEF Extensions
            config.AddPropertyExtensionProvider(new DerivedEntityPropertyExtensions(m_model, m_settings.OptionsExtensibility.SupportedEntityClassIds.ToArray()));
            // FolderView Custom
            config.AddPropertyExtensionProvider(new FutureFolderPropertyExtensions());
            // FolderView Custom             
            config.AddPropertyExtensionProvider(new HeaderEntityPropertyProvider());

            // This needs to happen last to make sure all other extensions are provided, avoid slow down and untracked icons.
            CopyDesignPropertyUtils.ConfigureDefinitionColumnSettings(config);

            // Name is always the first column. Its setting is then locked so it cannot be moved.
            config.AddInitialColumn("Name");
            config.UnhiddenColumns = new string[]
                {
                    "Name", "CopyDesign:ActionStatus"
                };

            // Prevent showing name deletion
            config.GetColumnSettings("Name").CanBeMoved = false;

            // Only the main view adds the file name, destination, revision, state, action,
            // category and status columns.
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

            // A new tree model is created on every call and bound to IsActive, so it tracks
            // changes one by one only while this control is visible.
            m_treeModel = new DefinitionsInFolderViewTreeModel(m_settings.VaultConnection, m_model, IsActive);

            // CDID
            config.PropertyEditorProvider = m_treeViewPropertyEditorProvider;

            // This must be done here because the model construction also invokes the onward chain
            // of configuring the grid.
            vaultTreeControl.SetDataSource(config, m_treeModel, true);
            // Loading starts after SetDataSource, so the load events reach a tree that already
            // uses this model.
            m_treeModel.LoadFromModel();

            // Set true here, and back to false when SetDataSource receives a null model.
            IsFullyInitialized = true;
        }

        public bool IsFullyInitialized { get; private set; }

        /// <summary>
        /// Visibility serves as the activity signal for the tree model: while hidden, changes only
        /// mark the model dirty.
        /// </summary>
        public bool IsActive()
        {
            return this.Visible;
        }

        /// <summary>
        /// Triggers a full background reload of the tree. Does nothing before the first
        /// configureColumns.
        /// </summary>
        public void LoadFromModel()
        {
            if (m_treeModel != null)
            {
                m_treeModel.LoadFromModel();
            }
        }

        #endregion

        #region Dispose / destroy

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Cancelling here signals the token held by every context menu set built by this
            // control.
            m_ctsHandleDestroyed.Cancel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Returns the folder path to the entity, if applicable.
        private static string getFolderPathFromEntity(IEntity entity)
        {
            // Gives the full name for Folder and FutureFolder entities and null for anything else,
            // null included. Callers use null to reject non-folder targets.
            string folderPath = null;
            var folderEntity = entity as Folder;
            var futureFolder = entity as FutureFolder;
            if (folderEntity != null)
            {
                folderPath = folderEntity.FullName;
            }
            else if (futureFolder != null)
            {
                folderPath = futureFolder.FullName;
            }

            return folderPath;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer setup: creates the inner tree, applies resources, and wires the tree's context
        /// menu event and this control's VisibleChanged handler, which drive the menus and the
        /// deferred configuration.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyDesignFolderViewControl));
            this.vaultTreeControl = new ThemedVaultTreeControl();
            this.SuspendLayout();
            // 
            // vaultTreeControl
            // 
            this.vaultTreeControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.vaultTreeControl, "vaultTreeControl");
            this.vaultTreeControl.Name = "vaultTreeControl";
            this.vaultTreeControl.GetContextMenu += new System.EventHandler<GetContextMenuArgs>(this.vaultTreeControl_GetContextMenu);
            this.vaultTreeControl.OptionsBehavior.EnableAppearanceFocusedCell = true;
            // 
            // CopyDesignFolderViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vaultTreeControl);
            this.Name = "CopyDesignFolderViewControl";
            this.VisibleChanged += new System.EventHandler(this.CopyDesignFolderViewControl_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion

        #region existing code

        /// <summary>
        /// This and the following grid display members forward to the inner tree through its
        /// view-handler interface.
        /// </summary>
        public void ToggleShowGridLines()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleShowGridLines();
        }

        public bool GridLinesVisible()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).GridLinesVisible();
        }

        public void ToggleShowBanding()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleShowBanding();
        }

        public bool BandingVisible()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).BandingVisible();
        }

        public void ToggleAutomaticColumnSizing()
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).ToggleAutomaticColumnSizing();
        }

        public bool IsAtomaticColumnSizingSet()
        {
            return ((ICopyDesignMainViewHandler)vaultTreeControl).IsAtomaticColumnSizingSet();
        }

        /// <summary>
        /// Update Copy Design Control context menu items.
        /// </summary>
        /// <param name="barManager">Bar Manager</param>
        /// <param name="isRootClicked">Whether the root node was clicked</param>
        public void UpdateMenuItems(BarManager barManager, bool isRootClicked = false)
        {
            ((ICopyDesignMainViewHandler)vaultTreeControl).UpdateMenuItems(barManager, isRootClicked);
        }

        /// <summary>
        /// Returns the inner tree's find-and-replace provider with this control's start and end
        /// handlers attached, so a Replace All batch is collected and applied to the model at once.
        /// </summary>
        public Framework.Forms.Interfaces.IFindAndReplaceProvider GetFindAndReplaceProvider()
        {
            var res = ((ICopyDesignMainViewHandler)vaultTreeControl).GetFindAndReplaceProvider();

            // Attach additional behavior.
            res.ReplaceAllStart += findAndReplaceProvider_ReplaceAllStart;
            res.ReplaceAllEnd += findAndReplaceProvider_ReplaceAllEnd;

            return res;
        }

        public event EventHandler<GetContextMenuArgs> GetContextMenu;
        /// <summary>
        /// Raised whenever the inner tree reports AllowFocusColumnChanged.
        /// </summary>
        public event Action ColumnChanged;

        /// <summary>
        /// Forwards to the inner tree, which supplies the control used for export.
        /// </summary>
        public Control GetExportView()
        {
            return vaultTreeControl.GetExportView();
        }

        public void HideEditor()
        {
            vaultTreeControl.HideEditor();
        }
        #endregion existing code


        #region CDID
        /// <summary>
        /// Editor provider for the tree. Only Name and destination path are editable, and only on
        /// definition rows. Outside a batch edits reach the model at once; during a
        /// find-and-replace batch they are collected per definition entity and applied when the
        /// batch ends.
        /// </summary>
        class TreeViewPropertyEditorProvider : IPropertyEditorProvider
        {
            public const string EntityName = "Name";

            private const string DestinationPathSystemName = "CopyDesign:DestinationPath";

            /// <summary>
            /// Last accepted values, refreshed when an edit is allowed to start and passed by
            /// reference to the shared validator.
            /// </summary>
            private string m_lastValidName;
            private string m_lastValidDestinationFolder;

            private CopyDesignModel m_copyDesignModel;
            /// <summary>
            /// Non-null only between BeginReplaceAll and EndReplaceAll. Maps each definition's
            /// entity to its new text.
            /// </summary>
            private Dictionary<IEntity, string> m_replaceAllChanges;
            /// <summary>
            /// Property of the latest edit in the batch. The whole batch is applied under this one
            /// property.
            /// </summary>
            private PropertyDefinition m_currentEditedPropDef;

            public TreeViewPropertyEditorProvider(CopyDesignModel copyDesignModel)
            {
                m_copyDesignModel = copyDesignModel;
            }

            #region property editing

            public void BeginReplaceAll()
            {
                m_replaceAllChanges = new Dictionary<IEntity, string>();
            }

            /// <summary>
            /// Applies the batch as destination folder overrides or as name overrides, depending on
            /// the last edited property. A batch without edits, or one whose last property is
            /// neither, applies nothing. Both fields are reset in every case, which ends collecting
            /// mode.
            /// </summary>
            public void EndReplaceAll()
            {
                if (m_replaceAllChanges != null && m_currentEditedPropDef != null)
                {
                    if (m_currentEditedPropDef.SystemName == DestinationPathSystemName)
                    {
                        m_copyDesignModel.SetCopiedDefinitionsDestinationFolderOverride(m_replaceAllChanges);
                    }
                    else if (m_currentEditedPropDef.SystemName == EntityName)
                    {
                        m_copyDesignModel.SetCopiedDefinitionsNameOverride(m_replaceAllChanges);
                    }
                }

                m_currentEditedPropDef = null;
                m_replaceAllChanges = null;
            }

            /// <summary>
            /// Destination path gets the vault folder editor, Name a plain text box, and every
            /// other property none.
            /// </summary>
            public PropertyEditor GetEditor(PropertyDefinition propDef)
            {
                var propEditor = PropertyEditor.None;
                if (propDef.SystemName == DestinationPathSystemName)
                {
                    propEditor = PropertyEditor.VaultFolderEditorTextBox;
                }
                else if (propDef.SystemName == EntityName)
                {
                    propEditor = PropertyEditor.TextBox;
                }
                return propEditor;
            }

            /// <summary>
            /// Editing is allowed only on rows holding a definition. Name is refused for copies
            /// whose numbering scheme differs from the model's NoneNumberingScheme; a copy without
            /// CopyInfo has a null scheme and goes through the same comparison.
            /// </summary>
            public bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef)
            {
                var defEntity = entity as DefinitionEntity;
                if (defEntity == null || defEntity.Definition == null)
                {
                    return false;
                }

                bool name = (propDef.SystemName == EntityName);
                Vault.Currency.NumberingScheme numScheme = defEntity.Definition.CopyInfo?.NumberingScheme;
                if (defEntity.Definition.IsCopy &&
                    numScheme != m_copyDesignModel.NoneNumberingScheme)
                {
                    name = false;
                }

                bool destinationPath = (propDef.SystemName == DestinationPathSystemName);
                // When editing may start, the current value is stored as the last valid one,
                // giving the validator the value the edit starts from.
                if (name && m_lastValidName != defEntity.EntityName)
                {
                    m_lastValidName = defEntity.EntityName;
                }
                if (destinationPath && m_lastValidDestinationFolder != defEntity.Definition.FolderPath)
                {
                    m_lastValidDestinationFolder = defEntity.Definition.FolderPath;
                }
                return name || destinationPath;
            }

            /// <summary>
            /// Delegates to the shared validator, which can change editValue and both stored
            /// last-valid values through the ref parameters.
            /// </summary>
            public bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef, ref object editValue, BaseContainerValidateEditorEventArgs e)
            {
                return CopyDesignPropertyUtils.ValidatePropertyEdit(ref editValue, propDef, ref m_lastValidName, ref m_lastValidDestinationFolder, e);
            }

            /// <summary>
            /// Applies one edit on a definition row, trimming leading whitespace first, so " Bolt"
            /// becomes "Bolt". Outside a batch, a destination path edit copies the definition to
            /// that folder and a Name edit sets its name override. Inside a batch, the value is
            /// stored under the definition's entity, replacing any earlier value for that entity.
            /// </summary>
            public void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue)
            {
                var defEntity = entity as DefinitionEntity;
                if (defEntity == null)
                {
                    return;
                }

                string strValue = editValue.ToString().TrimStart();

                // BUGFIX: VPE-8772
                // If no replacing is taking place, the provided definition path and
                // name need to be updated immediately.
                if (m_replaceAllChanges == null)
                {
                    if (propDef.SystemName == DestinationPathSystemName)
                    {
                        m_copyDesignModel.CopyDefinitionsTo(new List<CopyDesignEntityDefinition>() { defEntity.Definition }, strValue);
                    }
                    else if (propDef.SystemName == EntityName)
                    {
                        m_copyDesignModel.SetCopiedDefinitionsNameOverride(defEntity.Definition, strValue);
                    }
                }
                // BUGFIX: VPE-8774
                // Otherwise, store the desired changes to be applied to the copied
                // definitions at the conclusion of the batch edit process by the model.
                else
                {
                    m_currentEditedPropDef = propDef;
                    // The entry is keyed by the definition's Entity, which is what the model's
                    // batch override calls receive.
                    m_replaceAllChanges[defEntity.Definition.Entity] = strValue;
                }
            }

            /// <summary>
            /// Forwards to the shared helper that sets the text selection in the editor for this
            /// property.
            /// </summary>
            public void SetPropertySelection(PropertyDefinition propDef, TextEdit edit)
            {
                CopyDesignPropertyUtils.SetPropertySelection(propDef, edit);
            }

            #endregion

        }
        #endregion
    }
}
