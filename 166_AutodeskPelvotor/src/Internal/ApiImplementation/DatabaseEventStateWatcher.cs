/*
 * Watches one element class in a document's state and turns state notifications into
 * DatabaseChanged events. Add creates the watcher on the first handler and chains every later
 * handler onto one delegate. Remove unchains a handler, and once none remain it disposes the
 * watcher and sets the caller's reference to null. Element notifications raise an Edited event
 * tagged Do, Undo or Redo when the file database element reports Edited, and a Reset event
 * otherwise. Whole-state notifications always raise Reset.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Data;
  using Autodesk.Pelvotor.Api.Interop;
  using System;
  using System.Runtime.CompilerServices;

  public class DatabaseEventStateWatcher : LcOpSwigStateWatcher
  {
    private Document m_doc;
    private EventHandler<DatabaseChangedEventArgs> m_changed_event;

    /// <summary>
    /// doc and element_class are used only when watcher is null; an existing watcher keeps the
    /// document and class it was built with.
    /// </summary>
    public static void Add(ref DatabaseEventStateWatcher watcher, EventHandler<DatabaseChangedEventArgs> handler, Document doc, LcOpElementClass element_class)
    {
      EventHandler<Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs> combined;
      if (watcher == null)
      {
        watcher = new DatabaseEventStateWatcher(doc, element_class);
      }

      EventHandler<DatabaseChangedEventArgs> changedEvent = watcher.m_changed_event;
      combined = (EventHandler<Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs>) Delegate.Combine(changedEvent, handler);
      watcher.m_changed_event = combined;
    }

    public static void Remove(ref DatabaseEventStateWatcher watcher, EventHandler<DatabaseChangedEventArgs> handler)
    {
      EventHandler<Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs> remaining;
      if (watcher != null)
      {
        EventHandler<DatabaseChangedEventArgs> changedEvent = watcher.m_changed_event;
        remaining = (EventHandler<Autodesk.Pelvotor.Api.Data.DatabaseChangedEventArgs>) Delegate.Remove(changedEvent, handler);
        watcher.m_changed_event = remaining;
        // Delegate.Remove yields null once the last handler is gone, so the watcher is torn down
        // exactly when its subscriber count reaches zero.
        if (watcher.m_changed_event == null)
        {
          DatabaseEventStateWatcher instance = watcher;
          if (instance != null)
          {
            instance.Dispose();
          }

          watcher = null;
        }
      }
    }

    public override void Notify(LcOpStatePart parts, LcOpStateAccess access)
    {
      this.RaiseResetEvent();
    }

    public override void NotifyElement(LcOpElementClass element, LcOpStatePart undo_flags, LcOpStateAccess access)
    {
      DatabaseChangedAction requiredAction = LcOpFileDatabaseElement.Get(m_doc.State).GetRequiredAction();
      DatabaseActionType actionType = DatabaseActionType.Do;
      // Flags map to the action type: no undo or redo bit gives Do, and the undo bit gives Undo.
      // If both bits are set, the redo check runs last, so Redo wins.
      DatabaseActionType type2 = ((undo_flags & LcOpStatePart.ePART_UNDO_NOTIFY) == LcOpStatePart.ePART_NONE) ? actionType : DatabaseActionType.Undo;
      DatabaseActionType actionType2 = type2;
      DatabaseActionType type4 = ((undo_flags & LcOpStatePart.ePART_REDO_NOTIFY) == LcOpStatePart.ePART_NONE) ? actionType2 : DatabaseActionType.Redo;
      DatabaseActionType type5 = type4;
      if (requiredAction == DatabaseChangedAction.Edited)
      {
        EventHandler<DatabaseChangedEventArgs> mChangedEvent = m_changed_event;
        DatabaseChangedEventArgs typeArg = new DatabaseChangedEventArgs(DatabaseChangedAction.Edited, type5, m_doc);
        // The delegate is not null-checked here, because Remove disposes the watcher as soon as
        // the handler chain becomes empty.
        mChangedEvent.Invoke(m_doc, typeArg);
      }
      else
      {
        this.RaiseResetEvent();
      }
    }

    public void RaiseResetEvent()
    {
      // Every reset reuses the shared DatabaseChangedEventArgs.Reset instance instead of building
      // new args.
      this.m_changed_event(this.m_doc, DatabaseChangedEventArgs.Reset);
      GC.KeepAlive(this);
    }

    private DatabaseEventStateWatcher(Document doc, LcOpElementClass elemclass)
    {
      m_doc = doc;
      bool started = false;
      try
      {
        base.BeginWatch(doc.State, LcOpStatePart.ePART_NONE);
        base.AddWatch(elemclass);
        started = true;
      }
      finally
      {
        if (!started)
        {
          base.Dispose(true);
        }
      }
    }
  }
}
