using System.Linq;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;
using Xunit;

namespace Autodesk.Map.IM.Schematics.Core.Tests
{
    /// <summary>
    /// The core's orthogonal line, as the orthogonal layouter draws each new edge: one bend, placed by
    /// the direction priority.
    /// </summary>
    public class OrthogonalLineTests
    {
        private static double[][] Orthogonal(double x1, double y1, double x2, double y2, DirectionPriority direction)
        {
            var template = new LineString(new[] { new LinePoint(x1, y1), new LinePoint(x2, y2) });
            LineString line = Facade.Instance.CreateOrthogonalLine(template, direction);
            return line.Select(p => new[] { p.X, p.Y }).ToArray();
        }

        [Fact]
        public void ALineGetsOneBendOnTheSideTheDirectionPriorityNames()
        {
            Assert.Equal(new[] { new[] { 0.0, 0.0 }, new[] { 4.0, 0.0 }, new[] { 4.0, 3.0 } }, Orthogonal(0, 0, 4, 3, DirectionPriority.Horizontal));
            Assert.Equal(new[] { new[] { 0.0, 0.0 }, new[] { 0.0, 3.0 }, new[] { 4.0, 3.0 } }, Orthogonal(0, 0, 4, 3, DirectionPriority.Vertical));
            // left and right of the way from start to end
            Assert.Equal(new[] { 0.0, 3.0 }, Orthogonal(0, 0, 4, 3, DirectionPriority.Left)[1]);
            Assert.Equal(new[] { 4.0, 0.0 }, Orthogonal(0, 0, 4, 3, DirectionPriority.Right)[1]);
            // a line that is already orthogonal stays straight
            Assert.Equal(2, Orthogonal(0, 0, 4, 0, DirectionPriority.Vertical).Length);
        }
    }
}
