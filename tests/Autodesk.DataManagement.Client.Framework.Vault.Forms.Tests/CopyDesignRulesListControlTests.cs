/*
 * Drives the copy-design rule list control through its toolbar buttons, against a real rule-set
 * model on a shown form. One helper finds toolbar items by name, and another uses a timer to
 * answer the name prompt that the new-rule button opens, recording the name the prompt proposed.
 * Moving a rule down must reorder the rule set and keep that rule selected. Up and down must be
 * enabled only where such a move is possible. A new rule must be offered a name no existing rule
 * holds, and it must end up last and selected.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using Rule = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.Rule;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The rule list of a copy-design rule set, driven through its toolbar.</summary>
    public class CopyDesignRulesListControlTests
    {
        /// <summary>
        /// Written by the timer callback and read by the test after the click returns; reset at the
        /// start of each prompt answer.
        /// </summary>
        private static string initialName;

        private static ToolStripItem Button(Control control, string name)
        {
            // Looks in every tool strip directly inside the control; Single fails when the name is
            // missing or appears more than once.
            return control.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Name == name);
        }

        /// <summary>Answers the name prompt the next click opens with the given name.</summary>
        private static void AnswerNamePrompt(string name)
        {
            // Cleared first, so a prompt that never opens leaves null and fails the name assert
            // instead of passing on an earlier value.
            initialName = null;
            var timer = new Timer { Interval = 50 };
            int tries = 0;
            timer.Tick += (s, e) =>
            {
                // Unlike the naming tests, the timer does not check visibility; it answers the
                // first prompt it finds and then stops.
                var prompt = Application.OpenForms.OfType<RuleSetUtils.NameInputForm>().FirstOrDefault();
                if (prompt == null)
                {
                    // About 5 seconds of empty ticks, 100 at 50 ms each, before the timer gives
                    // up.
                    if (++tries > 100) timer.Stop();
                    return;
                }
                // The timer is stopped before answering, so this single prompt is answered only
                // once.
                timer.Stop();
                var text = (TextBox)prompt.Controls.Find("m_nameTextBox", true).Single();
                initialName = text.Text;
                text.Text = name;
                ((Button)prompt.Controls.Find("m_okButton", true).Single()).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void MovingDownAndAddingANamedRule_ReorderTheSetAndFocusFollows()
        {
            var ruleSet = new RuleSet("Default");
            ruleSet.Rules.AddRange(new[] { new Rule("A", new Rule()), new Rule("B", new Rule()), new Rule("C", new Rule()) });
            var model = new CopyDesignRuleSetModel(ruleSet, new PropertyDefinitionDictionary());

            using (var form = new Form())
            using (var control = new CopyDesignRulesListControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(control);
                form.Show();
                control.SetDataModel(model);
                // Lets the messages queued by showing the form and binding the model run before
                // the asserts read the selection.
                Application.DoEvents();

                Assert.Same(ruleSet.Rules[0], model.SelectedRule);
                Assert.False(Button(control, "m_upBarButtonItem").Enabled);   // the first row can't move up

                Button(control, "m_downBarButtonItem").PerformClick();
                Assert.Equal(new[] { "B", "A", "C" }, ruleSet.Rules.Select(r => r.Name));
                Assert.Equal("A", model.SelectedRule.Name);
                Assert.True(Button(control, "m_upBarButtonItem").Enabled);

                // The rule is added straight to the set, so the grid is refreshed to show it
                // before the new-rule button runs.
                ruleSet.Rules.Add(new Rule("New Rule", new Rule()));
                control.RefreshGridControlDataSource();
                // Set up before the click, because the click opens the prompt modally and does not
                // return until it closes.
                AnswerNamePrompt("Rule D");
                Button(control, "m_newBarButtonItem").PerformClick();
                // "New Rule" is already taken by the rule added above, so the proposal must move
                // on to "New Rule (2)".
                Assert.Equal("New Rule (2)", initialName);   // the proposed name is one no rule holds
                Assert.Equal(new[] { "B", "A", "C", "New Rule", "Rule D" }, ruleSet.Rules.Select(r => r.Name));
                Assert.Equal("Rule D", model.SelectedRule.Name);
                // The new rule is last and selected, so moving down must be disabled.
                Assert.False(Button(control, "m_downBarButtonItem").Enabled);   // the last row can't move down
            }
        }
    }
}
