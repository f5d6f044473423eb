namespace Autodesk.Map.IM.Forms.UserControls.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Forms.UserControls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [JetBrains.Annotations.CanBeNullAttribute()]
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

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string BtnAddToolTip
        {
            get
            {
                return ResourceManager.GetString("BtnAddToolTip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string BtnEditToolTip
        {
            get
            {
                return ResourceManager.GetString("BtnEditToolTip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string BtnRemoveToolTip
        {
            get
            {
                return ResourceManager.GetString("BtnRemoveToolTip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanNotDeleteFcReadOnly
        {
            get
            {
                return ResourceManager.GetString("CanNotDeleteFcReadOnly", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string CanNotDeleteNotModifiableInJob
        {
            get
            {
                return ResourceManager.GetString("CanNotDeleteNotModifiableInJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ChangingSelectedJobTemporaryFailed
        {
            get
            {
                return ResourceManager.GetString("ChangingSelectedJobTemporaryFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ChooseMultipleFeaturesFormat
        {
            get
            {
                return ResourceManager.GetString("ChooseMultipleFeaturesFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ChooseMultipleFeaturesMapPrompt
        {
            get
            {
                return ResourceManager.GetString("ChooseMultipleFeaturesMapPrompt", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ChooseSingleFeatureFormat
        {
            get
            {
                return ResourceManager.GetString("ChooseSingleFeatureFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ChooseSingleFeatureMapPrompt
        {
            get
            {
                return ResourceManager.GetString("ChooseSingleFeatureMapPrompt", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ComboBox_InfoText_LoadingData
        {
            get
            {
                return ResourceManager.GetString("ComboBox_InfoText_LoadingData", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string contextmenu_OpenDocumentOptions
        {
            get
            {
                return ResourceManager.GetString("contextmenu_OpenDocumentOptions", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DBNull_Entry_Text_In_ComboBox
        {
            get
            {
                return ResourceManager.GetString("DBNull_Entry_Text_In_ComboBox", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DecrementingCompletedTasksNotAllowed
        {
            get
            {
                return ResourceManager.GetString("DecrementingCompletedTasksNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeleteNotSupported
        {
            get
            {
                return ResourceManager.GetString("DeleteNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeleteRootNode
        {
            get
            {
                return ResourceManager.GetString("DeleteRootNode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string DeleteTheSelectedFeature
        {
            get
            {
                return ResourceManager.GetString("DeleteTheSelectedFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorDialogTitle
        {
            get
            {
                return ResourceManager.GetString("ErrorDialogTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string errorMsg_for_for_missing_entries_in_domain_tables
        {
            get
            {
                return ResourceManager.GetString("errorMsg_for_for_missing_entries_in_domain_tables", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorSettingValueCannotBeConverted
        {
            get
            {
                return ResourceManager.GetString("ErrorSettingValueCannotBeConverted", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_CannotSaveSettingsFor0ToManyColumnsEnabled
        {
            get
            {
                return ResourceManager.GetString("Exception_CannotSaveSettingsFor0ToManyColumnsEnabled", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_DataErrorMsg
        {
            get
            {
                return ResourceManager.GetString("Exception_DataErrorMsg", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_InvalidData0
        {
            get
            {
                return ResourceManager.GetString("Exception_InvalidData0", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection
        {
            get
            {
                return ResourceManager.GetString("ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionText_IconNameIsNotDefinedInIconNames
        {
            get
            {
                return ResourceManager.GetString("ExceptionText_IconNameIsNotDefinedInIconNames", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionText_IconNamesIsNull
        {
            get
            {
                return ResourceManager.GetString("ExceptionText_IconNamesIsNull", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextAttributeFCTypeNotAllowed
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextAttributeFCTypeNotAllowed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextDataPropertyNotSet
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextDataPropertyNotSet", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextFeatureClassesNotDefinedForTheFeatureContainer
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextFeatureClassesNotDefinedForTheFeatureContainer", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextItemAlreadyAddedToTheList
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextItemAlreadyAddedToTheList", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextMapDoesNotSupportChooseFeature
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextMapDoesNotSupportChooseFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextOneFeatureClassIsNeeded
        {
            get
            {
                return ResourceManager.GetString("ExceptionTextOneFeatureClassIsNeeded", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionYouHaveToDefineTheDataSourceFirst
        {
            get
            {
                return ResourceManager.GetString("ExceptionYouHaveToDefineTheDataSourceFirst", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRequiredErrorText
        {
            get
            {
                return ResourceManager.GetString("FeatureRequiredErrorText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureSelectionReviewMainNodeCaption
        {
            get
            {
                return ResourceManager.GetString("FeatureSelectionReviewMainNodeCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSAddFeaturesFromCurrentJob
        {
            get
            {
                return ResourceManager.GetString("FSAddFeaturesFromCurrentJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSButtonTextSelect
        {
            get
            {
                return ResourceManager.GetString("FSButtonTextSelect", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSButtonTextStart
        {
            get
            {
                return ResourceManager.GetString("FSButtonTextStart", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSFeaturesSelectedInTotalAndAddedToTheSelection
        {
            get
            {
                return ResourceManager.GetString("FSFeaturesSelectedInTotalAndAddedToTheSelection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSFeaturesSelectedInTotalFilterCriteria
        {
            get
            {
                return ResourceManager.GetString("FSFeaturesSelectedInTotalFilterCriteria", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSFeaturesSelectedInTotalPartAddedToTheSelection
        {
            get
            {
                return ResourceManager.GetString("FSFeaturesSelectedInTotalPartAddedToTheSelection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSFeaturesSelectedInTotalTheyAreAlreadyInTheSelection
        {
            get
            {
                return ResourceManager.GetString("FSFeaturesSelectedInTotalTheyAreAlreadyInTheSelection", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSFilterTooltip
        {
            get
            {
                return ResourceManager.GetString("FSFilterTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSMessageBoxTitle
        {
            get
            {
                return ResourceManager.GetString("FSMessageBoxTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSNoFeaturesFoundInPerimeter
        {
            get
            {
                return ResourceManager.GetString("FSNoFeaturesFoundInPerimeter", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSSelectAllNoFeaturesFound
        {
            get
            {
                return ResourceManager.GetString("FSSelectAllNoFeaturesFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSSelectAreaTopology
        {
            get
            {
                return ResourceManager.GetString("FSSelectAreaTopology", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSSelectFromAreaTopology
        {
            get
            {
                return ResourceManager.GetString("FSSelectFromAreaTopology", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSSelectFromTrace
        {
            get
            {
                return ResourceManager.GetString("FSSelectFromTrace", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSSelectInMap
        {
            get
            {
                return ResourceManager.GetString("FSSelectInMap", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSStatusFormGetAllFeatures
        {
            get
            {
                return ResourceManager.GetString("FSStatusFormGetAllFeatures", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSStatusFormLoadFeatures
        {
            get
            {
                return ResourceManager.GetString("FSStatusFormLoadFeatures", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string FSTreeViewRootNode
        {
            get
            {
                return ResourceManager.GetString("FSTreeViewRootNode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string GeomControlSridComboText
        {
            get
            {
                return ResourceManager.GetString("GeomControlSridComboText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string GridViewColumnFeatureClassCaption
        {
            get
            {
                return ResourceManager.GetString("GridViewColumnFeatureClassCaption", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_CreateStopConditionForm
        {
            get
            {
                return ResourceManager.GetString("Help_CreateStopConditionForm", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_DeleteConfirmDialog
        {
            get
            {
                return ResourceManager.GetString("Help_DeleteConfirmDialog", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_NetworkTracerDesktop
        {
            get
            {
                return ResourceManager.GetString("Help_NetworkTracerDesktop", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_NetworkTracerWeb
        {
            get
            {
                return ResourceManager.GetString("Help_NetworkTracerWeb", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_TracingResultDesktop
        {
            get
            {
                return ResourceManager.GetString("Help_TracingResultDesktop", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_TracingResultWeb
        {
            get
            {
                return ResourceManager.GetString("Help_TracingResultWeb", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Help_WebDeleteConfirmDialog
        {
            get
            {
                return ResourceManager.GetString("Help_WebDeleteConfirmDialog", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Highlight
        {
            get
            {
                return ResourceManager.GetString("Highlight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string HighlightNotSupported
        {
            get
            {
                return ResourceManager.GetString("HighlightNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string HighlightTheSelectedFeature
        {
            get
            {
                return ResourceManager.GetString("HighlightTheSelectedFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string HighlightTheSelectedFeatures
        {
            get
            {
                return ResourceManager.GetString("HighlightTheSelectedFeatures", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        public static System.Drawing.Icon IconEmpty
        {
            get
            {
                object obj = ResourceManager.GetObject("IconEmpty", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Label_LastUsedFeature
        {
            get
            {
                return ResourceManager.GetString("Label_LastUsedFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string LoadingCoordinateSystems
        {
            get
            {
                return ResourceManager.GetString("LoadingCoordinateSystems", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ManyFeaturesWarningWhenSelecting
        {
            get
            {
                return ResourceManager.GetString("ManyFeaturesWarningWhenSelecting", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MapNotConnected
        {
            get
            {
                return ResourceManager.GetString("MapNotConnected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_ContextMenu
        {
            get
            {
                return ResourceManager.GetString("MenuItem_ContextMenu", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_Copy
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Copy", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_Cut
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Cut", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_MoreMenu
        {
            get
            {
                return ResourceManager.GetString("MenuItem_MoreMenu", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_New
        {
            get
            {
                return ResourceManager.GetString("MenuItem_New", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_NewMenu
        {
            get
            {
                return ResourceManager.GetString("MenuItem_NewMenu", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_Paste
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Paste", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuItem_Refresh
        {
            get
            {
                return ResourceManager.GetString("MenuItem_Refresh", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MenuNameMore
        {
            get
            {
                return ResourceManager.GetString("MenuNameMore", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MessageBoxTitle
        {
            get
            {
                return ResourceManager.GetString("MessageBoxTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MinimumHeightOfControl
        {
            get
            {
                return ResourceManager.GetString("MinimumHeightOfControl", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ModelFCColumnName
        {
            get
            {
                return ResourceManager.GetString("ModelFCColumnName", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string MsgBoxTextImpossibleToExecuteFunction
        {
            get
            {
                return ResourceManager.GetString("MsgBoxTextImpossibleToExecuteFunction", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string NoChangeHeigthInCollapsedMode
        {
            get
            {
                return ResourceManager.GetString("NoChangeHeigthInCollapsedMode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string NoCommandRegistryServiceFound
        {
            get
            {
                return ResourceManager.GetString("NoCommandRegistryServiceFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string NoSRIDComboboxEntry
        {
            get
            {
                return ResourceManager.GetString("NoSRIDComboboxEntry", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string OpenGenericDialogNotSupported
        {
            get
            {
                return ResourceManager.GetString("OpenGenericDialogNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string OpenTheGenericDialog
        {
            get
            {
                return ResourceManager.GetString("OpenTheGenericDialog", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNCreateNewGroup
        {
            get
            {
                return ResourceManager.GetString("PNCreateNewGroup", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNDeleteGroup
        {
            get
            {
                return ResourceManager.GetString("PNDeleteGroup", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNDeleteGroupQuestion
        {
            get
            {
                return ResourceManager.GetString("PNDeleteGroupQuestion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNDeleteGroupStatusFormMessage
        {
            get
            {
                return ResourceManager.GetString("PNDeleteGroupStatusFormMessage", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNFeatureClassContainsNoPointNumberAttribute
        {
            get
            {
                return ResourceManager.GetString("PNFeatureClassContainsNoPointNumberAttribute", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNFeatureClassHasNoPointNumberAttribute
        {
            get
            {
                return ResourceManager.GetString("PNFeatureClassHasNoPointNumberAttribute", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNGroupNameIsTooLong
        {
            get
            {
                return ResourceManager.GetString("PNGroupNameIsTooLong", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNMessageBoxTitle
        {
            get
            {
                return ResourceManager.GetString("PNMessageBoxTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNMoveDownFeatureClass
        {
            get
            {
                return ResourceManager.GetString("PNMoveDownFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNMoveUpFeatureClass
        {
            get
            {
                return ResourceManager.GetString("PNMoveUpFeatureClass", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNNewGroupLabel
        {
            get
            {
                return ResourceManager.GetString("PNNewGroupLabel", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNRenameGroup
        {
            get
            {
                return ResourceManager.GetString("PNRenameGroup", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNTreeNodeToolTip
        {
            get
            {
                return ResourceManager.GetString("PNTreeNodeToolTip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNUnassignedFC
        {
            get
            {
                return ResourceManager.GetString("PNUnassignedFC", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PNUnknownDataType
        {
            get
            {
                return ResourceManager.GetString("PNUnknownDataType", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PropertyGridErrorTaskDialogDetails
        {
            get
            {
                return ResourceManager.GetString("PropertyGridErrorTaskDialogDetails", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string PropertyGridErrorTaskDialogTitleModify
        {
            get
            {
                return ResourceManager.GetString("PropertyGridErrorTaskDialogTitleModify", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string RemoveSelectedFeaturesQuestion
        {
            get
            {
                return ResourceManager.GetString("RemoveSelectedFeaturesQuestion", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ReviewExplorerRemoveSelectedFeatures
        {
            get
            {
                return ResourceManager.GetString("ReviewExplorerRemoveSelectedFeatures", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ReviewExplorerRemoveSelectedFeaturesToolTip
        {
            get
            {
                return ResourceManager.GetString("ReviewExplorerRemoveSelectedFeaturesToolTip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectedGeographicCoordinateSystem
        {
            get
            {
                return ResourceManager.GetString("SelectedGeographicCoordinateSystem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ShowForm
        {
            get
            {
                return ResourceManager.GetString("ShowForm", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string SpatialSettingsNone
        {
            get
            {
                return ResourceManager.GetString("SpatialSettingsNone", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_AddFeatureFromCurrentJob
        {
            get
            {
                return ResourceManager.GetString("ToolTip_AddFeatureFromCurrentJob", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_MenuItem_CommandsForThisContainer
        {
            get
            {
                return ResourceManager.GetString("ToolTip_MenuItem_CommandsForThisContainer", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_MenuItem_New
        {
            get
            {
                return ResourceManager.GetString("ToolTip_MenuItem_New", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TopobaseMessageBoxTitle
        {
            get
            {
                return ResourceManager.GetString("TopobaseMessageBoxTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TopologyTypeNotSupported
        {
            get
            {
                return ResourceManager.GetString("TopologyTypeNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRCreateStopCondition
        {
            get
            {
                return ResourceManager.GetString("TRCreateStopCondition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRDeleteSelectedStopCondition
        {
            get
            {
                return ResourceManager.GetString("TRDeleteSelectedStopCondition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TreeNodeCategoryFormat
        {
            get
            {
                return ResourceManager.GetString("TreeNodeCategoryFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TreeNodeFeatureClassFormat
        {
            get
            {
                return ResourceManager.GetString("TreeNodeFeatureClassFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TreeNodeFeatureDescriptionFormat
        {
            get
            {
                return ResourceManager.GetString("TreeNodeFeatureDescriptionFormat", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TREnterCondition
        {
            get
            {
                return ResourceManager.GetString("TREnterCondition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TREnterNameForNewStopCondition
        {
            get
            {
                return ResourceManager.GetString("TREnterNameForNewStopCondition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRFeatureNotPartOfTopology
        {
            get
            {
                return ResourceManager.GetString("TRFeatureNotPartOfTopology", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRHighlightTooltip
        {
            get
            {
                return ResourceManager.GetString("TRHighlightTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRMakeStopConditonPersistentHint
        {
            get
            {
                return ResourceManager.GetString("TRMakeStopConditonPersistentHint", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRMatrixAttributeItem
        {
            get
            {
                return ResourceManager.GetString("TRMatrixAttributeItem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRMatrixFeatureClassItem
        {
            get
            {
                return ResourceManager.GetString("TRMatrixFeatureClassItem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRMatrixStopConditionNameItem
        {
            get
            {
                return ResourceManager.GetString("TRMatrixStopConditionNameItem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRMessageBoxTitle
        {
            get
            {
                return ResourceManager.GetString("TRMessageBoxTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRNoFeatureSelected
        {
            get
            {
                return ResourceManager.GetString("TRNoFeatureSelected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRNoStartFeatureSelected
        {
            get
            {
                return ResourceManager.GetString("TRNoStartFeatureSelected", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRNotAllowedToDeleteStopCondition
        {
            get
            {
                return ResourceManager.GetString("TRNotAllowedToDeleteStopCondition", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRNoTracingTemplateFound
        {
            get
            {
                return ResourceManager.GetString("TRNoTracingTemplateFound", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRRemoveTooltip
        {
            get
            {
                return ResourceManager.GetString("TRRemoveTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRRootNodeTextTracingResult
        {
            get
            {
                return ResourceManager.GetString("TRRootNodeTextTracingResult", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectAnotherEndFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectAnotherEndFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectAnotherStartFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectAnotherStartFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectAnotherStopFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectAnotherStopFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectDomainValue
        {
            get
            {
                return ResourceManager.GetString("TRSelectDomainValue", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectEndFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectEndFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectEndFeatureTooltip
        {
            get
            {
                return ResourceManager.GetString("TRSelectEndFeatureTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectPointFeatureAsStartFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectPointFeatureAsStartFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectStartFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectStartFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectStartFeatureTooltip
        {
            get
            {
                return ResourceManager.GetString("TRSelectStartFeatureTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectStopFeature
        {
            get
            {
                return ResourceManager.GetString("TRSelectStopFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRSelectStopFeatureTooltip
        {
            get
            {
                return ResourceManager.GetString("TRSelectStopFeatureTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStatusFormTextExecutingTrace
        {
            get
            {
                return ResourceManager.GetString("TRStatusFormTextExecutingTrace", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopCondionInlineWarningText
        {
            get
            {
                return ResourceManager.GetString("TRStopCondionInlineWarningText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionAlreadyExists", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionDescriptionTemp
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionDescriptionTemp", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionEditorTitle
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionEditorTitle", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionEditorTitleEditMode
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionEditorTitleEditMode", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionParseExceptionText
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionParseExceptionText", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionToolTipHeaderForAttribute
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionToolTipHeaderForAttribute", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionToolTipHeaderForDomain
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionToolTipHeaderForDomain", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionToolTipListItemPrefix
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionToolTipListItemPrefix", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRStopConditionToolTipNoValues
        {
            get
            {
                return ResourceManager.GetString("TRStopConditionToolTipNoValues", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRWebNodeEndFeature
        {
            get
            {
                return ResourceManager.GetString("TRWebNodeEndFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRWebNodeStartFeature
        {
            get
            {
                return ResourceManager.GetString("TRWebNodeStartFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRWebNodeStopFeature
        {
            get
            {
                return ResourceManager.GetString("TRWebNodeStopFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TryDBMaintenanceFixError0
        {
            get
            {
                return ResourceManager.GetString("TryDBMaintenanceFixError0", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string TRZoomTooltip
        {
            get
            {
                return ResourceManager.GetString("TRZoomTooltip", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Unhighlight
        {
            get
            {
                return ResourceManager.GetString("Unhighlight", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UnhighlightNotSupported
        {
            get
            {
                return ResourceManager.GetString("UnhighlightNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UnhiglightAllFeatures
        {
            get
            {
                return ResourceManager.GetString("UnhiglightAllFeatures", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemConfirmation
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemConfirmation", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemFailed
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemFailed", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemFailedCreateIndex
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemFailedCreateIndex", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemSridProblem
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemSridProblem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemUnitWillChange
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemUnitWillChange", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateCoordinateSystemUnitWillNotChange
        {
            get
            {
                return ResourceManager.GetString("UpdateCoordinateSystemUnitWillNotChange", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateDocumentCoordinateSystem
        {
            get
            {
                return ResourceManager.GetString("UpdateDocumentCoordinateSystem", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValueCantBeLessThanZero
        {
            get
            {
                return ResourceManager.GetString("ValueCantBeLessThanZero", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZoomOnClickNotSupported
        {
            get
            {
                return ResourceManager.GetString("ZoomOnClickNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZoomTo
        {
            get
            {
                return ResourceManager.GetString("ZoomTo", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZoomToNotSupported
        {
            get
            {
                return ResourceManager.GetString("ZoomToNotSupported", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZoomToTheSelectedFeature
        {
            get
            {
                return ResourceManager.GetString("ZoomToTheSelectedFeature", resourceCulture);
            }
        }

        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZoomToTheSelectedFeatures
        {
            get
            {
                return ResourceManager.GetString("ZoomToTheSelectedFeatures", resourceCulture);
            }
        }

        public static class KeyNames
        {
            public const string BtnAddToolTip = "BtnAddToolTip";
            public const string BtnEditToolTip = "BtnEditToolTip";
            public const string BtnRemoveToolTip = "BtnRemoveToolTip";
            public const string CanNotDeleteFcReadOnly = "CanNotDeleteFcReadOnly";
            public const string CanNotDeleteNotModifiableInJob = "CanNotDeleteNotModifiableInJob";
            public const string ChangingSelectedJobTemporaryFailed = "ChangingSelectedJobTemporaryFailed";
            public const string ChooseMultipleFeaturesFormat = "ChooseMultipleFeaturesFormat";
            public const string ChooseMultipleFeaturesMapPrompt = "ChooseMultipleFeaturesMapPrompt";
            public const string ChooseSingleFeatureFormat = "ChooseSingleFeatureFormat";
            public const string ChooseSingleFeatureMapPrompt = "ChooseSingleFeatureMapPrompt";
            public const string ComboBox_InfoText_LoadingData = "ComboBox_InfoText_LoadingData";
            public const string contextmenu_OpenDocumentOptions = "contextmenu_OpenDocumentOptions";
            public const string DBNull_Entry_Text_In_ComboBox = "DBNull_Entry_Text_In_ComboBox";
            public const string DecrementingCompletedTasksNotAllowed = "DecrementingCompletedTasksNotAllowed";
            public const string Delete = "Delete";
            public const string DeleteNotSupported = "DeleteNotSupported";
            public const string DeleteRootNode = "DeleteRootNode";
            public const string DeleteTheSelectedFeature = "DeleteTheSelectedFeature";
            public const string ErrorDialogTitle = "ErrorDialogTitle";
            public const string errorMsg_for_for_missing_entries_in_domain_tables = "errorMsg_for_for_missing_entries_in_domain_tables";
            public const string ErrorSettingValueCannotBeConverted = "ErrorSettingValueCannotBeConverted";
            public const string Exception_CannotSaveSettingsFor0ToManyColumnsEnabled = "Exception_CannotSaveSettingsFor0ToManyColumnsEnabled";
            public const string Exception_DataErrorMsg = "Exception_DataErrorMsg";
            public const string Exception_InvalidData0 = "Exception_InvalidData0";
            public const string ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection = "ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection";
            public const string ExceptionText_IconNameIsNotDefinedInIconNames = "ExceptionText_IconNameIsNotDefinedInIconNames";
            public const string ExceptionText_IconNamesIsNull = "ExceptionText_IconNamesIsNull";
            public const string ExceptionTextAttributeFCTypeNotAllowed = "ExceptionTextAttributeFCTypeNotAllowed";
            public const string ExceptionTextDataPropertyNotSet = "ExceptionTextDataPropertyNotSet";
            public const string ExceptionTextFeatureClassesNotDefinedForTheFeatureContainer = "ExceptionTextFeatureClassesNotDefinedForTheFeatureContainer";
            public const string ExceptionTextItemAlreadyAddedToTheList = "ExceptionTextItemAlreadyAddedToTheList";
            public const string ExceptionTextMapDoesNotSupportChooseFeature = "ExceptionTextMapDoesNotSupportChooseFeature";
            public const string ExceptionTextOneFeatureClassIsNeeded = "ExceptionTextOneFeatureClassIsNeeded";
            public const string ExceptionYouHaveToDefineTheDataSourceFirst = "ExceptionYouHaveToDefineTheDataSourceFirst";
            public const string FeatureRequiredErrorText = "FeatureRequiredErrorText";
            public const string FeatureSelectionReviewMainNodeCaption = "FeatureSelectionReviewMainNodeCaption";
            public const string FSAddFeaturesFromCurrentJob = "FSAddFeaturesFromCurrentJob";
            public const string FSButtonTextSelect = "FSButtonTextSelect";
            public const string FSButtonTextStart = "FSButtonTextStart";
            public const string FSFeaturesSelectedInTotalAndAddedToTheSelection = "FSFeaturesSelectedInTotalAndAddedToTheSelection";
            public const string FSFeaturesSelectedInTotalFilterCriteria = "FSFeaturesSelectedInTotalFilterCriteria";
            public const string FSFeaturesSelectedInTotalPartAddedToTheSelection = "FSFeaturesSelectedInTotalPartAddedToTheSelection";
            public const string FSFeaturesSelectedInTotalTheyAreAlreadyInTheSelection = "FSFeaturesSelectedInTotalTheyAreAlreadyInTheSelection";
            public const string FSFilterTooltip = "FSFilterTooltip";
            public const string FSMessageBoxTitle = "FSMessageBoxTitle";
            public const string FSNoFeaturesFoundInPerimeter = "FSNoFeaturesFoundInPerimeter";
            public const string FSSelectAllNoFeaturesFound = "FSSelectAllNoFeaturesFound";
            public const string FSSelectAreaTopology = "FSSelectAreaTopology";
            public const string FSSelectFromAreaTopology = "FSSelectFromAreaTopology";
            public const string FSSelectFromTrace = "FSSelectFromTrace";
            public const string FSSelectInMap = "FSSelectInMap";
            public const string FSStatusFormGetAllFeatures = "FSStatusFormGetAllFeatures";
            public const string FSStatusFormLoadFeatures = "FSStatusFormLoadFeatures";
            public const string FSTreeViewRootNode = "FSTreeViewRootNode";
            public const string GeomControlSridComboText = "GeomControlSridComboText";
            public const string GridViewColumnFeatureClassCaption = "GridViewColumnFeatureClassCaption";
            public const string Help_CreateStopConditionForm = "Help_CreateStopConditionForm";
            public const string Help_DeleteConfirmDialog = "Help_DeleteConfirmDialog";
            public const string Help_NetworkTracerDesktop = "Help_NetworkTracerDesktop";
            public const string Help_NetworkTracerWeb = "Help_NetworkTracerWeb";
            public const string Help_TracingResultDesktop = "Help_TracingResultDesktop";
            public const string Help_TracingResultWeb = "Help_TracingResultWeb";
            public const string Help_WebDeleteConfirmDialog = "Help_WebDeleteConfirmDialog";
            public const string Highlight = "Highlight";
            public const string HighlightNotSupported = "HighlightNotSupported";
            public const string HighlightTheSelectedFeature = "HighlightTheSelectedFeature";
            public const string HighlightTheSelectedFeatures = "HighlightTheSelectedFeatures";
            public const string IconEmpty = "IconEmpty";
            public const string Label_LastUsedFeature = "Label_LastUsedFeature";
            public const string LoadingCoordinateSystems = "LoadingCoordinateSystems";
            public const string ManyFeaturesWarningWhenSelecting = "ManyFeaturesWarningWhenSelecting";
            public const string MapNotConnected = "MapNotConnected";
            public const string MenuItem_ContextMenu = "MenuItem_ContextMenu";
            public const string MenuItem_Copy = "MenuItem_Copy";
            public const string MenuItem_Cut = "MenuItem_Cut";
            public const string MenuItem_MoreMenu = "MenuItem_MoreMenu";
            public const string MenuItem_New = "MenuItem_New";
            public const string MenuItem_NewMenu = "MenuItem_NewMenu";
            public const string MenuItem_Paste = "MenuItem_Paste";
            public const string MenuItem_Refresh = "MenuItem_Refresh";
            public const string MenuNameMore = "MenuNameMore";
            public const string MessageBoxTitle = "MessageBoxTitle";
            public const string MinimumHeightOfControl = "MinimumHeightOfControl";
            public const string ModelFCColumnName = "ModelFCColumnName";
            public const string MsgBoxTextImpossibleToExecuteFunction = "MsgBoxTextImpossibleToExecuteFunction";
            public const string NoChangeHeigthInCollapsedMode = "NoChangeHeigthInCollapsedMode";
            public const string NoCommandRegistryServiceFound = "NoCommandRegistryServiceFound";
            public const string NoSRIDComboboxEntry = "NoSRIDComboboxEntry";
            public const string OpenGenericDialogNotSupported = "OpenGenericDialogNotSupported";
            public const string OpenTheGenericDialog = "OpenTheGenericDialog";
            public const string PNCreateNewGroup = "PNCreateNewGroup";
            public const string PNDeleteGroup = "PNDeleteGroup";
            public const string PNDeleteGroupQuestion = "PNDeleteGroupQuestion";
            public const string PNDeleteGroupStatusFormMessage = "PNDeleteGroupStatusFormMessage";
            public const string PNFeatureClassContainsNoPointNumberAttribute = "PNFeatureClassContainsNoPointNumberAttribute";
            public const string PNFeatureClassHasNoPointNumberAttribute = "PNFeatureClassHasNoPointNumberAttribute";
            public const string PNGroupNameIsTooLong = "PNGroupNameIsTooLong";
            public const string PNMessageBoxTitle = "PNMessageBoxTitle";
            public const string PNMoveDownFeatureClass = "PNMoveDownFeatureClass";
            public const string PNMoveUpFeatureClass = "PNMoveUpFeatureClass";
            public const string PNNewGroupLabel = "PNNewGroupLabel";
            public const string PNRenameGroup = "PNRenameGroup";
            public const string PNTreeNodeToolTip = "PNTreeNodeToolTip";
            public const string PNUnassignedFC = "PNUnassignedFC";
            public const string PNUnknownDataType = "PNUnknownDataType";
            public const string PropertyGridErrorTaskDialogDetails = "PropertyGridErrorTaskDialogDetails";
            public const string PropertyGridErrorTaskDialogTitleModify = "PropertyGridErrorTaskDialogTitleModify";
            public const string RemoveSelectedFeaturesQuestion = "RemoveSelectedFeaturesQuestion";
            public const string ReviewExplorerRemoveSelectedFeatures = "ReviewExplorerRemoveSelectedFeatures";
            public const string ReviewExplorerRemoveSelectedFeaturesToolTip = "ReviewExplorerRemoveSelectedFeaturesToolTip";
            public const string SelectedGeographicCoordinateSystem = "SelectedGeographicCoordinateSystem";
            public const string ShowForm = "ShowForm";
            public const string SpatialSettingsNone = "SpatialSettingsNone";
            public const string ToolTip_AddFeatureFromCurrentJob = "ToolTip_AddFeatureFromCurrentJob";
            public const string ToolTip_MenuItem_CommandsForThisContainer = "ToolTip_MenuItem_CommandsForThisContainer";
            public const string ToolTip_MenuItem_New = "ToolTip_MenuItem_New";
            public const string TopobaseMessageBoxTitle = "TopobaseMessageBoxTitle";
            public const string TopologyTypeNotSupported = "TopologyTypeNotSupported";
            public const string TRCreateStopCondition = "TRCreateStopCondition";
            public const string TRDeleteSelectedStopCondition = "TRDeleteSelectedStopCondition";
            public const string TreeNodeCategoryFormat = "TreeNodeCategoryFormat";
            public const string TreeNodeFeatureClassFormat = "TreeNodeFeatureClassFormat";
            public const string TreeNodeFeatureDescriptionFormat = "TreeNodeFeatureDescriptionFormat";
            public const string TREnterCondition = "TREnterCondition";
            public const string TREnterNameForNewStopCondition = "TREnterNameForNewStopCondition";
            public const string TRFeatureNotPartOfTopology = "TRFeatureNotPartOfTopology";
            public const string TRHighlightTooltip = "TRHighlightTooltip";
            public const string TRMakeStopConditonPersistentHint = "TRMakeStopConditonPersistentHint";
            public const string TRMatrixAttributeItem = "TRMatrixAttributeItem";
            public const string TRMatrixFeatureClassItem = "TRMatrixFeatureClassItem";
            public const string TRMatrixStopConditionNameItem = "TRMatrixStopConditionNameItem";
            public const string TRMessageBoxTitle = "TRMessageBoxTitle";
            public const string TRNoFeatureSelected = "TRNoFeatureSelected";
            public const string TRNoStartFeatureSelected = "TRNoStartFeatureSelected";
            public const string TRNotAllowedToDeleteStopCondition = "TRNotAllowedToDeleteStopCondition";
            public const string TRNoTracingTemplateFound = "TRNoTracingTemplateFound";
            public const string TRRemoveTooltip = "TRRemoveTooltip";
            public const string TRRootNodeTextTracingResult = "TRRootNodeTextTracingResult";
            public const string TRSelectAnotherEndFeature = "TRSelectAnotherEndFeature";
            public const string TRSelectAnotherStartFeature = "TRSelectAnotherStartFeature";
            public const string TRSelectAnotherStopFeature = "TRSelectAnotherStopFeature";
            public const string TRSelectDomainValue = "TRSelectDomainValue";
            public const string TRSelectEndFeature = "TRSelectEndFeature";
            public const string TRSelectEndFeatureTooltip = "TRSelectEndFeatureTooltip";
            public const string TRSelectPointFeatureAsStartFeature = "TRSelectPointFeatureAsStartFeature";
            public const string TRSelectStartFeature = "TRSelectStartFeature";
            public const string TRSelectStartFeatureTooltip = "TRSelectStartFeatureTooltip";
            public const string TRSelectStopFeature = "TRSelectStopFeature";
            public const string TRSelectStopFeatureTooltip = "TRSelectStopFeatureTooltip";
            public const string TRStatusFormTextExecutingTrace = "TRStatusFormTextExecutingTrace";
            public const string TRStopCondionInlineWarningText = "TRStopCondionInlineWarningText";
            public const string TRStopConditionAlreadyExists = "TRStopConditionAlreadyExists";
            public const string TRStopConditionDescriptionTemp = "TRStopConditionDescriptionTemp";
            public const string TRStopConditionEditorTitle = "TRStopConditionEditorTitle";
            public const string TRStopConditionEditorTitleEditMode = "TRStopConditionEditorTitleEditMode";
            public const string TRStopConditionParseExceptionText = "TRStopConditionParseExceptionText";
            public const string TRStopConditionToolTipHeaderForAttribute = "TRStopConditionToolTipHeaderForAttribute";
            public const string TRStopConditionToolTipHeaderForDomain = "TRStopConditionToolTipHeaderForDomain";
            public const string TRStopConditionToolTipListItemPrefix = "TRStopConditionToolTipListItemPrefix";
            public const string TRStopConditionToolTipNoValues = "TRStopConditionToolTipNoValues";
            public const string TRWebNodeEndFeature = "TRWebNodeEndFeature";
            public const string TRWebNodeStartFeature = "TRWebNodeStartFeature";
            public const string TRWebNodeStopFeature = "TRWebNodeStopFeature";
            public const string TryDBMaintenanceFixError0 = "TryDBMaintenanceFixError0";
            public const string TRZoomTooltip = "TRZoomTooltip";
            public const string Unhighlight = "Unhighlight";
            public const string UnhighlightNotSupported = "UnhighlightNotSupported";
            public const string UnhiglightAllFeatures = "UnhiglightAllFeatures";
            public const string UpdateCoordinateSystemConfirmation = "UpdateCoordinateSystemConfirmation";
            public const string UpdateCoordinateSystemFailed = "UpdateCoordinateSystemFailed";
            public const string UpdateCoordinateSystemFailedCreateIndex = "UpdateCoordinateSystemFailedCreateIndex";
            public const string UpdateCoordinateSystemSridProblem = "UpdateCoordinateSystemSridProblem";
            public const string UpdateCoordinateSystemUnitWillChange = "UpdateCoordinateSystemUnitWillChange";
            public const string UpdateCoordinateSystemUnitWillNotChange = "UpdateCoordinateSystemUnitWillNotChange";
            public const string UpdateDocumentCoordinateSystem = "UpdateDocumentCoordinateSystem";
            public const string ValueCantBeLessThanZero = "ValueCantBeLessThanZero";
            public const string ZoomOnClickNotSupported = "ZoomOnClickNotSupported";
            public const string ZoomTo = "ZoomTo";
            public const string ZoomToNotSupported = "ZoomToNotSupported";
            public const string ZoomToTheSelectedFeature = "ZoomToTheSelectedFeature";
            public const string ZoomToTheSelectedFeatures = "ZoomToTheSelectedFeatures";
        }
    }
}
