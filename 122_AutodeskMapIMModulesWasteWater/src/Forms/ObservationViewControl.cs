/*
 * Draws a pipe cross-section as a clock dial and lets the user view and create inspection
 * observations at the current position along the section. All drawing goes into an off-screen
 * BufferedGraphics buffer in a fixed order: background, then observations, then clock numbers. The
 * Paint handler only copies that buffer to the screen. The InspectionEditor's events supply the
 * inspection and the position, and ReDraw asks the editor's helper for nearby observations, which
 * are shown as pooled child controls placed on the dial. Mouse moves near the dial's edge show
 * gray create markers, and clicks or drags on them create observations through the helper and then
 * fire a reload; damageClockList is shared state that every drawing pass fills and DrawClock
 * consumes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using UserControl = System.Windows.Forms.UserControl;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms;

public partial class ObservationViewControl : UserControl
{
    /// <summary>
    /// Editor that supplies the inspection, position and helper services; it must be assigned
    /// before any inspection event or mouse action reaches the handlers that use it.
    /// </summary>
    private InspectionEditor inspectionEditor;

    public InspectionEditor InspectionEditor
    {
        get
        {
            return this.inspectionEditor;
        }
        // Subscribes the three handlers whenever a non-null editor is assigned; those events
        // enable the control and trigger its redraws.
        set
        {
            this.inspectionEditor = value;
            if (value != null)
            {
                this.inspectionEditor.PositionChanged += this.inspectionEditor_PositionChanged;
                this.inspectionEditor.InspectionChanged += this.inspectionEditor_InspectionChanged;
                this.inspectionEditor.InspectionReloaded += this.inspectionEditor_InspectionReloaded;
            }
        }
    }

    /// <summary>
    /// Dial geometry in pixels, scaled for high DPI. margin is the gap unit between the nested
    /// circles, length is the side of the square the dial occupies, and length is never set below
    /// minLength.
    /// </summary>
    private int margin = ControlHiPPIHelper.ReCalcValueUnderHiPPI(30);
    private int length = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
    private int minLength = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
    /// <summary>
    /// Position along the inspection that was last drawn; init resets it to 0, and the resize and
    /// reload redraws reuse it.
    /// </summary>
    private double currentPosition = 0.0;
    /// <summary>
    /// sectionInspection comes from the last InspectionChanged event; currentInspection is either
    /// that inspection or its GroupInspection, chosen on each PositionChanged, and it is the one
    /// queried for observations.
    /// </summary>
    private SectionInspection sectionInspection;
    private SectionInspection currentInspection;
    private Pen circlePen = new Pen(Color.Black);
    private Pen dashPen = new Pen(Color.LightGray);
    private Pen longitudinalPen = new Pen(Color.Red);
    private Font stringFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
    private GraphicsPath graphicsPath = new GraphicsPath();
    private Matrix matrix = new Matrix();
    /// <summary>
    /// Clock hours (1 to 12) that DrawClock prints in bold; each drawing pass fills it and
    /// DrawClock clears it, so it must be refilled before every DrawClock call.
    /// </summary>
    private List<Int64> damageClockList = new List<Int64>();
    /// <summary>
    /// Pools of child controls that DrawObservation reuses, one entry per drawn observation of each
    /// kind; entries beyond the current count are removed after each pass.
    /// </summary>
    private List<PointObservationControl> pointOVControlList = new List<PointObservationControl>();
    private List<LateralObservationControl> lateralOVControlList = new List<LateralObservationControl>();
    private List<LongitudinalObservationControl> longitudinalOVControlList = new List<LongitudinalObservationControl>();
    /// <summary>
    /// Observations at the current position, and those from the last full redraw; ReDraw compares
    /// the two to skip repaints, and setting lastSectionObservations to null forces the next
    /// repaint.
    /// </summary>
    private List<SectionObservation> currentSectionObservations;
    private List<SectionObservation> lastSectionObservations;

    /// <summary>
    /// Off-screen buffer that receives all drawing; it is reallocated on every resize to the
    /// control's size plus one pixel.
    /// </summary>
    private BufferedGraphicsContext context = null;
    private BufferedGraphics graphics = null;
    /// <summary>
    /// True after a drag on the lateral create arc has reached an hour other than its start; the
    /// MouseUp handler offers to create an observation only when it is set.
    /// </summary>
    private bool newLateralObservation = false;
    /// <summary>
    /// Last mouse position and hour handled by ObservationViewControl_MouseMove, used to skip work
    /// while the pointer stays within one pixel or on the same hour; lastClock 0 means no hour.
    /// </summary>
    private int lastMousePositionX = 0;
    private int lastMousePositionY = 0;
    private int lastClock = 0;
    /// <summary>
    /// Distance along the inspection passed to GetObservationsAtPosition when collecting the
    /// observations for the current position.
    /// </summary>
    private const int tolerance = 2;

    /// <summary>
    /// Observation control the mouse last entered; it stays set after the mouse leaves, and the
    /// context menu items act on its SectionObservation.
    /// </summary>
    private IObservationControl currentOVControl = null;

    /// <summary>
    /// Allocates the first buffer after InitializeComponent so that the size from the designer
    /// resources is used, and stays disabled until an inspection arrives.
    /// </summary>
    public ObservationViewControl()
    {
        context = BufferedGraphicsManager.Current;
        InitializeComponent();

        context.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
        graphics = context.Allocate(this.CreateGraphics(),
        new Rectangle(0, 0, this.Width + 1, this.Height + 1));

        this.SetStyle(
            ControlStyles.UserPaint |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer,
            true);
        this.DoubleBuffered = true;
        this.Font = SystemFonts.DefaultFont;
        this.Enabled = false;

        init();
    }

    /// <summary>
    /// Resets the pens, draws an empty dial with gray numbers, moves the position back to 0 and
    /// rewires the context menu; it runs at construction and again on each inspection change.
    /// </summary>
    private void init()
    {
        circlePen.Color = Color.Black;
        // The custom pattern gives dashes 8 and gaps 4 pen widths long for the dial outline.
        circlePen.DashStyle = DashStyle.Custom;
        circlePen.DashPattern = new float[] { 8f, 4f, 8f, 4f };
        circlePen.Width = 1f;

        dashPen.Color = Color.Gray;
        dashPen.DashStyle = DashStyle.Dash;

        // Longitudinal arcs are 3 pixels wide and use 12-unit dashes, unlike the outline's 8-unit
        // dashes.
        longitudinalPen.Width = 3f;
        longitudinalPen.DashStyle = DashStyle.Custom;
        longitudinalPen.DashPattern = new float[] { 12f, 4f, 12f, 4f };

        // Background first, then numbers: no observations are drawn here, so every number comes
        // out gray.
        this.DrawBackGroundToBuffer(graphics.Graphics);

        this.DrawClock(graphics.Graphics);

        this.currentPosition = 0.0;
        this.damageClockList.Clear();
        lblPosition.Text = string.Format(
                        Properties.Resources.ObservationPosition,
                        currentPosition.ToString("F2"));
        lblPosition.Font = this.Font;

        InitializeContextMenu();

        this.Refresh();
    }

    /// <summary>
    /// Collects the observations near the given position and repaints the dial unless nothing
    /// changed; a NaN position or a missing inspection leaves the display as it is.
    /// </summary>
    private void ReDraw(double currentPosition)
    {
        if (double.IsNaN(currentPosition))
        {
            return;
        }

        if (this.currentInspection == null)
        {
            return;
        }

        this.currentPosition = currentPosition;

        // Only observations within tolerance of the position are returned, so the dial shows a
        // slice of the pipe around currentPosition.
        currentSectionObservations = this.inspectionEditor.InspectionEditorHelper.
            GetObservationsAtPosition(currentInspection, currentPosition, tolerance);
        // The label is updated even when the repaint below is skipped.
        lblPosition.Text = string.Format(
                         Properties.Resources.ObservationPosition,
                         currentPosition.ToString("F2"));

        // Skips the repaint when both lists have the same count and each item equals the one at
        // the same index. A longitudinal start always forces a repaint because its marker angle is
        // interpolated from currentPosition; any break leaves i below Count.
        if (lastSectionObservations != null && currentSectionObservations.Count == lastSectionObservations.Count)
        {
            IClassifier classifier = inspectionEditor.InspectionEditorHelper.GetClassifierForObservation(currentInspection);
            int i = 0;
            for (; i < currentSectionObservations.Count; i++)
            {
                if (currentSectionObservations[i].GetObservationType(classifier) == ObservationType.LongitudinalDamageStart || !currentSectionObservations[i].Equals(lastSectionObservations[i]))
                {
                    break;
                }
            }
            // i reaches Count only when every pair matched and none was a longitudinal start.
            if (i == currentSectionObservations.Count)
            {
                return;
            }
        }

        // Order matters: the background hides every child control, DrawObservation shows the
        // needed ones again and fills damageClockList, and DrawClock then prints those hours in
        // bold.
        DrawBackGroundToBuffer(graphics.Graphics);
        DrawObservation(currentSectionObservations, graphics.Graphics);
        DrawClock(graphics.Graphics);
        this.Refresh();

        // Recorded only after a full repaint, so the skip test compares against what is actually
        // on screen.
        lastSectionObservations = currentSectionObservations;
    }

    /// <summary>
    /// Prepares a pooled point control: transparent colors, the shared context menu, and hover
    /// handlers that color it and record it as currentOVControl. It stays hidden until
    /// DrawObservation positions it.
    /// </summary>
    private void InitializePointObservationControl(PointObservationControl pointObservationControl)
    {
        pointObservationControl.BackColor = Color.FromArgb(0, this.BackColor);
        pointObservationControl.ForeColor = Color.FromArgb(0, this.BackColor);
        pointObservationControl.ContextMenuStrip = contextMenuStrip;
        pointObservationControl.MouseEnter += pointObservationControl_MouseEnter;
        pointObservationControl.MouseLeave += pointObservationControl_MouseLeave;
        pointObservationControl.Visible = false;
    }

    /// <summary>
    /// Detaches the hover handlers added by InitializePointObservationControl when the control
    /// leaves the pool.
    /// </summary>
    private void UnloadPointObservationControl(PointObservationControl pointObservationControl)
    {
        pointObservationControl.MouseEnter -= pointObservationControl_MouseEnter;
        pointObservationControl.MouseLeave -= pointObservationControl_MouseLeave;
    }


    /// <summary>
    /// Same setup as for point controls, for the arc-shaped lateral observations.
    /// </summary>
    private void InitializeLateralObservationControl(LateralObservationControl lateralObservationControl)
    {
        lateralObservationControl.BackColor = Color.FromArgb(0, this.BackColor);
        lateralObservationControl.ForeColor = Color.FromArgb(0, this.BackColor);
        lateralObservationControl.ContextMenuStrip = this.contextMenuStrip;
        lateralObservationControl.MouseEnter += lateralObservationControl_MouseEnter;
        lateralObservationControl.MouseLeave += lateralObservationControl_MouseLeave;
        lateralObservationControl.Visible = false;
    }

    private void UnloadLateralObservationControl(LateralObservationControl lateralObservationControl)
    {
        lateralObservationControl.MouseEnter -= lateralObservationControl_MouseEnter;
        lateralObservationControl.MouseLeave -= lateralObservationControl_MouseLeave;
    }

    /// <summary>
    /// Same setup again, for longitudinal markers.
    /// </summary>
    private void InitializeLongitudinalObservationControl(LongitudinalObservationControl longitudinalObservationControl)
    {
        longitudinalObservationControl.BackColor = Color.FromArgb(0, this.BackColor);
        longitudinalObservationControl.ForeColor = Color.FromArgb(0, this.BackColor);
        longitudinalObservationControl.ContextMenuStrip = contextMenuStrip;
        longitudinalObservationControl.MouseEnter += longitudinalObservationControl_MouseEnter;
        longitudinalObservationControl.MouseLeave += longitudinalObservationControl_MouseLeave;
        longitudinalObservationControl.Visible = false;
    }

    private void UnloadLongitudinalObservationControl(LongitudinalObservationControl longitudinalObservationControl)
    {
        longitudinalObservationControl.MouseEnter -= longitudinalObservationControl_MouseEnter;
        longitudinalObservationControl.MouseLeave -= longitudinalObservationControl_MouseLeave;
    }

    /// <summary>
    /// Hooks up mouse tracking and sets up the fixed create and preview controls: transparent
    /// colors, hover and click handlers, and hidden state; most are also sent to the back of the
    /// z-order.
    /// </summary>
    private void ObservationViewControl_Load(object sender, EventArgs e)
    {
        this.Paint += ObservationViewControl_Paint;
        this.Resize += ObservationViewControl_Resize;
        this.MouseMove += ObservationViewControl_MouseMove;

        // Alpha 0 turns the colors into fully transparent copies of the dial background until a
        // hover handler changes ForeColor.
        pointObservationControlCreateStart.BackColor = Color.FromArgb(0, this.BackColor);
        pointObservationControlCreateStart.ForeColor = Color.FromArgb(0, this.BackColor);
        pointObservationControlCreateStart.MouseEnter += pointObservationControlCreateStart_MouseEnter;
        pointObservationControlCreateStart.MouseLeave += pointObservationControlCreateStart_MouseLeave;
        pointObservationControlCreateStart.MouseClick += pointObservationControlCreateStart_MouseClick;
        pointObservationControlCreateStart.SendToBack();
        pointObservationControlCreateStart.Visible = false;

        lateralObservationControlCreate.BackColor = Color.FromArgb(0, this.BackColor);
        lateralObservationControlCreate.ForeColor = Color.FromArgb(0, this.BackColor);
        lateralObservationControlCreate.ArcWidth = 2;
        lateralObservationControlCreate.MouseHover += lateralObservationControlCreate_MouseHover;
        lateralObservationControlCreate.MouseMove += lateralObservationControlCreate_MouseMove;
        lateralObservationControlCreate.MouseUp += lateralObservationControlCreate_MouseUp;
        lateralObservationControlCreate.MouseLeave += lateralObservationControlCreate_MouseLeave;
        lateralObservationControlCreate.SendToBack();
        lateralObservationControlCreate.Visible = false;

        // The demo arc only previews a lateral drag; no handlers are attached to it.
        lateralObservationControlDemo.Visible = false;
        lateralObservationControlDemo.BackColor = Color.FromArgb(0, this.BackColor);
        lateralObservationControlDemo.SendToBack();

        longitudinalObservationControlCreate.BackColor = Color.FromArgb(0, this.BackColor);
        longitudinalObservationControlCreate.MouseHover += longitudinalObservationControlCreate_MouseHover;
        longitudinalObservationControlCreate.MouseClick += longitudinalObservationControlCreate_MouseClick;
        longitudinalObservationControlCreate.MouseLeave += longitudinalObservationControlCreate_MouseLeave;
        longitudinalObservationControlCreate.SendToBack();
        longitudinalObservationControlCreate.Visible = false;

        pointObservationControlCreateEnd.BackColor = Color.FromArgb(0, this.BackColor);
        pointObservationControlCreateEnd.ForeColor = Color.FromArgb(0, this.BackColor);
        pointObservationControlCreateEnd.MouseEnter += pointObservationControlCreateEnd_MouseEnter;
        pointObservationControlCreateEnd.MouseLeave += pointObservationControlCreateEnd_MouseLeave;
    }

    /// <summary>
    /// Copies the off-screen buffer to the screen; all real drawing has already happened in the
    /// Draw methods.
    /// </summary>
    private void ObservationViewControl_Paint(object sender, PaintEventArgs e)
    {
        graphics.Render(e.Graphics);
    }

    /// <summary>
    /// Recomputes the dial size from the smaller side of the control, reallocates the buffer and
    /// forces a full redraw.
    /// </summary>
    private void ObservationViewControl_Resize(object sender, EventArgs e)
    {
        // Example: a 400 by 300 control gives length 300. When both sides are smaller than
        // minLength, length is raised to minLength and the dial can extend past the visible area.
        this.length = this.Width <= this.Height ? this.Width : this.Height;

        if (length < minLength)
        {
            this.length = minLength;
        }

        // margin becomes the smaller of margin and 10% of length: margin 30 with length 200
        // becomes 20. Nothing here raises it again, so a later, larger size keeps the smaller
        // margin.
        margin = 0.1 * length > margin ? margin : (int)(0.1 * length);

        // The old buffer is disposed before a new one of Width+1 by Height+1 is allocated from the
        // shared context.
        context.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
        if (graphics != null)
        {
            graphics.Dispose();
            graphics = null;
        }
        graphics = context.Allocate(this.CreateGraphics(),
          new Rectangle(0, 0, this.Width + 1, this.Height + 1));

        // Clearing the last list defeats ReDraw's skip test, so observations are redrawn at the
        // new scale. The background and numbers are drawn first because ReDraw returns early when
        // there is no inspection.
        lastSectionObservations = null;
        this.DrawBackGroundToBuffer(graphics.Graphics);
        this.DrawClock(graphics.Graphics);
        this.ReDraw(currentPosition);
        this.Refresh();
    }

    /// <summary>
    /// Tracks the pointer around the dial and converts it to a clock hour. When it is within 30
    /// pixels of the gradient circle's edge at an hour with no drawn observation, the three gray
    /// create markers are shown there.
    /// </summary>
    private void ObservationViewControl_MouseMove(object sender, MouseEventArgs e)
    {
        // Ignores jitter of one pixel or less on both axes.
        if (System.Math.Abs(lastMousePositionX - e.X) <= 1 && System.Math.Abs(lastMousePositionY - e.Y) <= 1)
        {
            return;
        }
        // Distance and angle are measured about the dial centre (length/2, length/2), with integer
        // differences. The acos angle is 0 to the left of the centre, 90 above and 180 to the
        // right; points below are mirrored into 180..360 by the next step.
        double distance =
            System.Math.Sqrt((length / 2 - e.X) * (length / 2 - e.X) + (length / 2 - e.Y) * (length / 2 - e.Y));

        double angle = System.Math.Acos((length / 2 - e.X) / distance) * 180.0 / System.Math.PI;
        if (length / 2 - e.Y < 0)
        {
            angle = 360 - angle;
        }
        // Angles up to 90 are shifted by 360, giving the range (90, 450], so the top maps to hour
        // 12 below.
        if (angle <= 90)
        {
            angle = angle + 360;
        }

        // Rounds to the nearest 30-degree hour, and a remainder above 15 rounds up. A point
        // straight left gives 0, then 360, and (360-90)/30 = 9; straight right gives 180 and hour
        // 3.
        int clock = ((int)angle - 90) / 30;
        if ((((int)angle - 90) % 30) > 15)
        {
            clock++;
        }

        // Angles in (90, 105], just clockwise of the top, round to 0 and are reported as 12.
        clock = clock == 0 ? 12 : clock;

        // Nothing to redraw while the pointer stays on the same hour.
        if (lastClock == clock)
        {
            return;
        }

        // Converts the hour to a GDI+ angle, measured clockwise from 3 o'clock: hour 12 gives 270,
        // 3 gives 0, 6 gives 90 and 9 gives 180.
        int startAngle = (30 * clock - 90) < 0 ? (360 + 30 * clock - 90) : (30 * clock - 90);

        // (length - 4*margin)/2 is the radius of the gradient-filled circle, so this tests for a
        // band 30 pixels either side of its edge.
        if (System.Math.Abs(distance - (length - 4 * margin) / 2) <= 30)
        {
            // The background hides every marker and DrawObservation refills damageClockList, so
            // the Contains check below sees only hours that already show an observation.
            DrawBackGroundToBuffer(graphics.Graphics);
            DrawObservation(currentSectionObservations, graphics.Graphics);

            // Create markers appear only at hours without an observation; adding the hour
            // afterwards makes DrawClock print it in bold.
            if (!damageClockList.Contains(clock))
            {
                pointObservationControlCreateStart.Visible = true;
                pointObservationControlCreateStart.SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, startAngle);
                pointObservationControlCreateStart.ForeColor = Color.Gray;


                longitudinalObservationControlCreate.Visible = true;
                // The longitudinal create arrow uses the same circle as the point marker, plus a
                // length of 2*margin+10 that is passed through to the control.
                longitudinalObservationControlCreate.SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, startAngle, (2 * margin + 10), LongitudinalObservationControl.LongitudinalObservationStyle.Arrow);
                longitudinalObservationControlCreate.ForeColor = Color.Gray;

                lateralObservationControlCreate.Visible = true;
                // The lateral create arc sits slightly further out (1.6 margin), starts 15 degrees
                // before the hour and sweeps 30 degrees, covering that hour's sector.
                lateralObservationControlCreate.SetParams(new Point((int)(1.6 * margin), (int)(1.6 * margin)), (int)(length - 3.2 * margin), startAngle - 15, 30, LateralObservationControl.LateralObservationStyle.Arrow);
                lateralObservationControlCreate.ForeColor = Color.Gray;

                damageClockList.Add(clock);
            }
            DrawClock(graphics.Graphics);
            lastClock = clock;
        }
        else
        {
            // Leaving the band hides the create markers, and resetting lastClock lets the same
            // hour show them again on re-entry.
            pointObservationControlCreateStart.Visible = false;
            lateralObservationControlCreate.Visible = false;
            longitudinalObservationControlCreate.Visible = false;
            lastClock = 0;
        }
        this.Refresh();
        lastMousePositionX = e.X;
        lastMousePositionY = e.Y;
    }

    /// <summary>
    /// Ends a drag that started on the lateral create arc. If the drag reached another hour, the
    /// user confirms and a PointDamage observation spanning the start and end markers' clocks is
    /// created, then the editor fires a reload.
    /// </summary>
    private void lateralObservationControlCreate_MouseUp(object sender, MouseEventArgs e)
    {
        if (newLateralObservation)
        {
            DialogResult result = MessageBox.Show(this, string.Format(Properties.Resources.MessageBoxTextCreateLateralObservation,
                pointObservationControlCreateStart.Clock, pointObservationControlCreateEnd.Clock), Properties.Resources.MessageBoxTitleCreateObservation, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                // This code is used when the inspection has no film frame. Otherwise the time at
                // currentPosition is encoded with the video reference (falling back to
                // VideoReference.TimeCode) and the frame rate (0 when missing).
                string code = "00000000";
                if (currentInspection.Film != null && currentInspection.Film.FilmFrame != null)
                {
                    double timecode = inspectionEditor.InspectionEditorHelper.GetTimeByPosition(currentInspection, currentPosition);
                    code = inspectionEditor.InspectionEditorHelper.EncodeTime(timecode, currentInspection.VideoReference ?? VideoReference.TimeCode, currentInspection.Film.FilmFrame.Fps ?? 0);
                }
                // The observation is written at currentPosition with both clocks and a length of
                // 0.
                inspectionEditor.InspectionEditorHelper.CreateObservation(inspectionEditor.Section.FID,
                    code, currentInspection.FID, ObservationType.PointDamage, currentPosition, pointObservationControlCreateStart.Clock, pointObservationControlCreateEnd.Clock, 0.0);
                inspectionEditor.FireInspectionReloaded(this);
            }
        }

        // Whatever the answer, the preview and the end marker are hidden, and the dial is rebuilt
        // in the usual background, observations, numbers order.
        lateralObservationControlDemo.Visible = false;
        pointObservationControlCreateEnd.Visible = false;
        lateralObservationControlCreate.Visible = true;
        DrawBackGroundToBuffer(graphics.Graphics);
        DrawObservation(currentSectionObservations, graphics.Graphics);
        DrawClock(graphics.Graphics);
        this.Refresh();
    }

    /// <summary>
    /// Handles a left-button drag that began on the lateral create arc, previewing a lateral damage
    /// from the start marker's hour to the hour now under the pointer.
    /// </summary>
    private void lateralObservationControlCreate_MouseMove(object sender, MouseEventArgs e)
    {
        // Cleared on every move, so only the latest move counts: releasing over the start hour
        // creates nothing.
        newLateralObservation = false;
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {

            // Asks the editor to stop playing, as the other create actions also do.
            inspectionEditor.FireStopPlaying(this);
            lateralObservationControlDemo.Visible = false;
            longitudinalObservationControlCreate.Visible = false;
            // Uses the cursor position in this control's client coordinates, because e is relative
            // to the create control that raised the event.
            Point mousePosition = PointToClient(Control.MousePosition);
            double distance =
            System.Math.Sqrt((length / 2 - mousePosition.X) * (length / 2 - mousePosition.X) + (length / 2 - mousePosition.Y) * (length / 2 - mousePosition.Y));
            DrawBackGroundToBuffer(graphics.Graphics);
            DrawObservation(currentSectionObservations, graphics.Graphics);
            // Same angle-to-hour conversion as in ObservationViewControl_MouseMove.
            double angle = System.Math.Acos((length / 2 - mousePosition.X) / distance) * 180.0 / System.Math.PI;
            if (length / 2 - mousePosition.Y < 0)
            {
                angle = 360 - angle;
            }
            if (angle <= 90)
            {
                angle = angle + 360;
            }
            int clock = ((int)angle - 90) / 30;
            if ((((int)angle - 90) % 30) > 15)
            {
                clock++;
            }
            pointObservationControlCreateStart.Visible = true;
            lateralObservationControlCreate.Visible = true;
            longitudinalObservationControlCreate.Visible = true;
            // A different hour starts a real span: the end marker is placed at that hour, and the
            // demo arc sweeps clockwise from the start marker's angle.
            if (clock != pointObservationControlCreateStart.Clock)
            {
                int endAngle = (30 * clock - 90) < 0 ? (360 + 30 * clock - 90) : (30 * clock - 90);
                lateralObservationControlCreate.Visible = false;

                pointObservationControlCreateEnd.SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, endAngle);
                pointObservationControlCreateEnd.ForeColor = Color.Orange;
                pointObservationControlCreateEnd.Visible = true;

                // Sweep from the start to the end marker angle, kept in 0..359: start 330 and end
                // 30 give -300, then 60, which is two hours.
                int anglep = pointObservationControlCreateEnd.Angle - pointObservationControlCreateStart.Angle < 0
                    ? pointObservationControlCreateEnd.Angle - pointObservationControlCreateStart.Angle + 360
                    : pointObservationControlCreateEnd.Angle - pointObservationControlCreateStart.Angle;

                pointObservationControlCreateEnd.BackColor = Color.FromArgb(0, this.BackColor);

                lateralObservationControlDemo.Visible = true;
                lateralObservationControlDemo.SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, pointObservationControlCreateStart.Angle, anglep,
                    LateralObservationControl.LateralObservationStyle.Normal);
                lateralObservationControlDemo.ForeColor = Color.Orange;
                // Both ends of the preview are marked for bold printing by the DrawClock call that
                // follows.
                damageClockList.Add(lateralObservationControlDemo.StartClock);
                damageClockList.Add(lateralObservationControlDemo.EndClock);
                DrawClock(graphics.Graphics);
                newLateralObservation = true;
            }
            else
            {
                // Still on the start hour: no end marker and no pending creation.
                pointObservationControlCreateEnd.Visible = false;
                DrawClock(graphics.Graphics);
            }
        }

        this.Refresh();
    }

    /// <summary>
    /// Hovering shows the create tooltip and turns the arc orange; the leave handler turns it gray
    /// again.
    /// </summary>
    private void lateralObservationControlCreate_MouseHover(object sender, EventArgs e)
    {
        toolTip.RemoveAll();
        toolTip.SetToolTip(lateralObservationControlCreate, Properties.Resources.TooltipCreateLateralObservation);
        lateralObservationControlCreate.ForeColor = Color.Orange;
    }

    private void lateralObservationControlCreate_MouseLeave(object sender, EventArgs e)
    {
        lateralObservationControlCreate.ForeColor = Color.Gray;
    }

    /// <summary>
    /// A left click on the longitudinal create arrow asks for a length in
    /// CreateLongitudinalObservationForm, seeded with the current position and the inspection
    /// length (0 when unknown). It then creates a LongitudinalDamageStart at the arrow's clock.
    /// </summary>
    private void longitudinalObservationControlCreate_MouseClick(object sender, MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            inspectionEditor.FireStopPlaying(this);

            CreateLongitudinalObservationForm longitudinalObservationForm = new CreateLongitudinalObservationForm(this.currentPosition,
                this.currentInspection.LengthOfInspection ?? 0.0);
            DialogResult result = longitudinalObservationForm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                // Same time code rule as in lateralObservationControlCreate_MouseUp.
                string code = "00000000";
                if (currentInspection.Film != null && currentInspection.Film.FilmFrame != null)
                {
                    double timecode = inspectionEditor.InspectionEditorHelper.GetTimeByPosition(currentInspection, currentPosition);
                    code = inspectionEditor.InspectionEditorHelper.EncodeTime(timecode, currentInspection.VideoReference ?? VideoReference.TimeCode, currentInspection.Film.FilmFrame.Fps ?? 0);
                }
                // The end clock is passed as 0, and the length comes from the form.
                inspectionEditor.InspectionEditorHelper.CreateObservation(inspectionEditor.Section.FID, code, currentInspection.FID,
                    ObservationType.LongitudinalDamageStart, currentPosition, longitudinalObservationControlCreate.Clock, 0, longitudinalObservationForm.Length);
                inspectionEditor.FireInspectionReloaded(this);
            }
        }
    }

    private void longitudinalObservationControlCreate_MouseHover(object sender, EventArgs e)
    {
        toolTip.RemoveAll();
        toolTip.SetToolTip(longitudinalObservationControlCreate, Properties.Resources.TooltipCreateLongitudinalObservation);
        longitudinalObservationControlCreate.ForeColor = Color.Orange;
    }

    private void longitudinalObservationControlCreate_MouseLeave(object sender, EventArgs e)
    {
        longitudinalObservationControlCreate.ForeColor = Color.Gray;
    }

    /// <summary>
    /// A left click on the point create marker asks for confirmation and creates a Connection
    /// observation at its clock; DrawObservation later shows that type as a point control.
    /// </summary>
    private void pointObservationControlCreateStart_MouseClick(object sender, MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            inspectionEditor.FireStopPlaying(this);
            DialogResult result = MessageBox.Show(string.Format(Properties.Resources.MessageBoxTextCreatePointObservation,
                    pointObservationControlCreateStart.Clock), Properties.Resources.MessageBoxTitleCreateObservation, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                string code = "00000000";
                if (currentInspection.Film != null && currentInspection.Film.FilmFrame != null)
                {
                    double timecode = inspectionEditor.InspectionEditorHelper.GetTimeByPosition(currentInspection, currentPosition);
                    code = inspectionEditor.InspectionEditorHelper.EncodeTime(timecode, currentInspection.VideoReference ?? VideoReference.TimeCode, currentInspection.Film.FilmFrame.Fps ?? 0);
                }
                inspectionEditor.InspectionEditorHelper.CreateObservation(inspectionEditor.Section.FID,
                      code, currentInspection.FID, ObservationType.Connection, currentPosition, pointObservationControlCreateStart.Clock, 0, 0.0);
                inspectionEditor.FireInspectionReloaded(this);
            }
        }
    }

    private void pointObservationControlCreateStart_MouseLeave(object sender, EventArgs e)
    {
        pointObservationControlCreateStart.ForeColor = Color.Gray;
    }

    private void pointObservationControlCreateStart_MouseEnter(object sender, EventArgs e)
    {
        toolTip.RemoveAll();
        toolTip.SetToolTip(pointObservationControlCreateStart, Properties.Resources.TooltipCreatePointObservation);
        pointObservationControlCreateStart.ForeColor = Color.Orange;
    }

    /// <summary>
    /// The end marker goes back to full transparency on leave and turns green on hover.
    /// </summary>
    private void pointObservationControlCreateEnd_MouseLeave(object sender, EventArgs e)
    {
        pointObservationControlCreateEnd.ForeColor = Color.FromArgb(0, this.BackColor);
    }

    private void pointObservationControlCreateEnd_MouseEnter(object sender, EventArgs e)
    {
        pointObservationControlCreateEnd.ForeColor = Color.Green;
    }

    /// <summary>
    /// Pooled observation controls turn blue while hovered and red again on leave; only entering
    /// updates currentOVControl.
    /// </summary>
    private void longitudinalObservationControl_MouseLeave(object sender, EventArgs e)
    {
        var observationControl = sender as LongitudinalObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Red;
        }
    }

    private void longitudinalObservationControl_MouseEnter(object sender, EventArgs e)
    {
        var observationControl = sender as LongitudinalObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Blue;
            currentOVControl = observationControl;
        }
    }

    private void pointObservationControl_MouseLeave(object sender, EventArgs e)
    {
        var observationControl = sender as PointObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Red;
        }
    }

    private void pointObservationControl_MouseEnter(object sender, EventArgs e)
    {
        var observationControl = sender as PointObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Blue;
            currentOVControl = observationControl;
        }
    }

    private void lateralObservationControl_MouseLeave(object sender, EventArgs e)
    {
        var observationControl = sender as LateralObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Red;
        }
    }

    private void lateralObservationControl_MouseEnter(object sender, EventArgs e)
    {
        var observationControl = sender as LateralObservationControl;
        if (observationControl != null)
        {
            observationControl.ForeColor = Color.Blue;
            currentOVControl = observationControl;
        }
    }

    /// <summary>
    /// Switches to a new inspection, or disables the view when there is none. Both caches are
    /// cleared, and init resets the position to 0 and draws an empty dial.
    /// </summary>
    private void inspectionEditor_InspectionChanged(object sender, InspectionChangedEventArgs e)
    {
        if (e.newSectionInspection == null)
        {
            this.Enabled = false;
            this.sectionInspection = null;
        }
        else
        {
            this.Enabled = true;
            this.sectionInspection = e.newSectionInspection;
        }
        this.currentInspection = this.sectionInspection;
        this.currentSectionObservations = null;
        this.lastSectionObservations = null;
        this.init();
    }

    /// <summary>
    /// Chooses between the section inspection and its group inspection before redrawing at the new
    /// position.
    /// </summary>
    private void inspectionEditor_PositionChanged(object sender, PositionChangedEventArgs e)
    {
        if (e.isGroupInspection)
        {
            this.currentInspection = this.sectionInspection.GroupInspection;
        }
        else
        {
            this.currentInspection = sectionInspection;
        }
        this.ReDraw(e.newPosition);
    }

    /// <summary>
    /// On a reload, clears both caches so that ReDraw repaints at the same position instead of
    /// skipping.
    /// </summary>
    private void inspectionEditor_InspectionReloaded(object sender, EventArgs e)
    {
        this.currentSectionObservations = null;
        this.lastSectionObservations = null;
        this.ReDraw(currentPosition);
    }

    /// <summary>
    /// Clears the buffer and draws the empty dial. It also hides every pooled and create control so
    /// that the later drawing steps decide what is visible, and it resets lastClock so the next
    /// mouse move evaluates the hour again.
    /// </summary>
    private void DrawBackGroundToBuffer(Graphics g)
    {
        g.SmoothingMode = SmoothingMode.HighQuality;
        g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
        g.Clear(BackColor);

        foreach (var observationControl in pointOVControlList)
        {
            observationControl.Visible = false;
        }
        foreach (var observationControl in lateralOVControlList)
        {
            observationControl.Visible = false;
        }
        foreach (var observationControl in longitudinalOVControlList)
        {
            observationControl.Visible = false;
        }

        lateralObservationControlDemo.Visible = false;
        lateralObservationControlCreate.Visible = false;
        longitudinalObservationControlCreate.Visible = false;
        pointObservationControlCreateEnd.Visible = false;
        pointObservationControlCreateStart.Visible = false;

        // Applies the same margin cap as the resize handler before any geometry is derived from
        // margin.
        margin = 0.1 * length > margin ? margin : (int)(0.1 * length);
        lblPosition.Left = length / 2 - lblPosition.Width / 2;

        // From the outside in: innerCirle1 at margin, the hour numbers at radius length/2 -
        // 1.4*margin, the gradient circle at 2*margin, and a white hub of radius margin.
        Rectangle outterCircle = new Rectangle(2 * margin, 2 * margin, length - 4 * margin, length - 4 * margin);
        graphicsPath.Reset();
        graphicsPath.AddEllipse(outterCircle);
        // The gradient runs from dark gray at the centre to light gray at the edge.
        PathGradientBrush pathBrush = new PathGradientBrush(graphicsPath);
        pathBrush.CenterColor = Color.DarkGray;
        pathBrush.SurroundColors = new Color[] { Color.LightGray };
        g.FillEllipse(pathBrush, outterCircle);

        g.DrawEllipse(circlePen, outterCircle);

        // Twelve dashed spokes at each hour angle plus 15 degrees lie on the borders between the
        // hour sectors used by the mouse rounding; their ends lie at radius length/2 - margin.
        for (int i = 1; i <= 12; i++)
        {
            int x2 = margin + (int)((length / 2 - margin) * (1 - System.Math.Cos((i * 30 + 90 + 15) * System.Math.PI / 180)));
            int y2 = margin + (int)((length / 2 - margin) * (1 - System.Math.Sin((i * 30 + 90 + 15) * System.Math.PI / 180)));
            g.DrawLine(dashPen, length / 2, length / 2, x2, y2);
        }

        Rectangle innerCirle1 = new Rectangle(margin / 1, margin / 1, length - 2 * margin, length - 2 * margin);
        g.DrawEllipse(SystemPens.WindowText, innerCirle1);

        Rectangle innerCirle = new Rectangle(length / 2 - margin, length / 2 - margin, 2 * margin, 2 * margin);
        g.FillEllipse(Brushes.White, innerCirle);
        g.DrawEllipse(SystemPens.WindowText, innerCirle);

        // A blue crosshair of radius 5 marks the exact centre used by the mouse angle
        // calculations.
        g.DrawEllipse(Pens.Blue, length / 2 - 5, length / 2 - 5, 10, 10);
        g.DrawLine(Pens.Blue, (int)(length / 2 - 6), (int)(length / 2), (int)(length / 2 + 6), (int)(length / 2));
        g.DrawLine(Pens.Blue, (length / 2), (int)(length / 2 - 6), (length / 2), (int)(length / 2 + 6));
        lastClock = 0;
    }

    /// <summary>
    /// Prints hours 1 to 12 around the ring, bold black for hours in damageClockList and gray
    /// otherwise, then empties the list, so callers must refill it before each call.
    /// </summary>
    private void DrawClock(Graphics g)
    {
        int radius = (int)((length - 2.8 * margin) / 2);

        for (int i = 1; i <= 12; i++)
        {
            // The angle i*30+90 with negated cosine and sine puts 12 at the top and 3 at the
            // right; 1.4*margin plus radius is the dial centre.
            int x3 = (int)(1.4 * margin + (int)(radius * (1 - System.Math.Cos((i * 30 + 90) * System.Math.PI / 180))));
            int y3 = (int)(1.4 * margin + (int)(radius * (1 - System.Math.Sin((i * 30 + 90) * System.Math.PI / 180))));
            // Shifts the text left by half the font size for one digit and by a full size for two,
            // so the number sits roughly over its point.
            int tempx = (int)(Font.SizeInPoints / 2f);
            if (i >= 10)
            {
                tempx = (int)Font.SizeInPoints;
            }
            if (damageClockList.Contains(i))
            {
                g.DrawString(i.ToString(), stringFont, Brushes.Black, x3 - tempx, y3 - (stringFont.Height / 2));
            }
            else
            {
                g.DrawString(i.ToString(), Font, Brushes.Gray, x3 - tempx, y3 - (Font.Height / 2));
            }
        }
        damageClockList.Clear();
    }

    /// <summary>
    /// Positions pooled child controls for each observation by type: Connection as a point,
    /// PointDamage as a lateral arc, and LongitudinalDamageStart with an end observation as a
    /// longitudinal marker with an arc. Controls are created as needed, the surplus is removed
    /// afterwards, and each drawn hour goes into damageClockList. Observations missing Position or
    /// PositionFrom, and all other types, are skipped.
    /// </summary>
    private void DrawObservation(ICollection<SectionObservation> observations, Graphics g)
    {
        if (observations == null)
        {
            return;
        }
        int numberOfPoint = 0;
        int numberOfLateral = 0;
        int numberOfLongitudinal = 0;

        IClassifier classifier = inspectionEditor.InspectionEditorHelper.GetClassifierForObservation(currentInspection);
        foreach (SectionObservation sectionObservation in observations)
        {

            if (sectionObservation.Position != null && sectionObservation.PositionFrom != null)
            {
                // PositionFrom is a clock hour; 30*hour - 90, wrapped into 0..359, gives the GDI+
                // angle, so hour 1 gives 300.
                var angle = (30 * sectionObservation.PositionFrom.Value - 90) >= 0
                                ? (30 * sectionObservation.PositionFrom.Value - 90)
                                : (360 + 30 * sectionObservation.PositionFrom.Value - 90);

                ObservationType observationType = sectionObservation.GetObservationType(classifier);
                if (observationType == ObservationType.Connection)
                {
                    numberOfPoint++;
                    // 检查是否点观察列表有足够的控件，没有则新增加
                    if (numberOfPoint > pointOVControlList.Count)
                    {
                        // A new control is hooked up and added to Controls once; later passes
                        // reuse it.
                        PointObservationControl observationControl = new PointObservationControl();
                        pointOVControlList.Add(observationControl);
                        InitializePointObservationControl(observationControl);
                        Controls.Add(observationControl);
                    }

                    pointOVControlList[numberOfPoint - 1].Visible = true;
                    pointOVControlList[numberOfPoint - 1].SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, (int)angle);
                    pointOVControlList[numberOfPoint - 1].ForeColor = Color.Red;
                    pointOVControlList[numberOfPoint - 1].SectionObservation = sectionObservation;
                    toolTip.SetToolTip(pointOVControlList[numberOfPoint - 1], string.Format(Properties.Resources.TooltipObservation,
                    sectionObservation.ObservationCode, sectionObservation.Position.ToString(), Environment.NewLine));
                    damageClockList.Add(sectionObservation.PositionFrom.Value);
                }
                else if (observationType == ObservationType.PointDamage)
                {
                    numberOfLateral++;
                    if (numberOfLateral > lateralOVControlList.Count)
                    {
                        LateralObservationControl observationControl = new LateralObservationControl();
                        InitializeLateralObservationControl(observationControl);
                        Controls.Add(observationControl);

                        lateralOVControlList.Add(observationControl);
                    }

                    lateralOVControlList[numberOfLateral - 1].Visible = true;
                    // Arc length in hours, wrapping past 12: from 10 to 2 gives 2+12-10 = 4, which
                    // becomes a 120-degree arc.
                    long arcLength = sectionObservation.PositionTo.Value >= sectionObservation.PositionFrom.Value
                                         ? (sectionObservation.PositionTo.Value - sectionObservation.PositionFrom.Value)
                                         : (sectionObservation.PositionTo.Value + 12 - sectionObservation.PositionFrom.Value);

                    lateralOVControlList[numberOfLateral - 1].SectionObservation = sectionObservation;
                    lateralOVControlList[numberOfLateral - 1].SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, (int)angle,
                                                                        ((int)arcLength) * 30, LateralObservationControl.LateralObservationStyle.Normal);
                    lateralOVControlList[numberOfLateral - 1].ForeColor = Color.Red;
                    toolTip.SetToolTip(lateralOVControlList[numberOfLateral - 1], string.Format(Properties.Resources.TooltipObservation,
                         sectionObservation.ObservationCode, sectionObservation.Position.Value.ToString(), Environment.NewLine));
                    // Marks every hour the arc covers: from 10 to 2, j runs 10..14 and adds 10,
                    // 11, 12, 1 and 2.
                    var first = sectionObservation.PositionFrom.Value;
                    var last = sectionObservation.PositionTo >= sectionObservation.PositionFrom ?
                                                                     sectionObservation.PositionTo.Value :
                                                                     (sectionObservation.PositionTo.Value + 12);
                    for (long j = first; j <= last; j++)
                    {
                        damageClockList.Add(j > 12 ? (j - 12) : j);
                    }
                }
                else if (observationType == ObservationType.LongitudinalDamageStart && sectionObservation.LongitudinalEndObservation != null)
                {
                    if (sectionObservation.LongitudinalEndObservation.Position != null && sectionObservation.LongitudinalEndObservation.PositionFrom != null)
                    {
                        numberOfLongitudinal++;
                        if (numberOfLongitudinal > longitudinalOVControlList.Count)
                        {
                            LongitudinalObservationControl observationControl = new LongitudinalObservationControl();
                            longitudinalOVControlList.Add(observationControl);
                            InitializeLongitudinalObservationControl(observationControl);
                            Controls.Add(observationControl);
                        }

                        longitudinalOVControlList[numberOfLongitudinal - 1].Visible = true;
                        longitudinalOVControlList[numberOfLongitudinal - 1].SectionObservation = sectionObservation;
                        // A tenth of the damage's length along the pipe, capped by the remaining
                        // inspection length (no cap when that length is null). It is the distance
                        // within which the start or end style is shown.
                        double longitudinalLength = (sectionObservation.LongitudinalEndObservation.Position.Value - sectionObservation.Position.Value) / 10.0;
                        
                        if (longitudinalLength > this.currentInspection.LengthOfInspection - sectionObservation.Position.Value)
                        {
                            longitudinalLength = this.currentInspection.LengthOfInspection.Value - sectionObservation.Position.Value;
                        }

                        // startAngle is the end observation's clock angle, and endAngle is the
                        // clockwise sweep to it from this observation's angle: angle 0 (hour 3)
                        // and startAngle 90 (hour 6) give 90.
                        var startAngle = (30 * sectionObservation.LongitudinalEndObservation.PositionFrom.Value - 90) >= 0
                                             ? (30 * sectionObservation.LongitudinalEndObservation.PositionFrom.Value - 90)
                                             : (360 + 30 * sectionObservation.LongitudinalEndObservation.PositionFrom.Value - 90);
                        var endAngle = startAngle < angle ? (startAngle + 360 - angle) : (startAngle - angle);

                        // Near the start the marker sits at the start hour, near the end it sits
                        // at the end hour, and between them its angle is interpolated. Example:
                        // start 5.0, end 25.0 and current 15.0 give a window of 2.0, neither end
                        // within it, ratio 0.5, and the marker halfway along the sweep.
                        if (System.Math.Abs(currentPosition - sectionObservation.Position.Value) <= longitudinalLength)
                        {
                            longitudinalOVControlList[numberOfLongitudinal - 1].SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, (int)angle,
                                                                                          2 * margin - 10, LongitudinalObservationControl.LongitudinalObservationStyle.Start);
                        }
                        else if (System.Math.Abs(currentPosition - sectionObservation.LongitudinalEndObservation.Position.Value) <= longitudinalLength)
                        {
                            longitudinalOVControlList[numberOfLongitudinal - 1].SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, (int)startAngle,
                                                                                          2 * margin - 10, LongitudinalObservationControl.LongitudinalObservationStyle.End);
                        }
                        else
                        {
                            // ratio is clamped at 0 only, and sums past 360 wrap back by 360.
                            double ratio = (currentPosition - sectionObservation.Position.Value) / (sectionObservation.LongitudinalEndObservation.Position.Value - sectionObservation.Position.Value);
                            if (ratio < 0)
                            {
                                ratio = 0;
                            }
                            var currentAngle = angle + ratio * endAngle > 360 ? (int)(angle + ratio * endAngle - 360) : (int)(angle + ratio * endAngle);
                            longitudinalOVControlList[numberOfLongitudinal - 1].SetParams(new Point(2 * margin, 2 * margin), length - 4 * margin, currentAngle, 2 * margin - 10,
                                                                                          LongitudinalObservationControl.LongitudinalObservationStyle.Normal);
                        }

                        longitudinalOVControlList[numberOfLongitudinal - 1].ForeColor = Color.Red;
                        toolTip.SetToolTip(longitudinalOVControlList[numberOfLongitudinal - 1], string.Format(Properties.Resources.TooltipObservation,
                          sectionObservation.ObservationCode, sectionObservation.Position.ToString(), Environment.NewLine));

                        // The arc is drawn straight into the buffer, and only when the start and
                        // end hours differ.
                        if (sectionObservation.PositionFrom != sectionObservation.LongitudinalEndObservation.PositionFrom)
                        {
                            Rectangle arcRect = new Rectangle(2 * margin, 2 * margin, length - 4 * margin, length - 4 * margin);
                            g.DrawArc(longitudinalPen, arcRect, angle, endAngle);
                        }
                        damageClockList.Add(sectionObservation.PositionFrom.Value);
                        damageClockList.Add(sectionObservation.LongitudinalEndObservation.PositionFrom.Value);
                    }
                }
            }
        }

        // Drops the pooled controls beyond this pass's count for each kind: each one leaves
        // Controls and loses its hover handlers, and the list is trimmed.
        if (numberOfPoint < pointOVControlList.Count)
        {
            for (int i = 0; i < pointOVControlList.Count - numberOfPoint; i++)
            {
                Controls.Remove(pointOVControlList[numberOfPoint + i]);
                UnloadPointObservationControl(pointOVControlList[numberOfPoint + i]);
            }
            pointOVControlList.RemoveRange(numberOfPoint, pointOVControlList.Count - numberOfPoint);
        }

        if (numberOfLateral < lateralOVControlList.Count)
        {
            for (int i = 0; i < lateralOVControlList.Count - numberOfLateral; i++)
            {
                Controls.Remove(lateralOVControlList[numberOfLateral + i]);
                UnloadLateralObservationControl(lateralOVControlList[numberOfLateral + i]);
            }
            lateralOVControlList.RemoveRange(numberOfLateral, lateralOVControlList.Count - numberOfLateral);
        }

        if (numberOfLongitudinal < longitudinalOVControlList.Count)
        {
            for (int i = 0; i < longitudinalOVControlList.Count - numberOfLongitudinal; i++)
            {
                Controls.Remove(longitudinalOVControlList[numberOfLongitudinal + i]);
                UnloadLongitudinalObservationControl(longitudinalOVControlList[numberOfLongitudinal + i]);
            }
            longitudinalOVControlList.RemoveRange(numberOfLongitudinal, longitudinalOVControlList.Count - numberOfLongitudinal);
        }
    }

    /// <summary>
    /// Removing each handler before adding it keeps exactly one subscription, since init, and with
    /// it this method, runs again on every inspection change.
    /// </summary>
    private void InitializeContextMenu()
    {
        miOpenForm.Click -= miOpenForm_Click;
        miOpenForm.Click += miOpenForm_Click;
        miDelete.Click -= miDelete_Click;
        miDelete.Click += miDelete_Click;
        miZoom.Click -= miZoom_Click;
        miZoom.Click += miZoom_Click;
        miFixDamage.Click -= miFixDamage_Click;
        miFixDamage.Click += miFixDamage_Click;
        miHighLight.Click -= mihighLight_Click;
        miHighLight.Click += mihighLight_Click;

        contextMenuStrip.Opening -= contextMenuStrip_Opening;
        contextMenuStrip.Opening += contextMenuStrip_Opening;
    }

    /// <summary>
    /// Fix damage is offered only when the hovered observation has no SectionRehabilitation yet;
    /// with no hovered control the item keeps its previous state.
    /// </summary>
    private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        if (currentOVControl != null)
        {
            SectionObservation observation = currentOVControl.SectionObservation;
            SectionRehabilitation rehab = observation.SectionRehabilitation;
            if (rehab != null)
            {
                miFixDamage.Enabled = false;
            }
            else
            {
                miFixDamage.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Highlights the hovered observation in the map by its FID.
    /// </summary>
    private void mihighLight_Click(object sender, EventArgs e)
    {
        if (currentOVControl != null)
        {
            SectionObservation observation = currentOVControl.SectionObservation;
            long[] fids = new long[] { observation.FID };
            this.inspectionEditor.InspectionEditorHelper.ShowObservationInMap(fids, true, false);
        }
    }

    /// <summary>
    /// Passes the observation to the helper's FixDamage, then fires a reload on the editor.
    /// </summary>
    private void miFixDamage_Click(object sender, EventArgs e)
    {
        if (currentOVControl != null)
        {
            SectionObservation observation = currentOVControl.SectionObservation;
            this.inspectionEditor.InspectionEditorHelper.FixDamage(observation);
            this.inspectionEditor.FireInspectionReloaded(this);
        }
    }

    /// <summary>
    /// Uses the same ShowObservationInMap call and arguments as the highlight item.
    /// </summary>
    private void miZoom_Click(object sender, EventArgs e)
    {
        if (currentOVControl != null)
        {
            SectionObservation observation = currentOVControl.SectionObservation;
            long[] fids = new long[] { observation.FID };
            inspectionEditor.InspectionEditorHelper.ShowObservationInMap(fids, true, false);
        }
    }

    /// <summary>
    /// Deletes only after the user answers Yes, then fires a reload.
    /// </summary>
    private void miDelete_Click(object sender, EventArgs e)
    {
        if (currentOVControl != null)
        {
            DialogResult result = MessageBox.Show(Properties.Resources.MessageBoxTextDeleteObservation,
                       Properties.Resources.MessageBoxTitleDeleteObservation, MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                SectionObservation observation = currentOVControl.SectionObservation;
                inspectionEditor.InspectionEditorHelper.DeleteObservation(observation);
                inspectionEditor.FireInspectionReloaded(this);
            }
        }
    }

    /// <summary>
    /// Opens the editor's form for the hovered observation.
    /// </summary>
    private void miOpenForm_Click(object sender, EventArgs e)
    {
        if (currentOVControl != null)
        {
            SectionObservation observation = currentOVControl.SectionObservation;
            inspectionEditor.ShowSectionObservationForm(observation);
        }
    }
}
