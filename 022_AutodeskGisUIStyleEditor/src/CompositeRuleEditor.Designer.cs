using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.StylePreview;

namespace Autodesk.Gis.UI.StyleEditor
{
    partial class CompositeRuleEditor
    {
        private IContainer components;
        private GeometrySwitcher geometrySwitcher;
        private Panel panelOkCancel;
        private Button buttonOK;
        private Button buttonCancel;
        private Panel panelAnnotation;
        private CompositeSymbolizationEditor compositeSymbolizationEditor;
        private Panel panelPreview;
        private Label labelPreview;
        private Button buttonHelp;
        private StyleAndLabelSwitcher styleAndLabelSwitcher;
        private Panel panelPreviewInner;
        private SymbolizationPreview symbolizationPreview;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CompositeRuleEditor));
            this.panelOkCancel = new Panel();
            this.buttonHelp = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.panelAnnotation = new Panel();
            this.panelPreview = new Panel();
            this.labelPreview = new Label();
            this.panelPreviewInner = new Panel();
            this.symbolizationPreview = new SymbolizationPreview();
            this.compositeSymbolizationEditor = new CompositeSymbolizationEditor();
            this.styleAndLabelSwitcher = new StyleAndLabelSwitcher();
            this.geometrySwitcher = new GeometrySwitcher();
            this.panelOkCancel.SuspendLayout();
            this.panelAnnotation.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.panelPreviewInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOkCancel
            // 
            resources.ApplyResources(this.panelOkCancel, "panelOkCancel");
            this.panelOkCancel.Controls.Add(this.buttonHelp);
            this.panelOkCancel.Controls.Add(this.buttonOK);
            this.panelOkCancel.Controls.Add(this.buttonCancel);
            this.panelOkCancel.Name = "panelOkCancel";
            this.panelOkCancel.TabStop = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panelAnnotation
            // 
            resources.ApplyResources(this.panelAnnotation, "panelAnnotation");
            this.panelAnnotation.Controls.Add(this.panelPreview);
            this.panelAnnotation.Controls.Add(this.compositeSymbolizationEditor);
            this.panelAnnotation.Name = "panelAnnotation";
            this.panelAnnotation.TabStop = true;
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Controls.Add(this.panelPreviewInner);
            this.panelPreview.Controls.Add(this.labelPreview);
            this.panelPreview.Name = "panelPreview";
            // 
            // labelPreview
            // 
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            // 
            // panelPreviewInner
            // 
            resources.ApplyResources(this.panelPreviewInner, "panelPreviewInner");
            this.panelPreviewInner.Controls.Add(this.symbolizationPreview);
            this.panelPreviewInner.Name = "panelPreviewInner";
            // 
            // symbolizationPreview
            // 
            this.symbolizationPreview.BackgroundColor = Color.White;
            this.symbolizationPreview.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.symbolizationPreview, "symbolizationPreview");
            this.symbolizationPreview.Name = "symbolizationPreview";
            this.symbolizationPreview.ShowSymbols = ShowSymbolsFor.Style;
            this.symbolizationPreview.TabStop = false;
            // 
            // compositeSymbolizationEditor
            // 
            resources.ApplyResources(this.compositeSymbolizationEditor, "compositeSymbolizationEditor");
            this.compositeSymbolizationEditor.MinimumSize = new Size(340, 0);
            this.compositeSymbolizationEditor.Name = "compositeSymbolizationEditor";
            // 
            // styleAndLabelSwitcher
            // 
            resources.ApplyResources(this.styleAndLabelSwitcher, "styleAndLabelSwitcher");
            this.styleAndLabelSwitcher.MinimumSize = new Size(300, 0);
            this.styleAndLabelSwitcher.Name = "styleAndLabelSwitcher";
            // 
            // geometrySwitcher
            // 
            resources.ApplyResources(this.geometrySwitcher, "geometrySwitcher");
            this.geometrySwitcher.MinimumSize = new Size(326, 0);
            this.geometrySwitcher.Name = "geometrySwitcher";
            // 
            // CompositeRuleEditor
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelOkCancel);
            this.Controls.Add(this.panelAnnotation);
            this.Controls.Add(this.styleAndLabelSwitcher);
            this.Controls.Add(this.geometrySwitcher);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CompositeRuleEditor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.panelOkCancel.ResumeLayout(false);
            this.panelAnnotation.ResumeLayout(false);
            this.panelAnnotation.PerformLayout();
            this.panelPreview.ResumeLayout(false);
            this.panelPreview.PerformLayout();
            this.panelPreviewInner.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
