using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// This class represents a line used on a dialog.
    /// </summary>
    /// <seealso cref="Button"/>
    /// <seealso cref="CheckBox"/>
    /// <seealso cref="ComboBox"/>
    /// <seealso cref="ComboLookupBox"/>
    /// <seealso cref="DateControl"/>
    /// <seealso cref="GroupBox"/>
    /// <seealso cref="Image"/>
    /// <seealso cref="MultilineTextBox"/>
    /// <seealso cref="ProgressBar"/>
    /// <seealso cref="TabControl"/>
    /// <seealso cref="TextBox"/>
    /// <seealso cref="Timer"/>
    [DialogControl("STATIC", 63)]
    public sealed class Line : Control
    {
        private System.Windows.Forms.Panel _mDesignTimeLine;

        private System.Windows.Forms.Panel mDesignTimeLine
        {
            get
            {
                return _mDesignTimeLine;
            }

            // Synchronized locks on this instance for the whole setter, so two swaps cannot
            // interleave their unhook and hook steps.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaching from the old panel before attaching to the new one keeps exactly one
                // DesignTimeLine_Paint subscription. A replaced panel then no longer calls DrawIt.
                PaintEventHandler handler = DesignTimeLine_Paint;
                System.Windows.Forms.Panel panel = _mDesignTimeLine;
                if (panel is object)
                {
                    panel.Paint -= handler;
                }

                _mDesignTimeLine = value;
                panel = _mDesignTimeLine;
                if (panel is object)
                {
                    panel.Paint += handler;
                }
            }
        }

        private Pen mPen;
        private Pen mPen2;
        private string mForeColor;
        private int mLineSize;
        private bool mVertical;
        private bool mThreeD;

        /// <summary>
        /// Create a new instance of the Line control.
        /// </summary>
        /// <seealso cref="MFormsControl"/>
        public Line() : base()
        {
            mForeColor = Color.Gray.Name;
            mLineSize = 1;
            mVertical = false;
            mThreeD = false;
            if (IsDesktop)
            {
                // Pens are created only on the desktop. Web rendering writes the ForeColor string
                // straight into the HTML.
                mPen = new Pen(Color.Gray);
                // mPen2 is the white highlight pen used only when ThreeD is set. Its width stays
                // at the default.
                mPen2 = new Pen(Color.White);
                ((System.Windows.Forms.Control)Container).Paint += Line_Paint;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Pens and the panel are released only under IsDesktop, because only the desktop path
            // creates them.
            base.Dispose(disposing);
            if (IsDesktop)
            {
                // Unhooking Line_Paint stops the container from drawing this line after disposal.
                if (Container is object)
                {
                    ((System.Windows.Forms.Control)Container).Paint -= Line_Paint;
                }

                if (mDesignTimeLine is object)
                {
                    mDesignTimeLine.Dispose();
                }

                mPen.Dispose();
                mPen2.Dispose();
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the object.
        /// </summary>
        /// <value>The foreground color of the line.</value>
        /// <remarks> This property is read only.</remarks>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="LineSize"/>
        /// <seealso cref="Vertical"/>
        /// <seealso cref="ThreeD"/>
        [DbSerializable]
        [Category("Specific")]
        [Description("DescriptionForeColorLine")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ColorEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "FORECOLOR")]
        public string ForeColor
        {
            get
            {
                return mForeColor;
            }

            set
            {
                // Operators.CompareString treats Nothing as equal to "", so both null and empty
                // fall back to "Gray". This matches the constructor default.
                if (Operators.CompareString(value, "", false) == 0)
                {
                    value = "Gray";
                }

                mForeColor = value;

                // Refresh the Design Time Control if we are in the Design Mode
                RefreshDesignTimeControl();
            }
        }

        /// <summary>
        /// Gets or sets the size of the line to draw.
        /// </summary>
        /// <value>The size of the line, 1 to 9 pixels wide allowed.</value>
        /// <remarks>This is a restricted property that may not function under Feature Services.</remarks>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="ForeColor"/>
        /// <seealso cref="Vertical"/>
        /// <seealso cref="ThreeD"/>
        [DbSerializable]
        [Description("DescriptionLineSize")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "LINESIZE")]
        public int LineSize
        {
            get
            {
                return mLineSize;
            }

            set
            {
                // Out-of-range sizes are clamped instead of rejected, so 0 becomes 1 and 12
                // becomes 9.
                if (value < 1)
                {
                    value = 1;
                }

                if (value > 9)
                {
                    value = 9;
                }

                mLineSize = value;
                RefreshDesignTimeControl();
            }
        }

        /// <summary>
        /// Gets or sets whether the line is drawn in horizontal or vertical orientation.
        /// </summary>
        /// <value>
        /// <para>true for a vertical line and false for a horizontal line.</para>
        /// <para>The default is false.</para>
        /// </value>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="ForeColor"/>
        /// <seealso cref="LineSize"/>
        /// <seealso cref="ThreeD"/>
        [DbSerializable]
        [Description("DescriptionVerticalLine")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "VERTICAL")]
        public bool Vertical
        {
            get
            {
                return mVertical;
            }

            set
            {
                mVertical = value;
                RefreshDesignTimeControl();
            }
        }

        /// <summary>
        /// Gets or sets the Set if the three dimension appearance of the line should be drawn. 
        /// </summary>
        /// <value>true if the line is three dimensional; otherwise, false. The default is false.</value>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="ForeColor"/>
        /// <seealso cref="LineSize"/>
        /// <seealso cref="Vertical"/>
        [DbSerializable("MultiLine")]
        [Description("DescriptionThreeDLine")]
        [Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "MULTILINE")]
        public bool ThreeD
        {
            get
            {
                return mThreeD;
            }

            set
            {
                // ThreeD is persisted under the MultiLine name and MULTILINE column declared
                // above, not under its own name.
                mThreeD = value;
                RefreshDesignTimeControl();
            }
        }

        /// <summary>
        /// Gets or sets the text appearing when the mouse hovers over the control.
        /// </summary>
        /// <value>The tool tip text.</value>
        /// <remarks> This property is unused on line controls.</remarks>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="DialogControl.ForeColor"/>
        /// <seealso cref="DialogControl.Value"/>
        [Browsable(false)]
        public new string ToolTipText
        {
            get
            {
                return base.ToolTipText;
            }

            set
            {
                base.ToolTipText = value;
            }
        }

        /// <summary>
        /// Gets or sets the control id to receive the focus when the return key is pressed.
        /// </summary>
        /// <value>The name of the next control.</value>
        /// <remarks> This property is unused in line controls.</remarks>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="DialogControl.ForeColor"/>
        /// <seealso cref="DialogControl.Value"/>
        [Browsable(false)]
        public new string NextControl
        {
            get
            {
                return base.NextControl;
            }

            set
            {
                base.NextControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the group locked indicator.
        /// </summary>
        /// <value><para>true if the control is locked, false if it is not locked.</para>
        /// <para>The default Is false.</para></value>
        /// <remarks> This property is unused in line controls.</remarks>
        [Browsable(false)]
        public new string GroupLocked
        {
            get
            {
                return base.GroupLocked;
            }

            set
            {
                base.GroupLocked = value;
            }
        }

        /// <summary>
        /// Refresh the Design Time Control only if we are in the Design Mode.
        /// </summary>
        private void RefreshDesignTimeControl()
        {
            // mDesignTimeLine exists only after OnTBDesignTimeInit, so this refresh must stay
            // limited to design mode.
            if (DesignTimeMode)
            {
                try
                {
                    // ColorTranslator.FromHtml accepts colour names such as "Gray" as well as
                    // "#RRGGBB" forms. An unknown name throws, which the catch turns into a gray
                    // pen of the same width.
                    mPen = new Pen(ColorTranslator.FromHtml(ForeColor), LineSize);
                }

                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    mPen = new Pen(Color.Gray, LineSize);
                    ProjectData.ClearProjectError();
                }

                // Refresh repaints the panel, which runs DesignTimeLine_Paint with the pen just
                // built.
                mDesignTimeLine.Refresh();
            }
        }

        /// <summary>
        /// Raise the design control init event.
        /// </summary>
        /// <param name="e">An empty event.</param>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            ((TextBoxBase)DesignTimeControl).BorderStyle = BorderStyle.None;
            mDesignTimeLine = new System.Windows.Forms.Panel();
            ((System.Windows.Forms.Control)DesignTimeControl).Controls.Add(mDesignTimeLine);
            // Filling the design control lets the panel cover the area that DrawIt measures with
            // Width and Height.
            mDesignTimeLine.Dock = System.Windows.Forms.DockStyle.Fill;
            // The disabled panel takes no mouse or keyboard input of its own.
            mDesignTimeLine.Enabled = false;
            RefreshDesignTimeControl();
        }

        /// <summary>
        /// Raise the design control property changed event.
        /// </summary>
        /// <param name="e">An empty event.</param>
        protected override void OnTBDesignTimePropertyChanged(EventArgs e)
        {
            base.OnTBDesignTimePropertyChanged(e);
            RefreshDesignTimeControl();
        }

        /// <summary>
        /// Raise the design control Support Initialization event.
        /// </summary>
        /// <param name="e">An empty event.</param>
        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            // This step opts the control into web rendering, which is what makes OnTBRender
            // produce output.
            EnableWebSupport = true;
        }

        /// <summary>
        /// Raise the initialization event.
        /// </summary>
        /// <param name="e">Any event.</param>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            // Priorities above 99 are reset to 9. Values up to 99 are kept as they are.
            if (Priority > 99)
            {
                Priority = 9;
            }

            if (IsDesktop)
            {
                try
                {
                    // Here an unparseable ForeColor draws black, while in design mode the same
                    // value draws gray.
                    mPen = new Pen(ColorTranslator.FromHtml(ForeColor), LineSize);
                }

                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    mPen = new Pen(Color.Black, LineSize);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Raise the render event to write the line as HTML.
        /// </summary>
        /// <param name="e">The render event arguments.</param>
        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            var stream = e.Stream;
            // e.x and e.y offset the control's own Left and Top into the page's coordinates.
            if (Vertical)
            {
                // Worked example: Left 100, e.x 10, Width 20 and LineSize 3 give 100 + 10 + 10 -
                // 1.5 = 118.5, and Math.Round's banker's rounding yields 118. This centres the
                // vertical border across the control's width.
                stream.Append("<DIV style='position:absolute; Left:" + Conversions.ToString((long)Math.Round(Left + e.x + Width / 2.0 - LineSize / 2.0)) + "; Top:" + Conversions.ToString(Top + e.y) + "; Width:" + Conversions.ToString(LineSize + 1) + "; height:" + Conversions.ToString(Height) + ";");
                // ForeColor is inserted verbatim, so whatever name or code is stored becomes the
                // CSS colour.
                stream.Append(" BORDER-LEFT:" + ForeColor + " " + Conversions.ToString(LineSize) + "px solid; z-index:101;'></DIV>" + Constants.vbCrLf);
            }
            else
            {
                // Horizontal case of the same centring, applied to Top and Height. The box is
                // LineSize + 1 high, and only its top border is drawn at LineSize pixels.
                stream.Append("<DIV style='position:absolute; Left:" + Conversions.ToString(Left + e.x) + "; Top:" + Conversions.ToString((long)Math.Round(Top + e.y + Height / 2.0 - LineSize / 2.0)) + "; Width:" + Conversions.ToString(Width) + "; height:" + Conversions.ToString(LineSize + 1) + ";");
                stream.Append(" BORDER-TOP:" + ForeColor + " " + Conversions.ToString(LineSize) + "px solid; z-index:101;'></DIV>" + Constants.vbCrLf);
            }
        }

        /// <summary>
        /// Get or set the text value.
        /// </summary>
        /// <value>The value of the control.</value>
        /// <remarks>This property is read only.</remarks>
        /// <seealso cref="DialogControl.DisplayValue"/>
        /// <seealso cref="DialogControl.BackColor"/>
        /// <seealso cref="DialogControl.ForeColor"/>
        public override string Value
        {
            get
            {
                // A line carries no data, so Value is always empty and assignments are ignored.
                return "";
            }

            set
            {
            }
        }

        /// <summary>
        /// Draw either a horizontal or vertical line.
        /// </summary>
        /// <param name="e">The paint event arguments.</param>
        private void DrawIt(PaintEventArgs e)
        {
            if (Vertical)
            {
                // Math.Round uses banker's rounding, so a Width of 5 gives 2.5, which rounds to 2.
                // The checked cast throws OverflowException rather than wrapping.
                int x = checked((int)Math.Round(Width / 2d));
                e.Graphics.DrawLine(mPen, x, 0, x, Height);
                if (ThreeD)
                {
                    // The 3D effect comes from a second line drawn with mPen2, offset LineSize
                    // pixels to the right of the main line's centre.
                    e.Graphics.DrawLine(mPen2, checked(x + LineSize), 0, checked(x + LineSize), Height);
                }
            }
            else
            {
                int y = checked((int)Math.Round(Height / 2d));
                e.Graphics.DrawLine(mPen, 0, y, Width, y);
                if (ThreeD)
                {
                    // Horizontal counterpart: the highlight line sits LineSize pixels below the
                    // main line's centre.
                    e.Graphics.DrawLine(mPen2, 0, checked(y + LineSize), Width, checked(y + LineSize));
                }
            }
        }

        /// <summary>
        /// Occurs when the container is painted to draw the line.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The paint event arguments.</param>
        private void Line_Paint(object sender, PaintEventArgs e)
        {
            // Drawing on the container's surface uses coordinates relative to its top-left corner,
            // from 0 to Width and 0 to Height.
            DrawIt(e);
        }

        /// <summary>
        /// Occurs when the design time line is displayed to draw the line according
        /// to the user specifications.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The paint event arguments.</param>
        private void DesignTimeLine_Paint(object sender, PaintEventArgs e)
        {
            DrawIt(e);
        }

        /// <summary>
        /// Returns whether the control has a tab stop.
        /// </summary>
        /// <value>Always false.</value>
        public override bool HasTabStop
        {
            get
            {
                // Never a tab stop, so keyboard focus skips the line.
                return false;
            }
        }

        /// <summary>
        /// Returns the display value.
        /// </summary>
        /// <value>The display value of this control, which is the empty string.</value>
        public override string DisplayValue
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Add entries to the database
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            var newLine = new LineControl(Dialog.DataDocFormsDialog);
            // A fresh GUID name cannot collide with the name of any other control in the dialog.
            newLine.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(newLine);
            // Id is read only after the new control has been added to the dialog's collection.
            mDataDocFormsControl = newLine;
            Id = newLine.ID;
        }

        /// <summary>
        /// The native desktop control.
        /// </summary>
        /// <value>The native user control which can be displayed.</value>
        /// <remarks>The control cannot be shared among multiple forms.</remarks>
        /// <seealso cref="Button"/>
        /// <seealso cref="CheckBox"/>
        /// <seealso cref="ComboBox"/>
        /// <seealso cref="ComboLookupBox"/>
        /// <seealso cref="DateControl"/>
        /// <seealso cref="GroupBox"/>
        /// <seealso cref="Image"/>
        /// <seealso cref="MultilineTextBox"/>
        /// <seealso cref="ProgressBar"/>
        /// <seealso cref="TabControl"/>
        /// <seealso cref="Label"/>
        /// <seealso cref="TextBox"/>
        /// <seealso cref="Timer"/>
        /// <seealso cref="MFormsControl"/>
        public System.Windows.Forms.UserControl DesktopControl
        {
            get
            {
                DesktopCheck();
                return Container;
            }
        }
    }
}
