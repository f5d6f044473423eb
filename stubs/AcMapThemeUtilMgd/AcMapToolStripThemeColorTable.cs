// Stands in for the CAD host's tool strip colour table (AcMapThemeUtilMgd.AcMapToolStripThemeColorTable):
// WinForms' professional colour table, i.e. the plain system colours.
using System.Windows.Forms;

namespace AcMapThemeUtilMgd
{
    public class AcMapToolStripThemeColorTable : ProfessionalColorTable
    {
    }
}
