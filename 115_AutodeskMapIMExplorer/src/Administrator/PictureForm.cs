/*
 * A dialog listing the pictures a user can choose, each shown as a 16x16 tile. Built-in images are
 * read first through reflection and are named with .ico for the desktop or .bmp for the web. Files
 * from the application's picture directory are then added unless an item with the same lower-cased
 * name already exists, so built-in images win. SelectedPicture returns the chosen item's text, and
 * both a double-click and OK close the dialog with OK.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using log4net;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class PictureForm : Form
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PictureForm));

        private readonly DirectoryInfo _pictureDirectory;
        private readonly ImageList _imageList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ListView lvIcons;
        private System.Windows.Forms.Label lblPath;
        private System.ComponentModel.Container components = null;

        public PictureForm(Autodesk.Map.IM.Forms.Application application, bool isDesktop)
        {
            InitializeComponent();
            // IsDesktop is set before GetImages runs because both loaders read it. Changing it
            // after construction does not reload the list.
            IsDesktop = isDesktop;
            // A missing picture directory is kept as null, so GetImagesFromDirectory adds nothing
            // and the path label leaves it out.
            _pictureDirectory = new DirectoryInfo(application.PicsDirectory);
            if (!_pictureDirectory.Exists)
            {
                _pictureDirectory = null;
            }

            var assemblyLocation = typeof(Icons).Assembly.Location;
            // The label shows the icon assembly's path, followed by ";" and the directory path
            // when the directory exists.
            lblPath.Text = _pictureDirectory == null ? assemblyLocation : assemblyLocation + ";" + _pictureDirectory.FullName;

            _imageList = new ImageList { ImageSize = new Size(16, 16) };
            lvIcons.SmallImageList = lvIcons.LargeImageList = _imageList;

            GetImages();
        }

        /// <summary>
        /// The title shows the current selection, with an empty name after the selection is
        /// cleared.
        /// </summary>
        private void lvIcons_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Text = string.Format(Resources.SelectPicture, SelectedPicture);
        }

        private void lvIcons_DoubleClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Methods

        /// <summary>
        /// Items and images are cleared together, so each ImageIndex assigned later points to the
        /// image added just before it.
        /// </summary>
        private void GetImages()
        {
            lvIcons.Items.Clear();
            _imageList.Images.Clear();

            this.GetImagesFromAssembly();
            this.GetImagesFromDirectory();
        }

        private void GetImagesFromAssembly()
        {
            var imageType = IsDesktop ? typeof(IconAsImage) : typeof(ImageResources.Web.Images);
            var fileExtension = IsDesktop ? ".ico" : ".bmp";
            var properties = imageType.GetProperties();
            foreach (var property in properties)
            {
                if (property.PropertyType == typeof(Bitmap))
                {
                    // The properties are static, so they are read with a null target.
                    var bitmap = property.GetValue(null,null) as Image;
                    if (bitmap != null)
                    {
                        _imageList.Images.Add(bitmap);
                        var bitmapName = property.Name + fileExtension;
                        var item = lvIcons.Items.Add(bitmapName);
                        // Keys are lower-cased so the directory pass can spot duplicates: a
                        // built-in "Foo" gets the key "foo.ico", so a directory file "Foo.ICO" is
                        // skipped on the desktop.
                        item.Name = bitmapName.ToLower();
                        // The image was just appended, so its index is Count - 1.
                        item.ImageIndex = _imageList.Images.Count - 1;
                    }
                }
            }
        }

        private void GetImagesFromDirectory()
        {
            if (_pictureDirectory == null)
            {
                return;
            }

            foreach (var file in _pictureDirectory.GetFiles())
            {
                // The desktop accepts every file. The web skips files whose extension is .ico in
                // any letter case.
                if (IsDesktop || !Path.GetExtension(file.Name).Equals(".ico", System.StringComparison.OrdinalIgnoreCase))
                {
                    if (!lvIcons.Items.ContainsKey(file.Name.ToLower()))
                    {
                        try
                        {
                            // Image.FromFile throws OutOfMemoryException for files that are not
                            // valid images; such files are logged and skipped, and nothing is
                            // added for them.
                            var image = Image.FromFile(file.FullName);
                            _imageList.Images.Add(image);

                            var item = lvIcons.Items.Add(file.Name);
                            item.Name = file.Name.ToLower();
                            item.ImageIndex = _imageList.Images.Count - 1;
                        }
                        catch (System.OutOfMemoryException)
                        {
                            Logger.DebugFormat("File {0} not of image or icon format, abort!", file.FullName);
                        }
                    }
                }
            }
        }
        #endregion


        public bool IsDesktop { private get; set; }


        /// <summary>
        /// MultiSelect is off, so at most one item is selected. Returns that item's text, the file
        /// name with its extension, or an empty string when nothing is selected.
        /// </summary>
        public string SelectedPicture
        {
            get
            {
                if (lvIcons.SelectedItems.Count > 0)
                {
                    return lvIcons.SelectedItems[0].Text;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureForm));
            this.lvIcons = new System.Windows.Forms.ListView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblPath = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvIcons
            // 
            resources.ApplyResources(this.lvIcons, "lvIcons");
            this.lvIcons.MultiSelect = false;
            this.lvIcons.Name = "lvIcons";
            this.lvIcons.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvIcons.UseCompatibleStateImageBehavior = false;
            this.lvIcons.View = System.Windows.Forms.View.Tile;
            this.lvIcons.SelectedIndexChanged += new System.EventHandler(this.lvIcons_SelectedIndexChanged);
            this.lvIcons.DoubleClick += new System.EventHandler(this.lvIcons_DoubleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblPath);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblPath
            // 
            resources.ApplyResources(this.lblPath, "lblPath");
            this.lblPath.Name = "lblPath";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            // 
            // PictureForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.Icon = System.Drawing.Icon.FromHandle(global::Autodesk.Map.IM.ImageResources.Desktop.Images.GetDPIAwareImage(global::Autodesk.Map.IM.ImageResources.Desktop.ImageNames.Picture, true).GetHicon());
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lvIcons);
            this.Controls.Add(this.panel1);
            this.Name = "PictureForm";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
