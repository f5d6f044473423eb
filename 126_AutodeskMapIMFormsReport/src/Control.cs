/*
 * A label that stands in for one report control on a design surface and keeps its pixel position
 * and size in step with a definition stored in thousandths of an inch. Setting TopMm, LeftMm,
 * HeightMm or WidthMm converts the value to display units (hundredths of an inch), scales it by
 * the monitor DPI and moves or sizes the label. Moving or resizing the label runs the reverse path
 * and writes the result back into ControlDefinition. The Delete key removes that definition from
 * its zone, and WordWrap chooses between two ways of painting the text.
 */
using System;
using Autodesk.Gis.Map.HiPPI;
using Microsoft.VisualBasic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// Create Control
    /// </summary>
    internal class Control : Label
    {
		/// <summary>
		/// DpixXScale
		/// </summary>
		private readonly double mDpiXScale;

		/// <summary>
		/// DpiYScale
		/// </summary>
		private readonly double mDpiYScale;

        /// <summary>
        /// Control Definition
        /// </summary>
        private Definition.Control mControlDefinition;

        /// <summary>
        /// Top Mm
        /// </summary>
        private int mTopMm;

        /// <summary>
        /// Top
        /// </summary>
        private int mTop;

        /// <summary>
        /// Left Mm
        /// </summary>
        private int mLeftMm;

        /// <summary>
        /// Left
        /// </summary>
        private int mLeft;

        /// <summary>
        /// Height Mm
        /// </summary>
        private int mHeightMm;

        /// <summary>
        /// Height
        /// </summary>
        private int mHeight;

        /// <summary>
        /// Width Mm
        /// </summary>
        private int mWidthMm;

        /// <summary>
        /// Width
        /// </summary>
        private int mWidth;

        /// <summary>
        /// Word Wrap
        /// </summary>
        private Boolean mWordWrap;

        /// <summary>
        /// Initialize New Instance Controls
        /// </summary>
        public Control()
        {

            Resize += Control_Resize;
            Move += Control_Move;
            KeyPress += Control_KeyPress;
            KeyUp += Control_KeyUp;
			// The scale factors are read once here and are readonly, so every later conversion in
			// both directions uses the DPI seen at construction.
			mDpiXScale = HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
			mDpiYScale = HiDpi.GetMonitorDpiYScale(IntPtr.Zero);
            mTopMm = 0;
            mTop = 0;
            mLeftMm = 0;
            mLeft = 0;
            mHeightMm = 0;
            mHeight = 0;
            mWidthMm = 0;
            mWidth = 0;
            mWordWrap = false;
        }

        /// <summary>
        /// Control Definition
        /// </summary>
        public Definition.Control ControlDefinition
        {
            get {
                return mControlDefinition;
            }
            set {
                mControlDefinition = value;
            }
        }

        /// <summary>
        /// Control_Resize
        /// </summary>
        private void Control_Resize(object sender, EventArgs e)
        {
			// Pixels are divided by the DPI scale to get display units. Example: at scale 1.5, a
			// height of 150 px gives 100, which is one inch, or 1000 in the definition.
			int tempHeight = (int)Math.Round(Height / mDpiYScale);

			// mHeight holds the display value from the last HeightMm set. When the label was sized
			// by that setter, the values match and nothing is written back, so a round trip does
			// not rewrite the definition with a rounded value. When they differ, ControlDefinition
			// must already be assigned, because it is dereferenced here.
			if (mHeight != tempHeight)
			{
				ControlDefinition.Height = PrinterUnitConvert.Convert(tempHeight, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch);
			}

			int tempWidth = (int)Math.Round(Width / mDpiXScale);

			if (mWidth != tempWidth)
			{
				ControlDefinition.Width = PrinterUnitConvert.Convert(tempWidth, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch);
			}
        }

        /// <summary>
        /// Control_Move
        /// </summary>
        private void Control_Move(object sender, EventArgs e)
        {
            // Same reverse conversion as in Control_Resize, for position. Only the Top and Left
            // values that differ from the ones cached by the TopMm and LeftMm setters are stored
            // back.
            int tempTop = (int)Math.Round(this.Top / mDpiYScale);

            if (mTop != tempTop)
            {
                this.ControlDefinition.Top = PrinterUnitConvert.Convert(tempTop, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch);
            }

            int tempLeft = (int)Math.Round(this.Left / mDpiXScale);

            if (mLeft != tempLeft)
            {
                this.ControlDefinition.Left = PrinterUnitConvert.Convert(tempLeft, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch);
            }
        }

        /// <summary>
        /// Top Mm
        /// </summary>
        public int TopMm
        {
            get {
                return mTopMm;
            }
            set {
                mTopMm = value;
                // Example: 1000 thousandths of an inch becomes 100 display units. At a DPI scale
                // of 1.25 this gives a Top of 125 px.
                mTop = PrinterUnitConvert.Convert(value, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);

				int tempTop = (int)Math.Round(mTop * mDpiYScale);

				// Assigning Top raises Move, and Control_Move then finds mTop unchanged. The
				// comparison also skips a Move event when the pixel value is already right.
				if (Top != tempTop)
				{
					Top = tempTop;
				}
            }
        }

        /// <summary>
        /// Left Mm
        /// </summary>
        public int LeftMm
        {
            get {
                return mLeftMm;
            }
            set {
                mLeftMm = value;
                // Same conversion as TopMm, using the horizontal DPI scale.
                mLeft = PrinterUnitConvert.Convert(mLeftMm, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);

				int tempLeft = (int)Math.Round(mLeft * mDpiXScale);

				if (Left != tempLeft)
				{
					Left = tempLeft;
				}
            }
        }

        /// <summary>
        /// Height Mm
        /// </summary>
        public int HeightMm
        {
            get {
                return mHeightMm;
            }
            set {
                mHeightMm = value;
                mHeight = PrinterUnitConvert.Convert(value, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);

				int tempHeight = (int)Math.Round(mHeight * mDpiYScale);

				// Setting Height raises Resize. Control_Resize compares against the mHeight stored
				// just above, so it does not write the definition back.
				if (Height != tempHeight)
				{
					Height = tempHeight;
				}
            }
        }

        /// <summary>
        /// Width Mm
        /// </summary>
        public int WidthMm
        {
            get {
                return mWidthMm;
            }
            set {
                mWidthMm = value;
                mWidth = PrinterUnitConvert.Convert(value, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);

				int tempWidth = (int)Math.Round(mWidth * mDpiXScale);

				if (Width != tempWidth)
				{
					Width = tempWidth;
				}
            }
        }

        /// <summary>
        /// Control_KeyPress
        /// </summary>
        private void Control_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Control_KeyUp
        /// </summary>
        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the Delete key acts. The definition is removed from the control list of the
            // zone it belongs to.
            if (e.KeyCode == Keys.Delete)
            {
                mControlDefinition.Zone.Controls.Remove(mControlDefinition);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Word Wrap
        /// </summary>
        public bool WordWrap
        {
            set
            {
                mWordWrap = value;
                // Refresh repaints at once, so OnPaint switches between its two drawing paths as
                // soon as the flag changes.
                Refresh();
            }
            get
            {
                return mWordWrap;
            }
        }

        /// <summary>
        /// OnPaint
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // With wrapping on, the base Label paints, which wraps text inside the client area.
            if (WordWrap == true)
            {
                base.OnPaint(e);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    // DrawString with a point and no layout rectangle draws the text on one line
                    // from an offset of 1 px. It ignores TextAlign, and text past the right edge
                    // is cut off.
                    e.Graphics.DrawString(Text, Font, brush, 1, 0);
                }
            }
        }

    }
}
