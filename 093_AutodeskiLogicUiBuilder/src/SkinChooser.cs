/*
 * A drop-down lists the available style and skin names and applies the picked one to a given look
 * and feel. Call LoadItems first to fill and preselect, then ApplySkinChoice.
 */
using System.Collections.Generic;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Autodesk.iLogic.UiBuilder
{
    public class SkinChooser : ComboBoxEdit
    {
        public void LoadItems(StyleAndSkinName current)
        {
            // Hiding the text editor means users can only pick listed names, not type one.
            Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            var names = StyleOrSkin.AvailableNames();
            Properties.Items.AddRange(names);
            SelectedItem = current;
        }

        public void ApplySkinChoice(UserLookAndFeel lookAndFeel)
        {
            // With no selection, the look and feel is left unchanged.
            if (SelectedIndex < 0) return;
            if (SelectedItem == null) return;
            var skinName = SelectedItem as StyleAndSkinName;
            StyleOrSkin.Apply(skinName, lookAndFeel);
        }
    }
}
