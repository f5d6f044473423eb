/*
 * Shows a drawing source in a read-only editor. Open loads the resource, puts its coordinate
 * system description in a read-only text box and lists the source as a single row typed "dwf". The
 * toolbar's download button saves the selected row's file to disk through a save dialog. Nothing
 * on the form edits the source: uploading only copies the resource to a different destination, and
 * WriteXmlToFile writes the loaded XML out. drawingSource stays null until Open runs, so Open must
 * come before WriteXmlToFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using System.Xml.Serialization;
using System.IO;
using Autodesk.Gis.CoordinateSystems;

namespace Autodesk.MisaLor.Studio.UI.DrawingSourceEditor
{
    public class ReadOnlyDwfEditor : ResourceControl
    {
        /// <summary>
        /// Assigned by Open, then read by PopulateControls and WriteXmlToFile.
        /// </summary>
        DrawingSource drawingSource;
        private ToolBar toolBar1;
        private ListView listView1;
        private TextBox textBoxCoordSys;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderType;
        private ToolBarButton toolBarButtonDownload;
        private SaveFileDialog saveFileDialog1;
        private ImageList imageList1;
        private IContainer components;
        private StudioCaptionBar captionBarMain;
        private Label labelCoordSys;
        private System.Windows.Forms.HelpProvider helpProvider;
        private Label labelDataFiles;

        public override ResourceType ResourceType
        {
            get { return ResourceType.DrawingSource; }
        }

        public ReadOnlyDwfEditor()
            : base()
        {
            InitializeComponent();
            
            // Set after InitializeComponent, because toolBar1 exists only once the designer code
            // has run.
            this.toolBar1.ButtonSize = Size.Empty;
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Public methods
        /// <summary>
        /// Serializes a new, empty DrawingSource to XML in memory and saves that stream as the
        /// resource's content. The stream is rewound to position 0 so Save reads it from the start.
        /// </summary>
        public static void Initialize(DrawingSourceInfo drawingSourceInfo)
        {
            DrawingSource drawingSource = new DrawingSource();
            XmlSerializer serializer =
                new XmlSerializer(typeof(DrawingSource));
            MemoryStream ms = new MemoryStream();
            TextWriter writer = new StreamWriter(ms);
            serializer.Serialize(writer, drawingSource);
            ms.Position = 0;
            drawingSourceInfo.Save(ms, null, null);
            ms.Close();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadOnlyDwfEditor));
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDownload = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.textBoxCoordSys = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.captionBarMain = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.labelCoordSys = new System.Windows.Forms.Label();
            this.labelDataFiles = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDownload});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButtonDownload
            // 
            resources.ApplyResources(this.toolBarButtonDownload, "toolBarButtonDownload");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "save.gif");
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderType});
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // textBoxCoordSys
            // 
            resources.ApplyResources(this.textBoxCoordSys, "textBoxCoordSys");
            this.textBoxCoordSys.Name = "textBoxCoordSys";
            this.textBoxCoordSys.ReadOnly = true;
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // captionBarMain
            // 
            resources.ApplyResources(this.captionBarMain, "captionBarMain");
            this.captionBarMain.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBarMain.HelpButtonVisible = true;
            this.captionBarMain.HelpKeyword = "HelpID_DrawingSourceEditor_DWFEditor.htm";
            this.captionBarMain.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBarMain.Name = "captionBarMain";
            // 
            // labelCoordSys
            // 
            resources.ApplyResources(this.labelCoordSys, "labelCoordSys");
            this.labelCoordSys.Name = "labelCoordSys";
            // 
            // labelDataFiles
            // 
            resources.ApplyResources(this.labelDataFiles, "labelDataFiles");
            this.labelDataFiles.Name = "labelDataFiles";
            // 
            // ReadOnlyDwfEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelDataFiles);
            this.Controls.Add(this.labelCoordSys);
            this.Controls.Add(this.captionBarMain);
            this.Controls.Add(this.textBoxCoordSys);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.toolBar1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ReadOnlyDwfEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Resize += new System.EventHandler(this.ReadOnlyDwfEditor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region implementation
        public override void Open()
        {
            // Loads the source before PopulateControls, which reads drawingSource.
            drawingSource = DrawingSource.Open((DrawingSourceInfo)ResourceInfo);
            this.Dock = DockStyle.Fill;
            PopulateControls();
        }

        public override void WriteXmlToFile(string filePath)
        {
            // Copies the source's XML stream as text into the file, creating the file or replacing
            // an existing one.
            StreamReader reader = new StreamReader(drawingSource.WriteXml());
            StreamWriter writer = new StreamWriter(filePath);
            writer.Write(reader.ReadToEnd());
            reader.Close();
            writer.Close();
        }

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            // Nothing can change here, so saving to the same resource does nothing. Saving under
            // another name copies the resource there, passing true to CopyTo.
            if (this.ResourceInfo.FullName != destination.FullName)
            {
                //Copy the drawing source resource to the destination
                this.ResourceInfo.CopyTo(destination.FullName, true);
            }
        }

        private string GetCoordinateSpaceDescription(string wkt)
        {
            string coordSysDesc = string.Empty;

            // Null or empty WKT gives an empty description without building a coordinate system.
            if (!string.IsNullOrEmpty(wkt))
            {
                MapCoordinateSystem originalCs = new MapCoordinateSystem(wkt);
                if (originalCs != null)
                    coordSysDesc = originalCs.Description;
            }

            return coordSysDesc;
        }

        private void PopulateControls()
        {
            this.textBoxCoordSys.Text = GetCoordinateSpaceDescription(this.drawingSource.CoordinateSpace);

            //Data files
            this.listView1.Items.Clear();

            // The list always holds exactly this one row. Its first column, the source name, is
            // also the name passed to GetDwfFile on download.
            ListViewItem item = new ListViewItem(new string[] { drawingSource.SourceName, "dwf" });
            this.listView1.Items.Add(item);
        }
        #endregion

        #region Event Handling
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            this.listView1.Focus();
            if (e.Button == this.toolBarButtonDownload)
                DownloadSelectedDataFiles();
        }

        private void DownloadSelectedDataFiles()
        {
            try
            {
                // Reads the first selected item. The list allows only one selection, and the
                // download button is enabled only while a selection exists. Any exception, from an
                // empty selection or a failed download, is caught and ignored without a message.
                DrawingSourceInfo drawingSourceInfo = this.ResourceInfo as DrawingSourceInfo;
                //Replace the filename with the selected data file
                saveFileDialog1.FileName = this.listView1.SelectedItems[0].Text;

                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The finally block restores the default cursor even when GetDwfFile throws.
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        drawingSourceInfo.GetDwfFile(this.listView1.SelectedItems[0].Text, saveFileDialog1.FileName);
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This keeps the download button disabled while nothing is selected, so
            // DownloadSelectedDataFiles normally runs with one item selected.
            this.toolBarButtonDownload.Enabled = this.listView1.SelectedItems.Count > 0;
        }
        #endregion

        private void ReadOnlyDwfEditor_Resize(object sender, EventArgs e)
        {
            // Width kept clear on the right: 21 pixels, plus 17 more while a vertical scroll bar
            // is showing.
            int vScrollWidth = this.VScroll ? 17 + 21 : 21;
            // When AutoScrollMinSize is wider than the control, it is used instead, so the fields
            // never shrink below the scrollable width.
            int maxWidth = Math.Max(this.Width, this.AutoScrollMinSize.Width);

            // For example, a width of 500, a text box at X 120, a right margin of 10 and no scroll
            // bar give 500 - 120 - (10 + 21) = 349, before the cap below.
            int textboxWidth = maxWidth - this.textBoxCoordSys.Location.X - (MisaLorStudio.TextFieldRightMargin + vScrollWidth);

            if (textboxWidth > MisaLorStudio.MaxTextFieldWidth)
                textboxWidth = MisaLorStudio.MaxTextFieldWidth;

            // The text box, toolbar and list share one width so their right edges line up.
            this.textBoxCoordSys.Width = textboxWidth;
            this.toolBar1.Width = textboxWidth;
            this.listView1.Width = textboxWidth;
        }
    }
}
