using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// This is the UserControl for setting the ZoomFactor for the whole application.
    /// </summary>
    public partial class ZoomFactorControl : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ZoomFactorControl()
        {
            InitializeComponent();
            // errorProvider1 is created in InitializeComponent, so the DPI-aware icon can only be
            // loaded after that call.
            Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Get/Set the value for POI width.
        /// </summary>
        public decimal ZoomPointWidth
        {
            get { return nudDefaultWidth.Value; }
            // NumericUpDown rejects values outside its Minimum..Maximum (1 to 1,000,000,000) with
            // ArgumentOutOfRangeException, so callers must keep to that range.
            set { nudDefaultWidth.Value = value; }
        }
        /// <summary>
        /// gets/sets the value for POI height
        /// </summary>
        public decimal ZoomPointHeight
        {
            get { return nudDefaultHeight.Value; }
            set { nudDefaultHeight.Value = value; }
        }
        /// <summary>
        /// Get/Set the magnification factor for map zoom.
        /// </summary>
        public double MagnificationFactor
        {
            get
            {
                // Rounded to one decimal to match the spinner's DecimalPlaces, e.g. 2.46 becomes
                // 2.5.
                decimal zoomFactor = Math.Round(nudMagnificationFactor.Value, 1);
                return Convert.ToDouble(zoomFactor);
            }
            set
            {
                // Values outside 0..Int32.MaxValue (the spinner's range) are ignored instead of
                // throwing. NaN fails both tests and is ignored too.
                if (value >= 0 && value <= Int32.MaxValue)
                {
                    nudMagnificationFactor.Value = Convert.ToDecimal(value);
                }
            }
        }
        /// <summary>
        /// Sets the group box title.
        /// </summary>
        public string Title { set { groupBoxMain.Text = value; } }
        /// <summary>
        /// Sets the points label
        /// </summary>
        public string ConfigurationPointText { set { lblInfo.Text = value; } }
        /// <summary>
        /// Sets the linestring label text.
        /// </summary>
        public string ConfigurationText { set { lblInfo2.Text = value; } }
        /// <summary>
        /// Sets the length unit info text
        /// </summary>
        public string LengthUnitText { set { lblLengthUnitHeight.Text = lblLengthUnitWidth.Text = value; } }
        #endregion

        /// <summary>
        /// Only sets or clears the error icon. It never sets e.Cancel, so focus can still leave the
        /// control with bad text.
        /// </summary>
        private void nudMagnificationFactor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Convert.ToDouble(nudMagnificationFactor.Text);
                errorProvider1.SetError(nudMagnificationFactor, string.Empty);
            }
            catch (FormatException)
            {
                errorProvider1.SetError(nudMagnificationFactor, Autodesk.Map.IM.Map.Properties.Resources.errorNumberFormatException);

            }
            catch (OverflowException)
            {
                errorProvider1.SetError(nudMagnificationFactor, String.Format(Autodesk.Map.IM.Map.Properties.Resources.errorNumberOverflowException, double.MinValue, double.MaxValue));
            }
        }
    }
}
