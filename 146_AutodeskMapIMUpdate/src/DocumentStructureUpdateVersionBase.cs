using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Represents a single version step that updates the document structure.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Version: {Version.ToString(),nq}")]
	public abstract class DocumentStructureUpdateVersionBase : DocumentStructure, IComparable<DocumentStructureUpdateVersionBase>
	{
		/// <summary>
		/// Returns the version
		/// </summary>
		[NotNull]
		public abstract VersionNumber Version { get; }

		/// <summary>
		/// Returns the Name or Description of this update step.
		/// </summary>
		[CanBeNull]
		public abstract string Commentary { get; }

		/// <summary>
		/// Returns a value indicating whether the document structure update step can be applied to the connected storage.
		/// <para/>
		/// If the version-checking method returns false, this version step won't be applied.
		/// </summary>
		public virtual bool UpdateCondition { get { return true; } }

		/// <summary>
		/// Performs the actual document structure update using a call of <see cref="UpdateStructure()"/> and updates the <paramref name="status"/>.
		/// <para/>
		/// This method is called if the <see cref="UpdateCondition"/> property returns <see langword="true"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException">Throws an exception if <paramref name="status"/> is <see langword="null"/>.</exception>
		public virtual void UpdateStructure([NotNull] IStatusDisplay status)
		{
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}
			UpdateStructure();
			// Might call back to an interface updater
			status.Value = status.Maximum;
		}

		/// <summary>
		/// Performs the actual document structure update and doesn't update a status display.
		/// </summary>
		public virtual void UpdateStructure()
		{
		}

		/// <summary>
		/// Sets the document version inside the versions collection to
		/// the current update version for this version step.
		/// </summary>
		/// <param name="dataModelCode">DataModelCode of the version update, to which you want to apply the version</param>
		/// <exception cref="InvalidOperationException"> When the Version Element for the DataModelCodeNumber ist not found </exception>
		/// <exception cref="ArgumentNullException">Throws an exception if the argument is <see langword="null"/>.</exception>
		public void SetDataModelCodeVersion([NotNull] DMCodeNumber dataModelCode)
		{
			if (dataModelCode == null)
			{
				throw new ArgumentNullException("dataModelCode");
			}
			// This writes this step's Version for the given code through the inherited
			// DocumentStructure method.
			SetDataModelCodeVersion(Version, dataModelCode);
		}

		/// <summary>
		/// Compare this update step with another instance.
		/// </summary>
		/// <param name="other">
		/// A value of type DocumentStructureUpdateVersionBase. This is the value to
		/// compare with, or <see langword="null"/>.</param>
		/// <returns>
		/// Returns a value like the CompareTo method on the Version object. If
		/// <paramref name="other"/> is <see langword="null"/>, a -1 will be returned.
		/// </returns>
		public int CompareTo([CanBeNull] DocumentStructureUpdateVersionBase other)
		{
			// A null other sorts after this instance.
			if (other == null)
			{
				return -1;
			}
			return Version.CompareTo(other.Version);
		}
	} //class DocumentStructureUpdateVersionBase
} //namespace Autodesk.Map.IM.Update
