/*
 * Holds the fixed string identifiers used by the copy design forms. These are command IDs for
 * toolbar, master menu, panel, submenu and context menu items, help topic keys, and waypoint,
 * state and attribute keys with their values. Command IDs follow a CopyDesign.<group>.<item>
 * pattern, where the group names the menu an item sits in, so items under a submenu reuse that
 * submenu's item name as their group. All members are const, so their values are compiled into
 * every use, and any code comparing against the same literal must match them exactly.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal class ADPConstants
    {
        /// <summary>
        /// Toolbar buttons; IncludeChildren and SelectCopySettings are also the group names of the
        /// IncludeChildren and SelectCopySettings items further down.
        /// </summary>
        internal const string MasterMenuCommand = "CopyDesign.Toolbar.MasterMenu";
        internal const string AddObjectsCommand = "CopyDesign.Toolbar.AddObjects";
        internal const string IncludeChildrenCommand = "CopyDesign.Toolbar.IncludeChildren";
        internal const string SelectCopySettingsCommand = "CopyDesign.Toolbar.SelectCopySettings";
        internal const string SelectRuleSetCommand = "CopyDesign.Toolbar.SelectRuleSet";
        internal const string CreateCopyCommand = "CopyDesign.Toolbar.CreateCopy";

        /// <summary>
        /// Entries grouped under the MasterMenu item of the toolbar.
        /// </summary>
        internal const string AlwaysReuseLibraryFilesCommand = "CopyDesign.MasterMenu.AlwayReuseLibraryFiles";
        internal const string RefreshCommand = "CopyDesign.MasterMenu.Refresh";
        internal const string DrawingViewCommand = "CopyDesign.MasterMenu.DrawingView";
        internal const string SelectReferencesCommand = "CopyDesign.MasterMenu.SelectReferences";
        internal const string AutomCopyParentsCommand = "CopyDesign.MasterMenu.AutomCopyParents";
        internal const string LinkDrawAndModelCommand = "CopyDesign.MasterMenu.LinkDrawAndModel";
        internal const string ActionRulesCommand = "CopyDesign.MasterMenu.ActionRules";
        internal const string NumberingSchemesCommand = "CopyDesign.MasterMenu.NumberingSchemes";
        internal const string PanelsCommand = "CopyDesign.MasterMenu.Panels";

        /// <summary>
        /// Panel entries, grouped under the Panels item of the master menu.
        /// </summary>
        internal const string ActionsCommand = "CopyDesign.Panels.Actions";
        internal const string FoldersCommand = "CopyDesign.Panels.Folders";
        internal const string NumberingCommand = "CopyDesign.Panels.Numbering";
        internal const string WhereUsedCommand = "CopyDesign.Panels.WhereUsed";

        internal const string AttachmentsCommand = "CopyDesign.IncludeChildren.Attachments";
        internal const string LibraryFilesCommand = "CopyDesign.IncludeChildren.LibraryFiles";

        internal const string CopyTopNodesCommand = "CopyDesign.SelectCopySettings.CopyTopNodes";
        internal const string CopyAllCommand = "CopyDesign.SelectCopySettings.CopyAll";

        internal const string CopyBranchCommand = "CopyDesign.ContextMenu.CopyBranch";
        internal const string CopyCommand = "CopyDesign.ContextMenu.Copy";
        internal const string CopyToCommand = "CopyDesign.ContextMenu.CopyTo";
        internal const string ReuseBranchCommand = "CopyDesign.ContextMenu.ReuseBranch";
        internal const string ReuseLibrariesBranchCommand = "CopyDesign.ContextMenu.ReuseLibrariesBranch";
        internal const string ReuseCommand = "CopyDesign.ContextMenu.Reuse";
        internal const string ReuseLibrariesCommand = "CopyDesign.ContextMenu.ReuseLibraries";
        internal const string ReplaceCommand = "CopyDesign.ContextMenu.Replace";
        internal const string RemoveCommand = "CopyDesign.ContextMenu.Remove";
        internal const string ExcludeCommand = "CopyDesign.ContextMenu.Exclude";

        internal const string SetDefaultPrePostfixCommand = "CopyDesign.ContextMenu.SetDefaultPrePostfix";

        internal const string SetValuesCommand = "CopyDesign.ContextMenu.SetValues";
        /// <summary>
        /// These are three levels deep: they sit under the SetValues entry and extend its string
        /// with one more segment.
        /// </summary>
        internal const string PrefixCommand = "CopyDesign.ContextMenu.SetValues.Prefix";
        internal const string BaseNameCommand = "CopyDesign.ContextMenu.SetValues.BaseName";
        internal const string PostfixCommand = "CopyDesign.ContextMenu.SetValues.Postfix";

        internal const string ChangeSchemeCommand = "CopyDesign.ContextMenu.ChangeScheme";
        internal const string GoToCommand = "CopyDesign.ContextMenu.GoTo";
        internal const string FindAndReplaceDlgCommand = "CopyDesign.ContextMenu.FindAndReplaceDialog";

        /// <summary>
        /// Help keys end in Help under their window or panel group rather than under a command
        /// name.
        /// </summary>
        internal const string MainWindowHelp = "CopyDesign.MainWindow.Help";
        internal const string PanelsHelp = "CopyDesign.Panels.Help";

        internal const string FindPanelFind = "CopyDesign.FindPanel.Find";

        /// <summary>
        /// These are the find waypoint, the key for its state and a key nested inside that state.
        /// Each state key and its nested keys share the same leading segment, and the results and
        /// extension waypoints below use the same layout.
        /// </summary>
        internal const string FindWP = "CopyDesignFindWaypoint";
        internal const string FindState = "CDFW.FindInfo";
        internal const string FindFrom = "CDFW.FI.InitiatedFrom";

        internal const string ResultWP = "CopyDesignApplyResultsWaypoint";
        internal const string ResultState = "CDARW.ResultsInfo";
        /// <summary>
        /// Success and error counts recorded under ResultState.
        /// </summary>
        internal const string ResultSuccess = "CDARW.RI.SuccessCount";
        internal const string ResultError = "CDARW.RI.ErrorCount";

        internal const string ExtentionWP = "CopyDesignApplyExtensionWaypoint";
        internal const string ExtentionState = "CDAEW.ExtensionInfo";
        internal const string ExtentionType = "CDAEW.EI.Type";
        internal const string ExtentionCount = "CDAEW.EI.Count";

        /// <summary>
        /// One switch attribute key per dock panel: Actions, Folders, Numbering and WhereUsed.
        /// </summary>
        internal const string DockPanelActionsSwitchAttribute = "CopyDesign.DockPanelActions.Switch";
        internal const string DockPanelFoldersSwitchAttribute = "CopyDesign.DockPanelFolders.Switch";
        internal const string DockPanelNamingSwitchAttribute = "CopyDesign.DockPanelNumbering.Switch";
        internal const string DockPanelWhereUsedSwitchAttribute = "CopyDesign.DockPanelWhereUsed.Switch";

        /// <summary>
        /// Plain On and Off strings with no CopyDesign prefix.
        /// </summary>
        internal const string DockPanelSwitchOn = "On";
        internal const string DockPanelSwitchOff = "Off";

        internal const string DockPanelWaypoint = "CopyDesign.DockPanelWaypoint";
        internal const string DockPanelState = "CopyDesign.DockPanelInfo";

        /// <summary>
        /// Find keys use a Find.&lt;panel&gt;.&lt;value&gt; pattern without the CopyDesign prefix,
        /// and the Actions group has six entries.
        /// </summary>
        internal const string FindNumberingNone = "Find.Numbering.None";

        internal const string FindActionsCopy = "Find.Actions.Copy";
        internal const string FindActionsReuse = "Find.Actions.Reuse";
        internal const string FindActionsReplace = "Find.Actions.Replace";
        internal const string FindActionsExclude = "Find.Actions.Exclude";
        internal const string FindActionsRemove = "Find.Actions.Remove";
        internal const string FindActionsEdit = "Find.Actions.Edit";

        internal const string FindFoldersList = "Find.Folders.List";

        /// <summary>
        /// These are declared public, but the class is internal, so they can still only be reached
        /// inside this assembly. The verbatim @ prefix has no effect here because none of these
        /// strings contain backslashes or quotes.
        /// </summary>
        public const string DistributedSettingWaypoint = @"DistributedSetting";
        public const string DistributedSettingAdded = @"SettingAdded";
        public const string DistributedSettingRemoved = @"SettingRemoved";
        public const string ResetToDistributedSettings = @"ResetToDistributedSettings";
        public const string ResetToDefaultSettings = @"ResetToDefaultSettings";
    }
}
