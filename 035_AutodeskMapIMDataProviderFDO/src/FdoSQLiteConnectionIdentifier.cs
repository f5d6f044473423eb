using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.SqLite;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
	/// <summary>
	/// Holds the info that identifies a SqLite database.
	/// </summary>
	[Serializable]
	public class FdoSQLiteConnectionIdentifier : ConnectionIdentifier.SQLite
	{
		internal const string SqliteProviderName = "OSGeo.SQLite";
		/// <summary>
		/// The plain name identifies the provider. The versioned name is what goes into the
		/// Provider connection property.
		/// </summary>
		internal const string SqliteProviderNameWithVersion = "OSGeo.SQLite.4.2";

		private const string PropertyNameProvider = "Provider";
		private const string PropertyNameFile = "File";
		private const string PropertyNameUseFdoMetadata = "UseFdoMetadata";
		/// <summary>
		/// SQLite always uses this fixed schema name, while the SQL Server identifier uses its
		/// catalog name.
		/// </summary>
		private const string SqliteSchemaName = "Default";

		/// <summary>
		/// Creates a database connection identifier for FDO, using the Sqlite provider
		/// </summary>
		public FdoSQLiteConnectionIdentifier ()
		{
		}

		/// <summary>Used internally only. Does not actually create an instance.</summary>
		protected FdoSQLiteConnectionIdentifier (SerializationInfo info, StreamingContext ctxt) : base (info, ctxt)
		{
		}

		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override CommonDbFactory Factory
		{
			get { return new SqLiteFdoDbFactory (); }
		}
		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override string LocalizedConnectionType
		{
			get { return Properties.Resources.ConnectionTypeFdoSqlite; }
		}
		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override string FdoProviderName
		{
			get { return FdoSQLiteConnectionIdentifier.SqliteProviderName; }
		}
		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		[Obsolete ("Use Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics.IFdoProviderSpecifics instead", false)]
		public override string FdoSchemaName
		{
			get { return FdoSQLiteConnectionIdentifier.SqliteSchemaName; }
		}

		/// <summary>
		/// Builds a collection of FDO connection properties from the current connection identifier
		/// </summary>
		/// <returns>Enumeration of Key-Value pairs</returns>
		public override KeyValuePair<string, string>[] BuildFdoConnectionProperties ()
		{
			// UseFdoMetadata is always sent as "true". Only the file name varies between
			// connections.
			return new[]
			{
				new KeyValuePair<string, string> (FdoSQLiteConnectionIdentifier.PropertyNameProvider, SqliteProviderNameWithVersion),
				new KeyValuePair<string, string> (FdoSQLiteConnectionIdentifier.PropertyNameFile, this.FileName),
				new KeyValuePair<string, string> (FdoSQLiteConnectionIdentifier.PropertyNameUseFdoMetadata, "true")
			};
		}

		/// <summary>
		/// Load the connection properties from an FDO connection string into a database connection identifier
		/// </summary>
		/// <param name="namesAndValues">Enumeration of Key-Value pairs</param>
		public override void LoadFdoConnectionProperties (IEnumerable<KeyValuePair<string, string>> namesAndValues)
		{
			// Reset first, so input without a File key leaves FileName null. Keys match
			// case-insensitively, other keys are ignored, and with duplicate File keys the last
			// one wins.
			FileName = null;

			foreach (var keyValuePair in namesAndValues)
			{
				if (string.Equals (FdoSQLiteConnectionIdentifier.PropertyNameFile, keyValuePair.Key, StringComparison.OrdinalIgnoreCase))
					FileName = keyValuePair.Value;
			}
		}

		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override ConnectionIdentifier Clone ()
		{
			var connIdentifier = new FdoSQLiteConnectionIdentifier ();
			connIdentifier.FileName = this.FileName;
			return connIdentifier;
		}

		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override void Clear ()
		{
			// Clear leaves an empty string, while loading without a File key leaves null. Equals
			// treats the two as different.
			FileName = string.Empty;
		}

		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override bool Equals (object obj)
		{
			var that = obj as FdoSQLiteConnectionIdentifier;
			if (that == null)
				return false;

			// The file name is compared ordinally, so paths that differ only in case count as
			// different identifiers.
			return StringComparer.Ordinal.Compare (FileName, that.FileName) == 0;
		}

		///<copydoc cref="ConnectionIdentifier.SQLite"/>
		public override int GetHashCode ()
		{
			// int.MinValue means no static hash code is set. Any other value is used in place of
			// the file-name hash.
			if (GetStaticHashCode () != int.MinValue)
				return GetStaticHashCode ();

			if (!string.IsNullOrEmpty (FileName))
				return StringComparer.Ordinal.GetHashCode (FileName);

			// Null and empty file names both hash to 0.
			return 0;
		}
	}
}
