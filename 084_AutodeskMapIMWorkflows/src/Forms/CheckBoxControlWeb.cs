/*
 * Presents the items of a CheckBoxData as web check boxes and mirrors state both ways through each
 * item's Checked value. The constructor restores stored states, applies ControlEnabled, then
 * stacks one box per item. Boxes go inside the group box, which grows with them, or directly on
 * the control. A click reaches CheckBoxClicked, which writes the box's value into its item, and
 * data-side changes come back through Data_DataChanged. The dataChanging flag stops the item
 * update from echoing back into that refresh.
 */
using System;
using Autodesk.Map.IM.Forms;
using System.Collections.Generic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Web implementation of CheckBoxControl
    /// </summary>
    public class CheckBoxControlWeb : WorkflowUserControlWeb
    {
        private readonly CheckBoxData dataField;
        private bool dataChanging;
        private GroupBox checkBoxGroupBox;
        /// <summary>
        /// Constructor of CheckBoxControlWeb.
        /// </summary>
        /// <param name="data"></param>
        public CheckBoxControlWeb(CheckBoxData data) : base(data)
        {
            InitializeComponent();
            // Anchored on all four sides, so the group box stretches as the control is resized.
            checkBoxGroupBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);

            dataField = data;
            // Called before the event subscriptions, so restored states are read into the boxes
            // below without a DataChanged refresh.
            dataField.RetrieveSettings();
            dataField.EnabledChanged += new WorkflowData.EnabledChangedDelegate(DataEnabledChanged);
            dataField.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            this.Enabled = dataField.ControlEnabled;
            List<CheckBox> checkBoxes = new List<CheckBox>();

            foreach (CheckBoxData.DataItem dataItem in dataField.AvailableItems)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Text = dataItem.Text;
                checkBox.Tag = dataItem;
                // Checked is true only for CheckState.Checked, so an Indeterminate item shows
                // unchecked.
                checkBox.Checked = dataItem.Checked;
                checkBox.Height = 20;
                checkBox.ManagedByServer = true;
                checkBox.Enabled = dataItem.Enabled;

                checkBoxes.Add(checkBox);
            }
            int x = 0;
            int elementLeft = 16;
            int elementTop = 27;
            if (!dataField.IsGroupBoxVisible)
            {
                elementLeft = checkBoxGroupBox.Left;
                elementTop = checkBoxGroupBox.Top;
                this.Height -= checkBoxGroupBox.Height;
            }
            foreach (CheckBox checkBox in checkBoxes)
            {
                checkBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
                // Each placed box is 25 high, replacing the 20 set above. With the group box
                // shown, the third box sits at y = 27 + 50 = 77.
                checkBox.Location = new System.Drawing.Point(elementLeft, elementTop + x);
                checkBox.Height = 25;
                checkBox.Width = checkBoxGroupBox.Width - 16;
                checkBox.AllowClickEvent = true;
                checkBox.Click += CheckBoxClicked;
                if (dataField.IsGroupBoxVisible)
                {
                    checkBoxGroupBox.Controls.Add(checkBox);
                    // The group box grows by each row. The control grows by the summed rows plus
                    // 5, for example 80 for three boxes.
                    checkBoxGroupBox.Height += checkBox.Height;
                }
                else
                {
                    this.Controls.Add(checkBox);
                }
                x += checkBox.Height;
            }
            this.Height += x + 5;
            if (dataField.IsGroupBoxVisible)
            {
                checkBoxGroupBox.Text = dataField.Title;
            }
        }
        /// <summary>
        /// Method for when the checkboxes are clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxClicked(object sender, EventArgs e)
        {
            dataChanging = true;
            try
            {
                CheckBox checkBox = sender as CheckBox;

                CheckBoxData.DataItem dataItem = checkBox.Tag as CheckBoxData.DataItem;
                // Writing only on a real difference means a click that left the value unchanged
                // raises no DataChanged. The flag makes any change that is raised skip the
                // refresh.
                if (checkBox.Checked != dataItem.Checked)
                {
                    dataItem.Checked = checkBox.Checked;
                }
            }
            finally
            {
                dataChanging = false;
            }
        }
        /// <summary>
        /// Method for when the enabled status of the control is changed.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="e"></param>
        private void DataEnabledChanged(WorkflowData data, EventArgs e)
        {
            this.Enabled = dataField.ControlEnabled;
        }
        /// <summary>
        /// Method for when the data is changed.
        /// To update the web items.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="e"></param>
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            if (dataChanging)
            {
                return;
            }
            // The title is written whether or not the group box is meant to be visible.
            checkBoxGroupBox.Text = dataField.Title;

            Autodesk.Map.IM.Forms.ControlCollection controlCollection = new Autodesk.Map.IM.Forms.ControlCollection(this);
            if (dataField.IsGroupBoxVisible)
            {
                controlCollection = checkBoxGroupBox.Controls;
            }
            else
            {
                controlCollection = this.Controls;
            }
            // Only CheckBox children are refreshed; other controls in the collection are passed
            // over.
            foreach (Control control in controlCollection)
            {
                CheckBox checkBox = control as CheckBox;
                if (checkBox != null)
                {
                    CheckBoxData.DataItem dataItem = checkBox.Tag as CheckBoxData.DataItem;
                    checkBox.Checked = dataItem.Checked;
                    checkBox.Enabled = dataItem.Enabled;
                    checkBox.Text = dataItem.Text;
                    // A tooltip is set only for a non-empty description; nothing here removes one
                    // set earlier.
                    if (!string.IsNullOrEmpty(dataItem.Description))
                        checkBox.ToolTipText = dataItem.Description;
                }
            }
        }
        /// <summary>
        /// Called first in the constructor, so checkBoxGroupBox exists with its resource size and
        /// position before the layout reads them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBoxControlWeb));
            checkBoxGroupBox = new GroupBox();
            //
            // checkBoxGroupBox
            //
            resources.ApplyResources(checkBoxGroupBox, "checkBoxGroupBox");
            ContainerName = "checkBoxGroupBox";
            this.Controls.Add(checkBoxGroupBox);
            //    
            // CheckBoxControlWeb
            //
            resources.ApplyResources(this, "$this");
        }
    }
}
