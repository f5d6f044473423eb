/*
 * Provides a modal dialog for browsing a symbol library tree that starts at a fixed root, picking
 * a symbol definition to load, and importing or exporting symbol files. SetContents must be called
 * first: it stores the editor context, geometry kind and label flag that the listing, filtering
 * and import code all read. Navigation happens by double-click, the up button, the look-in combo
 * or typing a folder name, and each of these sets workingFolderPath and then calls RebuildContent.
 * RebuildContent redraws the list, with previews rendered into an image list cache keyed by
 * resource id, and rebuilds the combo of ancestor folders. The chosen name accumulates in
 * resourceName, which the ResourceName getter turns into a full resource id once the dialog closes
 * with OK.
 */
namespace Autodesk.Gis.UI.StyleEditor
{
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.Gis.Forms;
    using Autodesk.Gis.ObjectModels.LayerDefinition;
    using Autodesk.Gis.ObjectModels.SymbolDefinition;
    using Autodesk.Gis.StylePreview;
    using Autodesk.Gis.Utility;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Linq;

    /// <summary>
    /// Form that lists the folders and the usable symbol definitions of one library folder at a
    /// time and returns the picked symbol through ResourceName.
    /// </summary>
    public class SymbolPicker : Form
    {
        private ToolStrip toolBar;
        private ListView listView;
        private Button buttonLoad;
        private Button buttonClose;
        private ToolStripButton toolBarButton1;
        private IContainer components;
        private ComboBox comboBoxLookIn;
        private ImageList imageListToolButtons;
        private ImageList imageListTreeView;
        private Label labelLookIn;
        private Label labelResourceName;
        private ToolTip toolTip1;
        /// <summary>
        /// Supplies folder listings, existence checks, import and export, and the permission flags;
        /// it is null until SetContents runs.
        /// </summary>
        private IStyleEditorContext context;
        private GeometryContextType geometry;
        private bool isLabel;
        /// <summary>
        /// Holds the full paths that parallel comboBoxLookIn items index for index, because the
        /// combo shows only indented folder names.
        /// </summary>
        private ArrayList lookInFolders = new ArrayList();
        /// <summary>
        /// Ensures the list view grows to cover the hidden Load button only on the first
        /// SetContents call in export mode, so repeated calls do not grow it again.
        /// </summary>
        private bool isFirstLoad = true;
        /// <summary>
        /// Created lazily by FindSymbolImage on the first preview render and reused for every later
        /// preview.
        /// </summary>
        private StylePreview stylePreview;
        private string workingFolderPath;
        /// <summary>
        /// Holds the bare symbol name without folder or extension, or in multi-select export mode
        /// several names joined by the context separator; it is null when nothing is selected.
        /// </summary>
        private string resourceName;

        private static string LibraryRoot = "Library://";
        private TextBox textBoxName;
        private Button buttonImport;
        private OpenFileDialog openFileDialog;
        private double dpi;
        /// <summary>
        /// Effective permission to replace existing symbols on import, which is always the
        /// requested value combined with symbolImportAllowedContext.
        /// </summary>
        private bool symbolImportReplaceAllowed = true;
        /// <summary>
        /// Computed in SetContents from the context, and gates both the Import button and the
        /// replace setting.
        /// </summary>
        private bool symbolImportAllowedContext = true;
        private Button buttonExport;
        private CheckBox chkSymbolCopy;
        private ErrorProvider pickerErrorProvider;
        private CheckBox chkOverrideExistSymbol;
        /// <summary>
        /// Stored in each ListViewItem.Tag so that selection and double-click handlers can tell
        /// folders from symbols.
        /// </summary>
        private enum NodeType
        {
            Folder,
            SymbolDefinition
        }

