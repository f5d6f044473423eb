/*
 * Exception for the graph data structures that carries only a message, passed straight to its base
 * exception.
 */
using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{
    [Serializable]
    public class DataStructureException : SchematicsException
    {

        public DataStructureException([NotNull] string message) : base(message) {}

    }
}
