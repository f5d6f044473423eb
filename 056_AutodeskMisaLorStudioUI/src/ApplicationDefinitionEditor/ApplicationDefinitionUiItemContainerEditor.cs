/*
 * Edits a UI container of an application definition: a tree of UI items on the left, and on the
 * right a widget list and a flyout property panel, with a position combo shown only for toolbar
 * and splitterbar containers. SetModelObject hands the definition and container to both child
 * editors, subscribes to their selection events and to the container's PropertyChanged, then syncs
 * the combo and the layout. The two selections follow each other: a single widget picked in the
 * list is selected in the tree, and a widget item picked in the tree selects its widget in the
 * list. A position picked in the combo reaches the model only as a SetPropertyCommand sent through
 * the nearest CommandHandler. SetDockStyles switches the widget list between filling the right
 * panel and a fixed height when space runs short.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionUiItemContainerEditor : ApplicationDefinitionComponentEditor
    {
        /// <summary>
        /// Pass-through to the widget list editor; this class keeps no copy of the value.
        /// </summary>
        public bool ShowWidgets
        {
            get { return applicationDefinitionWidgetCollectionEditor1.ShowWidgets; }
            set { applicationDefinitionWidgetCollectionEditor1.ShowWidgets = value; }
        }
        /// <summary>
        /// Height the widget list gets when it is docked to the top, and the space SetDockStyles
        /// requires below its top before it lets the list fill.
        /// </summary>
        private const int MIN_LIST_HEIGHT = 200;

        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// Set in SetModelObject; UpdatePositionSelection and the combo handler both check it for
        /// null.
        /// </summary>
        private ApplicationDefinitionContainer container;
        private System.ComponentModel.IContainer components;

        private ApplicationDefinitionUiItemCollectionEditor applicationDefinitionUiItemCollectionEditor1;
        private Splitter splitter1;
        private ApplicationDefinitionWidgetCollectionEditor applicationDefinitionWidgetCollectionEditor1;
        private Panel panelLeft;
        private Panel panelInfo;
        private Label labelInfo;
        private ApplicationDefinitionFlyoutProperties applicationDefinitionFlyoutProperties1;
        private ComboBox comboBoxPosition;
        private Label labelPosition;
        private Panel panelRight;
        private Panel panelOrientation;

        public ApplicationDefinitionUiItemContainerEditor()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which sets MaxSubLevels to 0 and would
            // otherwise overwrite this value.
            applicationDefinitionUiItemCollectionEditor1.MaxSubLevels = 10;
        }

        public override void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent modelObject)
        {
            this.applicationDefinition = applicationDefinition;
            container = modelObject as ApplicationDefinitionContainer;

            // The position row is shown only for the "Toolbar" and "Splitterbar" types
            // (case-sensitive); it stays hidden for every other type.
            panelOrientation.Visible = container.Type == "Toolbar" || container.Type == "Splitterbar";

            if (container != null)
                container.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(container_PropertyChanged);

            applicationDefinitionFlyoutProperties1.ApplicationDefinition = applicationDefinition;
            applicationDefinitionUiItemCollectionEditor1.SetModelObject(applicationDefinition, modelObject);
            // The filter is assigned before the widget editor receives the model object.
            applicationDefinitionWidgetCollectionEditor1.ContainerFilter = container.Type;
            applicationDefinitionWidgetCollectionEditor1.SetModelObject(applicationDefinition, modelObject);
            applicationDefinitionUiItemCollectionEditor1.SelectionChanged += new EventHandler(applicationDefinitionUiItemCollectionEditor1_SelectionChanged);
            applicationDefinitionWidgetCollectionEditor1.SelectionChanged += new EventHandler(applicationDefinitionWidgetCollectionEditor1_SelectionChanged);
            // Setting the combo index raises SelectedIndexChanged, but no command is added because
            // the combo now matches the container's Position.
            UpdatePositionSelection();
            SetDockStyles();
        }

        /// <summary>
        /// One selected widget is mirrored into the tree. With more than one, the tree selection is
        /// cleared. A null or empty selection changes nothing.
        /// </summary>
        private void applicationDefinitionWidgetCollectionEditor1_SelectionChanged(object sender, EventArgs e)
        {
            object[] items = applicationDefinitionWidgetCollectionEditor1.SelectedItems;
            if (items != null)
            {
                if (items.Length > 1)
                {
                    applicationDefinitionUiItemCollectionEditor1.SelectItem(null);
                }
                else if (items.Length == 1)
                {
                    ApplicationDefinitionWidget widget = items[0] as ApplicationDefinitionWidget;
                    if (widget != null)
                    {
                        applicationDefinitionUiItemCollectionEditor1.SelectWidget(widget);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the combo in step with every Position change on the container, not just those made
        /// from this editor.
        /// </summary>
        private void container_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            if (e.Property == "Position")
                UpdatePositionSelection();
        }

        /// <summary>
        /// A flyout shows its property panel and clears the widget list selection. Any other item
        /// hides that panel.
        /// </summary>
        private void applicationDefinitionUiItemCollectionEditor1_SelectionChanged(object sender, EventArgs e)
        {
            ApplicationDefinitionUiItem item = applicationDefinitionUiItemCollectionEditor1.SelectedItem;

            ApplicationDefinitionFlyoutItem flyout = item as ApplicationDefinitionFlyoutItem;
            if (flyout != null)
            {
                applicationDefinitionFlyoutProperties1.Flyout = flyout;
                applicationDefinitionFlyoutProperties1.Visible = true;
                applicationDefinitionWidgetCollectionEditor1.SelectWidget(null);
            }
            else
                applicationDefinitionFlyoutProperties1.Visible = false;
            // Showing or hiding the flyout panel changes the space left in the right panel, so the
            // list's docking is worked out again.
            SetDockStyles();

            //update widget selection
            //whether or not a widget or flyout or which or whether or not something 
            //in the one tree or the other are all part of this event handler
            //however, we only want to move the selection to the WidgetCollectionEditor
            //when the UiItemCollectionEditor's selectedItem is an ApplicationDefinitionWidgetItem
            ApplicationDefinitionWidgetItem widgetItem = item as ApplicationDefinitionWidgetItem;
            if (widgetItem != null)
            {
                applicationDefinitionWidgetCollectionEditor1.SelectWidget(widgetItem.Widget);
            }
        }

        /// <summary>
        /// Maps Position to a combo index: "left" gives 2. A null container, a null Position or any
        /// other text, such as "Top", gives -1, which clears the combo.
        /// </summary>
        private void UpdatePositionSelection()
        {
            int index = -1;
            if (container != null)
            {
                switch (container.Position)
                {
                    case "top":
                        index = 0;
                        break;
                    case "bottom":
                        index = 1;
                        break;
                    case "left":
                        index = 2;
                        break;
                    case "right":
                        index = 3;
                        break;
                }
            }

            comboBoxPosition.SelectedIndex = index;
        }

        /// <summary>
        /// Reverse of UpdatePositionSelection: index 1 gives "bottom". If there is no
        /// CommandHandler, the change is dropped.
        /// </summary>
        private void comboBoxPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No selection (-1) adds no command; any other unknown index falls back to top.
            if (comboBoxPosition.SelectedIndex < 0)
                return;
            string position = "top";
            switch (comboBoxPosition.SelectedIndex)
            {
                case 0:
                    position = "top";
                    break;
                case 1:
                    position = "bottom";
                    break;
                case 2:
                    position = "left";
                    break;
                case 3:
                    position = "right";
                    break;
            }

            // Skipping equal values stops a command from being added when the index was set in
            // code.
            if (container != null && container.Position != position)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null)
                    handler.AddCommand(new SetPropertyCommand(container, "Position", position, LocalizedStrings.GetString("ApplicationDefinition.ChangeContainerPosition")));
            }
        }

        private void panelRight_Resize(object sender, EventArgs e)
        {
            SetDockStyles();
        }

        /// <summary>
        /// AutoScrollPosition.Y is zero or negative, so Top minus Y is the list's top within the
        /// scrolled content. Example: Top 150, no scroll, panel height 300: 150 + 200 = 350 &gt;
        /// 300, so a filling list becomes 200 high and docked to the top. At height 400 it fills
        /// again. A list already docked to the top keeps its height.
        /// </summary>
        private void SetDockStyles()
        {
            if (applicationDefinitionWidgetCollectionEditor1.Top - panelRight.AutoScrollPosition.Y + MIN_LIST_HEIGHT > panelRight.Height)
            {
                if (applicationDefinitionWidgetCollectionEditor1.Dock == DockStyle.Fill)
                {
                    applicationDefinitionWidgetCollectionEditor1.Height = MIN_LIST_HEIGHT;
                    applicationDefinitionWidgetCollectionEditor1.Dock = DockStyle.Top;
                }
            }
            else
            {
                applicationDefinitionWidgetCollectionEditor1.Dock = DockStyle.Fill;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated; sizes, docking and the combo's item texts come from the resource
        /// file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionUiItemContainerEditor));
            this.applicationDefinitionUiItemCollectionEditor1 = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionUiItemCollectionEditor();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.applicationDefinitionWidgetCollectionEditor1 = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionWidgetCollectionEditor();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelOrientation = new System.Windows.Forms.Panel();
            this.comboBoxPosition = new System.Windows.Forms.ComboBox();
            this.labelPosition = new System.Windows.Forms.Label();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.applicationDefinitionFlyoutProperties1 = new Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.ApplicationDefinitionFlyoutProperties();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelLeft.SuspendLayout();
            this.panelOrientation.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // applicationDefinitionUiItemCollectionEditor1
            // 
            this.applicationDefinitionUiItemCollectionEditor1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.applicationDefinitionUiItemCollectionEditor1, "applicationDefinitionUiItemCollectionEditor1");
            this.applicationDefinitionUiItemCollectionEditor1.ItemCollection = null;
            this.applicationDefinitionUiItemCollectionEditor1.MaxSubLevels = 0;
            this.applicationDefinitionUiItemCollectionEditor1.Name = "applicationDefinitionUiItemCollectionEditor1";
            this.applicationDefinitionUiItemCollectionEditor1.Widgets = null;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Control;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // applicationDefinitionWidgetCollectionEditor1
            // 
            this.applicationDefinitionWidgetCollectionEditor1.ContainerFilter = null;
            resources.ApplyResources(this.applicationDefinitionWidgetCollectionEditor1, "applicationDefinitionWidgetCollectionEditor1");
            this.applicationDefinitionWidgetCollectionEditor1.Name = "applicationDefinitionWidgetCollectionEditor1";
            this.applicationDefinitionWidgetCollectionEditor1.ShowWidgets = true;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.applicationDefinitionUiItemCollectionEditor1);
            this.panelLeft.Controls.Add(this.panelOrientation);
            this.panelLeft.Controls.Add(this.panelInfo);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // panelOrientation
            // 
            this.panelOrientation.Controls.Add(this.comboBoxPosition);
            this.panelOrientation.Controls.Add(this.labelPosition);
            resources.ApplyResources(this.panelOrientation, "panelOrientation");
            this.panelOrientation.Name = "panelOrientation";
            // 
            // comboBoxPosition
            // 
            resources.ApplyResources(this.comboBoxPosition, "comboBoxPosition");
            this.comboBoxPosition.DropDownWidth = 400;
            this.comboBoxPosition.FormattingEnabled = true;
            this.comboBoxPosition.Items.AddRange(new object[] {
            resources.GetString("comboBoxPosition.Items"),
            resources.GetString("comboBoxPosition.Items1"),
            resources.GetString("comboBoxPosition.Items2"),
            resources.GetString("comboBoxPosition.Items3")});
            this.comboBoxPosition.Name = "comboBoxPosition";
            this.comboBoxPosition.SelectedIndexChanged += new System.EventHandler(this.comboBoxPosition_SelectedIndexChanged);
            // 
            // labelPosition
            // 
            resources.ApplyResources(this.labelPosition, "labelPosition");
            this.labelPosition.Name = "labelPosition";
            // 
            // panelInfo
            // 
            this.panelInfo.BackColor = System.Drawing.SystemColors.Info;
            this.panelInfo.Controls.Add(this.labelInfo);
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelInfo.Name = "labelInfo";
            // 
            // applicationDefinitionFlyoutProperties1
            // 
            this.applicationDefinitionFlyoutProperties1.ApplicationDefinition = null;
            resources.ApplyResources(this.applicationDefinitionFlyoutProperties1, "applicationDefinitionFlyoutProperties1");
            this.applicationDefinitionFlyoutProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.applicationDefinitionFlyoutProperties1.Flyout = null;
            this.applicationDefinitionFlyoutProperties1.Name = "applicationDefinitionFlyoutProperties1";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Controls.Add(this.applicationDefinitionWidgetCollectionEditor1);
            this.panelRight.Controls.Add(this.applicationDefinitionFlyoutProperties1);
            this.panelRight.Name = "panelRight";
            this.panelRight.Resize += new System.EventHandler(this.panelRight_Resize);
            // 
            // ApplicationDefinitionUiItemContainerEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelLeft);
            this.MinimumSize = new System.Drawing.Size(0, 80);
            this.Name = "ApplicationDefinitionUiItemContainerEditor";
            this.panelLeft.ResumeLayout(false);
            this.panelOrientation.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
