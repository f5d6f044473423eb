/*
 * Modal dialog that edits four navigation buttons: home, back, forward and task menu. Each is a
 * WebLayoutTaskButton owned by the dialog and stored in the Tag of one of the four tree nodes
 * loaded from resources, so selecting a node picks the button the text boxes edit. Initialize
 * copies a layout's task bar buttons into these objects, UpdateControls loads the selected one
 * into the text boxes, and each TextChanged handler writes straight back to it. Icons come from
 * the shared WebLayoutImageLoader and are refreshed when a URL box loses focus or the loader
 * reports a loaded image.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    public class WebLayoutNavigationButtonEditor : Form
    {
        private Button buttonOK;
        private Button buttonCancel;
        private Panel panelMain;
        private TreeView treeViewButtons;
        private Splitter splitter;
        private Panel panelProperties;
        private Label labelName;
        private TextBox textBoxItemName;
        private PictureBox pictureBoxDisabledImage;
        private PictureBox pictureBoxImage;
        private TextBox textBoxDisabledImageURL;
        private Label labelDisabledImageURL;
        private Label labelDescription;
        private Label labelTooltip;
        private TextBox textBoxDescription;
        private TextBox textBoxTooltip;
        private TextBox textBoxImageURL;
        private Label labelFlyoutImageURL;
        private StudioCaptionBar captionBar;
        private Label labelInfoText;
        private HelpProvider helpProvider;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Tags are assigned by index, so the order of the nodes in the resources decides which
        /// node edits which button; InitializeComponent must run first so that the four nodes
        /// exist.
        /// </summary>
        public WebLayoutNavigationButtonEditor()
        {
            InitializeComponent();

            treeViewButtons.ImageList = WebLayoutImageLoader.GetInstance().ImageList;

            homeButton = new WebLayoutTaskButton();
            backButton = new WebLayoutTaskButton();
            forwardButton = new WebLayoutTaskButton();
            taskMenuButton = new WebLayoutTaskButton();
            treeViewButtons.Nodes[0].Tag = homeButton;
            treeViewButtons.Nodes[1].Tag = backButton;
            treeViewButtons.Nodes[2].Tag = forwardButton;
            treeViewButtons.Nodes[3].Tag = taskMenuButton;
            treeViewButtons.SelectedNode = treeViewButtons.Nodes[0];

            treeViewButtons.ImageList = WebLayoutImageLoader.GetInstance().ImageList;
            // Any image the loader finishes triggers a full icon refresh in this dialog.
            WebLayoutImageLoader.GetInstance().ImageLoaded += new EventHandler(WebLayoutNavigationButtonEditor_ImageLoaded);
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        public WebLayoutTaskButton HomeButton
        {
            get { return homeButton; }
        }

        public WebLayoutTaskButton BackButton
        {
            get { return backButton; }
        }

        public WebLayoutTaskButton ForwardButton
        {
            get { return forwardButton; }
        }

        public WebLayoutTaskButton TaskMenuButton
        {
            get { return taskMenuButton; }
        }

        /// <summary>
        /// Null when no node is selected or the node's Tag is not a WebLayoutTaskButton; every text
        /// box handler checks this before writing.
        /// </summary>
        public WebLayoutTaskButton SelectedButton
        {
            get
            {
                WebLayoutTaskButton selectedButton = null;
                if (treeViewButtons.SelectedNode != null)
                    selectedButton = treeViewButtons.SelectedNode.Tag as WebLayoutTaskButton;
                return selectedButton;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutNavigationButtonEditor));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelProperties = new System.Windows.Forms.Panel();
            this.pictureBoxDisabledImage = new System.Windows.Forms.PictureBox();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.textBoxDisabledImageURL = new System.Windows.Forms.TextBox();
            this.labelDisabledImageURL = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelTooltip = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxTooltip = new System.Windows.Forms.TextBox();
            this.textBoxImageURL = new System.Windows.Forms.TextBox();
            this.labelFlyoutImageURL = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxItemName = new System.Windows.Forms.TextBox();
            this.splitter = new System.Windows.Forms.Splitter();
            this.treeViewButtons = new System.Windows.Forms.TreeView();
            this.captionBar = new StudioCaptionBar();
            this.labelInfoText = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelMain.SuspendLayout();
            this.panelProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisabledImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelProperties);
            this.panelMain.Controls.Add(this.splitter);
            this.panelMain.Controls.Add(this.treeViewButtons);
            this.panelMain.Name = "panelMain";
            this.panelProperties.Controls.Add(this.pictureBoxDisabledImage);
            this.panelProperties.Controls.Add(this.pictureBoxImage);
            this.panelProperties.Controls.Add(this.textBoxDisabledImageURL);
            this.panelProperties.Controls.Add(this.labelDisabledImageURL);
            this.panelProperties.Controls.Add(this.labelDescription);
            this.panelProperties.Controls.Add(this.labelTooltip);
            this.panelProperties.Controls.Add(this.textBoxDescription);
            this.panelProperties.Controls.Add(this.textBoxTooltip);
            this.panelProperties.Controls.Add(this.textBoxImageURL);
            this.panelProperties.Controls.Add(this.labelFlyoutImageURL);
            this.panelProperties.Controls.Add(this.labelName);
            this.panelProperties.Controls.Add(this.textBoxItemName);
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.Name = "panelProperties";
            this.panelProperties.Resize += new System.EventHandler(this.panelProperties_Resize);
            this.pictureBoxDisabledImage.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxDisabledImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxDisabledImage, "pictureBoxDisabledImage");
            this.pictureBoxDisabledImage.Name = "pictureBoxDisabledImage";
            this.pictureBoxDisabledImage.TabStop = false;
            this.pictureBoxImage.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxImage, "pictureBoxImage");
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.TabStop = false;
            resources.ApplyResources(this.textBoxDisabledImageURL, "textBoxDisabledImageURL");
            this.textBoxDisabledImageURL.Name = "textBoxDisabledImageURL";
            this.textBoxDisabledImageURL.Leave += new System.EventHandler(this.textBoxDisabledImageURL_Leave);
            this.textBoxDisabledImageURL.TextChanged += new System.EventHandler(this.textBoxDisabledImageURL_TextChanged);
            resources.ApplyResources(this.labelDisabledImageURL, "labelDisabledImageURL");
            this.labelDisabledImageURL.Name = "labelDisabledImageURL";
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            resources.ApplyResources(this.labelTooltip, "labelTooltip");
            this.labelTooltip.Name = "labelTooltip";
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
            resources.ApplyResources(this.textBoxTooltip, "textBoxTooltip");
            this.textBoxTooltip.Name = "textBoxTooltip";
            this.textBoxTooltip.TextChanged += new System.EventHandler(this.textBoxTooltip_TextChanged);
            resources.ApplyResources(this.textBoxImageURL, "textBoxImageURL");
            this.textBoxImageURL.Name = "textBoxImageURL";
            this.textBoxImageURL.Leave += new System.EventHandler(this.textBoxImageURL_Leave);
            this.textBoxImageURL.TextChanged += new System.EventHandler(this.textBoxImageURL_TextChanged);
            resources.ApplyResources(this.labelFlyoutImageURL, "labelFlyoutImageURL");
            this.labelFlyoutImageURL.Name = "labelFlyoutImageURL";
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            resources.ApplyResources(this.textBoxItemName, "textBoxItemName");
            this.textBoxItemName.Name = "textBoxItemName";
            this.textBoxItemName.TextChanged += new System.EventHandler(this.textBoxItemName_TextChanged);
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.splitter.TabStop = false;
            resources.ApplyResources(this.treeViewButtons, "treeViewButtons");
            this.treeViewButtons.FullRowSelect = true;
            this.treeViewButtons.HideSelection = false;
            this.treeViewButtons.Name = "treeViewButtons";
            this.treeViewButtons.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewButtons.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewButtons.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewButtons.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewButtons.Nodes3")))});
            this.treeViewButtons.ShowLines = false;
            this.treeViewButtons.ShowPlusMinus = false;
            this.treeViewButtons.ShowRootLines = false;
            this.treeViewButtons.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewButtons_AfterSelect);
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "HelpID_WebLayoutEditor_WebLayoutNavigationButtonEditor.htm";
            this.captionBar.HelpNamespace = global::Autodesk.MisaLor.Studio.UI.MisaLorStudio.HelpNamespace;
            this.captionBar.Name = "captionBar";
            resources.ApplyResources(this.labelInfoText, "labelInfoText");
            this.labelInfoText.Name = "labelInfoText";
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelInfoText);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.captionBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebLayoutNavigationButtonEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelMain.ResumeLayout(false);
            this.panelProperties.ResumeLayout(false);
            this.panelProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDisabledImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            this.ResumeLayout(false);
		}

        /// <summary>
        /// Width comes from the form, not the panel: form width minus the name box's left edge and
        /// a right margin, capped at MaxTextFieldWidth, e.g. 500 - 100 - 20 = 380. The URL boxes
        /// are shortened by how far their left edge sits to the right of the preview image's left
        /// edge, e.g. 380 - 140 + 100 = 340.
        /// </summary>
        private void panelProperties_Resize(object sender, EventArgs e)
        {
            int width = this.Width - textBoxItemName.Left - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;
            textBoxItemName.Width = width;
            textBoxTooltip.Width = width;
            textBoxDescription.Width = width;
            textBoxImageURL.Width = width - textBoxImageURL.Left + pictureBoxImage.Left;
            textBoxDisabledImageURL.Width = textBoxImageURL.Width;
        }

        private void treeViewButtons_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Assigning each Text raises that box's TextChanged handler, which writes the value back
        /// into the same selected button; UpdateIcons then refreshes the previews for the new URLs.
        /// </summary>
        private void UpdateControls()
        {
            WebLayoutTaskButton selectedButton = SelectedButton;
            if (selectedButton != null)
            {
                textBoxItemName.Text = selectedButton.Name;
                textBoxTooltip.Text = selectedButton.Tooltip;
                textBoxDescription.Text = selectedButton.Description;
                textBoxImageURL.Text = selectedButton.ImageURL;
                textBoxDisabledImageURL.Text = selectedButton.DisabledImageURL;
                UpdateIcons();
            }
            else
            {
                panelProperties.Visible = false;
            }
        }

        /// <summary>
        /// The buttons are filled by an XML round trip, so the dialog edits its own copies and the
        /// layout keeps its values unless a caller reads HomeButton and the others back. With a
        /// null layout the buttons stay as constructed; otherwise TaskPane and TaskBar must be
        /// non-null.
        /// </summary>
        public void Initialize(WebLayout webLayout)
        {
            if (webLayout != null)
            {
                CopyContents(webLayout.TaskPane.TaskBar.HomeButton, homeButton);
                CopyContents(webLayout.TaskPane.TaskBar.BackButton, backButton);
                CopyContents(webLayout.TaskPane.TaskBar.ForwardButton, forwardButton);
                CopyContents(webLayout.TaskPane.TaskBar.TaskMenuButton, taskMenuButton);
            }
            UpdateControls();
        }

        /// <summary>
        /// Does nothing if either side is null, so a missing task bar button leaves the dialog's
        /// button as it was.
        /// </summary>
        private void CopyContents(WebLayoutTaskButton source, WebLayoutTaskButton dest)
        {
            if (source != null && dest != null)
            {
                dest.SetXMLObject(source.GetXMLObject());
            }
        }

        /// <summary>
        /// Every keystroke updates the selected button at once; there is no separate apply step.
        /// </summary>
        private void textBoxItemName_TextChanged(object sender, EventArgs e)
        {
            if (SelectedButton != null)
                SelectedButton.Name = textBoxItemName.Text;
        }

        private void textBoxTooltip_TextChanged(object sender, EventArgs e)
        {
            if (SelectedButton != null)
                SelectedButton.Tooltip = textBoxTooltip.Text;
        }

        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            if (SelectedButton != null)
                SelectedButton.Description = textBoxDescription.Text;
        }

        private void textBoxImageURL_TextChanged(object sender, EventArgs e)
        {
            if (SelectedButton != null)
                SelectedButton.ImageURL = textBoxImageURL.Text;
        }

        private void textBoxDisabledImageURL_TextChanged(object sender, EventArgs e)
        {
            if (SelectedButton != null)
                SelectedButton.DisabledImageURL = textBoxDisabledImageURL.Text;
        }

        /// <summary>
        /// Icons are reloaded only when focus leaves a URL box, not on each keystroke.
        /// </summary>
        private void textBoxImageURL_Leave(object sender, EventArgs e)
        {
            UpdateIcons();
        }

        private void textBoxDisabledImageURL_Leave(object sender, EventArgs e)
        {
            UpdateIcons();
        }

        /// <summary>
        /// The two previews follow the text boxes, while every tree node gets the index of its own
        /// button's ImageURL in the loader's ImageList, which the constructor assigned to the tree.
        /// </summary>
        private void UpdateIcons()
        {
            pictureBoxImage.Image = WebLayoutImageLoader.GetInstance().GetImage(textBoxImageURL.Text);
            pictureBoxDisabledImage.Image = WebLayoutImageLoader.GetInstance().GetImage(textBoxDisabledImageURL.Text);
            foreach (TreeNode node in treeViewButtons.Nodes)
            {
                WebLayoutTaskButton taskButton = node.Tag as WebLayoutTaskButton;
                if (taskButton != null)
                {
                    node.ImageIndex = node.SelectedImageIndex = WebLayoutImageLoader.GetInstance().GetImageIndex(taskButton.ImageURL);
                }
            }
        }

        private void WebLayoutNavigationButtonEditor_ImageLoaded(object sender, EventArgs e)
        {
            // Make sure that the icons are updated on the UI thread
            if (this.IsHandleCreated)
            {
                this.Invoke(new ImageLoadedCallback(UpdateIcons));
            }
        }

        private delegate void ImageLoadedCallback();
        /// <summary>
        /// Owned by this dialog and shared with the tree nodes' Tags; the public properties expose
        /// these same instances.
        /// </summary>
        private WebLayoutTaskButton homeButton;
        private WebLayoutTaskButton backButton;
        private WebLayoutTaskButton forwardButton;
        private WebLayoutTaskButton taskMenuButton;
    }
}
