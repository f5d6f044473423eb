// Stands in for the CAD host's application API (Autodesk.AutoCAD.ApplicationServices.Document):
// an open drawing and its database. The host opens documents; here one is made over a database.
// Also its editor (EditorInput.Editor: messages to the trace log, always quiescent) and the host's
// runtime exception (Runtime.Exception, here rather than in AcDbMgd so that 022's bare Exception stays System's).
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document
    {
        private readonly Database database;

        public Document(Database database)
        {
            this.database = database;
            editor.Document = this;
        }

        /// <summary>The name of the command running in the document: none, since the stand-in editor is always quiescent.</summary>
        public string CommandInProgress
        {
            get { return string.Empty; }
        }

        public Database Database
        {
            get { return database; }
        }

        private readonly Autodesk.AutoCAD.EditorInput.Editor editor = new Autodesk.AutoCAD.EditorInput.Editor();
        private readonly TransactionManager transactionManager = new TransactionManager();

        /// <summary>The document's command line and view.</summary>
        public Autodesk.AutoCAD.EditorInput.Editor Editor
        {
            get { return editor; }
        }

        public TransactionManager TransactionManager
        {
            get { return transactionManager; }
        }

        /// <summary>Closes the drawing without saving: it leaves the open documents.</summary>
        public void CloseAndDiscard()
        {
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Close(this);
        }

        /// <summary>Queues a command string for the host's command line; with no host, the string is handed to the
        /// editor's log of sent commands.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            editor.WriteMessage(command);
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>Stands in for the host's editor: messages go to the trace log, no command is ever running (quiescent),
    /// and the current view is the one last set (an empty world view at first).</summary>
    public class Editor
    {
        private ViewTableRecord currentView = new ViewTableRecord();

        /// <summary>The document this editor belongs to.</summary>
        public Autodesk.AutoCAD.ApplicationServices.Document Document { get; internal set; }

        /// <summary>Regenerates the drawing's display; the stand-in draws nothing, so there is nothing to redo.</summary>
        public void Regen()
        {
        }

        public bool IsQuiescent
        {
            get { return true; }
        }

        public void WriteMessage(string message)
        {
            System.Diagnostics.Trace.Write(message);
        }

        public ViewTableRecord GetCurrentView()
        {
            return new ViewTableRecord { Width = currentView.Width, Height = currentView.Height };
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>The host's runtime exception, thrown with an error status.</summary>
    public class Exception : System.Exception
    {
        public Exception() { }

        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString())
        {
            ErrorStatus = errorStatus;
        }

        public ErrorStatus ErrorStatus { get; private set; }
    }
}
