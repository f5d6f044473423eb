using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Gis.Forms;

namespace Autodesk.MisaLor.Studio.UI {

    /// <summary>
    /// Proivdes a Panel whose contents can collapse or expand upon click via
    /// a toggle
    /// </summary>
    [ToolboxItem(false)]
    public class CollapsiblePanel : Panel {
    
        private const int TOGGLE_HEIGHT = 16;
        private const int TOGGLE_WIDTH = 16;
        private const int HELP_HEIGHT = 16;
        private const int HELP_WIDTH = 16;
        private const int EDITPREVIEW_HEIGHT = 18;
        private const int EDITPREVIEW_WIDTH = 18;

        /// <summary>
        /// Implemented event handler for ExpandChanged event
        /// </summary>
        [Description("Occurs when the panel is expanded or collapsed.")]
        public event EventHandler ExpandedChanged;

        bool toggleValue = true;
        bool checkValue;

        /// <summary>
        /// Chosen size of the toggle at the top left.
        /// </summary>
        private Size toggleSize;
        private Size helpSize;
        private Size editPreviewSize;

        private bool ruleVisible = true;
        private bool fancyCaptionBackground = true;

        /// <summary>
        /// Size to display when collapsed.
        /// </summary>
        Size collapsedSize;

        /// <summary>
        /// Size to display when expanded.
        /// </summary>
        Size uncollapsedSize;

        /// <summary>
        /// The type of left side bar displayed next to a collapsible panel
        /// </summary>
        private CollapsiblePanelRenderer.LeftSideBitmap headerType = CollapsiblePanelRenderer.LeftSideBitmap.Toggle;

        private int mouseDownRegion;

        private string title;
        private string helpKeyword;
        
        // Public interface

        /// <summary>
        /// Instantiate a new CollapsiblePanel
        /// </summary>
        public CollapsiblePanel() {
            InitializeComponent();
            AllowDrop = false;
            TabStop = false;

            // The control is not opaque, so the background is painted before OwnerDraw draws the
            // header over it.
            SetStyle(ControlStyles.Opaque, false);

            toggleSize = new Size(TOGGLE_WIDTH, TOGGLE_HEIGHT);
            helpSize = new Size(HELP_WIDTH, HELP_HEIGHT);
            editPreviewSize = new Size(EDITPREVIEW_WIDTH, EDITPREVIEW_HEIGHT);
            // The collapsed height is the header height the renderer derives from the toggle and
            // help icon sizes. That is why those sizes are set first.
            collapsedSize = new Size(Width, CollapsiblePanelRenderer.Instance.HeaderHeight(toggleSize, helpSize));
            // The expanded size starts as the control's initial size.
            uncollapsedSize = new Size(Width, Height);

            // Adjust the docking position
            DockPadding.Top = collapsedSize.Height + 4;
            // The left padding leaves room for the side bar the renderer draws beside the
            // contents.
            DockPadding.Left = CollapsiblePanelRenderer.Instance.LeftSidebarWidth(toggleSize, Width, Height, collapsedSize.Height);
            DockPadding.Bottom = 4;
            DockPadding.Right = 0;
        } // CollapsiblePanel()

        private void InitializeComponent() {
            SuspendLayout();
            DoubleClick += new EventHandler(DoubleClickHandler);
            MouseDown += new MouseEventHandler(MouseDownHandler);
            Resize += new EventHandler(ResizeHandler);
            Paint += new PaintEventHandler(OwnerDraw);
            MouseUp += new MouseEventHandler(MouseUpHandler);
            ResumeLayout(false);
        } // InitializeComponent()

        /// <summary>
        /// Whether to draw the caption with a swirled background.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Description("Whether to draw the caption with a swirled background.")]
        public bool FancyCaptionBackground
        {
            get { return fancyCaptionBackground; }
            set { fancyCaptionBackground = value; }
        } // FancyCaptionBackground

        /// <summary>
        /// The type of left side bar displayed next to a collapsible panel
        /// </summary>
        [Description("The type of header")]
        [Browsable(true)]
        [DefaultValue(CollapsiblePanelRenderer.LeftSideBitmap.Toggle)]
        public CollapsiblePanelRenderer.LeftSideBitmap HeaderType
        {
            get { return headerType; }
            set
            {
                headerType = value;
                this.Invalidate();
            }
        }
        
        /// <summary>
        /// The caption bar string.
        /// </summary>
        [Localizable(true)]
        [Description("The caption bar string.")]
        public string Title
        {
            get
            {
                return(title);
            }
            
            set
            {
                title = value;
                Invalidate();   // Force the repainting of the caption bar
            } // set
        } // Title

