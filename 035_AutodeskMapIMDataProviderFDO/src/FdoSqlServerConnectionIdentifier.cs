/*
 * Converts a SQL Server connection identifier to and from FDO connection properties (a list of
 * key-value pairs), and supplies the SQL Server FDO factory and display name.
 * BuildFdoConnectionProperties checks that the settings needed for the chosen authentication mode
 * are present before producing the pairs. LoadFdoConnectionProperties does the reverse and infers
 * the mode from the user name. Clone, Clear, Equals and GetHashCode work on the same four strings:
 * server, catalog, user and password.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.SqlServer;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
	/// <summary>
	/// Holds the info that identifies a SQL Server database.
	/// </summary>
	[Serializable]
	public class FdoSqlServerConnectionIdentifier : ConnectionIdentifier.SqlServer
	{
		/// <summary>
		/// FdoProviderName reports this unversioned name, while the Provider pair built for
		/// connecting uses the versioned one below.
		/// </summary>
		internal const string SqlServerProviderName = "OSGeo.SQLServerSpatial";
		internal const string SqlServerProviderNameWithVersion = "OSGeo.SQLServerSpatial.4.2";

		/// <summary>
		/// Key names are matched ignoring case when properties are loaded.
		/// </summary>
		private const string PropertyNameProvider = "Provider";
		private const string PropertyNameService = "Service";
		private const string PropertyNameUserName = "Username";
		private const string PropertyNamePassword = "Password";
		private const string PropertyNameDataStore = "DataStore";

		/// <summary>
		/// Creates a database connection identifier for  FDO, using the Sql Server provider
		/// </summary>
		public FdoSqlServerConnectionIdentifier ()
		{
		}

		/// <summary>Used internally only. Does not actually create an instance.</summary>
		protected FdoSqlServerConnectionIdentifier (SerializationInfo info, StreamingContext ctxt) : base (info, ctxt)
		{
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override CommonDbFactory Factory
		{
			// Each read returns a new factory instance.
			get { return new SqlServerFdoDbFactory (); }
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override string LocalizedConnectionType
		{
			get { return Properties.Resources.ConnectionTypeFdoSqlServer; }
		}
		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override string FdoProviderName
		{
			get { return SqlServerProviderName; }
		}
		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		[Obsolete ("Use Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics.IFdoProviderSpecifics instead", false)]
		public override string FdoSchemaName
		{
			// The SQL Server catalog doubles as the FDO schema name.
			get { return InitialCatalog; }
		}

		/// <summary>
		/// Builds a collection of FDO connection properties from the current connection identifier
		/// </summary>
		/// <returns>Enumeration of Key-Value pairs</returns>
		public override KeyValuePair<string, string>[] BuildFdoConnectionProperties ()
		{
			// Only these two exact mode strings are accepted; any other value, including null,
			// reaches the InvalidOperationException at the end.
			switch (AuthenticationMode)
			{
				case "WindowsAuthentication":
					// Windows authentication sends no credentials, so only the catalog is checked.
					if (string.IsNullOrEmpty (InitialCatalog))
						throw new UserDoesNotExistException (Properties.Resources.ExceptionTextNoDatabaseSpecified, new System.Exception ());

					// An empty or null ServerName is sent as "(local)".
					return new[]
					{
						new KeyValuePair<string, string> (PropertyNameProvider, SqlServerProviderNameWithVersion),
						new KeyValuePair<string, string> (PropertyNameService, string.IsNullOrEmpty (this.ServerName) ? "(local)" : this.ServerName),
						new KeyValuePair<string, string> (PropertyNameDataStore, this.InitialCatalog)
					};

				case "SQLServerAuthentication":
					// This throws only when both user and password are empty; a user name with an
					// empty password is accepted.
					if (string.IsNullOrEmpty (UserName) && string.IsNullOrEmpty (Password))
						throw new NullPasswordGivenException (new System.Exception ());

					if (string.IsNullOrEmpty (InitialCatalog))
						throw new UserDoesNotExistException (Properties.Resources.ExceptionTextNoDatabaseSpecified, new System.Exception ());

					return new[]
					{
						new KeyValuePair<string, string> (PropertyNameProvider, SqlServerProviderNameWithVersion),
						new KeyValuePair<string, string> (PropertyNameService, string.IsNullOrEmpty (this.ServerName) ? "(local)" : this.ServerName),
						new KeyValuePair<string, string> (PropertyNameUserName, this.UserName),
						new KeyValuePair<string, string> (PropertyNamePassword, this.Password),
						new KeyValuePair<string, string> (PropertyNameDataStore, this.InitialCatalog)
					};
			}

			throw new InvalidOperationException ("Cannot open connection with invalid authentication mode.");
		}

		/// <summary>
		/// Load the connection properties from an FDO connection string into a database connection identifier
		/// </summary>
		/// <param name="namesAndValues">Enumeration of Key-Value pairs</param>
		public override void LoadFdoConnectionProperties (IEnumerable<KeyValuePair<string, string>> namesAndValues)
		{
			// Fields are reset first so that keys missing from the input end up null instead of
			// keeping earlier values.
			ServerName = null;
			InitialCatalog = null;
			UserName = null;
			Password = null;
			string authMode = "WindowsAuthentication";

			foreach (var keyValuePair in namesAndValues)
			{
				// A repeated key overwrites the earlier value, and unrecognised keys such as
				// Provider are ignored.
				if (string.Equals (FdoSqlServerConnectionIdentifier.PropertyNameService, keyValuePair.Key, StringComparison.OrdinalIgnoreCase))
					ServerName = keyValuePair.Value;
				else if (string.Equals (FdoSqlServerConnectionIdentifier.PropertyNameUserName, keyValuePair.Key, StringComparison.OrdinalIgnoreCase))
				{
					UserName = keyValuePair.Value;

					// Any non-empty Username switches the mode, e.g. Username "gis" gives
					// SQLServerAuthentication. Once switched, the mode stays switched even if a
					// later Username is empty.
					if (!string.IsNullOrEmpty (keyValuePair.Value))
						authMode = "SQLServerAuthentication";
				}
				else if (string.Equals (FdoSqlServerConnectionIdentifier.PropertyNamePassword, keyValuePair.Key, StringComparison.OrdinalIgnoreCase))
					Password = keyValuePair.Value;
				else if (string.Equals (FdoSqlServerConnectionIdentifier.PropertyNameDataStore, keyValuePair.Key, StringComparison.OrdinalIgnoreCase))
					InitialCatalog = keyValuePair.Value;
			}
			// The mode is assigned after the loop so that it reflects every pair that was read.
			AuthenticationMode = authMode;
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override ConnectionIdentifier Clone ()
		{
			var connIdentifier = new FdoSqlServerConnectionIdentifier ();
			connIdentifier.UserName = this.UserName;
			connIdentifier.Password = this.Password;
			connIdentifier.InitialCatalog = this.InitialCatalog;
			connIdentifier.ServerName = this.ServerName;
			// The mode is copied together with the credentials, so the clone builds the same
			// properties.
			connIdentifier.AuthenticationMode = AuthenticationMode;
			return connIdentifier;
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override void Clear ()
		{
			UserName = string.Empty;
			Password = string.Empty;
			InitialCatalog = string.Empty;
			ServerName = string.Empty;
			// Clear sets the fields to empty strings, whereas loading sets missing ones to null;
			// Equals compares these ordinally, so the two states are not equal.
			AuthenticationMode = "WindowsAuthentication";
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override bool Equals (object obj)
		{
			var that = obj as FdoSqlServerConnectionIdentifier;
			if (that == null)
				return false;

			// AuthenticationMode is not part of equality; two nulls compare as equal.
			return StringComparer.Ordinal.Compare (UserName, that.UserName) == 0 && StringComparer.Ordinal.Compare (Password, that.Password) == 0 && StringComparer.Ordinal.Compare (InitialCatalog, that.InitialCatalog) == 0 && StringComparer.Ordinal.Compare (ServerName, that.ServerName) == 0;
		}

		///<copydoc cref="ConnectionIdentifier.SqlServer"/>
		public override int GetHashCode ()
		{
			// A value other than int.MinValue from GetStaticHashCode takes precedence over the
			// computed hash.
			if (GetStaticHashCode () != int.MinValue)
				return GetStaticHashCode ();

			// The catalog hash is rotated by 16 bits so that a user name equal to the catalog does
			// not cancel out in the XOR, e.g. 0x00012345 becomes 0x23450001. The uint type makes
			// the right shift fill with zeros.
			uint initialCatalogHashCode = string.IsNullOrEmpty (InitialCatalog) ? 0 : (uint)StringComparer.Ordinal.GetHashCode (InitialCatalog);
			return (string.IsNullOrEmpty (UserName) ? 0 : StringComparer.Ordinal.GetHashCode (UserName)) ^ (int)((initialCatalogHashCode << 16) | (initialCatalogHashCode >> 16)) ^ (string.IsNullOrEmpty (ServerName) ? 0 : StringComparer.Ordinal.GetHashCode (ServerName));
		}
	}
}
