/*
 * Stores three numbers under one settings theme at user level: an initial plot scale and the X and
 * Y of an initial origin. Each public getter and setter passes a fixed key to GetValue or
 * SetValue, which talk to the settings database reached through the IPlotSettings connection. NaN
 * stands for "no value": setting NaN deletes the key, and reading a missing key gives NaN.
 */
using System;

using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Plot.Data
{
    internal class PlotInitialSettings : IPlotInitialSettings
    {
        /// <summary>
        /// Appended to the plot settings theme, so these values sit in their own sub-theme; a theme
        /// "Plot" becomes "Plot.PlotCreationSettings".
        /// </summary>
        private readonly string InitialSettingsTheme = ".PlotCreationSettings";

        private const string InitialScaleKey = "INITIAL_SCALE";
        private const string InitialOriginXKey = "INITIAL_ORIGIN_X";
        private const string InitialOriginYKey = "INITIAL_ORIGIN_Y";

        private IPlotSettings settings;
        private string theme;

        public PlotInitialSettings(IPlotSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            this.settings = settings;
            // The theme is fixed here, so a later change to settings.Theme does not move where
            // this instance reads and writes.
            this.theme = settings.Theme + InitialSettingsTheme;
        }

        public double GetScale()
        {
            return GetValue(InitialScaleKey);
        }

        public void SetScale(double scaleValue)
        {
            SetValue(InitialScaleKey, scaleValue);
        }

        public double GetOriginX()
        {
            return GetValue(InitialOriginXKey);
        }

        public void SetOriginX(double originXValue)
        {
            SetValue(InitialOriginXKey, originXValue);
        }

        public double GetOriginY()
        {
            return GetValue(InitialOriginYKey);
        }

        public void SetOriginY(double originYValue)
        {
            SetValue(InitialOriginYKey, originYValue);
        }

        private double GetValue(string key)
        {
            Autodesk.Map.IM.Settings.Database settings = this.settings.Connection.Document.Settings;
            // A key that was never written, or was removed by SetValue with NaN, reads back as
            // NaN.
            if (!settings.Exists(this.theme, key, Dependency.User))
            {
                return double.NaN;
            }

            // double.MinValue is the read default and is then mapped to NaN, so a stored
            // double.MinValue also comes back as NaN.
            double value = settings.ReadDouble(new string[] { this.theme }, key, Dependency.User, double.MinValue);
            if (double.MinValue.Equals(value))
            {
                return double.NaN;
            }

            return value;
        }

        private void SetValue(string key, double value)
        {
            Autodesk.Map.IM.Settings.Database settings = this.settings.Connection.Document.Settings;
            // NaN removes the entry instead of writing it, which keeps GetValue's "missing means
            // NaN" rule.
            if (double.IsNaN(value))
            {
                settings.Delete(this.theme, key, Dependency.User);
                return;
            }

            settings.Write(this.theme, key, Dependency.User, value);
        }
    }
}
