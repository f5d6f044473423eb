using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.TbpReader;
using System.IO;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.Validation;
using log4net;

namespace Autodesk.Map.IM.Data.Provider
{
	/// <summary>
	/// Abstract database connection.
	/// File, Client–Server, Server–Server, etc. databases are supported
	/// by this class and the derived classes. This includes Oracle,
	/// SQL Server, SQLite, etc.
	/// 
	/// All useful identification properties, e.g. user name, password,
	/// schema name (in case of Oracle), server name (in case of SQL Server),
	/// database name (in case of SQL Server), can be retrieved from a Topobase
	/// document file. See TbsysIdentifier property in Topobase.Interfaces.IProject.
	/// 
	/// This class supports serialization.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Connection to {" + nameof(SafeConnectionString) + "}")]
	public abstract class ConnectionIdentifier : ICloneable
	{
		#region Public nested classes

		/// <summary>
		/// Represents the Oracle database and contains all properties necessary for connecting.
		/// </summary>
		/// <remarks>
		/// Users of the Topobase Api should not inherit by this class. The class is public
		/// to provide integration in a generic property grid, for example.
		/// </remarks>
		[Serializable]
		public abstract class Oracle : ConnectionIdentifier, ISerializable
		{
			#region Constants

			/// <summary>
			/// Database type, i.e. "Oracle".
			/// </summary>
			public new const string Type = "Oracle";

			/// <summary>
			/// FDO provider name, i.e. "Autodesk.Topobase.3.2".
			/// </summary>
			[Obsolete("Use the FdoProviderName property instead.")]
			public static readonly string ProviderName = "Autodesk.Topobase.3.2";

			/// <summary>
			/// Name of the spatial geometry to be used, i.e. "Spatial".
			/// </summary>
			[Obsolete("Use the methods in ISqlBuilder instead.")]
			public const string SpatialGeometry = "Spatial";

			#endregion

			#region Attributes

			private string userName;
			protected const string AsSysDbaString = " AS SYSDBA";
			protected static Lazy<Regex> AsSysDbaRegex = new Lazy<Regex>(() =>
				new Regex(@"^(.*\S)\s+AS\s+SYSDBA\s*$", RegexOptions.IgnoreCase));

			#endregion

			#region Public properties

			public override string DatabaseType => Type;

			public override bool EnterpriseMode => true;

