/*
 * Checks the matrix combo cell, the TB combo cell and the coordinate system combo on small inputs.
 * A combo column's DataSource of key/text pairs feeds a cell's Index and Text, a cell created
 * without a row is asked for ReadOnly, and SrsComboBox is expected to raise SelectedIndexChanged.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.GridView.Matrix;
using Autodesk.Map.IM.Forms.UserControls.SpatialSettings;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The grid cells and the coordinate system combo on plain input.
    /// </summary>
    public class GridCellsTests
    {
        [Fact]
        public void AComboCellFindsItsChoiceBehindAChoiceWithoutKey()
        {
            // Entry 0 has a null key and entry 1 has the key 1L, so looking up index 1 has to step
            // past a choice whose key is null.
            var column = new MatrixComboBoxColumn(null)
            {
                DataSource = new List<KeyValuePair<object, string>> { new KeyValuePair<object, string>(null, "none"), new KeyValuePair<object, string>(1L, "one") }
            };
            var cell = new MatrixComboBoxCell(new MatrixRow(null), column);
            // Setting Index to 1 is expected to read back as 1 and to show "one", the text of the
            // second pair.
            cell.Index = 1;
            Assert.Equal(1, cell.Index);
            Assert.Equal("one", cell.Text);
        }

        [Fact]
        public void AComboCellWithoutChoicesShowsNoText()
        {
            var column = new MatrixComboBoxColumn(null) { DataSource = new List<KeyValuePair<object, string>>() };
            // With an empty DataSource there is no choice to show, and Text is expected to be the
            // empty string rather than null.
            Assert.Equal("", new MatrixComboBoxCell(new MatrixRow(null), column).Text);
        }

        [Fact]
        public void AComboBoxCellNotYetBoundToItsRowIsEditable()
        {
            Assert.False(new TBComboBoxCell().ReadOnly);
        }

        [Fact]
        public void SelectingAnotherCoordinateSystemEntryNotifiesTheSelectedIndexSubscribers()
        {
            using (var combo = new SrsComboBox())
            {
                combo.Items.Add("first");
                combo.Items.Add("second");
                int raised = 0;
                combo.SelectedIndexChanged += (s, e) => raised++;
                // The index moves from no selection to 1, and exactly one notification is
                // expected.
                combo.SelectedIndex = 1;
                Assert.Equal(1, raised);
            }
        }
    }
}
