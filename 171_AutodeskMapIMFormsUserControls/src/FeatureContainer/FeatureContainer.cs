/*
 * A Windows Forms panel that shows a titled, expandable grid of feature items, a strip of recently
 * used features, and New, More and context menus built from attributes on extension components.
 * The grid's selection, list and column events keep the title count, menu enable states and
 * history labels current. Before any menu item is shown it is registered in a database feature
 * container record, found by the control's Name, so Document and SecurityKey must be set first.
 * History entries are ToolStrip items tagged with HistoryItemInfo, kept newest first and separated
 * by rebuilt separators. Menu and history handlers run later through BeginInvoke, and their
 * exceptions go to the configurable handler or the exception dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.FeatureContainers;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception.DbException;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Collections.Generic;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;
using JetBrains.Annotations;
using DbFeatureContainer = Autodesk.Map.IM.Data.Doc.FeatureContainers.FeatureContainer;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureContainer
{
  using PictureBox = System.Windows.Forms.PictureBox;
  using Panel = System.Windows.Forms.Panel;
  using Label = System.Windows.Forms.Label;
  using Control = System.Windows.Forms.Control;
  /// <summary>
  /// Expandable panel that ties a feature grid, a history strip and attribute-driven menus to a
  /// database feature container record; instances sort by DisplayIndex through the IComparable
  /// implementations.
  /// </summary>
  [DebuggerDisplay("Name = {Name}")]
  public class FeatureContainer : ExpandablePanel.ExpandablePanel, IFeatureContainer, IComparable, IComparable<IFeatureContainer>
  {

    #region private member: readonly
    /// <summary>
    /// Class-wide log4net logger for debug traces of container loading, feature class assignment
    /// and handler registration.
    /// </summary>
    private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(FeatureContainer));

    /// <summary>
    /// Height in pixels given to the resize handle in the constructor; it is also added to
    /// MinimumSize while the content is visible.
    /// </summary>
    private static readonly int resizeHandleHeight = 2;
    /// <summary>
    /// Slack of 2 pixels, rescaled by ControlHiPPIHelper for the current DPI, added to the measured
    /// width of the history label text.
    /// </summary>
    private static readonly int avoidWordWrapWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);

    #endregion
    #region private member: non readonly
    /// <summary>
    /// Lower bound for the title label width; neither updateTitle nor TitleMinWidth sets the label
    /// narrower than this.
    /// </summary>
    private int titleLabelMinWidth = 70;
    /// <summary>
    /// Mouse position inside the resize handle at the last left-button press;
    /// resizeHandle_MouseMove measures the drag distance from it.
    /// </summary>
    private Point initialPosition;
    /// <summary>
    /// Shared minimum size, height 25, applied to the header and history panels in
    /// InitializeComponent.
    /// </summary>
    private Size panelMinimumSize = new Size(0, 25);
    private bool expanded = true;
    private string _title = String.Empty;
    /// <summary>
    /// Maximum number of history entries AddHistory keeps; values below zero act as zero.
    /// </summary>
    private int _historyMaxCount = 5;
    private bool resizable = true;
    private bool showHistory = true;
    /// <summary>
    /// Set by other code in the assembly while columns are being set up; while true, column
    /// reorders do not trigger RefreshHistory.
    /// </summary>
    internal bool initColumns = false;
    private Document document;
    /// <summary>
    /// True while the history strip is frozen, in which case AddHistory and ClearHistory do
    /// nothing.
    /// </summary>
    private bool historyMenuLocked;
    /// <summary>
    /// Re-entrancy guard: while set, updateSeparator returns at once, so the ItemAdded and
    /// ItemRemoved handlers do not rebuild separators during AddHistory or during updateSeparator's
    /// own inserts and removals.
    /// </summary>
    private bool suspendHistory;
    /// <summary>
    /// Handler attributes for history clicks, kept sorted; their count decides which kind of button
    /// AddHistory creates for an entry.
    /// </summary>
    private readonly List<FeatureContainerHistoryClickedHandlerAttribute> historyClickAttributes = new List<FeatureContainerHistoryClickedHandlerAttribute>(5);
    /// <summary>
    /// Can be set only once; together with Document it is required by RegisterContainer and by
    /// every menu-adding method.
    /// </summary>
    private string securityKey;
    /// <summary>
    /// Explicitly assigned feature classes; null means the FeatureClasses getter derives them from
    /// the grid's supported items.
    /// </summary>
    private FeatureClass[] featureClasses;
    /// <summary>
    /// Ordering key used by CompareTo.
    /// </summary>
    private int displayIndex;
    private string iconPath;
    private bool iconVisible;
    /// <summary>
    /// Custom action passed to the HandleException extension for menu, history and grid exceptions.
    /// </summary>
    private CustomAction exceptionHandler;
    /// <summary>
    /// Caps how many attribute values RefreshHistory joins into an entry's label; the loop stops
    /// only once more than this many have been added.
    /// </summary>
    private const int historyAttributesCount = 2;

    #endregion
    #region Designer member
    private System.ComponentModel.IContainer components;
    private AcMapThemedFeatureContainerLabel titleLabel;
    private PictureBox iconPictureBox;
    private Panel historyPanel;
    private Label resizeHandle;
    private AcMapThemedTBGridView tbGridView;
    private AcMapThemedFeatureContainerLabel historyLabel;
    private PictureBox historyLock;
    private AcMapThemedToolStrip historyMenu;
    private AcMapThemedToolStrip topMenu;
    private ToolStripMenuItem testToolStripMenuItem;
    private ToolStripDropDownButton mnuNewDropDown;
    private ToolStripDropDownButton mnuMore;
    private ToolStripButton mnuNew;
    private ToolStripSeparator mnuMoreSeparator;
    private ToolStripSeparator mnuNewSeparator;
    private ToolTip toolTip;
    #endregion

    #region Event delegates/events
    #endregion
    #region EventHandler
    /// <summary>
    /// Raised after the grid selection changes, before the More menu enable states are recomputed.
    /// </summary>
    public event EventHandler SelectionChanged;
    /// <summary>
    /// Receives grid data errors; without a subscriber the failing operation is cancelled instead.
    /// </summary>
    public event DataGridViewDataErrorEventHandler DataError;
    /// <summary>
    /// Raised for each item added or changed in Items, and for every item after a reset, while list
    /// change notifications are suppressed.
    /// </summary>
    public event FeatureContainerItemAddedEventHandler ItemAdded;
    #region Drag and Drop
    /// <summary>
    /// The drag and drop events below are re-raised unchanged from the grid, with the grid as
    /// sender.
    /// </summary>
    public event DynamicPropertyItemDragEventHandler ItemDragDrop;
    public event DynamicPropertyItemDragCancelHandler ItemDragStarting;
    public event EventHandler ItemDragStarted;
    public event EventHandler ItemDragFinished;
    public event DynamicPropertyItemDragEventHandler ItemDragOver;
    public event GiveFeedbackEventHandler ItemGiveFeedback;
    #endregion
    #region Click
    /// <summary>
    /// Occurs when history item is clicked.
    /// </summary>
    public event HistoryFeatureContainerFunction HistoryClicked;
    #endregion
    #region Splitter
    /// <summary>
    /// Raised when the resize handle is double-clicked, with the handle as sender.
    /// </summary>
    public event EventHandler SplitterDoubleClick; 
    #endregion
    /// <summary>
    /// Re-raised from the grid's ShowOptionDialog event with this container as sender.
    /// </summary>
    public event EventHandler ShowOptionDialog;
    #endregion
    #region C'Tor
    /// <summary>
    /// Builds the child controls, matches the tool strip colours to the panel and wires grid and
    /// menu events; the New and More buttons stay hidden until menu attributes are added.
    /// </summary>
    public FeatureContainer()
    {
      this.InitializeComponent();

      // Both tool strips copy the panel's back and fore colours once, at construction.
      this.historyMenu.BackColor = topMenu.BackColor = this.BackColor;
      this.historyMenu.ForeColor = topMenu.ForeColor = this.ForeColor;
      this.resizeHandle.Height = resizeHandleHeight;
      this.PanelContent.Name = "PanelContent";
      this.PanelTitle.MinimumSize = new Size(0, 25);
      this.PanelTitle.Name = "PanelTitle";
      // Items is the grid's binding list; its changes keep the title count, the menu states and
      // ItemAdded in step.
      this.Items.ListChanged += new ListChangedEventHandler(this.Items_ListChanged);
      
      // Each forwarder copies the event field into a local before the null check, so an
      // unsubscribe between the check and the call cannot lead to invoking null.
      this.tbGridView.ItemDragDrop += delegate(object sender, DynamicPropertyItemDragEventArgs e)
      {
        var handler = ItemDragDrop;
        if (handler != null)
          handler(sender, e);
      };

      this.tbGridView.ItemDragStarting += delegate(object sender, DynamicPropertyItemDragCancelEventArgs e)
      {
        var handler = ItemDragStarting;
        if (handler != null)
          handler(sender, e);
      };
      
      this.tbGridView.ItemDragStarted += delegate(object sender, EventArgs e)
      {
        var handler = ItemDragStarted;
        if (handler != null)
          handler(sender, e);
      };

      this.tbGridView.ItemDragFinished += delegate(object sender, EventArgs e)
      {
        var handler = ItemDragFinished;
        if (handler != null)
          handler(sender, e);
      };

      this.tbGridView.ItemDragOver += delegate(object sender, DynamicPropertyItemDragEventArgs e)
      {
        var handler = ItemDragOver;
        if (handler != null)
          handler(sender, e);
      };

      this.tbGridView.ItemGiveFeedback += delegate(object sender, GiveFeedbackEventArgs e)
      {
        var handler = ItemGiveFeedback;
        if(handler != null)
          handler(sender, e);
      };
      
      // PrepareMenuItemArgs appends this container to the args of the grid's menu handlers.
      this.tbGridView.PrepareMenuItemArgs += this.DataGridView_PrepareMenuItemArgs;
      this.tbGridView.MouseDoubleClick += this.DataGridView_MouseDoubleClick;
      this.tbGridView.DataError += this.DataGridView_DataError;

      // All three stay hidden until AddNewMenuItems or AddMoreMenuItems has entries to show.
      this.mnuMore.Visible = this.mnuNew.Visible = this.mnuNewDropDown.Visible = false;
      // Enable states of the More entries are recomputed every time its drop-down opens.
      this.mnuMore.DropDown.Opening += this.MenuMore_Opening;
      ((ToolStrip)mnuMore.DropDown).ItemClicked += this.MoreMenu_ItemClicked;
      ((ToolStrip)mnuNewDropDown.DropDown).ItemClicked += this.NewMenu_ItemClicked;
      this.mnuNew.Click += this.NewMenu_Clicked;
    }
    #endregion
    #region Delegates
    #region EventHandler
    #endregion  
    #endregion  
    #region Events
    #endregion
    #region Properties
    /// <summary>
    /// The grid backing this container; created in InitializeComponent and never null afterwards.
    /// </summary>
    [NotNull]
    public ITBGridView TBGridView
    {
      get { return this.tbGridView; }
    }
    [DefaultValue(true)]
    public override bool Expanded
    {
      get { return expanded; }
      set
      {
        // The base panel and the local field are set together, and the top menu is shown only
        // while the panel is expanded.
        base.Expanded = this.expanded = value;
        if(value)
        {
          this.topMenu.Visible = true;
        }
        else
        {
          this.topMenu.Visible = false;
        }

      }
    }
    [Browsable(false)]
    [DefaultValue(null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Document Document
    {
      get { return this.document; }
      set
      {
        this.document = value;
        // Assigning a document re-runs RegisterContainer, which creates or synchronises the
        // database container once SecurityKey is also set.
        RegisterContainer();
      }
    }
    public string SecurityKey
    {
      get { return this.securityKey; }
      set
      {
        // Only the first non-empty value is accepted; any later assignment throws, even one with
        // the same value.
        if(!String.IsNullOrEmpty(this.securityKey))
          throw new InvalidOperationException("SecurityKey can not be changed");

        this.securityKey = value;
        // Registration runs here as well, so the container record exists as soon as both Document
        // and SecurityKey are known, in whichever order they are set.
        RegisterContainer();
      }
    }
    [Browsable(false)]
    [DefaultValue(null)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FeatureClass[] FeatureClasses
    {
      get
      {
        // Without an explicit assignment the classes are derived on every call from the grid's
        // supported FeaturePropertyItems; other item kinds are ignored and duplicates are kept.
        if(featureClasses == null)
        {
          DynamicPropertyItem[] items = this.SupportedDynamicPropertyItems;
          List<FeatureClass> featureClasses = new List<FeatureClass>(items.Length);
          for (int i = 0; i < items.Length; i++)
          {
            if(items[i] is FeaturePropertyItem)
              featureClasses.Add(((FeaturePropertyItem) items[i]).Feature.FeatureClass);
          }
          return featureClasses.ToArray();
        }
        else
          return featureClasses;
      }
      set
      {
        // The field is kept so the getter returns this array instead of re-deriving it.
        this.featureClasses = value;
        Log.DebugFormat("Assigned new FeatureClasses to the FeatureContainer {0}", this.Title);

        List<DynamicPropertyItem> items = new List<DynamicPropertyItem>(featureClasses.Length);
        Log.DebugFormat("Create FeaturePropertyItems to assign it to TBGridView");
        foreach (var fc in featureClasses)
        {
          // Each class gets a template item wrapping a new Feature with FID -1.
          var xx = new FeaturePropertyItem(new Feature(fc, -1L));
          items.Add(xx);
        }

        Log.DebugFormat("Assign the instantiated FeaturePropertyItems to the TBGridView");
        // Assigned straight to the grid rather than through this class's
        // SupportedDynamicPropertyItems setter, which would clear featureClasses again.
        this.TBGridView.SupportedDynamicPropertyItems = items.ToArray();
        // A container with no title and exactly one feature class takes that class's caption as
        // its title.
        if (String.IsNullOrEmpty(this.Title) && this.FeatureClasses.Length == 1)
        {
          this.Title = this.FeatureClasses[0].Caption;
        }
      }
    }
    public DynamicPropertyItem[] SupportedDynamicPropertyItems
    {
      get { return this.TBGridView.SupportedDynamicPropertyItems; }
      set
      {
        this.TBGridView.SupportedDynamicPropertyItems = value;
        // Setting explicit items drops any assigned feature classes, so the getter derives them
        // from these items from now on.
        if(value != null)
          this.featureClasses = null;
      }
    }
    [DefaultValue(null)]
    [Localizable(true)]
    public string Title
    {
      get { return this._title; }
      set
      {
        this._title = value;
        // The label text, including the item count, is recomputed before the database is touched.
        this.updateTitle();
        if (this.Document != null)
        {
          // The caption is written back to the database container with the same Name only when the
          // Update privilege is granted and the record exists.
          if(this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(PrivilegeType.Update) == true)
          {
            DbFeatureContainer featureContainer =
              this.Document.Connection.FeatureContainerBase.Containers[this.Name];
            if (featureContainer != null)
            {
              featureContainer.Caption = value;
              featureContainer.Update();
            }
          }
        }
      }
    }
    [DefaultValue(5)]
    public int HistoryMaxCount
    {
      get { return this._historyMaxCount; }
      set
      {
        this._historyMaxCount = value;
        // Existing entries are relabelled; entries beyond a lower limit stay until the next
        // AddHistory trims the list.
        this.RefreshHistory();
      }
    }
    [DefaultValue(0)]
    public int DisplayIndex
    {
      get { return displayIndex; }
      set { displayIndex = value; }
    }
    [DefaultValue(70)]
    public int TitleMinWidth
    {
      get { return titleLabelMinWidth; }
      set
      {
        this.titleLabelMinWidth = value;
        // Only ever widens the label; a larger current width is kept.
        this.titleLabel.Width = Math.Max(this.titleLabel.Width, this.titleLabelMinWidth);
      }
    }
    /// <summary>
    /// returns a fixed top menu with a new and a more entry
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public ToolStrip TopMenu
    {
      get { return topMenu; }
    }
    internal List<MenuItemAttribute> MoreMenuItemAttributes
    {
      get
      {
        // Attributes are gathered recursively from the menu items of the More drop-down.
        List<MenuItemAttribute> menuItemAttributes = new List<MenuItemAttribute>(this.mnuMore.DropDown.Items.Count);
        CollectAllMenuItemAttributes(this.mnuMore.DropDown.Items, menuItemAttributes);
        return menuItemAttributes;
      }
    }

    internal List<MenuItemAttribute> NewMenuItemAttributes
    {
      get
      {
        List<MenuItemAttribute> menuItemAttributes = new List<MenuItemAttribute>(this.mnuMore.DropDown.Items.Count);
        // The single New button keeps its attribute in Tag, so that attribute is listed before the
        // drop-down's entries.
        if (this.mnuNew.Tag is MenuItemAttribute)
          menuItemAttributes.Add((MenuItemAttribute)this.mnuNew.Tag);
        CollectAllMenuItemAttributes(this.mnuNewDropDown.DropDown.Items, menuItemAttributes);
        return menuItemAttributes;
      }
    }

    internal List<MenuItemAttribute> ContextMenuItemAttributes
    {
      get
      {
        // Without a context menu there are no context attributes to report.
        if(this.tbGridView.ContextMenuStrip == null)
          return new List<MenuItemAttribute>(0);

        List<MenuItemAttribute> menuItemAttributes = new List<MenuItemAttribute>(this.mnuMore.DropDown.Items.Count);
        CollectAllMenuItemAttributes(this.tbGridView.ContextMenuStrip.Items, menuItemAttributes);
        return menuItemAttributes;
      }
    }
    [Localizable(true)]
    [DefaultValue(null)]
    public string IconPath
    {
      get { return iconPath; }
      set
      {
        this.iconPath = value;
        if (!String.IsNullOrEmpty(value))
        {
          // The icon is loaded through TiffFactory and, when Update is allowed, stored as the
          // database container's image; an empty path only clears the picture and leaves the
          // database unchanged.
          this.iconPictureBox.Image = TiffFactory.GetImage(this.iconPath, true, true);
          if(this.Document != null && this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(PrivilegeType.Update) == true)
          {
            var featureContainer = this.Document.Connection.FeatureContainerBase.Containers[this.Name];
            if (featureContainer != null)
            {
              featureContainer.Image = value;
              featureContainer.Update();
            }
          }
        }
        else
        {
          this.iconPictureBox.Image = null;
        }
      }
    }
    public bool IconVisible
    {
      get { return this.iconVisible; }
      // Field and picture visibility are set together; Load applies the field to the picture
      // again.
      set { this.iconPictureBox.Visible = this.iconVisible = value; }
    }
    [DefaultValue(true)]
    public bool Resizable
    {
      get { return this.resizable; }
      set { this.resizeHandle.Visible = this.resizable = value; }
    }

    [DefaultValue(false)]
    public bool HistoryMenuLocked
    {
      get { return this.historyMenuLocked; }
      set
      {
        // In the designer only the value is stored; at runtime toggleLock also swaps the lock
        // image.
        if (this.DesignMode)
        {
          this.historyMenuLocked = value;
        }
        else
        {
          this.toggleLock(value);
        }
      }
    }

    [DefaultValue(true)]
    public bool ShowHistory
    {
      get { return this.showHistory; }
      // Hiding the panel also lowers MinimumSize the next time the content panel's visibility
      // changes.
      set { this.historyPanel.Visible = this.showHistory = value; }
    }

    [DefaultValue(null)]
    public FeaturePropertyItemBindingList Items
    {
      get { return this.TBGridView.Items; }
    }

    public ICollection<DynamicPropertyItem> SelectedItems
    {
      get { return this.TBGridView.SelectedItems; }
    }

    public CustomAction ExceptionHandler
    {
      set
      {
        this.exceptionHandler = value;
        // Grid exceptions are routed through HandleGridViewException only after a handler has been
        // assigned here.
        this.tbGridView.ExceptionHandler = this.HandleGridViewException;
      }
    }



    #endregion
    #region Event handling
    #region Event handler: DataGridView

    /// <summary>
    /// Double-clicking a row that is already selected opens forms for all selected features.
    /// </summary>
    private void DataGridView_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      //call the HitTest method to get data about the clicked point
      var hit = this.tbGridView.HitTest(e.X, e.Y);

      // HitTest returns RowIndex -1 for headers and empty space, so such clicks are ignored.
      if (hit.RowIndex != -1)
      {
        //Get the row that the user clicked in
        var row = this.tbGridView.Rows[hit.RowIndex];

        //Only show the form when the row is selected, if not selected the cell was not clicked or not until now.
        if (row.Selected)
        {
          ShowSelectedFeaturesInDialog();
        }
      }
    }
    private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      // Calls from other threads are marshalled synchronously to the UI thread and handled there.
      if (this.InvokeRequired)
      {
        this.Invoke(new DataGridViewDataErrorEventHandler(this.DataGridView_DataError), sender, e);
      }
      else
      {
        // Without a DataError subscriber the failing operation is cancelled.
        if (this.DataError != null)
          this.DataError(this, e);
        else
          e.Cancel = true;
      }
    }
    private void DataGridView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new DataGridViewColumnEventHandler(this.DataGridView_ColumnDisplayIndexChanged), sender, e);
      }
      else
      {
        // Column order decides which attributes feed the history labels, so entries are rebuilt
        // unless columns are still being initialised.
        if (!this.initColumns)
        {
          this.RefreshHistory();
        }
      }
    }
    #endregion
    private void TBGridView_ShowOptionDialog(object sender, EventArgs e)
    {
      OnShowOptionDialog(e);
    }
    private void TBGridView_SelectionChanged(object sender, EventArgs e)
    {
      // Subscribers see the new selection before the More items' enable states are recomputed.
      OnSelectionChanged(e);
      this.RefreshMenuItemEntriesEnableState();
    }
    private void Items_ListChanged(object sender, ListChangedEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new ListChangedEventHandler(this.Items_ListChanged), sender, e);
      }
      else
      {
        // Single-item adds and changes raise ItemAdded for the item at NewIndex; empty lists and
        // negative indices are skipped.
        if((e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemChanged) 
          && this.ItemAdded != null && this.Items.Count > 0 && e.NewIndex >= 0)
        {
          using (FeatureContainerItemAddedEventArgs args = new FeatureContainerItemAddedEventArgs(this.Items[e.NewIndex]))
          {
            try
            {
              // List change notifications are off while the handler runs, so edits it makes to the
              // list do not re-enter this method; finally turns them back on even if the handler
              // throws.
              this.Items.RaiseListChangedEvents = false;
              this.ItemAdded(this, args);
            }
            finally
            {
              this.Items.RaiseListChangedEvents = true;
            }
          }
        }
        else if(e.ListChangedType == ListChangedType.Reset && this.ItemAdded != null && this.Items.Count > 0)
        {
          try
          {
            this.Items.RaiseListChangedEvents = false;
            foreach (var dynamicItem in this.Items)
            {
              using (FeatureContainerItemAddedEventArgs args = new FeatureContainerItemAddedEventArgs(dynamicItem))
              {
                this.ItemAdded(this, args);
              }
            }
          }
          finally
          {
            this.Items.RaiseListChangedEvents = true;
          }
        }
        // Runs for every kind of change, keeping the More enable states and the count in the title
        // current.
        this.RefreshMenuItemEntriesEnableState();
        this.updateTitle();
      }
    }
    #endregion
    #region Control event handler
    /// <summary>
    /// Load always starts with the history unlocked, loads the expand and collapse images, sets the
    /// minimum height and sizes the history label to its text.
    /// </summary>
    private void FeatureContainer_Load(object sender, EventArgs e)
    {
      Log.DebugFormat("Load Container {0}", this.Title);

      this.toggleLock(false);
      this.ExpandImage = TiffFactory.GetImage(TiffNames.expand.ToString(), true, true);
      this.CollapseImage = TiffFactory.GetImage(TiffNames.collapse.ToString(), true, true);

      iconPictureBox.Visible = this.iconVisible;

      // Called once directly so MinimumSize is correct before the first visibility change arrives.
      this.contentPanel_VisibleChanged(null, EventArgs.Empty);
      this.contentPanel.VisibleChanged += new EventHandler(this.contentPanel_VisibleChanged);
      this.RefreshHistory();
      AcMapThemedFeatureContainerLabel label = historyLabel;
      Graphics g = label.CreateGraphics();
      // Label width is the measured text width plus avoidWordWrapWidth; text measuring 48.4 pixels
      // rounds to 48 and gives 50 at standard DPI.
      int widthInt = Convert.ToInt32(g.MeasureString(label.Text, label.Font).Width);
      label.Width = widthInt + avoidWordWrapWidth; 
    }
    private void contentPanel_VisibleChanged(object sender, EventArgs e)
    {
      // Minimum height is the header alone when collapsed; with content visible the heights of the
      // history panel and resize handle are added if they are shown, so header 25, history 25 and
      // handle 2 give 52.
      int height = this.headerPanel.Height;

      if (this.contentPanel.Visible)
      {
        height += this.historyPanel.Visible ? this.historyPanel.Height : 0;
        height += this.resizeHandle.Visible ? this.resizeHandle.Height : 0;

        this.MinimumSize = new Size(this.MinimumSize.Width, height);
      }
      else
        this.MinimumSize = new Size(this.MinimumSize.Width, height);
    }
    private void resizeHandle_MouseDown(object sender, MouseEventArgs e)
    {
      // Only the left button starts a drag.
      if (e.Button == MouseButtons.Left)
        this.initialPosition = e.Location;
    }
    private void resizeHandle_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Each move adds the distance from the press point to Height; pressing at Y=1 and moving
        // to Y=6 adds 5 pixels.
        int delta = e.Location.Y - this.initialPosition.Y;
        this.Height += delta;
      }
    }
    private void historyPanel_Resize(object sender, EventArgs e)
    {
      // Centres the lock icon vertically with equal top and bottom padding: panel 25 and icon 16
      // give (25 - 16) / 2 = 4, while a taller icon gets 0.
      int padY = (this.historyPanel.Height - this.historyLock.Height)/2;
      padY = Math.Max(padY, 0);
      var pad = this.historyLock.Padding;
      this.historyLock.Padding = new Padding(pad.Left, padY, pad.Right, padY);
    }
    private void historyLock_Click(object sender, EventArgs e)
    {
      // Clicking the lock flips the locked state.
      this.toggleLock(!this.historyMenuLocked);
    }
    private void HistoryMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      this.OnHistoryMenuItemClicked(sender, e);
    }
    private void historyMenu_ItemAdded(object sender, ToolStripItemEventArgs e)
    {
      // Separators are rebuilt after each real entry is added; added separators are ignored here,
      // and during AddHistory the suspendHistory flag turns the rebuild into a no-op.
      if (!(e.Item is ToolStripSeparator))
        updateSeparator(this.historyMenu.Items, false, false);
    }
    private void historyMenu_ItemRemoved(object sender, ToolStripItemEventArgs e)
    {
      if (!(e.Item is ToolStripSeparator))
      {
        // A removed entry's item loses the Updated handler and stops raising events; every
        // non-separator entry must carry a HistoryItemInfo Tag or the cast throws.
        var info     = (HistoryItemInfo) e.Item.Tag;
        var item     = info.FeaturePropertyItem;
        item.Updated -= this.HistoryFeatureItem_Updated;

        if (item.RaiseEvents)
          item.RaiseEvents = false;

        // Drop-down entries also lose the click handler AddHistory attached to them.
        if(e.Item is ToolStripDropDownButton)
          ((ToolStripDropDownButton) e.Item).DropDownItemClicked -= this.HistoryMenu_ItemClicked;

        updateSeparator(this.historyMenu.Items, false, false);
      }
    }
    private void historyLabel_FontChanged(object sender, EventArgs e)
    {
      // Recomputes the label width with the same measurement as Load when the font changes.
      AcMapThemedFeatureContainerLabel label = historyLabel;
      Graphics g = label.CreateGraphics();
      int widthInt = Convert.ToInt32(g.MeasureString(label.Text, label.Font).Width);
      label.Width = widthInt + avoidWordWrapWidth; 
    }
    private void resizeHandle_Enter(object sender, EventArgs e)
    {
      // Hovering shows the theme's resize colour; leaving restores the parent's background.
      this.resizeHandle.BackColor = AcMapCurrentTheme.ResizeHandleColor;
    }
    private void resizeHandle_Leave(object sender, EventArgs e)
    {
      this.resizeHandle.BackColor = this.resizeHandle.Parent.BackColor;
    }
    private void resizeHandle_DoubleClick(object sender, EventArgs e)
    {
      if (SplitterDoubleClick != null)
      {
        SplitterDoubleClick(sender, e);
      }
    }
    #endregion
    #region Public methods
    /// <summary>
    /// Removes the grid rows only; history and menus stay as they are.
    /// </summary>
    public void Clear()
    {
      this.tbGridView.Rows.Clear();
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Determine whether the products current theme color should be accessed.
    /// </summary>
    /// <returns></returns>
    private bool IsThemedColorAccessible()
    {
      // Theme colours are only available when a known product is running.
      return ProductInfo.CurrentlyRunning != Product.Unknown;
    }
    /// <summary>
    /// Releases resources. All defined event handler are removed.
    /// </summary>
    private void ReleaseResources()
    {
      // Each control is checked for null before the handlers this class attached are removed.
      if (this.tbGridView != null)
      {
        if(this.tbGridView.Items != null)
          this.tbGridView.Items.ListChanged -= this.Items_ListChanged;
        this.tbGridView.MouseDoubleClick -= this.DataGridView_MouseDoubleClick;
        this.tbGridView.DataError -= this.DataGridView_DataError;
      }
      if (this.mnuMore != null && this.mnuMore.DropDown != null)
      {
        this.mnuMore.DropDown.Opening -= MenuMore_Opening;
        ((ToolStrip)mnuMore.DropDown).ItemClicked -= MoreMenu_ItemClicked;
      }
      if (this.mnuNewDropDown != null && this.mnuNewDropDown.DropDown != null)
      {
        ((ToolStrip)mnuNewDropDown.DropDown).ItemClicked -= NewMenu_ItemClicked;
      }
      if (this.mnuNew != null)
        this.mnuNew.Click -= NewMenu_Clicked;
      if (this.contentPanel != null)
        this.contentPanel.VisibleChanged -= this.contentPanel_VisibleChanged;
      if (this.historyMenu != null)
      {
        // History drop-down buttons lose the click handler added in AddHistory.
        foreach (var item in this.historyMenu.Items)
        {
          if (item is ToolStripDropDownButton)
            ((ToolStripDropDownButton) item).DropDownItemClicked -= this.HistoryMenu_ItemClicked;
          if (item is FeaturePropertyItem)
          {
            ((FeaturePropertyItem)item).PropertyChanged -= this.HistoryFeatureItemPropertyChanged;
            ((FeaturePropertyItem)item).Deleted -= this.HistoryFeatureItemRemoved;
          }
        }
      }
    }
    [CanBeNull]
    private DbFeatureContainer RegisterContainer()
    {
      DbFeatureContainer container = null;
      if (this.Document != null && !String.IsNullOrEmpty(this.SecurityKey))
      {
        FeatureContainerList containers = this.Document.Connection.FeatureContainerBase.Containers;
        // The lookup uses the NAME index of the container list.
        if(!containers.TryGetWithIndex("NAME", this.Name, out container))
        {
          if(containers.IsDatabaseOperationAllowed(PrivilegeType.Select) == true)
          {
            // An empty title is stored as the caption "Not Defined".
            string caption = String.IsNullOrEmpty(this.Title) ? "Not Defined" : this.Title;
            container = new DbFeatureContainer(this.Name, caption, this.SecurityKey);
            container.Image = this.IconPath;
            try
            {
              containers.Add(container);
            }
            catch (UniqueConstraintViolatedException uex)
            {
              if (!containers.TryGetWithIndex("NAME", this.Name, out container))
              {
                throw new UserCurrentlyInUseException(Resources.ExceptionText_DocumentMetatablesHasBeenModifiedFromADiffernetConnection, uex);
              }
              
            }
          }
        }
        else
        {
          // For an existing record, caption and image are written only if one of them differs and
          // the Update privilege is granted.
          container = containers[Name];
          if (this.Document.Connection.FeatureContainerBase.Containers.IsDatabaseOperationAllowed(PrivilegeType.Update) == true)
          {
            bool changed = false;
            var caption = String.IsNullOrEmpty(this.Title) ? "Not Defined" : this.Title;
            // changed accumulates through |=, so a single Update call covers a difference in
            // either value.
            if (changed = container.Caption != caption)
            {
              container.Caption = caption;
            }
            if (changed |= container.Image != this.IconPath)
              container.Image = this.IconPath;
            if (changed)
              container.Update();
          }
        }
      }
      return container;
    }
    private void updateTitle()
    {
      // The label shows "Title (n)"; with no items it shows "(0)" but measures "(00)" to reserve
      // room for two digits, and with 12 items titled Pipes it shows "Pipes (12)", width being
      // text plus left and right margins, at least titleLabelMinWidth.
      Graphics graphics = this.titleLabel.CreateGraphics();
      String extendedTitle = this.Title + " ({0})";
      int width = this.TitleMinWidth;
      if (Items.Count == 0)
      {
        this.titleLabel.Text = String.Format(extendedTitle, "0");
        extendedTitle = String.Format(extendedTitle, "00");
        width = (int)graphics.MeasureString(extendedTitle, this.titleLabel.Font).Width + this.titleLabel.Margin.Left + this.titleLabel.Margin.Right;
      }
      else
      {
        extendedTitle = String.Format(extendedTitle, Items.Count);
        this.titleLabel.Text = extendedTitle;
        width = (int)graphics.MeasureString(extendedTitle, titleLabel.Font).Width + this.titleLabel.Margin.Left + this.titleLabel.Margin.Right;
      }
      this.titleLabel.Width = Math.Max(width, this.titleLabelMinWidth);
    }
    #region History

    /// <summary>
    /// Routes a history click: separators are ignored and a drop-down button's own click does
    /// nothing, its menu items arriving here through DropDownItemClicked; HistoryClicked receives
    /// the entry's feature and an attached attribute's handler receives history menu args, both run
    /// later.
    /// </summary>
    private void OnHistoryMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      if (e.ClickedItem is ToolStripSeparator)
        return;

      if (!(e.ClickedItem is ToolStripDropDownButton))
      {
        if (this.HistoryClicked != null)
        {
          // The feature item is read now, so the deferred call uses the clicked entry even if the
          // menu changes before it runs.
          var historyFeatureItem = ((HistoryItemInfo) e.ClickedItem.Tag).FeaturePropertyItem;
          MethodInvoker invoker = delegate
                                  {
                                    try
                                    {
                                      this.HistoryClickedWrapper(this.HistoryClicked, this, historyFeatureItem.Feature);
                                    }
                                    catch (System.Exception)
                                    {
                                      throw;
                                    }
                                  };
          // BeginInvoke posts the call to the UI message queue, so the handler runs after this
          // click event has returned.
          this.BeginInvoke(invoker);
        }

        if (((HistoryItemInfo) e.ClickedItem.Tag).MenuItemAttribute != null)
        {
          var info             = (HistoryItemInfo) e.ClickedItem.Tag;
          // Handler parameters are captured at click time: this container, then the selected items
          // and features if there are any.
          object[] parameter   = this.GetMenuItemArgsParameter();
          var args = new FeatureContainerHistoryMenuItemEventArgs(
                          new HistoryItem(info.FeaturePropertyItem), 
                          this, 
                          info.MenuItemAttribute,
                          false,
                          parameter);

          args.Items.Add(new HistoryItem(info.FeaturePropertyItem));
          MethodInvoker invoker = delegate
          {
            try
            {
              this.MenuItemHandlerWrapper(args.MenuItemAttribute.MenuItemHandler, this, args);
            }
            catch (System.Exception)
            {
              throw;
            }
          };
          this.BeginInvoke(invoker);
        }
      }
    }
    /// <summary>
    /// Calls a HistoryClicked delegate; exceptions go to HandleException with the document and
    /// custom action, and the exception dialog appears only when that reports no custom handling.
    /// </summary>
    private void HistoryClickedWrapper(HistoryFeatureContainerFunction historyFunction, IFeatureContainer featureContainer, Feature historyFeature)
    {
      try
      {
        historyFunction(featureContainer, historyFeature);
      }
      catch(System.Exception ex)
      {

        bool customHandling = ex.HandleException(this.document, null, exceptionHandler);

        if (!customHandling)
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }
    }
    protected override void OnResize(EventArgs e)
    {
      // The parent is refreshed before the base resize logic runs.
      if (this.Parent != null)
        this.Parent.Refresh();
      base.OnResize(e);
    }
    private void OnShowOptionDialog(EventArgs args)
    {
      if (ShowOptionDialog != null)
      {
        ShowOptionDialog(this, args);
      }
    }
    private void OnSelectionChanged(EventArgs args)
    {
      if (this.SelectionChanged != null)
      {
        this.SelectionChanged(this, args);
      }
    }
    /// <summary>
    /// Puts an entry for the feature at the front of the history unless locked: separators and
    /// entries whose item equals the feature are removed, the new item is inserted at index 0 and
    /// labelled, the list is trimmed to HistoryMaxCount, and separators are rebuilt once in
    /// finally.
    /// </summary>
    public void AddHistory(Feature feature)
    {
      if (!this.historyMenuLocked)
      {
        try
        {
          this.suspendHistory = true;

          // add new feature item
          var historyFeatureItem = new FeaturePropertyItem(feature);

          ToolStripItem historyButton = null;

          for (int i = 0; i < this.historyMenu.Items.Count; i++)
          {
            ToolStripItem item = this.historyMenu.Items[i];
            if (item is ToolStripSeparator)
            {
              this.historyMenu.Items.RemoveAt(i);
            }
            else if(((HistoryItemInfo) item.Tag).FeaturePropertyItem.Equals(feature))
            {
              this.historyMenu.Items.RemoveAt(i);
            }
          }

          // No handler attributes: a plain button whose Tag has no attribute, so a click only
          // raises HistoryClicked.
          if (this.historyClickAttributes.Count == 0)
          {
            historyButton = new AcMapThemedHistoryToolstripButton("NewEntry");
            historyButton.Tag = new HistoryItemInfo(historyFeatureItem, null);
          }
          else if (this.historyClickAttributes.Count == 1)
          {
            // One attribute: a plain button whose click also runs that attribute's handler.
            historyButton = new AcMapThemedHistoryToolstripButton("NewEntry");
            historyButton.Tag = new HistoryItemInfo(historyFeatureItem, this.historyClickAttributes[0]);
          }
          else if (this.historyClickAttributes.Count > 0)
          {
            // Two or more: a drop-down button with one menu item per sorted attribute and a
            // separator wherever the group name changes, compared ignoring case; the button's Tag
            // has no attribute, each menu item's Tag pairs the feature item with its attribute.
            this.historyClickAttributes.Sort();
            historyButton = new ToolStripDropDownButton();
            ToolStripDropDownButton splitButton = historyButton as ToolStripDropDownButton;
            historyButton.Tag = new HistoryItemInfo(historyFeatureItem, null);
            
            ToolStripMenuItem menuItem;
            FeatureContainerHistoryClickedHandlerAttribute historyClickHandler = null;

            List<ToolStripItem> tsItems = new List<ToolStripItem>();
            foreach (var historyAttr in this.historyClickAttributes)
            {
              if (historyClickHandler != null && !historyClickHandler.GroupName.Equals(historyAttr.GroupName, StringComparison.InvariantCultureIgnoreCase))
              {
                tsItems.Add(new ToolStripSeparator());
              }
              menuItem              = new ToolStripMenuItem();
              menuItem.Name         = historyAttr.Key;
              menuItem.Text         = historyAttr.Caption;
              menuItem.Image        = historyAttr.Icon;
              menuItem.ToolTipText  = historyAttr.ToolTip;
              menuItem.Tag = new HistoryItemInfo(historyFeatureItem, historyAttr);
              tsItems.Add(menuItem);
              historyClickHandler = historyAttr;
            }
            if (tsItems.Count > 0)
              splitButton.DropDownItems.AddRange(tsItems.ToArray());
            // Drop-down item clicks go through the same routing as plain history clicks.
            splitButton.DropDownItemClicked += this.HistoryMenu_ItemClicked;
          }
          else
          {
            throw new InvalidOperationException();
          }
          // New entries show text only and may move to the overflow menu when the strip runs out
          // of space.
          historyButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
          historyButton.Overflow = ToolStripItemOverflow.AsNeeded;
          this.historyMenu.Items.Insert(0, historyButton);
          // Labelling can also remove other entries that end up with the same text.
          this.RefreshHistory(historyButton, this.GetHistoryAttributeNames());

          // Separators were removed above, so this counts entries; with limit 5, five entries plus
          // the new one at index 0 make six and the last, oldest one is removed.
          int historyCount = Math.Max(0, this.HistoryMaxCount);
          while (this.historyMenu.Items.Count != 0 && this.historyMenu.Items.Count > historyCount)
          {
            this.historyMenu.Items.RemoveAt(this.historyMenu.Items.Count - 1);
          }
          // connect event handler
          historyFeatureItem.PropertyChanged += this.HistoryFeatureItemPropertyChanged;
          historyFeatureItem.Deleted         += this.HistoryFeatureItemRemoved;

          // Events are switched on so the item's PropertyChanged and Deleted notifications reach
          // this container.
          if (!historyFeatureItem.RaiseEvents)
            historyFeatureItem.RaiseEvents = true;
        }
        finally
        {
          // Separators are rebuilt even when an exception left the method early.
          this.suspendHistory = false;
          updateSeparator(this.historyMenu.Items, false, false);
        }
      }
    }

    /// <summary>
    /// When a history feature is deleted its entries are removed; if the deletion came from a split
    /// the first new feature is added in its place, and after a join the resulting feature is.
    /// </summary>
    private void HistoryFeatureItemRemoved(object sender, DynamicItemEventArgs args)
    {
      if(InvokeRequired)
      {
        this.Invoke(new DynamicItemEventHandler(this.HistoryFeatureItemRemoved), sender, args);
      }
      else
      {
        if(this.RemoveHistoryFeatureItem(sender as FeaturePropertyItem) && args.ItemRelatedEventArgs is FeatureEventArgs)
        {
          FeatureEventArgs fea = (FeatureEventArgs) args.ItemRelatedEventArgs;
          if(fea is FeatureSplitEventArgs)
            this.AddHistory(((FeatureSplitEventArgs) fea).NewFeatures[0]);
          else if(fea is FeatureJoinEventArgs)
            this.AddHistory(((FeatureJoinEventArgs)fea).Feature);
        }
      }
    }

    /// <summary>
    /// Removes every entry whose item equals the given one, scanning from the end; returns true if
    /// at least one was removed.
    /// </summary>
    private bool RemoveHistoryFeatureItem(FeaturePropertyItem historyFeature)
    {
      for (int i = this.historyMenu.Items.Count - 1; i >= 0; i--)
      {
        ToolStripItem item = this.historyMenu.Items[i];
        var historyItemInfo = item.Tag as HistoryItemInfo;
        if (historyItemInfo != null && historyItemInfo.FeaturePropertyItem.Equals(historyFeature))
        {
          this.historyMenu.Items.RemoveAt(i);
          // The recursive call restarts the scan on the changed collection to remove further
          // matches; its result is not needed because one removal already yields true.
          this.RemoveHistoryFeatureItem(historyFeature);
          return true;
        }
      }
      return false;
    }
    private void HistoryFeatureItemPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      // The filter runs before thread marshalling: only changes to a property shown in history
      // labels, compared ignoring case, cause a refresh, and only of the first matching entry.
      IList<string> historyAttributes = this.GetHistoryAttributeNames();
      var attribute = historyAttributes.FirstOrDefault(x => args.PropertyName.Equals(x, StringComparison.InvariantCultureIgnoreCase));
      if (attribute == null) return;

      if(this.InvokeRequired)
      {
        this.Invoke(new PropertyChangedEventHandler(this.HistoryFeatureItemPropertyChanged), sender, args);
      }
      else
      {
        foreach (var item in this.historyMenu.Items)
        {
          var historyItemInfo = ((ToolStripItem)item).Tag as HistoryItemInfo;
          if (historyItemInfo != null && historyItemInfo.FeaturePropertyItem.Equals(sender))
          {
            this.RefreshHistory((ToolStripItem) item, historyAttributes);
            break;
          }
        }
      }
    }
    /// <summary>
    /// Replaces history click handlers by replaying the history: entries are read newest first,
    /// reversed and re-added through AddHistory, which inserts at index 0, so [C, B, A] is replayed
    /// as A, B, C and ends as [C, B, A] with buttons built for the new handlers.
    /// </summary>
    private void AddHistoryClickHandlers(IList<FeatureContainerHistoryClickedHandlerAttribute> historyHandlers,
       List<MenuItemHandler> declinedHandlers)
    {
      // An empty list leaves existing handlers and entries untouched.
      if (historyHandlers.Count == 0) return;

      var historyEntries = GetHistoryEntries();
      historyEntries.Reverse();

      this.ClearHistory();

      Log.Debug("Add new handlers");
      foreach (var historyHandler in historyHandlers)
      {
        // A handler is skipped when it has no delegate, when its delegate was declined by another
        // menu of the same component, or when the attribute is already present.
        if (historyHandler.MenuItemHandler != null &&
            !declinedHandlers.Contains(historyHandler.MenuItemHandler)
            && !this.historyClickAttributes.Contains(historyHandler))
        {
          Log.DebugFormat("Add new HistoryClickHandler \"{0}\"", historyHandler.Key);
          this.historyClickAttributes.Add(historyHandler);
        }
        else
        {
          Log.DebugFormat("HistoryClickHandler handler \"{0}\" was declined by the security settings, no handler defined or already added", historyHandler.Key);
        }
      }

      // Sorted so AddHistory lays out drop-down items in attribute order.
      this.historyClickAttributes.Sort();

      foreach (var historyEntry in historyEntries)
      {
        this.AddHistory(historyEntry);
      }
    }
    public void ClearHistory()
    {
      // A locked history is not cleared.
      if (!this.historyMenuLocked)
      {
        this.historyMenu.Items.Clear();
      }
    }
    /// <summary>
    /// Returns entry features in menu order, newest first; separators and items without a
    /// HistoryItemInfo are skipped.
    /// </summary>
    public List<Feature> GetHistoryEntries()
    {
      List<Feature> features = new List<Feature>(this.historyMenu.Items.Count);

      foreach (ToolStripItem item in this.historyMenu.Items)
      {
        if (item is ToolStripSeparator) continue;
        var info = item.Tag as HistoryItemInfo;
        if (info != null)
        {
          features.Add(info.FeaturePropertyItem.Feature);
        }
      }

      return features;
    }
    /// <summary>
    /// Refresh the displayed history entries for feature property item that was changed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HistoryFeatureItem_Updated(object sender, DynamicItemEventArgs e)
    {
      // Marshals to the UI thread and returns; on that thread the first entry for the updated item
      // is relabelled.
      if (InvokeRequired)
      {
        Invoke(new DynamicItemEventHandler(HistoryFeatureItem_Updated), sender, e);
        return;
      }

      DynamicPropertyItem dynamicPropertyItem = e.Item;

      var historyAttributes = GetHistoryAttributeNames();
      foreach (ToolStripItem item in this.historyMenu.Items)
      {
        var historyItemInfo = item.Tag as HistoryItemInfo;
        if (historyItemInfo != null && historyItemInfo.FeaturePropertyItem.Equals(dynamicPropertyItem))
        {
          this.RefreshHistory(item, historyAttributes);
          break;
        }
      }
    }
    /// <summary>
    /// Names of visible grid columns in display order, excluding FID, FeatureImage and PlaceHolder;
    /// RefreshHistory reads these attributes to build entry labels.
    /// </summary>
    private IList<string> GetHistoryAttributeNames()
    {
      var attributeList      = new List<string>(historyAttributesCount);
      var indexedAttributes  = new SortedDictionary<int, DataGridViewColumn>();

      foreach (DataGridViewColumn dataGridViewColumn in TBGridView.Columns)
      {
        if (dataGridViewColumn.Visible
              && !dataGridViewColumn.Name.Equals("FID", StringComparison.InvariantCultureIgnoreCase)
              && !dataGridViewColumn.Name.Equals("FeatureImage", StringComparison.InvariantCultureIgnoreCase)
              && !dataGridViewColumn.Name.Equals("PlaceHolder", StringComparison.InvariantCultureIgnoreCase))
        {
          // Keyed by DisplayIndex so the SortedDictionary yields the columns left to right as
          // displayed.
          indexedAttributes.Add(dataGridViewColumn.DisplayIndex, dataGridViewColumn);
        }
      }
      
      foreach (var attribute in indexedAttributes.Values)
      {
        attributeList.Add(attribute.Name);
      }

      return attributeList;
    }
    /// <summary>
    /// Relabels every history entry from the current column order; the per-item overload skips
    /// separators.
    /// </summary>
    public void RefreshHistory()
    {
      var historyAttributes = GetHistoryAttributeNames();
      for (int i = 0; i < this.historyMenu.Items.Count; i++)
      {
        var item = this.historyMenu.Items[i];
        this.RefreshHistory(item, historyAttributes);
      }
    }
    /// <summary>
    /// Builds an entry's text from non-empty string values of the given attributes, up to three
    /// because the loop stops once the count exceeds historyAttributesCount, joined by ", ",
    /// falling back to the FID; the tooltip keeps the full text and the label is cut to ten
    /// characters.
    /// </summary>
    private void RefreshHistory(ToolStripItem toolStripItem, IEnumerable<string> attributeNames)
    {
      if (toolStripItem is ToolStripSeparator)
        return;

      var info = (HistoryItemInfo) toolStripItem.Tag;
      var inf  = info.FeaturePropertyItem;
      var sb   = new StringBuilder();

      string textValue;
      int attributePosition = 0;
      foreach (var attribute in attributeNames)
      {
        if (attributePosition > historyAttributesCount)
          break;
        var pd = inf.GetPropertyDescriptor(attribute);
        if (pd != null)
        {
          // Relation attributes show the parent record's value, and a whitespace-only value counts
          // as empty.
          if (pd is RelationAttributePropertyDescriptor)
          {
            textValue = inf.GetParentValue(attribute);
            if (!String.IsNullOrEmpty(textValue))
            {
              if (textValue.Trim().Length == 0)
                textValue = String.Empty;
            }
          }
          else
          {
            // Other values are used only if they are strings; anything else becomes null and is
            // skipped.
            textValue = pd.GetValue(inf) as String;
          }
          if (!String.IsNullOrEmpty(textValue))
          {
            if (sb.Length > 0)
              sb.Append(", ");
            sb.Append(textValue);
            attributePosition++;
          }
        }
      }

      if (sb.Length == 0)
        sb.Append(inf.Feature.FID.ToString());

      string text = sb.ToString().Trim();

      // Example tooltip: "Pipes (42): Main Street 12, DN100".
      toolStripItem.ToolTipText = String.Format("{0} ({1}): {2}", inf.Feature.FeatureClass.Caption, inf.Feature.FID, text);

      // Text longer than 10 characters keeps its first 7 plus "...", so "Main Street 12" becomes
      // "Main St...".
      if (text.Length > 10)
      {
        text = text.Substring(0, 7) + "...";
      }

      text =  String.Format("{0}", text);
      toolStripItem.Text = text;

      // Other entries with identical label text are removed, scanning backwards; the index is
      // re-checked because each removal can also drop separators through the ItemRemoved handler,
      // shrinking the list by more than one.
      for (int i = this.historyMenu.Items.Count - 1; i >= 0; i--)
      {
        if(i < this.historyMenu.Items.Count)
        {
          var item = this.historyMenu.Items[i];
          if (item != toolStripItem && String.Equals(item.Text, text))
          {
            this.historyMenu.Items.RemoveAt(i);
          }
        }
      }
    }
    /// <summary>
    /// Sets the locked state and the matching lock image; returns true when the state actually
    /// changes, computed from the old state before finally assigns the new one.
    /// </summary>
    private bool toggleLock(bool lockMenu)
    {
      try
      {
        if (!this.historyMenuLocked & lockMenu)
          return true;
        if (this.historyMenuLocked & !lockMenu)
          return true;

        return false;
      }
      finally
      {
        this.historyMenuLocked = lockMenu;

        if (this.historyMenuLocked)
        {
          this.historyLock.Image = TiffFactory.GetImage(TiffNames.lock_locked.ToString(), true, true);
        }
        else if(!this.historyMenuLocked)
        {
          this.historyLock.Image = TiffFactory.GetImage(TiffNames.lock_unlocked.ToString(), true, true);
        }
      }
    }
    #endregion
    #region Theme
    /// <summary>
    /// Re-applies theme-dependent images; the grid's theme refresh runs only when a known product
    /// is running.
    /// </summary>
    public void RefreshForTheme()
    {
      //If themes are available, re-init control colors
      if (this.IsThemedColorAccessible())
        this.tbGridView.RefreshForTheme();

      historyLock.Image = TiffFactory.GetImage(TiffNames.lock_locked.ToString(), true, true);
      historyLock.Image = TiffFactory.GetImage(TiffNames.lock_unlocked.ToString(), true, true);

      ExpandImage = TiffFactory.GetImage(TiffNames.expand.ToString(), true, true);
      CollapseImage = TiffFactory.GetImage(TiffNames.collapse.ToString(), true, true);
    }
    #endregion
    #region Menu
    /// <summary>
    /// Rebuilds separators so entries and separators alternate: with startSeparator false the slots
    /// are index 1 and every second index after it, a missing separator is inserted there and one
    /// elsewhere removed, so [A, B, C] becomes [A, |, B, |, C]; a trailing separator is then added
    /// or removed per endSeparator.
    /// </summary>
    private void updateSeparator(ToolStripItemCollection items, bool startSeparator, bool endSeparator)
    {
      if (this.suspendHistory)
        return;

      try
      {
        this.suspendHistory = true;


        int start = (!startSeparator) ? 1 : 0;
        for (int i = 0; i < items.Count; i++)
        {
          // start advances by two once the loop has passed it, pointing to the next separator
          // slot.
          if (i > start)
            start += 2;
          
          if (i == start && !(items[i] is ToolStripSeparator))
          {
            items.Insert(start, new ToolStripSeparator());
          }
          else if(i != start && items[i] is ToolStripSeparator)
          {
            items.RemoveAt(i);
          }
        }
        if (endSeparator && items.Count > 0 && !(items[items.Count - 1] is ToolStripSeparator))
          items.Add(new ToolStripSeparator());
        else if (!endSeparator && items.Count > 0 && items[items.Count - 1] is ToolStripSeparator)
          items.RemoveAt(items.Count - 1);
      }
      finally
      {
        this.suspendHistory = false;
      }
    }
    #endregion
    #region Selection handling
    ///<summary> Opens or activate forms for the selected features in the grid </summary>
    public void ShowSelectedFeaturesInDialog()
    {
      //Call open form only once for each feature class and for a collection of feature ids
      //If all selected features are in the same fc, only one form will be opened

      var selection = this.SelectedItems;
      // Selected features are grouped by feature class so each class's form opens once, filtered
      // to all its selected FIDs; items that are not features are ignored.
      if (selection.Count > 0)
      {
        var featureSets = new Dictionary<FeatureClass, List<long>>(10);
        foreach (var item in selection)
        {
          if (item is FeaturePropertyItem)
          {
            var feature = ((FeaturePropertyItem) item).Feature;
            if (!featureSets.ContainsKey(feature.FeatureClass))
            {
              featureSets.Add(feature.FeatureClass, new List<long>(20));
            }
            featureSets[feature.FeatureClass].Add(feature.FID);
          }
        }
        foreach (var featureSet in featureSets)
        {
          this.showForm(featureSet.Key, featureSet.Value);
        }
      }
    }
    /// <summary>
    /// Shows the dialog for the given feature class and apply the given filter. 
    /// If the dialog is already opened reset only the filter.
    /// </summary>
    /// <param name="featureClass">Feature class of the dialog to show.</param>
    /// <param name="featureFIDs">FIDs to filter for the dialog</param>
    private void showForm(FeatureClass featureClass, List<long> featureFIDs)
    {
      // Nothing happens if the document has no dialog for the class or no FIDs are given.
      var diag = this.Document.Dialogs.Item(featureClass);
      if (diag == null || featureFIDs.Count == 0) return;

      // Builds fid in ('1','2',...) lists joined by or; the split fires at the 1000th FID before
      // it is appended, so the first list holds 999 and later ones 1000 each, and 1500 FIDs give
      // 999 and 501.
      StringBuilder filterText = new StringBuilder("fid in (");
      var c = 1;
      foreach (var fid in featureFIDs)
      {
        if ((c++%1000) == 0)
        {
          // Drops the trailing comma before closing the current list.
          filterText.Remove(filterText.Length - 1, 1);
          filterText.Append(") ");
          filterText.Append("or fid in (");
        }
        filterText.AppendFormat("'{0}',", fid);
      }
      var filter = filterText.ToString().TrimEnd(',') + ")";
      
      // An open dialog just gets the new filter and is activated; a closed one is shown.
      diag.Filter = filter;
      if (diag.Visible)
      {
        diag.Activate();
      }
      else
        diag.Show();
    }

    /// <summary>
    /// Gets a <see cref="FeatureList"/> for the selected features.
    /// </summary>
    /// <returns>The <see cref="FeatureList"/> for the selected features.</returns>
    public FeatureList GetSelectedFeatures()
    {
      var result = new FeatureList();
      FeaturePropertyItem item = null;

      foreach (var dynamicItem in this.SelectedItems)
      {
        // Items in the selection that are not features are skipped.
        item = dynamicItem as FeaturePropertyItem;
        if (item != null)
          result.Add(item.Feature);
      }

      return result;
    }
    #endregion  
    /// <summary>
    /// Applies the <see cref="FeatureContainerNewMenuItemAttribute"/>, <see cref="FeatureContainerMoreMenuItemAttribute"/>
    /// and <see cref="FeatureContainerHistoryClickedHandlerAttribute"/> attributes to this feature container.
    /// </summary>
    /// <param name="component">An instance of the menu extension.</param>
    /// <param name="featureContainerKey">The key of the feature container to extend.</param>
    public void ExtendMenu(object component, string featureContainerKey)
    {
      // Items flagged HideIfMapNotAvailable are dropped unless the running product is AutoCAD.
      bool hideIfMapNotAvailable = !(Product.AutoCAD == ProductInfo.CurrentlyRunning);

      // Collects handlers of attributes not applied here: other container keys, map-only items
      // outside AutoCAD, and items refused by user-group restrictions; history click handlers
      // sharing one of these delegates are not added later.
      List<MenuItemHandler> declinedHandlers = new List<MenuItemHandler>();
      // Collect all FeatureContainerMoreMenuItemAttributes from the object and apply it to this feature container
      var moreMenuItems = MenuItemAttribute
          .GetMenuItemAttributes<FeatureContainerMoreMenuItemAttribute>(component, true);

      List<MenuItemAttribute> dic = new List<MenuItemAttribute>(moreMenuItems.Count);
      foreach (FeatureContainerMoreMenuItemAttribute attr in moreMenuItems)
      {
        var mapCompatible = !(attr.HideIfMapNotAvailable && hideIfMapNotAvailable);
        
        if (String.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase) && mapCompatible)
        {
          dic.Add(attr);
        }
        else
        {
          declinedHandlers.Add(attr.MenuItemHandler);
        }
      }
      // Restricted More items are removed by RegisterMenuItem, and their handlers join the
      // declined list.
      declinedHandlers.AddRange(this.AddMoreMenuItems(dic));

      // Collect all FeatureContainerNewMenuItemAttribute from the object and apply it to this feature container
      var newMenuItems = MenuItemAttribute
          .GetMenuItemAttributes<FeatureContainerNewMenuItemAttribute>(component, true);

      dic = new List<MenuItemAttribute>(newMenuItems.Count);
      foreach (FeatureContainerNewMenuItemAttribute attr in newMenuItems)
      {
        var mapCompatible = !(attr.HideIfMapNotAvailable && hideIfMapNotAvailable);

        if (String.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase) && mapCompatible)
        {
          dic.Add(attr);
        }
        else
        {
          declinedHandlers.Add(attr.MenuItemHandler);
        }
      }
      // AddNewMenuItems has no early return for an empty list, so this step needs Document and
      // SecurityKey even when the component declares no New items.
      declinedHandlers.AddRange(this.AddNewMenuItems(dic));


      // Collect all FeatureContainerContextMenuItemAttribute from the object and apply it to this feature container
      var contextMenuItems = MenuItemAttribute
          .GetMenuItemAttributes<FeatureContainerContextMenuItemAttribute>(component, true);

      dic = new List<MenuItemAttribute>(contextMenuItems.Count);
      foreach (FeatureContainerContextMenuItemAttribute attr in contextMenuItems)
      {
        var mapCompatible = !(attr.HideIfMapNotAvailable && hideIfMapNotAvailable);

        if (String.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase) && mapCompatible)
        {
          dic.Add(attr);
        }
        else
        {
          declinedHandlers.Add(attr.MenuItemHandler);
        }
      }
      declinedHandlers.AddRange(this.AddContextMenuItem(dic));


      // Collect all FeatureContainerHistoryClickedHandlerAttribute from the object and apply it to this feature container
      var historyClickAttributes = MenuItemAttribute
          .GetMenuItemAttributes<FeatureContainerHistoryClickedHandlerAttribute>(component, true);

      // History attributes are filtered the same way but failures are not declined; this step runs
      // last because it needs the complete declined list.
      var clickAttributes = new List<FeatureContainerHistoryClickedHandlerAttribute>(historyClickAttributes.Count);
      foreach (FeatureContainerHistoryClickedHandlerAttribute attr in historyClickAttributes)
      {
        var mapCompatible = !(attr.HideIfMapNotAvailable && hideIfMapNotAvailable);
        
        if (String.Equals(attr.FeatureContainerKey, featureContainerKey, StringComparison.InvariantCultureIgnoreCase) && mapCompatible)
        {
          clickAttributes.Add(attr);
        }
      }
      this.AddHistoryClickHandlers(clickAttributes, declinedHandlers);

    }
    /// <summary>
    /// Adds given <see cref="FeatureContainerNewMenuItemAttribute"/>.
    /// Use this method to add the <see cref="FeatureContainerNewMenuItemAttribute"/>
    /// one by one to the feature container.
    /// </summary>
    /// <param name="menuItemAttribute"></param>
    public void AddNewMenu(FeatureContainerNewMenuItemAttribute menuItemAttribute)
    {
      // Handlers declined by the single-item call are discarded.
      this.AddNewMenuItems(new MenuItemAttribute[] { menuItemAttribute });
    }
    /// <summary>
    /// Adds given <see cref="FeatureContainerNewMenuItemAttribute"/>.
    /// Use this method to add the <see cref="FeatureContainerNewMenuItemAttribute"/>
    /// in an array to the feature container.
    /// </summary>
    /// <param name="menuItemAttrs"></param>
    /// <returns>List of declined <see cref="MenuItemHandler"/></returns>
    private List<MenuItemHandler> AddNewMenuItems(IList<MenuItemAttribute> menuItemAttrs)
    {
      // Merges the given New attributes with those already present and rebuilds the New UI: one
      // attribute in total shows the plain New button carrying it in Tag, more show a drop-down
      // with separators between groups, none hides both.
      List<MenuItemHandler> declinedHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);

      List<MenuItemAttribute> attributes = new List<MenuItemAttribute>(100);
      attributes.AddRange(menuItemAttrs);

      // Throws before anything changes when Document or SecurityKey is missing.
      if (this.Document == null || String.IsNullOrEmpty(this.SecurityKey))
      {
        throw new InvalidOperationException("Menu item(s) can not be added, Document or SecurityKey is not set for this feature container.");
      }

      // Registration may remove restricted attributes from the new list; attributes already in the
      // menu are not registered again.
      DbFeatureContainer container = this.RegisterContainer();
      if (container != null)
      {
        RegisterMenuItem(attributes, container, declinedHandlers, "NEW");
      }

      if (this.mnuNew.Tag is MenuItemAttribute)
        attributes.Add((MenuItemAttribute)this.mnuNew.Tag);

      CollectAllMenuItemAttributes(this.mnuNewDropDown.DropDown.Items, attributes);

      // The drop-down is cleared only after its attributes were collected, then rebuilt from the
      // sorted merged list.
      this.mnuNewDropDown.DropDown.Items.Clear();

      attributes.Sort();
      // Tag is reset so no old attribute stays on the button when the drop-down is used instead.
      this.mnuNew.Tag = null;
      if (attributes.Count == 1)
      {
        this.mnuNew.Tag = attributes[0];
      }
      else
      {
        MenuItemAttribute attr       = null;
        var               menuItems  = new List<ToolStripItem>();
        foreach (var attribute in attributes)
        {
          if (attr != null && !attr.GroupName.Equals(attribute.GroupName, StringComparison.InvariantCultureIgnoreCase))
          {
            menuItems.Add(new ToolStripSeparator());
          }
          menuItems.Add(attribute.GetToolStripMenuItem());
          attr = attribute;
        }
        if (menuItems.Count > 0)
          this.mnuNewDropDown.DropDown.Items.AddRange(menuItems.ToArray());
      }
      this.mnuNew.Visible = attributes.Count == 1;
      this.mnuNewDropDown.Visible = attributes.Count > 1;
      this.mnuNewSeparator.Visible = attributes.Count > 0;
      return declinedHandlers;
    }

    /// <summary>
    /// Ensures each attribute has a menu item record of the given type (NEW, MORE or CONTEXT) in
    /// the database container, creating or updating it as privileges allow, then removes attributes
    /// whose record is restricted for the user group and declines their handlers.
    /// </summary>
    private void RegisterMenuItem(List<MenuItemAttribute> menuItems, 
        [NotNull] DbFeatureContainer dbContainer, [NotNull] List<MenuItemHandler> declinedHandlers, 
        [NotNull] string menuTypeName)
    {
      if (dbContainer == null)
        throw new ArgumentNullException("dbContainer");
      if (declinedHandlers == null)
        throw new ArgumentNullException("declinedHandlers");
      if (menuTypeName == null)
        throw new ArgumentNullException("menuTypeName");

      // Runs backwards so RemoveAt(i) does not shift entries that have not been visited yet.
      for (int i = menuItems.Count - 1; i >= 0; i--)
      {
        MenuItemAttribute menuAttr = menuItems[i];
        FeatureContainerMenuItem dbContMenuItem = dbContainer.MenuItems[menuAttr.Key, menuTypeName];
        if (dbContMenuItem == null)
        {
          // A missing record is created only when the Select privilege check passes; otherwise
          // dbContMenuItem stays null, the restriction check is skipped and the attribute is kept.
          if (dbContainer.MenuItems.IsDatabaseOperationAllowed(PrivilegeType.Select) == true)
          {
            Log.DebugFormat("Register the MenuItem \"{0}\"", menuAttr.Key);

            dbContMenuItem = new FeatureContainerMenuItem(menuAttr.Key, menuAttr.Caption, menuTypeName);
            dbContMenuItem.Tooltip = menuAttr.ToolTip;
            dbContMenuItem.Image = menuAttr.IconName;
            dbContainer.MenuItems.Add(dbContMenuItem);
          }
        }
        else
        {
          if(dbContainer.MenuItems.IsDatabaseOperationAllowed(PrivilegeType.Update) == true)
          {
            bool updateEntry = false;
            // updateEntry accumulates differences in caption, tooltip and icon so Update runs at
            // most once.
            if (updateEntry = dbContMenuItem.Caption != menuAttr.Caption)
            {
              dbContMenuItem.Caption = menuAttr.Caption;
            }
            if (updateEntry |= dbContMenuItem.Tooltip != menuAttr.ToolTip)
            {
              dbContMenuItem.Tooltip = menuAttr.ToolTip;
            }
            if (updateEntry |= dbContMenuItem.Image != menuAttr.IconName)
            {
              dbContMenuItem.Image = menuAttr.IconName;
            }

            if (updateEntry)
              dbContMenuItem.Update();
          }
        }

        // Restriction is checked through the system connection of the document.
        if (dbContMenuItem != null && dbContainer.IsMenuItemRestricted(dbContMenuItem, this.Document.Connection.TBSysConnection))
        {
          Log.DebugFormat("Removed menu item \"{0}\", the menu item is not allowed for this user group", menuAttr.Key);
          menuItems.RemoveAt(i);
          declinedHandlers.Add(menuAttr.MenuItemHandler);
        }
      }
    }
    /// <summary>
    /// Adds given <see cref="FeatureContainerMoreMenuItemAttribute"/>.
    /// Use this method to add the <see cref="FeatureContainerMoreMenuItemAttribute"/>
    /// one by one to the feature container.
    /// </summary>
    /// <param name="menuItemAttribute"></param>
    public void AddMoreMenu(FeatureContainerMoreMenuItemAttribute menuItemAttribute)
    {
      this.AddMoreMenuItems(new MenuItemAttribute[] { menuItemAttribute });
    }
    /// <summary>
    /// Adds given <see cref="FeatureContainerMoreMenuItemAttribute"/>.
    /// Use this method to add the <see cref="FeatureContainerMoreMenuItemAttribute"/>
    /// in an array to this feature container.
    /// </summary>
    /// <param name="menuItemAttrs"></param>
    /// <returns>List of <see cref="MenuItemHandler"/> that were not added.</returns>
    private List<MenuItemHandler> AddMoreMenuItems(IList<MenuItemAttribute> menuItemAttrs)
    {
      // Same merge and rebuild as for New, applied to the More drop-down; an empty list returns at
      // once without needing Document or SecurityKey.
      List<MenuItemHandler> declinedHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);
      
      if (menuItemAttrs.Count == 0)
        return declinedHandlers;

      List<MenuItemAttribute> attributes = new List<MenuItemAttribute>(100);
      attributes.AddRange(menuItemAttrs);

      if (this.Document == null || String.IsNullOrEmpty(this.SecurityKey))
      {
        throw new InvalidOperationException("Menu can not be added, Document or SecurityKey is not set for this feature container.");
      }

      DbFeatureContainer container = this.RegisterContainer();
      if (container != null)
      {
        RegisterMenuItem(attributes, container, declinedHandlers, "MORE");
      }

      this.CollectAllMenuItemAttributes(this.mnuMore.DropDown.Items, attributes);

      this.mnuMore.DropDown.Items.Clear();

      attributes.Sort();

      MenuItemAttribute attr = null;
      var menuItems = new List<ToolStripItem>();
      foreach (var attribute in attributes)
      {
        if (attr != null && !attr.GroupName.Equals(attribute.GroupName, StringComparison.InvariantCultureIgnoreCase))
        {
          menuItems.Add(new ToolStripSeparator());
        }
        menuItems.Add(attribute.GetToolStripMenuItem());
        attr = attribute;
      }
      if (menuItems.Count > 0)
        this.mnuMore.DropDown.Items.AddRange(menuItems.ToArray());

      // The More button and its separator are shown only when the drop-down has items.
      this.mnuMoreSeparator.Visible 
        = this.mnuMore.Visible = this.mnuMore.DropDown.Items.Count > 0;
      return declinedHandlers;
    }
    /// <summary>
    /// Adds the <see cref="MenuItemAttribute"/> to the Context menu.
    /// </summary>
    /// <param name="menuItemAttr"></param>
    public void AddContextMenuItem(FeatureContainerContextMenuItemAttribute menuItemAttr)
    {
      this.AddContextMenuItem(new MenuItemAttribute[] {menuItemAttr});
    }
    /// <summary>
    /// Adds the <see cref="MenuItemAttribute"/> to the Context menu.
    /// </summary>
    /// <param name="menuItemAttrs"></param>
    /// <returns>List of <see cref="MenuItemHandler"/> that were not added.</returns>
    [Localizable(false)]
    private List<MenuItemHandler> AddContextMenuItem(IList<MenuItemAttribute> menuItemAttrs)
    {
      // Registers context attributes and hands the remaining ones to the grid's context menu; an
      // empty list returns immediately.
      List<MenuItemHandler> declinedHandlers = new List<MenuItemHandler>(menuItemAttrs.Count);

      if (menuItemAttrs.Count == 0)
        return declinedHandlers;

      List<MenuItemAttribute> attributes = new List<MenuItemAttribute>(menuItemAttrs.Count);
      attributes.AddRange(menuItemAttrs);

      if (this.Document == null || String.IsNullOrEmpty(this.SecurityKey))
      {
        throw new InvalidOperationException("Menu item(s) can not be added, Document or SecurityKey is not set for this feature container.");
      }

      DbFeatureContainer container = this.RegisterContainer();
      if (container != null)
      {
        RegisterMenuItem(attributes, container, declinedHandlers, "CONTEXT");
      }
      // Every remaining attribute must be a TBGridViewContextMenuItemAttribute, or the foreach
      // cast throws InvalidCastException.
      foreach (TBGridViewContextMenuItemAttribute attribute in attributes)
      {
        this.tbGridView.AddMenuItem(attribute);
      }
      return declinedHandlers;
    }
    /// <summary>
    /// Collects all <typeparamref name="T"/> items from the itemCollection.
    /// (Only sub menu items, if the T attribute in the attribute list 
    /// it will be collected.</summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="itemCollection"></param>
    /// <param name="toolStripItems"></param>
    private void CollectAllMenuItems<T>(ToolStripItemCollection itemCollection, List<ToolStripItem> toolStripItems)
    {
      // Depth-first walk: items whose Tag is T are added, and only menu items are descended into
      // for their drop-down items.
      foreach (ToolStripItem item in itemCollection)
      {
        if(item.Tag is T)
        {
          toolStripItems.Add(item);
        }
        if (item is ToolStripMenuItem)
        {
          ToolStripMenuItem subItem = item as ToolStripMenuItem;
          this.CollectAllMenuItems<T>(subItem.DropDownItems, toolStripItems);
        }
      }
    }
    /// <summary>
    /// Collects all <see cref="MenuItemAttribute"/> from given collection <see cref="ToolStripItemCollection"/>.
    /// (Only sub menu items).
    /// </summary>
    /// <param name="itemCollection"></param>
    /// <param name="menuItemAttrs"></param>
    private void CollectAllMenuItemAttributes(ToolStripItemCollection itemCollection, List<MenuItemAttribute> menuItemAttrs)
    {
      // Only menu items are considered, including nested ones; separators and other item kinds are
      // skipped.
      foreach (ToolStripItem item in itemCollection)
      {
        if (item is ToolStripMenuItem)
        {
          ToolStripMenuItem subItem = item as ToolStripMenuItem;
          if(subItem.Tag is MenuItemAttribute)
          {
            menuItemAttrs.Add((MenuItemAttribute) item.Tag);
          }
          this.CollectAllMenuItemAttributes(subItem.DropDownItems, menuItemAttrs);
        }
      }
    }
    /// <summary>
    /// Builds the handler parameter array: always this container, then the selected items, then
    /// their features, each added only when non-empty, so the array holds one to three elements and
    /// positions shift when a part is missing.
    /// </summary>
    private object[] GetMenuItemArgsParameter()
    {
      // A copy of the selection is taken so both arrays reflect the same moment.
      List<DynamicPropertyItem> selectedClone = new List<DynamicPropertyItem>(this.SelectedItems);
      List<Feature> selectedFeatures = new List<Feature>(selectedClone.Count);

      foreach (var selectedItem in selectedClone)
      {
        if (selectedItem is FeaturePropertyItem)
        {
          selectedFeatures.Add(((FeaturePropertyItem)selectedItem).Feature);
        }
      }
      var parameters = new List<object>(10);
      parameters.Add(this);
      if (selectedClone.Count > 0)
        parameters.Add(selectedClone.ToArray());
      if (selectedFeatures.Count > 0)
        parameters.Add(selectedFeatures.ToArray());
      return parameters.ToArray();
    }

    #region Menu event handler
    
    private void DataGridView_PrepareMenuItemArgs(object sender, MenuItemEventArgs args)
    {
      // This container is appended to the items of the grid's menu args.
      args.Items.Add(this);
    }
    private void NewMenu_Clicked(object sender, EventArgs e)
    {
      // The single New button is treated as a click on itself, so both New paths share
      // NewMenu_ItemClicked.
      this.NewMenu_ItemClicked(sender, new ToolStripItemClickedEventArgs(this.mnuNew));
    }

    private void NewMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {

      var item = e.ClickedItem;
      if (item != null && item.Tag is MenuItemAttribute)
      {
        // Tag must be a FeatureContainerNewMenuItemAttribute; the feature class it names is looked
        // up on the document's connection and passed in the event args.
        FeatureContainerNewMenuItemAttribute attribute = (FeatureContainerNewMenuItemAttribute)item.Tag;
        if (attribute.MenuItemHandler == null)
          return;

        FeatureClass fc = this.Document.Connection.FeatureClasses[attribute.FeatureClassName];

        object[] parameter = this.GetMenuItemArgsParameter();

        FeatureContainerNewMenuItemEventArgs args = new FeatureContainerNewMenuItemEventArgs(
                fc,
                this,
                attribute,
                false,
                parameter);


        MethodInvoker invoker = delegate
                                {
                                  try
                                  {
                                    this.MenuItemHandlerWrapper(args.MenuItemAttribute.MenuItemHandler, this, args);
                                  }
                                  catch (System.Exception)
                                  {
                                    throw;
                                  }
                                };
        // Deferred through BeginInvoke; exceptions are handled inside MenuItemHandlerWrapper.
        this.BeginInvoke(invoker);

      }
    }
    private void MoreMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {

      var item = e.ClickedItem;
      if (item != null && item.Tag is MenuItemAttribute)
      {
        var attribute = item.Tag as MenuItemAttribute;
        if (attribute.MenuItemHandler == null)
          return;

        // Args carry this container and the selection at click time.
        object[] parameter = this.GetMenuItemArgsParameter();

        var args = new FeatureContainerMoreMenuItemEventArgs(
          this,
          attribute,
          false,
          parameter);

        MethodInvoker invoker = delegate
                                {
                                  try
                                  {
                                    this.MenuItemHandlerWrapper(args.MenuItemAttribute.MenuItemHandler, this, args);
                                  }
                                  catch (System.Exception)
                                  {
                                    throw;
                                  }
                                };
        this.BeginInvoke(invoker);
      }
    }
    /// <summary>
    /// Wrapper to call the menu item action.
    /// </summary>
    /// <param name="menuItemHandler"></param>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void MenuItemHandlerWrapper(MenuItemHandler menuItemHandler, object sender, MenuItemEventArgs args)
    {
      // Runs a menu handler with optional tracing: when the performance logger has debug enabled,
      // the start is logged with a new id and the handler's method name, and the end with the same
      // id in finally; otherwise the id stays Guid.Empty. Exceptions are handled as in
      // HistoryClickedWrapper.
      Guid moduleProcessId = Guid.Empty;
      var trace = log4net.LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
      try
      {
        if (trace.IsDebugEnabled)
        {
          moduleProcessId = Guid.NewGuid();
          trace.DebugFormat(PerformanceStrings.BeginOperation, moduleProcessId, menuItemHandler.Method.Name);

          if(PerformanceStrings.LogStackTrace)
            trace.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
        }

        menuItemHandler(sender, args);
      }
      catch (System.Exception ex)
      {
        bool customHandling = ex.HandleException(this.document, null, exceptionHandler);
        
        if(!customHandling)
          Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
      }
      finally
      {
        trace.DebugFormat(PerformanceStrings.EndOperation, moduleProcessId);
      }
    }

    /// <summary>
    /// Update the "More" Menu.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MenuMore_Opening(object sender, CancelEventArgs e)
    {

      // Enable and visible states are brought up to date right before the drop-down shows.
      this.RefreshMenuItemEntriesEnableState();
    }
    /// <summary>
    /// Sets Enabled and Visible on every More item at any depth from its attribute's
    /// MenuItemStateChecker, either by fixed rules on selected and total counts or, for
    /// DelegateToHandler, by asking the attribute with the current handler parameters; other states
    /// leave the item disabled but visible.
    /// </summary>
    private void RefreshMenuItemEntriesEnableState()
    {
      // Refresh tool strip item enable state
      List<ToolStripItem> items = new List<ToolStripItem>(this.mnuMore.DropDown.Items.Count);
      this.CollectAllMenuItems<FeatureContainerMoreMenuItemAttribute>(this.mnuMore.DropDown.Items, items);

      foreach (var item in items)
      {
        FeatureContainerMoreMenuItemAttribute attr = (FeatureContainerMoreMenuItemAttribute)item.Tag;

        bool enableMenuItem = false;
        bool visibleMenuItem = true;

        switch (attr.MenuItemStateChecker)
        {
          case TBGridViewContextMenuItemState.AlwaysEnabled:
            enableMenuItem = true;
            break;
          case TBGridViewContextMenuItemState.EnableWhenItemsSelected:
            enableMenuItem = this.SelectedItems.Count > 0;
            break;
          case TBGridViewContextMenuItemState.EnableWhenMoreThanOneItemsAreSelected:
            enableMenuItem = this.SelectedItems.Count > 1;
            break;
          case TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected:
            enableMenuItem = this.SelectedItems.Count == 1;
            break;
          case TBGridViewContextMenuItemState.EnableWhenItemsExists:
            enableMenuItem = this.Items.Count > 0;
            break;
          case TBGridViewContextMenuItemState.EnableWhenNoItemsExists:
            enableMenuItem = this.Items.Count == 0;
            break;
          case TBGridViewContextMenuItemState.DelegateToHandler:
            var args = attr.GetMenuState(GetMenuItemArgsParameter());
            enableMenuItem = args.EnableMenuItem;
            visibleMenuItem = args.VisibleMenuItem;
            break;
          default:
            break;
        }
        item.Enabled = enableMenuItem;
        item.Visible = visibleMenuItem;
      }
    }
    #endregion
    #endregion
    #region Interface
    #region IIncrementalPropertyContainer Members
    string IFeatureContainer.Name
    {
      // These explicit interface members forward to the control's own Name, Width and Visible.
      get { return base.Name; }
      set { base.Name = value; }
    }
    int IFeatureContainer.Width
    {
      get { return base.Width; }
      set { base.Width = value; }
    }
    bool IFeatureContainer.Visible
    {
      get { return base.Visible; }
      set { base.Visible = value; }
    }
    #endregion
    #region IComparable Members
    public int CompareTo(object obj)
    {
      // Objects that are not feature containers compare as null.
      return this.CompareTo(obj as IFeatureContainer);
    }
    #endregion
    #region IComparable<IFeatureContainer> Member
    public int CompareTo(IFeatureContainer other)
    {
      // Ascending DisplayIndex: 2 against 5 gives -3, so this one sorts first; a null other yields
      // -1, placing this one before it.
      if (other == null) return -1;
      return this.DisplayIndex - other.DisplayIndex;
    }
    #endregion
    #endregion
    private void HandleGridViewException(System.Exception ex, ref bool handled)
    {
      // handled is true only when HandleException applied custom handling.
      handled = ex.HandleException(this.document,
                                    null,
                                    exceptionHandler);
    }

    #region Component Designer
    protected override void Dispose(bool disposing)
    {
      // Event handlers are detached before the designer components are disposed.
      if (disposing)
      {
        this.ReleaseResources();
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the child controls: the header holds top menu, title and icon, the
    /// content panel holds grid, resize handle and history panel, and the history panel holds
    /// history menu, lock and label; layout stays suspended while resources and handlers are
    /// applied.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureContainer));
      this.titleLabel = new AcMapThemedFeatureContainerLabel();
      this.iconPictureBox = new PictureBox();
      this.historyPanel = new Panel();
      AcMapHistoryMenuToolStripRenderer historyMenuRenderer = new AcMapHistoryMenuToolStripRenderer(new AcMapToolStripThemeColorTable());
      this.historyMenu = new AcMapThemedToolStrip(historyMenuRenderer);
      this.historyLock = new PictureBox();
      this.historyLabel = new AcMapThemedFeatureContainerLabel();
      this.resizeHandle = new Label();
      this.tbGridView = new AcMapThemedTBGridView();
      this.topMenu = new AcMapThemedToolStrip();
      this.mnuNewSeparator = new ToolStripSeparator();
      this.mnuNew = new ToolStripButton();
      this.mnuNewDropDown = new ToolStripDropDownButton();
      this.mnuMoreSeparator = new ToolStripSeparator();
      this.mnuMore = new ToolStripDropDownButton();
      this.testToolStripMenuItem = new ToolStripMenuItem();
      this.toolTip = new ToolTip(this.components);
      this.headerPanel.SuspendLayout();
      this.contentPanel.SuspendLayout();
      ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
      this.historyPanel.SuspendLayout();
      ((ISupportInitialize)(this.historyLock)).BeginInit();
      ((ISupportInitialize)(this.tbGridView)).BeginInit();
      this.topMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // headerPanel
      // 
      this.headerPanel.Controls.Add(this.topMenu);
      this.headerPanel.Controls.Add(this.titleLabel);
      this.headerPanel.Controls.Add(this.iconPictureBox);
      resources.ApplyResources(this.headerPanel, "headerPanel");
      this.headerPanel.MinimumSize = this.panelMinimumSize;
      // 
      // contentPanel
      // 
      this.contentPanel.Controls.Add(this.tbGridView);
      this.contentPanel.Controls.Add(this.resizeHandle);
      this.contentPanel.Controls.Add(this.historyPanel);
      resources.ApplyResources(this.contentPanel, "contentPanel");
      // 
      // titleLabel
      // 
      resources.ApplyResources(this.titleLabel, "titleLabel");
      this.titleLabel.Name = "titleLabel";
      // 
      // iconPictureBox
      // 
      resources.ApplyResources(this.iconPictureBox, "iconPictureBox");
      this.iconPictureBox.Name = "iconPictureBox";
      this.iconPictureBox.TabStop = false;
      // 
      // historyPanel
      // 
      resources.ApplyResources(this.historyPanel, "historyPanel");
      this.historyPanel.Controls.Add(this.historyMenu);
      this.historyPanel.Controls.Add(this.historyLock);
      this.historyPanel.Controls.Add(this.historyLabel);
      this.historyPanel.Name = "historyPanel";
      this.historyPanel.MinimumSize = this.panelMinimumSize;
      this.historyPanel.Resize += new EventHandler(this.historyPanel_Resize);
      // 
      // historyMenu
      // 
      resources.ApplyResources(this.historyMenu, "historyMenu");
      this.historyMenu.GripStyle = ToolStripGripStyle.Hidden;
      this.historyMenu.Name = "historyMenu";
      this.historyMenu.ItemAdded += new ToolStripItemEventHandler(this.historyMenu_ItemAdded);
      this.historyMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.HistoryMenu_ItemClicked);
      this.historyMenu.ItemRemoved += new ToolStripItemEventHandler(this.historyMenu_ItemRemoved);
      // 
      // historyLock
      // 
      resources.ApplyResources(this.historyLock, "historyLock");
      this.historyLock.InitialImage = null;
      this.historyLock.Name = "historyLock";
      this.historyLock.TabStop = false;
      this.toolTip.SetToolTip(this.historyLock, resources.GetString("historyLock.ToolTip"));
      this.historyLock.Click += new EventHandler(this.historyLock_Click);
      // 
      // historyLabel
      // 
      resources.ApplyResources(this.historyLabel, "historyLabel");
      this.historyLabel.Name = "historyLabel";
      this.historyLabel.TextFlags = TextFormatFlags.VerticalCenter;
      this.toolTip.SetToolTip(this.historyLabel, resources.GetString("historyLabel.ToolTip"));
      this.historyLabel.FontChanged += new EventHandler(this.historyLabel_FontChanged);
      // 
      // resizeHandle
      // 
      this.resizeHandle.Cursor = Cursors.SizeNS;
      resources.ApplyResources(this.resizeHandle, "resizeHandle");
      this.resizeHandle.Name = "resizeHandle";
      this.resizeHandle.MouseLeave += new EventHandler(this.resizeHandle_Leave);
      this.resizeHandle.DoubleClick += new EventHandler(this.resizeHandle_DoubleClick);
      this.resizeHandle.MouseMove += new MouseEventHandler(this.resizeHandle_MouseMove);
      this.resizeHandle.Leave += new EventHandler(this.historyLock_Click);
      this.resizeHandle.MouseDown += new MouseEventHandler(this.resizeHandle_MouseDown);
      this.resizeHandle.MouseEnter += new EventHandler(this.resizeHandle_Enter);
      // 
      // tbGridView
      // 
      resources.ApplyResources(this.tbGridView, "tbGridView");
      this.tbGridView.Name = "tbGridView";
      this.tbGridView.ShowOptionDialogEntry = true;
      this.tbGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.tbGridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
      this.tbGridView.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(this.DataGridView_ColumnDisplayIndexChanged);
      this.tbGridView.SelectionChanged += new EventHandler(this.TBGridView_SelectionChanged);
      this.tbGridView.ShowOptionDialog += new EventHandler(this.TBGridView_ShowOptionDialog);
      // 
      // topMenu
      // 
      resources.ApplyResources(this.topMenu, "topMenu");
      this.topMenu.GripStyle = ToolStripGripStyle.Hidden;
      this.topMenu.Items.AddRange(new ToolStripItem[] {
            this.mnuNewSeparator,
            this.mnuNew,
            this.mnuNewDropDown,
            this.mnuMoreSeparator,
            this.mnuMore});
      this.topMenu.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.topMenu.Name = "topMenu";
      // 
      // mnuNewSeparator
      // 
      this.mnuNewSeparator.Name = "mnuNewSeparator";
      resources.ApplyResources(this.mnuNewSeparator, "mnuNewSeparator");
      // 
      // mnuNew
      // 
      this.mnuNew.DisplayStyle = ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.mnuNew, "mnuNew");
      this.mnuNew.Name = "mnuNew";
      // 
      // mnuNewDropDown
      // 
      this.mnuNewDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.mnuNewDropDown, "mnuNewDropDown");
      this.mnuNewDropDown.Name = "mnuNewDropDown";
      // 
      // mnuMoreSeparator
      // 
      this.mnuMoreSeparator.Name = "mnuMoreSeparator";
      resources.ApplyResources(this.mnuMoreSeparator, "mnuMoreSeparator");
      // 
      // mnuMore
      // 
      this.mnuMore.DisplayStyle = ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.mnuMore, "mnuMore");
      this.mnuMore.Name = "mnuMore";
      // 
      // testToolStripMenuItem
      // 
      this.testToolStripMenuItem.Name = "testToolStripMenuItem";
      resources.ApplyResources(this.testToolStripMenuItem, "testToolStripMenuItem");
      // 
      // FeatureContainer
      // 
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.AutoScaleDimensions = new SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
      this.Name = "FeatureContainer";
      resources.ApplyResources(this, "$this");
      this.Load += new EventHandler(this.FeatureContainer_Load);
      this.headerPanel.ResumeLayout(false);
      this.headerPanel.PerformLayout();
      this.contentPanel.ResumeLayout(false);
      this.contentPanel.PerformLayout();
      ((ISupportInitialize)(this.iconPictureBox)).EndInit();
      this.historyPanel.ResumeLayout(false);
      this.historyPanel.PerformLayout();
      ((ISupportInitialize)(this.historyLock)).EndInit();
      ((ISupportInitialize)(this.tbGridView)).EndInit();
      this.topMenu.ResumeLayout(false);
      this.topMenu.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Tag of every history button and drop-down item: the feature item the entry stands for and,
    /// when a click should run a handler, that handler's attribute, otherwise null.
    /// </summary>
    private class HistoryItemInfo
    {
      private readonly FeaturePropertyItem featurePropertyItem;
      private readonly MenuItemAttribute menuItemAttribute;

      public HistoryItemInfo(FeaturePropertyItem featurePropertyItem, MenuItemAttribute menuItemAttribute)
      {
        this.featurePropertyItem = featurePropertyItem;
        this.menuItemAttribute = menuItemAttribute;
      }

      public FeaturePropertyItem FeaturePropertyItem
      {
        get { return this.featurePropertyItem; }
      }

      public MenuItemAttribute MenuItemAttribute
      {
        get { return this.menuItemAttribute; }
      }
    }
  }
}
