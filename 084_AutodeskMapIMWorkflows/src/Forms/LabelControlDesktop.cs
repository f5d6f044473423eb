/*
 * Desktop view of a LabelData that shows its text in one Windows Forms label and sizes the
 * control's height to fit the wrapped text. The data's DataChanged and EnabledChanged events keep
 * text, height and enabled state in step with the data object. Once a height has been computed,
 * OnResize holds the control at it.
 */
using System;
using System.Drawing; 
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Util;

using Autodesk.Map.IM.Workflows.Properties;

using Label=Autodesk.Map.IM.Forms.Label;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class LabelControlDesktop : WorkflowUserControlDesktop
    {
        private readonly LabelData data;
        private int labelControlOriginalHeight;
        private bool heightCalculated;

        public LabelControlDesktop(LabelData data)
            : base(data)
        {
            InitializeComponent();
            this.data = data;
            this.data.RetrieveSettings();
            this.data.DataChanged += data_DataChanged;
            this.data.EnabledChanged += data_EnabledChanged;

            SetLabelTextAndControlHeight();
            label.Enabled = data.ControlEnabled;
        }

        private void data_DataChanged(WorkflowData data, EventArgs e)
        {
            SetLabelTextAndControlHeight();
        }

        private void data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            label.Enabled = data.ControlEnabled;
        }

        protected override void OnResize(EventArgs e)
        {
            // Until the first text measurement the height is free. Afterwards any resize snaps
            // back to the computed height, and the label is made to fill the control.
            if(heightCalculated)
            {
                Height = labelControlOriginalHeight;
                label.Height = Height;
                label.Width = Width;
            }
            base.OnResize(e);
        }

        private void SetLabelTextAndControlHeight()
        {
            // When called off the UI thread, the method is re-run there through Invoke.
            if (InvokeRequired)
            {
                Invoke(new GenericDelegate(SetLabelTextAndControlHeight));
                return;
            }

            // Set the text
            label.Text = data.LabelText;

            // Adjust the size of the window to the height of the text
            Size size = label.GetPreferredSize(new Size(label.Width, 0));
            // Keeps the margin between control and label. With control height 26, label height 20
            // and a preferred text height of 52 at the current width, the control becomes 58.
            labelControlOriginalHeight = size.Height + Height - label.Height;
            Height = labelControlOriginalHeight;

            // can't use AutoSize true because of Mono difference
            // forced the final size with the calculated one
            labelControlOriginalHeight = Height;
            heightCalculated = true;
        }

        #region Disposing and Component Initialization

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelControlDesktop));
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.AutoEllipsis = true;
            this.label.Name = "label";
            // 
            // LabelControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label);
            this.Name = "LabelControlDesktop";
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label;

        #endregion


    }
}
