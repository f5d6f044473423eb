using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Autodesk.Gis.Forms
{
	/// <summary>
	/// Summary description for ThreeDToolStripButton.
	/// </summary>
	public class ThreeDToolStripButton : ToolStripButton
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ThreeDToolStripButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		//*********************************************************************
		protected override void OnPaint( PaintEventArgs e )
		//*********************************************************************
		{
			// Only unchecked buttons get a raised push-button background; checked ones keep the
			// standard ToolStrip drawing.
			if( !Checked )
			{
				// Drawn over the clip rectangle, so a partial repaint draws a button shape the
				// size of the invalidated area only.
				ButtonRenderer.DrawButton( e.Graphics, e.ClipRectangle, Selected, PushButtonState.Normal );
			}

			// Called last so the image and text are painted on top of the raised background.
			base.OnPaint( e );
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( System.Byte )( 0 ) ) );
		}
		#endregion
	}
}
