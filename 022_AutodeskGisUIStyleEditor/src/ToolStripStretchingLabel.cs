using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Label that widens to fill the toolstrip up to the first visible item after it, by item
    /// position in its parent.
    /// </summary>
    public class ToolStripStretchingLabel : ToolStripLabel 	
    {
		private System.ComponentModel.Container components = null;

		public ToolStripStretchingLabel()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Overrides ToolStripItem.GetPreferredSize to give an item that gets
		/// larger with the toolstrip.
		/// </summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
		{
			Size s = base.GetPreferredSize(constrainingSize);
			if (Parent != null)
			{
				// Layout depends on the parent holding exactly 7 or 5 items; any other count
				// leaves the base preferred size.
				if (Parent.Items.Count == 7) //except for triple radio button
				{
					// Item 3 hidden means the next visible item is item 5, so the width runs to
					// that one instead.
					if (Parent.Items[3].Visible)
					{
						// Width equals the gap up to that item's left edge less this label's
						// horizontal margin, e.g. left 180 with margin 6 gives 174.
						s.Width = Parent.Items[3].Bounds.Left - Margin.Horizontal; // for double radio button
					}
					else
					{
						s.Width = Parent.Items[5].Bounds.Left - Margin.Horizontal; // for single radio button
					}
				}
				else if (Parent.Items.Count == 5) //for triple radio button
				{
					if (Parent.Items[1].Visible)
					{
						s.Width = Parent.Items[1].Bounds.Left - Margin.Horizontal; // for double radio button
					}
					else
					{
						s.Width = Parent.Items[3].Bounds.Left - Margin.Horizontal; // for single radio button
					}
				}
			}
			return s;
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
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		}
		#endregion
    }
}
