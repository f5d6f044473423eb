using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap DirectoryTextBox
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "DirectoryTextBox.bmp")]
	public class DirectoryTextBox : UserControl
	{
		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}
			// components is never assigned in this class, so the null check keeps Dispose from
			// failing; base.Dispose still disposes the wrapped Desktop child.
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
			this.Name = "DirectoryTextBox";
			this.Size = new System.Drawing.Size(296, 288);
		}
		#endregion

		/// <summary>
		/// Storage for mControl.
		/// </summary>
		[AccessedThroughProperty("mControl")]
		private Autodesk.Map.IM.Forms.DirectoryTextBox _mControl;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.DirectoryTextBox mControl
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
		public DirectoryTextBox()
			: base()
		{
			mControl = new Autodesk.Map.IM.Forms.DirectoryTextBox();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mControl.Desktop);
			// The wrapper starts at 296 by 288 from InitializeComponent; Fill then keeps the
			// wrapped box at that size and any later one.
			mControl.Desktop.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// The DirectoryTextBox control.
		/// </summary>
		public Autodesk.Map.IM.Forms.DirectoryTextBox Control
		{
			get
			{
				return mControl;
			}
		}

		/// <summary>
		/// Gets/sets the initial directory.
		/// </summary>
		public String InitialDirectory
		{
			get
			{
				// Control returns the same object as mControl, so these members forward to the
				// wrapped box.
				return Control.InitialDirectory;
			}
			set
			{
				Control.InitialDirectory = value;
			}
		}

		/// <summary>
		/// Gets/sets the directory name.
		/// </summary>
		public String DirectoryName
		{
			get
			{
				return Control.DirectoryName;
			}
			set
			{
				Control.DirectoryName = value;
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
				return Control.Text;
			}
			set
			{
				Control.Text = value;
			}
		}
	}
}
