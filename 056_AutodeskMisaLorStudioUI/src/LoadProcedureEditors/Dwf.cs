/*
 * Builds a Windows Forms editor for a DWF load procedure, with three collapsible sections (source
 * files, coordinate-system transform and where to load) stacked in a panel inside a custom scroll
 * panel. The constructor builds the controls, gives the source list a strategy that accepts only
 * .dwf files, sets the scroll minimum and fills in the localized section titles. Expanding or
 * collapsing any section recomputes the scroll panel's minimum height from the where-to-load
 * section. Resizing re-widths the coordinate text field and lines the other controls up with the
 * browse button's right edge.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.IO;
using Autodesk.Gis.DwfToolkit;
using Autodesk.MisaLor.Studio.Load.Serializer;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    public class Dwf : CustomEditorBase
    {
        /// <summary>
        /// Added to the where-to-load section's top when it is expanded; a top of 260 gives a
        /// scroll minimum of 492.
        /// </summary>
        const int CUSTOM_SCROLLHEIGHT_OFFSET = 232;

        private SourceFilesControl sourceFilesControl;      
        private Label labelCoordinateSystem;
        private TextBox textBoxCoordinateSystem;
        private Button buttonCoordinateSystem;
        private LocationControl locationControl;
        private CollapsiblePanel collapsiblePanelWhereToLoad;
        private HelpProvider helpProvider;
        private CollapsiblePanel collapsiblePanelSourceDWFs;
        private CollapsiblePanel collapsiblePanelTransform;        
        private System.ComponentModel.Container components = null;
        private Panel panelInner;
        private CustomScrollPanel customScrollPanelDwf;
        private Panel panelTextField;

        public Dwf()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because sourceFilesControl is created there.
            sourceFilesControl.SetFilterStrategy(new DwfFilterStrategy());
            // Replaces the fixed minimum of 500 set in InitializeComponent with one based on the
            // current layout.
            SetMinCustomScrollPanelHeight();
            GetCommonLoadProcedureStrings();
            this.helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        private void GetCommonLoadProcedureStrings()
        {
            // The second format argument is the step number, so the sections read 1, 2 and 3 from
            // source to load target.
            collapsiblePanelSourceDWFs.Title = String.Format(LocalizedStrings.GetString("LoadProcedureEditors.SpecifySource"), "1", "DWF");
            collapsiblePanelTransform.Title = String.Format(LocalizedStrings.GetString("LoadProcedureEditors.TransformData"), "2");            
            collapsiblePanelWhereToLoad.Title = String.Format(LocalizedStrings.GetString("LoadProcedureEditors.WhereToLoad"), "3");            
            labelCoordinateSystem.Text = String.Format(LocalizedStrings.GetString("LoadProcedureEditors.CoordinateSystem"), "DWF");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {                
                components.Dispose();
            }        
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dwf));
            this.collapsiblePanelSourceDWFs = new CollapsiblePanel();
            this.sourceFilesControl = new SourceFilesControl();
            this.collapsiblePanelTransform = new CollapsiblePanel();
            this.panelTextField = new System.Windows.Forms.Panel();
            this.textBoxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.buttonCoordinateSystem = new System.Windows.Forms.Button();
            this.labelCoordinateSystem = new System.Windows.Forms.Label();
            this.collapsiblePanelWhereToLoad = new CollapsiblePanel();
            this.locationControl = new LocationControl();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.panelInner = new System.Windows.Forms.Panel();
            this.customScrollPanelDwf = new CustomScrollPanel();
            this.collapsiblePanelSourceDWFs.SuspendLayout();
            this.collapsiblePanelTransform.SuspendLayout();
            this.panelTextField.SuspendLayout();
            this.collapsiblePanelWhereToLoad.SuspendLayout();
            this.panelInner.SuspendLayout();
            this.customScrollPanelDwf.SuspendLayout();
            this.SuspendLayout();
            // 
            // collapsiblePanelSourceDWFs
            // 
            this.collapsiblePanelSourceDWFs.CollapsedSize = new System.Drawing.Size(520, 18);
            this.collapsiblePanelSourceDWFs.Controls.Add(this.sourceFilesControl);
            resources.ApplyResources(this.collapsiblePanelSourceDWFs, "collapsiblePanelSourceDWFs");
            this.collapsiblePanelSourceDWFs.HelpKeyword = "HelpID_LoadProcedureEditors_DWF_SpecifySource.htm";
            this.collapsiblePanelSourceDWFs.Name = "collapsiblePanelSourceDWFs";
            this.helpProvider.SetShowHelp(this.collapsiblePanelSourceDWFs, ((bool)(resources.GetObject("collapsiblePanelSourceDWFs.ShowHelp"))));
            this.collapsiblePanelSourceDWFs.UncollapsedSize = new System.Drawing.Size(520, 160);
            this.collapsiblePanelSourceDWFs.ExpandedChanged += new System.EventHandler(this.collapsiblePanelSourceDWFs_ExpandedChanged);
            // 
            // sourceFilesControl
            // 
            this.sourceFilesControl.AllowFileReordering = false;
            resources.ApplyResources(this.sourceFilesControl, "sourceFilesControl");
            this.sourceFilesControl.Name = "sourceFilesControl";
            this.helpProvider.SetShowHelp(this.sourceFilesControl, ((bool)(resources.GetObject("sourceFilesControl.ShowHelp"))));
            // 
            // collapsiblePanelTransform
            // 
            this.collapsiblePanelTransform.CollapsedSize = new System.Drawing.Size(520, 18);
            this.collapsiblePanelTransform.Controls.Add(this.panelTextField);
            this.collapsiblePanelTransform.Controls.Add(this.buttonCoordinateSystem);
            this.collapsiblePanelTransform.Controls.Add(this.labelCoordinateSystem);
            resources.ApplyResources(this.collapsiblePanelTransform, "collapsiblePanelTransform");
            this.collapsiblePanelTransform.HelpKeyword = "HelpID_LoadProcedureEditors_DWF_Transform.htm";
            this.collapsiblePanelTransform.Name = "collapsiblePanelTransform";
            this.helpProvider.SetShowHelp(this.collapsiblePanelTransform, ((bool)(resources.GetObject("collapsiblePanelTransform.ShowHelp"))));
            this.collapsiblePanelTransform.UncollapsedSize = new System.Drawing.Size(520, 72);
            this.collapsiblePanelTransform.ExpandedChanged += new System.EventHandler(this.collapsiblePanelTransform_ExpandedChanged);
            // 
            // panelTextField
            // 
            this.panelTextField.Controls.Add(this.textBoxCoordinateSystem);
            resources.ApplyResources(this.panelTextField, "panelTextField");
            this.panelTextField.Name = "panelTextField";
            this.helpProvider.SetShowHelp(this.panelTextField, ((bool)(resources.GetObject("panelTextField.ShowHelp"))));
            // 
            // textBoxCoordinateSystem
            // 
            resources.ApplyResources(this.textBoxCoordinateSystem, "textBoxCoordinateSystem");
            this.textBoxCoordinateSystem.Name = "textBoxCoordinateSystem";
            this.textBoxCoordinateSystem.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.textBoxCoordinateSystem, ((bool)(resources.GetObject("textBoxCoordinateSystem.ShowHelp"))));
            this.textBoxCoordinateSystem.TabStop = false;
            // 
            // buttonCoordinateSystem
            // 
            resources.ApplyResources(this.buttonCoordinateSystem, "buttonCoordinateSystem");
            this.buttonCoordinateSystem.Name = "buttonCoordinateSystem";
            this.helpProvider.SetShowHelp(this.buttonCoordinateSystem, ((bool)(resources.GetObject("buttonCoordinateSystem.ShowHelp"))));
            this.buttonCoordinateSystem.Click += new System.EventHandler(this.buttonCoordinateSystem_Click);
            // 
            // labelCoordinateSystem
            // 
            resources.ApplyResources(this.labelCoordinateSystem, "labelCoordinateSystem");
            this.labelCoordinateSystem.Name = "labelCoordinateSystem";
            this.helpProvider.SetShowHelp(this.labelCoordinateSystem, ((bool)(resources.GetObject("labelCoordinateSystem.ShowHelp"))));
            // 
            // collapsiblePanelWhereToLoad
            // 
            this.collapsiblePanelWhereToLoad.CollapsedSize = new System.Drawing.Size(520, 18);
            this.collapsiblePanelWhereToLoad.Controls.Add(this.locationControl);
            resources.ApplyResources(this.collapsiblePanelWhereToLoad, "collapsiblePanelWhereToLoad");
            this.collapsiblePanelWhereToLoad.HelpKeyword = "HelpID_LoadProcedureEditors_DWF_WhereLoad.htm";
            this.collapsiblePanelWhereToLoad.Name = "collapsiblePanelWhereToLoad";
            this.helpProvider.SetShowHelp(this.collapsiblePanelWhereToLoad, ((bool)(resources.GetObject("collapsiblePanelWhereToLoad.ShowHelp"))));
            this.collapsiblePanelWhereToLoad.UncollapsedSize = new System.Drawing.Size(520, 288);
            this.collapsiblePanelWhereToLoad.ExpandedChanged += new System.EventHandler(this.collapsiblePanelWhereToLoad_ExpandedChanged);
            // 
            // locationControl
            // 
            resources.ApplyResources(this.locationControl, "locationControl");
            this.locationControl.Name = "locationControl";
            this.helpProvider.SetShowHelp(this.locationControl, ((bool)(resources.GetObject("locationControl.ShowHelp"))));
             // 
             // panelInner
             // 
            resources.ApplyResources(this.panelInner, "panelInner");
            this.panelInner.Controls.Add(this.collapsiblePanelWhereToLoad);
            this.panelInner.Controls.Add(this.collapsiblePanelTransform);
            this.panelInner.Controls.Add(this.collapsiblePanelSourceDWFs);
            this.panelInner.Name = "panelInner";
            this.helpProvider.SetShowHelp(this.panelInner, ((bool)(resources.GetObject("panelInner.ShowHelp"))));
            this.panelInner.SizeChanged += new System.EventHandler(this.panelInner_SizeChanged);
            // 
            // customScrollPanelDwf
            // 
            this.customScrollPanelDwf.Controls.Add(this.panelInner);
            resources.ApplyResources(this.customScrollPanelDwf, "customScrollPanelDwf");
            this.customScrollPanelDwf.MinCustomScrollHeight = 500;
            this.customScrollPanelDwf.MinCustomScrollWidth = 500;
            this.customScrollPanelDwf.Name = "customScrollPanelDwf";
            this.helpProvider.SetShowHelp(this.customScrollPanelDwf, ((bool)(resources.GetObject("customScrollPanelDwf.ShowHelp"))));
            // 
            // Dwf
            // 
            this.Controls.Add(this.customScrollPanelDwf);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "Dwf";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.Dwf_Resize);
            this.collapsiblePanelSourceDWFs.ResumeLayout(false);
            this.collapsiblePanelTransform.ResumeLayout(false);
            this.collapsiblePanelTransform.PerformLayout();
            this.panelTextField.ResumeLayout(false);
            this.panelTextField.PerformLayout();
            this.collapsiblePanelWhereToLoad.ResumeLayout(false);
            this.panelInner.ResumeLayout(false);
            this.customScrollPanelDwf.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void buttonCoordinateSystem_Click(object sender, EventArgs e)
        {            
            InvokeCoordinateSystemDialog();
        }
             
        /// <summary>
        /// Uses only the where-to-load section, because expanding the sections above it moves its
        /// Top, which is why every ExpandedChanged handler calls this.
        /// </summary>
        private void SetMinCustomScrollPanelHeight()
        {            
            if (collapsiblePanelWhereToLoad.Expanded)
            {                
                customScrollPanelDwf.MinCustomScrollHeight = collapsiblePanelWhereToLoad.Top + CUSTOM_SCROLLHEIGHT_OFFSET;
            }
            else
            {                
                // When collapsed, only the header height counts, for example a top of 260 plus 18
                // gives 278.
                customScrollPanelDwf.MinCustomScrollHeight = (collapsiblePanelWhereToLoad.Top) + collapsiblePanelWhereToLoad.CollapsedSize.Height;                
            }
        }

        private void panelInner_SizeChanged(object sender, EventArgs e)
        {            
            customScrollPanelDwf.EnforcePanelInnerSize();
        }

       
        private void collapsiblePanelWhereToLoad_ExpandedChanged(object sender, EventArgs e)
        {            
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelTransform_ExpandedChanged(object sender, EventArgs e)
        {            
            SetMinCustomScrollPanelHeight();
        }

        private void collapsiblePanelSourceDWFs_ExpandedChanged(object sender, EventArgs e)
        {            
            SetMinCustomScrollPanelHeight();
        }

        /// <summary>
        /// Width must be set before the button moves, and the button must move before the last two
        /// widths, since each step reads the previous result.
        /// </summary>
        private void Dwf_Resize(object sender, EventArgs e)
        {
            panelInner.SuspendLayout();

            // For example, an inner width of 600, a right margin of 20 and a left of 120 give 460,
            // unless MaxTextFieldWidth is smaller.
            int width = panelInner.Width - MisaLorStudio.TextFieldRightMargin - panelTextField.Left;
            if (width > MisaLorStudio.MaxTextFieldWidth)
            {
                width = MisaLorStudio.MaxTextFieldWidth;
            }
            panelTextField.Width = width;
            buttonCoordinateSystem.Left = (panelTextField.Left + panelTextField.Width) + MisaLorStudio.BrowseButtonSpacing;
            // Stretches both controls so their right edges match the browse button's right edge.
            sourceFilesControl.Width = (buttonCoordinateSystem.Left + buttonCoordinateSystem.Width) - sourceFilesControl.Left;
            locationControl.Width = (buttonCoordinateSystem.Left + buttonCoordinateSystem.Width) - locationControl.Left;

            panelInner.ResumeLayout();
        }
            
        protected internal override SourceFilesControl GetSourceFilesControl()
        {
            return sourceFilesControl;            
        }

        protected internal override LocationControl GetLocationControl()
        {
            return locationControl;
        }

        /// <summary>
        /// The text box is read-only, so in this class its text is set only through this method.
        /// </summary>
        public override void UpdateTextBoxCoordinateSystem(string coordSysDesc)
        {
            textBoxCoordinateSystem.Text = coordSysDesc;
        }

        /// <summary>
        /// Returns a new serializer on every call.
        /// </summary>
        public override LoadProcedureSerializer GetSerializer()
        {
            return new DwfSerializer();
        }


        /// <summary>
        /// Gives the shared source-file control its DWF rules: a dialog filter, a drop test, an
        /// extension test and a content test.
        /// </summary>
        private class DwfFilterStrategy : IFilterStrategy
        {
            public string GetFilter()
            {
                return LocalizedStrings.GetString("LoadProcedureEditors.DwfFilesFilter");
            }

            /// <summary>
            /// Returns true as soon as one dragged path ends in .dwf; an empty array returns false.
            /// </summary>
            public bool IsDroppable(string[] draggedFilepaths)
            {
                bool valid = false;                
                foreach (string filepath in draggedFilepaths)
                {
                    valid = this.IsDwfFile(filepath);
                    if (valid)
                    {
                        break;
                    }
                }
                return valid;
            }

            public bool IsValidFileExt(string filepath)
            {
                return IsDwfFile(filepath);
            }
            
            /// <summary>
            /// Unlike IsValidFileExt, this asks DwfUtilities whether the file itself is supported,
            /// not only its extension.
            /// </summary>
            public bool IsValidFile(string filepath)
            {                
                return IsSupportedDwfFile(filepath);
            }

            private bool IsDwfFile(string filepath)
            {
                FileInfo fileInfo = new FileInfo(filepath);
                // Extension includes the dot, and lowering it with the invariant culture lets
                // ".DWF" match.
                string fileExt = fileInfo.Extension.ToLower(CultureInfo.InvariantCulture);

                return (fileExt == ".dwf");
            }

             private bool IsSupportedDwfFile(string filepath)
             {                
                 return DwfUtilities.IsSupportedDwf(filepath);
             }
        }
    }
}
