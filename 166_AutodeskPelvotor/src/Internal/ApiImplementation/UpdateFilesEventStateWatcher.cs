/*
 * Routes file-update events from a document's state to .NET handlers for one phase. Callers keep
 * the watcher in a field and pass it by ref. Add creates the watcher on the first subscription,
 * which starts watching the document's update-files event. Remove disposes and clears it once the
 * last handler is gone. NotifyEvent forwards events of the matching phase, with the document as
 * sender.
 */
using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using Autodesk.Pelvotor.Api.Interop;
    public class UpdateFilesEventStateWatcher : LcOpSwigStateWatcher
    {
        public static void Add(ref UpdateFilesEventStateWatcher watcher, EventHandler<FileUpdateEventArgs> handler, Document doc, LcOpUpdateFilesEventPhase phase)
        {
            if (watcher == null)
                watcher = new UpdateFilesEventStateWatcher(doc, phase);

            watcher.m_event += handler;
        }

        public static void Remove(ref UpdateFilesEventStateWatcher watcher, EventHandler<FileUpdateEventArgs> handler)
        {
            if (watcher != null)
            {
                watcher.m_event -= handler;
                if (watcher.m_event == null)
                {
                    if (watcher != null) { watcher.Dispose(); }
                    watcher = null;
                }
            }
        }

        public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
        {
            LcOpUpdateFilesEvent p = (LcOpUpdateFilesEvent)evnt;
            if (p.GetPhase() == m_phase)
                m_event(m_doc, new FileUpdateEventArgs(p));
            GC.KeepAlive(this);
        }

        private UpdateFilesEventStateWatcher(Document doc, LcOpUpdateFilesEventPhase phase)
        {
            m_doc = doc;
            m_phase = phase;

            bool dispose = false;

            try
            {
                BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
                AddWatch(doc.State.GetUpdateFilesEvent());

                GC.KeepAlive(this);

                // The flag is set only after both watch calls succeed. If either call throws, the
                // finally block disposes the base before the exception leaves the constructor.
                dispose = true;
            }
            finally
            {
                if (!dispose)
                    base.Dispose(true);
            }
        }

        // --- Private Members ---
        Document m_doc;
        LcOpUpdateFilesEventPhase m_phase;
        EventHandler<FileUpdateEventArgs> m_event;
    }
}
