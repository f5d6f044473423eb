/*
 * Shows a copy-design model's pending actions in a DevExpress navigation pane with six groups,
 * each tagged with an action (Copy, Reuse, Replace, Exclude, Remove, Edit) and each holding one
 * browser grid. Only the active group's grid is filled. On activation,
 * repopulateGridRowsAndColumns builds that grid's column configuration and view model once and
 * caches the model in the grid's Tag. reloadGridRows then passes every model reference through
 * getRowEntityIfRelevant to pick the rows. Model events keep the active grid current: EndEvents
 * diffs the rows, and name and folder changes refresh specific columns. Drag-and-drop onto a group
 * header and the grid context menus reuse CopyDesignContextMenus items to enable and run each
 * action.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    internal class CopyDesignActionsControl : XtraUserControl, INavBarSkin
    {
        /// <summary>
        /// Rows whose definitions were renamed, collected by model_DefinitionsNameChanged between
        /// model events. updateChangedGridRows refreshes their name-related columns and then clears
        /// the set, so a row renamed more than once before EndEvents is queued only once, as far as
        /// the entity's equality allows.
        /// </summary>
        private HashSet<Vault.Forms.Currency.CopyDesign.DefinitionEntity> m_renamedDefEntities = new HashSet<Vault.Forms.Currency.CopyDesign.DefinitionEntity>();

        private Autodesk.DataManagement.Client.Framework.Vault.Models.CopyDesignModel m_model;
        private CopyDesignSettings m_settings;
        /// <summary>
        /// Observable reference selection set through SetSelectedReferencesModel; it is passed to
        /// AppendStandardMenuItems whenever a grid context menu is built.
        /// </summary>
        private Framework.Forms.Currency.ObservableProperty<IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity>> m_selectedReferencesModel;
        /// <summary>
        /// Set when a model arrives while the control is hidden. VisibleChanged then runs the
        /// deferred repopulation. While it is true, model_EndEvents skips the row diff, because the
        /// active grid has not been configured for the model yet.
        /// </summary>
        private bool m_isConfigureColumnsPending;
        /// <summary>
        /// Cancelled in OnHandleDestroyed. Its token is handed to every CopyDesignContextMenus
        /// factory call and to the grid updates in updateChangedGridRows, so work started from this
        /// control sees the cancellation once the handle is gone.
        /// </summary>
        private readonly CancellationTokenSource m_ctsHandleDestroyed;
        /// <summary>
        /// Forwarded to each property extension's GetAvailablePropertyDefinitions when a grid's
        /// columns are first built.
        /// </summary>
        private bool m_initialConnectionProvided;
        /// <summary>
        /// Forwarded unchanged to every CopyDesignContextMenus factory call, for both context menus
        /// and drag-and-drop.
        /// </summary>
        private bool m_includeLibraries;
        /// <summary>
        /// Maps each grid's control Name to the logging name that VaultBrowserControl_KeyDown
        /// attaches to the find waypoint. Dictionary.Add throws on a duplicate key, so the six
        /// grids must keep distinct Names.
        /// </summary>
        private Dictionary<string, string> browserNamesADP = new Dictionary<string, string>();

        private IContainer components;
        private DevExpressDockingNavBarFix navBarControl1;
        private NavBarGroup navBarGroup2;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer1;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer2;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer3;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer4;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer5;
        private NavBarGroup navBarGroup3;
        private NavBarGroup navBarGroup4;
        private NavBarGroup navBarGroup5;
        private NavBarGroup navBarGroup6;
        private ThemedVaultBrowserControl vaultBrowserControlCopy;
        private NavBarGroup navBarGroup1;
        private DevExpressDockingNavBarFix.NavBarGroupControlContainerFix navBarGroupControlContainer6;
        private ThemedVaultBrowserControl vaultBrowserControlReuse;
        private ThemedVaultBrowserControl vaultBrowserControlRemove;
        private ThemedVaultBrowserControl vaultBrowserControlReplace;
        private ThemedVaultBrowserControl vaultBrowserControlExclude;
        private ThemedVaultBrowserControl vaultBrowserControlEdit;

        /// <summary>
        /// The helper calls after InitializeComponent dereference the designer-created grid fields,
        /// so they must stay after it. The token source exists before any handler that could pass
        /// its token is reachable.
        /// </summary>
        public CopyDesignActionsControl()
        {
            this.InitializeComponent();
            m_ctsHandleDestroyed = new CancellationTokenSource();
            SubscribeShortCut();
            FillADPDictionary();
            FillADPNames();
            SetControlIcons();
        }

        /// <summary>
        /// Replaces the SmallImage values assigned in InitializeComponent. The field numbers do not
        /// follow the pane order: navBarGroup1 is the Remove group and navBarGroup6 is the Edit
        /// group, as their Tags in InitializeComponent show.
        /// </summary>
        private void SetControlIcons()
        {
            navBarGroup1.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.RemoveAction);
            navBarGroup2.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.CopyAction);
            navBarGroup3.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.ReuseAction);
            navBarGroup4.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.ReplaceAction);
            navBarGroup5.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.ExcludeAction);
            navBarGroup6.ImageOptions.SmallImage = VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.EditAction);
        }

        /// <summary>
        /// Unhooks the previous selection model before storing the new one, so only the current
        /// model can raise selectedReferencesModel_PropertyChanged. Passing null just detaches.
        /// </summary>
        public void SetSelectedReferencesModel(Framework.Forms.Currency.ObservableProperty<IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity>> model)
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
        /// Settings and the two flags are stored even when model is null. A non-null model is
        /// stored and its five events are subscribed, and the grids are then rebuilt now or later
        /// depending on visibility. A null model unsubscribes the held model and strips every
        /// grid's data source and cached view model.
        /// </summary>
        public void SetDataSource(CopyDesignSettings settings, Autodesk.DataManagement.Client.Framework.Vault.Models.CopyDesignModel model, bool includeLibraries, bool initialConnectionProvided = false)
        {
            m_settings = settings;
            m_initialConnectionProvided = initialConnectionProvided;
            m_includeLibraries = includeLibraries;

            if (model != null)
            {
                m_model = model;
                model.Reset += model_ReferencesReset;
                model.EndEvents += model_EndEvents;
                model.DefinitionsNameChanged += model_DefinitionsNameChanged;
                model.ReferencesAndDefinitionsChanged += model_ReferencesAndDefinitionsChanged;
                model.DefinitionsDestinationFolderChanged += model_DefinitionsDestinationFolderChanged;

                // When the control is hidden, the rebuild waits:
                // CopyDesignActionsControl_VisibleChanged checks m_isConfigureColumnsPending and
                // runs it on the next show.
                if (Visible)
                {
                    repopulateGridRowsAndColumns();
                }
                else
                {
                    m_isConfigureColumnsPending = true;
                }
            }
            else
            {
                // Cleared so that a later show does not try to rebuild for a model that is no
                // longer there.
                m_isConfigureColumnsPending = false;
                if (m_model != null)
                {
                    m_model.Reset -= model_ReferencesReset;
                    m_model.EndEvents -= model_EndEvents;
                    m_model.DefinitionsNameChanged -= model_DefinitionsNameChanged;
                    m_model.ReferencesAndDefinitionsChanged -= model_ReferencesAndDefinitionsChanged;
                    m_model.DefinitionsDestinationFolderChanged -= model_DefinitionsDestinationFolderChanged;
                    m_model = null;
                }

                // remove all data sources and other per group meta-data to prevent massive memory leak
                foreach (NavBarGroup navBarGroup in navBarControl1.Groups)
                {
                    // Clearing Tag drops the cached ViewVaultNavigationModel, so
                    // repopulateGridRowsAndColumns builds a fresh configuration for the next model
                    // instead of reusing this one.
                    ThemedVaultBrowserControl vaultBrowserControl = getBrowserControl(navBarGroup);
                    if (vaultBrowserControl != null)
                    {
                        vaultBrowserControl.SetDataSource(null, null);
                        vaultBrowserControl.Tag = null;
                    }
                }
            }
        }

        /// <summary>
        /// All six grids share one KeyDown handler; the handler tells them apart by the sender's
        /// Name.
        /// </summary>
        private void SubscribeShortCut()
        {
            vaultBrowserControlCopy.KeyDown += VaultBrowserControl_KeyDown;
            vaultBrowserControlEdit.KeyDown += VaultBrowserControl_KeyDown;
            vaultBrowserControlExclude.KeyDown += VaultBrowserControl_KeyDown;
            vaultBrowserControlRemove.KeyDown += VaultBrowserControl_KeyDown;
            vaultBrowserControlReplace.KeyDown += VaultBrowserControl_KeyDown;
            vaultBrowserControlReuse.KeyDown += VaultBrowserControl_KeyDown;
        }

        /// <summary>
        /// Keys are the designer Names such as "vaultBrowserControlCopy". The values match the
        /// logging names set in FillADPNames, so the waypoint carries the same name as the grid's
        /// own logging.
        /// </summary>
        private void FillADPDictionary()
        {
            browserNamesADP.Add(vaultBrowserControlCopy.Name, "Find.Actions.Copy");
            browserNamesADP.Add(vaultBrowserControlEdit.Name, "Find.Actions.Edit");
            browserNamesADP.Add(vaultBrowserControlExclude.Name, "Find.Actions.Exclude");
            browserNamesADP.Add(vaultBrowserControlRemove.Name, "Find.Actions.Remove");
            browserNamesADP.Add(vaultBrowserControlReplace.Name, "Find.Actions.Replace");
            browserNamesADP.Add(vaultBrowserControlReuse.Name, "Find.Actions.Reuse");
        }

        /// <summary>
        /// Gives each grid the same logging name that browserNamesADP records for it.
        /// </summary>
        private void FillADPNames()
        {
            vaultBrowserControlCopy.SetLoggingName("Find.Actions.Copy");
            vaultBrowserControlEdit.SetLoggingName("Find.Actions.Edit");
            vaultBrowserControlExclude.SetLoggingName("Find.Actions.Exclude");
            vaultBrowserControlRemove.SetLoggingName("Find.Actions.Remove");
            vaultBrowserControlReplace.SetLoggingName("Find.Actions.Replace");
            vaultBrowserControlReuse.SetLoggingName("Find.Actions.Reuse");
        }

        /// <summary>
        /// VisibleChanged fires on hide as well as show. Only a show with deferred work rebuilds,
        /// and the flag is cleared first so the rebuild runs once per pending model.
        /// </summary>
        private void CopyDesignActionsControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && m_isConfigureColumnsPending)
            {
                m_isConfigureColumnsPending = false;
                repopulateGridRowsAndColumns();
            }
        }

        /// <summary>
        /// Maps model definitions to the row entities currently held by the active grid. It first
        /// indexes each row by its Definition, where a later row with the same definition
        /// overwrites an earlier one, and then looks up each incoming definition. Example: rows for
        /// A and B with incoming definitions B and C give the set {row B}. It returns an empty set
        /// when the active grid has no view model yet.
        /// </summary>
        private HashSet<IEntity> GetAffectedActions(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            HashSet<IEntity> actions = new HashSet<IEntity>();

            ViewVaultNavigationModel model = getActionsViewModel();
            if (model == null)
            {
                return actions;
            }

            Dictionary<CopyDesignEntityDefinition, DefinitionEntity> defToAction =
                new Dictionary<CopyDesignEntityDefinition, DefinitionEntity>();

            foreach (DefinitionEntity action in model.Content)
            {
                defToAction[action.Definition] = action;
            }

            foreach (CopyDesignEntityDefinition definition in definitions)
            {
                if (defToAction.TryGetValue(definition, out DefinitionEntity action))
                {
                    actions.Add(action);
                }
            }

            return actions;
        }

        /// <summary>
        /// Refreshes only the two destination-path columns, and only for rows the active group
        /// shows. Definitions shown in other groups are refreshed when those groups become active
        /// and repopulate.
        /// </summary>
        private void model_DefinitionsDestinationFolderChanged(object sender,
            CopyDesignDefinitionsEventArgs e)
        {
            HashSet<IEntity> actions = GetAffectedActions(e.Definitions);

            if (actions.Any())
            {
                ThemedVaultBrowserControl vaultBrowserControl = getBrowserControl();
                if (vaultBrowserControl != null)
                {
                    vaultBrowserControl.UpdateDataSource(actions,
                        new[]
                        {
                            "CopyDesign:DestinationPath",
                            "CopyDesign:HasDestinationPath"
                        });
                }
            }
        }

        /// <summary>
        /// Refreshes the path, Dest, Source and Name columns of modified definitions already shown.
        /// Rows are not added or removed here; that happens in updateChangedGridRows when EndEvents
        /// arrives.
        /// </summary>
        private void model_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
        {
            HashSet<IEntity> actions = GetAffectedActions(e.DefinitionsModified);

            if (actions.Any())
            {
                ThemedVaultBrowserControl vaultBrowserControl = getBrowserControl();
                if (vaultBrowserControl != null)
                {
                    vaultBrowserControl.UpdateDataSource(actions,
                        new[]
                        {
                            "CopyDesign:DestinationPath",
                            "CopyDesign:HasDestinationPath",
                            "CopyDesign:Dest",
                            "CopyDesign:Source",
                            "Name"
                        });
                }
            }
        }


        /// <summary>
        /// Uses the same definition-to-row lookup as GetAffectedActions, but queues the matching
        /// rows in m_renamedDefEntities instead of updating them at once. The refresh is done later
        /// by updateChangedGridRows. Only rows of the group that is active at the time of the event
        /// are queued.
        /// </summary>
        private void model_DefinitionsNameChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            ViewVaultNavigationModel model = getActionsViewModel();
            if (model == null)
            {
                return;
            }

            Dictionary<CopyDesignEntityDefinition, DefinitionEntity> defToAction =
                new Dictionary<CopyDesignEntityDefinition, DefinitionEntity>();

            foreach (DefinitionEntity action in model.Content)
            {
                defToAction[action.Definition] = action;
            }

            foreach (CopyDesignEntityDefinition definition in e.Definitions)
            {
                if (defToAction.TryGetValue(definition, out DefinitionEntity action))
                {
                    m_renamedDefEntities.Add(action);
                }
            }
        }

        private void CopyDesignActionsControl_Load(object sender, EventArgs e)
        {
            // Fix runs before ApplyNavBarTheme, so the theme is applied to the pane after its
            // layout has been fixed.
            navBarControl1.Fix();
            this.ApplyNavBarTheme();
        }

        /// <summary>
        /// Runs after a batch of model events. When configuration is pending, the grid has no rows
        /// to diff yet, and the deferred repopulation reloads them anyway.
        /// </summary>
        private void model_EndEvents(object sender, EventArgs e)
        {
            if (!m_isConfigureColumnsPending)
            {
                updateChangedGridRows();
            }
        }

        private void selectedReferencesModel_PropertyChanged(object sender, EventArgs e)
        {
            // nothing to do for the CopyDesignActionsControl
        }

        /// <summary>
        /// Builds definition menus for the grid's clicked rows. Outside whitespace it appends the
        /// standard items and drops the item for the active group's own action. Only the Copy,
        /// Remove and Reuse groups lose an item; the Edit, Exclude and Replace groups keep the full
        /// menu. For each ID only the first matching item is removed.
        /// </summary>
        private void vaultBrowserControl_GetContextMenu(object sender, GetContextMenuArgs e)
        {
            string tag = navBarControl1.ActiveGroup.Tag as string;
            CopyDesignContextMenus menus =
                CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, e,
                    m_includeLibraries, null, m_ctsHandleDestroyed);
            
            if (!e.InWhiteSpace)
            {
                menus.AppendStandardMenuItems(e, m_selectedReferencesModel, false);
                // remove the inappropriate items from the context menu
                List<string> idsToRemove = new List<string>();
                if (tag == ActionTags.CopyTag)
                {
                    idsToRemove.Add(CopyDesignContextMenus.MenuItemIds.Copy);
                }

                if (tag == ActionTags.RemoveTag)
                {
                    idsToRemove.Add(CopyDesignContextMenus.MenuItemIds.Remove);
                }

                if (tag == ActionTags.ReuseTag)
                {
                    idsToRemove.Add(CopyDesignContextMenus.MenuItemIds.Reuse);
                }

                foreach (string idToRemove in idsToRemove)
                {
                    MenuItem item = e.MenuContents.FirstOrDefault(m => m.ID == idToRemove);

                    if (item != null)
                    {
                        e.MenuContents.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each activation rebuilds the new group's rows from the model. Columns are configured
        /// only on a group's first activation, because its view model stays cached in the grid's
        /// Tag.
        /// </summary>
        private void navBarControl_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
        {
            repopulateGridRowsAndColumns();
        }

        /// <summary>
        /// A reset replaces the active grid's rows wholesale through SetContent instead of diffing
        /// them as updateChangedGridRows does.
        /// </summary>
        private void model_ReferencesReset(object sender, EventArgs e)
        {
            reloadGridRows();
        }

        /// <summary>
        /// Decides the drop effect for the group header under the pointer. Edit and Replace groups
        /// never accept a drop. When the data carries reference entities they take priority over
        /// definition entities. The effect is Move only when the group's menu item, refreshed
        /// through OnUpdate, reports itself enabled and visible.
        /// </summary>
        private void navBarControl1_DragOver(object sender, DragEventArgs e)
        {
            // Drag event coordinates are in screen space and are converted to the pane's client
            // space before hit-testing.
            Point mouseLoc = navBarControl1.PointToClient(new Point(e.X, e.Y));
            NavBarHitInfo hitInfo = navBarControl1.CalcHitInfo(mouseLoc);
            if (hitInfo == null || hitInfo.Group == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            string tag = hitInfo.Group.Tag as string;
            if (tag == ActionTags.EditTag || tag == ActionTags.ReplaceTag)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            bool isReferenceOperationIntent = false;
            IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity> referenceEntities =
                getReferenceEntitiesFromClipboard(e.Data, out isReferenceOperationIntent);
            IEnumerable<Vault.Forms.Currency.CopyDesign.DefinitionEntity> definitionEntities =
                getDefinitionEntitiesFromClipboard(e.Data);

            CopyDesignContextMenus menus = null;

            if (referenceEntities.Any())
            {
                // The first entity serves as the clicked item and the whole payload as the
                // selection, with no location, matching what a right-click would supply.
                GetContextMenuArgs args = new GetContextMenuArgs(referenceEntities.First(), referenceEntities,null, Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, args, isReferenceOperationIntent, m_includeLibraries, null, m_ctsHandleDestroyed);
            }
            else if (definitionEntities.Any())
            {
                GetContextMenuArgs args = new GetContextMenuArgs(definitionEntities.First(), definitionEntities, null, Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, args, m_includeLibraries, null, m_ctsHandleDestroyed);
            }

            if (menus != null)
            {
                MenuItem.MenuItemState state = new MenuItem.MenuItemState();
                // If no item maps to the tag, OnUpdate is skipped and the effect rests on the
                // initial values of the new MenuItemState.
                MenuItem item = getMenuItemForGroupAction(menus, tag);
                if (item != null)
                {
                    item.OnUpdate.Invoke(null, state);
                }
                e.Effect = (state.IsEnabled && state.IsVisible) ? DragDropEffects.Move : DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Repeats DragOver's resolution of the payload and target group, then runs the group's
        /// menu item through OnExecute. Edit and Replace are not checked again here, but
        /// getMenuItemForGroupAction returns null for them, so a drop on those groups runs nothing.
        /// </summary>
        private void navBarControl1_DragDrop(object sender, DragEventArgs e)
        {
            Point mouseLoc = navBarControl1.PointToClient(new Point(e.X, e.Y));
            NavBarHitInfo hitInfo = navBarControl1.CalcHitInfo(mouseLoc);
            if (hitInfo == null || hitInfo.Group == null)
            {
                return;
            }

            bool isReferenceOperationIntent = false;
            IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity> referenceEntities =
                getReferenceEntitiesFromClipboard(e.Data, out isReferenceOperationIntent);
            IEnumerable<Vault.Forms.Currency.CopyDesign.DefinitionEntity> definitionEntities =
                getDefinitionEntitiesFromClipboard(e.Data);

            CopyDesignContextMenus menus = null;

            if (referenceEntities.Any())
            {
                GetContextMenuArgs args = new GetContextMenuArgs(referenceEntities.First(), referenceEntities,null, Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForReferenceSelectionSets(m_settings, TopLevelControl, m_model, args, isReferenceOperationIntent, m_includeLibraries, null, m_ctsHandleDestroyed);
            }
            else if (definitionEntities.Any())
            {
                GetContextMenuArgs args = new GetContextMenuArgs(definitionEntities.First(), definitionEntities,null, Point.Empty, false);
                menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_model, args, m_includeLibraries, null, m_ctsHandleDestroyed);
            }

            if (menus != null)
            {
                string tag = hitInfo.Group.Tag as string;
                MenuItem item = getMenuItemForGroupAction(menus, tag);
                if (item != null)
                {
                    item.OnExecute.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Ctrl+F on any grid records a find waypoint tagged with that grid's logging name. Nothing
        /// is recorded when no CustomLogger is configured. e.Handled is left untouched, so the grid
        /// still processes the key itself.
        /// </summary>
        private void VaultBrowserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F)
            {
                Control vaultBrowserControl = (sender as Control);
                if (vaultBrowserControl == null)
                    return;
                if (browserNamesADP.ContainsKey(vaultBrowserControl.Name))
                {
                    ApplicationConfiguration.CustomLogger?.RecordWaypoint("CopyDesignFindWaypoint", new Dictionary<string, string> { { "CDFW.FI.InitiatedFrom", browserNamesADP[vaultBrowserControl.Name] } }, "CDFW.FindInfo");
                }
            }
        }

        /// <summary>
        /// Creates a fresh menu item for the group's action. Copy, Reuse, Exclude and Remove are
        /// mapped; Edit, Replace, unknown and null tags return null.
        /// </summary>
        private MenuItem getMenuItemForGroupAction(CopyDesignContextMenus menus, string groupTag)
        {
            if (groupTag == ActionTags.CopyTag)
            {
                return menus.CreateCopyMenuItem();
            }
            else if (groupTag == ActionTags.ReuseTag)
            {
                return menus.CreateReuseMenuItem();
            }
            else if (groupTag == ActionTags.ExcludeTag)
            {
                return menus.CreateExcludeMenuItem();
            }
            else if (groupTag == ActionTags.RemoveTag)
            {
                return menus.CreateRemoveMenuItem();
            }

            return null;
        }

        /// <summary>
        /// Reads reference entities from the data object passed in, here the drag payload. With no
        /// reference payload it returns an empty sequence and a false intent flag, so callers can
        /// call Any() without a null check.
        /// </summary>
        private IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity> getReferenceEntitiesFromClipboard(
            IDataObject dataObject, out bool isReferenceOperationIntent)
        {
            isReferenceOperationIntent = false;

            IEnumerable<Vault.Forms.Currency.CopyDesign.ReferenceEntity> referenceEntities =
                Enumerable.Empty<Vault.Forms.Currency.CopyDesign.ReferenceEntity>();

            ReferenceEntitiesClipboardData referenceData =
                ReferenceEntitiesClipboardData.GetClipboardData(dataObject);

            if (referenceData != null)
            {
                referenceEntities = referenceData.ReferenceEntities;
                isReferenceOperationIntent = referenceData.IsReferenceOperationIntent;
            }

            return referenceEntities;
        }

        /// <summary>
        /// Same contract as the reference variant: an empty sequence when the data object holds no
        /// definition payload.
        /// </summary>
        private IEnumerable<Vault.Forms.Currency.CopyDesign.DefinitionEntity> getDefinitionEntitiesFromClipboard(
            IDataObject dataObject)
        {
            IEnumerable<Vault.Forms.Currency.CopyDesign.DefinitionEntity> definitionEntities =
                Enumerable.Empty<Vault.Forms.Currency.CopyDesign.DefinitionEntity>();

            DefinitionEntitiesClipboardData definitionData =
                DefinitionEntitiesClipboardData.GetClipboardData(dataObject);

            if (definitionData != null)
            {
                definitionEntities = definitionData.DefinitionEntities;
            }

            return definitionEntities;
        }

        /// <summary>
        /// Cancelling after the base call signals every menu and grid update that received this
        /// token that the control's handle is gone.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            // just silently cancel all async operation for this control
            m_ctsHandleDestroyed.Cancel();
        }

        /// <summary>
        /// Defaults to the active group. Each group built in InitializeComponent owns a container
        /// holding exactly one grid, so Controls[0] is that grid; the cast yields null for any
        /// other control type.
        /// </summary>
        private ThemedVaultBrowserControl getBrowserControl(NavBarGroup group = null)
        {
            if (group == null)
            {
                group = navBarControl1.ActiveGroup;
            }

            return group.ControlContainer.Controls[0] as ThemedVaultBrowserControl;
        }

        /// <summary>
        /// Returns the view model that repopulateGridRowsAndColumns caches in the grid's Tag. It is
        /// null until the grid is first configured and again after SetDataSource(null).
        /// </summary>
        private Autodesk.DataManagement.Client.Framework.Vault.Forms.Models.ViewVaultNavigationModel
            getActionsViewModel(ThemedVaultBrowserControl vbc = null)
        {
            if (vbc == null)
            {
                vbc = getBrowserControl();
            }

            return vbc.Tag as ViewVaultNavigationModel;
        }

        /// <summary>
        /// Walks every model reference, keeps the entities relevant to the active group and
        /// replaces the grid's content with them. The HashSet collapses entities that compare
        /// equal, so a definition reached through several references gives a single row when its
        /// entities compare equal. m_model must be set.
        /// </summary>
        private void reloadGridRows()
        {
            HashSet<IEntity> actionEntities = new HashSet<IEntity>();
            foreach (CopyDesignReference cdRef in m_model.AllReferences)
            {
                IEntity entity = getRowEntityIfRelevant(cdRef);
                if (entity != null)
                {
                    actionEntities.Add(entity);
                }
            }

            ViewVaultNavigationModel model = getActionsViewModel();
            if (model != null)
            {
                model.SetContent(actionEntities);
            }
        }

        /// <summary>
        /// Computes the desired rows the same way as reloadGridRows, then applies only the
        /// difference so unchanged rows stay in place. Example: shown {A, B} and desired {B, C} add
        /// {C} and remove {A}. Afterwards it refreshes queued renamed rows and the reference counts
        /// of all rows.
        /// </summary>
        private void updateChangedGridRows()
        {
            HashSet<IEntity> currentActionEntities = new HashSet<IEntity>();
            foreach (CopyDesignReference cdRef in m_model.AllReferences)
            {
                IEntity entity = getRowEntityIfRelevant(cdRef);
                if (entity != null)
                {
                    currentActionEntities.Add(entity);
                }
            }

            ViewVaultNavigationModel model = getActionsViewModel();
            if (model != null)
            {
                // The snapshot is taken before AddContent, so rows added just now are not examined
                // by the removal pass.
                HashSet<IEntity> currentEntitySet = new HashSet<IEntity>(model.Content);
                HashSet<IEntity> entitiesAdded = new HashSet<IEntity>();

                foreach (IEntity current in currentActionEntities)
                {
                    if (!currentEntitySet.Contains(current))
                    {
                        entitiesAdded.Add(current);
                    }
                }

                if (entitiesAdded.Any())
                {
                    model.AddContent(entitiesAdded);
                }

                HashSet<IEntity> entitiesRemoved = new HashSet<IEntity>();

                foreach (IEntity current in currentEntitySet)
                {
                    if (!currentActionEntities.Contains(current))
                    {
                        entitiesRemoved.Add(current);
                    }
                }

                if (entitiesRemoved.Any())
                {
                    model.RemoveContent(entitiesRemoved);
                }
            }

            ThemedVaultBrowserControl vaultBrowserControl = getBrowserControl();
            if (vaultBrowserControl == null)
            {
                return;
            }

            // Renamed rows get their name-bearing columns, including ReplaceWith for Replace rows,
            // refreshed asynchronously under the control's token, and the queue is then emptied.
            if (m_renamedDefEntities.Any())
            {
                string[] propertiesToUpdate = new[]
                    {"CopyDesign:Dest", "CopyDesign:Source", "CopyDesign:ReplaceWith", "Name"};
                vaultBrowserControl.UpdateDataSourceAsync(m_renamedDefEntities,
                    propertiesToUpdate, m_ctsHandleDestroyed.Token);
                m_renamedDefEntities.Clear();
            }

            // Reference counts are refreshed for every row after each batch, because a reference
            // change anywhere can alter any definition's count.
            vaultBrowserControl.UpdateDataSource(new[] { "CopyDesign:ReferenceCount" },
                m_ctsHandleDestroyed.Token);
        }

        /// <summary>
        /// Decides which group a reference's child belongs to. Copy: it has CopyInfo or is
        /// auto-copied. Reuse: Original status and not edited. Edit: not Replace, edited and not
        /// auto-copied. Exclude: IsDoNotEdit. Replace: Replace status. Remove: Remove status. One
        /// reference can qualify for several groups; for example, an Original, unedited,
        /// do-not-edit child appears in both Reuse and Exclude. An unknown tag returns null.
        /// </summary>
        private IEntity getRowEntityIfRelevant(CopyDesignReference cdRef)
        {
            string tag = navBarControl1.ActiveGroup.Tag as string;

            if (tag == ActionTags.CopyTag)
            {
                if (cdRef.Child.CopyInfo != null || cdRef.Child.IsAutoCopied())
                {
                    return new DefinitionEntity(cdRef.Child);
                }
            }
            else if (tag == ActionTags.ReuseTag)
            {
                if (cdRef.Status == CopyDesignReference.StatusEnum.Original && !cdRef.Child.IsEdited())
                {
                    return new DefinitionEntity(cdRef.Child);
                }
            }
            else if (tag == ActionTags.EditTag)
            {
                if (cdRef.Status != CopyDesignReference.StatusEnum.Replace && cdRef.Child.IsEdited() && !cdRef.Child.IsAutoCopied())
                {
                    return new DefinitionEntity(cdRef.Child);
                }
            }
            else if (tag == ActionTags.ExcludeTag)
            {
                if (cdRef.Child.IsDoNotEdit)
                {
                    return new DefinitionEntity(cdRef.Child);
                }
            }
            else if (tag == ActionTags.ReplaceTag)
            {
                if (cdRef.Status == CopyDesignReference.StatusEnum.Replace)
                {
                    // Replace rows carry both the original and the replacing child, so the
                    // provider can fill the ToReplace and ReplaceWith columns from one entity.
                    return new ReplacedDefinitionEntity(cdRef.OriginalChild, cdRef.Child);
                }
            }
            else if (tag == ActionTags.RemoveTag)
            {
                if (cdRef.Status == CopyDesignReference.StatusEnum.Remove)
                {
                    return new DefinitionEntity(cdRef.Child);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns early without a model or a grid. On a group's first activation it assembles
        /// property definitions in this order: extension definitions first, then the provider's
        /// action definitions whose SystemName is not yet present, then the custom definition
        /// properties. It builds a configuration from them and caches a new view model. The rows
        /// are reloaded in every case.
        /// </summary>
        private void repopulateGridRowsAndColumns()
        {
            if (m_model == null)
            {
                return;
            }

            string tag = navBarControl1.ActiveGroup.Tag as string;

            ThemedVaultBrowserControl vaultBrowserControl = getBrowserControl(navBarControl1.ActiveGroup);

            if (vaultBrowserControl == null)
            {
                return;
            }

            ViewVaultNavigationModel model = getActionsViewModel(vaultBrowserControl);

            if (model == null)
            {
                PropertyDefinitionDictionary propDefs = new PropertyDefinitionDictionary();

                // add any property extensions that are to be used for the column settings
                foreach (KeyValuePair<string, Vault.Forms.Interfaces.ICopyDesignPropertyExtension> extensionPair in m_settings
                             .OptionsExtensibility
                             .PropertyExtensions)
                {
                    // Each extension contributes the definitions it offers for the current
                    // connection.
                    propDefs.Add(extensionPair.Value.GetAvailablePropertyDefinitions(m_settings.VaultConnection,
                        m_initialConnectionProvided));
                }

                // create a property provider that can provide the property values for the actions but do not add it as
                // a default property provider
                ActionsPropertyProvider provider =
                    new ActionsPropertyProvider(m_settings.VaultConnection, m_model, tag);

                // add any properties from our custom provider that haven't already been included by the extensions
                IEnumerable<PropertyDefinition> orderedActionsPropDefs = provider.OrderedActionsPropertyDefinitions;
                foreach (PropertyDefinition def in orderedActionsPropDefs)
                {
                    // When an extension already supplies a SystemName, its definition is kept and
                    // the provider's is skipped.
                    if (!propDefs.ContainsKey(def.SystemName))
                    {
                        propDefs.Add(def);
                    }
                }

                // always add the custom definition props
                propDefs.Add(CopyDesignPropertyUtils.DefinitionCustomPropDefs);

                // create the core column settings
                VaultBrowserControl.Configuration configuration =
                    new VaultBrowserControl.Configuration(m_settings.VaultConnection, "CopyDesign-ActionsPanel-" + tag,
                        propDefs);

                // add the action property provider for the action results
                configuration.AddPropertyExtensionProvider(provider);

                // Supplies derived-entity properties for the entity class IDs listed in the
                // settings.
                configuration.AddPropertyExtensionProvider(new DerivedEntityPropertyExtensions(
                    m_model, m_settings.OptionsExtensibility.SupportedEntityClassIds.ToArray()));
                CopyDesignPropertyUtils.ConfigureDefinitionColumnSettings(configuration);

                // always sort by the first property then add any additional local column settings
                if (orderedActionsPropDefs.Any())
                {
                    // The first ordered definition becomes the initial sort column, for example
                    // Source for Copy, ToReplace for Replace and Name for the other groups. When
                    // the provider yields no definitions, no sort is added.
                    configuration.AddInitialSortCriteria(orderedActionsPropDefs.First().SystemName, true);
                }

                // Make the source, dest, toReplace, replaceWith move-able
                foreach (var propertyDefinition in orderedActionsPropDefs)
                {
                    // A definition may have no column settings in the configuration; such columns
                    // keep their defaults.
                    ColumnSettings actionsColumnSetting =
                        configuration.GetColumnSettings(propertyDefinition.SystemName);
                    if (actionsColumnSetting != null)
                    {
                        actionsColumnSetting.CanBeFiltered = true;
                        actionsColumnSetting.CanBeGrouped = false;
                        actionsColumnSetting.CanBeMoved = true;
                        actionsColumnSetting.MinimumWidth = 100;
                    }
                }

                foreach (PropertyDefinition action in orderedActionsPropDefs)
                {
                    configuration.AddInitialColumn(action.SystemName);
                }

                // The model is stored in Tag before SetDataSource, so getActionsViewModel finds it
                // when reloadGridRows runs right after.
                model = new ViewVaultNavigationModel(null);

                vaultBrowserControl.Tag = model;

                vaultBrowserControl.SetDataSource(configuration, model);
            }

            reloadGridRows();
        }

        public void ApplyNavBarTheme()
        {
            navBarControl1.ApplyTheme();
        }

        /// <summary>
        /// All six grids share the single controller passed in, so they follow the same bar and
        /// docking appearance.
        /// </summary>
        public void SetBarController(BarAndDockingController barAndDockingController)
        {
            vaultBrowserControlCopy.BarAndDockingController = barAndDockingController;
            vaultBrowserControlReuse.BarAndDockingController = barAndDockingController;
            vaultBrowserControlRemove.BarAndDockingController = barAndDockingController;
            vaultBrowserControlReplace.BarAndDockingController = barAndDockingController;
            vaultBrowserControlExclude.BarAndDockingController = barAndDockingController;
            vaultBrowserControlEdit.BarAndDockingController = barAndDockingController;
        }

        /// <summary>
        /// Standard designer disposal of the component container, followed by the base disposal.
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
        /// Designer layout. Each group's Tag must equal an ActionTags constant, because every row
        /// filter, menu mapping and drop rule compares the active or hit group's Tag against them.
        /// navBarGroup2, the Copy group, starts active and expanded. Every grid attaches the shared
        /// context-menu handler and has its find panel turned off.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CopyDesignActionsControl));
            this.navBarControl1 = new DevExpressDockingNavBarFix();
            this.navBarGroup2 = new NavBarGroup();
            this.navBarGroupControlContainer1 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlCopy = new ThemedVaultBrowserControl();
            this.navBarGroupControlContainer2 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlReuse = new ThemedVaultBrowserControl();
            this.navBarGroupControlContainer3 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlReplace = new ThemedVaultBrowserControl();
            this.navBarGroupControlContainer4 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlExclude = new ThemedVaultBrowserControl();
            this.navBarGroupControlContainer5 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlEdit = new ThemedVaultBrowserControl();
            this.navBarGroupControlContainer6 = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
            this.vaultBrowserControlRemove = new ThemedVaultBrowserControl();
            this.navBarGroup3 = new NavBarGroup();
            this.navBarGroup4 = new NavBarGroup();
            this.navBarGroup5 = new NavBarGroup();
            this.navBarGroup1 = new NavBarGroup();
            this.navBarGroup6 = new NavBarGroup();
            ((ISupportInitialize)(this.navBarControl1)).BeginInit();
            this.navBarControl1.SuspendLayout();
            this.navBarGroupControlContainer1.SuspendLayout();
            this.navBarGroupControlContainer2.SuspendLayout();
            this.navBarGroupControlContainer3.SuspendLayout();
            this.navBarGroupControlContainer4.SuspendLayout();
            this.navBarGroupControlContainer5.SuspendLayout();
            this.navBarGroupControlContainer6.SuspendLayout();
            this.SuspendLayout();
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = this.navBarGroup2;
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer1);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer2);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer3);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer4);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer5);
            this.navBarControl1.Controls.Add(this.navBarGroupControlContainer6);
            resources.ApplyResources(this.navBarControl1, "navBarControl1");
            this.navBarControl1.Groups.AddRange(new NavBarGroup[] {
            this.navBarGroup2,
            this.navBarGroup3,
            this.navBarGroup4,
            this.navBarGroup5,
            this.navBarGroup1,
            this.navBarGroup6});
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.navBarControl1.OptionsNavPane.ShowExpandButton = false;
            this.navBarControl1.PaintStyleKind = NavBarViewKind.NavigationPane;
            this.navBarControl1.View = new DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator();
            this.navBarControl1.ActiveGroupChanged += new NavBarGroupEventHandler(this.navBarControl_ActiveGroupChanged);
            this.navBarControl1.DragDrop += new DragEventHandler(this.navBarControl1_DragDrop);
            this.navBarControl1.DragOver += new DragEventHandler(this.navBarControl1_DragOver);
            // 
            // navBarGroup2
            // 
            resources.ApplyResources(this.navBarGroup2, "navBarGroup2");
            this.navBarGroup2.ControlContainer = this.navBarGroupControlContainer1;
            this.navBarGroup2.Expanded = true;
            this.navBarGroup2.GroupCaptionUseImage = NavBarImage.Large;
            this.navBarGroup2.GroupClientHeight = 80;
            this.navBarGroup2.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup2.Name = "navBarGroup2";
            this.navBarGroup2.SmallImage = Resource.CopyDesignCopyAction16;
            this.navBarGroup2.Tag = "Copy";
            // 
            // navBarGroupControlContainer1
            // 
            this.navBarGroupControlContainer1.Controls.Add(this.vaultBrowserControlCopy);
            this.navBarGroupControlContainer1.Name = "navBarGroupControlContainer1";
            resources.ApplyResources(this.navBarGroupControlContainer1, "navBarGroupControlContainer1");
            // 
            // vaultBrowserControlCopy
            // 
            resources.ApplyResources(this.vaultBrowserControlCopy, "vaultBrowserControlCopy");
            this.vaultBrowserControlCopy.Name = "vaultBrowserControlCopy";
            this.vaultBrowserControlCopy.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlCopy.AllowFindPanel = false;
            // 
            // navBarGroupControlContainer2
            // 
            this.navBarGroupControlContainer2.Controls.Add(this.vaultBrowserControlReuse);
            this.navBarGroupControlContainer2.Name = "navBarGroupControlContainer2";
            resources.ApplyResources(this.navBarGroupControlContainer2, "navBarGroupControlContainer2");
            // 
            // vaultBrowserControlReuse
            // 
            this.vaultBrowserControlReuse.CurrentLayout = null;
            resources.ApplyResources(this.vaultBrowserControlReuse, "vaultBrowserControlReuse");
            this.vaultBrowserControlReuse.Name = "vaultBrowserControlReuse";
            this.vaultBrowserControlReuse.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlReuse.AllowFindPanel = false;
            // 
            // navBarGroupControlContainer3
            // 
            this.navBarGroupControlContainer3.Controls.Add(this.vaultBrowserControlReplace);
            this.navBarGroupControlContainer3.Name = "navBarGroupControlContainer3";
            resources.ApplyResources(this.navBarGroupControlContainer3, "navBarGroupControlContainer3");
            // 
            // vaultBrowserControlReplace
            // 
            this.vaultBrowserControlReplace.CurrentLayout = null;
            resources.ApplyResources(this.vaultBrowserControlReplace, "vaultBrowserControlReplace");
            this.vaultBrowserControlReplace.Name = "vaultBrowserControlReplace";
            this.vaultBrowserControlReplace.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlReplace.AllowFindPanel = false;
            // 
            // navBarGroupControlContainer4
            // 
            this.navBarGroupControlContainer4.Controls.Add(this.vaultBrowserControlExclude);
            this.navBarGroupControlContainer4.Name = "navBarGroupControlContainer4";
            resources.ApplyResources(this.navBarGroupControlContainer4, "navBarGroupControlContainer4");
            // 
            // vaultBrowserControlExclude
            // 
            this.vaultBrowserControlExclude.CurrentLayout = null;
            resources.ApplyResources(this.vaultBrowserControlExclude, "vaultBrowserControlExclude");
            this.vaultBrowserControlExclude.Name = "vaultBrowserControlExclude";
            this.vaultBrowserControlExclude.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlExclude.AllowFindPanel = false;
            // 
            // navBarGroupControlContainer5
            // 
            this.navBarGroupControlContainer5.Controls.Add(this.vaultBrowserControlEdit);
            this.navBarGroupControlContainer5.Name = "navBarGroupControlContainer5";
            resources.ApplyResources(this.navBarGroupControlContainer5, "navBarGroupControlContainer5");
            // 
            // vaultBrowserControlEdit
            // 
            this.vaultBrowserControlEdit.CurrentLayout = null;
            resources.ApplyResources(this.vaultBrowserControlEdit, "vaultBrowserControlEdit");
            this.vaultBrowserControlEdit.Name = "vaultBrowserControlEdit";
            this.vaultBrowserControlEdit.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlEdit.AllowFindPanel = false;
            // 
            // navBarGroupControlContainer6
            // 
            this.navBarGroupControlContainer6.Controls.Add(this.vaultBrowserControlRemove);
            this.navBarGroupControlContainer6.Name = "navBarGroupControlContainer6";
            resources.ApplyResources(this.navBarGroupControlContainer6, "navBarGroupControlContainer6");
            // 
            // vaultBrowserControlRemove
            // 
            this.vaultBrowserControlRemove.CurrentLayout = null;
            resources.ApplyResources(this.vaultBrowserControlRemove, "vaultBrowserControlRemove");
            this.vaultBrowserControlRemove.Name = "vaultBrowserControlRemove";
            this.vaultBrowserControlRemove.GetContextMenu += new EventHandler<GetContextMenuArgs>(this.vaultBrowserControl_GetContextMenu);
            this.vaultBrowserControlRemove.AllowFindPanel = false;
            // 
            // navBarGroup3
            // 
            resources.ApplyResources(this.navBarGroup3, "navBarGroup3");
            this.navBarGroup3.ControlContainer = this.navBarGroupControlContainer2;
            this.navBarGroup3.GroupClientHeight = 80;
            this.navBarGroup3.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup3.Name = "navBarGroup3";
            this.navBarGroup3.SmallImage = Resource.CopyDesignReuseAction16;
            this.navBarGroup3.Tag = "Reuse";
            // 
            // navBarGroup4
            // 
            resources.ApplyResources(this.navBarGroup4, "navBarGroup4");
            this.navBarGroup4.ControlContainer = this.navBarGroupControlContainer3;
            this.navBarGroup4.GroupClientHeight = 80;
            this.navBarGroup4.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup4.Name = "navBarGroup4";
            this.navBarGroup4.SmallImage = Resource.CopyDesignReplaceAction16;
            this.navBarGroup4.Tag = "Replace";
            // 
            // navBarGroup5
            // 
            resources.ApplyResources(this.navBarGroup5, "navBarGroup5");
            this.navBarGroup5.ControlContainer = this.navBarGroupControlContainer4;
            this.navBarGroup5.GroupClientHeight = 80;
            this.navBarGroup5.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup5.Name = "navBarGroup5";
            this.navBarGroup5.SmallImage = Resource.CopyDesignExcludeAction16;
            this.navBarGroup5.Tag = "Exclude";
            // 
            // navBarGroup1
            // 
            resources.ApplyResources(this.navBarGroup1, "navBarGroup1");
            this.navBarGroup1.ControlContainer = this.navBarGroupControlContainer6;
            this.navBarGroup1.GroupClientHeight = 80;
            this.navBarGroup1.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup1.Name = "navBarGroup1";
            this.navBarGroup1.SmallImage = Resource.CopyDesignRemoveAction16;
            this.navBarGroup1.Tag = "Remove";
            // 
            // navBarGroup6
            // 
            resources.ApplyResources(this.navBarGroup6, "navBarGroup6");
            this.navBarGroup6.ControlContainer = this.navBarGroupControlContainer5;
            this.navBarGroup6.GroupClientHeight = 80;
            this.navBarGroup6.GroupStyle = NavBarGroupStyle.ControlContainer;
            this.navBarGroup6.Name = "navBarGroup6";
            this.navBarGroup6.SmallImage = Resource.CopyDesignEditAction16;
            this.navBarGroup6.Tag = "Edit";
            // 
            // CopyDesignActionsControl
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.navBarControl1);
            this.Name = "CopyDesignActionsControl";
            this.Load += new EventHandler(this.CopyDesignActionsControl_Load);
            this.VisibleChanged += new EventHandler(this.CopyDesignActionsControl_VisibleChanged);
            ((ISupportInitialize)(this.navBarControl1)).EndInit();
            this.navBarControl1.ResumeLayout(false);
            this.navBarGroupControlContainer1.ResumeLayout(false);
            this.navBarGroupControlContainer2.ResumeLayout(false);
            this.navBarGroupControlContainer3.ResumeLayout(false);
            this.navBarGroupControlContainer4.ResumeLayout(false);
            this.navBarGroupControlContainer5.ResumeLayout(false);
            this.navBarGroupControlContainer6.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A class for returning an ordered set of property definitions for the action parameter depending on which active group is selected.
        /// </summary>
        private class ActionsPropertyProvider : Client.Framework.Vault.Interfaces.IPropertyExtensionProvider
        {
            /// <summary>
            /// System names of the client-computed columns. PreGetPropertyValues looks them up in
            /// the requested definitions; ReferencesAndDefinitionsChanged and updateChangedGridRows
            /// refresh columns by the same strings.
            /// </summary>
            public const string SourcePropDefSystemName = "CopyDesign:Source";
            public const string DestPropDefSystemName = "CopyDesign:Dest";
            public const string ToReplacePropDefSystemName = "CopyDesign:ToReplace";
            public const string ReplaceWithPropDefSystemName = "CopyDesign:ReplaceWith";

            private Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_vltConn;
            private Autodesk.DataManagement.Client.Framework.Vault.Models.CopyDesignModel m_model;

            private readonly Dictionary<PropertyDefinition, Vault.Currency.NumberingSchemeField> m_fieldMap =
                new Dictionary<PropertyDefinition, Vault.Currency.NumberingSchemeField>();


            /// <summary>
            /// Ordered action columns. repopulateGridRowsAndColumns adds them in this order and
            /// sorts by the first one.
            /// </summary>
            private List<PropertyDefinition> m_actionPropDefs = new List<PropertyDefinition>();

            public ActionsPropertyProvider(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn,
                Autodesk.DataManagement.Client.Framework.Vault.Models.CopyDesignModel model, string tag)
            {
                m_vltConn = vltConn;
                m_model = model;

                // Copy gets Source and Dest, Replace gets ToReplace and ReplaceWith, and the other
                // tags get the connection's "Name" definition. Any other tag leaves the list
                // empty, which means no action columns and no initial sort.
                switch (tag)
                {
                    case ActionTags.CopyTag:
                        {
                            PropertyDefinition prop = new PropertyDefinition(0, null, SourcePropDefSystemName,
                                Vault.Forms.Resource.SourcePropDefDisplayName,
                                PropertyDefinition.PropertyDataType.String);
                            // Flagged do-not-cache and ClientComputed; PreGetPropertyValues below
                            // fills in their values.
                            prop.SetDoNotCache(true);
                            prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                            m_actionPropDefs.Add(prop);
                            prop = new PropertyDefinition(0, null, DestPropDefSystemName,
                                Vault.Forms.Resource.DestinationPropDefDisplayName,
                                PropertyDefinition.PropertyDataType.String);
                            prop.SetDoNotCache(true);
                            prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                            m_actionPropDefs.Add(prop);
                        }
                        break;
                    case ActionTags.ReuseTag:
                        // When the connection has no "Name" definition, the list stays empty for
                        // this group.
                        Vault.Currency.Properties.PropertyDefinition nameProp =
                            m_vltConn.PropertyManager.GetPropertyDefinitionBySystemName("Name");
                        if (nameProp != null)
                        {
                            m_actionPropDefs.Add(nameProp);
                        }

                        break;
                    case ActionTags.EditTag:
                        PropertyDefinition tempProp = m_vltConn.PropertyManager.GetPropertyDefinitionBySystemName("Name");
                        if (tempProp != null)
                        {
                            m_actionPropDefs.Add(tempProp);
                        }

                        break;
                    case ActionTags.ExcludeTag:
                        tempProp = m_vltConn.PropertyManager.GetPropertyDefinitionBySystemName("Name");
                        if (tempProp != null)
                        {
                            m_actionPropDefs.Add(tempProp);
                        }

                        break;
                    case ActionTags.ReplaceTag:
                        {
                            PropertyDefinition prop = new PropertyDefinition(0, null, ToReplacePropDefSystemName,
                                Vault.Forms.Resource.CopyDesignToReplacePropDefDisplayName,
                                PropertyDefinition.PropertyDataType.String);
                            prop.SetDoNotCache(true);
                            prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                            m_actionPropDefs.Add(prop);
                            prop = new PropertyDefinition(0, null, ReplaceWithPropDefSystemName,
                                Vault.Forms.Resource.CopyDesignReplaceWithPropDefDisplayName,
                                PropertyDefinition.PropertyDataType.String);
                            prop.SetDoNotCache(true);
                            prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                            m_actionPropDefs.Add(prop);
                        }
                        break;

                    case ActionTags.RemoveTag:
                        tempProp = m_vltConn.PropertyManager.GetPropertyDefinitionBySystemName("Name");
                        if (tempProp != null)
                        {
                            m_actionPropDefs.Add(tempProp);
                        }

                        break;
                }
            }

            /// <summary>
            /// Returns the ordered list of properties definitions for this control.
            /// </summary>
            public IEnumerable<PropertyDefinition> OrderedActionsPropertyDefinitions => m_actionPropDefs;

            public string[] SupportedEntityClasses
            {
                get { return null; }
            }

            /// <summary>
            /// Adds no definitions of its own; the action columns reach the configuration directly
            /// through OrderedActionsPropertyDefinitions.
            /// </summary>
            public IEnumerable<Vault.Currency.Properties.PropertyDefinition> GetCustomPropertyDefinitions(
                Vault.Currency.Connections.Connection vltConn,
                Vault.Currency.Properties.PropertyDefinitionDictionary existingPropDefs)
            {
                return Enumerable.Empty<Vault.Currency.Properties.PropertyDefinition>();
            }

            public void DecoratePropertyDefinitions(Vault.Currency.Connections.Connection vltConn,
                Vault.Currency.Properties.PropertyDefinitionDictionary existingPropDefs)
            {
                // nothing to do
            }

            public void PreGetPropertyValues(Vault.Currency.Connections.Connection vltConn,
                IEnumerable<Vault.Currency.Entities.IEntity> entities,
                Vault.Currency.Properties.PropertyDefinitionDictionary propDefs,
                Vault.Currency.Properties.PropertyValues resultValues,
                Vault.Currency.Properties.PropertyValueSettings settings)
            {
                // Each value is written only when its definition lookup is non-null, so a group's
                // grid receives only the columns it requested. For a Copy row, Source is the
                // definition's entity name and Dest is the definition's Name.
                PropertyDefinition sourceDef = propDefs[SourcePropDefSystemName];
                PropertyDefinition destDef = propDefs[DestPropDefSystemName];
                PropertyDefinition toReplaceDef = propDefs[ToReplacePropDefSystemName];
                PropertyDefinition replaceWithDef = propDefs[ReplaceWithPropDefSystemName];
                PropertyDefinition referenceCountdef = propDefs["CopyDesign:ReferenceCount"];

                foreach (Vault.Currency.Entities.IEntity entity in entities)
                {
                    if (entity is DefinitionEntity def)
                    {
                        if (sourceDef != null)
                        {
                            resultValues.SetValue(def, sourceDef, def.Definition.Entity.EntityName);
                        }

                        if (destDef != null)
                        {
                            resultValues.SetValue(def, destDef, def.Definition.Name);
                        }

                        // the replace actions provides the additional entity that has everything contained but with flags for ToReplace & ReplaceWith
                        if (entity is ReplacedDefinitionEntity replacedEntity)
                        {
                            // For a Replace row, ToReplace shows the original definition's Name
                            // and ReplaceWith the replacing definition's Name.
                            if (toReplaceDef != null)
                            {
                                resultValues.SetValue(replacedEntity, toReplaceDef, replacedEntity.OriginalDefinition.Name);
                            }

                            if (replaceWithDef != null)
                            {
                                resultValues.SetValue(replacedEntity, replaceWithDef, replacedEntity.Definition.Name);
                            }
                        }

                        if (referenceCountdef != null)
                        {
                            // The count is the number of model references whose child is this
                            // definition; three such references give 3. When the lookup returns
                            // null, no value is set.
                            var references = (m_model.GetReferencesWithChildDefinition(def.Definition));
                            if (references != null)
                                resultValues.SetValue(entity, referenceCountdef, references.Count());
                        }
                    }
                }
            }

            public void PostGetPropertyValues(Vault.Currency.Connections.Connection vltConn,
                IEnumerable<Vault.Currency.Entities.IEntity> entities,
                Vault.Currency.Properties.PropertyDefinitionDictionary propDefs,
                Vault.Currency.Properties.PropertyValues resultValues,
                Vault.Currency.Properties.PropertyValueSettings settings)
            {
            }
        }

        /// <summary>
        /// Row entity for the Replace group. The base holds the replacing definition and
        /// OriginalDefinition the one being replaced.
        /// </summary>
        internal class ReplacedDefinitionEntity : DefinitionEntity
        {
            public ReplacedDefinitionEntity(CopyDesignEntityDefinition originalDef, CopyDesignEntityDefinition newDef)
                : base(newDef)
            {
                OriginalDefinition = originalDef;
            }

            public CopyDesignEntityDefinition OriginalDefinition { get; }

            public override bool Equals(object obj)
            {
                ReplacedDefinitionEntity other = obj as ReplacedDefinitionEntity;
                if (other == null)
                {
                    return false;
                }

                // Equal only to another ReplacedDefinitionEntity whose two definition IDs both
                // match. When a replacement target changes, updateChangedGridRows therefore sees
                // one row removed and another added.
                return other.Definition.Id == Definition.Id && other.OriginalDefinition.Id == OriginalDefinition.Id;
            }

            public override int GetHashCode()
            {
                // The hash comes from the replacing definition's entity iteration ID, cast to int.
                return (int)Definition.Entity.EntityIterationId;
            }
        }

        /// <summary>
        /// Must match the Tag strings assigned in InitializeComponent, since Tags are compared by
        /// value against these constants. They are const so the provider's switch can use them as
        /// case labels.
        /// </summary>
        internal static class ActionTags
        {
            public const string CopyTag = "Copy";
            public const string ReuseTag = "Reuse";
            public const string EditTag = "Edit";
            public const string ReplaceTag = "Replace";
            public const string ExcludeTag = "Exclude";
            public const string RemoveTag = "Remove";
        }
    }
}
