using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// <para>Class <see cref="Autodesk.Map.IM.Update.Xml.Extensions"/> defines some extensions.</para>
    /// </summary>
    /// <seealso cref="System.object"/>
    [PublicAPI]
    public static class Extensions
    {
        /// <summary>
        /// Compares the current <see cref="System.Version" /> with the provided one considering the given <see cref="System.Version" /> components.
        /// </summary>
        /// <param name="version">The current version.</param>
        /// <param name="other">The version to compare with.</param>
        /// <param name="fieldCount">The field count. Valid values: 1-4.</param>
        /// <returns>
        ///   <para>Less than zero - This instance is less than <paramref name="other" />.</para>
        ///   <para>Zero - This instance is equal to <paramref name="other" />.</para>
        ///   <para>Greater than zero - This instance is greater than <paramref name="other" />.</para>
        /// </returns>
        /// <exception cref="System.ArgumentNullException">The given version is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The fieldCount is less than 1 or greater than 4.</exception>
        public static int CompareTo([NotNull] this Version version, [CanBeNull] Version other, int fieldCount)
        {
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            // The range is checked before the null and reference shortcuts. An invalid fieldCount
            // throws even when both versions are the same instance.
            if (fieldCount < 1 || fieldCount > 4)
            {
                throw new ArgumentOutOfRangeException("fieldCount", fieldCount, "Valid range for the parameter is 1-4.");
            }

            if (ReferenceEquals(version, other))
            {
                return 0;
            }

            // A null other always counts as smaller, whatever fieldCount is.
            if (other == null)
            {
                return 1;
            }

            // Components are compared from most to least significant, and the first difference
            // decides the result. The fieldCount >= 1 test is always true after the range check.
            if (version.Major != other.Major && fieldCount >= 1)
            {
                return version.Major.CompareTo(other.Major);
            }

            if (version.Minor != other.Minor && fieldCount >= 2)
            {
                return version.Minor.CompareTo(other.Minor);
            }

            // Build and Revision are -1 when the version string omits them. For example, 1.2
            // compared with 1.2.0 and fieldCount 3 gives -1 against 0, so the result is less than
            // zero.
            if (version.Build != other.Build && fieldCount >= 3)
            {
                return version.Build.CompareTo(other.Build);
            }

            if (version.Revision != other.Revision && fieldCount >= 4)
            {
                return version.Revision.CompareTo(other.Revision);
            }

            return 0;
        }

        /// <summary>
        /// Try to find the <see cref="Autodesk.Map.IM.Update.Xml.CellNode"/> based on it's attribute name.
        /// </summary>
        /// <param name="cellNodes">The cell nodes collection.</param>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="cellNode">The cell node.</param>
        /// <returns>Returns <see cref="System.Boolean"/> whether a cell node with the specified attribute name is available.</returns>
        /// <exception cref="System.ArgumentNullException">Either parameter could not be null.</exception>
        /// <exception cref="System.ArgumentException">A parameter value was void.</exception>
        public static bool TryGetByName([NotNull] this ObservableCollection<CellNode> cellNodes, [NotNull] string attributeName, [CanBeNull] out CellNode cellNode)
        {
            if (cellNodes == null)
            {
                throw new ArgumentNullException("cellNodes");
            }

            // The null check comes first, so a null attributeName gets ArgumentNullException and
            // not ArgumentException. The IsNullOrEmpty test below then catches only the empty
            // string.
            if (attributeName == null)
            {
                throw new ArgumentNullException("attributeName");
            }

            if (string.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentException("Parameter must not be an empty string", "attributeName");
            }

            // The out parameter is cleared before the loop, so it is null whenever the method
            // returns false.
            cellNode = null;
            foreach (var node in cellNodes)
            {
                var name = node.AttributeName;
                // Names are matched ignoring case with ordinal rules. With duplicate names, the
                // first match in collection order wins. Nodes without a name are skipped.
                if (name != null && name.Equals(attributeName, StringComparison.OrdinalIgnoreCase))
                {
                    cellNode = node;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Gets the rename history (including the current Identification).
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="renamable">The IRenamable.</param>
        [NotNull]
        public static IList<TResult> GetRenameHistory<TResult>([NotNull] this IRenamable<TResult> renamable)
        {
            if (renamable == null)
            {
                throw new ArgumentNullException("renamable");
            }

            // The entry is added to the list that IdentificationHistory returns, not to a new
            // list. Whether repeated calls add OldIdentification again depends on that property.
            var renameHistory = renamable.IdentificationHistory;
            // An OldIdentification equal to default(TResult) means "not set" and is left out. For
            // value types this also leaves out a real value that happens to equal the default,
            // such as 0.
            if (!Equals(renamable.OldIdentification, default(TResult)))
            {
                renameHistory.Add(renamable.OldIdentification);
            }

            return renameHistory;
        }

        /// <summary>
        /// Gets the rename history (including the current Identification).
        /// </summary>
        /// <param name="renamable">The IRenamable.</param>
        [NotNull]
        public static IList GetRenameHistory([NotNull] this IRenamable renamable)
        {
            if (renamable == null)
            {
                throw new ArgumentNullException("renamable");
            }

            var renameHistory = renamable.IdentificationHistory;
            // The non-generic version treats only null as "not set".
            if (renamable.OldIdentification != null)
            {
                renameHistory.Add(renamable.OldIdentification);
            }

            return renameHistory;
        }
    }
}
