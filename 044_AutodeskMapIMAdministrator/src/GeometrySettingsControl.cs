/*
 * Holds a feature class's geometry fields as text boxes, radio buttons and an SRS combo. The
 * fields start from constants for a new class, or are filled from an existing FeatureClass through
 * SelectedFeatureClass. The number properties parse the text with the current culture and fall
 * back to the TBConnection defaults, so a caller always gets a number, even from bad input.
 * ValidateUserInput is the step that marks wrong boxes for the user. Panels group the fields so a
 * caller can enable or hide whole sections.
 */
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Forms.UserControls.SpatialSettings;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// The geometry page of the feature class form: dimension, tolerance, coordinate system, spatial
    /// mask and extent of a new feature class, or those of an existing one shown read-only.
    /// </summary>
    public class GeometrySettingsControl : UserControl
    {
        internal SrsComboBox cbxSRID;
        private readonly RadioButton rb2D;
        private readonly RadioButton rb3D;
        private readonly TextBox tbxTolerance;
        private readonly TextBox tbxSpatialMask;
        private readonly TextBox tbxJobBuffer;
        /// <summary>
        /// Six boxes in the fixed order MinX, MaxX, MinY, MaxY, MinZ, MaxZ. The constructor
        /// defaults, SelectedFeatureClass and the Min/Max getters all use this index order.
        /// </summary>
        private readonly TextBox[] extent;
        private readonly Panel panelSRID;
        private readonly Panel panelTolerance;
        private readonly Panel panelMinMax;
        private FeatureClass selectedFeatureClass;

        public GeometrySettingsControl()
        {
            cbxSRID = new SrsComboBox { Dock = DockStyle.Top };
            rb2D = new RadioButton { Text = "2D", Checked = true, AutoSize = true };
            // Both buttons go into one panel, so they form one exclusive group, and Left 60 places
            // 3D beside 2D.
            rb3D = new RadioButton { Text = "3D", AutoSize = true, Left = 60 };
            tbxTolerance = new TextBox { Dock = DockStyle.Top, Text = TBConnection.CONST_DefaultTolerance.ToString(CultureInfo.CurrentCulture) };
            tbxSpatialMask = new TextBox { Dock = DockStyle.Top, Text = FeatureClass.DefaultSpatialMask };
            // Hidden until ShowJobBuffer is set, yet its text still starts as 0, so JobBuffer and
            // ValidateUserInput see a number.
            tbxJobBuffer = new TextBox { Dock = DockStyle.Top, Visible = false, Text = 0.ToString(CultureInfo.CurrentCulture) };
            extent = new TextBox[6];
            // Six rows 22 pixels apart, matching Top = i * 22 below, so 132 pixels hold all six
            // boxes.
            panelMinMax = new Panel { Dock = DockStyle.Top, Height = 6 * 22 };
            double[] defaults = { TBConnection.CONST_DefaultMinX, TBConnection.CONST_DefaultMaxX, TBConnection.CONST_DefaultMinY,
                                  TBConnection.CONST_DefaultMaxY, TBConnection.CONST_DefaultMinZ, TBConnection.CONST_DefaultMaxZ };
            for (int i = 0; i < extent.Length; i++)
            {
                // Written with the current culture, the same culture ParseOr and ValidateUserInput
                // read with, so the defaults parse back as numbers.
                extent[i] = new TextBox { Top = i * 22, Width = 120, Text = defaults[i].ToString(CultureInfo.CurrentCulture) };
                panelMinMax.Controls.Add(extent[i]);
            }
            Panel panelDimension = new Panel { Dock = DockStyle.Top, Height = 24 };
            panelDimension.Controls.Add(rb2D);
            panelDimension.Controls.Add(rb3D);
            panelSRID = new Panel { Dock = DockStyle.Top, Height = cbxSRID.Height };
            panelSRID.Controls.Add(cbxSRID);
            // Three text box heights hold the tolerance, spatial mask and job buffer boxes stacked
            // in this panel.
            panelTolerance = new Panel { Dock = DockStyle.Top, Height = 3 * tbxTolerance.Height };
            panelTolerance.Controls.Add(tbxJobBuffer);
            panelTolerance.Controls.Add(tbxSpatialMask);
            // Top-docked controls added later dock first, so in this panel tolerance sits on top,
            // then spatial mask, then job buffer. The same rule orders the four panels below, from
            // dimension at the top down to the extent.
            panelTolerance.Controls.Add(tbxTolerance);
            Controls.Add(panelMinMax);
            Controls.Add(panelTolerance);
            Controls.Add(panelSRID);
            Controls.Add(panelDimension);
        }

        public TBConnection Connection { get; set; }

        public bool SRIDPanelEnabled
        {
            get { return panelSRID.Enabled; }
            set { panelSRID.Enabled = value; }
        }

        /// <summary>
        /// Disabling this panel disables the spatial mask box too, not only tolerance and buffer.
        /// </summary>
        public bool ToleranceBufferEnabled
        {
            get { return panelTolerance.Enabled; }
            set { panelTolerance.Enabled = value; }
        }

        /// <summary>The job buffer field is shown for job enabled classes only.</summary>
        public bool ShowJobBuffer
        {
            get { return tbxJobBuffer.Visible; }
            set { tbxJobBuffer.Visible = value; }
        }

        public double JobBuffer
        {
            get { return ParseOr(tbxJobBuffer, 0d); }
        }

        /// <summary>
        /// Sets both buttons, but the getter reads only the 2D one.
        /// </summary>
        public bool DimensionEnabled
        {
            get { return rb2D.Enabled; }
            set { rb2D.Enabled = rb3D.Enabled = value; }
        }

        public bool ShowMinMax
        {
            get { return panelMinMax.Visible; }
            set { panelMinMax.Visible = value; }
        }

        /// <summary>1 selects 3D, 2 selects 2D; 0 leaves the choice as it is.</summary>
        public int DimensionSettings
        {
            // Never returns 0. It reports 1 for 3D and 2 for 2D, the same codes the setter takes.
            get { return rb3D.Checked ? 1 : 2; }
            set
            {
                if (value == 1) rb3D.Checked = true;
                else if (value == 2) rb2D.Checked = true;
            }
        }

        public bool DimensionChecked { get; set; }
        public bool SpatialRelateSettingsChecked { get; set; }
        public bool ToleranceAndBufferChecked { get; set; }
        public bool XCoordChecked { get; set; }
        public bool YCoordChecked { get; set; }
        public bool ZCoordChecked { get; set; }

        public int GeomSettingsControlHeight
        {
            get { return Height; }
            set { Height = value; }
        }

        /// <summary>Shows an existing feature class's geometry settings.</summary>
        public FeatureClass SelectedFeatureClass
        {
            get { return selectedFeatureClass; }
            set
            {
                selectedFeatureClass = value;
                // A null class is stored, but the fields keep showing what they held.
                if (value == null) return;
                // A class with 3 dimensions maps to code 1 (3D); any other count, such as 2, maps
                // to 2D.
                DimensionSettings = value.Dimensions == 3 ? 1 : 2;
                tbxTolerance.Text = value.Tolerance.ToString(CultureInfo.CurrentCulture);
                tbxSpatialMask.Text = value.SpatialMask;
                tbxJobBuffer.Text = value.JobBuffer.ToString(CultureInfo.CurrentCulture);
                double[] values = { value.MinX, value.MaxX, value.MinY, value.MaxY, value.MinZ, value.MaxZ };
                for (int i = 0; i < extent.Length; i++) extent[i].Text = values[i].ToString(CultureInfo.CurrentCulture);
                // The default is set before the combo is filled, as in FillUpSRIDCombo.
                // CoordinateSystem falls back to it when nothing is selected.
                cbxSRID.DefaultCoordinateSystem = value.CoordinateSystem;
                cbxSRID.FillUpSRIDCombo(value.Connection.Identifier, value.Connection);
            }
        }

        public void FillUpSRIDCombo(ConnectionIdentifier identifier, TBConnection connection, ICsDescription coordinateSystem)
        {
            cbxSRID.DefaultCoordinateSystem = coordinateSystem;
            cbxSRID.FillUpSRIDCombo(identifier, connection);
        }

        public int Dimensions
        {
            get { return rb3D.Checked ? 3 : 2; }
        }

        public double Tolerance
        {
            // Unparsable text yields the default: with the text abc this returns
            // CONST_DefaultTolerance, so ValidateUserInput must run first to catch it.
            get { return ParseOr(tbxTolerance, TBConnection.CONST_DefaultTolerance); }
        }

        public string SpatialMask
        {
            // Only a null or empty text falls back; a text of blanks is returned as typed.
            get { return string.IsNullOrEmpty(tbxSpatialMask.Text) ? FeatureClass.DefaultSpatialMask : tbxSpatialMask.Text; }
        }

        /// <summary>The chosen coordinate system, else the one the control was filled with.</summary>
        public ICsDescription CoordinateSystem
        {
            get
            {
                CoordinateSystemDetails details = cbxSRID.SelectedCoordinateSystem;
                return details != null ? details.CoordinateSystem : cbxSRID.DefaultCoordinateSystem;
            }
        }

        public double MinX { get { return ParseOr(extent[0], TBConnection.CONST_DefaultMinX); } }
        public double MaxX { get { return ParseOr(extent[1], TBConnection.CONST_DefaultMaxX); } }
        public double MinY { get { return ParseOr(extent[2], TBConnection.CONST_DefaultMinY); } }
        public double MaxY { get { return ParseOr(extent[3], TBConnection.CONST_DefaultMaxY); } }
        public double MinZ { get { return ParseOr(extent[4], TBConnection.CONST_DefaultMinZ); } }
        public double MaxZ { get { return ParseOr(extent[5], TBConnection.CONST_DefaultMaxZ); } }

        /// <summary>Marks every field that does not hold a number; true when all do.</summary>
        public bool ValidateUserInput(ErrorProvider errorProvider)
        {
            bool valid = true;
            // The spatial mask is not checked, and the job buffer is checked even while hidden.
            TextBox[] numbers = { tbxTolerance, tbxJobBuffer, extent[0], extent[1], extent[2], extent[3], extent[4], extent[5] };
            foreach (TextBox box in numbers)
            {
                double d;
                bool ok = double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d);
                // An empty string clears a mark left by an earlier failed check.
                errorProvider.SetError(box, ok ? string.Empty : Properties.Resources.NoValidNumberForToleranceOrBuffer);
                // Combined with &= instead of returning early, so every bad box is marked in one
                // pass.
                valid &= ok;
            }
            return valid;
        }

        private static double ParseOr(TextBox box, double fallback)
        {
            double d;
            // NumberStyles.Float accepts a sign, a decimal separator, an exponent and surrounding
            // white space, but no group separators. So 1e-3 parses, while 1,000.5 fails where the
            // comma is a group separator.
            return double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : fallback;
        }
    }
}
