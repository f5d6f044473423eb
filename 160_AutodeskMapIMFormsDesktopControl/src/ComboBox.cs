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
	/// Desktop control to wrap ComboBox
	/// </summary>
	[ToolboxBitmapAttribute(typeof(ComboBox), "ComboBox.bmp")]
	public class ComboBox : UserControl
	{
		[AccessedThroughProperty("mComboBox")]
		private Autodesk.Map.IM.Forms.ComboBox _mComboBox;

		/// <summary>
		/// Internal Binding.
		/// </summary>
		private Autodesk.Map.IM.Forms.ComboBox mComboBox
		{
			get
			{
				return _mComboBox;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// A fresh delegate still removes the one added earlier, because delegates compare
				// by target and method.
				ComboBoxEventHandler selectionHandler = new ComboBoxEventHandler(mComboBox_SelectionChanged);
				// Detach from the old combo before replacing it, so a replaced combo stops raising
				// into this wrapper.
				Autodesk.Map.IM.Forms.ComboBox comboBox = _mComboBox;
				if (comboBox != null)
				{
					comboBox.SelectionChanged -= selectionHandler;
				}
				_mComboBox = value;
				comboBox = _mComboBox;
				// A null value leaves no handler attached.
				if (comboBox != null)
				{
					comboBox.SelectionChanged += selectionHandler;
				}
			}					
		}

		/// <summary>
		/// Occurs when the selection changes.
		/// </summary>
		public event ComboBoxEventHandler SelectionChanged;

		/// <summary>
		/// Occurs when it is time to draw or refresh an item.
		/// </summary>
		public event ComboBoxEventHandler DrawItem;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ComboBox()
			: base()
		{
			// Assigning through the property, not the field, is what attaches the SelectionChanged
			// handler.
			mComboBox = new Autodesk.Map.IM.Forms.ComboBox();

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Control Initialization Goes Here.
			this.Controls.Add(mComboBox.Desktop);
			mComboBox.Desktop.Dock = DockStyle.Fill;
			// Set after docking; the setter has already attached the handler by this point.
			mComboBox.AllowSelectionChangedEvent = true;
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
		/// The ComboBox control.
		/// </summary>
		public Autodesk.Map.IM.Forms.ComboBox Control
		{
			get
			{
				return mComboBox;
			}
		}

		/// <summary>
		/// Items collection.
		/// </summary>
		[Browsable(false)]
		public ComboBoxItems Items
		{
			get
			{
				return mComboBox.Items;
			}
		}

		/// <summary>
		/// Gets/sets whether the control supports themes.
		/// </summary>
		public bool ThemeSupportable
		{
			get
			{
				return mComboBox.ThemeSupportable;
			}
			set
			{
				mComboBox.ThemeSupportable = value;
			}
		}

		/// <summary>
		/// Re-raises with this wrapper as sender; the event args pass through unchanged.
		/// </summary>
		private void mComboBox_SelectionChanged(object sender, ComboBoxEventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}
	}
}
