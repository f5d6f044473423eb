using System.Globalization;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Controls the plot dialog's advanced creation settings zone: the map scale and the map origin the user
    /// typed for the new plot.
    /// </summary>
    public class PltCreateAdvancedSettingsController : PltUserControlController<PltCreateAdvancedSettingsExControl>
    {
        public PltCreateAdvancedSettingsController(PltCreateAdvancedSettingsExControl uiControl) : base(uiControl)
        {
        }

        public override bool CanSetActive(bool newIsActive)
        {
            return true;
        }

        /// <summary>Gets the typed scale and origin, or null while one of them is empty or not a number.</summary>
        internal AdvancedPlotSettings AdvancedSettings
        {
            get
            {
                double scale, originX, originY;
                if (TryParse(UiControl.MapScale, out scale) && TryParse(UiControl.MapOriginX, out originX) &&
                    TryParse(UiControl.MapOriginY, out originY))
                {
                    return new AdvancedPlotSettings(scale, originX, originY);
                }
                return null;
            }
        }

        private static bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }
    }
}
