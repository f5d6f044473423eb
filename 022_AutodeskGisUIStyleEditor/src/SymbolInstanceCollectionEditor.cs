/*
 * Shows a collection of symbol instances as an owner-drawn list of previews, with a toolbar to
 * add, delete and reorder them. The list is shown in reverse collection order, so list index k
 * maps to collection index Count - 1 - k, and the last instance in the collection appears at the
 * top. SetContents must be called first: it attaches to the collection and to each instance, and
 * every later collection change rebuilds the list and, for line and area geometry, renumbers
 * rendering passes. SelectionChanged tells the host which instance is selected; ignoreIndexChanges
 * suppresses it while an item is being moved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Map.HiPPI;

namespace Autodesk.Gis.UI.StyleEditor
{
	internal class SymbolInstanceCollectionEditor : UserControl
	{
		private IStyleEditorContext context;
		private GeometryContextType geometryType;
		private SymbolInstanceCollection instances;
		private SymbolizationType symbolsToDisplay;
		private Autodesk.Gis.StylePreview.StylePreview stylePreview;
		private SizeContext sizeContext;
		/// <summary>
		/// Set only during a move, so that the remove and insert (each rebuilds the list and resets
		/// the selection) do not raise SelectionChanged for intermediate selections.
		/// </summary>
		private bool ignoreIndexChanges;

		private IContainer components;
		private Panel panelExpanded;
		private ListBox listBox;
		private ToolStrip toolStrip;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonUp;
		private ToolStripButton toolStripButtonDown;
		private ToolStripLabel toolStripLabelSymbolAndStyle;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripDropDownButton toolStripDropDownButtonAdd;
		private ToolStripMenuItem toolStripMenuItemBorder;
		private ToolStripMenuItem toolStripMenuItemFill;

		[Browsable(true)]
		public event EventHandler SelectionChanged;

		public SymbolInstanceCollectionEditor()
		{
			InitializeComponent();
			// Scales the 16-pixel toolbar images by the DPI factor; for example, a factor of 1.5
			// gives 24 by 24.
			toolStrip.ImageScalingSize = new Size((int)(16 * HiDpi.GetDpiScalingValue()), (int)(16 * HiDpi.GetDpiScalingValue()));
			toolStripDropDownButtonAdd.AutoSize = true;
			toolStripButtonDelete.AutoSize = true;
			toolStripButtonUp.AutoSize = true;
			toolStripButtonDown.AutoSize = true;
		}

		public void SetContents(IStyleEditorContext context, GeometryContextType geometry, SymbolInstanceCollection instances, SymbolizationType symbolsToDisplay)
		{
			this.context = context;
			this.geometryType = geometry;
			this.symbolsToDisplay = symbolsToDisplay;

			// Handlers are removed from the previous collection and its instances before the new
			// ones are attached, so repeated calls never leave duplicate or stale subscriptions.
			if (this.instances != null)
			{
				this.instances.CollectionChanged -= new NotifyCollectionChangedEventHandler(OnInstanceCollectionChanged);
				foreach (SymbolInstance si in this.instances)
				{
					si.ModelChanged -= new EventHandler(instance_ModelChanged);
				}
			}

			this.instances = instances;

			if (this.instances != null)
			{
				this.instances.CollectionChanged += new NotifyCollectionChangedEventHandler(OnInstanceCollectionChanged);
				foreach (SymbolInstance si in this.instances)
				{
					si.ModelChanged += new EventHandler(instance_ModelChanged);
				}
			}

			// Only area geometry offers the border/fill choice; for point and line, clicking the
			// button adds directly.
			this.toolStripDropDownButtonAdd.ShowDropDownArrow = (geometry == GeometryContextType.Area);
			this.toolStripMenuItemBorder.Visible = this.toolStripMenuItemFill.Visible = (geometry == GeometryContextType.Area);

			ReloadListBox();
			EnableButtons();
		}

		public SizeContext SizeContext
		{
			set { this.sizeContext = value; }
		}

		public SymbolInstance SelectedInstance
		{
			// Null when nothing is selected, for example when the list is empty.
			get { return this.listBox.SelectedItem as SymbolInstance; }
		}

		//Handle add, delete, and move events from the ObservableCollection representing the symbol instances
		private void OnInstanceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only the first element of NewItems or OldItems is handled, which matches the
			// single-item Add, Insert and RemoveAt calls made in this control.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				((e.NewItems[0]) as SymbolInstance).ModelChanged += new EventHandler(instance_ModelChanged);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				((e.OldItems[0]) as SymbolInstance).ModelChanged -= new EventHandler(instance_ModelChanged);
			}

			if ((this.geometryType == GeometryContextType.Line) || (this.geometryType == GeometryContextType.Area))
			{
				// The rendering pass equals the collection index, so after any change the passes
				// run 0..Count-1 with no gaps. With three instances, the bottom list row gets "0"
				// and the top row gets "2".
				for (int i = 0; i < this.instances.Count; ++i)
				{
					instances[i].RenderingPass = i.ToString();
				}
			}
			ReloadListBox();
		}

		//Re-display the list of symbols
		private void ReloadListBox()
		{
			this.listBox.SuspendLayout();

			this.listBox.Items.Clear();

			foreach (SymbolInstance si in this.instances)
			{
				this.listBox.Items.Insert(0, si);//the cross-section fills are rendered bottom first.  For now just make it appear that way here, rather than technically changing the rendering order
			}

			if (this.listBox.Items.Count > 0)
			{
				// Each rebuild selects the top row, which raises SelectedIndexChanged unless
				// ignoreIndexChanges is set.
				this.listBox.SelectedIndex = 0;
			}

			this.listBox.ResumeLayout();
		}

		//Used to monitor changes to each symbol instance
		private void instance_ModelChanged(object sender, EventArgs e)
		{
			// Repaints so that the previews reflect the instance's edited model without rebuilding
			// the list.
			this.listBox.Invalidate();
		}

		//Enable/disable buttons to operate on existing items
		private void EnableButtons()
		{
			this.toolStripButtonDelete.Enabled = (this.listBox.SelectedIndex != -1);
			this.toolStripButtonUp.Enabled = (this.listBox.SelectedIndex > 0);//reverse layer order
			// When the list is empty, SelectedIndex is -1 and -1 < -1 is false, so all three
			// buttons are disabled.
			this.toolStripButtonDown.Enabled = (this.listBox.SelectedIndex < (this.listBox.Items.Count - 1));//reverse layer order
		}

		private void toolStripDropDownButtonAdd_Click(object sender, EventArgs e)
		{
			// For area geometry, the button only opens its menu; the Border and Fill items call
			// this handler with themselves as sender.
			if ((sender == (object)toolStripDropDownButtonAdd) && (geometryType == GeometryContextType.Area))
				return;
			SimpleSymbolDefinition symbol;
			SymbolInstance instance;
			if (this.geometryType == GeometryContextType.Point)
			{
				symbol = DefaultSymbolizations.CreatePointSymbol();
				DefaultSymbolizations.AddPointUsage(symbol);
				instance = DefaultSymbolizations.CreateInstance(symbol, GeometryContextType.Point);
			}
			else if (this.geometryType == GeometryContextType.Line)
			{
				symbol = DefaultSymbolizations.CreateLineSymbol();
				DefaultSymbolizations.AddLineUsage(symbol);
				instance = DefaultSymbolizations.CreateInstance(symbol, GeometryContextType.Line);
			}
			else//Area
			{
				if (sender == (object)toolStripMenuItemFill)
				{
					symbol = DefaultSymbolizations.CreateAreaSymbol();
					DefaultSymbolizations.AddAreaUsage(symbol);
					instance = DefaultSymbolizations.CreateInstance(symbol, GeometryContextType.Area);
				}
				else
				{
					// A border is a line symbol wrapped in an area-context instance.
					symbol = DefaultSymbolizations.CreateLineSymbol();
					DefaultSymbolizations.AddLineUsage(symbol);
					instance = DefaultSymbolizations.CreateInstance(symbol, GeometryContextType.Area);
				}
			}

			instance.SizeContext = this.sizeContext;

			// Appending to the end of the collection places the new item at list row 0, which the
			// next line selects.
			instances.Add(instance);
			this.listBox.SelectedIndex = 0; //Select topmost

			EnableButtons();
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			int index = this.listBox.SelectedIndex; //Remember old value
			// Converts the list row to a collection index. For example, with 3 items, row 2 maps
			// to index 0. The collection-changed handler has rebuilt the list by the time the next
			// line runs.
			int i = instances.Count - 1 - index;
			instances.RemoveAt(i);
			// True when the bottom row was deleted. With 3 items, deleting row 2 leaves 2 rows, so
			// row 1 is selected. Deleting the only row selects -1.
			if (index == this.listBox.Items.Count)
			{
				this.listBox.SelectedIndex = index - 1; //Select the (possibly new) last item
				if ((this.listBox.SelectedIndex == -1) && (this.SelectionChanged != null))
				{
					// After the rebuild, the list is already empty, so setting the index to -1 may
					// not change it and may not raise SelectedIndexChanged; the event is raised
					// here so the host can clear its page.
					this.SelectionChanged(this, EventArgs.Empty); //Force an update when going from deleting in a list to an empty list
				}
			}
			else
			{
				this.listBox.SelectedIndex = index; //Select the 'next' item
			}
			EnableButtons();
		}

		private void toolStripButtonUp_Click(object sender, EventArgs e)
		{
			SymbolInstance instance = this.listBox.SelectedItem as SymbolInstance;
			int index = this.listBox.SelectedIndex;
			// Moving up in the list means moving later in the collection. With 3 items, row 1 is
			// index 1; it is reinserted at index 2 and therefore shows at row 0.
			int i = instances.Count - 1 - index;
			this.ignoreIndexChanges = true;
			instances.RemoveAt(i);
			instances.Insert(i + 1, instance);
			this.listBox.SelectedIndex = index - 1;
			this.ignoreIndexChanges = false;
			EnableButtons();
		}

		private void toolStripButtonDown_Click(object sender, EventArgs e)
		{
			SymbolInstance instance = this.listBox.SelectedItem as SymbolInstance;
			int index = this.listBox.SelectedIndex;
			int i = instances.Count - 1 - index;
			this.ignoreIndexChanges = true;
			instances.RemoveAt(i);
			// Moving down means moving earlier in the collection. The button is disabled on the
			// bottom row, so i - 1 is at least 0 here.
			instances.Insert(i - 1, instance);
			this.listBox.SelectedIndex = index + 1;
			this.ignoreIndexChanges = false;
			EnableButtons();
		}

		//Need this to fire whenever Symbol Instance is selected
		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ((!this.ignoreIndexChanges) && (this.SelectionChanged != null))
			{
				this.SelectionChanged(this, EventArgs.Empty);//Causes Style Editor to show new Symbol Instance editor page
			}
			EnableButtons();
		}

		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			SolidBrush brush = new SolidBrush(Color.White);
			e.Graphics.FillRectangle(brush, e.Bounds);
			brush.Dispose();

			if (e.Index >= 0)
			{
				SymbolInstance item = listBox.Items[e.Index] as SymbolInstance;
				if (item != null)
				{
					// The preview renderer is created on the first draw, using the control's
					// horizontal DPI, so the context from SetContents must already be set.
					if (this.stylePreview == null)
					{
						Graphics g = this.CreateGraphics();
						this.stylePreview = new Autodesk.Gis.StylePreview.StylePreview(this.context.StylePreviewContext, "", "", (int)g.DpiX);
						this.stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
						this.stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
						g.Dispose();
					}
					Bitmap img = this.stylePreview.CreateBitmap(item, e.Bounds.Width, e.Bounds.Height, Color.White);
					e.Graphics.DrawImage(img, e.Bounds.Left, e.Bounds.Top);
				}
			}

			if ((e.State & DrawItemState.Selected) > 0)
			{
				// A 2-pixel outline marks a focused list, 1 pixel otherwise. The rectangle is
				// inset by 1 and shrunk by 3 so that the pen stays inside the item bounds.
				float width = this.listBox.Focused ? 2 : 1;
				Pen pen = new Pen(Color.Blue, width);
				Rectangle rect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Width - 3, e.Bounds.Height - 3);
				e.Graphics.DrawRectangle(pen, rect);
				pen.Dispose();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// Drops the cached preview renderer so that it is not reused after disposal.
			this.stylePreview = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child controls and wires their events; the same add handler serves the add
		/// button and both menu items.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolInstanceCollectionEditor));
			this.panelExpanded = new Panel();
			this.listBox = new ListBox();
			this.toolStrip = new ToolStrip();
			this.toolStripLabelSymbolAndStyle = new ToolStripLabel();
			this.toolStripButtonDelete = new ToolStripButton();
			this.toolStripDropDownButtonAdd = new ToolStripDropDownButton();
			this.toolStripMenuItemBorder = new ToolStripMenuItem();
			this.toolStripMenuItemFill = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripButtonUp = new ToolStripButton();
			this.toolStripButtonDown = new ToolStripButton();
			this.panelExpanded.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// panelExpanded
			//
			resources.ApplyResources(this.panelExpanded, "panelExpanded");
			this.panelExpanded.Controls.Add(this.listBox);
			this.panelExpanded.Controls.Add(this.toolStrip);
			this.panelExpanded.Name = "panelExpanded";
			//
			// listBox
			//
			resources.ApplyResources(this.listBox, "listBox");
			this.listBox.DrawMode = DrawMode.OwnerDrawFixed;
			this.listBox.FormattingEnabled = true;
			this.listBox.Name = "listBox";
			this.listBox.DrawItem += new DrawItemEventHandler(this.listBox_DrawItem);
			this.listBox.SelectedIndexChanged += new EventHandler(this.listBox_SelectedIndexChanged);
			//
			// toolStrip
			//
			this.toolStrip.CanOverflow = false;
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.toolStripLabelSymbolAndStyle,
				this.toolStripButtonDelete,
				this.toolStripDropDownButtonAdd,
				this.toolStripSeparator1,
				this.toolStripButtonUp,
				this.toolStripButtonDown});
			this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = ToolStripRenderMode.System;
			//
			// toolStripLabelSymbolAndStyle
			//
			resources.ApplyResources(this.toolStripLabelSymbolAndStyle, "toolStripLabelSymbolAndStyle");
			this.toolStripLabelSymbolAndStyle.Name = "toolStripLabelSymbolAndStyle";
			//
			// toolStripButtonDelete
			//
			this.toolStripButtonDelete.Alignment = ToolStripItemAlignment.Right;
			this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButtonDelete_Click);
			//
			// toolStripDropDownButtonAdd
			//
			this.toolStripDropDownButtonAdd.Alignment = ToolStripItemAlignment.Right;
			this.toolStripDropDownButtonAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButtonAdd.DropDownItems.AddRange(new ToolStripItem[] {
				this.toolStripMenuItemBorder,
				this.toolStripMenuItemFill});
			resources.ApplyResources(this.toolStripDropDownButtonAdd, "toolStripDropDownButtonAdd");
			this.toolStripDropDownButtonAdd.Name = "toolStripDropDownButtonAdd";
			this.toolStripDropDownButtonAdd.ShowDropDownArrow = false;
			this.toolStripDropDownButtonAdd.Click += new EventHandler(this.toolStripDropDownButtonAdd_Click);
			//
			// toolStripMenuItemBorder
			//
			this.toolStripMenuItemBorder.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripMenuItemBorder.Name = "toolStripMenuItemBorder";
			resources.ApplyResources(this.toolStripMenuItemBorder, "toolStripMenuItemBorder");
			this.toolStripMenuItemBorder.Click += new EventHandler(this.toolStripDropDownButtonAdd_Click);
			//
			// toolStripMenuItemFill
			//
			this.toolStripMenuItemFill.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripMenuItemFill.Name = "toolStripMenuItemFill";
			resources.ApplyResources(this.toolStripMenuItemFill, "toolStripMenuItemFill");
			this.toolStripMenuItemFill.Click += new EventHandler(this.toolStripDropDownButtonAdd_Click);
			//
			// toolStripSeparator1
			//
			this.toolStripSeparator1.Alignment = ToolStripItemAlignment.Right;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			//
			// toolStripButtonUp
			//
			this.toolStripButtonUp.Alignment = ToolStripItemAlignment.Right;
			resources.ApplyResources(this.toolStripButtonUp, "toolStripButtonUp");
			this.toolStripButtonUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonUp.Name = "toolStripButtonUp";
			this.toolStripButtonUp.Click += new EventHandler(this.toolStripButtonUp_Click);
			//
			// toolStripButtonDown
			//
			this.toolStripButtonDown.Alignment = ToolStripItemAlignment.Right;
			resources.ApplyResources(this.toolStripButtonDown, "toolStripButtonDown");
			this.toolStripButtonDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDown.Name = "toolStripButtonDown";
			this.toolStripButtonDown.Click += new EventHandler(this.toolStripButtonDown_Click);
			//
			// SymbolInstanceCollectionEditor
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.panelExpanded);
			this.MinimumSize = new Size(280, 2);
			this.Name = "SymbolInstanceCollectionEditor";
			this.panelExpanded.ResumeLayout(false);
			this.panelExpanded.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
