/*
 * Shows a feature tree with a toolbar and a context menu that are built from the action list of an
 * AbstractDesktopFeatureExplorerController. Setting Controller fetches the actions and hands the
 * tree to the controller. The UI is then built either in Load or, if the control was disabled for
 * lack of a controller, in the setter itself; after that, the controller's InitTree runs. Building
 * creates one toolbar item and one context-menu item per action and records both in maps keyed by
 * the action, so later PropertyChange events can update both. Tree clicks and selections are
 * forwarded to the controller and actions, and grouped toolbar actions live under a
 * ToolStripSplitButtonEnabledDropDown, defined at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Map;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Util;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
	// the desktop explorer works on the Windows Forms tree (016's Forms.TreeView is the web/desktop dialog control)
	using TreeView = System.Windows.Forms.TreeView;
	using TreeNode = System.Windows.Forms.TreeNode;
  /// <summary>
  /// Control for displaying the features of a Schema as Feature Explorer <b>Important:</b>The caller is obligated, because of internal tracking reasons, to individually dispose the AbstractFeatureExplorerController.
  /// </summary>
  public partial class FeatureExplorerUserControl : UserControl, IThemeChange
  {
    #region ### Fields ### 

    /// <summary>
    /// Each action maps to its context-menu item, which may be a separator. action_PropertyChange
    /// uses this map to find the item to update.
    /// </summary>
    private readonly HashMap<Action, System.Windows.Forms.ToolStripItem> _actionToContextMenuItem = new HashMap<Action, System.Windows.Forms.ToolStripItem>();
    private readonly HashMap<Action, System.Windows.Forms.ToolStripItem> _actionToToolBarItem = new HashMap<Action, System.Windows.Forms.ToolStripItem>();
    /// <summary>
    /// The two group maps ensure that each ActionGroup gets exactly one split button on the toolbar
    /// and one submenu in the context menu, created by the first action of that group.
    /// </summary>
    private readonly HashMap<ActionGroup, ToolStripDropDownItem> _groupToToolBarItem = new HashMap<ActionGroup, ToolStripDropDownItem>();
    private readonly HashMap<ActionGroup, ToolStripDropDownItem> _groupToContextMenuItem = new HashMap<ActionGroup, ToolStripDropDownItem>();
    private bool _showButtonLabels ;
    private bool _showToolBar = true;
    private bool _showZoomOnClickButton = true;
    private bool _contextMenuVisible = true;
    private AbstractDesktopFeatureExplorerController _controller;
    private ICollection<Action> _actions;

    #endregion ### Fields ### 
    /// <summary>
    /// The icon edge is 16 pixels, rescaled for high-DPI displays. GetPreferredImageSize uses it as
    /// the image scaling size of both strips.
    /// </summary>
    private readonly int preferredSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(16);

    #region ### Constructors (2) ### 
    public FeatureExplorerUserControl(bool isThemeSupportable)
    {
      // This must be set before InitializeComponent, which reads it through CreateToolStrip and
      // when configuring the tree view.
      IsThemeSupportable = isThemeSupportable;
      InitializeComponent();
      // The toolbar takes the themed or plain image list according to the flag, but the context
      // menu always takes the plain list; grouped items rely on this when copying bitmaps from
      // GetImageList(false).
      toolStripTop.ImageList = TiffImageListProvider.GetImageList(isThemeSupportable);
      contextMenuStrip.ImageList = TiffImageListProvider.GetImageList(false);
      toolStripButtonZoomOnClick.ImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.RUNSET_ZOOM_ON_CLICK.ToString());

      if (IsThemeSupportable)
      {
        RefreshForTheme();

        Register();
      }
    }

    /// <summary> 
    /// Only for compatibility.
    /// </summary>
    public FeatureExplorerUserControl() : this(false)
    {
    }
    #endregion ### Constructors ### 

    #region ### Methods ### 

    // ### Private ### 

    private void FeatureExplorerUserControl_Load(object sender, EventArgs e)
    {
      // This skips all controller work inside the designer.
      if (DesignMode)
      {
        return;
      }

      // With no controller yet, the control stays disabled. The Controller setter checks Enabled
      // == false to know it must build the UI itself.
      if (_controller == null)
      {
        Enabled = false;
        return;
      }

      InitUIFromController();
      _controller.InitTree();
    }

    private void toolStripButtonZoomOnClick_CheckStateChanged(object sender, EventArgs e)
    {
      ToolStripButton tsb = sender as ToolStripButton;
      _controller.ZoomOnClick = tsb.Checked;
    }

    private void treeViewFeatures_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Every allowed action may react to the new selection, for example by changing its Enabled
      // or Visible property, which then flows back through action_PropertyChange.
      SelectionEventArgs args = new SelectionEventArgs(e.Node, Controller);

      foreach (Action action in _actions)
        if (action.Allowed)
          action.OnAdaptActionToSelection(args);
    }

    private void treeViewFeatures_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
      {
        return;
      }

      this._controller.PerformDoubleClick(e.Node);
      return;
    }

    /// <summary>
    /// Items are shown or hidden per open, based on the selected node. NodeMouseClick selects the
    /// node under any mouse button, so a right-click picks the node this handler sees.
    /// </summary>
    private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      TreeNode node = treeViewFeatures.SelectedNode;
      if (node == null)
      {
        e.Cancel = true;
        return;
      }

      foreach (System.Windows.Forms.ToolStripItem menuItem in contextMenuStrip.Items)
      {
        // Every item is reset to available first, because earlier openings may have hidden it.
        // Separators are then re-evaluated by StripSpareSeparators.
        menuItem.Available = true;

        if (menuItem is System.Windows.Forms.ToolStripSeparator)
          continue;

        Action action = menuItem.Tag as Action;

        // Items without an action Tag stay visible; group submenus are created without one.
        if (action == null)
        {
          continue;
        }

        if (action.VisibleInContextMenu == false)
        {
          menuItem.Available = false;
          continue;
        }

        MenuItemCancelEventArgs args = new MenuItemCancelEventArgs(node);
        // The action can veto its own menu entry for this node by setting Cancel.
        action.OnMenuItemOpening(args);
        if (args.Cancel == true)
        {
          menuItem.Available = false;
        }
      }

      StripSpareSeparators(this.contextMenuStrip.Items);
    }

    private void action_PropertyChange(object sender, PropertyChangeEventArgs e)
    {
      System.Diagnostics.Debug.Assert(sender is Action);

      Action action = sender as Action;

      ActionProperty prop = e.Property;

      System.Windows.Forms.ToolStripItem tsi = this._actionToToolBarItem[action];
      System.Windows.Forms.ToolStripItem cmi = this._actionToContextMenuItem[action];
      ToolStripDropDownItem tsiParent = null;
      bool parentIsDefaultItem = false;
      // When the changed action's toolbar item is the default item of its group's split button,
      // the split button mirrors the change.
      if (action.Group != null)
      {
        if (this._groupToToolBarItem.TryGetValue(action.Group, out tsiParent))
        {
          var sb = tsiParent as ToolStripSplitButton;
          if (sb != null && sb.DefaultItem == tsi)
            parentIsDefaultItem = true;
        }
      }

      switch (prop)
      {
        case ActionProperty.Image:
          tsi.Image = (Image)e.NewValue;
          cmi.Image = (Image)e.NewValue;
          if (parentIsDefaultItem)
          {
            tsiParent.Image = (Image)e.NewValue;
          }
          break;

        case ActionProperty.ImagePath:
          string imagePath = (string)e.NewValue;
          int index = TiffImageListProvider.GetImageIndex(imagePath);
          // For a default item the bitmaps are copied from the image lists directly, the themed
          // list for the toolbar and the plain list for the menu. This matches how
          // CreateToolbarButtonForAction gives grouped drop-down items a concrete Image.
          if (parentIsDefaultItem)
          {
            tsiParent.ImageIndex = index;
            tsi.Image = TiffImageListProvider.GetImageList(IsThemeSupportable).Images[index];
            cmi.Image = TiffImageListProvider.GetImageList(false).Images[index];
          }
          else
          {
            tsi.ImageIndex = index;
            cmi.ImageIndex = index;
          }
          break;

        case ActionProperty.Caption:
          tsi.Text = (string)e.NewValue;
          tsi.Name = (string)e.NewValue;
          cmi.Text = (string)e.NewValue;
          cmi.Name = (string)e.NewValue;
          if (parentIsDefaultItem)
          {
            tsiParent.Name = (string)e.NewValue;
            tsiParent.Text = (string)e.NewValue;
          }
          break;

        case ActionProperty.Tooltip:
          tsi.ToolTipText = (string)e.NewValue;
          cmi.ToolTipText = (string)e.NewValue;
          if (parentIsDefaultItem)
          {
            tsiParent.ToolTipText = (string)e.NewValue;
          }
          break;

        case ActionProperty.Visible:
          // Both the general Visible flag and the per-location flag must be true; for example,
          // Visible=true with VisibleInToolbar=false still hides the toolbar item.
          tsi.Available = ((bool)e.NewValue) && (action.VisibleInToolbar);
          cmi.Available = ((bool)e.NewValue) && (action.VisibleInContextMenu);
          if (parentIsDefaultItem)
          {
            // The default item may have just been hidden, so the split button re-picks its first
            // available entry, or hides itself if none is left.
            UpdateGroupButton(tsiParent as ToolStripSplitButton);
          }
          break;

        case ActionProperty.Enabled:
          tsi.Enabled = (bool)e.NewValue;
          cmi.Enabled = (bool)e.NewValue;
          if (parentIsDefaultItem)
          {
            tsiParent.Enabled = (bool)e.NewValue;
          }
          break;

        case ActionProperty.VisibleInContextMenu:
          cmi.Available = (bool)e.NewValue;
          break;

        case ActionProperty.VisibleInToolbar:
          tsi.Available = (bool)e.NewValue;
          if (parentIsDefaultItem)
          {
            UpdateGroupButton(tsiParent as ToolStripSplitButton);
          }
          break;
      }

      // This re-applies display styles and separator cleanup after any change.
      SetToolStripBarStyle();
    }

    private void treeViewFeatures_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // Selecting explicitly makes a right-click also move the selection, so the context menu and
      // actions act on the clicked node.
      treeViewFeatures.SelectedNode = e.Node;
      _controller.NodeSelected(e.Node);
    }
    #endregion ### Methods ###

    #region ### Properties (6) ### 

    public bool IsThemeSupportable { get; }

    [Browsable(false)]
    public AbstractDesktopFeatureExplorerController Controller
    {
      get
      {
        return _controller;
      }
      set
      {
        // Assigning null is ignored while no controller is set; replacing an existing controller
        // with null throws.
        if (value == null)
        {
          if (_controller == null)
            return;
          else
            throw new ArgumentNullException(nameof(value));
        }

        _controller = value;

        // The actions come from the controller once per assignment; AfterSelect and
        // InitUIFromController iterate this same collection.
        _actions = _controller.InitActions();
        _controller.TreeView = treeViewFeatures;

        // If the map does not allow feature updates, the zoom-on-click button is hidden and the
        // mode is forced off. The field is written without calling SetToolStripBarStyle, so the
        // change appears on the next style pass, for example during InitUIFromController.
        if (!_controller.Document.Map.IsValid(Members.UpdateFeatures))
        {
          _showZoomOnClickButton = false;
          // #953283.正常要通过ShowZoomOnClickButton来屏蔽按钮
          _controller.ZoomOnClick = false;
        }
        else
        {
          // When this runs before InitUIFromController, the CheckStateChanged handler is not
          // attached yet, so this assignment only mirrors the controller's value into the button.
          toolStripButtonZoomOnClick.Checked = _controller.ZoomOnClick;
        }

        // This catches the case where Load ran without a controller and disabled the control.
        // Otherwise Load performs the same build later.
        if (Enabled == false)
        {
          InitUIFromController();
          _controller.InitTree();
          Enabled = true;
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(true)]
    public bool ShowToolBar
    {
      get
      {
        return _showToolBar;
      }
      set
      {
        _showToolBar = value;
        SetToolStripBarStyle();
      }
    }

    [Browsable(true)]
    [DefaultValue(false)]
    public bool ShowButtonLabels
    {
      get
      {
        return _showButtonLabels;
      }
      set
      {
        _showButtonLabels = value;
        SetToolStripBarStyle();
      }
    }

    [Browsable(true)]
    [DefaultValue(false)]
    public bool ShowZoomOnClickButton
    {
      get
      {
        return _showZoomOnClickButton;
      }
      set
      {
        _showZoomOnClickButton = value;
        SetToolStripBarStyle();
      }
    }

    [Browsable(true)]
    [DefaultValue(true)]
    public bool ContextMenuVisible
    {
      get
      {
        return _contextMenuVisible;
      }
      set
      {
        _contextMenuVisible = value;
        SetContextMenuStyle();
      }
    }
    #endregion ### Properties ### 

    #region ### Private Methods ### 

    /// <summary>
    /// InitializeComponent calls this, so it depends on IsThemeSupportable already being set by the
    /// constructor.
    /// </summary>
    private ToolStrip CreateToolStrip()
    {
      ToolStrip toolStrip;
      if (this.IsThemeSupportable)
        toolStrip = new AcMapThemedToolStrip();
      else
      {
        toolStrip = new ToolStrip();
        toolStrip.Renderer = new AcMapToolStripNoBorderRenderer();
      }

      return toolStrip;
    }

    private Size GetPreferredImageSize()
    {
      return new Size(preferredSize, preferredSize);
    }
    private void InitUIFromController()
    {
      // The action list is only available after a controller has been assigned.
      if (_controller == null)
        throw new InvalidOperationException();

      ClearToolbar();
      ClearContextMenu();

      foreach (Action action in _actions)
      {
        CreateToolbarButtonForAction(action);

        CreateContextMenuItemForAction(action);

        // The zoom-on-click button is placed directly after the action with this Id. Without such
        // an action, SetToolStripBarStyle appends it at the end instead.
        if (string.Equals(action.Id, "TB_ACT_ZOOM_TO"))
        {
          toolStripTop.Items.Add(toolStripButtonZoomOnClick);
        }

        // Removing before adding keeps exactly one subscription per action when the UI is rebuilt.
        action.PropertyChange -= new EventHandler<PropertyChangeEventArgs>(action_PropertyChange);
        action.PropertyChange += new EventHandler<PropertyChangeEventArgs>(action_PropertyChange);
      }

      SetToolStripBarStyle();
      SetContextMenuStyle();
      UpdateGroupButtons();
      toolStripButtonZoomOnClick.CheckStateChanged -= new EventHandler(toolStripButtonZoomOnClick_CheckStateChanged);
      toolStripButtonZoomOnClick.CheckStateChanged += new EventHandler(toolStripButtonZoomOnClick_CheckStateChanged);
    }


    private void ClearToolbar()
    {
      toolStripTop.Items.Clear();
    }

    private void ClearContextMenu()
    {
      contextMenuStrip.Items.Clear();
    }

    private void SetToolStripBarStyle()
    {
      toolStripTop.Visible = _showToolBar;

      ToolStripItemDisplayStyle ds;

      if (_showButtonLabels == true)
        ds = ToolStripItemDisplayStyle.ImageAndText;
      else
        ds = ToolStripItemDisplayStyle.Image;

      // Clearing the toolbar also removes this button, so it is re-added here whenever it is
      // missing.
      if (!toolStripTop.Items.Contains(toolStripButtonZoomOnClick))
      {
        toolStripTop.Items.Add(toolStripButtonZoomOnClick);
      }
      toolStripButtonZoomOnClick.Available = _showZoomOnClickButton;

      foreach (System.Windows.Forms.ToolStripItem menuItem in toolStripTop.Items)
      {
        // Only items with an image-list index switch between icon-only and icon-with-text;
        // text-only items such as the zoom button are left alone.
        if (menuItem.ImageIndex != -1)
          menuItem.DisplayStyle = ds;
      }

      StripSpareSeparators(this.toolStripTop.Items);
    }

    private void CreateContextMenuItemForAction(Action action)
    {
      System.Windows.Forms.ToolStripItem item;
      // Separators get no Tag and no click handler, but they are still stored in the action map.
      if (action is ActionSeparator)
      {
        item = new System.Windows.Forms.ToolStripSeparator();
      }
      else
      {
        System.Windows.Forms.ToolStripMenuItem menuItem = new System.Windows.Forms.ToolStripMenuItem();
        item = menuItem;
        menuItem.Name = action.Caption;
        menuItem.Text = action.Caption;
        menuItem.ToolTipText = action.Tooltip;

        // When the button is clicked
        menuItem.Click += (sender, e) =>
        {
          if (treeViewFeatures.SelectedNode != null)
          {
            SelectionEventArgs args = new SelectionEventArgs(treeViewFeatures.SelectedNode, Controller);
            action.OnExecute(args);
          }
        };

        if (!string.IsNullOrEmpty(action.ImagePath))
        {
          item.ImageIndex = TiffImageListProvider.GetImageIndex(action.ImagePath);
        }
        else
        {
          item.Image = action.Image;
        }
        item.Tag = action;
        item.Available = action.VisibleInContextMenu;
        item.Enabled = action.Enabled;

        if (action.Group == null)
        {
          contextMenuStrip.Items.Add(item);
        }
        else
        {
          ToolStripDropDownItem group;
          if (!this._groupToContextMenuItem.TryGetValue(action.Group, out group))
          {
            // The submenu takes its caption from the group and its icon from the first action
            // added to that group.
            group = new System.Windows.Forms.ToolStripMenuItem();
            group.Text = action.Group.Text;
            if (!string.IsNullOrEmpty(action.ImagePath))
            {
              group.ImageIndex = TiffImageListProvider.GetImageIndex(action.ImagePath);
            }
            else
            {
              group.Image = action.Image;
            }
            this._groupToContextMenuItem[action.Group] = group;
            contextMenuStrip.Items.Add(group);
          }

          // This menu item sits inside a drop-down rather than directly in the context menu. If
          // its index does not yield an Image there, the bitmap is copied from the plain image
          // list.
          if (item.Image == null && !string.IsNullOrEmpty(action.ImagePath))
            item.Image = TiffImageListProvider.GetImageList(false).Images[item.ImageIndex];

          group.DropDownItems.Add(item);
        }
      }
      this._actionToContextMenuItem[action] = item;
    }
    
    private void CreateToolbarButtonForAction(Action action)
    {      
      System.Windows.Forms.ToolStripItem item;
      if (action is ActionSeparator)
      {
        item = new System.Windows.Forms.ToolStripSeparator();        
      }
      else
      {
        // Grouped actions become menu entries inside the group's split button; the other actions
        // become plain icon-only buttons.
        if (action.Group != null)
        {
          item = new System.Windows.Forms.ToolStripMenuItem();
        }
        else
        {
          item = new System.Windows.Forms.ToolStripButton();
        }
        
        item.Name = action.Caption;
        item.Text = action.Caption;
        item.ToolTipText = action.Tooltip;

        if (!string.IsNullOrEmpty(action.ImagePath))
        {
          item.ImageIndex = TiffImageListProvider.GetImageIndex(action.ImagePath);
        }
        else
        {
          item.Image = action.Image;
        }
        item.Tag = action;
        item.Available = action.VisibleInToolbar;
        item.Enabled = action.Enabled;

        if (action.Group == null)
        {
          // This cast only succeeds because ungrouped actions were created as ToolStripButton
          // above.
          ToolStripButton tsb = item as ToolStripButton;
          tsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
          toolStripTop.Items.Add(item);
        }
        else
        {
          ToolStripDropDownItem group;
          if (!this._groupToToolBarItem.TryGetValue(action.Group, out group))
          {
            // The first action in a group creates the split button and supplies its initial icon.
            // UpdateGroupButtons later replaces that icon with the icon of the default item.
            group = new ToolStripSplitButtonEnabledDropDown();
            if (!string.IsNullOrEmpty(action.ImagePath))
            {
              group.ImageIndex = TiffImageListProvider.GetImageIndex(action.ImagePath);
            }
            else
            {
              group.Image = action.Image;
            }
            this._groupToToolBarItem[action.Group] = group;
            toolStripTop.Items.Add(group);
          }
          item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

          if (item.Image == null && !string.IsNullOrEmpty(action.ImagePath))
            item.Image = TiffImageListProvider.GetImageList(false).Images[item.ImageIndex];

          group.DropDownItems.Add(item);
        }

        // When the button is clicked
        item.Click += (sender, e) =>
        {
          if (treeViewFeatures.SelectedNode != null)
          {
            SelectionEventArgs args = new SelectionEventArgs(treeViewFeatures.SelectedNode, Controller);
            // Execution is queued through BeginInvoke, so the action runs after the click event
            // returns rather than inside it.
            this.BeginInvoke (new GenericDelegate(() => action.OnExecute(args)));
          }
        };
      }

      this._actionToToolBarItem[action] = item;
    }

    private void SetContextMenuStyle()
    {
      if (_contextMenuVisible)
      {
        treeViewFeatures.ContextMenuStrip = contextMenuStrip;
      }
      else
      {
        treeViewFeatures.ContextMenuStrip = null;
      }
    }

    /// <summary>
    /// Hides leading, trailing and doubled separators among the available items. For example, [Sep,
    /// A, Sep, Sep, B, Sep] becomes A, Sep, B: the first separator stays hidden, the second-to-last
    /// one before B is re-shown, and the trailing one stays hidden. Separators that are already
    /// unavailable are skipped like any hidden item, so callers must make them available first, as
    /// contextMenuStrip_Opening does.
    /// </summary>
    private void StripSpareSeparators(System.Windows.Forms.ToolStripItemCollection toolStripItems)
    {
      bool hasFirstItemItemBeenFound = false;
      System.Windows.Forms.ToolStripItem separatorLastItem = null;
      foreach (System.Windows.Forms.ToolStripItem menuItem in toolStripItems)
      {
        if (menuItem.Available == false)
          continue;

        if (menuItem is System.Windows.Forms.ToolStripSeparator)
        {
          // Each visible separator is hidden provisionally; it becomes visible again only if a
          // visible non-separator item follows it.
          menuItem.Available = false;
          if (hasFirstItemItemBeenFound == true)
            separatorLastItem = menuItem;
        }
        else
        {
          if (separatorLastItem != null)
          {
            separatorLastItem.Available = true;
          }
          else
          {
            // no separtor in between
            hasFirstItemItemBeenFound = true;
          }
        }
      }
    }

    private void UpdateGroupButtons()
    {
      foreach (System.Windows.Forms.ToolStripItem item in this.toolStripTop.Items)
      {
        var splitButton = item as ToolStripSplitButton;
        if (splitButton != null)
        {
          this.UpdateGroupButton(splitButton);
        }
      }
    }

    /// <summary>
    /// The first available non-separator entry becomes the default item, and the split button
    /// copies its icon, text, enabled state, tooltip and Tag. If there is no such entry, the whole
    /// split button is hidden.
    /// </summary>
    private void UpdateGroupButton(ToolStripSplitButton splitButton)
    {
      if (splitButton != null)
      {
        bool foundDefault = false;
        foreach (System.Windows.Forms.ToolStripItem item in splitButton.DropDownItems)
        {
          if (item is System.Windows.Forms.ToolStripSeparator == false && item.Available == true)
          {
            splitButton.DefaultItem = item;
            var act = (item.Tag as Action);
            if (act != null)
              splitButton.Image = TiffFactory.GetImage(act.ImagePath, true, IsThemeSupportable);
            else
              splitButton.Image = item.Image;

            splitButton.Name = item.Name;
            splitButton.Text = item.Text;
            splitButton.Enabled = item.Enabled;
            splitButton.ToolTipText = item.ToolTipText;
            // Copying the Tag lets RefreshGroupButtonImages find the default action again when the
            // theme changes.
            splitButton.Tag = item.Tag;
            foundDefault = true;
            break;
          }
        }
        if (foundDefault == false)
        {
          splitButton.Available = false;
        }
      }
    }

    private void RefreshForTheme()
    {
      AcMapThemeHelper.RefreshForTheme(this);
      // The toolbar's image list depends on the theme, so it is swapped here together with the
      // split-button icons, which are not list-based.
      this.toolStripTop.ImageList = TiffImageListProvider.GetImageList(IsThemeSupportable);
      this.RefreshGroupButtonImages();
    }

    private void RefreshGroupButtonImages()
    {
      foreach (System.Windows.Forms.ToolStripItem item in this.toolStripTop.Items)
      {
        var splitButton = item as ToolStripSplitButton;
        if (splitButton != null)
        {
          var act = (splitButton.Tag as Action);
          if (act != null)
            splitButton.Image = TiffFactory.GetImage(act.ImagePath, true, IsThemeSupportable);
        }
      }
    }
    #endregion ### Private Methods ###

    #region ### IThemeChange ### 
    public void Register()
    {
      AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
    }

    public void Unregister()
    {
      AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
    }

    public void OnThemeChanged()
    {
      this.RefreshForTheme();
    }
    #endregion ### IThemeChange ###

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The image lists come from TiffImageListProvider and are detached before the base
        // disposal runs.
        this.toolStripTop.ImageList = null;
        this.contextMenuStrip.ImageList = null;

        // This mirrors the constructor, which subscribes to theme changes only for
        // theme-supporting instances.
        if (IsThemeSupportable)
        {
          Unregister();
        }

        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

  }

  /// <summary>
  /// A split button that stays clickable while any drop-down entry is usable, even when its default
  /// entry is disabled. The Enabled setter only records whether the default action may run and
  /// selects a normal or grayed icon.
  /// </summary>
  public class ToolStripSplitButtonEnabledDropDown : ToolStripSplitButton
  {
    #region ### Fields (3) ### 

    private Image activeImage;
    private Image disabledImage;
    /// <summary>
    /// The default is false, so until Enabled is assigned, a click opens the drop-down and the
    /// grayed image is shown.
    /// </summary>
    private bool enabled = false;

    #endregion ### Fields ### 

    #region ### Eventhandler (1) ### 
    protected override void OnClick(EventArgs e)
    {
      // If the default entry is disabled, a click opens the list of alternatives instead of
      // raising Click.
      if (this.enabled)
      {
        base.OnClick(e);
      }
      else
      {
        this.ShowDropDown();
      }
    }
    #endregion ### Eventhandler ###

    #region ### Properties (2) ### 
    public override bool Enabled 
    {
      // The value is derived from the entries rather than from the stored flag: it is true if at
      // least one available, enabled, non-separator entry exists.
      get
      {
        bool retEnabled = false;
        foreach (System.Windows.Forms.ToolStripItem item in DropDownItems)
        {
          if (item is System.Windows.Forms.ToolStripSeparator == false && item.Available == true && item.Enabled == true)
          {
            retEnabled = true;
            break;
          }
        }

        return retEnabled;
      }
      set
      {
        this.enabled = value;
        this.SetImage();
      }
    }

    public override Image Image 
    { 
      get
      { 
        return base.Image; 
      } 
      set
      { 
        // Both the normal and grayed variants are prepared up front, so a later Enabled change
        // only swaps images.
        this.ReadImage(value);
        this.SetImage(); 
      } 
    } 
    #endregion ### Properties ###

    #region ### Methods (2) ### 

    private void ReadImage(Image image)
    {
      this.activeImage = image;
      // Both fields start as the given image, so a null image leaves both variants null.
      this.disabledImage = image;

      if (image != null)
      {
        var bmp = new Bitmap(image.Width, image.Height);
        using (System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(bmp))
        {
          var imageToDraw = image;
          // This draws a grayed copy of the image onto a new bitmap of the same size, which is
          // used while the default entry is disabled.
          ControlPaint.DrawImageDisabled(graph, imageToDraw, 0, 0, Color.Transparent);
        }
        
        this.disabledImage = bmp;          
      }
    }
    private void SetImage()
    {
      if (this.enabled)
      {
        // The base property is assigned directly so the overridden Image setter, which would call
        // ReadImage again, is not re-entered.
        base.Image = this.activeImage;
      }
      else
      {
        base.Image = this.disabledImage;
      }
    }
    #endregion ### Methods ### 
  }
}
