using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor;

/// <summary>
/// An editor to ease the creation of label collections.
/// </summary>
internal class LabelCollectionEditor : UserControl
{
  /// <summary>
  /// Initializes a new instance of the LabelCollectionEditor class.
  /// </summary>
  public LabelCollectionEditor()
  {
    InitializeComponent();

    // Make the UI DPI aware
    double dpi = HiDpi.GetDpiScalingValue();
    // Scale the designer sizes by the DPI factor, e.g. at 1.5 the tool images become 24 px and the
    // tiles 93 px instead of 16 and 62.
    int toolSize = Convert.ToInt32(16 * dpi);
    int itemSize = Convert.ToInt32(62 * dpi);
    toolStrip.ImageScalingSize = new Size(toolSize, toolSize);
    toolStripButtonAdd.AutoSize = true;
    toolStripButtonDelete.AutoSize = true;
    listView.TileSize = new Size(itemSize, itemSize);
  }

  /// <summary>
  /// Specifies the object being edited as well as the editing context.
  /// </summary>
  /// <param name="context">
  /// The style editor data.
  /// </param>
  /// <param name="geometry">
  /// The feature class geometry type.
  /// </param>
  /// <param name="instances">
  /// Describes how to draw the contents of the editbox.
  /// </param>
  /// <param name="symbolsToDisplay">
  /// The type of symbols that can be selected in the editor.
  /// </param>
  public void SetContents(IStyleEditorContext context, GeometryContextType geometry,
                          SymbolInstanceCollection instances, SymbolizationType symbolsToDisplay)
  {
    // Remove ourselves from watching model changes.
    if (this.instances != null)
    {
      // Unhook the previous collection and its instances first, so edits to objects no longer
      // shown cannot re-render thumbnails in this control.
      this.instances.CollectionChanged -= OnInstanceCollectionChanged;
      foreach (SymbolInstance instance in this.instances)
      {
        instance.ModelChanged -= instance_ModelChanged;
      }
    }

    this.context = context;
    this.geometryType = geometry;
    this.instances = instances;
    this.symbolsToDisplay = symbolsToDisplay;

    // Add ourselves to watch model changes.
    if (this.instances != null)
    {
      // Every instance present now is watched here; instances added later are hooked in
      // OnInstanceCollectionChanged.
      this.instances.CollectionChanged += OnInstanceCollectionChanged;
      foreach (SymbolInstance instance in this.instances)
      {
        instance.ModelChanged += instance_ModelChanged;
      }
    }

    // Creates a preview bitmap only once.
    if (stylePreview == null)
    {
      // AcMapStyleEngine's DPI X configuration setting.
      Graphics g = CreateGraphics();

      // The preview is built only on the first call, so it keeps the StylePreviewContext of the
      // first context passed in, even if later calls pass another context.
      stylePreview = new Autodesk.Gis.StylePreview.StylePreview(this.context.StylePreviewContext, "", "", (int)g.DpiX);
      stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
      stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));

