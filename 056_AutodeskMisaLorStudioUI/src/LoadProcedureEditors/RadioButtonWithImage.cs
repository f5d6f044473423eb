using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors
{
    /// <summary>
    /// Radio button that keeps room for an image by prefixing its text with eight spaces.
    /// DisplayText adds and strips that padding; Text passes straight through to the base without
    /// it.
    /// </summary>
    [ToolboxItem(false)]
    public class RadioButtonWithImage : System.Windows.Forms.RadioButton
    {
        private System.ComponentModel.Container components = null;

        public RadioButtonWithImage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        override protected void Dispose(bool disposing)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadioButtonWithImage));
            this.SuspendLayout();
            // 
            // RadioButtonWithImage
            // 
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        /// <summary>
        /// To set the Text programatically. This will also preserve the padding required to accomodate the image
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text= value;
            }
        }
        /// <summary>
        /// Set this property to modify the display text without losing the image padding
        /// </summary>
        [Localizable(true)]
        [Description("Use to set the Text property")]
        public string DisplayText
        {
            get
            {
                // The eight characters stripped here must match the eight spaces added in the
                // setter. For example, "        Yes" reads back as "Yes", while text of eight
                // characters or fewer comes back as it is.
                string sTemp = base.Text;
                // alter the display text if there is ample length else just return it for this is an invalid text set
                if (sTemp != null && sTemp.Length > 8)
                    sTemp = sTemp.Substring(8);
                return sTemp;
            }
            set
            {
                // Always exactly eight spaces, so a null value is stored as eight spaces alone.
                base.Text = "        " + value;
            }
        }
    }
}
