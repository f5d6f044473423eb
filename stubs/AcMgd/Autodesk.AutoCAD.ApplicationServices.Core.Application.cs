// Stands in for the CAD host's application object (Autodesk.AutoCAD.ApplicationServices.Core.Application).
// Outside the host no documents are open: the document manager holds none until one is added.
namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static partial class Application
    {
        private static readonly DocumentCollection documentManager = new DocumentCollection();

        public static DocumentCollection DocumentManager
        {
            get { return documentManager; }
        }
    }
}
