/*
 * Shows a copy-design naming panel as a navigation pane with one group per numbering scheme. A
 * single shared Vault browser grid lists the copied definitions assigned to the active group's
 * scheme. updateBars fetches the selected schemes, adds any scheme already used by a copied
 * definition, and adds or removes groups to match. Switching the active group moves the one
 * browser into that group's container and rebuilds its columns through a new
 * NamingPropertyProvider. Events from the copy-design model keep the rows current, with
 * BeginEvents and EndEvents batching additions and removals. The nested provider supplies old
 * name, new name and editable scheme-field columns, their values and editors, and writes edits
 * back to the model, holding them back during a replace-all.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Connectivity.WebServices;
    using Autodesk.DataManagement.Client.Framework.Currency;
    using Autodesk.DataManagement.Client.Framework.Forms.Controls;
    using Autodesk.DataManagement.Client.Framework.Forms.Currency;
    using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Forms.Internal;
    using static Autodesk.DataManagement.Client.Framework.Forms.Library;
    using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
    using Autodesk.DataManagement.Client.Framework.Internal;
    using Autodesk.DataManagement.Client.Framework.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
    using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs.CopyDesignDialog;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
    using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Models;
    using DevExpress.XtraBars;
    using DevExpress.XtraNavBar;
    using DevExpress.XtraNavBar.ViewInfo;
    using FindAndReplaceSettings = Autodesk.DataManagement.Client.Framework.Forms.Settings.FindAndReplaceSettings;

    using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;
    using PropertyEditor = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor;

    using CopiedDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.CopyDesignEntityDefinition;
    using DefinitionEntity = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign.DefinitionEntity;
    using ReferenceEntity = Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign.ReferenceEntity;
    using System.Threading.Tasks;
    using System.Threading;
    using Autodesk.DataManagement.Client.Framework.Internal.TaskExtensionMethods;
    using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;

    /// <summary>
    /// Most members read the models stored by SetNamingSchemeModel, so that call has to happen
    /// before groups, rows or menus can exist. ApplyNavBarTheme is the INavBarSkin entry point and
    /// only re-themes the nav bar.
    /// </summary>
    internal class CopyDesignNamingControl : DevExpress.XtraEditors.XtraUserControl, INavBarSkin
    {
        /// <summary>
        /// Raised at the end of the active-group handler, after the browser has received its new
        /// column configuration and its rows have been reloaded, so listeners can react to the new
        /// set of columns.
        /// </summary>
        public event Action ColumnChanged;

        /// <summary>
        /// Keys are the schemes that currently have a group. updateBars keeps this map and
        /// navBarControl1.Groups in step, and SetNamingSchemeModel clears both together.
        /// </summary>
        private Dictionary<NumberingScheme, NavBarGroup> m_scheme2Group = new Dictionary<NumberingScheme, NavBarGroup>();

        /// <summary>
        /// Supplies the selected schemes through GetSelectedSchemesAsync, and its
        /// SelectedSchemesChanged event reruns updateBars.
        /// </summary>
        private SelectedNumberingSchemesModel m_namingModel;
        /// <summary>
        /// Content model bound to the browser grid. It holds DefinitionEntity rows for the active
        /// scheme only and is refilled by reloadGrid or patched by the copy-design model handlers.
        /// </summary>
        private ViewVaultNavigationModel m_viewModel = new ViewVaultNavigationModel(null);
        /// <summary>
        /// The single browser instance. It is created lazily in updateBars, moved between group
        /// containers, and set back to null by SetNamingSchemeModel so a later updateBars builds a
        /// new one.
        /// </summary>
        private ThemedVaultBrowserControl m_browserControl;

        private CopyDesignModel m_copyDesignModel = null;

        /// <summary>
        /// Provides the Vault connection and the extensibility options used when building columns
        /// and context menus.
        /// </summary>
        CopyDesignSettings m_settings;
        /// <summary>
        /// Observed references model. It is only forwarded to the go-to menu item here.
        /// </summary>
        private Autodesk.DataManagement.Client.Framework.Forms.Currency.ObservableProperty<IEnumerable<ReferenceEntity>> m_selectedReferencesModel;
        /// <summary>
        /// Provider built for the currently active group's scheme and replaced on every group
        /// change. The find-and-replace hooks and the name-change refresh use it.
        /// </summary>
        private NamingPropertyProvider m_namingPropertyProviderForActiveGroup;
        /// <summary>
        /// While set, reloadGrid does nothing. VisibleChanged reruns updateBars and reloadGrid once
        /// the control becomes visible with the flag still set.
        /// </summary>
        private bool m_isConfigureColumnsPending = false;

        /// <summary>
        /// Cancelled in OnHandleDestroyed. Each m_ctsContent is linked to it and it is passed to
        /// the context menus, so their work can stop once the window handle is gone.
        /// </summary>
        private readonly CancellationTokenSource m_ctsHandleDestroyed;
        /// <summary>
        /// Token source for the scheme fetch started by the latest updateBars. SetNamingSchemeModel
        /// cancels it so a fetch for a replaced model never builds groups.
        /// </summary>
        private CancellationTokenSource m_ctsContent = null;

        /// <summary>
        /// Forwarded to each property extension's GetAvailablePropertyDefinitions when columns are
        /// built.
        /// </summary>
        bool m_initialConnectionProvided = false;

        /// <summary>
        /// Rows gathered from ReferencesAndDefinitionsChanged between BeginEvents and EndEvents,
        /// and applied to the view model in one step at EndEvents.
        /// </summary>
        List<DefinitionEntity> m_defsToAdd = new List<DefinitionEntity>();
        List<DefinitionEntity> m_defsToRemove = new List<DefinitionEntity>();
        /// <summary>
        /// Passed to the context-menu factory each time a menu opens.
        /// </summary>
        private bool m_includeLibraries;

        /// <summary>
        /// Returns an empty sequence unless at least two schemes have groups. With one group the
        /// key count is 1, so callers see no schemes to choose between.
        /// </summary>
        public IEnumerable<NumberingScheme> AvailableSchemes
        {
            get
            {
                if (m_scheme2Group == null || m_scheme2Group.Keys.Count < 2)
                    return Enumerable.Empty<NumberingScheme>();
                else
                    return m_scheme2Group.Keys;
            }
        }

#region Class Factories
        public CopyDesignNamingControl()
        {
            InitializeComponent();

            m_ctsHandleDestroyed = new CancellationTokenSource();
        }
#endregion

        /// <summary>
        /// Detaches the handler from the previous model before storing the new one, so the control
        /// never listens to two models. Passing null just detaches.
        /// </summary>
        public void SetSelectedReferencesModel(Autodesk.DataManagement.Client.Framework.Forms.Currency.ObservableProperty<IEnumerable<ReferenceEntity>> model)
        {
            if (m_selectedReferencesModel != null)
                m_selectedReferencesModel.PropertyChanged -= selectedReferencesModel_PropertyChanged;
            m_selectedReferencesModel = model;
            if (model != null)
                model.PropertyChanged += selectedReferencesModel_PropertyChanged;
        }

        /// <summary>
        /// Rebinds the control in a fixed order: unhook every handler from the old models, store
        /// the new ones, cancel any pending scheme fetch, drop all groups and the browser, then
        /// rehook and rebuild. With a null naming model the control is left empty and unsubscribed.
        /// A non-null naming model needs a non-null copy-design model, because handlers are
        /// attached to it.
        /// </summary>
        public void SetNamingSchemeModel(
            CopyDesignSettings settings, 
            SelectedNumberingSchemesModel namingModel, 
            CopyDesignModel copyDesignModel,
            bool includeLibraries,
            bool initialConnectionProvided = false)
        {
            if (m_namingModel != null)
            {
                m_namingModel.SelectedSchemesChanged -= namingModel_SelectedSchemesChanged;
            }
            if (m_copyDesignModel != null)
            {
                m_copyDesignModel.ReferencesAndDefinitionsChanged -= copyDesignModel_ReferencesAndDefinitionsChanged;
                m_copyDesignModel.Reset -= copyDesignModel_Reset;
                m_copyDesignModel.BeginEvents -= copyDesignModel_BeginEvents;
                m_copyDesignModel.EndEvents -= copyDesignModel_EndEvents;
                m_copyDesignModel.DefinitionsNameChanged -= copyDesignModel_DefinitionsNameChanged;
                m_copyDesignModel.DefinitionsNameAndSchemeChanged -= copyDesignModel_DefinitionsNameAndSchemeChanged;
                m_copyDesignModel.DefinitionsDestinationFolderChanged -= copyDesignModel_DefinitionsDestinationFolderChanged;
            }

            m_settings = settings;
            m_namingModel = namingModel;
            m_copyDesignModel = copyDesignModel;
            m_initialConnectionProvided = initialConnectionProvided;
            m_includeLibraries = includeLibraries;

            // Cancelling makes an in-flight updateBars for the old model end in its catch instead
            // of building groups from stale schemes.
            if (m_ctsContent != null)
                m_ctsContent.Cancel();
            // Groups are cleared before the browser is released. The old browser's context-menu
            // handler is removed so the discarded instance can no longer call into this control.
            navBarControl1.Groups.Clear();
            if (m_browserControl != null)
                m_browserControl.GetContextMenu -= browserControl_GetContextMenu;
            m_browserControl = null;
            m_scheme2Group.Clear();

            if (namingModel == null)
                return;

            // Handlers are attached only after the old ones are removed and the state is reset, so
            // no event sees half-updated fields.
            namingModel.SelectedSchemesChanged += namingModel_SelectedSchemesChanged;
            m_copyDesignModel.ReferencesAndDefinitionsChanged += copyDesignModel_ReferencesAndDefinitionsChanged;
            m_copyDesignModel.Reset += copyDesignModel_Reset;
            m_copyDesignModel.BeginEvents += copyDesignModel_BeginEvents;
            m_copyDesignModel.EndEvents += copyDesignModel_EndEvents;
            m_copyDesignModel.DefinitionsNameChanged += copyDesignModel_DefinitionsNameChanged;
            m_copyDesignModel.DefinitionsNameAndSchemeChanged += copyDesignModel_DefinitionsNameAndSchemeChanged;
            m_copyDesignModel.DefinitionsDestinationFolderChanged += copyDesignModel_DefinitionsDestinationFolderChanged;
            // updateBars is async void, so it returns at its first await. The groups appear later,
            // when the scheme list arrives.
            updateBars();
        }

        /// <summary>
        /// Sets the browser's logging name. The same name is reported as the find origin in the
        /// Ctrl+F waypoint below.
        /// </summary>
        private void FillADPNames()
        {
            m_browserControl.SetLoggingName("Find.Numbering.None");
        }

        private void CopyDesignNamingControl_Load(object sender, EventArgs e)
        {
            navBarControl1.Fix();

            ApplyNavBarTheme();
        }

        private void CopyDesignNamingControl_VisibleChanged(object sender, EventArgs e)
        {
            // Finishes deferred work: rebuilds the groups and refills the grid when the control
            // becomes visible while the pending flag is set.
            if (Visible && m_isConfigureColumnsPending)
            {
                updateBars();
                reloadGrid();
            }
        }

        /// <summary>
        /// Moves the shared browser into the newly active group and reconfigures it for that
        /// group's scheme. Columns are the scheme's old-name, new-name and field properties first,
        /// then properties from each extension, then the copy-design custom definitions, without
        /// the reference-count property. The configuration name includes the scheme ID, so each
        /// scheme gets its own configuration. Rows are then reloaded and ColumnChanged is raised.
        /// </summary>
        private void navBarControl1_ActiveGroupChanged(object sender, NavBarGroupEventArgs e)
        {
            // The browser can have only one parent, so it is taken out of the previous group's
            // container before being added to the new one.
            if (m_browserControl.Parent != null)
                m_browserControl.Parent.Controls.Remove(m_browserControl);
            e.Group.ControlContainer.Controls.Add(m_browserControl);


            NumberingScheme scheme = e.Group.Tag as NumberingScheme;
            // A group whose tag is not a NumberingScheme receives the browser but keeps its
            // previous configuration and rows.
            if (scheme == null)
                return;
            // A new provider is created for each activation. Its field properties get fresh system
            // names, so the definitions built below belong to this provider only.
            m_namingPropertyProviderForActiveGroup = new NamingPropertyProvider(m_copyDesignModel, scheme);

            IEnumerable<PropertyDefinition> schemePropDefs = m_namingPropertyProviderForActiveGroup.OrderedSchemePropertyDefinitions;

            // Scheme properties are added first, so they take precedence in the dictionary ahead
            // of the extension and custom definitions added after them.
            PropertyDefinitionDictionary propDefs = new PropertyDefinitionDictionary();
            propDefs.Add(schemePropDefs);
            foreach (var entry in m_settings.OptionsExtensibility.PropertyExtensions)
            {
                var propDefColl = entry.Value.GetAvailablePropertyDefinitions(m_settings.VaultConnection, m_initialConnectionProvided);
                propDefs.Add(propDefColl);
            }
            propDefs.Add(CopyDesignPropertyUtils.DefinitionCustomPropDefs);

            //remove properties not relevant for menu
            if (propDefs.ContainsKey("CopyDesign:ReferenceCount"))
                propDefs.Remove("CopyDesign:ReferenceCount");

            // The name is "CopyDesign-NamingPanel-" plus the scheme ID, for example
            // "CopyDesign-NamingPanel-5" for a scheme with ID 5.
            VaultBrowserControl.Configuration conf = new VaultBrowserControl.Configuration(
                m_namingModel.VaultConnection,
                "CopyDesign-NamingPanel-" + scheme.ID,
                propDefs);
            conf.PropertyEditorProvider = m_namingPropertyProviderForActiveGroup;
            // The initial sort is on the old-name column, so rows start out ordered by the
            // entity's current name.
            conf.AddInitialSortCriteria(NamingPropertyProvider.OldNamePropDefSystemName, true);
            CopyDesignPropertyUtils.ConfigureDefinitionColumnSettings(conf);

            // Scheme columns are pinned in place. Name columns get a 100-pixel minimum width, and
            // field columns get 60 when the field is editable. Every field in the provider's map
            // is editable, so any field found here gets 60.
            foreach (PropertyDefinition propDef in schemePropDefs)
            {
                var colSetting = getAndInitializeSchemeColumnSetting(conf, propDef.SystemName);
                if (colSetting != null)
                {
                    colSetting.CanBeMoved = false;
                    if (propDef.SystemName == NamingPropertyProvider.OldNamePropDefSystemName || propDef.SystemName == NamingPropertyProvider.NewNamePropDefSystemName)
                        colSetting.MinimumWidth = 100;
                    else
                    {
                        var field = m_namingPropertyProviderForActiveGroup.GetField(propDef);
                        if (field != null && field.IsEditable)
                            colSetting.MinimumWidth = 60;
                    }
                }
            }

            // The naming provider supplies the scheme column values. The derived-entity extension
            // is limited to the entity class IDs listed in the settings.
            conf.AddPropertyExtensionProvider(m_namingPropertyProviderForActiveGroup);
            conf.AddPropertyExtensionProvider(new DerivedEntityPropertyExtensions(m_copyDesignModel, m_settings.OptionsExtensibility.SupportedEntityClassIds.ToArray()));

            // Only the scheme properties become initial columns. The other properties are
            // available but not shown at first.
            foreach (PropertyDefinition propDef in schemePropDefs)
                conf.AddInitialColumn(propDef.SystemName);

            // The content is emptied before binding so the new configuration starts with no stale
            // rows. reloadGrid then fills it from the model, unless the pending flag makes it
            // return early.
            m_viewModel.SetContent(Enumerable.Empty<IEntity>());
            m_browserControl.SetDataSource(conf, m_viewModel);
            reloadGrid();
            ColumnChanged?.Invoke();
        }

        /// <summary>
        /// Accepts a drop as Move only when the pointer is over a group and the dragged data yields
        /// at least one copied definition that has copy info. Otherwise the drop is refused.
        /// </summary>
        private void navBarControl1_DragOver(object sender, DragEventArgs e)
        {
            Point p = navBarControl1.PointToClient(new Point(e.X, e.Y));
            NavBarHitInfo hitInfo = navBarControl1.CalcHitInfo(p);
            if (hitInfo == null || hitInfo.Group == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            IEnumerable<CopiedDefinition> copiedDefs = getCopiedDefinitionsFromClipboard(e.Data);
            e.Effect = copiedDefs.Any() ?
                    DragDropEffects.Move :
                    DragDropEffects.None;
        }

        /// <summary>
        /// Dropping definitions on a group assigns them to that group's scheme. The grid is not
        /// touched here; it follows from the change events the model raises.
        /// </summary>
        private void navBarControl1_DragDrop(object sender, DragEventArgs e)
        {
            Point p = navBarControl1.PointToClient(new Point(e.X, e.Y));
            NavBarHitInfo hitInfo = navBarControl1.CalcHitInfo(p);
            if (hitInfo == null || hitInfo.Group == null)
                return;

            IEnumerable<CopiedDefinition> copiedDefs = getCopiedDefinitionsFromClipboard(e.Data);
            if (copiedDefs.Any())
            {
                NumberingScheme scheme = hitInfo.Group.Tag as NumberingScheme;
                // The wait cursor is shown for the duration of the model call and restored when
                // the scoper is disposed.
                using (var _ = new ControlWaitCursorScoper(this))
                {
                    m_copyDesignModel.SetCopiedDefinitionsNumberingScheme(copiedDefs, scheme);
                }
            }
        }

        private void selectedReferencesModel_PropertyChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any change in the selected schemes rebuilds the groups from scratch through the async
        /// fetch.
        /// </summary>
        private void namingModel_SelectedSchemesChanged(object sender, EventArgs e)
        {
            updateBars();
        }

        /// <summary>
        /// Starts a batch. Clearing both lists ensures EndEvents applies only the changes reported
        /// after this point.
        /// </summary>
        private void copyDesignModel_BeginEvents(object sender, EventArgs e)
        {
            m_defsToAdd.Clear();
            m_defsToRemove.Clear();
        }

        /// <summary>
        /// Collects added and removed definitions whose scheme equals the active group's scheme.
        /// Definitions without copy info, or with no scheme group active, are ignored. Nothing is
        /// shown until EndEvents.
        /// </summary>
        private void copyDesignModel_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
        {
            if (navBarControl1.ActiveGroup == null)
                return;
            NumberingScheme scheme = navBarControl1.ActiveGroup.Tag as NumberingScheme;
            if (scheme == null)
                return;

            if (e.DefinitionsAdded.Any())
            {
                foreach (CopiedDefinition def in e.DefinitionsAdded)
                {
                    if (def.CopyInfo != null && def.CopyInfo.NumberingScheme.Equals(scheme))
                        m_defsToAdd.Add(new DefinitionEntity(def));
                }
            }
            if (e.DefinitionsRemoved.Any())
            {
                foreach (CopiedDefinition def in e.DefinitionsRemoved)
                {
                    if (def.CopyInfo != null && def.CopyInfo.NumberingScheme.Equals(scheme))
                        m_defsToRemove.Add(new DefinitionEntity(def));
                }
            }
        }

        /// <summary>
        /// Applies the batch, additions first and removals second. The lists are kept until the
        /// next BeginEvents clears them.
        /// </summary>
        private void copyDesignModel_EndEvents(object sender, EventArgs e)
        {
            if (m_defsToAdd.Any())
                m_viewModel.AddContent(m_defsToAdd);
            if (m_defsToRemove.Any())
                m_viewModel.RemoveContent(m_defsToRemove);
        }

        /// <summary>
        /// A rename can also move a definition to another scheme. Definitions now in another scheme
        /// are removed, and those in the active scheme are added if missing. Only the scheme
        /// columns of the active-scheme rows are then refreshed. Definitions without copy info are
        /// skipped.
        /// </summary>
        private void copyDesignModel_DefinitionsNameChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            if (navBarControl1.ActiveGroup == null)
                return;
            NumberingScheme scheme = navBarControl1.ActiveGroup.Tag as NumberingScheme;
            if (scheme == null)
                return;

            List<DefinitionEntity> defsToRemove = new List<DefinitionEntity>();
            List<DefinitionEntity> defsToAdd = new List<DefinitionEntity>();
            foreach (CopyDesignEntityDefinition copiedDef in e.Definitions)
            {
                if (copiedDef.CopyInfo != null)
                {
                    DefinitionEntity ent = new DefinitionEntity(copiedDef);
                    if (!copiedDef.CopyInfo.NumberingScheme.Equals(scheme))
                    {
                        defsToRemove.Add(ent);
                    }
                    else
                    {
                        defsToAdd.Add(ent);
                    }
                }
            }
            if (defsToRemove.Any())
                m_viewModel.RemoveContent(defsToRemove);
            if (defsToAdd.Any())
            {
                // Newly built DefinitionEntity instances are checked against the current content
                // with Contains, so only rows not already present are added.
                List<DefinitionEntity> defsMissing = defsToAdd.Where(d => !m_viewModel.Content.Contains(d)).ToList();
                if (defsMissing.Any())
                    m_viewModel.AddContent(defsMissing);
                // Refreshes just the scheme property columns, so the new-name and field previews
                // show the renamed values without reloading every property.
                m_browserControl.UpdateDataSource(defsToAdd, m_namingPropertyProviderForActiveGroup.OrderedSchemePropertyDefinitions.Select(d => d.SystemName));
            }
        }

        /// <summary>
        /// Adds only definitions that now belong to the active scheme and are not yet shown. This
        /// handler removes nothing. The active scheme is read again on each pass, and nothing is
        /// added when no scheme group is active.
        /// </summary>
        private void copyDesignModel_DefinitionsNameAndSchemeChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            List<DefinitionEntity> defsToAdd = new List<DefinitionEntity>();
            foreach (CopyDesignEntityDefinition copiedDef in e.Definitions)
            {
                NumberingScheme scheme = navBarControl1.ActiveGroup?.Tag as NumberingScheme;
                if (copiedDef.CopyInfo != null && scheme != null)
                {
                    DefinitionEntity ent = new DefinitionEntity(copiedDef);
                    if (!m_viewModel.Content.Contains(ent) && copiedDef.CopyInfo.NumberingScheme.Equals(scheme))
                    {
                        defsToAdd.Add(ent);
                    }
                }
            }

            if (defsToAdd.Any())
            {
                m_viewModel.AddContent(defsToAdd);
            }
        }

        /// <summary>
        /// Looks up the grid's own row instances by definition so the refresh targets existing
        /// rows, then refreshes only the two destination-path columns. Changed definitions that are
        /// not in the grid are skipped.
        /// </summary>
        private void copyDesignModel_DefinitionsDestinationFolderChanged(object sender, CopyDesignDefinitionsEventArgs e)
        {
            Dictionary<CopyDesignEntityDefinition, DefinitionEntity> entDict = new Dictionary<CopyDesignEntityDefinition, DefinitionEntity>();
            foreach (DefinitionEntity ent in m_viewModel.Content)
            {
                entDict[ent.Definition] = ent;
            }

            HashSet<IEntity> entsToRefresh = new HashSet<IEntity>();
            foreach(CopyDesignEntityDefinition cd in e.Definitions)
            {
                DefinitionEntity ent;
                if(entDict.TryGetValue(cd, out ent))
                {
                    entsToRefresh.Add(ent);
                }
            }

            if (entsToRefresh.Any())
            {
                m_browserControl.UpdateDataSource(entsToRefresh, new[]
                {
                    "CopyDesign:DestinationPath",
                    "CopyDesign:HasDestinationPath"
                });
            }
        }

        /// <summary>
        /// On Ctrl+F, records a find waypoint tagged with the same name used in FillADPNames.
        /// Nothing is recorded when no custom logger is configured.
        /// </summary>
        private void m_browserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.F)
            {
                var logger = ApplicationConfiguration.CustomLogger;
                logger?.RecordWaypoint("CopyDesignFindWaypoint", new Dictionary<string, string> { { "CDFW.FI.InitiatedFrom", "Find.Numbering.None" } }, "CDFW.FindInfo");
            }
        }

        /// <summary>
        /// A model reset rebuilds the rows for the active scheme from the model's full list of
        /// copied definitions.
        /// </summary>
        private void copyDesignModel_Reset(object sender, EventArgs e)
        {
            reloadGrid();
        }

        /// <summary>
        /// Returns the browser's own find-and-replace provider with replace-all start and end
        /// hooked up, so a replace-all is gathered into one batch and applied in EndReplaceAll. The
        /// browser must already exist.
        /// </summary>
        public IFindAndReplaceProvider GetFindAndReplaceProvider()
        {
            IFindAndReplaceProvider defProvider = m_browserControl.GetFindAndReplaceProvider();
            defProvider.ReplaceAllStart += findAndReplaceProvider_ReplaceAllStart;
            defProvider.ReplaceAllEnd += findAndReplaceProvider_ReplaceAllEnd;

            return defProvider;
        }

        /// <summary>
        /// Builds the grid's context menu for the active scheme. On a row it offers
        /// find-and-replace, set values, none-scheme defaults, change scheme and go-to. On empty
        /// space it offers set values, none-scheme defaults and find-and-replace. The none-scheme
        /// defaults item appears only when the active scheme is a NoneNumberingScheme.
        /// </summary>
        private void browserControl_GetContextMenu(object sender, GetContextMenuArgs e)
        {
            if (navBarControl1.ActiveGroup == null)
                return;
            NumberingScheme scheme = navBarControl1.ActiveGroup.Tag as NumberingScheme;
            if (scheme == null)
                return;

            NoneNumberingScheme noneScheme = scheme as NoneNumberingScheme;

            // The menu factory is built each time a menu opens, with the current rows and the
            // handle-destroyed token.
            CopyDesignContextMenus menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(m_settings, TopLevelControl, m_copyDesignModel, e, m_includeLibraries, m_viewModel.Content, m_ctsHandleDestroyed);
            if (!e.InWhiteSpace)
            {
                
                e.AddMenu(menus.CreateFindAndReplaceMenuItem(FindAndReplaceSettings.SearchTypes.NamingSchemeChange), true);
                e.AddMenu(menus.CreateNamingSchemeSetValuesMenuItem(scheme), false);

                if (noneScheme != null)
                {
                    e.AddMenu(menus.CreateNoneNamingSchemeDefaultsMenuItem(noneScheme), false);
                }

                // The change-scheme item is offered every scheme that currently has a group.
                e.AddMenu(menus.CreateChangeSchemeMenuItem(m_scheme2Group.Keys), true);
                e.AddMenu(menus.CreateGoToMenuItem(m_selectedReferencesModel), true);
            }
            else
            {
                e.AddMenu(menus.CreateNamingSchemeSetValuesMenuItem(scheme), true);
                if (noneScheme != null)
                {
                    e.AddMenu(menus.CreateNoneNamingSchemeDefaultsMenuItem(noneScheme), false);
                }
                e.AddMenu(menus.CreateFindAndReplaceMenuItem(FindAndReplaceSettings.SearchTypes.NamingSchemeChange), true);
            }
        }

        /// <summary>
        /// Switches the active provider into buffering mode, so each edit from the replace-all is
        /// stored instead of written immediately.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllStart(object sender, EventArgs e)
        {
            if (m_namingPropertyProviderForActiveGroup != null)
            {
                m_namingPropertyProviderForActiveGroup.BeginReplaceAll();
            }
        }

        /// <summary>
        /// Flushes the buffered replace-all edits through the active provider.
        /// </summary>
        private void findAndReplaceProvider_ReplaceAllEnd(object sender, EventArgs e)
        {
            if (m_namingPropertyProviderForActiveGroup != null)
            {
                m_namingPropertyProviderForActiveGroup.EndReplaceAll();
            }
        }

        /// <summary>
        /// Cancelling here also cancels every linked scheme-fetch token, so a pending updateBars
        /// stops after the handle is gone.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            m_ctsHandleDestroyed.Cancel();
        }

        /// <summary>
        /// Rebuilds the rows from every copied definition whose copy info uses the active scheme.
        /// It does nothing while the pending flag is set or when no scheme group is active.
        /// </summary>
        private void reloadGrid()
        {
            if (m_isConfigureColumnsPending)
                return;
            if (navBarControl1.ActiveGroup == null)
                return;
            NumberingScheme scheme = navBarControl1.ActiveGroup.Tag as NumberingScheme;
            if (scheme == null)
                return;
            List<DefinitionEntity> defs = new List<DefinitionEntity>();
            foreach (CopiedDefinition def in m_copyDesignModel.CopiedDefinitions)
            {
                if (def.CopyInfo != null && def.CopyInfo.NumberingScheme.Equals(scheme))
                {
                    defs.Add(new DefinitionEntity(def));
                }
            }
            m_viewModel.SetContent(defs);
        }

        /// <summary>
        /// Fetches the selected schemes asynchronously and then rebuilds the groups on the calling
        /// context.
        /// </summary>
        private async void updateBars()
        {
            if(!Visible)
            {
                m_isConfigureColumnsPending = true;
            }
            m_isConfigureColumnsPending = false;
            // A new token source is created per call and linked to the handle-destroyed source, so
            // either SetNamingSchemeModel or handle destruction can cancel this fetch.
            m_ctsContent = CancellationTokenSource.CreateLinkedTokenSource(m_ctsHandleDestroyed.Token);

            Task<IEnumerable<NumberingScheme>> schemesTask = m_namingModel.GetSelectedSchemesAsync();

            IEnumerable<NumberingScheme> schemes;
            try
            {
                // Cancellation or any failure of the fetch ends in the catch, which returns and
                // leaves the existing groups unchanged.
                schemes = await schemesTask.WithCancellation(m_ctsContent.Token);
            }
            catch
            {
                return;
            }

            updateBars(schemes);
        }

        /// <summary>
        /// Synchronises the groups with the effective schemes: the selected ones plus every scheme
        /// already used by a copied definition, so no definition loses its group. For example, with
        /// A selected and a definition using B, groups A and B are shown. The browser is created on
        /// first use or detached, stale groups are removed, new ones are appended, and the browser
        /// is put back into the active group.
        /// </summary>
        private void updateBars(IEnumerable<NumberingScheme> schemes)
        {
            NavBarGroup originalActiveGroup = navBarControl1.ActiveGroup;

            HashSet<NumberingScheme> effectiveSchemes = new HashSet<NumberingScheme>(schemes);

            foreach (CopiedDefinition cd in m_copyDesignModel.CopiedDefinitions)
            {
                if (cd.CopyInfo != null)
                    effectiveSchemes.Add(cd.CopyInfo.NumberingScheme);
            }

            // Layout is suspended while groups and containers are added and removed, and resumed
            // once the browser is reattached.
            navBarControl1.SuspendLayout();

            // First use after SetNamingSchemeModel: build the browser with list view only, copy
            // and paste enabled, no find panel, the stored bar controller and the current theme.
            if (m_browserControl == null)
            {
                m_browserControl = new ThemedVaultBrowserControl();
                m_browserControl.BarAndDockingController = m_barAndDockingController;
                m_browserControl.AllowFindPanel = false;
                m_browserControl.GetContextMenu += new EventHandler<GetContextMenuArgs>(browserControl_GetContextMenu);
                m_browserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                m_browserControl.OptionsBehavior.AvailableViews = new VaultBrowserControl.BehaviorOptions.ViewStyle[] { VaultBrowserControl.BehaviorOptions.ViewStyle.ListView };
                m_browserControl.KeyDown += m_browserControl_KeyDown;

                m_browserControl.EnabledCopyPaste();

                FillADPNames();
                WinFormsTheme.Instance.ApplyTheme(m_browserControl);
            }
            else if (m_browserControl.Parent != null)
            {
                m_browserControl.Parent.Controls.Remove(m_browserControl);
            }

            // Iterates over a snapshot of the keys because the loop removes entries from the map.
            // When no scheme is effective, the group whose scheme ID is -1 is kept so the pane is
            // not left empty.
            foreach (NumberingScheme scheme in m_scheme2Group.Keys.ToArray())
            {
                //keep the group of the NoneNumberingScheme when no schemes are to be displayed
                if ((effectiveSchemes.Count == 0 && scheme.ID == -1) ||
                    effectiveSchemes.Contains(scheme))
                    continue;

                // Each group's container is removed from the nav bar's controls together with the
                // group itself, and the map entry is dropped.
                NavBarGroup grp = m_scheme2Group[scheme];
                navBarControl1.Controls.Remove(grp.ControlContainer);
                navBarControl1.Groups.Remove(grp);
                m_scheme2Group.Remove(scheme);
            }
            // Groups are created only for schemes not yet mapped, so existing groups and their
            // position are kept.
            foreach (NumberingScheme scheme in effectiveSchemes)
            {
                if (!m_scheme2Group.ContainsKey(scheme))
                {
                    // Each group gets its own container control, which is added to the nav bar
                    // before the group that uses it.
                    DevExpressDockingNavBarFix.NavBarGroupControlContainerFix container = new DevExpressDockingNavBarFix.NavBarGroupControlContainerFix();
                    navBarControl1.Controls.Add(container);
                    NavBarGroup grp = new NavBarGroup();
                    grp.Caption = scheme.Name;
                    grp.Tag = scheme;
                    grp.ControlContainer = container;
                    grp.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.ControlContainer;
                    navBarControl1.Groups.Add(grp);
                    m_scheme2Group[scheme] = grp;
                }
            }

            // The browser is reattached to whatever group is now active, which may differ from the
            // one active before the rebuild.
            if (navBarControl1.ActiveGroup != null)
                navBarControl1.ActiveGroup.ControlContainer.Controls.Add(m_browserControl);
            navBarControl1.ResumeLayout();

            // If the rebuild changed the active group, for example because the old one was
            // removed, the handler is run directly so the browser gets this group's columns and
            // rows.
            if (navBarControl1.ActiveGroup != originalActiveGroup)
                navBarControl1_ActiveGroupChanged(navBarControl1, new NavBarGroupEventArgs(navBarControl1.ActiveGroup));
        }

        /// <summary>
        /// Reads copied definitions from drag data. Reference data takes precedence over definition
        /// data, and a reference's child is cast to a copied definition. Only definitions with copy
        /// info are kept, without duplicates, and an empty sequence is returned when neither format
        /// is present. The result is a lazy query that is evaluated again each time it is
        /// enumerated.
        /// </summary>
        private IEnumerable<CopiedDefinition> getCopiedDefinitionsFromClipboard(IDataObject dataObject)
        {
            IEnumerable<CopiedDefinition> copiedDefs = Enumerable.Empty<CopiedDefinition>();

            ReferenceEntitiesClipboardData refClip = ReferenceEntitiesClipboardData.GetClipboardData(dataObject);
            DefinitionEntitiesClipboardData defClip = DefinitionEntitiesClipboardData.GetClipboardData(dataObject);
            if (refClip != null)
            {
                copiedDefs = refClip.ReferenceEntities.
                    Select(r => (CopiedDefinition)r.Reference.Child).
                    Where(d => d.CopyInfo != null).
                    Distinct();
            }
            else if (defClip != null)
            {
                copiedDefs = defClip.DefinitionEntities.
                    Select(d => d.Definition).
                    Where(d => d.CopyInfo != null).
                    Distinct();
            }

            return copiedDefs;
        }

        /// <summary>
        /// Turns off filtering and grouping for a column and allows moving. The caller then pins
        /// scheme columns by setting CanBeMoved back to false. Returns null when the configuration
        /// has no settings for the name.
        /// </summary>
        private ColumnSettings getAndInitializeSchemeColumnSetting(VaultBrowserControl.Configuration config, string propDefSystemName)
        {
            ColumnSettings setting = config.GetColumnSettings(propDefSystemName);
            if (setting != null)
            {
                setting.CanBeFiltered = false;
                setting.CanBeGrouped = false;
                setting.CanBeMoved = true;
            }
            return setting;
        }

        public void ApplyNavBarTheme()
        {
            navBarControl1.ApplyTheme();
        }

#region BarController	
        /// <summary>
        /// The controller is applied to the browser only when updateBars creates it, so a
        /// controller set afterwards does not reach an existing browser.
        /// </summary>
        private BarAndDockingController m_barAndDockingController;
        public void SetBarController(BarAndDockingController barAndDockingController)
        {
            m_barAndDockingController = barAndDockingController;
        }
#endregion BarController

#region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private DevExpressDockingNavBarFix navBarControl1;

        /// <summary>
        /// Disposes the designer components container and then the base control.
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
        /// Designer setup of the nav pane, wiring the active-group, drag-over and drag-drop
        /// handlers and the control's Load and VisibleChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyDesignNamingControl));
            this.navBarControl1 = new DevExpressDockingNavBarFix();
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // navBarControl1
            // 
            this.navBarControl1.ActiveGroup = null;
            resources.ApplyResources(this.navBarControl1, "navBarControl1");
            this.navBarControl1.Name = "navBarControl1";
            this.navBarControl1.OptionsNavPane.ExpandedWidth = ((int)(resources.GetObject("resource.ExpandedWidth")));
            this.navBarControl1.OptionsNavPane.ShowExpandButton = false;
            this.navBarControl1.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            this.navBarControl1.View = new DevExpress.XtraNavBar.ViewInfo.NavigationPaneViewInfoRegistrator();
            this.navBarControl1.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.navBarControl1_ActiveGroupChanged);
            this.navBarControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.navBarControl1_DragDrop);
            this.navBarControl1.DragOver += new System.Windows.Forms.DragEventHandler(this.navBarControl1_DragOver);
            // 
            // CopyDesignNamingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navBarControl1);
            this.Name = "CopyDesignNamingControl";
            this.Load += new System.EventHandler(this.CopyDesignNamingControl_Load);
            this.VisibleChanged += new System.EventHandler(this.CopyDesignNamingControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.navBarControl1)).EndInit();
            this.ResumeLayout(false);
        }
#endregion

#region NamingPropertyProvider Class
        /// <summary>
        /// Serves one numbering scheme. It defines the old-name, new-name and one column per
        /// editable field, fills their values from the copied definitions, chooses editors,
        /// validates edits and writes them to the model. Between BeginReplaceAll and EndReplaceAll
        /// it buffers edits instead.
        /// </summary>
        class NamingPropertyProvider : IPropertyExtensionProvider, IPropertyEditorProvider
        {
            private NumberingScheme m_scheme;
            private CopyDesignModel m_copyDesignModel;

            /// <summary>
            /// Fixed system names for the two name columns. The control looks them up for sorting,
            /// minimum widths and value filling.
            /// </summary>
            public const string OldNamePropDefSystemName = "NamingSchemeOldName";
            public const string NewNamePropDefSystemName = "NamingSchemeNewName";

            /// <summary>
            /// Order is old name, new name, then each editable field in the scheme's field order.
            /// The control uses this order for its initial columns.
            /// </summary>
            List<PropertyDefinition> m_schemePropDefs = new List<PropertyDefinition>();
            /// <summary>
            /// Keys are the generated field properties and values the scheme fields they stand for.
            /// Only editable fields are ever added.
            /// </summary>
            readonly Dictionary<PropertyDefinition, NumberingSchemeField> m_fieldMap = new Dictionary<PropertyDefinition, NumberingSchemeField>();

            /// <summary>
            /// Both buffers are non-null only between BeginReplaceAll and EndReplaceAll.
            /// EditProperty checks them to decide between writing immediately and buffering.
            /// </summary>
            Dictionary<CopiedDefinition, IDictionary<NumberingSchemeField, string>> m_replaceAllChanges;
            Dictionary<PropertyDefinition, Dictionary<IEntity, object>> m_replacePropValues;

            /// <summary>
            /// Field properties get a new random GUID as their system name on each construction,
            /// while the display name is the field name. The properties are matched back to fields
            /// only through m_fieldMap.
            /// </summary>
            public NamingPropertyProvider(CopyDesignModel copyDesignModel, NumberingScheme scheme)
            {
                m_scheme = scheme;
                m_copyDesignModel = copyDesignModel;

                PropertyDefinition prop = new PropertyDefinition(
                    0,
                    null,
                    OldNamePropDefSystemName,
                    Resource.NamingSchemeOldNamePropDefDisplayName,
                    PropertyDefinition.PropertyDataType.String);
                // No caching and client-computed retrieval, so values come from
                // PreGetPropertyValues on every request rather than from the server.
                prop.SetDoNotCache(true);
                prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                m_schemePropDefs.Add(prop);

                prop = new PropertyDefinition(
                    0,
                    null,
                    NewNamePropDefSystemName,
                    Resource.NamingSchemeNewNamePropDefDisplayName,
                    PropertyDefinition.PropertyDataType.String);
                prop.SetDoNotCache(true);
                prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);
                m_schemePropDefs.Add(prop);

                foreach (NumberingSchemeField field in m_scheme.Fields)
                {
                    if (field.IsEditable)
                    {
                        string propDisplayName = field.Name;
                        string propSystemName = System.Guid.NewGuid().ToString();
                        prop = new PropertyDefinition(
                            0,
                            null,
                            propSystemName,
                            propDisplayName,
                            PropertyDefinition.PropertyDataType.String);
                        prop.SetDoNotCache(true);
                        prop.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed);

                        // A field with a predefined list gets that list as its value list, plus a
                        // constraint that enforces it.
                        var vals = getPredefinedListValues(field);
                        if (vals != null)
                        {
                            prop.ValueList = vals.Values.ToList();
                            prop.Constraints.Add(new EnforceListOfValuesConstraint(true, null, prop.Id));
                        }

                        m_fieldMap[prop] = field;
                        m_schemePropDefs.Add(prop);
                    }
                }
            }

            public IEnumerable<PropertyDefinition> OrderedSchemePropertyDefinitions
            {
                get { return m_schemePropDefs; }
            }

            /// <summary>
            /// Returns null for properties that are not scheme fields, such as the two name
            /// columns.
            /// </summary>
            public NumberingSchemeField GetField(PropertyDefinition propDef)
            {
                if (m_fieldMap.ContainsKey(propDef))
                    return m_fieldMap[propDef];
                return null;
            }

            /// <summary>
            /// Starts buffering. Any buffer left from an earlier batch is replaced.
            /// </summary>
            public void BeginReplaceAll()
            {
                m_replaceAllChanges = new Dictionary<CopiedDefinition, IDictionary<NumberingSchemeField, string>>();
                m_replacePropValues = new Dictionary<PropertyDefinition, Dictionary<IEntity, object>>();
            }

            /// <summary>
            /// Sends all buffered field changes to the model in one call, then applies general
            /// property values per property definition. Clearing both buffers afterwards makes
            /// later edits apply immediately again.
            /// </summary>
            public void EndReplaceAll()
            {
                if (m_replaceAllChanges != null)
                    m_copyDesignModel.SetCopiedDefinitionsNumberingSchemeFieldValues(m_replaceAllChanges);
                if (m_replacePropValues != null)
                {
                    foreach (var entity in m_replacePropValues)
                    {
                        //general property editing
                        PropertyDefinition propDef = entity.Key;
                        Dictionary<IEntity, object> dict = entity.Value;
                        CopyDesignPropEditor.SetPropertyValue(propDef, dict);
                    }
                }

                m_replaceAllChanges = null;
                m_replacePropValues = null;
            }

            private Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign.CopyDesignPropertyEditor CopyDesignPropEditor
            {
                get { return m_copyDesignModel.CopyDesignPropEditor; }
            }

#region PropertyExtensionProvider Members

            /// <summary>
            /// Null is returned here as the supported entity classes.
            /// </summary>
            public string[] SupportedEntityClasses
            {
                get { return null; }
            }

            /// <summary>
            /// Adds no custom property definitions, since the control registers the scheme
            /// properties itself.
            /// </summary>
            public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
            {
                return Enumerable.Empty<PropertyDefinition>();
            }

            public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
            {

            }

            /// <summary>
            /// For each DefinitionEntity, sets the old name from the source entity's name and the
            /// new name from the definition. When copy info exists, every requested field property
            /// is set from that field's preview. A preview matching a predefined code is replaced
            /// by its EnumeratedValue, so a combo can show the description, for example code "A"
            /// with description "Alpha".
            /// </summary>
            public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
            {
                PropertyDefinition oldNamePropDef = propDefs[OldNamePropDefSystemName];
                PropertyDefinition newNamePropDef = propDefs[NewNamePropDefSystemName];
                foreach (IEntity ent in entities)
                {
                    DefinitionEntity defEnt = ent as DefinitionEntity;
                    if (defEnt != null)
                    {
                        if (oldNamePropDef != null)
                            resultValues.SetValue(defEnt, oldNamePropDef, defEnt.Definition.Entity.EntityName);
                        if (newNamePropDef != null)
                            resultValues.SetValue(defEnt, newNamePropDef, defEnt.Definition.Name);

                        CopiedDefinition copiedDef = defEnt.Definition;
                        CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = copiedDef.CopyInfo;
                        if (copyInfo != null)
                        {
                            IDictionaryReadonly<NumberingSchemeField, string> previews = copyInfo.NumberingSchemeFieldPreviews;
                            foreach (PropertyDefinition propDef in propDefs.Values)
                            {
                                NumberingSchemeField field;
                                if (m_fieldMap.TryGetValue(propDef, out field))
                                {
                                    object val = previews[field];

                                    //set the value properly
                                    var predefVals = getPredefinedListValues(field);
                                    if (predefVals != null && predefVals.ContainsKey(val))
                                        val = predefVals[val];

                                    resultValues.SetValue(defEnt, propDef, val);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Nothing is done after values are retrieved.
            /// </summary>
            public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
            {
            }

#endregion

#region IPropertyEditorProvider Members

            /// <summary>
            /// Server fields use a text box for free text and a combo box for predefined lists.
            /// Other fields and non-field properties fall back to the copy-design editor: None when
            /// it has no editor for the property, Default otherwise.
            /// </summary>
            public PropertyEditor GetEditor(PropertyDefinition propDef)
            {
                NumberingSchemeField field;

                //the property definition belongs to a numbering scheme field
                if(m_fieldMap.TryGetValue(propDef, out field))
                {
                    var serverField = field as ServerNumberingSchemeField;
                    if (serverField != null)
                    {
                        //if the field uses a predefined list return a combo editor
                        var nsf = serverField.NumSchmField;
                        if (nsf.FieldTyp == FieldType.FreeText)
                            return PropertyEditor.TextBox;
                        if (nsf.FieldTyp == FieldType.PredefinedList)
                            return PropertyEditor.Combobox;
                    }
                }

                if (!CopyDesignPropEditor.HasEditor(propDef))
                    return PropertyEditor.None;
                return PropertyEditor.Default;
            }

            /// <summary>
            /// Scheme field properties follow the field's IsEditable flag. For other properties, a
            /// derived entity asks the copy-design editor using its base entity's iteration ID, and
            /// anything else is read-only.
            /// </summary>
            public bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef)
            {
                NumberingSchemeField field;
                if (m_fieldMap.TryGetValue(propDef, out field))
                    return field.IsEditable;
                IDerivedEntity derEnt = entity as IDerivedEntity;
                if (derEnt != null)
                    return CopyDesignPropEditor.IsPropertyEditable(derEnt.BaseEntity.EntityIterationId, propDef);
                return false;
            }

            /// <summary>
            /// Converts the edited value to the raw string, using the code when it is an
            /// EnumeratedValue. It throws with the field's own message when the field rejects it.
            /// Non-field properties always pass.
            /// </summary>
            public bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef, ref object editValue, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
            {
                NumberingSchemeField field;

				//if the field has a predefined list then editValue will be of type PropertyDefinition.EnumeratedValue
				//if the field doesn't have a predefined list then editValue will be of type string
                if (m_fieldMap.TryGetValue(propDef, out field))
                {
                    string newVal = null;
                    if (editValue is PropertyDefinition.EnumeratedValue)
                        newVal = (string)((PropertyDefinition.EnumeratedValue)editValue).Value;
                    else
                        newVal = (string)editValue;

                    string error;
                    if (!field.IsValidValue(newVal, out error))
                    {
                        throw new Exception(error);
                    }
                    return true;
                }

                return true;
            }

            /// <summary>
            /// Field edits copy the definition's current field values, or reuse its buffered
            /// dictionary during replace-all, change one field and either store the result or send
            /// it to the model. For example, two replace-all edits to different fields of one
            /// definition end up in one dictionary. Edits to other properties go straight to the
            /// copy-design editor or into the per-property buffer.
            /// </summary>
            public void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue)
            {
                DefinitionEntity defEnt = entity as DefinitionEntity;
                if (defEnt == null)
                    return;

                CopiedDefinition copiedDef = defEnt.Definition;
                CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = copiedDef.CopyInfo;
                if (copyInfo == null)
                    return;

                NumberingSchemeField field;

                //editing a field that belongs to a NumberingSchemeField
                if (m_fieldMap.TryGetValue(propDef, out field))
                {
					//if the field has a predefined list then editValue will be of type PropertyDefinition.EnumeratedValue
					//if the field doesn't have a predefined list then editValue will be of type string
                    string newVal = null;
                    if (editValue is PropertyDefinition.EnumeratedValue)
                        newVal = (string)((PropertyDefinition.EnumeratedValue)editValue).Value;
                    else
                        newVal = (string)editValue;

                    Dictionary<NumberingSchemeField, string> fieldVals;
                    // A fresh copy of the current values is taken unless a buffered dictionary
                    // already exists for this definition, so earlier replace-all edits to the same
                    // definition are kept.
                    if (m_replaceAllChanges == null || m_replaceAllChanges != null && !m_replaceAllChanges.ContainsKey(copiedDef))
                    {
                        fieldVals = new Dictionary<NumberingSchemeField, string>();
                        foreach (KeyValuePair<NumberingSchemeField, string> entry in copyInfo.NumberingSchemeFieldValues)
                        {
                            fieldVals[entry.Key] = entry.Value;
                        }
                    }
                    else
                        fieldVals = (Dictionary<NumberingSchemeField, string>)m_replaceAllChanges[copiedDef];
                    // Only the edited field changes, and the other field values are sent along
                    // unchanged.
                    fieldVals[field] = newVal;
                    if (m_replaceAllChanges == null)
                        m_copyDesignModel.SetCopiedDefinitionNumberingSchemeFieldValues(copiedDef, fieldVals);
                    else
                        m_replaceAllChanges[copiedDef] = fieldVals;
                    return;
                }

                // Outside a replace-all, non-field properties are written at once through the
                // model's property editor for this definition.
                if(m_replacePropValues == null)
                {
                    CopyDesignPropEditor.SetPropertyValue(defEnt.Definition, propDef, editValue);
                }
                else
                {
                    Dictionary<IEntity, object> propDict;
                    if(!m_replacePropValues.TryGetValue(propDef, out propDict))
                    {
                        propDict = new Dictionary<IEntity, object>();
                        m_replacePropValues[propDef] = propDict;
                    }
                    // Buffered general values are keyed by the definition's underlying entity, not
                    // by the grid row, which is the form EndReplaceAll passes to SetPropertyValue.
                    propDict[defEnt.Definition.Entity] = editValue;
                }
            }

            public void SetPropertySelection(PropertyDefinition propDef, DevExpress.XtraEditors.TextEdit edit)
            {
            }
#endregion

            /// <summary>
            /// Returns null unless the field is a server field whose definition is a predefined
            /// list. Keys are the codes, and values pair each code with its description, or the
            /// code itself when the description is empty. If a code repeats, the later entry wins.
            /// </summary>
            private Dictionary<object, PropertyDefinition.EnumeratedValue> getPredefinedListValues(NumberingSchemeField field)
            {
                Dictionary<object, PropertyDefinition.EnumeratedValue> predefVals = null;
                var serverField = field as ServerNumberingSchemeField;
                //retrieve the predefined list for the property
                if (serverField != null)
                {
                    var predefField = serverField.NumSchmField as PredefListField;
                    if (predefField != null)
                    {
                        predefVals = new Dictionary<object, PropertyDefinition.EnumeratedValue>();
                        for (int j = 0; j < predefField.CodeArray.Length; j++)
                        {
                            string val = predefField.CodeArray[j].Code;
                            string prettyVal = predefField.CodeArray[j].Descr;
                            if (string.IsNullOrEmpty(prettyVal))
                                prettyVal = val;
                            predefVals[predefField.CodeArray[j].Code] = new PropertyDefinition.EnumeratedValue(val, prettyVal);
                        }
                    }
                }
                return predefVals;
            }
        }
#endregion
    }
}
