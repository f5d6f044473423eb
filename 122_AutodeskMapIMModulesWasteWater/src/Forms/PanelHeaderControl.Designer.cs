namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    partial class PanelHeaderControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelHeaderControl));
            this.LabelCaption = new System.Windows.Forms.Label();
            this.btnCollpase = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LabelCaption
            // 
            this.LabelCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            resources.ApplyResources(this.LabelCaption, "LabelCaption");
            this.LabelCaption.ForeColor = System.Drawing.SystemColors.Window;
            this.LabelCaption.Name = "LabelCaption";
            // 
            // btnCollpase
            // 
            this.btnCollpase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            resources.ApplyResources(this.btnCollpase, "btnCollpase");
            this.btnCollpase.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnCollpase.FlatAppearance.BorderSize = 0;
            this.btnCollpase.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnCollpase.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(111)))), ((int)(((byte)(107)))));
            this.btnCollpase.Name = "btnCollpase";
            this.btnCollpase.TabStop = false;
            this.btnCollpase.UseVisualStyleBackColor = false;
            // 
            // PanelHeaderControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.LabelCaption);
            this.Controls.Add(this.btnCollpase);
            this.Name = "PanelHeaderControl";
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.Label LabelCaption;
        internal System.Windows.Forms.Button btnCollpase;
    }
}
