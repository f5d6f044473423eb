/*
 * A drop-down list for choosing a VerticalAlignment that passes its value as a quoted string
 * expression through the ValueEditor contract. The constructor fills the list with every enum
 * member and switches the combo to owner-draw, so ComboBox_DrawItem paints each row with a
 * localized label looked up by member name. Reading Value wraps the selected member's name in
 * single quotes, and writing Value strips the quotes and parses the name without regard to case.
 * Any change of selected index raises ValueChanged, including one made by the Value setter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;

namespace Autodesk.Gis.UI.StyleEditor
{
    class VerticalAlignmentEditor: ToolStripComboBox, ValueEditor
    {
        public event ValueChangedDelegate ValueChanged;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Font used to measure and draw every row's label.
        /// </summary>
        private Font fontText = new Font("Tahoma", 8, FontStyle.Regular);

        public VerticalAlignmentEditor()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            // OwnerDrawFixed gives all rows the same height and hands painting to the DrawItem
            // handler, so without that handler the rows would be drawn blank.
            this.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.ComboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);

            //load data after component init to ensure we have the item count available
            foreach (VerticalAlignment alignment in Enum.GetValues(typeof(VerticalAlignment)))
            {
                // Items hold the enum values themselves, so SelectedItem can later be matched
                // against a parsed enum value.
                this.Items.Add(alignment);
            }
        }

        public LengthUnit Unit
        {
            set
            {
            }
        }

        public string Value
        {
            get
            {
                // An index of -1 means nothing is selected, which is reported as an empty
                // expression.
                if (SelectedIndex == -1)
                {
                    return "";
                }
                else
                {
                    // The result is the member name between single quotes, so a member named N
                    // reads back as 'N'.
                    return "'" + SelectedItem.ToString() + "'";
                }
            }
            set
            {
                // An empty string clears the selection and returns before parsing, because
                // Enum.Parse throws on empty input.
                if (value == "") //maybe the expression is wrong
                {
                    SelectedIndex = -1;
                    return;
                }
                // Text that names no member throws inside this block; the exception is swallowed
                // and the previous selection stays.
                try //the constant value does not match any enum value
                {
                    string sValue = DataConversion.StripQuotes(value);
                    // Passing true for ignoreCase lets a member name match in any letter casing.
                    VerticalAlignment alignment = (VerticalAlignment) Enum.Parse(typeof(VerticalAlignment), sValue, true);
                    SelectedItem = alignment;
                }
                catch
                {
                }
            }
        }

        private void VerticalAlignmentEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this);
			}
        }

        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            //fill background
            SolidBrush bkgBrush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(bkgBrush, e.Bounds);
            bkgBrush.Dispose();
            // Index -1 is drawn for the edit area when nothing is selected, so that area gets only
            // the white background.
            if (e.Index == -1)
                return;

            //draw hiliter
            if ((e.State & DrawItemState.Selected) != 0)
            {
                // The highlight is a 1-pixel black outline inset one pixel at the top and bottom,
                // drawn in place of the system fill.
                Rectangle r = new Rectangle(e.Bounds.Left, e.Bounds.Top + 1, 
                    e.Bounds.Width, e.Bounds.Height - 2);
                Pen p = new Pen(Color.FromArgb(0, 0, 0), 1);
                e.Graphics.DrawRectangle(p, r);
                p.Dispose();
            }

            //draw text
            string sPoint = Items[e.Index].ToString();
            // The label shown is looked up in LocalizedStrings under VerticalAlignment.<member
            // name>, not taken from the enum name directly.
            string sText = LocalizedStrings.GetString(("VerticalAlignment." + sPoint));
            SizeF size = e.Graphics.MeasureString(sText, fontText);
            SolidBrush brush = new SolidBrush(Color.Black);
            // Text is indented 2 pixels and centred vertically: with a 20-pixel row and 13-pixel
            // text, it starts 3.5 pixels below the row top.
            e.Graphics.DrawString(sText, fontText, brush, e.Bounds.Left + 2, 
                e.Bounds.Top + (e.Bounds.Height - size.Height) / 2);
            brush.Dispose();
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerticalAlignmentEditor));
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this, "$this");
            this.SelectedIndexChanged += new System.EventHandler(this.VerticalAlignmentEditor_SelectedIndexChanged);
        }
		#endregion
    }
}
