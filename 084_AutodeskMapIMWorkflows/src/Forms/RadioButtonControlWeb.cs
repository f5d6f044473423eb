/*
 * Builds the web variant of the radio button group from a RadioButtonData: one server-managed
 * button per item, stacked in a group box that grows with them, or placed directly on the control
 * when the box is hidden. Title and enabled state are set in the constructor itself. A click
 * writes the clicked button's state into its item and clears every other item, with dataChanging
 * muting the DataChanged echo of each setter, then calls Data_DataChanged once to repaint every
 * button from the data. Changes made elsewhere take the same refresh path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public partial class RadioButtonControlWeb : WorkflowUserControlWeb
    {
        RadioButtonData _data;
        bool dataChanging;

        public RadioButtonControlWeb(RadioButtonData data) : base(data)
        {
            InitializeComponent();

            // Anchored on the top and both sides so the box stretches with the control's width;
            // its height grows with the buttons below.
            radioButtonGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _data = data;
            // Runs before the DataChanged subscription, so the restored checks are read from the
            // items by the loop below rather than pushed through the handler.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);

            List<Autodesk.Map.IM.Forms.RadioButton> rbs = new List<Autodesk.Map.IM.Forms.RadioButton>();

            foreach (RadioButtonData.DataItem di in _data.AvailableItems)
            {
                Autodesk.Map.IM.Forms.RadioButton rb = new Autodesk.Map.IM.Forms.RadioButton();
                rb.Text = di.Text;
                rb.Tag = di;
                rb.Checked = di.Checked;		
                rb.Enabled = di.Enabled;
                rb.Height = 20;
                rb.ManagedByServer = true;

                rbs.Add(rb);
            }

            int height = 0;
            int pos_x = 16;
            int pos_y = 27;

            // if the groupbox is not visible, move all radiobuttons to the position
            // of the groupbox and set the height of the usercontrol correct
            if (!_data.IsGroupBoxVisible)
            {
                pos_x = radioButtonGroupBox.Left;
                pos_y = radioButtonGroupBox.Top;
                radioButtonGroupBox.Visible = false;
                Height -= radioButtonGroupBox.Height;
            }

            foreach (Autodesk.Map.IM.Forms.RadioButton rb in rbs)
            {
                rb.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                // Each row starts at the running total of earlier heights; as the height is raised
                // to 25 before being added, three buttons sit at y = 27, 52 and 77 and add 75 to
                // the control and, when shown, to the group box.
                rb.Location = new System.Drawing.Point(pos_x, pos_y + height);
                rb.Height = 25;
                rb.Width = radioButtonGroupBox.Width - 16;
                rb.AllowClickEvent = true;
                // Click events must be allowed, or RadioButtonClicked never runs and the items
                // stop following the buttons.
                rb.Click += new EventHandler(RadioButtonClicked);

                if (_data.IsGroupBoxVisible)
                {
                    radioButtonGroupBox.Controls.Add(rb);
                    radioButtonGroupBox.Height += rb.Height;
                }
                else
                {
                    Controls.Add(rb);
                }
                
                height += rb.Height;
            }

            Height += height;

            if (_data.IsGroupBoxVisible)
            {
                radioButtonGroupBox.Text = _data.Title;
            }

            Enabled = _data.ControlEnabled;
        }

        private void RadioButtonClicked(object sender, EventArgs e)
        {
            dataChanging = true;
            try
            {
                Autodesk.Map.IM.Forms.RadioButton rb = sender as Autodesk.Map.IM.Forms.RadioButton;
                RadioButtonData.DataItem d = rb.Tag as RadioButtonData.DataItem;

                if (d.Checked != rb.Checked)
                {
                    d.Checked = rb.Checked;
                }
                // Leaves at most one item checked in the data; != compares references here, not
                // DataItem.Equals, so items sharing a Tag are still told apart.
                foreach (RadioButtonData.DataItem di in _data.AvailableItems)
                {
                    if (di != d && di.Checked) di.Checked = false;
                }
            }
            finally
            {
                dataChanging = false;
            }
            // Called after the flag is reset so it is not skipped; it pushes the cleared items
            // back into the other buttons.
            Data_DataChanged(_data, EventArgs.Empty);
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            if (dataChanging)
            {
                return;
            }
            radioButtonGroupBox.Text = _data.Title;

            Autodesk.Map.IM.Forms.ControlCollection controls = new Autodesk.Map.IM.Forms.ControlCollection(this);
            if (_data.IsGroupBoxVisible)
            {
                controls = radioButtonGroupBox.Controls;
            }
            else
            {
                controls = Controls;
            }

            // Each button's tag is read back as its item; the group box, present in Controls when
            // hidden, fails the cast and is skipped.
            foreach(Autodesk.Map.IM.Forms.Control c in controls)
            {
                Autodesk.Map.IM.Forms.RadioButton rb = c as Autodesk.Map.IM.Forms.RadioButton;
                if (rb != null)
                {
                    RadioButtonData.DataItem d = rb.Tag as RadioButtonData.DataItem;
                    rb.Checked = d.Checked;
                    rb.Enabled = d.Enabled;
                    rb.Text = d.Text;
                }
            }
        }
    }

}
