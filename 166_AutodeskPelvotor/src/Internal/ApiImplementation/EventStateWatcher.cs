/*
 * Bridges native document-state notifications to a managed EventHandler. Each watcher subscribes
 * to one state event, element class or state part of a document. Notify, NotifyElement and
 * NotifyEvent each invoke the combined handlers with the document as sender and EventArgs.Empty.
 * Callers keep the watcher in a field and pass it by ref to Add and Remove, which create it for
 * the first handler and dispose it and clear the field once the last handler is removed. A failed
 * native setup disposes the partly built watcher inside its constructor.
 */
using Autodesk.Pelvotor.Api;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

#nullable disable
namespace Autodesk.Pelvotor.Internal.ApiImplementation;

using Autodesk.Pelvotor.Api.Interop;

public class EventStateWatcher : LcOpSwigStateWatcher
{
  private Document m_doc;
  private EventHandler<EventArgs> m_event;

  public static void Add(
    ref EventStateWatcher watcher,
    EventHandler<EventArgs> handler,
    Document doc,
    LcOpStateEvent state_event)
  {
    // The watcher is built only while the field is null; later Adds reuse it, so their doc and
    // state_event arguments are ignored and only the handler is combined in.
    if (watcher == null)
      watcher = new EventStateWatcher(doc, state_event);
    watcher.m_event = (EventHandler<EventArgs>) Delegate.Combine((Delegate) watcher.m_event, (Delegate) handler);
  }

  public static void Add(
    ref EventStateWatcher watcher,
    EventHandler<EventArgs> handler,
    Document doc,
    LcOpElementClass element_class,
    bool pre_write)
  {
    // As above, doc, element_class and pre_write matter only when this call creates the watcher.
    if (watcher == null)
      watcher = new EventStateWatcher(doc, element_class, pre_write);
    watcher.m_event = (EventHandler<EventArgs>) Delegate.Combine((Delegate) watcher.m_event, (Delegate) handler);
  }

  public static void Add(
    ref EventStateWatcher watcher,
    EventHandler<EventArgs> handler,
    Document doc,
    LcOpStatePart part,
    bool pre_write)
  {
    // As above, doc, part and pre_write matter only when this call creates the watcher.
    if (watcher == null)
      watcher = new EventStateWatcher(doc, part, pre_write);
    watcher.m_event = (EventHandler<EventArgs>) Delegate.Combine((Delegate) watcher.m_event, (Delegate) handler);
  }

  public static void Remove(ref EventStateWatcher watcher, EventHandler<EventArgs> handler)
  {
    EventStateWatcher eventStateWatcher = watcher;
    // Removing from a null field does nothing.
    if (eventStateWatcher == null)
      return;
    watcher.m_event = (EventHandler<EventArgs>) Delegate.Remove((Delegate) eventStateWatcher.m_event, (Delegate) handler);
    // When no subscribers remain, the native watcher is disposed and the caller's field is nulled,
    // so the next Add starts a new watch.
    if ((MulticastDelegate) watcher.m_event != (MulticastDelegate) null)
      return;
    eventStateWatcher?.Dispose();
    watcher = (EventStateWatcher) null;
  }

  public override void Notify(LcOpStatePart parts, LcOpStateAccess access) => this.RaiseEvent();

  public override void NotifyElement(
    LcOpElementClass element,
    LcOpStatePart undo_flags,
    LcOpStateAccess access)
  {
    this.RaiseEvent();
  }

  public override void NotifyEvent(LcOpStateEvent evnt, LcOpStateAccess access) => this.RaiseEvent();

  public void RaiseEvent()
  {
    // Handlers are invoked directly on the notifying call, so an exception from one handler
    // propagates back into that call and skips the handlers after it.
    this.m_event((object) this.m_doc, EventArgs.Empty);
    GC.KeepAlive((object) this);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool TryNotifyDelta(
    LcOpElementClass element,
    LcOpDelta baseDelta,
    LcOpStatePart undo_flags,
    LcOpStateAccess access)
  {
    // Returns false for every call and raises no event.
    return false;
  }

  private EventStateWatcher(Document doc, LcOpStateEvent state_event)
  {
    this.m_doc = doc;
    // started records whether setup finished; if BeginWatch or AddWatch throws, the finally block
    // disposes the half-built native watcher before the exception leaves the constructor.
    bool started = false;
    try
    {
      // Begins with no state part, then adds the single state event as the only watched item.
      this.BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
      this.AddWatch(state_event);
      started = true;
    }
    finally
    {
      if (!started)
        this.Dispose(true);
    }
  }

  private EventStateWatcher(Document doc, LcOpElementClass elemclass, bool pre_write)
  {
    this.m_doc = doc;
    bool started = false;
    try
    {
      this.BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
      // pre_write chooses AddPreWriteWatch over AddWatch for the element class; both paths set
      // started only after the add returns.
      if (pre_write)
      {
        this.AddPreWriteWatch(elemclass);
        started = true;
      }
      else
      {
        this.AddWatch(elemclass);
        started = true;
      }
    }
    finally
    {
      if (!started)
        this.Dispose(true);
    }
  }

  private EventStateWatcher(Document doc, LcOpStatePart part, bool pre_write)
  {
    this.m_doc = doc;
    bool started = false;
    try
    {
      // For pre-write, the part goes to AddPreWriteWatch after a BeginWatch with no parts;
      // otherwise the part itself is passed to BeginWatch and no separate add is made.
      if (pre_write)
      {
        this.BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
        this.AddPreWriteWatch(part);
      }
      else
        this.BeginWatch(doc.State, part);
      GC.KeepAlive((object) this);
      started = true;
    }
    finally
    {
      if (!started)
        this.Dispose(true);
    }
  }
}
