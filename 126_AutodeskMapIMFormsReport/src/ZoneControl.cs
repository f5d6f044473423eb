/*
 * Provides the design surface of one report zone: a dot grid painted from a cached bitmap, on
 * which placed report controls are dragged, snapped to the raster and resized through two black
 * marker panels. Control_MouseDown, Control_MouseMove and Control_MouseUp are public handlers for
 * the placed controls, and they share the active control and the selection list. Mouse down picks
 * the active control and updates the selection, move drags it, and up snaps it, moves the other
 * selected controls by the same offset and shows the markers. The markers' own handlers then
 * change the active control's width or height. Activation events of the assigned zone tint the
 * panel and clear the selection, and Height exposes a DPI-scaled height that is kept apart from
 * pixel rounding.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Report.Definition;

namespace Autodesk.Map.IM.Forms.Report
{
	internal class ZoneControl : UserControl
	{

        /// <summary>
        /// Vertical DPI scale, read once in the constructor with a zero window handle; Height
        /// divides and multiplies by it to convert between pixels and the scaled height.
        /// </summary>
        private readonly double mDpiYScale;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _PanelInner;
        private System.Windows.Forms.Panel _ctl_MarkerBottom;
        private System.Windows.Forms.Panel _ctl_MarkerRight;
        /// <summary>
        /// Control currently being dragged or resized; it is set on mouse down and mouse up, and
        /// the marker handlers read it.
        /// </summary>
        private Control mActualControl;
        /// <summary>
        /// Horizontal scroll offset of the outer panel, captured when the grid buffer was drawn;
        /// Control_MouseMove compares against it to correct the grab point after scrolling, while
        /// mFocusY stays 0.
        /// </summary>
        private int mFocusX;
        private int mFocusY;
        /// <summary>
        /// True from Control_MouseDown until the first Control_MouseMove or Control_MouseUp, so the
        /// scroll correction runs at most once per press.
        /// </summary>
        private bool mFocusMouseFlag;
        /// <summary>
        /// Drag in progress; it stays set only for left-button presses on unlocked controls.
        /// </summary>
        private bool mLayoutMouseDown;
        private int mLayoutMouseDownY;
        private int mLayoutMouseDownX;
        /// <summary>
        /// Controls selected for group moves; DeMarkAll clears it unless exactly Ctrl or exactly
        /// Shift is held, and its items are enumerated as Label.
        /// </summary>
        private ArrayList mSelectedControls;
        /// <summary>
        /// Position of the active control at mouse down, used to compute the offset that is applied
        /// to the other selected controls.
        /// </summary>
        private int mOldFTop;
        private int mOldFLeft;
        private bool mMarkerRightDown;
        private bool mMarkerBottomDown;
        private Definition.Zone mZoneControlDef;
        /// <summary>
        /// Raster step in display pixels; the grid dots are drawn at twice this spacing, while
        /// positions snap to single steps.
        /// </summary>
        private double mRasterWidth;
        private bool mRasterOn;
        /// <summary>
        /// Cached grid bitmap sized to PanelInner; it is rebuilt on each resize of the panel and
        /// drawn by PanelInner_Paint.
        /// </summary>
        private Bitmap mBuffer;
        /// <summary>
        /// Scaled height, with -1 meaning not yet computed; the Height getter fills it on first
        /// read.
        /// </summary>
        private double mHeight;
        /// <summary>
        /// False only while the Height setter changes base.Height, so ZoneControl_SizeChanged
        /// cannot overwrite the exact value with one recomputed from rounded pixels.
        /// </summary>
        private bool mAllowHeightChange;

        public ZoneControl()
		{
            // Subscribed before InitializeComponent, so sizes applied from resources already
            // update mHeight.
            SizeChanged += ZoneControl_SizeChanged;

            mDpiYScale = Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorDpiYScale(System.IntPtr.Zero);
            this.mFocusMouseFlag = false;
            this.mSelectedControls = new ArrayList();
            this.mRasterWidth = 10;
            this.mRasterOn = true;
            this.mHeight = -1d;
            this.mAllowHeightChange = true;

            InitializeComponent();
			Init();
		}
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The setter moves the Paint, Click and SizeChanged handlers from the old panel to the new
        /// one, unsubscribing the old panel before the new one is subscribed.
        /// </summary>
        internal virtual Panel PanelInner
        {
            get
            {
                return _PanelInner;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                PaintEventHandler paintHandler = PanelInner_Paint;
                EventHandler clickHandler = PanelInner_Click;
                EventHandler sizeChangedHandler = PanelInner_SizeChanged;

                var panel = _PanelInner;
                if (panel is not null)
                {
                    panel.Paint -= paintHandler;
                    panel.Click -= clickHandler;
                    panel.SizeChanged -= sizeChangedHandler;
                }
                _PanelInner = value;

                panel = _PanelInner;
                if (panel is not null)
                {
                    panel.Paint += paintHandler;
                    panel.Click += clickHandler;
                    panel.SizeChanged += sizeChangedHandler;
                }
            }
        }
        /// <summary>
        /// Same handler transfer as PanelInner, for the mouse events that drive height resizing.
        /// </summary>
        internal virtual Panel ctl_MarkerBottom
        {
            get
            {
                return _ctl_MarkerBottom;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler mouseMoveHandler = ctl_MarkerBottom_MouseMove;
                MouseEventHandler mouseDownHandler = ctl_MarkerBottom_MouseDown;
                MouseEventHandler mouseUpHandler = ctl_MarkerBottom_MouseUp;

                var panel = _ctl_MarkerBottom;
                if (panel is not null)
                {
                    panel.MouseMove -= mouseMoveHandler;
                    panel.MouseDown -= mouseDownHandler;
                    panel.MouseUp -= mouseUpHandler;
                }
                _ctl_MarkerBottom = value;

                panel = _ctl_MarkerBottom;
                if (panel is not null)
                {
                    panel.MouseMove += mouseMoveHandler;
                    panel.MouseDown += mouseDownHandler;
                    panel.MouseUp += mouseUpHandler;
                }
            }
        }
        /// <summary>
        /// Same handler transfer as PanelInner, for the mouse events that drive width resizing.
        /// </summary>
        internal virtual Panel ctl_MarkerRight
        {
            get
            {
                return _ctl_MarkerRight;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler mouseMoveHandler = ctl_MarkerRight_MouseMove;
                MouseEventHandler mouseDownHandler = ctl_MarkerRight_MouseDown;
                MouseEventHandler mouseUpHandler = ctl_MarkerRight_MouseUp;

                var panel = _ctl_MarkerRight;
                if (panel is not null)
                {
                    panel.MouseMove -= mouseMoveHandler;
                    panel.MouseDown -= mouseDownHandler;
                    panel.MouseUp -= mouseUpHandler;
                }
                _ctl_MarkerRight = value;

                panel = _ctl_MarkerRight;
                if (panel is not null)
                {
                    panel.MouseMove += mouseMoveHandler;
                    panel.MouseDown += mouseDownHandler;
                    panel.MouseUp += mouseUpHandler;
                }
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ZoneControl));
            this.PanelInner = new System.Windows.Forms.Panel();
            this.ctl_MarkerBottom = new System.Windows.Forms.Panel();
            this.ctl_MarkerRight = new System.Windows.Forms.Panel();
            this.PanelInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelInner
            // 
            this.PanelInner.BackColor = System.Drawing.Color.Gainsboro;
            this.PanelInner.Controls.Add(this.ctl_MarkerBottom);
            this.PanelInner.Controls.Add(this.ctl_MarkerRight);
            resources.ApplyResources(this.PanelInner, "PanelInner");
            this.PanelInner.Name = "PanelInner";
            // 
            // ctl_MarkerBottom
            // 
            this.ctl_MarkerBottom.BackColor = System.Drawing.Color.Black;
            this.ctl_MarkerBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
            resources.ApplyResources(this.ctl_MarkerBottom, "ctl_MarkerBottom");
            this.ctl_MarkerBottom.Name = "ctl_MarkerBottom";
            // 
            // ctl_MarkerRight
            // 
            this.ctl_MarkerRight.BackColor = System.Drawing.Color.Black;
            this.ctl_MarkerRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
            resources.ApplyResources(this.ctl_MarkerRight, "ctl_MarkerRight");
            this.ctl_MarkerRight.Name = "ctl_MarkerRight";
            // 
            // ZoneControl
            // 
            this.Controls.Add(this.PanelInner);
            this.Name = "ZoneControl";
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiX()), Convert.ToSingle(Autodesk.Gis.Map.HiPPI.HiDpi.GetMonitorStandardDpiY()));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.PanelInner.ResumeLayout(false);
            this.ResumeLayout(false);


        }

        /// <summary>
        /// Init, wird nur einmal vor Paint aufgerufen!
        /// </summary>
        /// <remarks></remarks>
        private void Init()
        {
            // Ten tenths of a millimetre are converted to display units (hundredths of an inch),
            // and the integer overload rounds 3.937 to 4, so the grid spacing is 8 pixels and
            // snapping steps by 4.
            mRasterWidth = PrinterUnitConvert.Convert(10, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
        }

        /// <summary>
        /// Reads through the zone definition, so ZoneControlDef must be set before any mouse
        /// handler uses it.
        /// </summary>
        public Definition.Report Report
        {
            get
            {
                return mZoneControlDef.Report;
            }
        }

        public void Control_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Renders the grid into a new bitmap the size of PanelInner; with no zone assigned, or
        /// with zero panel width or height, it does nothing and any previous buffer stays.
        /// </summary>
        private void DrawBuffer()
        {
            if (ZoneControlDef != null)
            {
                Panel pgPanelOutter = ZoneControlDef.ParentSection.Group.Page.SectionContainer.PanelOutter;
                int x;
                int y;
                if (PanelInner.Width > 0 & PanelInner.Height > 0)
                {
                    if (mBuffer != null)
                    {
                        mBuffer.Dispose();
                    }
                    mBuffer = new Bitmap(PanelInner.Width, PanelInner.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    System.Drawing.Graphics bGraphics = Graphics.FromImage(mBuffer);
                    mFocusX = pgPanelOutter.AutoScrollPosition.X;
                    mFocusY = 0;
                    // Indent strip width is 20 pixels per nesting level beyond the first: Intend 3
                    // shades 40 pixels, and Intend 1 shades nothing.
                    int groupside = (ZoneControlDef.ParentSection.Group.Intend - 1) * 20;
                    if (groupside > 0)
                    {
                        bGraphics.FillRectangle(Brushes.Gainsboro, 0, 0, groupside, PanelInner.Height);
                    }
                    // Dots are placed every round(2 × mRasterWidth) pixels, 8 with the default
                    // raster, including the right and bottom edges.
                    for (y = 0; y <= PanelInner.Height; y += (int)Math.Round(mRasterWidth * 2))
                    {
                        for (x = 0; x <= PanelInner.Width; x += (int)Math.Round(mRasterWidth * 2))
                        {
                            // Dots inside or on the edge of the indent strip are drawn gray, and
                            // the rest black.
                            if (x > groupside)
                            {
                                bGraphics.DrawArc(Pens.Black, x, y, 1, 1, 0, 180);
                            }
                            else
                            {
                                bGraphics.DrawArc(Pens.Gray, x, y, 1, 1, 0, 180);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the cached grid only while the raster is on; the buffer is built here on first
        /// paint if no resize has produced it yet.
        /// </summary>
        private void PanelInner_Paint(object sender, PaintEventArgs e)
        {
            if (mRasterOn)
            {
                if (mBuffer == null)
                {
                    DrawBuffer();
                }
                e.Graphics.DrawImage(mBuffer, 0, 0);
            }
        }

        /// <summary>
        /// Activates the zone and reports the sender's definition as the selected object for any
        /// button; only the left button starts a drag and changes the selection.
        /// </summary>
        public void Control_MouseDown(object sender, MouseEventArgs e)
        {
            mFocusMouseFlag = true;
            mActualControl = (Control)sender;
            ZoneControlDef.Activate();
            Report.SelectedObject = mActualControl.ControlDefinition;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mLayoutMouseDown = true;
                ctl_MarkerRight.Visible = false;
                ctl_MarkerBottom.Visible = false;
                mLayoutMouseDownY = e.Y;
                mLayoutMouseDownX = e.X;
                // Runs before the sender is added, so a plain click starts a new selection, while
                // exactly Ctrl or exactly Shift extends it.
                DeMarkAll();
                if (!mSelectedControls.Contains(mActualControl))
                {
                    mSelectedControls.Add(mActualControl);
                }
                mActualControl.BackColor = Color.LightGreen;
                // Kept so Control_MouseUp can move the other selected controls by the same net
                // offset.
                mOldFTop = mActualControl.Top;
                mOldFLeft = mActualControl.Left;
                // Locked controls are still selected and highlighted, but they cannot be dragged.
                if (mActualControl.ControlDefinition.Locked)
                {
                    mLayoutMouseDown = false;
                }
            }
        }

        /// <summary>
        /// On left release, snaps an unlocked control to the raster, drags the rest of the
        /// selection along, places the resize markers and publishes the selection.
        /// </summary>
        public void Control_MouseUp(object sender, MouseEventArgs e)
        {
            mFocusMouseFlag = false;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                System.Windows.Forms.Panel pinner = PanelInner;
                pinner = ZoneControlDef.ParentSection.Group.Page.SectionContainer.PanelOutter;
                mActualControl = (Control)sender;
                if (!mActualControl.ControlDefinition.Locked)
                {
                    long neuftop = mActualControl.Top;
                    long neuFLEft = mActualControl.Left;
                    int oldfheight = mActualControl.Height;
                    neuftop -= 0;
                    // AutoScrollPosition.X is zero or negative, so subtracting it gives the
                    // unscrolled coordinate used for snapping, and it is added back afterwards.
                    neuFLEft -= pinner.AutoScrollPosition.X;
                    // Snaps to the nearest raster multiple: with raster 4, Top 13 becomes
                    // round(3.25)×4 = 12, and Left 14 becomes round(3.5)×4 = 16.
                    neuftop = (long)Math.Round(Math.Round(neuftop / mRasterWidth) * mRasterWidth);
                    neuFLEft = (long)Math.Round(Math.Round(neuFLEft / mRasterWidth) * mRasterWidth);
                    // Top resets to 0 only when more than three quarters of the control lies above
                    // the zone: height 20 at top −16 gives −16+20−5 = −1, so it becomes 0.
                    if (neuftop + oldfheight - oldfheight / 4.0 < 0.0)
                    {
                        neuftop = 0L;
                    }
                    // Left resets to 0 only when the whole control lies left of zero.
                    if (neuFLEft + mActualControl.Width < 0L)
                    {
                        neuFLEft = 0L;
                    }
                    mActualControl.Left = (int)(neuFLEft + pinner.AutoScrollPosition.X);
                    mActualControl.Top = (int)neuftop;
                    long nleft = mActualControl.Left - mOldFLeft;
                    long ntop = mActualControl.Top - mOldFTop;
                    // The group move needs exactly Ctrl or exactly Shift; with both held, neither
                    // comparison matches.
                    if ((ModifierKeys == Keys.Control) | (ModifierKeys == Keys.Shift))
                    {
                        foreach (Label c in mSelectedControls)
                        {
                            if (mActualControl != c)
                            {
                                c.Left = (int)(c.Left + nleft);
                                c.Top = (int)(c.Top + ntop);
                            }
                        }
                    }
                    // Markers are centred on the middle of the right edge and the middle of the
                    // bottom edge; the bottom marker's position uses the right marker's
                    // dimensions.
                    ctl_MarkerRight.Left = (int)Math.Round(mActualControl.Left + mActualControl.Width - ctl_MarkerRight.Width / 2.0);
                    ctl_MarkerRight.Top = (int)Math.Round(mActualControl.Top + mActualControl.Height / 2.0 - ctl_MarkerRight.Height / 2.0);
                    ctl_MarkerBottom.Left = (int)Math.Round(mActualControl.Left + mActualControl.Width / 2.0 - ctl_MarkerRight.Width / 2.0);
                    ctl_MarkerBottom.Top = (int)Math.Round(mActualControl.Top + mActualControl.Height - ctl_MarkerRight.Height / 2.0);
                    mLayoutMouseDown = false;
                    mActualControl.BringToFront();
                    ctl_MarkerRight.BringToFront();
                    ctl_MarkerBottom.BringToFront();
                    ctl_MarkerRight.Visible = true;
                    ctl_MarkerBottom.Visible = true;
                    Report.SelectedObject = mActualControl.ControlDefinition;
                }
                // The list is rebuilt from every selected control, locked ones included.
                ArrayList mArray = new ArrayList();
                foreach (System.Windows.Forms.Control x in mSelectedControls)
                {
                    if (x is Control)
                    {
                        Control c = (Control)x;
                        mArray.Add(c.ControlDefinition);
                    }
                }
                Report.SelectedObjects = mArray.ToArray();
            }


        }

        /// <summary>
        /// Drags the active control so the grabbed point stays under the cursor: e is relative to
        /// the control, so moving 3 pixels right from a grab at X 5 gives e.X 8, and Left grows by
        /// 3.
        /// </summary>
        public void Control_MouseMove(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.Panel pinner;
            if (mLayoutMouseDown == true)
            {
                pinner = PanelInner;
                pinner = ZoneControlDef.ParentSection.Group.Page.SectionContainer.PanelOutter;
                // On the first move of a press only, a change in the outer panel's scroll since
                // the buffer was drawn shifts the grab point by the difference, and this move is
                // skipped.
                if (mFocusMouseFlag == true)
                {
                    mFocusMouseFlag = false;
                    if (mFocusX != pinner.AutoScrollPosition.X)
                    {
                        mLayoutMouseDownX += mFocusX - pinner.AutoScrollPosition.X;
                        mLayoutMouseDownY += mFocusY - 0;
                        return;
                    }
                }
                mActualControl.Left = (e.X + mActualControl.Left) - mLayoutMouseDownX;
                mActualControl.Top = (e.Y + mActualControl.Top) - mLayoutMouseDownY;

            }
        }

        /// <summary>
        /// Resets highlighted controls to white and empties the selection unless exactly Ctrl or
        /// exactly Shift is held.
        /// </summary>
        private void DeMarkAll()
        {
            if (!((ModifierKeys == Keys.Control) | (ModifierKeys == Keys.Shift)))
            {
                foreach (Label _mSelectedControl in mSelectedControls)
                {
                    _mSelectedControl.BackColor = Color.White;
                }
                mSelectedControls.Clear();
            }
        }

        /// <summary>
        /// New width is the marker's Left minus the control's Left plus the mouse X within the
        /// marker, never below 10 pixels; both markers then follow the new right edge.
        /// </summary>
        private void ctl_MarkerRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMarkerRightDown)
            {
                long neuW = ctl_MarkerRight.Left - mActualControl.Left + e.X;
                if (neuW < 10)
                {
                    neuW = 10;
                }
                mActualControl.Width = (int)neuW;
                ctl_MarkerRight.Left = (int)Math.Round(mActualControl.Width + mActualControl.Left - ctl_MarkerRight.Width / 2.0);
                ctl_MarkerBottom.Left = (int)Math.Round(mActualControl.Left + mActualControl.Width / 2.0 - ctl_MarkerRight.Width / 2.0);
                mActualControl.Refresh();
            }
        }

        /// <summary>
        /// Height is computed the same way with a minimum of 5 pixels; unlike the width, it is not
        /// rounded on release.
        /// </summary>
        private void ctl_MarkerBottom_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMarkerBottomDown)
            {
                long neuh = ctl_MarkerBottom.Top - mActualControl.Top + e.Y;
                if (neuh < 5)
                {
                    neuh = 5;
                }
                mActualControl.Height = (int)neuh;
                ctl_MarkerRight.Top = (int)Math.Round(mActualControl.Top + mActualControl.Height / 2.0 - ctl_MarkerRight.Width / 2.0);
                ctl_MarkerBottom.Top = (int)Math.Round(mActualControl.Top + mActualControl.Height - ctl_MarkerRight.Width / 2.0);
                mActualControl.Refresh();
            }
        }

        /// <summary>
        /// The marker flags gate the move handlers, so resizing happens only while the button is
        /// held on a marker.
        /// </summary>
        private void ctl_MarkerRight_MouseDown(object sender, MouseEventArgs e)
        {
            mMarkerRightDown = true;
        }
        /// <summary>
        /// The final width is also rounded to a multiple of 10 with banker's rounding after the
        /// 10-pixel minimum: 47 becomes 50, and 45 becomes 40.
        /// </summary>
        private void ctl_MarkerRight_MouseUp(object sender, MouseEventArgs e)
        {
            long neuW = ctl_MarkerRight.Left - mActualControl.Left + e.X;
            if (neuW < 10)
            {
                neuW = 10;
            }
            neuW = (long)Math.Round(neuW / 10.0) * 10;
            mActualControl.Width = (int)neuW;
            ctl_MarkerRight.Left = (int)Math.Round(mActualControl.Width + mActualControl.Left - ctl_MarkerRight.Width / 2.0);
            ctl_MarkerBottom.Left = (int)Math.Round(mActualControl.Left + mActualControl.Width / 2.0 - ctl_MarkerRight.Width / 2.0);
            mActualControl.Refresh();
            mMarkerRightDown = false;
        }
        private void ctl_MarkerBottom_MouseDown(object sender, MouseEventArgs e)
        {
            mMarkerBottomDown = true;
        }
        private void ctl_MarkerBottom_MouseUp(object sender, MouseEventArgs e)
        {
            mMarkerBottomDown = false;
        }

        /// <summary>
        /// Clicking empty zone space activates the zone, which through the Activated subscription
        /// tints the panel light cyan.
        /// </summary>
        private void PanelInner_Click(object sender, EventArgs e)
        {
            ZoneControlDef.Activate();

        }

        private void LabelHead_Click(object sender, EventArgs e)
        {
            ZoneControlDef.Activate();
        }

        /// <summary>
        /// Assigning a zone ties the panel colour, marker visibility and selection to the zone's
        /// activation events.
        /// </summary>
        public Definition.Zone ZoneControlDef
        {
            get
            {
                return mZoneControlDef;
            }
            set
            {
                mZoneControlDef = value;
                // Event OnDeactavateZone
                mZoneControlDef.DeActivated += DeactivateZone;
                mZoneControlDef.Activated += ActivateZone;
            }
        }
        /// <summary>
        /// Applies the deactivation visuals directly, without going through the zone's event.
        /// </summary>
        public void DeActiveZone()
        {
            DeactivateZone(this, null);
        }

        private void ActivateZone(object sender, EventArgs e)
        {
            PanelInner.BackColor = Color.LightCyan;
        }

        /// <summary>
        /// Deactivation hides the resize markers and clears the selection unless exactly Ctrl or
        /// exactly Shift is held.
        /// </summary>
        private void DeactivateZone(object sender, EventArgs e)
        {
            PanelInner.BackColor = Color.WhiteSmoke;
            ctl_MarkerBottom.Visible = false;
            ctl_MarkerRight.Visible = false;
            DeMarkAll();
        }

        /// <summary>
        /// Hides the integer Height with a scaled value: pixel height divided by mDpiYScale. The
        /// cached mHeight is kept unless it differs from the recomputed value by more than 3, so an
        /// exactly set value survives pixel rounding; at scale 1.5 and 150 pixels the recomputed
        /// value is 100, and a stored 99.5 is returned unchanged.
        /// </summary>
        public double Height
        {
            get
            {
                double mInch = base.Height / mDpiYScale;
                if (mHeight == -1)
                {
                    mHeight = mInch;
                }
                if (Math.Abs(mHeight - mInch) > 3)
                {
                    mHeight = base.Height / mDpiYScale;
                }
                return mHeight;

            }
            // Example: a value of 33.3 at scale 1.5 sets 50 pixels, and blocking SizeChanged keeps
            // mHeight at 33.3 instead of 50 / 1.5 = 33.33.
            set
            {
                mHeight = value;
                mAllowHeightChange = false;
                base.Height = (int)Math.Round(value * mDpiYScale);
                mAllowHeightChange = true;
            }
        }

        /// <summary>
        /// Outside the Height setter, every resize re-derives mHeight from the pixel height.
        /// </summary>
        private void ZoneControl_SizeChanged(object sender, EventArgs e)
        {
            if (mAllowHeightChange)
            {
                mHeight = base.Height / mDpiYScale;
            }
        }

        /// <summary>
        /// The grid is rebuilt on each size change of the inner panel, so the buffer follows its
        /// size.
        /// </summary>
        private void PanelInner_SizeChanged(object sender, EventArgs e)
        {
            DrawBuffer();
        }
     }
}
