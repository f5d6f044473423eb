/*
 * Wraps a provider command behind IDbCommand, forwarding every call to the abstract wrapped
 * command and passing failures to the connection factory's GetSpecificException. When that returns
 * an exception, it is thrown in place of the original; when it returns null, the original is
 * rethrown. Scalar and non-query execution convert input parameters before the call and output
 * parameters after it, and retry once when the mapped exception is
 * ServersidePackageInvalidatedException. ExecuteArray runs one statement many times in a single
 * transaction, binding one element per run from an array held in each parameter's Value.
 * Subclasses supply the wrapped command, readers, transaction and disposal.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	public abstract class CommonCommand : IDbCommand, IDisposable
	{
		/// <summary>
		/// Set once at construction; the explicit IDbConnection setter refuses to change it, and
		/// its factory supplies parameters, collections and exception mapping.
		/// </summary>
		private readonly CommonConnection connection;
		/// <summary>
		/// Stays null until Parameters first creates it.
		/// </summary>
		private CommonDataParameterCollection commonDataParameterCollection;

		#region constructor, destructor, dispose, dispose pattern

		protected CommonCommand (CommonConnection connection)
		{
			if (connection == null)
				throw new ArgumentNullException ("connection");

			this.connection = connection;
		}

		/// <summary>
		/// Runs the subclass's disposal, then suppresses finalization of this object.
		/// </summary>
		public void Dispose ()
		{
			Dispose (disposing: true);
			GC.SuppressFinalize (this);
		}

		protected abstract void Dispose (bool disposing);

		public abstract bool IsDisposed { get; }

		#endregion

		#region wrapped command

		/// <summary>
		/// All forwarding members go through this; a subclass may throw here once disposed, as
		/// DisposedCommand does.
		/// </summary>
		protected abstract IDbCommand IDbCommand { get; }

		#endregion

		#region fetch size

		/// <summary>
		/// The default has no fetch size: reads give 0 and writes are ignored.
		/// </summary>
		public virtual int FetchSize
		{
			get { return 0; }
			set {}
		}

		#endregion

		#region execute array

		/// <summary>
		/// Each parameter's Value must be an Array with exactly iters elements, or this throws. For
		/// example, iters = 3 with two parameters holding 3-element arrays runs the statement three
		/// times, binding element i of each array in run i.
		/// </summary>
		public virtual int ExecuteArray (int iters)
		{
			if (iters < 0)
				throw new ArgumentOutOfRangeException ("iters");

			//
			// allocate bound array copies and preallocate exception list
			//
			var paramarray  = new CommonDataParameter[Parameters.Count];
			// Copying to an array lets each index match a slot in bindarray and bindascend.
			Parameters.CopyTo (paramarray, 0);

			// bindarray keeps the caller's arrays, bindascend marks values sent to the server that
			// need PrepareValue, and bindoutparm lists the indexes whose values come back.
			var bindarray   = new Array[paramarray.Length];
			var bindascend  = new bool[paramarray.Length];
			var bindoutparm = new List<int> ();

			for (int iparam = 0; iparam < paramarray.Length; iparam++) {
				CommonDataParameter param = paramarray[iparam];
				var bindarr = param.Value as Array;

				// A scalar Value can't be bound per iteration.
				if (bindarr == null)
					throw new InvalidOperationException ();
				if (bindarr.Length != iters)
					throw new ArgumentOutOfRangeException ("iters");

				bindarray[iparam] = bindarr;

				// Input is only sent, InputOutput is sent and read back, and Output and
				// ReturnValue are only read back.
				if (param.Direction == ParameterDirection.Input) {

					bindascend[iparam] = true;

				} else if (param.Direction == ParameterDirection.InputOutput) {

					bindascend [iparam] = true;
					bindoutparm.Add (iparam);

				} else if ((param.Direction == ParameterDirection.Output) ||
				           (param.Direction == ParameterDirection.ReturnValue)) {

					bindoutparm.Add (iparam);
				}
			}
			//
			// execute bulk statements
			//
			int cglobal = 0;

			// The finally block puts each caller's array back into its parameter's Value, even
			// after a rethrow, so the arrays come back with output elements filled in.
			try {
				// Only one retry is allowed per call; after it, further invalidated-package
				// failures are logged like any other failure.
				bool ascendRetry = true;

				// Holds the first logged failure, which becomes the inner exception of the bulk
				// exception.
				System.Exception exception       = null;
				List<KeyValuePair<int,System.Exception>> iterexceptions = null;

				// All runs share one transaction, which is committed after the loop even when some
				// runs were logged as failed.
				using (CommonTransaction transaction = Connection.BeginTransaction ()) {
					for (int ibind = 0; ibind < iters; ibind++)
						try {
							//
							// set and prepare binds
							//
							for (int iparam = 0; iparam < paramarray.Length; iparam++) {
								CommonDataParameter param = paramarray[iparam];
								// The parameter temporarily holds this run's element instead of
								// the whole array.
								param.Value = bindarray[iparam].GetValue (ibind);

								if (bindascend[iparam])
									param.PrepareValue (connection);
							}
							//
							// execute with bulk binding
							//
							cglobal += IDbCommand.ExecuteNonQuery ();
							//
							// read out bind values
							//
							int countOutputParams = bindoutparm.Count;

							// Writes each output value into element ibind of the caller's array,
							// so the arrays end up holding per-run results.
							for (int ioutparam = 0; ioutparam < countOutputParams; ioutparam++) {
								int iparam = bindoutparm [ioutparam];
								CommonDataParameter param = paramarray [iparam];

								//
								// read and convert putput value
								//
								param.ConvertOutValue (connection);
								//
								// put value into the bind array
								//
								bindarray [iparam].SetValue (param.Value, ibind);
							}
						} catch (System.Exception excOriginal) {
							// Null means the factory doesn't recognise the failure; it is rethrown
							// and leaves the loop before Commit.
							System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

							if (excDynamic != null) {
								//
								// workaround for ODP.Net issue with bulk binds that could not be prepared to the server side
								//
								if (ascendRetry && (excDynamic is ServersidePackageInvalidatedException)) {
									// The decrement makes the loop's increment repeat the same
									// run.
									ibind--;
									ascendRetry = false;

								} else {
									//
									// log dbexception
									//
									if (iterexceptions == null) {
										exception = excDynamic;
										iterexceptions = new List<KeyValuePair<int,System.Exception>> ();
									}

									// Records the failing run's index and moves on to the next
									// run.
									iterexceptions.Add (new KeyValuePair<int,System.Exception> (ibind, excDynamic));
								}

							} else
								throw;
						}

					transaction.Commit ();
				}
				//
				// precess iteration excpetions
				//
				if (iterexceptions != null) {
					// Failures surface only after Commit, as one exception carrying the bind size
					// and each failed run's index and exception.
					var excBulk = new Autodesk.Map.IM.Exception.DbException.BulkStatementFailedException (exception);
					excBulk.BindSize = iters;

					foreach (KeyValuePair<int,System.Exception> kvp in iterexceptions)
						excBulk.Add (kvp.Key, kvp.Value);

					throw excBulk;
				}
			} finally {
				//
				// reset original array bind values
				//
				for (int iparam = 0; iparam < bindarray.Length; iparam++)
					Parameters[iparam].Value = bindarray[iparam];
			}

			// This is the sum of the wrapped command's ExecuteNonQuery results, e.g. 1 + 1 + 0 = 2
			// over three runs.
			return cglobal;
		}

		#endregion

		#region prepare and convert parameters

		/// <summary>
		/// Runs before every ExecuteNonQuery and ExecuteScalar attempt, including the retry.
		/// </summary>
		protected virtual void PrepareParameters ()
		{ // convert and assure non-null for all input and input/output parameters
			foreach (CommonDataParameter param in Parameters)
				if ((param.Direction == ParameterDirection.Input) ||
				    (param.Direction == ParameterDirection.InputOutput))

					param.PrepareValue (connection);
		}

		/// <summary>
		/// Runs only after the wrapped call succeeds; it is skipped when that call throws.
		/// </summary>
		protected virtual void ConvertOutValues ()
		{ // convert out values for all output and input/output/return parameters
			foreach (CommonDataParameter param in Parameters)
				if ((param.Direction == ParameterDirection.InputOutput) ||
				    (param.Direction == ParameterDirection.Output) ||
				    (param.Direction == ParameterDirection.ReturnValue))

					param.ConvertOutValue (connection);
		}

		#endregion

		#region command text, timeout, type fixups, utilities

		/// <summary>
		/// Does nothing here; a provider can override it.
		/// </summary>
		public virtual void FixWhiteSpaceInCommandText ()
		{
		}

		/// <summary>
		/// Follows the same pattern as the other forwarding members: a non-null mapped exception
		/// replaces the original, otherwise the original is rethrown with its stack intact.
		/// </summary>
		public virtual void Cancel ()
		{
			try {
				IDbCommand.Cancel ();
			} catch (System.Exception excOriginal) {
				System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

				if (excDynamic != null)
					throw excDynamic;
				else
					throw;
			}
		}

		public virtual string CommandText
		{
			get {
				try {
					return IDbCommand.CommandText;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
			set {
				try {
					// A null value is passed on as an empty string.
					IDbCommand.CommandText = value ?? string.Empty;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
		}

		public virtual int CommandTimeout
		{
			get {
				try {
					return IDbCommand.CommandTimeout;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
			set {
				// Negative values are rejected before reaching the wrapped command; zero is passed
				// through.
				if (value < 0)
					throw new ArgumentException (Resources.ExceptionTextInvalidCommandTimeout, "value");

				try {
					IDbCommand.CommandTimeout = value;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
		}

		public virtual CommandType CommandType
		{
			get {
				try {
					return IDbCommand.CommandType;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
			set {
				try {
					IDbCommand.CommandType = value;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
		}

		public CommonConnection Connection { get { return connection; } }

		public virtual CommonDataParameter CreateParameter ()
		{
			return connection.Identifier.Factory.CreateDataParameter ();
		}

		#endregion

		#region execution with exceptions

		public virtual int ExecuteNonQuery ()
		{
			return ExecuteNonQuery (firstTry: true);
		}

		/// <summary>
		/// There are at most two attempts: a second ServersidePackageInvalidatedException is thrown
		/// rather than retried.
		/// </summary>
		private int ExecuteNonQuery (bool firstTry)
		{ // entry from user...
			try {
				PrepareParameters ();

				int c = IDbCommand.ExecuteNonQuery ();

				ConvertOutValues ();

				return c;

			} catch (System.Exception excOriginal) {
				System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

				if (excDynamic != null) {
					//
					// ODP.Net workaround with refetch of database-side package upon ShapeInfo.ObjectType binds
					//
					if (firstTry && (excDynamic is ServersidePackageInvalidatedException))
						return ExecuteNonQuery (firstTry: false);

					throw excDynamic;
                }

				throw;
			}
		}

		public virtual object ExecuteScalar ()
		{
			return ExecuteScalar (firstTry: true);
		}

		/// <summary>
		/// Mirrors ExecuteNonQuery: it prepares inputs, executes, converts outputs, and retries
		/// once on an invalidated package.
		/// </summary>
		private object ExecuteScalar (bool firstTry)
		{
			try {
				PrepareParameters ();

				object o = IDbCommand.ExecuteScalar ();

				ConvertOutValues ();

				return o; 
			} catch (System.Exception excOriginal) {
				System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

				if (excDynamic != null) {
					//
					// ODP.Net workaround with refetch of database-side package upon ShapeInfo.ObjectType binds
					//
					if (firstTry && (excDynamic is ServersidePackageInvalidatedException))
						return ExecuteScalar (firstTry: false);

					throw excDynamic;
				}

				throw;
			}
		}

		public abstract CommonDataReader ExecuteReader (CommandBehavior behavior);
		public abstract CommonDataReader ExecuteReader ();

		#endregion

		#region parameters and transaction

		/// <summary>
		/// If two threads create a collection at the same time, CompareExchange keeps only the
		/// first one stored, and both threads return it.
		/// </summary>
		public virtual CommonDataParameterCollection Parameters
		{
			get {
				CommonDataParameterCollection parameters = commonDataParameterCollection;

				if (parameters == null) {
					parameters = connection.Identifier.Factory.CreateDataParameterCollection (this);

					if (System.Threading.Interlocked.CompareExchange (ref commonDataParameterCollection, parameters, null) != null)
						parameters = commonDataParameterCollection;
				}

				return parameters;
			}
		}

		public virtual void Prepare ()
		{
			try {
				IDbCommand.Prepare ();
			} catch (System.Exception excOriginal) {
				System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

				if (excDynamic != null)
					throw excDynamic;
				else
					throw;
			}
		}

		public abstract CommonTransaction Transaction { get; set; }

		#endregion

		#region updated row source

		public virtual UpdateRowSource UpdatedRowSource
		{
			get {
				try {
					return IDbCommand.UpdatedRowSource;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
			set {
				try {
					IDbCommand.UpdatedRowSource = value;
				} catch (System.Exception excOriginal) {
					System.Exception excDynamic = connection.Identifier.Factory.GetSpecificException (excOriginal, this);

					if (excDynamic != null)
						throw excDynamic;
					else
						throw;
				}
			}
		}

		#endregion

		#region overrides for IDbCommand methods

		void IDbCommand.Cancel () { Cancel (); }
		string IDbCommand.CommandText { get { return CommandText; } set {  CommandText = value; }}
		int IDbCommand.CommandTimeout { get { return CommandTimeout; } set {  CommandTimeout = value; }}
		CommandType IDbCommand.CommandType { get { return CommandType; } set {  CommandType = value; }}
		/// <summary>
		/// The connection is fixed at construction, so assigning it through IDbConnection throws.
		/// </summary>
		IDbConnection IDbCommand.Connection {
			get { return Connection; }
			set { throw new NotSupportedException (); }
		}
		IDbDataParameter IDbCommand.CreateParameter () { return CreateParameter (); }
		int IDbCommand.ExecuteNonQuery () { return ExecuteNonQuery (); }
		IDataReader IDbCommand.ExecuteReader (CommandBehavior behavior) { return ExecuteReader (behavior); }
		IDataReader IDbCommand.ExecuteReader () { return ExecuteReader (); }
		object IDbCommand.ExecuteScalar () { return ExecuteScalar (); }
		IDataParameterCollection IDbCommand.Parameters { get { return Parameters; } }
		void IDbCommand.Prepare () { Prepare (); }

		/// <summary>
		/// Only null or a CommonTransaction is accepted; any other IDbTransaction type throws
		/// ArgumentException.
		/// </summary>
		IDbTransaction IDbCommand.Transaction {
			get { return Transaction; }
			set {
				if (value != null) {
					var t = value as CommonTransaction;

					if (t == null)
						throw new ArgumentException (Autodesk.Map.IM.Data.Properties.Resources.ExceptionTextInvalidTransactionType, "value");

					Transaction = t;
				} else
					Transaction = null;
			}
		}
		UpdateRowSource IDbCommand.UpdatedRowSource { get { return UpdatedRowSource; } set {  UpdatedRowSource = value; }}

		#endregion
	}
}
