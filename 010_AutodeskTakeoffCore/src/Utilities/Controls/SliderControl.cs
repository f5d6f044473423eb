using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A plain horizontal slider between Minimum and Maximum (the navigator's zoom, in percent);
    /// ValueChanged is raised when the user moves it or Value is set.
    /// </summary>
    public class SliderControl : TrackBar
    {
        public SliderControl()
        {
            TickStyle = TickStyle.None;
            AutoSize = false;
        }
    }
}