      // Dispose now.
      g.Dispose();
    }

    // Select the first, if any.
    if (instances.Count > 0)
      selectedInstance = instances[0];
    else
      selectedInstance = null;

    // The list must be rebuilt before EnableButtons, because both read the selection just set
    // above.
    ReloadlistView();
    EnableButtons();
  }

  /// <summary>
  /// Gets/sets the sizecontext for the instances.
  /// </summary>
  public SizeContext SizeContext
  {
    // Only read when a new instance is created in toolStripButtonAdd_Click; existing instances
    // keep their own size context.
    set { sizeContext = value; }
  }

  /// <summary>
  /// Gets the currently selected instance.
  /// </summary>
  /// <value>
  /// The SymbolInstance of the list item that is currently selected, or
  /// null if no instance is selected.
  /// </value>
  public SymbolInstance SelectedInstance
  {
    get { return selectedInstance; }
  }

  /// <summary>
  /// Event raised when the available selection changes to another item.
  /// </summary>
  [Browsable(true)]
  public event EventHandler? SelectionChanged;

  /// <summary>
  /// The style editor context.
  /// </summary>
  private IStyleEditorContext? context;

  /// <summary>
  /// The geometry type used by all the instances.
  /// </summary>
  private GeometryContextType geometryType;

  /// <summary>
  /// The collection of symbol instances being edited.
  /// </summary>
  private SymbolInstanceCollection? instances;

  /// <summary>
  /// Allowed symbolization types.
  /// </summary>
  private SymbolizationType symbolsToDisplay;

  /// <summary>
  /// The style preview to display a thumbnail of the Label symbol.
  /// </summary>
  private Autodesk.Gis.StylePreview.StylePreview? stylePreview;

  /// <summary>
  /// The size context used for the visualization of the style.
  /// </summary>
  private SizeContext? sizeContext;

  /// <summary>
  /// Ignore own changes.
  /// </summary>
  private bool ignoreChanges;

  /// <summary>
  /// The currently selected instance.
  /// </summary>
  private SymbolInstance? selectedInstance;

  /// <summary>
  /// Handles adding instances when instances are added.
  /// </summary>
  private void OnInstanceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
  {
    // Update instances which are watched for changes.
    if (e.Action == NotifyCollectionChangedAction.Add)
      ((SymbolInstance)e.NewItems![0]!).ModelChanged += instance_ModelChanged;
    else if (e.Action == NotifyCollectionChangedAction.Remove)
      ((SymbolInstance)e.OldItems![0]!).ModelChanged -= instance_ModelChanged;

    // Display the items.
    ReloadlistView();
    // Runs after every collection change, so the add and delete handlers see a list view that
    // already matches the collection.
    EnableButtons();
  }

  /// <summary>
  /// Reload the view.
  /// </summary>
  private void ReloadlistView()
  {
    this.listView.SuspendLayout();
    this.listView.Items.Clear();
    foreach (SymbolInstance instance in this.instances!)
    {
      // The thumbnail is cached under the instance hash code, so it is rendered once and reused
      // until instance_ModelChanged replaces it.
      string imageKey = FindSymbolImage(instance);

      // Add a new item.
      ListViewItem item = new ListViewItem("", imageKey);

      // Associate the item with a style.
      item.Tag = instance;

      // Add it to the view.
      this.listView.Items.Add(item);
    }

    // Items were added while layout was suspended, so the view is laid out once rather than once
    // per item.
    this.listView.ResumeLayout();
  }

  /// <summary>
  /// Updates the image when the underlying instance changes.
  /// </summary>
  private void instance_ModelChanged(object? sender, EventArgs e)
  {
    // Skipped while listView_SelectedIndexChanged raises SelectionChanged, so model changes made
    // by its subscribers do not re-render a thumbnail.
    if (!this.ignoreChanges)
    {
      SymbolInstance? instance = null;
      // Only the selected item, or the first item when none is selected, gets a new image; the
      // others keep their cached bitmap.
      if (this.selectedInstance != null)
        instance = this.selectedInstance;
      else if (this.listView.Items.Count > 0)
        instance = (SymbolInstance?)this.listView.Items[0].Tag;

      if (instance != null)
      {
        string key = instance.GetHashCode().ToString();
        var bitmap = RenderLabel(instance);
        // Remove before adding so only one image is stored under the key and a later lookup by key
        // finds the new bitmap.
        this.imageList.Images.RemoveByKey(key);
        this.imageList.Images.Add(key, bitmap);
      }
    }
  }

  /// <summary>
  /// Enables/disables the add/delete buttons based on current selection.
  /// </summary>
  private void EnableButtons()
  {
    this.toolStripButtonDelete.Enabled = (this.selectedInstance != null);
  }

  /// <summary>
  /// Adds a new instance to the collection.
  /// </summary>
  private void toolStripButtonAdd_Click(object sender, EventArgs e)
  {
    SimpleSymbolDefinition symbol;
    // check if the symbolization is TextLabel then set the
    // symbol as text symbol else as a point symbol
    if (this.symbolsToDisplay == SymbolizationType.TextLabel)
      symbol = DefaultSymbolizations.CreateTextSymbol()!;
    else
      symbol = DefaultSymbolizations.CreatePointSymbol()!;

    // check true/false for displaying the label
    DefaultSymbolizations.AddUsageForLabels(symbol, this.geometryType,
                                            this.symbolsToDisplay == SymbolizationType.TextLabel);

    // create the symbol instance
    var instance = DefaultSymbolizations.CreateLabelInstance(symbol, this.geometryType);
    // The new instance takes this editor's size context, which must have been set through
    // SizeContext before any add.
    instance.SizeContext = this.sizeContext.Value;

    // Set before the Add below, because Add raises CollectionChanged, which reloads the list and
    // sets the buttons from this field.
    this.selectedInstance = instance;

    // Add to styles collection.
    this.instances!.Add(instance);

    // we are currently entering the label definition  for the first time, fire selection changed event
    if (this.instances!.Count == 1 && SelectionChanged != null)
      SelectionChanged.Invoke(this, EventArgs.Empty);
  }

  /// <summary>
  /// Removes the selected instance from the collection.
  /// </summary>
  private void toolStripButtonDelete_Click(object sender, EventArgs e)
  {
    // The replacement is the first other instance in collection order, or null if the deleted one
    // was the only instance.
    SymbolInstance instance = this.selectedInstance!;
    this.selectedInstance = null;

    // Attempt to select a different item.
    for (int i = 0; i < instances!.Count; i++)
    {
      if (this.instances[i] != instance)
      {
        this.selectedInstance = this.instances[i];
        break;
      }
    }

    // Remove from instances collection.
    this.instances.Remove(instance);

    // no entry is present in the list, hence fire the event to close the dialog
    if (this.listView.Items.Count == 0 && SelectionChanged != null)
      SelectionChanged.Invoke(this, EventArgs.Empty);

    EnableButtons();
  }

  /// <summary>
  /// Selection handler.
  /// </summary>
  private void listView_SelectedIndexChanged(object sender, EventArgs e)
  {
    // Set for the whole notification so thumbnails are not re-rendered while subscribers react to
    // the new selection.
    this.ignoreChanges = true;

    if (this.listView.SelectedItems.Count > 0)
    {
      // Keep the currently selected instance.
      this.selectedInstance = (SymbolInstance?)this.listView.SelectedItems[0].Tag;

      // Notify event.
      if (SelectionChanged != null)
        SelectionChanged.Invoke(this, EventArgs.Empty);
    }

    // An empty selection, such as clicking blank space, keeps the previous selectedInstance and
    // raises no event.
    this.ignoreChanges = false;

    EnableButtons();
  }

  /// <summary>
  /// Finds the key for an symbol's image, creating one if it doesn't
  /// already exist in the list. The provided instance is used to create the image.
  /// </summary>
  /// <param name="instance">The instance being sampled.</param>
  /// <returns>The image index in imagelist</returns>
  private string FindSymbolImage(SymbolInstance instance)
  {
    // Instances with the same hash code share one cached image.
    string key = instance.GetHashCode().ToString();

    // Check if already exists.
    if (!this.imageList.Images.ContainsKey(key))
    {
      var bitmap = RenderLabel(instance);
      this.imageList.Images.Add(key, bitmap);
    }

    return key;
  }

  /// <summary>
  /// Generates a thumbnail for the point, label or line symbol
  /// represented by the instance.
  /// </summary>
  /// <param name="instance">The instance to preview.</param>
  /// <returns>The bitmap.</returns>
  private Bitmap? RenderLabel(SymbolInstance instance)
  {
    // Copy the instance, so that we can safely modify it without
    // effecting the original instance.
    SymbolInstance labelInstance = (instance.Clone() as SymbolInstance)!;

    // The label needs to display regardless of point usage, but the point
    // usage still needs to be defined.
    if (labelInstance.SimpleSymbolDefinition != null)
    {
      // The preview is made from a clone, so replacing the point usage here leaves the edited
      // instance untouched.
      labelInstance.SimpleSymbolDefinition.PointUsage = new PointUsage();
    }
    else if (labelInstance.CompoundSymbolDefinition != null)
    {
      // For a compound symbol, every simple symbol gets a new point usage, not only the first.
      foreach (SimpleSymbol sym in labelInstance.CompoundSymbolDefinition.SimpleSymbols)
      {
        sym.SimpleSymbolDefinition.PointUsage = new PointUsage();
      }
    }

    // Now create the thumbnail
    var bitmap = this.stylePreview!.CreateBitmap(labelInstance, imageList.ImageSize.Width,
                                                 imageList.ImageSize.Height, Color.White);

    return bitmap;
  }

  /// <summary>
  /// Draws the item's image centered in the list view item.
  /// </summary>
  private void listView_DrawItem(object sender, DrawListViewItemEventArgs e)
  {
    SymbolInstance? instance = (SymbolInstance?)e.Item.Tag;
    // Compare with selectedInstance, not the item's selected state, so the highlight follows this
    // editor's own selection.
    Color back = (instance == this.selectedInstance) ? Color.DarkBlue : Color.White;
    Brush brush = new SolidBrush(back);
    e.Graphics.FillRectangle(brush, e.Bounds);
    brush.Dispose();

    string imageKey = FindSymbolImage(instance!);

    // Centre the image in the tile, e.g. a 62 px tile and a 48 px image give an offset of 7 px;
    // the division is integer.
    float imgX = e.Bounds.Left + (e.Bounds.Width - imageList.ImageSize.Width) / 2;
    float imgY = e.Bounds.Top + (e.Bounds.Height - imageList.ImageSize.Height) / 2;

    e.Graphics.DrawImage(imageList.Images[imageKey], imgX, imgY);
  }

  /// <summary>
  /// Release clean-up.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }

    // Release the style preview memory explicitly.
    this.stylePreview = null;

    // Only the preview reference is dropped here; the image list and controls are released through
    // components and the base class.
    base.Dispose(disposing);
  }

  #region Generated Code

  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer? components;
  private System.Windows.Forms.ToolStrip toolStrip;
  private System.Windows.Forms.ToolStripButton toolStripButtonAdd;
  private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
  private System.Windows.Forms.ListView listView;
  private System.Windows.Forms.ImageList imageList;
  private System.Windows.Forms.ToolStripLabel toolStripLabelSymbolAndStyle;

  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources =
      new System.ComponentModel.ComponentResourceManager(typeof(LabelCollectionEditor));

    this.toolStrip = new System.Windows.Forms.ToolStrip();
    this.toolStripLabelSymbolAndStyle = new System.Windows.Forms.ToolStripLabel();
    this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
    this.toolStripButtonAdd = new System.Windows.Forms.ToolStripButton();
    this.listView = new System.Windows.Forms.ListView();
    this.imageList = new System.Windows.Forms.ImageList(this.components);

    this.toolStrip.SuspendLayout();
    this.SuspendLayout();

    // 
    // toolStrip
    // 
    this.toolStrip.CanOverflow = false;
    this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
    this.toolStrip.Items.AddRange
    (
      new System.Windows.Forms.ToolStripItem[]
      {
        this.toolStripLabelSymbolAndStyle, this.toolStripButtonDelete, this.toolStripButtonAdd
      }
    );
    this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
    resources.ApplyResources(this.toolStrip, "toolStrip");
    this.toolStrip.Name = "toolStrip";
    this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;

    // 
    // toolStripLabelSymbolAndStyle
    // 
    resources.ApplyResources(this.toolStripLabelSymbolAndStyle, "toolStripLabelSymbolAndStyle");
    this.toolStripLabelSymbolAndStyle.Name = "toolStripLabelSymbolAndStyle";

    // 
    // toolStripButtonDelete
    // 
    this.toolStripButtonDelete.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
    this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
    this.toolStripButtonDelete.Name = "toolStripButtonDelete";
    this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);

    // 
    // toolStripButtonAdd
    // 
    this.toolStripButtonAdd.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
    this.toolStripButtonAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
    resources.ApplyResources(this.toolStripButtonAdd, "toolStripButtonAdd");
    this.toolStripButtonAdd.Name = "toolStripButtonAdd";
    this.toolStripButtonAdd.Click += new System.EventHandler(this.toolStripButtonAdd_Click);

    // 
    // listView
    // 
    this.listView.Activation = System.Windows.Forms.ItemActivation.OneClick;
    resources.ApplyResources(this.listView, "listView");
    this.listView.LargeImageList = this.imageList;
    this.listView.MultiSelect = false;
    this.listView.Name = "listView";
    this.listView.OwnerDraw = true;
    this.listView.TileSize = new System.Drawing.Size(62, 62);
    this.listView.UseCompatibleStateImageBehavior = false;
    this.listView.View = System.Windows.Forms.View.Tile;
    this.listView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listView_DrawItem);
    this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);

    // 
    // imageList
    // 
    this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
    HiDpi.LoadImageListDpiAware(this.imageList, "imageList", resources);
    this.imageList.TransparentColor = Color.Transparent;

    // 
    // LabelCollectionEditor
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    this.Controls.Add(this.listView);
    this.Controls.Add(this.toolStrip);
    this.MinimumSize = new System.Drawing.Size(280, 2);
    this.Name = "LabelCollectionEditor";
    this.toolStrip.ResumeLayout(false);
    this.toolStrip.PerformLayout();
    this.ResumeLayout(false);
    this.PerformLayout();
  }

  #endregion // Generated Code
}
