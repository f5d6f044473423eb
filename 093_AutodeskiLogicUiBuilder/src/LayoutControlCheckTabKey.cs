/*
 * Walks a layout tree to decide whether pressing Tab can move focus to some control. The walk
 * returns true as soon as it finds an enabled control with TabStop on. Nested groups and tab pages
 * are checked recursively, and if any of them returns false, the whole check ends with false. A
 * group with no focusable control returns true unless it holds a combo box that failed the focus
 * test.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    internal static class LayoutControlCheckTabKey
    {
        public static bool TabKeyIsOk(this LayoutControl layoutControl)
        {
            // A layout control with no root group is reported as not tab-navigable.
            if (layoutControl.Root == null)
            {
                return false;
            }
            return TabKeyIsOk(layoutControl.Root, 0);
        }

        public static bool TabKeyIsOk(this LayoutGroup group, int level)
        {
            int noOfColumns = 0;
            var indent = new string(Convert.ToChar(9), level + 1);

            // special case for a layoutControl with no item
            if (group.Items == null)
            {
                return true;
            }

            foreach (var layoutItem in group.Items)
            {
                var innerGroup = layoutItem as LayoutGroup;
                // A nested group that returns true does not end the scan; only a false result is
                // passed up at once.
                if (innerGroup != null)
                {
                    if (!innerGroup.TabKeyIsOk(level + 1))
                    {
                        return false;
                    }
                    continue;
                }
                var tabbedGroup = layoutItem as TabbedControlGroup;
                if (tabbedGroup != null)
                {
                    foreach (LayoutControlGroup group1 in tabbedGroup.TabPages)
                    {
                        if (!group1.TabKeyIsOk(level + 1))
                        {
                            return false;
                        }
                    }
                }
                var item = layoutItem as LayoutControlItem;
                if (item != null)
                {
                    var control = item.Control;
                    var comboEdit = control as ComboBoxEdit;
                    if (comboEdit != null)
                    {
                        // A combo box counts as focusable only when its text editor is enabled and
                        // the box is tab-stopped and enabled. A combo box that fails is counted,
                        // and any count left at the end makes the group's result false. Example: a
                        // group whose only item is a disabled text edit returns true, while a
                        // group whose only item is a combo box with DisableTextEditor returns
                        // false.
                        if (comboEdit.Properties.TextEditStyle != TextEditStyles.DisableTextEditor && comboEdit.TabStop && comboEdit.Enabled)
                        {
                            return true;
                        }
                        noOfColumns++;
                        continue;
                    }
                    var editBase = control as BaseEdit;
                    if (editBase != null)
                    {
                        // Other editors that are disabled or skip Tab are passed over without
                        // being counted.
                        if (!editBase.TabStop || !editBase.Enabled)
                        {
                            continue;
                        }
                        return true;
                    }
                    // Plain WinForms controls follow the same TabStop and Enabled rule.
                    if (control != null && control.TabStop && control.Enabled)
                    {
                        return true;
                    }
                }
            }

            return noOfColumns == 0;
        }
    }
}
