namespace Autodesk.Map.IM.Forms.My.Resources
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal sealed class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Forms.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ActivateDocPageUrl
        {
            get
            {
                return ResourceManager.GetString("ActivateDocPageUrl", resourceCulture);
            }
        }

        internal static string AdminIsDisabled
        {
            get
            {
                return ResourceManager.GetString("AdminIsDisabled", resourceCulture);
            }
        }

        internal static string AllFiles
        {
            get
            {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }

        internal static string AltText_Blank
        {
            get
            {
                return ResourceManager.GetString("AltText_Blank", resourceCulture);
            }
        }

        internal static string AltText_Checked
        {
            get
            {
                return ResourceManager.GetString("AltText_Checked", resourceCulture);
            }
        }

        internal static string AltText_LastParentNode
        {
            get
            {
                return ResourceManager.GetString("AltText_LastParentNode", resourceCulture);
            }
        }

        internal static string AltText_ParentNode
        {
            get
            {
                return ResourceManager.GetString("AltText_ParentNode", resourceCulture);
            }
        }

        internal static string AltText_PictureFile
        {
            get
            {
                return ResourceManager.GetString("AltText_PictureFile", resourceCulture);
            }
        }

        internal static string AltText_TreeLastNode
        {
            get
            {
                return ResourceManager.GetString("AltText_TreeLastNode", resourceCulture);
            }
        }

        internal static string AltText_TreeLine
        {
            get
            {
                return ResourceManager.GetString("AltText_TreeLine", resourceCulture);
            }
        }

        internal static string AltText_TreeNode
        {
            get
            {
                return ResourceManager.GetString("AltText_TreeNode", resourceCulture);
            }
        }

        internal static string AltText_UnChecked
        {
            get
            {
                return ResourceManager.GetString("AltText_UnChecked", resourceCulture);
            }
        }

        internal static string ApplicationIsAlreadyRunning
        {
            get
            {
                return ResourceManager.GetString("ApplicationIsAlreadyRunning", resourceCulture);
            }
        }

        internal static string Authentication
        {
            get
            {
                return ResourceManager.GetString("Authentication", resourceCulture);
            }
        }

        internal static string CanNotCopyValueOfAttribute
        {
            get
            {
                return ResourceManager.GetString("CanNotCopyValueOfAttribute", resourceCulture);
            }
        }

        internal static string CheckComboBoxRelations
        {
            get
            {
                return ResourceManager.GetString("CheckComboBoxRelations", resourceCulture);
            }
        }

        internal static string CheckForms
        {
            get
            {
                return ResourceManager.GetString("CheckForms", resourceCulture);
            }
        }

        internal static string CheckTBRelations
        {
            get
            {
                return ResourceManager.GetString("CheckTBRelations", resourceCulture);
            }
        }

        internal static string CheckTBSys
        {
            get
            {
                return ResourceManager.GetString("CheckTBSys", resourceCulture);
            }
        }

        internal static string CheckXofY
        {
            get
            {
                return ResourceManager.GetString("CheckXofY", resourceCulture);
            }
        }

        internal static string ChooseModel
        {
            get
            {
                return ResourceManager.GetString("ChooseModel", resourceCulture);
            }
        }

        internal static string ClearTheExistingCodeFirst
        {
            get
            {
                return ResourceManager.GetString("ClearTheExistingCodeFirst", resourceCulture);
            }
        }

        internal static string CodeIsOk
        {
            get
            {
                return ResourceManager.GetString("CodeIsOk", resourceCulture);
            }
        }

        internal static string ColdNotStopProcess
        {
            get
            {
                return ResourceManager.GetString("ColdNotStopProcess", resourceCulture);
            }
        }

        internal static string ControlNotFoundInForm
        {
            get
            {
                return ResourceManager.GetString("ControlNotFoundInForm", resourceCulture);
            }
        }

        internal static string CouldNotLogin
        {
            get
            {
                return ResourceManager.GetString("CouldNotLogin", resourceCulture);
            }
        }

        internal static string DatabaseGroupBoxTextEmbedded
        {
            get
            {
                return ResourceManager.GetString("DatabaseGroupBoxTextEmbedded", resourceCulture);
            }
        }

        internal static string DatabaseGroupBoxTextEnterprise
        {
            get
            {
                return ResourceManager.GetString("DatabaseGroupBoxTextEnterprise", resourceCulture);
            }
        }

        internal static string DefaultValueNumberMessage
        {
            get
            {
                return ResourceManager.GetString("DefaultValueNumberMessage", resourceCulture);
            }
        }

        internal static string DefinitionForControlXYRemoved
        {
            get
            {
                return ResourceManager.GetString("DefinitionForControlXYRemoved", resourceCulture);
            }
        }

        internal static string DefinitionForDialogXYRemoved
        {
            get
            {
                return ResourceManager.GetString("DefinitionForDialogXYRemoved", resourceCulture);
            }
        }

        internal static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        internal static string DeleteRecords
        {
            get
            {
                return ResourceManager.GetString("DeleteRecords", resourceCulture);
            }
        }

        internal static string DeletingXofY
        {
            get
            {
                return ResourceManager.GetString("DeletingXofY", resourceCulture);
            }
        }

        internal static string DialogCheckCheckBox
        {
            get
            {
                return ResourceManager.GetString("DialogCheckCheckBox", resourceCulture);
            }
        }

        internal static string DialogCheckComboBoxDetailTable
        {
            get
            {
                return ResourceManager.GetString("DialogCheckComboBoxDetailTable", resourceCulture);
            }
        }

        internal static string DialogCheckComboBoxFieldname
        {
            get
            {
                return ResourceManager.GetString("DialogCheckComboBoxFieldname", resourceCulture);
            }
        }

        internal static string DialogCheckRefControl
        {
            get
            {
                return ResourceManager.GetString("DialogCheckRefControl", resourceCulture);
            }
        }

        internal static string DialogCheckRefControlField
        {
            get
            {
                return ResourceManager.GetString("DialogCheckRefControlField", resourceCulture);
            }
        }

        internal static string DialogCheckRefControlMasterField
        {
            get
            {
                return ResourceManager.GetString("DialogCheckRefControlMasterField", resourceCulture);
            }
        }

        internal static string DialogIdCaptionDialogName
        {
            get
            {
                return ResourceManager.GetString("DialogIdCaptionDialogName", resourceCulture);
            }
        }

        internal static string DialogLabelText
        {
            get
            {
                return ResourceManager.GetString("DialogLabelText", resourceCulture);
            }
        }

        internal static string DockOutAndDockIn
        {
            get
            {
                return ResourceManager.GetString("DockOutAndDockIn", resourceCulture);
            }
        }

        internal static string Document
        {
            get
            {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }

        internal static string DocumentLabelText
        {
            get
            {
                return ResourceManager.GetString("DocumentLabelText", resourceCulture);
            }
        }

        internal static string DocumentManager
        {
            get
            {
                return ResourceManager.GetString("DocumentManager", resourceCulture);
            }
        }

        internal static string DocumentsAvailable
        {
            get
            {
                return ResourceManager.GetString("DocumentsAvailable", resourceCulture);
            }
        }

        internal static string DuplicatedControl
        {
            get
            {
                return ResourceManager.GetString("DuplicatedControl", resourceCulture);
            }
        }

        internal static string EmptyHeightBetweenMenuAndDocument
        {
            get
            {
                return ResourceManager.GetString("EmptyHeightBetweenMenuAndDocument", resourceCulture);
            }
        }

        internal static string ErrMsgNullPwd
        {
            get
            {
                return ResourceManager.GetString("ErrMsgNullPwd", resourceCulture);
            }
        }

        internal static string ErrorInFormulaScriptCode
        {
            get
            {
                return ResourceManager.GetString("ErrorInFormulaScriptCode", resourceCulture);
            }
        }

        internal static string ErrorInScriptButtonScriptCode
        {
            get
            {
                return ResourceManager.GetString("ErrorInScriptButtonScriptCode", resourceCulture);
            }
        }

        internal static string ErrorInValidationCode
        {
            get
            {
                return ResourceManager.GetString("ErrorInValidationCode", resourceCulture);
            }
        }

        internal static string ErrorInValidationScriptCode
        {
            get
            {
                return ResourceManager.GetString("ErrorInValidationScriptCode", resourceCulture);
            }
        }

        internal static string ErrorLoadingMapInterface
        {
            get
            {
                return ResourceManager.GetString("ErrorLoadingMapInterface", resourceCulture);
            }
        }

        internal static string ErrorMessageVersionConflictFoundDuringLogIn
        {
            get
            {
                return ResourceManager.GetString("ErrorMessageVersionConflictFoundDuringLogIn", resourceCulture);
            }
        }

        internal static string ErrorOccured
        {
            get
            {
                return ResourceManager.GetString("ErrorOccured", resourceCulture);
            }
        }

        internal static string ErrorWhileUpdatingRecord
        {
            get
            {
                return ResourceManager.GetString("ErrorWhileUpdatingRecord", resourceCulture);
            }
        }

        internal static string ExecutePageURL
        {
            get
            {
                return ResourceManager.GetString("ExecutePageURL", resourceCulture);
            }
        }

        internal static string FileFilter
        {
            get
            {
                return ResourceManager.GetString("FileFilter", resourceCulture);
            }
        }

        internal static string FileNotFound
        {
            get
            {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }

        internal static string FileNotFoundOnDisk
        {
            get
            {
                return ResourceManager.GetString("FileNotFoundOnDisk", resourceCulture);
            }
        }

        internal static string FileUploadMissingSettings
        {
            get
            {
                return ResourceManager.GetString("FileUploadMissingSettings", resourceCulture);
            }
        }

        internal static string FormControl
        {
            get
            {
                return ResourceManager.GetString("FormControl", resourceCulture);
            }
        }

        internal static string FormModificationCommandName
        {
            get
            {
                return ResourceManager.GetString("FormModificationCommandName", resourceCulture);
            }
        }

        internal static string FormModificationDeleteFeatureCommandName
        {
            get
            {
                return ResourceManager.GetString("FormModificationDeleteFeatureCommandName", resourceCulture);
            }
        }

        internal static string FormModificationGlobalUpdateCommandName
        {
            get
            {
                return ResourceManager.GetString("FormModificationGlobalUpdateCommandName", resourceCulture);
            }
        }

        internal static string FormModificationInsertFeatureCommandName
        {
            get
            {
                return ResourceManager.GetString("FormModificationInsertFeatureCommandName", resourceCulture);
            }
        }

        internal static string FormModificationUpdateFeatureCommandName
        {
            get
            {
                return ResourceManager.GetString("FormModificationUpdateFeatureCommandName", resourceCulture);
            }
        }

        internal static string FunctionNotAvailableInThisContext
        {
            get
            {
                return ResourceManager.GetString("FunctionNotAvailableInThisContext", resourceCulture);
            }
        }

        internal static string FusionExplorerTitle
        {
            get
            {
                return ResourceManager.GetString("FusionExplorerTitle", resourceCulture);
            }
        }

        internal static string GenericFormControl
        {
            get
            {
                return ResourceManager.GetString("GenericFormControl", resourceCulture);
            }
        }

        internal static string GeometryInvalid
        {
            get
            {
                return ResourceManager.GetString("GeometryInvalid", resourceCulture);
            }
        }

        internal static string GetInfoMapPageUrl
        {
            get
            {
                return ResourceManager.GetString("GetInfoMapPageUrl", resourceCulture);
            }
        }

        internal static string GraphicsInterchangeFormat
        {
            get
            {
                return ResourceManager.GetString("GraphicsInterchangeFormat", resourceCulture);
            }
        }

        internal static string Help_ApiControlDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ApiControlDialog", resourceCulture);
            }
        }

        internal static string Help_ComboBoxDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ComboBoxDialog", resourceCulture);
            }
        }

        internal static string Help_DateFormatDialog
        {
            get
            {
                return ResourceManager.GetString("Help_DateFormatDialog", resourceCulture);
            }
        }

        internal static string Help_DefaultValueDialog
        {
            get
            {
                return ResourceManager.GetString("Help_DefaultValueDialog", resourceCulture);
            }
        }

        internal static string Help_FormulaDialog
        {
            get
            {
                return ResourceManager.GetString("Help_FormulaDialog", resourceCulture);
            }
        }

        internal static string Help_GroupLockedDialog
        {
            get
            {
                return ResourceManager.GetString("Help_GroupLockedDialog", resourceCulture);
            }
        }

        internal static string Help_GroupSuspendDialog
        {
            get
            {
                return ResourceManager.GetString("Help_GroupSuspendDialog", resourceCulture);
            }
        }

        internal static string Help_ManageDocumentPassword
        {
            get
            {
                return ResourceManager.GetString("Help_ManageDocumentPassword", resourceCulture);
            }
        }

        internal static string Help_MasterBoxDialog
        {
            get
            {
                return ResourceManager.GetString("Help_MasterBoxDialog", resourceCulture);
            }
        }

        internal static string Help_MultiReferenceDialog
        {
            get
            {
                return ResourceManager.GetString("Help_MultiReferenceDialog", resourceCulture);
            }
        }

        internal static string Help_ReferenceDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ReferenceDialog", resourceCulture);
            }
        }

        internal static string Help_ReportDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ReportDialog", resourceCulture);
            }
        }

        internal static string Help_ScriptButtonDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ScriptButtonDialog", resourceCulture);
            }
        }

        internal static string Help_SqlRelationWizzard
        {
            get
            {
                return ResourceManager.GetString("Help_SqlRelationWizzard", resourceCulture);
            }
        }

        internal static string Help_SqlWorkbenchDialog
        {
            get
            {
                return ResourceManager.GetString("Help_SqlWorkbenchDialog", resourceCulture);
            }
        }

        internal static string Help_ValidationDialog
        {
            get
            {
                return ResourceManager.GetString("Help_ValidationDialog", resourceCulture);
            }
        }

        internal static string HoleInPolygon
        {
            get
            {
                return ResourceManager.GetString("HoleInPolygon", resourceCulture);
            }
        }

        internal static string Information
        {
            get
            {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }

        internal static string JPEGFileInterchangeFormat
        {
            get
            {
                return ResourceManager.GetString("JPEGFileInterchangeFormat", resourceCulture);
            }
        }

        internal static string LastActionLabelText
        {
            get
            {
                return ResourceManager.GetString("LastActionLabelText", resourceCulture);
            }
        }

        internal static string LoadControls
        {
            get
            {
                return ResourceManager.GetString("LoadControls", resourceCulture);
            }
        }

        internal static string Loading
        {
            get
            {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        internal static string MITAllFeatureclassesWithLabels
        {
            get
            {
                return ResourceManager.GetString("MITAllFeatureclassesWithLabels", resourceCulture);
            }
        }

        internal static string MITAllIntersectionTypePolygonPolygon
        {
            get
            {
                return ResourceManager.GetString("MITAllIntersectionTypePolygonPolygon", resourceCulture);
            }
        }

        internal static string MITIntersectionTypeLineLine
        {
            get
            {
                return ResourceManager.GetString("MITIntersectionTypeLineLine", resourceCulture);
            }
        }

        internal static string MITIntersectionTypeLinePoint
        {
            get
            {
                return ResourceManager.GetString("MITIntersectionTypeLinePoint", resourceCulture);
            }
        }

        internal static string MITIntersectionTypePolygonLine
        {
            get
            {
                return ResourceManager.GetString("MITIntersectionTypePolygonLine", resourceCulture);
            }
        }

        internal static string MITIntersectionTypePolygonPoint
        {
            get
            {
                return ResourceManager.GetString("MITIntersectionTypePolygonPoint", resourceCulture);
            }
        }

        internal static string MITTable
        {
            get
            {
                return ResourceManager.GetString("MITTable", resourceCulture);
            }
        }

        internal static string MITTopologyTypeArea
        {
            get
            {
                return ResourceManager.GetString("MITTopologyTypeArea", resourceCulture);
            }
        }

        internal static string MITTopologyTypeLogical
        {
            get
            {
                return ResourceManager.GetString("MITTopologyTypeLogical", resourceCulture);
            }
        }

        internal static string MITWorkflow
        {
            get
            {
                return ResourceManager.GetString("MITWorkflow", resourceCulture);
            }
        }

        internal static string MainAdminToolbarCaption
        {
            get
            {
                return ResourceManager.GetString("MainAdminToolbarCaption", resourceCulture);
            }
        }

        internal static string MainToolbarCaption
        {
            get
            {
                return ResourceManager.GetString("MainToolbarCaption", resourceCulture);
            }
        }

        internal static string MasterBoxInvalid
        {
            get
            {
                return ResourceManager.GetString("MasterBoxInvalid", resourceCulture);
            }
        }

        internal static string MenuAllFeatureTypes
        {
            get
            {
                return ResourceManager.GetString("MenuAllFeatureTypes", resourceCulture);
            }
        }

        internal static string MenuAllFeatureTypesWithGeometry
        {
            get
            {
                return ResourceManager.GetString("MenuAllFeatureTypesWithGeometry", resourceCulture);
            }
        }

        internal static string MenuCommand
        {
            get
            {
                return ResourceManager.GetString("MenuCommand", resourceCulture);
            }
        }

        internal static string MenuDocument
        {
            get
            {
                return ResourceManager.GetString("MenuDocument", resourceCulture);
            }
        }

        internal static string MenuDocumentAdmin
        {
            get
            {
                return ResourceManager.GetString("MenuDocumentAdmin", resourceCulture);
            }
        }

        internal static string MenuDomain
        {
            get
            {
                return ResourceManager.GetString("MenuDomain", resourceCulture);
            }
        }

        internal static string MenuDomains
        {
            get
            {
                return ResourceManager.GetString("MenuDomains", resourceCulture);
            }
        }

        internal static string MenuFileExitAdmin
        {
            get
            {
                return ResourceManager.GetString("MenuFileExitAdmin", resourceCulture);
            }
        }

        internal static string MenuFileExitStandaloneClient
        {
            get
            {
                return ResourceManager.GetString("MenuFileExitStandaloneClient", resourceCulture);
            }
        }

        internal static string MenuHelp
        {
            get
            {
                return ResourceManager.GetString("MenuHelp", resourceCulture);
            }
        }

        internal static string MenuHelpHelp
        {
            get
            {
                return ResourceManager.GetString("MenuHelpHelp", resourceCulture);
            }
        }

        internal static string MenuItemDocument
        {
            get
            {
                return ResourceManager.GetString("MenuItemDocument", resourceCulture);
            }
        }

        internal static string MenuItemEnterprise
        {
            get
            {
                return ResourceManager.GetString("MenuItemEnterprise", resourceCulture);
            }
        }

        internal static string MenuItemFile
        {
            get
            {
                return ResourceManager.GetString("MenuItemFile", resourceCulture);
            }
        }

        internal static string MenuItemHelp
        {
            get
            {
                return ResourceManager.GetString("MenuItemHelp", resourceCulture);
            }
        }

        internal static string MenuItemSetup
        {
            get
            {
                return ResourceManager.GetString("MenuItemSetup", resourceCulture);
            }
        }

        internal static string MenuItemWorkspace
        {
            get
            {
                return ResourceManager.GetString("MenuItemWorkspace", resourceCulture);
            }
        }

        internal static string MenuLabelDefinition
        {
            get
            {
                return ResourceManager.GetString("MenuLabelDefinition", resourceCulture);
            }
        }

        internal static string MenuSetup
        {
            get
            {
                return ResourceManager.GetString("MenuSetup", resourceCulture);
            }
        }

        internal static string MenuSetupAdmin
        {
            get
            {
                return ResourceManager.GetString("MenuSetupAdmin", resourceCulture);
            }
        }

        internal static string MenuTopic
        {
            get
            {
                return ResourceManager.GetString("MenuTopic", resourceCulture);
            }
        }

        internal static string MenuTopologies
        {
            get
            {
                return ResourceManager.GetString("MenuTopologies", resourceCulture);
            }
        }

        internal static string MenuTopology
        {
            get
            {
                return ResourceManager.GetString("MenuTopology", resourceCulture);
            }
        }

        internal static string MenuUnKnown
        {
            get
            {
                return ResourceManager.GetString("MenuUnKnown", resourceCulture);
            }
        }

        internal static string MissingIndexBadPerformance
        {
            get
            {
                return ResourceManager.GetString("MissingIndexBadPerformance", resourceCulture);
            }
        }

        internal static string MsgUserDefinedValueRequiredForDefaultValueType
        {
            get
            {
                return ResourceManager.GetString("MsgUserDefinedValueRequiredForDefaultValueType", resourceCulture);
            }
        }

        internal static string NameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("NameAlreadyExists", resourceCulture);
            }
        }

        internal static string NameCanNotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("NameCanNotBeEmpty", resourceCulture);
            }
        }

        internal static string NoDocumentsAvailable
        {
            get
            {
                return ResourceManager.GetString("NoDocumentsAvailable", resourceCulture);
            }
        }

        internal static string NoFeatureFoundForFid
        {
            get
            {
                return ResourceManager.GetString("NoFeatureFoundForFid", resourceCulture);
            }
        }

        internal static string NoTBSysUser
        {
            get
            {
                return ResourceManager.GetString("NoTBSysUser", resourceCulture);
            }
        }

        internal static string NoUniqueKey
        {
            get
            {
                return ResourceManager.GetString("NoUniqueKey", resourceCulture);
            }
        }

        internal static string NotPossibleInDesktopMode
        {
            get
            {
                return ResourceManager.GetString("NotPossibleInDesktopMode", resourceCulture);
            }
        }

        internal static string NotPossibleInWebMode
        {
            get
            {
                return ResourceManager.GetString("NotPossibleInWebMode", resourceCulture);
            }
        }

        internal static string OnlyAdminCanStartAdmin
        {
            get
            {
                return ResourceManager.GetString("OnlyAdminCanStartAdmin", resourceCulture);
            }
        }

        internal static string OptionsContract
        {
            get
            {
                return ResourceManager.GetString("OptionsContract", resourceCulture);
            }
        }

        internal static string OptionsExpand
        {
            get
            {
                return ResourceManager.GetString("OptionsExpand", resourceCulture);
            }
        }

        internal static string PleaseEnterCredentials
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterCredentials", resourceCulture);
            }
        }

        internal static string PleaseInsertDisc
        {
            get
            {
                return ResourceManager.GetString("PleaseInsertDisc", resourceCulture);
            }
        }

        internal static string PleaseReopenWorkspace
        {
            get
            {
                return ResourceManager.GetString("PleaseReopenWorkspace", resourceCulture);
            }
        }

        internal static string PleaseSelectAFilelocatedUnder
        {
            get
            {
                return ResourceManager.GetString("PleaseSelectAFilelocatedUnder", resourceCulture);
            }
        }

        internal static string PleaseSetReferencePath
        {
            get
            {
                return ResourceManager.GetString("PleaseSetReferencePath", resourceCulture);
            }
        }

        internal static string PortableNetworkGraphics
        {
            get
            {
                return ResourceManager.GetString("PortableNetworkGraphics", resourceCulture);
            }
        }

        internal static string PrecisionValidationMessage
        {
            get
            {
                return ResourceManager.GetString("PrecisionValidationMessage", resourceCulture);
            }
        }

        internal static string PrepareBookmarkfilter
        {
            get
            {
                return ResourceManager.GetString("PrepareBookmarkfilter", resourceCulture);
            }
        }

        internal static string PrepareFilter
        {
            get
            {
                return ResourceManager.GetString("PrepareFilter", resourceCulture);
            }
        }

        internal static string PrepareX
        {
            get
            {
                return ResourceManager.GetString("PrepareX", resourceCulture);
            }
        }

        internal static string PrepareXofY
        {
            get
            {
                return ResourceManager.GetString("PrepareXofY", resourceCulture);
            }
        }

        internal static string PrimaryKeyNotUnqiue
        {
            get
            {
                return ResourceManager.GetString("PrimaryKeyNotUnqiue", resourceCulture);
            }
        }

        internal static string ProgressbarPlsWait
        {
            get
            {
                return ResourceManager.GetString("ProgressbarPlsWait", resourceCulture);
            }
        }

        internal static string ResultForTheCurrentRecordIs
        {
            get
            {
                return ResourceManager.GetString("ResultForTheCurrentRecordIs", resourceCulture);
            }
        }

        internal static string SQLTextBoxInvalid
        {
            get
            {
                return ResourceManager.GetString("SQLTextBoxInvalid", resourceCulture);
            }
        }

        internal static string SelectPrivilegesMissingForDialog
        {
            get
            {
                return ResourceManager.GetString("SelectPrivilegesMissingForDialog", resourceCulture);
            }
        }

        internal static string Setup
        {
            get
            {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }

        internal static string SomeOfYourControlsAreInvalid
        {
            get
            {
                return ResourceManager.GetString("SomeOfYourControlsAreInvalid", resourceCulture);
            }
        }

        internal static string SorryCanNotTestNoRecord
        {
            get
            {
                return ResourceManager.GetString("SorryCanNotTestNoRecord", resourceCulture);
            }
        }

        internal static string SpecialMenuConfiguration
        {
            get
            {
                return ResourceManager.GetString("SpecialMenuConfiguration", resourceCulture);
            }
        }

        internal static string SpecialMenuExports
        {
            get
            {
                return ResourceManager.GetString("SpecialMenuExports", resourceCulture);
            }
        }

        internal static string SpecialMenuImports
        {
            get
            {
                return ResourceManager.GetString("SpecialMenuImports", resourceCulture);
            }
        }

        internal static string SpecialMenuSamples
        {
            get
            {
                return ResourceManager.GetString("SpecialMenuSamples", resourceCulture);
            }
        }

        internal static string SpecialMenuToolBarsAndFlyIns
        {
            get
            {
                return ResourceManager.GetString("SpecialMenuToolBarsAndFlyIns", resourceCulture);
            }
        }

        internal static string SpecifyUserDefinedDefaultValue
        {
            get
            {
                return ResourceManager.GetString("SpecifyUserDefinedDefaultValue", resourceCulture);
            }
        }

        internal static string SwitchMapComboBoxWidth
        {
            get
            {
                return ResourceManager.GetString("SwitchMapComboBoxWidth", resourceCulture);
            }
        }

        internal static string SystemCouldntFindYourBinDirectory
        {
            get
            {
                return ResourceManager.GetString("SystemCouldntFindYourBinDirectory", resourceCulture);
            }
        }

        internal static string TBWebErrorLogPageURL
        {
            get
            {
                return ResourceManager.GetString("TBWebErrorLogPageURL", resourceCulture);
            }
        }

        internal static string TableNotFoundCheckSettings
        {
            get
            {
                return ResourceManager.GetString("TableNotFoundCheckSettings", resourceCulture);
            }
        }

        internal static string TaskDialogHideDetails
        {
            get
            {
                return ResourceManager.GetString("TaskDialogHideDetails", resourceCulture);
            }
        }

        internal static string TaskDialogMainInstruction
        {
            get
            {
                return ResourceManager.GetString("TaskDialogMainInstruction", resourceCulture);
            }
        }

        internal static string TaskDialogShowDetails
        {
            get
            {
                return ResourceManager.GetString("TaskDialogShowDetails", resourceCulture);
            }
        }

        internal static string TestFailed
        {
            get
            {
                return ResourceManager.GetString("TestFailed", resourceCulture);
            }
        }

        internal static string TestOk
        {
            get
            {
                return ResourceManager.GetString("TestOk", resourceCulture);
            }
        }

        internal static string Text_DisplayModel
        {
            get
            {
                return ResourceManager.GetString("Text_DisplayModel", resourceCulture);
            }
        }

        internal static string ThisIsAGuestDocument
        {
            get
            {
                return ResourceManager.GetString("ThisIsAGuestDocument", resourceCulture);
            }
        }

        internal static string TitleEmbedded
        {
            get
            {
                return ResourceManager.GetString("TitleEmbedded", resourceCulture);
            }
        }

        internal static string TitleEnterprise
        {
            get
            {
                return ResourceManager.GetString("TitleEnterprise", resourceCulture);
            }
        }

        internal static string Toolbars
        {
            get
            {
                return ResourceManager.GetString("Toolbars", resourceCulture);
            }
        }

        internal static string TopobaseSystemUser
        {
            get
            {
                return ResourceManager.GetString("TopobaseSystemUser", resourceCulture);
            }
        }

        internal static string TxtInfoLabel
        {
            get
            {
                return ResourceManager.GetString("TxtInfoLabel", resourceCulture);
            }
        }

        internal static string UpdateAndClose
        {
            get
            {
                return ResourceManager.GetString("UpdateAndClose", resourceCulture);
            }
        }

        internal static string UpdatingXofY
        {
            get
            {
                return ResourceManager.GetString("UpdatingXofY", resourceCulture);
            }
        }

        internal static string UseOnlyForOracleDateType
        {
            get
            {
                return ResourceManager.GetString("UseOnlyForOracleDateType", resourceCulture);
            }
        }

        internal static string UseSameDatatype
        {
            get
            {
                return ResourceManager.GetString("UseSameDatatype", resourceCulture);
            }
        }

        internal static string UserNameLabelText
        {
            get
            {
                return ResourceManager.GetString("UserNameLabelText", resourceCulture);
            }
        }

        internal static string ValueForColumnIsNotNumeric
        {
            get
            {
                return ResourceManager.GetString("ValueForColumnIsNotNumeric", resourceCulture);
            }
        }

        internal static string ValueTooLong
        {
            get
            {
                return ResourceManager.GetString("ValueTooLong", resourceCulture);
            }
        }

        internal static string WaitDocPageUrl
        {
            get
            {
                return ResourceManager.GetString("WaitDocPageUrl", resourceCulture);
            }
        }

        internal static string Warning_NoMapDefinition
        {
            get
            {
                return ResourceManager.GetString("Warning_NoMapDefinition", resourceCulture);
            }
        }

        internal static string WebInteractionCallThisFun
        {
            get
            {
                return ResourceManager.GetString("WebInteractionCallThisFun", resourceCulture);
            }
        }

        internal static string WebInteractionInteractionFireTwice
        {
            get
            {
                return ResourceManager.GetString("WebInteractionInteractionFireTwice", resourceCulture);
            }
        }

        internal static string Windows
        {
            get
            {
                return ResourceManager.GetString("Windows", resourceCulture);
            }
        }

        internal static string WindowsBitmap
        {
            get
            {
                return ResourceManager.GetString("WindowsBitmap", resourceCulture);
            }
        }

        internal static string Workspace
        {
            get
            {
                return ResourceManager.GetString("Workspace", resourceCulture);
            }
        }

        internal static string WriteDisallowed
        {
            get
            {
                return ResourceManager.GetString("WriteDisallowed", resourceCulture);
            }
        }

        internal static string msgActionAborted
        {
            get
            {
                return ResourceManager.GetString("msgActionAborted", resourceCulture);
            }
        }

        internal static string msgControlNotUpdatedWithValue2
        {
            get
            {
                return ResourceManager.GetString("msgControlNotUpdatedWithValue2", resourceCulture);
            }
        }

        internal static string msgControlWithColumnNameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("msgControlWithColumnNameAlreadyExists", resourceCulture);
            }
        }

        internal static string msgControlWithNameAlreadyExists1
        {
            get
            {
                return ResourceManager.GetString("msgControlWithNameAlreadyExists1", resourceCulture);
            }
        }

        internal static string msgDetailDocument
        {
            get
            {
                return ResourceManager.GetString("msgDetailDocument", resourceCulture);
            }
        }

        internal static string msgDetailFieldNameNotExist
        {
            get
            {
                return ResourceManager.GetString("msgDetailFieldNameNotExist", resourceCulture);
            }
        }

        internal static string msgDetailListfield
        {
            get
            {
                return ResourceManager.GetString("msgDetailListfield", resourceCulture);
            }
        }

        internal static string msgDetailListfilter
        {
            get
            {
                return ResourceManager.GetString("msgDetailListfilter", resourceCulture);
            }
        }

        internal static string msgDetailSortOrder
        {
            get
            {
                return ResourceManager.GetString("msgDetailSortOrder", resourceCulture);
            }
        }

        internal static string msgDetailTable
        {
            get
            {
                return ResourceManager.GetString("msgDetailTable", resourceCulture);
            }
        }

        internal static string msgError
        {
            get
            {
                return ResourceManager.GetString("msgError", resourceCulture);
            }
        }

        internal static string msgFCNotAssiociatedWithModel
        {
            get
            {
                return ResourceManager.GetString("msgFCNotAssiociatedWithModel", resourceCulture);
            }
        }

        internal static string msgFeatureClassNotAllowed
        {
            get
            {
                return ResourceManager.GetString("msgFeatureClassNotAllowed", resourceCulture);
            }
        }

        internal static string msgFieldObligate2
        {
            get
            {
                return ResourceManager.GetString("msgFieldObligate2", resourceCulture);
            }
        }

        internal static string msgFileNotFound1
        {
            get
            {
                return ResourceManager.GetString("msgFileNotFound1", resourceCulture);
            }
        }

        internal static string msgInsertF5
        {
            get
            {
                return ResourceManager.GetString("msgInsertF5", resourceCulture);
            }
        }

        internal static string msgInvalidConnectionCombobox
        {
            get
            {
                return ResourceManager.GetString("msgInvalidConnectionCombobox", resourceCulture);
            }
        }

        internal static string msgInvalidTbRelationsEntry
        {
            get
            {
                return ResourceManager.GetString("msgInvalidTbRelationsEntry", resourceCulture);
            }
        }

        internal static string msgInvalidTbRelationsEntryRemoved
        {
            get
            {
                return ResourceManager.GetString("msgInvalidTbRelationsEntryRemoved", resourceCulture);
            }
        }

        internal static string msgLoginDenied
        {
            get
            {
                return ResourceManager.GetString("msgLoginDenied", resourceCulture);
            }
        }

        internal static string msgMessageFromUser1
        {
            get
            {
                return ResourceManager.GetString("msgMessageFromUser1", resourceCulture);
            }
        }

        internal static string msgNewControlNoFieldname
        {
            get
            {
                return ResourceManager.GetString("msgNewControlNoFieldname", resourceCulture);
            }
        }

        internal static string msgNoDrawingAccessible
        {
            get
            {
                return ResourceManager.GetString("msgNoDrawingAccessible", resourceCulture);
            }
        }

        internal static string msgNotUndoChanges
        {
            get
            {
                return ResourceManager.GetString("msgNotUndoChanges", resourceCulture);
            }
        }

        internal static string msgOnly1000RecordsShown
        {
            get
            {
                return ResourceManager.GetString("msgOnly1000RecordsShown", resourceCulture);
            }
        }

        internal static string msgPasteOnlyInEditOrAddNewMode
        {
            get
            {
                return ResourceManager.GetString("msgPasteOnlyInEditOrAddNewMode", resourceCulture);
            }
        }

        internal static string msgPleaseFinishAction
        {
            get
            {
                return ResourceManager.GetString("msgPleaseFinishAction", resourceCulture);
            }
        }

        internal static string msgRuleviolationField
        {
            get
            {
                return ResourceManager.GetString("msgRuleviolationField", resourceCulture);
            }
        }

        internal static string msgSelectDetailTaleFirst
        {
            get
            {
                return ResourceManager.GetString("msgSelectDetailTaleFirst", resourceCulture);
            }
        }

        internal static string msgSelectSubdirectoryOf1
        {
            get
            {
                return ResourceManager.GetString("msgSelectSubdirectoryOf1", resourceCulture);
            }
        }

        internal static string msgTableSynonymViewMissing1
        {
            get
            {
                return ResourceManager.GetString("msgTableSynonymViewMissing1", resourceCulture);
            }
        }

        internal static string msgUpdateF5
        {
            get
            {
                return ResourceManager.GetString("msgUpdateF5", resourceCulture);
            }
        }

        internal static string msgValueForColumnNotUnique2
        {
            get
            {
                return ResourceManager.GetString("msgValueForColumnNotUnique2", resourceCulture);
            }
        }

        internal static string msgValueLargerThanAllowed
        {
            get
            {
                return ResourceManager.GetString("msgValueLargerThanAllowed", resourceCulture);
            }
        }

        internal static string qChangeRecords1
        {
            get
            {
                return ResourceManager.GetString("qChangeRecords1", resourceCulture);
            }
        }

        internal static string qUpdateRecords1
        {
            get
            {
                return ResourceManager.GetString("qUpdateRecords1", resourceCulture);
            }
        }

        internal static string sAdd
        {
            get
            {
                return ResourceManager.GetString("sAdd", resourceCulture);
            }
        }

        internal static string sAddToSortASC
        {
            get
            {
                return ResourceManager.GetString("sAddToSortASC", resourceCulture);
            }
        }

        internal static string sAddToSortDESC
        {
            get
            {
                return ResourceManager.GetString("sAddToSortDESC", resourceCulture);
            }
        }

        internal static string sAdditiveFilter
        {
            get
            {
                return ResourceManager.GetString("sAdditiveFilter", resourceCulture);
            }
        }

        internal static string sApplicationOptions
        {
            get
            {
                return ResourceManager.GetString("sApplicationOptions", resourceCulture);
            }
        }

        internal static string sBookmarkUnbookmarkAllRecords
        {
            get
            {
                return ResourceManager.GetString("sBookmarkUnbookmarkAllRecords", resourceCulture);
            }
        }

        internal static string sCancel
        {
            get
            {
                return ResourceManager.GetString("sCancel", resourceCulture);
            }
        }

        internal static string sClearSort
        {
            get
            {
                return ResourceManager.GetString("sClearSort", resourceCulture);
            }
        }

        internal static string sClose
        {
            get
            {
                return ResourceManager.GetString("sClose", resourceCulture);
            }
        }

        internal static string sCloseAll
        {
            get
            {
                return ResourceManager.GetString("sCloseAll", resourceCulture);
            }
        }

        internal static string sColumns
        {
            get
            {
                return ResourceManager.GetString("sColumns", resourceCulture);
            }
        }

        internal static string sControls
        {
            get
            {
                return ResourceManager.GetString("sControls", resourceCulture);
            }
        }

        internal static string sCopy
        {
            get
            {
                return ResourceManager.GetString("sCopy", resourceCulture);
            }
        }

        internal static string sDefault
        {
            get
            {
                return ResourceManager.GetString("sDefault", resourceCulture);
            }
        }

        internal static string sDesktopOnly
        {
            get
            {
                return ResourceManager.GetString("sDesktopOnly", resourceCulture);
            }
        }

        internal static string sDetailTable
        {
            get
            {
                return ResourceManager.GetString("sDetailTable", resourceCulture);
            }
        }

        internal static string sDockInAll
        {
            get
            {
                return ResourceManager.GetString("sDockInAll", resourceCulture);
            }
        }

        internal static string sDockOutAll
        {
            get
            {
                return ResourceManager.GetString("sDockOutAll", resourceCulture);
            }
        }

        internal static string sDocumentOptions
        {
            get
            {
                return ResourceManager.GetString("sDocumentOptions", resourceCulture);
            }
        }

        internal static string sEdit
        {
            get
            {
                return ResourceManager.GetString("sEdit", resourceCulture);
            }
        }

        internal static string sFilter
        {
            get
            {
                return ResourceManager.GetString("sFilter", resourceCulture);
            }
        }

        internal static string sFitColumnsToContent
        {
            get
            {
                return ResourceManager.GetString("sFitColumnsToContent", resourceCulture);
            }
        }

        internal static string sGetRelatedValue
        {
            get
            {
                return ResourceManager.GetString("sGetRelatedValue", resourceCulture);
            }
        }

        internal static string sGlobalUpdate
        {
            get
            {
                return ResourceManager.GetString("sGlobalUpdate", resourceCulture);
            }
        }

        internal static string sIsNotNull
        {
            get
            {
                return ResourceManager.GetString("sIsNotNull", resourceCulture);
            }
        }

        internal static string sIsNull
        {
            get
            {
                return ResourceManager.GetString("sIsNull", resourceCulture);
            }
        }

        internal static string sNoRef
        {
            get
            {
                return ResourceManager.GetString("sNoRef", resourceCulture);
            }
        }

        internal static string sNoReference
        {
            get
            {
                return ResourceManager.GetString("sNoReference", resourceCulture);
            }
        }

        internal static string sOK
        {
            get
            {
                return ResourceManager.GetString("sOK", resourceCulture);
            }
        }

        internal static string sOrFilter
        {
            get
            {
                return ResourceManager.GetString("sOrFilter", resourceCulture);
            }
        }

        internal static string sPaste
        {
            get
            {
                return ResourceManager.GetString("sPaste", resourceCulture);
            }
        }

        internal static string sRemove
        {
            get
            {
                return ResourceManager.GetString("sRemove", resourceCulture);
            }
        }

        internal static string sRemoveFilter
        {
            get
            {
                return ResourceManager.GetString("sRemoveFilter", resourceCulture);
            }
        }

        internal static string sReport
        {
            get
            {
                return ResourceManager.GetString("sReport", resourceCulture);
            }
        }

        internal static string sSave
        {
            get
            {
                return ResourceManager.GetString("sSave", resourceCulture);
            }
        }

        internal static string sSelectionbasedFilter
        {
            get
            {
                return ResourceManager.GetString("sSelectionbasedFilter", resourceCulture);
            }
        }

        internal static string sShowDefinition
        {
            get
            {
                return ResourceManager.GetString("sShowDefinition", resourceCulture);
            }
        }

        internal static string sSimpleFilter
        {
            get
            {
                return ResourceManager.GetString("sSimpleFilter", resourceCulture);
            }
        }

        internal static string sSort
        {
            get
            {
                return ResourceManager.GetString("sSort", resourceCulture);
            }
        }

        internal static string sSortASC
        {
            get
            {
                return ResourceManager.GetString("sSortASC", resourceCulture);
            }
        }

        internal static string sSortDESC
        {
            get
            {
                return ResourceManager.GetString("sSortDESC", resourceCulture);
            }
        }

        internal static string sTable
        {
            get
            {
                return ResourceManager.GetString("sTable", resourceCulture);
            }
        }

        internal static string sTablesViewsSynonmys
        {
            get
            {
                return ResourceManager.GetString("sTablesViewsSynonmys", resourceCulture);
            }
        }

        internal static string sWebAndDesktop
        {
            get
            {
                return ResourceManager.GetString("sWebAndDesktop", resourceCulture);
            }
        }

        internal static string sWebOnly
        {
            get
            {
                return ResourceManager.GetString("sWebOnly", resourceCulture);
            }
        }
    }
}
