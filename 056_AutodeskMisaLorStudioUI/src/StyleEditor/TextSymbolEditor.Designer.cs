namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    partial class TextSymbolEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (expressionEditor != null)
                {
                    expressionEditor.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextSymbolEditor));
            this.horizontalLabel = new System.Windows.Forms.Label();
            this.backgroundColorLabel = new System.Windows.Forms.Label();
            this.horizontalLine1 = new System.Windows.Forms.GroupBox();
            this.rotationLabel = new System.Windows.Forms.Label();
            this.labelProperty = new System.Windows.Forms.Label();
            this.fontLabel = new System.Windows.Forms.Label();
            this.textColorLabel = new System.Windows.Forms.Label();
            this.verticalLabel = new System.Windows.Forms.Label();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.contextLabel = new System.Windows.Forms.Label();
            this.formatLabel = new System.Windows.Forms.Label();
            this.fontComboBox = new System.Windows.Forms.ComboBox();
            this.contextComboBox = new System.Windows.Forms.ComboBox();
            this.formatToolBar = new System.Windows.Forms.ToolBar();
            this.boldButton = new System.Windows.Forms.ToolBarButton();
            this.italicButton = new System.Windows.Forms.ToolBarButton();
            this.underlinedButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.backgroundStyleLabel = new System.Windows.Forms.Label();
            this.horizontalLine2 = new System.Windows.Forms.GroupBox();
            this.backgroundStyleComboBox = new System.Windows.Forms.ComboBox();
            this.horizontalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.verticalComboBox = new Autodesk.Gis.Forms.DividerComboBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.comboBoxProperty = new Autodesk.Gis.Forms.DividerComboBox();
            this.radioButtonStandard = new System.Windows.Forms.RadioButton();
            this.radioButtonAdvanced = new System.Windows.Forms.RadioButton();
            this.unitsComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
            this.rotationComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox();
            this.backgroundColorComboBox = new ColorComboBox();
            this.textColorComboBox = new ColorComboBox();
            this.sizeComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // horizontalLabel
            // 
            resources.ApplyResources(this.horizontalLabel, "horizontalLabel");
            this.horizontalLabel.Name = "horizontalLabel";
            // 
            // backgroundColorLabel
            // 
            resources.ApplyResources(this.backgroundColorLabel, "backgroundColorLabel");
            this.backgroundColorLabel.Name = "backgroundColorLabel";
            // 
            // horizontalLine1
            // 
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.TabStop = false;
            // 
            // rotationLabel
            // 
            resources.ApplyResources(this.rotationLabel, "rotationLabel");
            this.rotationLabel.Name = "rotationLabel";
            // 
            // labelProperty
            // 
            resources.ApplyResources(this.labelProperty, "labelProperty");
            this.labelProperty.Name = "labelProperty";
            // 
            // fontLabel
            // 
            resources.ApplyResources(this.fontLabel, "fontLabel");
            this.fontLabel.Name = "fontLabel";
            // 
            // textColorLabel
            // 
            resources.ApplyResources(this.textColorLabel, "textColorLabel");
            this.textColorLabel.Name = "textColorLabel";
            // 
            // verticalLabel
            // 
            resources.ApplyResources(this.verticalLabel, "verticalLabel");
            this.verticalLabel.Name = "verticalLabel";
            // 
            // unitsLabel
            // 
            resources.ApplyResources(this.unitsLabel, "unitsLabel");
            this.unitsLabel.Name = "unitsLabel";
            // 
            // contextLabel
            // 
            resources.ApplyResources(this.contextLabel, "contextLabel");
            this.contextLabel.Name = "contextLabel";
            // 
            // formatLabel
            // 
            resources.ApplyResources(this.formatLabel, "formatLabel");
            this.formatLabel.Name = "formatLabel";
            // 
            // fontComboBox
            // 
            resources.ApplyResources(this.fontComboBox, "fontComboBox");
            this.fontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontComboBox.Name = "fontComboBox";
            this.fontComboBox.SelectedIndexChanged += new System.EventHandler(this.fontComboBox_SelectedIndexChanged);
            // 
            // contextComboBox
            // 
            resources.ApplyResources(this.contextComboBox, "contextComboBox");
            this.contextComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.contextComboBox.Name = "contextComboBox";
            this.contextComboBox.SelectedIndexChanged += new System.EventHandler(this.contextComboBox_SelectedIndexChanged);
            // 
            // formatToolBar
            // 
            resources.ApplyResources(this.formatToolBar, "formatToolBar");
            this.formatToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.boldButton,
            this.italicButton,
            this.underlinedButton});
            this.formatToolBar.Divider = false;
            this.formatToolBar.ImageList = this.imageList;
            this.formatToolBar.Name = "formatToolBar";
            this.formatToolBar.TabStop = true;
            this.formatToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.formatToolBar_ButtonClick);
            // 
            // boldButton
            // 
            resources.ApplyResources(this.boldButton, "boldButton");
            this.boldButton.Name = "boldButton";
            this.boldButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // italicButton
            // 
            resources.ApplyResources(this.italicButton, "italicButton");
            this.italicButton.Name = "italicButton";
            this.italicButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // underlinedButton
            // 
            resources.ApplyResources(this.underlinedButton, "underlinedButton");
            this.underlinedButton.Name = "underlinedButton";
            this.underlinedButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            // 
            // backgroundStyleLabel
            // 
            resources.ApplyResources(this.backgroundStyleLabel, "backgroundStyleLabel");
            this.backgroundStyleLabel.Name = "backgroundStyleLabel";
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.TabStop = false;
            // 
            // backgroundStyleComboBox
            // 
            resources.ApplyResources(this.backgroundStyleComboBox, "backgroundStyleComboBox");
            this.backgroundStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backgroundStyleComboBox.Name = "backgroundStyleComboBox";
            this.backgroundStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundStyleComboBox_SelectedIndexChanged);
            // 
            // horizontalComboBox
            // 
            resources.ApplyResources(this.horizontalComboBox, "horizontalComboBox");
            this.horizontalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.horizontalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.horizontalComboBox.Name = "horizontalComboBox";
            this.horizontalComboBox.SelectedIndexChanged += new System.EventHandler(this.horizontalComboBox_SelectedIndexChanged);
            // 
            // verticalComboBox
            // 
            resources.ApplyResources(this.verticalComboBox, "verticalComboBox");
            this.verticalComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.verticalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.verticalComboBox.Name = "verticalComboBox";
            this.verticalComboBox.SelectedIndexChanged += new System.EventHandler(this.verticalComboBox_SelectedIndexChanged);
            // 
            // sizeLabel
            // 
            resources.ApplyResources(this.sizeLabel, "sizeLabel");
            this.sizeLabel.Name = "sizeLabel";
            // 
            // comboBoxProperty
            // 
            resources.ApplyResources(this.comboBoxProperty, "comboBoxProperty");
            this.comboBoxProperty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxProperty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProperty.Name = "comboBoxProperty";
            this.comboBoxProperty.SelectedIndexChanged += new System.EventHandler(this.comboBoxProperty_SelectedIndexChanged);
            // 
            // radioButtonStandard
            // 
            resources.ApplyResources(this.radioButtonStandard, "radioButtonStandard");
            this.radioButtonStandard.Name = "radioButtonStandard";
            this.toolTip.SetToolTip(this.radioButtonStandard, resources.GetString("radioButtonStandard.ToolTip"));
            this.radioButtonStandard.UseVisualStyleBackColor = true;
            this.radioButtonStandard.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);
            // 
            // radioButtonAdvanced
            // 
            resources.ApplyResources(this.radioButtonAdvanced, "radioButtonAdvanced");
            this.radioButtonAdvanced.Checked = true;
            this.radioButtonAdvanced.Name = "radioButtonAdvanced";
            this.radioButtonAdvanced.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonAdvanced, resources.GetString("radioButtonAdvanced.ToolTip"));
            this.radioButtonAdvanced.UseVisualStyleBackColor = true;
            this.radioButtonAdvanced.CheckedChanged += new System.EventHandler(this.radioButtonPlacement_CheckedChanged);
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
            this.unitsComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
            this.unitsComboBox.Tooltip = "";
            this.unitsComboBox.SelectedIndexChanged += new System.EventHandler(this.unitsComboBox_SelectedIndexChanged);
            // 
            // rotationComboBox
            // 
            resources.ApplyResources(this.rotationComboBox, "rotationComboBox");
            this.rotationComboBox.Name = "rotationComboBox";
            this.rotationComboBox.Rotation = "";
            this.rotationComboBox.Tooltip = "";
            this.rotationComboBox.RotationChanged += new System.EventHandler(this.rotationComboBox_RotationChanged);
            // 
            // backgroundColorComboBox
            // 
            resources.ApplyResources(this.backgroundColorComboBox, "backgroundColorComboBox");
            this.backgroundColorComboBox.Color = System.Drawing.Color.Empty;
            this.backgroundColorComboBox.Name = "backgroundColorComboBox";
            this.backgroundColorComboBox.ShowDefault = false;
            this.backgroundColorComboBox.ShowTransparent = false;
            this.backgroundColorComboBox.Tooltip = "";
            this.backgroundColorComboBox.SelectedIndexChanged += new System.EventHandler(this.backgroundColorCombobox_SelectedIndexChanged);
            // 
            // textColorComboBox
            // 
            resources.ApplyResources(this.textColorComboBox, "textColorComboBox");
            this.textColorComboBox.Color = System.Drawing.Color.Empty;
            this.textColorComboBox.Name = "textColorComboBox";
            this.textColorComboBox.ShowDefault = false;
            this.textColorComboBox.ShowTransparent = false;
            this.textColorComboBox.Tooltip = "";
            this.textColorComboBox.SelectedIndexChanged += new System.EventHandler(this.textColorComboBox_SelectedIndexChanged);
            // 
            // sizeComboBox
            // 
            resources.ApplyResources(this.sizeComboBox, "sizeComboBox");
            this.sizeComboBox.Name = "sizeComboBox";
            this.sizeComboBox.ShowPoints = false;
            this.sizeComboBox.Tooltip = "";
            this.sizeComboBox.Value = "";
            this.sizeComboBox.ValueChanged += new System.EventHandler(this.sizeComboBox_ValueChanged);
            // 
            // TextSymbolEditor
            // 
            this.Controls.Add(this.radioButtonAdvanced);
            this.Controls.Add(this.radioButtonStandard);
            this.Controls.Add(this.comboBoxProperty);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.rotationComboBox);
            this.Controls.Add(this.backgroundColorComboBox);
            this.Controls.Add(this.verticalComboBox);
            this.Controls.Add(this.horizontalComboBox);
            this.Controls.Add(this.backgroundStyleComboBox);
            this.Controls.Add(this.horizontalLine2);
            this.Controls.Add(this.backgroundStyleLabel);
            this.Controls.Add(this.horizontalLine1);
            this.Controls.Add(this.formatToolBar);
            this.Controls.Add(this.contextComboBox);
            this.Controls.Add(this.sizeComboBox);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.fontComboBox);
            this.Controls.Add(this.formatLabel);
            this.Controls.Add(this.contextLabel);
            this.Controls.Add(this.unitsLabel);
            this.Controls.Add(this.textColorComboBox);
            this.Controls.Add(this.textColorLabel);
            this.Controls.Add(this.verticalLabel);
            this.Controls.Add(this.horizontalLabel);
            this.Controls.Add(this.backgroundColorLabel);
            this.Controls.Add(this.rotationLabel);
            this.Controls.Add(this.labelProperty);
            this.Controls.Add(this.fontLabel);
            this.Name = "TextSymbolEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label rotationLabel;
        private ColorComboBox textColorComboBox;
        private System.Windows.Forms.Label fontLabel;
        private System.Windows.Forms.Label textColorLabel;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.ComboBox fontComboBox;
        private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitsComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.SizeComboBox sizeComboBox;
        private System.Windows.Forms.ToolBar formatToolBar;
        private System.Windows.Forms.ToolBarButton boldButton;
        private System.Windows.Forms.ToolBarButton italicButton;
        private System.Windows.Forms.ToolBarButton underlinedButton;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label horizontalLabel;
        private System.Windows.Forms.Label backgroundColorLabel;
        private System.Windows.Forms.GroupBox horizontalLine1;
        private System.Windows.Forms.Label verticalLabel;
        private System.Windows.Forms.Label backgroundStyleLabel;
        private System.Windows.Forms.GroupBox horizontalLine2;
        private System.Windows.Forms.ComboBox backgroundStyleComboBox;
        private Autodesk.Gis.Forms.DividerComboBox horizontalComboBox;
        private Autodesk.Gis.Forms.DividerComboBox verticalComboBox;
        private ColorComboBox backgroundColorComboBox;
        private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.RotationComboBox rotationComboBox;
        private System.Windows.Forms.Label unitsLabel;
        private System.Windows.Forms.Label contextLabel;
        private System.Windows.Forms.ComboBox contextComboBox;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label labelProperty;
        private Autodesk.Gis.Forms.DividerComboBox comboBoxProperty;
    }
}
