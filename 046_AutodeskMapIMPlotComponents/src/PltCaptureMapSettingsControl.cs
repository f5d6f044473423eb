using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// The plot dialog's capture settings zone. The plot dialog lays it out with the sizes of its buttons and
    /// combo boxes; the capture itself runs in the drawing.
    /// </summary>
    public class PltCaptureMapSettingsControl : UserControl, IPltUiControllable
    {
        /// <summary>Gets or sets the size of the zone's buttons.</summary>
        public Size ButtonSizes { get; set; }

        /// <summary>Gets or sets the size of the zone's combo boxes.</summary>
        public Size ComboBoxSizes { get; set; }
    }

    /// <summary>Controls the plot dialog's capture settings zone.</summary>
    public class PltCaptureMapSettingsController : PltUserControlController<PltCaptureMapSettingsControl>
    {
        public PltCaptureMapSettingsController(PltCaptureMapSettingsControl uiControl) : base(uiControl)
        {
        }

        public override bool CanSetActive(bool newIsActive)
        {
            return true;
        }
    }
}
