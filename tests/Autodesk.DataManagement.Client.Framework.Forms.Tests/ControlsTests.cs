/*
 * Tests DevExpress-based form controls. The spin edit null adapter clears the value on Delete when
 * the whole text is selected. WinForms theme switching stores the chosen theme in application
 * preferences and restyles read-only combo boxes. A themed form applies the theme once when it
 * loads, and again on each later change once it is set to follow. KeySpinEdit and FollowingForm
 * expose protected hooks, so the tests can send keys and count how often a theme is applied.
 */
using System;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Forms.Tests
{
    public class ControlsTests
    {
        private sealed class KeySpinEdit : SpinEdit
        {
            /// <summary>
            /// Calls the protected OnKeyDown directly, so no real keyboard input or focus is
            /// needed.
            /// </summary>
            public void Press(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
            }
        }

        [Fact]
        public void SpinEditNullAdapter_DeleteOnWholeTextClearsValue()
        {
            using (var spin = new KeySpinEdit())
            {
                // The adapter is not kept in a variable; the test relies only on its effect on the
                // spin edit.
                new SpinEditNullAdapter(spin);
                spin.EditValue = 12m;
                // Selecting all makes Delete cover the whole text, which is the case the adapter
                // turns into a null value.
                spin.SelectAll();

                spin.Press(Keys.Delete);

                // The value becomes DBNull rather than zero.
                Assert.Equal(DBNull.Value, spin.EditValue);
            }
        }

        [Fact]
        public void WinFormsTheme_SwitchIsStoredAndRestylesReadOnlyCombos()
        {
            using (var form = new XtraForm())
            using (var combo = new ComboBoxEdit())
            {
                // Disabling the text editor makes the combo box pick-only, the kind the theme
                // restyles.
                combo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
                form.Controls.Add(combo);

                WinFormsTheme.Instance.SetUpMainFormTheme(form, Theme.Dark);

                Assert.Equal(Theme.Dark, WinFormsTheme.Instance.CurrentTheme);
                // The default of -1 is returned only when nothing is stored, so a match shows the
                // dark theme's number was written.
                Assert.Equal((int)Theme.Dark, Library.ApplicationPreferences.Get(WinFormsTheme.SkinSetting.CATEGORY, WinFormsTheme.SkinSetting.PROPERTY, -1));
                // Under the dark theme, the read-only combo box gets the default border and no
                // back colour of its own.
                Assert.Equal(BorderStyles.Default, combo.Properties.BorderStyle);
                Assert.False(combo.Properties.Appearance.Options.UseBackColor);

                WinFormsTheme.Instance.SetUpMainFormTheme(form, Theme.Default);

                // Switching back to the default theme restores the HotFlat border and the combo
                // box's own back colour.
                Assert.Equal(BorderStyles.HotFlat, combo.Properties.BorderStyle);
                Assert.True(combo.Properties.Appearance.Options.UseBackColor);
            }
        }

        private sealed class FollowingForm : ThemedXtraForm
        {
            public int Applied;

            public FollowingForm()
            {
                // Set in the constructor, before Show, so the form follows theme changes from the
                // start.
                AddThemeChangedHandler = true;
            }

            protected override void OnApplyTheme(object sender, EventArgs e)
            {
                Applied++;
                base.OnApplyTheme(sender, e);
            }
        }

        [Fact]
        public void ThemedForm_TakesTheThemeOnLoadAndFollowsLaterChanges()
        {
            using (var form = new FollowingForm())
            {
                form.Show();
                Assert.False(form.IsDisposed);
                // Showing the form applies the theme once.
                Assert.Equal(1, form.Applied);

                // Applying the theme again, even unchanged, reaches the form through its change
                // handler, so the count rises to 2.
                WinFormsTheme.Instance.ApplyThemeAddin(WinFormsTheme.Instance.CurrentTheme);
                Assert.Equal(2, form.Applied);
            }
        }
    }
}
