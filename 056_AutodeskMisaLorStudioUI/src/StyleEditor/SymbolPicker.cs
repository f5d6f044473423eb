/*
 * A modal dialog that loads a symbol library resource from the site, lists each symbol with its
 * thumbnail, and reports the chosen symbol name. Assigning SymbolLibrary does all the loading: it
 * clears the dialog, reads the symbol set and writes the library's DWF to a temporary file to get
 * thumbnails. It then selects the symbol matching SymbolName, or else the first item. Setting
 * SymbolName before SymbolLibrary lets that load preselect it, and the list's selection handler
 * keeps symbolName in step with the user's choice. The browse button picks another library and
 * reassigns SymbolLibrary.
 */
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.Gis.DwfToolkit;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;
using Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// Summary description for SymbolPicker.
    /// </summary>
    public class SymbolPicker : Form
    {
        #region Fields

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label libraryLabel;
        private System.Windows.Forms.Label locationLabel;
        private System.Windows.Forms.Button browseButton;
        private StudioCaptionBar captionBar;
        private System.Windows.Forms.Label libraryValue;
        private System.Windows.Forms.TextBox textBoxLocationValue;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HelpProvider helpProvider;

        /// <summary>
        /// The resource name last assigned through SymbolLibrary, returned by its getter even when
        /// no library was found.
        /// </summary>
        private string symbolLibraryName;
        /// <summary>
        /// The chosen symbol, set through SymbolName and updated whenever the list selection
        /// changes.
        /// </summary>
        private string symbolName;
        private Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor.SymbolLibrary symbolLibrary;
        private SymbolLibraryInfo symbolLibraryInfo;
        /// <summary>
        /// Created on the first browse and reused, so later browses keep the dialog's last state.
        /// </summary>
        private OpenResourceDialogForm resourceBrowser;

        #endregion Fields

        #region Construction & Disposal

        public SymbolPicker()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Assigned after InitializeComponent so that form help uses the application's help
            // namespace.
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        #endregion Construction & Disposal

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolPicker));
            this.topPanel = new System.Windows.Forms.Panel();
            this.textBoxLocationValue = new System.Windows.Forms.TextBox();
            this.libraryValue = new System.Windows.Forms.Label();
            this.captionBar = new StudioCaptionBar();
            this.browseButton = new System.Windows.Forms.Button();
            this.locationLabel = new System.Windows.Forms.Label();
            this.libraryLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.listView1 = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.textBoxLocationValue);
            this.topPanel.Controls.Add(this.libraryValue);
            this.topPanel.Controls.Add(this.captionBar);
            this.topPanel.Controls.Add(this.browseButton);
            this.topPanel.Controls.Add(this.locationLabel);
            this.topPanel.Controls.Add(this.libraryLabel);
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.Name = "topPanel";
            helpProvider.SetShowHelp(this.topPanel, (bool)(resources.GetObject("topPanel.ShowHelp")));
            this.topPanel.TabStop = true;
            // 
            // textBoxLocationValue
            // 
            resources.ApplyResources(this.textBoxLocationValue, "textBoxLocationValue");
            this.textBoxLocationValue.Name = "textBoxLocationValue";
            this.textBoxLocationValue.ReadOnly = true;
            helpProvider.SetShowHelp(this.textBoxLocationValue, (bool)(resources.GetObject("textBoxLocationValue.ShowHelp")));
            // 
            // libraryValue
            // 
            resources.ApplyResources(this.libraryValue, "libraryValue");
            this.libraryValue.Name = "libraryValue";
            helpProvider.SetShowHelp(this.libraryValue, (bool)(resources.GetObject("libraryValue.ShowHelp")));
            // 
            // captionBar
            // 
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "HelpID_StyleEditor_SymbolPicker.htm";
            this.captionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.ch" +
                "m";
            this.captionBar.Name = "captionBar";
            helpProvider.SetShowHelp(this.captionBar, (bool)(resources.GetObject("captionBar.ShowHelp")));
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, "browseButton");
            this.browseButton.Name = "browseButton";
            helpProvider.SetShowHelp(this.browseButton, (bool)(resources.GetObject("browseButton.ShowHelp")));
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // locationLabel
            // 
            resources.ApplyResources(this.locationLabel, "locationLabel");
            this.locationLabel.Name = "locationLabel";
            helpProvider.SetShowHelp(this.locationLabel, (bool)(resources.GetObject("locationLabel.ShowHelp")));
            // 
            // libraryLabel
            // 
            resources.ApplyResources(this.libraryLabel, "libraryLabel");
            this.libraryLabel.Name = "libraryLabel";
            helpProvider.SetShowHelp(this.libraryLabel, (bool)(resources.GetObject("libraryLabel.ShowHelp")));
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            helpProvider.SetShowHelp(this.cancelButton, (bool)(resources.GetObject("cancelButton.ShowHelp")));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            helpProvider.SetShowHelp(this.okButton, (bool)(resources.GetObject("okButton.ShowHelp")));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.imageList1;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            helpProvider.SetShowHelp(this.listView1, (bool)(resources.GetObject("listView1.ShowHelp")));
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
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
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolPicker";
            helpProvider.SetShowHelp(this, (bool)(resources.GetObject("$this.ShowHelp")));
            this.ShowInTaskbar = false;
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent

        #region Properties

        public string SymbolLibrary
        {
            get
            {
                return this.symbolLibraryName;
            }

            set
            {
                // Declared outside the try block so the finally block can close it if it was
                // created.
                DwfSymbolLibrary dwfSymbolLibrary = null;

                TempFileCollection tempFiles = new TempFileCollection();
                try
                {
                    this.TopLevelControl.Cursor = Cursors.WaitCursor;
                    
                    // Everything is cleared before loading, so a null or empty value, or a library
                    // that does not exist, leaves an empty dialog.
                    this.textBoxLocationValue.Text = "";
                    this.libraryValue.Text = "";
                    this.imageList1.Images.Clear();
                    this.listView1.Items.Clear();
                    this.symbolLibraryInfo = null;
                    this.symbolLibrary = null;

                    this.symbolLibraryName = value;

                    if (!String.IsNullOrEmpty(this.symbolLibraryName))
                    {
                        // The value must name a symbol library resource: for any other type the as
                        // cast yields null and the Exists check throws.
                        this.symbolLibraryInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(this.symbolLibraryName) as SymbolLibraryInfo;

                        this.TopLevelControl.Cursor = Cursors.WaitCursor;

                        if (this.symbolLibraryInfo.Exists)
                        {
                            this.textBoxLocationValue.Text = this.symbolLibraryName;
                            this.libraryValue.Text = this.symbolLibraryInfo.Name;

                            // Load the symbols from the symbol set
                            MemoryStream ms = new MemoryStream();
                            this.symbolLibraryInfo.Open(ms);
                            this.symbolLibrary = SymbolSetResourceParser.Read(ms);
                            ms.Close();

                            this.TopLevelControl.Cursor = Cursors.WaitCursor;

                            // Load the thumbnails for each of the symbols
                            string filePath = tempFiles.AddExtension("dwf", false);

                            // Collects each symbol's Resource, the key that DwfSymbolLibrary is
                            // built with and later queried by.
                            string[] symbolNames = new string[this.symbolLibrary.Count];
                            int counter = 0;
                            foreach (Symbol symbol in this.symbolLibrary.Values)
                            {
                                symbolNames[counter++] = symbol.Resource;
                            }

                            // Open the symbol library into a temp file
                            Stream tempFile = File.OpenWrite(filePath);
                            this.symbolLibraryInfo.GetDwf(tempFile);
                            tempFile.Close();

                            // Form a DWF library containing the symbols
                            dwfSymbolLibrary = new DwfSymbolLibrary(filePath, symbolNames);

                            // Load the image data
                            this.TopLevelControl.Cursor = Cursors.WaitCursor;
                            foreach (Symbol symbol in this.symbolLibrary.Values)
                            {
                                // Get the dwf symbol
                                DwfSymbol dwfSymbol = dwfSymbolLibrary.GetSymbol(symbol.Resource);
                                // A symbol that is missing from the DWF gets no list item at all.
                                if (dwfSymbol == null)
                                    continue;

                                try
                                {
                                    // Now load in the icon from the thumbnail file
                                    StreamReader reader = new StreamReader(dwfSymbol.ThumbnailFilename);
                                    Bitmap icon = new Bitmap(reader.BaseStream);
                                    reader.Close();

                                    // Add the image to the image list
                                    this.imageList1.Images.Add(icon);
                                    // Each item's image index is the position of the thumbnail
                                    // just added.
                                    this.listView1.Items.Add(symbol.Name, this.imageList1.Images.Count - 1);
                                }
                                catch (ArgumentException)
                                {
                                    // An unreadable thumbnail still gets a list item, using image
                                    // index 0; after the Clear above, that is the first thumbnail
                                    // loaded, if there is one.
                                    this.listView1.Items.Add(symbol.Name, 0);
                                }
                            }

                            // Select the currently selected item
                            bool found = false;
                            // The match is exact and case-sensitive. Selecting an item fires
                            // SelectedIndexChanged, so when nothing matches and the first item is
                            // selected, symbolName becomes that item's text.
                            foreach (ListViewItem item in this.listView1.Items)
                            {
                                if (this.symbolName == item.Text)
                                {
                                    item.Selected = true;
                                    found = true;
                                    break;
                                }
                            }

                            if (!found && this.listView1.Items.Count > 0)
                            {
                                this.listView1.Items[0].Selected = true;
                            }
                            this.okButton.Enabled = true;
                        }
                    }
                }
                finally
                {
                    // Runs even when loading throws: it deletes the temp DWF, closes the DWF
                    // library and restores the arrow cursor.
                    if (tempFiles != null)
                        tempFiles.Delete();

                    if (dwfSymbolLibrary != null)
                        dwfSymbolLibrary.Close();

                    this.TopLevelControl.Cursor = Cursors.Arrow;
                }
            }
        }

        public string SymbolName
        {
            get
            {
                return this.symbolName;
            }

            set
            {
                this.symbolName = value;

                // If the list is already loaded, selects the first item with this name; with no
                // match, the name is still stored but the selection is left unchanged. MultiSelect
                // is off, so selecting one item deselects the previous one.
                foreach (ListViewItem item in this.listView1.Items)
                {
                    if (this.symbolName == item.Text)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }
        #endregion Properties

        #region Event Handling

        private void browseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter and starting location are set only when the browser is first created.
                if (this.resourceBrowser == null)
                {
                    string filter = LocalizedStrings.GetString("MisaLorStudio.FilterSymbolLibrary");
                    string strFilter = OpenResourceDialogForm.GetFilterString(filter, new ResourceType[] { ResourceType.SymbolLibrary });

                    this.resourceBrowser = new OpenResourceDialogForm();
                    this.resourceBrowser.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;
                    this.resourceBrowser.Filter = strFilter;
                    if (this.symbolLibraryInfo != null)
                    {
                        this.resourceBrowser.InitialFolder = this.symbolLibraryInfo.FolderName;
                        this.resourceBrowser.ResourceName = this.symbolLibraryInfo.FullName;
                    }
                }

                DialogResult result = this.resourceBrowser.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // SymbolLibrary is then reassigned from this info's string form; that setter
                    // reloads the list and replaces symbolLibraryInfo with its own lookup.
                    this.symbolLibraryInfo = MisaLorStudio.GetInstance().SiteConnection.NewSymbolLibraryInfo(this.resourceBrowser.ResourceName);
                    this.SymbolLibrary = this.symbolLibraryInfo.ToString();
                    this.okButton.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure while browsing or loading is reported through the site explorer
                // rather than leaving the click handler.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A deselection leaves symbolName unchanged, so the last chosen symbol is kept.
            if (this.listView1.SelectedItems.Count > 0)
            {
                this.symbolName = this.listView1.SelectedItems[0].Text;
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // A double-click accepts the current selection just as the OK button does.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // okButton's DialogResult is OK, so the caller sees OK when the form closes here.
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion Event Handling
    }
}
