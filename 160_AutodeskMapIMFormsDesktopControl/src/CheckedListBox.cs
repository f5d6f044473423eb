using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap CheckedListBox
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "CheckedListBox.bmp")]
	public class CheckedListBox : UserControl
	{
		/// <summary>
		/// Set only in the constructor and never reset to null afterwards.
		/// </summary>
		[AccessedThroughProperty("mListBox")]
		private Autodesk.Map.IM.Forms.CheckedListBox _mListBox;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.CheckedListBox mListBox
		{
			get
			{
				return _mListBox;
			}
			// Locks on this instance for writes only; reads take no lock.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mListBox = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public CheckedListBox()
			: base()
		{
			mListBox = new Autodesk.Map.IM.Forms.CheckedListBox();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mListBox.Desktop);
			// Fill keeps the wrapped list sized to the wrapper.
			mListBox.Desktop.Dock = DockStyle.Fill;
		}

		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}
			// Disposing the wrapper disposes its child controls, including the wrapped Desktop.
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The CheckedListBox control.
		/// </summary>
		public Autodesk.Map.IM.Forms.CheckedListBox Control
		{
			get
			{
				return mListBox;
			}
		}

		/// <summary>
		/// Items collection.
		/// </summary>
		[Browsable(false)]
		public CheckedListBoxItems Items
		{
			// Hidden from the property grid; the wrapper keeps no items of its own.
			get
			{
				return mListBox.Items;
			}
		}
	}
}
