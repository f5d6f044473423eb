/*
 * Hosts a form-designer surface as a user control: a surface that paints a dot grid, shows a
 * context menu and turns toolbox drags into new controls. Mouse-move checks whether the toolbox
 * holds a pending item and switches between the selection manager and the creation marker.
 * Mouse-down records the press point, which serves both as the start of a drag and as the target
 * of the context-menu commands. Mouse-up passes the dragged rectangle to InvokeToolboxItem, which
 * creates the components in one designer transaction and places each control via AddNewComp. The
 * designer services are looked up lazily through the root designer, and assigning a selection
 * service subscribes this view to its SelectionChanged event, which forwards the primary selection
 * to the selection manager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    /// <summary>
    /// The design surface drawn for a ControlRootDesigner; the root component's controls are
    /// created and placed through this control's mouse handling.
    /// </summary>
    internal class DesignerView : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Disposed in Dispose when set; InitializeComponent does not assign it.
        /// </summary>
        private IContainer components;

        private ControlRootDesigner m_designer;              // Root designer.
        /// <summary>
        /// Cached by the DesignerHost getter after the first successful lookup.
        /// </summary>
        private IDesignerHost m_host;                        // Designer host - gives access to design-time interfaces.
        /// <summary>
        /// Backing field; assign through m_selectionSvc so the SelectionChanged subscription
        /// follows the current service.
        /// </summary>
        private ISelectionService _m_selectionSvc;
        private ISelectionService m_selectionSvc
        { get { return _m_selectionSvc; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The old service is unsubscribed before the new one is subscribed, so replacing
                // the service never leaves two subscriptions and assigning null just detaches.
                var handler = new EventHandler(m_selectionSvc_SelectionChanged);
                var current = _m_selectionSvc;
                if (current != null)
                    current.SelectionChanged -= handler;
                _m_selectionSvc = value;
                current = _m_selectionSvc;
                if (current != null)
                    current.SelectionChanged += handler;
            }
        } // Current selection : could be an aggregation of multiple controls...
        /// <summary>
        /// Active whenever the toolbox has no pending item; OnMouseMove switches between it and
        /// mAddControlMarker.
        /// </summary>
        private SelectionManager mSelectionManager;          // Object to manager selection.
        private CreationMarker mAddControlMarker;
        private VisualStudio mVisualStudio;

        /// <summary>
        /// Point of the last mouse press in this control's coordinates; used as the drag start for
        /// creation and as the hit point for context-menu and double-click commands.
        /// </summary>
        private int mMouseDownX;
        private int mMouseDownY;
        private Pen pen;
        private ContextMenuStrip mMainContextMenu;
        private IToolboxService m_toolboxSvc;                // Toolbox service.
        /// <summary>
        /// Set in OnMouseMove while the toolbox cursor is shown and cleared after a left-button
        /// release creates the item.
        /// </summary>
        private ToolboxItem m_toolboxItem;                   // Selected toolbox item (gets reset after every drop).
        /// <summary>
        /// True only for the duration of InvokeToolboxItem.
        /// </summary>
        private bool mCreatedViaDrop;

        private IMenuCommandService mMenuService;

        private ToolStripMenuItem _mnuViewCode;
        private ToolStripMenuItem mnuViewCode
        { get { return _mnuViewCode; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same pattern as the selection-service property: the Click handler moves with the
                // item assigned, so creating the items through these properties wires them.
                var handler = new EventHandler(mnuViewCode_Click);
                var current = _mnuViewCode;
                if (current != null)
                    current.Click -= handler;
                _mnuViewCode = value;
                current = _mnuViewCode;
                if (current != null)
                    current.Click += handler;
            }
        }
        private ToolStripMenuItem _mnuBringToFront;
        private ToolStripMenuItem mnuBringToFront
        { get { return _mnuBringToFront; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(mnuBringToFront_Click);
                var current = _mnuBringToFront;
                if (current != null)
                    current.Click -= handler;
                _mnuBringToFront = value;
                current = _mnuBringToFront;
                if (current != null)
                    current.Click += handler;
            }
        }
        private ToolStripMenuItem _mnuSendToBack;
        private ToolStripMenuItem mnuSendToBack
        { get { return _mnuSendToBack; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(mnuSendToBack_Click);
                var current = _mnuSendToBack;
                if (current != null)
                    current.Click -= handler;
                _mnuSendToBack = value;
                current = _mnuSendToBack;
                if (current != null)
                    current.Click += handler;
            }
        }
        private ToolStripMenuItem _mnuViewPropertyWindow;
        private ToolStripMenuItem mnuViewPropertyWindow
        { get { return _mnuViewPropertyWindow; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(mnuViewPropertyWindow_Click);
                var current = _mnuViewPropertyWindow;
                if (current != null)
                    current.Click -= handler;
                _mnuViewPropertyWindow = value;
                current = _mnuViewPropertyWindow;
                if (current != null)
                    current.Click += handler;
            }
        }
        private ToolStripMenuItem _mnuDefaultEvent;
        private ToolStripMenuItem mnuDefaultEvent
        { get { return _mnuDefaultEvent; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var handler = new EventHandler(mnuDefaultEvent_Click);
                var current = _mnuDefaultEvent;
                if (current != null)
                    current.Click -= handler;
                _mnuDefaultEvent = value;
                current = _mnuDefaultEvent;
                if (current != null)
                    current.Click += handler;
            }
        }
        private DesignerForm mDesignerForm;

        public DesignerView(ControlRootDesigner designer, DesignerForm designerForm) : base()
        {
            DoubleClick += new EventHandler(DesignerView_DoubleClick);
            ControlRemoved += new ControlEventHandler(DesignerView_ControlRemoved);

            mVisualStudio = new VisualStudio();

            pen = new Pen(Color.Black);
            mMainContextMenu = new ContextMenuStrip();

            mCreatedViaDrop = false;

            // Assigned through the properties so each Click handler is attached before
            // InitContextMenu adds the items to the menu.
            mnuViewCode = new ToolStripMenuItem();
            mnuBringToFront = new ToolStripMenuItem();
            mnuSendToBack = new ToolStripMenuItem();
            mnuViewPropertyWindow = new ToolStripMenuItem();
            mnuDefaultEvent = new ToolStripMenuItem();

            // Save parameters.
            mDesignerForm = designerForm;
            m_designer = designer;

            AutoScroll = false;
            BackColor = SystemColors.Control;

            // Create markers.
            mAddControlMarker = new CreationMarker(this);
            mSelectionManager = new SelectionManager(this);

            InitializeComponent();

            InitContextMenu();

            // Wire to selection change
            m_selectionSvc = (ISelectionService)m_designer.GetServiceVB(typeof(ISelectionService));
            // Get the menu command service
            mMenuService = (IMenuCommandService)m_designer.GetServiceVB(typeof(IMenuCommandService));
            // Disable some menu commands
            mMenuService.RemoveCommand(mMenuService.FindCommand(StandardCommands.Cut));
            mMenuService.RemoveCommand(mMenuService.FindCommand(StandardCommands.Copy));
            mMenuService.RemoveCommand(mMenuService.FindCommand(StandardCommands.SelectAll));
        }

        /// <summary>
        /// Must be called for the ComponentAdded/ComponentRemoved subscriptions to exist; the
        /// constructor does not make this lookup.
        /// </summary>
        public void InitComponentService()
        {
            mComponentChangeService = (IComponentChangeService)m_designer.GetServiceVB(typeof(IComponentChangeService));
        }

        #region Context menu

        /// <summary>
        /// Sets the captions and the menu order: code and default event first, then z-order
        /// commands, then Properties.
        /// </summary>
        private void InitContextMenu()
        {
            mnuViewCode.Text = "View Code";
            mnuBringToFront.Text = "Bring to Front";
            mnuSendToBack.Text = "Send to Back";
            mnuViewPropertyWindow.Text = "Properties";
            mnuDefaultEvent.Text = "Default Event";

            mMainContextMenu.Items.Add(mnuViewCode);
            mMainContextMenu.Items.Add(mnuDefaultEvent);
            mMainContextMenu.Items.Add(new ToolStripMenuItem("-"));
            mMainContextMenu.Items.Add(mnuBringToFront);
            mMainContextMenu.Items.Add(mnuSendToBack);
            mMainContextMenu.Items.Add(new ToolStripMenuItem("-"));
            mMainContextMenu.Items.Add(mnuViewPropertyWindow);
        }

        #endregion

        #region Properties

        public DesignerForm DesignerForm
        {
            get
            {
                return mDesignerForm;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// SetCursor returns true only when the toolbox has an item selected and has set its own
        /// cursor; that is the signal for creation mode.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // To check the current cursor is the cursor of Toolbox pointer or not.
            base.OnMouseMove(e);

            IToolboxService ts = ToolboxService;
            if ((ts == null) || (!ts.SetCursor()))
            {
                // With no pending item the view reverts to plain selection, so a later mouse-up
                // will not create anything.
                Cursor = Cursors.Default;
                m_toolboxItem = null;
                mSelectionManager.IsActive = true;
                mAddControlMarker.IsActive = false;
                return;
            }

            // Re-read on every move, so changing the toolbox selection mid-hover takes effect
            // immediately.
            m_toolboxItem = ts.GetSelectedToolboxItem(DesignerHost);

            mSelectionManager.IsActive = false;
            mAddControlMarker.IsActive = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Creation needs both a left-button release and an item picked up during mouse-move;
            // the right button only opens the menu in OnMouseDown.
            if (e.Button == MouseButtons.Left)
            {
                if ((m_toolboxItem != null))
                {

                    InvokeToolboxItem(m_toolboxItem, mMouseDownX, mMouseDownY, e.X, e.Y);
                    // Cleared so the same release is not processed twice; the next mouse-move
                    // picks up a new item if the toolbox still has one.
                    m_toolboxItem = null;
                    Cursor = Cursors.Default;
                }
            }

        }

        // This method creates the specific component in the 
        // area dragged out on the DesignerView and adds it to the collection of
        // components maintained by the root designer through its reference to the designer host.
        public void InvokeToolboxItem(ToolboxItem item, int xa, int ya, int xe, int ye)
        {
            // Raised for the duration of the creation and lowered at the end even when no host is
            // available.
            mCreatedViaDrop = true;

            IDesignerHost host = DesignerHost;

            // Absolute differences make the rectangle independent of drag direction.
            int itemHeight = Math.Abs(ye - ya);
            int itemWidth = Math.Abs(xe - xa);
            // Midpoint minus half the width equals the smaller of the two coordinates; for xa=30,
            // xe=10 the width is 20 and x = 20 - 10 = 10.
            int x = (int)Math.Round((((xe + xa) / 2.0) - (itemWidth / 2.0)));
            int y = (int)Math.Round((((ye + ya) / 2.0) - (itemHeight / 2.0)));

            if (host is not null)
            {
                // The modified buffer of the root designer now stores changes such as addition of controls, etc.
                using (DesignerTransaction dt = host.CreateTransaction("Creating " + item.DisplayName))
                {
                    // Step 1: Create instance of chosen (selected) component.
                    IComponent[] comps = item.CreateComponents(host);

                    // Need rectangle to store location and size of control.
                    Rectangle loc;
                    // Fallback box for a plain click: 100 by 100 centred on the click, so a click
                    // at (200,150) gives a box at (150,100).
                    loc = default(Rectangle);
                    loc.X = (int)(x - 50);
                    loc.Y = (int)(y - 50);
                    loc.Width = 100;
                    loc.Height = 100;

                    // Need reference to root (in this case root is a control).
                    Control root = null;
                    // Controls are added only when the root is itself a Control; otherwise the
                    // created components are not placed by this method.
                    if (host.RootComponent is Control)
                    {
                        // Step 2: Get a reference to its Controls collection.
                        // AddEx will add components to RootComponent.Controls
                        root = (Control)host.RootComponent;
                    }
                    foreach (IComponent comp in comps)
                    {
                        if (root is not null && (comp is Control))
                        {
                            // The default box is used only when both dimensions are zero; a drag
                            // along one axis keeps its zero width or height.
                            if (itemWidth == 0 && itemHeight == 0)
                                AddNewComp(comp, loc.X, loc.Y, loc.Width, loc.Height);
                            else
                                AddNewComp(comp, x, y, itemWidth, itemHeight);
                        }
                    }

                    // Committed before the toolbox is notified, so the new controls are part of
                    // the design when the toolbox selection changes.
                    dt.Commit();

                    IToolboxService ts = ToolboxService;
                    if ((ts != null))
                    {
                        // Notify toolbox service item was used.
                        ts.SelectedToolboxItemUsed();
                    }
                }
            }

            mCreatedViaDrop = false;
        }

        // This method performs all the checks
        // to make sure the new control is added in a valid container and not in a position
        // where other controls or already in the way.
        private void AddNewComp(IComponent comp, int x, int y, int w, int h)
        {
            // Convert the Object to a control.
            Control ctl = (Control)comp;

            // Initialize the control container to be the root component (assume designerview will
            //   have root component of some sort, possibly a pane (from a SplitWindow control)
            Control root = null;

            // Assumes the root component is a Control; InvokeToolboxItem only calls here after
            // checking that.
            root = (Control)DesignerHost.RootComponent;

            // Get a unique name
            if ((root.Controls.GetChild((comp.Site.Name)) != null))
            {
                // Make a unique name
                string rootName;
                int index = 0;

                do
                {
                    index = (int)(index + 1);
                    rootName = ctl.GetType().Name + Conversions.ToString(index);
                } while ((root.Controls.GetChild((rootName)) != null));

                comp.Site.Name = rootName;
            }

            // And since (by default) the site name or control name is the text...
            ctl.Name = comp.Site.Name;
            ctl.Text = ctl.Name;

            // The size comes straight from the arguments passed by the caller.
            ctl.Location = new Point(x, y);
            // Location is in this view's coordinates here; it is corrected below when the control
            // lands in a container.
            ctl.Size = new Size(w, h);


            // Determine if this control needs to go into a container.
            // These contain Selection Managers...
            Control ctainer = null;

            // Only a ContainerControl at the top-left point is treated as a parent; any other
            // control under the point is ignored and the new control goes on the root.
            ctainer = mSelectionManager.GetControlAtPoint(this, x, y);
            if (!(ctainer is ContainerControl))
                ctainer = null;

            if (ctainer == null)
            {
                // Comp is placed on the root component
                root.Controls.AddEx(comp);
            }
            else
            {
                // Add the control to the proper container.
                ctainer.Controls.AddEx(comp);

                // Each container's Location is subtracted while walking up the parent chain until
                // the root; for a container at (40,30) on the root and a drop at (100,80) the
                // control ends up at (60,50).
                do
                {
                    // The location of control was designed on root component
                    // When it is added to containers, its location should be updated 
                    // We minus all the locations of containers to get the current exact value 
                    // of locations of controls.
                    x = (int)(x - (ctainer.Location.X));
                    y = (int)(y - (ctainer.Location.Y));
                    ctainer = ctainer.Parent;
                }
                while (ctainer is not null && ctainer != root);

                // Applied after AddEx so the final position is relative to the container that now
                // holds the control.
                ctl.Location = new Point(x, y);
            }

            // Force new control to become selection...
            System.Collections.ArrayList components = new System.Collections.ArrayList();
            components.Add(comp);
            // Changing the selection raises SelectionChanged, which in turn moves the selection
            // manager onto the new control.
            SelectionService.SetSelectedComponents(components);
        }
        #endregion

        private IToolboxService ToolboxService
        {
            get
            {
                // The lookup is repeated on each access until it yields a service, and skipped
                // entirely when no designer is set.
                if (m_toolboxSvc is null && m_designer is not null)
                {
                    // This gives access to the toolbox infrastructure.
                    m_toolboxSvc = (IToolboxService)m_designer.GetServiceVB(typeof(IToolboxService));
                }

                return m_toolboxSvc;
            }
        }

        public IDesignerHost DesignerHost
        {
            get
            {
                if (m_host is null && m_designer is not null)
                {
                    m_host = (IDesignerHost)m_designer.GetServiceVB(typeof(IDesignerHost));
                }

                return m_host;
            }
        }


        internal ISelectionService SelectionService
        {
            get
            {
                // Assigning through m_selectionSvc here also wires SelectionChanged when the
                // service was not available in the constructor.
                if (m_selectionSvc is null && m_designer is not null)
                {
                    m_selectionSvc = (ISelectionService)m_designer.GetServiceVB(typeof(ISelectionService));
                }

                return m_selectionSvc;
            }
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Recorded for every button, so a right-click also sets the point used by the
            // context-menu commands.
            mMouseDownX = e.X;
            mMouseDownY = e.Y;

            if (e.Button == MouseButtons.Right)
            {
                // The menu opens at the click position in this control's coordinates.
                mMainContextMenu.Show(this, new Point(e.X, e.Y));
            }
        }

        private void PaintGrid(System.Drawing.Graphics g)
        {
            int x;
            int y;
            int cellSize;

            cellSize = 8;
            // Uses <= so dots are drawn on the right and bottom edges too; a width of 400 gives 51
            // columns at 0, 8, ... 400.
            for (x = 0; x <= Width; x += cellSize)
            {
                for (y = 0; y <= Height; y += cellSize)
                {
                    // A half arc of a 1 by 1 box draws a single dot at each grid point.
                    g.DrawArc(pen, x, y, 1, 1, 0, 180);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the background is painted by the base class before the grid; base.OnPaint,
            // which raises the Paint event, is not called.
            base.OnPaintBackground(e);
            PaintGrid(e.Graphics);
        }

        private Control GetSelectedControl()
        {
            // Hit-tests the last mouse-down point rather than asking the selection service, so the
            // commands act on the control that was clicked.
            Control ctrl = mSelectionManager.GetControlAtPoint(this, mMouseDownX, mMouseDownY);

            return ctrl;
        }

        #region Context menu handlers

        private void DesignerView_DoubleClick(object sender, EventArgs e)
        {
            CreateDefaultEvent();
        }

        private void CreateDefaultEvent()
        {
            // Falls back to the root component when nothing lies under the last press point, so
            // double-clicking empty space acts on the root.
            Control ctrl = GetSelectedControl();
            if (ctrl  == null)
            {
                ctrl = (Control)DesignerHost.RootComponent;
            }

            // Only components with a designer run the default action; without one nothing happens.
            IDesigner des = DesignerHost.GetDesigner(ctrl);
            if (des is not null)
            {
                des.DoDefaultAction();
            }
        }

        private void mnuViewCode_Click(object sender, EventArgs e)
        {
            mVisualStudio.ShowCodeWindow();
        }

        private void mnuViewPropertyWindow_Click(object sender, EventArgs e)
        {
            mVisualStudio.ShowPropertyWindow();
        }

        private void mnuDefaultEvent_Click(object sender, EventArgs e)
        {
            CreateDefaultEvent();
        }

        private void mnuBringToFront_Click(object sender, EventArgs e)
        {
            Control ctrl = GetSelectedControl();
            if (ctrl is not null)
            {
                // Changes z-order directly on the control under the press point; nothing happens
                // when no control is there.
                ctrl.BringToFront();
            }
        }

        private void mnuSendToBack_Click(object sender, EventArgs e)
        {
            Control ctrl = GetSelectedControl();
            if (ctrl is not null)
            {
                ctrl.SendToBack();
            }
        }

        private void DesignerView_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Any direct child removed from this view clears the selection manager.
            mSelectionManager.Clear();
        }

        #endregion

        #region DesignerView Service Events handler

        private void m_selectionSvc_SelectionChanged(object sender, System.EventArgs e)
        {
            // PrimarySelection is cast to Control; a null primary selection passes through the
            // cast as null.
            mSelectionManager.SelectComponent((Control)m_selectionSvc.PrimarySelection);
        }

        private IComponentChangeService _mComponentChangeService;
        private IComponentChangeService mComponentChangeService
        { get { return _mComponentChangeService; } [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Both handlers are moved together, so assigning a new service detaches the added
                // and removed subscriptions from the old one.
                var addedHandler = new ComponentEventHandler(mComponentChangeService_ComponentAdded);
                var removedHandler = new ComponentEventHandler(mComponentChangeService_ComponentRemoved);
                var current = _mComponentChangeService;
                if (current != null)
                {
                    current.ComponentAdded -= addedHandler;
                    current.ComponentRemoved -= removedHandler;
                }
                _mComponentChangeService = value;
                current = _mComponentChangeService;
                if (current != null)
                {
                    current.ComponentAdded += addedHandler;
                    current.ComponentRemoved += removedHandler;
                }
            }
        }

        private void mComponentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
        }

        private void mComponentChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
        }
        #endregion

        #region Form Dispose & InitializeComponent

        protected override void Dispose(bool disposing)
        {
            // The base disposal runs in every case, after the component container when there is
            // one.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignerView));
            SuspendLayout();
            //  
            //DesignerView
            //  
            BackColor = System.Drawing.SystemColors.Control;
            Name = "DesignerView";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);

        }
        #endregion
    }
}
