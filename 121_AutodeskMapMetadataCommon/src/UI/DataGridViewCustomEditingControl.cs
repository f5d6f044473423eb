/*
 * Grid cell editor that shows the value in a label, with a row of glyph buttons drawn at its right
 * edge. Clicking a button, clicking the label or pressing Right hands the current value and a
 * button index to an external handler's StartEdit. When that handler raises EditEnd, its result is
 * written back, the cell is marked dirty or clean, and the grid's edit ends. Button sizes are
 * scaled once at construction in high-DPI mode, and layout, painting and hit testing all use those
 * scaled sizes. Subclasses swap the label for their own input control and override the value
 * property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewCustomEditingControl : UserControl, IDataGridViewEditingControl
    {
        /// <summary>
        /// Pixel sizes at 96 DPI; the constructor may rescale these readonly fields. Example: at
        /// scaling 1.5, buttonSize 20 becomes 30, imageSize 16 becomes 24, and buttonOffsetY 3
        /// gives 4.5, which Convert.ToInt32 rounds to even, 4.
        /// </summary>
        readonly int buttonSize = 20;
        readonly int imageSize = 16;
        readonly int buttonOffsetY = 3;
        readonly int labelOffsetX = 4;

        public DataGridViewCustomEditingControl()
        {
            if (Gis.Map.HiPPI.HiDpi.IsHiPPIMode())
            {
                double newscalfatcor = Gis.Map.HiPPI.HiDpi.GetDpiScalingValue();
                buttonSize = Convert.ToInt32(buttonSize * newscalfatcor);
                imageSize = Convert.ToInt32(imageSize * newscalfatcor);
                buttonOffsetY = Convert.ToInt32(buttonOffsetY * newscalfatcor);
                labelOffsetX = Convert.ToInt32(labelOffsetX * newscalfatcor);
            }
            InitializeComponent();
        }

        protected int ButtonSize
        {
            get { return this.buttonSize; }
        }

        IDataGridViewCustomEditingHandler _handler;
        /// <summary>
        /// Protected so subclass text handlers can replace the value directly, bypassing the
        /// CustomEditingValue setter and its display update.
        /// </summary>
        protected DataGridViewCustomEditingValue _customEditingValue;
        /// <summary>
        /// Stored as given; nothing in this class derives it from the custom value.
        /// </summary>
        object _editingControlFormattedValue;
        DataGridView _dataGridView;
        int _rowIndex;

        protected Label _labDisplayValue;
        /// <summary>
        /// Backs EditingControlValueChanged; subclasses set it directly from their text handlers.
        /// </summary>
        protected bool _valueChanged;
        IList<IMenuStripItem> _customButtons;
        /// <summary>
        /// -1 means no button; the DefaultButton getter repairs the index when it falls outside the
        /// current list.
        /// </summary>
        int _defaultButton = -1;

        /// <summary>
        /// The area left of the buttons. Example: width 100 with three 20-pixel buttons gives a
        /// rectangle 40 wide; at width 60 or less it is empty.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                if (Width > buttonSize * CustomButtons.Count)
                    return new Rectangle(0, 0, Width - buttonSize * CustomButtons.Count, Height);
                else
                    return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Created on first access so buttons can be added at any time; layout reads the count only
        /// when the size changes, and painting reads it on each paint.
        /// </summary>
        public IList<IMenuStripItem> CustomButtons
        {
            get
            {
                if (_customButtons == null)
                    _customButtons = new List<IMenuStripItem>();
                return _customButtons;
            }
        }

        /// <summary>
        /// The getter clamps a stale index: out of range, it becomes 0 when buttons exist,
        /// otherwise -1, and that result is stored. The setter rejects anything outside 0..Count-1,
        /// then reruns layout.
        /// </summary>
        public int DefaultButton
        {
            get
            {
                if (_defaultButton > -1 && _defaultButton < CustomButtons.Count)
                    return _defaultButton;
                else if (CustomButtons.Count > 0)
                    return _defaultButton = 0;
                else return _defaultButton = -1;
            }
            set
            {
                if (value > -1 && value < CustomButtons.Count)
                    _defaultButton = value;
                else
                    throw new ArgumentOutOfRangeException();
                OnSizeChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Moves the EditEnd subscription from the old handler to the new one, so an old handler no
        /// longer ends this control's edit.
        /// </summary>
        public IDataGridViewCustomEditingHandler Handler
        {
            get
            {
                return _handler;
            }
            set
            {
                if (_handler != null)
                    _handler.EditEnd -= new EventHandler(EndEdit);
                _handler = value;
                if (_handler != null)
                    _handler.EditEnd += new EventHandler(EndEdit);
            }
        }

        /// <summary>
        /// Copies the display text into the label; null shows an empty label.
        /// </summary>
        public virtual DataGridViewCustomEditingValue CustomEditingValue
        {
            get
            {
                return _customEditingValue;
            }
            set
            {
                _customEditingValue = value;
                if (_customEditingValue != null)
                    _labDisplayValue.Text = _customEditingValue.DisplayValue;
                else
                    _labDisplayValue.Text = string.Empty;
            }
        }

        /// <summary>
        /// On a changed result, the flag and value are set and the cell marked dirty before the
        /// grid's EndEdit, so the grid commits the new value. Otherwise the cell is marked clean
        /// and the edit ends unchanged. EditingControlDataGridView must already be set.
        /// </summary>
        private void EndEdit(object sender, EventArgs e)
        {
            if (Handler.ValueChanged)
            {
                EditingControlValueChanged = Handler.ValueChanged;
                this.CustomEditingValue = Handler.ReturnValue;
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
                EditingControlDataGridView.EndEdit();
            }
            else
            {
                EditingControlDataGridView.NotifyCurrentCellDirty(false);
                EditingControlDataGridView.EndEdit();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Buttons are right-aligned, one buttonSize slot each, with a square glyph of
            // imageSize. Example: width 100 and two buttons put glyphs at x=60 and x=80, y=3.
            // Mouse hit testing reads the bounds set here.
            int startX = ClientRectangle.Width - buttonSize * CustomButtons.Count;
            for (int i = 0; i < CustomButtons.Count; i++)
            {
                CustomButtons[i].Bounds = new Rectangle(startX + i * buttonSize, buttonOffsetY, imageSize, imageSize);
                CustomButtons[i].DrawGlyph(e.Graphics);
            }
        }

        /// <summary>
        /// Sets hover on the button under the pointer and writes IsMouseOver on the others only
        /// when it needs to turn off.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            for (int i = 0; i < CustomButtons.Count; i++)
            {
                if (CustomButtons[i].Bounds.Contains(e.Location))
                {
                    CustomButtons[i].IsMouseOver = true;
                }
                else
                    if (CustomButtons[i].IsMouseOver)
                    CustomButtons[i].IsMouseOver = false;
            }
        }

        /// <summary>
        /// Every button containing the click starts an edit with its own index; hover is cleared
        /// even without a handler.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            for (int i = 0; i < CustomButtons.Count; i++)
            {
                if (CustomButtons[i].Bounds.Contains(e.Location))
                {
                    if (Handler != null)
                        Handler.StartEdit(this, _customEditingValue, i);
                    CustomButtons[i].IsMouseOver = false;
                }
            }
        }

        /// <summary>
        /// Centres the label vertically, starting 2 pixels in and ending labelOffsetX before the
        /// buttons. Example: height 30 and a 13-pixel label give y=8; width 200 with two buttons
        /// gives 156. If the control is no taller than the label or no wider than one button, the
        /// label collapses.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if ((Height - _labDisplayValue.Height) > 0 &&
                (Width - buttonSize) > 0)
            {
                _labDisplayValue.Location = new Point(2, (Height - _labDisplayValue.Height) / 2);
                _labDisplayValue.Width = Width - labelOffsetX - buttonSize * CustomButtons.Count;
            }
            else
                _labDisplayValue.Bounds = Rectangle.Empty;
            Invalidate();
        }

        /// <summary>
        /// Claiming Right as an input key lets OnKeyDown receive it.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Right)
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyData == Keys.Right)
            {
                // Right opens the default button's editor, if there is one.
                if (Handler != null && DefaultButton >= 0)
                    Handler.StartEdit(this, _customEditingValue, DefaultButton);
            }
        }

        #region IDataGridViewEditingControl Members

        /// <summary>
        /// Returns the formatted value of the editing control's current value.
        /// Called by the DataGridView when it needs to format the editing control's 
        /// current value for copying to the clipboard, when exporting to a file,
        /// or when passing the value to DataGridView validation event handlers.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// Gets or sets the formatted value of the cell being edited.    
        /// </summary>
        public object EditingControlFormattedValue
        {

            get
            {
                return this._editingControlFormattedValue;
            }
            set
            {
                this._editingControlFormattedValue = value;
            }
        }

        /// <summary>
        /// Applies the specified dataGridViewCellStyle to the editing control.
        /// </summary>
        /// <param name="dataGridViewCellStyle"></param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Only the font comes from the cell style; colours stay as set in InitializeComponent.
            Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Gets or sets the row index of the cell being edited.
        /// </summary>
        public int EditingControlRowIndex
        {
            get
            {
                return this._rowIndex;
            }
            set
            {
                this._rowIndex = value;
            }
        }

        /// <summary>
        /// Called by the DataGridView when a key is pressed. 
        /// Used to indicate whether the key press is an input key that means something to the editing control.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataGridViewWantsInputKey"></param>
        /// <returns></returns>
        public virtual bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // True keeps arrows and Home/End in this control instead of letting them move the
            // grid's current cell while editing.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Called by the DataGridView to allow the editing control to adjust the input method editor (IME) mode. 
        /// </summary>
        /// <param name="selectAll"></param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {

        }

        /// <summary>
        /// Gets a value indicating whether the editing control needs to be repositioned 
        /// when its value changes to account for additional UI elements being displayed within
        /// the cell. 
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the DataGridView that contains the cell being edited.
        /// </summary>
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

        /// <summary>
        /// Gets or sets a value indicating whether the value of the editing control has changed.
        /// </summary>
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

        /// <summary>
        /// Gets the cursor used when the mouse pointer is over the EditingPanel but not over the editing control.
        /// </summary>
        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
        }
        #endregion

        /// <summary>
        /// The label's text and layout come from this type's resources; the label also takes
        /// clicks.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataGridViewCustomEditingControl));
            this._labDisplayValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _labDisplayValue
            // 
            this._labDisplayValue.AutoEllipsis = true;
            this._labDisplayValue.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._labDisplayValue, "_labDisplayValue");
            this._labDisplayValue.Name = "_labDisplayValue";
            this._labDisplayValue.MouseClick += new System.Windows.Forms.MouseEventHandler(this._labDisplayValue_MouseClick);
            // 
            // DataGridViewCustomEditingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._labDisplayValue);
            this.Name = "DataGridViewCustomEditingControl";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A click on the label acts like the default button. DefaultButton is read again after
        /// StartEdit, so its clamping also applies to the index whose hover gets cleared.
        /// </summary>
        private void _labDisplayValue_MouseClick(object sender, MouseEventArgs e)
        {
            if (Handler != null && DefaultButton >= 0)
            {
                Handler.StartEdit(this, _customEditingValue, DefaultButton);
                CustomButtons[DefaultButton].IsMouseOver = false;
            }
        }
    }
}
