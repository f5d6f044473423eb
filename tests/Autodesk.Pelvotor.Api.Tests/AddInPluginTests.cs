/*
 * Defines three test add-ins and checks how the plug-in host registers, enables and runs them.
 * LoadThisAssembly adds this test assembly to Application.Plugins, and the host then finds each
 * add-in under an id made of the two Plugin attribute arguments joined by a dot. Running goes
 * through ExecuteAddInPlugin, which refuses ids it does not know and add-ins whose CanExecute
 * reports disabled.
 */
using System;
using System.Linq;
using Autodesk.Pelvotor.Api.Plugins;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    [Plugin("SumOfLengths", "TEST", DisplayName = "Sum of lengths")]
    public class SumOfLengthsAddIn : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {
            // Returns the total character count, so "abc" and "defg" give 3 + 4 = 7.
            return parameters.Sum(p => p.Length);
        }
    }

    /// <summary>
    /// DocumentNotClear ties this add-in's enabled state to the main document holding a model. The
    /// test below sees it disabled while the document is clear.
    /// </summary>
    [Plugin("NeedsAModel", "TEST")]
    [AddInPlugin(AddInLocation.AddIn, CallCanExecute = CallCanExecute.DocumentNotClear, LoadForCanExecute = true)]
    public class NeedsAModelAddIn : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {
            return 1;
        }
    }

    [Plugin("SwitchedOff", "TEST")]
    public class SwitchedOffAddIn : AddInPlugin
    {
        public override int Execute(params string[] parameters)
        {
            return 1;
        }

        /// <summary>
        /// Reporting a disabled state makes ExecuteAddInPlugin throw ExecuteDisabledException
        /// instead of calling Execute.
        /// </summary>
        public override CommandState CanExecute()
        {
            return new CommandState(false);
        }
    }

    public class AddInPluginTests
    {
        private static readonly object s_lock = new object();
        /// <summary>
        /// Set under s_lock, so the assembly is added at most once per run even if two tests call
        /// in together. Every test calls LoadThisAssembly because any of them may run first.
        /// </summary>
        private static bool s_loaded;

        // The host loads the plug-in assembly once, as it finds it; the records stay for the run.
        private static void LoadThisAssembly()
        {
            lock (s_lock)
            {
                if (!s_loaded)
                {
                    Application.Plugins.AddPluginAssembly(typeof(AddInPluginTests).Assembly.Location);
                    s_loaded = true;
                }
            }
        }

        [Fact]
        public void TheHostFindsAnAddInByItsAttributeAndRunsIt()
        {
            LoadThisAssembly();

            PluginRecord record = Application.Plugins.FindPlugin("SumOfLengths.TEST");
            Assert.IsType<AddInPluginRecord>(record);
            Assert.Equal(7, Application.Plugins.ExecuteAddInPlugin("SumOfLengths.TEST", "abc", "defg"));
        }

        [Fact]
        public void ARecordWithAnIdAlreadyLoadedIsRefusedAndAnUnknownIdCannotRun()
        {
            LoadThisAssembly();

            Assert.Throws<ArgumentException>(() => Application.Plugins.AddRecord(Application.Plugins.FindPlugin("SumOfLengths.TEST")));
            Assert.Throws<ArgumentException>(() => Application.Plugins.ExecuteAddInPlugin("NoSuchPlugin.TEST"));
        }

        [Fact]
        public void AnAddInThatNeedsAModelIsDisabledWhileTheDocumentIsClear()
        {
            LoadThisAssembly();

            var needsModel = (AddInPluginRecord)Application.Plugins.FindPlugin("NeedsAModel.TEST");
            var always = (AddInPluginRecord)Application.Plugins.FindPlugin("SumOfLengths.TEST");

            Assert.True(Application.MainDocument.IsClear);
            Assert.False(needsModel.CanExecute().IsEnabled);
            Assert.True(always.CanExecute().IsEnabled);
        }

        [Fact]
        public void AnAddInThatDisablesItselfIsNotExecuted()
        {
            LoadThisAssembly();

            Assert.Throws<ExecuteDisabledException>(() => Application.Plugins.ExecuteAddInPlugin("SwitchedOff.TEST"));
        }
    }
}
