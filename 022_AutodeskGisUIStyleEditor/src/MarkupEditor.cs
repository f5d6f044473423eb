/*
 * Offers two text markup choices in a fixed drop-down list filled from resources and draws them
 * with localized text. The choice is exposed as a quoted keyword: 'Plain' for the first item and
 * 'MTEXT' for any other. The Value setter strips the quotes, uppercases the rest and selects the
 * list item with that exact text, so matching depends on the resource item strings. Any selection
 * change raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using System.Drawing;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class MarkupEditor : ToolStripComboBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Item text is drawn with this fixed font, not with the control's Font.
        /// </summary>
        Font fontText = new Font("Tahoma", 8, FontStyle.Regular);

        public MarkupEditor()
        {
            InitializeComponent();
            // owner draw comboboxes so they don't look like $GIStValue stuff
            this.ComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(ComboBox_DrawItem);
        }

        public LengthUnit Unit
        {
            // Markup has no length, so the unit is ignored.
            set { }
        }

        public string Value
        {
            get
            {
                if (this.SelectedIndex < 0)
                {
                    return "";
                }
                // Index 0 maps to 'Plain'; any other selected index maps to 'MTEXT'.
                if (this.SelectedIndex == 0)
                {
                    return "'Plain'";
                }
                return "'MTEXT'";
            }
            set
            {
                if (value == "")
                {
                    this.SelectedIndex = -1;
                }
                else
                {
                    string strMarkup = DataConversion.StripQuotes(value);
                    // Uppercasing makes the input case-insensitive: "'plain'" and "'Plain'" both
                    // look for the item "PLAIN".
                    strMarkup = strMarkup.ToUpper();

                    if (strMarkup == "PLAIN" || strMarkup == "MTEXT")
                    {
                        this.SelectedItem = strMarkup;
                    }else if (string.IsNullOrEmpty(strMarkup))
                    {
                        // A value that strips to nothing clears the selection; any other unknown
                        // keyword leaves the selection unchanged.
                        this.SelectedIndex = -1;
                    }
                }
            }
        }

        private void MarkupEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this);
            }
        }

        private void ComboBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // clear drawign area
            SolidBrush brush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();
            // Index -1 means there is no item, so only the white background is painted.
            if (e.Index == -1) { return; }

            if ((e.State & DrawItemState.Selected) != 0)
            {
                Rectangle rc = new Rectangle(e.Bounds.Left, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height - 2);
                Pen pen = new Pen(Color.FromArgb(0, 0, 0), 1.0f);
                e.Graphics.DrawRectangle(pen, rc);
                pen.Dispose();
            }

            // get text
            string theItem = this.Items[e.Index].ToString();
            // The shown text is looked up under "Markup." plus the item's own text.
            string itemText = LocalizedStrings.GetString("Markup." + theItem);

            // get size of text
            SizeF siz = e.Graphics.MeasureString(itemText, this.fontText);

            SolidBrush txtBrush;
            txtBrush = new SolidBrush(Color.Black);

            // draw text
            e.Graphics.DrawString(itemText, this.fontText, txtBrush, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - siz.Height) / 2);
            txtBrush.Dispose();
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
        /// The two items are loaded from resources in this order, which the Value getter relies on
        /// for index 0.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkupEditor));
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.Items.AddRange(new object[] {
            resources.GetString("$this.Items"),
            resources.GetString("$this.Items1")});
            this.SelectedIndexChanged += new System.EventHandler(this.MarkupEditor_SelectedIndexChanged);
        }
    }
}
