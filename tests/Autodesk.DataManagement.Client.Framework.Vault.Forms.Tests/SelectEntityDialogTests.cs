/*
 * Drives the select-entity dialog through a folder holding one subfolder and two files, with only
 * FILE marked actionable and multiple selection on. A view model listens to the dialog's
 * navigation model and records every selection change, while the test selects list items by index
 * and reads the name box, the OK button and the dialog's Results. A selection that includes the
 * subfolder disables OK and clears the name; a file-only selection is returned together with its
 * parent folder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.ViewModels;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The select-entity dialog as entities of a folder are picked and OK pressed.</summary>
    public class SelectEntityDialogTests
    {
        /// <summary>
        /// An IEntity whose iteration and master ids are the same value and whose class uses one id
        /// for all three of its names; it is never cloaked.
        /// </summary>
        private sealed class Entity : IEntity
        {
            public Entity(long id, string name, string classId)
            {
                EntityIterationId = EntityMasterId = id;
                EntityName = name;
                EntityClass = new EntityClass(classId, classId, classId, true, false, false, false, false, false, false, true, false, true);
            }

            public EntityClass EntityClass { get; private set; }
            public long EntityIterationId { get; private set; }
            public long EntityMasterId { get; private set; }
            public string EntityName { get; private set; }
            public bool IsCloaked { get { return false; } }
            public Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.Link LinkInfo { get; set; }
        }

        /// <summary>
        /// Selects exactly the given indices and clears all others, then pumps messages so the
        /// dialog's selection handlers run before the caller asserts.
        /// </summary>
        private static void Select(ListView list, params int[] indices)
        {
            foreach (ListViewItem item in list.Items)
            {
                item.Selected = indices.Contains(item.Index);
            }
            Application.DoEvents();
        }

        [Fact]
        public void OnlyActionableEntitiesCanBeChosen_AndOkReturnsThemWithTheirFolder()
        {
            // ClearTextBoxOnNonActionableEntity is what empties the name box when the folder is
            // selected below.
            var settings = new SelectEntitySettings { MultipleSelect = true, ClearTextBoxOnNonActionableEntity = true, DialogCaption = "Pick" };
            settings.ActionableEntityClassIds.Add("FILE");
            var parent = new Entity(1, "Designs", "FLDR");
            var content = new IEntity[] { new Entity(2, "Parts", "FLDR"), new Entity(3, "a.ipt", "FILE"), new Entity(4, "b.ipt", "FILE") };
            using (var dialog = new SelectEntityFromVaultDialog(null, settings))
            {
                dialog.Show();
                var viewModel = new SelectEntityExtensionViewModel(dialog, dialog.NavigationModel);
                var seen = new List<IEnumerable<IEntity>>();
                viewModel.SelectedEntitiesChanged += (s, e) => seen.Add(viewModel.GetSelectedEntities().ToList());
                // Drilling down into the parent fills the content list in the given order.
                dialog.NavigationModel.Navigate(parent, content, NavigationContext.DrillDown);
                var list = (ListView)dialog.Controls.Find("contentList", true).Single();
                var ok = (Button)dialog.Controls.Find("okButton", true).Single();
                var name = dialog.Controls.Find("nameText", true).Single();
                Assert.Equal("Pick", dialog.Text);
                Assert.Equal(new[] { "Parts", "a.ipt", "b.ipt" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                // With both files chosen, OK is enabled and the name box lists their names joined
                // by a comma and a space.
                Select(list, 1, 2);
                Assert.True(ok.Enabled);
                Assert.Equal("a.ipt, b.ipt", name.Text);

                // a folder is no file: the choice is refused and the name box cleared
                Select(list, 0, 1);
                Assert.False(ok.Enabled);
                Assert.Equal(string.Empty, name.Text);
                // Clicking the disabled OK button leaves Results null.
                ok.PerformClick();
                Assert.Null(dialog.Results);

                Select(list, 2);
                // One of the recorded selections holds only b.ipt, so the view model saw the final
                // single choice.
                Assert.Contains(seen, s => s.Select(x => x.EntityName).SequenceEqual(new[] { "b.ipt" }));
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // Results carries the chosen entity, its name as the selection text, and the same
                // parent object that was navigated into.
                Assert.Equal(new[] { "b.ipt" }, dialog.Results.SelectedEntities.Select(e => e.EntityName));
                Assert.Equal("b.ipt", dialog.Results.SelectionText);
                Assert.Same(parent, dialog.Results.ParentEntity);
            }
        }
    }
}
