using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.Forms;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.CoordSys;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Preference = Autodesk.MisaLor.Studio.UI.Preference;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
	/// <summary>
	/// Custom resource editors need to inherit from this class.
	/// </summary>
	[ToolboxItem(false)]
	public class CustomEditorBase : System.Windows.Forms.UserControl
    {
        #region Private Fields
        
        private CoordinateSystemSelector coordinateSystemSelectorDialog;
        private System.ComponentModel.Container components;

        private LoadProcedureEditor loadProcedureEditor;
        private bool registered;

        /// <summary>
        /// Default coordinate system: a non-earth local system in meters with X east and Y north.
        /// It is used when the model has no coordinate system.
        /// </summary>
        internal const String CoordSysArbXYMeters = "LOCAL_CS[\"Non-Earth (Meter)\",LOCAL_DATUM[\"Local Datum\",0],UNIT[\"Meter\", 1],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH]]";

        #endregion

        #region Constructor, Dispose Methods

        /// <summary>
        /// Constructs a new CustomEditorBase.
        /// </summary>
        public CustomEditorBase()
		{
			InitializeComponent();
            coordinateSystemSelectorDialog = new CoordinateSystemSelector();
		}

        /// <summary>
		/// Registers the display controls with the model.
		/// </summary>
		protected virtual void RegisterControls() { }

        /// <summary>
        /// Makes pending changes permanent.  Implementation of this function should clean
        /// up any allocated resources.
        /// </summary>
        public virtual void EndEditing()
        {
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The selector dialog is released on an explicit Dispose only, never from the
            // finalizer thread, and the field is nulled so a second Dispose does nothing.
            if (disposing && coordinateSystemSelectorDialog != null)
            {
                coordinateSystemSelectorDialog.Dispose();
                coordinateSystemSelectorDialog = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
		}

        #endregion

        #region Component Designer Generated Code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // CustomEditorBase
            // 
            this.Name = "CustomEditorBase";
            this.ParentChanged += new System.EventHandler(this.CustomEditorBase_ParentChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #region Methods to Update Display Controls from Tree Control

        /// <summary>
        /// After the coordinate system text is refreshed, every property change is also passed to
        /// the location control, if the derived editor supplies one.
        /// </summary>
        protected internal virtual void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            if (e is PropertyChangeEventArgs)
            {
                PropertyChangeEventArgs args = e as PropertyChangeEventArgs;
                switch (args.Name)
                {
                    case LoadProcedureProxy.PROP_COORDINATESYSTEM:
                        // The description is rebuilt from the model rather than from args, so the
                        // text box shows the stored value.
                        UpdateTextBoxCoordinateSystem(CsWktToDescription(Model.CoordinateSystem));
                        break;
                    default:
                        break;
                }
            }

            LocationControl locationControl = GetLocationControl();

            if (locationControl != null)
            {
                locationControl.HandleModelPropertyChanged(sender, e);
            }
        }

        protected internal virtual void HandleModelSourceFilesChanged(object sender, EventArgs e)
        {
            SourceFilesControl sourceFilesControl = GetSourceFilesControl();
            if (sourceFilesControl != null)
            {
                sourceFilesControl.HandleModelSourceFilesChanged(sender, e);
            }
        }

        protected internal virtual SourceFilesControl GetSourceFilesControl()
        {
            return null;
        }

        protected internal virtual LocationControl GetLocationControl()
        {
            return null;
        }

        /// <summary>
        /// Gets a coordinate system description string (e.g. LL84) from a WKT string.
        /// </summary>
        /// <param name="wkt">The WKT string.</param>
        /// <returns>The description string.</returns>
        public string CsWktToDescription(string wkt)
        {
            string description = string.Empty;
            // A null WKT gives an empty description instead of building a coordinate system
            // object.
            if (wkt != null)
            {
                Autodesk.Gis.CoordinateSystems.MapCoordinateSystem coordinateSystem = new Autodesk.Gis.CoordinateSystems.MapCoordinateSystem(wkt);
                if (coordinateSystem != null)
                {
                    // Example: code LL84 with description "WGS84" yields "LL84 (WGS84)".
                    description = coordinateSystem.Code + " (" + coordinateSystem.Description + ")";
                }
            }

            return description;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Invokes the coordinate system selector dialog.
        /// </summary>
        protected void InvokeCoordinateSystemDialog()
        {
            // An empty model value opens the dialog on the local meter system instead of an empty
            // selection.
            coordinateSystemSelectorDialog.CoordinateSystem =  Model.CoordinateSystem == "" ? CoordSysArbXYMeters : Model.CoordinateSystem;

            if (coordinateSystemSelectorDialog.ShowDialog() == DialogResult.OK)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                // The change goes through the command handler rather than being set directly, so
                // it can be undone and still raises PropertyChanged through the proxy.
                SetPropertyCommand command = new SetPropertyCommand(Model, LoadProcedureProxy.PROP_COORDINATESYSTEM, coordinateSystemSelectorDialog.CoordinateSystem, LocalizedStrings.GetString("UI.CoordSysChanged"));
                handler.AddCommand(command);
            }
        }

        /// <summary>
        /// Gets the parent load procedure editor.
        /// </summary>
        protected LoadProcedureEditor LoadProcedureEditor
        {
            get
            {
                // The parent editor is found once by walking up the control chain and then cached;
                // while none is found the lookup is retried on each call and null is returned.
                if (loadProcedureEditor == null)
                {
                    Control tmp = this;
                    while (tmp != null)
                    {
                        if (tmp is LoadProcedureEditor)
                        {
                            break;
                        }
                        tmp = tmp.Parent;
                    }

                    if (tmp != null)
                    {
                        loadProcedureEditor = (LoadProcedureEditor)tmp;
                    }
                }

                return loadProcedureEditor;
            }
        }

        #endregion

        #region Private Methods for Updating Tree Nodes



        private LoadProcedureProxy Model
        {
            // Throws if this control is not yet placed inside a LoadProcedureEditor.
            get { return this.LoadProcedureEditor.Model; }
        }

        #endregion

        #region Methods to Update Editor Controls from Tree Control

		/// <summary>
		/// Updates the coordinate system control with data from the underlying model.
		/// </summary>
		/// <param name="coordSysDesc">The coordinate system description.</param>
        public virtual void UpdateTextBoxCoordinateSystem(string coordSysDesc)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes the load procedure.
        /// </summary>
        public virtual void Execute()
        {
            // check the package size, a too big size will cause a crash

            bool needExecute = true;

            // A source file total over the configured limit asks the user first; answering No
            // cancels the run and leaves the save flag untouched.
            if (IsLargeAmountOfData())
            {
                String text = LocalizedStrings.GetString("CustomEditorBase.PackageMayBeTooBig");
                // The localized text stores line breaks as the two characters backslash and n,
                // which are turned into real newlines here.
                text = text.Replace("\\n", "\n");
                
                String caption = Application.ProductName;

                if (MessageBox.Show(ParentForm, text, caption, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    needExecute = false;
                }
            }

            if (needExecute)
            {
                // Marked as needing a save before running, so the document is flagged even if
                // Execute then throws.
                LoadProcedureEditor.NeedsSave = true;

                if (Model != null)
                {
                    Model.Execute(MisaLorStudio.GetInstance().SiteConnection, Preference.LayerEditor.EnhancedStyle.Value);
                }

                // An empty undoable command is recorded after the run, presumably marking a change
                // point in the command history.
                LoadProcedureEditor.GetCommandHandler().AddCommand(new UndoableCommand(""));
            }
        }

        /// <summary>
        /// Checks whether the total size of the selected source files exceeds the upload size warning limit.
        /// </summary>
        /// <returns>
        /// True, if the source files exceed the warning limit.
        /// </returns>
        protected virtual bool IsLargeAmountOfData()
        {
            // The preference is in MB and the file total is in KB, so it is multiplied by 1024;
            // for example a limit of 100 means 102400 KB.
            return GetSourceFilesSize() > (Preference.UploadSizeWarningLimit.Value * 1024);
        }

        /// <summary>
        /// Gets the total size of all the source files in KB.
        /// </summary>
        /// <returns>Size in KB.</returns>
        protected long GetSourceFilesSize()
        {
            long size = 0;

            int count = Model.SourceFilesCount();
            for (int i = 0; i < count; i++)
            {
                string fileName = Model.SourceFilesGetItem(i);

                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);

                    long oldSize = size;
                    // Each file is rounded down to whole KB before summing, so files under 1 KB
                    // add nothing; 1500 bytes count as 1 KB.
                    size = size + fileInfo.Length / 1024;

                    // check for possible overflow
                    if (size < oldSize)
                    {
                        // When the sum wraps negative, the larger of the two values is kept so the
                        // total does not drop below either of them.
                        size = Math.Max(oldSize, fileInfo.Length / 1024);
                    }
                }
                catch (Exception) { }
            }
            return size;
        }

        private void CustomEditorBase_ParentChanged(object sender, EventArgs e)
        {
            // Controls are registered only the first time a parent is assigned; later reparenting
            // does not register them again.
            if (this.Parent != null && !registered)
            {
                registered = true;
                RegisterControls();
            }
        }

        protected object ParseGeneralizationInteger(string intText)
        {
            int retVal = 0;

            if (intText != null && intText.Length > 0)
            {
                try
                {
                    retVal = Conversion.LocaleSpecificStringToInteger(intText);
                    // Only values 0 to 100 are accepted; an empty or null text gives 0 without a
                    // check.
                    if (retVal < 0 || retVal > 100)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception except)
                {
                    String message;

                    message = String.Format(LocalizedStrings.GetString("TextBox.OutOfRangeInvalidIntegerMessage"),
                                            "0",
                                            "100");

                    // The warning is shown here and the exception is then rethrown, so the caller
                    // must still handle the failure.
                    MessageBox.Show(this, message, LocalizedStrings.GetString("TextBox.InvalidNumberTitle"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    
                    throw except;
                }
            }

            return retVal;
        }

        #endregion

        public virtual void InitializeCustomProperties()
        {
            // Fresh procedures start in the local meter system and generate both data sources and
            // layers into localized default folders.
            Model.CoordinateSystem = CoordSysArbXYMeters;
            Model.GenerateSpatialDataSources = true;
            Model.SpatialDataSourcesFolder = LocalizedStrings.GetString("LoadProcedureEditors.SpatialDataSourcesFolder");
            Model.GenerateLayers = true;
            Model.LayersFolder = LocalizedStrings.GetString("LoadProcedureEditors.LayersFolder");
        }

        /// <summary>
        /// Updates all the properties that have a relation to the source file selection
        /// Will normally be called after the source file selection has been changed
        /// </summary>
        public virtual void RefreshCustomProperties()
        {
        }

        public virtual LoadProcedureSerializer GetSerializer()
        {
            return null;
        }
    }
}
