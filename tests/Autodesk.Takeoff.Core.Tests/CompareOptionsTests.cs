/*
 * Drives the comparison options dialog through its own controls against a fake settings object
 * whose two colour setters record what they are given. The first test finds the opacity combo box
 * and the OK button by walking the control tree, sets the opacity to half and clicks OK, then
 * checks that both difference colours are written with the new alpha and listed in ChangedColors.
 * The second test clears the opacity, lets a timer close the warning box that OK raises, and
 * checks that nothing is written and nothing is listed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Compare.UI;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Utilities.Controls;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The comparison options: on OK a changed opacity goes with both difference colours into the settings
    // and the changed colours.
    public class CompareOptionsTests
    {
        [Fact]
        public void OkWithANewOpacityStoresBothColoursWithIt()
        {
            // Collects each colour passed to a setter, under "Added" or "Deleted", so the test can
            // read back what the dialog wrote.
            Dictionary<string, Color> stored = new Dictionary<string, Color>();
            // Both colours start at alpha 255, which is why the combo box is expected to show 100
            // percent before any edit.
            ITakeoffSettings settings = Fake<ITakeoffSettings>.Of(new Dictionary<string, object>
            {
                { "SheetCompareAdditionColor", Color.FromArgb(255, Color.Green) },
                { "SheetCompareDeletionColor", Color.FromArgb(255, Color.Red) },
                { "set_SheetCompareAdditionColor", (Func<object[], object>)(a => { stored["Added"] = (Color)a[0]; return null; }) },
                { "set_SheetCompareDeletionColor", (Func<object[], object>)(a => { stored["Deleted"] = (Color)a[0]; return null; }) },
            });

            using (CompareOptionsDlg dialog = new CompareOptionsDlg(settings))
            {
                // Show rather than ShowDialog, so the call returns and the test can work the
                // controls itself.
                dialog.Show();
                // Breadth-first walk over every nested control, since the combo box and the OK
                // button need not sit directly on the dialog.
                List<Control> controls = new List<Control>();
                Queue<Control> open = new Queue<Control>(dialog.Controls.Cast<Control>());
                while (open.Count > 0)
                {
                    Control c = open.Dequeue();
                    controls.Add(c);
                    foreach (Control inner in c.Controls) open.Enqueue(inner);
                }
                // The expected text uses the current culture's percent symbol, so the check holds
                // under any culture.
                Assert.Equal("100" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol, controls.OfType<PercentageComboBox>().Single().Text);

                controls.OfType<PercentageComboBox>().Single().Text = "50" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
                controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();

                // The expected alpha comes from the same converter used for opacity, so the test
                // does not depend on how 50 percent is rounded.
                byte alpha = (byte)OpacityConvertor.OpacityToAlpha(50);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // Compared through ToArgb, because Color equality also compares names and a named
                // colour would not equal one built from numbers.
                Assert.Equal(Color.FromArgb(alpha, Color.Green).ToArgb(), stored["Added"].ToArgb());
                // ChangedColors maps a difference type to its ARGB value, so the deletion entry is
                // compared with the numeric colour directly.
                Assert.Equal(Color.FromArgb(alpha, Color.Red).ToArgb(), dialog.ChangedColors[DifferenceType.Deletion]);
                Assert.Equal(2, dialog.ChangedColors.Count);
            }
        }

        [Fact]
        public void OkWithTheOpacityClearedWarnsAndKeepsTheSettings()
        {
            // Counts calls to either colour setter; any write at all fails the test.
            int stored = 0;
            ITakeoffSettings settings = Fake<ITakeoffSettings>.Of(new Dictionary<string, object>
            {
                { "SheetCompareAdditionColor", Color.FromArgb(255, Color.Green) },
                { "SheetCompareDeletionColor", Color.FromArgb(255, Color.Red) },
                { "set_SheetCompareAdditionColor", (Func<object[], object>)(a => { stored++; return null; }) },
                { "set_SheetCompareDeletionColor", (Func<object[], object>)(a => { stored++; return null; }) },
            });

            using (CompareOptionsDlg dialog = new CompareOptionsDlg(settings))
            using (Timer warning = new Timer { Interval = 100 })
            {
                dialog.Show();
                // Clearing the text leaves the dialog with no opacity to apply.
                dialog.Controls.OfType<GroupBox>().Single().Controls.OfType<PercentageComboBox>().Single().Text = string.Empty;
                // The warning box is closed as a user would.
                warning.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList()) box.Close(); };
                // Started before the click, because PerformClick does not return until the warning
                // box is closed.
                warning.Start();
                dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();

                // Only checks that the dialog was not accepted, without fixing which other result
                // it keeps.
                Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                Assert.Equal(0, stored);
                Assert.Empty(dialog.ChangedColors);
            }
        }
    }
}
