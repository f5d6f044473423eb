/*
 * Option page that loads map settings from the application settings database into its controls on
 * Load, and writes them back on Unload unless the unload is cancelled. Load keeps the settings it
 * read in _mapSettingsRead. SaveSettings copies them, overwrites the copy from the controls, and
 * writes only what differs from that baseline. It then pushes the same values into the active
 * document's settings and raises the static MapSettingsChanged event. Each checkbox decides
 * whether its text box is editable. The zoom magnification factor is stored as 100 divided by the
 * factor.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.OptionPages;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// This class displays MapOptionsForm for WebLayout. User can set different options to his preference.
    /// </summary>
    public partial class MapOptionFormWeb : ApplicationOptionPage
    {
        /// <summary>
        /// Stays null until the Load handler runs, so SaveSettings relies on Load having run first.
        /// </summary>
        private MapSettings _mapSettingsRead;

        /// <summary>
		/// Constructor
		/// </summary>
        public MapOptionFormWeb()
        {
            InitializeComponent();
            HelpUrl = Autodesk.Map.IM.Map.Properties.Resources.Help_MapOptionsForm;
        }

        /// <summary>
        /// Saves the MapOptions.
        /// </summary>
        public void SaveSettings()
        {
            // Works on a copy so that _mapSettingsRead stays unchanged as the baseline for
            // WriteDifferences below.
            MapSettings ms = new MapSettings(_mapSettingsRead);
            ms.TrackPropertyChanges = false;

            double magnificationFactor = zoomFactorControlWeb1.MagnificationFactor;
            // Factor 2 is stored as 50, and factor 0.5 as 200. A factor of 0 is stored as 0 to
            // avoid dividing by zero. The Load handler reverses the same mapping.
            ms.ZoomRatioForHighlight = (0 == magnificationFactor) ? 0 : (100 / magnificationFactor);
            // Convert.ToInt32 rounds a fractional decimal to the nearest integer, with ties going
            // to the even number: 400.5 becomes 400.
            ms.ZoomPointWidth = Convert.ToInt32(zoomFactorControlWeb1.ZoomPointWidth);
            ms.ZoomPointHeight = Convert.ToInt32(zoomFactorControlWeb1.ZoomPointHeight);
            ms.SearchNeighbourPointsWhileDigitizing = chkVicinity.Checked;
            ms.WebSnapEnabled = chkWebSnap.Checked;
            double tmp;
            // The vicinity is taken only when the box is checked and the text parses to a positive
            // number. Otherwise the value copied from the loaded settings remains.
            if (chkVicinity.Checked)
            {
                bool result = Double.TryParse(txtVicinity.Text, out tmp);
                if (result == true && tmp > 0)
                {
                    ms.NeighbourPointsVicinity = tmp;
                }
            }
            if (chkWebSnap.Checked)
            {
                bool result = Double.TryParse(txtSnapRadius.Text, out tmp);
                // The radius is replaced, and the restart message shown, only for a positive
                // parsed value that differs from the current radius.
                if (result == true && tmp > 0 && Math.Abs(ms.WebSnapRadius - tmp) > Double.Epsilon)
                {
                    ms.WebSnapRadius = Convert.ToDouble(txtSnapRadius.Text);
                    Application.MessageBox(Autodesk.Map.IM.Map.Properties.Resources.PleaseRestartTBWeb);
                }
            }

            Database db = Application.Settings;
            ms.WriteDifferences(db, this._mapSettingsRead);

            // With an active document, its own settings receive the same seven values. toChange
            // holds what is stored there and serves as the baseline, so only values that differ
            // from the document's current ones are written.
            Document doc = Application.Documents.Active;
            if (doc != null)
            {
                Database docDb = doc.Settings;
                MapSettings toChange = new MapSettings(docDb);
                MapSettings oldToChange = new MapSettings(toChange);

                oldToChange.ZoomRatioForHighlight = ms.ZoomRatioForHighlight;
                oldToChange.ZoomPointWidth = ms.ZoomPointWidth;
                oldToChange.ZoomPointHeight = ms.ZoomPointHeight;
                oldToChange.NeighbourPointsVicinity = ms.NeighbourPointsVicinity;
                oldToChange.SearchNeighbourPointsWhileDigitizing = ms.SearchNeighbourPointsWhileDigitizing;
                oldToChange.WebSnapEnabled = ms.WebSnapEnabled;
                oldToChange.WebSnapRadius = ms.WebSnapRadius;
                oldToChange.WriteDifferences(docDb, toChange);
            }

            // Raised after both databases have been written, carrying the new settings object.
            if (MapSettingsChanged != null)
            {
                MapSettingsChanged(this, new MapSettings.ChangedArgs(ms));
            }
        }

        #region Events
        /// <summary>
        /// MapSettings changed event
        /// </summary>
        static internal event MapSettings.ChangedEventHandler MapSettingsChanged;
        #endregion

        #region EventHandler
        /// <summary>
        /// Settings are saved only when the unload is not cancelled.
        /// </summary>
        private void MapOptionFormWeb_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            if (!e.Cancel)
                SaveSettings();
        }

        private void MapOptionFormWeb_Load(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Forms.Document doc = Application.Documents.Active;
            if (doc != null)
            {
                // Unit symbols are filled into the labels only when a document is active.
                // Otherwise the labels keep their resource texts.
                MeasuringUnit unit = doc.Connection.GetUnit(MeasuringUnitType.Distance);
                UnitDefinition unitDefinition = UnitDefinitions.UnitDef(unit);
                zoomFactorControlWeb1.LengthUnitText = string.Format(Autodesk.Map.IM.Map.Properties.Resources.sLengthLabelText, unitDefinition.DefaultSymbol);
                chkVicinity.Text = string.Format(Autodesk.Map.IM.Map.Properties.Resources.sVicinity, unitDefinition.DefaultSymbol);
            }
            // read settings
            zoomFactorControlWeb1.ConfigurationPointText = Autodesk.Map.IM.Map.Properties.Resources.msgMapViewSizeDefinedWidthHeight;
            zoomFactorControlWeb1.ConfigurationText = Autodesk.Map.IM.Map.Properties.Resources.msgMapViewSizeComputedByMagnificationFactor;
            zoomFactorControlWeb1.Title = Autodesk.Map.IM.Map.Properties.Resources.titleZoom;
            this.Text = Autodesk.Map.IM.Map.Properties.Resources.MapOptions_Text;
            Database db = Application.Settings;
            _mapSettingsRead = new MapSettings(db);
            chkVicinity.Checked = _mapSettingsRead.SearchNeighbourPointsWhileDigitizing;
            txtVicinity.Text = _mapSettingsRead.NeighbourPointsVicinity.ToString();
            // Each text box is read-only while its feature is off, the same rule the click
            // handlers apply.
            txtVicinity.ReadOnly = !_mapSettingsRead.SearchNeighbourPointsWhileDigitizing;
            chkWebSnap.Checked = _mapSettingsRead.WebSnapEnabled;
            txtSnapRadius.Text = _mapSettingsRead.WebSnapRadius.ToString();
            txtSnapRadius.ReadOnly = !_mapSettingsRead.WebSnapEnabled;
            zoomFactorControlWeb1.ZoomPointHeight = (decimal)_mapSettingsRead.ZoomPointHeight;
            zoomFactorControlWeb1.ZoomPointWidth = (decimal)_mapSettingsRead.ZoomPointWidth;

            // Reverses the stored ratio: a stored 50 is shown as factor 2, and a stored 0 is shown
            // as 0.
            double zoomFactor = _mapSettingsRead.ZoomRatioForHighlight;
            if (0 == zoomFactor)
                zoomFactorControlWeb1.MagnificationFactor = 0;
            else
                zoomFactorControlWeb1.MagnificationFactor = (100 / _mapSettingsRead.ZoomRatioForHighlight);
        }

        /// <summary>
        /// Re-evaluated on each click, so each text box is editable only while its checkbox is
        /// checked.
        /// </summary>
        private void chkVicinity_Click(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null) { txtVicinity.ReadOnly = !checkBox.Checked; }
        }
        private void chkWebSnap_Click(object sender, System.EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null) { txtSnapRadius.ReadOnly = !checkBox.Checked; }
        }
        #endregion
    }
}
