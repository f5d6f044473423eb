/*
 * Defines a report line control that draws a horizontal or vertical line with a set thickness. At
 * design time a Panel fills the designer control, and its Paint handler draws a black line through
 * the centre of the panel. Setting Vertical or LineSize refreshes the panel so the change shows at
 * once. The properties are stored in TB_RPT_CONTROL columns named by their DbSerializable
 * attributes.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Runtime.CompilerServices;


namespace Autodesk.Map.IM.Forms.Report.Definition.Ctrls
{
    [System.Reflection.Obfuscation(Exclude = true)]
    public class Line : Control
	{
		private Autodesk.Map.IM.Forms.Report.Control mDesignControl;
        private System.Windows.Forms.Panel _mPanel;
        /// <summary>
        /// The setter moves the Paint subscription: it unhooks the handler from the old panel and
        /// hooks it to the new one. A new delegate to the same method counts as equal, so the -=
        /// works.
        /// </summary>
        private System.Windows.Forms.Panel mPanel {
            get { return _mPanel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                System.Windows.Forms.PaintEventHandler h = new System.Windows.Forms.PaintEventHandler(mPanel_Paint);
                System.Windows.Forms.Panel tempPanel = _mPanel;
                if ((tempPanel != null)) {
                    tempPanel.Paint -= h;
                }
                _mPanel = value;
                tempPanel = _mPanel;
                if ((tempPanel != null)) {
                    tempPanel.Paint += h;
                }
            }
        }

		private bool mVertical;
		private int mVerticalAutoHeight;
		private int mLineSize;

		internal Line(Controls controls) : base(controls)
		{
			mVertical = false;
			mVerticalAutoHeight = 0;
			mLineSize = 1;
			// The panel exists only at design time; the Vertical and LineSize setters refresh it
			// only in that case.
			if (IsDesignTime()) {
				mDesignControl = new Autodesk.Map.IM.Forms.Report.Control();
                mPanel = new System.Windows.Forms.Panel();
                
				InitDesignControl(mDesignControl);
				mDesignControl.Controls.Add(mPanel);
				mPanel.Dock = System.Windows.Forms.DockStyle.Fill;
				mPanel.TabStop = false;
				mPanel.Enabled = false;
			}
		}


		[Autodesk.Map.IM.Data.Tools.DbSerializable("Style")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "STYLE")]
		public bool Vertical {
			get { return mVertical; }
			set {
				mVertical = value;
				if (IsDesignTime()) {
					mPanel.Refresh();
				}
			}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("VerticalAutoHeight")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "VERTICALAUTOHEIGHT")]
		public  int VerticalAutoHeight {
			get { return  mVerticalAutoHeight; }
			set {
				mVerticalAutoHeight = value;
			}
		}

		[Autodesk.Map.IM.Data.Tools.DbSerializable("Font_Size")]
		[Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_RPT_CONTROL", "FONT_SIZE")]
		public int LineSize {
			get { return mLineSize; }
			set {
				// Values below 1 are raised to 1, so 0 or -3 both become a 1-pixel line.
				if (value < 1) {
					value = 1;
				}
				mLineSize = value;
				if (IsDesignTime()) {
					 mPanel.Refresh();
				}
			}
		}

		void mPanel_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawIt(e);
		}

		/// <summary>
		/// Finds the centre with Math.Round, which rounds halves to even. A width of 101 gives
		/// 50.5, which rounds to 50, while a width of 103 gives 51.5, which rounds to 52.
		/// </summary>
		private void DrawIt(System.Windows.Forms.PaintEventArgs e)
		{
			Pen p = new Pen(Color.Black, LineSize);
			int X;
			if(Vertical) {
				X = System.Convert.ToInt32(System.Math.Round(mPanel.Width / 2d));
				e.Graphics.DrawLine(p, X, 0, X, mPanel.Height);
			} else {
				int Y = System.Convert.ToInt32(System.Math.Round(mPanel.Height / 2d));
				e.Graphics.DrawLine(p, 0, Y, mPanel.Width, Y);
			}
		}
	}
}
