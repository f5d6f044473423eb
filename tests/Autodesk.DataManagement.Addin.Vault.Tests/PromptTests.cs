/*
 * Checks how the add-in's providers answer their registered prompts. When a prompt is set never to
 * ask, its stored answer decides: Ok and Yes give true, No gives false. Registering the same
 * prompt twice is accepted. Asking a prompt that was never registered throws
 * InvalidOperationException. AskingProvider only makes the protected static registration helpers
 * and GetPromptAnswer public.
 */
using System;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Xunit;

public class PromptTests
{
    // A provider as the add-in's commands derive them, asking its registered prompts.
    class AskingProvider : VaultDataProvider
    {
        public static void Register(PromptDefinition prompt) => RegisterIVPrompt(prompt);
        public static void Unregister(PromptDefinition prompt) => UnregisterIVPrompt(prompt);
        public bool Ask(PromptDefinition prompt, string name) => GetPromptAnswer(prompt, name);
    }

    /// <summary>
    /// Every prompt built here is set never to ask, so Ask returns at once from the stored answer
    /// instead of showing a dialog.
    /// </summary>
    static PromptDefinition NeverAsked(string id, PromptStyle style, PromptAnswer stored) =>
        new PromptDefinition(id, "Overwrite {0}?", "Download", style, stored, defaultInstruction: PromptInstruction.PromptNever);

    [Theory]
    [InlineData(PromptStyle.OkCancel, PromptAnswer.Ok, true)]
    [InlineData(PromptStyle.YesNo, PromptAnswer.Yes, true)]
    [InlineData(PromptStyle.YesNo, PromptAnswer.No, false)]
    public void StoredAnswerDecidesWithoutAsking(PromptStyle style, PromptAnswer stored, bool expected)
    {
        // The id includes style and answer, so each Theory row registers its own prompt.
        var prompt = NeverAsked("VaultTests.Overwrite." + style + stored, style, stored);
        AskingProvider.Register(prompt);
        // A second registration of the same prompt through the provider helper does not throw.
        AskingProvider.Register(prompt);
        try
        {
            Assert.Equal(expected, new AskingProvider().Ask(prompt, "a.dwg"));
        }
        finally
        {
            // Unregistering in finally keeps the prompt from outliving this test row.
            AskingProvider.Unregister(prompt);
        }
    }

    [Fact]
    public void UnregisteredPromptIsRefused()
    {
        var prompt = NeverAsked("VaultTests.Unregistered", PromptStyle.YesNo, PromptAnswer.Yes);
        // This prompt was never registered, so asking it throws even though it is set never to
        // ask.
        Assert.Throws<InvalidOperationException>(() => new AskingProvider().Ask(prompt, "a.dwg"));
    }
}
