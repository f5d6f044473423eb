using System.Windows.Forms;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The dialog that picks a place in the plot library: OK takes exactly one selected node.
    /// </summary>
    public class PltBrowseLocationFormTests
    {
        [Fact]
        public void OkWithNothingSelectedKeepsTheDialogOpen()
        {
            using (var form = new PltBrowseLocationForm())
            {
                var afterOk = DialogResult.Abort;
                form.Shown += (s, e) =>
                {
                    ((Button)form.AcceptButton).PerformClick();
                    afterOk = form.DialogResult;
                    form.Close();
                };

                // the refused OK leaves the dialog open, so it ends only when the user closes it
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                Assert.Equal(DialogResult.None, afterOk);
            }
        }
    }
}
