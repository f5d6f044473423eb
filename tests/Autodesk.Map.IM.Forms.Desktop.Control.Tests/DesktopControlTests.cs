/*
 * Checks that the desktop ListBox wrapper raises SelectionChanged with itself as sender and the
 * selected item's value, "Report one", in the arguments. It also checks that the hosted control's
 * desktop part is among the wrapper's child controls.
 */
using System.Linq;
using Autodesk.Map.IM.Forms.Events;
using Xunit;
using DesktopListBox = Autodesk.Map.IM.Forms.Desktop.Controls.ListBox;

namespace Autodesk.Map.IM.Forms.Desktop.Control.Tests
{
    /// <summary>
    /// The desktop wrappers host 016's logical controls and pass their selection on as their own.
    /// </summary>
    public class DesktopControlTests
    {
        [Fact]
        public void ListBoxHostsTheLogicalListAndRelaysItsSelectionAsItself()
        {
            using (var list = new DesktopListBox())
            {
                object sender = null;
                ListEventArgs raised = null;
                list.SelectionChanged += (s, e) => { sender = s; raised = e; };
                list.Items.Add("r1", "Report one");

                // Setting the key through Items, not through the wrapper, is what must reach the
                // wrapper's event.
                list.Items.SelectedKey = "r1";

                Assert.Same(list, sender);
                Assert.Equal("Report one", raised.Value);
                Assert.Contains(list.Control.Desktop, list.Controls.Cast<System.Windows.Forms.Control>());
            }
        }
    }
}
