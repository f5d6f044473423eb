namespace Autodesk.Map.IM.Forms.UserControls.ExpandablePanel
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Designer for the ExpandablePanel class. This class is used by Visual Studio and it's
    /// dlls are not supported in MisaLor/InDesign.
    /// </summary>
    internal class ExpandableContainerDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Object used by Design time.
        /// </summary>
        private IDesignerHost designerHost;

        private bool disableDrawGrid;
        
        /// <summary>
        /// The number of internal designers.
        /// </summary>
        private static int numberOfSplitterPanels = 2;
        
        /// <summary>
        /// Name to use for header when in design time.
        /// </summary>
        private const string panelTitleName = "PanelTitle";
        
        /// <summary>
        /// Name to use for content when in design time.
        /// </summary>
        private const string panelContentName = "PanelContent";
        
        /// <summary>
        /// The selected panel (if any).
        /// </summary>
        private Panel selectedPanel = null;

        /// <summary>
        /// The selected expandable panel (the user control panel).
        /// </summary>
        private ExpandablePanel expandablePanel = null;
        
        /// <summary>
        /// Panel selected flag.
        /// </summary>
        private bool splitContainerSelected = false;
        
        /// <summary>
        /// The panel title control.
        /// </summary>
        private Panel panelTitle = null;
        
        /// <summary>
        /// The panel content control.
        /// </summary>
        private Panel panelContent = null;
        
        #region Public:

        /// <summary>
        /// Determines whether the control passed is a valid parent for the control this designer enables design-time support in.
        /// </summary>
        /// <param name="control">The <see cref="System.Windows.Forms.Control"/> to test.</param>
        /// <returns>
        /// true if the control can be child to this instance of the ExpandablePanel class; otherwise, false.
        /// </returns>
        public override bool CanParent(System.Windows.Forms.Control control)
        {
            // Stops adding controls to this container
            return false;
        }
        #endregion
        
        #region Private:
        
        /// <summary>
        /// Checks if a panel is selected.
        /// </summary>
        /// <param name="comp">
        /// The component to check.
        /// </param>
        /// <returns>
        /// A instance of the panel or null if not found.
        /// </returns>
        private Panel CheckIfPanelSelected(object comp)
        {
            // If the object is one of the container panels cast and return it
            if (comp == panelTitle || comp == panelContent)
            {
                return comp as Panel;
            }
            
            // Return null if not found
            return null;
        }
        
        /// <summary>
        /// Creates the toolbox item.
        /// </summary>
        /// <param name="tool"> The tool.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="hasLocation">if set to <c>true</c> [has location].</param>
        /// <param name="hasSize">if set to <c>true</c> [has size].</param>
        /// <returns></returns>
        protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
        {
            // If nothing is selected select the header panel
            if (Selected == null)
            {
                // When no inner panel is selected, dropped tools go into the title panel.
                Selected = panelTitle;
            }

            // Creation is delegated to the designer of the chosen inner panel. Returning null
            // means this designer adds no components of its own.
            var designer = (ParentControlDesigner)designerHost.GetDesigner(Selected);
            InvokeCreateTool(designer, tool);
            return null;
        }

        /// <summary>
        /// Cleans up temporary resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Clean up
            ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            // Each removal here must match a subscription made in Initialize.
            if (selectionService != null)
            {
                selectionService.SelectionChanged -= OnSelectionChanged;
            }

            expandablePanel.MouseDown -= OnPanelContainer;
            expandablePanel.DoubleClick -= OnOnContainerDoubleClick;

            panelTitle.ControlAdded   -= Content_ControlAdded;
            panelTitle.ControlRemoved -= Content_ControlAdded;

            panelContent.ControlAdded   -= Content_ControlAdded;
            panelContent.ControlRemoved -= Content_ControlAdded;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets a value indicating whether point is in the control.
        /// </summary>
        /// <param name="point">
        /// The point.
        /// </param>
        /// <returns>
        /// a value indicating whether point is in the control.
        /// </returns>
        protected override bool GetHitTest(System.Drawing.Point point)
        {
            // Mouse messages reach the control only while the container itself is selected and not
            // inherited read-only. This is what lets OnPanelContainer and OnOnContainerDoubleClick
            // fire at design time.
            return InheritanceAttribute !=
                InheritanceAttribute.InheritedReadOnly && splitContainerSelected;
        }
        
        /// <summary>
        /// Gets the parent for the component.
        /// </summary>
        /// <param name="component">
        /// The component.
        /// </param>
        /// <returns>
        /// The parent control of the component
        /// </returns>
        protected override Control GetParentForComponent(IComponent component)
        {
            // We return only header panel to keep a uniform behavior between panel
            // when we add sub controls
            return panelTitle;
        }

        /// <summary>
        /// Initializes the designer.
        /// </summary>
        /// <param name="component">
        /// The component.
        /// </param>
        /// <seealso cref="System.ComponentModel.IComponent"/>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            AutoResizeHandles = true;

            expandablePanel = component as ExpandablePanel;

            panelTitle =   expandablePanel.PanelTitle;
            panelContent = expandablePanel.PanelContent;

            // Sets the panel titles and enables design for them
            EnableDesignMode(expandablePanel.PanelTitle,   panelTitleName);
            // Each inner panel gets its own designer under these names, so controls can be dropped
            // into it at design time.
            EnableDesignMode(expandablePanel.PanelContent, panelContentName);

            // designerHost is needed later by CreateToolCore and InternalControlDesigner to reach
            // the inner panels' designers.
            designerHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));

            // On the first initialization no panel is selected yet, so the title panel becomes the
            // default drop target.
            if (selectedPanel == null)
            {
                Selected = panelTitle;
            }

            // Events
            expandablePanel.MouseDown   += OnPanelContainer;
            expandablePanel.DoubleClick += OnOnContainerDoubleClick;

            panelTitle.ControlAdded   += Content_ControlAdded;
            // The same handler serves both add and remove, so the watermark is redrawn whenever a
            // panel's children change.
            panelTitle.ControlRemoved += Content_ControlAdded;

            panelContent.ControlAdded   += Content_ControlAdded;
            panelContent.ControlRemoved += Content_ControlAdded;

            // Selection
            ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            // Without a selection service, selection tracking is skipped and
            // splitContainerSelected stays false.
            if (selectionService != null)
            {
                selectionService.SelectionChanged += OnSelectionChanged;
            }
        }
        
        /// <summary>
        /// During design time command is called when a control is added to the header or content.
        /// Draws the empty control picture.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The ControlEventArgs.
        /// </param>
        private void Content_ControlAdded(object sender, ControlEventArgs e)
        {
            var panel = sender as Control;

            if(panel != null)
            {
                // This draws straight onto the panel outside a Paint cycle, so the next repaint of
                // the panel replaces it.
                DrawWaterMark(panel.CreateGraphics(), panel);
            }
        }

        /// <summary>
        /// Gets the designer.
        /// </summary>
        /// <param name="internalControlIndex">
        /// Index of the control.
        /// </param>
        /// <returns>
        /// The designer.
        /// </returns>
        public override ControlDesigner InternalControlDesigner(int internalControlIndex)
        {
            Panel panel;
            // Index 0 is the title panel and index 1 is the content panel. Any other index yields
            // null.
            switch (internalControlIndex)
            {
                case 0:
                    panel = panelTitle;
                    break;
                case 1:
                    panel = panelContent;
                    break;
                default:
                    return null;
            }
            return designerHost.GetDesigner((IComponent) panel) as ControlDesigner;
        }
        
        /// <summary>
        /// Gets number of Internal Control designers.
        /// </summary>
        /// <returns>
        /// The number of splitter panels.
        /// </returns>
        public override int NumberOfInternalControlDesigners()
        {
            // This count must equal the number of indices handled by InternalControlDesigner,
            // which are 0 and 1.
            return numberOfSplitterPanels;
        }

        /// <summary>
        /// Disable copy paste when a control is dragged on the designer.
        /// </summary>
        /// <param name="de">
        /// The DragEventArgs.
        /// </param>
        protected override void OnDragEnter(DragEventArgs de)
        {
            // Every drag onto the container surface is refused.
            de.Effect = DragDropEffects.None;
        }
 
        /// <summary>
        /// Disables draw grid when a control is painted.
        /// </summary>
        /// <param name="pe">
        /// The PaintEventsArgs.
        /// </param>
        protected override void OnPaintAdornments(System.Windows.Forms.PaintEventArgs pe)
        {
            // The finally block resets the flag even if base painting throws; otherwise DrawGrid
            // would keep reporting false.
            try
            {
                //Disable draw grid
                disableDrawGrid = true;
                base.OnPaintAdornments(pe);
            }
            finally
            {
                // Redraw grid enable
                disableDrawGrid = false;
            }
        }
        
        /// <summary>
        /// Called by when a selection event occurs.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The SelectionChangedEventArgs.
        /// </param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));

            // Cleared first so that it ends up true only when the container itself is found in the
            // selection.
            splitContainerSelected = false;

            if (selectionService != null)
            {
                // Only the first matching component in the selection counts: an inner panel or the
                // container ends the scan.
                foreach (var comp in selectionService.GetSelectedComponents())
                {
                    var selectedPanel = CheckIfPanelSelected(comp);
                    if (selectedPanel != null && selectedPanel.Parent.Parent == expandablePanel)
                    {
                        splitContainerSelected = false;
                        Selected = selectedPanel;
                        return;
                    }

                    // Selected is cleared for every component that is not an inner panel. If
                    // nothing in the selection matches, it ends up null, and CreateToolCore then
                    // falls back to the title panel.
                    Selected = null;

                    if (comp == expandablePanel)
                    {
                        splitContainerSelected = true;
                    
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the control panel container.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.
        /// </param>
        private void OnPanelContainer(object sender, MouseEventArgs e)
        {
            ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            selectionService.SetSelectedComponents(new[] { Control });
        }

        /// <summary>
        /// Define the default event when double on the container panels.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// The EventArgs.
        /// </param>
        private void OnOnContainerDoubleClick(object sender, EventArgs e)
        {
            // A double-click acts only when the container itself is selected. Errors from the
            // default action are shown in the designer instead of propagating.
            if (splitContainerSelected)
            {
                try
                {
                    DoDefaultAction();
                }
                catch (Exception err)
                {
                    DisplayError(err);
                }
            }
        }
                
        #endregion
        
        #region Properties:
        
        /// <summary>
        /// Indicates whether the designer's component supports drawing selection from a control-by-control basis
        /// </summary>
        /// <value>
        /// False.
        /// </value>
        protected override bool AllowControlLasso
        {
            get
            {
                // Lasso selection across the child controls is turned off.
                return false;
            }
        }
        
        /// <summary>
        /// Gets the associated child components.
        /// </summary>
        /// <value>
        /// The list of internal designers.
        /// </value>
        public override ICollection AssociatedComponents
        {
            get
            {
                // No associated components are reported; a new empty list is returned on each
                // call.
                var associatedComponents = new ArrayList();
                return associatedComponents;
            }
        }

        /// <summary>
        /// Enable/Disable DrawGrid.
        /// </summary>
        /// <value>
        /// False to turn grid design off.
        /// </value>
        protected override bool DrawGrid
        {
            get
            {
                // This is false only while OnPaintAdornments is running, so the grid is left out
                // of adornment painting.
                if (disableDrawGrid)
                {
                    return false;
                }
                return base.DrawGrid;
            }
        }
        
        /// <summary>
        /// Gets or sets the selected panel.
        /// </summary>
        /// <value>
        /// The selected panel.
        /// </value>
        internal Panel Selected
        {
            get { return selectedPanel; }
            set { selectedPanel = value; }
        }
        #endregion
        
        #region Helper:
        
        /// <summary>
        /// Draws an emptypanel text when there is no control inside the expand panel.
        /// </summary>
        /// <param name="g">
        /// The graphic object.
        /// </param>
        /// <param name="control">
        /// The Control.
        /// </param>
        internal void DrawWaterMark(System.Drawing.Graphics g, Control control)
        {
            System.Drawing.Rectangle clientRectangle = control.ClientRectangle;
            string name = control.Name;

            using (System.Drawing.Font font = new System.Drawing.Font("Arial", 8f))
            {
                // The text is centred horizontally: width 200 and text width 60 give x = 100 - 30
                // = 70. y is the vertical middle, so the text starts at the centre line rather
                // than being centred on it.
                int x = clientRectangle.Width/2 - (int)g.MeasureString(name, font).Width/2;
                int y = clientRectangle.Height/2;
                TextRenderer.DrawText(g, name, font, new System.Drawing.Point(x, y), System.Drawing.Color.Black, TextFormatFlags.Default);
            }
        }
        #endregion
    }
}
