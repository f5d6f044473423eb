// Stands in for the CAD host's open-document list (Autodesk.AutoCAD.ApplicationServices.DocumentCollection):
// the active document is the one last made active.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class DocumentCollection : System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<Document> documents = new System.Collections.Generic.List<Document>();
        private Document activeDocument;

        /// <summary>The active document; a document made active joins the open documents.</summary>
        public Document MdiActiveDocument
        {
            get { return activeDocument; }
            set
            {
                activeDocument = value;
                if (value != null && !documents.Contains(value))
                    documents.Add(value);
            }
        }

        internal void Close(Document document)
        {
            documents.Remove(document);
            if (activeDocument == document)
                activeDocument = null;
        }

        /// <summary>Enumerates the open documents.</summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return documents.GetEnumerator();
        }
    }
}
