/*
 * Drives three collapsible containers through their expanded flags: ExpandablePanel with a
 * cancellable BeforeCollapse and an AfterCollapse event, Chevron with ExpandStateChanged, and
 * CollapsibleGroupBoxDesktop with IsCollapsed. Each test flips the flag, then checks visibility,
 * height and how many events were raised.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    public class PanelsTests
    {
        [Fact]
        public void ExpandablePanelCollapsesToItsTitleUnlessCancelled()
        {
            using (var form = new Form())
            {
                var panel = new ExpandablePanel.ExpandablePanel { Height = 120 };
                form.Controls.Add(panel);
                // The form is shown because a Windows Forms control reports Visible as false while
                // its parent is not shown, which would make the content checks meaningless.
                form.Show();
                int collapsed = 0;
                panel.AfterCollapse += (s, e) => collapsed++;

                panel.BeforeCollapse += Cancel;
                // Cancel vetoes the collapse in BeforeCollapse, so the content stays visible,
                // Expanded stays true and AfterCollapse is not raised.
                panel.Expanded = false;
                Assert.True(panel.PanelContent.Visible);
                Assert.True(panel.Expanded);
                Assert.Equal(0, collapsed);

                panel.BeforeCollapse -= Cancel;
                panel.Expanded = false;
                Assert.False(panel.PanelContent.Visible);
                // Once collapsed, the panel is expected to shrink to exactly the height of its
                // title.
                Assert.Equal(panel.PanelTitle.Height, panel.Bounds.Height);
                Assert.Equal(1, collapsed);

                panel.Expanded = true;
                Assert.True(panel.PanelContent.Visible);
            }
        }

        private static void Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

        [Fact]
        public void ChevronRaisesOnlyOnChange()
        {
            using (var chevron = new Chevron())
            {
                int changes = 0;
                chevron.ExpandStateChanged += (s, e) => changes++;
                chevron.Expanded = true;
                // Setting true a second time is no change and must not raise the event: one event
                // for true plus one for false gives two in all.
                chevron.Expanded = true;
                chevron.Expanded = false;
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void CollapsibleGroupBoxHidesItsControlsAndKeepsItsHeight()
        {
            using (var box = new CollapsibleGroupBoxDesktop { Height = 150 })
            {
                var child = new System.Windows.Forms.TextBox();
                box.Controls.Add(child);

                box.IsCollapsed = true;
                Assert.True(box.Height < 150);
                Assert.False(child.Visible);

                box.IsCollapsed = false;
                // Expanding brings back the height of 150 that was set before collapsing.
                Assert.Equal(150, box.Height);
            }
        }
    }
}
