/*
 * Draws a vertical side view of a sewer section and of up to two inspections into an off-screen
 * buffer, and places a position label, a code label and an optional picture button beside the pipe
 * bar for each observation that has a position. The inspection editor drives the view. Its
 * section, inspection, second-inspection and reload events update the shared fields and request a
 * throttled redraw through RefreshSideView, and its position event moves the arrow control
 * directly. A redraw runs init to recompute the column positions and hide all child controls, then
 * DrawToBuffer, then Refresh, whose Paint handler copies the buffer to the screen. Clicking or
 * dragging the arrow and double-clicking a code label raise ArrowMoved. The context menu on code
 * labels acts on the observation whose FID is encoded in the label name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Threading;

using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Desktop;

using Autodesk.Map.IM.Modules.WasteWater.Classification;


namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public partial class SideViewControl : UserControl
    {
        /// <summary>
        /// Source of the section and inspection events, and of the helper used to classify, delete,
        /// fix, show and open observations.
        /// </summary>
        private InspectionEditor inspectionEditor;
        public InspectionEditor InspectionEditor
        {
            get { return inspectionEditor;}
            // A null assignment is ignored, so the previous editor stays subscribed. Each non-null
            // assignment adds the handlers again without removing earlier ones, so assigning the
            // same editor twice makes every event run twice. SectionChanged is taken from the
            // editor's owner, cast to InspectionEditorControl.
            set
            {
                if (value != null)
                {
                    inspectionEditor = value;
                    inspectionEditor.PositionChanged += inspectionEditor_PositionChanged;
                    inspectionEditor.InspectionChanged += inspectionEditor_InspectionChanged;
                    inspectionEditor.SecondInspectionChanged += inspectionEditor_SecondInspectionChanged;
                    inspectionEditor.InspectionReloaded += inspectionEditor_InspectionReloaded;
                    InspectionEditorControl iec = inspectionEditor.Owner as InspectionEditorControl;
                    iec.SectionChanged += inspectionEditor_SectionChanged;
                }
            }
        }

        /// <summary>
        /// Picks the column set, label pools and button map for a draw call. First is the main
        /// inspection, whose labels sit to the right of its bar. Second is the comparison
        /// inspection, whose bar and labels are mirrored to the left.
        /// </summary>
        private enum InspectionNumber
        {
            First,
            Second
        }

        private enum InspectionGroupDirection
        {
            Down,
            Up
        }

        /// <summary>
        /// Set only by SectionChanged. While it is null, DrawToBuffer clears the background and
        /// draws nothing else.
        /// </summary>
        private Section section = null;
        /// <summary>
        /// A null value disables the whole control; see inspectionEditor_InspectionChanged.
        /// </summary>
        private SectionInspection currentInspection = null;
        /// <summary>
        /// Last position received from PositionChanged, in inspection length units. It is reported
        /// as oldPosition in every ArrowMoved event.
        /// </summary>
        private double currentPosition;
        public double CurrentPosition
        {
            get { return currentPosition; }
        }

        /// <summary>
        /// Bar rectangle from the latest DrawSectionRect call. After a two-inspection draw it holds
        /// the second bar, but both bars share the same Top and Bottom, so code that reads only Y
        /// gets the same values either way.
        /// </summary>
        private Rectangle sectionRect;
        /// <summary>
        /// Part of the first bar used by the main inspection, used to convert between arrow Y and
        /// length. init resets it to empty, and it stays empty when the inspection has no length.
        /// </summary>
        private Rectangle inspectionRect;
        /// <summary>
        /// Lower part of the first bar used by the group inspection. It is empty unless the group
        /// inspection has a length.
        /// </summary>
        private Rectangle groupInspectionRect;

        #region Labels and Buttons

        /// <summary>
        /// Pools of reusable controls, where index i in the matching code, position and button
        /// lists belongs to the same observation slot. CreateLabelsAndButtons grows the pools and
        /// never shrinks them. init hides them, and drawing shows again only the slots it fills.
        /// </summary>
        private List<Label> lblCurrentPositions = new List<Label>();
        private List<Label> lblCurrentCodes = new List<Label>();
        private List<Button> btnCurrentPictures = new List<Button>();

        private List<Label> lblGroupPositions = new List<Label>();
        private List<Label> lblGroupCodes = new List<Label>();
        private List<Button> btnGroupPictures = new List<Button>();

        /// <summary>
        /// Maps each visible picture button of the first inspection, main and group alike, to its
        /// code label and position label in that order. It is cleared at the start of each
        /// main-inspection pass.
        /// </summary>
        private IDictionary<Button, IList<Label>> buttonToLabels = new Dictionary<Button, IList<Label>>();

        /// <summary>
        /// Second-inspection pools, indexed and grown the same way as the first-inspection pools.
        /// </summary>
        private List<Label> lblSecondPositions = new List<Label>();
        private List<Label> lblSecondCodes = new List<Label>();
        private List<Label> lblSecondGroupPositions = new List<Label>();
        private List<Label> lblSecondGroupCodes = new List<Label>();

        private List<Button> btnSecondPictures = new List<Button>();
        private List<Button> btnSecondGroupPictures = new List<Button>();

        /// <summary>
        /// Button-to-labels map for the second inspection, filled the same way as buttonToLabels.
        /// </summary>
        private IDictionary<Button, IList<Label>> secondButtonToLabels = new Dictionary<Button, IList<Label>>();
        #endregion

        /// <summary>
        /// Label Y of the last observation placed in a main-inspection pass, and 0 after init. The
        /// first group label is pushed below it.
        /// </summary>
        private int mainInspectionBottom = 0;                                                                                                                                                                                                  

        /// <summary>
        /// Code label most recently entered by the mouse. It is not cleared on MouseLeave, and the
        /// context menu handlers act on it.
        /// </summary>
        private Label currentLabel = null;  
        /// <summary>
        /// Only X is ever assigned: 0 with one inspection, or half the width minus sectionWidth
        /// with two. So every arrow reset through currentStartPoint.Y + margin puts the arrow at Y
        /// = margin.
        /// </summary>
        private Point currentStartPoint;
        /// <summary>
        /// Band from currentStartPoint.X to the right edge of the first bar, spanning the bar's
        /// height. Clicks inside it move the arrow, and dragging repositions the arrow only while
        /// it stays inside.
        /// </summary>
        private Region arrowRegion = new Region();
        /// <summary>
        /// X follows the first bar (locationX[0]). Y is the arrow's height in control pixels.
        /// </summary>
        private Point arrowPoint = new Point(0, 0);
        /// <summary>
        /// Picture button last clicked. Its code and position labels are kept bold until another
        /// button is chosen or its inspection changes.
        /// </summary>
        private Button currentObservationPicButton = null;
        private SectionInspection secondInspection = null;

        #region Fonts
        /// <summary>
        /// Index 1 (bold and underlined) marks the hovered code label. Index 2 (bold) marks the
        /// labels of the selected picture button.
        /// </summary>
        private Font[] fontArray = new Font[]
        { 
            new Font(SystemFonts.DefaultFont, FontStyle.Italic), 
            new Font(SystemFonts.DefaultFont, FontStyle.Underline | FontStyle.Bold), 
            new Font(SystemFonts.DefaultFont, FontStyle.Bold)
        };
        #endregion


        /// <summary>
        /// Top of the pipe bars, leaving room above them for the start manhole FID.
        /// </summary>
        private const int locationY = 30;
        /// <summary>
        /// Gap below the bars, also used as padding in the height calculation and in the label
        /// upper limit.
        /// </summary>
        private const int margin = 30;
        /// <summary>
        /// Bar width in pixels, also the horizontal offset of the flow arrow from the bar.
        /// </summary>
        private const int sectionWidth = 10;

        /// <summary>
        /// Column X positions for the first inspection: [0] bar, [1] position labels, [2] code
        /// labels, [3] picture buttons. init recomputes them from the current width.
        /// </summary>
        private int[] locationX = new int[4];
        /// <summary>
        /// The same four columns for the second inspection, laid out from right to left.
        /// </summary>
        private int[] locationXSecond = new int[4];


        /// <summary>
        /// Row height. It takes the height of each label drawn, with a floor of 20. It also serves
        /// as the size tolerance in DrawToBuffer.
        /// </summary>
        private int itemHeight = 20;
        private int interItemHeight = 2;

        /// <summary>
        /// Y inside the arrow control where the left-button drag began. Moves are applied as
        /// offsets from it.
        /// </summary>
        private int relativeY;
        private int lastArrowY;

        /// <summary>
        /// True between a left press and the release on the arrow control. MouseMove moves the
        /// arrow only while it is set.
        /// </summary>
        private bool arrowPress = false;

        private Pen backColorPen;

        /// <summary>
        /// One-shot timer of one second. RefreshSideView starts it only when no refresh is pending,
        /// so a burst of editor events within that second produces one redraw. Elapsed fires on a
        /// pool thread and is marshalled back to the UI thread.
        /// </summary>
        private readonly System.Timers.Timer refreshTimer = new System.Timers.Timer(1000.0);
        /// <summary>
        /// Bit set built from the two flags below and changed only through Interlocked
        /// compare-exchange loops, because the timer thread reads it as well. A redraw runs only
        /// when REFRESH_NEEDED is set and SUSPENDED is clear.
        /// </summary>
        private int flags;
        private const int FLAG_REFRESH_NEEDED = 0x01;
        private const int FLAG_SUSPENDED      = 0x02;

        #region Double Buffer

        /// <summary>
        /// The application's shared buffer context. MaximumBuffer is set to width+1 by height+1
        /// before each Allocate so that the buffer covers the whole control.
        /// </summary>
        private BufferedGraphicsContext context;
        /// <summary>
        /// Off-screen surface drawn by DrawToBuffer and copied to the screen in Paint. It is null
        /// until Load.
        /// </summary>
        private BufferedGraphics graphics;

        #endregion

        /// <summary>
        /// Takes the buffer context before InitializeComponent and turns on user painting with
        /// double buffering. The control starts disabled and is enabled by the first non-null
        /// inspection.
        /// </summary>
        public SideViewControl()
        {
            context = BufferedGraphicsManager.Current;
            InitializeComponent();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            this.DoubleBuffered = true;
            this.Enabled = false;
            this.Font = SystemFonts.DefaultFont;
        }

        #region Public
        /// <summary>
        /// Raised on a click in the arrow band, on the release after a drag, and on a double-click
        /// of a code label. The args carry the old position, the new position in length units, and
        /// whether the group inspection is meant.
        /// </summary>
        public event EventHandler<SideViewArrowMovedEventArgs> ArrowMoved;

        /// <summary>
        /// Raised with the clicked picture button as sender and the observation's map from picture
        /// index to path.
        /// </summary>
        public event EventHandler<SectionObservationPictureEventArgs> ObservationWithPictureSelected;
        #endregion

        #region Event handlers

        /// <summary>
        /// Only copies the buffer, so nothing appears on screen unless DrawToBuffer drew it.
        /// </summary>
        private void SideViewControl_Paint(object sender, PaintEventArgs e)
        {
            graphics.Render(e.Graphics);
        }

        /// <summary>
        /// Disposes the old buffer and allocates one at the new size, then redraws at once without
        /// the timer. DrawToBuffer may itself change Size, which raises Resize again and redraws at
        /// the final size.
        /// </summary>
        private void SideViewControl_Resize(object sender, EventArgs e)
        {
            context.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
            graphics = context.Allocate(this.CreateGraphics(), new Rectangle(0, 0, this.Width, this.Height));

            ReDrawView();
        }

        /// <summary>
        /// Makes the timer one-shot and hooks it, allocates the buffer, puts the arrow at the bar
        /// top, wires the menu and does the first layout and draw. Paint, Resize and MouseClick are
        /// hooked only after that draw, so a size change made by the first draw does not start a
        /// second redraw here.
        /// </summary>
        private void SideViewControl_Load(object sender, EventArgs e)
        {
            refreshTimer.Enabled = false;
            refreshTimer.AutoReset = false;
            refreshTimer.Elapsed += refreshTimer_Elapsed;

            context.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
            graphics = context.Allocate(this.CreateGraphics(), new Rectangle(0, 0, this.Width, this.Height));
            arrowPoint.Y = locationY;
            this.InitializeContextMenu();
            init();
            DrawToBuffer(graphics.Graphics);
            this.Refresh();
            backColorPen = new Pen(this.BackColor);
            this.Paint += new PaintEventHandler(SideViewControl_Paint);
            this.Resize += new EventHandler(SideViewControl_Resize);
            this.MouseClick += new MouseEventHandler(SideViewControl_MouseClick);
            // Both colours get alpha 0. The arrow control stays hidden until a draw with a section
            // makes it visible.
            sideViewArrowControl1.BackColor = Color.FromArgb(0, this.BackColor);
            sideViewArrowControl1.ForeColor = Color.FromArgb(0, Color.Red);
            sideViewArrowControl1.Visible = false;
        }

        /// <summary>
        /// The Graphics argument is not used. The arrow is the child control, moved to arrowPoint
        /// through SetParams and made visible.
        /// </summary>
        private void DrawDamageArrowToBuffer(Graphics g)
        {
            sideViewArrowControl1.SetParams(this.arrowPoint);
            sideViewArrowControl1.Visible = true;
        }

        /// <summary>
        /// Sizes the control to its content before drawing. Rows are the larger of the two
        /// inspections' observation counts, main plus group. Height is (itemHeight +
        /// 2*interItemHeight) * rows + 2*margin, so 12 rows at 20 px give 24*12+60 = 348, raised to
        /// the parent's height if smaller. Width is 240 for one inspection or 360 for two, or the
        /// parent's width if wider. When either dimension is off by more than itemHeight, Size is
        /// set and the method returns, leaving the real draw to the Resize handler.
        /// </summary>
        private void DrawToBuffer(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
            g.Clear(this.BackColor);
            if (section == null)
            {
                return;
            }

            int count1 = 0;
            int count2 = 0;
            int width = 240;
            if (currentInspection != null)
            {
                count1 = currentInspection.SortedSectionObservations.Count;
                if (currentInspection.GroupInspection != null)
                {
                    count1 += currentInspection.GroupInspection.SortedSectionObservations.Count;
                }
            }
            if (secondInspection != null)
            {
                count2 = secondInspection.SortedSectionObservations.Count;
                if (secondInspection.GroupInspection != null)
                {
                    count2 += secondInspection.GroupInspection.SortedSectionObservations.Count;
                }
                width = 360;
            }

            // The taller of the two inspections decides the row count.
            count1 = count1 > count2 ? count1 : count2;

            int height = (itemHeight + 2 * interItemHeight) * count1 + 2 * margin;
            height = height < this.Parent.Height ? this.Parent.Height : height;

            width = this.Parent.Width > width ? this.Parent.Width : width;

            // The itemHeight tolerance ignores small differences, so tiny size changes do not
            // trigger another resize and redraw.
            if (System.Math.Abs(this.Height - height) > itemHeight || System.Math.Abs(this.Width - width) > itemHeight)
            {
                this.Size = new Size(width, height);
                return;
            }

            // The first bar is drawn before the arrow band and the inspection, because both read
            // sectionRect.
            DrawSectionRect(graphics.Graphics, InspectionNumber.First);
            arrowRegion.MakeEmpty();
            // The band runs from currentStartPoint.X to locationX[0] + sectionWidth, the right
            // edge of the first bar, at the bar's full height.
            arrowRegion.Union(new Rectangle(currentStartPoint.X, sectionRect.Top, locationX[0] - currentStartPoint.X + sectionWidth, sectionRect.Height));
            DrawDamageArrowToBuffer(g);

            DrawInspection(graphics.Graphics, InspectionNumber.First);

            // The second bar is drawn after the first inspection, so the first inspection's
            // geometry is computed from the first bar.
            if (secondInspection != null)
            {
                DrawSectionRect(graphics.Graphics, InspectionNumber.Second);
                DrawInspection(graphics.Graphics, InspectionNumber.Second);
            }
        }

        /// <summary>
        /// Draws a bar from locationY to Height - margin, with a 12 px circle at each end. For
        /// example, Height 400 gives a bar from 30 to 370. For the first inspection only, the start
        /// and end manhole FIDs are written above and below the bar when both manholes exist, and
        /// the section name is written vertically 20 px to its left.
        /// </summary>
        private void DrawSectionRect(Graphics g, InspectionNumber type)
        {
            int sx;
            if (type == InspectionNumber.First)
            {
                sx = locationX[0];
            }
            else
            {
                sx = locationXSecond[0];
            }

            sectionRect = new Rectangle(sx, locationY, sectionWidth, this.Height - locationY - margin);

            g.FillRectangle(SystemBrushes.ButtonFace, sectionRect);
            g.DrawRectangle(SystemPens.WindowText, sectionRect);

            g.FillEllipse(SystemBrushes.ButtonFace, sectionRect.Left - 1, sectionRect.Top - 6, 12, 12);
            g.DrawEllipse(SystemPens.WindowText, sectionRect.Left - 1, sectionRect.Top - 6, 12, 12);
            g.FillEllipse(SystemBrushes.ButtonFace, sectionRect.Left - 1, sectionRect.Bottom - 6, 12, 12);
            g.DrawEllipse(SystemPens.WindowText, sectionRect.Left - 1, sectionRect.Bottom - 6, 12, 12);

            if (type == InspectionNumber.First)
            {
                if (section.StartManhole != null && section.EndManhole != null)
                {
                    g.DrawString(section.StartManhole.AttrFeature.FID.ToString(), this.Font,
                                        Brushes.Black, sectionRect.Left, sectionRect.Top - 10 - this.Font.Height);

                    g.DrawString(section.EndManhole.AttrFeature.FID.ToString(), this.Font,
                                       Brushes.Black, sectionRect.Left, sectionRect.Bottom + 10);
                }

                g.DrawString(section.NameNumber, this.Font, Brushes.Black, sectionRect.Left - 20, sectionRect.Top + 30,
                                    new StringFormat(StringFormatFlags.DirectionVertical));
            }
        }

        /// <summary>
        /// Chooses the inspection and label pools for the type, grows the pools, then splits the
        /// bar. When the group inspection has a length, the bar height minus 30 is shared in
        /// proportion to the two lengths. Main 60 and group 40 on a 340 px bar give a main part of
        /// 0.6*310 = 186 px from the top and a group part of 124 px up from the bottom. The 30 px
        /// gap between them holds a black 20 by 20 marker. Without a group length the main
        /// inspection uses the whole bar. Without a main length nothing is drawn.
        /// </summary>
        private void DrawInspection(Graphics g, InspectionNumber type)
        {
            List<Label> posLabels;
            List<Label> codeLabels;
            List<Button> picButtons;

            SectionInspection actualInspection;

            if (type == InspectionNumber.First)
            {
                actualInspection = currentInspection;
                if (actualInspection == null)
                {
                    return;
                }

                CreateLabelsAndButtons(lblCurrentCodes, lblCurrentPositions, btnCurrentPictures,
                                                actualInspection.SectionObservations.Count);
                
                posLabels = lblCurrentPositions;
                codeLabels = lblCurrentCodes;
                picButtons = btnCurrentPictures;
                if (actualInspection.GroupInspection != null)
                {
                    CreateLabelsAndButtons(lblGroupCodes, lblGroupPositions, btnGroupPictures,
                                                    actualInspection.GroupInspection.SectionObservations.Count);
                }

            }
            else
            {
                actualInspection = secondInspection;
                if (actualInspection == null)
                {
                    return;
                }
                CreateLabelsAndButtons(lblSecondCodes, lblSecondPositions, btnSecondPictures,
                                actualInspection.SectionObservations.Count);

                posLabels = lblSecondPositions;
                codeLabels = lblSecondCodes;
                picButtons = btnSecondPictures;
                if (actualInspection.GroupInspection != null)
                {
                    CreateLabelsAndButtons(lblSecondGroupCodes, lblSecondGroupPositions, btnSecondGroupPictures,
                                                    actualInspection.GroupInspection.SectionObservations.Count);
                }

            }


            Rectangle mainInspectionRect = Rectangle.Empty;
            Rectangle subInspectionRect = Rectangle.Empty;

            double mainLength;

            if (actualInspection.LengthOfInspection.HasValue)
            {
                mainLength = actualInspection.LengthOfInspection.Value;
                if (actualInspection.GroupInspection != null && actualInspection.GroupInspection.LengthOfInspection.HasValue)
                {
                    double subLength = actualInspection.GroupInspection.LengthOfInspection.Value;
                    int mainHeight = (int)((mainLength / (mainLength + subLength)) * (sectionRect.Height - 30));
                    int subHeight = (int)((subLength / (mainLength + subLength)) * (sectionRect.Height - 30));

                    subInspectionRect = new Rectangle(sectionRect.Left, sectionRect.Bottom - subHeight, sectionRect.Width, subHeight);

                    mainInspectionRect = new Rectangle(sectionRect.Left, sectionRect.Top, sectionRect.Width, mainHeight);
                    
                    // The marker starts 5 px below the main part and 5 px left of the bar, so it
                    // sits inside the 30 px gap and sticks out on both sides of the 10 px bar.
                    g.FillRectangle(Brushes.Black, sectionRect.Left - 5, mainInspectionRect.Bottom + 5, 20, 20);
                    DrawInspectionToBuffer(g, actualInspection, type, mainInspectionRect, false, posLabels, codeLabels, picButtons);

                    if (type == InspectionNumber.First)
                    {
                        DrawInspectionToBuffer(g, actualInspection.GroupInspection, type, subInspectionRect, true, lblGroupPositions, lblGroupCodes, btnGroupPictures);
                    }
                    else
                    {
                        DrawInspectionToBuffer(g, actualInspection.GroupInspection, type, subInspectionRect, true, lblSecondGroupPositions, lblSecondGroupCodes, btnSecondGroupPictures);
                    }
                }
                else
                {
                    mainInspectionRect = sectionRect;
                    DrawInspectionToBuffer(g, actualInspection, type, mainInspectionRect, false, posLabels, codeLabels, picButtons);
                }
            }
        
            // Only the first inspection's rectangles are kept, because arrow placement and
            // position conversion work on the first inspection alone.
            if (type == InspectionNumber.First)
            {
                groupInspectionRect = subInspectionRect;
                inspectionRect = mainInspectionRect;
            }
        }

        /// <summary>
        /// Draws a 40 px vertical line centred on the control's mid-height, one sectionWidth
        /// outside the rectangle: left for First, right for Second. The filled head goes at the
        /// lower end when the direction is Downstream, and at the upper end otherwise. A null
        /// direction becomes the enum's default value.
        /// </summary>
        private void DrawWaterflow(Graphics g, SectionInspection inspection, 
                                        InspectionNumber type, Rectangle inspectionRect)
        {
            int sx = (type == InspectionNumber.First)? inspectionRect.Left : inspectionRect.Right;
            int side = (type == InspectionNumber.First)? -1 : 1;

            g.DrawLine(SystemPens.WindowText, sx + sectionWidth * side, this.Height / 2 + 20, sx + sectionWidth * side, this.Height / 2 - 20);
            if (inspection.InspectionDirection.GetValueOrDefault() == InspecitonDirection.Downstream)
            {
                Point[] points = { new Point(sx + 5 * side, this.Height / 2 + 10), new Point(sx + 15 * side, this.Height / 2 + 10), new Point(sx + sectionWidth * side, this.Height / 2 + 20) };
                g.FillPolygon(SystemBrushes.WindowFrame, points);
            }
            else
            {
                Point[] points = { new Point(sx + 5 * side, this.Height / 2 - 10), new Point(sx + 15 * side, this.Height / 2 - 10), new Point(sx + sectionWidth * side, this.Height / 2 - 20) };
                g.FillPolygon(SystemBrushes.WindowFrame, points);
            }
        }

        /// <summary>
        /// Places one label row per observation that has a position, using slots 0, 1, 2 of the
        /// given pools in turn. A main observation sits at Top + pos/len*Height. A group
        /// observation is measured from the bottom, so length 50 and position 10 on a group part
        /// with top 246 and height 124 give 246 + 0.8*124 = 345. A tick at the true Y is joined by
        /// a leader line to the label row, whose Y is adjusted to keep the rows apart.
        /// </summary>
        private void DrawInspectionToBuffer(Graphics g, SectionInspection inspection, InspectionNumber type, 
                                                Rectangle inspectionRect, bool isGroupInspection, 
                                                List<Label> positionLabels, List<Label> codeLabels, List<Button> pictureButtons)
        {
            if (inspection == null)
            {
                throw new ArgumentNullException("inspection");
            }

            int lastObservationY = 0;
            int positionY = 0;
            
            int observationY = 0;
            int longitudinalBottom = 0;

            int positionX = (type == InspectionNumber.First) ? locationX[1] : locationXSecond[1];
            int codeX = (type == InspectionNumber.First) ? locationX[2] : locationXSecond[2];
            int picButtonX = (type == InspectionNumber.First) ? locationX[3] : locationXSecond[3];
            
            int newCount = 0;

            if (!inspection.LengthOfInspection.HasValue)
                return;

            // The sorted observations are copied into a new array, so reversing them for a group
            // inspection leaves the inspection's own collection unchanged.
            SectionObservation[] observations = new SectionObservation[inspection.SortedSectionObservations.Count];
            inspection.SortedSectionObservations.CopyTo(observations, 0);
            if (isGroupInspection)
            {
                Array.Reverse(observations);
            }

            
            // The classifier decides below whether an observation gets a point-damage marker or a
            // longitudinal band.
            var classifier = inspectionEditor.InspectionEditorHelper.GetClassifierForObservation(inspection);
            IList<string> picNames = null;

            // The map is cleared only in the main pass. The group pass runs afterwards and adds to
            // the same map, so main and group buttons share one dictionary.
            if (!isGroupInspection)
            {
                if (type == InspectionNumber.First)
                {
                    buttonToLabels.Clear();
                }
                else
                {
                    secondButtonToLabels.Clear();
                }
            }

            foreach (SectionObservation observation in observations)
            {
                // Skipped observations use no slot, so the slots used stay contiguous from 0.
                if (!observation.Position.HasValue)
                    continue;

                // The picture attribute names are read once, from the feature class of the first
                // observation that has a position.
                if (picNames == null)
                {
                    picNames = InspectionEditorHelper.GetPicAttrbuteNames(observation.FeatureClass);
                }

                newCount++;

                // The name is "CodeLabel_" (10 characters) followed by the FID. Double-click and
                // the menu handlers parse it back with Substring(10).
                codeLabels[newCount - 1].Name = string.Format("CodeLabel_{0}", observation.FID.ToString());

                positionLabels[newCount - 1].Text = string.Format(Properties.Resources.SideViewPositionFormat, observation.Position.Value.ToString("F2"));

                codeLabels[newCount - 1].Text = string.IsNullOrEmpty(observation.ObservationCode)
                                                   ? Properties.Resources.InvalidObservationCode
                                                   : string.Format("{0} {1} {2} {3}{4}", observation.ObservationCode, observation.Characterization1, observation.Characterization2,
                                                                    observation.SectionDamage, observation.DamageNumber);
                
                // Row height follows the label's actual height, with a floor of 20.
                itemHeight = positionLabels[newCount - 1].Height;
                if (itemHeight < 20)
                {
                    itemHeight = 20;
                    positionLabels[newCount - 1].Height = itemHeight;
                    codeLabels[newCount -1].Height = itemHeight;
                }

                if (isGroupInspection)
                {
                    observationY = inspectionRect.Top + (int)((1 - observation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);
                }
                else
                {
                    observationY = inspectionRect.Top + (int)((observation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);
                }

                // Keeps the tick and the label within the bar's vertical extent.
                if (observationY < sectionRect.Top)
                {
                    observationY = sectionRect.Top;
                }
                if (observationY > sectionRect.Bottom)
                {
                    observationY = sectionRect.Bottom;
                }

                // positionY keeps the tick's true Y. observationY may still move to space the
                // labels apart.
                positionY = observationY;

                // The first group label must start at least one row below the last main label.
                if (newCount == 1 & isGroupInspection)
                {
                    int lowerLimit = mainInspectionBottom + itemHeight + interItemHeight;
                    if (observationY < lowerLimit)
                    {
                        observationY = lowerLimit;
                    }
                }

                // The upper limit reserves room for this row and the remaining rows before Bottom
                // + margin. With Bottom 216, 3 observations and the second one being placed: 246 -
                // 22*2 = 202. The lower limit is the previous label Y + 22. It is applied last, so
                // spacing wins when the two limits conflict.
                if (newCount > 1)
                {
                    int upperLimit = inspectionRect.Bottom + margin - ((itemHeight + interItemHeight) * (inspection.SortedSectionObservations.Count - newCount + 1));
                    if(observationY > upperLimit)
                    {
                        observationY = upperLimit;
                    }

                    int lowerLimit = lastObservationY + itemHeight + interItemHeight;
                    if(observationY < lowerLimit)
                    {
                        observationY = lowerLimit;
                    }
                    
                }

                lastObservationY = observationY;

                // Labels are centred vertically on the row Y.
                positionLabels[newCount - 1].Location = new Point(positionX, observationY - (itemHeight) / 2);
                codeLabels[newCount - 1].Location = new Point(codeX, observationY - (itemHeight) / 2);

                codeLabels[newCount - 1].Visible = true;
                positionLabels[newCount - 1].Visible = true;

                // The button is square at row height and placed 2 px higher. Its Tag holds the
                // observation for PictureButton_Click, and it is mapped to [code label, position
                // label].
                if (InspectionEditorHelper.HasPicture(observation, picNames))
                {
                    pictureButtons[newCount - 1].Visible = true;
                    pictureButtons[newCount - 1].Width = pictureButtons[newCount - 1].Height = itemHeight;
                    pictureButtons[newCount - 1].Tag = observation;
                    pictureButtons[newCount - 1].Location = new Point(picButtonX, observationY - itemHeight / 2 - 2);

                    if (type == InspectionNumber.First)
                    {
                        buttonToLabels.Add(pictureButtons[newCount - 1],
                                           new List<Label>
                                               { codeLabels[newCount - 1], positionLabels[newCount - 1] }
                            );
                    }
                    else
                    {
                        secondButtonToLabels.Add(pictureButtons[newCount - 1],
                                           new List<Label>
                                               { codeLabels[newCount - 1], positionLabels[newCount - 1] }
                            );
                        
                    }
                }

                // The leader is a 5 px tick out from the bar edge at the true Y, a diagonal to the
                // row Y, and 5 px into the label. It runs rightwards for First and leftwards to
                // the label's right edge for Second.
                if (type == InspectionNumber.First)
                {
                    g.DrawLine(SystemPens.WindowText, inspectionRect.Right, positionY,
                           inspectionRect.Right + 5, positionY);

                    g.DrawLine(SystemPens.WindowText, inspectionRect.Right + 5, positionY,
                        positionLabels[newCount - 1].Left - 5, observationY);

                    g.DrawLine(SystemPens.WindowText, positionLabels[newCount - 1].Left - 5, observationY,
                        positionLabels[newCount - 1].Left, observationY);
                    
                }
                else
                {
                    g.DrawLine(SystemPens.WindowText, inspectionRect.Left, positionY,
                           inspectionRect.Left - 5, positionY);

                    g.DrawLine(SystemPens.WindowText, inspectionRect.Left - 5, positionY,
                        positionLabels[newCount - 1].Right+5, observationY);

                    g.DrawLine(SystemPens.WindowText, positionLabels[newCount - 1].Right + 5, observationY,
                        positionLabels[newCount - 1].Right, observationY);
                }

                ObservationType observationType = observation.GetObservationType(classifier);

                // Point damage markers depend on PositionFrom. Strictly between 0 and 6 draws a
                // triangle on the left edge, strictly between 6 and 12 a triangle on the right
                // edge, and exactly 6 or 12 a circle on the bar. Other values draw no marker.
                if (observationType == ObservationType.PointDamage)
                {
                    if (observation.PositionFrom != null)
                    {
                        if (observation.PositionFrom > 0 && observation.PositionFrom < 6)
                        {

                            Point[] points = new Point[]{ new Point(inspectionRect.Left, positionY - 3), 
                                                          new Point(inspectionRect.Left - 6, positionY - 3),
                                                          new Point(inspectionRect.Left, positionY + 3)};
                            g.FillPolygon(SystemBrushes.WindowFrame, points);
                        }
                        else if (observation.PositionFrom > 6 && observation.PositionFrom < 12)
                        {
                            Point[] points = new Point[]{ new Point(inspectionRect.Right, positionY - 3), 
                                                          new Point(inspectionRect.Right, positionY + 3),
                                                          new Point(inspectionRect.Right + 6, positionY - 3)};
                            g.FillPolygon(SystemBrushes.WindowFrame, points);
                        }
                        else if (observation.PositionFrom == 6 || observation.PositionFrom == 12)
                        {
                            g.DrawEllipse(SystemPens.WindowText, inspectionRect.Left, positionY - 5, 10, 10);
                        }
                    }
                }

                // Draws a red 6 px band inside the bar from the start position to the linked end
                // position. For a group inspection both are measured up from Bottom, so start and
                // end swap roles to keep the band running top down. With start 10, end 20, length
                // 50, Bottom 370 and Height 124, the band spans 321 to 346. positionY is reused
                // here after the leader lines were drawn.
                if (observationType == ObservationType.LongitudinalDamageStart)
                {
                    if (observation.LongitudinalEndObservation != null)
                    {
                        if (observation.LongitudinalEndObservation.Position != null)
                        {
                            if (!isGroupInspection)
                            {
                                positionY = inspectionRect.Top + (int)((observation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);

                                longitudinalBottom = inspectionRect.Top + (int)((observation.LongitudinalEndObservation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);
                            }
                            else
                            {
                                longitudinalBottom = inspectionRect.Bottom - (int)((observation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);

                                positionY = inspectionRect.Bottom - (int)((observation.LongitudinalEndObservation.Position.Value / inspection.LengthOfInspection.Value) * inspectionRect.Height);
                            }

                            g.FillRectangle(Brushes.Red, inspectionRect.X + 2, positionY, 6, longitudinalBottom - positionY);
                        }
                    }

                }
            }

            // After a main pass, the last row Y is recorded for the group pass and the flow arrow
            // is drawn once for the inspection.
            if (!isGroupInspection)
            {
                mainInspectionBottom = observationY;

                DrawWaterflow(g, inspection, type, inspectionRect);
            }

            // The date goes at Y 5: just right of the position column for First, and just left of
            // it for Second.
            if (inspection.DateInspection.HasValue)
            {
                int inspDateX = (type == InspectionNumber.First)? locationX[1] + sectionWidth : 
                                                                  locationXSecond[1] - sectionWidth;
                g.DrawString(inspection.DateInspection.Value.ToShortDateString(), this.Font,
                    Brushes.Black, inspDateX, 5);
            }
        }

        /// <summary>
        /// Grows the pools to at least count and never removes entries. Every new control is added
        /// to Controls, so init's hide loop covers it. Label pairs grow together, checked against
        /// the code label count.
        /// </summary>
        private void CreateLabelsAndButtons(List<Label> codeLabels, List<Label> positionLabels, List<Button> picButtons, int count)
        {
            Label positionLabel;
            Label codeLabel;
            Button picButton;
            while (count > codeLabels.Count)
            {
                positionLabel = new Label();
                codeLabel = new Label();
                this.Controls.Add(positionLabel);
                this.Controls.Add(codeLabel);
                codeLabels.Add(codeLabel);
                positionLabels.Add(positionLabel);
                InitializeLabel(positionLabel, codeLabel);
            }

            while (count > picButtons.Count)
            {
                picButton = new Button();
                picButtons.Add(picButton);
                this.Controls.Add(picButton);
                InitializePictureButton(picButton);
            }
        }

        /// <summary>
        /// Reacts only inside arrowRegion. It moves the arrow to the click Y and reports the new
        /// position.
        /// </summary>
        private void SideViewControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (arrowRegion.IsVisible(e.Location))
            {
                arrowPoint.Y = e.Y;
                sideViewArrowControl1.SetParams(arrowPoint);
                if (ArrowMoved != null)
                {
                    var args = BuildArrowMovedEventArgs(arrowPoint.Y);
                    ArrowMoved(this, args);
                }
            }
        }

        /// <summary>
        /// Records the press offset and the starting arrow Y, and arms dragging.
        /// </summary>
        private void sideViewArrowControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                relativeY = e.Y;
                lastArrowY = arrowPoint.Y;
                arrowPress = true;
            }
        }

        /// <summary>
        /// e.Y is relative to the arrow control, which moves along with arrowPoint, so adding e.Y -
        /// relativeY on each move adds up the drag. arrowPoint.Y changes on every move, but the
        /// control is moved only while the point is inside arrowRegion. MouseUp clamps the final
        /// value to the bar.
        /// </summary>
        private void sideViewArrowControl1_MouseMove(object sender, MouseEventArgs e)
        {
            if (arrowPress)
            {
                if (e.Button == MouseButtons.Left)
                {
                    arrowPoint.Y = arrowPoint.Y + e.Y - relativeY;
                    if (arrowRegion.IsVisible(arrowPoint))
                    {
                        DrawDamageArrowToBuffer(graphics.Graphics);
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// On a left-button release, the final Y is clamped to the bar and sent as a new position.
        /// </summary>
        private void sideViewArrowControl1_MouseUp(object sender, MouseEventArgs e)
        {
            if (currentInspection == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                arrowPress = false;
                arrowPoint.Y = arrowPoint.Y + e.Y - relativeY;

                if (arrowPoint.Y > sectionRect.Bottom)
                {
                    arrowPoint.Y = sectionRect.Bottom;
                }
                else if (arrowPoint.Y < sectionRect.Top)
                {
                    arrowPoint.Y = sectionRect.Top;
                }

                if (ArrowMoved != null)
                {
                    var args = BuildArrowMovedEventArgs(arrowPoint.Y);
                    ArrowMoved(this, args);
                }
            }
        }

        /// <summary>
        /// Converts a pixel Y into an inspection length. Without a group part: (Y - Top)/Height *
        /// length, so Top 30, Height 340, length 50 and Y 200 give 25. Inside the group part the
        /// value is measured up from its Bottom, so Bottom 370, Height 124, group length 40 and Y
        /// 339 give 10. A Y in the gap between the parts matches no branch, and the args keep their
        /// initial values.
        /// </summary>
        private SideViewArrowMovedEventArgs BuildArrowMovedEventArgs(double position)
        {
            SideViewArrowMovedEventArgs args = new SideViewArrowMovedEventArgs();
            if (groupInspectionRect.IsEmpty)
            {
                args.isGroupInspection = false;
                args.oldPosition = this.currentPosition;
                if (currentInspection.LengthOfInspection.HasValue)
                {
                    args.newPosition = ((double)(position - this.inspectionRect.Top) / this.inspectionRect.Height) * currentInspection.LengthOfInspection.Value;
                }
            }
            else if (position >= inspectionRect.Top && position <= inspectionRect.Bottom)
            {
                args.isGroupInspection = false;
                args.oldPosition = this.currentPosition;
                if (currentInspection.LengthOfInspection.HasValue)
                {
                    args.newPosition = ((double)(position - this.inspectionRect.Top) / this.inspectionRect.Height) * currentInspection.LengthOfInspection.Value;
                }
            }
            else if (position >= groupInspectionRect.Top && position <= groupInspectionRect.Bottom)
            {
                args.isGroupInspection = true;
                args.oldPosition = currentPosition;
                if (currentInspection.GroupInspection.LengthOfInspection.HasValue)
                {
                    args.newPosition = ((double)(groupInspectionRect.Bottom - position) / groupInspectionRect.Height) * currentInspection.GroupInspection.LengthOfInspection.Value;
                }
            }

            return args;
        }

        /// <summary>
        /// The reverse of BuildArrowMovedEventArgs: a main position of 25 of 50 on a 340 px part
        /// puts the arrow at 30 + 170 = 200. A NaN position is stored but leaves the arrow alone.
        /// An empty target rectangle also leaves it alone. A group flag without a group inspection
        /// skips the move but still re-shows the arrow.
        /// </summary>
        private void inspectionEditor_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            currentPosition = e.newPosition;
            if (double.IsNaN(currentPosition))
            {
                return;
            }

            if (!e.isGroupInspection)
            {
                if (inspectionRect.IsEmpty)
                {
                    return;
                }

                arrowPoint.Y = sectionRect.Top + (int)(((currentPosition / currentInspection.LengthOfInspection) * inspectionRect.Height));
            }
            else if (currentInspection.GroupInspection != null)
            {
                if (groupInspectionRect.IsEmpty)
                {
                    return;
                }

                arrowPoint.Y = sectionRect.Bottom - (int)(((currentPosition / currentInspection.GroupInspection.LengthOfInspection) * groupInspectionRect.Height));

            }

            DrawDamageArrowToBuffer(graphics.Graphics);
            this.Refresh();
        }


        /// <summary>
        /// Stores the section and resets the arrow to the bar top. No redraw is requested here.
        /// </summary>
        private void inspectionEditor_SectionChanged(object sender, SectionChangedEventArgs e)
        {
            section = e.newSection;
            arrowPoint.Y = currentStartPoint.Y + margin;
        }

        /// <summary>
        /// Ignored unless the stored section's FID matches the editor's current section. A picture
        /// selection belonging to the first inspection is cleared along with its picture tabs. The
        /// control is enabled only while an inspection is set. The pools are grown ahead of the
        /// throttled redraw.
        /// </summary>
        private void inspectionEditor_InspectionChanged(object sender, InspectionChangedEventArgs e)
        {
            if (section.FID != inspectionEditor.Section.FID)
                return;

            if (currentObservationPicButton != null && buttonToLabels.ContainsKey(currentObservationPicButton))
            {
                ChangeLabelsFont(SystemFonts.DefaultFont);
                inspectionEditor.ClearPicTabs();
                currentObservationPicButton = null;
            }

            if (e.newSectionInspection == null)
            {
                this.Enabled = false;
                currentInspection = null;
            }
            else
            {
                this.Enabled = true;
                currentInspection = e.newSectionInspection;
            }

            arrowPoint.Y = currentStartPoint.Y + margin;

            if (currentInspection != null)
            {
                CreateLabelsAndButtons(lblCurrentCodes, lblCurrentPositions, btnCurrentPictures, currentInspection.SectionObservations.Count);

                var groupInspectionExists = (currentInspection.GroupInspection != null &&
                                             currentInspection.GroupInspection.LengthOfInspection.HasValue);
                if (groupInspectionExists)
                {
                    CreateLabelsAndButtons(lblGroupCodes, lblGroupPositions, btnGroupPictures,
                                           currentInspection.GroupInspection.SectionObservations.Count);
                }
            }

            RefreshSideView();
        }

        /// <summary>
        /// Ignored when there was no second inspection and none arrives. Only a selection belonging
        /// to the second inspection is cleared.
        /// </summary>
        private void inspectionEditor_SecondInspectionChanged(object sender, InspectionChangedEventArgs e)
        {
            if (secondInspection == null && e.newSectionInspection == null)
            {
                return;
            }

            if (currentObservationPicButton != null && secondButtonToLabels.ContainsKey(currentObservationPicButton))
            {
                ChangeLabelsFont(SystemFonts.DefaultFont);
                inspectionEditor.ClearPicTabs();
                currentObservationPicButton = null;
            }

            secondInspection = e.newSectionInspection;
            if (secondInspection != null)
            {
                CreateLabelsAndButtons(lblSecondCodes, lblSecondPositions, btnSecondPictures,
                                       secondInspection.SectionObservations.Count);

                var groupInspectionExists = (secondInspection.GroupInspection != null &&
                                             secondInspection.GroupInspection.LengthOfInspection.HasValue);
                if (groupInspectionExists)
                {
                    CreateLabelsAndButtons(lblSecondGroupCodes, lblSecondGroupPositions, btnSecondGroupPictures,
                                           secondInspection.GroupInspection.SectionObservations.Count);
                }
            }

            RefreshSideView();
        }

        /// <summary>
        /// Also raised by this control after Delete and Fix damage, so those menu actions lead to a
        /// redraw.
        /// </summary>
        private void inspectionEditor_InspectionReloaded(object sender, EventArgs e)
        {
            RefreshSideView();
        }

        /// <summary>
        /// Restores the label after hovering: bold when it belongs to the selected picture button,
        /// the default font otherwise. The first-inspection map is used when the selected button is
        /// in a first-inspection pool.
        /// </summary>
        private void lblCode_MouseLeave(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            IDictionary<Button, IList<Label>> mapping;
            if (btnCurrentPictures.Contains(currentObservationPicButton) || btnGroupPictures.Contains(currentObservationPicButton))
            {
                mapping = buttonToLabels;
            }
            else
            {
                mapping = secondButtonToLabels;
            }

            if (currentObservationPicButton != null && mapping.ContainsKey(currentObservationPicButton) && mapping[currentObservationPicButton].Contains(label))
            {
                label.Font = fontArray[2];
            }
            else
            {
                label.Font = SystemFonts.DefaultFont;
            }
            label.ForeColor = Color.Black;
        }

        /// <summary>
        /// Highlights the label and remembers it as the target for the context menu.
        /// </summary>
        private void lblCode_MouseEnter(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            label.Font = fontArray[1];
            label.ForeColor = Color.MediumBlue;
            currentLabel = label;
        }

        /// <summary>
        /// Loads the observation behind the label from WW_SECTION_OBSERVE. ArrowMoved is raised
        /// only when the observation belongs to the current inspection or to its group inspection.
        /// Its stored position is sent directly as the new position, with no pixel conversion.
        /// Labels whose name lacks the prefix, such as pooled labels never drawn, are ignored.
        /// </summary>
        private void lblCode_DoubleClick(object sender, EventArgs e)
        {
            Label codeLabel = sender as Label;
            string labelName = codeLabel.Name;

            if (labelName.StartsWith("CodeLabel_", StringComparison.Ordinal))
            {
                long observationId = long.Parse(labelName.Substring(10));

                Data.Feature observation = inspectionEditor.ApiControl.Dialog.Connection.FeatureClasses["WW_SECTION_OBSERVE"].GetFeature(observationId);
                if(observation != null)
                {
                    SectionObservation so = new SectionObservation(observation);
                    if(!so.InspectionFID.HasValue)
                    {
                        return;
                    }
                    long inspectionId = so.InspectionFID.Value;

                    if (so.Position != null)
                    {
                        if (inspectionId == currentInspection.FID || (currentInspection.GroupInspection != null && inspectionId == currentInspection.GroupInspection.FID))
                        {
                            if (ArrowMoved != null)
                            {
                                SideViewArrowMovedEventArgs args = new SideViewArrowMovedEventArgs();
                                args.oldPosition = currentPosition;
                                args.newPosition = so.Position.Value;
                                if (inspectionId == currentInspection.FID)
                                {
                                    args.isGroupInspection = false;
                                }
                                else
                                {
                                    args.isGroupInspection = true;
                                }
                                ArrowMoved(this, args);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the already selected button does nothing. Otherwise the old labels are reset
        /// first, because ChangeLabelsFont works on currentObservationPicButton. The new labels are
        /// then made bold, and the pictures found through the button's Tag are reported.
        /// </summary>
        private void PictureButton_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                if (button != currentObservationPicButton)
                {
                    if (currentObservationPicButton != null)
                    {
                        ChangeLabelsFont(SystemFonts.DefaultFont);
                    }

                    currentObservationPicButton = button;
                    ChangeLabelsFont(fontArray[2]);

                    SectionObservation observation = button.Tag as SectionObservation;

                    if (observation != null)
                    {
                        if (ObservationWithPictureSelected != null)
                        {
                            IDictionary<int, string> observationPictures = InspectionEditorHelper.GetSectionObservationPictures(observation);
                            ObservationWithPictureSelected(button, new SectionObservationPictureEventArgs() { PictureIndiciesToPaths = observationPictures });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the font of the selected button's code and position labels. The map is picked by
        /// which pool holds the button.
        /// </summary>
        private void ChangeLabelsFont(Font font)
        {
            IDictionary<Button, IList<Label>> mapping;
            if (btnCurrentPictures.Contains(currentObservationPicButton) || btnGroupPictures.Contains(currentObservationPicButton))
            {
                mapping = buttonToLabels;
            }
            else
            {
                mapping = secondButtonToLabels;
            }

            // After a reload currentObservationPicButton may be missing from the mapping chosen
            // above, and then nothing changes. Index 0 is the code label and index 1 the position label.
            IList<Label> labels;
            if (!mapping.TryGetValue(currentObservationPicButton, out labels))
            {
                return;
            }
            Label codeLabel = labels[0];
            Label positionLabel = labels[1];
            codeLabel.Font = positionLabel.Font = font;
        }

        #endregion

        #region Context menu
        /// <summary>
        /// Called once from Load. Each code label gets this strip in InitializeLabel.
        /// </summary>
        private void InitializeContextMenu()
        {
            miOpenForm.Click += new EventHandler(miOpenForm_Click);
            miDelete.Click += new EventHandler(miDelete_Click);
            miZoom.Click += new EventHandler(miZoom_Click);
            miFixDamage.Click += new EventHandler(miFixDamage_Click);
            mihighLight.Click += new EventHandler(mihighLight_Click);
            contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);
        }

        /// <summary>
        /// Fix damage is enabled only when the observation has no linked rehabilitation. When the
        /// label has no prefix or the feature is not found, the item keeps its previous state.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (currentLabel != null)
            {
                var name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    long observationId = long.Parse(name.Substring(10));
                    var observation = inspectionEditor.ApiControl.Dialog.Connection.FeatureClasses["WW_SECTION_OBSERVE"].GetFeature(observationId);
                    if (observation != null)
                    {
                        var so = new SectionObservation(observation);
						SectionRehabilitation relationObj = so.SectionRehabilitation;
                        if (relationObj != null)
                        {
                            miFixDamage.Enabled = false;
                        }
                        else
                        {
                            miFixDamage.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the hovered observation in the map. It differs from Zoom only in the two flags
        /// passed to ShowObservationInMap.
        /// </summary>
        private void mihighLight_Click(object sender, EventArgs e)
        {
            if (currentLabel != null)
            {
                string name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    long id = long.Parse(name.Substring(10));
                    long[] ids = { id };
                    inspectionEditor.InspectionEditorHelper.ShowObservationInMap(ids, true, false);
                }
            }
        }

        /// <summary>
        /// After fixing, the reload event makes this view and other listeners refresh.
        /// </summary>
        private void miFixDamage_Click(object sender, EventArgs e)
        {
            if (currentLabel != null)
            {
                string name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    long id = long.Parse(name.Substring(10));
                    var observation = inspectionEditor.ApiControl.Dialog.Connection.FeatureClasses["WW_SECTION_OBSERVE"].GetFeature(id);
                    if (observation != null)
                    {
                        var so = new SectionObservation(observation);
                        inspectionEditor.InspectionEditorHelper.FixDamage(so);
                        inspectionEditor.FireInspectionReloaded(this);
                    }
                }
            }
        }

        private void miZoom_Click(object sender, System.EventArgs e)
        {
            if (currentLabel != null)
            {
                string name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    long id = long.Parse(name.Substring(10));
                    long[] ids = { id };
                    inspectionEditor.InspectionEditorHelper.ShowObservationInMap(ids, false, true);
                }
            }
        }

        /// <summary>
        /// Deletes only after a Yes answer, then fires the reload event so the view redraws without
        /// the observation.
        /// </summary>
        private void miDelete_Click(object sender, EventArgs e)
        {
            if (currentLabel != null)
            {
                string name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    DialogResult result = MessageBox.Show(Properties.Resources.MessageBoxTextDeleteObservation, Properties.Resources.MessageBoxTitleDeleteObservation, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        long id = long.Parse(name.Substring(10));
                        inspectionEditor.InspectionEditorHelper.DeleteObservation(id);
                        inspectionEditor.FireInspectionReloaded(this);
                    }
                }
            }

        }

        /// <summary>
        /// The filter is "FID = " plus the parsed number, so it holds only the number parsed from
        /// the label name.
        /// </summary>
        private void miOpenForm_Click(object sender, EventArgs e)
        {
            if (currentLabel != null)
            {
                string name = currentLabel.Name;

                if (name.StartsWith("CodeLabel_", StringComparison.Ordinal))
                {
                    long id = long.Parse(name.Substring(10));
                    string whereStatement = string.Format("FID = {0}", id.ToString());

                    inspectionEditor.ShowSectionObservationForm(whereStatement);
                }
            }
        }
        #endregion

        #region Double buffering

        /// <summary>
        /// Sets REFRESH_NEEDED atomically and returns true only when neither flag was set before.
        /// From 0 the flags become 1 and the call returns true, so the caller starts the timer.
        /// When 1 is already set the call returns false, because a refresh is already pending.
        /// </summary>
        private bool SetRefreshFlag()
        {
            int oldFlags, newFlags;
            do
            {
                oldFlags = flags;
                newFlags = oldFlags | FLAG_REFRESH_NEEDED;
            } while (Interlocked.CompareExchange(ref flags, newFlags, oldFlags) != oldFlags);
            // The old value decides the result, so only the first of several concurrent callers
            // starts the timer.
            return (oldFlags & (FLAG_SUSPENDED | FLAG_REFRESH_NEEDED)) == 0;
        }

        /// <summary>
        /// Clears REFRESH_NEEDED atomically and redraws only when the parent form exists, is not
        /// disposed and is visible. The flag is cleared before that check, so a request that
        /// arrives while the form is hidden produces no redraw until RefreshSideView or Resize runs
        /// again.
        /// </summary>
        private void ReDrawIfNecessary()
        {
            int oldFlags, newFlags;
            do
            {
                oldFlags = flags;
                // The method returns unless exactly REFRESH_NEEDED is set among the two flags, so
                // a suspended view or an already handled request does nothing.
                if ((flags & (FLAG_SUSPENDED | FLAG_REFRESH_NEEDED)) != FLAG_REFRESH_NEEDED)
                    return;
                newFlags = oldFlags & ~FLAG_REFRESH_NEEDED;
            } while (Interlocked.CompareExchange(ref flags, newFlags, oldFlags) != oldFlags);
            Form form = this.ParentForm;
            if (form != null && !form.IsDisposed && form.Visible)
                ReDrawView();
        }

        /// <summary>
        /// init runs first because it sets the columns from the current width and hides every child
        /// control. The draw then shows again only what it uses.
        /// </summary>
        private void ReDrawView()
        {
            init();
            DrawToBuffer(graphics.Graphics);
            this.Refresh();
        }

        /// <summary>
        /// Lays out the columns from the width. With one inspection at width 240 the bar is at 36,
        /// positions at 72, codes at 115 and buttons at 180. With two at width 360 the start X is
        /// 170. The first inspection then has its bar at 195, positions at 216, codes at 260 and
        /// buttons at 332. The second has its bar at 142, positions at 79, codes at 25 and buttons
        /// at 0.
        /// </summary>
        private void init()
        {
            if (this.secondInspection == null)
            {
                currentStartPoint.X = 0;
                locationX[0] = (int)(0.15 * this.Width);
                locationX[1] = (int)(0.3 * this.Width);
                locationX[2] = (int)(0.48 * this.Width);
                locationX[3] = (int)(0.75 * this.Width);
            }
            else
            {
                currentStartPoint.X = this.Width / 2 - sectionWidth;
                locationX[0] = currentStartPoint.X + (int)(0.07 * this.Width);
                locationX[1] = currentStartPoint.X + (int)(0.13 * this.Width);
                locationX[2] = currentStartPoint.X + (int)(0.25 * this.Width);
                locationX[3] = currentStartPoint.X + (int)(0.45 * this.Width);

                locationXSecond[0] = currentStartPoint.X - (int)(0.05 * this.Width) - sectionWidth;
                locationXSecond[1] = (int)(0.22 * this.Width);
                locationXSecond[2] = (int)(0.07 * this.Width);
                locationXSecond[3] = (int)(0);
            }

            this.arrowPoint.X = locationX[0];

            // Hides every child, including the arrow control and all pooled labels and buttons.
            for (int i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].Visible = false;
            }

            // Resets the geometry, so an early return in drawing leaves no stale rectangles for
            // the arrow handlers.
            inspectionRect = Rectangle.Empty;
            groupInspectionRect = Rectangle.Empty;
            mainInspectionBottom = 0;
        }

        /// <summary>
        /// Starts the timer only on the change from idle to pending. Later calls within the second
        /// just find the flag already set.
        /// </summary>
        private void RefreshSideView()
        {
            if (SetRefreshFlag())
            {
                refreshTimer.Enabled = true;
            }
        }

        #endregion

        /// <summary>
        /// System.Timers runs Elapsed on a pool thread, so the call is passed to the UI thread with
        /// BeginInvoke before any control is touched.
        /// </summary>
        private void refreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new GenericDelegate(ReDrawIfNecessary), null);
                return;
            }
            ReDrawIfNecessary();
        }

        /// <summary>
        /// Only code labels get hover, double-click, cursor and context menu handlers. Position
        /// labels are plain text. Both labels take the control's font and size themselves to their
        /// text.
        /// </summary>
        private void InitializeLabel(Label lblPosition, Label lblCode)
        {
            //lblPosition
            lblPosition.AutoSize = true;
            lblPosition.ForeColor = Color.Black;
            lblPosition.Font = this.Font;

            //lblCode
            lblCode.AutoSize = true;
            lblCode.MouseEnter += new EventHandler(lblCode_MouseEnter);
            lblCode.MouseLeave += new EventHandler(lblCode_MouseLeave);
            lblCode.DoubleClick += new EventHandler(lblCode_DoubleClick);
            lblCode.ContextMenuStrip = this.contextMenuStrip1;
            lblCode.Cursor = Cursors.Hand;
            lblCode.ForeColor = Color.Black;
            lblCode.Font = this.Font;
        }

        /// <summary>
        /// Buttons start hidden and are shown only by a draw that finds a picture for their
        /// observation. The click handler is attached once, here.
        /// </summary>
        private void InitializePictureButton(Button button)
        {
            button.Visible = false;
            button.Image = ImageResources.Desktop.IconAsImage.GetIconAsImage("Report_Picture");
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.Click += PictureButton_Click;
        }

    }
}
