using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// The window shown while a program's main form is built: the product's name, in the
    /// middle of the screen, without a frame.
    /// </summary>
    internal class SplashForm : Form
    {
        /// <summary>
        /// The program the splash screen announces.
        /// </summary>
        internal enum ProductId
        {
            Admin
        }

        public SplashForm(ProductId product)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = SystemColors.Window;
            ClientSize = new Size(400, 120);
            var name = new System.Windows.Forms.Label
            {
                Text = ProductInfo.CurrentProductName,
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
                Font = new Font(Font.FontFamily, 14f, FontStyle.Bold)
            };
            Controls.Add(name);
        }
    }
}
