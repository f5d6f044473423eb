using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.Filter
{
    using ListBox = System.Windows.Forms.ListBox;
    using Panel = System.Windows.Forms.Panel;
    using Label = System.Windows.Forms.Label;
    using Button = System.Windows.Forms.Button;
    /// <summary>
    /// Represents a control for managing the available and selected feature classes in the feature selection filter.
    /// </summary>
    internal class FeatureSelectionFilterControl : UserControl, IThemeChange
    {
        #region ATTRIBUTES
        /// <summary>
        /// The feature selection layer which filtered feature classes to modify.
        /// </summary>
        private FeatureSelectionEnhancedLayer featureSelectionLayer;

        /// <summary>
        /// Binding list for selected feature classes.
        /// </summary>
        private FeatureClassBindingList selectedFeatureClasses;

        /// <summary>
        /// Binding list for available feature classes.
        /// </summary>
        private FeatureClassBindingList availableFeatureClasses;

        private IContainer components;
        private ListBox listBoxAvailable;
        private Label label2;
        private Label label3;
        private ListBox listBoxSelected;
        private Button buttonFromAvailable;
        private Button buttonFromSelected;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panelNavigation;
        private ToolTip toolTipControl;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionFilterControl"/> class.
        /// </summary>
        /// <param name="isThemeSupportable">The theme support option determines whether the control supports theming or not.</param>
        public FeatureSelectionFilterControl(bool isThemeSupportable)
        {
            // Must be set before InitializeComponent, because CreateThemeAwareControls runs inside
            // it and reads this flag to choose themed or plain labels and buttons.
            IsThemeSupportable = isThemeSupportable;

            //Creates the instance and initialize dragDrop controls.
            InitializeComponent();

            //Register the controls for further theme usage.
            if (IsThemeSupportable)
            {
                // Dispose calls Unregister under the same flag, and the flag is get-only, so every
                // subscription made here is paired with a removal.
                Register();
                // Only themed lists switch to owner draw with the DrawItem and MeasureItem
                // handlers, so the empty-space tooltip check in listBox_MouseMoveToolTip applies
                // only to them.
                ListBoxReadyForTheme(listBoxAvailable);
                ListBoxReadyForTheme(listBoxSelected);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSelectionFilterControl"/> class.
        /// </summary>
        public FeatureSelectionFilterControl() : this(false)
        {
        }
        #endregion

        #region OVERRIDE
        //The base class call is necessary, so we suppress the warning here.
#pragma warning disable Ms0031 // Missed call of function
        /// <summary>
        /// Releases the unmanaged resources used by the Component and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregister only when Register ran in the constructor.
                if (IsThemeSupportable)
                {
                    Unregister();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs on both the disposing and finalizer paths so the base control always releases
            // its handle.
            base.Dispose(disposing);
        }
#pragma warning restore Ms0031 // Missed call of function
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureSelectionFilterControl));
            this.listBoxAvailable = new System.Windows.Forms.ListBox();
            this.listBoxSelected = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.toolTipControl = new System.Windows.Forms.ToolTip(this.components);
            CreateThemeAwareControls();
            this.tableLayoutPanel.SuspendLayout();
            this.panelNavigation.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxAvailable
            // 
            this.listBoxAvailable.DisplayMember = "Caption";
            resources.ApplyResources(this.listBoxAvailable, "listBoxAvailable");
            this.listBoxAvailable.FormattingEnabled = true;
            this.listBoxAvailable.MinimumSize = new System.Drawing.Size(50, 60);
            this.listBoxAvailable.Name = "listBoxAvailable";
            this.listBoxAvailable.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxAvailable.SelectedIndexChanged += new System.EventHandler(this.listBoxAvailable_SelectedIndexChanged);
            this.listBoxAvailable.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseMoveToolTip);
            this.listBoxAvailable.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxAvailable_KeyDown);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // listBoxSelected
            // 
            this.listBoxSelected.DisplayMember = "Caption";
            resources.ApplyResources(this.listBoxSelected, "listBoxSelected");
            this.listBoxSelected.FormattingEnabled = true;
            this.listBoxSelected.MinimumSize = new System.Drawing.Size(50, 60);
            this.listBoxSelected.Name = "listBoxSelected";
            this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSelected.SelectedIndexChanged += new System.EventHandler(this.listBoxSelected_SelectedIndexChanged);
            this.listBoxSelected.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox_MouseMoveToolTip);
            this.listBoxSelected.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxSelected_KeyDown);
            // 
            // buttonFromAvailable
            // 
            resources.ApplyResources(this.buttonFromAvailable, "buttonFromAvailable");
            this.buttonFromAvailable.Name = "buttonFromAvailable";
            this.buttonFromAvailable.UseVisualStyleBackColor = true;
            this.buttonFromAvailable.Click += new System.EventHandler(this.buttonFromAvailable_Click);
            // 
            // buttonFromSelected
            // 
            resources.ApplyResources(this.buttonFromSelected, "buttonFromSelected");
            this.buttonFromSelected.Name = "buttonFromSelected";
            this.buttonFromSelected.UseVisualStyleBackColor = true;
            this.buttonFromSelected.Click += new System.EventHandler(this.buttonFromSelected_Click);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.listBoxAvailable, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.label3, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.listBoxSelected, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.panelNavigation, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelNavigation
            // 
            this.panelNavigation.Controls.Add(this.buttonFromAvailable);
            this.panelNavigation.Controls.Add(this.buttonFromSelected);
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.MinimumSize = new System.Drawing.Size(23, 55);
            this.panelNavigation.Name = "panelNavigation";
            // 
            // FeatureSelectionFilterControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(140, 70);
            this.Name = "FeatureSelectionFilterControl";
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.panelNavigation.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region METHODS

        #region CONTROL_EVENTS

        /// <summary>
        /// Steering the modification of feature class visibility in FS layer from available to selected.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void buttonFromAvailable_Click(object sender, EventArgs e)
        {
            // Initialize must run before either move button is used; the binding lists and the
            // layer are all set there.
            if (featureSelectionLayer == null)
            {
                throw new InvalidOperationException("The initialize method was not called.");
            }

            SuspendLayout();
            //Safe out the selected items, because they could be changed
            var items = new List<FeatureClass>();
            // Removing an item from the data source changes SelectedItems, so enumerating it
            // directly while moving items would break the loop.
            foreach (FeatureClass fc in listBoxAvailable.SelectedItems)
            {
                items.Add(fc);
            }

            foreach (FeatureClass fc in items)
            {
                // Update both binding lists before the layer. If the layer raises PropertyChanged
                // for FilteredFeatureClasses, featureSelectionLayer_PropertyChanged rebuilds both
                // lists from the layer.
                availableFeatureClasses.Remove(fc);
                selectedFeatureClasses.Add(fc);
                featureSelectionLayer.AddFilteredFeatureClass(fc);
            }

            // Add appends at the end, so both lists are sorted once after all moves rather than
            // once per item.
            selectedFeatureClasses.ApplySortByFeatureClass();
            availableFeatureClasses.ApplySortByFeatureClass();
            ResumeLayout();
        }

        /// <summary>
        /// Steering the modification of feature class visibility in FS layer from selected to available.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void buttonFromSelected_Click(object sender, EventArgs e)
        {
            if (featureSelectionLayer == null)
            {
                throw new InvalidOperationException("The initialize method was not called.");
            }

            SuspendLayout();
            //Safe out the selected items, because they could be changed
            var items = new List<FeatureClass>();
            // Same copy-first rule as the available list: removing from selectedFeatureClasses
            // changes SelectedItems.
            foreach (FeatureClass fc in listBoxSelected.SelectedItems)
            {
                items.Add(fc);
            }

            foreach (FeatureClass fc in items)
            {
                selectedFeatureClasses.Remove(fc);
                availableFeatureClasses.Add(fc);
                featureSelectionLayer.RemoveFilteredFeatureClass(fc);
            }

            selectedFeatureClasses.ApplySortByFeatureClass();
            availableFeatureClasses.ApplySortByFeatureClass();
            ResumeLayout();
        }

        /// <summary>
        /// Update the button "To Selected" enabled state, when the available list selection changed.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBoxAvailable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button is enabled only while at least one item is selected, so it is disabled
            // for an empty list.
            buttonFromAvailable.Enabled = (listBoxAvailable.SelectedItems.Count > 0);
        }

        /// <summary>
        /// Update the button "To Available" enabled state, when the selected list selection changed.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBoxSelected_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonFromSelected.Enabled = (listBoxSelected.SelectedItems.Count > 0);
        }

        /// <summary>
        /// Add the caption for a feature class to the tooltip, so that the user sees it when hoving over the item.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBox_MouseMoveToolTip(object sender, MouseEventArgs e)
        {
            // Example from https://msdn.microsoft.com/en-us/library/system.windows.forms.control.tag.aspx

            // Don't update the tooltip if the mouse is at the same location.
            ListBox control = (ListBox) sender;

            // Tag holds the last handled mouse position as a Point. Any other Tag value counts as
            // no previous position.
            Point? previousP = null;
            if (control.Tag is Point)
            {
                previousP = (Point) control.Tag;
            }

            Point currentP = e.Location;

            // Repeated MouseMove events at the same point leave the current tooltip unchanged.
            if (previousP.HasValue && previousP.Equals(currentP))
            {
                return;
            }

            // Save the current mouse location as a Tag.
            control.Tag = currentP;
            // In owner-draw mode, a pointer below the last item's rectangle clears the tooltip
            // directly instead of relying on IndexFromPoint.
            if (control.DrawMode == DrawMode.OwnerDrawVariable && control.Items.Count > 0)
            {
                Rectangle lastRectangle = control.GetItemRectangle(control.Items.Count - 1);

                // If empty space after the last item in the list.
                if (e.Y > lastRectangle.Bottom)
                {
                    toolTipControl.SetToolTip(control, null);
                    return;
                }
            }

            int itemIndex = control.IndexFromPoint(currentP);
            // IndexFromPoint returns -1 when no item is under the point. The upper bound also
            // guards against a list that shrank.
            if (itemIndex > -1 && itemIndex < control.Items.Count)
            {
                FeatureClass fc = control.Items[itemIndex] as FeatureClass;
                if (fc != null)
                {
                    // Placeholder 0 is the parent topic caption and placeholder 1 is the class
                    // caption. ParentTopic must be non-null here.
                    toolTipControl.SetToolTip(control, string.Format(Resources.FSFilterTooltip, fc.ParentTopic.Caption, fc.Caption));
                }
            }
            else
            {
                toolTipControl.SetToolTip(control, null);
            }
        }

        /// <summary>
        /// Enables select all items of availableFeatureClasses list box when pressing Ctrl + A.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBoxAvailable_KeyDown(object sender, KeyEventArgs e)
        {
            // Fires only for exactly Ctrl+A, so Ctrl+Shift+A is ignored. Key events already
            // handled elsewhere are left alone.
            if (e.KeyCode == Keys.A && ModifierKeys == Keys.Control && !e.Handled && !e.SuppressKeyPress)
            {
                // Each SetSelected raises SelectedIndexChanged, which keeps the move button's
                // enabled state in step. An empty list selects nothing.
                listBoxAvailable.ClearSelected();
                for (int i = 0; i < listBoxAvailable.Items.Count; i++)
                {
                    listBoxAvailable.SetSelected(i, true);
                }
                e.Handled = true;
                // Suppressing the key press keeps the 'A' character from reaching the list box as
                // a typed key.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Enables select all items of selectedFeatureClasses list box when pressing Ctrl + A.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBoxSelected_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && ModifierKeys == Keys.Control && !e.Handled && !e.SuppressKeyPress)
            {
                listBoxSelected.ClearSelected();
                for (int i = 0; i < listBoxSelected.Items.Count; i++)
                {
                    listBoxSelected.SetSelected(i, true);
                }
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// listBox_DrawItem draws the items of a list box.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Do not draw anything if the ListBox has no items.
            ListBox listBox = sender as ListBox;
            if (listBox == null)
            {
                return;
            }
            // DrawItem can arrive with index -1, for example for an empty list, and there is no
            // item to draw.
            if (e.Index < 0)
            {
                return;
            }

            // Draw the background of the ListBox control for each item.
            e.DrawBackground();
            // Fills over the background drawn by DrawBackground with theme colours. Selected items
            // use the theme's active selection colour.
            using (SolidBrush backgroundBrush = new SolidBrush(AcMapCurrentTheme.ListViewBackgroundColor))
            {
                // If the item is selected, draw it in the ListView selected active background color.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    backgroundBrush.Color = AcMapCurrentTheme.ListViewSelectActiveBackgroundColor;
                }
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
            }

            // Draw the text of the item.
            using (SolidBrush foregroundBrush = new SolidBrush(AcMapCurrentTheme.ControlTextColor))
            {
                // A disabled list draws its text in the theme's disabled colour.
                if (!listBox.Enabled)
                {
                    foregroundBrush.Color = AcMapCurrentTheme.ControlDisabledTextColor;
                }
                FeatureClass fc = listBox.Items[e.Index] as FeatureClass;
                if (fc != null)
                {
                    // Owner drawing paints only Caption, so DisplayMember has no effect on themed
                    // lists.
                    e.Graphics.DrawString(fc.Caption, e.Font, foregroundBrush, e.Bounds.X, e.Bounds.Y);
                }
            }

            // Draw the focus rectangle of the ListBox control for each item.
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// listBox_MeasureItem sets the height of the item of a list box, depending on the font size of the list box.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void listBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Do nothing if the ListBox is not filled.
            ListBox listBox = sender as ListBox;
            if (listBox == null)
            {
                return;
            }
            if (e.Index < 0)
            {
                return;
            }
            // In OwnerDrawVariable mode MeasureItem is called for each item. Every row is as tall
            // as the list box font.
            e.ItemHeight = listBox.Font.Height;
        }
        #endregion
        #endregion

        /// <summary>
        /// Initializes the FeatureSelectionFilterControl with the specified FeatureSelectionEnhancedLayer.
        /// </summary>
        /// <param name="featureSelectionLayer">The FeatureSelectionEnhancedLayer to initialize with.</param>
        /// <exception cref="ArgumentNullException">Thrown when featureSelectionLayer is null.</exception>
        /// <exception cref="ArgumentException">Thrown when featureSelectionLayer does not have a valid Topobase document.</exception>
        internal void Initialize(FeatureSelectionEnhancedLayer featureSelectionLayer)
        {
            // Preconditions: a non-null layer that carries a document.
            if (featureSelectionLayer == null)
            {
                throw new ArgumentNullException(nameof(featureSelectionLayer));
            }

            if (featureSelectionLayer.Document == null)
            {
                throw new ArgumentException("No Topobase document is on the layer.", nameof(featureSelectionLayer));
            }

            // Stored first; the move buttons treat a null layer as "not initialized".
            this.featureSelectionLayer = featureSelectionLayer;

            // Create the feature class binding lists.
            selectedFeatureClasses = new FeatureClassBindingList(featureSelectionLayer.FilteredFeatureClasses);
            // Both lists start sorted by caption, as they are after every later change.
            selectedFeatureClasses.ApplySortByFeatureClass();
            availableFeatureClasses = new FeatureClassBindingList(featureSelectionLayer.NonFilteredFeatureClasses);
            availableFeatureClasses.ApplySortByFeatureClass();

            // Fill the feature classes lists.
            listBoxSelected.ValueMember = "ID";
            listBoxAvailable.ValueMember = "ID";
            listBoxSelected.DataSource = selectedFeatureClasses;
            listBoxAvailable.DataSource = availableFeatureClasses;

            // Keeps the lists in step when the layer's filtered classes change from outside this
            // control.
            this.featureSelectionLayer.PropertyChanged += featureSelectionLayer_PropertyChanged;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the feature selection layer.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void featureSelectionLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a FilteredFeatureClasses change rebuilds the lists. Each Clear and Add raises
            // its own ListChanged, and the sort resets bindings once more.
            if (string.Equals(e.PropertyName, nameof(FeatureSelectionEnhancedLayer.FilteredFeatureClasses)) &&
                selectedFeatureClasses != null && availableFeatureClasses != null)
            {
                // Preferable we would have a method of the feature selection layer for this, 
                // so we could add or remove a range of feature classes to the layers at the same time.
                // That would avoid more notifications.
                selectedFeatureClasses.Clear();
                selectedFeatureClasses.AddRange(featureSelectionLayer.FilteredFeatureClasses);
                selectedFeatureClasses.ApplySortByFeatureClass();
                availableFeatureClasses.Clear();
                availableFeatureClasses.AddRange(featureSelectionLayer.NonFilteredFeatureClasses);
                availableFeatureClasses.ApplySortByFeatureClass();
            }
        }

        #region THEME

        /// <summary>
        /// Creates the theme aware controls.
        /// </summary>
        private void CreateThemeAwareControls()
        {
            // Called from InitializeComponent before the designer lines configure these four
            // controls, so they must exist before ApplyResources runs on them.
            if (IsThemeSupportable)
            {
                label2 = new AcMapThemedLabel { TextFlags = TextFormatFlags.VerticalCenter };
                label3 = new AcMapThemedLabel { TextFlags = TextFormatFlags.VerticalCenter };
                buttonFromAvailable = new AcMapThemedButton();
                buttonFromSelected = new AcMapThemedButton();
            }
            else
            {
                label2 = new Label();
                label3 = new Label();
                buttonFromAvailable = new Button();
                buttonFromSelected = new Button();
            }
        }

        /// <summary>
        /// Refreshes the theme.
        /// </summary>
        private void RefreshTheme()
        {
            // Acts only when both buttons are themed. In plain mode the labels and buttons are
            // left as they are.
            if (buttonFromAvailable is AcMapThemedButton btnLeft && buttonFromSelected is AcMapThemedButton btnRight)
            {
                btnLeft.SetThemeColor();
                btnRight.SetThemeColor();
            }
        }

        /// <summary>
        /// Ready ListBox for theme by setting border style, drawing mode, and event handlers.
        /// </summary>
        /// <param name="listBox">The ListBox.</param>
        private void ListBoxReadyForTheme(ListBox listBox)
        {
            if (listBox != null)
            {
                listBox.BorderStyle = BorderStyle.None;
                // Owner draw lets the theme colours replace the system list colours. The missing
                // border matches the themed look.
                listBox.DrawMode = DrawMode.OwnerDrawVariable;
                listBox.DrawItem += listBox_DrawItem;
                listBox.MeasureItem += listBox_MeasureItem;
            }
        }

        #endregion
        #region INTERFACE IThemeChange
        /// <summary>
        /// Registry this UserControl to enable change theme subscription 
        /// </summary>
        public void Register()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        /// <summary>
        /// Un-registry this UserControl to disable change theme subscription
        /// </summary>
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        /// <summary>
        /// this method will be called when theme change
        /// </summary>
        public void OnThemeChanged()
        {
            RefreshTheme();
        }
        #endregion

        #region INTERFACE IThemeAware

        /// <summary>Gets a value indicating whether the control supports theming.</summary>
        /// <value>
        /// <c>true</c> if the control supports theming; otherwise, <c>false</c>.
        /// </value>
        public bool IsThemeSupportable { get; }

        #endregion
    }
}
