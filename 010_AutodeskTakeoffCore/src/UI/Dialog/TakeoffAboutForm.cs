/*
 * Shows an about dialog with the product version and the trademark text, both taken from
 * resources. A click on the form or the picture closes it. The product-info button closes the
 * dialog and then asks the licensing singleton to show its information, passing this form's window
 * handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using Autodesk.Takeoff.Utilities.Color;

using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.QTOBrand;

namespace Autodesk.Takeoff.Core.UI.Dialog
{
    public class TakeoffAboutForm : Form
    {
        private TextBox m_tradeMark;
        private Label m_build;
        private Label m_label;
        private PictureBox m_pictureBox;
        private Button buttonProductInfor;

        private System.ComponentModel.Container components = null;

        public TakeoffAboutForm()
        {
            InitializeComponent();

            // The build label's resource text serves as a format string, and the application's
            // product version fills its placeholder.
            m_build.Text = string.Format(CultureInfo.CurrentCulture, m_build.Text, Application.ProductVersion);
            ResourceManager manager = new ResourceManager(typeof(TakeoffAboutForm));
            string tradement = manager.GetString("m_tradeMark.Text");
            // The resource stores line breaks as the literal characters backslash-r-backslash-n,
            // so they are turned into real line breaks here.
            tradement = tradement.Replace("\\r\\n", "\r\n");
            m_tradeMark.Text = tradement;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TakeoffAboutForm));
            this.m_pictureBox = new System.Windows.Forms.PictureBox();
            this.m_label = new System.Windows.Forms.Label();
            this.m_tradeMark = new System.Windows.Forms.TextBox();
            this.m_build = new System.Windows.Forms.Label();
            this.buttonProductInfor = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pictureBox
            // 
            resources.ApplyResources(this.m_pictureBox, "m_pictureBox");
            this.m_pictureBox.BackColor = System.Drawing.SystemColors.Control;
            this.m_pictureBox.Image = global::Autodesk.Takeoff.QTOBrand.Properties.Resources.AboutBox;
            this.m_pictureBox.Name = "m_pictureBox";
            this.m_pictureBox.TabStop = false;
            this.m_pictureBox.Click += new System.EventHandler(this.m_pictureBox_Click);
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // m_tradeMark
            // 
            resources.ApplyResources(this.m_tradeMark, "m_tradeMark");
            this.m_tradeMark.BackColor = System.Drawing.SystemColors.Control;
            this.m_tradeMark.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_tradeMark.Name = "m_tradeMark";
            this.m_tradeMark.ReadOnly = true;
            // 
            // m_build
            // 
            resources.ApplyResources(this.m_build, "m_build");
            this.m_build.Name = "m_build";
            // 
            // buttonProductInfor
            // 
            resources.ApplyResources(this.buttonProductInfor, "buttonProductInfor");
            this.buttonProductInfor.Name = "buttonProductInfor";
            this.buttonProductInfor.UseVisualStyleBackColor = true;
            this.buttonProductInfor.Click += new System.EventHandler(this.buttonProductInfor_Click);
            // 
            // TakeoffAboutForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonProductInfor);
            this.Controls.Add(this.m_build);
            this.Controls.Add(this.m_tradeMark);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_pictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TakeoffAboutForm";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.TakeoffAboutForm_Shown);
            this.Click += new System.EventHandler(this.TakeoffAboutForm_Click);
            ((System.ComponentModel.ISupportInitialize)(this.m_pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region Private Method

        private void TakeoffAboutForm_Shown(object sender, EventArgs e)
        {
            // Puts focus on the picture box rather than on the trademark text box when the dialog
            // appears.
            m_pictureBox.Select();
        }

        private void m_okBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        private void TakeoffAboutForm_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_pictureBox_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonProductInfor_Click(object sender, EventArgs e)
        {
            // The form is hidden and closed before the licensing information is shown.
            Hide();
            Close();
            Licensing lic = Licensing.Instance();
            lic.showInfo(this.Handle);
        }
    }

}
