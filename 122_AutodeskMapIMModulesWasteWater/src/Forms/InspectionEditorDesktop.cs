/*
 * Windows Forms host for the inspection editor: it builds an InspectionEditor from the owning
 * control and shared helper, docks it to fill its whole area, and forwards current-inspection
 * queries to it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    /// <summary>
    /// Desktop implementation of inspection editor control.
    /// </summary>
    public class InspectionEditorDesktop : UserControl, IInspectionEditor, IControl
    {
        #region Constructors and destructors

        public InspectionEditorDesktop(
            InspectionEditorControl owner, InspectionEditorHelper helper)
        {
            this.InitializeComponent();

            this.owner = owner;

            // The owner and helper are the same objects the owning control keeps, so the editor
            // shares the helper's dialog with it.
            this.inspectionEditor = new InspectionEditor(owner, this, helper);
            this.inspectionEditor.Dock = DockStyle.Fill;
            this.Controls.Add(this.inspectionEditor);
        }

        #endregion

        #region Properties
        public InspectionEditor InspectionEditor
        {
            get { return this.inspectionEditor; }
        }

        public Autodesk.Map.IM.Forms.Control Owner
        {
            get { return this.owner; }
        }
        #endregion

        #region Public member functions
        public SectionInspection GetCurrentInspection()
        {
            // Returns null rather than throwing when no editor exists.
            return this.inspectionEditor != null ? this.inspectionEditor.GetCurrentInspection() : null;
        }

        #endregion

        #region Fields

        private InspectionEditor inspectionEditor;
        private InspectionEditorControl owner;
        private IContainer components;

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on explicit disposal; child controls such
            // as the editor are disposed by the base UserControl.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Sets DPI-based scaling at 96 dpi and a default size of 1024 by 768, with layout
        /// suspended during setup and resumed without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InspectionEditorDesktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "InspectionEditorDesktop";
            this.Size = new System.Drawing.Size(1024, 768);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
