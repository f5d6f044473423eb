/*
 * Tab page that exposes two connection-point settings as typed properties over the text boxes
 * built in the designer, and runs ReLayoutUnderHiPPI when it loads.
 */
#region Using directives

using System.Windows.Forms;

#endregion

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    using System;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Util;

    public partial class ObservationTabPage : TabPage
    {
        public ObservationTabPage()
        {
            this.InitializeComponent();
            this.Load += ObservationTabPage_Load;
        }
        private void ObservationTabPage_Load(object sender, EventArgs args)
        {
            ReLayoutUnderHiPPI();
        }
        public double? CreateConnectionPointsSearchDistance
        {
            get
            {
                var tolerance = textBoxCreateConnectionPointsSearchDistance.Text;
                var distance = 0d;
                // Empty or unparseable text gives null rather than 0; parsing uses the current
                // culture.
                if (!string.IsNullOrEmpty(tolerance) && double.TryParse(tolerance, out distance))
                {
                    return distance;
                }
                return null;
            }
            set
            {
                // Null clears the box, so reading it back also gives null.
                textBoxCreateConnectionPointsSearchDistance.Text = value?.ToString() ?? string.Empty;
            }
        }

        public string CreateConnectionPointsExcludedFunctionIds
        {
            get
            {
                // Never returns null; the text is passed through without parsing or validation.
                return textBoxCreateConnectionPointsExcludedFunctionIds.Text ?? string.Empty;
            }
            set
            {
                textBoxCreateConnectionPointsExcludedFunctionIds.Text = value;
            }
        }
    }
}
