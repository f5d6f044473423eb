/*
 * A WinForms user control that shows a where-used tree for one copy-design reference, with two
 * navigation-pane groups that switch between the source (original) view and the destination view.
 * SetDataSource attaches a CopyDesignModel and builds a nested WhereUsedTreeModel, and
 * SetSelectedReferencesModel makes a single selected reference the tree root. Model events and
 * group switches all go through reloadRows, which reloads only while the control is visible and
 * otherwise sets a dirty flag that VisibleChanged clears. Column setup is deferred the same way.
 * The nested model works out children on demand: a root definition, then the references to it,
 * then parent definitions further up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.TreeModelUtilities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar.ViewInfo;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    internal class CopyDesignWhereUsedControl : XtraUserControl, INavBarSkin
    {
        /// <summary>
        /// The model whose Reset, EndEvents and ReferencesAndDefinitionsChanged events drive
        /// reloads; its handlers are attached only while it is non-null.
        /// </summary>
        private Autodesk.DataManagement.Client.Framework.Vault.Models.CopyDesignModel m_model;
        private Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.CopyDesignSettings m_settings;
        /// <summary>
        /// Null until SetDataSource receives a model; reloadRows and SetRootNode do nothing while
        /// it is null.
        /// </summary>
        private WhereUsedTreeModel m_treeModel;
        /// <summary>
        /// Set when a reload is requested while the control is hidden, and cleared by the next
        /// VisibleChanged that finds the control visible.
        /// </summary>
        private bool m_dirty;
        /// <summary>
        /// Set when a model arrives while the control is hidden, so that the column configuration
        /// is built on first show instead.
        /// </summary>
        private bool m_isConfigureColumnsPending;
        /// <summary>
        /// Passed through to the context menu builders.
        /// </summary>
        private bool m_includeLibraries;
        /// <summary>
        /// Cancelled once the window handle is destroyed, and handed to context menus so that their
        /// work can see that the control is gone.
        /// </summary>
        private readonly CancellationTokenSource m_ctsHandleDestroyed;
        /// <summary>
        /// Source of the root reference; its PropertyChanged sets or clears the tree root.
        /// </summary>
        private ObservableProperty<IEnumerable<ReferenceEntity>> m_selectedReferencesModel;
        /// <summary>
        /// Forwarded to each property extension when the available column definitions are gathered.
        /// </summary>
        private bool m_initialConnectionProvided;

        public CopyDesignWhereUsedControl()
        {
            InitializeComponent();
            m_ctsHandleDestroyed = new CancellationTokenSource();
        }

        /// <summary>
        /// Unsubscribes from the previous model before swapping, so only one model ever drives the
        /// root; null just detaches. The current value is not applied here, so the root changes
        /// only on the next PropertyChanged.
        /// </summary>
        public void SetSelectedReferencesModel(ObservableProperty<IEnumerable<ReferenceEntity>> model)
        {
            if (m_selectedReferencesModel != null)
            {
                m_selectedReferencesModel.PropertyChanged -= selectedReferencesModel_PropertyChanged;
            }

            m_selectedReferencesModel = model;

            if (model != null)
            {
                model.PropertyChanged += selectedReferencesModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Settings and flags are stored even when model is null. The old model's handlers are
        /// removed first, so a replaced model no longer causes reloads.
        /// </summary>
        public void SetDataSource(CopyDesignSettings settings, CopyDesignModel model, bool includeLibraries, bool initialConnectionProvided = false)
        {
            m_settings = settings;
            m_initialConnectionProvided = initialConnectionProvided;
            m_includeLibraries = includeLibraries;

            if (m_model != null)
            {
                m_model.Reset -= model_Reset;
                m_model.EndEvents -= model_EndEvents;
                m_model.ReferencesAndDefinitionsChanged -= model_ReferencesAndDefinitionsChanged;
            }

            if (model != null)
            {
                // These tree options are applied again on every call that passes a non-null model.
                vaultTreeControl.OptionsBehavior.InitialLevelsToExpand = 2;
                vaultTreeControl.OptionsBehavior.ExpandNodeThreshold = 5000;
                vaultTreeControl.OptionsBehavior.IsDragSource = true;
                vaultTreeControl.OptionsCustomizations.CustomizeClipboardDataHandler = customizeClipboardData;

                // A new tree model is built on each call. It starts in the group of the active
                // navigation group and has no root until SetRootNode is called. m_settings must be
                // non-null here.
                m_treeModel = new WhereUsedTreeModel(m_settings.VaultConnection, model, navBarControl.ActiveGroup.Tag as string);
                m_model = model;
                m_model.Reset += model_Reset;
                m_model.EndEvents += model_EndEvents;
                m_model.ReferencesAndDefinitionsChanged += model_ReferencesAndDefinitionsChanged;

                // The column configuration is built now only if visible; otherwise VisibleChanged
                // builds it later.
                if (Visible)
                {
                    repopulateTreeRowsAndColumns();
                }
                else
                {
                    m_isConfigureColumnsPending = true;
                }
            }
            else
            {
                if (m_model != null)
                {
                    m_model = null;
                }

                // Clearing the tree model makes later reloads and root changes no-ops, and the
                // tree control is emptied.
                m_treeModel = null;
                m_isConfigureColumnsPending = false;
                vaultTreeControl.SetDataSource(null, null, true);
            }
        }

        /// <summary>
        /// Ignored before a model is set; the tree model itself ignores a root equal to the current
        /// one.
        /// </summary>
        public void SetRootNode(CopyDesignReference cdRef)
        {
            if (m_treeModel != null)
            {
                m_treeModel.SetRootNode(cdRef);
            }
        }

        /// <summary>
        /// Pending column setup runs first because it installs the tree model in the control and
        /// reloads it; the dirty flag is checked afterwards.
        /// </summary>
        private void CopyDesignWhereUsedControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (m_isConfigureColumnsPending)
                {
                    m_isConfigureColumnsPending = false;
                    repopulateTreeRowsAndColumns();
                }

                if (m_dirty)
                {
                    m_dirty = false;
                    reloadRows();
                }
            }
        }

        private void selectedReferencesModel_PropertyChanged(object sender, EventArgs e)
        {
            // Changes raised by this control are ignored.
            if (sender == this)
            {
                return;
            }

            var newValue = m_selectedReferencesModel.Value;
            // The tree needs exactly one reference. None, a null value or several (for example
            // three selected references, Count 3) all clear the root.
            if (newValue == null || newValue.Count() != 1)
            {
                SetRootNode(null);
            }
            else
            {
                SetRootNode(newValue.First().Reference);
            }
        }

        /// <summary>
        /// There is only one tree control, so it is moved out of its current group container into
        /// the newly active group's container. The model's group is then updated, and the rows are
        /// reloaded, or marked dirty if the control is hidden.
        /// </summary>
        private void navBarControl_ActiveGroupChanged(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e)
        {
            if (vaultTreeControl.Parent != null)
            {
                vaultTreeControl.Parent.Controls.Remove(vaultTreeControl);
            }

            e.Group.ControlContainer.Controls.Add(vaultTreeControl);
            if (m_treeModel != null)
            {
                m_treeModel.CurrentGroup = e.Group.Tag as string;
            }

            reloadRows();
        }

        private void vaultTreeControl_GetContextMenu(object sender, GetContextMenuArgs e)
        {
            // In the case of where used, we do not want to show anything
            // when the user clicks on the root node in the source column
            if (m_treeModel.CurrentGroup == WhereUsedTreeModel.GroupTags.SourceTag &&
                e.ClickedEntity == m_treeModel.RootDefinition)
            {
                return;
            }

            // A clicked reference gets the reference menu set and anything else gets the
            // definition menu set. Both receive the handle-destroyed token.
            var contextMenus = e.ClickedEntity is ReferenceEntity
                ? CopyDesignContextMenus.CreateForReferenceSelectionSets(
                    m_settings, TopLevelControl, m_model, e, true, m_includeLibraries, null, m_ctsHandleDestroyed)
                : CopyDesignContextMenus.CreateForDefinitionSelectionSets(
                    m_settings, TopLevelControl, m_model, e, m_includeLibraries, null, m_ctsHandleDestroyed);

            // Standard items are added only when a node was clicked, not empty space.
            if (!e.InWhiteSpace)
            {
                contextMenus.AppendStandardMenuItems(e, m_selectedReferencesModel, false);
            }
        }

        /// <summary>
        /// Keeps the root valid when the model swaps references. For example, if the root reference
        /// is removed and an added reference has the same Child definition, the first such
        /// reference becomes the new root; otherwise the tree is cleared. A removal that does not
        /// involve the root is ignored here.
        /// </summary>
        private void model_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
        {
            if (m_treeModel.RootReference == null)
            {
                return;
            }

            if (e.ReferencesRemoved.Any() && e.ReferencesRemoved.Contains(m_treeModel.RootReference))
            {
                var referencesWithSameChildDefinition = e.ReferencesAdded
                    .Where(r => r.Child == m_treeModel.RootReference.Child);

                if (e.ReferencesAdded.Any() && referencesWithSameChildDefinition.Any())
                {
                    m_treeModel.SetRootNode(referencesWithSameChildDefinition.First());
                }
                else
                {
                    m_treeModel.SetRootNode(null);
                }
            }
        }

        /// <summary>
        /// Batched model changes end with a single reload.
        /// </summary>
        private void model_EndEvents(object sender, EventArgs e)
        {
            reloadRows();
        }

        private void model_Reset(object sender, EventArgs e)
        {
            reloadRows();
        }

        /// <summary>
        /// Cancels after the base handling so that menu work started from this control can stop.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            m_ctsHandleDestroyed.Cancel();
        }

        /// <summary>
        /// Builds the column configuration for the active group. Its layout key includes the group
        /// tag; with tag "Source" the key is "CopyDesign-WhereUsedPanel-Source", so each group
        /// keeps its own layout.
        /// </summary>
        private void repopulateTreeRowsAndColumns()
        {
            var activeGroupTag = navBarControl.ActiveGroup.Tag as string;
            var colDefs = new PropertyDefinitionDictionary();

            // Collects the property definitions offered by every registered property extension
            // into one dictionary.
            foreach (var ext in m_settings.OptionsExtensibility.PropertyExtensions)
            {
                colDefs.Add(ext.Value.GetAvailablePropertyDefinitions(m_settings.VaultConnection, m_initialConnectionProvided));
            }

            var configuration = new VaultTreeControl.Configuration(
                m_settings.VaultConnection,
                "CopyDesign-WhereUsedPanel-" + activeGroupTag,
                colDefs);
            // These providers supply property values for the model's derived definition entities
            // and reference entities, which are not plain vault entities.
            configuration.AddPropertyExtensionProvider(new DerivedEntityPropertyExtensions(m_model, m_settings.OptionsExtensibility.SupportedEntityClassIds.ToArray()));
            configuration.AddPropertyExtensionProvider(new CopyDesignPropertyUtils.ReferenceEntityPropertyProvider(m_settings.VaultConnection, m_model, m_settings.OptionsExtensibility.PropertyExtensions));
            // Name is the initial sort, the initial column and the only column kept unhidden.
            configuration.AddInitialSortCriteria("Name", true);
            configuration.AddInitialColumn("Name");
            configuration.UnhiddenColumns = new string[] { "Name" };
            CopyDesignPropertyUtils.ConfigureReferenceColumnSettings(configuration);

            // The Name column can be filtered, but it cannot be grouped or moved, and it is kept
            // at least 100 wide.
            var nameColumn = configuration.GetColumnSettings("Name");
            if (nameColumn != null)
            {
                nameColumn.Caption = Resource.CopyDesignNameColumn;
                nameColumn.CanBeFiltered = true;
                nameColumn.CanBeGrouped = false;
                nameColumn.CanBeMoved = false;
                nameColumn.MinimumWidth = 100;
            }

            // The data source is installed before reloadRows so that the reload fills the newly
            // configured tree.
            vaultTreeControl.SetDataSource(configuration, m_treeModel, false);
            reloadRows();
        }

        /// <summary>
        /// Reloads now if visible; otherwise defers by setting m_dirty, which VisibleChanged later
        /// acts on.
        /// </summary>
        private void reloadRows()
        {
            if (m_treeModel == null)
            {
                return;
            }

            if (Visible)
            {
                m_treeModel.Reload();
            }
            else
            {
                m_dirty = true;
            }
        }

        /// <summary>
        /// Copies either references or definitions, never both. If the selection yields any
        /// reference entities, only the reference format is set; otherwise definitions are tried.
        /// Returns false when neither yields any entries.
        /// </summary>
        private bool customizeClipboardData(
            IDataObject data,
            IEnumerable<IEntity> selectedEntities)
        {
            var refEntitiesClip = new ReferenceEntitiesClipboardData(selectedEntities, true);
            if (refEntitiesClip != null && refEntitiesClip.ReferenceEntities.Any())
            {
                data.SetData(ReferenceEntitiesClipboardData.ClipboardFormat, refEntitiesClip);
                return true;
            }

            var defEntitiesClip = new DefinitionEntitiesClipboardData(selectedEntities);
            if (defEntitiesClip != null && defEntitiesClip.DefinitionEntities.Any())
            {
                data.SetData(DefinitionEntitiesClipboardData.ClipboardFormat, defEntitiesClip);
                return true;
            }

            return false;
        }

        public void ApplyNavBarTheme()
        {
            navBarControl.ApplyTheme();
        }

        /// <summary>
        /// The tree's bars use the controller supplied by the host.
        /// </summary>
        public void SetBarController(BarAndDockingController barAndDockingController)
        {
            vaultTreeControl.BarAndDockingController = barAndDockingController;
        }

        /// <summary>
        /// Computes tree nodes on demand from the CopyDesignModel for the current root and group.
        /// It also reports its own relationships, so GetChildrenAsync can return itself.
        /// </summary>
        internal class WhereUsedTreeModel : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
        {
            private readonly Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_conn;
            private readonly CopyDesignModel m_model;
            private readonly Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition m_entityIconPropDef;
            private Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignReference m_root;
            /// <summary>
            /// Tracks the entities visited during one expansion so that cycles in the parent chain
            /// stop instead of recursing forever.
            /// </summary>
            private CircularReferenceManager m_circularReferenceManager = new CircularReferenceManager();

            /// <summary>
            /// CurrentGroup starts as the tag of the navigation group active at construction.
            /// </summary>
            public WhereUsedTreeModel(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, CopyDesignModel model, string initialGroup)
            {
                m_conn = conn;
                m_model = model;
                m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
                CurrentGroup = initialGroup;
            }

            /// <summary>
            /// Values stored in the navigation groups' Tag, compared as strings against
            /// CurrentGroup.
            /// </summary>
            public class GroupTags
            {
                public const string SourceTag = "Source";
                public const string DestinationTag = "Destination";
            }

            /// <summary>
            /// Decides whether the root and its first level use a reference's Child or its
            /// OriginalChild.
            /// </summary>
            public string CurrentGroup { get; set; }

            public CopyDesignReference RootReference
            {
                get { return m_root; }
            }

            /// <summary>
            /// Rebuilt each time the top level is requested; the control compares it with the
            /// clicked entity to suppress the context menu on the source root.
            /// </summary>
            public DefinitionEntity RootDefinition { get; private set; }

            /// <summary>
            /// Raised back to back with nothing loaded in between, because children are produced on
            /// demand by GetChildren.
            /// </summary>
            public event EventHandler RootContentLoading;
            public event EventHandler RootContentLoaded;
            public event EventHandler<TreeRelationshipEventArgs> NodesAdded
            {
                add { }
                remove { }
            }

            /// <summary>
            /// A root equal to the current one (compared with ==) raises no events. Any other
            /// value, including null, replaces the root and raises the loading pair.
            /// </summary>
            public void SetRootNode(CopyDesignReference cdRef)
            {
                if (m_root == cdRef)
                {
                    return;
                }

                m_root = cdRef;
                if (RootContentLoading != null)
                {
                    RootContentLoading(this, EventArgs.Empty);
                }

                if (RootContentLoaded != null)
                {
                    RootContentLoaded(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Raises the same event pair without changing the root.
            /// </summary>
            public void Reload()
            {
                if (RootContentLoading != null)
                {
                    RootContentLoading(this, EventArgs.Empty);
                }

                if (RootContentLoaded != null)
                {
                    RootContentLoaded(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Only definitions get an answer; any other entity returns null. On the source side,
            /// the root's original child is looked up by original child and everything else by
            /// current child. Only references with a parent count, so a definition no parent uses
            /// returns false. On the source side this needs a root.
            /// </summary>
            public bool? CanExpand(IVaultTreeNodeData nodeData)
            {
                var defEntity = nodeData.Entity as DefinitionEntity;
                if (defEntity != null)
                {
                    IEnumerable<CopyDesignReference> references = null;
                    if (CurrentGroup == GroupTags.SourceTag && defEntity.Definition == m_root.OriginalChild)
                    {
                        references = m_model.GetReferencesWithOriginalChildDefinition(defEntity.Definition)
                            .Where(r => r.Parent != null);
                    }
                    else
                    {
                        references = m_model.GetReferencesWithChildDefinition(defEntity.Definition)
                            .Where(r => r.Parent != null);
                    }

                    return references.Any();
                }

                return null;
            }

            /// <summary>
            /// Only resets the cycle tracking at the node being expanded and returns itself at
            /// once; GetChildren then does the work synchronously.
            /// </summary>
            public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(
                IVaultTreeNodeData parent,
                int depth,
                CancellationToken ct)
            {
                m_circularReferenceManager.ResetExpansionRoot(parent);

                return TaskUtil.CompletedTaskWithResult(this as IVaultTreeNodeRelationshipReporter);

            }

            public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parentToGetChildrenFor)
            {
                // A node already visited in this expansion gets null rather than an empty list.
                if (m_circularReferenceManager.IsCircularReference(parentToGetChildrenFor))
                {
                    return null;
                }

                var children = new List<IVaultTreeNodeData>();
                var data = parentToGetChildrenFor as WhereUsedTreeNodeData;

                if (parentToGetChildrenFor != null)
                {
                    m_circularReferenceManager.AddVisitedEntity(parentToGetChildrenFor.Entity);
                }

                // A null parent means the top level: at most one node, the root reference's
                // definition, and nothing when there is no root.
                if (parentToGetChildrenFor == null)
                {
                    if (m_root != null)
                    {
                        // Destination shows the reference's current Child; Source shows its
                        // OriginalChild.
                        CopyDesignEntityDefinition rootEntryDef = CurrentGroup == GroupTags.DestinationTag
                            ? m_root.Child
                            : m_root.OriginalChild;

                        RootDefinition = new DefinitionEntity(rootEntryDef);
                        children.Add(new WhereUsedTreeNodeData(null, RootDefinition));
                    }
                }
                else if (parentToGetChildrenFor.ParentNodeData == null && data != null)
                {
                    // This branch covers the first level below the root definition: the references
                    // that point at it, matched by current or original child according to the
                    // group.
                    var defEntity = data.Entity as DefinitionEntity;
                    if (defEntity != null)
                    {
                        IEnumerable<CopyDesignReference> references;

                        if (CurrentGroup == GroupTags.DestinationTag)
                        {
                            references = m_model.GetReferencesWithChildDefinition(defEntity.Definition);
                        }
                        else
                        {
                            references = m_model.GetReferencesWithOriginalChildDefinition(defEntity.Definition);
                        }

                        foreach (var reference in references)
                        {
                            // References with no parent or a parent marked IsDoNotEdit are left
                            // out.
                            if (isValidWhereUsedDescendant(reference.Parent))
                            {
                                children.Add(new WhereUsedTreeNodeData(
                                    parentToGetChildrenFor, new ReferenceEntity(reference)));
                            }
                        }
                    }
                }
                else if (data != null)
                {
                    // This branch covers deeper levels. A reference node has one child, its parent
                    // definition. A definition node has the distinct parents of references using
                    // it, always matched by current child whatever the group.
                    var refEntity = data.Entity as ReferenceEntity;
                    var defEntity = data.Entity as DefinitionEntity;

                    if (refEntity != null && refEntity.Reference.Parent != null)
                    {
                        children.Add(new WhereUsedTreeNodeData(
                            parentToGetChildrenFor, new DefinitionEntity(refEntity.Reference.Parent)));
                    }
                    else if (defEntity != null)
                    {
                        // A HashSet keeps one node per parent, as far as DefinitionEntity equality
                        // treats two entries as equal.
                        var distinctRefs = new HashSet<DefinitionEntity>();

                        foreach (var reference in m_model.GetReferencesWithChildDefinition(defEntity.Definition))
                        {
                            if (isValidWhereUsedDescendant(reference.Parent))
                            {
                                distinctRefs.Add(new DefinitionEntity(reference.Parent));
                            }
                        }

                        foreach (var def in distinctRefs)
                        {
                            children.Add(new WhereUsedTreeNodeData(
                                parentToGetChildrenFor, def));
                        }
                    }
                }

                return children;
            }

            /// <summary>
            /// A parent counts only if it exists and is not marked IsDoNotEdit.
            /// </summary>
            private bool isValidWhereUsedDescendant(CopyDesignEntityDefinition def)
            {
                return def != null && !def.IsDoNotEdit;
            }

            /// <summary>
            /// Pairs an entity with its parent node. The two constructors limit entities to
            /// references or definitions, which is what GetChildren casts for.
            /// </summary>
            private class WhereUsedTreeNodeData : IVaultTreeNodeData
            {
                public WhereUsedTreeNodeData(IVaultTreeNodeData parent, ReferenceEntity entity)
                {
                    ParentNodeData = parent;
                    Entity = entity;
                }

                public WhereUsedTreeNodeData(IVaultTreeNodeData parent, DefinitionEntity entity)
                {
                    ParentNodeData = parent;
                    Entity = entity;
                }

                public IVaultTreeNodeData ParentNodeData { get; private set; }
                public IEntity Entity { get; internal set; }
            }

            /// <summary>
            /// This and the other events with empty accessors accept subscribers but never notify
            /// them; changes reach the tree only through Reload and SetRootNode.
            /// </summary>
            public event EventHandler<EntitiesEventArgs> EntitiesRemoved
            {
                add { }
                remove { }
            }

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

            public event EventHandler BeginUpdates
            {
                add { }
                remove { }
            }

            public event EventHandler EndUpdates 
            { 
                add { }
                remove { }
            }
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private DevExpressDockingNavBarFix navBarControl;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup2;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer1;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer2;
        private DevExpress.XtraNavBar.NavBarGroup navBarGroup3;
        private ThemedVaultTreeControl vaultTreeControl;

        /// <summary>
        /// Disposes the designer's component container only when disposing explicitly, then lets
        /// the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the navigation pane with two groups whose Tags hold the source and destination
        /// group tags; these Tags are what SetDataSource, repopulateTreeRowsAndColumns and
        /// ActiveGroupChanged read. The tree starts inside the first group's container, and the
        /// group-change, context-menu and visibility handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyDesignWhereUsedControl));
            navBarControl = new DevExpressDockingNavBarFix();
            navBarGroup2 = new DevExpress.XtraNavBar.NavBarGroup();
            navBarGroupControlContainer1 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            vaultTreeControl = new ThemedVaultTreeControl();
            navBarGroupControlContainer2 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            navBarGroup3 = new DevExpress.XtraNavBar.NavBarGroup();
            ((System.ComponentModel.ISupportInitialize)navBarControl).BeginInit();
            navBarControl.SuspendLayout();
            navBarGroupControlContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // navBarControl
            // 
            navBarControl.ActiveGroup = navBarGroup2;
            navBarControl.Controls.Add(navBarGroupControlContainer1);
            navBarControl.Controls.Add(navBarGroupControlContainer2);
            resources.ApplyResources(navBarControl, "navBarControl");
            navBarControl.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] { navBarGroup2, navBarGroup3 });
            navBarControl.Name = "navBarControl";
            navBarControl.OptionsNavPane.ExpandedWidth = (int)resources.GetObject("resource.ExpandedWidth");
            navBarControl.OptionsNavPane.ShowExpandButton = false;
            navBarControl.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            navBarControl.View = new NavigationPaneViewInfoRegistrator();
            navBarControl.ActiveGroupChanged += navBarControl_ActiveGroupChanged;
            // 
            // navBarGroup2
            // 
            resources.ApplyResources(navBarGroup2, "navBarGroup2");
            navBarGroup2.ControlContainer = navBarGroupControlContainer1;
            navBarGroup2.Expanded = true;
            navBarGroup2.GroupCaptionUseImage = DevExpress.XtraNavBar.NavBarImage.Large;
            navBarGroup2.GroupClientHeight = 80;
            navBarGroup2.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            navBarGroup2.Name = "navBarGroup2";
            navBarGroup2.Tag = WhereUsedTreeModel.GroupTags.SourceTag;
            // 
            // navBarGroupControlContainer1
            // 
            navBarGroupControlContainer1.Controls.Add(vaultTreeControl);
            navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
            resources.ApplyResources(navBarGroupControlContainer1, "navBarGroupControlContainer1");
            // 
            // vaultTreeControl
            // 
            vaultTreeControl.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(vaultTreeControl, "vaultTreeControl");
            vaultTreeControl.Name = "vaultTreeControl";
            vaultTreeControl.GetContextMenu += vaultTreeControl_GetContextMenu;
            // 
            // navBarGroupControlContainer2
            // 
            navBarGroupControlContainer2.Name = "navBarGroupControlContainer2";
            resources.ApplyResources(navBarGroupControlContainer2, "navBarGroupControlContainer2");
            // 
            // navBarGroup3
            // 
            resources.ApplyResources(navBarGroup3, "navBarGroup3");
            navBarGroup3.ControlContainer = navBarGroupControlContainer2;
            navBarGroup3.GroupClientHeight = 80;
            navBarGroup3.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
            navBarGroup3.Name = "navBarGroup3";
            navBarGroup3.Tag = WhereUsedTreeModel.GroupTags.DestinationTag;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(navBarControl);
            Name = "CopyDesignWhereUsedControl";
            VisibleChanged += new EventHandler(CopyDesignWhereUsedControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)navBarControl).EndInit();
            navBarControl.ResumeLayout(false);
            navBarGroupControlContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Designer
    }
}
