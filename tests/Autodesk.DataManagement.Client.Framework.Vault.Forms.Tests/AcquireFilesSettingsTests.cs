/*
 * Tests the default pre-acquire decision of the interactive download settings by calling it
 * directly for a single file. The static constructor points the application folder at a new temp
 * folder and sets up the prompts once. Each test constructor then makes the current thread the
 * main thread. Answer fixes a prompt's reply and marks it never to be shown, so the decision reads
 * that reply without opening a dialog. Each case feeds a set of acquisition flags through the
 * Settings subclass and checks the resulting action.
 */
using System;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;
using Info = Autodesk.DataManagement.Client.Framework.Vault.Settings.AcquireFilesSettings.FileAcquisitionInfo;
using Result = Autodesk.DataManagement.Client.Framework.Vault.Settings.AcquireFilesSettings.PreFileAcquisitionResult;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The interactive download settings' per-file rules: which issues are asked about, and what an answer does.</summary>
    public class AcquireFilesSettingsTests
    {
        static AcquireFilesSettingsTests()
        {
            // A GUID-named folder under temp gives each run its own application folder; the
            // trailing separator marks it as a folder path.
            string folder = Path.Combine(Path.GetTempPath(), "adms-acquire-tests-" + Guid.NewGuid().ToString("N"));
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
            // Prompts are initialised only if this has not happened yet, so the set-up runs at
            // most once per process.
            if (Prompts.DownloadConfirmReplaceLocalEdits == null)
            {
                Prompts.Initialize();
            }
        }

        /// <summary>As a program touches Library on its UI thread first, the thread this test runs on is the main thread.</summary>
        public AcquireFilesSettingsTests()
        {
            // Dispatcher.CurrentDispatcher returns, or creates, the dispatcher of the calling
            // thread.
            Framework.Library.MainThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// The subclass exposes the protected default behaviour; the base gets no parent, a zero
        /// handle, the title "Get" and false.
        /// </summary>
        sealed class Settings : InteractiveAcquireFileSettings
        {
            public Settings() : base(null, IntPtr.Zero, "Get", false) { }

            public Result PreFile(Info info)
            {
                // The event args carry the stub operation and the flags, and the default behaviour
                // writes its decision back into them.
                var e = new AcquireFileExtensibilityOptions.PreFileAcquireEventArgs(new FileOp(), info, null, null);
                DefaultPreFileAcquireBehavior(e);
                return e.PreFileAcquisitionResult;
            }
        }

        /// <summary>
        /// A stub operation for a file named a.ipt at a new random temp path, in scope and set to
        /// download.
        /// </summary>
        sealed class FileOp : IFileAcquisitionOperation
        {
            public FileIteration File { get; } = new FileIteration(null, new Autodesk.Connectivity.WebServices.File { Name = "a.ipt" });
            public FilePathAbsolute LocalPath { get; } = new FilePathAbsolute(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ipt"));
            public bool FileOutOfScope => false;
            public AcquireFilesSettings.AcquisitionOption AcquisitionOption => AcquireFilesSettings.AcquisitionOption.Download;
        }

        static void Answer(PromptDefinition prompt, PromptAnswer answer)
        {
            // With PromptNever, the prompt service hands back the given answer without showing the
            // prompt.
            FormsLibrary.PromptService.SetConfiguration(prompt, new PromptConfiguration(answer, PromptInstruction.PromptNever));
        }

        [Fact]
        public void LocalEdits_AreReplacedOnYesAndAbortTheDownloadOnNo()
        {
            var settings = new Settings();

            Answer(Prompts.DownloadConfirmReplaceLocalEdits, PromptAnswer.Yes);
            // Yes to replacing local edits yields Overwrite; No yields Abort.
            Assert.Equal(Result.Overwrite, settings.PreFile(Info.FileOnDiskContainsEdits));

            Answer(Prompts.DownloadConfirmReplaceLocalEdits, PromptAnswer.No);
            Assert.Equal(Result.Abort, settings.PreFile(Info.FileOnDiskContainsEdits));
        }

        [Fact]
        public void NothingIsAskedWhenOverwritingOrWhenTheFileCantBeAcquired()
        {
            var settings = new Settings();
            Answer(Prompts.DownloadConfirmReplaceLocalEdits, PromptAnswer.No);

            Assert.Equal(Result.OK, settings.PreFile(Info.None));
            // With DownloadConflict also set, the edits are not asked about, so the No answer is
            // never read.
            Assert.Equal(Result.OK, settings.PreFile(Info.DownloadConflict | Info.FileOnDiskContainsEdits));
            // a checked-out file with no local copy leaves nothing to replace
            Assert.Equal(Result.OK, settings.PreFile(Info.FileCheckedOutToCurrentUserInSameLocation));

            // ForceOverwriteAll skips the question even for a file with local edits.
            settings.OptionsResolution.OverwriteOption = AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll;
            Assert.Equal(Result.OK, settings.PreFile(Info.FileOnDiskContainsEdits));
        }
    }
}
