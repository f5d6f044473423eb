using System;
using Autodesk.Map.IM.Data.DAL;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data
{
	/// <summary>
	/// Represents the list of versions of the database structure (= the data model).
	/// </summary>
	public class Versions : MetaDataList<Version>
	{
		internal const string TABLE_NAME = "TB_VERSION";

		private readonly TBConnection connection;
		private DBTable table;

		/// <summary>
		/// Instantiate a new list of versions with the specified <paramref name="connection"/>.
		/// </summary>
		public Versions(TBConnection connection)
			: base(() => new Version())
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}

			this.connection = connection;
		}

		/// <summary>
		/// The connection, this list was created with.
		/// </summary>
		public TBConnection Connection
		{
			get
			{
				return connection;
			}
		}

		#region MetaDataList overrides

		/// <inheritdoc />
		protected override Table Table
		{
			get
			{
				// The table wrapper is created on first access and then reused for the lifetime of
				// this list.
				if (table == null)
				{
					table = new DBTable(connection, TABLE_NAME);
					return table;
				}
				return table;
			}
		}

		/// <summary>
		/// Returns the <see cref="Version"/> at the given <paramref name="index"/>.
		/// </summary>
		/// <param name="index">A zero-based index.</param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <paramref name="index"/> is not a valid index in this list.
		/// That is, <c>index &lt; 0 || index >= this.Count</c>.
		/// </exception>
		public Version this[int index]
		{
			[DelegationMethod]
			get
			{
				return GetItemByIndex(index);
			}
		}

		/// <summary>
		/// Returns the <see cref="Version"/> with the given <paramref name="ID"/>.
		/// </summary>
		/// <returns>
		/// The <see cref="Version"/> with the given <paramref name="ID"/>
		/// or <see langword="null"/> if it can't be found.
		/// </returns>
		public Version this[long ID]
		{
			get
			{
				Version result;
				// The lookup runs on the indexed ID column. A missing ID returns null instead of
				// throwing.
				return TryGetWithIndex("ID", ID, out result)
					? result
					: null;
			}
		}

		/// <summary>
		/// Returns the <see cref="Version"/> with the given <paramref name="codeNumber"/>.
		/// </summary>
		/// <returns>
		/// The <see cref="Version"/> with the given <paramref name="codeNumber"/>
		/// or <see langword="null"/> if it can't be found.
		/// </returns>
		/// <param name="codeNumber">
		/// Version identifier (actually the <see cref="Version.NativeCode"/>).
		/// </param>
		public Version this[DMCodeNumber codeNumber]
		{
			get
			{
				if (codeNumber == null)
				{
					throw new ArgumentNullException("codeNumber");
				}

				Version result;
				// The code number is matched against DATA_MODEL_CODE through its string form.
				return TryGetWithIndex("DATA_MODEL_CODE", codeNumber.ToString(), out result)
					? result
					: null;
			}
		}

		/// <inheritdoc />
		[DelegationMethod]
		public new bool Add(Version item)
		{
			// Success is detected afterwards through item.Collection, because the base Add does
			// not report whether the item was accepted.
			base.Add(item);
			return item.Collection != null;
		}

		#endregion

		#region AddVersion

		/// <summary>
		/// Creates a new Version.
		/// </summary>
		public Version Add(VersionNumber versionNumber, DateTime date, DMCodeNumber codeNumber)
		{
			Version version = new Version(versionNumber, date, codeNumber);
			// A version the base list refused is not returned; the caller gets null instead.
			if (Add(version))
				return version;
			else
				return null;
		}

		#endregion
	}
}
