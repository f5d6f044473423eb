/*
 * Shows the items of a CheckBoxData as WinForms check boxes and keeps the boxes and items in step.
 * The constructor restores stored check states, builds one box per item, and stacks the boxes
 * inside _gbTitle. When the group box is hidden, the boxes sit directly on the control in its
 * place. A click flows through checkBox_CheckedChanged into the item's CheckState, and data-side
 * changes come back through Data_DataChanged, which rewrites every box. The shared dataChanging
 * flag keeps the two paths from feeding each other.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Logging;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Workflows.Forms
{
	/// <summary>
	/// WinForms implementation of CheckBoxControl
	/// </summary>
	public class CheckBoxControlDesktop : WorkflowUserControlDesktop
	{
        private AcMapThemedGroupBox _gbTitle;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
	    private readonly CheckBoxData _data;
	    /// <summary>
	    /// True only while a box is pushing its state into its item, so the DataChanged this raises
	    /// does not rewrite all boxes.
	    /// </summary>
	    private bool dataChanging = false;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="data"></param>
		public CheckBoxControlDesktop(CheckBoxData data) 
            : base (data)
        {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		    _data = data;
		    // Runs before DataChanged is subscribed, so restoring states triggers no refresh here;
		    // the boxes below are built from the restored values.
		    _data.RetrieveSettings();
		    _data.EnabledChanged += Data_EnabledChanged;
		    _data.DataChanged += Data_DataChanged;

		    ArrayList checkBoxes = new ArrayList();
            
            foreach (CheckBoxData.DataItem dataItem in _data.AvailableItems)
		    {
		        AcmapThemedCheckBox checkBox = new AcmapThemedCheckBox();
		        checkBox.Text = dataItem.Text;
		        // Each box carries its item in Tag, which both handlers read back.
		        checkBox.Tag = dataItem;
		        checkBox.CheckState = dataItem.CheckState;
		        checkBox.Height = 20;
		        checkBox.Enabled = dataItem.Enabled;

                checkBoxes.Add(checkBox);
            }

			// Add check boxes to _gbTitle
            int x = 0;
            int elementLeft = 16;
            int elementTop = 27;

            // Without the group box, the boxes take its place on the control and its height is
            // removed. With it, they start 16 across and 27 down inside it.
            if (!_data.IsGroupBoxVisible)
            {
                elementLeft = _gbTitle.Left;
                elementTop = _gbTitle.Top;
                this.Height -= _gbTitle.Height;
            }
			
			for (int i = 0, ii = checkBoxes.Count; i < ii; i++)
			{
                AcmapThemedCheckBox checkBox = checkBoxes[i] as AcmapThemedCheckBox;
				checkBox.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
                // Rows are 20 high, so the third box (i = 2) sits at y = 27 + 40 = 67.
                checkBox.Location = new Point(elementLeft, elementTop + checkBox.Height * i);
                checkBox.Width = _gbTitle.ClientSize.Width - 24;
				checkBox.CheckedChanged += checkBox_CheckedChanged;
                if (_data.IsGroupBoxVisible)
                {
                    _gbTitle.Controls.Add(checkBox);
                }
                else
                {
                    this.Controls.Add(checkBox);
                }
                x += checkBox.Height;
			}
            _gbTitle.Visible = _data.IsGroupBoxVisible;
            // The control grows by the summed rows, for example 60 for three boxes.
            this.Height += x;
        }
        /// <summary>
        /// Method for when the control is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxControl_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            // The title goes only onto a shown group box.
            if (_data.IsGroupBoxVisible)
            {
                _gbTitle.Text = _data.Title;
            }
            Enabled = _data.ControlEnabled;
        }
        /// <summary>
        /// Method for disposing this control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
         
        #region Component Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBoxControlDesktop));
            _gbTitle = new AcMapThemedGroupBox();
            toolTip1 = new ToolTip(this.components);
            this.SuspendLayout();
            // 
            // _gbTitle
            // 
            resources.ApplyResources(this._gbTitle, "_gbTitle");
            this._gbTitle.Name = "_gbTitle";
            this._gbTitle.TabStop = false;
            this.Controls.Add(this._gbTitle);
            // 
            // CheckBoxControlDesktop
            // 
            this.Name = "CheckBoxControlDesktop";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.CheckBoxControl_Load);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Method for when the checkboxes are clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Setting the item's CheckState raises DataChanged, which this flag makes
            // Data_DataChanged ignore; finally clears the flag even if the update throws.
            dataChanging = true;
            try
            {
                CheckBox checkBox = sender as CheckBox;

                CheckBoxData.DataItem dataItem = checkBox.Tag as CheckBoxData.DataItem;
                dataItem.CheckState = checkBox.CheckState;
            }
            finally
            {
                dataChanging = false;
            }
        }
        /// <summary>
        /// Method for when the enabled of the data is changed.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="e"></param>
		private void Data_EnabledChanged(Autodesk.Map.IM.Workflows.Forms.WorkflowData data, System.EventArgs e)
		{
            this.Enabled = _data.ControlEnabled;
		}
        /// <summary>
        /// Method for when the data is changed.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="e"></param>
        private void Data_DataChanged(WorkflowData data, EventArgs e)
		{
			// Setting CheckState below fires CheckedChanged, which writes the same state back and
			// raises DataChanged again; this early return breaks that loop.
			if (dataChanging)
			{
				return;
			}

            _gbTitle.Text = _data.Title;

			Control.ControlCollection controlCollection = new Control.ControlCollection(this);
			if (_data.IsGroupBoxVisible)
			{
				controlCollection = _gbTitle.Controls;
			}
			else
			{
				controlCollection = this.Controls;
			}
			// Tooltips are cleared and set again only for items with a description, so an emptied
			// description loses its tooltip.
			toolTip1.RemoveAll();
			foreach (Control control in controlCollection)
			{
				// Only check boxes are updated; other children, such as the hidden _gbTitle in
				// this.Controls, are skipped.
				CheckBox checkBox = control as CheckBox;
				if (checkBox != null)
				{
					CheckBoxData.DataItem dataItem = checkBox.Tag as CheckBoxData.DataItem;
					checkBox.CheckState = dataItem.CheckState;
					checkBox.Enabled = dataItem.Enabled;

					checkBox.Text = dataItem.Text;

                    if (!string.IsNullOrEmpty(dataItem.Description))
                        toolTip1.SetToolTip(checkBox, dataItem.Description);
				}
			}
		}
    }
}