        public SymbolPicker()
        {
            this.InitializeComponent();
            this.workingFolderPath = LibraryRoot;
            // Export stays off until a symbol is selected or a preset name is found when the form
            // is shown.
            this.buttonExport.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // Drops the cached preview renderer so the next session would create a new one with
            // the current DPI.
            this.stylePreview = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; in imageListTreeView, index 0 is the folder icon used by folder
        /// items and the first two entries are kept when the symbol preview cache is cleared, while
        /// symbol previews are appended after them keyed by resource id.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolPicker));
            this.toolBar = new ToolStrip();
            this.toolBarButton1 = new ToolStripButton();
            this.imageListToolButtons = new ImageList(this.components);
            this.listView = new ListView();
            this.imageListTreeView = new ImageList(this.components);
            this.buttonLoad = new Button();
            this.buttonClose = new Button();
            this.labelLookIn = new Label();
            this.comboBoxLookIn = new ComboBox();
            this.labelResourceName = new Label();
            this.textBoxName = new TextBox();
            this.buttonImport = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.buttonExport = new Button();
            this.chkSymbolCopy = new CheckBox();
            this.pickerErrorProvider = new ErrorProvider(this.components);
            this.chkOverrideExistSymbol = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.pickerErrorProvider).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.toolBar, "toolBar");
            ToolStripItemCollection items = this.toolBar.Items;
            ToolStripItem[] toolStripItems = new ToolStripItem[] { this.toolBarButton1 };
            items.AddRange(toolStripItems);
            this.toolBar.ImageList = this.imageListToolButtons;
            this.toolBar.Name = "toolBar";
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.ItemClicked += new ToolStripItemClickedEventHandler(this.toolBar_ButtonClick);
            resources.ApplyResources(this.toolBarButton1, "toolBarButton1");
            this.toolBarButton1.Name = "toolBarButton1";
            this.imageListToolButtons.ImageStream = (ImageListStreamer)resources.GetObject("imageListToolButtons.ImageStream");
            this.imageListToolButtons.TransparentColor = Color.FromArgb(0xef, 0xef, 0xde);
            this.imageListToolButtons.Images.SetKeyName(0, "new_group.png");
            this.imageListToolButtons.Images.SetKeyName(1, "up_folder.png");
            resources.ApplyResources(this.listView, "listView");
            this.listView.HideSelection = false;
            this.listView.LargeImageList = this.imageListTreeView;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new EventHandler(this.listView_DoubleClick);
            this.listView.KeyUp += new KeyEventHandler(this.listView_KeyUp);
            this.imageListTreeView.ImageStream = (ImageListStreamer)resources.GetObject("imageListTreeView.ImageStream");
            this.imageListTreeView.TransparentColor = Color.FromArgb(0xef, 0xed, 0xde);
            this.imageListTreeView.Images.SetKeyName(0, "folder.bmp");
            this.imageListTreeView.Images.SetKeyName(1, "");
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Click += new EventHandler(this.buttonLoad_Click);
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            resources.ApplyResources(this.labelLookIn, "labelLookIn");
            this.labelLookIn.Name = "labelLookIn";
            resources.ApplyResources(this.comboBoxLookIn, "comboBoxLookIn");
            this.comboBoxLookIn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxLookIn.Name = "comboBoxLookIn";
            this.comboBoxLookIn.SelectedIndexChanged += new EventHandler(this.comboBoxLookIn_SelectedIndexChanged);
            resources.ApplyResources(this.labelResourceName, "labelResourceName");
            this.labelResourceName.Name = "labelResourceName";
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new EventHandler(this.buttonImport_Click);
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new EventHandler(this.buttonExport_Click);
            resources.ApplyResources(this.chkSymbolCopy, "chkSymbolCopy");
            this.chkSymbolCopy.Checked = true;
            this.chkSymbolCopy.CheckState = CheckState.Checked;
            this.chkSymbolCopy.Name = "chkSymbolCopy";
            this.toolTip1.SetToolTip(this.chkSymbolCopy, resources.GetString("chkSymbolCopy.ToolTip"));
            this.chkSymbolCopy.UseVisualStyleBackColor = true;
            this.pickerErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.chkOverrideExistSymbol, "chkOverrideExistSymbol");
            this.chkOverrideExistSymbol.Name = "chkOverrideExistSymbol";
            this.toolTip1.SetToolTip(this.chkOverrideExistSymbol, resources.GetString("chkOverrideExistSymbol.ToolTip"));
            this.chkOverrideExistSymbol.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonLoad;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this.chkOverrideExistSymbol);
            base.Controls.Add(this.chkSymbolCopy);
            base.Controls.Add(this.buttonExport);
            base.Controls.Add(this.buttonImport);
            base.Controls.Add(this.textBoxName);
            base.Controls.Add(this.labelResourceName);
            base.Controls.Add(this.comboBoxLookIn);
            base.Controls.Add(this.labelLookIn);
            base.Controls.Add(this.buttonClose);
            base.Controls.Add(this.buttonLoad);
            base.Controls.Add(this.listView);
            base.Controls.Add(this.toolBar);
            base.KeyPreview = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SymbolPicker";
            base.ShowInTaskbar = false;
            base.Shown += new EventHandler(this.SymbolPicker_Shown);
            ((ISupportInitialize)this.pickerErrorProvider).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private string PathCombine(string path, string file)
        {
            if (SymbolPicker.LibraryRoot == path)
            {
                return path + file;
            }
            return path + "/" + file;
        }

        private string GetFolderName(string path)
        {
            return path.Substring(path.LastIndexOf('/') + 1, path.Length);
        }

        private string GetParentPath(string path)
        {
            if (SymbolPicker.LibraryRoot == path)
                return path;
            string parentPath = path.Substring(0, path.LastIndexOf('/') + 1);
            if (SymbolPicker.LibraryRoot != parentPath)
                parentPath = parentPath.Substring(0, parentPath.Length - 1);
            return parentPath;
        }

        /// <summary>
        /// Returns the image list index of the 64x64 preview for a symbol in the current folder,
        /// rendering and caching it when it is missing or when replacement of existing symbols is
        /// checked.
        /// </summary>
        private int FindSymbolImage(string resourceName)
        {
            string resourceId = this.PathCombine(this.workingFolderPath, resourceName) + ".SymbolDefinition";
            int replaceIndex = -1;
            // With override checked, an already cached image is re-rendered in place instead of
            // reused, so previews reflect symbols that an import just replaced.
            if (this.chkOverrideExistSymbol.Checked
                && this.imageListTreeView.Images.ContainsKey(resourceId))
            {
                replaceIndex = this.imageListTreeView.Images.IndexOfKey(resourceId);
            }

            if (!this.imageListTreeView.Images.ContainsKey(resourceId) || replaceIndex > -1)
            {
                SymbolInstance instance = new SymbolInstance();
                instance.ResourceId = resourceId;
                
                // DPI is read from the form's own graphics once, because it drives both the
                // renderer and the pixel-to-length conversion below.
                if (this.stylePreview == null)
                {
                    using (var g = this.CreateGraphics()) {
                        this.dpi = g.DpiX;
                    }
                    this.stylePreview = new StylePreview(this.context.StylePreviewContext, "", "", (int)this.dpi);
                    this.stylePreview.ScaleToFit(true);
                    this.stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                    this.stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
                }

                // Tracks the longest line repeat length; it stays 0 when the symbol has no line
                // usage or the value does not parse, and in that case no scaling is applied.
                double sizeRepeat = 0.0;
                SymbolDefinitionBase symdef = SymbolizationHelper.GetSymbolFromResourceId(this.context.UtilityContext, resourceId);
                if (symdef != null)
                {
                    if (symdef is SimpleSymbolDefinition)
                    {
                        SimpleSymbolDefinition simp = symdef as SimpleSymbolDefinition;
                        LineUsage line = simp.LineUsage;
                        if (line != null) {
                            string lineRepeat = line.Repeat;
                            if (lineRepeat != null) {
                                try {
                                    sizeRepeat = Convert.ToDouble(lineRepeat);
                                } catch (Exception) {
                                    sizeRepeat = 0.0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For compound symbols, the largest absolute repeat of all parts is used,
                        // but a part without line usage resets it to 0 and stops the scan, which
                        // leaves the compound unscaled.
                        CompoundSymbolDefinition comp = symdef as CompoundSymbolDefinition;
                        foreach (SimpleSymbol simp in comp.SimpleSymbols)
                        {
                            LineUsage line = simp.SimpleSymbolDefinition.LineUsage;
                            if (line == null)
                            {
                                sizeRepeat = 0.0;
                                break;
                            }
                            string lineRepeat = line.Repeat;
                            if (lineRepeat != null)
                            {
                                double value = 0.0;
                                try
                                {
                                    value = Convert.ToDouble(lineRepeat);
                                }
                                catch (Exception)
                                {
                                    value = 0.0;
                                }
                                if (value < 0)
                                {
                                    value = -value;
                                }
                                if (value > sizeRepeat)
                                {
                                    sizeRepeat = value;
                                }
                            }
                        }
                    }
                    // Converts the drawable width inside the 64 pixel bitmap, meaning the size
                    // less twice the padding and one pixel, into meters; for example, padding 2 at
                    // 96 DPI gives 59 times 1000 divided by 96, about 614.6, which is passed as
                    // inches.
                    double sizeMeters = LengthConversion.UnitToMeters(LengthUnit.Inches, ((64 - (this.stylePreview.Padding*2 + 1)) * 1000) / this.dpi);
                    // Shrinks the symbol only when its repeat length is longer than the available
                    // size; for example, an available 15 m against a repeat of 30 m gives a scale
                    // of 0.5 on both axes.
                    if (sizeMeters > 0.0 && sizeMeters < sizeRepeat)
                    {
                        double factor = sizeMeters / sizeRepeat;
                        instance.ScaleX = instance.ScaleY = factor.ToString();
                    }
                }
                Bitmap bitmap = this.stylePreview.CreateBitmap(instance, 64, 64, Color.LightGray,!chkOverrideExistSymbol.Checked);
                if (replaceIndex > -1)
                {
                    this.imageListTreeView.Images[replaceIndex] = bitmap;
                }
                else
                {
                    this.imageListTreeView.Images.Add(resourceId, bitmap);
                }
            }
            // The lookup by key runs after the add or replace, so callers always get the current
            // position of this symbol's image.
            return this.imageListTreeView.Images.IndexOfKey(resourceId);
        }

        public string ResourceName
        {
            get
            {
                return this.PathCombine(this.workingFolderPath, this.resourceName) + ".SymbolDefinition";
            }
            set
            {
                if ((value != null) && (value.Length > 0))
                {
                    // Moves to the id's folder only if that folder exists; RebuildContent clears
                    // resourceName, so the name has to be assigned after this step.
                    string parent = this.GetParentPath(value);
                    if (this.context.FolderExists(parent))
                    {
                        this.workingFolderPath = parent;
                        this.RebuildContent();
                    }
                    int slash = value.LastIndexOf('/');
                    int dot = value.LastIndexOf('.');
                    this.resourceName = (dot > slash ? value.Remove(dot) : value).Substring(slash + 1);
                    this.textBoxName.Text = this.resourceName;
                }
            }
        }

        /// <summary>
        /// The setter can only narrow the permission that the context allows, so it takes effect
        /// only when called after SetContents.
        /// </summary>
        public bool IsSymbolImportReplaceAllowed
        {
            get
            {
                return this.symbolImportReplaceAllowed;
            }
            set
            {
                this.symbolImportReplaceAllowed = value && this.symbolImportAllowedContext;
                this.chkOverrideExistSymbol.Enabled = this.symbolImportReplaceAllowed;
            }
        }
        /// <summary>
        /// True when the copy check box is cleared, meaning the caller should reference the library
        /// symbol rather than copy it.
        /// </summary>
        public bool AddAsReference
        {
            get 
            {
                return !chkSymbolCopy.Checked;
            }
        }
        /// <summary>
        /// Clears the current selection name and then refreshes the list and the combo for
        /// workingFolderPath; every navigation path ends here.
        /// </summary>
        public void RebuildContent()
        {
            this.resourceName = null;
            this.RebuildList();
            this.RebuildLookInCombo();
        }

        /// <summary>
        /// Must be called before the dialog is shown: it sets the context, rebuilds the contents
        /// and configures the import filter, the visible buttons and the load or export mode.
        /// </summary>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry, bool isLabel)
        {
            this.context = context;
            this.geometry = geometry;
            this.isLabel = isLabel;

            this.RebuildContent();

            // Puts the file types that match the geometry first in the import filter, so the
            // default type fits the context; unknown geometry gets the drawing, pattern and line
            // type filters in that order.
            if (geometry == GeometryContextType.Unknown)
            {
                this.openFileDialog.Filter = LocalizedStrings.GetString("ImportButton.FileFilter.dwg");
                this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.pat");
                this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.lin");
            }
            else if(isLabel || geometry == GeometryContextType.Point)
            {
                this.openFileDialog.Filter = LocalizedStrings.GetString("ImportButton.FileFilter.dwg");
            }
            else if (geometry == GeometryContextType.Polygon)
            {
                this.openFileDialog.Filter = LocalizedStrings.GetString("ImportButton.FileFilter.pat");
            }
            else if (geometry == GeometryContextType.Polyline)
            {
                this.openFileDialog.Filter = LocalizedStrings.GetString("ImportButton.FileFilter.lin");
            }
            this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.layer");
            this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.xml");
            this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.image");
            // Polygons and polylines still get the drawing filter, but after the other types
            // instead of as the default.
            if (geometry == GeometryContextType.Polygon || geometry == GeometryContextType.Polyline)
            {
                this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.dwg");
            }
            this.openFileDialog.Filter = this.openFileDialog.Filter + "|" + LocalizedStrings.GetString("ImportButton.FileFilter.all");

            this.openFileDialog.FileName = "";
            // Import is allowed when the context allows symbol import in general, or when the
            // geometry is a point and the context allows its other import route.
            this.symbolImportAllowedContext = context.SymbolImportAllowed || (geometry == GeometryContextType.Point && context.W2DImportAllowed);
            this.buttonImport.Visible = this.symbolImportAllowedContext;
            this.chkOverrideExistSymbol.Visible = this.symbolImportAllowedContext;
            this.buttonExport.Visible = context.SymbolExportAllowed;
            this.labelResourceName.Visible = this.textBoxName.Visible = this.chkSymbolCopy.Visible = this.buttonLoad.Visible = context.SymbolLoadAllowed;

             this.buttonClose.Text = LocalizedStrings.GetString("CloseButton.Title.Cancel");
            this.Text = LocalizedStrings.GetString("SymboEditor.Title.Load");
            // Without load permission, the dialog becomes an export browser: multi-select is on,
            // the Load row is hidden, and the title and Close button text change.
            if (!context.SymbolLoadAllowed)
            {
                this.listView.MultiSelect = true;
                if (isFirstLoad)
                {
                    this.listView.Height = this.listView.Height + this.buttonLoad.Height;
                }
                this.buttonClose.Text = LocalizedStrings.GetString("CloseButton.Title.Close");
                this.Text = LocalizedStrings.GetString("SymboEditor.Title.Export");
            }
            isFirstLoad = false;
        }

        /// <summary>
        /// Rebuilds the look-in combo as the root, then each top-level folder indented by two
        /// spaces; when the working folder is nested under one of them, each deeper path segment is
        /// inserted right after it with two more spaces of indentation.
        /// </summary>
        private void RebuildLookInCombo()
        {
            this.lookInFolders.Clear();
            this.comboBoxLookIn.Items.Clear();

            int active = -1;

            lookInFolders.Add(SymbolPicker.LibraryRoot);
            this.comboBoxLookIn.Items.Add(SymbolPicker.LibraryRoot);
            // active keeps the combo index that matches workingFolderPath, and it stays -1 when no
            // entry matches.
            if (SymbolPicker.LibraryRoot == this.workingFolderPath)
            {
                active = 0;
            }
            int n = 1;
            foreach (string file in this.context.GetFolders(SymbolPicker.LibraryRoot))
            {
                this.lookInFolders.Add(this.PathCombine(SymbolPicker.LibraryRoot, file));
                this.comboBoxLookIn.Items.Add("  " + file);
                string path = this.PathCombine(SymbolPicker.LibraryRoot, file);
                if (this.workingFolderPath == path)
                {
                    active = n;
                }
                else if (this.workingFolderPath.Contains(path + "/"))
                {
                    string sub = this.workingFolderPath.Substring(path.Length + 1);
                    string[] parts = sub.Split('/');
                    string display = "    ";
                    foreach (string subfolder in parts)
                    {
                        path = this.PathCombine(path, subfolder);
                        lookInFolders.Add(path);
                        comboBoxLookIn.Items.Add(display + subfolder);
                        display += "  ";
                    }
                    // The last item added is the deepest segment, which is the working folder
                    // itself.
                    active = comboBoxLookIn.Items.Count - 1;
                }
                n++;
            }
            if (active != -1)
            {
                // Setting the index fires comboBoxLookIn_SelectedIndexChanged, which does not
                // rebuild again because the path already equals workingFolderPath.
                this.comboBoxLookIn.SelectedIndex = active;
            }
            // With only the root listed there is nothing to navigate, so the combo and the up
            // button are turned off.
            bool enabled = this.comboBoxLookIn.Items.Count > 1;
            if (this.comboBoxLookIn.Enabled != enabled)
            {
                this.comboBoxLookIn.Enabled = enabled;
            }
            if (this.toolBar.Enabled != enabled)
            {
                this.toolBar.Enabled = enabled;
            }
        }

        /// <summary>
        /// Fills the list view with the sorted subfolders and then the sorted symbols of the
        /// working folder that suit the geometry, each symbol carrying its cached preview image.
        /// </summary>
        private void RebuildList()
        {
            if (workingFolderPath == null)
            {
                return;
            }

            this.listView.BeginUpdate();
            this.listView.Items.Clear();

            // A SortedList is used only to sort names alphabetically; its Add throws
            // ArgumentException if the context returns the same name twice.
            SortedList folders = new SortedList();
            List<string> files = this.context.GetFolders(this.workingFolderPath);
            foreach (string file in files)
            {
                folders.Add(file, null);
            }

            foreach (string text in folders.Keys)
            {
                ListViewItem item = new ListViewItem(text, 0);
                item.Tag = NodeType.Folder;
                this.listView.Items.Add(item);
            }

            // With override checked, cached symbols and preview images are dropped so that every
            // visible symbol is read and rendered again.
            if (chkOverrideExistSymbol.Checked)
            {
                this.ClearSymbolCache();
            }

            folders.Clear();
            files = this.context.GetSymbolDefinitions(this.workingFolderPath);
            foreach (string file in files)
            {
                folders.Add(file, null);
            }

            foreach (string text in folders.Keys)
            {
                string resourceId = this.PathCombine(this.workingFolderPath, text) + ".SymbolDefinition";
                SymbolDefinitionBase symbol = SymbolizationHelper.GetSymbolFromResourceId(this.context.UtilityContext, resourceId);
                // Symbols whose usages do not fit the geometry are left out entirely, so no
                // preview is rendered for them.
                if (this.HasAppropriateUsages(symbol))
                {
                    int index = this.FindSymbolImage(text);
                    ListViewItem item = new ListViewItem(text, index);
                    item.Tag = NodeType.SymbolDefinition;
                    this.listView.Items.Add(item);
                }
            }
            this.listView.EndUpdate();
        }

        private void SymbolPicker_Shown(object sender, System.EventArgs e)
        {
            // Enables export when ResourceName was preset before the dialog opened.
            this.buttonExport.Enabled = !string.IsNullOrEmpty(this.resourceName);
        }

        /// <summary>
        /// Gives live feedback on characters that are not accepted in resource names;
        /// buttonLoad_Click repeats the same check before accepting.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            char[] invalidChars = new char[] { '\\', ':', '*', '?', '\x0022', '<', '>', '|', '&', '\'', '%', '=', '/' };
            if (this.textBoxName.Text.IndexOfAny(invalidChars) != -1)
            {
                this.pickerErrorProvider.SetIconAlignment(this.textBoxName, ErrorIconAlignment.MiddleRight);
                this.pickerErrorProvider.SetError(this.textBoxName, LocalizedStrings.GetString("SymbolPicker.InvalidChars"));
            }
            else
            {
                // Setting an empty error string removes the error icon.
                this.pickerErrorProvider.SetError(this.textBoxName, "");
            }
        }

        /// <summary>
        /// Rebuilds resourceName from the selection, and only when the first selected item is a
        /// symbol: the trimmed names, without duplicates, are joined by the context separator.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            resourceName = null;
            ArrayList currentNames = new ArrayList();
            if (this.listView.SelectedItems.Count > 0)
            {
                NodeType selectedType = (NodeType)this.listView.SelectedItems[0].Tag;
                if (selectedType == NodeType.SymbolDefinition)
                {
                    foreach (ListViewItem item in this.listView.SelectedItems)
                    {
                        String text = item.Text.Trim();
                        if (!currentNames.Contains(text))
                        {
                            this.resourceName += text + this.context.Separator;
                            currentNames.Add(text);
                        }
                    }
                    // Each name was followed by the separator, so one trailing character is cut;
                    // for example, "A,B," becomes "A,B" when the separator is a comma.
                    if (currentNames.Count > 0)
                        this.resourceName = this.resourceName.Substring(0, this.resourceName.Length - 1);
                    
                    this.textBoxName.Text = this.resourceName;
                }
            }
            // Export is enabled only while some symbol name is selected, including when the
            // selection is cleared.
            this.buttonExport.Enabled = !string.IsNullOrEmpty(this.resourceName);
        }

        /// <summary>
        /// Escape clears the selection, the name and the text box together, so a later Load does
        /// not pick up a stale name.
        /// </summary>
        private void listView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.listView.SelectedItems.Clear();
                this.resourceName = null;
                this.textBoxName.Text = "";
            }
        }
        /// <summary>
        /// Opening a folder navigates into it, and opening a symbol acts like Load when loading is
        /// allowed; any exception is swallowed so a failing double-click leaves the dialog open.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (this.listView.SelectedItems.Count > 0)
                {
                    NodeType selectedType = (NodeType)this.listView.SelectedItems[0].Tag;
                    if (selectedType == NodeType.Folder)
                    {
                        this.workingFolderPath = this.PathCombine(this.workingFolderPath, this.listView.SelectedItems[0].Text);
                        this.RebuildContent();
                    }
                    else if (this.context.SymbolLoadAllowed)
                    {
                        // The Load handler reads textBoxName, which the selection handler has
                        // already filled with this symbol's name.
                        this.buttonLoad_Click(null, EventArgs.Empty);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void comboBoxLookIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The combo index is mapped back to a full path through lookInFolders, which
                // RebuildLookInCombo keeps aligned with the items.
                string path = this.lookInFolders[this.comboBoxLookIn.SelectedIndex] as string;
                if (path != this.workingFolderPath)
                {
                    this.workingFolderPath = path;
                    this.RebuildContent();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Accepts a typed or selected name: a folder name navigates into that folder, an existing
        /// symbol closes the dialog with OK, and an unknown name shows an error next to the Load
        /// button.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            bool accept = false;

            // Verify that the user didn't enter any illegal characters
            char[] invalidChars = new char[] { '\\', ':', '*', '?', '\x0022', '<', '>', '|', '&', '\'', '%', '=', '/' };
            if (this.textBoxName.Text.IndexOfAny(invalidChars) != -1)
            {
                this.pickerErrorProvider.SetIconAlignment(this.buttonLoad, ErrorIconAlignment.MiddleLeft);
                this.pickerErrorProvider.SetError(this.buttonLoad, LocalizedStrings.GetString("SymbolPicker.InvalidChars"));
                this.textBoxName.Focus();
                return;
            }

            // The trimmed name stays in resourceName so that the ResourceName getter returns the
            // full id once the dialog closes.
            this.resourceName = this.textBoxName.Text.Trim();
            // An empty name does nothing and leaves the dialog open.
            if (this.resourceName != "")
            {
                string folder = this.PathCombine(this.workingFolderPath, this.resourceName);
                // Folders are checked first, so a name that exists as both a folder and a symbol
                // opens the folder.
                if (this.context.FolderExists(folder))
                {
                    this.workingFolderPath = folder;
                    this.RebuildContent();
                }
                else
                {
                    string path = this.PathCombine(this.workingFolderPath, this.resourceName) + ".SymbolDefinition";
                    if (!this.context.SymbolDefinitionExists(path))
                    {
                        string message = string.Format(LocalizedStrings.GetString("SymbolPicker.ResourceDoesNotExist"), this.resourceName);
                        string caption = LocalizedStrings.GetString("SymbolPicker.ResourceDoesNotExistCaption");
                        this.pickerErrorProvider.SetIconAlignment(this.buttonLoad, ErrorIconAlignment.MiddleLeft);
                        this.pickerErrorProvider.SetError(this.buttonLoad, message);
                    }
                    else
                    {
                        accept = true;
                    }
                }
            }
            if (accept)
            {
                this.pickerErrorProvider.SetError(this.buttonLoad, "");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Handles the single toolbar button, which moves up one folder; nothing happens at the
        /// root.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                if (e.ClickedItem == this.toolBar.Items[0])
                {
                    bool root = (this.workingFolderPath == SymbolPicker.LibraryRoot);
                    if (!root)
                    {
                        string folder = this.GetParentPath(this.workingFolderPath);
                        if (folder.Length > 0)
                        {
                            this.workingFolderPath = folder;
                            this.RebuildContent();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Exports the symbol files to .xml or .layer, depending on the exported mime type.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            // The selected names are split back from resourceName; the xml format is offered only
            // for a single symbol, while the layer format can hold several.
            if (context.SymbolExportAllowed &&
                !string.IsNullOrEmpty(resourceName))
            {
                string path = "";
                string[] resourceNames = resourceName.Split(this.context.Separator.ToCharArray());

                string mime = null;
                using (System.Windows.Forms.SaveFileDialog dlgFile = new System.Windows.Forms.SaveFileDialog()) {
                    dlgFile.Filter = LocalizedStrings.GetString("ImportButton.FileFilter.layer");
                    dlgFile.AddExtension = true;
                    if (resourceNames.Length == 1)
                        dlgFile.Filter = dlgFile.Filter +
                            "|" + LocalizedStrings.GetString("ImportButton.FileFilter.xml");

                    if (DialogResult.OK == dlgFile.ShowDialog(this)) {
                        path = dlgFile.FileName;
                    } else {
                        return;
                    }
                    // The chosen file's extension decides the format, so only ".xml" and ".layer"
                    // lead to any output.
                    mime = System.IO.Path.GetExtension(dlgFile.FileName);
                }
                List<string> selResourceIds = new List<string>();

                foreach (string name in resourceNames)
                {
                    // Each name is resolved against the current folder, since every selected item
                    // comes from the one listed folder.
                    string resourceId = this.PathCombine(this.workingFolderPath, name);
                        resourceId = resourceId + ".SymbolDefinition";
                    selResourceIds.Add(resourceId);

                    if (mime == ".xml")
                    {
                        SymbolDefinitionBase symbol = SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, resourceId);

                        XDocument xDocument = SymbolizationHelper.CreateSymbolXml(symbol);
                        xDocument.Save(path);
                    }
                }
                // For the layer format, all selected ids are written in one call after the loop.
                if (mime == ".layer" && selResourceIds.Count > 0)
                    this.context.ExportSymbolFile(path, selResourceIds.ToArray());
            }
        }

        /// <summary>
        /// Handles the click event on the Import button in the SymbolPicker.
        /// Lets the user choose a symbol source, imports it into the current library folder
        /// and refreshes the list.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            // Two import routes exist: with the context's other import permission, a library
            // selector dialog supplies a resource URL; otherwise a local file is picked with the
            // filtered open dialog.
            if (context.W2DImportAllowed)
            {
                SymbolLibrarySelector selector = SymbolLibrarySelector.GetDialog(context);
                selector.InitializeDialog();
                
                // Prompt the user to specify a resource to import
                if (selector.ShowDialog() == DialogResult.OK)
                {
                    if (selector.ResourceUrl == null) return; // No resource selected

                    Cursor originalCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    try {
                        // load input file to the selected library
                        ErrorStatus acadError = (ErrorStatus)context.ImportSymbolFile(selector.ResourceUrl, workingFolderPath, chkOverrideExistSymbol.Checked);
                        if (acadError != ErrorStatus.OK)
                            MessageBox.Show(this.ParseAcadError(acadError, selector.ResourceUrl));

                        // Refreshes only the list, which shows the imported symbols; the look-in
                        // combo is left as it is.
                        this.RebuildList();
                    } catch (Exception ex) {
                        MessageBox.Show(this, ex.Message, Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } finally { 
                        // The wait cursor is restored in every case, including after an error
                        // message.
                        Cursor = originalCursor;
                    }
                }
            }
            else
            {
                // Prompt the user to specify a resource to import
                DialogResult iReturnValue = this.openFileDialog.ShowDialog();
                string fileName = this.openFileDialog.FileName; 
                // The file name is read before the result check, but it is used only when the
                // dialog returned OK.
                if ((iReturnValue == DialogResult.OK) && (fileName != null))
                {
                    Cursor originalCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try {
                        // load input file to the selected library
                        ErrorStatus acadError = (ErrorStatus)context.ImportSymbolFile(fileName, workingFolderPath, chkOverrideExistSymbol.Checked);
                        // The list is refreshed before the result is reported, so whatever the
                        // import added is shown even when an error status is returned.
                        this.RebuildList();

                        if (acadError != ErrorStatus.OK) {
                            this.pickerErrorProvider.SetIconAlignment(this.buttonImport, ErrorIconAlignment.MiddleLeft);
                            this.pickerErrorProvider.SetError(this.buttonImport, this.ParseAcadError(acadError, fileName));
                        } else {
                            this.pickerErrorProvider.SetError(this.buttonImport, "");
                        }
                    } finally { 
                        this.Cursor = originalCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the folder again so the symbols shown match the current check box states, which
        /// HasAppropriateUsages and the cache clearing read.
        /// </summary>
        private void checkButton_CheckedChanged(object sender, EventArgs e)
        {
            RebuildList();
        }

        /// <summary>
        /// Decides whether a symbol can be used for the current geometry: a null symbol never
        /// qualifies, and label contexts with copying checked accept any symbol.
        /// </summary>
        private bool HasAppropriateUsages(SymbolDefinitionBase symbol)
        {
            if (symbol == null)
            {
                return false;
            }

            if (isLabel && chkSymbolCopy.Checked)
                return true;

            if (symbol is SimpleSymbolDefinition)
            {
                SimpleSymbolDefinition simple = symbol as SimpleSymbolDefinition;
                // A simple symbol qualifies for unknown geometry, or when it has the usage that
                // matches the point, polyline or polygon geometry.
                if ((simple != null)
                    && ((this.geometry == GeometryContextType.Unknown)
                        || ((this.geometry == GeometryContextType.Point) && (simple.PointUsage != null))
                        || ((this.geometry == GeometryContextType.Polyline) && (simple.LineUsage != null))
                        || ((this.geometry == GeometryContextType.Polygon) && (simple.AreaUsage != null))))
                {
                    return true;
                }
            }
            else
            {
                CompoundSymbolDefinition compound = symbol as CompoundSymbolDefinition;
                // A compound qualifies when any one of its parts has the matching usage; for
                // unknown geometry no part matches, so the result is false.
                foreach (SimpleSymbol simple in compound.SimpleSymbols)
                {
                    if (((geometry == GeometryContextType.Point) && (simple.SimpleSymbolDefinition.PointUsage != null))
                        || ((geometry == GeometryContextType.Polyline) && (simple.SimpleSymbolDefinition.LineUsage != null))
                        || ((geometry == GeometryContextType.Polygon) && (simple.SimpleSymbolDefinition.AreaUsage != null)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void ShowProgressBar()
        {
            IndeterminateProgressBar form = new IndeterminateProgressBar();
            form.Visible = false;
            Application.Run(form);
        }

        private static bool IsImageFile(string fileName)
        {
            // Compares the lower-case extension with the localized image filter text, so any
            // extension that appears inside that text counts as an image.
            string extension = System.IO.Path.GetExtension(fileName).ToLower();
            return LocalizedStrings.GetString("ImportButton.FileFilter.image").ToLower().Contains(extension);
        }

        /// <summary>
        /// Clears the shared symbol cache along with the rendered previews, so FindSymbolImage has
        /// to re-read and re-render every symbol.
        /// </summary>
        private void ClearSymbolCache()
        {
            SymbolizationHelper.ClearSymbolCache();
            //keep library and folder image in image list
            for (int i = imageListTreeView.Images.Count - 1; i > 1; i--)
            {
                // Removing from the end toward index 2 keeps the indexes stable; for example, with
                // five images it removes 4, 3 and 2.
                imageListTreeView.Images.RemoveAt(i);
            }
        }

        /// <summary>
        /// Turns an import status into a localized message, and only file read and access errors
        /// include the file name.
        /// </summary>
        private string ParseAcadError(ErrorStatus acadError, string fileName)
        {
            string str = LocalizedStrings.GetString("ErrorUnknown");
            switch (acadError)
            {
                case ErrorStatus.InvalidInput:
                    str = LocalizedStrings.GetString("ErrorInvalidInput");
                    break;
                case ErrorStatus.FilerError:
                case ErrorStatus.FileAccessErr:
                    str = string.Format(LocalizedStrings.GetString("ErrorReadingFile"), fileName);
                    break;
                case ErrorStatus.InvalidLayer:
                    str = LocalizedStrings.GetString("ErrorInvalidLayer");
                    break;
                default:
                    str = LocalizedStrings.GetString("ErrorUnknown");
                    break;
            }
            return str;
        }
    }
}
