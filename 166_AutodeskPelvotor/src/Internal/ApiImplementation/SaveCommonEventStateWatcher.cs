/*
 * Forwards one phase of the document's save-file event to managed subscribers as
 * FileSaveEventArgs. Add builds the watcher on the first subscription and stores it in the
 * caller's ref field. Remove disposes the watcher and nulls that field once no handlers remain.
 * NotifyEvent raises the handlers only for the phase chosen at construction, with the document as
 * sender.
 */
using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;

public class SaveCommonEventStateWatcher : LcOpSwigStateWatcher
{
    private global::Autodesk.Pelvotor.Api.Document m_doc;

    private LcOpSaveCommonEventSaveCommonEventPhase m_phase;

    private EventHandler<global::Autodesk.Pelvotor.Api.FileSaveEventArgs> m_event;

    /// <summary>
    /// The doc and phase apply only when this call creates the watcher; later calls just append
    /// handlers.
    /// </summary>
    public static void Add(ref SaveCommonEventStateWatcher watcher, EventHandler<global::Autodesk.Pelvotor.Api.FileSaveEventArgs> handler, global::Autodesk.Pelvotor.Api.Document doc, LcOpSaveCommonEventSaveCommonEventPhase phase)
    {
		if (watcher == null)
		{
			watcher = new global::Autodesk.Pelvotor.Internal.ApiImplementation.SaveCommonEventStateWatcher(doc, phase);
		}
		watcher.m_event = (EventHandler<global::Autodesk.Pelvotor.Api.FileSaveEventArgs>)global::System.Delegate.Combine(watcher.m_event, handler);
	}

    public static void Remove(ref SaveCommonEventStateWatcher watcher, EventHandler<global::Autodesk.Pelvotor.Api.FileSaveEventArgs> handler)
	{
		if (watcher != null)
		{
			watcher.m_event = (EventHandler<global::Autodesk.Pelvotor.Api.FileSaveEventArgs>)global::System.Delegate.Remove(watcher.m_event, handler);
			// A null delegate means the last handler has been removed, so the native watch is
			// released.
			if (watcher.m_event == null)
			{
				SaveCommonEventStateWatcher disposable = watcher;
				if (disposable != null)
				{
					((global::System.IDisposable)disposable).Dispose();
				}
				watcher = null;
			}
		}
	}

    public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access)
	{
		LcOpSaveFileEvent save = (LcOpSaveFileEvent)(object)evnt;
		if (save.GetPhase() == m_phase)
		{
			// Each matching callback wraps the native event in a new FileSaveEventArgs.
			m_event(m_doc, new global::Autodesk.Pelvotor.Api.FileSaveEventArgs(save));
		}
		global::System.GC.KeepAlive(this);
	}

    private SaveCommonEventStateWatcher(global::Autodesk.Pelvotor.Api.Document doc, LcOpSaveCommonEventSaveCommonEventPhase phase)
    {
		m_doc = doc;
		m_phase = phase;
		bool success = false;
		try
		{
			// No state parts are watched, so the save-file event added next is the only trigger.
			BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
			AddWatch((LcOpStateEvent)(object)doc.State.GetSaveFileEvent());
			global::System.GC.KeepAlive(this);
			success = true;
		}
		finally
		{
			// If registration fails, the base is disposed to drop any partial watch before the
			// exception propagates.
			if (!success)
			{
				base.Dispose(true);
			}
		}
	}
}
