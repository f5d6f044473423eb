/*
 * Tests the forms library's shared services. For the prompt service it covers registration, stored
 * configurations, reload and reset. It also covers escape answers and answer validation on prompt
 * definitions, the preferences file round trip, and the message box view model's buttons and
 * dialog results. Quick-list storage in grid customization and custom exception provider lookup
 * complete the set. The static constructor points the library's application folder at a new temp
 * folder before any test runs, so stored preferences start empty. NewPrompt gives each prompt a
 * new GUID id, because the service rejects a second registration of the same id.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Forms.Services.Implementation;
using Autodesk.DataManagement.Client.Framework.Forms.ViewModels;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Forms.Tests
{
    public class FormsTests
    {
        static FormsTests()
        {
            // The "N" format writes the GUID as 32 hex digits without hyphens, so the folder name
            // is new on each run.
            string folder = Path.Combine(Path.GetTempPath(), "adms-forms-tests-" + Guid.NewGuid().ToString("N"));
            // A directory separator is appended so that the path ends as a folder path.
            Library.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        private static PromptDefinition NewPrompt(PromptStyle style, PromptAnswer defaultAnswer)
        {
            // The GUID makes the id unique, so each test registers its own prompt.
            var prompt = new PromptDefinition("Test" + Guid.NewGuid().ToString("N"), "Replace the file?", "Replace", style, defaultAnswer, "Title");
            Library.PromptService.RegisterPrompt(prompt);
            return prompt;
        }

        [Fact]
        public void PromptService_KeepsAnswerAndInstructionInPreferences()
        {
            PromptDefinition prompt = NewPrompt(PromptStyle.YesNo, PromptAnswer.No);

            Library.PromptService.SetConfiguration(prompt, new PromptConfiguration(PromptAnswer.Yes, PromptInstruction.PromptNever));
            // Reading back after a reload shows the values were kept in preferences, not only in
            // memory.
            Library.PromptService.ReloadConfigurations();
            PromptConfiguration config = Library.PromptService.GetConfiguration(prompt);

            Assert.Equal(PromptAnswer.Yes, config.UserAnswer);
            Assert.Equal(PromptInstruction.PromptNever, config.PromptInstruction);
        }

        [Fact]
        public void PromptService_AnswerTheStyleDoesNotAllowFallsBackToDefault()
        {
            PromptDefinition prompt = NewPrompt(PromptStyle.OkCancel, PromptAnswer.Cancel);

            // YesToAll is not a valid answer for OkCancel, so the definition's default answer,
            // Cancel, is returned instead.
            Library.PromptService.SetConfiguration(prompt, new PromptConfiguration(PromptAnswer.YesToAll, PromptInstruction.PromptOncePerSession));
            Library.PromptService.ReloadConfigurations();
            PromptConfiguration config = Library.PromptService.GetConfiguration(prompt);

            Assert.Equal(PromptAnswer.Cancel, config.UserAnswer);
            // A once-per-session instruction is not stored, so the definition's default comes back.
            Assert.Equal(PromptInstruction.PromptAlways, config.PromptInstruction);
        }

        [Fact]
        public void PromptService_RejectsSecondRegistrationOfAnId()
        {
            PromptDefinition prompt = NewPrompt(PromptStyle.YesNo, PromptAnswer.Yes);

            // Assert.Throws matches the exact exception type, so the service must throw a plain
            // Exception here.
            Assert.Throws<Exception>(() => Library.PromptService.RegisterPrompt(prompt));
        }

        [Fact]
        public void PromptService_ResetConfigurationsResetsTheStoredConfiguration()
        {
            PromptDefinition prompt = NewPrompt(PromptStyle.YesNo, PromptAnswer.No);
            Library.PromptService.SetConfiguration(prompt, new PromptConfiguration(PromptAnswer.Yes, PromptInstruction.PromptNever));

            // After the reset, the instruction goes back to the definition's default,
            // PromptAlways, instead of the stored PromptNever.
            Library.PromptService.ResetConfigurations(false);

            Assert.Equal(PromptInstruction.PromptAlways, Library.PromptService.GetConfiguration(prompt).PromptInstruction);
        }

        [Fact]
        public void PromptConfiguration_CommitKeepsAnUneditedOncePerSessionPrompt()
        {
            PromptDefinition prompt = NewPrompt(PromptStyle.YesNo, PromptAnswer.No);
            Library.PromptService.SetConfiguration(prompt, new PromptConfiguration(PromptAnswer.Yes, PromptInstruction.PromptOncePerSession));

            // A fresh configuration view model is committed without any edits.
            new PromptConfigurationViewModel().Commit();

            Assert.Equal(PromptInstruction.PromptOncePerSession, Library.PromptService.GetConfiguration(prompt).PromptInstruction);
        }

        [Theory]
        [InlineData(PromptStyle.OkCancel, PromptAnswer.Cancel)]
        [InlineData(PromptStyle.MultiYesNoOnly, PromptAnswer.NoToAll)]
        [InlineData(PromptStyle.YesNo, PromptAnswer.No)]
        public void PromptDefinition_EscapeAnswerDefaultsByStyle(PromptStyle style, PromptAnswer expected)
        {
            // The default answer is NotSet, so the escape answer comes from the style: OkCancel
            // gives Cancel, MultiYesNoOnly gives NoToAll, YesNo gives No.
            var prompt = new PromptDefinition("Escape", "Text", "Command", style, PromptAnswer.NotSet, "Title");

            Assert.Equal(expected, prompt.EscapeAnswer);
        }

        [Theory]
        [InlineData(PromptStyle.MultiYesNo, PromptAnswer.YesToAll, true)]
        [InlineData(PromptStyle.MultiYesNoOnly, PromptAnswer.Yes, false)]
        [InlineData(PromptStyle.OkCancel, PromptAnswer.No, false)]
        [InlineData(PromptStyle.NotSet, PromptAnswer.Ok, false)]
        public void PromptDefinition_ValidatesAnswerAgainstStyle(PromptStyle style, PromptAnswer answer, bool valid)
        {
            // YesToAll fits MultiYesNo. Yes does not fit MultiYesNoOnly, No does not fit OkCancel,
            // and no answer fits NotSet.
            Assert.Equal(valid, PromptDefinition.ValidateAnswer(style, answer));
        }

        [Fact]
        public void ApplicationPreferences_SaveAndLoadRoundTrip()
        {
            var preferences = new ApplicationPreferencesService("RoundTrip.xml");
            preferences.Set("Grid", "Columns", "Name,Size");
            // Save writes the value, so that a second service reading the same file name can see
            // it.
            preferences.Save();

            var reloaded = new ApplicationPreferencesService("RoundTrip.xml");

            Assert.Equal("Name,Size", reloaded.Get("Grid", "Columns", string.Empty));
            // A key that was never set returns the given default, 7.
            Assert.Equal(7, reloaded.Get("Grid", "Missing", 7));
        }

        [Theory]
        [InlineData(ButtonConfiguration.SkipAll, new[] { CommonMessageBoxButton.SkipAll, CommonMessageBoxButton.Skip, CommonMessageBoxButton.Cancel }, CommonMessageBoxButton.Skip, CommonMessageBoxButton.Cancel)]
        [InlineData(ButtonConfiguration.YesNo, new[] { CommonMessageBoxButton.Yes, CommonMessageBoxButton.No }, CommonMessageBoxButton.Yes, CommonMessageBoxButton.No)]
        [InlineData(ButtonConfiguration.None, new[] { CommonMessageBoxButton.OK }, CommonMessageBoxButton.OK, CommonMessageBoxButton.OK)]
        public void MessageBox_ButtonsDefaultAndCancelFollowConfiguration(ButtonConfiguration configuration, CommonMessageBoxButton[] buttons, CommonMessageBoxButton defaultButton, CommonMessageBoxButton cancelButton)
        {
            var viewModel = new CommonMessageBoxViewModel("Message", "Title", configuration, false);

            // Both sides are projected to int, so the button sequences are compared element by
            // element.
            Assert.Equal(buttons.Select(b => (int)b), viewModel.GetButtonsBasedOnConfiguration().Select(b => (int)b));
            Assert.Equal(defaultButton, viewModel.GetDefaultButton());
            Assert.Equal(cancelButton, viewModel.GetCancelButton());
        }

        [Theory]
        [InlineData(CommonMessageBoxButton.SkipAll, DialogResult.Abort)]
        [InlineData(CommonMessageBoxButton.Skip, DialogResult.Ignore)]
        [InlineData(CommonMessageBoxButton.Continue, DialogResult.Yes)]
        public void MessageBox_ButtonGivesDialogResult(CommonMessageBoxButton button, DialogResult expected)
        {
            var viewModel = new CommonMessageBoxViewModel("Message", "Title", ButtonConfiguration.SkipAll, true);

            // SkipAll maps to Abort, Skip to Ignore, and Continue to Yes.
            Assert.Equal(expected, viewModel.GetDialogResult(button));
        }

        [Fact]
        public void MessageBox_EmptyTitleTakesDefaultErrorTitle()
        {
            // A null title falls back to "Error".
            var viewModel = new CommonMessageBoxViewModel("Message", null, ButtonConfiguration.Ok, true);

            Assert.Equal("Error", viewModel.Title);
        }

        [Fact]
        public void CustomizationAdapter_QuickListIsStoredUnderContextKey()
        {
            var preferences = new ApplicationPreferencesService("QuickList.xml");
            // The context key is "Browser", and the starting quick list holds only "Name".
            var adapter = new GridCustomizationAdapter(null, null, preferences, "Browser", new[] { "Name" }, null);

            // The event handlers are called directly. Adding "Author" and then removing "Name"
            // leaves only "Author".
            adapter.contextMenu_QuickListItemAdded(this, new Controls.QuickListEventArgs("Author"));
            adapter.contextMenu_QuickListItemRemoved(this, new Controls.QuickListEventArgs("Name"));

            // The list is stored under the category "Quicklist" with the context key "Browser".
            Assert.Equal("Author", preferences.Get("Quicklist", "Browser", string.Empty));
        }

        private sealed class Handler : ICustomUIExceptionProvider
        {
            /// <summary>
            /// The handler sets the dialog result to Retry and reports the exception as handled.
            /// </summary>
            public bool HandleException(Exception ex, ref DialogResult dlgResult)
            {
                dlgResult = DialogResult.Retry;
                return true;
            }
        }

        [Fact]
        public void CustomUIExceptions_ProviderFoundByExactTypeAndErrorCode()
        {
            var service = new CustomUIExceptionRegistrationService();
            var handler = new Handler();
            // The provider is registered for the exact type together with the error code the
            // parser gives for that type.
            service.RegisterProvider(typeof(InvalidOperationException), Framework.Library.ExceptionParser.GetErrorCode(new InvalidOperationException()), handler);

            Assert.Same(handler, service.GetProvider(new InvalidOperationException("x")));
            // ObjectDisposedException derives from InvalidOperationException, yet no provider is
            // found, so lookup does not follow inheritance.
            Assert.Null(service.GetProvider(new ObjectDisposedException("x")));
        }
    }
}