        /// <summary>
        /// Stores the help keyword which is associated with this CollapsiblePanel's Help button
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Stores the help keyword which is associated with this CollapsiblePanel's Help button")]
        public string HelpKeyword
        {
            get
            {
                return(helpKeyword);
            }
            
            set
            {
                helpKeyword = value;
            } // set
        } // HelpKeyword

        /// <summary>
        /// The visibility of the vertical line on the left.
        /// </summary>
        [DefaultValue(true)]
        [Description("The visibility of the vertical line on the left.")]
        public bool VerticalRuleVisible
        {
            get
            {
                return(ruleVisible);
            }
            
            set
            {
                ruleVisible = value;
                Invalidate();
            } // set
        } // VerticalRuleVisible

        /// <summary>
        /// Indicates if the panel is expanded.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates if the panel is expanded.")]
        public bool Expanded
        {
            get
            {
                return(toggleValue);
            }
            
            set
            {
                // This guard keeps Toggle a strict flip, so assigning the current value raises no
                // event.
                if (value != toggleValue) {
                    Toggle();
                    Invalidate();   // Force redraw for the toggle
                } // if
            } // set
        } // Expanded

        /// <summary>
        /// Both widths get set when this pseudovalue is changed.
        /// </summary>
        public new int Width
        {
            get
            {
                return(base.Width);
            }
            
            set
            {
                base.Width = value;

                collapsedSize.Width = value;
                uncollapsedSize.Width = value;

                Invalidate();
            } // set
        } // Width

        /// <summary>
        /// Height changes are only allowed when expanded.
        /// </summary>
        public new int Height
        {
            get
            {
                return(base.Height);
            }
            
            set
            {
                // While collapsed, a requested height is dropped, not stored. It is neither
                // applied nor saved as the expanded height.
                if (Expanded) {
                    base.Height = value;
                    uncollapsedSize.Height = value;
                } // if

                Invalidate();
            } // set
        } // Height

        /// <summary>
        /// This is public since both heights can be changed at once.
        /// </summary>
        public new Size Size
        {
            get
            {
                return(base.Size);
            }
            
            set
            {
                base.Width = value.Width;
                collapsedSize.Width = value.Width;
                uncollapsedSize.Width = value.Width;

                // Here too, the height is ignored while collapsed, so a collapsed panel keeps its
                // header height.
                if (Expanded) {
                    base.Height = value.Height;
                    uncollapsedSize.Height = value.Height;
                } // if

                Invalidate();
            } // set
        } // Size

        /// <summary>
        /// The dimensions which the panel should have while collapsed. Typically this has no height.
        /// </summary>
        public Size CollapsedSize
        {
            get
            {
                return(collapsedSize);
            }
            
            set
            {
                // Only the width is taken from the value. The collapsed height stays the header
                // height computed in the constructor, because the header layout depends on it.
                base.Width = value.Width;
                collapsedSize.Width = value.Width;
                uncollapsedSize.Width = value.Width;

                Invalidate();
            } // set
        } // CollapsedSize

        /// <summary>
        /// The dimensions which the panel should have while expanded. Typically this is a rectangle big enough to contain all child windows.
        /// </summary>
        public Size UncollapsedSize
        {
            get
            {
                return(uncollapsedSize);
            }
            
            set
            {
                base.Width = value.Width;
                uncollapsedSize.Width = value.Width;
                collapsedSize.Width = value.Width;
                
                // The expanded height is always saved, even while collapsed, so the next expand
                // uses it. The visible height changes only when the panel is already expanded.
                if (Expanded) {
                    base.Height = value.Height;
                } // if

                uncollapsedSize.Height = value.Height;

                Invalidate();
            } // set
        } // UncollapsedSize

        // Private logic and event handlers

        /// <summary>
        /// Paint the toggle.
        /// </summary>
        private void OwnerDraw(object sender, PaintEventArgs args) {
            // Draw the header
            CollapsiblePanelRenderer.Instance.Render(args.Graphics,
                                                 title,
                                                 !toggleValue,
                                                 checkValue,
                                                 ruleVisible,
                                                 toggleSize,
                                                 helpSize,
                                                 editPreviewSize,
                                                 mouseDownRegion == 2,
                                                 Height,
                                                 collapsedSize.Width,
                                                 HeaderType == CollapsiblePanelRenderer.LeftSideBitmap.Toggle ? Utilities.SubheadingColor : System.Drawing.Color.FromKnownColor(KnownColor.Menu),
                                                 SystemColors.ControlText,
                                                 HeaderType,
                                                 fancyCaptionBackground);

         } // OwnerDraw()

