/*
 * Checks the copy-design naming view and two context-menu items of the None numbering scheme. With
 * no naming model, the view's navigation bar must use the navigation-pane style and hold no
 * groups, and no schemes are offered. The menu test builds the menus as for a right-click in the
 * view's empty space. It checks that the set-values item lists the scheme's three editable fields
 * and is disabled when nothing is selected. It then runs the defaults item while a timer answers
 * the two prompts it opens. The typed prefix and suffix become the defaults of the next scheme
 * built, outliving the scheme object, so a finally block puts them back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Xunit;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design dialog's naming view and the items of its context menu.</summary>
    public class CopyDesignNamingControlTests
    {
        /// <summary>
        /// One file entity class shared by the tests, with every flag the constructor takes set to
        /// true.
        /// </summary>
        private static readonly EntityClass Files = new EntityClass("FILE", "FILE", "File", true, true, true, true, true, true, true, true, true, true);

        /// <summary>Answers the value prompts that open next, one answer each, and records what each showed.</summary>
        private static List<string> AnswerPrompts(params string[] answers)
        {
            // The list is returned at once and filled later by the timer; a Windows Forms timer
            // ticks on the UI thread, so it only reaches a prompt while a modal message loop, such
            // as the prompt's own, is pumping messages.
            var shown = new List<string>();
            var pending = new Queue<string>(answers);
            var timer = new Timer { Interval = 50 };
            // Counts ticks that found no prompt to answer, and it is not reset after an answer;
            // after 200 such ticks, about 10 seconds at 50 ms each, the timer stops so it does not
            // tick for good.
            int tries = 0;
            timer.Tick += (s, e) =>
            {
                var prompt = Application.OpenForms.OfType<RuleSetUtils.NameInputForm>().FirstOrDefault(f => f.Visible);
                // A prompt that already carries a tag was answered on an earlier tick and may
                // still be visible while it closes, so it is skipped rather than answered twice.
                if (prompt == null || prompt.Tag != null)
                {
                    if (++tries > 200) timer.Stop();
                    return;
                }
                // The prompt is marked before OK is clicked, so a tick raised while the click is
                // handled cannot take the same prompt.
                prompt.Tag = "answered";
                var text = (TextBox)prompt.Controls.Find("m_nameTextBox", true).Single();
                // Records the caption and the text the prompt opened with, for example
                // "Prefix=Copy of ", which tells which default each prompt offered.
                shown.Add(prompt.Text + "=" + text.Text);
                // Answers are used in the order given; once all are used the timer stops, so any
                // further prompt is left open and never answered.
                text.Text = pending.Dequeue();
                ((Button)prompt.Controls.Find("m_okButton", true).Single()).PerformClick();
                if (pending.Count == 0) timer.Stop();
            };
            timer.Start();
            return shown;
        }

        [Fact]
        public void Opening_WithoutANamingModel_ShowsNoSchemeGroups()
        {
            using (var form = new Form())
            {
                var view = new CopyDesignNamingControl { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                // Every argument is null, which gives the view no naming model.
                view.SetNamingSchemeModel(null, null, null, false);

                var navBar = view.Controls.OfType<DevExpressDockingNavBarFix>().Single();
                Assert.Equal("NavigationPane", navBar.PaintStyleName);
                Assert.Empty(navBar.Groups);
                Assert.Empty(view.AvailableSchemes);
            }
        }

        [Fact]
        public void NoneSchemeDefaultsItem_KeepsThePrefixAndSuffixTypedForTheNextScheme()
        {
            var scheme = new CopyDesignDialog.NoneNumberingScheme(Files);
            try
            {
                using (var form = new Form())
                {
                    form.Show();
                    // a right-click in the view's white space, as the naming view asks for its menus
                    var menus = CopyDesignContextMenus.CreateForDefinitionSelectionSets(null, form, null,
                        new GetContextMenuArgs(Point.Empty, true), false, Enumerable.Empty<IEntity>(), null);

                    // set values offers the scheme's editable fields, disabled with no copy to act on
                    MenuItem setValues = menus.CreateNamingSchemeSetValuesMenuItem(scheme);
                    Assert.Equal(new[] { "Prefix", "Base Name", "Suffix" }, setValues.SubMenuItems.Select(i => i.Text).ToArray());
                    var setValuesState = new MenuItem.MenuItemState();
                    setValues.OnUpdate(setValues, setValuesState);
                    // OnUpdate fills the state object, and with an empty selection there is no
                    // copy to act on, so the item must come out disabled.
                    Assert.False(setValuesState.IsEnabled);

                    MenuItem defaults = menus.CreateNoneNamingSchemeDefaultsMenuItem(scheme);
                    // The answers are set up before the item runs, because running it opens the
                    // prompts modally and does not return until they close.
                    var shown = AnswerPrompts("Draft ", "_v2");
                    defaults.OnExecute(defaults, new MenuItem.MenuItemState());

                    // Each prompt offers the current default: the prefix "Copy of " and an empty
                    // suffix. They are then replaced by "Draft " and "_v2".
                    Assert.Equal(new[] { "Prefix=Copy of ", "Suffix=" }, shown.ToArray());
                }

                var next = new CopyDesignDialog.NoneNumberingScheme(Files);
                var values = next.GetFieldDefaultValues();
                // A new scheme must pick up the stored "Draft " and "_v2", while the base name
                // stays the "|BaseName|" placeholder that the copied file's own name fills.
                Assert.Equal(new[] { "Draft ", "|BaseName|", "_v2" }, next.Fields.Select(f => values[f]).ToArray());
            }
            finally
            {
                // The defaults outlive the scheme object, as the second instance showed, so
                // without this reset later tests would start from "Draft " and "_v2".
                scheme.DefaultPrefix = Resource.CopyDesignDefaultPrefix;
                scheme.DefaultPostfix = string.Empty;
            }
        }
    }
}
