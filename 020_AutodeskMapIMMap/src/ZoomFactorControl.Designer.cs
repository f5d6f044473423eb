namespace Autodesk.Map.IM.Map
{
    partial class ZoomFactorControl
    {
        /// <summary> 
        /// Bileşen tasarımcısı tarafından gerekli olan değişken.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.GroupBox gbxPointFeatures;
        private System.Windows.Forms.Label lblLengthUnitHeight;
        private System.Windows.Forms.Label lblLengthUnitWidth;
        private System.Windows.Forms.NumericUpDown nudDefaultWidth;
        private System.Windows.Forms.NumericUpDown nudDefaultHeight;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.GroupBox gbxLinestringFeatures;
        private System.Windows.Forms.Label lblZoomfactor;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.NumericUpDown nudMagnificationFactor;
        private System.Windows.Forms.Panel panel1;

        /// <summary> 
        /// Uygulanan tüm kaynakları temizleyin.
        /// </summary>
        /// <param name="disposing">yönetilen kaynaklar dispose edilmeliyse doğru; aksi halde yanlış.</param>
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
        /// Tasarımcı desteği için gerekli metot - bu metodun 
        /// içeriğini kod düzenleyici ile değiştirmeyin.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomFactorControl));
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbxLinestringFeatures = new System.Windows.Forms.GroupBox();
            this.nudMagnificationFactor = new System.Windows.Forms.NumericUpDown();
            this.lblZoomfactor = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.gbxPointFeatures = new System.Windows.Forms.GroupBox();
            this.lblLengthUnitHeight = new System.Windows.Forms.Label();
            this.lblLengthUnitWidth = new System.Windows.Forms.Label();
            this.nudDefaultWidth = new System.Windows.Forms.NumericUpDown();
            this.nudDefaultHeight = new System.Windows.Forms.NumericUpDown();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbxLinestringFeatures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMagnificationFactor)).BeginInit();
            this.gbxPointFeatures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
            this.groupBoxMain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.TabStop = false;
            this.groupBoxMain.AutoSize = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.gbxLinestringFeatures);
            this.panel1.Controls.Add(this.gbxPointFeatures);
            this.panel1.Name = "panel1";
            // 
            //gbxLinestringFeatures
            // 
            this.gbxLinestringFeatures.Controls.Add(this.nudMagnificationFactor);
            this.gbxLinestringFeatures.Controls.Add(this.lblZoomfactor);
            this.gbxLinestringFeatures.Controls.Add(this.lblInfo2);
            resources.ApplyResources(this.gbxLinestringFeatures, "gbxLinestringFeatures");
            this.gbxLinestringFeatures.Name = "gbxLinestringFeatures";
            this.gbxLinestringFeatures.TabStop = false;
            // 
            // nudMagnificationFactor
            // 
            this.nudMagnificationFactor.DecimalPlaces = 1;
            this.nudMagnificationFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudMagnificationFactor, "nudMagnificationFactor");
            this.nudMagnificationFactor.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.nudMagnificationFactor.Name = "nudMagnificationFactor";
            this.nudMagnificationFactor.Value = new decimal(new int[]{
            2,
            0,
            0,
            0}
            );
            // 
            // lblZoomfactor
            // 
            resources.ApplyResources(this.lblZoomfactor, "lblZoomfactor");
            this.lblZoomfactor.Name = "lblZoomfactor";
            // 
            // lblInfo2
            // 
            resources.ApplyResources(this.lblInfo2, "lblInfo2");
            this.lblInfo2.Name = "lblInfo2";
            // 
            // gbxPointFeatures
            // 
            this.gbxPointFeatures.Controls.Add(this.lblLengthUnitHeight);
            this.gbxPointFeatures.Controls.Add(this.lblLengthUnitWidth);
            this.gbxPointFeatures.Controls.Add(this.nudDefaultWidth);
            this.gbxPointFeatures.Controls.Add(this.nudDefaultHeight);
            this.gbxPointFeatures.Controls.Add(this.lblWidth);
            this.gbxPointFeatures.Controls.Add(this.lblHeight);
            this.gbxPointFeatures.Controls.Add(this.lblInfo);
            resources.ApplyResources(this.gbxPointFeatures, "gbxPointFeatures");
            this.gbxPointFeatures.Name = "gbxPointFeatures";
            this.gbxPointFeatures.TabStop = false;
            // 
            // lblLengthUnitHeight
            // 
            resources.ApplyResources(this.lblLengthUnitHeight, "lblLengthUnitHeight");
            this.lblLengthUnitHeight.Name = "lblLengthUnitHeight";
            // 
            // lblLengthUnitWidth
            // 
            resources.ApplyResources(this.lblLengthUnitWidth, "lblLengthUnitWidth");
            this.lblLengthUnitWidth.Name = "lblLengthUnitWidth";
            // 
            // nudDefaultWidth
            // 
            resources.ApplyResources(this.nudDefaultWidth, "nudDefaultWidth");
            this.nudDefaultWidth.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudDefaultWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDefaultWidth.Name = "nudDefaultWidth";
            this.nudDefaultWidth.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
            // 
            // nudDefaultHeight
            // 
            resources.ApplyResources(this.nudDefaultHeight, "nudDefaultHeight");
            this.nudDefaultHeight.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudDefaultHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDefaultHeight.Name = "nudDefaultHeight";
            this.nudDefaultHeight.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBoxMain);
            this.Name = "ZoomFactorControl";
            this.groupBoxMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gbxLinestringFeatures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMagnificationFactor)).EndInit();
            this.gbxPointFeatures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDefaultHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
