/*
 * Hosts a borderless text box inside a DataGridView cell, with a down-arrow glyph painted at its
 * right edge, and implements the grid's editing-control contract so the grid reads and writes the
 * cell text through EditingControlFormattedValue. Clicking the glyph or pressing Down opens a
 * popup editor below the cell, seeded with the current text. When the popup hides with any result
 * other than CANCEL, its text is copied back. Every text change flags the value as changed and
 * marks the current grid cell dirty. In high-DPI mode the constructor scales all sizes once.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// this control is used to draw a multi-lines textbox with a custom dropdown button in a DataGridViewCell.
    /// </summary>
    public class DataGridViewPopupTextBoxEditingControl : System.Windows.Forms.UserControl, System.Windows.Forms.IDataGridViewEditingControl
    {
        #region continuous copy support
        /// <summary>
        /// A WM_COPY that reaches this user control is passed on to the inner text box by WndProc,
        /// so a copy request copies the text box selection.
        /// </summary>
        const int WM_COPY = 0x0301;
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        #endregion

        private DataGridView _dataGridView = null;
        private int _rowIndex;
        private TextBox _tbEditingValue = null;

        private PopupWindow _popupWindow = null;
        private PopupTextEditControl _popupTextEditControl = null;

        /// <summary>
        /// Glyph size and its offsets from the right and top edges, plus the width kept free to the
        /// right of the text box. The constructor may replace these with DPI-scaled values.
        /// </summary>
        private readonly int buttonSize = 16;
        private readonly int buttonOffsetX = 20;
        private readonly int buttonOffsetY = 3;
        private readonly int textBoxOffsetX = 24;

        // menu strip item to custom button
        private IMenuStripItem _customButton = null;

        //track the value is changed by user
        private bool _valueChanged = false;
        public DataGridViewPopupTextBoxEditingControl()
        {
            // Each size is multiplied by the scaling value and rounded by Convert.ToInt32, which
            // rounds halves to even: at 1.5, 16 becomes 24, 20 becomes 30, 24 becomes 36 and 3
            // (4.5) becomes 4. This runs before InitializeComponent, so all later layout uses the
            // scaled values.
            if (Gis.Map.HiPPI.HiDpi.IsHiPPIMode())
            {
                double ZoomScale = Gis.Map.HiPPI.HiDpi.GetDpiScalingValue();
                buttonSize = Convert.ToInt32(buttonSize * ZoomScale);
                buttonOffsetX = Convert.ToInt32(buttonOffsetX * ZoomScale);
                buttonOffsetY = Convert.ToInt32(buttonOffsetY * ZoomScale);
                textBoxOffsetX = Convert.ToInt32(textBoxOffsetX * ZoomScale);
            }

           
            InitializeComponent();

            // The glyph item is created with this control as its owner. It can be swapped through
            // CustomButton, and OnPaint gives whichever item is current its bounds.
            _customButton = new DownArrowMenuStripItem(this);
            _popupTextEditControl = new PopupTextEditControl();
            _popupWindow = new PopupWindow();
            _popupWindow.PopupControl = _popupTextEditControl;

            // The popup reports closing only through a visibility change, so the handler uses
            // Visible and the edit control's Result to decide whether to take the text.
            _popupWindow.VisibleChanged += _popupWindow_VisibleChanged;

        }

        /// <summary>
        /// Reserves buttonSize pixels on the right for the glyph: a 100 px wide control gives (0,
        /// 0, 84, Height) at 96 DPI. A control no wider than the glyph gets an empty rectangle.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                if (Width > buttonSize)
                    return new Rectangle(0, 0, Width - buttonSize, Height);
                else
                    return Rectangle.Empty;

            }
        }

        public IMenuStripItem CustomButton
        {
            get
            {
                return _customButton;
            }
            set
            {
                _customButton = value;
            }
        }

        public object EditingControlFormattedValue
        {
            get
            {
                return _tbEditingValue.Text;
            }
            set
            {
                // Non-string values are ignored and leave the text unchanged. Setting the text
                // raises TextChanged, which marks the cell dirty.
                if (value is string str)
                    _tbEditingValue.Text = str;
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return _rowIndex;
            }
            set
            {
                _rowIndex = value;
            }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                // Text edits never change the cell's size or position, so the grid need not move
                // the control.
                return false;
            }
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return _dataGridView;
            }
            set
            {
                _dataGridView = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return _valueChanged;
            }
            set
            {
                _valueChanged = value;
            }
        }

        public Cursor EditingPanelCursor => base.Cursor;

        #region continuous copy support
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            int msg = m.Msg;
            // The base handles the message first. For WM_COPY the same message is then sent to the
            // inner text box, and its result replaces the base result.
            if (msg == WM_COPY)
            {
                m.Result = SendMessage(_tbEditingValue.Handle, WM_COPY, IntPtr.Zero, IntPtr.Zero);
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.White, ClientRectangle);
            // The glyph bounds are recomputed on every paint from the current width. The mouse
            // handlers hit-test against the bounds from the last paint.
            System.Drawing.Rectangle buttonRectangle = new System.Drawing.Rectangle(ClientRectangle.Width - buttonOffsetX, buttonOffsetY, buttonSize, buttonSize);
            _customButton.Bounds = buttonRectangle;
            _customButton.DrawGlyph(e.Graphics);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_customButton.Bounds.Contains(e.Location))
                _customButton.IsMouseOver = true;
            else
            {
                // Hover is switched off only when it is currently on.
                if (_customButton.IsMouseOver == true)
                    _customButton.IsMouseOver = false;

            }
            
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (_customButton.Bounds.Contains(e.Location))
            { 
                StartPopupWindowToEdit();
                _customButton.IsMouseOver = false;
            }
                
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The text box is centred vertically, two pixels in from the left, and stretched to
            // leave textBoxOffsetX free on the right for the glyph: a 200 by 24 control with a 20
            // px high text box at 96 DPI puts it at (2, 2), 176 wide. If the control is too small
            // in either direction, the text box collapses to an empty rectangle.
            if ((Height - _tbEditingValue.Height > 0) && (Width - textBoxOffsetX > 0))
            {
                _tbEditingValue.Location = new Point(2, (Height - _tbEditingValue.Height) / 2);
                _tbEditingValue.Width = Width - textBoxOffsetX;
            }
                
            else
                _tbEditingValue.Bounds = Rectangle.Empty;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }
        
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            //The editing control handles the keys listed itself
            Keys keyTem = key & Keys.KeyCode;
            // Only the key code is compared, so modifiers do not matter. Arrows, Home, End, Q and
            // period are kept by this control instead of the grid; this lets the text box move its
            // caret and lets Down reach the KeyDown handler that opens the popup. Every other key
            // returns false, whatever dataGridViewWantsInputKey says.
            switch (keyTem)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.Q:
                case Keys.OemPeriod:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing: selectAll is ignored and the text box keeps its current selection.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            
        }
        

        #region

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataGridViewPopupTextBoxEditingControl));
            this._tbEditingValue = new TextBox();
            this.SuspendLayout();
            // 
            // _tbEditingValue
            // 
            this._tbEditingValue.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this._tbEditingValue, "_tbEditingValue");
            this._tbEditingValue.Name = "_tbEditingValue";
            this._tbEditingValue.TextChanged += new System.EventHandler(this._tbEditingValue_TextChanged);
            this._tbEditingValue.KeyDown += new KeyEventHandler(this._tbEditingValue_KeyDown);
            // 
            // DataGirdViewPopupTextBoxEditingControl
            // 
            this.Controls.Add(this._tbEditingValue);
            this.Name = "DataGirdViewPopupTextBoxEditingControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // open the popup editor when pressing the Down key
        private void _tbEditingValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                // The popup is opened and positioned only when it is not already showing.
                if (!_popupWindow.Visible)
                    StartPopupWindowToEdit();
            }
        }

        private void _popupWindow_VisibleChanged(object sender, EventArgs e)
        {
            // Result is checked first. When the popup becomes hidden with any other result, its
            // text replaces the cell text, which raises TextChanged and marks the cell dirty.
            // Showing the popup also raises this event, but the Visible test filters it out.
            if (_popupTextEditControl.Result != PopupResult.CANCEL)
            {
                if (!_popupWindow.Visible)
                    _tbEditingValue.Text = _popupTextEditControl.Text;
            }
        }

        private void _tbEditingValue_TextChanged(object sender, EventArgs e)
        {
            _valueChanged = true;
            
            // Uses the grid set through EditingControlDataGridView, so the control must be
            // attached to a grid before its text changes.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        private void StartPopupWindowToEdit()
        {
            // Places the popup in screen coordinates directly below the cell in column 1 of the
            // editing row, as wide as that cell. A cell at (120, 40) sized 150 by 22, in a grid
            // whose origin is at screen (300, 200), gives Left 420, Top 262 and Width 150.
            Rectangle cellRect = EditingControlDataGridView.GetCellDisplayRectangle(1, EditingControlRowIndex, false);
            Point p = EditingControlDataGridView.PointToScreen(cellRect.Location);
            _popupWindow.Left = p.X;
            _popupWindow.Top = p.Y + cellRect.Height;
            _popupWindow.Width = cellRect.Width;

            _popupWindow.Show(false);

            // The popup is seeded with the current text after it is shown, then given focus so
            // that typing goes to it.
            _popupTextEditControl.Text = _tbEditingValue.Text;
            _popupTextEditControl.Focus();

        }
    }
    #endregion
}
