/*
 * Shows a virtual, owner-drawn table whose cell values are pulled one row at a time through the
 * ReadData event and cached as strings in a DataTable indexed by row number. DrawGrid paints the
 * visible rows straight onto the drawing panel. MoveToActualRecord and FillControls move a strip
 * of per-column edit controls onto the current row and fill it from the same cache. Header buttons
 * with splitters, row-marker buttons, two corner buttons and two scroll bars change column widths,
 * selection and scrolling, and these paths then repaint through DrawGrid. Column Left offsets are
 * the shared layout state: InitInternal, HeaderSizeChanged and the autofit button recompute them
 * as running sums, and drawing, hit-testing and control placement all read them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.GridControl;
using Panel = System.Windows.Forms.Panel;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Splitter = System.Windows.Forms.Splitter;

[ToolboxItem(false)]
internal partial class Grid : UserControl
{
    #region Public Delegates 

    public delegate void BeginReadDataEventHandler();

    public delegate void ColumnWidthChangedEventHandler();

    public delegate void ControlsHidedEventHandler();

    public delegate void ControlsShowedEventHandler();

    public delegate void EndReadDataEventHandler();

    public delegate void HeaderClickedEventHandler(GridColumn Column);

    /// <summary>
    /// Handlers receive the row number and the column collection, and are expected to set each
    /// column's Value for that row before returning.
    /// </summary>
    public delegate void ReadDataEventHandler(long Row, GridColumns Columns);

    public delegate void RowChangedEventHandler(long Row);

    /// <summary>
    /// Raised before the edit controls are refilled, so they still show the previous row's text
    /// while handlers run.
    /// </summary>
    public delegate void RowChangingEventHandler(long Row);

    public delegate void RowClickedEventHandler(long Row);

    #endregion Public Delegates 

    #region Events

    public event ControlsHidedEventHandler ControlsHided;

    public event ControlsShowedEventHandler ControlsShowed;

    /// <summary>
    /// Raised once per row that is not yet cached; FillBufferData copies the column values into the
    /// cache right after the handlers return.
    /// </summary>
    public event ReadDataEventHandler ReadData;

    public event RowChangingEventHandler RowChanging;

    /// <summary>
    /// Raised after the edit controls are filled and the vertical scroll bar is moved to the new
    /// row.
    /// </summary>
    public event RowChangedEventHandler RowChanged;

    public event RowClickedEventHandler RowClicked;

    public event ColumnWidthChangedEventHandler ColumnWidthChanged;
    
    /// <summary>
    /// BeginReadData and EndReadData bracket one or more ReadData calls made by a single paint or
    /// control fill.
    /// </summary>
    public event BeginReadDataEventHandler BeginReadData;

    public event EndReadDataEventHandler EndReadData;

    public event HeaderClickedEventHandler HeaderClicked;

    #endregion Events

    #region Fields

    /// <summary>
    /// 1-based number of the row drawn at the top of the drawing panel.
    /// </summary>
    private long vmlo_FirstVisibleRow;
    private long vmlo_LastVisibleRow;
    /// <summary>
    /// Size of the row window MoveToActualRecord tests against; within this file it is assigned
    /// only by MoveLast, so it stays zero until that runs.
    /// </summary>
    private long vmlo_VisibleRowCount;
    /// <summary>
    /// 1-based index into the columns; the Left of that column is the horizontal scroll offset used
    /// by drawing and hit-testing.
    /// </summary>
    private int vmin_FirstVisibleCol;
    private int vmin_LastVisibleCol;

    private GridColumns vmob_GridColumns;
    private int vmin_RowHeight;
    private Pen vmob_DrawPen;
    private SolidBrush vmob_SelectedBrush;
    private Font vmob_DrawFont;
    private SolidBrush vmob_DrawBrush;
    private RectangleF vmob_DrawRect;
    /// <summary>
    /// Maps each header Button to its GridColumn for the current column set; rebuilt by
    /// InitHeaders.
    /// </summary>
    private Hashtable vmob_HeadButtons;
    private int vmin_SplitterWidth;

    /// <summary>
    /// Row cache: column 0 is ROWNUMBER, which nothing fills, and column i holds the text of the
    /// i-th grid column.
    /// </summary>
    private DataTable vmob_DataBuffer;
    /// <summary>
    /// Maps a boxed long row number to its cached DataRow in vmob_DataBuffer; a missing key means
    /// the row must be read through ReadData.
    /// </summary>
    private Hashtable vmob_DataPointer;

    private bool vmbo_InitDone;

    private string vmst_IniFilename;
    private Color vmob_BackColor;
    private Color vmob_ForeColor;

    private Color mGroundColor;

    /// <summary>
    /// False between InitGrid and InitInternal; the refresh and move methods run InitInternal first
    /// when it is false.
    /// </summary>
    private bool vmob_IsInitialized;
    private StringFormat vmob_TextFormat;
    /// <summary>
    /// Current row, kept within 1..vmlo_Rows, or 0 when there are no rows.
    /// </summary>
    private long vmlo_Row;
    private long vmlo_Rows;
    private bool vmbo_EditMode;
    private bool vmbo_RowMarkers;
    private bool mDontFillControls ;
    /// <summary>
    /// Set once the 100 marker buttons exist, so repeated RowMarkers changes do not create them
    /// again.
    /// </summary>
    private bool mLocked;
    /// <summary>
    /// Maps the marker tag (a long from 1 to 100) to its button.
    /// </summary>
    private Hashtable mBoomarkButtons;
    private bool mRequeriedData;
    /// <summary>
    /// Selected row numbers, stored with the row as both key and value.
    /// </summary>
    public Hashtable SelectedRows;
    private bool mBlockReading ;
    /// <summary>
    /// Set while InitHeaders sizes header buttons, so HeaderSizeChanged does not feed those changes
    /// back into column widths.
    /// </summary>
    private bool mIgnoreSizeChanged;
    /// <summary>
    /// Pool of DictionaryEntry pairs (header Button, Splitter) reused across InitHeaders calls;
    /// entries beyond the current column count are hidden rather than removed.
    /// </summary>
    private ArrayList mHeadButtons;
    private ToolTip toolTipLeftTop;
    private ToolTip toolTipLeftBottom;

    #endregion Fields

    #region Designer

    private System.ComponentModel.IContainer components;
    internal Panel ctl_GridDraw;
    internal Label Lbl_Info;
    internal Panel ctl_Controls;
    internal Panel pnl_Top;
    internal Panel ctl_Headers;
    internal Panel pnl_Bottom;
    internal Panel pnl_Right;
    internal Panel pnl_RightBottom;
    internal Panel pnl_Left;
    internal Panel pnl_Markers;
    internal Panel pnl_BottomLeft;
    internal Button cmb_LeftBottom;
    internal Panel pnl_TopLeft;
    internal Button cmb_LeftTop;
    internal GridScrollBarH ctl_HScrollBar;
    internal GridScrollBarV ctl_VScrollBar;

    /// <summary>
    /// Unhooks and disposes the header and marker buttons before the tooltips and components;
    /// afterwards vmob_HeadButtons, mHeadButtons and mBoomarkButtons may be null.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DeregisterGridEventHandlers();
            if (toolTipLeftTop != null)
            {
                toolTipLeftTop.Dispose();
            }
            if (toolTipLeftBottom != null)
            {
                toolTipLeftBottom.Dispose();
            }
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: the drawing panel fills the middle, with the header strip on top, the
    /// horizontal scroll bar at the bottom, the vertical scroll bar on the right and the marker
    /// column with its two corner buttons on the left. The info label and the edit-control strip
    /// sit inside the drawing panel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        ctl_GridDraw = new Panel();
        ctl_GridDraw.MouseDown += ctl_GridDraw_MouseDown;
        ctl_GridDraw.Paint += ctl_GridDraw_Paint;
        Lbl_Info = new Label();
        ctl_Controls = new Panel();
        pnl_Top = new Panel();
        ctl_Headers = new Panel();
        pnl_Bottom = new Panel();
        ctl_HScrollBar = new GridScrollBarH();
        ctl_HScrollBar.Scrolled += ctl_HScrollBar_Scrolled;
        ctl_HScrollBar.HideInfo += ctl_HScrollBar_HideInfo;
        ctl_HScrollBar.ShowInfo += ctl_HScrollBar_ShowInfo;
        pnl_Right = new Panel();
        ctl_VScrollBar = new GridScrollBarV();
        ctl_VScrollBar.Scrolled += ctl_VScrollBar_Scrolled;
        ctl_VScrollBar.HideInfo += ctl_VScrollBar_HideInfo;
        ctl_VScrollBar.ShowInfo += ctl_VScrollBar_ShowInfo;
        pnl_RightBottom = new Panel();
        pnl_Left = new Panel();
        pnl_Markers = new Panel();
        pnl_BottomLeft = new Panel();
        cmb_LeftBottom = new Button();
        cmb_LeftBottom.Click += cmb_LeftBottom_Click;
        pnl_TopLeft = new Panel();
        cmb_LeftTop = new Button();
        cmb_LeftTop.Click += cmb_LeftTop_Click;
        ctl_GridDraw.SuspendLayout();
        pnl_Top.SuspendLayout();
        pnl_Bottom.SuspendLayout();
        pnl_Right.SuspendLayout();
        pnl_Left.SuspendLayout();
        pnl_BottomLeft.SuspendLayout();
        pnl_TopLeft.SuspendLayout();
        SuspendLayout();
        // 
        // ctl_GridDraw
        // 
        ctl_GridDraw.BackColor = Color.WhiteSmoke;
        ctl_GridDraw.Controls.Add(Lbl_Info);
        ctl_GridDraw.Controls.Add(ctl_Controls);
        ctl_GridDraw.Dock = DockStyle.Fill;
        ctl_GridDraw.Location = new Point(26, 20);
        ctl_GridDraw.Name = "ctl_GridDraw";
        ctl_GridDraw.Size = new Size(306, 184);
        ctl_GridDraw.TabIndex = 8;
        // 
        // Lbl_Info
        // 
        Lbl_Info.BackColor = Color.Khaki;
        Lbl_Info.BorderStyle = BorderStyle.FixedSingle;
        Lbl_Info.Location = new Point(16, 16);
        Lbl_Info.Name = "Lbl_Info";
        Lbl_Info.Size = new Size(216, 24);
        Lbl_Info.TabIndex = 7;
        Lbl_Info.Text = "Load Data...";
        Lbl_Info.TextAlign = ContentAlignment.MiddleCenter;
        Lbl_Info.Visible = false;
        // 
        // ctl_Controls
        // 
        ctl_Controls.BackColor = SystemColors.Control;
        ctl_Controls.Location = new Point(0, 80);
        ctl_Controls.Name = "ctl_Controls";
        ctl_Controls.Size = new Size(328, 32);
        ctl_Controls.TabIndex = 0;
        // 
        // pnl_Top
        // 
        pnl_Top.Controls.Add(ctl_Headers);
        pnl_Top.Dock = DockStyle.Top;
        pnl_Top.Location = new Point(26, 0);
        pnl_Top.Name = "pnl_Top";
        pnl_Top.Size = new Size(306, 20);
        pnl_Top.TabIndex = 6;
        // 
        // ctl_Headers
        // 
        ctl_Headers.Location = new Point(128, 0);
        ctl_Headers.Name = "ctl_Headers";
        ctl_Headers.Size = new Size(280, 22);
        ctl_Headers.TabIndex = 0;
        // 
        // pnl_Bottom
        // 
        pnl_Bottom.Controls.Add(ctl_HScrollBar);
        pnl_Bottom.Dock = DockStyle.Bottom;
        pnl_Bottom.Location = new Point(26, 204);
        pnl_Bottom.Name = "pnl_Bottom";
        pnl_Bottom.Size = new Size(306, 20);
        pnl_Bottom.TabIndex = 7;
        // 
        // ctl_HScrollBar
        // 
        ctl_HScrollBar.Dock = DockStyle.Fill;
        ctl_HScrollBar.Location = new Point(0, 0);
        ctl_HScrollBar.Max = 0L;
        ctl_HScrollBar.Name = "ctl_HScrollBar";
        ctl_HScrollBar.Size = new Size(306, 20);
        ctl_HScrollBar.TabIndex = 0;
        ctl_HScrollBar.Value = 1L;
        // 
        // pnl_Right
        // 
        pnl_Right.Controls.Add(ctl_VScrollBar);
        pnl_Right.Controls.Add(pnl_RightBottom);
        pnl_Right.Dock = DockStyle.Right;
        pnl_Right.Location = new Point(332, 0);
        pnl_Right.Name = "pnl_Right";
        pnl_Right.Size = new Size(20, 224);
        pnl_Right.TabIndex = 5;
        // 
        // ctl_VScrollBar
        // 
        ctl_VScrollBar.Dock = DockStyle.Fill;
        ctl_VScrollBar.Location = new Point(0, 0);
        ctl_VScrollBar.Max = 0L;
        ctl_VScrollBar.Name = "ctl_VScrollBar";
        ctl_VScrollBar.ScrollValue = 0;
        ctl_VScrollBar.Size = new Size(20, 204);
        ctl_VScrollBar.TabIndex = 1;
        ctl_VScrollBar.Value = 1L;
        // 
        // pnl_RightBottom
        // 
        pnl_RightBottom.Dock = DockStyle.Bottom;
        pnl_RightBottom.Location = new Point(0, 204);
        pnl_RightBottom.Name = "pnl_RightBottom";
        pnl_RightBottom.Size = new Size(20, 20);
        pnl_RightBottom.TabIndex = 0;
        // 
        // pnl_Left
        // 
        pnl_Left.Controls.Add(pnl_Markers);
        pnl_Left.Controls.Add(pnl_BottomLeft);
        pnl_Left.Controls.Add(pnl_TopLeft);
        pnl_Left.Dock = DockStyle.Left;
        pnl_Left.Location = new Point(0, 0);
        pnl_Left.Name = "pnl_Left";
        pnl_Left.Size = new Size(26, 224);
        pnl_Left.TabIndex = 4;
        // 
        // pnl_Markers
        // 
        pnl_Markers.Dock = DockStyle.Fill;
        pnl_Markers.Location = new Point(0, 24);
        pnl_Markers.Name = "pnl_Markers";
        pnl_Markers.Size = new Size(26, 180);
        pnl_Markers.TabIndex = 2;
        // 
        // pnl_BottomLeft
        // 
        pnl_BottomLeft.Controls.Add(cmb_LeftBottom);
        pnl_BottomLeft.Dock = DockStyle.Bottom;
        pnl_BottomLeft.Location = new Point(0, 204);
        pnl_BottomLeft.Name = "pnl_BottomLeft";
        pnl_BottomLeft.Size = new Size(26, 20);
        pnl_BottomLeft.TabIndex = 1;
        // 
        // cmb_LeftBottom
        // 
        cmb_LeftBottom.Dock = DockStyle.Fill;
        cmb_LeftBottom.FlatStyle = FlatStyle.Popup;
        cmb_LeftBottom.Image = (Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgLeftBottom;
        cmb_LeftBottom.Location = new Point(0, 0);
        cmb_LeftBottom.Name = "cmb_LeftBottom";
        cmb_LeftBottom.Size = new Size(26, 20);
        cmb_LeftBottom.TabIndex = 0;
        // 
        // pnl_TopLeft
        // 
        pnl_TopLeft.Controls.Add(cmb_LeftTop);
        pnl_TopLeft.Dock = DockStyle.Top;
        pnl_TopLeft.Location = new Point(0, 0);
        pnl_TopLeft.Name = "pnl_TopLeft";
        pnl_TopLeft.Size = new Size(26, 24);
        pnl_TopLeft.TabIndex = 0;
        // 
        // cmb_LeftTop
        // 
        cmb_LeftTop.Dock = DockStyle.Fill;
        cmb_LeftTop.FlatStyle = FlatStyle.Popup;
        cmb_LeftTop.Image = (Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgLeftTop;
        cmb_LeftTop.Location = new Point(0, 0);
        cmb_LeftTop.Name = "cmb_LeftTop";
        cmb_LeftTop.Size = new Size(26, 24);
        cmb_LeftTop.TabIndex = 0;
        // 
        // Grid
        // 
        Controls.Add(ctl_GridDraw);
        Controls.Add(pnl_Top);
        Controls.Add(pnl_Bottom);
        Controls.Add(pnl_Right);
        Controls.Add(pnl_Left);
        Name = "Grid";
        Size = new Size(352, 224);
        ctl_GridDraw.ResumeLayout(false);
        pnl_Top.ResumeLayout(false);
        pnl_Bottom.ResumeLayout(false);
        pnl_Right.ResumeLayout(false);
        pnl_Left.ResumeLayout(false);
        pnl_BottomLeft.ResumeLayout(false);
        pnl_TopLeft.ResumeLayout(false);
        ResumeLayout(false);
        AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
        AutoScaleMode = AutoScaleMode.Dpi;
        PerformAutoScale();
        PerformLayout();
    }

    #endregion Designer

    #region Public Constructors

    /// <summary>
    /// The collections are created before InitializeComponent and InitControl because Init,
    /// RefreshAll and DrawGrid index into them straight away.
    /// </summary>
    public Grid()
    {
        vmob_GridColumns = new GridColumns();
        vmob_HeadButtons = new Hashtable();
        vmob_DataBuffer = new DataTable();
        vmob_DataPointer = new Hashtable();
        vmob_TextFormat = new StringFormat();
        mBoomarkButtons = new Hashtable();
        mRequeriedData = false;
        SelectedRows = new Hashtable();
        mBlockReading = false;
        mIgnoreSizeChanged = false;
        mHeadButtons = new ArrayList();
        toolTipLeftTop = new ToolTip();
        toolTipLeftBottom = new ToolTip();
        InitializeComponent();
        InitControl();
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// While true, RefreshAll only re-lays out the edit controls, RefreshRow does nothing and
    /// DrawGrid returns without painting, so no ReadData calls happen.
    /// </summary>
    public bool BlockReading  
    {
        get { return mBlockReading; }
        set { mBlockReading = value; }
    }

    /// <summary>
    /// InitRowMarkers runs after Init because the marker buttons take their height and color from
    /// values InitInternal sets.
    /// </summary>
    private void InitControl()
    {
        Init(0L);
        InitRowMarkers();
        mGroundColor = Color.WhiteSmoke;
    }

    #region GroundColor

    public Color GroundColor
    {
        get { return mGroundColor; }
        set { mGroundColor = value; }
    }


    #endregion 

    #region VisibleRows

    /// <summary>
    /// Narrows the long window size to int; it is zero until MoveLast sets it.
    /// </summary>
    public int VisibleRows
    {
        get { return System.Convert.ToInt32(vmlo_VisibleRowCount); }
    }

    #endregion VisibleRows

    #region Columns

    public GridColumns Columns
    {
        get { return vmob_GridColumns; }
    }

    #endregion Columns

    #region EditMode

    public bool EditMode
    {
        get { return vmbo_EditMode; }
        set
        {
            vmbo_EditMode = value;
        }
    }

    #endregion EditMode

    #region DontFillControls

    /// <summary>
    /// When true, moving between rows no longer copies cached values into the column edit controls.
    /// </summary>
    public bool DontFillControls
    {
        get { return mDontFillControls; }
        set { mDontFillControls = value; }
    }

    #endregion DontFillControls

    #region HideHorizontalScrollBar()

    /// <summary>
    /// Hides the bottom strip together with the two corner cells beside it, so the left and right
    /// columns end level with the drawing area.
    /// </summary>
    public void HideHorizontalScrollBar() 
    { 
        pnl_Bottom.Visible = false;
        pnl_BottomLeft.Visible = false;
        pnl_RightBottom.Visible = false;
    }

    #endregion HideHorizontalScrollBar()

    #region HideHeaders()

    public void HideHeaders() { pnl_Top.Visible = false; }

    #endregion HideHeaders()


    #region RowMarkers

    public bool RowMarkers
    {
        get { return vmbo_RowMarkers; }
        set
        {
            vmbo_RowMarkers = value;
            InitRowMarkers();
        }
    }

    #endregion RowMarkers

    #region Init

    /// <summary>
    /// Resets to row 1, or to row 0 when Rows is 0, rebuilds the drawing objects, buffer schema and
    /// headers, then drops all cached rows and repaints.
    /// </summary>
    public void Init(long Rows)
    {
        vmlo_Row = 1L;
        vmlo_Rows = Rows;
        if (vmlo_Rows == 0) vmlo_Row = 0;

        InitGrid();
        InitInternal();
        RefreshAll();
        DrawGrid();
    }

    #endregion Init

    #region Rows

    public long Rows
    {
        get { return vmlo_Rows; }
        set
        {
            // Acts only on a real change; the current row is then clamped into range (Rows 50 to
            // 30 with Row 40 gives Row 30, Rows 0 gives Row 0), and the cache is dropped because
            // row numbers may now refer to other data.
            if (vmlo_Rows != value)
            {
                vmlo_Rows = value;
                if (vmlo_Row > vmlo_Rows) vmlo_Row = vmlo_Rows;
                if (vmlo_Row < 1L) vmlo_Row = 1L;
                if (vmlo_Rows == 0) vmlo_Row = 0L;
                RefreshAll();
                DrawGrid();
            }
        }
    }

    #endregion Rows

    #region Row

    public long Row
    {
        get { return vmlo_Row; }
        set
        {
            // Ignored when there are no rows or while editing; otherwise the value is clamped to
            // 1..Rows, so 0 becomes 1 and 999 with 30 rows becomes 30.
            if (vmlo_Rows != 0 & !vmbo_EditMode)
            {
                vmlo_Row = value;
                if (vmlo_Row > vmlo_Rows) vmlo_Row = vmlo_Rows;
                if (vmlo_Row < 1L) vmlo_Row = 1L;
                MoveToActualRecord();
            }
        }
    }

    #endregion Row

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Rebuilds the buffer schema in column order and assigns each column's Left as the running sum
    /// of earlier widths: widths 100, 80, 120 give Lefts 0, 100, 180. Any cached rows are discarded
    /// because the column layout may have changed.
    /// </summary>
    private void InitInternal()
    {
        vmin_RowHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(21);
        vmob_BackColor = System.Drawing.SystemColors.Control;
        vmob_ForeColor = System.Drawing.Color.DarkBlue;

        vmlo_FirstVisibleRow = 1L;

        vmob_DataPointer.Clear();
        vmob_DataBuffer.Clear();
        vmob_DataBuffer.Columns.Clear();
        vmob_DataBuffer.Columns.Add("ROWNUMBER", Type.GetType("System.String"));
        int fieldindex = 0;

        foreach (GridColumn column in vmob_GridColumns)
        {
            column.Left = fieldindex;
            fieldindex = checked(fieldindex + column.Width);
            vmob_DataBuffer.Columns.Add(column.Name, Type.GetType("System.String"));
        }
        ctl_Controls.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(23);
        InitHeaders();
        // The horizontal scroll bar counts columns, not pixels, and is reset to the first column.
        ctl_HScrollBar.Max = vmob_GridColumns.Count;
        ctl_HScrollBar.Value = 1L;
        vmin_FirstVisibleCol = 1;
        vmbo_InitDone = true;
        vmob_IsInitialized = true;
    }

    /// <summary>
    /// Makes the left column visible when markers are on and builds the 100 marker buttons only on
    /// the first such call.
    /// </summary>
    private void InitRowMarkers()
    {
        if (vmbo_RowMarkers)
        {
            pnl_Left.Visible = true;
            if (!mLocked)
            {
                mBoomarkButtons.Clear();
                mLocked = true;
                pnl_TopLeft.Height = pnl_Top.Height;
                pnl_Markers.Visible = true;

                Button[] buttonlist = new Button[100];
                int i = 1;

                do
                {
                    var button = new Button();
                    button.Height = vmin_RowHeight;
                    button.Dock = System.Windows.Forms.DockStyle.Top;
                    button.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
                    button.BackColor = vmob_BackColor;
                    button.Tag = i;
                    button.Click += MarkerClick;
                    // Stored in reverse so that, with DockStyle.Top docking from the end of the
                    // collection, the button tagged 1 sits at the top and tag N marks the Nth
                    // visible row.
                    buttonlist[100 - i] = button;
                    mBoomarkButtons.Add((long)i, button);
                    i++;
                }
                while (i <= 100);
                pnl_Markers.Controls.AddRange(buttonlist);
            }
            pnl_Markers.Visible = true;
        }
        else
        {
            pnl_Left.Visible = false;
        }
    }

    /// <summary>
    /// Detaches the current header buttons from their handlers and from the header strip without
    /// disposing them or clearing the map.
    /// </summary>
    private void RemoveHeaders()
    {
        IDictionaryEnumerator headbuttonsEnumerator = vmob_HeadButtons.GetEnumerator();
        while (headbuttonsEnumerator.MoveNext())
        {
            var buttonEntry = headbuttonsEnumerator.Current != null? ((DictionaryEntry)headbuttonsEnumerator.Current) : default;
            var key = (Button)buttonEntry.Key;
            key.SizeChanged -= HeaderSizeChanged;
            key.Click -= HeadClicked;
            ctl_Headers.Controls.Remove(key);
        }
    }

    /// <summary>
    /// Each collection is cleared and set to null only when it has entries; empty ones are left as
    /// they are.
    /// </summary>
    private void DeregisterGridEventHandlers()
    {
        if ((vmob_HeadButtons != null) && (vmob_HeadButtons.Count > 0))
        {
            IDictionaryEnumerator headbuttonsEnumerator = vmob_HeadButtons.GetEnumerator();
            while (headbuttonsEnumerator.MoveNext())
            {
                var buttonEntry = headbuttonsEnumerator.Current != null ? ((DictionaryEntry)headbuttonsEnumerator.Current) : default;
                if (((buttonEntry.Key != null) && (buttonEntry.Key is Button)))
                {
                    Button btnKey = ((Button)buttonEntry.Key);

                    btnKey.SizeChanged -= HeaderSizeChanged;
                    btnKey.Click -= HeadClicked;
                    btnKey.Dispose();
                }
            }
            vmob_HeadButtons.Clear();
            vmob_HeadButtons = null;
        }
        if ((mHeadButtons != null) && (mHeadButtons.Count > 0))
        {
            mHeadButtons.Clear();
            mHeadButtons = null;
        }
        if ((mBoomarkButtons != null) && (mBoomarkButtons.Count > 0))
        {
            IDictionaryEnumerator bookMarkbuttonsEnumerator = mBoomarkButtons.GetEnumerator();
            while (bookMarkbuttonsEnumerator.MoveNext())
            {
                var buttonEntry =
                    bookMarkbuttonsEnumerator.Current != null ? ((DictionaryEntry)bookMarkbuttonsEnumerator.Current) : default;
                if (((buttonEntry.Value != null) && (buttonEntry.Value is Button)))
                {
                    Button btnValue = ((Button)buttonEntry.Value);

                    btnValue.Click -= MarkerClick;
                    btnValue.Dispose();
                }
            }
            mBoomarkButtons.Clear();
            mBoomarkButtons = null;
        }
    }

    /// <summary>
    /// The header strip is made 20000 pixels wider than the last column's Left so the buttons,
    /// docked left, never run out of room.
    /// </summary>
    private void InitHeaders()
    {
        ctl_Headers.Left = 0;
        ctl_Headers.Visible = true;
        pnl_Top.Height = vmin_RowHeight;
        ctl_Headers.Height = vmin_RowHeight;
        pnl_TopLeft.BackColor = vmob_BackColor;
        pnl_BottomLeft.BackColor = vmob_BackColor;
        ctl_Headers.Width = (vmob_GridColumns.LastItem != null ? vmob_GridColumns.LastItem.Left : 0) + 20000;
        vmin_SplitterWidth = 4;

        vmob_HeadButtons.Clear();

        // Hides every pooled header pair first; the loop below shows again only as many as there
        // are columns.
        int max = mHeadButtons.Count;
        for (int i = 1; i <= max; i++)
        {
            var button = mHeadButtons[i - 1] != null ? ((DictionaryEntry)mHeadButtons[i - 1]) : default;
            var key = (Button)button.Key;
            var splitter = (Splitter)button.Value;
            key.Visible = false;
            splitter.Visible = false;
        }
        mIgnoreSizeChanged = true;

        DictionaryEntry objButton = default;
        var columnCount = vmob_GridColumns.Count;
        for (int j = 1; j <= columnCount; j++)
        {
            var objGridColumn = vmob_GridColumns[j - 1];
            Button objButtonHead;
            Splitter objSplitter;
            // A new button and splitter pair is made only when the pool is smaller than the column
            // count. Both are brought to the front before docking left, so pairs line up left to
            // right in column order, each button followed by its splitter.
            if (j > mHeadButtons.Count)
            {
                objButtonHead = new Button();
                objSplitter = new Splitter();
                objButtonHead.Height = vmin_RowHeight;
                objButtonHead.TextAlign = ContentAlignment.MiddleLeft;
                objButtonHead.FlatStyle = FlatStyle.Popup;
                objButtonHead.BackColor = vmob_BackColor;
                objButtonHead.ForeColor = vmob_ForeColor;
                ctl_Headers.Controls.Add(objButtonHead);
                objButtonHead.BringToFront();
                objButtonHead.Dock = System.Windows.Forms.DockStyle.Left;
                objSplitter.Width = vmin_SplitterWidth;
                this.ctl_Headers.Controls.Add(objSplitter);
                objSplitter.BringToFront();
                objSplitter.Dock = DockStyle.Left;
                objButtonHead.SizeChanged += HeaderSizeChanged;
                objButtonHead.Click += HeadClicked;
                objButton = default;
                objButton.Key = objButtonHead;
                objButton.Value = objSplitter;
                mHeadButtons.Add(objButton);
            }
            else
            {
                var dEntry = mHeadButtons[j - 1] != null ? ((DictionaryEntry)mHeadButtons[j - 1]): default;
                objButtonHead = (Button)dEntry.Key;
                objSplitter = (Splitter)dEntry.Value;
            }
            vmob_HeadButtons.Add(objButtonHead, objGridColumn);
            objButtonHead.Text = objGridColumn.Caption;
            if (!objButtonHead.Visible)
            {
                objButtonHead.Visible = true;
                objSplitter.Visible = true;
            }
            // The button and its splitter together span the column width; the first button also
            // gets half a splitter width back, so a 100-pixel first column gives a 98-pixel button
            // and later ones 96.
            if (j == 1)
                objButtonHead.Width = (int)System.Math.Round(objGridColumn.Width - vmin_SplitterWidth + vmin_SplitterWidth / (double)2);
            else if (objButtonHead.Width != (objGridColumn.Width - vmin_SplitterWidth))
                objButtonHead.Width = objGridColumn.Width - vmin_SplitterWidth;
        }
        mIgnoreSizeChanged = false;
        this.ctl_Headers.Visible = true;
    }

    /// <summary>
    /// Runs when the user drags a header splitter. It turns the button width back into a column
    /// width (first column: 98 + 4 - 2 = 100), then recomputes every column's Left and its
    /// control's Left as running sums before repainting.
    /// </summary>
    private void HeaderSizeChanged(object sender, EventArgs e)
    {
        if (!mIgnoreSizeChanged)
        {
            GridColumn objGridColumn = (GridColumn)vmob_HeadButtons[RuntimeHelpers.GetObjectValue(sender)];
            // Reads the sender's width by late binding and adds the splitter width back.
            objGridColumn.Width = Conversions.ToInteger(Operators.AddObject(NewLateBinding.LateGet(sender, null, "width", new object[0], null, null, null), vmin_SplitterWidth));
            if (objGridColumn == vmob_GridColumns[0])
                objGridColumn.Width = (int)System.Math.Round(objGridColumn.Width - vmin_SplitterWidth / (double)2);
            objGridColumn.Control.Width = objGridColumn.Width;
            ctl_Controls.Visible = false;
            int fieldIndex = 0;
            foreach (GridColumn column in vmob_GridColumns)
            {
                objGridColumn = column;
                objGridColumn.Left = fieldIndex;
                objGridColumn.Control.Left = fieldIndex;
                fieldIndex = fieldIndex + objGridColumn.Width;
            }
            ctl_Controls.Width = vmob_GridColumns.LastItem.Left + vmob_GridColumns.LastItem.Width;
            ctl_Controls.Visible = true;
            DrawGrid();
            var handler = ColumnWidthChanged;
            if (handler != null) handler.Invoke();
        }
    }

    private void HeadClicked(object sender, EventArgs e)
    {
        GridColumn objGridColumn = (GridColumn)vmob_HeadButtons[RuntimeHelpers.GetObjectValue(sender)];
        var handler = HeaderClicked;
        if (handler != null) handler.Invoke(objGridColumn);
    }

    /// <summary>
    /// Forces every row to be read again through ReadData on the next paint or control fill,
    /// resizes the vertical scroll bar to the row count and re-positions the edit controls on the
    /// current row.
    /// </summary>
    public void RefreshAll()
    {
        if (BlockReading)
        {
            RefreshControls();
            return;
        }
        if (!vmob_IsInitialized)
        {
            InitInternal();
        }

        vmob_DataPointer.Clear();
        vmob_DataBuffer.Rows.Clear();

        RefreshControls();
        ctl_VScrollBar.Max = vmlo_Rows;
        MoveToActualRecord();
    }

    /// <summary>
    /// Keeps the controls already in the strip when they are exactly the column controls in column
    /// order; any mismatch in count or order clears the strip and adds them all again. Either way
    /// each control is undocked and placed at its column's Left and Width across the strip's full
    /// height.
    /// </summary>
    public void RefreshControls()
    {
        bool completeCreateList = false;
        ctl_Controls.Visible = false;
        int i = 0;
        if (vmob_GridColumns.Count != ctl_Controls.Controls.Count)
        {
            completeCreateList = true;
        }
        else
        {
            foreach (GridColumn column in vmob_GridColumns)
            {
                if (column.Control != ctl_Controls.Controls[i])
                {
                    completeCreateList = true;
                    break;
                }
                i = checked(i + 1);
            }
        }
        // With no columns the strip width is 0; otherwise it ends at the last column's right edge.
        ctl_Controls.Width = vmob_GridColumns.LastItem != null ? vmob_GridColumns.LastItem.Left + vmob_GridColumns.LastItem.Width : 0;
        if (completeCreateList == true)
        {
            ctl_Controls.Controls.Clear();
            System.Collections.Generic.List<System.Windows.Forms.Control> controlList = new System.Collections.Generic.List<System.Windows.Forms.Control>();
            foreach (GridColumn column in vmob_GridColumns)
            {
                Control control = column.Control;
                control.Dock = DockStyle.None;
                control.Top = 0;
                control.Height = ctl_Controls.Height;
                control.Left = column.Left;
                control.Width = column.Width;
                controlList.Add(control);
            }
            ctl_Controls.Controls.AddRange(controlList.ToArray());
        }
        else
        {
            foreach (GridColumn column in vmob_GridColumns)
            {
                Control control = column.Control;
                control.Dock = DockStyle.None;
                control.Top = 0;
                control.Height = ctl_Controls.Height;
                control.Left = column.Left;
                control.Width = column.Width;
            }
        }
        ctl_Controls.Visible = true;
    }

    /// <summary>
    /// Drops only the current row from the cache, so its values are read again the next time it is
    /// drawn or filled; nothing is repainted here.
    /// </summary>
    public void RefreshRow()
    {
        if (BlockReading)
        {
            return;
        }
        if (!vmob_IsInitialized)
        {
            InitInternal();
        }
        DataRow objDataRow = (DataRow)vmob_DataPointer[vmlo_Row];
        if (objDataRow != null)
        {
            vmob_DataPointer.Remove(vmlo_Row);
            vmob_DataBuffer.Rows.Remove(objDataRow);
        }
    }

    /// <summary>
    /// Callers look the row up in vmob_DataPointer first, because Hashtable.Add throws when the row
    /// number is already a key. The first time mRequeriedData is unset, the edit-control strip is
    /// hidden.
    /// </summary>
    private DataRow FillBufferData(long Row)
    {
        DataRow TempFillBufferData=default;
        if (!mRequeriedData)
        {
            mRequeriedData = true;
            ctl_Controls.Visible = false;
        }
        DataRow objDataRow;
        int pointer;
        var handler = ReadData;
        // Handlers fill each column's Value; the loop below copies them into buffer fields 1..n in
        // column order, storing null as an empty string.
        if (handler != null) handler.Invoke(Row, vmob_GridColumns);
        objDataRow = vmob_DataBuffer.NewRow();
        pointer = 1;
        foreach (GridColumn column in vmob_GridColumns)
        {
            objDataRow[pointer] = 
                column.Value == null ? 
                "" : 
                column.Value;
            pointer = pointer + 1;
        }
        vmob_DataBuffer.Rows.Add(objDataRow);
        vmob_DataPointer.Add(Row, objDataRow);
        TempFillBufferData = objDataRow;
        return TempFillBufferData;
    }

    public void Done()
    {
    }

    /// <summary>
    /// A left click outside edit mode makes the clicked line the current row and always raises
    /// RowClicked, even when the row does not change.
    /// </summary>
    private void ctl_GridDraw_MouseDown(object sender, MouseEventArgs e)
    {
        if ((vmob_GridColumns.Count != 0) && ((e.Button == System.Windows.Forms.MouseButtons.Left) && !vmbo_EditMode))
        {
            int x = e.X + vmob_GridColumns[vmin_FirstVisibleCol - 1].Left;

            int var_Index = vmin_FirstVisibleCol;
            int columnCount = vmob_GridColumns.Count;
            for (int i = var_Index; i <= columnCount; i++)
            {
                if (((x >= vmob_GridColumns[i - 1].Left) & (x <= (vmob_GridColumns[i - 1].Left + vmob_GridColumns[i - 1].Width))))
                {
                    break;
                }
            }
            // Maps the click height to a row: with a row height of 21, Y = 30 gives round(40.5 /
            // 21) = 2, so the second visible row. The result is clamped to 1..Rows, which gives 0
            // when there are no rows.
            long newLowValue = 
                checked(
                System.Convert.ToInt64(System.Math.Round((e.Y + vmin_RowHeight / 2.0d) / vmin_RowHeight) + 
                vmlo_FirstVisibleRow - 1L));
            
            if (newLowValue < 1L){ newLowValue = 1L; }
            
            if (newLowValue > vmlo_Rows) { newLowValue = vmlo_Rows; }

            if (newLowValue != vmlo_Row)
            {
                vmlo_Row = newLowValue;
                MoveToActualRecord();
            }
            var handler = RowClicked;
            if (handler != null) handler.Invoke(vmlo_Row);
        }
    }

    /// <summary>
    /// Marks the grid uninitialized so the next refresh or move runs InitInternal, and creates the
    /// pen, font and brushes DrawGrid uses.
    /// </summary>
    private void InitGrid()
    {
        vmob_IsInitialized = false;
        vmob_DrawPen = new Pen(Color.Silver, 1.0f);
        vmob_DrawFont = new Font("Microsoft Sans Serif", 8.0f);
        vmob_DrawBrush = new SolidBrush(Color.Black);
        vmob_SelectedBrush = new SolidBrush(Color.LightBlue);
        vmob_DrawRect = new RectangleF();
    }

    /// <summary>
    /// Paints the rows from the first visible one down to the panel's bottom, the columns from the
    /// first visible one on (as the mouse hit-test reads them), with the current row highlighted.
    /// Rows not yet buffered are read through ReadData, between BeginReadData and EndReadData.
    /// </summary>
    public void DrawGrid()
    {
        // Returns without painting before Init has built the schema, while reading is blocked,
        // with no columns or with no row height.
        if (!vmob_IsInitialized || mBlockReading || vmob_GridColumns == null || vmob_GridColumns.Count == 0 || vmin_RowHeight <= 0)
        {
            return;
        }
        using (Graphics graphics = ctl_GridDraw.CreateGraphics())
        {
            graphics.Clear(mGroundColor);
            // Everything is shifted left by the first visible column's Left: with Lefts 0, 100,
            // 180 and column 2 first, column 2 is drawn at 0 and column 3 at 80.
            int offset = vmob_GridColumns[vmin_FirstVisibleCol - 1].Left;
            long row = vmlo_FirstVisibleRow;
            bool reading = false;
            // Stops at the bottom of the panel or after the last row, whichever comes first.
            for (int top = 0; top < ctl_GridDraw.Height && row <= vmlo_Rows; top += vmin_RowHeight, row++)
            {
                DataRow dataRow = (DataRow)vmob_DataPointer[row];
                if (dataRow == null)
                {
                    // BeginReadData is raised only before the first uncached row of this paint,
                    // and EndReadData once after the loop.
                    if (!reading)
                    {
                        reading = true;
                        BeginReadData?.Invoke();
                    }
                    dataRow = FillBufferData(row);
                }
                if (row == vmlo_Row)
                {
                    graphics.FillRectangle(vmob_SelectedBrush, 0, top, ctl_GridDraw.Width, vmin_RowHeight);
                }
                // Field 1 is the first grid column because buffer field 0 is ROWNUMBER.
                int field = 1;
                foreach (GridColumn column in vmob_GridColumns)
                {
                    int left = column.Left - offset;
                    // Columns that lie wholly left of the offset or start past the right edge are
                    // skipped, but field still advances so the later columns read the right buffer
                    // field.
                    if (left + column.Width >= 0 && left < ctl_GridDraw.Width)
                    {
                        vmob_DrawRect = new RectangleF(left + 2, top, column.Width - 2, vmin_RowHeight);
                        graphics.DrawString(Conversions.ToString(Operators.ConcatenateObject(dataRow[field], "")), vmob_DrawFont, vmob_DrawBrush, vmob_DrawRect, column.Format ?? vmob_TextFormat);
                        graphics.DrawLine(vmob_DrawPen, left + column.Width, top, left + column.Width, top + vmin_RowHeight);
                    }
                    field++;
                }
                graphics.DrawLine(vmob_DrawPen, 0, top + vmin_RowHeight - 1, ctl_GridDraw.Width, top + vmin_RowHeight - 1);
            }
            if (reading)
            {
                EndReadData?.Invoke();
            }
        }
    }

    private void ctl_GridDraw_Paint(object sender, PaintEventArgs e)
    {
        DrawGrid();
    }

    /// <summary>
    /// Outside edit mode the scrolled value becomes the current row as it is; the view and edit
    /// controls then follow it.
    /// </summary>
    private void ctl_VScrollBar_Scrolled(long Value)
    {
        if (!vmbo_EditMode)
        {
            long tmpvalue;
            tmpvalue = Value;
            vmlo_Row = tmpvalue;
            MoveToActualRecord();
        }
    }

    /// <summary>
    /// If the row lies outside the window [first, first + count), one row above scrolls up one and
    /// one row past scrolls down one (only when count &gt; 0); any other row becomes the top row.
    /// While the count is zero the window is empty, so the top row only changes when the row is not
    /// already the top row.
    /// </summary>
    private void MoveToActualRecord()
    {
        if (!vmob_IsInitialized)
        {
            InitInternal();
        }
        long calculatedRow = vmlo_Row;
        if (!((calculatedRow >= vmlo_FirstVisibleRow) & (calculatedRow < (vmlo_FirstVisibleRow + vmlo_VisibleRowCount))))
        {
            if (calculatedRow == (vmlo_FirstVisibleRow - 1L))
            {
                vmlo_FirstVisibleRow = vmlo_FirstVisibleRow - 1L;
            }
            else if (calculatedRow == (vmlo_FirstVisibleRow + vmlo_VisibleRowCount))
            {
                if (vmlo_VisibleRowCount > 0)
                {
                    vmlo_FirstVisibleRow = vmlo_FirstVisibleRow + 1L;
                }
            }
            else
            {
                vmlo_FirstVisibleRow = calculatedRow;
            }
            // Repaints only when the window may have moved; a move inside the visible rows only
            // shifts the edit controls.
            DrawGrid();
        }
        // Places the edit strip over the current row: row 7 with top row 5 and height 21 gives 42.
        // A negative offset, possible with row 0 on an empty grid, is clamped to 0.
        int topSpace = checked((int)((calculatedRow - vmlo_FirstVisibleRow) * vmin_RowHeight));
        if (topSpace < 0) { topSpace = 0; }
        
        ctl_Controls.Top = topSpace;
        var rowChangingHandler = RowChanging;
        if (rowChangingHandler != null) rowChangingHandler.Invoke(calculatedRow);
        FillControls();
        ctl_VScrollBar.Value = calculatedRow;
        var rowChangedHandler = RowChanged;
        if (rowChangedHandler != null) rowChangedHandler.Invoke(calculatedRow);
    }

    /// <summary>
    /// Does nothing when filling is switched off, when there are no rows or when the current row is
    /// 0. An uncached row is read through ReadData between BeginReadData and EndReadData.
    /// </summary>
    private void FillControls()
    {
        if (!mDontFillControls)
        {
            if (!(Rows == 0L) && !(vmlo_Row == 0L))
            {
                int fieldNum;
                DataRow objDataRow = (DataRow)vmob_DataPointer[vmlo_Row];
                if (objDataRow == null)
                {
                    var handler = BeginReadData;
                    if (handler != null) handler.Invoke();
                    objDataRow = FillBufferData(vmlo_Row);
                    var endReadDataHandler = EndReadData;
                    if (endReadDataHandler != null) endReadDataHandler.Invoke();
                }
                fieldNum = 1;
                foreach (GridColumn column in vmob_GridColumns)
                {
                    // Concatenating with an empty string turns DBNull into empty text before it is
                    // written to the control.
                    column.Control.Text = Conversions.ToString(Operators.ConcatenateObject(objDataRow[fieldNum], ""));
                    fieldNum = fieldNum + 1;
                }
            }
        }
    }

    private void ctl_VScrollBar_HideInfo() { Lbl_Info.Visible = false; }

    /// <summary>
    /// The value is a 1-based column index that becomes the leftmost drawn column.
    /// </summary>
    private void ctl_HScrollBar_Scrolled(long Value)
    {
        vmin_FirstVisibleCol = Convert.ToInt32(Value);
        DrawGrid();
    }

    private void ctl_HScrollBar_HideInfo() { Lbl_Info.Visible = false; }

    /// <summary>
    /// Scrolls columns live while the horizontal bar is dragged, repainting only when the column
    /// actually changes.
    /// </summary>
    private void ctl_HScrollBar_ShowInfo(long Value, string Info)
    {
        if (vmin_FirstVisibleCol != Value)
        {
            vmin_FirstVisibleCol = Convert.ToInt32(Value);
            DrawGrid();
        }
    }

    /// <summary>
    /// The vertical bar only shows its info text while dragging; the row moves when Scrolled
    /// arrives.
    /// </summary>
    private void ctl_VScrollBar_ShowInfo(long Value, string Info)
    {
        Lbl_Info.Visible = true;
        Lbl_Info.Text = Info;
    }

    /// <summary>
    /// Looks the column up by exact, case-sensitive name and scrolls so it is the first visible
    /// column only when it starts left of the view or its right edge passes the panel width. With
    /// width 300 and the view starting at 100, a column at 350 with width 80 ends at 330 &gt; 300
    /// and is scrolled to. An unknown name changes nothing.
    /// </summary>
    public void ShowColumn(string Name)
    {
        int column_Index;
        int width = ctl_GridDraw.Width;
        int left = vmob_GridColumns[vmin_FirstVisibleCol - 1].Left;
        int columnCount = vmob_GridColumns.Count;
        for (column_Index = 1; column_Index <= columnCount; column_Index++)
        {
            if (Operators.CompareString(Name, vmob_GridColumns[column_Index - 1].Name, false) == 0)
            {
                if (vmob_GridColumns[column_Index - 1].Left < left)
                {
                    vmin_FirstVisibleCol = column_Index;
                    DrawGrid();
                }
                else
                {
                    if ((vmob_GridColumns[column_Index - 1].Left + vmob_GridColumns[column_Index - 1].Width) - left > width)
                    {
                        vmin_FirstVisibleCol = column_Index;
                        DrawGrid();
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Toggles select-all: when the selection count equals Rows it is cleared, otherwise rows
    /// 1..Rows are selected as long keys.
    /// </summary>
    private void cmb_LeftBottom_Click(object sender, EventArgs e)
    {
        if (SelectedRows.Count == Rows)
        {
            SelectedRows.Clear();
        }
        else
        {
            SelectedRows.Clear();
            long var_Index = 1L;
            long rowCount = Rows;
            for (long i = var_Index; i <= rowCount; i++)
            {
                SelectedRows.Add(i, i);
            }
        }
        DrawGrid();
    }

    /// <summary>
    /// Turns the marker's tag into a row relative to the top row: with top row 41, tag 3 toggles
    /// row 43. Markers past the last row do nothing.
    /// </summary>
    private void MarkerClick(object sender, EventArgs e)
    {
        long row = checked((long)System.Math.Round(Conversion.Val(((Button)sender).Tag)));
        row = vmlo_FirstVisibleRow + row - 1L;
        if (((row <= Rows) & (Rows != 0L) & (row >= 1L)))
        {
            if (SelectedRows.ContainsKey(row))
            {
                SelectedRows.Remove(row);
            }
            else
            {
                SelectedRows.Add(row, row);
            }
            DrawGrid();
        }
    }

    /// <summary>
    /// Fits each column to its caption plus 10 pixels, then widens it to the widest of the first
    /// 100 cached rows in cache order, counting an empty cell as 60 scaled pixels. Then it adds 10
    /// and the column's ExtendedWidth, caps at 350 scaled pixels and lays out the Lefts again.
    /// Example: caption 40 gives 50, widest text 90 gives 100, final width 110 with no
    /// ExtendedWidth.
    /// </summary>
    private void cmb_LeftTop_Click(object sender, EventArgs e)
    {
        if (vmob_GridColumns.Count != 0)
        {
            Cursor.Current = Cursors.WaitCursor;
            int rowNumber = 0;
            DataRow objDataRow;
            int pointer;
            string cellText;
            Graphics formGraphics = CreateGraphics();
            SizeF stringSize;
            int width;
            foreach (GridColumn column in vmob_GridColumns)
            {
                stringSize = formGraphics.MeasureString(column.Caption, Font);
                width = checked((int)System.Math.Round((double)(stringSize.Width + 10f)));
                column.Width = width;
            }
            pointer = 0;
            foreach (GridColumn column in vmob_GridColumns)
            {
                rowNumber = 0;
                pointer = checked(pointer + 1);
                foreach (DataRow objLocalDataRow in vmob_DataBuffer.Rows)
                {
                    objDataRow = objLocalDataRow;
                    rowNumber = checked(rowNumber + 1);
                    if (rowNumber > 100) { break; }
                    cellText = Conversions.ToString(Operators.ConcatenateObject(objDataRow[pointer], ""));
                    stringSize = formGraphics.MeasureString(cellText, Font);
                    if (stringSize.Width == 0f)
                    {
                        width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(60);
                    }
                    else
                    {
                        width = checked((int)System.Math.Round((double)(stringSize.Width + 10f)));
                    }
                    if (column.Width < width)
                    {
                        column.Width = width;
                    }
                }
            }
            ctl_Controls.Visible = false;
            var left = 0;
            foreach (GridColumn column in vmob_GridColumns)
            {
                column.Width = column.Width + 10 + column.ExtendedWidth;
                if (column.Width > ControlHiPPIHelper.ReCalcValueUnderHiPPI(350)) { column.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(350); }
                column.Left = left;
                column.Control.Left = left;
                column.Control.Width = column.Width;
                left = left + column.Width;
            }
            ctl_Controls.Width = vmob_GridColumns.LastItem.Left + vmob_GridColumns.LastItem.Width;
            var handler = ColumnWidthChanged;
            if(handler != null) handler.Invoke();
            // Headers are rebuilt after the new widths are set so the buttons match them.
            InitHeaders();
            ctl_Controls.Visible = true;
            DrawGrid();
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Each set creates a new ToolTip that replaces the field and attaches the text to the
    /// fit-columns button.
    /// </summary>
    public string FitColumnsText { set { toolTipLeftTop = new ToolTip(); toolTipLeftTop.SetToolTip(this.cmb_LeftTop, value); } }

    public string BookMarkAllText { set { toolTipLeftBottom = new ToolTip(); toolTipLeftBottom.SetToolTip(this.cmb_LeftBottom, value); } }

    /// <summary>
    /// Empties the row cache without repainting; later paints and fills read rows again through
    /// ReadData.
    /// </summary>
    public void Clear()
    {
        vmob_DataPointer.Clear();
        vmob_DataBuffer.Rows.Clear();
    }

    #endregion Private Methods

    /// <summary>
    /// Sizes the window from the panel height and puts the current row at its bottom: height 184
    /// and row height 21 give round(8.76) = 9 rows. With row 50 the top row first becomes 41; since
    /// 50 = 41 + 9, MoveToActualRecord scrolls down one, showing rows 42..50.
    /// </summary>
    internal  void MoveLast()
    {
        int heightRowCount = checked((int)System.Math.Round(ctl_GridDraw.Height / (double)vmin_RowHeight));
        vmlo_FirstVisibleRow = vmlo_Row - heightRowCount;
        if (vmlo_FirstVisibleRow < 1L) { vmlo_FirstVisibleRow = 1L; }
        vmlo_VisibleRowCount = heightRowCount;
        MoveToActualRecord();
    }
}
