/*
 * Checks the vault prompt registrations in the forms library's prompt service and the guard of the
 * upgrade exception handler. Prompts are registered in a shared service, so the first test
 * initializes them only once and then inspects the registered ids, escape answers and the
 * restrictions tied to Cancel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The library's prompts and the upgrade handler's guard.</summary>
    public class PromptAndErrorTests
    {
        [Fact]
        public void Initialize_RegistersTheVaultPromptsWithTheirRestrictionsAndKeys()
        {
            // Initialize runs only while DownloadConfirmReplaceLocalEdits is still null, because a
            // second registration under a taken id throws, as the end of this test shows.
            if (Prompts.DownloadConfirmReplaceLocalEdits == null) Prompts.Initialize();

            var ids = FormsLibrary.PromptService.GetPromptDefinitions().Select(p => p.PromptId).ToList();
            Assert.Contains("DownloadConfirmReplaceCheckedOut", ids);
            Assert.Contains("SyncWithRemoteSite", ids);
            Assert.Contains("GetRootFolderWarning", ids);
            Assert.Contains("DownloadForceOverwriteWarning", ids);
            Assert.Contains("DownloadConfirmReplaceLocalEdits", ids);

            Assert.Equal(PromptAnswer.NoToAll, Prompts.SyncWithRemoteSite.EscapeAnswer);
            // Only the restrictions attached to the Cancel answer are compared, in order:
            // disabling the parent, then hiding immediately.
            Assert.Equal(new[] { PromptInstruction.DisableParent, PromptInstruction.HideImmediate },
                Prompts.SyncWithRemoteSite.Restrictions.Where(r => r.Answer == PromptAnswer.Cancel).Select(r => r.Instruction).ToArray());
            Assert.Equal(PromptAnswer.None, Prompts.DownloadConfirmReplaceCheckedOut.EscapeAnswer);

            // a second registration under a taken id is refused
            Assert.ThrowsAny<Exception>(() => FormsLibrary.PromptService.RegisterPrompt(
                new PromptDefinition("SyncWithRemoteSite", "text", "command", PromptStyle.YesNo, PromptAnswer.Yes)));
        }

        [Fact]
        public void UpgradeHandler_LeavesExceptionsWithoutServerAndVaultToOthers()
        {
            var handler = new UpgradeExceptionHandler();
            var ex = new InvalidOperationException("upgrade");
            ex.Data["ServerName"] = "localhost";
            DialogResult result = DialogResult.None;

            // Only ServerName is set, with no vault name, so the handler returns false and writes
            // nothing to result.
            Assert.False(handler.HandleException(ex, ref result));
            Assert.Equal(DialogResult.None, result);
        }
    }
}
