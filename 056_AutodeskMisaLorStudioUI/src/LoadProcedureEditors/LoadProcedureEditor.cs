/*
 * Hosts the editor for one load procedure resource. The editor is picked by the procedure's type
 * when opened, or by the extension of the first dropped file. Each case pairs a CustomEditorBase
 * control, placed in panelCustomEditorSpot, with a LoadProcedureProxy model held in Model. The
 * Model setter routes the proxy's change events to the current editor. Saving, XML export, package
 * building and the Load Data button all hand work to the proxy, passing it the editor's serializer
 * where one is needed. Load Data raises Publish when it succeeds. The UI is refreshed once, on the
 * first application idle after construction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio;

using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    /// <summary>
    /// Summary description for LoadProcedureEditor.
    /// </summary>
    public class LoadProcedureEditor : ResourceControl, IPackagingStrategy
    {
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Panel panelCustomEditorSpot;
        private System.Windows.Forms.Panel panelLoadData;
        private System.Windows.Forms.Button buttonLoadData;
        private System.Windows.Forms.GroupBox groupBoxLoadSeparator;
        private System.Windows.Forms.Label labelIntro;

        /// <summary>
        /// The editor and modelProxy are always assigned together in InstantiateForType; RefreshUI
        /// reads both once customEditor is set.
        /// </summary>
        private CustomEditorBase customEditor;
        private bool initialized = false;
        private LoadProcedureProxy modelProxy;

        public LoadProcedureEditor()
        {
            InitializeComponent();
            // Defers the first RefreshUI to the first idle moment after construction; Dispose
            // unsubscribes so the handler stops firing.
            Application.Idle += new EventHandler(Application_Idle);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                Application.Idle -= new EventHandler(Application_Idle);
            }

            base.Dispose(disposing);
        }

		// Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoadProcedureEditor));
            panelCustomEditorSpot = new System.Windows.Forms.Panel();
            panelLoadData = new System.Windows.Forms.Panel();
            groupBoxLoadSeparator = new System.Windows.Forms.GroupBox();
            buttonLoadData = new System.Windows.Forms.Button();
            labelIntro = new System.Windows.Forms.Label();
            panelLoadData.SuspendLayout();
            SuspendLayout();
            // 
            // panelCustomEditorSpot
            // 
            resources.ApplyResources(panelCustomEditorSpot, "panelCustomEditorSpot");
            panelCustomEditorSpot.Name = "panelCustomEditorSpot";
            // 
            // panelLoadData
            // 
            panelLoadData.Controls.Add(groupBoxLoadSeparator);
            panelLoadData.Controls.Add(buttonLoadData);
            resources.ApplyResources(panelLoadData, "panelLoadData");
            panelLoadData.Name = "panelLoadData";
            // 
            // groupBoxLoadSeparator
            // 
            resources.ApplyResources(groupBoxLoadSeparator, "groupBoxLoadSeparator");
            groupBoxLoadSeparator.Name = "groupBoxLoadSeparator";
            groupBoxLoadSeparator.TabStop = false;
            // 
            // buttonLoadData
            // 
            resources.ApplyResources(buttonLoadData, "buttonLoadData");
            buttonLoadData.Name = "buttonLoadData";
            buttonLoadData.Click += new System.EventHandler(buttonLoadData_Click);
            // 
            // labelIntro
            // 
            labelIntro.BackColor = System.Drawing.SystemColors.Menu;
            resources.ApplyResources(labelIntro, "labelIntro");
            labelIntro.Name = "labelIntro";
            // 
            // LoadProcedureEditor
            // 
            Controls.Add(labelIntro);
            Controls.Add(panelCustomEditorSpot);
            Controls.Add(panelLoadData);
            Name = "LoadProcedureEditor";
            resources.ApplyResources(this, "$this");
            panelLoadData.ResumeLayout(false);
            panelLoadData.PerformLayout();
            ResumeLayout(false);

        }
		
        private void Application_Idle(object sender, EventArgs e)
        {
            // The flag makes the refresh run once, even though the handler stays subscribed and
            // fires on every idle.
            if(!initialized)
            {
                RefreshUI();
                initialized = true;
            }
        }

        public override ResourceType ResourceType
        {
            get { return ResourceType.LoadProcedure; }
        }

        public override void EndEditing()
        {
            this.customEditor.EndEditing();
        }

        public bool IsRaster
        {
            get
            {
                // True only when the hosted editor is a Raster editor or a type derived from it.
                return this.customEditor is Raster;
            }
        }

        public override void Open()
        {
            base.Open ();

            LoadProcedure load = null;
            try
            {
                // If reading the procedure throws, the error is swallowed and no editor is
                // created. Only DWG-icon resources get a warning box, with the literal "\n"
                // sequences in the text turned into real line breaks.
                load = LoadProcedureSerializer.Open((LoadProcedureInfo)this.ResourceInfo);
            }
            catch (Exception)
            {
                if (ResourceInfo.Icon == IconType.LoadProcedureDwg)
                {
                    MessageBox.Show(LocalizedStrings.GetString("LoadProcedureEditors.InvalidDWGLoadProcedure").Replace("\\n", "\n"), 
                                    LocalizedStrings.GetString("LoadProcedureEditors.InvalidDWGLoadProcedureCaption"), 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                }
                return;
            }

            if (load != null)
            {
                Type loadType = load.GetType();
                // The exact runtime type picks the editor. All raster procedures map to ".TIF",
                // which selects the shared Raster editor. The DWG type comes from the serializer
                // rather than a typeof in this file. Any other type throws
                // ArgumentOutOfRangeException.
                if (loadType == typeof(SdfLoadProcedure))
                    InstantiateForType(".SDF", load);
                else if (loadType == typeof(ShpLoadProcedure))
                    InstantiateForType(".SHP", load);
                else if (loadType == typeof(Autodesk.MisaLor.Studio.Load.SQLiteLoadProcedure))
                    InstantiateForType(".SQLITE", load);
                else if (loadType == typeof(DwfLoadProcedure))
                    InstantiateForType(".DWF", load);
                else if (loadType == typeof(RasterLoadProcedure))
                {
                    InstantiateForType(".TIF", load);
                }
                else if (loadType == LoadProcedureSerializer.DwgLoadProcedureType())
                {
                    InstantiateForType(".DWG", load);
                }
                else
                    throw new ArgumentOutOfRangeException();

                // The chosen editor fills the placeholder panel.
                customEditor.Dock = DockStyle.Fill;
                panelCustomEditorSpot.Controls.Add(customEditor);
            }
        }

        private void RefreshUI()
        {
            if (this.customEditor != null)
            {
                this.customEditor.GetSourceFilesControl().EnableButtons();
                // The coordinate system is stored on the proxy as WKT and is shown in the text box
                // through the editor's own description conversion.
                this.customEditor.UpdateTextBoxCoordinateSystem(this.customEditor.CsWktToDescription(this.modelProxy.CoordinateSystem));
                this.customEditor.GetLocationControl().RefreshLocations();
                this.customEditor.RefreshCustomProperties();
            }
        }

        private FileType GetFileType(string type)
        {
            // Maps an upper-case extension including its dot to a FileType. ".DWG" and ".DXF" both
            // give Dwg. An extension not listed returns the initial Sdf.
            FileType fType = FileType.Sdf;
            switch (type)
            {
                case ".SDF":
                    fType = FileType.Sdf;
                    break;
                case ".SHP":
                    fType = FileType.Shp;
                    break;
                case ".SQLITE":
                    fType = FileType.SQLite;
                    break;
                case ".DWF":
                    fType = FileType.Dwf;
                    break;
                case ".DWG":
                case ".DXF":
                    fType = FileType.Dwg;
                    break;
                case ".ECW":
                    fType = FileType.Ecw;
                    break;
                case ".SID":
                    fType = FileType.Sid;
                    break;
                case ".BMP":
                    fType = FileType.Bmp;
                    break;
                case ".JPG":
                    fType = FileType.Jpg;
                    break;
                case ".PNG":
                    fType = FileType.Png;
                    break;
                case ".TGA":
                    fType = FileType.Tga;
                    break;
                case ".TIF":
                    fType = FileType.Tif;
                    break;
                case ".CAL":
                    fType = FileType.Cal;
                    break;
            }

            return fType;
        }

        /// <summary>
        /// Creates the editor and its matching proxy for an upper-case extension and sets Model,
        /// which hooks the proxy's events. Each cast requires loadProcedure to be the matching
        /// concrete type.
        /// </summary>
        private CustomEditorBase InstantiateForType(string type, LoadProcedure loadProcedure)
        {
            switch (type)
            {
                case ".SDF":
                    this.customEditor = new Sdf();
                    Model = new SdfLoadProcedureProxy((SdfLoadProcedure)loadProcedure);
                    break;
                case ".SHP":
                    this.customEditor = new Shp();
                    Model = new ShpLoadProcedureProxy((ShpLoadProcedure)loadProcedure);
                    break;
                case ".SQLITE":
                    this.customEditor = new SQLite();
                    Model = new SQLiteLoadProcedureProxy((SQLiteLoadProcedure)loadProcedure);
                    break;
                case ".DWF":
                    this.customEditor = new Dwf();
                    Model = new DwfLoadProcedureProxy((DwfLoadProcedure)loadProcedure);
                    break;
                case ".DWG":
                case ".DXF":
                    // The DWG editor and proxy are loaded by reflection from an assembly file
                    // beside the executable. Activator passes loadProcedure to the proxy's
                    // constructor, and "as" yields null if the created object is not of the
                    // expected base type.
                    string dllsPath = Path.GetDirectoryName(Application.ExecutablePath);
                    Assembly dwgDLL = Assembly.LoadFrom(Path.Combine(dllsPath, "Autodesk.MisaLor.Studio.Dwg.UI.dll"));
                    
                    Type editorType = dwgDLL.GetType("Autodesk.MisaLor.Studio.Dwg.UI.LoadProcedureEditors.Dwg");
                    this.customEditor = Activator.CreateInstance(editorType) as CustomEditorBase;

                    Type modelType = dwgDLL.GetType("Autodesk.MisaLor.Studio.Dwg.UI.LoadProcedureEditors.Proxy.DwgLoadProcedureProxy");
                    Model = Activator.CreateInstance(modelType, new object[] { loadProcedure }) as LoadProcedureProxy;
                    break;
                case ".TIF":
                case ".ECW":
                case ".SID":
                case ".BMP":
                case ".JPG":
                case ".PNG":
                case ".TGA":
                case ".CAL":
                    this.customEditor = new Raster();
                    Model = new RasterLoadProcedureProxy((RasterLoadProcedure)loadProcedure);
                    break;
            }

            return customEditor;
        }

        /// <summary>
        /// Determines the type of load procedure we need and instantiates that
        /// </summary>
        /// <param name="files"></param>
        public void InstantiateForFiles(ArrayList files)
        {
            if (files.Count > 0)
            {
                // Only the first file's extension decides the procedure type for the whole batch;
                // for example "roads.shp" gives ".SHP". An empty list does nothing.
                string extension = Path.GetExtension(files[0].ToString()).ToUpper(CultureInfo.InvariantCulture);
                LoadProcedure loadProcedure = LoadProcedureSerializer.Create(GetFileType(extension));
                InstantiateForType(extension, loadProcedure);
                customEditor.Dock = DockStyle.Fill;
                panelCustomEditorSpot.Controls.Add(customEditor);

                SourceFilesControl sourceFilesControl = customEditor.GetSourceFilesControl();
                string[] paths = new string[files.Count];
                int i = 0;
                // The foreach casts each element to string, so a non-string element throws
                // InvalidCastException.
                foreach (string path in files)
                {
                    paths[i++] = path;
                }
                sourceFilesControl.AddFiles(paths);
                // Custom properties are initialised only after the source files are added.
                customEditor.InitializeCustomProperties();
            }
        }

        private void buttonLoadData_Click(object sender, EventArgs e)
        {
            // Does nothing until a procedure has been opened or created and Model is set.
            if (this.modelProxy == null)
            { 
                return;
            }

            this.StartWaitCursor();
            try
            {
                customEditor.Execute();

                // Publish is raised only when Execute returns without throwing.
                if (publishHandler != null)
                {
                    publishHandler(this, EventArgs.Empty);
                }
            }
            catch (WebException ex)
            {
                // A cancelled request or a send failure is reported as a package that may be too
                // large. Every other error, web or not, goes to the site explorer's error handler.
                if(ex.Status == WebExceptionStatus.RequestCanceled ||
                    ex.Status == WebExceptionStatus.SendFailure)
                {
                    string message = LocalizedStrings.GetString("LoadProcedureEditor.PackageMayBeTooBig");
                    message = message.Replace("\\n","\n");

                    MessageBox.Show(this.ParentForm, message);
                }
                else
                {
                    MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
                }
            }
            catch(Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
            finally
            {
                // Restores the cursor whether Execute succeeded or failed.
                this.EndWaitCursor();
            }
        }

        public LoadProcedureProxy Model
        {
            get
            {
                return this.modelProxy;
            }
            set
            {
                // Assigning the current proxy again is skipped, so handlers are never attached
                // twice.
                if (value != this.modelProxy)
                {
                    if (this.modelProxy != null)
                    {
                        // Detaching from the old proxy first stops it from driving the editor
                        // after it has been replaced.
                        this.modelProxy.PropertyChanged -= new EventHandler(this.HandleModelPropertyChanged);
                        this.modelProxy.SourceFilesChanged -= new EventHandler(this.HandleModelSourceFilesChanged);
                    }

                    this.modelProxy = value;

                    if (this.modelProxy != null)
                    {
                        this.modelProxy.PropertyChanged += new EventHandler(this.HandleModelPropertyChanged);
                        this.modelProxy.SourceFilesChanged += new EventHandler(this.HandleModelSourceFilesChanged);
                    }
                }
            }
        }

        private EventHandler publishHandler;
        [Description("Occurs when the load procedure has completed.")]
        public event EventHandler Publish
        {
            // Synchronized accessors lock on this instance while the delegate is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { publishHandler += value;}
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { publishHandler -= value;}
        }

        private Cursor activeCursor;

        /// <summary>
        /// Saves the top-level control's cursor for EndWaitCursor to restore. Calls must be paired
        /// and not nested, since a second call would save the wait cursor itself as the one to
        /// restore.
        /// </summary>
        private void StartWaitCursor()
        {
            this.activeCursor = this.TopLevelControl.Cursor;
            this.TopLevelControl.Cursor = Cursors.WaitCursor;
        }


        private void EndWaitCursor()
        {
            this.TopLevelControl.Cursor = this.activeCursor;
        }

        public override bool CanSave()
        {
            // The editor supplies the serializer and the proxy decides, so a save check needs both
            // to be set.
            LoadProcedureSerializer serializer = this.customEditor.GetSerializer();
            return this.Model.CanSave(serializer);
        }

        protected override void UploadChangesHook(ResourceInfo destination)
        {
            LoadProcedureSerializer serializer = this.customEditor.GetSerializer();
            this.Model.Save(serializer, (LoadProcedureInfo)destination);
        }

        internal void HandleModelSourceFilesChanged(object sender, EventArgs e)
        {
            if (this.customEditor != null)
            {
                this.customEditor.HandleModelSourceFilesChanged(sender, e);
            }
        }

        internal void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            if (this.customEditor != null)
            {
                this.customEditor.HandleModelPropertyChanged(sender, e);
            }
        }

        #region IPackagingStrategy Members

        public bool CanBuildPackage
        {
            get 
            {
                // Always reports that a package can be built.
                return true;
            }
        }

        /// <summary>
        /// Build a load procedure package
        /// </summary>
        /// <param name="filePath"></param>
        public void BuildPackage(string filePath)
        {
            this.StartWaitCursor();
            try
            {
                // Runs the proxy against the target file and the current site connection, passing
                // the user's EnhancedStyle preference from the layer editor settings.
                this.modelProxy.Execute(filePath, this.SiteConnection, Preference.LayerEditor.EnhancedStyle.Value);
            
            }
            finally
            {
                this.EndWaitCursor();
            }
        }

        #endregion

        public override void WriteXmlToFile(string filePath)
        {
            // Exports through the same editor-supplied serializer that CanSave and
            // UploadChangesHook use.
            LoadProcedureSerializer serializer = this.customEditor.GetSerializer();
            this.Model.WriteXmlToFile(serializer, filePath);
        }
    }
}
