/*
 * Checks the download-side providers. A revision download lists one entry per given file. Its
 * options survive Serialize and Deserialize, and text saved by a plain download provider leaves
 * them unchanged. A second test shows that the older-version and update-properties questions are
 * answered from stored configurations set never to prompt.
 */
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.Workflow;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

public class DownloadTests
{
    /// <summary>
    /// FullName returns Name, so each file is known only by its bare name.
    /// </summary>
    class LocalFile : IFile { public string Name { get; set; } public string FullName => Name; }

    [Fact]
    public void RevisionDownloadListsEachFileAndKeepsSavedOptionsOut()
    {
        var files = new IFile[] { new LocalFile { Name = "a.dwg" }, new LocalFile { Name = "b.dwg" } };
        // DefaultAction is set to CheckOut so the round trip below has a non-default value to
        // carry.
        var provider = new GetRevisionDataProvider(files) { Options = new DownloadOptions { DefaultAction = Operations.CheckOut } };
        // The entries keep the order of the input array: a.dwg, then b.dwg.
        Assert.Equal(files, provider.Files.Select(s => s.File));

        string saved = provider.Serialize();
        var restored = new GetRevisionDataProvider(files);
        // A new provider over the same files takes the saved options back.
        restored.Deserialize(saved);
        Assert.Equal(Operations.CheckOut, restored.Options.DefaultAction);

        // Feeding in a plain download provider's saved options does not overwrite the CheckOut
        // action already restored.
        restored.Deserialize(new DownloadDataProvider { Options = new DownloadOptions() }.Serialize());
        Assert.Equal(Operations.CheckOut, restored.Options.DefaultAction);
    }

    [Fact]
    public void OverwriteQuestionsFollowTheUsersStoredAnswers()
    {
        // The prompts must be registered before their configurations are set. The finally block
        // unregisters them so the registration does not outlive this test.
        OpenDataProvider.RegisterIVPrompts();
        CheckOutDataProvider.RegisterIVPrompts();
        try
        {
            FormsLibrary.PromptService.SetConfiguration(OpenDataProvider.GetOlderVersionPrompt, new PromptConfiguration(PromptAnswer.No, PromptInstruction.PromptNever), false);
            FormsLibrary.PromptService.SetConfiguration(CheckOutDataProvider.PromptUpdateProperties, new PromptConfiguration(PromptAnswer.Yes, PromptInstruction.PromptNever), false);
            var provider = new DownloadDataProvider();
            var file = new LocalFile { Name = "a.dwg" };

            // The stored No answer for the older-version prompt makes the overwrite check return
            // false.
            Assert.False(provider.CanOverwriteOlder(file));
            // The stored Yes answer for the update-properties prompt makes this return true.
            Assert.True(provider.CanUpdateProperties(file));
        }
        finally
        {
            OpenDataProvider.UnregisterIVPrompts();
            CheckOutDataProvider.UnregisterIVPrompts();
        }
    }
}
