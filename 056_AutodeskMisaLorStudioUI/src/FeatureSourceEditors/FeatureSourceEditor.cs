/*
 * Hosts the editor for a feature source resource, with a provider-specific editor panel above a
 * schema preview panel. It also caches the feature class lists and data-store enumerations it
 * fetches. The static constructor loads a provider-to-editor map from an XML file beside the
 * executable. Open loads the working feature source and picks an editor type from that map, taking
 * server age and managed or unmanaged data into account. Panel layout is restored on the first
 * idle. Feature class queries for this document go through a scratch session copy that is re-saved
 * from the current editor state on each request. Results are cached per resource ID until a
 * provider, parameter or spatial-context change clears them. Saves first let the custom editor
 * write its state, then set the data-store configuration, then write the feature source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using OSGeo.FDO.Connections;
using OSGeo.FDO.Schema;
using System.IO;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using FeatureClass = Autodesk.MisaLor.Studio.Feature.FeatureClass;
using Autodesk.MisaLor.Studio.Fdo;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    public class FeatureSourceEditor : ResourceControl
    {
        /// <summary>
        /// Set once by the static constructor and never null afterwards, because the finally block
        /// substitutes an empty map whose Entry array has length zero; lookups then loop zero times
        /// and find nothing.
        /// </summary>
        private static ProviderEditorMap providerEditorMap;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The provider-specific editor built by InstantiateForProvider. Saving, data-store naming,
        /// connection-string building and session-copy capability are all delegated to it, so those
        /// paths need InstantiateForProvider to have run first.
        /// </summary>
        private CustomEditorBase customEditor;

        /// <summary>
        /// Stays false until LoadPanelSettings finishes on the first idle. Until then
        /// SavePanelSettings writes nothing and resizes don't clamp the splitter, so layout during
        /// setup can't overwrite the stored split position.
        /// </summary>
        private bool panelSettingsLoaded;
        /// <summary>
        /// True only while the constructor runs, so the PanelViewMode setter skips reading the
        /// split-position preference at that stage.
        /// </summary>
        private bool constructing;

        private PanelViewMode panelViewMode;

        private Autodesk.MisaLor.Studio.Feature.FeatureSource featureSource;
        private CollapsiblePanel browserPreview_collapsiblePanel;
        private CollapsiblePanel editor_collapsiblePanel;
        private System.Windows.Forms.Splitter splitter1;
        private SchemaControl schemaControl1;
        private System.Windows.Forms.HelpProvider helpProvider1;
        /// <summary>
        /// Keyed by resource ID string, where the empty string stands for this document when no ID
        /// is known. Values are the lists built by GetFeatureClasses, with property lists filled in
        /// lazily.
        /// </summary>
        private Dictionary<string, List<FeatureClass>> featureClassesCache;

        /// <summary>
        /// Any failure to open or deserialize ProviderEditorMap.xml is swallowed, and a missing
        /// file is simply skipped. In both cases the finally block installs an empty map, so editor
        /// lookup falls back to the generic editors.
        /// </summary>
        static FeatureSourceEditor()
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(ProviderEditorMap));

                FileInfo mapFile = new FileInfo(
                    Path.Combine(Application.StartupPath,
                    "ProviderEditorMap.xml")
                    );

                if (mapFile.Exists)
                {
                    Stream fs = mapFile.OpenRead();
                    XmlTextReader reader = new XmlTextReader(fs);

                    FeatureSourceEditor.providerEditorMap = (ProviderEditorMap)ser.Deserialize(reader);
                    reader.Close();
                }
            }
            catch (Exception /*e*/)
            {
            }
            finally
            {
                if (FeatureSourceEditor.providerEditorMap == null)
                {
                    FeatureSourceEditor.providerEditorMap = new ProviderEditorMap();
                    FeatureSourceEditor.providerEditorMap.Entry = new ProviderEditorMapEntry[0];
                }
            }
        }

        public FeatureSource FeatureSource
        {
            get { return this.featureSource; }
        }

        /// <summary>
        /// Subscribes to change events on the feature source and, when present, on its Data object,
        /// so that edits invalidate cached feature class lists.
        /// </summary>
        private void SetFeatureSource(FeatureSource featureSource)
        {
            this.featureSource = featureSource;

            if (FeatureSource != null)
            {
                FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(featureSource_FeatureSourceChanged);
                if (FeatureSource.Data != null)
                {
                    FeatureSource.Data.FeatureSourceDataChanged += new FeatureSourceData.FeatureSourceDataChangedEventHandler(Data_FeatureSourceDataChanged);
                }
            }
        }

        /// <summary>
        /// Removes this document's own entry, keyed by its ID or by the empty string when there is
        /// none, together with every session-resource entry. Entries for other library resources
        /// survive, so their lists stay cached across edits of this document.
        /// </summary>
        private void ResetFeatureClassCache()
        {
            // Reset - remove from cache map and local cache
            string resourceId = (ResourceInfo == null) ? string.Empty : ResourceInfo.ToString(); // not null
            featureClassesCache.Remove(resourceId);

            // Remove any session copies (since we don't know the resource ID for the session copy)
            List<string> cached = new List<string>(featureClassesCache.Keys);
            foreach (string resId in cached)
            {
                if (ResourcePath.IsSessionResource(resId))
                    featureClassesCache.Remove(resId);
            }
        }

        private void SetNeedsSaveToGetFeatureClasses()
        {
            ResetFeatureClassCache();
        }

        private void Data_FeatureSourceDataChanged(System.EventArgs eventArgs)
        {
            ResetFeatureClassCache();
        }

        /// <summary>
        /// Configuration and extension changes leave the cache alone. Provider, parameter and
        /// spatial-context changes clear it, because they can alter which classes the source
        /// reports.
        /// </summary>
        private void featureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceConfiguration:
				case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded:
				case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved:
				case FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated:
					// don't need to do anything
					break;
				case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceProvider:
				case FeatureSourceEventArgs.ChangeTypeEnum.ParameterAdded:
				case FeatureSourceEventArgs.ChangeTypeEnum.ParameterRemoved:
				case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
				case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextAdded:
				case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextRemoved:
				case FeatureSourceEventArgs.ChangeTypeEnum.SpatialContextUpdated:
                    ResetFeatureClassCache();
                    break;
            }
        }

        /// <summary>
        /// Requires Open or InstantiateForProvider to have set the feature source, since it
        /// dereferences FeatureSource directly.
        /// </summary>
        public FeatureSourceData FeatureSourceData
		{
			get
			{
                return FeatureSource.Data;
			}
		}

		public FeatureSourceEditor()
		{
			constructing = true;

			// This call is required by the Windows Form Designer.
			InitializeComponent();

			panelSettingsLoaded = false;
			// Starting from None ensures the setter's equal-value early return never fires on this
			// first assignment, so the initial layout is always applied.
			this.panelViewMode = PanelViewMode.None;
			try
			{
				string szLayout = Preference.FeatureSourceEditor.PanelViewMode.Value;
				this.PanelViewMode = (PanelViewMode) Enum.Parse(typeof(PanelViewMode), szLayout);
			}
			catch (Exception /*e*/)
			{
				// Reached when the preference is missing or holds a string that isn't a
				// PanelViewMode name.
				this.PanelViewMode = Autodesk.MisaLor.Studio.UI.PanelViewMode.Split;	//default
			}

			this.customEditor = null;

			constructing = false;

            // Created after layout setup; nothing earlier in the constructor reads the cache.
            featureClassesCache = new Dictionary<string, List<FeatureClass>>();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureSourceEditor));
            this.browserPreview_collapsiblePanel = new CollapsiblePanel();
            this.schemaControl1 = new Autodesk.MisaLor.Studio.UI.FeatureSourceEditors.SchemaControl();
            this.editor_collapsiblePanel = new CollapsiblePanel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.browserPreview_collapsiblePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // browserPreview_collapsiblePanel
            // 
            this.browserPreview_collapsiblePanel.BackColor = System.Drawing.Color.White;
            this.browserPreview_collapsiblePanel.CollapsedSize = new System.Drawing.Size(647, 21);
            this.browserPreview_collapsiblePanel.Controls.Add(this.schemaControl1);
            resources.ApplyResources(this.browserPreview_collapsiblePanel, "browserPreview_collapsiblePanel");
            this.browserPreview_collapsiblePanel.FancyCaptionBackground = false;
            this.browserPreview_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Preview;
            this.helpProvider1.SetHelpKeyword(this.browserPreview_collapsiblePanel, resources.GetString("browserPreview_collapsiblePanel.HelpKeyword"));
            this.browserPreview_collapsiblePanel.HelpKeyword = "HelpID_FeatureSourceEditor_PreviewData.htm";
            this.browserPreview_collapsiblePanel.Name = "browserPreview_collapsiblePanel";
            this.helpProvider1.SetShowHelp(this.browserPreview_collapsiblePanel, ((bool)(resources.GetObject("browserPreview_collapsiblePanel.ShowHelp"))));
            this.browserPreview_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(647, 450);
            this.browserPreview_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // schemaControl1
            // 
            resources.ApplyResources(this.schemaControl1, "schemaControl1");
            this.schemaControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.schemaControl1.Name = "schemaControl1";
            // 
            // editor_collapsiblePanel
            // 
            this.editor_collapsiblePanel.BackColor = System.Drawing.SystemColors.Control;
            this.editor_collapsiblePanel.CollapsedSize = new System.Drawing.Size(647, 21);
            resources.ApplyResources(this.editor_collapsiblePanel, "editor_collapsiblePanel");
            this.editor_collapsiblePanel.FancyCaptionBackground = false;
            this.editor_collapsiblePanel.HeaderType = Autodesk.Gis.Forms.CollapsiblePanelRenderer.LeftSideBitmap.Edit;
            this.editor_collapsiblePanel.HelpKeyword = null;
            this.editor_collapsiblePanel.Name = "editor_collapsiblePanel";
            this.editor_collapsiblePanel.UncollapsedSize = new System.Drawing.Size(647, 476);
            this.editor_collapsiblePanel.VerticalRuleVisible = false;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // FeatureSourceEditor
            // 
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.editor_collapsiblePanel);
            this.Controls.Add(this.browserPreview_collapsiblePanel);
            this.Name = "FeatureSourceEditor";
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.FeatureSourceEditor_SizeChanged);
            this.browserPreview_collapsiblePanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Loads the working copy for this resource first, because InstantiateForProvider treats a
		/// null FeatureSource as a new document. Panel settings are applied on the next
		/// Application.Idle.
		/// </summary>
		public override void Open()
		{
			// get the working copy feature source
            SetFeatureSource(FeatureSource.Open((FeatureSourceInfo)ResourceInfo, SiteConnection));

            string provider = FeatureSource.Provider;
            
            this.InstantiateForProvider(provider);

			Application.Idle += new EventHandler(OpenOnIdle);
		}

		private void OpenOnIdle(object sender, System.EventArgs e)
		{
			// Unsubscribing with a fresh delegate works because delegate equality compares target
			// and method. The handler therefore runs once per Open.
			Application.Idle -= new EventHandler(OpenOnIdle);
			LoadPanelSettings();
		}

        /// <summary>
        /// Returns null when no map entry matches the provider, so the caller falls back to a
        /// generic editor. With both a managed Editor and an AlternateUnmanagedEditor, a new
        /// document always gets the unmanaged one. For an existing document the choice comes from a
        /// data parameter. For example, an "sdf" provider reads "File": a value containing
        /// %MG_DATA_FILE_PATH% gives the managed editor, and any other value gives the unmanaged
        /// one.
        /// </summary>
        private string GetEditorTypeName(bool isNew, string providerName)
        {
            string editorTypeName = null;

            //first look up an editor by provider name
            ProviderEditorMapEntry entry = null;
            for (int i=0; i<FeatureSourceEditor.providerEditorMap.Entry.Length; i++)
            {
                string provName = FeatureSourceEditor.providerEditorMap.Entry[i].ProviderName;
                if (FeatureSource.ProviderNamesEquivalent(provName, providerName))
                {
                    entry = FeatureSourceEditor.providerEditorMap.Entry[i];
                    break;
                }
            }

            if (entry != null)
            {
                string managed = entry.Editor;
                string unmanaged = entry.AlternateUnmanagedEditor;
                if (unmanaged == null)
                {
                    //no alternate, use managed provider editor
                    editorTypeName = managed;
                }
                else
                {
                    if (isNew)
                    {
                        //editor unmanaged for new doc creation
                        editorTypeName = unmanaged;
                    }
                    else
                    {
                        // Built lazily on first need. Keys are matched as substrings of the
                        // lowercased provider name, and Hashtable enumeration order is
                        // unspecified.
                        if (FeatureSourceEditor.providerDataParmMap == null)
                        {
                            FeatureSourceEditor.providerDataParmMap = new Hashtable();
                            FeatureSourceEditor.providerDataParmMap.Add("raster", "DefaultRasterFileLocation");
                            FeatureSourceEditor.providerDataParmMap.Add("shp", "DefaultFileLocation");
                            FeatureSourceEditor.providerDataParmMap.Add("sdf", "File");
                            FeatureSourceEditor.providerDataParmMap.Add("sqlite", "File");
                        }

                        string dataParmName = null;
                        bool isRaster = false;

                        foreach (string s in FeatureSourceEditor.providerDataParmMap.Keys)
                        {
                            if (providerName.ToLower().Contains(s))
                            {
                                dataParmName = (string) FeatureSourceEditor.providerDataParmMap[s];
                                isRaster = (s == "raster");
                                break;
                            }
                        }

                        // A provider that matched no key leaves dataParm null, which selects the
                        // unmanaged editor unless the provider is raster.
                        string dataParm = (dataParmName == null) ? null : (string)this.FeatureSource[dataParmName];
                        if (isRaster)
                        {
                            //data name empty or containing token => managed, otherwise unmanaged
                            editorTypeName = ((dataParm == null) || (dataParm != null && dataParm.Contains("%MG_DATA_FILE_PATH%"))) ? managed : unmanaged;
                        }
                        else
                        {
                            //data name containing token => managed, otherwise unmanaged
                            editorTypeName = (dataParm != null && dataParm.Contains("%MG_DATA_FILE_PATH%")) ? managed : unmanaged;
                        }
                    }
                }

                // On pre-2008 servers the result becomes the entry's managed Editor name plus
                // "_old", replacing even an unmanaged choice. The two provider prefixes tested
                // here keep the type chosen above.
                if (MisaLorStudio.IsConnectedToPre2008Server())
                {
                    //These editors work across API revisions, so use existing implementations
                    string providerPrefix = FeatureSource.ExtractProviderPrefix(providerName);
                    if (providerPrefix != "Autodesk.Raster" && providerPrefix != "OSGeo.WMS")
                    {
                        //On a v1.x/v2.x server we load the _old version of an editor.
                        editorTypeName = entry.Editor + "_old";
                    }
                }
            }

            return editorTypeName;
        }

        /// <summary>
        /// For a new document, creates and initializes a feature source before choosing the editor.
        /// A custom editor needs a public constructor taking this FeatureSourceEditor. An unknown
        /// type name makes Type.GetType return null, so CreateInstance throws; that failure, like a
        /// failing constructor, is caught and leads to the generic editor for the server's age.
        /// </summary>
        public void InstantiateForProvider(string providerName)
        {
			bool isNew = (FeatureSource == null);

			if (isNew)
			{
                this.SetFeatureSource(new FeatureSource());
                
                FeatureSource.Initialize(providerName, this.SiteConnection);
				
				// Runs after Initialize so the provider-specific initializer works on a feature
				// source that already has its provider set.
				InitializeNewFeatureSource(providerName);
			}

            string editorTypeName = this.GetEditorTypeName(isNew, providerName);
            CustomEditorBase customEditor = null;

            if (editorTypeName != null)
            {
                try
                {
                    customEditor = (CustomEditorBase)Activator.CreateInstance(Type.GetType(editorTypeName), new object[] { this });
                }
                catch (Exception)
                {
                }
            }
        
            if (customEditor == null)
            {
                //Need to use different generic editor, one for 1.x or 2.0 servers and one that uses the new API.
                //First we check to see if the server is pre-2008 (e.g. to see if it's a 1.1 or 1.2 server).
                if (MisaLorStudio.IsConnectedToPre2008Server())
                {
                    customEditor = new GenericFeatureResourceEditor_old(this);
                }
                else
                {
                    customEditor = new GenericFeatureResourceEditor(this);
                }
            }

            customEditor.Dock = DockStyle.Fill;
        
            this.customEditor = customEditor;
			this.editor_collapsiblePanel.Controls.Add(customEditor);

			// Called last so the schema preview can reach the fully set-up editor and feature
			// source.
			this.schemaControl1.SetContext(this);
        }

		/// <summary>
		/// Deletes the scratch session copy if one exists. Deletion errors are ignored so closing
		/// always completes.
		/// </summary>
		public override void Close()
		{
            try
            {
                if (cachedSessionFeatureSource != null)
                    cachedSessionFeatureSource.Delete();
            }
            catch (Exception)
            {
            }
		}

        /// <summary>
        /// The editor writes its fields first and data-store configuration is set next, so
        /// SaveChanges persists both. A destination with the same full name saves in place. Any
        /// other destination saves there, using the current resource as the source. saveAs records
        /// which case happened for PostSaveHook.
        /// </summary>
        protected override void UploadChangesHook(ResourceInfo destination)
        {      
            customEditor.Save(destination);
            SetDataStoreConfiguration();

            if (ResourceInfo != null && ResourceInfo.FullName == destination.FullName)
            {
                FeatureSource.SaveChanges((FeatureSourceInfo)ResourceInfo, null);          
                this.saveAs = false;
            }
            else
            {
                FeatureSource.SaveChanges((FeatureSourceInfo)destination, (FeatureSourceInfo)ResourceInfo);
                this.saveAs = true;
            }

        }

        /// <summary>
        /// Acts only when the editor names a data store that appears in the enumeration. If that
        /// store doesn't exist yet and the preference allows it, a schema mapping document is
        /// generated and attached as "config.xml". Otherwise any configuration document is cleared.
        /// A store missing from the enumeration, or an enumeration error, leaves the configuration
        /// untouched.
        /// </summary>
        private void SetDataStoreConfiguration()
        {
            string dataStore = customEditor.GetDataStore();
            if (dataStore != null)
            {
                try
                {
                    Dictionary<string, bool> stores = EnumerateDataStores();
                    if (stores != null && stores.ContainsKey(dataStore))
                    {
                        bool dataStoreExists = stores[dataStore];

                        if (!dataStoreExists && Preference.IfCreateConfDoc.Value)
                        {
                            string connString = customEditor.CreateConnectionString();
                            string xml = FeatureSourceInfo.GetSchemaMappingDocument(MisaLorStudio.GetInstance().SiteConnection, FeatureSource.Provider, connString);
                            FeatureSource.ConfigurationDocument = "config.xml";
                            FeatureSource.Data.ConfigurationDocument = xml;
                        }
                        else
                        {
                            FeatureSource.ConfigurationDocument = null;
                            FeatureSource.Data.ConfigurationDocument = null;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// After a save-as the command handler is reset. The session copy reference is dropped so
        /// the next feature class request builds a fresh copy.
        /// </summary>
        protected override void PostSaveHook()
        {
            if (this.saveAs)
            {
                CommandHandler.Reset();
            }

            cachedSessionFeatureSource = null;
            customEditor.PostSave();
        }

		public override ResourceType ResourceType
		{
			get { return ResourceType.FeatureSource; }
		}

        /// <summary>
        /// Uses the managed Editor type from the first matching map entry, never the alternate, and
        /// applies the same "_old" rule as GetEditorTypeName. It invokes the first public static
        /// method named Initialize with the feature source as its only argument. An unresolvable
        /// type or a type with no such method leaves the new source as Initialize left it.
        /// </summary>
        private void InitializeNewFeatureSource(string providerName)
		{
            //get initializer
            string initializerTypeName = null;

            //first look up an initializer by provider name
            for (int i=0; i<FeatureSourceEditor.providerEditorMap.Entry.Length; i++)
            {
                if (FeatureSource.ProviderNamesEquivalent(FeatureSourceEditor.providerEditorMap.Entry[i].ProviderName, providerName))
                {
                    initializerTypeName = FeatureSourceEditor.providerEditorMap.Entry[i].Editor;
                    break;
                }
            }

            if (initializerTypeName != null)
            {
                //Likewise, we need to load the _old version of the initializer too.
                if (MisaLorStudio.IsConnectedToPre2008Server())
                {
                    //These editors work across API revisions, so use existing implementations
                    string providerPrefix = FeatureSource.ExtractProviderPrefix(providerName);
                    if (providerPrefix != "Autodesk.Raster" && providerPrefix != "OSGeo.WMS")
                    {
                        initializerTypeName += "_old"; //NOXLATE
                    }
                }

                Type t = Type.GetType(initializerTypeName);
                if (null != t)
				{
					foreach (System.Reflection.MethodInfo m in t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
					{
						if ("Initialize" == m.Name)
						{
							m.Invoke(null, new object[] { this.FeatureSource });
							break;
						}
					}
				}
            }
		}

        /// <summary>
        /// Shows the exception's message under a localized caption, after checking the owner is
        /// usable as a dialog parent.
        /// </summary>
        public static void HandleError(Control messageBoxOwner, Exception e)
        {
            //messageBoxOwner & dialog parenting fix
            FormsUtilities.AssertDialogOwner(messageBoxOwner);

            MessageBox.Show(messageBoxOwner,
                e.Message,
                LocalizedStrings.GetString("FeatureSourceEditor.OperationError"));
        }

        public static ProviderEditorMap ProviderEditorMap
        {
            get { return FeatureSourceEditor.providerEditorMap; }
        }

        /// <summary>
        /// Copies the feature source's XML stream into the file as text, replacing any existing
        /// file content.
        /// </summary>
        public override void WriteXmlToFile(string filePath)
        {
            //just write the stream
            System.IO.Stream source = FeatureSource.WriteXml();
            System.IO.StreamReader fs = new System.IO.StreamReader(source);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath);
            
            writer.Write(fs.ReadToEnd());
            fs.Close();
            writer.Close();
        }

        /// <summary>
        /// Walks up the parent chain from the given control, which may itself be the editor.
        /// Returns null when no ancestor is a FeatureSourceEditor.
        /// </summary>
        public static FeatureSourceEditor FindFeatureSourceEditor(Control control)
        {
            while (control != null && !(control is FeatureSourceEditor))
                control = control.Parent;

            return control as FeatureSourceEditor;
        }

        /// <summary>
        /// Fetches properties only for a class that has none yet. Calling it again for an already
        /// loaded class costs no server request, and a null class is ignored.
        /// </summary>
        private void InitializeFeatureProperties(List<FeatureClass> featureClasses, FeatureSourceInfo featureSourceInfo, FeatureClass featureClass)
        {
            if (featureClass != null && featureClass.FeatureProperties.Count == 0)
            {
                GetFeatureSchemas(featureClasses, featureSourceInfo, featureClass.QualifiedName);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on qualified name. A null or blank name, or no match,
        /// returns null.
        /// </summary>
        private FeatureClass GetFeatureClass(List<FeatureClass> featureClasses, string featureName)
        {
            FeatureClass featureClass = null;

            if (featureName != null && featureName.Trim().Length > 0)
            {
                foreach (FeatureClass fc in featureClasses)
                {
                    if (fc.QualifiedName == featureName)
                    {
                        featureClass = fc;
                        break;
                    }
                }
            }

            return featureClass;
        }

        /// <summary>
        /// Asks the server for the schema of one feature name and parses it only if something was
        /// written. Parsed classes copy their property lists onto list entries with the same
        /// qualified name. Parsed classes absent from the list are ignored. Returns null schemas
        /// when the stream was empty.
        /// </summary>
        private FeatureSchemaCollection GetFeatureSchemas(List<FeatureClass> featureClasses, FeatureSourceInfo featureSourceInfo, string featureName)
        {
            FeatureSchemaCollection schemas = null;

            MemoryStream memStr = new MemoryStream();
            featureSourceInfo.GetFeatureSchema(featureName, memStr);
            ArrayList featureClassesFound = new ArrayList();
            if (memStr.Length > 0)
            {
                schemas = FdoUtil.ReadSchema(memStr, featureClassesFound);
            }
            memStr.Close();

            foreach (FeatureClass fc1 in featureClassesFound)
            {
                foreach (FeatureClass fc2 in featureClasses)
                {
                    if (fc2.QualifiedName == fc1.QualifiedName)
                    {
                        fc2.FeatureProperties = fc1.FeatureProperties;
						break;
                    }
                }
            }

            return schemas;
        }

        /// <summary>
        /// Takes the resource ID from the nearest ResourceControl at or above this control, or null
        /// when it has no ResourceInfo. GetFeatureClasses maps null to this document.
        /// </summary>
        public List<FeatureClass> GetCurrentResourceFeatureClasses(string featureName, bool promptForSave)
		{
			List<FeatureClass> featClasses = null;

            ResourceControl resCtrl = ResourceControl.FindResourceControl(this);

            //paths are normalized to lower case before this point
            string resourceID = (resCtrl.ResourceInfo == null) ? null : resCtrl.ResourceInfo.ToString();

            featClasses = GetFeatureClasses(resourceID, featureName);
            return featClasses;
		}

        /// <summary>
        /// Null or this document's own ID resolves through the session copy, so unsaved edits are
        /// reflected. Any other ID is opened on the site after its extension is stripped. On an
        /// exception it returns the list as far as it was assigned, or null if the failure came
        /// before that.
        /// </summary>
        public List<FeatureClass> GetFeatureClasses(string resourceId, string featureName)
		{
            List<FeatureClass> featClasses = null;

            try
            {
                //The resource ID can be null - typically if it's for "this" document. If the feature class list
                //blows away, its typically because the session copy for "this" document somehow became invalid
                //due to the act of opening it again for metadata. We should find a better way of getting metadata
                //that has no side-effects.
                if (resourceId == null)
                {
                    resourceId = string.Empty;
                }

                FeatureSourceInfo featSourceInfo = null;

                //paths are normalized to lower case before this point
                string thisResourceID = (ResourceInfo == null) ? string.Empty : ResourceInfo.ToString();

                //The session copy is always used when resolving feature classes for "this" document
                if (resourceId == string.Empty || resourceId.Equals(thisResourceID))
                {
                    featSourceInfo = GetSessionFeatureSourceInfo();
                }
                else
                {
                    //Need to chop off the .FeatureSource extension
                    string chop = ResourcePath.Combine(ResourcePath.GetFolderPath(resourceId),
                                                        ResourcePath.GetBaseNameWithoutExtension(resourceId));
                    featSourceInfo = MisaLorStudio.GetInstance().SiteConnection.NewFeatureSourceInfo(chop);
                }

                //For "this" document use a temp session based copy of this feature source and cache this in the provider editor
                featSourceInfo = (featSourceInfo == null) ? this.ResourceInfo as FeatureSourceInfo : featSourceInfo;

                // A cache hit skips the server entirely but still runs the per-feature property
                // loading below.
                if (featureClassesCache.ContainsKey(resourceId))
                {
                    featClasses = featureClassesCache[resourceId];
                }
                else
                {
                    FeatureSource featureSourceTemp = FeatureSource.Open(featSourceInfo, MisaLorStudio.GetInstance().SiteConnection);                    
                    List<Extension> extensions = featureSourceTemp.GetExtensions();
                    List<string> extNames = new List<string>();
                    int idx;
                    string name;

                    foreach (Extension xtn in extensions)
                    {
                        // Builds "schema:extensionName" strings. For example, extension "RoadsExt"
                        // on class "Shp:Roads" gives "Shp:RoadsExt". A class with no colon gives
                        // idx -1, which Math.Max clamps to 0, producing ":RoadsExt". Class names
                        // equal to these strings are left out of the list.
                        idx = xtn.FeatureClass.IndexOf(":");
                        name = xtn.FeatureClass.Substring(0, Math.Max(0, idx));
                        extNames.Add(name + ":" + xtn.Name);
                    }

                    featClasses = new List<FeatureClass>();
                    string[] sa = featSourceInfo.GetClassNames(null);

                    if (sa != null)
                    {
                        foreach (string qn in sa)
                        {
                            if (!extNames.Contains(qn))
                            {
                                FeatureClass fc = new FeatureClass();
                                fc.SchemaName = FeatureClass.GetSchema(qn);
                                fc.Name = FeatureClass.GetName(qn);
                                featClasses.Add(fc);
                            }
                        }
                    }

                    //if a feature was specified, we want to service only it,
                    //otherwise we need the whole thing
                    if (featClasses.Count > 0)
                    {
                        // Only the first class gets its properties up front. Others are loaded on
                        // demand below.
                        InitializeFeatureProperties(featClasses, featSourceInfo, featClasses[0]);
                    }

                    featureClassesCache[resourceId] = featClasses;
                }

                //Initialize specified feature class, or else all of them.
				if (featureName != null && featureName.Trim().Length > 0 && featClasses != null && featClasses.Count > 0 &&
					featureName != featClasses[0].QualifiedName)
                {
                    FeatureClass featClass = this.GetFeatureClass(featClasses, featureName);
                    InitializeFeatureProperties(featClasses, featSourceInfo, featClass);
                }
                else if (featureName == null)
                {
                    foreach (FeatureClass featClass in featClasses)
                    {
						if (featClass != featClasses[0])
							InitializeFeatureProperties(featClasses, featSourceInfo, featClass);
                    }
                }
            }
            catch (Exception)
            {
            }

            return featClasses;
		}

        /// <summary>
        /// Re-queries the server only when the editor's enumeration connection string differs from
        /// the last one. The same string twice returns the same dictionary instance.
        /// SetDataStoreConfiguration reads each value as whether that store already exists.
        /// </summary>
        public Dictionary<string, bool> EnumerateDataStores()
        {
            string cs = customEditor.CreateEnumerateDataStoresConnectionString();

            if (cachedDataStores == null ||
                cachedDataStoresConnectionString == null ||
                cachedDataStoresConnectionString != cs)
            {
                cachedDataStoresConnectionString = cs;
                cachedDataStores = FeatureSourceInfo.EnumerateDataStores(MisaLorStudio.GetInstance().SiteConnection, FeatureSource.Provider, cs);
            }

            return cachedDataStores;
        }

        /// <summary>
        /// When the editor can't create session copies, nothing is built and the cached field is
        /// returned as is. An existing copy is probed by reading it and forgotten if that fails.
        /// Every call re-saves the current editor state and feature source into the copy, so it
        /// tracks unsaved edits. Save errors are swallowed, so the returned copy may be stale.
        /// </summary>
        public FeatureSourceInfo GetSessionFeatureSourceInfo()
        {
            if (customEditor.CanCreateSessionCopy)
            {
                if (cachedSessionFeatureSource != null)
                {
                    // Check if the session feature source still exists
                    try
                    {
                        MemoryStream outStream = new MemoryStream();
                        cachedSessionFeatureSource.Open(outStream);
                    }
                    catch (Exception)
                    {
                        cachedSessionFeatureSource = null; // Forget about the copy
                    }
                }

                try
                {
                    if (cachedSessionFeatureSource == null)
                    {
                        SiteConnection sc = MisaLorStudio.GetInstance().SiteConnection;
                        // The static counter gives each new copy a distinct path within the
                        // session, even across several open editors.
                        string path = "Session:" + sc.SessionId + "//FeatureSourceEditorsScratch/SessionVersion" + (uniqueID++); //NOXLATE
                        
                        cachedSessionFeatureSource = sc.NewFeatureSourceInfo(path);
                        if (ResourceInfo != null)
                            ResourceInfo.CopyTo(path, true);
                    }

                    customEditor.Save(cachedSessionFeatureSource);
                    SetDataStoreConfiguration();
                    FeatureSource.SaveChanges(cachedSessionFeatureSource, null);
                }
                catch (Exception)
                {
                }
            }
            return cachedSessionFeatureSource;
        }

        /// <summary>
        /// Lets child controls check session-copy support before requesting feature classes.
        /// </summary>
        public bool CustomEditorCanCreateSessionCopy()
        {
            if (customEditor.CanCreateSessionCopy)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting None throws. Setting the current value returns early and leaves the layout
        /// unchanged. Split docks the preview at the bottom, shows both panels, clamps the
        /// splitter, and then restores the stored position outside the constructor, using 360 if
        /// reading it fails. BottomOnly fills the control with the preview. TopOnly hides the
        /// preview and splitter.
        /// </summary>
        public override PanelViewMode PanelViewMode
		{
			get { return panelViewMode; }
			set
			{
				if (PanelViewMode.None == value)
					throw new ArgumentException();

				if (panelViewMode == value)
				{
					//don't change layout if it matches the desired layout, it could
					//be an "unsafe" change if we're in the middle of an edit
					return;
				}

				panelViewMode = value;

				switch (panelViewMode)
				{
					case PanelViewMode.Split:
						splitter1.Visible = true;
						browserPreview_collapsiblePanel.Dock = DockStyle.Bottom;
						this.editor_collapsiblePanel.Visible = true;
						this.browserPreview_collapsiblePanel.Visible = true;
						this.EnforceSplitterPosition();

						if (!constructing)
						{
							try
							{
								splitter1.SplitPosition = Preference.FeatureSourceEditor.SplitPosition.Value;
							}
							catch (Exception /*e*/)
							{
								splitter1.SplitPosition = 360;	//default
							}
						}
						break;

					case PanelViewMode.BottomOnly:
						this.splitter1.Visible = false;
						this.browserPreview_collapsiblePanel.Dock = DockStyle.Fill;
						this.editor_collapsiblePanel.Visible = false;
						this.browserPreview_collapsiblePanel.Visible = true;
						break;

					case PanelViewMode.TopOnly:
						this.splitter1.Visible = false;
						this.browserPreview_collapsiblePanel.Visible = false;
						this.editor_collapsiblePanel.Visible = true;
						break;
				}
				// Stores the split position only after panel settings are loaded and while in
				// Split mode.
				this.SavePanelSettings();
			}
		}

		/// <summary>
		/// The constructor has usually applied the same mode already, so the setter returns early.
		/// That is why the split position is applied explicitly afterwards. The loaded flag is set
		/// last, so nothing is written back to preferences while loading.
		/// </summary>
		private void LoadPanelSettings()
		{
			PanelViewMode panelViewMode = PanelViewMode.Split;	//default
			try
			{
				string szLayout = Preference.FeatureSourceEditor.PanelViewMode.Value;
				panelViewMode = (PanelViewMode) Enum.Parse(typeof(PanelViewMode), szLayout);
			}
			catch (Exception /*e*/)
			{}
			this.PanelViewMode = panelViewMode;

			try
			{
				this.splitter1.SplitPosition = Preference.FeatureSourceEditor.SplitPosition.Value;
			}
			catch (Exception /*e*/)
			{
                this.splitter1.SplitPosition = 360;	//default
            }


			this.panelSettingsLoaded = true;
		}

		/// <summary>
		/// Only the split position is stored. The view mode preference is read here but never
		/// written.
		/// </summary>
		private void SavePanelSettings()
		{
			if (this.panelSettingsLoaded)
			{
				if (this.PanelViewMode == PanelViewMode.Split)
				{
					Preference.FeatureSourceEditor.SplitPosition.Value = this.splitter1.SplitPosition;
				}
			}
		}

		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			this.SavePanelSettings();
		}

		/// <summary>
		/// An empty size is skipped so clamping doesn't run against a zero-height control.
		/// </summary>
		private void FeatureSourceEditor_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.panelSettingsLoaded)
			{
				if (!this.Size.IsEmpty)
				{
					this.EnforceSplitterPosition();
				}
			}
		}

		/// <summary>
		/// Keeps at least MinExtra pixels on each side of the splitter. With height 600, MinExtra
		/// 25 and the splitter at Y 590, the space below is 10, so SplitPosition becomes 575. With
		/// the splitter at Y 10, SplitPosition becomes 25.
		/// </summary>
		private void EnforceSplitterPosition()
		{
			Size size = this.Size;
			if (size.Height - splitter1.Location.Y < splitter1.MinExtra)
			{
				splitter1.SplitPosition = this.Size.Height - splitter1.MinExtra;
			}
			else if (splitter1.Location.Y < splitter1.MinExtra)
			{
				splitter1.SplitPosition = splitter1.MinExtra;
			}
		}

        // Cache the data store we need to enumerate. If this hasn't changed
        // since the last enumeration, then there is no need to do it again
        private string cachedDataStoresConnectionString;
        /// <summary>
        /// Maps data-store names to the flag SetDataStoreConfiguration treats as "already exists".
        /// It is replaced whenever the connection string changes.
        /// </summary>
        private Dictionary<string, bool> cachedDataStores;
        /// <summary>
        /// Scratch session copy used for this document's feature classes.
        /// GetSessionFeatureSourceInfo creates it, PostSaveHook drops it and Close deletes it.
        /// </summary>
        private FeatureSourceInfo cachedSessionFeatureSource;
        /// <summary>
        /// Shared by all editors in the process and only ever incremented.
        /// </summary>
        private static int uniqueID = 0;


        /// <summary>
        /// Maps lowercase provider-name fragments to the parameter holding the data location.
        /// Filled lazily by GetEditorTypeName.
        /// </summary>
        private static Hashtable providerDataParmMap = null;
		/// <summary>
		/// True after a save to a different resource. PostSaveHook then resets the command handler.
		/// </summary>
		private bool saveAs = false;
    }
}
