// Stand-in for the report engine's WinForms viewer (CrystalDecisions.Windows.Forms). Nothing is
// rendered: the viewer is an empty control that keeps the report and the selection formula it is given.
using System.Windows.Forms;

namespace CrystalDecisions.Windows.Forms
{
    public partial class CrystalReportViewer : UserControl
    {
        public int ActiveViewIndex { get; set; }

        public object ReportSource { get; set; }

        public string SelectionFormula { get; set; }
    }
}
