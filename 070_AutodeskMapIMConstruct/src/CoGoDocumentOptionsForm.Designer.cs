namespace Autodesk.Map.IM.Construct
{
    public partial class CoGoDocumentOptionsForm
    {
        /// <summary>
        /// The page's controls: the dimension group (dimension class for the orthogonal calculation and
        /// for the arc intersection, constant offset) and the button that deletes the construction
        /// features, in the main group box; the texts are set on Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(CoGoDocumentOptionsForm));
            this.groupBoxMain = new Autodesk.Map.IM.Forms.GroupBox();
            this.groupBoxDimension = new Autodesk.Map.IM.Forms.GroupBox();
            this.labelDimension = new Autodesk.Map.IM.Forms.Label();
            this.labelOrthogonal = new Autodesk.Map.IM.Forms.Label();
            this.comboBoxOrthogonalCalculate = new Autodesk.Map.IM.Forms.ComboBox();
            this.labelArcIntersection = new Autodesk.Map.IM.Forms.Label();
            this.comboBoxArcIntersection = new Autodesk.Map.IM.Forms.ComboBox();
            this.labelConstOffset = new Autodesk.Map.IM.Forms.Label();
            this.textBoxConstOffset = new Autodesk.Map.IM.Forms.TextBox();
            this.labelDescription = new Autodesk.Map.IM.Forms.Label();
            this.buttonDeleteCoGoFeatures = new Autodesk.Map.IM.Forms.Button();
            // 
            // groupBoxDimension
            // 
            this.groupBoxDimension.Controls.Add(this.labelDimension);
            this.groupBoxDimension.Controls.Add(this.labelOrthogonal);
            this.groupBoxDimension.Controls.Add(this.comboBoxOrthogonalCalculate);
            this.groupBoxDimension.Controls.Add(this.labelArcIntersection);
            this.groupBoxDimension.Controls.Add(this.comboBoxArcIntersection);
            this.groupBoxDimension.Controls.Add(this.labelConstOffset);
            this.groupBoxDimension.Controls.Add(this.textBoxConstOffset);
            resources.ApplyResources(this.groupBoxDimension, "groupBoxDimension");
            this.groupBoxDimension.TabIndex = 1;
            resources.ApplyResources(this.labelDimension, "labelDimension");
            resources.ApplyResources(this.labelOrthogonal, "labelOrthogonal");
            resources.ApplyResources(this.comboBoxOrthogonalCalculate, "comboBoxOrthogonalCalculate");
            this.comboBoxOrthogonalCalculate.TabIndex = 2;
            resources.ApplyResources(this.labelArcIntersection, "labelArcIntersection");
            resources.ApplyResources(this.comboBoxArcIntersection, "comboBoxArcIntersection");
            this.comboBoxArcIntersection.TabIndex = 3;
            resources.ApplyResources(this.labelConstOffset, "labelConstOffset");
            resources.ApplyResources(this.textBoxConstOffset, "textBoxConstOffset");
            this.textBoxConstOffset.TabIndex = 4;
            // 
            // buttonDeleteCoGoFeatures
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            resources.ApplyResources(this.buttonDeleteCoGoFeatures, "buttonDeleteCoGoFeatures");
            this.buttonDeleteCoGoFeatures.TabIndex = 5;
            this.buttonDeleteCoGoFeatures.Click += new System.EventHandler(this.buttonDeleteCoGoFeatures_Click);
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.groupBoxDimension);
            this.groupBoxMain.Controls.Add(this.labelDescription);
            this.groupBoxMain.Controls.Add(this.buttonDeleteCoGoFeatures);
            this.groupBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            ContainerName = "groupBoxMain";
            this.Controls.Add(this.groupBoxMain);
            // 
            // CoGoDocumentOptionsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.CoGoDocumentOptionsForm_Load);
            this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.CoGoDocumentOptionsForm_Unload);
        }
    }
}
