namespace Autodesk.Connectivity.WebServices
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Equality Comparer that uses reference equality rather than the type's default implementation of Equals
    /// </summary>
    class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            // == on object compares references, ignoring any Equals override.
            return x == y;
        }
        public override int GetHashCode(object obj)
        {
            // The identity hash matches the reference Equals above, even for types that override
            // GetHashCode.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
