/*
 * Replaces the base editor's label with an editable combo box. Typed or chosen text is wrapped
 * into a value object, flagged as changed and reported to the grid as a dirty cell. Values
 * assigned through CustomEditingValue only reload the box. The base class still draws and handles
 * the buttons, which sit to the right of the combo box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewCustomComboBoxEditingControl : DataGridViewCustomEditingControl
    {
        private IContainer components = null;
        private ComboBox _cmbEditingValue;

        public DataGridViewCustomComboBoxEditingControl()
        {
            InitializeComponent();
        }

        public ComboBox EditingComboBox
        {
            get { return _cmbEditingValue; }
        }

        /// <summary>
        /// Assigning Text raises TextChanged when the text differs. The handler is detached while
        /// the value is assigned, so the stored value is kept and the cell is not marked dirty.
        /// </summary>
        public override DataGridViewCustomEditingValue CustomEditingValue
        {
            get
            {
                return _customEditingValue;
            }
            set
            {
                _customEditingValue = value;
                _cmbEditingValue.TextChanged -= _cmbEditingValue_TextChanged;
                if (_customEditingValue != null)
                    _cmbEditingValue.Text = _customEditingValue.DisplayValue;
                else
                    _cmbEditingValue.Text = string.Empty;
                _cmbEditingValue.TextChanged += _cmbEditingValue_TextChanged;
            }
        }

        /// <summary>
        /// The base runs first, so the hidden label is laid out too; then the box goes to the
        /// top-left, as wide as the space left of the buttons. Example: width 200 with two 20-pixel
        /// buttons leaves 160 pixels. A control no taller than the box, or no wider than one
        /// button, collapses it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if ((Height - _cmbEditingValue.Height) > 0 &&
                (Width - ButtonSize) > 0)
            {
                _cmbEditingValue.Location = new Point(0, 0);
                _cmbEditingValue.Width = Width - ButtonSize * CustomButtons.Count;
            }
            else
                _cmbEditingValue.Bounds = Rectangle.Empty;
            Invalidate();
        }

        /// <summary>
        /// Subclasses can override this to turn text into a typed edit value; by default the string
        /// serves as both parts.
        /// </summary>
        protected virtual DataGridViewCustomEditingValue BuildCustomEditingValue(string sValue)
        {
            return new DataGridViewCustomEditingValue(sValue, sValue);
        }

        /// <summary>
        /// Replaces the stored value rather than changing it, then dirties the cell for each text
        /// change made outside the value setter.
        /// </summary>
        private void _cmbEditingValue_TextChanged(object sender, EventArgs e)
        {
            _customEditingValue = BuildCustomEditingValue(_cmbEditingValue.Text);
            _valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the label that the base constructor has already created, so only the combo box
        /// shows.
        /// </summary>
        private void InitializeComponent()
        {
            this._cmbEditingValue = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _labDisplayValue
            // 
            this._labDisplayValue.Visible = false;
            // 
            // _cmbEditingValue
            // 
            this._cmbEditingValue.FormattingEnabled = true;
            this._cmbEditingValue.Location = new System.Drawing.Point(14, 78);
            this._cmbEditingValue.Name = "_cmbEditingValue";
            this._cmbEditingValue.Size = new System.Drawing.Size(121, 21);
            this._cmbEditingValue.TabIndex = 1;
            this._cmbEditingValue.TextChanged += new System.EventHandler(this._cmbEditingValue_TextChanged);
            // 
            // DataGridViewCustomComboBoxEditingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this._cmbEditingValue);
            this.Name = "DataGridViewCustomComboBoxEditingControl";
            this.Controls.SetChildIndex(this._cmbEditingValue, 0);
            this.Controls.SetChildIndex(this._labDisplayValue, 0);
            this.ResumeLayout(false);
        }
    }
}
