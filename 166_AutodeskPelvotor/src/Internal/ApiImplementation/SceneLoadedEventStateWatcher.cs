using System;
using Autodesk.Pelvotor.Api;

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
   internal class SceneLoadedEventStateWatcher
      : LcOpSwigStateWatcher
   {
      /// <summary>
      /// Adds a new EventHandler
      /// </summary>
      /// <param name="watcher">An existing event watcher, or null</param>
      /// <param name="handler">The new handler to be used</param>
      /// <param name="doc">The document around which this is built</param>
      /// <remarks>
      /// A watcher will be created if required.
      /// </remarks>
      public static void Add
      (
         ref SceneLoadedEventStateWatcher watcher,
         EventHandler<SceneLoadedEventArgs> handler,
         Document doc
      )
      {
         // Watchers are created lazily; the reference passed in stays null until the first handler
         // is added.
         if(watcher == null)
         {
            watcher = new SceneLoadedEventStateWatcher(doc);
         }

         EventHandler<SceneLoadedEventArgs> evt =
            watcher.m_event;

         evt = (EventHandler<SceneLoadedEventArgs>)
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
         ref SceneLoadedEventStateWatcher watcher,
         EventHandler<SceneLoadedEventArgs> handler
      )
      {
         SceneLoadedEventStateWatcher w = watcher;
         if(w != null)
         {
            EventHandler<SceneLoadedEventArgs> evt =
               w.m_event;

            evt = (EventHandler<SceneLoadedEventArgs>)
               Delegate.Remove(evt, handler);

            // When the last handler is removed, the watcher is disposed and the reference set to
            // null, so no native watch outlives its subscribers.
            if(evt == null)
            {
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
         // The watcher is registered only for the scene loaded event, so the cast matches what the
         // constructor asked for.
         LcOpSceneLoadedEvent e =
            (LcOpSceneLoadedEvent)evnt;

         SceneLoadedEventArgs data =
            new SceneLoadedEventArgs(e.GetModel());

         EventHandler<SceneLoadedEventArgs> h =
            m_event;

         // Handlers receive the document as sender, not this watcher.
         h(m_doc, data);

         // Stops the watcher being collected while native code is still inside this call.
         GC.KeepAlive(this);
      }

      /// <summary>Hidden constructor for a watcher</summary>
      /// <param name="doc">The document around which this is built</param>
      /// <remarks>Registers for <see cref="LcOpSceneLoadedEvent"/> events.</remarks>
      private SceneLoadedEventStateWatcher
      (
         Document doc
      )
      {
         m_doc = doc;

         bool ok=false;
         try
         {
            // Starts the native watch before adding the event; on failure the finally block
            // disposes the watcher.
            BeginWatch(
               doc.State,
               LcOpStatePart.ePART_NONE);

            AddWatch(
               doc.State.GetSceneLoadedEvent());
            
            GC.KeepAlive(this);
            ok=true;
         }
         finally
         {
            if(!ok) Dispose(true);
         }
      }

      private Document m_doc;
      private EventHandler<SceneLoadedEventArgs> m_event;
   }
}
