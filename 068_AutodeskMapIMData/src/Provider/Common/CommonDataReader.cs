/*
 * Wraps a provider's IDataReader so that every read, navigation and metadata call follows the same
 * path. Each explicit IDataReader or IDataRecord member calls a public virtual member. That member
 * calls the same member on the reader returned by the abstract IDataReader property. If that call
 * throws, the exception and this reader go to the factory reached through
 * Command.Connection.Identifier.Factory; a non-null result is thrown in its place, otherwise the
 * original is rethrown unchanged. Subclasses supply the wrapped reader, disposal, and the
 * geometry, database value and field information readers that the plain interface lacks. The
 * command given at construction is the only route to that factory.
 */
using System;
using System.Data;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;

    /// <summary>
    /// Subclasses may override any public virtual member here; because the explicit interface
    /// members call those virtuals, an override also changes what code holding only an IDataReader
    /// or IDataRecord sees.
    /// </summary>
    public abstract class CommonDataReader : IDataReader
    {
        /// <summary>
        /// Never null after construction. Every catch block dereferences it down to the factory,
        /// and DisposedDataReader takes it over, so exception translation keeps working after a
        /// reader is replaced.
        /// </summary>
        private readonly CommonCommand command;

        protected CommonDataReader([NotNull] CommonCommand command)
        {
            // Checked here because the catch blocks below read command.Connection without a null
            // check of their own.
            if (command == null) throw new ArgumentNullException("command");

            this.command = command;
        }

        /// <summary>
        /// Subclasses release the wrapped reader here; the public Dispose always passes true.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        public void Dispose()
        {
            Dispose(true);
            // Called only after Dispose(true) has returned, so a finalizer declared by a subclass
            // does not repeat the cleanup.
            GC.SuppressFinalize(this);
        }

        public CommonCommand Command
        {
            get { return this.command; }
        }

        /// <summary>
        /// Reported by the subclass; DisposedDataReader always returns true.
        /// </summary>
        public abstract bool IsDisposed { get; }

        /// <summary>
        /// Inside this class the simple name IDataReader resolves to this property, not to the
        /// interface type, so a call such as IDataReader.Read() reaches the provider's own reader.
        /// </summary>
        protected abstract IDataReader IDataReader { get; }

        /// <summary>
        /// Routes interface callers to the virtual Close so that overrides apply to them as well.
        /// </summary>
        void IDataReader.Close()
        {
            Close();
        }

        public virtual void Close()
        {
            try
            {
                // Any exception lands in the catch below, including an ObjectDisposedException
                // thrown by the property getter itself, as DisposedDataReader does.
                IDataReader.Close();
            }
            catch(Exception ex)
            {
                // Binds to the factory overload that takes a CommonDataReader, which records this
                // reader, its command and that command's connection; exArgs is an empty array
                // here.
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                // A bare throw keeps the original exception and its stack trace when the factory
                // returns no replacement.
                throw;
            }
        }

        int IDataReader.Depth
        {
            get { return this.Depth; }
        }

        public virtual int Depth
        {
            get
            {
                try
                {
                    return IDataReader.Depth;
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        DataTable IDataReader.GetSchemaTable()
        {
            return GetSchemaTable();
        }

        /// <summary>
        /// The schema table comes straight from the provider; nothing here changes its rows or
        /// columns.
        /// </summary>
        public virtual DataTable GetSchemaTable()
        {
            try
            {
                return IDataReader.GetSchemaTable();
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        bool IDataReader.IsClosed
        {
            get { return this.IsClosed; }
        }

        public virtual bool IsClosed
        {
            get
            {
                try
                {
                    return IDataReader.IsClosed;
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        bool IDataReader.NextResult()
        {
            return NextResult();
        }

        /// <summary>
        /// Moves the wrapped reader to its next result set and passes its true or false through
        /// unchanged.
        /// </summary>
        public virtual bool NextResult()
        {
            try
            {
                return IDataReader.NextResult();
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        bool IDataReader.Read()
        {
            return Read();
        }

        /// <summary>
        /// Each call moves the wrapped reader one row forward; the typed getters below read from
        /// whichever row is then current.
        /// </summary>
        public virtual bool Read()
        {
            try
            {
                return IDataReader.Read();
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        int IDataReader.RecordsAffected
        {
            get { return RecordsAffected; }
        }

        public virtual int RecordsAffected
        {
            get
            {
                try
                {
                    return IDataReader.RecordsAffected;
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        #region IDataRecord Members

        int IDataRecord.FieldCount
        {
            get { return FieldCount; }
        }

        /// <summary>
        /// Column count of the current result. The ordinal i taken by the getters below is checked
        /// only by the provider, so an index outside 0..FieldCount-1 surfaces as the provider's
        /// exception after translation.
        /// </summary>
        public virtual int FieldCount
        {
            get
            {
                try
                {
                    return IDataReader.FieldCount;
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        bool IDataRecord.GetBoolean(int i)
        {
            return GetBoolean(i);
        }

        public virtual bool GetBoolean(int i)
        {
            try
            {
                return IDataReader.GetBoolean(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        byte IDataRecord.GetByte(int i)
        {
            return GetByte(i);
        }

        public virtual byte GetByte(int i)
        {
            try
            {
                return IDataReader.GetByte(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            return GetBytes(i, fieldOffset, buffer, bufferoffset, length);
        }

        /// <summary>
        /// Field offset, buffer, buffer offset and length go to the provider unchanged, so chunked
        /// reads of a binary column behave exactly as on the wrapped reader.
        /// </summary>
        public virtual long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            try
            {
                return IDataReader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        char IDataRecord.GetChar(int i)
        {
            return GetChar(i);
        }

        public virtual char GetChar(int i)
        {
            try
            {
                return IDataReader.GetChar(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            return GetChars(i, fieldoffset, buffer, bufferoffset, length);
        }

        /// <summary>
        /// Same pass-through as GetBytes, applied to character data.
        /// </summary>
        public virtual long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            try
            {
                return IDataReader.GetChars(i, fieldoffset, buffer, bufferoffset, length);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        IDataReader IDataRecord.GetData(int i)
        {
            return GetData(i);
        }

        /// <summary>
        /// Always throws NotSupportedException, without the factory translation used elsewhere. The
        /// explicit IDataRecord.GetData returns whatever this method returns, so nested readers are
        /// not exposed through either path.
        /// </summary>
        public virtual DataReader GetData(int i)
        {
            throw new NotSupportedException();
        }

        string IDataRecord.GetDataTypeName(int i)
        {
            return GetDataTypeName(i);
        }

        public virtual string GetDataTypeName(int i)
        {
            try
            {
                return IDataReader.GetDataTypeName(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        DateTime IDataRecord.GetDateTime(int i)
        {
            return GetDateTime(i);
        }

        public virtual DateTime GetDateTime(int i)
        {
            try
            {
                return IDataReader.GetDateTime(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        decimal IDataRecord.GetDecimal(int i)
        {
            return GetDecimal(i);
        }

        public virtual decimal GetDecimal(int i)
        {
            try
            {
                return IDataReader.GetDecimal(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        double IDataRecord.GetDouble(int i)
        {
            return GetDouble(i);
        }

        public virtual double GetDouble(int i)
        {
            try
            {
                return IDataReader.GetDouble(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        Type IDataRecord.GetFieldType(int i)
        {
            return GetFieldType(i);
        }

        public virtual Type GetFieldType(int i)
        {
            try
            {
                return IDataReader.GetFieldType(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        float IDataRecord.GetFloat(int i)
        {
            return GetFloat(i);
        }

        public virtual float GetFloat(int i)
        {
            try
            {
                return IDataReader.GetFloat(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        Guid IDataRecord.GetGuid(int i)
        {
            return GetGuid(i);
        }

        public virtual Guid GetGuid(int i)
        {
            try
            {
                return IDataReader.GetGuid(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        short IDataRecord.GetInt16(int i)
        {
            return GetInt16(i);
        }

        public virtual short GetInt16(int i)
        {
            try
            {
                return IDataReader.GetInt16(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        int IDataRecord.GetInt32(int i)
        {
            return GetInt32(i);
        }

        public virtual int GetInt32(int i)
        {
            try
            {
                return IDataReader.GetInt32(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        long IDataRecord.GetInt64(int i)
        {
            return GetInt64(i);
        }

        public virtual long GetInt64(int i)
        {
            try
            {
                return IDataReader.GetInt64(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        string IDataRecord.GetName(int i)
        {
            return GetName(i);
        }

        public virtual string GetName(int i)
        {
            try
            {
                return IDataReader.GetName(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        int IDataRecord.GetOrdinal(string name)
        {
            return GetOrdinal(name);
        }

        /// <summary>
        /// Matching of the name, including letter case, is left entirely to the provider's
        /// GetOrdinal.
        /// </summary>
        public virtual int GetOrdinal(string name)
        {
            try
            {
                return IDataReader.GetOrdinal(name);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        string IDataRecord.GetString(int i)
        {
            return GetString(i);
        }

        public virtual string GetString(int i)
        {
            try
            {
                return IDataReader.GetString(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        object IDataRecord.GetValue(int i)
        {
            return GetValue(i);
        }

        public virtual object GetValue(int i)
        {
            try
            {
                return IDataReader.GetValue(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        int IDataRecord.GetValues(object[] values)
        {
            return GetValues(values);
        }

        /// <summary>
        /// Fills the caller's array from the current row of the wrapped reader and returns the
        /// count the provider reports.
        /// </summary>
        public virtual int GetValues(object[] values)
        {
            try
            {
                return IDataReader.GetValues(values);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        bool IDataRecord.IsDBNull(int i)
        {
            return IsDBNull(i);
        }

        /// <summary>
        /// Call this before a typed getter such as GetInt32, because those getters add no null
        /// handling of their own.
        /// </summary>
        public virtual bool IsDBNull(int i)
        {
            try
            {
                return IDataReader.IsDBNull(i);
            }
            catch(Exception ex)
            {
                Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                if (specificException != null)
                    throw specificException;
                throw;
            }
        }

        object IDataRecord.this[string name]
        {
            get { return this[name]; }
        }

        /// <summary>
        /// Both indexers call the provider's indexers directly, not GetOrdinal or GetValue, so
        /// overriding those virtual methods does not change what the indexers return.
        /// </summary>
        public virtual object this[string name]
        {
            get
            {
                try
                {
                    return IDataReader[name];
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        object IDataRecord.this[int i]
        {
            get { return this[i]; }
        }

        public virtual object this[int i]
        {
            get
            {
                try
                {
                    return IDataReader[i];
                }
                catch(Exception ex)
                {
                    Exception specificException = this.command.Connection.Identifier.Factory.GetSpecificException(ex, this);
                    if (specificException != null)
                        throw specificException;
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// These abstract extensions bypass the translation pattern above; each subclass decides
        /// how their errors surface, and DisposedDataReader throws ObjectDisposedException from
        /// them directly.
        /// </summary>
        public abstract Autodesk.Map.IM.Graphic.DatabaseValues GetDatabaseValues(int i);

        public abstract Autodesk.Map.IM.Graphic.Geometry GetGeometry(int i);

        /// <summary>
        /// Describes every column of the current result at once, so it takes no ordinal.
        /// </summary>
        public abstract DataReader.FieldInformation[] GetFieldInformation();
    }
}
