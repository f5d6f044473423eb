/*
 * The constructor builds three numbered collapsible panels and gives the source list a filter that
 * accepts only .shp paths. RegisterControls and the checkbox handler send user edits to the model
 * as SetPropertyCommand objects. Model change events, initialization and refresh all read the
 * values back through UpdatePropertiesUI. The coordinate system box is read-only and is filled by
 * UpdateTextBoxCoordinateSystem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    /// <summary>
    /// Editor panel for a SHP load procedure (LoadProcedureEditor creates it for ".SHP"): source
    /// files, a target coordinate system with generalization and the choice to convert the files to
    /// SDF, and where to load. Generalization and ConvertToSdf are bound to the model through
    /// SetPropertyCommand, as the SQLite and SDF panels bind theirs.
    /// </summary>
    public class Shp : CustomEditorBase
    {
        private CollapsiblePanel collapsiblePanelSource;
        private SourceFilesControl sourceFilesControl;
        private CollapsiblePanel collapsiblePanelTransform;
        private Label labelUseThisCoordinateSystem;
        private TextBox textBoxCoordinateSystem;
        private Button buttonCoordinateSystemSelect;
        private Label labelGeneralize;
        private TextBox textBoxGeneralizePercentage;
        private Label labelPercent;
        private CheckBox checkBoxConvertToSdf;
        private CollapsiblePanel collapsiblePanelWhereToLoad;
        private LocationControl locationControl;
        private Panel panelInner;

        public Shp()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the source files control.
            sourceFilesControl.SetFilterStrategy(new ShpFilterStrategy());

            // Each title gets its step number, "1" to "3", as a format argument; the source title
            // and the coordinate system label also get the format name SHP.
            collapsiblePanelSource.Title = string.Format(LocalizedStrings.GetString("LoadProcedureEditors.SpecifySource"), "1", "SHP");
            collapsiblePanelTransform.Title = string.Format(LocalizedStrings.GetString("LoadProcedureEditors.TransformData"), "2");
            collapsiblePanelWhereToLoad.Title = string.Format(LocalizedStrings.GetString("LoadProcedureEditors.WhereToLoad"), "3");
            labelUseThisCoordinateSystem.Text = string.Format(LocalizedStrings.GetString("LoadProcedureEditors.CoordinateSystem"), "SHP");
            labelGeneralize.Text = LocalizedStrings.GetString("LoadProcedureEditors.GeneralizeData");
            checkBoxConvertToSdf.Text = LocalizedStrings.GetString("LoadProcedureEditors.ConvertToSdf");
        }

        /// <summary>
        /// Null when the editor's model is not a SHP proxy, because of the as cast.
        /// </summary>
        private ShpLoadProcedureProxy Model
        {
            get { return LoadProcedureEditor.Model as ShpLoadProcedureProxy; }
        }

        /// <summary>
        /// Lays the panels out by hand: source 160 pixels high, transform 128 and target 256, each
        /// collapsing to 18.
        /// </summary>
        private void InitializeComponent()
        {
            collapsiblePanelSource = new CollapsiblePanel();
            sourceFilesControl = new SourceFilesControl();
            collapsiblePanelTransform = new CollapsiblePanel();
            labelUseThisCoordinateSystem = new Label();
            textBoxCoordinateSystem = new TextBox();
            buttonCoordinateSystemSelect = new Button();
            labelGeneralize = new Label();
            textBoxGeneralizePercentage = new TextBox();
            labelPercent = new Label();
            checkBoxConvertToSdf = new CheckBox();
            collapsiblePanelWhereToLoad = new CollapsiblePanel();
            locationControl = new LocationControl();
            panelInner = new Panel();
            SuspendLayout();

            collapsiblePanelSource.Dock = DockStyle.Top;
            collapsiblePanelSource.CollapsedSize = new Size(664, 18);
            collapsiblePanelSource.UncollapsedSize = new Size(664, 160);
            collapsiblePanelSource.Size = collapsiblePanelSource.UncollapsedSize;
            sourceFilesControl.SetBounds(8, 24, 640, 128);
            sourceFilesControl.AllowFileReordering = false;
            collapsiblePanelSource.Controls.Add(sourceFilesControl);

            collapsiblePanelTransform.Dock = DockStyle.Top;
            collapsiblePanelTransform.CollapsedSize = new Size(664, 18);
            collapsiblePanelTransform.UncollapsedSize = new Size(664, 128);
            collapsiblePanelTransform.Size = collapsiblePanelTransform.UncollapsedSize;
            labelUseThisCoordinateSystem.SetBounds(8, 28, 200, 16);
            textBoxCoordinateSystem.SetBounds(208, 26, 360, 20);
            textBoxCoordinateSystem.ReadOnly = true;
            textBoxCoordinateSystem.TabStop = false;
            buttonCoordinateSystemSelect.SetBounds(574, 25, 28, 22);
            buttonCoordinateSystemSelect.Text = "...";
            buttonCoordinateSystemSelect.Click += new EventHandler(buttonCoordinateSystemSelect_Click);
            labelGeneralize.SetBounds(8, 60, 200, 16);
            textBoxGeneralizePercentage.SetBounds(208, 58, 60, 20);
            labelPercent.SetBounds(272, 60, 20, 16);
            labelPercent.Text = "%";
            checkBoxConvertToSdf.SetBounds(8, 90, 400, 20);
            checkBoxConvertToSdf.CheckedChanged += new EventHandler(checkBoxConvertToSdf_CheckedChanged);
            collapsiblePanelTransform.Controls.AddRange(new Control[] {
                labelUseThisCoordinateSystem, textBoxCoordinateSystem, buttonCoordinateSystemSelect,
                labelGeneralize, textBoxGeneralizePercentage, labelPercent, checkBoxConvertToSdf });

            collapsiblePanelWhereToLoad.Dock = DockStyle.Top;
            collapsiblePanelWhereToLoad.CollapsedSize = new Size(664, 18);
            collapsiblePanelWhereToLoad.UncollapsedSize = new Size(664, 256);
            collapsiblePanelWhereToLoad.Size = collapsiblePanelWhereToLoad.UncollapsedSize;
            locationControl.SetBounds(8, 24, 640, 224);
            collapsiblePanelWhereToLoad.Controls.Add(locationControl);

            // Docked to the top in reverse order: the source panel comes first.
            panelInner.Dock = DockStyle.Fill;
            panelInner.AutoScroll = true;
            panelInner.Controls.Add(collapsiblePanelWhereToLoad);
            panelInner.Controls.Add(collapsiblePanelTransform);
            panelInner.Controls.Add(collapsiblePanelSource);
            Controls.Add(panelInner);
            Name = "Shp";
            ResumeLayout(false);
        }

        protected override void RegisterControls()
        {
            // Edits in the generalization box reach the model as a SetPropertyCommand on
            // Generalization, with ParseGeneralizationInteger turning the text into the value.
            CommandHandler.FindCommandHandler(this).RegisterTextBoxControl(
                this.textBoxGeneralizePercentage,
                new SetPropertyCommand(this.Model, ShpLoadProcedureProxy.PROP_GENERALIZATION, LocalizedStrings.GetString("LoadProcedureEditors.GeneralizationChange")),
                new CommandHandler.TextBoxConverter(ParseGeneralizationInteger));
        }

        private void buttonCoordinateSystemSelect_Click(object sender, EventArgs e)
        {
            InvokeCoordinateSystemDialog();
        }

        private void checkBoxConvertToSdf_CheckedChanged(object sender, EventArgs e)
        {
            ShpLoadProcedureProxy model = Model;
            // Returns early when there is no model or the box already matches it. This also keeps
            // UpdatePropertiesUI, which sets Checked from the model, from adding a command for its
            // own change.
            if (model == null || model.ConvertToSdf == checkBoxConvertToSdf.Checked)
                return;
            CommandHandler.FindCommandHandler(this).AddCommand(new SetPropertyCommand(model,
                ShpLoadProcedureProxy.PROP_CONVERT_TO_SDF, checkBoxConvertToSdf.Checked,
                LocalizedStrings.GetString("LoadProcedureEditors.ConvertToSdfChange")));
        }

        protected internal override SourceFilesControl GetSourceFilesControl()
        {
            return this.sourceFilesControl;
        }

        protected internal override LocationControl GetLocationControl()
        {
            return this.locationControl;
        }

        public override void UpdateTextBoxCoordinateSystem(string coordSysDesc)
        {
            this.textBoxCoordinateSystem.Text = coordSysDesc;
        }

        protected internal override void HandleModelPropertyChanged(object sender, EventArgs e)
        {
            // Changes to Generalization or ConvertToSdf refresh both controls from the model;
            // other properties are left to the base class.
            base.HandleModelPropertyChanged(sender, e);
            PropertyChangeEventArgs pcArgs = e as PropertyChangeEventArgs;
            if (pcArgs == null)
                return;
            switch (pcArgs.Name)
            {
                case ShpLoadProcedureProxy.PROP_GENERALIZATION:
                case ShpLoadProcedureProxy.PROP_CONVERT_TO_SDF:
                    UpdatePropertiesUI();
                    break;
            }
        }

        public override void InitializeCustomProperties()
        {
            base.InitializeCustomProperties();
            UpdatePropertiesUI();
        }

        public override void RefreshCustomProperties()
        {
            base.RefreshCustomProperties();
            UpdatePropertiesUI();
        }

        private void UpdatePropertiesUI()
        {
            // Reads Model without a null check, so it expects a SHP proxy to be in place; the
            // Checked write raises CheckedChanged, whose guard then does nothing.
            this.textBoxGeneralizePercentage.Text = Model.Generalization.ToString();
            this.checkBoxConvertToSdf.Checked = Model.ConvertToSdf;
        }

        public override LoadProcedureSerializer GetSerializer()
        {
            return new ShpSerializer();
        }

        private class ShpFilterStrategy : IFilterStrategy
        {
            public string GetFilter()
            {
                return LocalizedStrings.GetString("LoadProcedureEditors.ShpFilesFilter");
            }

            public bool IsDroppable(string[] draggedFilepaths)
            {
                // True when any dragged path ends in .shp, in any case: "a.SHP" with "a.dbf" is
                // accepted, while an empty array is not.
                foreach (string filepath in draggedFilepaths)
                {
                    if (IsShpFile(filepath))
                        return true;
                }
                return false;
            }

            public bool IsValidFileExt(string filepath)
            {
                return IsShpFile(filepath);
            }

            public bool IsValidFile(string filepath)
            {
                // Judges only the extension; the file's content is not opened.
                return IsShpFile(filepath);
            }

            private static bool IsShpFile(string filepath)
            {
                return string.Equals(System.IO.Path.GetExtension(filepath), ".shp", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
