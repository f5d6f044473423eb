/*
 * Forwards one phase of the document's active-sheet event to managed EventHandler subscribers. Add
 * builds the watcher on the first subscription and stores it in the caller's ref field. Remove
 * detaches handlers, and once none remain it disposes the watcher and nulls that field. The native
 * side calls NotifyEvent, which checks the phase fixed at construction and raises the combined
 * handler with the document as sender.
 */
using System;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api.Interop;

internal class ActiveSheetEventStateWatcher : LcOpSwigStateWatcher
{
    private global::Autodesk.Pelvotor.Api.Document m_doc;

    private LcOpActiveSheetEventPhase m_phase;

    private EventHandler<EventArgs> m_event;

    /// <summary>
    /// The doc and phase are used only when this call creates the watcher; later calls just append
    /// handlers and ignore both arguments.
    /// </summary>
    public static void Add(ref ActiveSheetEventStateWatcher watcher, EventHandler<EventArgs> handler, global::Autodesk.Pelvotor.Api.Document doc, LcOpActiveSheetEventPhase phase)
    {
		if (watcher == null)
		{
			watcher = new global::Autodesk.Pelvotor.Internal.ApiImplementation.ActiveSheetEventStateWatcher(doc, phase);
		}
		watcher.m_event = (EventHandler<EventArgs>)global::System.Delegate.Combine(watcher.m_event, handler);
	}

    public static void Remove(ref ActiveSheetEventStateWatcher watcher, EventHandler<EventArgs> handler)
	{
		if (watcher != null)
		{
			watcher.m_event = (EventHandler<EventArgs>)global::System.Delegate.Remove(watcher.m_event, handler);
			// Delegate.Remove yields null once the last handler is gone, for example after one Add
			// followed by one Remove.
			if (watcher.m_event == null)
			{
				ActiveSheetEventStateWatcher disposable = watcher;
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
		LcOpActiveSheetEvent sheet = (LcOpActiveSheetEvent)(object)evnt;
		if (sheet.GetPhase() == m_phase)
		{
			EventHandler<EventArgs> handler = m_event;
			Autodesk.Pelvotor.Api.Document sender = m_doc;
			handler(sender, EventArgs.Empty);
		}
		// Keeps this object reachable until the native callback has returned.
		global::System.GC.KeepAlive(this);
	}

    private ActiveSheetEventStateWatcher(global::Autodesk.Pelvotor.Api.Document doc, LcOpActiveSheetEventPhase phase)
    {
		m_doc = doc;
		m_phase = phase;
		bool success = false;
		try
		{
			// ePART_NONE watches no state parts, so the event added next is the only trigger.
			BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
			AddWatch((LcOpStateEvent)(object)doc.State.GetActiveSheetEvent());
			global::System.GC.KeepAlive(this);
			success = true;
		}
		finally
		{
			// If registration throws, the partly built watcher is disposed and the exception
			// propagates.
			if (!success)
			{
				base.Dispose(true);
			}
		}
	}
}
