namespace Autodesk.Map.IM.Workflows.Forms
{
    partial class TextBoxControlWeb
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextBoxControlWeb));
            this._lblTitle = new Autodesk.Map.IM.Forms.Label();
            this.textBoxValue = new Autodesk.Map.IM.Forms.TextBox();
            this.lblUnit = new Autodesk.Map.IM.Forms.Label();
            //
            //_lblTitle
            //
            resources.ApplyResources(this._lblTitle, "_lblTitle");
            //
            //textBoxValue
            //
            this.textBoxValue.AllowDoubleClickEvent = null;
            this.textBoxValue.AllowEnterKeyPressedEvent = true;
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.EnterKeyPressed += new System.EventHandler(this.textBoxValue_EnterKeyPressed);
            //
            //lblUnit
            //
            resources.ApplyResources(this.lblUnit, "lblUnit");
            this.ContainerName = "lblUnit";
            this.Controls.Add(this._lblTitle);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.lblUnit);
            resources.ApplyResources(this, "$this");
        }

        #endregion

        private Autodesk.Map.IM.Forms.Label _lblTitle;
        private Autodesk.Map.IM.Forms.TextBox textBoxValue;
        private TextBoxData _data;
        private Autodesk.Map.IM.Forms.Label lblUnit;
    }
}
