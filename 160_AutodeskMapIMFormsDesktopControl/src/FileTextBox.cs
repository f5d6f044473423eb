using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap FileTextBox
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "FileTextBox.bmp")]
	public class FileTextBox : UserControl
	{
		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}
			// components is never assigned here, so the null check keeps Dispose from failing;
			// base.Dispose still disposes the wrapped Desktop child.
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
			this.Name = "FileTextBox";
			this.Size = new System.Drawing.Size(296, 184);
		}
		#endregion

		/// <summary>
		/// Storage for mControl.
		/// </summary>
		[AccessedThroughProperty("mControl")]
		private Autodesk.Map.IM.Forms.FileTextBox _mControl;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.FileTextBox mControl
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
		public FileTextBox()
			: base()
		{
			mControl = new Autodesk.Map.IM.Forms.FileTextBox();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mControl.Desktop);
			// The wrapper starts at 296 by 184 from InitializeComponent; Fill then keeps the
			// wrapped box at the wrapper's size.
			mControl.Desktop.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// The FileTextBox control.
		/// </summary>
		public Autodesk.Map.IM.Forms.FileTextBox Control
		{
			get
			{
				return mControl;
			}
		}

		/// <summary>
		/// Gets/sets the Text property of the control.
		/// </summary>
		public override String Text
		{
			get
			{
				// The wrapper's base Text is bypassed; reads and writes go only to the wrapped
				// box.
				return mControl.Text;
			}
			set
			{
				mControl.Text = value;
			}
		}

		/// <summary>
		/// Gets/sets the initial directory for the control.
		/// </summary>
		public String InitialDirectory
		{
			get
			{
				return mControl.InitialDirectory;
			}
			set
			{
				mControl.InitialDirectory = value;
			}
		}

		/// <summary>
		/// Gets/sets the file name.
		/// </summary>
		public String Filename
		{
			get
			{
				return mControl.Filename;
			}
			set
			{
				mControl.Filename = value;
			}
		}

		/// <summary>
		/// Gets/sets the filter string.
		/// </summary>
		public String Filter
		{
			get
			{
				return mControl.Filter;
			}
			set
			{
				// Passed on as given; the wrapper does not parse or check the filter string.
				mControl.Filter = value;
			}
		}

		/// <summary>
		/// Gets/sets the filter index.
		/// </summary>
		public Int32 FilterIndex
		{
			get
			{
				return mControl.FilterIndex;
			}
			set
			{
				// Passed on without a range check; any validation is left to the wrapped control.
				mControl.FilterIndex = value;
			}
		}

		/// <summary>
		/// Gets/sets the mode.
		/// </summary>
		public Autodesk.Map.IM.Forms.FileTextBox.FileTextBoxMode Mode
		{
			get
			{
				return mControl.Mode;
			}
			set
			{
				mControl.Mode = value;
			}
		}
	}
}
