/*
 * A design surface for a dialog's controls: each control model from the dialog gets a placeholder
 * TextBox and a LinkLabel on one scrollable panel. Five hashtables link names, models, labels and
 * placeholders in both directions, and handlers use them to drag, snap, resize, multi-select, hide
 * and delete placeholders. Every move writes model coordinates, which are placeholder coordinates
 * minus the panel's scroll offset. The tab strip mirrors the dialog's tab pages, with tab index 0
 * as a page shared by all. The one panel is moved into whichever tab is selected, and visibility
 * is filtered by each model's TabId. Init must run before any handler, because it supplies the
 * Designer and Dialog that nearly every method reads. The nested validator classes check tab page
 * and control names typed into input boxes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using System.Linq;

namespace Autodesk.Map.IM.Forms.Designer
{
    using Panel = System.Windows.Forms.Panel;
    using TextBox = System.Windows.Forms.TextBox;
    using Label = System.Windows.Forms.Label;
    using TabControl = System.Windows.Forms.TabControl;
    using Control = System.Windows.Forms.Control;
    using TabPage = System.Windows.Forms.TabPage;
    using PictureBox = System.Windows.Forms.PictureBox;
    using Interaction = Microsoft.VisualBasic.Interaction;
	/// <summary>
	/// Handlers share ActualProp and ActualCtrl, the focused model and its placeholder, and
	/// ListPropControlSelected, the multi-selection keyed by model with the placeholder as value. A
	/// placeholder's LightGreen back colour marks it as selected.
	/// </summary>
	internal class Layout : UserControl
	{
		/// <summary>
		/// The menu items are assigned through their property setters, which subscribe their Click
		/// handlers. They must exist before Init adds them to the tab context menu.
		/// </summary>
		public Layout()
		{
			ListPropSorted = new SortedList();
			ListProp = new Hashtable();
			ListPropLabel = new Hashtable();
			ListPropControl = new Hashtable();
			ListLabelProp = new Hashtable();
			ListControlProp = new Hashtable();
			ListPropControlSelected = new Hashtable();
			// mContextMenu is shown on a right click in the panel. The empty menu is given to
			// every placeholder so that right-clicking a placeholder opens no text box edit menu.
			mContextMenu = new ContextMenuStrip();
			mEmptyContextMenu = new ContextMenuStrip();
			mnuTabPageAdd = new ToolStripMenuItem();
			mnuTabPageSwap = new ToolStripMenuItem();
			mnuTabPageRemove = new ToolStripMenuItem();
			mnuTabPageRename = new ToolStripMenuItem();
			mnuTabPageGroupSuspend = new ToolStripMenuItem();
			mFocusMouseFlag = false;

			//Der Aufruf ist für den Designer erforderlich.
			InitializeComponent();
		}
		/// <summary>
		/// When disposing, designer components are released first, then DisposeAll releases the
		/// menus and the placeholders created at run time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
				DisposeAll();
			}
			base.Dispose(disposing);
		}

		// Erforderlich für den Windows Form-Designer
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Backing fields for the designer controls; the matching properties below rewire event
		/// handlers whenever a field is replaced.
		/// </summary>
		private Panel _ctl_Panel;
		private PictureBox _PictureDown;
		private Panel _ctl_MarkerBottom;
		private Panel _ctl_MarkerRight;
		private TabControl _MainTab;
		private TabPage _TabPageAll;
		private TextBox _LabelEditor;
		private Label _LabelMax;
		private ToolStripMenuItem _mnuTabPageAdd;
		private ToolStripMenuItem _mnuTabPageSwap;
		private ToolStripMenuItem _mnuTabPageRemove;
		private ToolStripMenuItem _mnuTabPageRename;
		private ToolStripMenuItem _mnuTabPageGroupSuspend;

		// HINWEIS: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
		// Das Bearbeiten ist mit dem Windows Form-Designer möglich.
		// Das Bearbeiten mit dem Code-Editor ist nicht möglich.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Layout));
			ctl_Panel = new Panel();
			LabelMax = new Label();
			ctl_MarkerBottom = new Panel();
			ctl_MarkerRight = new Panel();
			LabelEditor = new TextBox();
			PictureDown = new PictureBox();
			MainTab = new TabControl();
			TabPageAll = new TabPage();
			ctl_Panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)PictureDown).BeginInit();
			MainTab.SuspendLayout();
			TabPageAll.SuspendLayout();
			SuspendLayout();
			// 
			// ctl_Panel
			// 
			ctl_Panel.AllowDrop = true;
			resources.ApplyResources(ctl_Panel, "ctl_Panel");
			ctl_Panel.Controls.Add(LabelMax);
			ctl_Panel.Controls.Add(ctl_MarkerBottom);
			ctl_Panel.Controls.Add(ctl_MarkerRight);
			ctl_Panel.Controls.Add(LabelEditor);
			ctl_Panel.Controls.Add(PictureDown);
			ctl_Panel.Name = "ctl_Panel";
			// 
			// LabelMax
			// 
			resources.ApplyResources(LabelMax, "LabelMax");
			LabelMax.Name = "LabelMax";
			// 
			// ctl_MarkerBottom
			// 
			ctl_MarkerBottom.BackColor = Color.Black;
			ctl_MarkerBottom.Cursor = Cursors.SizeNS;
			resources.ApplyResources(ctl_MarkerBottom, "ctl_MarkerBottom");
			ctl_MarkerBottom.Name = "ctl_MarkerBottom";
			// 
			// ctl_MarkerRight
			// 
			ctl_MarkerRight.BackColor = Color.Black;
			ctl_MarkerRight.Cursor = Cursors.SizeWE;
			resources.ApplyResources(ctl_MarkerRight, "ctl_MarkerRight");
			ctl_MarkerRight.Name = "ctl_MarkerRight";
			// 
			// LabelEditor
			// 
			LabelEditor.AcceptsReturn = true;
			LabelEditor.BackColor = Color.Gainsboro;
			LabelEditor.BorderStyle = BorderStyle.None;
			resources.ApplyResources(LabelEditor, "LabelEditor");
			LabelEditor.Name = "LabelEditor";
			// 
			// PictureDown
			// 
			resources.ApplyResources(PictureDown, "PictureDown");
			PictureDown.Name = "PictureDown";
			PictureDown.TabStop = false;
			// 
			// MainTab
			// 
			MainTab.Controls.Add(TabPageAll);
			resources.ApplyResources(MainTab, "MainTab");
			MainTab.Name = "MainTab";
			MainTab.SelectedIndex = 0;
			// 
			// TabPageAll
			// 
			TabPageAll.Controls.Add(ctl_Panel);
			resources.ApplyResources(TabPageAll, "TabPageAll");
			TabPageAll.Name = "TabPageAll";
			// 
			// Layout
			// 
			Controls.Add(MainTab);
			Name = "Layout";
			resources.ApplyResources(this, "$this");
			ctl_Panel.ResumeLayout(false);
			ctl_Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)PictureDown).EndInit();
			MainTab.ResumeLayout(false);
			TabPageAll.ResumeLayout(false);
			ResumeLayout(false);

		}
		/// <summary>
		/// Both are set only by Init; until it runs, handlers that reach Designer or Dialog fail.
		/// </summary>
		private Dialog Dialog;
		private Designer Designer;
		/// <summary>
		/// Rebuilt by RefreshSortedList with zero-padded "Top-Left-Name" keys, so the list's string
		/// order is top-to-bottom, then left-to-right.
		/// </summary>
		private SortedList ListPropSorted;
		/// <summary>
		/// Name to model. ListPropLabel and ListPropControl map a model to its label and
		/// placeholder, and ListLabelProp and ListControlProp map back. InitControl fills all five,
		/// and RemoveControl empties all five for one model.
		/// </summary>
		public Hashtable ListProp;
		public Hashtable ListPropLabel;
		public Hashtable ListPropControl;
		public Hashtable ListLabelProp;
		public Hashtable ListControlProp;
		/// <summary>
		/// The model last clicked, activated or made visible; MakeUnVisible and HideAllControls
		/// reset it to null.
		/// </summary>
		public Autodesk.Map.IM.Forms.DialogControls.Control ActualProp;
		public Control ActualCtrl;
		/// <summary>
		/// Model to placeholder for the current multi-selection; RefreshControlList and DeMarkAll
		/// clear it.
		/// </summary>
		public Hashtable ListPropControlSelected;
		/// <summary>
		/// True from a left mouse-down on a placeholder until its mouse-up; Control_MouseMove drags
		/// only while it is set.
		/// </summary>
		private bool mLayoutMouseDown;
		/// <summary>
		/// Cursor offset inside the placeholder at mouse-down, so the grab point stays under the
		/// cursor while dragging.
		/// </summary>
		private int mLayoutMouseDownY;
		private int mLayoutMouseDownX;
		private int mOldFTop;
		private int mOldFLeft;
		/// <summary>
		/// Set while the right or bottom resize marker is held; the marker MouseMove handlers
		/// resize only while their flag is true.
		/// </summary>
		private bool mMarkerRightDown;
		private bool mMarkerBottomDown;

		private ContextMenuStrip mContextMenu;
		private ContextMenuStrip mEmptyContextMenu;

		/// <summary>
		/// Gives callers the tab page menu that Init fills.
		/// </summary>
		public ContextMenuStrip TabMenu
		{
			get
			{
				return mContextMenu;
			}
		}
		/// <summary>
		/// Each control property setter unsubscribes the handlers from the old instance before
		/// subscribing them on the new one, so the assignments in InitializeComponent attach paint,
		/// click, drag-drop and mouse-up handling to the panel without doubling them.
		/// </summary>
		internal virtual Panel ctl_Panel
		{
			get { return _ctl_Panel; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				PaintEventHandler _ctl_Panel_Paint;
				_ctl_Panel_Paint = ctl_Panel_Paint;
				EventHandler _ctl_Panel_Click;
				_ctl_Panel_Click = ctl_Panel_Click;
				DragEventHandler _ctl_Panel_DragDrop;
				_ctl_Panel_DragDrop = ctl_Panel_DragDrop;
				DragEventHandler _ctl_Panel_DragEnter;
				_ctl_Panel_DragEnter = ctl_Panel_DragEnter;
				MouseEventHandler _ctl_Panel_MouseUp;
				_ctl_Panel_MouseUp = ctl_Panel_MouseUp;
				if (_ctl_Panel != null) {
					_ctl_Panel.Paint -= _ctl_Panel_Paint;
					_ctl_Panel.Click -= _ctl_Panel_Click;
					_ctl_Panel.DragDrop -= _ctl_Panel_DragDrop;
					_ctl_Panel.DragEnter -= _ctl_Panel_DragEnter;
					_ctl_Panel.MouseUp -= _ctl_Panel_MouseUp;
				}
				_ctl_Panel = value;
				if (_ctl_Panel != null) {
					_ctl_Panel.Paint += _ctl_Panel_Paint;
					_ctl_Panel.Click += _ctl_Panel_Click;
					_ctl_Panel.DragDrop += _ctl_Panel_DragDrop;
					_ctl_Panel.DragEnter += _ctl_Panel_DragEnter;
					_ctl_Panel.MouseUp += _ctl_Panel_MouseUp;
				}
			}
		}

		internal virtual PictureBox PictureDown
		{
			get { return _PictureDown; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_PictureDown = value;
			}
		}

		internal virtual Panel ctl_MarkerBottom
		{
			get { return _ctl_MarkerBottom; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Same rewiring pattern: the bottom marker's mouse handlers drive height resizing.
				MouseEventHandler _ctl_MarkerBottom_MouseMove;
				_ctl_MarkerBottom_MouseMove = ctl_MarkerBottom_MouseMove;
				MouseEventHandler _ctl_MarkerBottom_MouseDown;
				_ctl_MarkerBottom_MouseDown = ctl_MarkerBottom_MouseDown;
				MouseEventHandler _ctl_MarkerBottom_MouseUp;
				_ctl_MarkerBottom_MouseUp = ctl_MarkerBottom_MouseUp;
				if (_ctl_MarkerBottom != null) {
					_ctl_MarkerBottom.MouseMove -= _ctl_MarkerBottom_MouseMove;
					_ctl_MarkerBottom.MouseDown -= _ctl_MarkerBottom_MouseDown;
					_ctl_MarkerBottom.MouseUp -= _ctl_MarkerBottom_MouseUp;
				}
				_ctl_MarkerBottom = value;
				if (_ctl_MarkerBottom != null) {
					_ctl_MarkerBottom.MouseMove += _ctl_MarkerBottom_MouseMove;
					_ctl_MarkerBottom.MouseDown += _ctl_MarkerBottom_MouseDown;
					_ctl_MarkerBottom.MouseUp += _ctl_MarkerBottom_MouseUp;
				}
			}
		}

		internal virtual Panel ctl_MarkerRight
		{
			get { return _ctl_MarkerRight; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The right marker's mouse handlers drive width resizing.
				MouseEventHandler _ctl_MarkerRight_MouseMove;
				_ctl_MarkerRight_MouseMove = ctl_MarkerRight_MouseMove;
				MouseEventHandler _ctl_MarkerRight_MouseDown;
				_ctl_MarkerRight_MouseDown = ctl_MarkerRight_MouseDown;
				MouseEventHandler _ctl_MarkerRight_MouseUp;
				_ctl_MarkerRight_MouseUp = ctl_MarkerRight_MouseUp;
				if (_ctl_MarkerRight != null) {
					_ctl_MarkerRight.MouseMove -= _ctl_MarkerRight_MouseMove;
					_ctl_MarkerRight.MouseDown -= _ctl_MarkerRight_MouseDown;
					_ctl_MarkerRight.MouseUp -= _ctl_MarkerRight_MouseUp;
				}
				_ctl_MarkerRight = value;
				if (_ctl_MarkerRight != null) {
					_ctl_MarkerRight.MouseMove += _ctl_MarkerRight_MouseMove;
					_ctl_MarkerRight.MouseDown += _ctl_MarkerRight_MouseDown;
					_ctl_MarkerRight.MouseUp += _ctl_MarkerRight_MouseUp;
				}
			}
		}

		internal virtual TabControl MainTab
		{
			get { return _MainTab; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Rewiring SelectedIndexChanged is what moves the shared panel into each newly
				// selected tab.
				EventHandler __MainTab_SelectedIndexChanged;
				__MainTab_SelectedIndexChanged = MainTab_SelectedIndexChanged;
				if (_MainTab != null) {
					_MainTab.SelectedIndexChanged -= __MainTab_SelectedIndexChanged;
				}
				_MainTab = value;
				if (_MainTab != null) {
					_MainTab.SelectedIndexChanged += __MainTab_SelectedIndexChanged;
				}
			}
		}

		internal virtual TabPage TabPageAll
		{
			get { return _TabPageAll; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_TabPageAll = value;
			}
		}

		internal virtual TextBox LabelEditor
		{
			get { return _LabelEditor; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The inline caption editor commits on key up and on Enter, and hides when it
				// loses focus.
				EventHandler _LabelEditor_TextChanged;
				_LabelEditor_TextChanged = LabelEditor_TextChanged;
				KeyEventHandler _LabelEditor_KeyUp;
				_LabelEditor_KeyUp = LabelEditor_KeyUp;
				EventHandler _LabelEditor_LostFocus;
				_LabelEditor_LostFocus = LabelEditor_LostFocus;
				KeyEventHandler _LabelEditor_KeyDown;
				_LabelEditor_KeyDown = LabelEditor_KeyDown;
				if (_LabelEditor != null) {
					_LabelEditor.TextChanged -= _LabelEditor_TextChanged;
					_LabelEditor.KeyUp -= _LabelEditor_KeyUp;
					_LabelEditor.LostFocus -= _LabelEditor_LostFocus;
					_LabelEditor.KeyDown -= _LabelEditor_KeyDown;
				}
				_LabelEditor = value;
				if (_LabelEditor != null) {
					_LabelEditor.TextChanged += _LabelEditor_TextChanged;
					_LabelEditor.KeyUp += _LabelEditor_KeyUp;
					_LabelEditor.LostFocus += _LabelEditor_LostFocus;
					_LabelEditor.KeyDown += _LabelEditor_KeyDown;
				}
			}
		}

		internal virtual Label LabelMax
		{
			get { return _LabelMax; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_LabelMax = value;
			}
		}

		private ToolStripMenuItem mnuTabPageAdd
		{
			get { return _mnuTabPageAdd; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler _mnuTabPageAdd_Click;
				_mnuTabPageAdd_Click = mnuTabPageAdd_Click;
				if (_mnuTabPageAdd != null) {
					_mnuTabPageAdd.Click -= _mnuTabPageAdd_Click;
				}
				_mnuTabPageAdd = value;
				if (_mnuTabPageAdd != null) {
					_mnuTabPageAdd.Click += _mnuTabPageAdd_Click;
				}
			}
		}

		private ToolStripMenuItem mnuTabPageSwap
		{
			get { return _mnuTabPageSwap; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler _mnuTabPageSwap_Click;
				_mnuTabPageSwap_Click = mnuTabPageSwap_Click;
				if (_mnuTabPageSwap != null) {
					_mnuTabPageSwap.Click -= _mnuTabPageSwap_Click;
				}
				_mnuTabPageSwap = value;
				if (_mnuTabPageSwap != null) {
					_mnuTabPageSwap.Click += _mnuTabPageSwap_Click;
				}
			}
		}

		private ToolStripMenuItem mnuTabPageRemove
		{
			get { return _mnuTabPageRemove; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler _mnuTabPageRemove_Click;
				_mnuTabPageRemove_Click = mnuTabPageRemove_Click;
				if (_mnuTabPageRemove != null) {
					_mnuTabPageRemove.Click -= _mnuTabPageRemove_Click;
				}
				_mnuTabPageRemove = value;
				if (_mnuTabPageRemove != null) {
					_mnuTabPageRemove.Click += _mnuTabPageRemove_Click;
				}
			}
		}

		private ToolStripMenuItem mnuTabPageRename
		{
			get { return _mnuTabPageRename; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler _mnuTabPageRename_Click;
				_mnuTabPageRename_Click = mnuTabPageRename_Click;
				if (_mnuTabPageRename != null) {
					_mnuTabPageRename.Click -= _mnuTabPageRename_Click;
				}
				_mnuTabPageRename = value;
				if (_mnuTabPageRename != null) {
					_mnuTabPageRename.Click += _mnuTabPageRename_Click;
				}
			}
		}

		private ToolStripMenuItem mnuTabPageGroupSuspend
		{
			get { return _mnuTabPageGroupSuspend; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler _mnuTabPageGroupSuspend_Click;
				_mnuTabPageGroupSuspend_Click = mnuTabPageGroupSuspend_Click;
				if (_mnuTabPageGroupSuspend != null) {
					_mnuTabPageGroupSuspend.Click -= _mnuTabPageGroupSuspend_Click;
				}
				_mnuTabPageGroupSuspend = value;
				if (_mnuTabPageGroupSuspend != null) {
					_mnuTabPageGroupSuspend.Click += _mnuTabPageGroupSuspend_Click;
				}
			}
		}

		/// <summary>
		/// Set at placeholder mouse-down, and cleared on the first drag move or on mouse-up. It
		/// lets Control_MouseMove correct for a scroll jump caused by the placeholder gaining
		/// focus.
		/// </summary>
		private bool mFocusMouseFlag;
		/// <summary>
		/// Panel scroll position recorded at the last paint, compared against the current one on
		/// the first drag move.
		/// </summary>
		private int mFocusX;
		private int mFocusY;


		/// <summary>
		/// Rubber-band selector attached to the panel in Init; its ControlsSelected event delivers
		/// the dragged rectangle.
		/// </summary>
		private SelectionWin _SelWindow;
		private SelectionWin SelWindow
		{
			get { return _SelWindow; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				SelectionWin.ControlsSelectedEventHandler _SelWindow_ControlsSelected;
				_SelWindow_ControlsSelected = SelWindow_ControlsSelected;
				if (_SelWindow != null) {
					_SelWindow.ControlsSelected -= _SelWindow_ControlsSelected;
				}
				_SelWindow = value;
				if (_SelWindow != null) {
					_SelWindow.ControlsSelected += _SelWindow_ControlsSelected;
				}
			}
		}

		/// <summary>
		/// Releases the menus and items built in the constructor, then the children of the panel
		/// and of this control.
		/// </summary>
		private void DisposeAll()
		{
			mContextMenu.Dispose();
			mEmptyContextMenu.Dispose();
			mnuTabPageAdd.Dispose();
			mnuTabPageSwap.Dispose();
			mnuTabPageRemove.Dispose();
			mnuTabPageRename.Dispose();
			mnuTabPageGroupSuspend.Dispose();

			//disposing child controls
			Tools.DisposeChildControls(ctl_Panel);
			Tools.DisposeChildControls(this);
		}

		/// <summary>
		/// The order matters: Designer and Dialog are stored before InitControls builds the
		/// placeholders. RefreshControlList then fills the toolbox lists, FillRegister builds the
		/// tabs, and RefreshVisibility filters by tab. Menu captions come from resources, and the
		/// items are added to the tab menu here.
		/// </summary>
		public void Init(Designer designerValue)
		{
			SelWindow = new SelectionWin(ctl_Panel);
			PictureDown.Image = IconAsImage.Down;
			this.Designer = designerValue;
			this.Dialog = designerValue.Dialog;
			Show();

			InitControls();
			RefreshControlList();

			FillRegister();
			RefreshVisibility();

			mnuTabPageAdd.Text = Forms.Designer.My.Resources.Resources.TabAdd;
			mnuTabPageRemove.Text =Forms.Designer.My.Resources.Resources.TabRemove;
			mnuTabPageRename.Text =Forms.Designer.My.Resources.Resources.TabRename;
			mnuTabPageSwap.Text =Forms.Designer.My.Resources.Resources.TabSwap;
			mnuTabPageGroupSuspend.Text =Forms.Designer.My.Resources.Resources.GroupSuspend;

			mContextMenu.Items.Add(mnuTabPageAdd);
			mContextMenu.Items.Add(mnuTabPageRemove);
			mContextMenu.Items.Add(mnuTabPageRename);
			mContextMenu.Items.Add(mnuTabPageSwap);
			mContextMenu.Items.Add(mnuTabPageGroupSuspend);
		}
		/// <summary>
		/// The panel is hidden while placeholders are added and shown afterwards. The markers are
		/// brought to the front so that new placeholders do not cover them.
		/// </summary>
		private void InitControls()
		{
			ListProp.Clear();
			ListPropLabel.Clear();
			ListPropControl.Clear();

			ctl_Panel.Visible = false;

			int ii = 0;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in Dialog.Controls) {
				ii++;
				InitControl(prop);
				// Only the first model in Dialog.Controls is activated, so a loaded dialog starts
				// with a selection; an empty dialog starts with none.
				if (ii == 1) {
					ActivateControl(prop.Name);
				}
			}
			ctl_Panel.Visible = true;
			ctl_MarkerRight.BringToFront();
			ctl_MarkerBottom.BringToFront();
		}
		/// <summary>
		/// Creates and registers the placeholder and label for one model. A model whose Name is
		/// already in ListProp makes Hashtable.Add throw ArgumentException before anything is added
		/// to the panel.
		/// </summary>
		private void InitControl(Autodesk.Map.IM.Forms.DialogControls.Control prop)
		{
			LinkLabel MyLabel = new LinkLabel();
			TextBox MyControl = new TextBox();

			MyLabel.TextAlign = ContentAlignment.TopRight;
			MyLabel.LinkColor = Color.Black;
			MyLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			// An empty link area with NeverUnderline makes the LinkLabel look like plain text
			// while still raising Click.
			MyLabel.LinkArea = new LinkArea(0, 0);
			MyLabel.AutoSize = true;
			MyLabel.Visible = prop.BaseVisibility;
			MyControl.Visible = prop.BaseVisibility;
			ListProp.Add(prop.Name, prop);
			ListPropLabel.Add(prop, MyLabel);
			ListPropControl.Add(prop, MyControl);
			ListLabelProp.Add(MyLabel, prop);
			ListControlProp.Add(MyControl, prop);
			ctl_Panel.Controls.Add(MyControl);
			ctl_Panel.Controls.Add(MyLabel);
			MyControl.BringToFront();
			MyLabel.BringToFront();
			MyControl.Multiline = true;
			MyControl.BorderStyle = BorderStyle.Fixed3D;
			MyControl.BackColor = Color.White;
			// Models hold unscrolled coordinates, and AutoScrollPosition is zero or negative, so
			// adding it gives client coordinates. For example, prop.Top 300 with the panel
			// scrolled down 100 (Y = -100) places the placeholder at 200.
			MyControl.Left = checked(prop.Left + ctl_Panel.AutoScrollPosition.X);
			MyControl.Top = checked(prop.Top + ctl_Panel.AutoScrollPosition.Y);
			MyControl.Height = prop.Height;
			MyControl.Width = prop.Width;
			MyControl.Text = prop.Name;
			MyControl.ContextMenuStrip = mEmptyContextMenu;

			// The model gets its placeholder before DesignTimeInit is called, and before the label
			// is positioned from that placeholder.
			prop.DesignTimeControl = MyControl;
			prop.DesignTimeInit();

			if (prop.SupportsCaption) {
				MyLabel.Text = prop.Caption;
			}
			// The label is placed after its text is set, because its AutoSize width decides where
			// it goes: its right edge sits 3 px left of the placeholder.
			MyLabel.AutoSize = true;
			MyLabel.Top = MyControl.Top;
			MyLabel.Left = checked(MyControl.Left - MyLabel.Width - 3);
			MyLabel.Click += Label_Click;

			// A blue caption marks a control with TabId 0, which appears on every tab page.
			if (prop.TabId == 0) {
				MyLabel.ForeColor = Color.Blue;
			}

			MyControl.Cursor = Cursors.SizeAll;
			MyControl.MouseDown += Control_MouseDown;
			MyControl.MouseUp += Control_MouseUp;
			MyControl.MouseMove += Control_MouseMove;
			MyControl.KeyDown += Control_KeyDown;
			MyControl.KeyUp += Control_KeyUp;

			// Keeps the inline caption editor above the placeholders added since it was last
			// raised.
			LabelEditor.BringToFront();
		}
		/// <summary>
		/// Placeholders are TextBoxes, so after any key except Tab the text is put back through a
		/// late-bound set. Label models show their container's text, and every other model shows
		/// its name.
		/// </summary>
		private void Control_KeyUp(object sender, KeyEventArgs e)
		{
			if (!(e.KeyCode == Keys.Tab)) {
				if (ActualProp != null) {
					if (ActualProp is Autodesk.Map.IM.Forms.DialogControls.Label) {
						NewLateBinding.LateSet(sender, null, "text", new object[] { ActualProp.Container.Text }, null, null);
					} else {
						NewLateBinding.LateSet(sender, null, "text", new object[] { ActualProp.Name }, null, null);
					}
				}
			}
		}

		/// <summary>
		/// Every key is marked handled. Up and Down swap the focused control with its neighbour in
		/// reading order. Delete adds the focused control to the selection and hides the whole
		/// selection, which stays in the dialog and moves to the toolbox's hidden list.
		/// </summary>
		private void Control_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			ActualProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[RuntimeHelpers.GetObjectValue(sender)];
			ActualCtrl = (Control)sender;
			switch (e.KeyCode) {
				case Keys.Down:
					ControlMove(false);
					break;
				case Keys.Up:
					ControlMove(true);
					break;
				case Keys.Delete:
					if (!ListPropControlSelected.ContainsKey(ActualProp)) {
						ListPropControlSelected.Add(ActualProp, ActualCtrl);
					}	
					HideSelectedControls();
					break;
			}
		}

		/// <summary>
		/// Records the scroll offset at each paint so the first drag move can detect that focusing
		/// a placeholder scrolled the panel.
		/// </summary>
		private void ctl_Panel_Paint(object sender, PaintEventArgs e)
		{
			mFocusX = ctl_Panel.AutoScrollPosition.X;
			mFocusY = ctl_Panel.AutoScrollPosition.Y;
		}

		/// <summary>
		/// A left press starts a drag and hides the markers until release. Pressing a placeholder
		/// that is not already green clears the old selection, unless exactly Shift or Control is
		/// held. The pressed control joins the selection, and the property grid shows either the
		/// whole selection or just this control.
		/// </summary>
		private void Control_MouseDown(object sender, MouseEventArgs e)
		{

			mFocusMouseFlag = true;

			ActualProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[RuntimeHelpers.GetObjectValue(sender)];
			ActualCtrl = (Control)sender;
			LabelEditor.Visible = false;
			if (e.Button == MouseButtons.Left) {
				mLayoutMouseDown = true;
				ctl_MarkerRight.Visible = false;
				ctl_MarkerBottom.Visible = false;

				mLayoutMouseDownY = e.Y;
				mLayoutMouseDownX = e.X;

				Control selectedControl = (Control)sender;

				if (!selectedControl.BackColor.Equals(Color.LightGreen))
					DeMarkAll();

				selectedControl.BackColor = Color.LightGreen;

				if (!ListPropControlSelected.ContainsKey(ActualProp)) {
					ListPropControlSelected.Add(ActualProp, selectedControl);
				}
				SetControlColor(Color.LightGreen,selectedControl.Controls	);
				mOldFTop = ActualProp.Top;
				mOldFLeft = ActualProp.Left;
				if (ListPropControlSelected.Count > 1) {
					// The array length is simply Count. The order follows the Hashtable's key
					// enumeration, not the order in which controls were clicked.
					Autodesk.Map.IM.Forms.DialogControls.Control[] propColl = new Autodesk.Map.IM.Forms.DialogControls.Control[ListPropControlSelected.Count - 1 + 1];

					for (int ii = 0; ii <= ListPropControlSelected.Count - 1; ii++) {
						propColl[ii] = (Autodesk.Map.IM.Forms.DialogControls.Control)ListPropControlSelected.Keys.Cast<object>().ElementAtOrDefault(ii);
					}
					Designer.ShowItems(propColl);

				} else {
					Designer.ShowItems(ActualProp);
				}
			}
		}

		/// <summary>
		/// Recursively recolours nested child controls, such as those a model's DesignTimeInit may
		/// have added to its placeholder.
		/// </summary>
		private void SetControlColor(Color color,System.Windows.Forms.Control.ControlCollection ctrls)
		{
			foreach (System.Windows.Forms.Control c in ctrls) {
				c.BackColor = color;
				if (c.Controls.Count>0) {
					SetControlColor(color, c.Controls);
				}
			}
		}

		/// <summary>
		/// On release, the dragged placeholder is snapped to the grid in unscrolled coordinates.
		/// Top becomes 5 + 28·n and Left becomes a multiple of 10. For example, Top 50 gives (45/28
		/// = 1.61 → 2) → 61, and Left 134 gives 13.4 → 13 → 130.
		/// </summary>
		private void Control_MouseUp(object sender, MouseEventArgs e)
		{
			mFocusMouseFlag = false;
			if (e.Button == MouseButtons.Left) {
				ActualProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[RuntimeHelpers.GetObjectValue(sender)];
				Control MyControl = (Control)sender;
				long MyTop = MyControl.Top;
				long MyLeft = MyControl.Left;
				MyTop = checked(MyTop - ctl_Panel.AutoScrollPosition.Y);
				MyLeft = checked(MyLeft - ctl_Panel.AutoScrollPosition.X);

				long OldLeft = MyLeft;
				long OldTop = MyTop;
				MyTop = checked((long)Math.Round(((double)(MyTop - 5L)) / 28.0d) * 28L + 5L);
				MyLeft = checked((long)Math.Round(MyLeft / 10.0d) * 10L);

				// If the snapped position is negative in either axis, the control counts as
				// dragged off the surface. It is reset to 0,0 and hidden together with every
				// selected control, and the selection is cleared through RefreshControlList.
				if ((MyLeft < 0L) | (MyTop < 0L)) {
					ActualProp.Left = 0;
					ActualProp.Top = 0;
					MakeUnVisible(ActualProp.Name);
					foreach (Control ctrl in ListPropControlSelected.Values) {
						Autodesk.Map.IM.Forms.DialogControls.Control tmpProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[ctrl];
						MakeUnVisible(tmpProp.Name);
					}
					RefreshControlList();

					mLayoutMouseDown = false;
					return;
				} else {
					// OldLeft and OldTop now hold the shift that snapping added. The other
					// selected controls already followed the mouse during the drag, so they only
					// get this shift, which keeps the group's relative layout.
					OldLeft = checked(MyLeft - OldLeft);
					OldTop = checked(MyTop - OldTop);

					MyControl.Left = checked((int)(MyLeft + ctl_Panel.AutoScrollPosition.X));
					MyControl.Top = checked((int)(MyTop + ctl_Panel.AutoScrollPosition.Y));
					ActualProp.Left = checked((int)MyLeft);
					ActualProp.Top = checked((int)MyTop);
					Control ctlLabel = (Control)ListPropLabel[ActualProp];
					ctlLabel.Top = MyControl.Top;
					ctlLabel.Left = checked(MyControl.Left - ctlLabel.Width - 3);
					if (ListPropControlSelected.Count > 1) {
						ArrayList deleteItems = new ArrayList();
						foreach (Control selMyControl in ListPropControlSelected.Values) {
							if (!((MyControl == selMyControl))) {
								Autodesk.Map.IM.Forms.DialogControls.Control propMy = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[selMyControl];
								Control selLabel = (Control)ListPropLabel[propMy];
								propMy.Left = checked((int)(propMy.Left + OldLeft));
								propMy.Top = checked((int)(propMy.Top + OldTop));
								selMyControl.Left = checked((int)(selMyControl.Left + OldLeft));
								selMyControl.Top = checked((int)(selMyControl.Top + OldTop));
								selLabel.Top = selMyControl.Top;
								selLabel.Left = checked(selMyControl.Left - selLabel.Width - 3);
								// A companion pushed to a negative position is reset to 0,0 and
								// collected, then hidden after the loop. Hiding is deferred
								// because MakeUnVisible should not run while the selection table
								// is being enumerated.
								if (propMy.Left < 0 | propMy.Top < 0) {
									propMy.Left = 0;
									propMy.Top = 0;
									deleteItems.Add(propMy.Name);
								}
							}
						}
						if (deleteItems.Count > 0) {
							foreach (string name in deleteItems) {
								MakeUnVisible(name);
							}
							RefreshControlList();
						}
					}
					// The right marker is centred on the placeholder's right edge and the bottom
					// marker on its bottom edge. Both are shown again only after a successful
					// drop.
					ctl_MarkerRight.Left = checked((int)System.Math.Round((double)((double)MyControl.Left + (double)MyControl.Width - (double)ctl_MarkerRight.Width / 2)));
					ctl_MarkerRight.Top = checked((int)System.Math.Round((double)((double)MyControl.Top + (double)MyControl.Height / 2 - (double)ctl_MarkerRight.Height / 2)));
					ctl_MarkerBottom.Left = checked((int)System.Math.Round((double)((double)MyControl.Left + (double)MyControl.Width / 2 - (double)ctl_MarkerRight.Width / 2)));
					ctl_MarkerBottom.Top = checked((int)System.Math.Round((double)((double)MyControl.Top + MyControl.Height - (double)ctl_MarkerRight.Height / 2)));

					mLayoutMouseDown = false;
					ctl_MarkerRight.Visible = true;
					ctl_MarkerBottom.Visible = true;
					// Focusing the placeholder lets arrow and Delete keys reach Control_KeyDown
					// right after a drop.
					MyControl.Select();
					MyControl.Focus();
					ctl_Panel.Refresh();

					if (ListPropControlSelected.Count > 1) {
						Autodesk.Map.IM.Forms.DialogControls.Control[] propColl = new Autodesk.Map.IM.Forms.DialogControls.Control[ListPropControlSelected.Count - 1 + 1];

						for (int ii = 0; ii <= ListPropControlSelected.Count - 1; ii++) {
							propColl[ii] = (Autodesk.Map.IM.Forms.DialogControls.Control)ListPropControlSelected.Keys.Cast<object>().ElementAtOrDefault(ii);
						}
						Designer.ShowItems(propColl);

					} else {
						Designer.ShowItems(ActualProp);
					}
				}

			}
		}

		/// <summary>
		/// Dragging works from e.X and e.Y, which are relative to the placeholder. Moving the
		/// placeholder by (e − grab offset) keeps the grab point under the cursor, and the model is
		/// updated live in unscrolled coordinates.
		/// </summary>
		private void Control_MouseMove(object sender, MouseEventArgs e)
		{
			if (mLayoutMouseDown) {
				// On the first move only: if focusing the placeholder scrolled the panel since the
				// last paint, the grab offset absorbs the scroll change and this move is skipped.
				// For example, mFocusY 0 and a current Y of -40 add 40 to mLayoutMouseDownY.
				if (mFocusMouseFlag) {
					mFocusMouseFlag = false;
					if ((mFocusX != ctl_Panel.AutoScrollPosition.X) | (mFocusY != ctl_Panel.AutoScrollPosition.Y)) {
						mLayoutMouseDownX = checked(mLayoutMouseDownX + (mFocusX - ctl_Panel.AutoScrollPosition.X));
						mLayoutMouseDownY = checked(mLayoutMouseDownY + (mFocusY - ctl_Panel.AutoScrollPosition.Y));
						return;
					}
				}
				Control MyControl = (Control)ListPropControl[ActualProp];

				Point pp = default(Point);
				pp = ctl_Panel.AutoScrollPosition;

				MyControl.Left = checked(e.X + MyControl.Left - mLayoutMouseDownX);
				MyControl.Top = checked(e.Y + MyControl.Top - mLayoutMouseDownY);

				ActualProp.Top = checked(MyControl.Top - ctl_Panel.AutoScrollPosition.Y);
				ActualProp.Left = checked(MyControl.Left - ctl_Panel.AutoScrollPosition.X);

				// The same cursor delta moves every other selected control, both its model and its
				// placeholder, so the group travels together.
				long MyX = checked(e.X - mLayoutMouseDownX);
				long MyY = checked(e.Y - mLayoutMouseDownY);

				Control MyLabel = (Control)ListPropLabel[ActualProp];
				MyLabel.Top = MyControl.Top;
				MyLabel.Left = checked(MyControl.Left - MyLabel.Width - 3);

				if (ListPropControlSelected.Count > 1) {
					foreach (Control selMyControl in ListPropControlSelected.Values) {
						if (!((MyControl == selMyControl))) {
							Autodesk.Map.IM.Forms.DialogControls.Control propMy = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[selMyControl];
							MyLabel = (Control)ListPropLabel[propMy];

							//absolute
							propMy.Left = checked((int)(propMy.Left + MyX));
							propMy.Top = checked((int)(propMy.Top + MyY));
							//ref
							selMyControl.Left = checked((int)(selMyControl.Left + MyX));
							selMyControl.Top = checked((int)(selMyControl.Top + MyY));

							MyLabel.Top = selMyControl.Top;
							MyLabel.Left = checked(selMyControl.Left - MyLabel.Width - 3);
						}
					}
				}
				// Auto-scroll: the AutoScrollPosition getter is negative, but the setter takes
				// positive offsets, hence 0 − Y. If the getter reads -100, setting 95 scrolls up 5
				// px and setting 105 scrolls down 5 px. Wait throttles how fast repeated moves
				// scroll.
				if (checked(ActualProp.Top + ctl_Panel.AutoScrollPosition.Y) < 0) {
					Point pt = default(Point);
					pt.Y = checked((0 - ctl_Panel.AutoScrollPosition.Y) - 5);
					pt.X = 0;
					ctl_Panel.AutoScrollPosition = pt;
					Wait(20);
				} else if (checked(ActualProp.Top + ctl_Panel.AutoScrollPosition.Y + MyControl.Height) > ctl_Panel.Height) {
					Point pt = default(Point);
					pt.Y = checked((0 - ctl_Panel.AutoScrollPosition.Y) + 5);
					pt.X = 0;
					ctl_Panel.AutoScrollPosition = pt;
					Wait(20);
				} else if (pp.Y != ctl_Panel.AutoScrollPosition.Y) {
					Wait(20);
				}
			}
		}

		/// <summary>
		/// Blocks the UI thread for the given number of milliseconds.
		/// </summary>
		public void Wait(int interval)
		{
			System.Threading.Thread.Sleep(interval);
		}

		public void DeSelectAllControls()
		{
			DeMarkAll();
		}
		/// <summary>
		/// Clears the selection and restores white placeholders and default child colours, unless
		/// the modifier state is exactly Shift or exactly Control. Shift and Control held together
		/// match neither test, so the selection is cleared.
		/// </summary>
		private void DeMarkAll()
		{
			if (!(ModifierKeys == Keys.Shift | ModifierKeys == Keys.Control)) {
				ListPropControlSelected.Clear();
				foreach (Control entryColl in ListControlProp.Keys) {
					entryColl.BackColor = Color.White;
					SetControlColor(SystemColors.Control, entryColl.Controls);
				}
			}
		}
		/// <summary>
		/// e.X is relative to the marker, so marker left − placeholder left + e.X is the new width,
		/// with a minimum of 10. Both markers are recentred so they follow the new edge.
		/// </summary>
		private void ctl_MarkerRight_MouseMove(object sender, MouseEventArgs e)
		{
			if (mMarkerRightDown) {
				long myWidth = checked(ctl_MarkerRight.Left - ActualCtrl.Left + e.X);
				if (myWidth < 10L) {
					myWidth = 10L;
				}
				ActualCtrl.Width = checked((int)myWidth);
				ActualProp.Width = checked((int)myWidth);
				ctl_MarkerRight.Left = checked((int)Math.Round(ActualCtrl.Width + ActualCtrl.Left - ctl_MarkerRight.Width / 2d));
				ctl_MarkerBottom.Left = checked((int)Math.Round(ActualCtrl.Left + ActualCtrl.Width / 2d - ctl_MarkerRight.Width / 2d));
				ActualCtrl.Refresh();
			}
		}

		/// <summary>
		/// Height is the bottom marker's top − placeholder top + e.Y, with a minimum of 22 px. The
		/// height is written live to the model and is not snapped when the marker is released.
		/// </summary>
		private void ctl_MarkerBottom_MouseMove(object sender, MouseEventArgs e)
		{
			if (mMarkerBottomDown) {
				long myHeight = checked(ctl_MarkerBottom.Top - ActualCtrl.Top + e.Y);
				if (myHeight < 22L) {
					myHeight = 22L;
				}
				ActualCtrl.Height = checked((int)myHeight);
				ActualProp.Height = checked((int)myHeight);
				ctl_MarkerRight.Top = checked((int)Math.Round(ActualCtrl.Top + ActualCtrl.Height / 2d - ctl_MarkerRight.Width / 2d));
				ctl_MarkerBottom.Top = checked((int)Math.Round(ActualCtrl.Top + ActualCtrl.Height - ctl_MarkerRight.Width / 2d));
				ActualCtrl.Refresh();
			}
		}

		private void ctl_MarkerRight_MouseDown(object sender, MouseEventArgs e)
		{
			mMarkerRightDown = true;
		}

		/// <summary>
		/// On release, the width is recomputed and snapped to a multiple of 10, so 137 becomes 140
		/// and anything under 10 becomes 10. This runs even if the marker was not pressed first.
		/// </summary>
		private void ctl_MarkerRight_MouseUp(object sender, MouseEventArgs e)
		{
			long myWidth = checked(ctl_MarkerRight.Left - ActualCtrl.Left + e.X);
			if (myWidth < 10L) {
				myWidth = 10L;
			}
			myWidth = checked((long)Math.Round(myWidth / 10.0d) * 10L);
			ActualCtrl.Width = checked((int)myWidth);
			ActualProp.Width = checked((int)myWidth);
			ctl_MarkerRight.Left = checked((int)Math.Round(ActualCtrl.Width + ActualCtrl.Left - ctl_MarkerRight.Width / 2d));
			ctl_MarkerBottom.Left = checked((int)Math.Round(ActualCtrl.Left + ActualCtrl.Width / 2d - ctl_MarkerRight.Width / 2d));
			ActualCtrl.Refresh();
			mMarkerRightDown = false;
		}

		private void ctl_MarkerBottom_MouseDown(object sender, MouseEventArgs e)
		{
			mMarkerBottomDown = true;
		}

		private void ctl_MarkerBottom_MouseUp(object sender, MouseEventArgs e)
		{
			mMarkerBottomDown = false;
		}

		/// <summary>
		/// A click on empty panel space closes the caption editor and clears the selection, unless
		/// exactly Shift or Control is held.
		/// </summary>
		private void ctl_Panel_Click(object sender, EventArgs e)
		{
			LabelEditor.Visible = false;
			DeMarkAll();
			ctl_Panel.Refresh();
		}

		/// <summary>
		/// Clicking a caption focuses that model and overlays the inline editor on the label, using
		/// the label's text, position and width. Text, location and width are read through late
		/// binding on the sender. All text is selected so typing replaces it.
		/// </summary>
		private void Label_Click(object sender, EventArgs e)
		{
			ActualProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListLabelProp[RuntimeHelpers.GetObjectValue(sender)];
			ActualCtrl = (Control)ListPropControl[ActualProp];
			Designer.ShowItems(ActualProp);
			LabelEditor.Text = Conversions.ToString(NewLateBinding.LateGet(sender, null, "text", new object[] { }, null, null, null));
			LabelEditor.Location = (Point)NewLateBinding.LateGet(sender, null, "location", new object[] { }, null, null, null);
			LabelEditor.Width = Conversions.ToInteger(NewLateBinding.LateGet(sender, null, "width", new object[] { }, null, null, null));
			LabelEditor.Height = 22;
			LabelEditor.Left = checked(LabelEditor.Left - 2);
			LabelEditor.Visible = true;
			LabelEditor.Select();
			LabelEditor.Focus();
			LabelEditor.SelectAll();
		}

		/// <summary>
		/// Widens the editor leftwards when the measured text outgrows it, so its right edge stays
		/// next to the placeholder; it never shrinks. For example, width 60 and text 80 px wide
		/// move it 20 px left and set width 80.
		/// </summary>
		private void LabelEditor_TextChanged(object sender, EventArgs e)
		{
			StringFormat sF = new StringFormat();
			SizeF Sz;
			Sz = default(SizeF);
			Graphics g = LabelEditor.CreateGraphics();
			int w = checked((int)Math.Round(g.MeasureString(LabelEditor.Text, LabelEditor.Font, Sz, sF).Width));
			g.Dispose();
			if (w > LabelEditor.Width) {
				LabelEditor.Left = checked(LabelEditor.Left - (w - LabelEditor.Width));
				LabelEditor.Width = w;
			}
		}

		/// <summary>
		/// Every key except Return writes the caption into the model and label at once, and
		/// re-anchors the label's right edge 3 px from the placeholder.
		/// </summary>
		private void LabelEditor_KeyUp(object sender, KeyEventArgs e)
		{
			if (!(e.KeyCode == Keys.Return)) {
				Control MyLabel = (Control)ListPropLabel[ActualProp];
				ActualProp.Caption = LabelEditor.Text;
				MyLabel.Text = LabelEditor.Text;
				MyLabel.Left = checked(ActualCtrl.Left - MyLabel.Width - 3);
			}
		}

		private void LabelEditor_LostFocus(object sender, EventArgs e)
		{
			LabelEditor.Visible = false;
		}

		/// <summary>
		/// Enter commits the caption and moves focus to the Designer, which fires LostFocus and
		/// hides the editor. The property grid is then refreshed with the new caption.
		/// </summary>
		private void LabelEditor_KeyDown(object sender, KeyEventArgs e)
		{
			if ((e.KeyCode == Keys.Enter)) {
				e.Handled = true;
				((System.Windows.Forms.Control)Designer).Focus();
				LabelEditor.Visible = false;
				Control MyLabel = (Control)ListPropLabel[ActualProp];
				ActualProp.Caption = LabelEditor.Text;
				MyLabel.Text = LabelEditor.Text;
				MyLabel.Left = checked(ActualCtrl.Left - MyLabel.Width - 3);
				Designer.ShowItems(ActualProp);
			}
		}


		/// <summary>
		/// Hides each selected control without removing it from the dialog; RefreshControlList then
		/// lists them as hidden and clears the selection.
		/// </summary>
		public void HideSelectedControls()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in ListPropControlSelected.Keys) {
				MakeUnVisible(ctrl.Name);
			}
			RefreshControlList();
		}

		/// <summary>
		/// Only works when tab pages exist. The picker returns -1 on cancel; otherwise the selected
		/// controls get that TabId, and the tab strip switches to it.
		/// </summary>
		public void MoveSelectedControls()
		{
			if (MainTab.TabCount != 1) {
				int newTabID;
				TabPageListDialog tpld = new TabPageListDialog();
				newTabID = tpld.Init(Dialog);
				if (newTabID != -1) {
					foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in ListPropControlSelected.Keys) {
						ctrl.TabId = newTabID;
					}
					MainTab.SelectedIndex = newTabID;
					RefreshVisibility();
				}
			}
		}

		/// <summary>
		/// Any answer other than No deletes. The selection is cleared only after the loop, because
		/// RemoveControl leaves ListPropControlSelected untouched while its keys are being
		/// enumerated.
		/// </summary>
		public void DeleteSelectedControls()
		{
			if (Interaction.MsgBox(Forms.Designer.My.Resources.Resources.DeleteSelectedControls, MsgBoxStyle.YesNo, Forms.Designer.My.Resources.Resources.Information) != MsgBoxResult.No) {
				foreach (Autodesk.Map.IM.Forms.DialogControls.Control ctrl in ListPropControlSelected.Keys) {
					RemoveControl(ctrl);
				}
				ListPropControlSelected.Clear();
				RefreshControlList();
			}
		}

		/// <summary>
		/// Rebuilds the toolbox's visible and hidden name lists from BaseVisibility and sorts the
		/// hidden list. It also clears the selection, so every caller loses its selection.
		/// </summary>
		private void RefreshControlList()
		{
			DeMarkAll();
			Designer.ToolBoxWindow.ListVisible.Items.Clear();
			Designer.ToolBoxWindow.ListUnVisible.Clear();
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop.BaseVisibility) {
					Designer.ToolBoxWindow.ListVisible.Items.Add(prop.Name);
				} else {
					Designer.ToolBoxWindow.ListUnVisible.AddItem(prop.Name);
				}
			}
			Designer.ToolBoxWindow.ListUnVisible.SortItems();
			ListPropControlSelected.Clear();
		}

		/// <summary>
		/// An unknown name is ignored. Otherwise the model is flagged hidden, its placeholder,
		/// label and markers are hidden, and the focus and property grid are cleared.
		/// </summary>
		private void MakeUnVisible(string name)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control prop = (Autodesk.Map.IM.Forms.DialogControls.Control)ListProp[name];
			if (prop != null) {
				Control ctl = (Control)ListPropControl[prop];
				Control lbl = (Control)ListPropLabel[prop];
				ctl_MarkerBottom.Visible = false;
				ctl_MarkerRight.Visible = false;
				prop.BaseVisibility = false;
				ctl.Visible = false;
				lbl.Visible = false;
				ActualProp = null;
				ActualCtrl = null;
				Designer.PropertyGrid.SelectedObject = null;
			}
		}

		/// <summary>
		/// The name must be in ListProp. The control joins the current tab (index 0 makes it
		/// shared) and, unless holdPosition is set, lands at left 150 below the lowest visible
		/// control on this tab or on tab 0.
		/// </summary>
		public void MakeVisible(string name, bool holdPosition)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control prop = (Autodesk.Map.IM.Forms.DialogControls.Control)ListProp[name];
			Control ctl = (Control)ListPropControl[prop];
			Control lbl = (Control)ListPropLabel[prop];
			int maxTop;
			int maxLeft;

			int TabId = MainTab.SelectedIndex;
			prop.TabId = TabId;
			maxTop = 0;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control p in ListProp.Values) {
				// The | operator binds tighter than &&, so this reads: BaseVisibility && (TabId
				// matches || TabId is 0).
				if (p.BaseVisibility && p.TabId == TabId | p.TabId == 0) {
					if (checked(p.Top + p.Height) > maxTop) {
						maxTop = checked(p.Top + p.Height);
					}
				}
			}
			if (maxTop == 0) {
				maxTop = 5;
			}
			// The bottom edge is snapped to the 5 + 28·n grid. For example, Top 61 with Height 22
			// gives 83, then (78/28 = 2.79 → 3) → 89. An empty tab gives 5.
			maxTop = checked((int)((long)Math.Round((maxTop - 5) / 28.0d) * 28L + 5L));
			maxLeft = 150;
			if (holdPosition) {
				maxTop = prop.Top;
				maxLeft = prop.Left;
			}
			prop.Top = maxTop;
			ctl.Top = checked(maxTop + ctl_Panel.AutoScrollPosition.Y);
			lbl.Top = checked(maxTop + ctl_Panel.AutoScrollPosition.Y);
			prop.Left = maxLeft;
			ctl.Left = checked(maxLeft + ctl_Panel.AutoScrollPosition.X);
			lbl.Left = checked(maxLeft + ctl_Panel.AutoScrollPosition.X - lbl.Width - 3);
			prop.BaseVisibility = true;
			ctl.Visible = true;
			lbl.Visible = true;
			if (prop.TabId == 0) {
				lbl.ForeColor = Color.Blue;
			} else {
				lbl.ForeColor = Color.Black;
			}

			ActualProp = prop;
			ActualCtrl = ctl;
			RefreshControlList();
			ctl_MarkerRight.BringToFront();
			ctl_MarkerBottom.BringToFront();
		}

		/// <summary>
		/// A null name does nothing. Otherwise the named control becomes the only selection and is
		/// painted green and shown in the property grid; the name must exist in ListProp.
		/// </summary>
		public void ActivateControl(string name)
		{
			if (name != null) {
				DeMarkAll();

				ActualProp = (Autodesk.Map.IM.Forms.DialogControls.Control)ListProp[name];
				ActualCtrl = (Control)ListPropControl[ActualProp];

				ActualCtrl.BackColor = Color.LightGreen;
				ActualCtrl.Select();
				ListPropControlSelected.Clear();
				ListPropControlSelected.Add(ActualProp, ActualCtrl);
				SetControlColor(Color.LightGreen, ActualCtrl.Controls);
				Designer.ShowItems(ActualProp);
			}
		}

		/// <summary>
		/// Hides every Reference control, showing a wait cursor while the loop runs.
		/// </summary>
		public void HideAllReferenceControls()
		{
			Cursor.Current = Cursors.WaitCursor;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop is Autodesk.Map.IM.Forms.DialogControls.Reference) {
					MakeUnVisible(prop.Name);
				}
			}
			RefreshControlList();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// For each visible database-bound control, a count query of non-null values in the
		/// dialog's table decides the result: zero rows hides it. The listed database exceptions
		/// are swallowed, leaving that control visible.
		/// </summary>
		public void HideAllEmptyControls()
		{
			Cursor.Current = Cursors.WaitCursor;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop.BaseVisibility && prop.SupportsDatabase) {
					try {
						if (Dialog.ConnectionTools.LngValue("select count(*) from " + Dialog.TableName + " where " + prop.ColumnName + " is not null") == 0) {
							MakeUnVisible(prop.Name);
						}
                    } catch (Autodesk.Map.IM.Exception.DbException.MissingOrInvalidColumnNameException) {
                        //Ignore exception
                    } catch (Autodesk.Map.IM.Exception.DbException.TableViewNotExistsException) {
                    } catch (Autodesk.Map.IM.Exception.DbException.InvalidTableNameException) {
                    } catch (Autodesk.Map.IM.Exception.DbException.InsufficientDbPrivilegesException) {
                    } catch (Autodesk.Map.IM.Exception.DbException.ItemNotAllowedHereException) {
                    } catch (Autodesk.Map.IM.Exception.DbException.InvalidCharacterException) {
                    } catch (Autodesk.Map.IM.Exception.DbException.MissingExpressionException) {
                    }
				}
			}
			RefreshControlList();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Hides directly instead of through MakeUnVisible, so the property grid's current object
		/// is left as it is.
		/// </summary>
		public void HideAllControls()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop.BaseVisibility) {
					Control ctl = (Control)ListPropControl[prop];
					Control lbl = (Control)ListPropLabel[prop];
					prop.BaseVisibility = false;
					ctl.Visible = false;
					lbl.Visible = false;
				}
			}
			ActualProp = null;
			ActualCtrl = null;
			ctl_MarkerBottom.Visible = false;
			ctl_MarkerRight.Visible = false;
			RefreshControlList();
		}

		/// <summary>
		/// Every hidden control goes through MakeVisible, so each one joins the current tab and
		/// stacks one grid row below the previous lowest.
		/// </summary>
		public void ShowAllControls()
		{
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (!prop.BaseVisibility) {
					MakeVisible(prop.Name, false);
				}
			}
		}

		/// <summary>
		/// Accepts either an ArrayList of names, as from the toolbox, or one text name. The drop
		/// point is converted to unscrolled coordinates and snapped, then the items are shown there
		/// one below another, 28 px apart. For example, a drop at y 100 gives 89, then 117 and 145.
		/// </summary>
		private void ctl_Panel_DragDrop(object sender, DragEventArgs e)
		{
			string prop;
			ArrayList dragedItems = new ArrayList();

			if (e.Data.GetDataPresent(typeof(ArrayList))) {
				dragedItems = (ArrayList)e.Data.GetData(typeof(ArrayList));
				prop = dragedItems[0].ToString();
			} else {
				prop = e.Data.GetData(DataFormats.Text).ToString();
				dragedItems.Add(prop);
			}
			Point pos;
			pos = default(Point);
			// The current mouse position is used instead of e.X and e.Y, because the drag event
			// reports screen coordinates.
			pos = ctl_Panel.PointToClient(Control.MousePosition);
			int posY = checked(pos.Y - ctl_Panel.AutoScrollPosition.Y);
			int posX = checked(pos.X - ctl_Panel.AutoScrollPosition.X);

			posY = checked((int)((long)Math.Round((posY - 5) / 28.0d) * 28L + 5L));
			posX = checked((int)((long)Math.Round(posX / 10.0d) * 10L));

			foreach (string tmpprop in dragedItems) {
				MakeVisible(tmpprop, false);
				ActualProp.Left = posX;
				ActualProp.Top = posY;
				ActualCtrl.Left = checked(ActualProp.Left + ctl_Panel.AutoScrollPosition.X);
				ActualCtrl.Top = checked(ActualProp.Top + ctl_Panel.AutoScrollPosition.Y);
				Control ctrl = (Control)ListPropLabel[ActualProp];
				ctrl.Top = ActualCtrl.Top;
				ctrl.Left = checked(ActualCtrl.Left - ctrl.Width - 3);
				posY = checked(posY + 28);
			}
		}

		/// <summary>
		/// Only text or an ArrayList of names can be dropped; both are accepted as copies.
		/// </summary>
		private void ctl_Panel_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.Text)) {
				e.Effect = DragDropEffects.Copy;
			} else if (e.Data.GetDataPresent(typeof(ArrayList))) {
				e.Effect = DragDropEffects.Copy;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Rebuilds the tab strip from Dialog.TabPages, whose Item indexer is 1-based. Each entry
		/// except the last becomes a tab. For example, a Count of 3 gives the shared "All" page
		/// plus two tabs. A Count of 2 or less gives a single page named after Item(1).
		/// </summary>
		private void FillRegister()
		{
			// The shared panel is moved back to the first page before the other pages are removed,
			// so it is not taken away with them.
			TabPageAll.Controls.Add(ctl_Panel);

			int i;
			for (i = MainTab.TabPages.Count - 1; i >= 1; i += -1) {
				MainTab.TabPages.RemoveAt(1);
			}
			if ((Dialog.TabPages.Count - 1) > 1) {
				TabPageAll.Text = Forms.Designer.My.Resources.Resources.All;
				i = 0;
				foreach (DialogTabPage tabPage in Dialog.TabPages) {
					i = checked(i + 1);
					if (i != Dialog.TabPages.Count) {
						System.Windows.Forms.TabPage newTabPage = new System.Windows.Forms.TabPage();
						MainTab.TabPages.Add(newTabPage);
						newTabPage.Text = tabPage.Text;
					}
				}
			} else {
				TabPageAll.Text = Dialog.TabPages.Item(1).Text;
			}
		}

		/// <summary>
		/// Thin menu handlers that forward to the tab page operations below.
		/// </summary>
		private void mnuTabPageAdd_Click(object sender, EventArgs e)
		{
			TabPageAdd();
		}

		private void mnuTabPageSwap_Click(object sender, EventArgs e)
		{
			TabPageSwap();
		}

		private void mnuTabPageRemove_Click(object sender, EventArgs e)
		{
			TabPageRemove();
		}

		private void mnuTabPageRename_Click(object sender, EventArgs e)
		{
			TabPageRename();
		}
		/// <summary>
		/// The name's maximum length comes from the REGISTERNAMES attribute of TB_GN_DIALOG, or 0
		/// if none is defined. The validator rejects duplicates, semicolons and names that overflow
		/// the stored column. An accepted name is trimmed, added, and the tab strip is rebuilt.
		/// </summary>
		private void TabPageAdd()
		{
			string newName = null;
			var maxNameLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Dialog.Connection, "TB_GN_DIALOG", "REGISTERNAMES")).GetValueOrDefault();
			if (this.ShowInputBox(Forms.Designer.My.Resources.Resources.RegisterName, Forms.Designer.My.Resources.Resources.RegisterAdd, Forms.Designer.My.Resources.Resources.NewString,
													maxNameLength,
													new TabPageNameValidator(Dialog, false),
													ReflectionUtilities.GetPropertyName<TabPageNameValidator, string>(tabPageNameVal => tabPageNameVal.TabPageName),
													ref newName) == DialogResult.OK) {
				newName = newName.Trim();
				Dialog.TabPages.Add(newName);
				FillRegister();
			}
		}

		private void TabPageSwap()
		{
			// A swap needs a following page: not the shared page 0 while several pages exist, not
			// the last tab (index Count − 1), and not a single-tab strip. It exchanges the
			// selected page's title with the next one's.
			if (!((MainTab.SelectedIndex == 0 & Dialog.TabPages.Count > 2)) && MainTab.SelectedIndex != checked(Dialog.TabPages.Count - 1) && MainTab.TabCount != 1) {
				int index1;
				int index2;
				string firstTitle;
				string secondTitle;
				// With SelectedIndex 1, index1 = 0 and index2 = 1 address Items 1 and 2. After the
				// +1 below, they become TabIds 1 and 2, matching the tab indices.
				index1 = checked(MainTab.SelectedIndex - 1);
				index2 = checked(index1 + 1);
				firstTitle = Dialog.TabPages.Item(checked(index1 + 1)).Text;
				secondTitle = Dialog.TabPages.Item(checked(index2 + 1)).Text;
				if (Interaction.MsgBox(string.Format(Forms.Designer.My.Resources.Resources.SwapTabpagePages, firstTitle, secondTitle), MsgBoxStyle.YesNo, Forms.Designer.My.Resources.Resources.SwapTabpage) != MsgBoxResult.No) {
					Dialog.TabPages.Item(checked(index1 + 1)).Text = secondTitle;
					Dialog.TabPages.Item(checked(index2 + 1)).Text = firstTitle;
					MainTab.SelectedTab.Text = secondTitle;

					// The next tab is briefly selected so its title can be set. Selecting back
					// afterwards fires SelectedIndexChanged, which moves the panel back.
					MainTab.SelectedIndex = checked(MainTab.SelectedIndex + 1);
					MainTab.SelectedTab.Text = firstTitle;

					index1 = checked(index1 + 1);
					index2 = checked(index2 + 1);
					// Only visible controls exchange TabIds; hidden ones keep their old TabId.
					foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
						if (prop.BaseVisibility) {
							if (prop.TabId == index1) {
								prop.TabId = index2;
							} else if (prop.TabId == index2) {
								prop.TabId = index1;
							}
						}

					}
					MainTab.SelectedIndex = checked(MainTab.SelectedIndex - 1);
					RefreshVisibility();
				}
			}
		}

		private void TabPageRemove()
		{
			// Not allowed on the shared page or when the dialog holds only one page (Count 2). The
			// strip switches to the shared page first, so the panel leaves the tab that is about
			// to disappear.
			if (Dialog.TabPages.Count != 2 && MainTab.SelectedTab != TabPageAll) {
				int index = MainTab.SelectedIndex;
				MainTab.SelectedTab = TabPageAll;
				Dialog.TabPages.Remove(checked(index - 1));
				// Controls on the removed tab become shared and hidden, and controls on later tabs
				// shift down one index. If only one page remains, they become shared instead.
				// Hidden controls are reset to TabId 0.
				foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
					if (prop.BaseVisibility) {
						if (prop.TabId == index) {
							prop.TabId = 0;
							MakeUnVisible(prop.Name);
						} else if (prop.TabId > index) {
							if (Dialog.TabPages.Count == 2) {
								prop.TabId = 0;
							} else {
								prop.TabId = checked(prop.TabId - 1);
							}
						}
					} else {
						prop.TabId = 0;
					}
				}
				RefreshControlList();
				FillRegister();
				RefreshVisibility();
			}
		}

		/// <summary>
		/// Renaming is blocked on the shared page only while several pages exist. With a single
		/// tab, index 0 addresses Item(1); otherwise the page is Item(SelectedIndex).
		/// </summary>
		public void TabPageRename()
		{
			if (!((MainTab.SelectedIndex == 0 & Dialog.TabPages.Count > 2))) {
				string oldName = MainTab.SelectedTab.Text;
				var maxNameLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Dialog.Connection, "TB_GN_DIALOG", "REGISTERNAMES")).GetValueOrDefault();
				if (this.ShowInputBox(Forms.Designer.My.Resources.Resources.RegisterRenamePoints,
														  Forms.Designer.My.Resources.Resources.RegisterRename, oldName,
													      maxNameLength,
													      new TabPageNameValidator(Dialog, true, oldName),
													      ReflectionUtilities.GetPropertyName<TabPageNameValidator, string>(tabPageNameVal => tabPageNameVal.TabPageName),
													      ref oldName) == DialogResult.OK) {
					oldName = oldName.Trim();
					// The comparison is ordinal, so a change in letter case alone is still written
					// back.
					if (!(string.CompareOrdinal(MainTab.SelectedTab.Text, oldName) == 0)) {
						int index;
						if (MainTab.TabCount == 1) {
							index = 0;
						} else {
							index = checked(MainTab.SelectedIndex - 1);
						}
						Dialog.TabPages.Item(checked(index + 1)).Text = oldName;
						MainTab.SelectedTab.Text = oldName;
					}
				}
			}
		}

		/// <summary>
		/// All tabs share one design panel, so it is moved into the newly selected page before
		/// visibility is filtered again.
		/// </summary>
		private void MainTab_SelectedIndexChanged(object sender, EventArgs e)
		{
			MainTab.SelectedTab.Controls.Add(ctl_Panel);
			RefreshVisibility();
		}

		/// <summary>
		/// For each visible model, the placeholder and label are shown if the TabId equals the
		/// selected index, is 0, or only one tab exists; otherwise they are hidden. Models flagged
		/// hidden are not touched. The markers are hidden because they may belong to a control that
		/// is no longer shown.
		/// </summary>
		private void RefreshVisibility()
		{
			ctl_MarkerBottom.Visible = false;
			ctl_MarkerRight.Visible = false;
			int index = MainTab.SelectedIndex;
			bool allVisible = MainTab.TabCount == 1;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop.BaseVisibility) {
					Control ctl = (Control)ListPropControl[prop];
					Control lbl = (Control)ListPropLabel[prop];
					if (index == prop.TabId | prop.TabId == 0 | allVisible) {
						ctl.Visible = true;
						lbl.Visible = true;
					} else {
						ctl.Visible = false;
						lbl.Visible = false;
					}
					if (prop.TabId == 0) {
						lbl.ForeColor = Color.Blue;
					} else {
						lbl.ForeColor = Color.Black;
					}
				}
			}
		}

		/// <summary>
		/// A right click on empty panel space opens the tab page menu at the click point.
		/// </summary>
		private void ctl_Panel_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) {
				(mContextMenu as ToolStripDropDown).Show(ctl_Panel, e.X, e.Y);
			}
		}
		
		/// <summary>
		/// Finds the focused control in reading order among the current tab's and shared controls.
		/// Up swaps it with the previous one and Down with the next. At either end, or when the
		/// focused control is not on this tab, nothing moves.
		/// </summary>
		public void ControlMove(bool moveUp)
		{
			RefreshSortedList();
			Autodesk.Map.IM.Forms.DialogControls.Control pItemLast = null;
			Autodesk.Map.IM.Forms.DialogControls.Control pItemAct = null;
			Autodesk.Map.IM.Forms.DialogControls.Control pItemNext = null;
			pItemAct = null;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListPropSorted.Values) {
				if ((pItemAct != null)) {
					pItemNext = prop;
					break;
				}
				if ((prop == ActualProp)) {
					pItemAct = prop;
					if ((moveUp)) {
						pItemNext = pItemLast;
						break;
					}
				}
				pItemLast = prop;
			}

			if (pItemAct != null && pItemNext != null) {
				SwapPosition(pItemAct, pItemNext);
				ctl_MarkerBottom.Visible = false;
				ctl_MarkerRight.Visible = false;
				ctl_Panel.Focus();

				Control ctl = (Control)ListPropControl[ActualProp];
				ctl.Select();
				ctl.Focus();

			}
		}
		//This act control to the postion of the next control
		//the next control comes to the postion of the act control
		private void SwapPosition(Autodesk.Map.IM.Forms.DialogControls.Control propItem1, Autodesk.Map.IM.Forms.DialogControls.Control propItem2)
		{
			int mTop;
			int mLeft;
			int mTmpTop;
			int mTmpLeft;

			Control ctl1 = (Control)ListPropControl[propItem1];
			Control ctl2 = (Control)ListPropControl[propItem2];
			Control lbl1 = (Control)ListPropLabel[propItem1];
			Control lbl2 = (Control)ListPropLabel[propItem2];

			mTop = propItem1.Top;
			mLeft = propItem1.Left;

			mTmpTop = propItem2.Top;
			mTmpLeft = propItem2.Left;

			propItem1.Left = mTmpLeft;
			propItem1.Top = mTmpTop;

			propItem2.Left = mLeft;
			propItem2.Top = mTop;

			// After the models exchange coordinates, the placeholders and labels are recomputed
			// from them in client coordinates.
			ctl1.Left = checked(propItem1.Left + ctl_Panel.AutoScrollPosition.X);
			ctl1.Top = checked(propItem1.Top + ctl_Panel.AutoScrollPosition.Y);
			ctl2.Left = checked(propItem2.Left + ctl_Panel.AutoScrollPosition.X);
			ctl2.Top = checked(propItem2.Top + ctl_Panel.AutoScrollPosition.Y);

			lbl1.Top = ctl1.Top;
			lbl1.Left = checked(ctl1.Left - lbl1.Width - 3);
			lbl2.Top = ctl2.Top;
			lbl2.Left = checked(ctl2.Left - lbl2.Width - 3);
		}

		/// <summary>
		/// Keys are padded to ten digits so string order matches numeric order, and the name keeps
		/// two controls at the same spot distinct. For example, Top 61, Left 150 and name X give
		/// "0000000061-0000000150-X".
		/// </summary>
		private void RefreshSortedList()
		{
			ListPropSorted.Clear();
			int TabId = MainTab.SelectedIndex;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control prop in ListProp.Values) {
				if (prop.BaseVisibility && TabId == prop.TabId | prop.TabId == 0) {
					ListPropSorted.Add(Strings.Format(prop.Top, "0000000000") + "-" + Strings.Format(prop.Left, "0000000000") + "-" + prop.Name, prop);
				}
			}
		}


		/// <summary>
		/// Repacks the current tab's rows: the first row keeps its Top, and each later row starts
		/// at the previous row's Top plus that row's height, rounded to whole 28 px rows. Controls
		/// sharing a Top stay on one row.
		/// </summary>
		public void CloseGaps()
		{
			RefreshSortedList();
			int i = 0;
			int myTop = default(int);
			int myOldTop = default(int);
			int hei = 28;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control entry in ListPropSorted.Values) {

				i = checked(i + 1);
				if (i == 1) {
					myTop = entry.Top;
					myOldTop = entry.Top;
					// The row height comes from the first control of the row in left-to-right
					// order. Height 22 gives 0.79 + 0.5 → 1 → 28, and height 60 gives 2.64 → 3 →
					// 84. Height 28 gives exactly 1.5, which Math.Round's to-even rounding turns
					// into 2, so 56.
					hei = checked((int)((long)Math.Round((entry.Height / 28.0d) + 0.5d) * 28L));
				} else {
					if (myOldTop == entry.Top) {
						SetLocation(entry, entry.Left, myTop);
					} else {
						myTop = checked(myTop + hei);
						hei = checked((int)((long)Math.Round((entry.Height / 28.0d) + 0.5d) * 28L));
						myOldTop = entry.Top;
						SetLocation(entry, entry.Left, myTop);
					}
				}
			}
		}

		/// <summary>
		/// Writes the model position and moves the placeholder and label to match. The markers are
		/// hidden because they would no longer sit on the control's edges.
		/// </summary>
		private void SetLocation(Autodesk.Map.IM.Forms.DialogControls.Control propItem, int leftValue, int topValue)
		{
			Control MyControl = (Control)ListPropControl[propItem];
			Control MyLabel = (Control)ListPropLabel[propItem];
			propItem.Left = leftValue;
			propItem.Top = topValue;
			MyControl.Left = checked(propItem.Left + ctl_Panel.AutoScrollPosition.X);
			MyControl.Top = checked(propItem.Top + ctl_Panel.AutoScrollPosition.Y);
			MyLabel.Top = MyControl.Top;
			MyLabel.Left = checked(MyControl.Left - MyLabel.Width - 3);
			ctl_MarkerBottom.Visible = false;
			ctl_MarkerRight.Visible = false;
		}

		/// <summary>
		/// Inserts one 28 px grid row: every visible control on the current tab or shared, at or
		/// below the focused control's Top, moves down by 28. This includes the focused control
		/// itself.
		/// </summary>
		public void CreateGap()
		{
			if ((ActualProp == null | ActualCtrl == null)) {
				Interaction.MsgBox(Forms.Designer.My.Resources.Resources.SelectControlFirst, MsgBoxStyle.ApplicationModal, null);
				return;
			}
			int myTop = ActualProp.Top;
			int TabId = MainTab.SelectedIndex;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control control in ListProp.Values) {
				if (control.BaseVisibility && TabId == control.TabId | control.TabId == 0) {
					if (control.Top >= myTop) {
						SetLocation(control, control.Left, checked(control.Top + 28));
					}
				}
			}
		}

		public void CreateNewControl(System.Type classType)
		{
			CreateNewControl(classType, "");
		}


		/// <summary>
		/// classType must derive from the dialog control model and have a parameterless
		/// constructor. An empty ctrlName lets the user pick a column or name, and returns null on
		/// cancel. A given name is used as it is, as paste does. The new control gets the highest
		/// GridOrder + 1 and is registered, shown and activated.
		/// </summary>
		public Autodesk.Map.IM.Forms.DialogControls.Control CreateNewControl(System.Type classType, string ctrlName)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control cont = (Autodesk.Map.IM.Forms.DialogControls.Control)Activator.CreateInstance(classType);
			Autodesk.Map.IM.Forms.DialogControls.Control stdControl = cont;
			stdControl.BaseVisibility = false;
			Dialog.Controls.InitSupport(stdControl);

			if (stdControl.SupportsDatabase) {
				string TColumnName;
				if (string.Compare(ctrlName, "", false) == 0) {
					AddControl acForm = new AddControl();
					TColumnName = acForm.FieldName(Dialog);
					acForm.Close();
					if (string.IsNullOrEmpty(TColumnName)) {
						return null;
					}
				} else {
					TColumnName = ctrlName;
				}

				// A database control reusing an existing column replaces that control: it takes
				// over its geometry, and the old one is removed from the dialog and the surface.
				if (Dialog.Controls.Contains(TColumnName)) {
					Autodesk.Map.IM.Forms.DialogControls.Control prop = Dialog.Controls.Item(TColumnName);
					stdControl.Left = prop.Left;
					stdControl.Top = prop.Top;
					stdControl.Height = prop.Height;
					stdControl.Width = prop.Width;
					if (stdControl is Autodesk.Map.IM.Forms.DialogControls.PictureBox) {
						stdControl.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(100);
					}
					RemoveControl(prop);
				}

				stdControl.ColumnName = TColumnName;
				if (stdControl.SupportsCaption) {
					// The default caption is the column name with its first letter upper-cased,
					// the rest lower-cased, and a colon appended. For example, STREET_NAME gives
					// "Street_name:".
					stdControl.Caption = Strings.Left(stdControl.ColumnName, 1).ToUpper() + Strings.Mid(stdControl.ColumnName, 2).ToLower() + ":";
				}
			} else {
				string TName;
				if (string.Compare(ctrlName, "", false) == 0) {
					TName = Dialog.Controls.CreateName(stdControl);
				} else {
					TName = ctrlName;
				}

				if (string.Compare(ctrlName, "", false) == 0) {
					var maxControlNameLength = Autodesk.Map.IM.Data.Extensions.GetMaxLength(Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(Dialog.Connection, "TB_GN_CONTROL", "NAME")).GetValueOrDefault();
					if (ShowInputBox(Forms.Designer.My.Resources.Resources.NameOfTheNewControl, Forms.Designer.My.Resources.Resources.ControlName, TName, 
						maxControlNameLength,
						new NewControlNameValidator(Dialog),
					    ReflectionUtilities.GetPropertyName<NewControlNameValidator, string>(newControlNameVal => newControlNameVal.ControlName),
					    ref TName) != DialogResult.OK) {
						return null;
					}
					// Names entered by the user are trimmed and upper-cased, matching the
					// upper-case check in ControlNameGeneralValidationAttribute.
					TName = TName.Trim().ToUpper();
				} else {
					TName = ctrlName;
					// A given name that already exists gets the first free numeric suffix. For
					// example, $LINE gives $LINE1, then $LINE2.
					int iCounter = 0;
					while (Dialog.Controls.Contains(TName)) {
						iCounter = checked(iCounter + 1);
						TName = ctrlName + Conversions.ToString(iCounter);
					}
				}
				cont.Name = TName;
			}
			int maxOrder = 0;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control entry in Dialog.Controls) {
				if (entry.GridOrder > maxOrder) {
					maxOrder = entry.GridOrder;
				}
			}
			cont.GridOrder = checked(maxOrder + 1);
			Dialog.Controls.Add(cont);

			InitControl(cont);
			// A control with a nonzero Top, such as a replacement that inherited its geometry,
			// keeps its place; others are stacked below the lowest control.
			MakeVisible(stdControl.Name, cont.Top != 0);
			ActivateControl(stdControl.Name);
			return cont;
		}

		/// <summary>
		/// Brings the focused control's placeholder position and caption back in line with its
		/// model after external edits, such as in the property grid. Width and height are not
		/// resynced, and the markers are hidden.
		/// </summary>
		public void RefreshActualControl()
		{
			if (ActualProp != null) {
				Control ctrl = (Control)ListPropControl[ActualProp];
				Control lbl = (Control)ListPropLabel[ActualProp];
				ctrl.Left = checked(ActualProp.Left + ctl_Panel.AutoScrollPosition.X);
				ctrl.Top = checked(ActualProp.Top + ctl_Panel.AutoScrollPosition.Y);
				if (ActualProp.SupportsCaption) {
					lbl.Text = ActualProp.Caption;
				} else {
					lbl.Text = "";
				}
				lbl.Top = ctrl.Top;
				lbl.Left = checked(ctrl.Left - lbl.Width - 3);
				ctl_MarkerBottom.Visible = false;
				ctl_MarkerRight.Visible = false;
			}
		}

		public void RefreshActualControlProperties()
		{
			if (ActualProp != null) {
				Designer.ShowItems(ActualProp);
			}
		}

		/// <summary>
		/// Deletes a control by name after confirmation; an unknown name does nothing.
		/// </summary>
		public void DeleteUnvisibleControl(string name)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control prop = (Autodesk.Map.IM.Forms.DialogControls.Control)ListProp[name];
			if (prop != null) {
				if (Interaction.MsgBox(string.Format(Forms.Designer.My.Resources.Resources.DeleteQuestion, prop.Name), MsgBoxStyle.YesNo) != MsgBoxResult.No) {
					RemoveControl(prop);
					RefreshControlList();
				}
			}
		}

		public void DeleteControl()
		{
			if (ActualProp != null) {
				if (Interaction.MsgBox(string.Format(Forms.Designer.My.Resources.Resources.DeleteQuestion, ActualProp.Name), MsgBoxStyle.YesNo) != MsgBoxResult.No) {
					RemoveControl(ActualProp);
					RefreshControlList();
				}
			}
		}

		/// <summary>
		/// Hides the control first, which clears the focus and the property grid. It then unhooks
		/// the handlers added in InitControl and drops the control from all five tables, from the
		/// dialog and from the panel before disposing the label and placeholder.
		/// </summary>
		private void RemoveControl(Autodesk.Map.IM.Forms.DialogControls.Control prop)
		{
			//unvisible
			string propName = prop.Name;
			MakeUnVisible(propName);

			// The label is a LinkLabel, which derives from Label, so the cast holds.
			Label MyLabel = (Label)ListPropLabel[prop];
			TextBox MyControl = (TextBox)ListPropControl[prop];
			MyLabel.Click -= Label_Click;
			MyControl.MouseDown -= Control_MouseDown;
			MyControl.MouseUp -= Control_MouseUp;
			MyControl.MouseMove -= Control_MouseMove;
			MyControl.KeyDown -= Control_KeyDown;

			ListProp.Remove(prop.Name);
			ListPropLabel.Remove(prop);
			ListPropControl.Remove(prop);
			ListLabelProp.Remove(MyLabel);
			ListControlProp.Remove(MyControl);

			Dialog.Controls.Remove(propName);
			ctl_Panel.Controls.Remove(MyLabel);
			ctl_Panel.Controls.Remove(MyControl);
			MyLabel.Dispose();
			MyControl.Dispose();
		}

		/// <summary>
		/// Only works on a real tab page; the dialog is given Item(SelectedIndex) from the 1-based
		/// page list.
		/// </summary>
		private void mnuTabPageGroupSuspend_Click(object sender, EventArgs e)
		{
			if (MainTab.SelectedIndex == 0) {
				Interaction.MsgBox(Forms.Designer.My.Resources.Resources.PleaseSelectATabPageFirst, MsgBoxStyle.ApplicationModal);
				return;
			}
			int index = checked(MainTab.SelectedIndex - 1);
			GroupHideDialog gr = new GroupHideDialog();
			gr.Init(Dialog, Dialog.TabPages.Item(checked(index + 1)));
		}

		/// <summary>
		/// The rectangle and placeholder bounds are both in panel client coordinates. Visible
		/// controls on this tab or shared are selected if they intersect it, and otherwise
		/// deselected unless exactly Shift or Control is held. Controls on other tabs are always
		/// deselected.
		/// </summary>
		private void SelWindow_ControlsSelected(Rectangle rect)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control pCtrl;
			int TabId = MainTab.SelectedIndex;

			foreach (Control entry in ListControlProp.Keys) {
				pCtrl = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[entry];
				if (pCtrl.BaseVisibility) {
					if (TabId == pCtrl.TabId | pCtrl.TabId == 0) {
						Rectangle ctrlRect = new Rectangle(entry.Left, entry.Top, entry.Width, entry.Height);
						if (rect.IntersectsWith(ctrlRect)) {
							SelectControl(pCtrl);
						} else {
							if (!(ModifierKeys == Keys.Shift | ModifierKeys == Keys.Control)) {
								DeSelectControl(pCtrl);
							}
						}
					} else {
						DeSelectControl(pCtrl);
					}
				}
			}

			if (ListPropControlSelected.Count > 1) {
				Autodesk.Map.IM.Forms.DialogControls.Control[] propColl = new Autodesk.Map.IM.Forms.DialogControls.Control[ListPropControlSelected.Count - 1 + 1];

				for (int ii = 0; ii <= ListPropControlSelected.Count - 1; ii++) {
					propColl[ii] = (Autodesk.Map.IM.Forms.DialogControls.Control)ListPropControlSelected.Keys.Cast<object>().ElementAtOrDefault(ii);
				}
				Designer.ShowItems(propColl);
			} else if (ListPropControlSelected.Count == 1) {
				// A single selection is sent to ShowItems through a late-bound call with the model
				// as its only argument.
				NewLateBinding.LateCall(Designer, null, "ShowItems", new object[] { ListPropControlSelected.Keys.Cast<object>().ElementAtOrDefault(0) }, null, null, null, true);
			}
			ctl_Panel.Refresh();
		}

		/// <summary>
		/// Paints the placeholder green, including any child controls, and adds it to the selection
		/// once.
		/// </summary>
		private void SelectControl(Autodesk.Map.IM.Forms.DialogControls.Control ctrl)
		{
			Control ctrlJS = (Control)ListPropControl[ctrl];
			ctrlJS.BackColor = Color.LightGreen;
			SetControlColor(Color.LightGreen, ctrlJS.Controls);
			if (!ListPropControlSelected.ContainsKey(ctrl)) {
				ListPropControlSelected.Add(ctrl, ctrlJS);
			}
		}

		private void DeSelectControl(Autodesk.Map.IM.Forms.DialogControls.Control ctrl)
		{
			Control ctrlJS = (Control)ListPropControl[ctrl];
			ctrlJS.BackColor = Color.White;
			SetControlColor(System.Drawing.SystemColors.Control, ctrlJS.Controls);
			if (ListPropControlSelected.ContainsKey(ctrl)) {
				ListPropControlSelected.Remove(ctrl);
			}
		}

		/// <summary>
		/// Selects every visible control on the current tab plus the shared ones. The property grid
		/// is updated only when more than one control ends up selected.
		/// </summary>
		public void SelectAll()
		{
			Autodesk.Map.IM.Forms.DialogControls.Control pCtrl;
			int TabId = MainTab.SelectedIndex;

			foreach (Control entry in ListControlProp.Keys) {
				pCtrl = (Autodesk.Map.IM.Forms.DialogControls.Control)ListControlProp[entry];
				if (pCtrl.BaseVisibility) {
					if (TabId == pCtrl.TabId | pCtrl.TabId == 0) {
						SelectControl(pCtrl);
					} else {
						DeSelectControl(pCtrl);
					}
				}
			}

			if (ListPropControlSelected.Count > 1) {
				Autodesk.Map.IM.Forms.DialogControls.Control[] propColl = new Autodesk.Map.IM.Forms.DialogControls.Control[ListPropControlSelected.Count - 1 + 1];

				for (int ii = 0; ii <= ListPropControlSelected.Count - 1; ii++) {
					propColl[ii] = (Autodesk.Map.IM.Forms.DialogControls.Control)ListPropControlSelected.Keys.Cast<object>().ElementAtOrDefault(ii);
				}
				Designer.ShowItems(propColl);
			}
		}

		/// <summary>
		/// Replaces the desktop's shared control clipboard with one serialized hashtable per
		/// selected control.
		/// </summary>
		public void CopyControls()
		{
			ControlSerializer cs = new ControlSerializer();
			Dialog.ApplicationObject.Desktop.ControlClipboard.Clear();
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control entry in ListPropControlSelected.Keys) {
				Hashtable targetHash = new Hashtable();
				cs.Serialize(entry, targetHash);
				Dialog.ApplicationObject.Desktop.ControlClipboard.Add(targetHash);
			}
		}

		/// <summary>
		/// Names not starting with "$" are database controls. If any of them already exists in this
		/// dialog, the user is asked once whether to replace.
		/// </summary>
		public void PasteControls()
		{
			ControlSerializer cs = new ControlSerializer();
			Type classType;
			Autodesk.Map.IM.Forms.DialogControls.Control tmpProp;
			Hashtable hash;
			string tmpStr;
			bool exist = false;
			bool replaceControls = true;
			foreach (Hashtable clipboardEntry in Dialog.ApplicationObject.Desktop.ControlClipboard) {
				tmpStr = Conversions.ToString(clipboardEntry["Name"]);
				if (string.Compare(tmpStr.Substring(0, 1), "$", false) != 0 && Dialog.Controls.Contains(tmpStr)) {
					exist = true;
				}
			}

			//try to replace existing controls
			if (exist) {
				if (Interaction.MsgBox(Forms.Designer.My.Resources.Resources.ReplaceControls, MsgBoxStyle.YesNo, Forms.Designer.My.Resources.Resources.Information) == MsgBoxResult.No) {
					replaceControls = false;
				}
			}

			foreach (Hashtable clipboardEntry in Dialog.ApplicationObject.Desktop.ControlClipboard) {
				hash = clipboardEntry;
				classType = (Type)hash["Type"];
				tmpStr = Conversions.ToString(hash["Name"]);
				// A database control is pasted only if this dialog's table has that attribute and
				// replacing was not declined. Declining skips every database control, including
				// ones not yet on the dialog. "$" controls are always pasted, and CreateNewControl
				// makes their names unique.
				if (string.Compare(tmpStr.Substring(0, 1), "$", false) != 0) {
					//Is a DB-Control
					//look for the value in the database
					if (!Dialog.TableDefinition.Attributes.Contains(tmpStr)) {
						//not compatible
						tmpStr = "";
					} else {
						if (!replaceControls) {
							//has not the same name
							tmpStr = "";
						}
					}
				}

				if (string.Compare(tmpStr, "", false) > 0) {
					// CreateNewControl replaces an existing control of the same column. The
					// serialized values then override its settings, and the control is placed on
					// the current tab and laid out from the restored geometry and caption.
					tmpProp = CreateNewControl(classType, Conversions.ToString(hash["Name"]));
					cs.DeSerialize(tmpProp, hash);
					tmpProp.TabId = MainTab.SelectedIndex;
					Control MyControl = (Control)ListPropControl[tmpProp];
					Control MyLabel = (Control)ListPropLabel[tmpProp];
					MyControl.Height = tmpProp.Height;
					MyControl.Width = tmpProp.Width;
					MyLabel.Text = tmpProp.Caption;
					SetLocation(tmpProp, tmpProp.Left, tmpProp.Top);
				}
			}
		}

        /// <summary>
        /// Shows the validated input box and, only on OK, reads the bound property named by
        /// dataMember back through reflection; on any other result newValue stays unchanged.
        /// maxLength must not be null, and callers pass GetValueOrDefault.
        /// </summary>
        private DialogResult ShowInputBox(string prompt, string title, string defaultValue, int? maxLength,
            ValidationBaseNotify dataSource, string dataMember, ref string newValue) {
            var inputBoxResult = Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(prompt, title, defaultValue, maxLength.Value,
                dataSource, dataMember, false);
            if (inputBoxResult != DialogResult.OK) {
                return inputBoxResult;
            }
            newValue = Conversions.ToString(dataSource.GetType().GetProperty(dataMember).GetValue(dataSource, null));
            return inputBoxResult;
        }

        /// <summary>
        /// Binding source for the tab page name input box. Setting TabPageName triggers the
        /// attribute-based validation. In rename mode the original name is kept, so that leaving
        /// the name unchanged passes the duplicate check.
        /// </summary>
        internal class TabPageNameValidator : ValidationBaseNotify, Autodesk.Map.IM.Data.IExposeConnection
        {
            private Dialog mDialog;
            private bool mIsRenameMode;
            private string mTabPageName;
            private string mTabPageNameOriginal;

            //-----------------------------------------------------------------------
            public TabPageNameValidator(Dialog dialog, bool isRenameMode = false, string tabPageNameOriginal = null)
            {
                // A dialog is required because every check looks at its pages and connection.
                if (dialog == null) {
                    throw new ArgumentNullException("dialog");
                }
                mDialog = dialog;
                mIsRenameMode = isRenameMode;
                mTabPageNameOriginal = tabPageNameOriginal;
            }

            //-----------------------------------------------------------------------

            [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgTabPageNameIsRequired")]
            [TabPageNameGeneralValidation]

            public string TabPageName
            {
                get { return mTabPageName; }
                set
                {
                    mTabPageName = value;
                    this.NotifyAndValidate(ReflectionUtilities.GetPropertyName<TabPageNameValidator, string>(tabPageNameVal => tabPageNameVal.TabPageName));
                }
            }

            public Dialog Dialog
            {
                get { return mDialog; }
            }

            public bool IsRenameMode
            {
                get { return mIsRenameMode; }
            }

            public string TabPageNameOriginal
            {
                get { return mTabPageNameOriginal; }
            }

            public Autodesk.Map.IM.Data.Provider.Connection Connection
            {
                get { return mDialog.Connection; }
            }
        }

        /// <summary>
        /// Rules cannot be cached because the validation delegate captures one specific validator
        /// instance taken from TargetInstance.
        /// </summary>
        internal class TabPageNameGeneralValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {

            private WeakReference _TargetInstance;
            public TabPageNameGeneralValidationAttribute() : base()
            {
                this.CanValidationRulesBeCached = false;
            }

            public WeakReference TargetInstance
            {
                get { return this._TargetInstance; }
                set { this._TargetInstance = value; }
            }

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                var tabPageNameVal = TargetInstance.Target as TabPageNameValidator;
                return delegate (object sender, CustomValidationEventArgs e)
                {
                    string tpName = tabPageNameVal.TabPageName;
                    // An empty name is reported valid here and left to the required-string rule.
                    if (string.IsNullOrEmpty(tpName)) {
                        e.IsValid = true;
                        return;
                    }
                    int nameLen = 0;
                    // Semicolons are rejected because all page names are stored as one string with
                    // ";" after each name, as the build step below shows.
                    if ((nameLen = Strings.InStr(tpName, ";", Microsoft.VisualBasic.CompareMethod.Binary)) > 0) {
                        e.ErrorMessage = Forms.Designer.My.Resources.Resources.SemicolonNotAllowedInName;
                        e.IsValid = false;
                        return;
                    }
                    if (tabPageNameVal.IsRenameMode) {
                        // In rename mode, a name equal to the original apart from case and
                        // surrounding spaces is not treated as a duplicate. Flow then continues to
                        // the storage check below instead of returning.
                        if (tpName.Trim().ToUpper().Equals(tabPageNameVal.TabPageNameOriginal.ToUpper())) {
                            e.IsValid = true;
                        } else {
                            if (tabPageNameVal.Dialog.TabPages.Item(tpName) != null)
                            {
                                e.ErrorMessage = Forms.Designer.My.Resources.Resources.ATabWithThisNameAlreadyExits;
                                e.IsValid = false;
                                return;
                            }
                            e.IsValid = true;
                        }
                    } else {
                        if (tabPageNameVal.Dialog.TabPages.Item(tpName) != null)
                        {
                            e.ErrorMessage = Forms.Designer.My.Resources.Resources.ATabWithThisNameAlreadyExits;
                            e.IsValid = false;
                            return;
                        }
                        e.IsValid = true;
                    }
                    // Without a connection, the combined-string check is skipped and the name
                    // passes.
                    var connectionVal = tabPageNameVal.Connection;
                    if (connectionVal == null)
                        {
                            e.IsValid = true;
                            return;
                        }
                    // continue check to be compatible with the dbAttribute "REGISTERNAMES" and also with the none db dialogs
                    // Build dialog.RegisterNames String
                    string newRegName = tabPageNameVal.Dialog.TabPages.GetNames;
                    if (tabPageNameVal.IsRenameMode) {
                        // make a copy for the new name
                        newRegName = newRegName.Replace(tabPageNameVal.TabPageNameOriginal, tpName);
                    } else {
                        // add new name
                        newRegName += string.Format("{0};", tpName);
                    }

                    var _REGISTERNAMESDbAttributeTemp = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(connectionVal, "TB_GN_DIALOG", "REGISTERNAMES");
                    var attributeValidationResult = _REGISTERNAMESDbAttributeTemp.IsValid(newRegName);
                    if (attributeValidationResult == Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed) {
                        e.IsValid = true;
                    } else {
                        e.ErrorMessage = Autodesk.Map.IM.Data.Extensions.GetValidationErrorMessage(_REGISTERNAMESDbAttributeTemp, attributeValidationResult, true, true);
                        e.IsValid = false;
                    }
                };
            }
        }

        /// <summary>
        /// Binding source for the new control name box. Its three rules check the NAME column
        /// definition of TB_GN_CONTROL, require a value, and apply the general name checks.
        /// </summary>
        internal class NewControlNameValidator : ValidationBaseNotify, Autodesk.Map.IM.Data.IExposeConnection
        {
            private Dialog mDialog;
            private string mControlName;


            //-----------------------------------------------------------------------
            public NewControlNameValidator(Dialog dialog)
            {
                if (dialog == null)
                {
                    throw new ArgumentNullException("dialog");
                }
                mDialog = dialog;
            }

            //-----------------------------------------------------------------------
            [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRuleAttribute("TB_GN_CONTROL", "NAME")]
            [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgNewControlNameIsRequired")]
            [ControlNameGeneralValidation]
            public string ControlName
            {
                get { return mControlName; }
                set
                {
                    mControlName = value;
                    this.NotifyAndValidate(ReflectionUtilities.GetPropertyName<NewControlNameValidator, string>(newControlNameVal => newControlNameVal.ControlName));
                }
            }

            public Dialog Dialog
            {
                get { return mDialog; }
            }

            public Autodesk.Map.IM.Data.Provider.Connection Connection
            {
                get { return mDialog.Connection; }
            }
        }

        /// <summary>
        /// Rules cannot be cached because the delegate is bound to the specific validator held in
        /// TargetInstance.
        /// </summary>
        internal class ControlNameGeneralValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {

            private WeakReference _TargetInstance;
            public ControlNameGeneralValidationAttribute() : base()
            {
                this.CanValidationRulesBeCached = false;
            }

            public WeakReference TargetInstance
            {
                get { return this._TargetInstance; }
                set { this._TargetInstance = value; }
            }

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
                var newControlNameVal = TargetInstance.Target as NewControlNameValidator;
                return delegate(object sender, CustomValidationEventArgs e)
                {
                    var strVal = newControlNameVal.ControlName;
                    if (string.IsNullOrEmpty(strVal))
                    {
                        e.IsValid = true;
                        return;
                    }
                    strVal = strVal.Trim().ToUpper();
                    string tmpstr = "";
                    string allowed = "$";
                    foreach (char c in strVal)
                    {
                        tmpstr = c.ToString();
                        if (!char.IsLetterOrDigit(Conversions.ToChar(tmpstr)) & !allowed.Contains(tmpstr))
                        {
                            e.ErrorMessage = Forms.Designer.My.Resources.Resources.ValidationMsgControlNameContainsInvalidCharacter;
                            e.IsValid = false;
                            return;
                        }
                    }

                    if (newControlNameVal.Dialog.Controls.Contains(strVal))
                    {
                        e.ErrorMessage = string.Format(Forms.Designer.My.Resources.Resources.NameAlreadyExist, strVal);
                        e.IsValid = false;
                        return;
                    }

                    if (string.Compare(Strings.Left(strVal, 1), "$", false) != 0)
                    {
                        e.ErrorMessage = Forms.Designer.My.Resources.Resources.TheNamehasToBeginWith;
                        e.IsValid = false;
                        return;
                    }

                    e.IsValid = true;
                };
            }
        }
	}
}
