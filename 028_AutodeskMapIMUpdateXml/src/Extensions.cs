using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Annotations;
using Version = System.Version;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Provides extension methods for general types not specific to the Update XML API.
	/// </summary>
	public static class Extensions
	{
		/// <summary>
		/// Compares the current object with another object of the same type and returns an integer that
		/// indicates whether the current object precedes, follows, or occurs in the same position in the sort
		/// order as the other object.
		/// </summary>
		/// <param name="version">The current object on which to run the integer indicating comparison method.</param>
		/// <param name="other">An object to compare with this object.</param>
		/// <param name="fieldCount">
		/// A value between 1 (<see cref="Version.Major"/>) and 4 (<see cref="Version.Revision"/>) specifying up to
		/// which field the comparison should compare.
		/// </param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has these
		/// meanings: Value Meaning Less than zero This object is less than the <c>other</c> parameter. Zero
		/// This object is equal to <c>other</c>. Greater than zero This object is greater than
		/// <c>other</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="version"/> is <c>null</c>.</para>
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para>
		/// <paramref name="fieldCount"/> is less than 1 or greater than 4.
		/// </para>
		/// </exception>
		public static int CompareTo([NotNull] this Version version, [CanBeNull] Version other, int fieldCount)
		{
			// Guards come before the reference check, so a null version or a bad field count
			// throws even when both arguments are the same instance.
			if (version == null)
				throw new ArgumentNullException(nameof(version));
			// Only Major, Minor, Build and Revision exist on Version, so a field count of 1 to 4
			// selects how many of them take part.
			if (fieldCount < 1 || fieldCount > 4)
				throw new ArgumentOutOfRangeException(nameof(fieldCount), fieldCount, "Valid range for the parameter is 1-4.");

			// The same instance is always equal, whatever the field count.
			if (ReferenceEquals(version, other))
				return 0;
			// A null other always sorts below a non-null version, so this returns a positive
			// value.
			if (other == null)
				return 1;

			// Fields are checked from most to least significant, and the first difference decides.
			// For example, 1.2.3 against 1.2.4 returns 0 with a field count of 2 and a negative
			// value with a field count of 3.
			if (version.Major != other.Major && fieldCount >= 1)
				return version.Major.CompareTo(other.Major);

			if (version.Minor != other.Minor && fieldCount >= 2)
				return version.Minor.CompareTo(other.Minor);

			if (version.Build != other.Build && fieldCount >= 3)
				return version.Build.CompareTo(other.Build);

			if (version.Revision != other.Revision && fieldCount >= 4)
				return version.Revision.CompareTo(other.Revision);

			// All fields up to the field count are equal. Fields beyond it are never looked at.
			return 0;
		}

		/// <summary>
		/// Try to find a cell node that has <paramref name="attributeName"/> as attribute name.
		/// </summary>
		/// <param name="cellNodes">The collection to look in.</param>
		/// <param name="attributeName">The name of the searched cell.</param>
		/// <param name="cellNode">The cell that has been found.</param>
		/// <returns><c>true</c> if the cell has been found, otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="cellNodes"/> is <c>null</c>.</para>
		/// <para>- OR -</para>
		/// <para><paramref name="attributeName"/> is <c>null</c>.</para>
		/// </exception>
		/// <exception cref="ArgumentException">
		/// <para><paramref name="attributeName"/> is empty.</para>
		/// </exception>
		public static bool TryGetByName([NotNull] this ObservableCollection<CellNode> cellNodes, [NotNull] string attributeName, [CanBeNull] out CellNode cellNode)
		{
			if (cellNodes == null)
				throw new ArgumentNullException(nameof(cellNodes));
			if (attributeName == null)
				throw new ArgumentNullException(nameof(attributeName));
			// At this point the name can only be empty, because null was rejected above.
			if (string.IsNullOrEmpty(attributeName))
				throw new ArgumentException("Parameter must not be an empty string", nameof(attributeName));

			cellNode = null;

			foreach (CellNode curCell in cellNodes)
			{
				string curAttributeName = curCell.AttributeName;
				// Cells with a null or empty attribute name never match. Matching ignores case, so
				// "Name" finds "NAME".
				if (string.IsNullOrEmpty(curAttributeName) || !curAttributeName.Equals(attributeName, StringComparison.OrdinalIgnoreCase))
					continue;

				// The first match in collection order wins. Later cells with the same name,
				// differing only in case, are never returned.
				cellNode = curCell;

				// Found it; exit the loop.
				return true;
			}
			// When nothing matches, the out value stays null.
			return false;
		}

		/// <summary>
		/// Creates a list of old identifications.
		/// </summary>
		/// <typeparam name="TResult">Type of the identification value.</typeparam>
		/// <param name="renamable">The renamable object.</param>
		/// <returns>A typed list of identification.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="renamable"/> is <c>null</c>.</para>
		/// </exception>
		[NotNull]
		public static IList<TResult> GetRenameHistory<TResult>([NotNull] this IRenamable<TResult> renamable)
		{
			if(renamable==null)
				throw new ArgumentNullException(nameof(renamable));

			IList<TResult> retVal = renamable.IdentificationHistory;
			// An old identification equal to default(TResult) counts as "not renamed" and is not
			// added. For example, 0 for int or null for a reference type.
			if (!Equals(renamable.OldIdentification, default(TResult)))
				retVal.Add(renamable.OldIdentification);
			return retVal;
		}

		/// <summary>
		/// Creates a list of old identifications.
		/// </summary>
		/// <param name="renamable">The renamable object.</param>
		/// <returns>A list of identification.</returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="renamable"/> is <c>null</c>.</para>
		/// </exception>
		[NotNull]
		public static IList GetRenameHistory([NotNull] this IRenamable renamable)
		{
			if (renamable == null)
				throw new ArgumentNullException(nameof(renamable));
			
			IList retVal = renamable.IdentificationHistory;
			// The non-generic variant uses null as its "not renamed" marker.
			if (renamable.OldIdentification != null)
				retVal.Add(renamable.OldIdentification);
			return retVal;
		}
	}
}
