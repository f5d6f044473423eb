/*
 * Checks the BasisDialog plug-in on the PIPE form that RecordDialogModel opens with the shipped
 * tbp. The first test switches between view and filter mode and expects the copy/paste and filters
 * entries enabled only in view. The second test picks filter as the default from the plug-in's
 * menu. It expects that choice in the user's form row rather than the form definition, and expects
 * the next opened form to start in filter mode.
 */
using System;
using System.Linq;
using Xunit;

namespace Autodesk.Map.IM.Forms.Basis.Tests
{
    /// <summary>
    /// The record dialog's plug-in, as the shipped tbp gives it to every form the document opens,
    /// on a form over an SQLite table of three rows.
    /// </summary>
    public class BasisDialogTests : IDisposable
    {
        /// <summary>
        /// xUnit makes one instance per test, so every test gets its own model and files.
        /// </summary>
        private readonly RecordDialogModel model = new RecordDialogModel("Autodesk.Map.IM.Forms.Basis.tbp");

        public void Dispose() => model.Dispose();

        [Fact]
        public void TheFormsModeSwitchOffersCopyAndFiltersOnlyWhereTheyApply()
        {
            Dialog dialog = model.Open();
            Assert.Contains(dialog.PlugIns.Cast<PlugIn>(), p => p.PlugInObject is BasisDialog);
            Assert.NotNull(dialog.ToolBar.Buttons.GetItemByKey(BasisDialog.ToolBarButton_FilterKey));
            MenuItem copyPaste = dialog.ContextMenu.MenuItems.GetItemByKey(BasisDialog.MenuItem_CopyPasteKey);
            MenuItem filters = dialog.ContextMenu.MenuItems.GetItemByKey(BasisDialog.MenuItem_FiltersKey);

            RecordDialogModel.SwitchMode(dialog, DialogMode.View);
            Assert.True(copyPaste.Enabled);
            Assert.True(filters.Enabled);

            RecordDialogModel.SwitchMode(dialog, DialogMode.Filter);
            Assert.False(copyPaste.Enabled);
            Assert.False(filters.Enabled);
        }
    
        [Fact]
        public void TheDefaultModeChosenInTheOptionsIsTheUsersAndOpensTheFormNextTime()
        {
            Dialog dialog = model.Open();
            // The form row is inserted with DEFAULTMODE 0, which opens in view mode.
            Assert.Equal(DialogMode.View, dialog.Mode);
            var basis = (BasisDialog)dialog.PlugIns.Cast<PlugIn>().Single(p => p.PlugInObject is BasisDialog).PlugInObject;

            basis.mnu_DefaultModeFilter.PerformClick();

            Assert.True(basis.mnu_DefaultModeFilter.Checked);
            Assert.False(basis.mnu_DefaultModeEdit.Checked);
            Assert.Equal((long)DialogDefaultMode.Filter, dialog.DefaultMode);
            // stored for the user, the form's definition keeps its own
            Assert.Equal(2L, Convert.ToInt64(model.Scalar("select DEFAULTMODE from TB_GN_DIALOG_USER where DIALOG_ID=5")));
            Assert.Equal(0L, Convert.ToInt64(model.Scalar("select DEFAULTMODE from TB_GN_DIALOG where ID=5")));
            // A newly opened form takes its mode from the user's stored default.
            Assert.Equal(DialogMode.Filter, model.Open().Mode);
        }
    }
}
