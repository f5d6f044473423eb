namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class RefFeatureControlWeb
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Workflows.Forms.RefFeatureControlWeb));
            this.titleLabel = new Autodesk.Map.IM.Forms.Label();
            this.refFeatureComboBox = new Autodesk.Map.IM.Forms.ComboBox();
            //
            // titleLabel
            //
            resources.ApplyResources(this.titleLabel, "titleLabel");
            //
            // refFeatureComboBox
            //
            this.refFeatureComboBox.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.refFeatureComboBox, "refFeatureComboBox");
            this.refFeatureComboBox.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ComboBoxEventHandler(this.refFeatureComboBox_SelectionChanged);
            //
            // RefFeatureControlWeb
            //
            this.ContainerName = "refFeatureComboBox";
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.refFeatureComboBox);
            resources.ApplyResources(this, "$this");
        }
        #endregion

        private Autodesk.Map.IM.Forms.Label titleLabel;
        private Autodesk.Map.IM.Forms.ComboBox refFeatureComboBox;
    }
}
