namespace Autodesk.Map.IM.Forms.Basis.My.Resources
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Forms.Basis.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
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
        internal static string AboutAutodeskTopobase
        {
            get
            {
                return ResourceManager.GetString("AboutAutodeskTopobase", resourceCulture);
            }
        }
        internal static string AdminAlreadyStarted
        {
            get
            {
                return ResourceManager.GetString("AdminAlreadyStarted", resourceCulture);
            }
        }
        internal static string Administrator
        {
            get
            {
                return ResourceManager.GetString("Administrator", resourceCulture);
            }
        }
        internal static string AdminNotInstalled
        {
            get
            {
                return ResourceManager.GetString("AdminNotInstalled", resourceCulture);
            }
        }
        internal static string AreSelAttrsCorrect
        {
            get
            {
                return ResourceManager.GetString("AreSelAttrsCorrect", resourceCulture);
            }
        }
        internal static string CanNotStartShell
        {
            get
            {
                return ResourceManager.GetString("CanNotStartShell", resourceCulture);
            }
        }
        internal static string ChangeUserPassword
        {
            get
            {
                return ResourceManager.GetString("ChangeUserPassword", resourceCulture);
            }
        }
        internal static string CheckBoxFalse
        {
            get
            {
                return ResourceManager.GetString("CheckBoxFalse", resourceCulture);
            }
        }
        internal static string CheckBoxTrue
        {
            get
            {
                return ResourceManager.GetString("CheckBoxTrue", resourceCulture);
            }
        }
        internal static string ClientHelp
        {
            get
            {
                return ResourceManager.GetString("ClientHelp", resourceCulture);
            }
        }
        internal static string CloseDocument
        {
            get
            {
                return ResourceManager.GetString("CloseDocument", resourceCulture);
            }
        }
        internal static string Confirm
        {
            get
            {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        internal static string CopyAddNewPasteRecord
        {
            get
            {
                return ResourceManager.GetString("CopyAddNewPasteRecord", resourceCulture);
            }
        }
        internal static string CopyRecord
        {
            get
            {
                return ResourceManager.GetString("CopyRecord", resourceCulture);
            }
        }
        internal static string Delete
        {
            get
            {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        internal static string DocumentManagerRequiresFID
        {
            get
            {
                return ResourceManager.GetString("DocumentManagerRequiresFID", resourceCulture);
            }
        }
        internal static string DocumentOptions
        {
            get
            {
                return ResourceManager.GetString("DocumentOptions", resourceCulture);
            }
        }
        internal static string EmptyMapConnector
        {
            get
            {
                return ResourceManager.GetString("EmptyMapConnector", resourceCulture);
            }
        }
        internal static string ErrorDialogTitel
        {
            get
            {
                return ResourceManager.GetString("ErrorDialogTitel", resourceCulture);
            }
        }
        internal static string ErrorInBoundedHighlight
        {
            get
            {
                return ResourceManager.GetString("ErrorInBoundedHighlight", resourceCulture);
            }
        }
        internal static string FileUpload
        {
            get
            {
                return ResourceManager.GetString("FileUpload", resourceCulture);
            }
        }
        internal static string FileUploadMenuItem
        {
            get
            {
                return ResourceManager.GetString("FileUploadMenuItem", resourceCulture);
            }
        }
        internal static string help_AddNamedProjection
        {
            get
            {
                return ResourceManager.GetString("help_AddNamedProjection", resourceCulture);
            }
        }
        internal static string help_AddRefRecordDialog
        {
            get
            {
                return ResourceManager.GetString("help_AddRefRecordDialog", resourceCulture);
            }
        }
        internal static string help_BasisApplicationOptions
        {
            get
            {
                return ResourceManager.GetString("help_BasisApplicationOptions", resourceCulture);
            }
        }
        internal static string help_BasisDialog
        {
            get
            {
                return ResourceManager.GetString("help_BasisDialog", resourceCulture);
            }
        }
        internal static string help_BasisDocumentOptions
        {
            get
            {
                return ResourceManager.GetString("help_BasisDocumentOptions", resourceCulture);
            }
        }
        internal static string help_ChangePasswordForm
        {
            get
            {
                return ResourceManager.GetString("help_ChangePasswordForm", resourceCulture);
            }
        }
        internal static string help_DropRefRecordDialgo
        {
            get
            {
                return ResourceManager.GetString("help_DropRefRecordDialgo", resourceCulture);
            }
        }
        internal static string help_EditDialog
        {
            get
            {
                return ResourceManager.GetString("help_EditDialog", resourceCulture);
            }
        }
        internal static string help_FilterExecute
        {
            get
            {
                return ResourceManager.GetString("help_FilterExecute", resourceCulture);
            }
        }
        internal static string help_FilterManager
        {
            get
            {
                return ResourceManager.GetString("help_FilterManager", resourceCulture);
            }
        }
        internal static string help_FilterModify
        {
            get
            {
                return ResourceManager.GetString("help_FilterModify", resourceCulture);
            }
        }
        internal static string help_MapOptionPage
        {
            get
            {
                return ResourceManager.GetString("help_MapOptionPage", resourceCulture);
            }
        }
        internal static string help_Model
        {
            get
            {
                return ResourceManager.GetString("help_Model", resourceCulture);
            }
        }
        internal static string help_ModifyRefRecordDialog
        {
            get
            {
                return ResourceManager.GetString("help_ModifyRefRecordDialog", resourceCulture);
            }
        }
        internal static string help_OptionsPagePlugIns
        {
            get
            {
                return ResourceManager.GetString("help_OptionsPagePlugIns", resourceCulture);
            }
        }
        internal static string help_ProjectionForm
        {
            get
            {
                return ResourceManager.GetString("help_ProjectionForm", resourceCulture);
            }
        }
        internal static string help_RelationForm
        {
            get
            {
                return ResourceManager.GetString("help_RelationForm", resourceCulture);
            }
        }
        internal static string help_ReportForm
        {
            get
            {
                return ResourceManager.GetString("help_ReportForm", resourceCulture);
            }
        }
        internal static string help_SqlFilterDialog
        {
            get
            {
                return ResourceManager.GetString("help_SqlFilterDialog", resourceCulture);
            }
        }
        internal static string MenuApplicationOptions
        {
            get
            {
                return ResourceManager.GetString("MenuApplicationOptions", resourceCulture);
            }
        }
        internal static string MenuEntryReportDesigner
        {
            get
            {
                return ResourceManager.GetString("MenuEntryReportDesigner", resourceCulture);
            }
        }
        internal static string MenuSqlSheet
        {
            get
            {
                return ResourceManager.GetString("MenuSqlSheet", resourceCulture);
            }
        }
        internal static string ModelApply
        {
            get
            {
                return ResourceManager.GetString("ModelApply", resourceCulture);
            }
        }
        internal static string ModelCancel
        {
            get
            {
                return ResourceManager.GetString("ModelCancel", resourceCulture);
            }
        }
        internal static string ModelHelp
        {
            get
            {
                return ResourceManager.GetString("ModelHelp", resourceCulture);
            }
        }
        internal static string ModelTable
        {
            get
            {
                return ResourceManager.GetString("ModelTable", resourceCulture);
            }
        }
        internal static string MsgDuplicateReportName
        {
            get
            {
                return ResourceManager.GetString("MsgDuplicateReportName", resourceCulture);
            }
        }
        internal static string msgFeatureNotDeleted
        {
            get
            {
                return ResourceManager.GetString("msgFeatureNotDeleted", resourceCulture);
            }
        }
        internal static string msgGiveFilterTitle
        {
            get
            {
                return ResourceManager.GetString("msgGiveFilterTitle", resourceCulture);
            }
        }
        internal static string msgOwnerOrAdminUser
        {
            get
            {
                return ResourceManager.GetString("msgOwnerOrAdminUser", resourceCulture);
            }
        }
        internal static string msgRecordAlreadyDeletedInJob
        {
            get
            {
                return ResourceManager.GetString("msgRecordAlreadyDeletedInJob", resourceCulture);
            }
        }
        internal static string msgRecordDeletedInJob
        {
            get
            {
                return ResourceManager.GetString("msgRecordDeletedInJob", resourceCulture);
            }
        }
        internal static string msgReferenceRecord1
        {
            get
            {
                return ResourceManager.GetString("msgReferenceRecord1", resourceCulture);
            }
        }
        internal static string msgReferenceRecordAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("msgReferenceRecordAlreadyExists", resourceCulture);
            }
        }
        internal static string msgReferenceRecordDropped1
        {
            get
            {
                return ResourceManager.GetString("msgReferenceRecordDropped1", resourceCulture);
            }
        }
        internal static string msgSelectedFeatureIs1
        {
            get
            {
                return ResourceManager.GetString("msgSelectedFeatureIs1", resourceCulture);
            }
        }
        internal static string MsgStringLiteralTooLong
        {
            get
            {
                return ResourceManager.GetString("MsgStringLiteralTooLong", resourceCulture);
            }
        }
        internal static string msgSyntaxCheckFailed
        {
            get
            {
                return ResourceManager.GetString("msgSyntaxCheckFailed", resourceCulture);
            }
        }
        internal static string msgSyntaxCheckOk
        {
            get
            {
                return ResourceManager.GetString("msgSyntaxCheckOk", resourceCulture);
            }
        }
        internal static string MsgUnableToUpdateReport
        {
            get
            {
                return ResourceManager.GetString("MsgUnableToUpdateReport", resourceCulture);
            }
        }
        internal static string msgYouCanNotDeleteFilter
        {
            get
            {
                return ResourceManager.GetString("msgYouCanNotDeleteFilter", resourceCulture);
            }
        }
        internal static string msgYouCanNotModifyFilter
        {
            get
            {
                return ResourceManager.GetString("msgYouCanNotModifyFilter", resourceCulture);
            }
        }
        internal static string NameAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("NameAlreadyExists", resourceCulture);
            }
        }
        internal static string NameIsTooLong
        {
            get
            {
                return ResourceManager.GetString("NameIsTooLong", resourceCulture);
            }
        }
        internal static string NodeTextApplication
        {
            get
            {
                return ResourceManager.GetString("NodeTextApplication", resourceCulture);
            }
        }
        internal static string NodeTextDialog
        {
            get
            {
                return ResourceManager.GetString("NodeTextDialog", resourceCulture);
            }
        }
        internal static string NodeTextDialogs
        {
            get
            {
                return ResourceManager.GetString("NodeTextDialogs", resourceCulture);
            }
        }
        internal static string NodeTextIndustryModel
        {
            get
            {
                return ResourceManager.GetString("NodeTextIndustryModel", resourceCulture);
            }
        }
        internal static string NodeTextPlugInAssembly
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInAssembly", resourceCulture);
            }
        }
        internal static string NodeTextPlugInClass
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInClass", resourceCulture);
            }
        }
        internal static string NodeTextPlugInCompany
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInCompany", resourceCulture);
            }
        }
        internal static string NodeTextPlugInDocumentKey
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInDocumentKey", resourceCulture);
            }
        }
        internal static string NodeTextPlugInName
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInName", resourceCulture);
            }
        }
        internal static string NodeTextPlugInNamespace
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInNamespace", resourceCulture);
            }
        }
        internal static string NodeTextPlugInPriority
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInPriority", resourceCulture);
            }
        }
        internal static string NodeTextPlugIns
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugIns", resourceCulture);
            }
        }
        internal static string NodeTextPlugInType
        {
            get
            {
                return ResourceManager.GetString("NodeTextPlugInType", resourceCulture);
            }
        }
        internal static string NodeTextTechnicalPlugInRepresentation
        {
            get
            {
                return ResourceManager.GetString("NodeTextTechnicalPlugInRepresentation", resourceCulture);
            }
        }
        internal static string NoRealFunctionForAdminPreview
        {
            get
            {
                return ResourceManager.GetString("NoRealFunctionForAdminPreview", resourceCulture);
            }
        }
        internal static string NoReportnameDefined
        {
            get
            {
                return ResourceManager.GetString("NoReportnameDefined", resourceCulture);
            }
        }
        internal static string OpenAdministrator
        {
            get
            {
                return ResourceManager.GetString("OpenAdministrator", resourceCulture);
            }
        }
        internal static string OptionPagePlugIns_Text
        {
            get
            {
                return ResourceManager.GetString("OptionPagePlugIns_Text", resourceCulture);
            }
        }
        internal static string PasswordChanged
        {
            get
            {
                return ResourceManager.GetString("PasswordChanged", resourceCulture);
            }
        }
        internal static string PasswordNotAllowed
        {
            get
            {
                return ResourceManager.GetString("PasswordNotAllowed", resourceCulture);
            }
        }
        internal static string PasswordReEnterIsWrong
        {
            get
            {
                return ResourceManager.GetString("PasswordReEnterIsWrong", resourceCulture);
            }
        }
        internal static string PasteRecord
        {
            get
            {
                return ResourceManager.GetString("PasteRecord", resourceCulture);
            }
        }
        internal static string PleaseChangeToViewMode
        {
            get
            {
                return ResourceManager.GetString("PleaseChangeToViewMode", resourceCulture);
            }
        }
        internal static string PleaseEnterNewPassword
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterNewPassword", resourceCulture);
            }
        }
        internal static string PleaseEnterUsername
        {
            get
            {
                return ResourceManager.GetString("PleaseEnterUsername", resourceCulture);
            }
        }
        internal static string PleaseReopenWorkspaceToAffectChanges
        {
            get
            {
                return ResourceManager.GetString("PleaseReopenWorkspaceToAffectChanges", resourceCulture);
            }
        }
        internal static string PleaseRestartTopobase
        {
            get
            {
                return ResourceManager.GetString("PleaseRestartTopobase", resourceCulture);
            }
        }
        internal static string ProjectectionNameCannotbeEmpty
        {
            get
            {
                return ResourceManager.GetString("ProjectectionNameCannotbeEmpty", resourceCulture);
            }
        }
        internal static string ProjectionAlreadyExists
        {
            get
            {
                return ResourceManager.GetString("ProjectionAlreadyExists", resourceCulture);
            }
        }
        internal static string PublicFilter
        {
            get
            {
                return ResourceManager.GetString("PublicFilter", resourceCulture);
            }
        }
        internal static string qDeleteAllBookmarkedRecords
        {
            get
            {
                return ResourceManager.GetString("qDeleteAllBookmarkedRecords", resourceCulture);
            }
        }
        internal static string qDeleteAllFilteredRecords
        {
            get
            {
                return ResourceManager.GetString("qDeleteAllFilteredRecords", resourceCulture);
            }
        }
        internal static string qDeleteCurrentRecord
        {
            get
            {
                return ResourceManager.GetString("qDeleteCurrentRecord", resourceCulture);
            }
        }
        internal static string Report
        {
            get
            {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        internal static string ReportDesigner
        {
            get
            {
                return ResourceManager.GetString("ReportDesigner", resourceCulture);
            }
        }
        internal static string ReportDoesNotExists
        {
            get
            {
                return ResourceManager.GetString("ReportDoesNotExists", resourceCulture);
            }
        }
        internal static string ReportFormatDefault
        {
            get
            {
                return ResourceManager.GetString("ReportFormatDefault", resourceCulture);
            }
        }
        internal static string ReportFormatPDF
        {
            get
            {
                return ResourceManager.GetString("ReportFormatPDF", resourceCulture);
            }
        }
        internal static string ReportFormatText
        {
            get
            {
                return ResourceManager.GetString("ReportFormatText", resourceCulture);
            }
        }
        internal static string ReportNameCannotBeNull
        {
            get
            {
                return ResourceManager.GetString("ReportNameCannotBeNull", resourceCulture);
            }
        }
        internal static string ReportTextIndustryModel
        {
            get
            {
                return ResourceManager.GetString("ReportTextIndustryModel", resourceCulture);
            }
        }
        internal static string sAdd
        {
            get
            {
                return ResourceManager.GetString("sAdd", resourceCulture);
            }
        }
        internal static string sAllFilteredRecords
        {
            get
            {
                return ResourceManager.GetString("sAllFilteredRecords", resourceCulture);
            }
        }
        internal static string sAutoHighlight
        {
            get
            {
                return ResourceManager.GetString("sAutoHighlight", resourceCulture);
            }
        }
        internal static string sAutoZoom
        {
            get
            {
                return ResourceManager.GetString("sAutoZoom", resourceCulture);
            }
        }
        internal static string sBookmarkedRecords
        {
            get
            {
                return ResourceManager.GetString("sBookmarkedRecords", resourceCulture);
            }
        }
        internal static string sCommon
        {
            get
            {
                return ResourceManager.GetString("sCommon", resourceCulture);
            }
        }
        internal static string sCopyPaste
        {
            get
            {
                return ResourceManager.GetString("sCopyPaste", resourceCulture);
            }
        }
        internal static string sDefaultMode
        {
            get
            {
                return ResourceManager.GetString("sDefaultMode", resourceCulture);
            }
        }
        internal static string sDeleteRecord
        {
            get
            {
                return ResourceManager.GetString("sDeleteRecord", resourceCulture);
            }
        }
        internal static string sDisplayDeleted
        {
            get
            {
                return ResourceManager.GetString("sDisplayDeleted", resourceCulture);
            }
        }
        internal static string sDocumentManager
        {
            get
            {
                return ResourceManager.GetString("sDocumentManager", resourceCulture);
            }
        }
        internal static string sDrop
        {
            get
            {
                return ResourceManager.GetString("sDrop", resourceCulture);
            }
        }
        internal static string sEdit
        {
            get
            {
                return ResourceManager.GetString("sEdit", resourceCulture);
            }
        }
        internal static string sEditRecord
        {
            get
            {
                return ResourceManager.GetString("sEditRecord", resourceCulture);
            }
        }
        internal static string sExecuteFilter
        {
            get
            {
                return ResourceManager.GetString("sExecuteFilter", resourceCulture);
            }
        }
        internal static string sExport
        {
            get
            {
                return ResourceManager.GetString("sExport", resourceCulture);
            }
        }
        internal static string sFilter
        {
            get
            {
                return ResourceManager.GetString("sFilter", resourceCulture);
            }
        }
        internal static string sFilterBookmarked
        {
            get
            {
                return ResourceManager.GetString("sFilterBookmarked", resourceCulture);
            }
        }
        internal static string sFilterManager
        {
            get
            {
                return ResourceManager.GetString("sFilterManager", resourceCulture);
            }
        }
        internal static string sGlobalUpdate
        {
            get
            {
                return ResourceManager.GetString("sGlobalUpdate", resourceCulture);
            }
        }
        internal static string sHelp
        {
            get
            {
                return ResourceManager.GetString("sHelp", resourceCulture);
            }
        }
        internal static string sHighlightRelated
        {
            get
            {
                return ResourceManager.GetString("sHighlightRelated", resourceCulture);
            }
        }
        internal static string sImport
        {
            get
            {
                return ResourceManager.GetString("sImport", resourceCulture);
            }
        }
        internal static string sMap
        {
            get
            {
                return ResourceManager.GetString("sMap", resourceCulture);
            }
        }
        internal static string sModify
        {
            get
            {
                return ResourceManager.GetString("sModify", resourceCulture);
            }
        }
        internal static string sMoveToFirstRecord
        {
            get
            {
                return ResourceManager.GetString("sMoveToFirstRecord", resourceCulture);
            }
        }
        internal static string sMoveToLastRecord
        {
            get
            {
                return ResourceManager.GetString("sMoveToLastRecord", resourceCulture);
            }
        }
        internal static string sMoveToNextRecord
        {
            get
            {
                return ResourceManager.GetString("sMoveToNextRecord", resourceCulture);
            }
        }
        internal static string sMoveToPreviousRecord
        {
            get
            {
                return ResourceManager.GetString("sMoveToPreviousRecord", resourceCulture);
            }
        }
        internal static string sNew
        {
            get
            {
                return ResourceManager.GetString("sNew", resourceCulture);
            }
        }
        internal static string sNewRecord
        {
            get
            {
                return ResourceManager.GetString("sNewRecord", resourceCulture);
            }
        }
        internal static string sNewTitle
        {
            get
            {
                return ResourceManager.GetString("sNewTitle", resourceCulture);
            }
        }
        internal static string sOptions
        {
            get
            {
                return ResourceManager.GetString("sOptions", resourceCulture);
            }
        }
        internal static string sPrint
        {
            get
            {
                return ResourceManager.GetString("sPrint", resourceCulture);
            }
        }
        internal static string sProjection
        {
            get
            {
                return ResourceManager.GetString("sProjection", resourceCulture);
            }
        }
        internal static string sReferenceRecords
        {
            get
            {
                return ResourceManager.GetString("sReferenceRecords", resourceCulture);
            }
        }
        internal static string sRefresh
        {
            get
            {
                return ResourceManager.GetString("sRefresh", resourceCulture);
            }
        }
        internal static string sRemoveFilter
        {
            get
            {
                return ResourceManager.GetString("sRemoveFilter", resourceCulture);
            }
        }
        internal static string sSpecial
        {
            get
            {
                return ResourceManager.GetString("sSpecial", resourceCulture);
            }
        }
        internal static string sSQLFilter
        {
            get
            {
                return ResourceManager.GetString("sSQLFilter", resourceCulture);
            }
        }
        internal static string sStartMode
        {
            get
            {
                return ResourceManager.GetString("sStartMode", resourceCulture);
            }
        }
        internal static string sTabs
        {
            get
            {
                return ResourceManager.GetString("sTabs", resourceCulture);
            }
        }
        internal static string StartModeChanged
        {
            get
            {
                return ResourceManager.GetString("StartModeChanged", resourceCulture);
            }
        }
        internal static string sUnDeleteFeature
        {
            get
            {
                return ResourceManager.GetString("sUnDeleteFeature", resourceCulture);
            }
        }
        internal static string sView
        {
            get
            {
                return ResourceManager.GetString("sView", resourceCulture);
            }
        }
        internal static string sViewEmpty
        {
            get
            {
                return ResourceManager.GetString("sViewEmpty", resourceCulture);
            }
        }
        internal static string TitleIsTooLong
        {
            get
            {
                return ResourceManager.GetString("TitleIsTooLong", resourceCulture);
            }
        }
        internal static string Tools
        {
            get
            {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }
        internal static string YouCanOnlyChangeYourOwnPassword
        {
            get
            {
                return ResourceManager.GetString("YouCanOnlyChangeYourOwnPassword", resourceCulture);
            }
        }
    }
}
