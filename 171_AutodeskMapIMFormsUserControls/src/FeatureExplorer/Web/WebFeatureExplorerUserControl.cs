using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ToolStripWeb = Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web
{
	/// <summary>
	/// User control that communicates with the FeatureExplorerController
	/// </summary>
	public class WebFeatureExplorerUserControl : ContainerControl
    {
		#region private member

		/// <summary>
		/// Show Button lables in combination with icons
		/// </summary>
		private bool _showButtonLabels;

		/// <summary>
		/// the controller
		/// </summary>
		private AbstractWebFeatureExplorerController _controller;

		/// <summary>
		/// the actions
		/// </summary>
		private System.Collections.Generic.ICollection<Action> _actions;

		/// <summary>
		/// the context menu of the tree view
		/// </summary>
		private Menu _contextMenu = new Menu();

		/// <summary>
		/// the menu items created for the actions
		/// </summary>
		private HashMap<Action, MenuItem> _actionToMenuitem = new HashMap<Action, MenuItem>();

		/// <summary>
		/// the toolbar buttons created for the actions
		/// </summary>
		private HashMap<Action, ToolStripWeb.ToolStripButton> _actionToButton = new HashMap<Action, ToolStripWeb.ToolStripButton>();

		/// <summary>
		/// the toolbar buttons created for the action groups
		/// </summary>
		private readonly HashMap<ActionGroup, ToolStripWeb.ToolStripButton> _groupToToolBarItem = new HashMap<ActionGroup, ToolStripWeb.ToolStripButton>();

		#endregion

		#region CTR
		/// <summary>
		/// standard Web ctr
		/// </summary>
		public WebFeatureExplorerUserControl()
		{
			InitializeComponent();
		}
		#endregion CTR

		#region EVENT HANDLER
		/// <summary>
		/// the first load of the control. intiializes the treeview
		/// </summary>
		private void WebFeatureExplorerUserControl_Load(object sender, EventArgs e)
		{
			// In the designer there is no controller and no tree to build.
			if (DesignMode)
			{
				return;
			}

			// Without a controller the control stays disabled and the tree remains empty.
			if (_controller == null)
            {
				Enabled = false;
                return;
            }

			_controller.InitTree();
		}

		/// <summary>
		/// Click on ZoomOnClick
		/// </summary>
		private void chkBoxZoomOnClick_Click(object sender, System.EventArgs e)
		{
			CheckBox cb = sender as CheckBox;
			// This assumes a controller is set. The handler is only subscribed again in
			// InitUIFromController, which requires one.
			_controller.ZoomOnClick = cb.Checked;
		}

		/// <summary>
		/// occurs when a different treenode is selected
		/// </summary>
		private void treeViewFeatures_SelectedNodeSet(object sender, EventArgs e)
        {
			// Only allowed actions get to adapt to the new selection, and they do so before the
			// controller is told about the node.
			SelectionEventArgs selArgs = new SelectionEventArgs(treeViewFeatures.SelectedNode, Controller);
            foreach (Action action in _actions)
            {
                if (action.Allowed)
                {
                    action.OnAdaptActionToSelection(selArgs);
                }
            }

			_controller.NodeSelected(treeViewFeatures.SelectedNode);
        }

		#endregion

		#region PUBLIC PROPS
		/// <summary>
		/// the featurescontroller for the user control. Setting will invoke the initializing of treeview
		/// </summary>
		[Browsable(false)]
		public AbstractWebFeatureExplorerController Controller
		{
			get
			{
				return _controller;
			}
			set
			{
				// Null is accepted only while no controller was ever set. After that, clearing it
				// throws.
				if (value == null)
				{
					// cannot change from not null to null.
					if (_controller == null)
					{
						return;
					}

					throw new ArgumentNullException("value");
				}

				// The order of these steps matters. The actions must be loaded and the TreeView
				// assigned before InitUIFromController, which iterates _actions to build the
				// toolbar and the menu.
				_controller = value;

				// load all defined actions for the featureexplorer
				_actions = _controller.InitActions();

				// the featureexplorer controller refers to this treeview
				_controller.TreeView = treeViewFeatures;

				InitUIFromController();

				// This re-enables the control, which the load handler or the designer may have
				// disabled.
				this.Enabled = true;
			}
		}

		/// <summary>
		/// shows/hides the tool gar
		/// </summary>
		private bool _showToolBar = true;
		[Browsable(true), DefaultValue(true)]
		public bool ShowToolBar
		{
			get { return this._showToolBar; }
			set
			{
				this._showToolBar = value;
				SetToolBarControlStyle();
			}
		}

		/// <summary>
		/// shows/hides the button labels
		/// </summary>
		[Browsable(true), DefaultValue(false)]
		public bool ShowButtonLabels
		{
			get { return this._showButtonLabels; }
			set
			{
				this._showButtonLabels = value;
				SetToolBarControlStyle();
			}
		}

		/// <summary>
		/// shows/hides the zoomToFeature button
		/// </summary>
		private bool _showZoomOnClickButton = true;
		[Browsable(true), DefaultValue(false)]
		public bool ShowZoomOnClickButton
		{
			get { return this._showZoomOnClickButton; }
			set
			{
				this._showZoomOnClickButton = value;
				SetToolBarControlStyle();
			}
		}

		/// <summary>
		/// Whether the web control scrolls its content (as the web forms' designers set it).
		/// </summary>
		[Browsable(true), DefaultValue(false)]
		public bool AutoScroll { get; set; }

		/// <summary>
		/// shows/hides the context menu
		/// </summary>
		private bool _contextMenuVisible = true;
		[Browsable(true), DefaultValue(true)]
		public bool ContextMenuVisible
		{
			get { return this._contextMenuVisible; }
			set
			{
				this._contextMenuVisible = value;
				SetContextMenuStyle();
			}
		}

		/// <summary>
		/// shows/hides the tree view
		/// </summary>
		[Browsable(true), DefaultValue(true)]
		public bool TreeViewVisible
		{
			get { return this.treeViewFeatures.Visible; }
			set { this.treeViewFeatures.Visible = value; }
		}

		/// <summary>
		/// gets or sets the size of the user control
		/// </summary>
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if (this.Size != value)
				{
					base.Size = value;

					// The zoom panel is pinned to the right edge. The toolbar takes the remaining
					// width when the panel is visible, so a width of 300 with a 100 wide panel
					// gives a toolbar width of 186.
					panelZoomOnClick.Left = this.Width - panelZoomOnClick.Width;
					if (panelZoomOnClick.Visible)
					{
						toolBarFeatureExplorer.Width = this.Width - panelZoomOnClick.Width - 14;
					}
					else
					{
						toolBarFeatureExplorer.Width = this.Width - 14;
					}

					treeViewFeatures.Width = this.Width - 4;
					// The tree fills the area below the zoom panel's height.
					treeViewFeatures.Height = this.Height - panelZoomOnClick.Height - 4;
				}
			}
		}
		#endregion PUBLIC PROPS

		#region PRIVATE METHODES
		/// <summary>
		/// initialises the UI (Toolbar, contextmenu)
		/// </summary>
		private void InitUIFromController()
		{
			if (_controller == null)
			{
				throw new InvalidOperationException();
			}

			// set tool bar
			SetToolBarControlStyle();

			// set context menu items
			SetContextMenuStyle();
			_controller.TreeViewContextMenu = _contextMenu;

            // zoom on click
			chkBoxZoomOnClick.Click -= new EventHandler(this.chkBoxZoomOnClick_Click);
			// The handler is removed and then added, so setting the controller several times
			// leaves exactly one subscription.
			chkBoxZoomOnClick.Click += new EventHandler(this.chkBoxZoomOnClick_Click);
		}

		/// <summary>
		/// initialize the toolbar
		/// </summary>
		private void SetToolBarControlStyle()
		{
			toolBarFeatureExplorer.Visible = _showToolBar;
			// The toolbar is rebuilt from scratch on every style change, such as a new controller
			// or a changed flag.
			toolBarFeatureExplorer.Items.Clear();
			_groupToToolBarItem.Clear();

			panelZoomOnClick.Visible = _showZoomOnClickButton;

			if (panelZoomOnClick.Visible)
			{
				toolBarFeatureExplorer.Width = this.Width - panelZoomOnClick.Width - 14;
			}
			else
			{
				toolBarFeatureExplorer.Width = this.Width - 14;
			}

			if (_controller != null)
			{
				// The checkbox mirrors the controller's state whenever the toolbar is rebuilt.
				chkBoxZoomOnClick.Checked = _controller.ZoomOnClick;
			}


			if (!DesignMode)
			{
				if (_controller != null)
				{
					foreach (Action action in _actions)
					{
						CreateToolbarButtonForAction(action);

						action.PropertyChange -= new EventHandler<PropertyChangeEventArgs>(this.action_PropertyChange);
						// Removing before adding keeps a single PropertyChange subscription per
						// action across rebuilds.
						action.PropertyChange += new EventHandler<PropertyChangeEventArgs>(this.action_PropertyChange);
					}
				}
			}

			toolBarFeatureExplorer.Refresh();
		}

		/// <summary>
		/// eventto handle the case when somewhere an action is changed. This will
		/// react on it
		/// </summary>
		/// <param name="sender">the action that was changed</param>
		/// <param name="e">the properties that were changed</param>
		private void action_PropertyChange(object sender, PropertyChangeEventArgs e)
		{
			Action action = sender as Action;

			switch (e.Property)
			{
				case ActionProperty.Visible:
					this.UpdateContextMenuForActionChange(action);
					this.UpdateToolbarForActionChange(action);
					break;
				case ActionProperty.VisibleInContextMenu:
					UpdateContextMenuForActionChange(action);
					break;
				case ActionProperty.VisibleInToolbar:
					UpdateToolbarForActionChange(action);
					break;

				default:
					{
						// for the other properties we get the UI elements
						ToolStripWeb.ToolStripButton button = null;
						MenuItem menuItem = null;

						// An action may have no button or no menu item, for example when it is
						// hidden in one place, so each lookup is optional.
						if (_actionToButton.Keys.Contains(action))
						{
							button = _actionToButton[action];
						}

						if (_actionToMenuitem.Keys.Contains(action))
						{
							menuItem = _actionToMenuitem[action];
						}

						switch (e.Property)
						{
							case ActionProperty.ImagePath:
								if (button == null)
								{
									break;
								}

								button.Icon = e.NewValue.ToString();
								break;
							case ActionProperty.Caption:
								if (menuItem == null)
								{
									break;
								}

								menuItem.Text = (string)e.NewValue;
								break;
							case ActionProperty.Tooltip:
								if (button == null)
								{
									break;
								}

								button.TooltipText = (string)e.NewValue;
								break;
							case ActionProperty.Enabled:
								if (button != null)
								{
									button.Enabled = (bool)e.NewValue;
									if (action.Group != null)
									{
										ToolStripWeb.ToolStripButton groupButton = null;
										// A group button is enabled whenever at least one of its
										// child buttons is enabled.
										if (_groupToToolBarItem.TryGetValue(action.Group, out groupButton))
										{
											if (groupButton.Enabled != button.Enabled)
											{
												bool isEnabled = false;
												foreach (ToolStripWeb.ToolStripItem item in groupButton.ChildDropDown.Items)
												{
													if (item.Enabled)
													{
														isEnabled = true;
														break;
													}
												}

												groupButton.Enabled = isEnabled;
											}
										}
									}
								}

								TreeNode selectedNode = treeViewFeatures.SelectedNode;

								if (selectedNode == null || selectedNode.ContextMenu == null)
								{
									break;
								}

								// A context menu that is already attached to the selected node is
								// updated directly, so it does not show a stale enabled state.
								foreach (MenuItem menuitem in selectedNode.ContextMenu.MenuItems)
								{
									if (action == menuitem.Tag)
									{
										menuitem.Enabled = (bool)e.NewValue;
									}
								}
								break;
							default:
								break;
						}
						break;
					}
			}
		}

		/// <summary>
		/// updates the toolbar for an action
		/// </summary>
		/// <param name="action">the action to update</param>
		private void UpdateToolbarForActionChange(Action action)
		{
			// The zoom checkbox moves 20 pixels right when a button is added and 20 pixels left
			// when one is removed.
			int shifting = 20;
			if (action.VisibleInToolbar)
			{
				CreateToolbarButtonForAction(action);
			}
			else
			{
				_actionToButton.Remove(action);
				shifting = shifting * -1;
			}

			toolBarFeatureExplorer.Items.Clear();

			// The buttons are re-added in the controller's action order, so a re-shown action
			// returns to its original position.
			ArrayList addedGroups = new ArrayList();
			foreach (Action controllerAction in this.Controller.Actions)
			{
				if (_actionToButton.ContainsKey(controllerAction))
				{
					ToolStripWeb.ToolStripButton groupButton = null;
					if (controllerAction.Group != null && _groupToToolBarItem.TryGetValue(controllerAction.Group, out groupButton))
					{
						if (!addedGroups.Contains(controllerAction.Group))
						{
							addedGroups.Add(controllerAction.Group);
							toolBarFeatureExplorer.Items.Add(groupButton);
						}
					}
					else
					{
						toolBarFeatureExplorer.Items.Add(_actionToButton[controllerAction]);
					}
				}
			}

			chkBoxZoomOnClick.Left += shifting;
		}

		/// <summary>
		/// updates the contextmenu for an action
		/// </summary>
		/// <param name="action">the action to update</param>
		private void UpdateContextMenuForActionChange(Action action)
		{
			// A fresh menu is built in the controller's action order from the surviving items.
			Menu actionMenu = new Menu();

			if (action.VisibleInContextMenu)
			{
				CreateContextMenuItemForAction(action);
			}
			else if (_actionToMenuitem.ContainsKey(action))
			{
				_actionToMenuitem.Remove(action);
			}

			foreach (Action controllerAction in this.Controller.Actions)
			{
				if (_actionToMenuitem.ContainsKey(controllerAction))
				{
					actionMenu.MenuItems.Add(_actionToMenuitem[controllerAction]);
				}
			}

			_contextMenu = actionMenu;
			this.Controller.TreeViewContextMenu = _contextMenu;

			// InitTree is called again so the tree picks up the new context menu.
			this.Controller.InitTree();
		}

		/// <summary>
		/// creates a menu item for an action
		/// </summary>
		/// <param name="action">the action to create a menu item for</param>
		private void CreateContextMenuItemForAction(Action action)
		{
			if (!action.VisibleInContextMenu)
			{
				return;
			}

			MenuItem menuItem = new MenuItem();
			_contextMenu.MenuItems.Add(menuItem);

			if (action is ActionSeparator)
			{
				// Separator actions show as a "-" entry, which the menu shows as a separator line,
				// and get no click handler.
				menuItem.Text = "-";
			}
			else
			{
				menuItem.Text = action.Caption;

				menuItem.Click += delegate(object sender, MenuItemClickEventArgs e)
				{
					// Actions execute only when a node is selected. Otherwise the click is
					// ignored.
					if (treeViewFeatures.SelectedNode != null)
					{
						SelectionEventArgs selArgs = new SelectionEventArgs(treeViewFeatures.SelectedNode, Controller);
						action.OnExecute(selArgs);
					}
				};
			}

			menuItem.Enabled = action.Enabled;
			// The Tag links the item back to its action, so later Enabled changes can find it.
			menuItem.Tag = action;

			// Put replaces any earlier item for the same action.
			_actionToMenuitem.Put(action, menuItem);
		}

		/// <summary>
		/// creates a toolbar button for an action
		/// </summary>
		/// <param name="action">the action</param>
		private void CreateToolbarButtonForAction(Action action)
		{
			if (!action.VisibleInToolbar)
			{
				return;
			}

			// Separators get no toolbar button.
			if (action is ActionSeparator)
			{
				return;
			}

			// create the button
			ToolStripWeb.ToolStripButton button = new ToolStripWeb.ToolStripButton();
			button.Icon = action.ImagePath;
			button.TooltipText = action.Tooltip;
			button.Enabled = action.Enabled;

			// button click
			button.Clicked += delegate(object sender, EventArgs e)
            {
				if (treeViewFeatures.SelectedNode != null)
                {
					SelectionEventArgs selArgs = new SelectionEventArgs(treeViewFeatures.SelectedNode, Controller);
                    action.OnExecute(selArgs);
                }
            };

			if (action.Group == null)
			{
				toolBarFeatureExplorer.Items.Add(button);
			}
			else
			{
				ToolStripWeb.ToolStripButton groupbutton = null;

				// One group button is created per group. It starts disabled and is enabled only
				// once an enabled child is added.
				if (!_groupToToolBarItem.TryGetValue(action.Group, out groupbutton))
				{
					groupbutton = new ToolStripWeb.ToolStripButton();
					groupbutton.DisplayStyle = ToolStripWeb.ToolStripItemDisplayStyle.Image;
					groupbutton.Icon = action.ImagePath;
					groupbutton.TooltipText = action.Group.Text;
					groupbutton.Text = action.Group.Text;
					groupbutton.Enabled = false;
					_groupToToolBarItem.Add(action.Group, groupbutton);
					toolBarFeatureExplorer.Items.Add(groupbutton);

					// The group's drop-down holds the buttons of that group's actions.
					groupbutton.ChildDropDown = new ToolStripWeb.ToolStripDropDown(groupbutton);
				}

				if (!groupbutton.Enabled && button.Enabled)
				{
					groupbutton.Enabled = true;
				}

				groupbutton.ChildDropDown.Items.Add(button);
			}

			// Put replaces any earlier button that was stored for the same action.
			_actionToButton.Put(action, button);
		}

		/// <summary>
		/// sets the tree view context menu from the controller
		/// </summary>
		private void SetContextMenuStyle()
		{
			// Menu items are only built at run time and when the context menu is meant to be
			// shown.
			if (_contextMenuVisible && !DesignMode)
			{
				// create it automatically via controller
				if (_controller != null)
				{
					_contextMenu = new Menu();
					foreach (Action action in _actions)
					{
						CreateContextMenuItemForAction(action);
					}
					_controller.TreeViewContextMenu = _contextMenu;
				}
			}
		} 
		#endregion

		#region GENERATED CODE

		#region Generated Class Members for Controls
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;

		private TreeView treeViewFeatures;
		private ToolStripWeb.ToolStrip toolBarFeatureExplorer;
		private Panel panelZoomOnClick;
		private CheckBox chkBoxZoomOnClick;
        
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose( bool disposing )
        {
			try
			{
				if( disposing )
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
        }
		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WebFeatureExplorerUserControl));
			this.treeViewFeatures = new TreeView();
			this.toolBarFeatureExplorer = new Autodesk.Map.IM.Forms.UserControls.ToolStripWeb.ToolStrip();
			this.panelZoomOnClick = new Panel();
			this.chkBoxZoomOnClick = new CheckBox();
            //
            // treeViewFeatures
            //
			this.treeViewFeatures.IsMinWebCode = true;
			resources.ApplyResources(this.treeViewFeatures, "treeViewFeatures");
			this.treeViewFeatures.MenuFilter = (System.Collections.Hashtable)resources.GetObject("treeViewFeatures.MenuFilter");
			this.treeViewFeatures.SelectedNodeSet += new System.EventHandler(this.treeViewFeatures_SelectedNodeSet);
            //
            // toolBarFeatureExplorer
            //
			resources.ApplyResources(this.toolBarFeatureExplorer, "toolBarFeatureExplorer");
            //
            // panelZoomOnClick
            //
			this.panelZoomOnClick.Controls.Add(this.chkBoxZoomOnClick);
			resources.ApplyResources(this.panelZoomOnClick, "panelZoomOnClick");
            //
            // chkBoxZoomOnClick
            //
			this.chkBoxZoomOnClick.AllowClickEvent = true;

			resources.ApplyResources(this.chkBoxZoomOnClick, "chkBoxZoomOnClick");
			this.chkBoxZoomOnClick.Click += new System.EventHandler(this.chkBoxZoomOnClick_Click);
            //
            // WebFeatureExplorerUserControl
            //
			this.ContainerName = "panelZoomOnClick";
			this.Controls.Add(this.treeViewFeatures);
			this.Controls.Add(this.toolBarFeatureExplorer);
			this.Controls.Add(this.panelZoomOnClick);
			resources.ApplyResources(this, "$this");
            // Load: the web controls of this version raise no load event; setting Controller builds the tree (InitUIFromController), and the control stays disabled until then.

		}
		#endregion
		#endregion GENERATED CODE
	}
}
