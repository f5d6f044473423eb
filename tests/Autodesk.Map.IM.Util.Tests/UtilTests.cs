/*
 * Tests parts of the utility library. CommandLine.GetParameter is checked on several command-line
 * strings. TBMessageForm, MonthCalendarForm and WizardForm are driven by clicking their buttons
 * from code. The modal dialogs are answered by a WinForms timer: it fires from the dialog's own
 * message loop, stops itself, and clicks a button. The wizard tests record the steps raised by
 * CurrentStepChanged and check the tab pages left in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Util.Wizard;
using Xunit;

namespace Autodesk.Map.IM.Util.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// Worked cases: braces keep "x;y" as one value. Lookup ignores case, and the space after
        /// ";" is skipped, so "b" finds 2. A repeated key gives its last value, 3. A key with no
        /// "=" gives an empty string, and so does a key that is missing.
        /// </summary>
        [Theory]
        [InlineData("A={x;y}; B=2", "A", "x;y")]
        [InlineData("A={x;y}; B=2", "b", "2")]
        [InlineData("A=1;A=3", "A", "3")]
        [InlineData("Flag;A=1", "Flag", "")]
        [InlineData("A=1", "Missing", "")]
        public void GetParameter_ReadsBracedAndPlainValues(string commandLine, string key, string expected)
        {
            Assert.Equal(expected, new CommandLine().GetParameter(commandLine, key));
        }
    }

    // One class, so that the modal dialogs do not run in parallel.
    public class FormTests
    {
        /// <summary>Shows the message form and clicks the button of the given name once it is open.</summary>
        private static DialogResult ShowAndClick(MessageBoxButtons buttons, string buttonName, List<string> visible)
        {
            // The WinForms timer ticks on the UI thread. Because Show below blocks in a modal
            // loop, the tick runs while the message form is open, 200 ms later.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // OpenForms is copied to a list first, because clicking a button closes the form,
                // and changing the collection during enumeration would throw.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Stopped on the first tick, so a second tick can't click again.
                    timer.Stop();
                    // Only the direct children of panelButtons are checked. The names are sorted
                    // so the comparison does not depend on layout order.
                    var all = form.Controls.Find("panelButtons", false)[0].Controls.Cast<Control>();
                    visible.AddRange(all.Where(b => b.Visible).Select(b => b.Name).OrderBy(n => n));
                    ((Button)all.First(b => b.Name == buttonName)).PerformClick();
                }
            };
            timer.Start();
            // Show returns only after the click, with the DialogResult of that button.
            return TBMessageForm.Show(null, "Delete 3 rows?", "Delete", buttons, "Go on?");
        }

        /// <summary>
        /// Worked cases: YesNo shows btnNo and btnYes, and clicking No answers No. AbortRetryIgnore
        /// shows all three buttons, and Retry answers Retry.
        /// </summary>
        [Theory]
        [InlineData(MessageBoxButtons.YesNo, "btnNo", DialogResult.No, "btnNo,btnYes")]
        [InlineData(MessageBoxButtons.AbortRetryIgnore, "btnRetry", DialogResult.Retry, "btnAbort,btnIgnore,btnRetry")]
        public void MessageForm_ShowsTheButtonSetAndAnswersTheClickedButton(MessageBoxButtons buttons, string click, DialogResult expected, string expectedVisible)
        {
            var visible = new List<string>();
            Assert.Equal(expected, ShowAndClick(buttons, click, visible));
            Assert.Equal(expectedVisible, string.Join(",", visible));
        }

        [Fact]
        public void MonthCalendarForm_AnswersThePickedDate()
        {
            using (var form = new MonthCalendarForm())
            {
                // Same timer pattern: the tick sets a leap-day date on the calendar, then clicks
                // the form's accept button from inside ShowDialog.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    ((MonthCalendar)form.Controls.Find("_monthCalendar", false)[0]).SetDate(new System.DateTime(2024, 2, 29));
                    ((Button)form.AcceptButton).PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                // SelectedDate must be the date set on the calendar control.
                Assert.Equal(new System.DateTime(2024, 2, 29), form.SelectedDate);
            }
        }

        /// <summary>
        /// A wizard that records each step number raised and adds one tab page per step change, so
        /// the test can see how many pages the wizard keeps.
        /// </summary>
        private sealed class StepWizard : WizardForm
        {
            public readonly List<int> Steps = new List<int>();

            public StepWizard() : base(new object(), new UserControl())
            {
                CurrentStepChanged += (sender, e) =>
                {
                    Steps.Add(e.Step);
                    tbcSteps.TabPages.Add(new TabPage("Step " + e.Step));
                };
            }

            /// <summary>
            /// Counts the tab pages the wizard holds after its own page handling and the handler's
            /// additions.
            /// </summary>
            public int PageCount => tbcSteps.TabPages.Count;

            /// <summary>
            /// The search covers nested controls, because the buttons are not direct children of
            /// the form.
            /// </summary>
            public void Click(string name) => ((Button)Controls.Find(name, true)[0]).PerformClick();
        }

        [Fact]
        public void Wizard_NextAndBackRaiseTheStepAndReplaceThePages()
        {
            using (var wizard = new StepWizard())
            {
                // The form is shown because Button.PerformClick does nothing unless the button can
                // be selected, which needs a visible form.
                wizard.Show();
                wizard.Click("btnNextFinish");
                wizard.Click("btnNextFinish");
                wizard.Click("btnBack");
                // Next, next, back raises steps 1, 2 and 1. Only one page is left, although the
                // handler added three, so each step change clears the earlier pages.
                Assert.Equal(new[] { 1, 2, 1 }, wizard.Steps);
                Assert.Equal(1, wizard.PageCount);
            }
        }

        /// <summary>
        /// Built with the parameterless constructor, with StepForward made callable from the test.
        /// </summary>
        private sealed class PlainWizard : WizardForm
        {
            public void Next() => StepForward();
        }

        [Fact]
        public void Wizard_MadeWithoutArgumentsStepsForward()
        {
            using (var wizard = new PlainWizard())
            {
                var steps = new List<int>();
                wizard.CurrentStepChanged += (sender, e) => steps.Add(e.Step);
                // The first step forward from a new wizard raises step 1.
                wizard.Next();
                Assert.Equal(new[] { 1 }, steps);
            }
        }
    }
}