        /// <summary>
        /// Toggle and adjust the height so the controls appear or disappear.
        /// </summary>
        private void Toggle() {
            // The flag is flipped before the height is set. Setting base.Height raises Resize, and
            // ResizeHandler reads Expanded to decide which stored size to keep. If the order were
            // reversed, the collapse would be undone or the wrong height would be saved.
            toggleValue = !toggleValue;

            if (toggleValue) {
                base.Height = uncollapsedSize.Height;
            } else {
                base.Height = collapsedSize.Height;
            } // if

            // The event fires after the height has changed, so handlers see the new layout.
            // Setting Expanded to its current value never reaches this point.
            if (ExpandedChanged != null) {
                ExpandedChanged(this, EventArgs.Empty);
            } // if
        } // Toggle()

        private void DoubleClickHandler(object sender, EventArgs args) {
            // A double-click toggles only when the preceding press landed in region 3, so
            // double-clicking other parts of the header does nothing.
            if (mouseDownRegion == 3 && HeaderType == CollapsiblePanelRenderer.LeftSideBitmap.Toggle)
                 Toggle();
        } //DoubleClickHandler(object sender, EventArgs args)

        private void MouseDownHandler(object sender, MouseEventArgs args) {
            // Only left mouse button has actions for this control
            if (args.Button != MouseButtons.Left)
                return;
            
            // The region is recorded on every left press. DoubleClick and MouseUp read it later,
            // so it must be set before they run.
            mouseDownRegion = CollapsiblePanelRenderer.Instance.CheckRegion(args.X, args.Y, collapsedSize.Width, toggleSize, helpSize);
            
            // A single click in region 1 toggles right away on mouse down. Panels whose header
            // type is not Closable never toggle from the mouse.
            if (mouseDownRegion == 1 && HeaderType == CollapsiblePanelRenderer.LeftSideBitmap.Toggle)
                Toggle();
        } // MouseDownHandler(object Sender, MouseEventArgs args)

        /// <summary>
        /// If the help button is clicked, launch the appropriate help topic.
        /// </summary>
        private void MouseUpHandler(object sender, MouseEventArgs args) {
            // Only left mouse button has actions for this control
            if (args.Button != MouseButtons.Left)
                return;
            
            // A release is hit-tested against the same header width as the press, since both
            // stored widths are kept equal.
            int mouseUpRegion = CollapsiblePanelRenderer.Instance.CheckRegion(args.X, args.Y, uncollapsedSize.Width, toggleSize, helpSize);
            
            // Help opens only when the press and the release both land on the help button.
            // Dragging off the button before releasing cancels it.
            if (mouseDownRegion == 2 && mouseUpRegion == 2) {
                mouseDownRegion = 0;

                // An empty or null keyword does nothing, so a help button without a topic is
                // inert.
                if (helpKeyword != null && helpKeyword != "")
                    Help.ShowHelp(this, MisaLorStudio.HelpNamespace, helpKeyword);
            } else {
                // The help button is drawn pressed while mouseDownRegion is 2, so the panel
                // repaints only when that pressed look has to be cleared.
                if (mouseDownRegion == 2) {
                    mouseDownRegion = 0;
                    Invalidate();
                } else
                    mouseDownRegion = 0;
            } // if
        } // MouseUpHandler(object Sender, MouseEvent args)

        private void ResizeHandler(object source, EventArgs args) {
            // Width changes made through the base control or the layout engine come only through
            // here, so both stored widths follow the actual width. Collapsed and uncollapsed
            // widths are kept equal at all times.
            if (Width != collapsedSize.Width) {
                collapsedSize.Width = Width;
                uncollapsedSize.Width = Width;
            } // if

            // While expanded, any new height becomes the remembered expanded height. While
            // collapsed, the height is forced back to the header height, so docking or anchoring
            // cannot stretch a collapsed panel. Setting base.Height here raises Resize again, but
            // the second pass finds the heights equal and changes nothing.
            if (Expanded && Height != uncollapsedSize.Height) {
                uncollapsedSize.Height = Height;
            } else if (!Expanded && Height != collapsedSize.Height) {
                base.Height = collapsedSize.Height;
            } // if/else if
            
            Invalidate();
        } // ResizeHandler
    } // class CollapsiblePanel
} // namespace Autodesk.MisaLor.Studio.UI
