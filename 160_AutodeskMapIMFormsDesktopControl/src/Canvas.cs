using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap Canvas
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "Canvas.bmp")]
	public class Canvas : UserControl
	{
		/// <summary>
		/// Only the constructor assigns this field, so after construction it is never null.
		/// </summary>
		[AccessedThroughProperty("mCanvas")]
		private Autodesk.Map.IM.Forms.Canvas _mCanvas;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.Canvas mCanvas
		{
			get
			{
				return _mCanvas;
			}
			// Synchronized locks on this instance for the setter only; the getter takes no lock.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mCanvas = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Canvas()
			: base()
		{
			mCanvas = new Autodesk.Map.IM.Forms.Canvas();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mCanvas.Desktop);
			// Fill keeps the wrapped canvas at the wrapper's size.
			mCanvas.Desktop.Dock = DockStyle.Fill;
		}

		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}
			// base.Dispose also disposes child controls, which includes the wrapped Desktop added
			// in the constructor; components holds only designer items.
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required by the Windows Form Designer
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[DebuggerStepThrough]
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The Canvas control.
		/// </summary>
		public Autodesk.Map.IM.Forms.Canvas Control
		{
			get
			{
				return mCanvas;
			}
		}

		/// <summary>
		/// Drawing Graphics object for the control.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return mCanvas.Graphics;
			}
		}

		/// <summary>
		/// Drawing Functions for the control.
		/// </summary>
		public CanvasDraw Draw
		{
			get
			{
				return mCanvas.Draw;
			}
		}

		/// <summary>
		/// Clears the background using the canvas backcolor.
		/// </summary>
		public void Clear()
		{
			mCanvas.Clear();
		}

		/// <summary>
		/// Clears the background using the param color value.
		/// </summary>
		/// <param name="backgroundcolor">The background color to clear with.</param>
		public void Clear(Color backgroundcolor)
		{
			mCanvas.Clear(backgroundcolor);
		}

		/// <summary>
		/// Refresh the control.
		/// </summary>
		public override void Refresh()
		{
			// Control here is this class's own property, so the wrapped canvas refreshes first and
			// then the wrapper itself.
			Control.Refresh();
			base.Refresh();
		}
	}
}