			/// <summary>
			/// Gets or sets the user name.
			/// Must never be null.
			/// </summary>
			[ConnectionProperty.Attribute("UserName", typeof(Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect
				| ConnectionProperty.Usage.CreateUser | ConnectionProperty.Usage.EditUser,
				Position=0,
				UserIdentificator = true)]
			[ValidationFactory(ValidationTarget.DocumentName)]
			public string UserName
			{
				get { return this.userName; }
				// User names are stored upper-cased with the invariant culture; null and empty are
				// kept as given. Because of this, FullConnectionString round-trips "scott" as
				// "SCOTT".
				set { this.userName = string.IsNullOrEmpty(value) ? value : value.ToUpperInvariant(); }
			}
			
			/// <summary>
			/// Gets or sets the password.
			/// Must never be null.
			/// </summary>
			[ConnectionProperty.Attribute("Password", typeof(Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect
				| ConnectionProperty.Usage.CreateUser | ConnectionProperty.Usage.EditUser,
				Position=1,
				GuiRepresentation=ConnectionProperty.UiType.PasswordTextBox,
				Encrypted=true,
				Confirmation = true,
				DocumentUpdate = true)]
			[RequiredStringValidationRule(ErrorMessageKey = "ErrorPasswordIsRequired")]
			public string Password { get; set; }

			/// <summary>
			/// Gets or sets the service name.
			/// Must never be null.
			/// </summary>
			[ConnectionProperty.Attribute("ServiceName", typeof(Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect
				| ConnectionProperty.Usage.CreateUser,
				Position=2, Optional=true,
				ServerIdentificator=true)]
			public string ServiceName { get; set; }

			public override bool RequiresDbaPermissions => true;

			/// <summary>
			/// Gets or sets a value indicating whether the logon should be performed as SYSDBA.
			/// </summary>
			[ConnectionProperty.Attribute("AsSysDba", typeof(Autodesk.Map.IM.Data.Properties.Resources),
				ConnectionProperty.Usage.DbaConnect,
				Position = 3,
				GuiRepresentation = ConnectionProperty.UiType.CheckBox,
				Default = "False",
				ServerIdentificator = false)]
			public bool AsSysDba { get; set; }

			public override string FullConnectionString {
				get {
					StringBuilder sb = new StringBuilder();
					if (!string.IsNullOrEmpty(this.UserName)) {
						sb.Append(this.UserName);

						if (!string.IsNullOrEmpty(this.Password)) {
							sb.Append('/');
							sb.Append(this.Password);
						}
					}

					// ServiceName is optional. If not provided atempt to connect to
					// local service named by TNS (legacy behaviour)
					if (!string.IsNullOrEmpty(this.ServiceName)) {
						sb.Append('@');
						sb.Append(this.ServiceName);
					}

					if (this.AsSysDba) {
						sb.Append(AsSysDbaString);
					}

					return sb.ToString();
				}
				// All fields are reset first so that parts missing from the new string do not keep
				// values from a previous assignment.
				set {
					this.UserName = null;
					this.Password = null;
					this.ServiceName = null;
					this.AsSysDba = false;

					if (string.IsNullOrEmpty(value)) {
						return;
					}

					// The SYSDBA suffix is stripped before splitting on '@' and '/', otherwise "
					// AS SYSDBA" would end up inside the service name or password. Example:
					// "scott/tiger@orcl as sysdba" leaves "scott/tiger@orcl" with AsSysDba set.
					Match match = AsSysDbaRegex.Value.Match(value);
					if (match.Success) {
						this.AsSysDba = true;
						value = match.Groups[1].Value;
					}

					// Split into at most two parts on the first '@', so a service name may itself
					// contain '@'; likewise the password keeps any further '/'. Example: "u/p@db"
					// gives user "U", password "p", service "db".
					string[] userNameAndServiceName = value.Split(new char[] { '@' }, 2);
					if (!string.IsNullOrEmpty(userNameAndServiceName[0])) {
						string[] userNamePassword
							= userNameAndServiceName[0].Split(new char[] { '/' }, 2);

						this.UserName = userNamePassword[0];
						if (userNamePassword.Length == 2) {
							this.Password = userNamePassword[1];
						}
					}

					if (userNameAndServiceName.Length == 2) {
						this.ServiceName = userNameAndServiceName[1];
					}
				}
			}

			/// <summary>
			/// Same layout as FullConnectionString but never contains the password; its setter
			/// still goes through the full parser, so a password in the assigned string is kept.
			/// </summary>
			public override string SafeConnectionString {
				get {
					StringBuilder formatted = new StringBuilder();

					if (!string.IsNullOrEmpty(this.UserName)) {
						formatted.Append(this.UserName);
					}

					// ServiceName is optional. If not provided atempt to connect to
					// local service named by TNS (legacy behaviour)
					if (!string.IsNullOrEmpty(this.ServiceName)) {
						formatted.Append('@');
						formatted.Append(this.ServiceName);
					}

					if (this.AsSysDba) {
						formatted.Append(AsSysDbaString);
					}

					return formatted.ToString();
				}
				set {
					this.FullConnectionString = value;
				}
			}

			/// <summary>
			/// Only the user name, plus the SYSDBA suffix when set; may be null when no user name
			/// is set.
			/// </summary>
			public override string ShortConnectionString {
				get {
					if (this.AsSysDba) {
						return this.UserName + AsSysDbaString;
					}
						
					return this.UserName;
				}
			}

			#endregion

			#region Public methods

			public override bool EqualsDataSource(ConnectionIdentifier identifier)
			{
				if (ReferenceEquals(this, identifier)) {
					// Same reference means the same data source,
					// no need for further detailed comparison.
					return true;
				}

				Oracle oracle = identifier as Oracle;
				// User and service names compare case-insensitively; the password and the SYSDBA
				// flag do not take part.
				return oracle != null
					&& string.Equals(this.UserName, oracle.UserName, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(this.ServiceName, oracle.ServiceName, StringComparison.OrdinalIgnoreCase);
			}

			#endregion

			#region Private methods / construction

			protected Oracle()
			{ }

			protected Oracle(SerializationInfo info, StreamingContext ctxt)
				: base(info, ctxt)
			{
				this.UserName = (string)info.GetValue("UserName", typeof(string));
				this.AsSysDba = (bool)info.GetValue("AsSysDba", typeof(bool));
				// Passwords are stored encrypted in the serialization stream; null or empty values
				// are written and read as they are, without encryption.
				string password = (string)info.GetValue("Password", typeof(string));
				if (!string.IsNullOrEmpty(password)) {
					password = Cryptography.Decrypt(password);
				}
				this.Password = password;
				this.ServiceName = (string)info.GetValue("ServiceName", typeof(string));
			}

			#endregion

			#region ISerializable implementation

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				info.AddValue("UserName", this.UserName);
				info.AddValue("AsSysDba", this.AsSysDba);
				// Must stay symmetric with the serialization constructor, which decrypts the same
				// "Password" entry.
				string password = this.Password;
				if (!string.IsNullOrEmpty(password)) {
					password = Cryptography.Encrypt(password);
				}
				info.AddValue("Password", password);
				info.AddValue("ServiceName", this.ServiceName);
			}

			#endregion
		}

		/// <summary>
		/// Represents the SQLite database and contains all properties necessary for connecting.
		/// </summary>
		/// <remarks>
		/// Users of the Topobase Api should not inherit by this class. The class is public
		/// to provide integration in a generic property grid, for example.
		/// </remarks>
		[Serializable]
		public abstract class SQLite : ConnectionIdentifier
		{
			#region Constants

			/// <summary>
			/// Database type, i.e. "SQLite".
			/// </summary>
			public new const string Type = "SQLite";


			/// <summary>
			/// Name of FDO provider that should handle this database, i.e. "OSGeo.SQLite".
			/// </summary>
			[Obsolete("Use the FdoProviderName property instead.")]
			public const string FdoName = "OSGeo.SQLite";
			private const string ConnectionStringTemplate = "Data Source={0};Version=3";
			private const string InMemorySQLiteFileName = ":memory:";

			/// <summary>
			/// Name of the spatial geometry to be used, i.e. "FDO".
			/// </summary>
			[Obsolete("Use the methods in ISqlBuilder instead.")]
			public const string SpatialGeometry = "FDO";

			#endregion

			#region Public properties

			public override string DatabaseType => Type;

			public override bool EnterpriseMode => false;

			/// <summary>
			/// Gets or sets the SQLite database file name.
			/// </summary>
			[ConnectionProperty.Attribute("FileName", typeof(Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect
				| ConnectionProperty.Usage.CreateUser,
				Position = 0,
				GuiRepresentation = ConnectionProperty.UiType.OpenFileDialog,
				FileExtension = ".idm")]
			[ValidationFactory(ValidationTarget.FileName)]
			[RequiredStringValidationRule(ErrorMessageKey = "ErrorFileNameIsRequired")]
			public string FileName { get; set; }

			public override bool RequiresDbaPermissions => false;

			/// <summary>
			/// The getter always emits the template, even for a null file name, giving "Data
			/// Source=;Version=3".
			/// </summary>
			public override string FullConnectionString {
				get => string.Format(CultureInfo.InvariantCulture, ConnectionStringTemplate, this.FileName);
				set {
					if (string.IsNullOrEmpty(value)) {
						this.FileName = string.Empty;
						return;
					}

					// Takes the text after the first '=' and drops everything from the last ';'.
					// Example: "Data Source=C:\a.idm;Version=3" gives "C:\a.idm". A string without
					// '=' is used whole as the file name.
					string[] keyAndValue = value.Split(new char[] { '=' }, 2);
					string fileName = keyAndValue[keyAndValue.Length - 1];
					int separatorIndex = fileName.LastIndexOf(';');
					if (separatorIndex >= 0) {
						fileName = fileName.Substring(0, separatorIndex);
					}

					this.FileName = fileName;
				}
			}

			public override string SafeConnectionString {
				get => this.FileName;
				set => this.FileName = value;
			}

			public override string ShortConnectionString {
				get {
					string fileName = this.FileName;
					if (string.IsNullOrEmpty(fileName)) {
						return string.Empty;
					}

					// The in-memory name is returned as is because FileInfo would turn it into a
					// path-based name.
					if (string.Equals(InMemorySQLiteFileName, fileName, StringComparison.Ordinal)) {
						return InMemorySQLiteFileName;
					}

					// Only the file name part is shown, without the directory.
					return (new FileInfo(fileName)).Name;
				}
			}

			#endregion

			#region Public methods

			public override bool EqualsDataSource(ConnectionIdentifier identifier)
			{
				if (ReferenceEquals(this, identifier)) {
					// Same reference means the same data source,
					// no need for further detailed comparison.
					return true;
				}

				SQLite sqlite = identifier as SQLite;
				// File names compare case-insensitively and without path normalization, so
				// relative and absolute paths to one file are not equal.
				return sqlite != null
					&& string.Equals(this.FileName, sqlite.FileName, StringComparison.OrdinalIgnoreCase);
			}

			#endregion

			#region Private methods / construction

			protected SQLite()
			{ }

			protected SQLite(SerializationInfo info, StreamingContext ctxt)
				: base(info, ctxt)
			{
				this.FileName = (string)info.GetValue("FileName", typeof(string));
			}

			#endregion

			#region ISerializable implementation

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				info.AddValue("FileName", this.FileName);
			}

			#endregion
		}

		/// <summary>
		/// Represents a Microsoft SQL Server database and contains all properties necessary
		/// for connecting. Currently, only database for Topobase documents are fully supported.
		/// No support for spatial databases.
		/// </summary>
		/// <remarks>
		/// Users of the Topobase Api should not inherit by this class. The class is public
		/// to provide integration in a generic property grid, for example.
		/// </remarks>
		[Serializable]
		public abstract class SqlServer : ConnectionIdentifier, ISerializable
		{
			#region Constants

			/// <summary>
			/// Authentication method by current Windows user.
			/// </summary>
			public const string WindowsIntegratedAuthentication = "WindowsAuthentication";

			/// <summary>
			/// Authentication method by SQL Server user login.
			/// </summary>
			public const string SqlServerAuthentication = "SQLServerAuthentication";

			/// <summary>
			/// An instance name referencing local SQL Server.
			/// </summary>
			public const string LocalServerName = "(local)";

			/// <summary>
			/// Name of system database storing SQL Server master informations.
			/// </summary>
			public const string MasterDatabase = "master";

			/// <summary>
			/// Database type, i.e. "SQL Server".
			/// </summary>
			public new const string Type = "SQL Server";

			#endregion

			#region Attributes

			/// <summary>
			/// Starts at the master database so that a new identifier connects to it until a
			/// catalog is set.
			/// </summary>
			private string initialCatalog = MasterDatabase; // default database name for connecting

			private static string[] authenticationModes =
				new string[] { WindowsIntegratedAuthentication, SqlServerAuthentication };

			#endregion

			#region Plug-in parameters

			/// <summary>
			/// Authenticating user on connect.
			/// </summary>
			[ConnectionProperty.Attribute("UserName", typeof (Autodesk.Map.IM.Data.Properties.Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect,
				Position = 0, Optional = true, UserUpdate = true, DocumentUpdate = true,
				AuthenticationMode = SqlServerAuthentication)]
			public string UserName { get; set; }


			/// <summary>
			/// Authenticating user's password on connect.
			/// </summary>
			[ConnectionProperty.Attribute("Password", typeof (Autodesk.Map.IM.Data.Properties.Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect,
				Position = 1, GuiRepresentation = ConnectionProperty.UiType.PasswordTextBox,
				Optional = true, Encrypted = true, Confirmation = true, DocumentUpdate = true,
				AuthenticationMode = SqlServerAuthentication)]
			public string Password { get; set; }


			/// <summary>
			/// Gets or sets the name of the initial database for connection.
			/// </summary>
			[ConnectionProperty.Attribute("InitialCatalog", typeof (Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.CreateUser,
				UserIdentificator = true, Position = 2)]
			[ValidationFactory(ValidationTarget.DocumentName)]
			public string InitialCatalog
			{
				get { return this.initialCatalog; }
				set { this.initialCatalog = value; }
			}


			/// <summary>
			/// Gets or sets the name of target SQL Server.
			/// </summary>
			[ConnectionProperty.Attribute("ServerName", typeof (Resources),
				ConnectionProperty.Usage.Connect | ConnectionProperty.Usage.DbaConnect
				| ConnectionProperty.Usage.CreateUser, Position = 3,
				ServerIdentificator = true)]
			public string ServerName { get; set; }

			public override bool RequiresDbaPermissions => true;

			#endregion

			#region Public properties

			public override string DatabaseType => Type;

			public override bool EnterpriseMode => true;

			public override string[] AuthenticationModes => authenticationModes;

			/// <summary>
			/// Gets or sets the normalized SQL Server connection string.
			/// </summary>
			/// <value>Example: Server=(local); Database=Topobase; User ID=tbsadmin; Password=tbsadmin</value>
			public override string FullConnectionString
			{
				get
				{
					// The user and password pairs are only emitted in SQL Server authentication
					// mode; in any other mode, including null, the Windows form without
					// credentials is built.
					if (string.Equals(AuthenticationMode, SqlServerAuthentication, StringComparison.Ordinal)) {
						return AssembleConnectionString(new KeyValuePair<string, string>[] {
							new KeyValuePair<string, string>("Server", string.IsNullOrEmpty(this.ServerName) ? LocalServerName : this.ServerName),
							new KeyValuePair<string, string>("Database", this.InitialCatalog),
							new KeyValuePair<string, string>("User ID", this.UserName),
							new KeyValuePair<string, string>("Password", this.Password),
						});
					}

					return AssembleConnectionString(new KeyValuePair<string, string>[] {
						new KeyValuePair<string, string>("Server", string.IsNullOrEmpty(this.ServerName) ? LocalServerName : this.ServerName),
						new KeyValuePair<string, string>("Database", this.InitialCatalog)
					});
				}
				set {
					this.ServerName = null;
					this.InitialCatalog = null;
					this.UserName = null;
					this.Password = null;
					// The mode is derived from the string: SQL Server authentication only when a
					// non-empty user ID is present, otherwise Windows authentication. This
					// overwrites any mode set before.
					string authenticationMode = WindowsIntegratedAuthentication;

					// Keys are matched case-insensitively and several common synonyms are
					// accepted; unknown keys are ignored. Later duplicates overwrite earlier ones.
					foreach (KeyValuePair<string, string> keyValuePair in ParseConnectionString(value)) {
						switch (keyValuePair.Key.ToUpperInvariant()) {
							case "DATA SOURCE":
							case "SERVER":
							case "ADDRESS":
							case "ADDR":
							case "NETWORK ADDRESS":
								this.ServerName = keyValuePair.Value;
								break;
							case "INITIAL CATALOG":
							case "DATABASE":
								this.InitialCatalog = keyValuePair.Value;
								break;
							case "USER ID":
							case "UID":
								this.UserName = keyValuePair.Value;
								if (!string.IsNullOrEmpty(keyValuePair.Value)) {
									authenticationMode = SqlServerAuthentication;
								}
								break;
							case "PASSWORD":
							case "PWD":
								this.Password = keyValuePair.Value;
								break;
						}
					}
					this.AuthenticationMode = authenticationMode;
				}
			}


			public override string SafeConnectionString
			{
				get
				{
					if (string.Equals(AuthenticationMode, SqlServerAuthentication, StringComparison.Ordinal)) {
						return AssembleConnectionString(new KeyValuePair<string, string>[] {
							new KeyValuePair<string, string>("Server", string.IsNullOrEmpty(this.ServerName) ? LocalServerName : this.ServerName),
							new KeyValuePair<string, string>("Database", this.InitialCatalog),
							new KeyValuePair<string, string>("User ID", this.UserName),
						});
					}

					return AssembleConnectionString(new KeyValuePair<string, string>[] {
						new KeyValuePair<string, string>("Server", string.IsNullOrEmpty(this.ServerName) ? LocalServerName : this.ServerName),
						new KeyValuePair<string, string>("Database", this.InitialCatalog)
					});
				}
				// Mirrors the FullConnectionString setter but never reads a password from the
				// string, so the password is always cleared.
				set {
					string authenticationMode = WindowsIntegratedAuthentication;
					this.ServerName = null;
					this.InitialCatalog = null;
					this.UserName = null;
					this.Password = null;

					foreach (KeyValuePair<string, string> keyValuePair in ParseConnectionString(value)) {
						switch (keyValuePair.Key.ToUpperInvariant()) {
							case "DATA SOURCE":
							case "SERVER":
							case "ADDRESS":
							case "ADDR":
							case "NETWORK ADDRESS":
								this.ServerName = keyValuePair.Value;
								break;
							case "INITIAL CATALOG":
							case "DATABASE":
								this.InitialCatalog = keyValuePair.Value;
								break;
							case "USER ID":
							case "UID":
								this.UserName = keyValuePair.Value;
								if (!string.IsNullOrEmpty(keyValuePair.Value)) {
									authenticationMode = SqlServerAuthentication;
								}
								break;
							case "PWD":
								break;
						}
					}
					this.AuthenticationMode = authenticationMode;
				}
			}


			/// <summary>
			/// Gets the initial catalog for short display representation.
			/// </summary>
			public override string ShortConnectionString => this.InitialCatalog;

			#endregion

			#region Helper methods

			[JetBrains.Annotations.NotNull]
			protected string AssembleConnectionString(IEnumerable<KeyValuePair<string, string>> propertiesAndValues) {
				if (propertiesAndValues == null) {
					return string.Empty;
				}

				StringBuilder stringBuilder = new StringBuilder();

				foreach (KeyValuePair<string, string> keyValuePair in propertiesAndValues) {
					// Pairs with a null or empty value are omitted entirely, not written as
					// "Key=".
					if (!string.IsNullOrEmpty(keyValuePair.Value)) {
						stringBuilder.Append(keyValuePair.Key);
						stringBuilder.Append('=');
						stringBuilder.Append(keyValuePair.Value);
						stringBuilder.Append("; ");
					}
				}

				if (stringBuilder.Length == 0) {
					return string.Empty;
				}

				// Removes only the trailing space of the last "; " separator, so the result ends
				// with ';'. Example: "Server=(local); Database=x;".
				stringBuilder.Length--;
				return stringBuilder.ToString();
			}

			protected IEnumerable<KeyValuePair<string, string>> ParseConnectionString(string connectionString)
			{
				if (!string.IsNullOrEmpty(connectionString)) {
					foreach (string keyValuePair in connectionString.Split(';')) {
						// Segments that do not split into exactly two parts are skipped, so a
						// value containing '=' is dropped silently.
						String[] attributes = keyValuePair.Split('=');
						if (attributes.Length == 2) {
							yield return
								new KeyValuePair<string, string>(attributes[0].Trim(), attributes[1].Trim());
						}
					}
				}
			}

			#endregion

			#region Public methods

			public override bool EqualsDataSource(ConnectionIdentifier identifier)
			{
				if (ReferenceEquals(this, identifier)) {
					// Same reference means the same data source,
					// no need for further detailed comparison.
					return true;
				}

				SqlServer sqlServer = identifier as SqlServer;
				return sqlServer != null
					&& string.Equals(this.ServerName, sqlServer.ServerName, StringComparison.OrdinalIgnoreCase)
					&& string.Equals(this.InitialCatalog, sqlServer.InitialCatalog, StringComparison.OrdinalIgnoreCase);
			}

			public override string GetLocalizedAuthenticationMode(string authenticationMode)
			{
				// Unknown modes are returned unchanged.
				if (string.Equals(authenticationMode, WindowsIntegratedAuthentication, StringComparison.OrdinalIgnoreCase)) {
					return Resources.SqlServerWindowsAuthentication;
				}
				if (string.Equals(authenticationMode, SqlServerAuthentication, StringComparison.OrdinalIgnoreCase)) {
					return Resources.SqlServerSQLServerAuthentication;
				}

				return authenticationMode;
			}

			#endregion

			#region Private methods / construction

			protected SqlServer()
			{}

			/// <summary>
			/// Reads the keys written by GetObjectData; the password is decrypted only when not
			/// empty.
			/// </summary>
			protected SqlServer(SerializationInfo info, StreamingContext ctxt)
				: base(info, ctxt)
			{
				this.ServerName = (string) info.GetValue("ServerName", typeof (string));
				this.InitialCatalog = (string) info.GetValue("InitialCatalog", typeof (string));
				this.UserName = (string) info.GetValue("UserName", typeof (string));
				string password = (string) info.GetValue("Password", typeof (string));
				if (!string.IsNullOrEmpty(password)) {
					password = Cryptography.Decrypt(password);
				}
				this.Password = password;
			}

			#endregion

			#region ISerializable implementation

			public override void GetObjectData(SerializationInfo info, StreamingContext context)
			{
				base.GetObjectData(info, context);
				info.AddValue("UserName", this.UserName);
				string password = this.Password;
				if (!string.IsNullOrEmpty(password)) {
					password = Cryptography.Encrypt(password);
				}
				info.AddValue("Password", password);
				info.AddValue("InitialCatalog", this.InitialCatalog);
				info.AddValue("ServerName", this.ServerName);
			}
			#endregion
		}

		#endregion

		#region Constants

		private const string AuthenticationModeKey = "AuthenticationMode";
		private const string DatabaseTypeKey = "DatabaseType";

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the database factory for this connection type.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract CommonDbFactory Factory { get; }

		/// <summary>
		/// Gets the database type, for example "Oracle".
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract string DatabaseType { get; }

		/// <summary>
		/// Gets whether it is an enterprise identifier.
		/// </summary>
		public abstract bool EnterpriseMode { get; }

		/// <summary>
		/// Gets the FDO provider name, for example "FDO.MySQLGeometry".
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract string FdoProviderName { get; }

		[Obsolete(@"Use Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics.IFdoProviderSpecifics instead"), JetBrains.Annotations.NotNull]
		public abstract string FdoSchemaName { get; }

		/// <summary>
		/// Gets a short localized descriptor of connection target, e.g. "Oracle Database" or "MS SQL Server".
		/// Suitable for connection type selection, reporting connection target, etc.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract string LocalizedConnectionType { get; }


		/// <summary>
		/// Gets the connection string for FDO providers. May contain security information.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract string FullConnectionString { get; set; }

		/// <summary>
		/// Gets the connection string for applications including connection strings
		/// in public documents, this connection string must not contain a password.
		/// 
		/// Note that this the normal (WKP++) representation of a database connection
		/// string is usually user name + password + data source identifier (e.g. path
		/// to local file or server name)
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract string SafeConnectionString { get; set; }

		[JetBrains.Annotations.NotNull]
		public abstract string ShortConnectionString { get; }

		/// <summary>
		/// Gets whether configuration and maintenance of this connection identifier requires
		/// additional dba information (user name, password, etc.).
		/// </summary>
		public abstract bool RequiresDbaPermissions { get; }
#endregion

		#region Attributes

		/// <summary>
		/// Holds the sentinel value until SetStaticHashCode is called.
		/// </summary>
		private int mStaticHashCode = NONINITIALIZED_HASH_CODE_VALUE;
		private int priority;

		/// <summary>
		/// Gets the database type storage mechanism priority.
		/// </summary>
		public int Priority => this.priority;


		/// <summary>
		/// Value indicating this connection identifier's static has has not been stored yet.
		/// </summary>
		public const int NONINITIALIZED_HASH_CODE_VALUE = int.MinValue;

		private string mAuthenticationMode = null;

		/// <summary>
		/// Gets or sets the authentication mode (e.g., Windows integrated security or SQL Server authentication)
		/// </summary>
		[JetBrains.Annotations.CanBeNull]
		public virtual string AuthenticationMode
		{
			get { return this.mAuthenticationMode; }
			set { this.mAuthenticationMode = value; }
		}


		/// <summary>
		/// Gets the possible values for <see cref="AuthenticationMode"/>
		/// </summary>
		[JetBrains.Annotations.CanBeNull]
		public virtual string[] AuthenticationModes => null;


		/// <summary>
		/// Gets localized display name of specified authentication mode.
		/// </summary>
		/// <param name="authenticationMode">One of <see cref="AuthenticationModes"/> values.</param>
		/// <returns>Identity of <paramref name="authenticationMode"/> by default.</returns>
		public virtual string GetLocalizedAuthenticationMode(string authenticationMode)
		{
			return authenticationMode;
		}


		/// <summary>
		/// Gets a hash code assigned to this connection identifier by <see cref="Topobase.Api.Interfaces.Database.IDbDocumentStorage"/>.
		/// Identifier from <see cref="Topobase.Api.Interfaces.IProject.TbsysIdentifierHashCode"/>
		/// is also acceptable.
		/// </summary>
		public virtual int GetStaticHashCode()
		{
			return this.mStaticHashCode;
		}


		/// <summary>
		/// This method should not be used in project code.
		/// Sets a hash code for this connection identifier.
		/// Identifier from <see cref="Topobase.Api.Interfaces.IProject.TbsysIdentifierHashCode"/>
		/// must be used instead.
		/// </summary>
		public virtual void SetStaticHashCode(int hashCode)
		{
			this.mStaticHashCode = hashCode;
		}

		#endregion

		#region Private methods / construction

		/// <summary>
		/// Initializes a new ConnectionIdentifier instance.
		/// </summary>
		protected ConnectionIdentifier()
		{}

		#endregion

		#region ICloneable implementation

		[JetBrains.Annotations.NotNull]
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets connection properties for current <see cref="AuthenticationMode"/> value.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public List<ConnectionProperty> GetConnectionProperties()
		{
			return GetConnectionProperties(this.AuthenticationMode);
		}


		/// <summary>
		/// Gets connection properties for specific authentication mode.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public List<ConnectionProperty> GetConnectionProperties([JetBrains.Annotations.CanBeNull] string authenticationMode)
		{
			Type this_type = this.GetType();
			List<ConnectionProperty> result = new List<ConnectionProperty>();

			// Collects every property carrying ConnectionProperty.Attribute on the runtime type,
			// including non-public and static ones. Properties that are not primitive or string,
			// or that lack a getter or setter, are logged and skipped.
			foreach (PropertyInfo propertyInfo in this_type.GetProperties(
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)) {
				foreach (ConnectionProperty.Attribute att in
					propertyInfo.GetCustomAttributes(typeof(ConnectionProperty.Attribute), false)) {

					if (!propertyInfo.PropertyType.IsPrimitive && !typeof(string).Equals(propertyInfo.PropertyType)) {
						ILog logger = LogManager.GetLogger(this_type);
						logger.Warn(
							string.Format(CultureInfo.InvariantCulture,
								"Connection property {0}.{1} has wrong type ({2}).",
								this_type.FullName, propertyInfo.Name, propertyInfo.PropertyType.FullName));
						continue;
					}

					if (propertyInfo.GetGetMethod(true) == null) {
						ILog logger = LogManager.GetLogger(this_type);
						logger.Warn(
							string.Format(CultureInfo.InvariantCulture,
								"No getter found for connection property {0}.{1}.",
								this_type.FullName, propertyInfo.Name));
						continue;
					}

					if (propertyInfo.GetSetMethod(true) == null) {
						ILog logger = LogManager.GetLogger(this_type);
						logger.Warn(
							string.Format(CultureInfo.InvariantCulture,
								"No setter found for connection property {0}.{1}.",
								this_type.FullName, propertyInfo.Name));
						continue;
					}

					// A property is included when no mode is requested, when it is tied to no
					// mode, or when its mode matches case-insensitively. Example: with Windows
					// authentication, the SQL Server UserName and Password are left out.
					if (string.IsNullOrEmpty(authenticationMode) || string.IsNullOrEmpty(att.AuthenticationMode)
						|| string.Equals(authenticationMode, att.AuthenticationMode, StringComparison.OrdinalIgnoreCase))
					{
						result.Add(new ConnectionProperty(att, propertyInfo, this));
					}
				}
			}

			// Sorted by the declared Position so that user interfaces and stored key lists show a
			// stable order.
			result.Sort(delegate(ConnectionProperty x, ConnectionProperty y) {
				return Comparers.Int32Comparer.Instance.Compare(x.Attributes.Position, y.Attributes.Position);
			});

			return result;
		}


		/// <summary>
		/// Builds a dictionary of connection properties.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public KeyValuePair<string, string>[] ConvertToKeysValues() {
			List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

			// At first, write mandatory properties.
			result.Add(new KeyValuePair<string, string>(DatabaseTypeKey, this.DatabaseType));
			if (!string.IsNullOrEmpty(this.AuthenticationMode)) {
				result.Add(new KeyValuePair<string, string>(AuthenticationModeKey, this.AuthenticationMode));
			}

			foreach (ConnectionProperty prop in this.GetConnectionProperties(this.AuthenticationMode)) {
				string name = prop.Name;
				if (string.Equals(name, DatabaseTypeKey, StringComparison.Ordinal)) {
					// Do not store redundantly.
					continue;
				}

				string value = prop.Value ?? string.Empty;
				string defaultValue = prop.Attributes.Default ?? string.Empty;
				
				// Values equal to the attribute default, with null treated as empty, are not
				// stored. Encrypted properties are encrypted only when they are written out.
				if (!string.Equals(defaultValue, value, StringComparison.Ordinal)) {
					if (prop.Attributes.Encrypted) {
						value = Cryptography.Encrypt(value);
					}

					result.Add(new KeyValuePair<string, string>(name, value));
				}
			}

			return result.ToArray();
		}


		/// <summary>
		/// Sets the database server identification properties from another identifier.
		/// database type key must be set before this call, database properties defining
		/// database server are read from target connection and rewritten to this identifier.
		/// </summary>
		public virtual void SetServerIdentificator([JetBrains.Annotations.NotNull] ConnectionIdentifier copyFrom) {
			if (copyFrom == null) {
				throw new ArgumentNullException("copyFrom");
			}

			// Server properties are only meaningful between identifiers of the same database type,
			// so mixing types is rejected.
			if (!string.Equals(this.DatabaseType, copyFrom.DatabaseType, StringComparison.Ordinal)) {
				throw new ArgumentOutOfRangeException("copyFrom", $"this.DatabaseType={this.DatabaseType}, copyFrom.DatabaseType={copyFrom.DatabaseType}");
			}

			HashMap<string, string> serverProperties = new HashMap<string, string>(StringComparer.Ordinal);
			foreach (ConnectionProperty prop in copyFrom.GetConnectionProperties(copyFrom.AuthenticationMode)) {
				if (prop.Attributes.ServerIdentificator) {
					serverProperties.Add(prop.Name, prop.Value);
				}
			}

			// Uses the source's authentication mode so that properties selected by mode line up on
			// both sides. Only properties marked ServerIdentificator are copied; user and password
			// stay untouched.
			foreach (ConnectionProperty prop in this.GetConnectionProperties(copyFrom.AuthenticationMode)) {
				string value;
				if (serverProperties.TryGetValue(prop.Name, out value)) {
					prop.Value = value;
				}
			}
		}

		/// <summary>
		/// Checks wheter a database identified by the specified identifier is compatible
		/// with this one.
		/// </summary>
		public virtual bool Supports(
			[JetBrains.Annotations.NotNull] ConnectionIdentifier tbsysIdentifier)
		{
			if (tbsysIdentifier == null) {
				throw new ArgumentNullException("tbsysIdentifier");
			}

			return string.Equals(
				this.DatabaseType, tbsysIdentifier.DatabaseType, StringComparison.Ordinal);
		}


		#endregion

		#region Abstract methods

		/// <summary>
		/// Clears this instance. Derived classes can clean-up additional properties.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Builds connection parameters for FDO provider.
		/// </summary>
		public abstract KeyValuePair<string, string>[] BuildFdoConnectionProperties();

		/// <summary>
		/// Loads connection parameters created by FDO provider.
		/// </summary>
		public abstract void LoadFdoConnectionProperties(
			IEnumerable<KeyValuePair<string, string>> namesAndValues);

		/// <summary>
		/// Indicates that this connection identifier identifies the same physical database
		/// or file level database is stored in the same file.
		/// Null is not supported.
		/// </summary>
		public abstract bool EqualsDataSource(
			[JetBrains.Annotations.CanBeNull] ConnectionIdentifier identifier);

		/// <summary>
		/// Creates a deep copy of this connection identifier.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public abstract ConnectionIdentifier Clone();


		#endregion

		#region ISerializable implementation

		/// <summary>
		/// Serialization constructor.
		/// </summary>
		protected ConnectionIdentifier(SerializationInfo info, StreamingContext ctxt)
		{
			this.mAuthenticationMode = (string) info.GetValue(AuthenticationModeKey, typeof (string));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(AuthenticationModeKey, this.mAuthenticationMode);
		}

		#endregion

		#region Plug-in handling members

		/// <summary>
		/// Initializes static data members and ensures all plug-in instances are
		/// created on application start-up.
		/// </summary>
		[PlugInInit]
		protected virtual void Register([JetBrains.Annotations.NotNull] PlugInDefinition definition)
		{
			if (definition == null) {
				throw new ArgumentNullException("definition");
			}

			this.priority = definition.Priority;
			BTree<string, ConnectionIdentifier> snapshot;
			BTree<string, ConnectionIdentifier> newvalue;
			// Lock-free registration: clone the current registry, add this prototype, and publish
			// it only if no other thread replaced the registry meanwhile; otherwise retry with the
			// newer snapshot. Readers therefore always see a complete registry and never one being
			// mutated.
			do {
				snapshot = registeredIdentifiers;
				newvalue = (snapshot == null)
					? new BTree<string, ConnectionIdentifier>(StringComparer.Ordinal)
					: snapshot.Clone();

				// Put returns false when the database type key already exists, so a second
				// registration of the same type keeps the first prototype and leaves the registry
				// unchanged.
				if (!newvalue.Put(this.DatabaseType, this)) {
					// The plug-in already registered.
					return;
				}
			} while (!ReferenceEquals(
					snapshot, Interlocked.CompareExchange(ref registeredIdentifiers, newvalue, snapshot)));
		}


		/// <summary>
		/// Gets all supported database types.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static IList<string> GetAvailableDatabaseTypes()
		{
			// Loading plug-ins runs the Register methods, which fill the registry; it may still be
			// null afterwards when no plug-in registered.
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			if (registeredIdentifiers == null) {
				return new List<string>();
			}
			return new List<string>(registeredIdentifiers.Keys);
		}


		/// <summary>
		/// Creates a new connection identifier identifying the specified database type.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		[DelegationMethod]
		public static ConnectionIdentifier Create([JetBrains.Annotations.NotNull] string databaseType)
		{
			ConnectionIdentifier result;
			if (TryCreate(databaseType, out result)) {
				return result;
			}

			throw new ArgumentOutOfRangeException("databaseType");
		}


		/// <summary>
		/// Creates a new connection identifier based on FDO provider name "Autodesk.Topobase.3.2".
		/// <paramref name="fdoProviderName"/> can be null.
		/// </summary>
		[JetBrains.Annotations.CanBeNull]
		[Obsolete("Use TryCreateFromFdo(..) instead.")]
		[DelegationMethod]
		public static ConnectionIdentifier CreateFromFdo([JetBrains.Annotations.CanBeNull] string fdoProviderName)
		{
			ConnectionIdentifier result;
			return (fdoProviderName != null && TryCreateFromFdo(fdoProviderName, null, out result)) ? result : null;
		}


		/// <summary>
		/// Creates a new connection identifier based on FDO provider name "Autodesk.Topobase.3.2"
		/// and connects it to a specified document file.
		/// </summary>
		public static bool TryCreateFromFdo(
			[JetBrains.Annotations.NotNull] string fdoProviderName,
			[JetBrains.Annotations.CanBeNull] IEnumerable<KeyValuePair<string, string>> namesAndValues,
			[JetBrains.Annotations.CanBeNull] out ConnectionIdentifier identifier)
		{
			if (string.IsNullOrEmpty(fdoProviderName)) {
				throw new ArgumentNullException("fdoProviderName");
			}

			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			ConnectionIdentifier result = null;
			if (registeredIdentifiers != null) {
				foreach (ConnectionIdentifier item in registeredIdentifiers.Values) {
					// Prefix match, case-insensitive, and the first hit in key order wins, so a
					// registered provider name that is a prefix of another can take over the
					// match.
					if (fdoProviderName.StartsWith(item.FdoProviderName, StringComparison.OrdinalIgnoreCase)) {
						result = item.Clone();
						break;
					}
				}
			}

			if (result == null) {
				identifier = null;
				return false;
			}
			
			if (namesAndValues != null) {
				result.LoadFdoConnectionProperties(namesAndValues);
			}

			identifier = result;
			return true;
		}


		/// <summary>
		/// Creates a new connection identifier identifying the specified database type.
		/// </summary>
		public static bool TryCreate([JetBrains.Annotations.NotNull] string databaseType,
			out ConnectionIdentifier identifier)
		{
			if (databaseType == null) {
				throw new ArgumentNullException("databaseType");
			}

			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			ConnectionIdentifier result;
			if (registeredIdentifiers == null || !registeredIdentifiers.TryGetValue(databaseType, out result))
			{
				identifier = null;
				return false;
			}

			// Callers always get a clone, so the registered prototype is never handed out or
			// changed.
			identifier = result.Clone();
			return true;
		}


		/// <summary>
		/// Creates a new connection identifier identifying the specified database type.
		/// </summary>
		public static bool TryCreate([JetBrains.Annotations.CanBeNull] IEnumerable<KeyValuePair<string, string>> keysValues,
			out ConnectionIdentifier identifier)
		{
			if (keysValues == null) {
				identifier = null;
				return false;
			}

			HashMap<string, string> keys = new HashMap<string, string>(StringComparer.Ordinal);
			foreach (KeyValuePair<string,string> pair in keysValues) {
				keys.Put(pair.Key, pair.Value);
			}

			string databaseType;
			// Fails when the type key is missing or null, or when that type is not registered.
			if (!keys.TryGetValue(DatabaseTypeKey, out databaseType) || databaseType == null || !TryCreate(databaseType, out identifier)) {
				identifier = null;
				return false;
			}

			string authenticationMode;
			if (keys.TryGetValue(AuthenticationModeKey, out authenticationMode))
			{
				identifier.AuthenticationMode = authenticationMode;
			}
			else
			{
				// A missing mode is set to null explicitly so the prototype's mode does not carry
				// over; with null, every mode-specific property is read.
				identifier.AuthenticationMode = null;
			}

			// The mode read from the keys filters the properties, so values stored for another
			// mode are ignored. Encrypted values are decrypted to match ConvertToKeysValues.
			foreach (ConnectionProperty prop in identifier.GetConnectionProperties(authenticationMode)) {
				string propertyName = prop.Name;

				string propertyValue;
				if (!string.Equals(propertyName, DatabaseTypeKey, StringComparison.Ordinal)
					&& keys.TryGetValue(propertyName, out propertyValue))
				{
					if (prop.Attributes.Encrypted) {
						propertyValue = Cryptography.Decrypt(propertyValue);
					}

					prop.Value = propertyValue;
				}
			}

			return true;
		}


		/// <summary>
		/// Creates a new instance of the given type.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		[DelegationMethod]
		public static T Create<T>() where T : ConnectionIdentifier
		{
			T result;
			if (TryCreate<T>(out result))
			{
				return result;
			}
			throw new ArgumentOutOfRangeException("T");
		}


		/// <summary>
		/// Creates a new instance of the given type.
		/// </summary>
		public static bool TryCreate<T>(out T identifier) where T : ConnectionIdentifier
		{
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			if (registeredIdentifiers != null) {
				// Returns a clone of the first prototype, in key order, that is assignable to T.
				foreach (ConnectionIdentifier item in registeredIdentifiers.Values) {
					T result = item as T;
					if (result != null) {
						identifier = (T)result.Clone();
						return true;
					}
				}
			}

			identifier = null;
			return false;
		}


		/// <summary>
		/// Creates new connection identifier initialized by all supported database types.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static IList<ConnectionIdentifier> CreateConnectionIdentifiers()
		{
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			List<ConnectionIdentifier> result = new List<ConnectionIdentifier>();
			if (registeredIdentifiers != null) {
				foreach (ConnectionIdentifier item in registeredIdentifiers.Values) {
					result.Add(item.Clone());
				}
			}
			return result;
		}


		/// <summary>
		/// Creates new connection identifier initialized by all enterprise database types.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static IList<ConnectionIdentifier> CreateEnterpriseConnectionIdentifiers()
		{
			PlugInSupport.EnsurePlugInsLoaded(PlugInType.ConnectionIdentifier);
			List<ConnectionIdentifier> result = new List<ConnectionIdentifier>();
			if (registeredIdentifiers != null) {
				foreach (ConnectionIdentifier item in registeredIdentifiers.Values) {
					// Only prototypes that report EnterpriseMode are included, which leaves out
					// file databases such as SQLite.
					if (item.EnterpriseMode) {
						result.Add(item.Clone());
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Registered connection identifier prototypes keyed by database type.
		/// </summary>
		private static BTree<string, ConnectionIdentifier> registeredIdentifiers;
		#endregion
	}
}
