/*
 * Wraps a command from the FDO ADO wrapper so that it behaves as a CommonCommand. A command is
 * created either from text against an FdoConnection's wrapped connection or around an existing
 * wrapped command, and all execution is passed to that inner command. Execution failures go to the
 * connection identifier's factory, which may turn them into a specific exception. A
 * ServersidePackageInvalidatedException triggers one retry before the error is raised. The
 * transaction is always the owning connection's current one, and disposal disposes the inner
 * command once.
 */
using System;
using System.Threading;
using System.Data;
using System.Text.RegularExpressions;

using Autodesk.Map.IM.Data.Provider.Common;

using DataCmd = Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Data.IDbCommand;
using Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
	internal class FdoCommand : CommonCommand
	{
		#region Fields
        /// <summary>
        /// Used to compare when a new line exits in Commandtext
        /// </summary>
        private const string FindNewLinePattern = "(\\n\\r|\\r\\n|\\r|\\n)";

        /// <summary>
        /// Inner wrapped command that holds the command text and does all execution; it is disposed
        /// together with this command.
        /// </summary>
        private readonly DataCmd fdoAdoCommand;

        /// <summary>
        /// Dispose sets this from 0 to 1 through Interlocked, so it also serves as the IsDisposed
        /// flag.
        /// </summary>
        private int isDisposed;

        /// <summary>
        /// Shared regex for newline normalisation, built lazily; it stays null until
        /// FixWhiteSpaceInCommandText first runs on non-empty text.
        /// </summary>
        private static Regex findNewLineRegEx;
		#endregion

		#region Construction
		internal FdoCommand( string commandText, FdoConnection connection )
            : base (connection)
		{
            #region Use statements to localize exceptions
            if( commandText == null ) {
                throw new System.ArgumentNullException( "commandText" );
            }
            if( connection == null ) {
                throw new System.ArgumentNullException( "connection" );
            }
            #endregion

            // Builds a fresh inner command from the connection's wrapped ADO connection and gives
            // it the text; an empty string is accepted, and only null is rejected.
            DataCmd fdoAdoCommand = connection.AdoNetConnection.CreateCommand();
            fdoAdoCommand.CommandText = commandText;
            this.fdoAdoCommand = fdoAdoCommand;
        }


		internal FdoCommand( DataCmd command, FdoConnection connection ) : base(connection)
		{
            #region Use statements to localize exceptions
            if (command == null) {
				throw new System.ArgumentNullException( "command" );
			}
			if ( connection == null) {
				throw new System.ArgumentNullException( "connection" );
			}
            #endregion
            // The given command is used as it is, so its text and parameters stay whatever the
            // caller set.
            this.fdoAdoCommand = command;
        }
		#endregion
		
		#region CommonCommand
		protected override void Dispose(bool disposing)
		{
            // Only the first call swaps 0 to 1 and continues; later or concurrent calls return at
            // once, so the inner command is disposed at most once.
            if( Interlocked.CompareExchange( ref this.isDisposed, 1, 0 ) != 0 ) {
                return;
            }
			if( disposing ) {
				this.FdoAdoCommand.Dispose();
			}
		}
		
		#region Properties
		#region IsDisposed
		public override bool IsDisposed
		{
			get { return this.isDisposed != 0; }
		}
		#endregion
		
		#region IDbCommand
		protected override IDbCommand IDbCommand
		{
			get { return FdoAdoCommand; }
		}
		#endregion
		
		#region FetchSize
		public override int FetchSize
		{
			get
			{
				IFetchSize fetchSize = this.FdoAdoCommand as IFetchSize;
				// Falls back to 10 when the inner command does not implement IFetchSize; the
				// setter then drops the value, so a later get still returns 10.
				return fetchSize == null ? 10 : fetchSize.FetchSize;
			}
			set
			{
				IFetchSize fetchSize = this.FdoAdoCommand as IFetchSize;
				if (fetchSize != null)
					fetchSize.FetchSize = value;
			}
		}
		#endregion
		#endregion
		
		#region Methods

        #region FixWhiteSpaceInCommandText

        /// <summary>
        /// Sometimes when Command text contains new intrruptive line marks as \r\n it may cause error.
        /// so we Substitute them with "\n"
        /// </summary>
        public override void FixWhiteSpaceInCommandText()
        {
            if( string.IsNullOrEmpty( this.CommandText ) )
            {
                return;
            }

            // If two threads build the regex at once, CompareExchange keeps only the first stored
            // instance, and both threads use that one.
            if( findNewLineRegEx == null )
            {
                Regex temp = new Regex( FindNewLinePattern, RegexOptions.Compiled | RegexOptions.Singleline );
                Interlocked.CompareExchange( ref findNewLineRegEx, temp, null );
            }

            // The alternation tries the two-character pairs first, so "a\r\nb\rc" becomes
            // "a\nb\nc", with one newline for each pair rather than two.
            this.CommandText = findNewLineRegEx.Replace( this.CommandText, "\n" );
        }
        #endregion

        #region ExecuteNonQuery
        public override int ExecuteNonQuery()
		{
            try
            {
                return this.FdoAdoCommand.ExecuteNonQuery();
            }
            catch ( System.Exception e )
            {
                // The factory may map the provider error to a specific exception; null means there
                // is no mapping, and the original is rethrown with its stack intact.
                System.Exception specEx = this.Connection.Identifier.Factory.GetSpecificException(e, this);
                if (specEx != null)
                {
                    // This case gets exactly one retry of the same command; a second failure is
                    // mapped the same way but is not retried again.
                    if (specEx is ServersidePackageInvalidatedException)
                    {
                        // retry
                        try
                        {
                            return this.FdoAdoCommand.ExecuteNonQuery();
                        }
                        catch (System.Exception exc)
                        {
                            specEx = this.Connection.Identifier.Factory.GetSpecificException(exc, this);

                            if (specEx == null)
                            {
                                throw;
                            }
                            else
                            {
                                throw specEx;
                            }
                        }
                    }
                    else
                    {
                        throw specEx;
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion

        #region ExecuteReader
        public override CommonDataReader ExecuteReader(CommandBehavior behavior)
		{
			// The behavior argument is ignored; every reader is produced the same way.
			return ExecuteReader();
		}
		
		public override CommonDataReader ExecuteReader()
		{

            try
            {
                // Parameters are prepared before the inner command runs, so the command sees their
                // current values.
                this.PrepareParameters();

                FdoDataReader fdoReader = null;
                ADOWrapper.Data.IDataReader adoReader = this.FdoAdoCommand.ExecuteReader();
                // The wrapped reader is handed to an FdoDataReader together with this command, and
                // that FdoDataReader is what callers receive.
                fdoReader = new FdoDataReader(this,adoReader);
                return fdoReader;
            }
            catch (System.Exception e)
            {
                System.Exception specEx = this.Connection.Identifier.Factory.GetSpecificException(e, this);
                if (specEx != null)
                {
                    // As in ExecuteNonQuery, one retry is made; the retry calls the inner command
                    // directly, without preparing parameters again.
                    if (specEx is ServersidePackageInvalidatedException)
                    {
                        // retry
                        try
                        {
                            ADOWrapper.Data.IDataReader adoReader = this.FdoAdoCommand.ExecuteReader();
                            FdoDataReader fdoReader = new FdoDataReader(this, adoReader);
                            return fdoReader;
                        }
                        catch (System.Exception exc)
                        {
                            specEx = this.Connection.Identifier.Factory.GetSpecificException(exc, this);

                            if (specEx == null)
                            {
                                throw;
                            }
                            else
                            {
                                throw specEx;
                            }
                        }
                    }
                    else
                    {
                        throw specEx;
                    }
                }
                else
                {
                    throw;
                }
            }
		}
		#endregion
		
		#region Transaction
		public override CommonTransaction Transaction
		{
			get { return Connection.Transaction; }
			set
			{
				// Only the connection's current transaction is accepted here; any other value
				// throws NotSupportedException, because commands always run in the connection's
				// transaction.
				if (value != Connection.Transaction)
					throw new System.NotSupportedException();
			}
		}
		#endregion
		#endregion
		#endregion
		
		#region Properties
		internal DataCmd FdoAdoCommand
		{
			get { return this.fdoAdoCommand; }
		}
		#endregion
	}
}
