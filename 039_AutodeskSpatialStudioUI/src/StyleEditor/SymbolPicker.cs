/*
 * A Windows Forms dialog that shows point symbols as preview thumbnails and reports which one the
 * user picked. It offers six built-in mark shapes and the block symbols of the drawing chosen in
 * the combo box. The list is rebuilt from the Application.Idle handler whenever the
 * updateSymbolList flag is set, and the flag is set by construction and by each change of the
 * drawing selection. A list selection stores the item's index and text. The public properties then
 * read the item at that index, whose Tag tells a mark shape ("MarkSymbol…") from a block name.
 * Browsing adds drawing files to the combo box and remembers their folder in a static field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;

using ApplicationServices = Autodesk.AutoCAD.ApplicationServices;
using Autodesk.Spatial.Studio.UI.Forms;


namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>Used to allow selection of legacy style symbols</summary>
    public class SymbolPicker : Form
    {
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.Button browseButton;
        private Autodesk.Gis.Forms.CaptionBar captionBar;
        /// <summary>
        /// Index into listView1.Items in its sorted display order, not in insertion order. It is
        /// reset to 0 on every rebuild and read by all the selection properties.
        /// </summary>
        public int selectedSymbol;
        private string symbolLibraryName;
        private string symbolName;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox dwgComboBox;
        private System.Windows.Forms.OpenFileDialog dwgFileDialog;
        private System.Windows.Forms.HelpProvider helpProvider;

        /// <summary>
        /// Created at the end of the constructor and used only to supply the preview context when
        /// the list is built.
        /// </summary>
        private IStyleEditorContext context;

        /// <summary>Initializes a new instance of the SymbolPicker class</summary>
        public SymbolPicker()
        {
            InitializeComponent();

            // The first combo entry stands for "no drawing"; DrawingName returns an empty string
            // for it.
            dwgComboBox.SelectedIndex = 0;
            updateSymbolList = true;
            // The first build runs on idle, after the constructor has returned, so context
            // (assigned below) already exists when GenerateSymbolList uses it.
            System.Windows.Forms.Application.Idle += new System.EventHandler(IdleHandler);
            captionBar.HelpButtonClick += new System.EventHandler(captionBar_HelpButtonClick);
            listView1.DoubleClick += new System.EventHandler(listView1_DoubleClick);

            context = StyleEditor.ContextCreator.GetNewContext(true);
        }

        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            // The same help target serves the caption bar button and F1, through
            // SymbolPicker_HelpRequested.
            ApplicationServices.Application.InvokeHelp(null, "select_a_symbol_dialog_box.htm.");
        }

        /// <summary>Generate the list of symbols available in the drop list</summary>
        public void GenerateSymbolList()
        {
            // Supplies the localized display names of the six mark shapes.
            var res = new System.Resources.ResourceManager(typeof(SymbolPicker));
            // One style with a single rule is reused for every thumbnail. Each step swaps the
            // rule's symbol and then renders, so the symbol must be assigned before each
            // CreateBitmap call.
            var fts = new PointTypeStyle();
            var pr = new PointRule();
            pr.PointSymbolization2D = new PointSymbolization2D();
            fts.PointRules.Add(pr);

            // Images and items are cleared together so that the image index given to each item
            // matches its bitmap's position.
            imageList1.Images.Clear();
            this.listView1.Clear();
            selectedSymbol = 0;

            // The Graphics object is needed only to read the screen DPI for the preview renderer,
            // and is disposed right after.
            System.Drawing.Graphics g = this.CreateGraphics();
            var stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext,
                    LocalizedStringsS.GetString("StylePreview.NoneText"),
                    LocalizedStringsS.GetString("StylePreview.ExpressionText"),
                    (int)(g.DpiX));

            stylePreview.ScaleToFit(true);
            g.Dispose();

            // The six mark shapes take image indices 0 to 5. Their Tag strings are the keys that
            // MarkSymbolShape and IsMarkSymbol match on.
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.Circle);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.Circle"), 0);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolCircle";
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.Cross);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.Cross"), 1);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolCross";
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.Square);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.Square"), 2);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolSquare";
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.Star);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.Star"), 3);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolStar";
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.Triangle);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.Triangle"), 4);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolTriangle";
            pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultMarkSymbol(Shape.X);
            imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
            this.listView1.Items.Add(res.GetString("Shape.X"), 5);
            this.listView1.Items[this.listView1.Items.Count - 1].Tag = "MarkSymbolX";

            // A wait cursor is shown while block names are read from the drawing, which may be
            // slow.
            using (new CursorManager(System.Windows.Forms.Cursors.WaitCursor))
            {
                var dwgsymbols = Autodesk.Spatial.Studio.StylePreview.StylePreview.GetBlockSymbolNames(this.DrawingName);
                // Block thumbnails continue after the six mark images. For example, the third
                // block name gets image index 8.
                int i = 6;
                foreach (string name in dwgsymbols)
                {
                    pr.PointSymbolization2D.Symbol = StyleUIUtil.CreateDefaultBlockSymbol(this.DrawingName, name);
                    imageList1.Images.Add(stylePreview.CreateBitmap(fts, 60, 60, Color.White, 60, ShowSymbolsFor.Features));
                    // A block item's tag is its block name, which BlockSymbolName returns. The
                    // item added is tagged: the sorted list places it by its name, not last.
                    this.listView1.Items.Add(name, i++).Tag = name;
                }
            }

            // Selects the first item in sorted order so the properties have a valid item. The
            // guard skips this when the list is empty.
            if (this.listView1.Items.Count > this.selectedSymbol)
            {
                this.listView1.Items[this.selectedSymbol].Selected = true;
            }

            // Also cleared here, so a build triggered directly does not repeat on the next idle.
            updateSymbolList = false;
        }

        #region Windows Form Designer generated code

        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolPicker));
            this.topPanel = new System.Windows.Forms.Panel();
            this.dwgComboBox = new System.Windows.Forms.ComboBox();
            this.captionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.browseButton = new System.Windows.Forms.Button();
            this.locationLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.listView1 = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dwgFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // topPanel
            //
            this.topPanel.Controls.Add(this.dwgComboBox);
            this.topPanel.Controls.Add(this.captionBar);
            this.topPanel.Controls.Add(this.browseButton);
            this.topPanel.Controls.Add(this.locationLabel);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            this.helpProvider.SetShowHelp(this.topPanel, ((bool)(resources.GetObject("topPanel.ShowHelp"))));
            this.topPanel.TabStop = true;
            //
            // dwgComboBox
            //
            this.dwgComboBox.AutoCompleteCustomSource.AddRange(new string[] {
            resources.GetString("dwgComboBox.AutoCompleteCustomSource")});
            this.dwgComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dwgComboBox.FormattingEnabled = true;
            this.dwgComboBox.Items.AddRange(new object[] {
            resources.GetString("dwgComboBox.Items")});
            resources.ApplyResources(this.dwgComboBox, "dwgComboBox");
            this.dwgComboBox.Name = "dwgComboBox";
            this.helpProvider.SetShowHelp(this.dwgComboBox, ((bool)(resources.GetObject("dwgComboBox.ShowHelp"))));
            this.dwgComboBox.SelectedIndexChanged += new System.EventHandler(this.dwgComboBox_SelectedIndexChanged);
            //
            // captionBar
            //
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "HelpID_StyleEditor_SymbolPicker.htm";
            this.captionBar.Name = "captionBar";
            this.helpProvider.SetShowHelp(this.captionBar, ((bool)(resources.GetObject("captionBar.ShowHelp"))));
            //
            // browseButton
            //
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.Name = "browseButton";
            this.helpProvider.SetShowHelp(this.browseButton, ((bool)(resources.GetObject("browseButton.ShowHelp"))));
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            //
            // locationLabel
            //
            resources.ApplyResources(this.locationLabel, "locationLabel");
            this.locationLabel.Name = "locationLabel";
            this.helpProvider.SetShowHelp(this.locationLabel, ((bool)(resources.GetObject("locationLabel.ShowHelp"))));
            //
            // cancelButton
            //
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // okButton
            //
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            //
            // listView1
            //
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.helpProvider.SetShowHelp(this.listView1, ((bool)(resources.GetObject("listView1.ShowHelp"))));
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            //
            // imageList1
            //
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.dwgFileDialog.FileName = "";
            resources.ApplyResources(this.dwgFileDialog, "dwgFileDialog");
            this.dwgFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.dwgFileDialog_FileOk);
            //
            // SymbolPicker
            //
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.topPanel);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolPicker";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SymbolPicker_HelpRequested);
            this.topPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void SymbolPicker_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // F1 on the form opens the same help page as the caption bar's help button.
            captionBar_HelpButtonClick(sender, hlpevent);
        }

        /// <summary>
        /// Maps the selected item's Tag to a shape, falling back to Circle for any other tag. For
        /// example, "MarkSymbolStar" gives Shape.Star, and a block tagged "Tree" gives
        /// Shape.Circle.
        /// </summary>
        public Shape MarkSymbolShape
        {
            get
            {
                if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolCircle")
                {
                    return Shape.Circle;
                }
                else if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolCross")
                {
                    return Shape.Cross;
                }
                else if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolSquare")
                {
                    return Shape.Square;
                }
                else if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolStar")
                {
                    return Shape.Star;
                }
                else if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolTriangle")
                {
                    return Shape.Triangle;
                }
                else if (this.listView1.Items[this.selectedSymbol].Tag.ToString() == "MarkSymbolX")
                {
                    return Shape.X;
                }
                else
                {
                    return Shape.Circle;
                }
            }
        }

        /// <summary>Get the name of the block icon that is selected</summary>
        public string BlockSymbolName
        {
            // Block items carry their block name as Tag, so the Tag is returned. The item's Text
            // is used only when no Tag was set.
            get
            {
                if (this.listView1.Items[this.selectedSymbol].Tag == null)
                {
                    return this.listView1.Items[this.selectedSymbol].Text;
                }
                else
                {
                    return this.listView1.Items[this.selectedSymbol].Tag.ToString();
                }
            }
        }

        public string DrawingName
        {
            // Compares the selected entry with the first entry, so the placeholder item yields "".
            // Any other entry is a full file path added by the browse button.
            get
            {
                if (this.dwgComboBox.SelectedItem.Equals(this.dwgComboBox.Items[0]))
                {
                    return "";
                }
                return (string)this.dwgComboBox.SelectedItem;
            }
        }

        /// <summary>Determine if the selected symbol is a mark symbol</summary>
        public bool IsMarkSymbol
        {
            get
            {
                // An item with no Tag counts as not a mark symbol.
                if (this.listView1.Items[this.selectedSymbol].Tag == null)
                {
                    return false;
                }
                return this.listView1.Items[this.selectedSymbol].Tag.ToString().Contains("MarkSymbol");
            }
        }

        /// <summary>Determine if the selected symbol is a block symbol</summary>
        public bool IsBlockSymbol
        {
            // True whenever the Tag lacks the "MarkSymbol" text, which covers every block item,
            // since those are tagged with their block name.
            get
            {
                return !this.listView1.Items[this.selectedSymbol].Tag.ToString().Contains("MarkSymbol");
            }
        }

        /// <summary>The location of the symbol</summary>
        public string SymbolLibrary
        {
            get
            {
                return this.symbolLibraryName;
            }
            set
            {
            }
        }

        /// <summary>
        /// The selected symbol
        /// </summary>
        public string SymbolName
        {
            // Holds the text of the last selected item, or the value last assigned.
            get
            {
                return this.symbolName;
            }
            set
            {
                // Selects the first item whose text equals the value. If the list raises its
                // selection-change event, that handler then updates selectedSymbol. If no item
                // matches, the current selection is left as it is.
                this.symbolName = value;
                foreach (System.Windows.Forms.ListViewItem item in this.listView1.Items)
                {
                    if (this.symbolName == item.Text)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }

        private void browseButton_Click(object sender, System.EventArgs e)
        {
            // On the first browse in the process, the dialog starts in the executable's folder
            // plus "\Sample\Symbols". For example, "D:\Tools\app.exe" gives
            // "D:\Tools\Sample\Symbols". Later browses start in the folder of the last chosen
            // file.
            if (SymbolPicker.s_initialDirectory == null)
            {
                String exePath = System.Windows.Forms.Application.ExecutablePath;
                String path = exePath.Substring(0, exePath.LastIndexOf('\\'));

                if (path != null && path.Length > 0)
                {
                    path += "\\Sample\\Symbols";
                    this.dwgFileDialog.InitialDirectory = path;
                }
            }
            else
            {
                this.dwgFileDialog.InitialDirectory = SymbolPicker.s_initialDirectory;
            }
            System.Windows.Forms.DialogResult result = this.dwgFileDialog.ShowDialog(this);
            if (System.Windows.Forms.DialogResult.OK == result)
            {
                String selectedFile = this.dwgFileDialog.FileName;
                int index = selectedFile.LastIndexOf('\\');
                // Stored statically, so every SymbolPicker opened later in the process starts from
                // this folder.
                SymbolPicker.s_initialDirectory = selectedFile.Substring(0, index);

                bool alreadyExists = false;
                // A file already listed is reselected rather than added again.
                for (int i = 0; i < this.dwgComboBox.Items.Count; ++i)
                {
                    String item = this.dwgComboBox.Items[i] as String;
                    if (selectedFile.Equals(item))
                    {
                        this.dwgComboBox.SelectedIndex = i;
                        alreadyExists = true;
                    }
                }

                // New files are appended only if they exist on disk. Selecting the new entry marks
                // the list for rebuilding through dwgComboBox_SelectedIndexChanged.
                if (!alreadyExists && System.IO.File.Exists(selectedFile))
                {
                    this.dwgComboBox.Items.Add(selectedFile);
                    this.dwgComboBox.SelectedIndex = this.dwgComboBox.Items.Count - 1;
                }
            }
        }

        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A change that leaves nothing selected keeps the previous index and name, so the
            // properties still refer to the last picked item.
            if (this.listView1.SelectedItems.Count > 0)
            {
                this.symbolName = this.listView1.SelectedItems[0].Text;
                // SelectedIndices reports the position in the sorted Items collection, which is
                // the index the properties use.
                this.selectedSymbol = this.listView1.SelectedIndices[0];
            }
        }

        private void listView1_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking accepts the selection in the same way as the OK button.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is set to OK in the designer code. Close ends the dialog
            // with that result.
            this.Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // The button's DialogResult is set to Cancel in the designer code, so the caller sees
            // Cancel.
            this.Close();
        }

        /// <summary>
        /// Shared by all instances, and null until the first file is chosen through the browse
        /// dialog.
        /// </summary>
        static private String s_initialDirectory;
        /// <summary>
        /// Set when the symbol list needs rebuilding, and consumed on the next idle so that several
        /// changes lead to one rebuild.
        /// </summary>
        private bool updateSymbolList;

        public void IdleHandler(object source, System.EventArgs args)
        {
            if (this.updateSymbolList)
            {
                // Cleared before rebuilding, so idle events that arrive during the build do not
                // start a second one.
                updateSymbolList = false;
                GenerateSymbolList();
            }
        }                       

        private void dwgComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only raises the flag, so the rebuild happens later on idle, outside this event.
            this.updateSymbolList = true;
        }

        private void dwgFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }
    }
}
