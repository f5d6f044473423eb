/*
 * An information block whose internal labels are filled by the owner; the constructor only bolds
 * two of the fixed labels.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal partial class PanelInformation : UserControl
    {
        public PanelInformation()
        {
            InitializeComponent();
            Font boldFont = new Font(DefaultFont, FontStyle.Bold);
            lblInspection.Font = boldFont;
            lblSection.Font = boldFont;
        }
    }
}
