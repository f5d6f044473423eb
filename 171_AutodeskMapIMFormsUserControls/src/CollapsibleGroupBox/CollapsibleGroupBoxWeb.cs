using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.CollapsibleGroupBox {
    /// <summary>
    /// Wrapper for the VF Collapsible Group boxes for the Web Client
    /// </summary>
    public class CollapsibleGroupBoxWeb : Panel {
        private Autodesk.Map.IM.Forms.UserControls.PictureBox.PictureBox icon;
        private Panel innerPanel;
        private Label textLabel;

        /// <summary>
        /// Create a new Collapsible Group box
        /// </summary>
        public CollapsibleGroupBoxWeb() {
            icon = new Autodesk.Map.IM.Forms.UserControls.PictureBox.PictureBox();
            innerPanel = new Panel();
            textLabel = new Label();
            InitializeComponents();
        }

        /// <summary>
        /// Is the CollapsibleGroupBox collapsed
        /// </summary>
        public bool IsCollapsed {
            get {
                // StatusOn true shows the inner panel, the same state IconClicked sets, so collapsed
                // is its opposite.
                return !icon.StatusOn;
            }
            set {
                icon.StatusOn = !value;
                innerPanel.Visible = !value;
            }
        }

        /// <summary>
        /// Is the control enabled or disabled
        /// </summary>
        public new bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                icon.Enabled = value;
                textLabel.Enabled = value;
                innerPanel.Enabled = value;
            }
        }

        /// <summary>
        /// Caption for the group box
        /// </summary>
        public new string Text {
            get {
                return textLabel.Text;
            }
            set {
                textLabel.Text = value;
            }
        }

        /// <summary>
        /// Hides Panel.Controls so callers add child controls to the inner panel; the icon and
        /// caption are added through base.Controls.
        /// </summary>
        public new ControlCollection Controls {
            get {
                return innerPanel.Controls;
            }
        }

        /// <summary>
        /// Size of the group box
        /// </summary>
        public new Size Size {
            get {
                return base.Size;
            }
            set {
                base.Size = value;
                // Every size setter resizes the children after the base value changes, because
                // Resize reads the new Width and Height.
                this.Resize();
            }
        }

        /// <summary>
        /// Width of the group box
        /// </summary>
        public new int Width {
            get {
                return base.Width;
            }
            set {
                base.Width = value;
                this.Resize();
            }
        }

        /// <summary>
        /// Height of the group box
        /// </summary>
        public new int Height {
            get {
                return base.Height;
            }
            set {
                base.Height = value;
                this.Resize();
            }
        }

        /// <summary>
        /// Image name for expanded icon
        /// </summary>
        public string ExpandIcon {
            get {
                return icon.PictureOff;
            }
            set {
                icon.PictureOff = value;
            }
        }

        /// <summary>
        /// Image name for the collapsed icon
        /// </summary>
        public string CollapseIcon {
            get {
                return icon.PictureOn;
            }
            set {
                icon.PictureOn = value;
            }
        }

        private void Resize() {
            // With a Width of 200 the caption is 190 wide and the inner panel is 184 wide, and
            // with a Height of 100 the panel is 84 high; it starts at 16,16, below and right of
            // the 16x16 icon.
            this.textLabel.Width = this.Width - 10;
            this.innerPanel.Size = new Size(this.Width - 16, this.Height - 16);
        }

        private void InitializeComponents() {
            this.icon.Location = new System.Drawing.Point(0, 0);
            this.icon.Size = new System.Drawing.Size(16, 16);
            this.icon.PictureOn = "Collapse.gif";
            this.icon.PictureOff = "Expand.gif";
            this.icon.Click += new System.EventHandler(this.IconClicked);
            base.Controls.Add(this.icon);
            this.textLabel.Location = new System.Drawing.Point(20, 2);
            // Caption width starts at zero and only gets a real width once Size, Width or Height
            // is set through these wrappers.
            this.textLabel.Size = new System.Drawing.Size(0, 16);
            base.Controls.Add(this.textLabel);
            this.innerPanel.Location = new System.Drawing.Point(16, 16);
            base.Controls.Add(this.innerPanel);
        }

        private void IconClicked(object sender, System.EventArgs e) {
            // Flips the state directly and does not go through IsCollapsed, so both paths must
            // keep the icon and panel visibility in step.
            this.icon.StatusOn = !this.icon.StatusOn;
            this.innerPanel.Visible = this.icon.StatusOn;
        }
    }
}
