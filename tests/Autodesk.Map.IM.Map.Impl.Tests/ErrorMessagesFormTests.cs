/*
 * Feeds three messages to an error messages form with an echo callback and checks the echoed text
 * and the rows of the form's private list box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Map;
using Xunit;

public class ErrorMessagesFormTests
{
    [Fact]
    public void MessagesAreEchoedAndListedWithBlankRowsAroundMultiLineOnes()
    {
        var echoed = new List<string>();
        using (var form = new ErrorMessagesForm(null, m => echoed.Add(m)))
        {
            form.AddMessage("A");
            form.AddMessage("B\nC");
            form.AddMessage("D");
            Assert.Equal(new[] { "A\n", "B\nC\n", "D\n" }, echoed);
            Assert.NotNull(form.Icon);

            form.Show();
            var listBox = (ListBox)typeof(ErrorMessagesForm).GetField("listBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // A multi-line message becomes one row per line, later lines indented with a tab, with
            // a blank row before and after it; single-line messages stay one row each.
            Assert.Equal(new[] { "A", "", "B", "\tC", "", "D" }, listBox.Items.Cast<string>());
            form.Close();
        }
    }
}
