using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Data;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
   using Autodesk.Pelvotor.Api.Interop;
   /// <summary>
   /// This class is intended to be used to register for managed events
   /// when there is the LcOpState for native events.
   /// </summary>
   /// <remarks>
   /// This class will register its own native event watcher
   /// upon creation.  The message will be performed
   /// through the managed interface.
   /// </remarks>
   internal class ModelTransformEventStateWatcher
      : LcOpSwigStateWatcher
   {
      /// <summary>
      /// Adds a new EventHandler
      /// </summary>
      /// <param name="watcher">An existing event watcher, or null</param>
      /// <param name="handler">The new handler to be used</param>
      /// <param name="doc">The document around which this is built</param>
      /// <param name="phase">The event phase of interest</param>
      /// <remarks>
      /// A watcher will be created if required.
      /// </remarks>
      public static void Add
      (
         ref ModelTransformEventStateWatcher watcher,
         EventHandler<ModelTransformEventArgs> handler,
         Document doc,
         LcOpModelTransformChangingEventPhase phase
      )
      {
         // The first Add for a document creates the watcher, which registers with the native state
         // in its constructor.
         if(watcher == null)
         {
            watcher = new ModelTransformEventStateWatcher(doc, phase);
         }

         EventHandler<ModelTransformEventArgs> evt =
            watcher.m_event;

         // Delegate.Combine with a null current list returns the handler alone, so the first
         // subscription needs no special case.
         evt = (EventHandler<ModelTransformEventArgs>)
            Delegate.Combine(evt, handler);

         watcher.m_event = evt;
      }

      /// <summary>
      /// Removes a specified EventHandler
      /// </summary>
      /// <param name="watcher">An existing event watcher</param>
      /// <param name="handler">The handler to be removed</param>
      /// <remarks>
      /// The watcher will be disposed if its event list
      /// becomes empty.
      /// </remarks>
      public static void Remove
      (
         ref ModelTransformEventStateWatcher watcher,
         EventHandler<ModelTransformEventArgs> handler
      )
      {
         ModelTransformEventStateWatcher w = watcher;
         if(w != null)
         {
            EventHandler<ModelTransformEventArgs> evt =
               w.m_event;

            // Delegate.Remove returns null once the last handler is gone; removing a handler that
            // was never added leaves the list unchanged.
            evt = (EventHandler<ModelTransformEventArgs>)
               Delegate.Remove(evt, handler);

            // An empty list disposes the watcher and clears the caller's reference, so the next
            // Add builds and registers a fresh one.
            if(evt == null)
            {
               // The empty using block only disposes the watcher, ending its native registration.
               using(watcher) { }
               watcher = null;
            }
            else
               watcher.m_event = evt;
         }
      }

      public override void NotifyEvent
      (
         LcOpStateEvent evnt,
         LcOpStateAccess access
      )
      {
         LcOpModelTransformChangingEvent evt =
            (LcOpModelTransformChangingEvent)evnt;

         // The native event fires for every phase; only the phase chosen at construction reaches
         // managed handlers.
         if(evt.GetPhase() == m_phase)
         {
            EventHandler<ModelTransformEventArgs> h =
               m_event;

            ModelTransformEventArgs args =
               new ModelTransformEventArgs(evt);

            h(m_doc, args);
         }
         // Keeps this watcher reachable until the handlers have returned, so it cannot be
         // collected during a native callback.
         GC.KeepAlive(this);
      }

      /// <summary>Hidden constructor for a watcher</summary>
      /// <param name="doc">The document around which this is built</param>
      /// <param name="phase">The phase of the
      /// ModelTransformChangingEvent of interest</param>
      /// <remarks>
      /// Registers for <see cref="LcOpModelTransformChangingEvent"/> events.
      /// </remarks>
      private ModelTransformEventStateWatcher
      (
         Document doc,
         LcOpModelTransformChangingEventPhase phase
      )
      {
         m_doc = doc;
         m_phase = phase;

         bool ok=false;
         try
         {
            // BeginWatch must come before AddWatch so the event is attached to a watch on this
            // document's state.
            BeginWatch(
               doc.State,
               LcOpStatePart.ePART_NONE);

            AddWatch(
               doc.State.GetModelTransformChangingEvent());
            
            GC.KeepAlive(this);
            ok=true;
         }
         finally
         {
            // If either registration step throws, the partly registered watcher is disposed before
            // the exception leaves the constructor.
            if(!ok) Dispose(true);
         }
      }

      private Document m_doc;
      private LcOpModelTransformChangingEventPhase m_phase;
      private EventHandler<ModelTransformEventArgs> m_event;
   }
}
