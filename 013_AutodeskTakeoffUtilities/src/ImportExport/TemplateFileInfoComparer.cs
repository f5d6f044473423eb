/*
 * Decides whether two TemplateFileInfo values are equal by comparing their paths, ignoring case.
 * One shared comparer is reached through Instance.
 */
namespace Autodesk.Takeoff.Utilities.ImportExport
{
	using System;
	using System.Collections.Generic;

    /// <summary>
    /// 
    /// </summary>
    public sealed class TemplateFileInfoComparer : IEqualityComparer<TemplateFileInfo>
    {
        private class Nested
        {
            /// <summary>
            /// This is the only comparer ever made, because the constructor below is private.
            /// </summary>
            internal static readonly TemplateFileInfoComparer mInstance = new TemplateFileInfoComparer();

            public Nested() { }
        }

        /// <summary>
        /// 
        /// </summary>
        public static TemplateFileInfoComparer Instance
        {
            get { return Nested.mInstance; }
        }

        private TemplateFileInfoComparer() { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(TemplateFileInfo x, TemplateFileInfo y)
        {
            // Two nulls count as equal, and a null against a non-null counts as unequal. Otherwise
            // the paths are compared ignoring case, so "A.xml" equals "a.XML".
            if ((x != null) && (y != null))
            {
                return (0 == String.Compare(x.Path, y.Path, true));
            }
            else if ((x == null) && (y == null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(TemplateFileInfo obj)
        {
            // This hashes the comparer itself, so every item gets the same value and Equals
            // settles every match.
            return base.GetHashCode();
        }
    }
}
