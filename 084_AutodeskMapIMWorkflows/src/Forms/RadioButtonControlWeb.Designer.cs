namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class RadioButtonControlWeb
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Autodesk.Map.IM.Workflows.Forms.RadioButtonControlWeb));
            this.radioButtonGroupBox = new Autodesk.Map.IM.Forms.GroupBox();
            //
            // radioButtonGroupBox
            //
            resources.ApplyResources(this.radioButtonGroupBox, "radioButtonGroupBox");
            //
            // RadioButtonControlWeb
            //
            this.ContainerName = "radioButtonGroupBox";
            this.Controls.Add(this.radioButtonGroupBox);
            resources.ApplyResources(this, "$this");
        }
        #endregion

        private Autodesk.Map.IM.Forms.GroupBox radioButtonGroupBox;
    }
}
