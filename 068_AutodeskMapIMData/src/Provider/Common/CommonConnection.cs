/*
 * Base for provider connections that implements IDbConnection over an inner provider connection,
 * exposed by the abstract IDbConnection property. Its state and control members forward to that
 * inner connection and pass any exception to the identifier's factory, throwing a more specific
 * exception when the factory returns one. It also keeps a per-connection bag of attached data,
 * updated by lock-free copy-and-swap. Equality is reference identity. DisposedConnection is built
 * from another connection's identifier; it reports disposed and closed, and throws
 * ObjectDisposedException from most other members.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	public abstract class CommonConnection : IDbConnection, IEquatable<CommonConnection>
	{
		[NotNull]
		private readonly ConnectionIdentifier identifier;
		/// <summary>
		/// Copy-on-write map of caller-attached data. It starts null, and each change publishes a
		/// fresh dictionary, so a published one is never modified afterwards.
		/// </summary>
		private Dictionary<object, object> attachedData;

		protected abstract void Dispose(bool disposing);

		public abstract bool IsDisposed { get; }

		public abstract IDbConnection IDbConnection { get; }

		public abstract CommonTransaction Transaction { get; }

		public abstract bool Pooling { get; set; }


		public abstract string ServerVersion { get; }

		[Obsolete("Please use the validation framework in Tools instead (Autodesk.Map.IM.Tools.Validation.ValidationFactory.Instance.Validate(value, ValidationTarget.DocumentName, out exceptions))", true)]
		public abstract int MaxUserNameLength { get; }

		public abstract void CreateUser(CommonConnection dbaConnection, IDatabaseSettings databaseSettings);

		public abstract void DropUser(CommonConnection dbaConnection);

		[Obsolete("Use IDatabaseInfo.UserExists instead. This method will only work for Oracle")]
		public abstract bool ExistsUser(string userName);



		public abstract CommonTransaction BeginTransaction(IsolationLevel il);

		public abstract CommonTransaction BeginTransaction();

		public abstract CommonCommand CreateCommand();

		public abstract string FeatureSource { get; }

		public abstract void Open();


		/// <summary>
		/// The identifier is required: Identifier exposes it, and its factory translates provider
		/// exceptions throughout.
		/// </summary>
		protected CommonConnection([NotNull] ConnectionIdentifier identifier)
		{
			if (identifier == null) {
				throw new ArgumentNullException("identifier");
			}
			this.identifier = identifier;
		}

		/// <summary>
		/// Standard dispose pattern: the subclass's Dispose(true) releases resources, then
		/// finalization is suppressed.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[NotNull]
		public ConnectionIdentifier Identifier
		{
			get { return identifier; }
		}

		/// <summary>
		/// Settable only from this assembly or subclasses; the obsolete jobs and grants members
		/// read it.
		/// </summary>
		protected internal Connection Connection { get; set; }

		/// <summary>
		/// Maps to the AsSysDba flag of an Oracle identifier; for other identifiers the getter
		/// gives false and the setter does nothing.
		/// </summary>
		[Obsolete("Use the AsSysDba property of the Oracle connection identifier instead, or a similar property for other connection identifiers.", false)]
		public virtual bool IsDatabaseAdmin
		{
			get
			{
				var oracle = Identifier as ConnectionIdentifier.Oracle;
				return oracle != null && oracle.AsSysDba;
			}
			set
			{
				var oracle = Identifier as ConnectionIdentifier.Oracle;
				if (oracle != null) {
					oracle.AsSysDba = value;
				}
			}
		}

		/// <summary>
		/// True only when the inner connection's state is exactly Open; connecting, broken or
		/// closed states all count as not open.
		/// </summary>
		public virtual bool IsOpen
		{
			get
			{
				try {
					return IDbConnection.State == ConnectionState.Open;
				}
				catch (System.Exception e) {
					// Asks the factory for a more specific exception; if it has none, the original
					// is rethrown with its stack trace intact. The same pattern wraps each
					// forwarding member below.
					System.Exception specific = identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
		}

		[Obsolete("This property is not supported any more.", true)]
		public virtual string ClientVersion
		{
			get { return string.Empty; }
		}

		[Obsolete("No longer used, replaced by IStructureSupport.SupportJobs.", true)]
		public virtual bool SupportsJobs
		{
			get { return Connection.SupportsJobs; }
		}

		[Obsolete("No longer used, replaced by StructureSupport.CreateGrants.", true)]
		public virtual void CreateGrants(CommonConnection dbaConnection)
		{
			Connection.CreateGrants(dbaConnection.Connection);
		}

		/// <summary>
		/// Always throws; changing the database on a connection is not supported.
		/// </summary>
		public void ChangeDatabase([NotNull] string databaseName)
		{
			throw new NotSupportedException(Resources.ExceptionTextChangingDatabaseNotSupported);
		}

		public virtual string ConnectionString
		{
			get
			{
				try {
					return IDbConnection.ConnectionString;
				}
				catch (System.Exception e) {
					System.Exception specific = Identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
			set
			{
				try {
					IDbConnection.ConnectionString = value;
				}
				catch (System.Exception e) {
					System.Exception specific = Identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
		}

		public virtual int ConnectionTimeout
		{
			get
			{
				try {
					return IDbConnection.ConnectionTimeout;
				}
				catch (System.Exception e) {
					System.Exception specific = Identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
		}

		public virtual string Database
		{
			get
			{
				try {
					return IDbConnection.Database;
				}
				catch (System.Exception e) {
					System.Exception specific = Identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
		}

		public virtual void Close()
		{
			try {
				IDbConnection.Close();
			}
			catch (System.Exception e) {
				System.Exception specific = identifier.Factory.GetSpecificException(e, this);
				if (specific != null) {
					throw specific;
				}
				throw;
			}
		}

		public virtual ConnectionState State
		{
			get
			{
				try {
					return IDbConnection.State;
				}
				catch (System.Exception e) {
					System.Exception specific = identifier.Factory.GetSpecificException(e, this);
					if (specific != null) {
						throw specific;
					}
					throw;
				}
			}
		}

		/// <summary>
		/// Adds or replaces a value without locking. It copies the current dictionary, applies the
		/// change and swaps the copy in only if no other thread replaced the field meanwhile,
		/// retrying otherwise. Returns false with no change when the key exists and replaceExisting
		/// is false, and true in every other case; a null value is stored like any other.
		/// </summary>
		public bool AttachData([NotNull] object key, [CanBeNull] object value, bool replaceExisting)
		{
			Dictionary<object, object> originalDictionary, newDictionary;
			do {
				originalDictionary = attachedData;
				if (originalDictionary == null) {
					newDictionary = new Dictionary<object, object> {{key, value}};
				} else {
					if (!replaceExisting && originalDictionary.ContainsKey(key)) {
						return false;
					}
					newDictionary = new Dictionary<object, object>(originalDictionary);
					newDictionary[key] = value;
				}
			} while (Interlocked.CompareExchange(ref attachedData, newDictionary, originalDictionary) != originalDictionary);

			return true;
		}

		/// <summary>
		/// Reads a single snapshot of the dictionary; since published dictionaries are never
		/// mutated, the lookup needs no lock. With nothing attached, value is null and the result
		/// is false.
		/// </summary>
		public bool TryGetAttachedData([NotNull] object key, [CanBeNull] out object value)
		{
			Dictionary<object, object> originalDictionary = attachedData;
			if (originalDictionary == null) {
				value = null;
				return false;
			}
			return originalDictionary.TryGetValue(key, out value);
		}

		/// <summary>
		/// Removes the key with the same copy-and-swap loop; returns false and leaves the field
		/// untouched when nothing is attached or the key is absent.
		/// </summary>
		public bool RemoveAttachedData([NotNull] object key)
		{
			Dictionary<object, object> originalDictionary, newDictionary;
			do {
				originalDictionary = attachedData;
				if (originalDictionary == null || !originalDictionary.ContainsKey(key)) {
					return false;
				}
				newDictionary = new Dictionary<object, object>(originalDictionary);
				newDictionary.Remove(key);
			} while (Interlocked.CompareExchange(ref attachedData, newDictionary, originalDictionary) != originalDictionary);

			return true;
		}

		#region Explicit IDbConnection Implementation

		/// <summary>
		/// The explicit interface members forward to the public ones, so IDbConnection callers get
		/// the same exception translation and the provider's own transaction and command types.
		/// </summary>
		IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il)
		{
			return BeginTransaction(il);
		}

		IDbTransaction IDbConnection.BeginTransaction()
		{
			return BeginTransaction();
		}

		void IDbConnection.ChangeDatabase(string databaseName)
		{
			ChangeDatabase(databaseName);
		}

		void IDbConnection.Close()
		{
			Close();
		}

		string IDbConnection.ConnectionString
		{
			get { return ConnectionString; }
			set { ConnectionString = value; }
		}

		int IDbConnection.ConnectionTimeout
		{
			get { return ConnectionTimeout; }
		}

		IDbCommand IDbConnection.CreateCommand()
		{
			return CreateCommand();
		}

		string IDbConnection.Database
		{
			get { return Database; }
		}

		void IDbConnection.Open()
		{
			Open();
		}

		ConnectionState IDbConnection.State
		{
			get { return State; }
		}
		#endregion Explicit IDbConnection Implementation

		#region Equatable<CommonConnection> members

		/// <summary>
		/// Two connections are equal only if they are the same instance, which matches the
		/// reference-based hash code below.
		/// </summary>
		public virtual bool Equals(CommonConnection other)
		{
			return ReferenceEquals(this, other);
		}

		public override bool Equals(object obj)
		{
			CommonConnection other = obj as CommonConnection;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion Equatable<CommonConnection> members

	}

	/// <summary>
	/// Takes only the identifier of the connection it replaces; each member either reports a fixed
	/// disposed or closed answer or throws ObjectDisposedException.
	/// </summary>
	internal class DisposedConnection : CommonConnection
	{
		public DisposedConnection([NotNull] CommonConnection connectionToReplace) : base(connectionToReplace.Identifier) {}

		/// <summary>
		/// There is nothing to release, so disposal has no effect and can be repeated.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		}

		public override bool IsDisposed
		{
			get { return true; }
		}

		public override IDbConnection IDbConnection
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		public override CommonTransaction Transaction
		{
			get { throw new ObjectDisposedException("Transaction"); }
		}

		public override bool Pooling
		{
			get { throw new ObjectDisposedException("Connection"); }
			set { throw new ObjectDisposedException("Connection"); }
		}


		/// <summary>
		/// Overridden to answer without touching IDbConnection, which throws here; State is
		/// overridden for the same reason.
		/// </summary>
		public override bool IsOpen
		{
			get { return false; }
		}

		public override string ServerVersion
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		[Obsolete("This property is not supported any more.", true)]
		public override string ClientVersion
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		[Obsolete("Please use the validation framework in Tools instead (Autodesk.Map.IM.Tools.Validation.ValidationFactory.Instance.Validate(value, ValidationTarget.DocumentName, out exceptions))", true)]
		public override int MaxUserNameLength
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		[Obsolete("No longer used, replaced by IStructureSupport.SupportJobs.", true)]
		public override bool SupportsJobs
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		public override string FeatureSource
		{
			get { throw new ObjectDisposedException("Connection"); }
		}

		public override void CreateUser([CanBeNull] CommonConnection dbaConnection, [CanBeNull] IDatabaseSettings databaseSettings)
		{
			throw new ObjectDisposedException("Connection");
		}

		public override void DropUser([CanBeNull] CommonConnection dbaConnection)
		{
			throw new ObjectDisposedException("Connection");
		}

		[Obsolete("No longer used, replaced by IStructureSupport.CreateGrants.", true)]
		public override void CreateGrants([CanBeNull] CommonConnection dbaConnection)
		{
			throw new ObjectDisposedException("Connection");
		}

		[Obsolete("Use IDatabaseInfo.UserExists instead. This method will only work for Oracle", false)]
		public override bool ExistsUser([CanBeNull] string userName)
		{
			throw new ObjectDisposedException("Connection");
		}

		public override CommonTransaction BeginTransaction(IsolationLevel il)
		{
			throw new ObjectDisposedException("Connection");
		}

		public override CommonTransaction BeginTransaction()
		{
			throw new ObjectDisposedException("Connection");
		}

		public override CommonCommand CreateCommand()
		{
			throw new ObjectDisposedException("Connection");
		}

		public override void Open()
		{
			throw new ObjectDisposedException("Connection");
		}

		public override ConnectionState State
		{
			get { return ConnectionState.Closed; }
		}

		/// <summary>
		/// Returns false for every argument, including this instance itself.
		/// </summary>
		public override bool Equals([CanBeNull] CommonConnection other)
		{
			return false;
		}
	}
}
