using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap Matrix
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "Matrix.bmp")]
	public class Matrix : UserControl
	{
		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			// base.Dispose also disposes child controls, which includes the wrapped Desktop.
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}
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
		[DebuggerStepThrough()]
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Storage for mControl.
		/// </summary>
		[AccessedThroughProperty("mControl")]
		private Autodesk.Map.IM.Forms.Matrix _mControl;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.Matrix mControl
		{
			get
			{
				return _mControl;
			}
			// Locks on this instance for writes only; the constructor is the only writer.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mControl = value;
			}
		}

		/// <summary>
		/// Control Constructor.
		/// </summary>
		public Matrix()
			: base()
		{
			mControl = new Autodesk.Map.IM.Forms.Matrix();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mControl.Desktop);
			// Fill makes the wrapped matrix follow the wrapper's size.
			mControl.Desktop.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// The Matrix control.
		/// </summary>
		public Autodesk.Map.IM.Forms.Matrix Control
		{
			// Matrix has no pass-through members, so callers reach its features through this
			// property.
			get
			{
				return mControl;
			}
		}
	}
}
