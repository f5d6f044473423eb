/*
 * Adds a progress dialog's parent handle, caption and help context to the acquire settings, and
 * replaces the default pre- and post-acquire behavior with dialogs and prompts. Before the
 * acquire, files with definite restrictions are collected into one restrictions dialog, and only a
 * Yes answer lets the acquire go on. Before each file, the reported issues are narrowed to those
 * worth asking about; a lock makes one thread at a time ask about them, and all prompts share one
 * sync context. After the acquire, per-file exceptions and failed reference updates are listed in
 * an error dialog. Any helper that shows UI first checks whether it must run on the main thread,
 * and if so calls itself again through the main thread dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    public class ProgressAcquireFilesSettings : AcquireFilesSettings
    {
        #region Constructor

        public ProgressAcquireFilesSettings(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn,
            IntPtr parent,
            string caption,
            bool updateFileReferences = true)
            : base(vltConn, updateFileReferences)
        {
            // The handle is kept here so the progress UI can use it as its owner window.
            Parent = parent;
            Caption = caption;
            // Local path changes are allowed by default; callers can turn them off afterwards.
            AllowLocalPathChanges = true;
        }

        /// <summary>
        /// Guards the per-file prompt section in `DefaultPreFileAcquireBehavior`, so that only one
        /// file at a time runs its prompts.
        /// </summary>
        readonly object m_promptLockObj = new object();
        /// <summary>
        /// This one context is passed to every prompt that these settings show, so it is shared
        /// across all files of an acquire.
        /// </summary>
        PromptSyncContext m_promptSync = new PromptSyncContext();

        #endregion Constructor

        #region Properties

        public IntPtr Parent { get; private set; }

        public string Caption { get; internal set; }

        public string PersistenceKey { get; set; }

        public bool AllowLocalPathChanges { get; set; }

        public object HelpContext { get; set; }
        #endregion

        #region Events

        protected override void DefaultPreAcquireBehavior(
            AcquireFilesSettings.AcquireFileExtensibilityOptions.PreAcquireEventArgs e)
        {
            // Stays true when no restrictions are found, and the acquire is then not aborted.
            bool showPrompt = true;
            // Becomes true when at least one file operation has no definite restriction, so the
            // dialog can offer to continue with the remaining files.
            bool allowContinue = false;

            var restrictions = e.Restrictions;
            ShowRestrictionsSettings restrictionSettings = new ShowRestrictionsSettings(
                Resource.DownloadRestrictionsCaption,
                ShowRestrictionsSettings.IconType.Info);

            // Each element groups the restrictions of one file operation.
            foreach (var fileOp in restrictions)
            {
                // Restrictions whose code is Undetermined are ignored; a file that has only such
                // restrictions counts as unrestricted.
                var fileRestrictions = fileOp.Where(fr => fr.Code != FileAcquisitionRestriction.RestrictionCode.Undetermined);
                if (!fileRestrictions.Any())
                {
                    allowContinue = true;
                    continue;
                }

                foreach (var restriction in fileRestrictions)
                {
                    restrictionSettings.AddRestriction(restriction);
                }
            }

            if (restrictionSettings.Restrictions.Any())
            {
                restrictionSettings.SetDescription(Resource.DownloadRestrictionsSingleFileMessage, Resource.DownloadRestrictionsMultiFileMessage);

                // For example, with two files of which only one is restricted, the dialog asks
                // whether to continue, and a Yes answer lets the acquire proceed.
                if (allowContinue)
                {
                    restrictionSettings.AllowContinuation(Resource.DownloadRestrictionsContinueQuestion, false);
                }

                // The helper returns true only when the dialog result is Yes; any other result
                // aborts the acquire below.
                showPrompt = DefaultPreAcquireBehavior_ShowRestrictions(restrictionSettings);
            }

            if (!showPrompt)
            {
                e.AbortAcquire = true;
            }
        }

        protected override void DefaultPostAcquireBehavior(
            AcquireFilesSettings.AcquireFileExtensibilityOptions.PostAcquireEventArgs e)
        {
            // Every file result ends up as at most one row in the error dialog.
            AcquireFilesResults results = e.Results;
            ShowRestrictionsSettings restrictionSettings = new ShowRestrictionsSettings(
                Resource.AcquireFilesErrorsCaption,
                ShowRestrictionsSettings.IconType.Info);

            restrictionSettings.ShowDetailsArea = true;
            restrictionSettings.RestrictedObjectNameColumnCaption = Resource.FileNameColumnHeading;
            restrictionSettings.RestrictionColumnCaption = Resource.ErrorColumnHeading;
            restrictionSettings.GridLabel = Resource.ReasonForErrorLabel;

            bool hasFileAcquisitionErrors = false;
            bool hasFileReferenceErrors = false;
            foreach (var result in results.FileResults)
            {
                // All messages for one file are gathered here and joined into a single row.
                List<string> errors = new List<string>();

                // Check for exceptions first.
                if (result.Exception != null)
                {
                    // A result-level exception takes precedence; the file's reference updates are
                    // then not inspected.
                    errors.Add(Autodesk.DataManagement.Client.Framework.Library.ExceptionParser.GetMessage(result.Exception));
                    hasFileAcquisitionErrors = true;
                }

                // If we didn't have a result-level exception, check for FileReferenceUpdate errors.
                else
                {
                    foreach (var fru in result.FileReferenceUpdates)
                    {
                        // Collect error states 
                        if (fru.Status == Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FileReferenceUpdateStatus.UpdateStatus.Error)
                        {
                            errors.Add(fru.ResultDescription);
                            hasFileReferenceErrors = true;
                        }
                        else if (fru.Status == Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FileReferenceUpdateStatus.UpdateStatus.NotProcessed)
                        {
                            // A not-processed update with no description of its own gets a generic
                            // message, so the row is never blank.
                            string errorMessage = string.IsNullOrEmpty(fru.ResultDescription) ? Resource.FileReferenceNotProcessedError : fru.ResultDescription; 
                            errors.Add(errorMessage);
                            hasFileReferenceErrors = true;
                        }
                    }
                }

                if (errors.Count > 0)
                {
                    // The row is named by the file's entity name, and its messages are separated
                    // by blank lines.
                    restrictionSettings.AddRestriction(new Framework.Currency.Restriction(result.File.EntityName, string.Join("\r\n\r\n", errors.ToArray()), false));
                }
            }

            if (restrictionSettings.Restrictions.Count() > 0)
            {
                // Set up the restriction description
                if (hasFileAcquisitionErrors && hasFileReferenceErrors)
                {
                    // The description depends on which kinds of errors occurred: both kinds,
                    // reference errors only, or otherwise file errors only.
                    restrictionSettings.SetDescription(Resource.AcquireFilesFileAndFileReferenceErrorLabel, null);
                }
                else if (hasFileReferenceErrors)
                {
                    restrictionSettings.SetDescription(Resource.AcquireFilesFixReferenceErrorLabel, null);
                }
                else
                {
                    restrictionSettings.SetDescription(Resource.AcquireFilesFileErrorLabel, null);
                }
                DefaultPostAcquireBehavior_ShowRestrictions(restrictionSettings);
            }
        }

        private void DefaultPostAcquireBehavior_ShowRestrictions(ShowRestrictionsSettings restrictionSettings)
        {
            // When called off the main thread, the method runs itself again on the main thread
            // through the dispatcher; the flag is then false, so that second call shows the dialog
            // directly.
            if (Framework.Library.MainThreadDispatcherInvokeRequired)
            {
                // We explicitly call MainThreadDispatcher.Invoke instead of using dispatch, otherwise we will possibly
                // hang when displaying the dialog.
                System.Windows.Forms.MethodInvoker del = delegate
                {
                    DefaultPostAcquireBehavior_ShowRestrictions(restrictionSettings);
                };
                Framework.Library.MainThreadDispatcher.Invoke(del);
                return;
            }
            Autodesk.DataManagement.Client.Framework.Forms.Library.ShowRestrictions(restrictionSettings);
        }

        private bool DefaultPreAcquireBehavior_ShowRestrictions(ShowRestrictionsSettings restrictionSettings)
        {
            // This uses the same main-thread redirection as the post-acquire helper, and the boxed
            // bool returned by `Invoke` is unboxed to give the dialog outcome.
            if (Framework.Library.MainThreadDispatcherInvokeRequired)
            {
                // We explicitly call MainThreadDispatcher.Invoke instead of using dispatch, otherwise we will possibly
                // hang when displaying the dialog.
                Func<bool> del = delegate
                {
                    return DefaultPreAcquireBehavior_ShowRestrictions(restrictionSettings);
                };
                return (bool)Framework.Library.MainThreadDispatcher.Invoke(del);
            }
            // Only a Yes result counts as permission to continue.
            return Autodesk.DataManagement.Client.Framework.Forms.Library.ShowRestrictions(restrictionSettings) == System.Windows.Forms.DialogResult.Yes;
        }

        protected override void DefaultPreFileAcquireBehavior(
            AcquireFilesSettings.AcquireFileExtensibilityOptions.PreFileAcquireEventArgs e)
        {
            AcquireFilesSettings.FileAcquisitionInfo issues = e.FileAcquisitionInfo;
            // With no issues reported, `PreFileAcquisitionResult` is left as it is.
            if (issues == AcquireFilesSettings.FileAcquisitionInfo.None)
                return;

            AcquireFilesSettings.FileAcquisitionInfo queryIssues =
                DefaultPreFileAcquireBehavior_GetFileAcuisitionOptionsToQueryUserAbout(e.FileOp, issues);

            // If none of the issues call for a prompt, the result is also left unchanged.
            if (queryIssues == AcquireFilesSettings.FileAcquisitionInfo.None)
                return;

            // The lock makes prompts for different files run one after another, so a thread cannot
            // start asking about a file while another thread is still prompting.
            lock (m_promptLockObj)
            {
                // The file's entity name fills the placeholder in the prompts that take arguments.
                object[] promptArgs = new object[] { e.FileOp.File.EntityName };
                e.PreFileAcquisitionResult =
                    DefaultPreFileAcquireBehavior_GetResultForProblem(queryIssues, promptArgs);
            }
        }

        /// <summary>
        /// Filters the reported issues down to those worth a prompt; returns None when none
        /// remain.
        /// </summary>
        private AcquireFilesSettings.FileAcquisitionInfo DefaultPreFileAcquireBehavior_GetFileAcuisitionOptionsToQueryUserAbout(Autodesk.DataManagement.Client.Framework.Vault.Currency.IFileAcquisitionOperation fileOp, AcquireFilesSettings.FileAcquisitionInfo info)
        {
            AcquireFilesSettings.FileAcquisitionInfo queryIssues = AcquireFilesSettings.FileAcquisitionInfo.None;

            // A download conflict, or a missing local file with no local edits, needs no prompt,
            // so None is returned at once.
            if ((info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.DownloadConflict))
                    || ((info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.NoLocalFile))
                        && (!info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileOnDiskContainsEdits))))
            {
                // No reason to continue checking - we couldn't check out the file or the path is invalid.
                return queryIssues;
            }

            // A remote-site sync prompt is added only when the resolution setting says Prompt.
            if ((info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileNeedsSyncWithRemoteSite))
                && (base.OptionsResolution.SyncWithRemoteSiteSetting == AcquireFilesSettings.SyncWithRemoteSite.Prompt))
            {
                queryIssues |= FileAcquisitionInfo.FileNeedsSyncWithRemoteSite; // always prompt the user
            }
            // With ForceOverwriteAll set, neither the local-edits prompt nor the checked-out
            // prompt is added.
            bool overwriteFiles = base.OptionsResolution.OverwriteOption == AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll;

            if ((info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileOnDiskContainsEdits))
                && !overwriteFiles)
            {
                queryIssues |= AcquireFilesSettings.FileAcquisitionInfo.FileOnDiskContainsEdits;
            }

            if ((info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileCheckedOutToCurrentUserInSameLocation))
                && !overwriteFiles)
            {
                // The checked-out prompt is only added when a file actually exists at the
                // operation's local path.
                if (new System.IO.FileInfo(fileOp.LocalPath.FullPath).Exists)
                {
                    queryIssues |= AcquireFilesSettings.FileAcquisitionInfo.FileCheckedOutToCurrentUserInSameLocation;
                }
            }
            return queryIssues;
        }

        private AcquireFilesSettings.PreFileAcquisitionResult DefaultPreFileAcquireBehavior_GetResultForProblem(AcquireFilesSettings.FileAcquisitionInfo info, object[] promptArgs)
        {
            // When called off the main thread, the method runs itself again on the main thread and
            // unboxes the result returned by `Invoke`.
            if (Framework.Library.MainThreadDispatcherInvokeRequired)
            {
                // We explicitly call MainThreadDispatcher.Invoke instead of using dispatch, otherwise we will possibly
                // hang when displaying the prompt.
                Func<AcquireFilesSettings.PreFileAcquisitionResult> del = delegate
                {
                    return DefaultPreFileAcquireBehavior_GetResultForProblem(info, promptArgs);
                };
                return (AcquireFilesSettings.PreFileAcquisitionResult)Framework.Library.MainThreadDispatcher.Invoke(del);
            }

            // Step through each possible issue and prompt the user as appropriate
            AcquireFilesSettings.PreFileAcquisitionResult result = AcquireFilesSettings.PreFileAcquisitionResult.OK;
            // Issues are asked about in a fixed order: checked out in the same location, then
            // remote-site sync, then local edits. The first answer that is not OK ends the
            // sequence. For example, if the issues are checked out and local edits and the user
            // answers Yes to the first prompt, Overwrite is returned and the edits prompt is never
            // shown.
            if (info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileCheckedOutToCurrentUserInSameLocation))
            {
                result = DefaultPreFileAcquireBehavior_GetResultForProblem_Prompt(Currency.Prompts.DownloadConfirmReplaceCheckedOut,
                    promptArgs);
                // OK or None yields OK, which lets the next issue be prompted.
                if (result != AcquireFilesSettings.PreFileAcquisitionResult.OK)
                    return result;
            }

            if (info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileNeedsSyncWithRemoteSite))
            {
                // The sync prompt takes no file name arguments.
                result = DefaultPreFileAcquireBehavior_GetResultForProblem_Prompt(Currency.Prompts.SyncWithRemoteSite,
                    null);
                if (result != AcquireFilesSettings.PreFileAcquisitionResult.OK)
                    return result;
            }

            if (info.HasFlag(AcquireFilesSettings.FileAcquisitionInfo.FileOnDiskContainsEdits))
            {
                // The answer to the last prompt is returned as it is, whatever it is.
                result = DefaultPreFileAcquireBehavior_GetResultForProblem_Prompt(
                    Currency.Prompts.DownloadConfirmReplaceLocalEdits, promptArgs);
            }

            return result;
        }

        /// <summary>
        /// Maps the answer: No or Cancel gives Abort, Yes gives Overwrite, OK or None gives OK;
        /// any other answer throws.
        /// </summary>
        private AcquireFilesSettings.PreFileAcquisitionResult DefaultPreFileAcquireBehavior_GetResultForProblem_Prompt(PromptDefinition prompt, object[] args)
        {
            // Every prompt passes the same shared `m_promptSync` instance.
            PromptAnswer answer = Framework.Forms.Library.GetAnswer(
                prompt,
                args,
                m_promptSync,
                null);

            if ((answer == PromptAnswer.No) || (answer == PromptAnswer.Cancel))
            {
                return AcquireFilesSettings.PreFileAcquisitionResult.Abort;
            }
            else if (answer == PromptAnswer.Yes)
            {
                return AcquireFilesSettings.PreFileAcquisitionResult.Overwrite;
            }
            else if ((answer == PromptAnswer.Ok) || (answer == PromptAnswer.None))
            {
                return AcquireFilesSettings.PreFileAcquisitionResult.OK;
            }
            else
            {
                throw new InvalidOperationException("Unexpected prompt answer");
            }
        }


        /// <summary>
        /// Overriding with an empty body replaces the base class's per-file post-acquire behavior
        /// with nothing.
        /// </summary>
        protected override void DefaultPostFileAcquireBehavior(AcquireFilesSettings.AcquireFileExtensibilityOptions.PostFileAcquireEventArgs e)
        {
            // nothing by default
        }
        #endregion Events
    }
}
