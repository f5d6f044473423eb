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
                if (value != null && DocumentActivated != null)
                    DocumentActivated(this, new DocumentCollectionEventArgs(value));
            }
        }

        public event DocumentCollectionEventHandler DocumentActivated;

        /// <summary>Whether the host raises document activation; the stand-in always does.</summary>
        public bool DocumentActivationEnabled
        {
            get { return true; }
        }
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;

        /// <summary>True while code runs in the application context: outside the host there is no document context, so always.</summary>
        public bool IsApplicationContext
        {
            get { return true; }
        }

        /// <summary>Runs a callback in the application context, where the stand-in always is: at once.</summary>
        public void ExecuteInApplicationContext(ExecuteInApplicationContextCallback callback, object userData)
        {
            callback(userData);
        }

        internal void Close(Document document)
        {
            if (DocumentToBeDestroyed != null)
                DocumentToBeDestroyed(this, new DocumentCollectionEventArgs(document));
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

    public delegate void ExecuteInApplicationContextCallback(object userData);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentCollectionEventArgs : System.EventArgs
    {
        public DocumentCollectionEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }
    }
}
