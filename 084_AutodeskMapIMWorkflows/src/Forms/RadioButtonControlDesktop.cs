/*
 * Builds a desktop group of themed radio buttons from a RadioButtonData and keeps buttons and
 * items in step both ways. The constructor loads stored settings into the items, then makes one
 * button per item, tags it with that item and stacks the buttons either inside the title group box
 * or, when the box is hidden, directly on the control in its place. A user click writes into the
 * tagged item, whose setter raises DataChanged; the dataChanging flag makes that echo return
 * early, while changes made elsewhere refresh every button's state and text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public partial class RadioButtonControlDesktop : WorkflowUserControlDesktop
    {
        private Container components = null;
        private RadioButtonData _data;
        /// <summary>
        /// True only while a CheckedChanged handler is writing to its item, so the DataChanged echo
        /// does not write back into the buttons mid-event.
        /// </summary>
        private bool dataChanging;
        
        public RadioButtonControlDesktop(RadioButtonData data) : base(data)
        {
            InitializeComponent();
            _data = data;
            // Runs before the DataChanged subscription, so restored checks raise nothing here; the
            // loop below reads them straight from each item.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);

            System.Collections.ArrayList rbs = new System.Collections.ArrayList();

            foreach (RadioButtonData.DataItem di in _data.AvailableItems)
            {
                RadioButton rb = new AcMapThemedRadioButton();
                rb.Text = di.Text;
                // The tag is the only link from a button back to its item; both event handlers
                // rely on it.
                rb.Tag = di;
                rb.Checked = di.Checked;		
                rb.Enabled = di.Enabled;
                rb.Height = 20;
                rbs.Add(rb);
            }

            int height = 0;
            int pos_x = 16;
            int pos_y = 27;

            // if the groupbox is not visible, move all radiobuttons to the position
            // of the groupbox and set the height of the usercontrol correct
            if (!_data.IsGroupBoxVisible)
            {
                pos_x = _gbTitle.Left;
                pos_y = _gbTitle.Top;
                Height -= _gbTitle.Height;
            }
            
            for (int i = 0, y = rbs.Count; i < y; i++)
            {
                RadioButton rb = rbs[i] as RadioButton;
                rb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
                // Rows are 20 pixels apart from the start point: with the group box shown, three
                // buttons land at y = 27, 47 and 67 and add 60 to the control's height.
                rb.Location = new System.Drawing.Point(pos_x, pos_y + (rb.Height * i));
                rb.Width = _gbTitle.ClientSize.Width - 24;
                rb.CheckedChanged += new EventHandler(radioButton_CheckedChanged);

                if (_data.IsGroupBoxVisible)
                {
                    _gbTitle.Controls.Add(rb);
                }
                else
                {
                    this.Controls.Add(rb);
                }

                height += rb.Height;
            }
            _gbTitle.Visible = _data.IsGroupBoxVisible;

            Height += height;
        }
        
        private void RadioButtonControl_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            if (_data.IsGroupBoxVisible)
            {
                // The title appears only in the group box; with the box hidden there is nowhere to
                // show it.
                _gbTitle.Text = _data.Title;
            }
            this.Enabled = _data.ControlEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            // Returning here keeps the refresh from re-setting the very button whose
            // CheckedChanged is still running.
            if (dataChanging)
            {
                return;
            }

            _gbTitle.Text = _data.Title;

            Control.ControlCollection controls = new Control.ControlCollection(this);
            // Searches the container the constructor used; in the hidden-box case Controls also
            // holds the group box itself, which the cast below skips.
            if (_data.IsGroupBoxVisible)
            {
                controls = _gbTitle.Controls;
            }
            else
            {
                controls = Controls;
            }

            foreach(Control c in controls)
            {
                RadioButton rb = c as RadioButton;
                if (rb != null)
                {
                    RadioButtonData.DataItem d = rb.Tag as RadioButtonData.DataItem;
                    rb.Checked = d.Checked;
                    rb.Enabled = d.Enabled;
                    rb.Text = d.Text;
                }
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // WinForms clears the previously checked sibling in the same container on a click, so
            // CheckedChanged fires for both buttons and each call copies one button's new state
            // into its own item.
            dataChanging = true;
            try
            {
                RadioButton rb = sender as RadioButton;
                RadioButtonData.DataItem d = rb.Tag as RadioButtonData.DataItem;
                        
                // update the DataItem
                d.Checked = rb.Checked;
            }
            finally
            {
                dataChanging = false;
            }
        }
    }
}
