using Autodesk.Map.IM.Services;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Services
{
   /// <summary>
   /// The extension methods relating to <see cref="IUndoService"/>.
   /// </summary>
   public static class ExtensionMethod
   {
      /// <summary>
      /// Determines whether undo recording is enabled in the given service registry.
      /// </summary>
      /// <param name="serviceRegistry">The service registry.</param>
      /// <returns><c>true</c> when <paramref name="serviceRegistry"/> contains an <see cref="IUndoService"/> instance whose <see cref="IUndoService.UndoRecordingEnabled"/> is <c>true</c>; otherwise <c>false</c>.</returns>
      [PublicAPI]
      public static bool UndoRecordingEnabled([CanBeNull] this ServiceRegistry serviceRegistry)
      {
         // initialize
         if (serviceRegistry == null)
         {
            // A null registry counts as recording disabled rather than throwing.
            return false;
         }

            // get the service
         if (serviceRegistry.TryGetService(out IUndoService service))
         {
            // check its state
            return service.UndoRecordingEnabled;
         }

            // default
         return false;
      }

      /// <summary>
      /// Attempts to get the <see cref="IUndoService"/> instance from the given <paramref name="serviceRegistry"/>.
      /// </summary>
      /// <param name="serviceRegistry">The service registry.</param>
      /// <param name="undoService">The <see cref="IUndoService"/> service.</param>
      /// <returns><c>true</c> when <paramref name="undoService"/> could be retrieved; otherwise <c>false</c>.</returns>
      [PublicAPI]
      public static bool TryGetUndoService([CanBeNull] this ServiceRegistry serviceRegistry, out IUndoService undoService)
      {
         // A null registry yields false with a null service instead of throwing.
         if (serviceRegistry == null)
         {
            undoService = null;
            return false;
         }

         return serviceRegistry.TryGetService(out undoService);
      }
   } // endclass ExtensionMethod
} // endnamespace Autodesk.Map.IM.Data.Services
