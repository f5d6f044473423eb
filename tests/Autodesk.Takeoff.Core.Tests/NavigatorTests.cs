using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Document;
using Autodesk.Takeoff.Core.Navigator.UI;
using Autodesk.Takeoff.Interop;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The navigator palette: the viewer hands it the sheet's thumbnail and the part the canvas shows,
    // and moving its zoom slider asks the viewer for a view of that zoom around the same centre.
    public class NavigatorTests
    {
        [Fact]
        public void ZoomSliderAsksTheViewerForAViewOfThatZoom()
        {
            CompositeViewer viewer = new CompositeViewer();
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "DocumentEventManager", new DocumentEventManager() } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", core },
                { "TakeoffSettings", Fake<ITakeoffSettings>.Of(new Dictionary<string, object> { { "NavigatorMarqueeColor", Color.Red } }) },
            });
            using (Form form = new Form { Size = new Size(500, 450) })
            {
                NavigatorControl navigator = new NavigatorControl(new NavigatorProcessor(viewer), instance) { Dock = DockStyle.Fill };
                form.Controls.Add(navigator);
                form.Show();
                Application.DoEvents();

                // The whole 400 x 300 sheet shows on the canvas.
                viewer.TakeoffNavigatorMediator.Activate(new TakeoffNavigatorContentEventArgs(new Bitmap(400, 300), 0, 0, 0));
                viewer.TakeoffNavigatorMediator.Update(new TakeoffNavigatorUpdatedEventArgs(400.0 / 300.0, 0, 0, 1, 1, 0));
                Assert.Null(viewer.View);

                TrackBar slider = FindSlider(navigator);
                slider.Value = 200;

                // At 200 % the frame, of the canvas's shape, is sqrt(400 * 300) / 2 wide: 0.433 of the
                // sheet's width and height.
                double[] view = viewer.View;
                Assert.NotNull(view);
                Assert.InRange((view[2] - view[0]) / view[4], 0.42, 0.45);
                Assert.InRange((view[3] - view[1]) / view[5], 0.42, 0.45);

                // A canvas showing a quarter of the sheet's width and height, its y range given top first,
                // puts the slider at 400 %.
                viewer.TakeoffNavigatorMediator.Update(new TakeoffNavigatorUpdatedEventArgs(400.0 / 300.0, 0, 0.5, 0.25, 0.25, 1));
                Assert.Equal(400, slider.Value);
            }
        }

        private static TrackBar FindSlider(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                TrackBar found = child as TrackBar ?? FindSlider(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
