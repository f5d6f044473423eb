namespace Autodesk.Map.IM.Forms.UserControls.ExpandablePanel
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Forms.UserControls.Properties;

    /// <summary>
    /// ExpandablePanel is a panel that wraps a title panel, a content panel and a picture or check box
    /// used to expand or collapse the content.
    /// </summary>
    [Designer(typeof(ExpandableContainerDesigner), typeof(IDesigner))]
    public class ExpandablePanel : UserControl
    {
        /// <summary>
        /// Shows whether the panel is expandable or not. A panel that isn't expandable should always be expanded
        /// and can't be collapsed.
        /// </summary>
        private bool _expandable = true;
        
        /// <summary>
        /// Shows whether the panel is expanded or collapsed.
        /// </summary>
        private bool _expanded = true;

        /// <summary>
        /// The position for the expander.
        /// </summary>
        private LeftRightAlignment expanderPosition;

        /// <summary>
        /// Bool value to indicate whether to hide expander when is not expandble.
        /// </summary>
        private bool hideExpander;

        /// <summary>
        /// Bool value to guard updating the expander picture.
        /// </summary>
        private bool updatingUiValue;

        /// <summary>
        /// Bool value to indicate whether to use CheckBox instead of default expander picture.
        /// </summary>
        private bool useCheckBox;

        private Image _expandImage;
        private Image _collapseImage;

        /// <summary>
        /// The container of the components.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The title panel.
        /// </summary>
        protected internal Panel headerPanel;

        /// <summary>
        /// The content panel.
        /// </summary>
        protected Panel contentPanel;

        /// <summary>
        /// The picture used to expand or collapse the panel.
        /// </summary>
        private PictureBox expanderPicture;

        /// <summary>
        /// The panel holding the expander controls.
        /// </summary>
        private Panel pnlExpander;

        /// <summary>
        /// The tool tip of the expander picture.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// The check box used to expand or collapse the panel.
        /// </summary>
        private CheckBox chkExpander;
        
        /// <summary>
        /// Creates an expandable panel with a title and a content panel.
        /// </summary>
        public ExpandablePanel()
        {
            InitializeComponent();
        }

        #region Events:

        /// <summary>
        /// Occurs when [before expand].
        /// </summary>
        public event CancelEventHandler BeforeExpand;

        /// <summary>
        /// Occurs when [before collapse].
        /// </summary>
        public event CancelEventHandler BeforeCollapse;

        /// <summary>
        /// Occurs when [after expand].
        /// </summary>
        public event System.EventHandler AfterExpand;

        /// <summary>
        /// Occurs when [after collapse].
        /// </summary>
        public event System.EventHandler AfterCollapse;

        #endregion
        
        #region Properties:

        /// <summary>
        /// Control a value indicating whether panel is expandable.
        /// </summary>
        [DefaultValue(true)]
        public bool Expandable
        {
            get { return _expandable; }
            set
            {
                // hideExpander is read at this moment, so HideExpanderOnNotExpandable affects the
                // expander only when Expandable is set afterwards, or when resetVisibilityState
                // reapplies it. Making the panel not expandable does not collapse it.
                _expandable = value;

                if (!value)
                {
                    expanderPicture.Visible = false;

                    if (hideExpander)
                    {
                        pnlExpander.Visible = false;

                    }
                    else
                    {
                        // When the expander is not hidden, it stays visible but the check box is
                        // disabled.
                        chkExpander.Enabled = false;

                    }
                }
                else
                {
                    if (useCheckBox)
                    {
                        chkExpander.Enabled = true;
                        pnlExpander.Visible = true;
                    }
                    else
                    {
                        expanderPicture.Visible = true;
                        pnlExpander.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Control a value indicating whether expander is on the left or right side.
        /// </summary>
        [DefaultValue(LeftRightAlignment.Left)]
        public LeftRightAlignment ExpanderPosition
        {
            get { return expanderPosition; }
            set
            {
                DockStyle dockStyle;
                // Any value other than Left docks the expander on the right.
                if (value == LeftRightAlignment.Left)
                {
                    dockStyle = DockStyle.Left;
                }
                else
                {
                    dockStyle = DockStyle.Right;
                }
                pnlExpander.Dock = dockStyle;
                expanderPosition = value;
            }
        }

        /// <summary>
        /// Gets the width of the expander.
        /// </summary>
        /// <value>
        /// The width of the expander.
        /// </value>
        public int ExpanderWidth
        {
            get { return pnlExpander.Width; }
        }

        /// <summary>
        /// Gets the instance of the panel title.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel PanelTitle
        {
            get { return headerPanel; }
        }

        /// <summary>
        /// Gets the instance of the content panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel PanelContent
        {
            get { return contentPanel; }
        }

        /// <summary>
        /// Control a value indicating whether panel is expanded or not.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                
                // In design mode only the stored value changes; the content stays visible so it
                // can be edited. At run time the value is applied on Load and ParentChanged
                // through resetVisibilityState.
                if (!DesignMode)
                {
                    toggle(value);
                }
            }
        }

        /// <summary>
        /// Control if the expander should be hidden when panel is not expandable.
        /// </summary>
        [DefaultValue(false)]
        public bool HideExpanderOnNotExpandable
        {
            get { return hideExpander; }
            set { hideExpander = value; }
        }

        /// <summary>
        /// Control whether a CheckBox should be used instead of default expander picture.
        /// </summary>
        [DefaultValue(false)]
        public bool UseCheckBox
        {
            get { return useCheckBox; }
            set
            {
                useCheckBox = value;

                // While the panel is not expandable, only the flag is stored and no control
                // changes.
                if (!Expandable)
                {
                    return;
                }

                expanderPicture.Visible = !useCheckBox;

                chkExpander.Visible = useCheckBox;
                chkExpander.Enabled = useCheckBox;

                try
                {
                    // The guard stops HandleExpandedCheckedChange from flipping Expanded while
                    // Checked is being synchronised.
                    updatingUiValue = true;
                    chkExpander.Checked = Expanded;
                }
                finally
                {
                    updatingUiValue = false;
                }
            }
        }

        /// <summary>
        /// Image collapsed.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        public Image ExpandImage
        {
            get { return _expandImage; }
            set
            {
                // The picture changes immediately only when the new image belongs to the current
                // state. ExpandImage is shown while collapsed and CollapseImage while expanded.
                if (!Expanded)
                {
                    expanderPicture.Image = value;
                }
                _expandImage = value;
            }
        }

        /// <summary>
        /// Image expanded.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        public Image CollapseImage
        {
            get { return _collapseImage; }
            set
            {
                if (Expanded)
                {
                    expanderPicture.Image = value;
                }
                _collapseImage = value;
            }
        }

        /// <summary>
        /// Get or sets the height of the control.
        /// </summary>
        /// <value>
        /// The height of the control.
        /// </value>
        [DefaultValue(100)]
        public new int Height
        {
            get
            {
                // This is the expanded height whether or not the panel is collapsed. ControlHeight
                // returns the current real height.
                return headerPanel.Height + contentPanel.Height;
            }

            set
            {
                // The height never drops below the header. For example, with a 25 header, a value
                // of 10 gives content 0, and a value of 100 gives content 75.
                var newHeight = System.Math.Max(headerPanel.Height, value);
                
                contentPanel.Height = newHeight - headerPanel.Height;
                
                // While collapsed, only the content height is stored; the control stays at header
                // height until it is expanded.
                if (Expanded)
                {
                    base.Height = newHeight;
                }
                else
                {
                    base.Height = headerPanel.Height;
                }
            }
        }

        /// <summary>
        /// Get or sets the minimum size of control.
        /// </summary>
        /// <value>
        /// The minimum size.
        /// </value>
        [DefaultValue("0, 55")]
        public new System.Drawing.Size MinimumSize
        {
            get
            {
                return base.MinimumSize;
            }
            set
            {
                base.MinimumSize = value;
            }
        }

        /// <summary>
        /// Gets the height of the full control.
        /// </summary>
        [DefaultValue(100)]
        public int ControlHeight
        {
            get
            {
                return base.Height;
            }
        }

        #endregion

        #region Handlers:

        /// <summary>
        /// Handles the Load event of the ExpandablePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExpandablePanel_Load(object sender, System.EventArgs e)
        {
            resetVisibilityState();
        }

        /// <summary>
        /// Handles the ParentChanged event of the ExpandablePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ExpandablePanel_ParentChanged(object sender, System.EventArgs e)
        {
            resetVisibilityState();
        }

        /// <summary>
        /// Handles the Resize event of the headerPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void headerPanel_Resize(object sender, System.EventArgs e)
        {
            // The picture is centred vertically: a header of 30 and a picture of 16 give top 7. A
            // picture taller than the header gets top 0, and the left padding is reused on the
            // right.
            var top = (headerPanel.Height - expanderPicture.Height)/2;
            top = System.Math.Max(top, 0);

            var sideMargin = expanderPicture.Padding.Left;
            expanderPicture.Padding = new Padding(sideMargin, top, sideMargin, 0);
        }

        /// <summary>
        /// Handles the CheckedChanged message from the expand checkbox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void HandleExpandedCheckedChange(object sender, EventArgs e)
        {
            if (updatingUiValue)
            {
                return;
            }

            // Expanded is inverted rather than read from Checked. The guard in toggle keeps the
            // two in step, even when a change is cancelled.
            Expanded = !Expanded;
        }

        /// <summary>
        /// Handles the Click event of the PictureBox expanderPicture instance.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.EventArgs"/> instance containing the event data.
        /// </param>
        private void expanderPicture_Click(object sender, System.EventArgs e)
        {
            Expanded = !Expanded;
        }

        #endregion

        #region Helpers:

        /// <summary>
        /// Releases the resources used by the ExpandablePanel object.
        /// </summary>
        private void ReleaseResources()
        {
            // Clearing the events drops references to the subscribers, so they are not called or
            // kept alive through this panel.
            BeforeExpand  = null;
            BeforeCollapse = null;
            AfterExpand   = null;
            AfterCollapse = null;

            if (expanderPicture != null)
            {
                expanderPicture.Image = null;
            }
        }

        /// <summary>
        /// Resets expanded and expandable.
        /// </summary>
        private void resetVisibilityState()
        {
            // The stored values are written back through the setters so the controls match them
            // once the panel is loaded or re-parented.
            Expandable = this._expandable;
            Expanded = this._expanded;
        }

        /// <summary>
        /// Toggles the expanded to either expanded or collapsed.
        /// </summary>
        /// <param name="expand">Parameter determining whether to expand or collapse.</param>
        /// <returns>True if toggle succeeded.</returns>
        private bool toggle(bool expand)
        {
            try
            {
                // toggle compares against PanelContent.Visible, not _expanded. Asking for the
                // state that is already shown returns false and raises no events.
                if (!expand && PanelContent.Visible)
                {
                    // A cancelled collapse returns before visibility or height change.
                    if(OnBeforeCollapse())
                    {
                        _expanded = true;
                        return false;
                    }
                    
                    // Suspend the parent layout before setting the panel visibility
                    if (Parent != null)
                    {
                        // Layout is suspended so the parent lays out once, after both the
                        // visibility and the height have changed.
                        Parent.SuspendLayout();
                    }
                    
                    PanelContent.Visible = false;
                    
                    base.Height = PanelTitle.Height;
                    
                    if (Parent != null) 
                    {
                        Parent.ResumeLayout();
                    }

                    OnAfterCollaps();

                    return true;
                }
                
                if (expand && !PanelContent.Visible)
                {
                    if (OnBeforeExpand())
                    {
                        _expanded = false;
                        return false;
                    }
                    
                    // Suspend the parents layout before setting panel visibility
                    if (Parent != null)
                    {
                        Parent.SuspendLayout();
                    }

                    // Height returns header plus stored content height, so full size is restored
                    // before the content is shown. For example, 25 + 75 gives 100.
                    base.Height = Height;
                    PanelContent.Visible = true;
                    
                    if (Parent != null) 
                    {
                        Parent.ResumeLayout();
                    }

                    OnAfterExpand();

                    return true;
                }

                return false;
            }
            finally
            {
                // This always runs, including after a cancel or a no-op. Under the guard it
                // matches the check box and picture to the real content visibility, so setting
                // Checked does not flip Expanded again.
                updatingUiValue = true;
                if (PanelContent.Visible)
                {
                    chkExpander.Checked = true;
                    expanderPicture.Image = CollapseImage;
                }
                else
                {
                    chkExpander.Checked = false;
                    expanderPicture.Image = ExpandImage;
                }
                updatingUiValue = false;
            }
            
        }

        /// <summary>
        /// Called before the panel is expanded.
        /// </summary>
        protected bool OnBeforeExpand()
        {
            if (BeforeExpand != null)
            {
                CancelEventArgs e = new CancelEventArgs();
                BeforeExpand(this, e);
                // All subscribers share one CancelEventArgs, so the value left by the last handler
                // decides.
                return e.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Called before the panel is collapsed.
        /// </summary>
        protected bool OnBeforeCollapse()
        {
            if (BeforeCollapse != null)
            {
                CancelEventArgs e = new CancelEventArgs();
                BeforeCollapse(this, e);

                return e.Cancel;
            }

            return false;
        }
        
        /// <summary>
        /// Called when the panel is expanded.
        /// </summary>
        protected void OnAfterExpand()
        {
            if (AfterExpand != null)
            {
                AfterExpand(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Called when the panel is collapsed.
        /// </summary>
        protected void OnAfterCollaps()
        {
            if (AfterCollapse != null)
            {
                AfterCollapse(this, new System.EventArgs());
            }
        }
        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" />
        /// and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed parts are released only on an explicit dispose.
                ReleaseResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer:

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ExpandablePanel));
            headerPanel = new Panel();
            expanderPicture = new PictureBox();
            contentPanel = new Panel();
            pnlExpander = new Panel();
            chkExpander = new CheckBox();
            toolTip = new ToolTip(components);
            ((ISupportInitialize)expanderPicture).BeginInit();
            pnlExpander.SuspendLayout();
            SuspendLayout();
            // 
            // headerPanel
            // 
            resources.ApplyResources(headerPanel, "headerPanel");
            headerPanel.Name = "headerPanel";
            headerPanel.Resize += headerPanel_Resize;
            // 
            // expanderPicture
            // 
            resources.ApplyResources(expanderPicture, "expanderPicture");
            expanderPicture.Name = "expanderPicture";
            expanderPicture.TabStop = false;
            toolTip.SetToolTip(expanderPicture, resources.GetString("expanderPicture.ToolTip"));
            expanderPicture.Click += expanderPicture_Click;
            // 
            // contentPanel
            // 
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.Name = "contentPanel";
            // 
            // pnlExpander
            // 
            resources.ApplyResources(pnlExpander, "pnlExpander");
            pnlExpander.Controls.Add(chkExpander);
            pnlExpander.Controls.Add(expanderPicture);
            pnlExpander.Name = "pnlExpander";
            // 
            // chkExpander
            // 
            resources.ApplyResources(chkExpander, "chkExpander");
            chkExpander.Name = "chkExpander";
            chkExpander.UseVisualStyleBackColor = true;
            chkExpander.CheckedChanged += HandleExpandedCheckedChange;
            // 
            // ExpandablePanel
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(contentPanel);
            Controls.Add(headerPanel);
            Controls.Add(pnlExpander);
            Name = "ExpandablePanel";
            resources.ApplyResources(this, "$this");
            Load += ExpandablePanel_Load;
            ParentChanged += ExpandablePanel_ParentChanged;
            ((ISupportInitialize)expanderPicture).EndInit();
            pnlExpander.ResumeLayout(false);
            pnlExpander.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
