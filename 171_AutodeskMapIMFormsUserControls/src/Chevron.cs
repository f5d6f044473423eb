/*
 * Shows a button that flips an expanded flag on each click and swaps its image between down and up
 * chevrons to match. Clicking the inner button sets Expanded, whose setter updates the image and
 * raises ExpandStateChanged, and then the control raises its own Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Forms.UserControls
{
    [DefaultEvent("ExpandStateChanged")]
    public partial class Chevron : UserControl
    {
        /// <summary>
        /// Starts collapsed, which matches the down image set in the constructor.
        /// </summary>
        private bool _Expanded = false;

        public event EventHandler ExpandStateChanged;

        public new event EventHandler Click;

        public Chevron()
        {
            InitializeComponent();

            // The hidden picture boxes only hold the two images that the Expanded setter copies
            // onto the button.
            this.buttonChevron.Image = ImageResources.Desktop.Images.ChevronDown;
            this.pictureDown.Image = ImageResources.Desktop.Images.ChevronDown;
            this.pictureUp.Image = ImageResources.Desktop.Images.ChevronUp;
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return buttonChevron.Text;
            }
            set
            {
                buttonChevron.Text = value;
            }
        }

        public FlatStyle FlatStyle
        {
            get
            {
                return buttonChevron.FlatStyle;
            }
            set
            {
                buttonChevron.FlatStyle = value;
            }
        }

        public FlatButtonAppearance FlatAppearance
        {
            get
            {
                return buttonChevron.FlatAppearance;
            }
        }

        private void buttonChevron_Click(object sender, EventArgs e)
        {
            // Flipping Expanded first means ExpandStateChanged fires before Click and Click
            // handlers already see the new state; both events pass null as their EventArgs.
            this.Expanded = !this.Expanded;
            if (Click != null)
            {
                Click(this, null);
            }
        }

        public bool Expanded
        {
            get
            {
                return _Expanded;
            }
            set
            {
                // Assigning the current value does nothing, so setting true twice raises the event
                // once.
                if (value != _Expanded)
                {
                    _Expanded = value;
                    if (value == true)
                    {
                        buttonChevron.Image = pictureUp.Image;
                    }
                    else
                    {
                        buttonChevron.Image = pictureDown.Image;
                    }
                    if (ExpandStateChanged != null)
                    {
                        ExpandStateChanged(this, null);
                    }
                }
            }
        }
    }
}
