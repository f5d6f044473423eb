using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Forms.UserControls
{
    partial class Chevron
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
            this.buttonChevron = new System.Windows.Forms.Button();
            this.pictureUp = new System.Windows.Forms.PictureBox();
            this.pictureDown = new System.Windows.Forms.PictureBox();

            ((System.ComponentModel.ISupportInitialize)(this.pictureUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureDown)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonChevron
            // 
            this.buttonChevron.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonChevron.FlatAppearance.BorderSize = 0;
            this.buttonChevron.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChevron.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonChevron.Location = new System.Drawing.Point(0, 0);
            this.buttonChevron.Name = "buttonChevron";
            this.buttonChevron.Size = new System.Drawing.Size(75, 23);
            this.buttonChevron.TabIndex = 0;
            this.buttonChevron.Text = "Chevron";
            this.buttonChevron.UseVisualStyleBackColor = true;
            this.buttonChevron.Click += new System.EventHandler(this.buttonChevron_Click);
            // 
            // pictureUp
            // 
            this.pictureUp.Location = new System.Drawing.Point(1000, 1000);
            this.pictureUp.Name = "pictureUp";
            this.pictureUp.Size = new System.Drawing.Size(100, 50);
            this.pictureUp.TabIndex = 1;
            this.pictureUp.TabStop = false;
            this.pictureUp.Visible = false;
            // 
            // pictureDown
            // 
            this.pictureDown.Location = new System.Drawing.Point(1000, 1000);
            this.pictureDown.Name = "pictureDown";
            this.pictureDown.Size = new System.Drawing.Size(100, 50);
            this.pictureDown.TabIndex = 2;
            this.pictureDown.TabStop = false;
            this.pictureDown.Visible = false;
            //
            // Chevron
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pictureDown);
            this.Controls.Add(this.pictureUp);
            this.Controls.Add(this.buttonChevron);
            this.Name = "Chevron";
            this.Size = new System.Drawing.Size(75, 23);

            ((System.ComponentModel.ISupportInitialize)pictureUp).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureDown).EndInit();

            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Button buttonChevron;
        private System.Windows.Forms.PictureBox pictureUp;
        private System.Windows.Forms.PictureBox pictureDown;
    }
}
