/*
 * A caption bar for collapsible sections, made of a title label and a flat collapse button. Owners
 * such as PanelTools reach the internal btnCollpase field to hook its Click event and swap its
 * icon.
 */
using Autodesk.Map.IM.Forms;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources;
using System.Drawing;
using UserControl = System.Windows.Forms.UserControl;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal partial class PanelHeaderControl : UserControl
    {
        public PanelHeaderControl()
        {
            InitializeComponent();
            // The button starts with the collapse icon, resized for high-DPI displays, which means
            // the section it heads starts out expanded.
            btnCollpase.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(ImageResources.Desktop.IconAsImage.ExpanderCollapse);
            this.Font = new Font(DefaultFont, FontStyle.Bold);
        }

        /// <summary>
        /// Gets or sets the editors title text
        /// </summary>
        [DescriptionAttribute("Title"), CategoryAttribute("Appearance"), LocalizableAttribute(true)]
        public string Title
        {
            get
            {
                // Title reads and writes the label's text directly, so no separate copy of the
                // title is kept.
                return LabelCaption.Text;
            }
            set
            {
                LabelCaption.Text = value;
            }
        }

    }
}
