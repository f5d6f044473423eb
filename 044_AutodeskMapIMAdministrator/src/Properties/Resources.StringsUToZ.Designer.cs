namespace Autodesk.Map.IM.Administrator.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Update drawing coordinate system.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateDocumentCoordinateSystem {
            get {
                return ResourceManager.GetString("UpdateDocumentCoordinateSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have changes in your document. The changed are applied, but not saved. Do you want to save your document?.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateDocumentCoordinateSystemConfirmation {
            get {
                return ResourceManager.GetString("UpdateDocumentCoordinateSystemConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update feature class.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateFeatureClass {
            get {
                return ResourceManager.GetString("UpdateFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to use the default AutoCAD Map flow.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UseDefaultFlow {
            get {
                return ResourceManager.GetString("UseDefaultFlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilities.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Utilities {
            get {
                return ResourceManager.GetString("Utilities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}_LINES.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UtilityLineFcAppendix {
            get {
                return ResourceManager.GetString("UtilityLineFcAppendix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The utility name already exists.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UtilityNameAlreadyExists {
            get {
                return ResourceManager.GetString("UtilityNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}_POINTS.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string UtilityPointFcAppendix {
            get {
                return ResourceManager.GetString("UtilityPointFcAppendix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The ValidationMessagePriorityHasToBeInARangeBetween.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValidationMessagePriorityHasToBeInARangeBetween {
            get {
                return ResourceManager.GetString("ValidationMessagePriorityHasToBeInARangeBetween", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation is required to continue.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValidationMsgConfirmationRequired {
            get {
                return ResourceManager.GetString("ValidationMsgConfirmationRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document name is a required information.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValidationMsgDocumentNameRequired {
            get {
                return ResourceManager.GetString("ValidationMsgDocumentNameRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid SQL query condition.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValidConditionSQL {
            get {
                return ResourceManager.GetString("ValidConditionSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value not valid.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ValueNotValid {
            get {
                return ResourceManager.GetString("ValueNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please verify if the changes made on the &quot;Intersection map definitions&quot; dialog should be applied or cancelled in order to revert back to the original settings.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string VerifyChangesOrCancelIntersectionDialogToLeaveUnchanged {
            get {
                return ResourceManager.GetString("VerifyChangesOrCancelIntersectionDialogToLeaveUnchanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}&apos;s View {1} has the data type {2} that is not supported with the combination of values you entered in the XYColumnsPane..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ViewContainsUnsuportedDataType {
            get {
                return ResourceManager.GetString("ViewContainsUnsuportedDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} View needs an Fid column.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ViewNeedsFid {
            get {
                return ResourceManager.GetString("ViewNeedsFid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your view &apos;{0}&apos; has errors..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ViewXYHasErrors {
            get {
                return ResourceManager.GetString("ViewXYHasErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are going to turn off the logging of tracing operations.
        ///Do you want to proceed doing it?.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningOneEnableClearJobHistory {
            get {
                return ResourceManager.GetString("WarningOneEnableClearJobHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turning off the logging of tracing operation is also going to clear the existing Job History.
        ///Do you want to proceed doing it?.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WarningTwoEnableClearJobHistory {
            get {
                return ResourceManager.GetString("WarningTwoEnableClearJobHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string Web {
            get {
                return ResourceManager.GetString("Web", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When deploying DWF to a Server using AJAX, there are file handle limitations in .NET that affects to scaling. When the limit is reached, any more attempts to retrieve tiles will fail..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WebDwfAjaxOnlyError {
            get {
                return ResourceManager.GetString("WebDwfAjaxOnlyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WebLayout {
            get {
                return ResourceManager.GetString("WebLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your layout definition does not cover all of the layers in your document..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WebLayoutError {
            get {
                return ResourceManager.GetString("WebLayoutError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol Library.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WebSymbolLibraryError {
            get {
                return ResourceManager.GetString("WebSymbolLibraryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AJAX.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkspaceAdminAjax {
            get {
                return ResourceManager.GetString("WorkspaceAdminAjax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DWF.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkspaceAdminDWF {
            get {
                return ResourceManager.GetString("WorkspaceAdminDWF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fusion.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkspaceAdminFusion {
            get {
                return ResourceManager.GetString("WorkspaceAdminFusion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong adjusment where clause..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WrongAdjustmentWhereClause {
            get {
                return ResourceManager.GetString("WrongAdjustmentWhereClause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a feature class named {0} and a non feature class named {1}, choose a different name.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WrongFeatureClassName {
            get {
                return ResourceManager.GetString("WrongFeatureClassName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong topic name..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WrongTopicName {
            get {
                return ResourceManager.GetString("WrongTopicName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong topology definition.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WrongTopologyDefinition {
            get {
                return ResourceManager.GetString("WrongTopologyDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong WhereClause.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string WrongWhereClauseFC {
            get {
                return ResourceManager.GetString("WrongWhereClauseFC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The X centroids have been created..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string XCentroidsHaveBeenCreated {
            get {
                return ResourceManager.GetString("XCentroidsHaveBeenCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have to specify a drawing template (*.dwt)..
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string YouHaveToSpecifyADwtFile {
            get {
                return ResourceManager.GetString("YouHaveToSpecifyADwtFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zero or more.
        /// </summary>
        [JetBrains.Annotations.NotNullAttribute()]
        internal static string ZeroOrMore {
            get {
                return ResourceManager.GetString("ZeroOrMore", resourceCulture);
            }
        }
    }
}
