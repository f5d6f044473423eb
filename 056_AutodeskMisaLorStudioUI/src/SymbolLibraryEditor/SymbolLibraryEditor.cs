/*
 * Gives a view for editing a symbol library resource. Open downloads the library XML and its
 * companion DWF from the site into a parsed SymbolLibrary and into a DwfSymbolLibrary backed by a
 * temporary file. It then drops symbols that have no DWF counterpart and fills a thumbnail list
 * view. User actions (loading image, metafile or font-glyph symbols, duplicating, deleting,
 * renaming, editing the description) become batched SymbolLibrary calls that carry a command name.
 * The library's LibraryChanged event reports back, and LibraryModified updates the list by event
 * source and that name, while the DWF library is passed into every Add, Remove and Rename so both
 * stay in step.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Collections;

using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;

using Autodesk.Gis.StylePreview;
using System.CodeDom.Compiler;

using Autodesk.Gis.DwfToolkit;
using Autodesk.MisaLor.Studio.UIContext;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    /// <summary>
    /// Editor control for symbol library resources.
    /// </summary>
    public class SymbolLibraryEditor : ResourceControl
    {
        #region String Constants

        // property change event handler constants
        private const string PROP_DESCRIPTION = "Description";
        /// <summary>
        /// These values are passed as the property or command name to SetPropertyCommand and to the
        /// library's Add, Remove and Rename calls. They come back in
        /// SymbolLibraryEventArgs.Property, where LibraryModified matches them, so each constant
        /// must stay distinct from the others.
        /// </summary>
        private const string PROP_RENAME = "Rename";
        private const string PROP_LOADNEWIMAGES = "Load New Images";
        private const string PROP_LOADFONTS = "Load Fonts";
        private const string PROP_DUPLICATE = "Duplicate";
        private const string PROP_DELETE = "Delete";
        private const string PROP_EDITREFERENCEPOINT = "Edit Reference Point";

        #endregion

        // global members
        string m_dwfFilename;
        /// <summary>
        /// Owns the temporary DWF written on Open and rewritten on upload; a new collection is made
        /// in each Open and its files are deleted in Close.
        /// </summary>
        TempFileCollection m_tempFiles;

        //
        // Data members
        SymbolLibrary m_symbolLibrary;
        /// <summary>
        /// Holds the DWF geometry and thumbnails for every symbol, keyed by each Symbol's Resource
        /// name rather than its display name.
        /// </summary>
        DwfSymbolLibrary m_dwfSymbolLibrary;

        /// <summary>
        /// Set by CancelLoad and checked before each file in LoadSymbols; LoadSymbols clears it at
        /// the start of every batch.
        /// </summary>
        bool m_cancelLoad;

        //
        // UI members
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList imageList2;
        private StudioCaptionBar captionBar;
        private System.Windows.Forms.ToolBarButton separator1;
        private System.Windows.Forms.ToolBarButton fontsButton;
        private System.Windows.Forms.ToolBarButton deleteButton;
        private System.Windows.Forms.ToolBarButton duplicateButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.HelpProvider helpProvider;
        private LoadFontsDialog m_loadFontsDialog;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox description_textbox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolBarButton loadButton;
        private StylePreview m_stylePreview;
        /// <summary>
        /// True from BeforeLabelEdit until AfterLabelEdit, and reported by IsEditing while a symbol
        /// name is being edited in place.
        /// </summary>
        private bool editingName;

        #region Windows Form Designer generated code
        
        /// <summary>
        /// Initialize Windows Form Designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolLibraryEditor));
            this.listView1 = new System.Windows.Forms.ListView();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.loadButton = new System.Windows.Forms.ToolBarButton();
            this.fontsButton = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.duplicateButton = new System.Windows.Forms.ToolBarButton();
            this.deleteButton = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.description_textbox = new System.Windows.Forms.TextBox();
            this.captionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.AllowDrop = true;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.HideSelection = false;
            this.listView1.LabelEdit = true;
            this.listView1.LargeImageList = this.imageList2;
            this.listView1.Name = "listView1";
            this.helpProvider.SetShowHelp(this.listView1, ((bool)(resources.GetObject("listView1.ShowHelp"))));
            this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.ItemActivate += new System.EventHandler(this.SymbolLibraryEditor_Resize);
            this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            this.listView1.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            this.listView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_AfterLabelEdit);
            this.listView1.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_BeforeLabelEdit);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList2, "imageList2");
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.loadButton,
            this.fontsButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton});
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.helpProvider.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // loadButton
            // 
            resources.ApplyResources(this.loadButton, "loadButton");
            // 
            // fontsButton
            // 
            resources.ApplyResources(this.fontsButton, "fontsButton");
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "new_generic.png");
            this.imageList1.Images.SetKeyName(1, "fonts.png");
            this.imageList1.Images.SetKeyName(2, "edit_mode.png");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "duplicate.png");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "remove.png");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.toolBar1);
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.description_textbox);
            this.panel2.Name = "panel2";
            this.helpProvider.SetShowHelp(this.panel2, ((bool)(resources.GetObject("panel2.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // description_textbox
            // 
            this.description_textbox.AcceptsReturn = true;
            resources.ApplyResources(this.description_textbox, "description_textbox");
            this.description_textbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.description_textbox.Name = "description_textbox";
            this.helpProvider.SetShowHelp(this.description_textbox, ((bool)(resources.GetObject("description_textbox.ShowHelp"))));
            // 
            // captionBar
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpButtonVisible = true;
            this.captionBar.HelpKeyword = "HelpID_SymbolLibraryEditor_SymbolLibraryEditor.htm";
            this.captionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar.Name = "captionBar";
            this.helpProvider.SetShowHelp(this.captionBar, ((bool)(resources.GetObject("captionBar.ShowHelp"))));
            this.captionBar.TabStop = false;
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.FilterIndex = 7;
            this.openFileDialog1.Multiselect = true;
            // 
            // SymbolLibraryEditor
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.captionBar);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "SymbolLibraryEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.SymbolLibraryEditor_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        // register the UI controls with the CommandHandler
        private void RegisterControls()
        {
            // Registration needs a loaded library, so Open calls this only after m_symbolLibrary
            // has been assigned.
            if (m_symbolLibrary != null)
            {
                // look for the corresponding command handler object
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                // Without a command handler the description box is not bound, but the library
                // event below is still hooked.
                if (ch != null)
                {
                    // Binds the description box to a SetPropertyCommand on the library, so typed
                    // text reaches the library as a "Description" property change instead of being
                    // written directly.
                    ch.RegisterTextBoxControl(this.description_textbox, new SetPropertyCommand(m_symbolLibrary, PROP_DESCRIPTION, LocalizedStrings.GetString("SymbolLibraryEditor.DescriptionChange")));
                }

                // After this, every change made through the library's commands is routed back to
                // LibraryModified to refresh the list and text box.
                m_symbolLibrary.LibraryChanged += new SymbolLibraryEventHandler(this.LibraryModified);

            }
        }

        /// <summary>
        /// Dispatches on the concrete type of the event source first and then on the command name.
        /// The same name could arrive from different sources, and only the pairs listed here cause
        /// a UI update; any other combination is ignored.
        /// </summary>
        private void LibraryModified(object source, SymbolLibraryEventArgs args)
        {
            // A direct property change on the library; only the description is mirrored into the
            // text box.
            if (source is SymbolLibrary)
            {
                switch (args.Property)
                {
                    case PROP_DESCRIPTION:
                        this.description_textbox.Text = (string)args.NewValue;
                        break;
                    default:
                        break;
                }
            }
            else if (source is SymbolLibrary.RenameSymbolCommand)
            {
                // A rename only touches the list item's text; the thumbnail image stays at its
                // index.
                switch (args.Property)
                {
                    case PROP_RENAME:
                        RenameListViewItem((string)args.OldValue, (string)args.NewValue);
                        break;
                    default:
                        break;
                }
            }
            else if (source is SymbolLibrary.AddSymbolsCommand)
            {
                // The three load and duplicate paths share one AddSymbolsCommand type, so the
                // command name alone tells them apart.
                switch (args.Property)
                {
                    case PROP_LOADNEWIMAGES:
                    case PROP_LOADFONTS:
                    case PROP_DUPLICATE:
                        // SymbolsToBeAdded gives the direction of the change, so the same command
                        // source can either add entries or take them away, and NewValue carries
                        // the affected Symbol objects in both cases.
                        if (args.SymbolsToBeAdded)
                            AddToListView((ArrayList)args.NewValue);
                        else
                            RemoveFromListView((ArrayList)args.NewValue);
                        break;
                    default:
                        break;
                }
            }
            else if (source is SymbolLibrary.RemoveSymbolsCommand)
            {
                // Mirrors the add case with the direction flag read the same way, so a delete can
                // also report symbols being put back into the list.
                switch (args.Property)
                {
                    case PROP_DELETE:
                        if (args.SymbolsToBeAdded)
                            AddToListView((ArrayList)args.NewValue);
                        else
                            RemoveFromListView((ArrayList)args.NewValue);
                        break;
                    default:
                        break;
                }
            }
            else if (source is SymbolLibrary.EditOffsetAndRenameCommand)
            {
                switch (args.Property)
                {
                    // Editing the reference point can also change the symbol's name, so it is
                    // handled as a list rename from OldValue to NewValue.
                    case PROP_EDITREFERENCEPOINT:
                        RenameListViewItem((string)args.OldValue, (string)args.NewValue);
                        break;
                    default:
                        break;
                }

            }
        }

        // remove the UI controls from the command handler
        private void DeregisterControls()
        {
            // look for the corresponding command handler object
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            // Only the description box was registered, so it is the only control to release.
            if (ch != null)
            {
                ch.DeregisterControl(description_textbox);
            }

            if (m_symbolLibrary != null)
            {
                // A new delegate built from the same target and method compares equal to the one
                // added in RegisterControls, so this removes that subscription.
                m_symbolLibrary.LibraryChanged -= new SymbolLibraryEventHandler(this.LibraryModified);
            }


        }

        // Called when the resource should be loaded into this document.
        public override void Open()
        {

            //
            // create a tempfile collection for all the downloaded resource files
            m_tempFiles = new TempFileCollection();

            // download the resource and create a symbol library
            if (this.ResourceInfo != null)
            {
                // The resource is fetched again through the site connection by its full name, and
                // its XML is read into memory before being parsed into the library.
                SymbolLibraryInfo resourceInfo = SiteConnection.NewSymbolLibraryInfo(this.ResourceInfo.FullName);

                // The whole resource is buffered in memory so it can be parsed and closed before
                // the DWF is downloaded.
                System.IO.MemoryStream resourceStream = new System.IO.MemoryStream();
                resourceInfo.Open(resourceStream);

                m_symbolLibrary = SymbolSetResourceParser.Read(resourceStream);
                resourceStream.Close();
            }
            else
            {
                // With no resource info, the editor starts from an empty library for a resource
                // that does not yet exist on the site.
                m_symbolLibrary = new SymbolLibrary();
            }

            //
            // create a new filename each time
            m_dwfFilename = m_tempFiles.AddExtension("dwf", false);

            // Collects each symbol's Resource name. The DWF library is built from this list, which
            // is how the two libraries are matched up.
            string[] resourceNames = new string[m_symbolLibrary.Count];
            int index = 0;
            foreach (Symbol symbol in m_symbolLibrary.Values)
            {
                resourceNames[index++] = symbol.Resource;
            }

            if (this.ResourceInfo != null)
            {
                //
                // get the DWF from the site and create other temoporary
                // files for each of the resources
                try
                {
                    // The DWF is downloaded into the per-session temporary file named above, and
                    // the DwfSymbolLibrary then reads from that file.
                    SymbolLibraryInfo dwfResourceInfo = this.ResourceInfo as SymbolLibraryInfo;
                    System.IO.Stream resourceFile = File.OpenWrite(m_dwfFilename);
                    dwfResourceInfo.GetDwf(resourceFile);
                    resourceFile.Close();

                    // Any failure while fetching or parsing the DWF is passed on to the caller,
                    // so an existing library is never edited against an empty DWF.
                    m_dwfSymbolLibrary = new DwfSymbolLibrary(m_dwfFilename, resourceNames);
                }
                catch (Exception)
                {
                    // The field is cleared before rethrowing, and a bare throw keeps the original
                    // exception and stack trace for the caller.
                    m_dwfSymbolLibrary = null;
                    throw;
                }
            }

            // Covers a new resource, so that m_dwfSymbolLibrary is never null after Open.
            if (m_dwfSymbolLibrary == null)
            {
                // An empty DWF library, used when no resource was given.
                m_dwfSymbolLibrary = new DwfSymbolLibrary();
            }

            // Must run before InitializeListView, which looks up the DWF symbol of every library
            // symbol and reads its thumbnail, so every remaining symbol needs a DWF counterpart.
            Synchronize();

            // initialize the list
            InitializeListView();

            // register this object with the command handling subsystem
            RegisterControls();
        }

        /// <summary>
        /// Removes the symbols from the library that have no
        /// corresponding symbol in the DWF.
        /// </summary>
        private void Synchronize()
        {
            // Names are collected first and removed in a second loop, so the library is not
            // modified while its Values are being enumerated.
            ArrayList removeSymbolList = new ArrayList();
            foreach (Symbol symbol in m_symbolLibrary.Values)
            {
                // A symbol is kept only if the DWF library has an entry under its Resource name;
                // for example, a symbol whose Resource is missing from the downloaded DWF is
                // dropped.
                if (m_dwfSymbolLibrary.GetSymbol(symbol.Resource) == null)
                    removeSymbolList.Add(symbol.Name);
            }

            foreach (string name in removeSymbolList)
            {
                m_symbolLibrary.Remove(name);
            }
        }

        // Called when the tab containing this document is closed.
        public override void Close()
        {
            // deregister this object with the command handling subsystem
            DeregisterControls();

            //
            // close the DWF library
            if (m_dwfSymbolLibrary != null)
            {
                // The DWF library is closed before the temporary files are deleted, because it was
                // created from the temporary DWF file.
                m_dwfSymbolLibrary.Close();
                m_dwfSymbolLibrary = null;
            }

            //
            // Remove the temporary files created
            m_tempFiles.Delete();
            // Clearing the collection means Close must follow a successful Open; a second Close
            // would find no collection to delete.
            m_tempFiles = null;

        }

        // Called when the resource should be commited (saved)
        protected override void UploadChangesHook(ResourceInfo destination)
        {
            // The library XML is built in memory while the DWF goes through the temporary file,
            // and both are handed to Save together.
            System.IO.MemoryStream resourceStream = new System.IO.MemoryStream();

            // write the symbol library XML to the resource stream
            SymbolSetResourceParser.Write(m_symbolLibrary, resourceStream);
            // Rewinds to the start so Save reads the XML that Write has just appended.
            resourceStream.Position = 0;

            // write the modified DWF, to replace old file if edits were saved
            if ((m_symbolLibrary.Count) > 0)
            {
                // Overwrites the temporary DWF with the current geometry, including thumbnails
                // created during this session.
                m_dwfSymbolLibrary.Write(m_dwfFilename);
            }
            else
            {
                // With no symbols, File.Create truncates the temporary file to zero bytes, so an
                // empty DWF is uploaded instead of the previously downloaded one.
                File.Create(m_dwfFilename).Close();
            }

            // Opened for reading only after the write above has finished and closed the file.
            System.IO.Stream dwfResource = File.OpenRead(m_dwfFilename);

            //
            // upload the modified resources to the destination
            SymbolLibraryInfo dest = ((SymbolLibraryInfo)destination);

            // Uploads the XML and the DWF in one call; both streams are closed after Save returns.
            dest.Save(resourceStream, dwfResource);

            //
            // close the resource stream
            dwfResource.Close();
            resourceStream.Close();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SymbolLibraryEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // reset this toolbar's button size to the default
            toolBar1.ButtonSize = Size.Empty; 

            // create a new loadFontsDialog
            m_loadFontsDialog = new LoadFontsDialog();

            //
            // setup the style preview service instance
            System.Drawing.Graphics gdc = this.CreateGraphics();

            // The preview context is tied to the application's site connection.
            StudioStylePreviewContext c = new StudioStylePreviewContext(MisaLorStudio.GetInstance().SiteConnection);

            // A Graphics object is created only to read the horizontal DPI of this control, so
            // thumbnails are rendered at screen resolution; it is disposed right after use.
            this.m_stylePreview = new StylePreview(c, "", "", (int)gdc.DpiX);
            // Sets the localized font and error text that the preview uses when it renders
            // thumbnails.
            this.m_stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
            this.m_stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
            gdc.Dispose();

            // Set help navigator
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        // necessary for disposing the LoadFontsDialog
        protected override void Dispose(bool disposing)
        {
            // The fonts dialog is not part of the components container, so it is disposed here,
            // on an explicit Dispose only, never from the finalizer thread.
            if(disposing && this.m_loadFontsDialog != null)
            {
                this.m_loadFontsDialog.Dispose();
                this.m_loadFontsDialog = null;
            }

            // The container holds the two image lists created with it, so disposing it releases
            // their images.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
                               
        /// <summary>
        /// Rebuilds the list and the description box from m_symbolLibrary. It assumes Synchronize
        /// has already made sure every symbol has a DWF entry.
        /// </summary>
        private void InitializeListView()
        {
            // BeginUpdate and EndUpdate suppress repainting while items are added one by one.
            listView1.BeginUpdate();
            
            listView1.Items.Clear();
            if(m_symbolLibrary != null)
            {
                // A description with no carriage return has each bare "\n" turned into "\r\n" so
                // the multiline text box shows the line breaks; for example "a\nb" becomes
                // "a\r\nb". Text that already holds "\r", or a null description, is used as is.
                description_textbox.Text = m_symbolLibrary.Description != null && m_symbolLibrary.Description.IndexOf("\r") == -1 ? m_symbolLibrary.Description.Replace("\n", "\r\n") : m_symbolLibrary.Description;

                // add entries to list
                foreach (Symbol symbol in m_symbolLibrary.Values)
                {
                    System.Drawing.Bitmap bmp = null;
                    // read the bitmap from the referenced file
                    DwfSymbol dwfSymbol = m_dwfSymbolLibrary.GetSymbol(symbol.Resource);
                    // Only ArgumentException is caught, which is what the Bitmap constructor
                    // raises when the file is not a valid image; a missing file still propagates.
                    try
                    {
                        if (dwfSymbol.ThumbnailFilename != null && dwfSymbol.ThumbnailFilename.Length > 0)
                        {
                            StreamReader sr = new StreamReader(dwfSymbol.ThumbnailFilename);
                            bmp = new System.Drawing.Bitmap(sr.BaseStream);
                            sr.Close();
                        }
                    }
                    catch (ArgumentException)
                    {
                        bmp = null;
                    }

                    // need to grab the geometry, generate the png
                    // and then map that to thumbnail filename
                    if ((bmp == null)
                    || (bmp.Height != 60) || (bmp.Width != 60))
                    {
                        // A missing, unreadable or non-60x60 thumbnail is rendered again from the
                        // geometry. For example, a stored 32x32 image is replaced.
                        bmp = GenerateBitmapForSymbol(symbol);
                        // Marks the document as changed, so the regenerated thumbnail filenames
                        // get written into the DWF on the next upload.
                        NeedsSave = true;
                    }

                    // The image is added before the item, so Images.Count - 1 is the index of this
                    // symbol's bitmap.
                    imageList2.Images.Add(bmp);
                    listView1.Items.Add(symbol.Name, imageList2.Images.Count-1);
                }
            }

            // Selecting the first item when nothing is selected fires SelectedIndexChanged, which
            // enables the duplicate and delete buttons.
            if(listView1.Items.Count > 0 && listView1.SelectedItems.Count == 0)
            {
                listView1.Items[0].Selected = true;
            }

            listView1.EndUpdate();
        }

        /// <summary>
        /// Utility to turn a dwf into a png
        /// </summary>
        private System.Drawing.Bitmap GenerateBitmapForSymbol(Symbol symbol)
        {
            // A private collection holds the scratch files for this one conversion, apart from the
            // editor's m_tempFiles.
            TempFileCollection tempFileCollection = new TempFileCollection();

            //
            // create a new temporary dwf
            string dwfFilename = tempFileCollection.AddExtension("dwf", false);

            // A one-symbol DWF built from a copy of the symbol, so the preview renders only this
            // symbol and the shared library's entry is not moved into another library.
            DwfSymbolLibrary singularDwfLib = new DwfSymbolLibrary();
            singularDwfLib.AddSymbol(DwfSymbol.FromCopy(m_dwfSymbolLibrary.GetSymbol(symbol.Resource)));
            singularDwfLib.Write(dwfFilename);
            singularDwfLib.Close();

            //
            // convert the temporary dwf to a png
            string pngFilename = tempFileCollection.AddExtension("png", true);
            // The preview renders the single-symbol DWF into a 60x60 PNG, the size
            // InitializeListView checks for.
            this.m_stylePreview.SavePng(dwfFilename, 60, 60, pngFilename, symbol.Name);

            //
            // Map that png to the thumbnail filename for this symbol
            m_dwfSymbolLibrary.GetSymbol(symbol.Resource).ThumbnailFilename = pngFilename;

            //
            // create a new Bitmap object from it
            StreamReader sr = new StreamReader(pngFilename);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(sr.BaseStream);
            sr.Close();

            // The DWF was added with keepFile false and the PNG with keepFile true, so Delete
            // removes only the scratch DWF and leaves the PNG that the thumbnail filename refers
            // to.
            tempFileCollection.Delete();

            return bmp;
        }

        /// <summary>
        /// Adds list entries for symbols added to the library
        /// </summary>
        /// <param name="symbolsToBeAdded">The added symbols.</param>
        private void AddToListView(ArrayList symbolsToBeAdded)
        {
            // Each added symbol gets a freshly rendered thumbnail, which can be slow for large
            // batches, hence the wait cursor.
            listView1.BeginUpdate();
            try
            {
                // The cursor is set on the top-level form so it shows over the whole window while
                // thumbnails render.
                this.TopLevelControl.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (m_symbolLibrary != null)
                {
                    foreach (Symbol symbol in symbolsToBeAdded)
                    {
                        imageList2.Images.Add(GenerateBitmapForSymbol(symbol));

                        // The item's image index is the bitmap just added to imageList2.
                        System.Windows.Forms.ListViewItem li = new System.Windows.Forms.ListViewItem(symbol.Name, imageList2.Images.Count - 1);
                        listView1.Items.Add(li);
                    }
                }
                // Keeps at least one item selected, so the toolbar buttons stay enabled after an
                // add.
                if (listView1.Items.Count > 0 && listView1.SelectedItems.Count == 0)
                {
                    listView1.Items[0].Selected = true;
                }
            }
            finally
            {
                // The finally block resets the cursor to the arrow even if rendering throws,
                // rather than restoring whatever cursor was set before.
                this.TopLevelControl.Cursor = System.Windows.Forms.Cursors.Arrow;
            }

            listView1.EndUpdate();
        }

        /// <summary>
        /// Removes the list entries of symbols removed from the library
        /// </summary>
        /// <param name="symbolsToBeRemoved">The removed symbols.</param>
        private void RemoveFromListView(ArrayList symbolsToBeRemoved)
        {
            // List items are matched to removed symbols by display text, which relies on symbol
            // names being unique.
            listView1.BeginUpdate();

            //
            // Update the ListView
            if (m_symbolLibrary != null)
            {
                // Each symbol in the list is checked against every list item, so removing k
                // symbols from n items takes about k times n comparisons.
                foreach (Symbol symbol in symbolsToBeRemoved)
                {
                    foreach (System.Windows.Forms.ListViewItem item in listView1.Items)
                    {
                        if (item.Text == symbol.Name)
                        {
                            listView1.Items.Remove(item);
                        }
                    }
                }
            }

            // If the selected items were removed, the first remaining item is selected so the
            // buttons keep a target.
            if (listView1.Items.Count > 0 && listView1.SelectedItems.Count == 0)
            {
                listView1.Items[0].Selected = true;
            }

            listView1.EndUpdate();
        }

        /// <summary>
        /// Renames only the first item whose text matches; names are kept unique by RenameSymbol
        /// and the name generators, so at most one should match.
        /// </summary>
        private void RenameListViewItem(string oldName, string newName)
        {
            listView1.BeginUpdate();

            foreach (System.Windows.Forms.ListViewItem item in listView1.Items)
            {
                if (item.Text == oldName)
                {
                    item.Text = newName;
                    break;
                }
            }

            listView1.EndUpdate();
        }

        /// <summary>
        /// All four buttons share this single handler, which tells them apart by reference.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // move focus to toolbar to allow type-ahead
            toolBar1.Focus();

            // Each branch builds its changes and hands them to the library; the list itself is
            // refreshed later through LibraryModified.
            if (e.Button == loadButton)
            {
                LoadSymbols();
            }
            else if (e.Button == fontsButton)
            {
                LoadFonts();
            }
            else if (e.Button == duplicateButton)
            {
                DuplicateSelectedItems();
            }
            else if (e.Button == deleteButton)
            {
                RemoveSelectedItems();
            }

            // move focus back to the symbol list
            listView1.Focus();
        }

        private void LoadSymbols()
        {
            // The dialog allows multiple selection, so FileNames may hold several files, all
            // loaded as one batch.
            if(openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                LoadSymbols(openFileDialog1.FileNames);
            }
        }

        private void LoadFonts()
        {
            // Nothing happens unless the font dialog is confirmed with OK.
            if (m_loadFontsDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // These pending lists are passed to the name generators, so glyphs in the same
                // batch do not get the same name.
                ArrayList symbolArray = new ArrayList();
                ArrayList dwfSymbolArray = new ArrayList();

                System.Windows.Forms.ListBox.SelectedObjectCollection glyphs = m_loadFontsDialog.GetSelectedGlyphs();
                for(int i = 0; i<glyphs.Count; i++)
                {
                    // Each selected glyph in the list box is a character code stored as a ushort.
                    ushort ushortGlyph = (ushort)glyphs[i];

                    // The font, colour and background settings come from the dialog's glyph list
                    // box, so every glyph in one batch shares them.
                    DwfSymbol dwfSymbol = GetDwfSymbolFromFont(this.m_loadFontsDialog.GlyphListBox.GlyphFont, this.m_loadFontsDialog.GlyphListBox.GlyphFontColor, this.m_loadFontsDialog.GlyphListBox.GlyphBackgroundMode, this.m_loadFontsDialog.GlyphListBox.GlyphBackgroundColor, ushortGlyph, symbolArray);

                    // The display name is derived from the glyph's base name before that name is
                    // replaced below, so display and resource names are made unique separately.
                    string proposedName = GetUniqueSymbolName(dwfSymbol.Name, symbolArray);
                    // Resource names are checked against both the DWF library and this batch; for
                    // example a second "Arial Regular 65" gets the localized numeric suffix with
                    // 2.
                    dwfSymbol.Name = GetUniqueDwfResourceName(dwfSymbol.Name, dwfSymbolArray);
                    Symbol symbol = new Symbol(proposedName, dwfSymbol.Name, m_symbolLibrary);

                    dwfSymbolArray.Add(dwfSymbol);
                    symbolArray.Add(symbol);
                }

                // The whole batch goes through one Add call tagged PROP_LOADFONTS, which
                // LibraryModified routes to AddToListView.
                m_symbolLibrary.Add(symbolArray, dwfSymbolArray, this, m_dwfSymbolLibrary, PROP_LOADFONTS, LocalizedStrings.GetString("SymbolLibraryEditor.LoadFontsChange"));
            }
        }

        /// <summary>
        /// Copies each selected symbol and its DWF geometry under new unique names and adds all
        /// copies in one call.
        /// </summary>
        private void DuplicateSelectedItems()
        {
            //
            // Bootstrap symbols And dwfSymbols
            ArrayList newSymbols = new ArrayList();
            ArrayList newDwfSymbols = new ArrayList();

            foreach (System.Windows.Forms.ListViewItem item in listView1.SelectedItems)
            {
                string name = item.Text;
                Symbol symbol = m_symbolLibrary.Get(name);
                // Items whose symbol or DWF entry cannot be found are skipped, so they produce no
                // copy.
                if (symbol == null)
                    continue;

                DwfSymbol dwfSymbol = m_dwfSymbolLibrary.GetSymbol(symbol.Resource);
                if (dwfSymbol == null)
                    continue;

                // The DWF entry is copied so the duplicate can be renamed and edited without
                // changing the original.
                DwfSymbol duplicateDwfSymbol = DwfSymbol.FromCopy(dwfSymbol);
                // Both names start from the original's display name; for "arrow", the first free
                // suffix starting at 2 is appended.
                duplicateDwfSymbol.Name = GetUniqueDwfResourceName(name, newDwfSymbols);

                string duplicateName = GetUniqueSymbolName(name, newSymbols);
                Symbol duplicateSymbol = new Symbol(duplicateName, duplicateDwfSymbol.Name, m_symbolLibrary);

                newSymbols.Add(duplicateSymbol);
                newDwfSymbols.Add(duplicateDwfSymbol);
            }

            // An empty selection still reaches Add with empty lists.
            m_symbolLibrary.Add(newSymbols, newDwfSymbols, this, m_dwfSymbolLibrary, PROP_DUPLICATE, LocalizedStrings.GetString("SymbolLibraryEditor.DuplicateChange"));
        }

        /// <summary>
        /// Gathers the selected symbols with their DWF entries and removes both in one call tagged
        /// PROP_DELETE.
        /// </summary>
        private void RemoveSelectedItems()
        {
            // The two lists are filled in parallel, so each removed symbol has its DWF entry at
            // the same position when both lookups succeed.
            ArrayList removeSymbols = new ArrayList();
            ArrayList removeDwfSymbols = new ArrayList();

            foreach (System.Windows.Forms.ListViewItem item in listView1.SelectedItems)
            {
                string name = item.Text;
                Symbol removeSymbol = m_symbolLibrary.Get(name);
                DwfSymbol removeDwfSymbol = m_dwfSymbolLibrary.GetSymbol(removeSymbol.Resource);
                if (removeSymbol != null)
                {
                    removeSymbols.Add(removeSymbol);
                }

                if (removeDwfSymbol != null)
                {
                    removeDwfSymbols.Add(removeDwfSymbol);
                }

            }
            // The list is updated afterwards through LibraryModified rather than here.
            m_symbolLibrary.Remove(removeSymbols, removeDwfSymbols, this, m_dwfSymbolLibrary, PROP_DELETE, LocalizedStrings.GetString("SymbolLibraryEditor.DeleteChange"));
        }

        /// <summary>
        /// Duplicate and delete are enabled whenever at least one item is selected, whether one or
        /// many.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1)
            {
                deleteButton.Enabled = true;
                duplicateButton.Enabled = true;
            }
            else if (listView1.SelectedItems.Count == 0)
            {
                deleteButton.Enabled = false;
                duplicateButton.Enabled = false;
            }
            else
            {
                deleteButton.Enabled = true;
                duplicateButton.Enabled = true;
            }
        }

        /// <summary>
        /// When the rename is refused or the label is unchanged, cancelling the edit puts the old
        /// text back in the list.
        /// </summary>
        private void listView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // if the label can't be renamed, then cancel the edit
            if (!RenameSymbol(listView1.Items[e.Item].Text, e.Label))
            {
                e.CancelEdit = true;
            }
            // Cleared in every case, paired with listView1_BeforeLabelEdit.
            editingName = false;
        }

        /// <summary>
        /// Returns true only when a distinct, non-null new name is applied. A null label, which
        /// WinForms passes when the edit ends without a new label, or an unchanged name returns
        /// false.
        /// </summary>
        private bool RenameSymbol(string origName, string newName)
        {
            bool ok = false;
            if ((origName != null) && (newName != null) && (origName != newName))
            {
                // check for new name collisions
                if (m_symbolLibrary.Get(newName) != null)
                {
                    // Literal backslash-n sequences in the localized text are turned into real
                    // line breaks before display.
                    string message = string.Format(LocalizedStrings.GetString("SymbolLibraryEditor.RenameError"), newName).Replace("\\n", "\n");

                    Autodesk.MisaLor.Studio.UI.FormsUtilities.AssertDialogOwner(this);
                    System.Windows.Forms.MessageBox.Show(this, message, LocalizedStrings.GetString("ErrorDisplay.Caption.Message"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                else
                {
                    // Renames the symbol and its DWF data together as one named change; the list
                    // item text is also updated through LibraryModified.
                    m_symbolLibrary.Rename(origName, newName, this, m_dwfSymbolLibrary, PROP_RENAME, LocalizedStrings.GetString("SymbolLibraryEditor.RenameChange"));
                    ok = true;
                }
            }
            return ok;
        }

        /// <summary>
        /// Accepts a file drop as a copy if at least one dropped path is a supported image or a
        /// metafile; otherwise the drop is refused.
        /// </summary>
        private void listView1_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            bool hasValidData = false;

            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop, false))
            {
                string[] filepaths = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);

                foreach (string filepath in filepaths)
                {
                    if (DwfSymbol.IsSupportedImageFile(filepath))
                    {
                        hasValidData = true;
                        break;
                    }
                    else if (IsMetafile(filepath))
                    {
                        hasValidData = true;
                        break;
                    }
                }
            }

            e.Effect = hasValidData ? System.Windows.Forms.DragDropEffects.Copy : System.Windows.Forms.DragDropEffects.None;
        }

        /// <summary>
        /// Compares the extension case-insensitively under the invariant culture, so "LOGO.EMF"
        /// counts as a metafile; a path with no extension gives an empty string and false.
        /// </summary>
        private bool IsMetafile(string filepath)
        {
            string ext = System.IO.Path.GetExtension(filepath);

            bool isMetafile = false;

            switch(ext.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case ".emf":
                case ".wmf":
                    isMetafile = true;
                    break;
            }
            return isMetafile;
        }

        /// <summary>
        /// Loads every file as a new symbol and adds them all in one call. An exception from any
        /// file skips the Add, so none of that batch is added.
        /// </summary>
        private void LoadSymbols(string[] filepaths)
        {
            if (filepaths.Length > 0)
            {
                System.Windows.Forms.Cursor OldCursor = this.Cursor;
                // reset the cancel load flag
                this.m_cancelLoad = false;

                // Tracks the file being processed so the error message can name the one that
                // failed.
                string badFileName = "";
                ArrayList dwfSymbols = new ArrayList();
                ArrayList symbols = new ArrayList();
                // Progress is shown on the application-wide status bar and progress bar.
                System.Windows.Forms.StatusBar statusBar = MisaLorStudio.GetInstance().StatusBar;
                System.Windows.Forms.ProgressBar progressBar = MisaLorStudio.GetInstance().ProgressBar;

                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    int count = 0;
                    progressBar.Value = 0;
                    foreach(string filepath in filepaths)
                    {
                        // Set before any work on the file, so a failure is reported against this
                        // path.
                        badFileName = filepath;

                        // do the actual loading
                        if (this.m_cancelLoad)
                        {
                            // A cancel stops before the next file, and the symbols built so far
                            // are still added below.
                            break;
                        }

                        // Update the progress
                        statusBar.Text = string.Format(LocalizedStrings.GetString("SymbolLibraryEditor.LoadSymbolsProgressMessage"), (count + 1), filepaths.Length, filepath);
                        // The status bar is refreshed right away so the message is painted while
                        // the loop is still running.
                        statusBar.Refresh();
                        
                        // Each symbol is named after its file; the lookups below then make the
                        // display and resource names unique against the library and this batch.
                        DwfSymbol dwfSymbol = GetDwfSymbolFromFilepath(filepath, dwfSymbols);
                        string proposedName = GetUniqueSymbolName(dwfSymbol.Name, symbols);
                        dwfSymbol.Name = GetUniqueDwfResourceName(dwfSymbol.Name, dwfSymbols);
                        Symbol symbol = new Symbol(proposedName, dwfSymbol.Name, m_symbolLibrary);

                        dwfSymbols.Add(dwfSymbol);
                        symbols.Add(symbol);
                    
                        // Progress is integer percent; with 3 files it goes 33, 66 and 100.
                        progressBar.Value = ++count * 100 / filepaths.Length;
                        progressBar.Refresh();
                    }
                    
                    // The wait cursor is restored before Add, which triggers AddToListView and its
                    // own wait cursor on the top-level form.
                    this.Cursor = OldCursor;

                    m_symbolLibrary.Add(symbols, dwfSymbols, this, m_dwfSymbolLibrary, PROP_LOADNEWIMAGES, LocalizedStrings.GetString("SymbolLibraryEditor.LoadNewImagesChange"));
                }
                catch(Exception)
                {
                    this.Cursor = OldCursor;

                    // Any failure shows a single message naming the file recorded in badFileName.
                    string message = string.Format(LocalizedStrings.GetString("SymbolLibraryEditor.UnableToLoad"), badFileName).Replace("\\n", "\n");
                    
                    Autodesk.MisaLor.Studio.UI.FormsUtilities.AssertDialogOwner(this);
                    System.Windows.Forms.MessageBox.Show(this, message, LocalizedStrings.GetString("SymbolLibraryEditor.UnableToLoadCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Clears the selection and then selects the first item matching each given name.
        /// </summary>
        private void SelectSymbols(ArrayList symbolNames)
        {
            listView1.SelectedItems.Clear();

            foreach (string symbolName in symbolNames)
            {
                foreach(System.Windows.Forms.ListViewItem item in this.listView1.Items)
                {
                    if (item.Text == symbolName)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Requests that a running symbol load be cancelled
        /// </summary>
        public void CancelLoad()
        {
            // Only sets the flag; the load stops when LoadSymbols next checks it, before the next
            // file.
            this.m_cancelLoad = true;
        }

        /// <summary>
        /// Builds a DWF symbol from one glyph and names it font name, style and character code, for
        /// example "Arial Bold 65".
        /// </summary>
        private DwfSymbol GetDwfSymbolFromFont(System.Drawing.Font glyphFont, System.Drawing.Color glyphFontColor, int glyphFontBgMode, System.Drawing.Color glyphFontBgColor, ushort glyphUshort, ArrayList dwfSymbols)
        {
            DwfSymbol dwfSymbol = DwfSymbol.FromFont(glyphFont, glyphFontColor, glyphFontBgMode, glyphFontBgColor, (int)glyphUshort);
            if (dwfSymbol != null)
            {
                // The unique-name helpers later build on this base name.
                dwfSymbol.Name = glyphFont.Name + " " + glyphFont.Style.ToString() + " " + glyphUshort.ToString();

            }
            return dwfSymbol;
        }

        /// <summary>
        /// Picks the converter by file type; a file that is neither a supported image nor a
        /// metafile gives null.
        /// </summary>
        private DwfSymbol GetDwfSymbolFromFilepath(string filepath, ArrayList dwfSymbols)
        {
            DwfSymbol dwfSymbol = null;

            if (DwfSymbol.IsSupportedImageFile(filepath))
            {
                dwfSymbol = DwfSymbol.FromImage(filepath);
            }
            else if (IsMetafile(filepath))
            {
                dwfSymbol = DwfSymbol.FromMetafile(filepath);
            }

            if (dwfSymbol != null)
            {
                // The base name is the file name without extension, so "arrow.png" becomes
                // "arrow".
                string proposedName = System.IO.Path.GetFileNameWithoutExtension(filepath);
                dwfSymbol.Name = proposedName;
            }

            return dwfSymbol;
        }

        /// <summary>
        /// Utility function used by handlers of loading new resources
        /// Gets a unique dwfResourceName based on proposedName given an ArrayList
        /// of resourceNames for DWF resource files
        /// </summary>
        /// <param name="proposedName">The name to start from.</param>
        /// <param name="dwfSymbols">DWF symbols about to be added.</param>
        /// <returns>A resource name not yet in use.</returns>
        private string GetUniqueDwfResourceName(string proposedName, ArrayList dwfSymbols)
        {
            // Tries the proposed name first, then appends the localized suffix formatted with 2, 3
            // and so on until a name is free.
            string uniqueName = proposedName;
            int index = 2;
            // A name counts as taken if the DWF library already has it or a pending symbol in this
            // batch uses it.
            while ((m_dwfSymbolLibrary.GetSymbol(uniqueName) != null) || DwfSymbolArrayContainsName(dwfSymbols, uniqueName))
            {
                uniqueName = proposedName + string.Format(LocalizedStrings.GetString("SymbolLibraryEditor.UniqueNameSuffix.NOXLATE"), index++);
            }
            return uniqueName;
        }

        // given an ArrayList of DwfSymbols return true if uniqueName is already contained
        private bool DwfSymbolArrayContainsName(ArrayList dwfSymbols, string resourceName)
        {
            // Compares with ordinal, case-sensitive string equality.
            bool nameFound = false;
            foreach (DwfSymbol dwfSymbol in dwfSymbols)
            {
                if (dwfSymbol.Name == resourceName)
                {
                    nameFound = true;
                    break;
                }
            }
            return nameFound;
        }

        private string GetUniqueSymbolName(string proposedName, ArrayList symbols)
        {
            // Works like GetUniqueDwfResourceName, but checks display names against the library's
            // keys and the pending Symbol list.
            string uniqueName = proposedName;
            int index = 2;
            // For example, with "arrow" already in the library, the candidates are "arrow" and
            // then "arrow" plus the suffix for 2, until one is free in both places.
            while (m_symbolLibrary.ContainsKey(uniqueName) || SymbolArrayContainsName(symbols, uniqueName))
            {
                uniqueName = proposedName + string.Format(LocalizedStrings.GetString("SymbolLibraryEditor.UniqueNameSuffix.NOXLATE"), index++);
            }
            return uniqueName;
        }

        // given an ArrayList of Symbols return true if uniqueName is already contained
        private bool SymbolArrayContainsName(ArrayList symbols, string uniqueName)
        {
            // Uses the same case-sensitive match as DwfSymbolArrayContainsName.
            bool nameFound = false;
            foreach (Symbol symbol in symbols)
            {
                if (symbol.Name == uniqueName)
                {
                    nameFound = true;
                    break;
                }
            }
            return nameFound;
        }

        #region accessors
        /// <summary>
        /// Gets the <see cref="ResourceType"/> for this instance.
        /// </summary>
        /// <value>The resource type handled by this control instance.</value>
        public override ResourceType ResourceType
        {
            // accessor implementation
            get { return ResourceType.SymbolLibrary; }
        }

        /// <summary>
        /// Gets a value indicating whether this editor is capable of saving the 
        /// edited resource as an XML file.
        /// </summary>
        /// <value>
        /// <b>true</b> if the editor can save the resource as an XML file.
        /// <b>false</b> if the editor can not save the file as XML.
        /// </value>
        public override bool CanSaveAsXmlFile
        {
            get
            {
                // This editor does not offer saving the resource as an XML file.
                return false;
            }
        }

        /// <summary>
        /// Called by MisaLorStudio when the user selects the rename command
        /// In this case, we instruct the currently selected view to begin inline editing on
        /// it's label
        /// </summary>
        public override void EndEditing()
        {
            // Cannot edit multiple selections
            if (this.listView1.SelectedItems.Count == 1)
            {
                // In-place editing only starts with exactly one selected item; the list gets focus
                // so the edit box takes keystrokes.
                this.listView1.SelectedItems[0].BeginEdit();
                this.listView1.Focus();
            }
        }

        /// <summary>
        /// Returns a value indicating editing state
        /// </summary>
        /// <returns>True if document is in-place editing a label</returns>
        public override bool IsEditing()
        {
            // The flag set by BeforeLabelEdit and cleared by AfterLabelEdit.
            return this.editingName;
        }

        private void listView1_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // Set as soon as an in-place edit starts, so IsEditing reports it to the caller.
            this.editingName = true;
        }
        #endregion

        #region Event handlers

        private void listView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only file drops are handled, and they go through the same batch loader as the Load
            // button.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop, false))
            {
                LoadSymbols((string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop));
            }
        }
        #endregion

        /// <summary>
        /// Event handler for the parent.resize event
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void SymbolLibraryEditor_Resize(object sender, System.EventArgs e)
        {
            // The description panel may grow to the text box's offset plus the application's
            // maximum field width; for example, a 72-pixel offset and a maximum field width of 400
            // give 472.
            int maxWidth = this.description_textbox.Left - this.panel2.Left + MisaLorStudio.MaxTextFieldWidth;
            // When either the panel or the list is wider than that limit the panel is capped;
            // otherwise it matches the list's width.
            if (this.panel2.Width > maxWidth || this.listView1.Width > maxWidth)
            {
                this.panel2.Width = maxWidth;
            }
            else
            {
                this.panel2.Width = this.listView1.Width;
            }
        }

        private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the Delete key is consumed; any other key is marked unhandled so the list
            // view's default handling still applies.
            switch (e.KeyCode)
            {
                // Remove the selected symbols on Delete key
                case System.Windows.Forms.Keys.Delete:
                    this.RemoveSelectedItems();
                    e.Handled = true;
                    break;                        
                default:
                    e.Handled = false;
                    break;
            }
        }        
    }
}
