// Stands in for the CAD host's open-document list (Autodesk.AutoCAD.ApplicationServices.DocumentCollection):
// the active document is the one last made active.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; }
    }
}
