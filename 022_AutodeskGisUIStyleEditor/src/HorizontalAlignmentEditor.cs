/*
 * Offers every horizontal alignment value in a fixed drop-down list, draws each entry with
 * localized text, and hands the choice to the caller as a quoted string. The Value setter strips
 * the quotes and parses the enum by name, ignoring case, so the selection follows whatever the
 * caller supplies. Text that does not parse leaves the current selection alone. Any change of
 * selection, whether made by the user or through Value, raises ValueChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using System.Drawing;
using HorizontalAlignment = Autodesk.Gis.ObjectModels.LayerDefinition.HorizontalAlignment;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal class HorizontalAlignmentEditor : ToolStripComboBox, ValueEditor
    {
        private System.ComponentModel.IContainer components = null;

        public event ValueChangedDelegate ValueChanged;
        /// <summary>
        /// Item text is drawn with this fixed font, not with the control's Font.
        /// </summary>
        Font fontText = new Font("Tahoma", 8, FontStyle.Regular);

        public HorizontalAlignmentEditor()
        {
            InitializeComponent();

            // owner draw comboboxes so they don't look like $GIStValue stuff
            this.ComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(ComboBox_DrawItem);

            // Items hold the boxed enum values themselves, so the Value setter can select one by
            // assigning the parsed enum to SelectedItem.
            foreach (HorizontalAlignment i in Enum.GetValues(typeof(HorizontalAlignment)))
            {
                this.Items.Add(i);
            }
        }

        public LengthUnit Unit
        {
            // Alignment has no length, so the unit is ignored.
            set { }
        }

        public string Value
        {
            get
            {
                if (this.SelectedIndex == -1)
                {
                    return "";
                }
                // Returns the enum member name wrapped in single quotes; with no selection the
                // getter returns an empty string instead.
                return "'" + this.SelectedItem.ToString() + "'";
            }
            set
            {
                if (value == "")
                {
                    this.SelectedIndex = -1;
                }
                else
                {
                    // Enum.Parse throws on an unknown name; the exception is swallowed and the
                    // selection stays as it was.
                    try
                    {
                        string halignEnum = DataConversion.StripQuotes(value);
                        HorizontalAlignment halign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), halignEnum, true);
                        this.SelectedItem = halign;
                    }
                    catch { }
                }
            }
        }

        private void HorizontalAlignmentEditor_SelectedIndexChanged(object sender, EventArgs e)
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
            // The background is cleared before the index check, so an empty edit area is still
            // painted white.
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();
            if (e.Index == -1) { return; }

            if ((e.State & DrawItemState.Selected) != 0)
            {
                // The selected item gets a thin black frame, one pixel in from top and bottom,
                // instead of a filled highlight.
                Rectangle rc = new Rectangle(e.Bounds.Left, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height - 2);
                Pen pen = new Pen(Color.FromArgb(0, 0, 0), 1.0f);
                e.Graphics.DrawRectangle(pen, rc);
                pen.Dispose();
            }

            // get text
            string theItem = this.Items[e.Index].ToString();
            // Only the shown text is localized, looked up under "HorizontalAlignment." plus the
            // member name; the stored item stays the enum.
            string itemText = LocalizedStrings.GetString("HorizontalAlignment." + theItem);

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
        /// DropDownList keeps typed text out, so only listed values can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HorizontalAlignmentEditor));
            this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.HorizontalAlignmentEditor_SelectedIndexChanged);
        }
    }
}
