using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection
{
    /// <summary>
    /// Runtime type handle comparer for use in dictionary.
    /// </summary>
    internal class RuntimeTypeHandleComparer : IEqualityComparer<RuntimeTypeHandle>
    {
        /// <summary>
        /// Determines whether the specified RuntimeTypeHandle objects are equal.
        /// </summary>
        /// <param name="x">The first RuntimeTypeHandle to compare.</param>
        /// <param name="y">The second RuntimeTypeHandle to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(RuntimeTypeHandle x, RuntimeTypeHandle y)
        {
            // Compares handles directly, without the reflection lookup of Type objects.
            return x.Equals(y);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The RuntimeTypeHandle for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(RuntimeTypeHandle obj)
        {
            return obj.GetHashCode();
        }
    }
}
