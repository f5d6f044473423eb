/*
 * Hands out one managed wrapper per native drawing view and caches the wrappers by view name, so
 * repeated lookups return the same object. Name lookup and native-to-managed conversion both go
 * through the cache. The cache also checks that a cached wrapper still wraps the same native view.
 */
using System;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.Core.Extensions;
using System.Collections.Generic;
using Autodesk.iLogic.Core.Resources;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedDrawingViews : IManagedDrawingViews
    {
        private readonly DrawingViews _drawingViews;
        private readonly ManagedSheet _parentSheet;

        /// <summary>
        /// Keys ignore case, while ItemByName matches names exactly; a stale entry for a name is
        /// overwritten rather than removed.
        /// </summary>
        private readonly Dictionary<string, ManagedDrawingView> _sheetCache =
            new Dictionary<string, ManagedDrawingView>(StringComparer.OrdinalIgnoreCase);

        internal ManagedDrawingViews(DrawingViews drawingViews, ManagedSheet parentSheet)
        {
            _drawingViews = drawingViews;
            _parentSheet = parentSheet;
        }

        public DrawingViews NativeEntity => _drawingViews;


        public IManagedDrawingView ItemByName(string name)
        {
            foreach (DrawingView drawingView in _drawingViews)
                if (drawingView.Name == name)
                    return FindInOrAddToCache(drawingView);
            throw new ArgumentException(string.Format(DrawingExceptionMessages.ViewNotFound, name));
        }

        public IManagedDrawingView ManagedItem(DrawingView nativeItem) => FindInOrAddToCache(nativeItem);

        private IManagedDrawingView FindInOrAddToCache(DrawingView view)
        {
            // A hit needs the same native object, not just the same name, so a renamed or replaced
            // view under a reused name gets a new wrapper stored over the old one.
            if (_sheetCache.TryGetValue(view.Name, out ManagedDrawingView cacheItem) && cacheItem.NativeEntity == view)
                return cacheItem;

            var created = new ManagedDrawingView(view, _parentSheet);
            _sheetCache[view.Name] = created;
            return created;
        }
    }
}
