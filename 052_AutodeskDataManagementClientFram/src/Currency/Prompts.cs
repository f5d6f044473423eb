using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Prompt keys to be used with the service API.
    /// </summary>
    public static class Prompts
    {
        /// <summary>
        /// Creates each prompt definition and registers it with the prompt service. The properties
        /// stay null until this runs, so it must be called before any caller passes them to the
        /// service.
        /// </summary>
        internal static void Initialize()
        {
            DownloadConfirmReplaceCheckedOut = new PromptDefinition("DownloadConfirmReplaceCheckedOut", Resource.PromptTextDownloadConfirmReplaceCheckedOut,Resource.PromptContextGetCheckout,  PromptStyle.Confirmation, PromptAnswer.Yes, Resource.PromptTitleConfirmFileReplace, PromptAnswer.None);
            PromptService.RegisterPrompt(DownloadConfirmReplaceCheckedOut);

            // The last argument is the answer preset for the prompt, NoToAll here, which differs
            // from the Ok answer shown as the default button.
            SyncWithRemoteSite = new PromptDefinition(
                "SyncWithRemoteSite", 
                Resource.PromptTextSyncWithRemoteSite, 
                Resource.PromptContextReplication, 
                PromptStyle.Information, 
                PromptAnswer.Ok,
                Resource.PromptTitleReplication,
                PromptAnswer.NoToAll);

            // Cancel gets two restrictions, disabling the parent and hiding the prompt
            // immediately. Both are added before registration so the service sees the complete
            // definition.
            SyncWithRemoteSite.AddRestriction(new PromptRestriction(PromptAnswer.Cancel,PromptInstruction.DisableParent));            
            SyncWithRemoteSite.AddRestriction(new PromptRestriction(PromptAnswer.Cancel, PromptInstruction.HideImmediate));
            PromptService.RegisterPrompt(SyncWithRemoteSite);

            // This prompt and DownloadForceOverwrite pass a null title, unlike the confirmation
            // prompts that use the file-replace title.
            GetRootFolderWarning = new PromptDefinition("GetRootFolderWarning", Resource.PromptTextGetRootFolderWarning, Resource.PromptContextGetCheckout, PromptStyle.Warning, PromptAnswer.Yes, null, PromptAnswer.No);
            PromptService.RegisterPrompt(GetRootFolderWarning);

            // The registered key is "DownloadForceOverwriteWarning", which differs from the
            // property name. Lookups by key must use the string, not the property name.
            DownloadForceOverwrite = new PromptDefinition("DownloadForceOverwriteWarning", Resource.PromptTextDownloadForceOverwriteWarning,Resource.PromptContextGetCheckout, PromptStyle.Warning, PromptAnswer.Yes, null, PromptAnswer.No);
            PromptService.RegisterPrompt(DownloadForceOverwrite);

            // This prompt uses Ok as its default answer and No as its preset, while
            // DownloadConfirmReplaceCheckedOut uses Yes and None.
            DownloadConfirmReplaceLocalEdits = new PromptDefinition("DownloadConfirmReplaceLocalEdits", Resource.PromptTextDownloadConfirmReplaceLocalEdits, Resource.PromptContextGetCheckout, PromptStyle.Confirmation, PromptAnswer.Ok, Resource.PromptTitleConfirmFileReplace, PromptAnswer.No);
            PromptService.RegisterPrompt(DownloadConfirmReplaceLocalEdits);
        }

        /// <summary>
        /// Prompt to get permission to overwrite checked out files.
        /// </summary>
        public static PromptDefinition DownloadConfirmReplaceCheckedOut
        {
            get;
            private set;
        }

        /// <summary>
        /// Prompt for synchronization with remote sites.
        /// </summary>
        public static PromptDefinition SyncWithRemoteSite
        {
            get;
            private set;
        }

        /// <summary>
        /// Prompt to get permission to set root folder if content already available in the
        /// current root folder.
        /// </summary>
        public static PromptDefinition GetRootFolderWarning
        {
            get;
            private set;
        }

        /// <summary>
        /// Prompt to get permission to force overwrite during download if files already exist
        /// in the destination folder.
        /// </summary>
        public static PromptDefinition DownloadForceOverwrite
        {
            get;
            private set;
        }

        /// <summary>
        /// Prompt to get permission to force overwrite of files with local edits if already present
        /// in the download folder.
        /// </summary>
        public static PromptDefinition DownloadConfirmReplaceLocalEdits
        {
            get;
            private set;
        }
    }
}
