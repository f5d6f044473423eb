/*
 * Holds a caller-supplied name and an untyped native object, both fixed at construction; nothing
 * is checked or derived from the object.
 */
using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Core.ManagedDrawing
{
    internal class ManagedEntity : IManagedEntity
    {
        public ManagedEntity(string name, object entity)
        {
            Name = name;
            NativeEntity = entity;
        }

        public string Name { get; }

        public object NativeEntity { get; }
    }
}
