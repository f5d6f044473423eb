namespace Autodesk.Map.IM.ImportExport.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.ImportExport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ErroInvalidTableDataForAtt {
            get {
                return ResourceManager.GetString("ErroInvalidTableDataForAtt", resourceCulture);
            }
        }
        
        internal static string ErrorAccessToFileDenied {
            get {
                return ResourceManager.GetString("ErrorAccessToFileDenied", resourceCulture);
            }
        }
        
        internal static string ErrorAttributeForTableNotFound {
            get {
                return ResourceManager.GetString("ErrorAttributeForTableNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorAttributeInfoNotFoundForTable {
            get {
                return ResourceManager.GetString("ErrorAttributeInfoNotFoundForTable", resourceCulture);
            }
        }
        
        internal static string ErrorAttributeNotFoundInDestination {
            get {
                return ResourceManager.GetString("ErrorAttributeNotFoundInDestination", resourceCulture);
            }
        }
        
        internal static string ErrorDocumentVersionMismatch {
            get {
                return ResourceManager.GetString("ErrorDocumentVersionMismatch", resourceCulture);
            }
        }
        
        internal static string ErrorDomainNotFound {
            get {
                return ResourceManager.GetString("ErrorDomainNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorDuplicateRows {
            get {
                return ResourceManager.GetString("ErrorDuplicateRows", resourceCulture);
            }
        }
        
        internal static string ErrorFeatureClassNodeWithoutName {
            get {
                return ResourceManager.GetString("ErrorFeatureClassNodeWithoutName", resourceCulture);
            }
        }
        
        internal static string ErrorFilenameTooLong {
            get {
                return ResourceManager.GetString("ErrorFilenameTooLong", resourceCulture);
            }
        }
        
        internal static string ErrorGenericFileOpenError {
            get {
                return ResourceManager.GetString("ErrorGenericFileOpenError", resourceCulture);
            }
        }
        
        internal static string ErrorInsufficientPrivileges {
            get {
                return ResourceManager.GetString("ErrorInsufficientPrivileges", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidFilename {
            get {
                return ResourceManager.GetString("ErrorInvalidFilename", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidKeyValues {
            get {
                return ResourceManager.GetString("ErrorInvalidKeyValues", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidTableData {
            get {
                return ResourceManager.GetString("ErrorInvalidTableData", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlAdditionalError {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlAdditionalError", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlMetaInformation {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlMetaInformation", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlNoError {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlNoError", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlStructureClosingElementExpected {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlStructureClosingElementExpected", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlStructureElementNotExpected {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlStructureElementNotExpected", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidXmlStructureNestedElementNotFound {
            get {
                return ResourceManager.GetString("ErrorInvalidXmlStructureNestedElementNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorModuleCodeNotDefined {
            get {
                return ResourceManager.GetString("ErrorModuleCodeNotDefined", resourceCulture);
            }
        }
        
        internal static string ErrorModuleCodeVersionMismatch {
            get {
                return ResourceManager.GetString("ErrorModuleCodeVersionMismatch", resourceCulture);
            }
        }
        
        internal static string ErrorMultipleTableDefs {
            get {
                return ResourceManager.GetString("ErrorMultipleTableDefs", resourceCulture);
            }
        }
        
        internal static string ErrorMultipleXmlAttributes {
            get {
                return ResourceManager.GetString("ErrorMultipleXmlAttributes", resourceCulture);
            }
        }
        
        internal static string ErrorNoTableMatch {
            get {
                return ResourceManager.GetString("ErrorNoTableMatch", resourceCulture);
            }
        }
        
        internal static string ErrorNoTableMatchNoTableName {
            get {
                return ResourceManager.GetString("ErrorNoTableMatchNoTableName", resourceCulture);
            }
        }
        
        internal static string ErrorReferenceRowAttributeNotFound {
            get {
                return ResourceManager.GetString("ErrorReferenceRowAttributeNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorReferenceRowExists {
            get {
                return ResourceManager.GetString("ErrorReferenceRowExists", resourceCulture);
            }
        }
        
        internal static string ErrorReferenceRowNotFound {
            get {
                return ResourceManager.GetString("ErrorReferenceRowNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorReferenceRowNotWritable {
            get {
                return ResourceManager.GetString("ErrorReferenceRowNotWritable", resourceCulture);
            }
        }
        
        internal static string ErrorRelationDefInvalid {
            get {
                return ResourceManager.GetString("ErrorRelationDefInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorRelationNotFound {
            get {
                return ResourceManager.GetString("ErrorRelationNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorRowNotFound {
            get {
                return ResourceManager.GetString("ErrorRowNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorRowNotFoundInTable {
            get {
                return ResourceManager.GetString("ErrorRowNotFoundInTable", resourceCulture);
            }
        }
        
        internal static string ErrorRowNotFoundNoTableName {
            get {
                return ResourceManager.GetString("ErrorRowNotFoundNoTableName", resourceCulture);
            }
        }
        
        internal static string ErrorSrsMismatch {
            get {
                return ResourceManager.GetString("ErrorSrsMismatch", resourceCulture);
            }
        }
        
        internal static string ErrorStructureNodeNotDeserialized {
            get {
                return ResourceManager.GetString("ErrorStructureNodeNotDeserialized", resourceCulture);
            }
        }
        
        internal static string ErrorTableDefNotFound {
            get {
                return ResourceManager.GetString("ErrorTableDefNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorTableNodeWithoutName {
            get {
                return ResourceManager.GetString("ErrorTableNodeWithoutName", resourceCulture);
            }
        }
        
        internal static string ErrorTbSysVersionMismatch {
            get {
                return ResourceManager.GetString("ErrorTbSysVersionMismatch", resourceCulture);
            }
        }
        
        internal static string ErrorUnitMismatch {
            get {
                return ResourceManager.GetString("ErrorUnitMismatch", resourceCulture);
            }
        }
        
        internal static string ErrorUnresolvedInternalRef {
            get {
                return ResourceManager.GetString("ErrorUnresolvedInternalRef", resourceCulture);
            }
        }
        
        internal static string ErrorUpdateXmlValidationExceptionExport {
            get {
                return ResourceManager.GetString("ErrorUpdateXmlValidationExceptionExport", resourceCulture);
            }
        }
        
        internal static string ErrorUpdateXmlValidationExceptionImport {
            get {
                return ResourceManager.GetString("ErrorUpdateXmlValidationExceptionImport", resourceCulture);
            }
        }
        
        internal static string ErrorXmlAttributeNotDefined {
            get {
                return ResourceManager.GetString("ErrorXmlAttributeNotDefined", resourceCulture);
            }
        }
        
        internal static string ErrorXmlAttributeValueNotFound {
            get {
                return ResourceManager.GetString("ErrorXmlAttributeValueNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorXmlFileNotReadIn {
            get {
                return ResourceManager.GetString("ErrorXmlFileNotReadIn", resourceCulture);
            }
        }
        
        internal static string ErrorXmlNotDeserializable {
            get {
                return ResourceManager.GetString("ErrorXmlNotDeserializable", resourceCulture);
            }
        }
        
        internal static string ErrorXmlNotDeserializableInvalidContent {
            get {
                return ResourceManager.GetString("ErrorXmlNotDeserializableInvalidContent", resourceCulture);
            }
        }
        
        internal static string MessageNoAdditionalInformation {
            get {
                return ResourceManager.GetString("MessageNoAdditionalInformation", resourceCulture);
            }
        }
        
        internal static string NamingConflictDotThisForAll {
            get {
                return ResourceManager.GetString("NamingConflictDotThisForAll", resourceCulture);
            }
        }
        
        internal static string NamingConflictSelectOption {
            get {
                return ResourceManager.GetString("NamingConflictSelectOption", resourceCulture);
            }
        }
    }
}
