/*
 * Finds a sheet's general dimensions by the names given to them in the parent drawing's named
 * entities, and wraps each one in a ManagedGeneralDimension. Wrappers are cached by name, ignoring
 * case. A cached wrapper is reused only while its name still points at the same native dimension;
 * otherwise a new wrapper replaces it.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    /// <summary>
    /// The general dimensions of a sheet by the names a drawing rule gave them.
    /// </summary>
    internal class ManagedGeneralDimensions : IManagedGeneralDimensions, IManagedCollectionWrapper<GeneralDimensions, IManagedGeneralDimension, GeneralDimension>
    {
        private readonly GeneralDimensions _dimensions;
        private readonly ManagedSheet _parentSheet;
        private readonly Dictionary<string, ManagedGeneralDimension> _cache = new Dictionary<string, ManagedGeneralDimension>(StringComparer.OrdinalIgnoreCase);

        internal ManagedGeneralDimensions(GeneralDimensions dimensions, ManagedSheet parentSheet)
        {
            _dimensions = dimensions;
            _parentSheet = parentSheet;
        }

        public GeneralDimensions NativeEntity => _dimensions;

        public IManagedGeneralDimension ItemByName(string name)
        {
            // The name is looked up across all of the drawing's named entities. A missing name and
            // a name held by another kind of entity throw ArgumentException with different
            // messages.
            var entity = _parentSheet.ParentDrawing.NamedEntities.TryGetEntity(name);
            if (entity == null)
                throw new ArgumentException(string.Format(Resources.DrawingExceptionMessages.GeneralDimensionNotFound, name));
            var native = entity as GeneralDimension;
            if (native == null)
                throw new ArgumentException(string.Format(Resources.DrawingExceptionMessages.EntityIsNotGeneralDimension, name));
            return FindInOrAddToCache(native, name);
        }

        public IManagedGeneralDimension ManagedItem(GeneralDimension nativeItem)
        {
            string name = _parentSheet.ParentDrawing.NamedEntities.GetName(nativeItem);
            // An unnamed dimension gets no wrapper and returns null rather than throwing.
            if (string.IsNullOrWhiteSpace(name))
                return null;
            return FindInOrAddToCache(nativeItem, name);
        }

        private IManagedGeneralDimension FindInOrAddToCache(GeneralDimension dimension, string name)
        {
            ManagedGeneralDimension managed;
            // The reference check catches a name moved to another dimension. If "D1" is given to a
            // new dimension, the old wrapper fails the check and is overwritten under the same
            // key.
            if (_cache.TryGetValue(name, out managed) && ReferenceEquals(managed.NativeEntity, dimension))
                return managed;
            managed = new ManagedGeneralDimension(name, dimension);
            _cache[name] = managed;
            return managed;
        }
    }
}
