using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// Customized take-off object (plugin take-off object) property control
    /// </summary>
    public partial class UndefinedTakeoffObjectPropertyControl : UserControl, ITakeoffItemGeneralData
    {

        /// <summary>
        /// init
        /// </summary>
        /// <param name="item"></param>
        public UndefinedTakeoffObjectPropertyControl(ITakeoffItem item)
        {
            // The panel colour is set three times: the designer colour, then the current
            // colour-wheel colour, then the item's colour. With a null item the panel keeps the
            // colour-wheel colour and the opacity box keeps its designer setting.
            InitializeComponent();
            mPanelColor.BackColor = Autodesk.Takeoff.Utilities.Color.ColorWheel.CurrentColor;
            ShowObjectGeneralProperty(item);
        }

        private void ShowObjectGeneralProperty(ITakeoffItem item)
        {
            if (item != null)
            {                
                // Alpha is forced to 255, so the swatch is always opaque. Opacity is shown only as
                // a percentage in the combo box.
                mPanelColor.BackColor = System.Drawing.Color.FromArgb(255, item.Color);
                // The trailing "%" is what the Opacity getter splits on, so the two stay in step.
                // For example, 45 is shown as "45%" and read back as "45".
                mComboBoxOpacity.Text = item.Opacity.ToString(CultureInfo.CurrentCulture) + "%";
            }
        }

        #region ITakeoffItemGeneralData Members
        /// <summary>
        /// Height value user specified.
        /// </summary>
        public string HeightValue
        {
            // This panel has no size inputs, so every size value and unit member returns null.
            get { return null; }
        }
        /// <summary>
        /// Height uom user selected.
        /// </summary>
        public string HeighUOM
        {
            get { return null; }
        }
        /// <summary>
        /// Width value user specified.
        /// </summary>
        public string WidthValue
        {
            get { return null; }
        }
        /// <summary>
        /// Width uom user selected.
        /// </summary>
        public string WidthUOM
        {
            get { return null; }
        }
        /// <summary>
        /// Thickness value user specified.
        /// </summary>
        public string ThicknessValue
        {
            get { return null; }
        }
        /// <summary>
        /// Thickness uom user selected.
        /// </summary>
        public string ThicknessUOM
        {
            get { return null; }
        }
        /// <summary>
        /// Opacity user specified.
        /// </summary>
        public string Opacity
        {
            // Whitespace-only text gives null. Otherwise the text before the first '%' is returned
            // untrimmed, so " 45%" gives " 45", "45" gives "45" and "%" gives an empty string.
            get { if (!(string.IsNullOrEmpty(mComboBoxOpacity.Text.ToString().Trim())))
            {
                string[] returnValue = mComboBoxOpacity.Text.ToString().Split(new char[] { '%' });
                if(returnValue.Length>0) return returnValue[0];
            }
            return null; }
            
        }
        /// <summary>
        /// User selected symbol type,if doesn't set symbol, it will return -1;
        /// </summary>
        public int Symbol
        {
            get { return -1; }
        }
        /// <summary>
        /// User selected symbol size,if doesn't set symbol size, it will return -1;
        /// </summary>
        public int SymbolSize
        {
            get { return -1; }
        }
        /// <summary>
        /// Get color user chosen
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return  mPanelColor.BackColor; }
        }
        /// <summary>
        /// Get line width user specified
        /// </summary>
        public double LineWidth
        {
            get { return -1; }
        }

        /// <summary>
        /// Get hatch data user specified
        /// </summary>
        public ITakeoffHatchData HatchData
        {
            get { return null; }
        }
        /// <summary>
        /// Get hatch angle user specified
        /// </summary>
        public double HatchAngle
        {
            // Hatch angle and scale return neutral values (no rotation, unit scale), not the -1
            // used for symbol and line width.
            get { return 0; }
        }

        /// <summary>
        /// Gets the hatch scale.
        /// </summary>
        /// <value>The hatch scale.</value>
        public double HatchScale
        {
            get { return 1; }
        }
        #endregion
    }
}
