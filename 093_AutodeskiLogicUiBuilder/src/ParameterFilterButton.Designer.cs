namespace Autodesk.iLogic.UiBuilder
{
    partial class ParameterFilterButton
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.DropDownButton dropDownButtonFilter;
        private System.Windows.Forms.ImageList imageList1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterFilterButton));
            this.dropDownButtonFilter = new DevExpress.XtraEditors.DropDownButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // dropDownButtonFilter
            // 
            this.dropDownButtonFilter.AllowFocus = false;
            this.dropDownButtonFilter.Appearance.Options.UseTextOptions = true;
            this.dropDownButtonFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.dropDownButtonFilter, "dropDownButtonFilter");
            this.dropDownButtonFilter.AutoWidthInLayoutControl = true;
            this.dropDownButtonFilter.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Hide;
            this.dropDownButtonFilter.ImageOptions.ImageIndex = ((int)(resources.GetObject("dropDownButtonFilter.ImageOptions.ImageIndex")));
            this.dropDownButtonFilter.ImageOptions.ImageList = this.imageList1;
            this.dropDownButtonFilter.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.dropDownButtonFilter.Name = "dropDownButtonFilter";
            this.dropDownButtonFilter.ShowDropDownControl += new DevExpress.XtraEditors.ShowDropDownControlEventHandler(this.dropDownButtonFilter_ShowMenu);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // ParameterFilterButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dropDownButtonFilter);
            this.Name = "ParameterFilterButton";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
