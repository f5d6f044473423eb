using Xunit;
using DesktopMatrix = Autodesk.Map.IM.Forms.Desktop.Controls.Matrix;

namespace Autodesk.Map.IM.Forms.Desktop.Control.Tests
{
    /// <summary>
    /// The desktop Matrix wrapper hosts 016's logical matrix: what a user types into a cell is read back from it.
    /// </summary>
    public class MatrixControlTests
    {
        [Fact]
        public void CellsTypedIntoTheHostedMatrixAreReadBackAndStayInsideIt()
        {
            using (var matrix = new DesktopMatrix())
            {
                var grid = matrix.Control;
                grid.RowCount = 2;
                grid.ColCount = 3;
                grid.Cell(1, 2).Text = "12.5";

                var cell = grid.Cell(2, 3);
                cell.Desktop.TextBox.Text = "north";

                Assert.Equal("north", grid.Cell(2, 3).Text);
                Assert.Equal("12.5", grid.Cell(1, 2).Desktop.TextBox.Text);
                Assert.Null(grid.Cell(3, 1));
                Assert.Same(matrix, grid.Desktop.Parent);
                Assert.Equal(System.Windows.Forms.DockStyle.Fill, grid.Desktop.Dock);
            }
        }
    }
}
