/*
 * Drives the relationship gathering options bar and its acquire-files variant inside a shown form,
 * clicking drop-down check buttons and popups that are found by control name. The static
 * constructor points the library's application folder at a new temp path before the tests use it.
 * Each test builds a connection whose configuration reports no revision support, initializes the
 * control with settings and a unique name, counts its change events, and checks what the clicks
 * write back into the settings or the control.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using DevExpress.XtraBars;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The relationship options bar: its child menu writes the chosen children into the caller's settings.</summary>
    public class RelationshipGatheringSettingsControlTests
    {
        /// <summary>
        /// Runs before the tests of this class touch the library, giving each run an application
        /// folder path of its own under the temp directory.
        /// </summary>
        static RelationshipGatheringSettingsControlTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), "adms-gathering-tests-" + Guid.NewGuid().ToString("N"));
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Searches all nested controls and requires exactly one match; Single throws on none or
        /// several, so a renamed control fails the test here.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ChildMenu_OpensWhenNothingIsChosenAndAppliesTheTickedChildrenOnClose()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            // the server's answer: a vault without revisions (the link menu is hidden)
            ((ConfigurationManager)conn.ConfigurationManager).SupportsRevisions = false;
            // All three file relationship options start off, so no child option is stored when the
            // control opens.
            var settings = new RelationshipGatheringSettings();
            settings.FileRelationshipSettings.IncludeChildren = false;
            settings.FileRelationshipSettings.IncludeAttachments = false;
            settings.FileRelationshipSettings.IncludeLibraryContents = false;

            using (var form = new Form())
            using (var control = new RelationshipGatheringSettingsControl())
            {
                form.Controls.Add(control);
                form.Show();
                var button = Find<DropDownCheckButton>(control, "childOptionsDropDownButton");
                var dependents = Find<DevExpress.XtraEditors.CheckEdit>(control, "checkBoxIncludeDependents");
                var popup = Find<PopupControlContainer>(control, "popupControlContainerChildren");
                // A fresh GUID in the name keeps this run's settings name distinct from any other
                // run's.
                control.Initialize(conn, "GatheringTest-" + Guid.NewGuid().ToString("N"), settings, Enumerable.Empty<IEntity>());
                int changes = 0;
                // Subscribed after Initialize, so only the changes made by the clicks below are
                // counted.
                control.ChildGatheringOptionsChanged += (s, e) => changes++;
                Assert.True(control.Enabled);
                Assert.False(button.IsChecked);

                // with no child option stored, turning the menu on only opens it
                button.PerformClick();
                Assert.True(popup.IsOpened);
                Assert.False(button.IsChecked);

                // Ticking dependents in the open popup checks the button at once, but the settings
                // change when the popup closes: IncludeChildren becomes true, attachments stay
                // off, and one change is counted.
                dependents.Checked = true;
                Assert.True(button.IsChecked);
                popup.HidePopup();

                Assert.True(settings.FileRelationshipSettings.IncludeChildren);
                Assert.False(settings.FileRelationshipSettings.IncludeAttachments);
                Assert.Equal(1, changes);

                // turning the menu off clears the caller's children, and on again restores the choice
                button.PerformClick();
                // Clicking off clears IncludeChildren (the second change); clicking on again
                // restores it without reopening the popup, since a child option is now remembered
                // (the third change).
                Assert.False(button.IsChecked);
                Assert.False(settings.FileRelationshipSettings.IncludeChildren);
                button.PerformClick();
                Assert.False(popup.IsOpened);
                Assert.True(settings.FileRelationshipSettings.IncludeChildren);
                Assert.Equal(3, changes);
            }
        }

        [Fact]
        public void AcquireOptions_CheckoutButtonChecksOutAllAndTheCommentButtonOpensTheComment()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            ((ConfigurationManager)conn.ConfigurationManager).SupportsRevisions = false;
            var settings = new AcquireFilesSettings(conn);

            using (var form = new Form())
            using (var control = new AcquireFilesRelationshipGatheringSettingsControl())
            {
                form.Controls.Add(control);
                form.Show();
                // The checkout and comments buttons, the comments popup and its text box are
                // located by name.
                var checkout = Find<DropDownCheckButton>(control, "dropDownButtonCheckout");
                var commentsButton = Find<DropDownCheckButton>(control, "commentsButton");
                var commentsPopup = Find<PopupControlContainer>(control, "popupControlContainerComments");
                var commentsBox = Find<RichTextBox>(control, "textBoxComments");
                control.Initialize(conn, "AcquireTest-" + Guid.NewGuid().ToString("N"), settings, Enumerable.Empty<IEntity>());
                int checkoutChanges = 0, commentChanges = 0;
                control.CheckOutSettingsChanged += (s, e) => checkoutChanges++;
                control.CommentsChanged += (s, e) => commentChanges++;
                // Nothing is checked out before any click.
                Assert.Equal(AcquireFilesRelationshipGatheringSettingsControl.CheckoutSetting.None, control.GetCheckoutSetting());

                // the button checks out every gathered file unless "selected only" was chosen
                checkout.PerformClick();
                // One click yields CheckoutAll and exactly one CheckOutSettingsChanged event.
                Assert.Equal(AcquireFilesRelationshipGatheringSettingsControl.CheckoutSetting.CheckoutAll, control.GetCheckoutSetting());
                Assert.Equal(1, checkoutChanges);

                // the comment button is all drop-down: it keeps its state and opens the comment
                commentsButton.PerformClick();
                Assert.True(commentsPopup.IsOpened);
                Assert.False(commentsButton.IsChecked);
                // Once the popup is hidden, Comments holds the typed text and CommentsChanged has
                // fired once.
                commentsBox.Text = "for review";
                commentsPopup.HidePopup();
                Assert.Equal("for review", control.Comments);
                Assert.Equal(1, commentChanges);
            }
        }
    }
}
