namespace Autodesk.Gis.UI.StyleEditor
{
    partial class ThemingCompositeSymbolizationEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingCompositeSymbolizationEditor));
            this.panelUnitsAndSizeContext = new System.Windows.Forms.Panel();
            this.labelUnits = new System.Windows.Forms.Label();
            this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.radioButtonMap = new System.Windows.Forms.RadioButton();
            this.radioButtonDevice = new System.Windows.Forms.RadioButton();
            this.labelSizeContext = new System.Windows.Forms.Label();
            this.panelSymbolEditor = new System.Windows.Forms.Panel();
            this.symbolInstanceEditor = new Autodesk.Gis.UI.StyleEditor.ThemingSymbolInstanceEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.symbolInstanceCollectionEditor = new Autodesk.Gis.UI.StyleEditor.ThemingSymbolInstanceCollectionEditor();
            this.panelUnitsAndSizeContext.SuspendLayout();
            this.panelSymbolEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUnitsAndSizeContext
            // 
            this.panelUnitsAndSizeContext.Controls.Add(this.labelUnits);
            this.panelUnitsAndSizeContext.Controls.Add(this.unitComboBox);
            this.panelUnitsAndSizeContext.Controls.Add(this.radioButtonMap);
            this.panelUnitsAndSizeContext.Controls.Add(this.radioButtonDevice);
            this.panelUnitsAndSizeContext.Controls.Add(this.labelSizeContext);
            resources.ApplyResources(this.panelUnitsAndSizeContext, "panelUnitsAndSizeContext");
            this.panelUnitsAndSizeContext.Name = "panelUnitsAndSizeContext";
            // 
            // labelUnits
            // 
            resources.ApplyResources(this.labelUnits, "labelUnits");
            this.labelUnits.Name = "labelUnits";
            // 
            // unitComboBox
            // 
            resources.ApplyResources(this.unitComboBox, "unitComboBox");
            this.unitComboBox.Name = "unitComboBox";
            this.unitComboBox.SelectedItem = default(Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit);
            this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitComboBox.Tooltip = "";
            this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
            // 
            // radioButtonMap
            // 
            resources.ApplyResources(this.radioButtonMap, "radioButtonMap");
            this.radioButtonMap.Name = "radioButtonMap";
            this.radioButtonMap.UseVisualStyleBackColor = true;
            this.radioButtonMap.CheckedChanged += new System.EventHandler(this.radioButtonSizeContext_CheckedChanged);
            // 
            // radioButtonDevice
            // 
            resources.ApplyResources(this.radioButtonDevice, "radioButtonDevice");
            this.radioButtonDevice.Checked = true;
            this.radioButtonDevice.Name = "radioButtonDevice";
            this.radioButtonDevice.TabStop = true;
            this.radioButtonDevice.UseVisualStyleBackColor = true;
            this.radioButtonDevice.CheckedChanged += new System.EventHandler(this.radioButtonSizeContext_CheckedChanged);
            // 
            // labelSizeContext
            // 
            resources.ApplyResources(this.labelSizeContext, "labelSizeContext");
            this.labelSizeContext.Name = "labelSizeContext";
            // 
            // panelSymbolEditor
            // 
            resources.ApplyResources(this.panelSymbolEditor, "panelSymbolEditor");
            this.panelSymbolEditor.Controls.Add(this.symbolInstanceEditor);
            this.panelSymbolEditor.Name = "panelSymbolEditor";
            // 
            // symbolInstanceEditor
            // 
            resources.ApplyResources(this.symbolInstanceEditor, "symbolInstanceEditor");
            this.symbolInstanceEditor.MinimumSize = new System.Drawing.Size(340, 0);
            this.symbolInstanceEditor.Name = "symbolInstanceEditor";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // symbolInstanceCollectionEditor
            // 
            resources.ApplyResources(this.symbolInstanceCollectionEditor, "symbolInstanceCollectionEditor");
            this.symbolInstanceCollectionEditor.MinimumSize = new System.Drawing.Size(280, 4);
            this.symbolInstanceCollectionEditor.Name = "symbolInstanceCollectionEditor";
            // 
            // ThemingCompositeSymbolizationEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelSymbolEditor);
            this.Controls.Add(this.symbolInstanceCollectionEditor);
            this.Controls.Add(this.panelUnitsAndSizeContext);
            this.MinimumSize = new System.Drawing.Size(500, 0);
            this.Name = "ThemingCompositeSymbolizationEditor";
            this.panelUnitsAndSizeContext.ResumeLayout(false);
            this.panelUnitsAndSizeContext.PerformLayout();
            this.panelSymbolEditor.ResumeLayout(false);
            this.panelSymbolEditor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel panelUnitsAndSizeContext;
        private System.Windows.Forms.Label labelSizeContext;
        private Gis.UI.StyleEditor.ThemingSymbolInstanceCollectionEditor symbolInstanceCollectionEditor;
        private System.Windows.Forms.RadioButton radioButtonMap;
        private System.Windows.Forms.RadioButton radioButtonDevice;
        private UnitComboBox unitComboBox;
        private System.Windows.Forms.Panel panelSymbolEditor;
        private Gis.UI.StyleEditor.ThemingSymbolInstanceEditor symbolInstanceEditor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelUnits;
    }
}
