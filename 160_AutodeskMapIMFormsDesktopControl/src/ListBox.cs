using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
namespace Autodesk.Map.IM.Forms.Desktop.Controls
{
	/// <summary>
	/// Desktop control to wrap ListBox
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "ListBox.bmp")]
	public class ListBox : UserControl
	{
		[AccessedThroughProperty("mListBox")]
		private Autodesk.Map.IM.Forms.ListBox _mListBox;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.ListBox mListBox
		{
			get
			{
				return _mListBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Fresh delegates still remove the earlier ones, because delegates compare by
				// target and method.
				EventHandler clickHandler = new EventHandler(mListBox_Click);
				EventHandler doubleClickHandler = new EventHandler(mListBox_DoubleClick);
				ListEventHandler selectionHandler = new ListEventHandler(mListBox_SelectionChanged);
				// Old handlers come off before the field changes, so a replaced list stops raising
				// into this wrapper.
				Autodesk.Map.IM.Forms.ListBox listBox = _mListBox;
				if (listBox != null)
				{
					listBox.Click -= clickHandler;
					listBox.DoubleClick -= doubleClickHandler;
					listBox.SelectionChanged -= selectionHandler;
				}
				_mListBox = value;
				listBox = _mListBox;
				if (listBox != null)
				{
					listBox.Click += clickHandler;
					listBox.DoubleClick += doubleClickHandler;
					listBox.SelectionChanged += selectionHandler;
				}
			}					
		}
		/// <summary>
		/// Occurs when the selection changes.
		/// </summary>
		public event ListEventHandler SelectionChanged;
		/// <summary>
		/// Occurs when the control is clicked.
		/// </summary>
		public event EventHandler Click;
		/// <summary>
		/// Occurs when the control is double-clicked.
		/// </summary>
		public event EventHandler DoubleClick;
		/// <summary>
		/// Constructor.
		/// </summary>
		public ListBox()
			: base()
		{
			// Assigning through the property, not the field, is what attaches the three handlers.
			mListBox = new Autodesk.Map.IM.Forms.ListBox();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mListBox.Desktop);
			mListBox.Desktop.Dock = DockStyle.Fill;
			mListBox.AllowClickEvent=true;
			mListBox.AllowDoubleClickEvent=true;
			// Set after docking; the setter has already attached all three handlers by this point.
			mListBox.AllowSelectionChangedEvent=true;
		}

		//Overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The ListBox control.
		/// </summary>
		public Autodesk.Map.IM.Forms.ListBox Control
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
		public ListBoxItems Items
		{
			get
			{
				return mListBox.Items;
			}
		}

		/// <summary>
		/// Click and DoubleClick declared here hide the inherited events; code holding the wrapper
		/// as a Control subscribes to the inherited ones, which these forwarded clicks never raise.
		/// </summary>
		private void mListBox_Click(object sender, EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		private void mListBox_DoubleClick(object sender, EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(this, e);
		}

		/// <summary>
		/// Sender becomes this wrapper; the list event args pass through unchanged.
		/// </summary>
		private void mListBox_SelectionChanged(object sender, ListEventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

	}
}
