/*
 * Replaces the base editor's label with a borderless text box. Each edit rebuilds the value from
 * the text, sets the changed flag and marks the grid cell dirty. Values assigned from outside only
 * reload the text. Layout centres the box on a fixed 13-pixel height, ahead of the buttons the
 * base class draws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class DataGridViewCustomTextBoxEditingControl : DataGridViewCustomEditingControl
    {
        private IContainer components = null;
        private TextBox _txtEditingValue;

        public DataGridViewCustomTextBoxEditingControl()
        {
            InitializeComponent();
        }

        public override DataGridViewCustomEditingValue CustomEditingValue
        {
            get
            {
                return _customEditingValue;
            }
            // Assigning Text raises TextChanged when the text differs, so the handler is detached
            // while the text is loaded from the stored value.
            set
            {
                _txtEditingValue.TextChanged -= new System.EventHandler(this._txtEditingValue_TextChanged);
                // The caller's object is stored, not one rebuilt from the text, because the
                // handler is detached while the text loads.
                _customEditingValue = value;
                if (_customEditingValue != null)
                    _txtEditingValue.Text = _customEditingValue.DisplayValue;
                else
                    _txtEditingValue.Text = string.Empty;
                _txtEditingValue.TextChanged += new System.EventHandler(this._txtEditingValue_TextChanged);
            }
        }

        /// <summary>
        /// Fixed pixel constants decide placement. Example: height 25 gives y=6, and width 200 with
        /// two buttons gives a box 156 wide; a control 13 pixels tall or less, or 24 wide or less,
        /// collapses the box.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if ((Height - 13) > 0 &&
                (Width - 24) > 0)
            {
                _txtEditingValue.Location = new Point(2, (Height - 13) / 2);
                _txtEditingValue.Width = Width - 4 - 20 * CustomButtons.Count;
            }
            else
                _txtEditingValue.Bounds = Rectangle.Empty;
            Invalidate();
        }
        /// <summary>
        /// Override to turn the text into a typed edit value; by default the string serves as both
        /// parts.
        /// </summary>
        protected virtual DataGridViewCustomEditingValue BuildCustomEditingValue(string sValue)
        {
            return new DataGridViewCustomEditingValue(sValue, sValue);
        }

        /// <summary>
        /// Fires on every keystroke that changes the text, so the cell is dirtied as the user
        /// types.
        /// </summary>
        private void _txtEditingValue_TextChanged(object sender, EventArgs e)
        {
            _customEditingValue = BuildCustomEditingValue(_txtEditingValue.Text);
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
        /// Hides the label that the base constructor has already created, so only the text box is
        /// visible.
        /// </summary>
        private void InitializeComponent()
        {
            this._txtEditingValue = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _labDisplayValue
            // 
            this._labDisplayValue.Visible = false;
            // 
            // _txtEditingValue
            // 
            this._txtEditingValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtEditingValue.Location = new System.Drawing.Point(25, 81);
            this._txtEditingValue.Name = "_txtEditingValue";
            this._txtEditingValue.Size = new System.Drawing.Size(100, 13);
            this._txtEditingValue.TabIndex = 1;
            this._txtEditingValue.TextChanged += new System.EventHandler(this._txtEditingValue_TextChanged);
            // 
            // CharacterStringEditingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this._txtEditingValue);
            this.Name = "CharacterStringEditingControl";
            this.Controls.SetChildIndex(this._txtEditingValue, 0);
            this.Controls.SetChildIndex(this._labDisplayValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
