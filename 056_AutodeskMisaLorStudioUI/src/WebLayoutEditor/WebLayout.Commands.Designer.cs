namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    partial class WebLayoutCommandProperties
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private const int COMMAND_BASIC   = 0;
        private const int COMMAND_ACTION  = 1;
        private const int COMMAND_SEARCH  = 2;

        private WebLayout webLayout = null;
        private WebLayoutCommand command = null;

        public bool ReadOnly {
            set 
            {
                this.commandNameTextBox.ReadOnly = value;
                this.textBoxLabel.ReadOnly = value;
                this.tooltipTextbox.ReadOnly = value;
                this.imageUrlTextbox.ReadOnly = value;
                this.textBoxDescription.ReadOnly = value;
                this.textBoxDisabledImageURL.ReadOnly = value;
            }
        }

        public WebLayout WebLayout 
        {
            get
            {
                return this.webLayout;
            }
            set
            {
                if (this.webLayout != value)
                {
                    this.webLayout = value;
                }
            }
        }

        public WebLayoutCommand Command {
            get {
                return this.command;
            }
            set {
                if (this.command!=value) {
                    DeregisterControls();
                    this.command = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        public WebLayoutCommandProperties() {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
                components.Dispose();

            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutCommandProperties));
            this.imageUrlTextbox = new System.Windows.Forms.TextBox();
            this.imageUrlLabel = new System.Windows.Forms.Label();
            this.tooltipTextbox = new System.Windows.Forms.TextBox();
            this.tooltipLabel = new System.Windows.Forms.Label();
            this.commandNameTextBox = new System.Windows.Forms.TextBox();
            this.commandNameLabel = new System.Windows.Forms.Label();
            this.textBoxDisabledImageURL = new System.Windows.Forms.TextBox();
            this.labelDisabledImageURL = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.groupBoxSeparator = new System.Windows.Forms.GroupBox();
            this.pictureBoxImageOn = new System.Windows.Forms.PictureBox();
            this.pictureBoxImageOff = new System.Windows.Forms.PictureBox();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.labelLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOff)).BeginInit();
            this.SuspendLayout();
            // 
            // imageUrlTextbox
            // 
            resources.ApplyResources(this.imageUrlTextbox, "imageUrlTextbox");
            this.imageUrlTextbox.Name = "imageUrlTextbox";
            // 
            // imageUrlLabel
            // 
            resources.ApplyResources(this.imageUrlLabel, "imageUrlLabel");
            this.imageUrlLabel.Name = "imageUrlLabel";
            // 
            // tooltipTextbox
            // 
            resources.ApplyResources(this.tooltipTextbox, "tooltipTextbox");
            this.tooltipTextbox.Name = "tooltipTextbox";
            // 
            // tooltipLabel
            // 
            resources.ApplyResources(this.tooltipLabel, "tooltipLabel");
            this.tooltipLabel.Name = "tooltipLabel";
            // 
            // commandNameTextBox
            // 
            resources.ApplyResources(this.commandNameTextBox, "commandNameTextBox");
            this.commandNameTextBox.Name = "commandNameTextBox";
            // 
            // commandNameLabel
            // 
            resources.ApplyResources(this.commandNameLabel, "commandNameLabel");
            this.commandNameLabel.Name = "commandNameLabel";
            // 
            // textBoxDisabledImageURL
            // 
            resources.ApplyResources(this.textBoxDisabledImageURL, "textBoxDisabledImageURL");
            this.textBoxDisabledImageURL.Name = "textBoxDisabledImageURL";
            // 
            // labelDisabledImageURL
            // 
            resources.ApplyResources(this.labelDisabledImageURL, "labelDisabledImageURL");
            this.labelDisabledImageURL.Name = "labelDisabledImageURL";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // groupBoxSeparator
            // 
            resources.ApplyResources(this.groupBoxSeparator, "groupBoxSeparator");
            this.groupBoxSeparator.Name = "groupBoxSeparator";
            this.groupBoxSeparator.TabStop = false;
            // 
            // pictureBoxImageOn
            // 
            this.pictureBoxImageOn.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxImageOn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxImageOn, "pictureBoxImageOn");
            this.pictureBoxImageOn.Name = "pictureBoxImageOn";
            this.pictureBoxImageOn.TabStop = false;
            // 
            // pictureBoxImageOff
            // 
            this.pictureBoxImageOff.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxImageOff.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxImageOff, "pictureBoxImageOff");
            this.pictureBoxImageOff.Name = "pictureBoxImageOff";
            this.pictureBoxImageOff.TabStop = false;
            // 
            // textBoxLabel
            // 
            resources.ApplyResources(this.textBoxLabel, "textBoxLabel");
            this.textBoxLabel.Name = "textBoxLabel";
            // 
            // labelLabel
            // 
            resources.ApplyResources(this.labelLabel, "labelLabel");
            this.labelLabel.Name = "labelLabel";
            // 
            // WebLayoutCommandProperties
            // 
            this.Controls.Add(this.textBoxLabel);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.pictureBoxImageOff);
            this.Controls.Add(this.pictureBoxImageOn);
            this.Controls.Add(this.groupBoxSeparator);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxDisabledImageURL);
            this.Controls.Add(this.labelDisabledImageURL);
            this.Controls.Add(this.commandNameTextBox);
            this.Controls.Add(this.commandNameLabel);
            this.Controls.Add(this.imageUrlTextbox);
            this.Controls.Add(this.imageUrlLabel);
            this.Controls.Add(this.tooltipTextbox);
            this.Controls.Add(this.tooltipLabel);
            this.Name = "WebLayoutCommandProperties";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.OnResize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOff)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TextBox imageUrlTextbox;
        private System.Windows.Forms.Label imageUrlLabel;
        private System.Windows.Forms.TextBox tooltipTextbox;
        private System.Windows.Forms.Label tooltipLabel;
        private System.Windows.Forms.TextBox commandNameTextBox;
        private System.Windows.Forms.Label commandNameLabel;
        private System.Windows.Forms.TextBox textBoxDisabledImageURL;
        private System.Windows.Forms.Label labelDisabledImageURL;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.GroupBox groupBoxSeparator;
        private System.Windows.Forms.PictureBox pictureBoxImageOn;
        private System.Windows.Forms.PictureBox pictureBoxImageOff;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.Label labelLabel;
    }
}
