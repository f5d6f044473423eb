// Stands in for the CAD host's application API (Autodesk.AutoCAD.ApplicationServices.Document):
// an open drawing and its database. The host opens documents; here one is made over a database.
// Also its editor (EditorInput.Editor: messages to the trace log, always quiescent) and the host's
// runtime exception (Runtime.Exception, here rather than in AcDbMgd so that 022's bare Exception stays System's).
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document : Autodesk.AutoCAD.Runtime.DisposableWrapper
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

        private readonly System.Collections.Hashtable userData = new System.Collections.Hashtable();
        private readonly Autodesk.AutoCAD.Windows.Window window = new Autodesk.AutoCAD.Windows.Window();

        /// <summary>Data that applications keep with the document, by key.</summary>
        public System.Collections.Hashtable UserData
        {
            get { return userData; }
        }

        /// <summary>The document's window; outside the host it has no handle.</summary>
        public Autodesk.AutoCAD.Windows.Window Window
        {
            get { return window; }
        }

        /// <summary>Locks the document for changes from outside a command; the lock ends when it is disposed.</summary>
        public DocumentLock LockDocument()
        {
            return new DocumentLock(this);
        }

        /// <summary>The number of locks now held on the document.</summary>
        public int LockCount { get; internal set; }

        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;
        public event System.EventHandler ImpliedSelectionChanged;

        internal void RaiseImpliedSelectionChanged()
        {
            if (ImpliedSelectionChanged != null)
                ImpliedSelectionChanged(this, System.EventArgs.Empty);
        }

        /// <summary>Tells the listeners that a command ended (completed, cancelled or failed).</summary>
        public void RaiseCommandEnded(string globalCommandName, bool cancelled, bool failed)
        {
            CommandEventHandler handler = failed ? CommandFailed : cancelled ? CommandCancelled : CommandEnded;
            if (handler != null)
                handler(this, new CommandEventArgs(globalCommandName));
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

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The document's transaction manager.</summary>
    public class TransactionManager : Autodesk.AutoCAD.DatabaseServices.TransactionManager
    {
        /// <summary>Whether changed objects are redrawn when graphics are flushed.</summary>
        public bool GraphicsFlushEnabled { get; private set; } = true;

        public void EnableGraphicsFlush(bool doEnable)
        {
            GraphicsFlushEnabled = doEnable;
        }

        /// <summary>Queues the changed objects for redrawing; the stand-in draws nothing.</summary>
        public void QueueForGraphicsFlush()
        {
        }

        /// <summary>Redraws the queued objects; the stand-in draws nothing.</summary>
        public void FlushGraphics()
        {
        }
    }

    /// <summary>A lock on a document, released when disposed.</summary>
    public class DocumentLock : System.IDisposable
    {
        private Document document;

        internal DocumentLock(Document document)
        {
            this.document = document;
            document.LockCount++;
        }

        public void Dispose()
        {
            if (document != null)
                document.LockCount--;
            document = null;
        }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CommandEventArgs : System.EventArgs
    {
        public CommandEventArgs(string globalCommandName)
        {
            GlobalCommandName = globalCommandName;
        }

        public string GlobalCommandName { get; private set; }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        None = 5000,
        Error = -5001,
        Cancel = -5002,
        OK = 5100
    }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id)
        {
            ObjectId = id;
        }

        public ObjectId ObjectId { get; private set; }
    }

    /// <summary>The objects picked in a selection.</summary>
    public class SelectionSet : System.Collections.Generic.IEnumerable<SelectedObject>
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public int Count
        {
            get { return ids.Length; }
        }

        public ObjectId[] GetObjectIds()
        {
            return (ObjectId[])ids.Clone();
        }

        public System.Collections.Generic.IEnumerator<SelectedObject> GetEnumerator()
        {
            foreach (ObjectId id in ids)
                yield return new SelectedObject(id);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; private set; }

        public SelectionSet Value { get; private set; }
    }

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
            return new ViewTableRecord { Width = currentView.Width, Height = currentView.Height, CenterPoint = currentView.CenterPoint };
        }

        public void SetCurrentView(ViewTableRecord value)
        {
            currentView = new ViewTableRecord { Width = value.Width, Height = value.Height, CenterPoint = value.CenterPoint };
        }

        private ObjectId[] impliedSelection = new ObjectId[0];

        /// <summary>True while the operator drags objects; the stand-in has no pointer, so never.</summary>
        public bool IsDragging
        {
            get { return false; }
        }

        /// <summary>Sets the pick-first selection (none for null) and tells the document.</summary>
        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            impliedSelection = selectedObjects == null ? new ObjectId[0] : (ObjectId[])selectedObjects.Clone();
            if (Document != null)
                Document.RaiseImpliedSelectionChanged();
        }

        /// <summary>The pick-first selection; an empty one is an error, as the host reports it.</summary>
        public PromptSelectionResult SelectImplied()
        {
            if (impliedSelection.Length == 0)
                return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, new SelectionSet(impliedSelection));
        }
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Marks a method as a command of the host's command line, under its global name.</summary>
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = true)]
    public class CommandMethodAttribute : System.Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; private set; }
    }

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
