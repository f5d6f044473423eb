using System;
using System.Linq;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The plot dialog shows the zones of the layout a job opens it with (creating a plot, capturing
    /// a template, ...) and hides the others.
    /// </summary>
    public class PlotDialogLayoutTests
    {
        [Fact]
        public void ALayoutShowsItsZonesAndHidesTheRest()
        {
            var shown = DialogZonesHelper.GetLayoutZones(DialogZones.SingleCapturingLayout, true).ToList();
            var hidden = DialogZonesHelper.GetLayoutZones(DialogZones.SingleCapturingLayout, false).ToList();

            Assert.Equal(new[] { DialogZones.CaptureMapSettings, DialogZones.Footer }, shown.OrderBy(z => z).ToArray());
            Assert.Equal(DialogZonesHelper.GetSingleZones().Count() - 2, hidden.Count);
            Assert.DoesNotContain(DialogZones.CaptureMapSettings, hidden);
            Assert.Contains(DialogZones.SelectTemplate, hidden);

            // the zones keep the page order their attributes give
            Assert.True(DialogZonesHelper.GetDialogZoneIndex(DialogZones.SelectTemplate) < DialogZonesHelper.GetDialogZoneIndex(DialogZones.Footer));
        }

        [Fact]
        public void OnlyADefinedLayoutOrZoneIsAccepted()
        {
            // a single zone is no layout, and a layout no single zone
            Assert.Throws<ArgumentException>(() => DialogZonesHelper.GetLayoutZones(DialogZones.Footer, true).ToList());
            Assert.Throws<ArgumentException>(() => DialogZonesHelper.GetDialogZoneIndex(DialogZones.CreateNewPlotLayout));
            Assert.False(DialogZonesHelper.IsLayout(DialogZones.Unknown));
        }
    }
}
