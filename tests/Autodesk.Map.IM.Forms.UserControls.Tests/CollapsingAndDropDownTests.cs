/*
 * Checks two user controls on their own. Collapsing the web group box hides the panel that holds
 * its controls. A key-value drop-down list with an empty data source refuses a selection at index
 * 0 and reports its empty item instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Panel = Autodesk.Map.IM.Forms.Panel;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using Autodesk.Map.IM.Forms.UserControls.DropDownList;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    public class CollapsingAndDropDownTests
    {
        [Fact]
        public void CollapsingTheWebGroupBoxHidesItsControls()
        {
            using (var box = new CollapsibleGroupBoxWeb())
            {
                // the inner panel that holds the box's controls, beside the icon and caption
                var inner = ((Panel)box).Controls.Cast<object>().OfType<Panel>().Single();

                // The state is read back in two places: the flag on the box and the visibility of
                // the inner panel. This checks both the setting and its visible effect.
                box.IsCollapsed = true;
                Assert.True(box.IsCollapsed);
                Assert.False(inner.Visible);
            }
        }

        [Fact]
        public void HomeOnAnEmptyDropDownListSelectsNothing()
        {
            using (var form = new Form())
            {
                var parent = new System.Windows.Forms.TextBox();
                form.Controls.Add(parent);
                form.Show();
                using (var list = new KeyValueDataDropDownList<long>(parent))
                {
                    list.DataSource = new List<KeyValuePair<long, string>>();

                    // what the Home key does
                    list.SelectedIndex = 0;
                    // With no items, index 0 does not exist. The selection stays at -1, and
                    // SelectedItem gives the static EmptyItem rather than null.
                    Assert.Equal(-1, list.SelectedIndex);
                    Assert.Equal(KeyValueDataDropDownList<long>.EmptyItem, list.SelectedItem);
                }
            }
        }
    }
}
