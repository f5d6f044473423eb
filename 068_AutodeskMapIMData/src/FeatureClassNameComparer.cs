using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Compares feature classes and feature class names, ignoring case.
    /// </summary>
    public class FeatureClassNameComparer : IComparer<string>, IComparer<FeatureClass>
    {
        /// <summary>
        /// Lazy with the default thread-safe mode creates exactly one instance, even on first use
        /// from several threads.
        /// </summary>
        static readonly Lazy<FeatureClassNameComparer> instance = new Lazy<FeatureClassNameComparer>(() =>
        {
            return new FeatureClassNameComparer();
        });

        /// <summary>
        /// Returns the one and only instance of this class.
        /// </summary>
        public static FeatureClassNameComparer Instance { get { return instance.Value; } }

        FeatureClassNameComparer()
        {
        }

        /// <inheritdoc />
        public int Compare(string x, string y)
        {
            // Ignores case under the invariant culture, so the order does not change with the UI
            // culture. A null string sorts before any other string.
            return string.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc />
        public int Compare(FeatureClass x, FeatureClass y)
        {
            // The reference check also covers two nulls, which compare equal. The null branches
            // that follow then compare a null name with a real one.
            if (x == y)
                return 0;
            if (y == null)
                return Compare(x.Name, (string)null);
            if (x == null)
                return Compare((string)null, y.Name);
            return Compare(x.Name, y.Name);
        }
    }
}
