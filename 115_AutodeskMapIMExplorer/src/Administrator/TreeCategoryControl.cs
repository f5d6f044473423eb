/*
 * Shows one TreeCategory's ID, name, expanded flag and desktop and web icons in a panel, and
 * writes each user edit straight back into that object. The host sets MainForm first, because the
 * name length limit and the Application used for picture selection and icon loading come from it.
 * It then sets Category, which fills the controls while the init flag stops the change handlers
 * from treating that as user input. Left-clicking an icon box opens a picture chooser and stores
 * the chosen path; right-clicking clears it. Failed icon loads are logged and leave the box empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;
using PictureBox = System.Windows.Forms.PictureBox;
using CheckBox = System.Windows.Forms.CheckBox;
using Control = System.Windows.Forms.Control;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using IconAsImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage;
using Images = Autodesk.Map.IM.ImageResources.Desktop.Images;
using WebImages = Autodesk.Map.IM.ImageResources.Web.Images;
using Application = Autodesk.Map.IM.Forms.Application;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class TreeCategoryControl : UserControl
    {
        private TreeCategory category;
        private Label lblWebIconName;
        private Label lblDesktopIconName;
        private CheckBox cbxExpanded;
        /// <summary>
        /// True only while the Category setter copies values into the controls, so that the
        /// TextChanged and CheckedChanged handlers skip writing them back or tinting them.
        /// </summary>
        private bool init;
        private readonly ILog logger;
        private MainForm mainForm;
        private Label lblName;
        private TextBox tbxName;
        private Label lblID;
        private TextBox tbxID;
        private Label lblDesktopIcon;
        private PictureBox pbxDesktopIcon;
        private Label lblWecIbon;
        private PictureBox pbxWebIcon;
        private System.ComponentModel.Container components;

        public TreeCategoryControl()
        {
            InitializeComponent();
            this.logger = LogManager.GetLogger(GetType());
        }

        private void SetControlChanged(Control control)
        {
            // Marks a control as edited by giving it the main form's change colour, except while
            // values are being loaded.
            if (!init) control.BackColor = MainForm.ControlChangedColor;
        }

        private void tbxName_TextChanged(object sender, EventArgs e)
        {
            if (!init)
            {
                SetControlChanged(this.tbxName);
                // Every keystroke is copied into the category, so the object always holds the
                // current text.
                category.Name = this.tbxName.Text;
            }
        }

        private void pbxDesktopIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                // The true argument selects the desktop variant of the chooser; an empty or null
                // result, such as from a cancel, leaves the category and display unchanged.
                string path = Picture.Select(Application, this.pbxDesktopIcon, true);
                if (!string.IsNullOrEmpty(path)) {
                    lblDesktopIconName.Text = category.DesktopIcon = path;

                    // The extension test ignores case, so "a.ICO" takes the icon branch. Other
                    // files are resolved against PicsDirectory, and Path.Combine returns the path
                    // unchanged if it is rooted; "pics/x.png" becomes PicsDirectory plus
                    // "pics/x.png".
                    pbxDesktopIcon.Image = System.IO.Path.GetExtension(path).Equals(".ico", StringComparison.OrdinalIgnoreCase)
                        ? IconAsImage.GetIconAsImage(path)
                        : Image.FromFile(System.IO.Path.Combine(Application.PicsDirectory, path));
                }
            } else if (e.Button == MouseButtons.Right) {
                // Clearing stores an empty string in the category rather than null.
                pbxDesktopIcon.Image = null;
                lblDesktopIconName.Text = category.DesktopIcon = "";
            }
        }

        private void pbxWebIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                // The false argument selects the web variant of the chooser; the returned path is
                // stored as given and rendered through WebImages.
                string path = Picture.Select(Application, this.pbxWebIcon, false);
                if (!string.IsNullOrEmpty(path)) {
                    category.WebIcon = lblWebIconName.Text = path;
                    pbxWebIcon.Image = WebImages.GetImage(path);
                }
            } else if (e.Button == MouseButtons.Right) {
                pbxWebIcon.Image = null;
                lblWebIconName.Text = category.WebIcon = "";
            }
        }

        private void cbxExpanded_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is written straight to the category without the change tint the name box
            // gets.
            if (!init) category.Expanded = cbxExpanded.Checked;
        }

        private void SetNameMaxLength()
        {
            if (MainForm != null) {
                // Reads the Name attribute's length limit for TreeCategory through the document
                // connection's attribute cache. When no limit is known, the null result becomes 0,
                // which a WinForms TextBox treats as its default maximum rather than zero
                // characters.
                tbxName.MaxLength = Data.Extensions.GetMaxLength(AttributeCache.GetAttribute(MainForm.Document.Connection, typeof(TreeCategory), ReflectionUtilities.GetPropertyName<TreeCategory, string>(lengthTreeCategory => lengthTreeCategory.Name))) ?? 0;
            }
        }

        /// <summary>
        /// Setting this recomputes the name limit, so it should be set before editing starts.
        /// </summary>
        public MainForm MainForm
        {
            get { return mainForm; }
            set
            {
                mainForm = value;
                SetNameMaxLength();
            }
        }

        public Application Application
        {
            // Null until MainForm is set; the icon pickers and the icon reload in the Category
            // setter depend on it.
            get { return MainForm != null ? MainForm.Document.ApplicationObject : null; }
        }

        public TreeCategory Category
        {
            get { return category; }
            set
            {
                // A null category is stored, but the controls keep showing the previous values.
                category = value;
                if (category != null)
                {
                    // Raised before any control is filled, because each assignment below fires its
                    // change event; it is cleared again only after all fields are loaded.
                    init = true;
                    // Resets the backgrounds so change tints left from a previously shown category
                    // disappear.
                    this.tbxName.BackColor = SystemColors.Window;
                    this.pbxDesktopIcon.BackColor = SystemColors.Control;
                    this.pbxWebIcon.BackColor = SystemColors.Control;
                    this.tbxID.Text = category.ID.ToString();
                    this.tbxName.Text = category.Name;
                    this.cbxExpanded.Checked = category.Expanded;
                    // Without an Application the icon boxes and labels are not refreshed and keep
                    // their earlier contents.
                    if (Application != null)
                    {
                        if (category.DesktopIcon != null)
                        {
                            try
                            {                                
                                lblDesktopIconName.Text = category.DesktopIcon;
                                // A name that Icons knows is drawn as an icon; any other name is
                                // loaded with Images.GetImage. The label is set first, so it still
                                // shows the stored name if loading fails.
                                pbxDesktopIcon.Image = Icons.IconExists(category.DesktopIcon)
                                       ? (Image)IconAsImage.GetIconAsImage(category.DesktopIcon)
                                       : Images.GetImage(category.DesktopIcon, true);
                            }
                            catch (OutOfMemoryException e)
                            {
                                // GDI+ reports unreadable or unsupported image data as
                                // OutOfMemoryException; the box is emptied and the problem is
                                // logged at Info level.
                                pbxDesktopIcon.Image = null;
                                this.logger.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The client picture file '{1}' for the explorer statement {0} does not have a valid image format or GDI+ does not support the pixel format of the file.", category.Name, category.DesktopIcon), e);
                            }
                            catch (System.IO.FileNotFoundException e)
                            {
                                pbxDesktopIcon.Image = null;
                                this.logger.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Could not find the client picture file '{1}' for explorer statement {0}.", category.Name, category.DesktopIcon), e);
                            }
                        }
                        else
                        {
                            // A null icon clears both the picture and its label.
                            pbxDesktopIcon.Image = null;
                            lblDesktopIconName.Text = "";
                        }

                        if (category.WebIcon != null)
                        {
                            try
                            {                                
                                lblWebIconName.Text = category.WebIcon;
                                // The web icon goes through the same steps, with WebImages
                                // resolving the stored path.
                                pbxWebIcon.Image = WebImages.GetImage(category.WebIcon);
                            }
                            catch (OutOfMemoryException e)
                            {
                                pbxWebIcon.Image = null;
                                this.logger.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The web picture file '{1}' for the explorer statement {0} does not have a valid image format or GDI+ does not support the pixel format of the file.", category.Name, category.WebIcon), e);
                            }
                            catch (System.IO.FileNotFoundException e)
                            {
                                pbxWebIcon.Image = null;
                                this.logger.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Could not find the web picture file '{1}' for explorer statement {0}.", category.Name, category.WebIcon), e);
                            }
                        }
                        else
                        {
                            pbxWebIcon.Image = null;
                            lblWebIconName.Text = "";
                        }
                    }

                    // Cleared only after every field is loaded, so later edits are again written
                    // back.
                    init = false;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeCategoryControl));
            this.lblName = new Label();
            this.tbxName = new TextBox();
            this.lblID = new Label();
            this.tbxID = new TextBox();
            this.lblDesktopIcon = new Label();
            this.pbxDesktopIcon = new PictureBox();
            this.lblWecIbon = new Label();
            this.pbxWebIcon = new PictureBox();
            this.lblWebIconName = new Label();
            this.lblDesktopIconName = new Label();
            this.cbxExpanded = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbxName
            // 
            resources.ApplyResources(this.tbxName, "tbxName");
            this.tbxName.Name = "tbxName";
            this.tbxName.TextChanged += new System.EventHandler(this.tbxName_TextChanged);
            // 
            // lblID
            // 
            resources.ApplyResources(this.lblID, "lblID");
            this.lblID.Name = "lblID";
            // 
            // tbxID
            // 
            this.tbxID.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.tbxID, "tbxID");
            this.tbxID.Name = "tbxID";
            this.tbxID.ReadOnly = true;
            this.tbxID.TabStop = false;
            // 
            // lblDesktopIcon
            // 
            resources.ApplyResources(this.lblDesktopIcon, "lblDesktopIcon");
            this.lblDesktopIcon.Name = "lblDesktopIcon";
            // 
            // pbxDesktopIcon
            // 
            this.pbxDesktopIcon.Cursor = Cursors.Hand;
            resources.ApplyResources(this.pbxDesktopIcon, "pbxDesktopIcon");
            this.pbxDesktopIcon.Name = "pbxDesktopIcon";
            this.pbxDesktopIcon.TabStop = false;
            this.pbxDesktopIcon.MouseDown += new MouseEventHandler(this.pbxDesktopIcon_MouseDown);
            // 
            // lblWecIbon
            // 
            resources.ApplyResources(this.lblWecIbon, "lblWecIbon");
            this.lblWecIbon.Name = "lblWecIbon";
            // 
            // pbxWebIcon
            // 
            this.pbxWebIcon.Cursor = Cursors.Hand;
            resources.ApplyResources(this.pbxWebIcon, "pbxWebIcon");
            this.pbxWebIcon.Name = "pbxWebIcon";
            this.pbxWebIcon.TabStop = false;
            this.pbxWebIcon.MouseDown += new MouseEventHandler(this.pbxWebIcon_MouseDown);
            // 
            // lblWebIconName
            // 
            resources.ApplyResources(this.lblWebIconName, "lblWebIconName");
            this.lblWebIconName.Name = "lblWebIconName";
            // 
            // lblDesktopIconName
            // 
            resources.ApplyResources(this.lblDesktopIconName, "lblDesktopIconName");
            this.lblDesktopIconName.Name = "lblDesktopIconName";
            // 
            // cbxExpanded
            // 
            resources.ApplyResources(this.cbxExpanded, "cbxExpanded");
            this.cbxExpanded.Name = "cbxExpanded";
            this.cbxExpanded.CheckedChanged += new System.EventHandler(this.cbxExpanded_CheckedChanged);
            // 
            // TreeCategoryControl
            // 
            this.Controls.Add(this.cbxExpanded);
            this.Controls.Add(this.lblWebIconName);
            this.Controls.Add(this.lblDesktopIconName);
            this.Controls.Add(this.lblDesktopIcon);
            this.Controls.Add(this.pbxDesktopIcon);
            this.Controls.Add(this.lblWecIbon);
            this.Controls.Add(this.pbxWebIcon);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.tbxID);
            this.Name = "TreeCategoryControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pbxDesktopIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxWebIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
