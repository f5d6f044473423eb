using System;
using System.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;
    /// <summary>
    /// Represents a parameter to a command object.
    /// </summary>
    /// <remarks>
    /// This type supports the .NET Framework infrastructure and is not intended to be used directly from your code.
    /// </remarks>
    public abstract class CommonDataParameter : IDbDataParameter, IDataParameter, ICloneable
    {
        /// <summary>
        /// This factory is used only to translate provider exceptions. The constructor guarantees
        /// it is non-null.
        /// </summary>
        private readonly CommonDbFactory factory;
        /// <summary>
        /// This is an internal back-reference to a DataParameter object. It is set from outside and
        /// starts as null.
        /// </summary>
        private DataParameter wrapper;

        /// <summary>
        /// This is the provider parameter that every public member reads from and writes to.
        /// Derived classes must never return null here.
        /// </summary>
        [NotNull] protected internal abstract IDbDataParameter IDbDataParameter { get; }

        internal DataParameter Wrapper
        {
            get
            {
                return this.wrapper;
            }

            set
            {
                this.wrapper = value;
            }
        }

        /// <summary>
        /// This is the product-level type description of the parameter. Derived classes supply it.
        /// </summary>
        protected internal abstract DbDataType DbDataType { get; }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        /// <value>
        /// The <see cref="DataParameter.ParameterType"/> value.
        /// </value>
        [Obsolete("ParameterType is obsolete, use DbDataType instead.", false)]
        protected internal virtual ParameterType ParameterType
        {
            get
            {
                // The old type value is derived from DbType on every read, so it always follows
                // the provider's current DbType.
                return this.DbType.ToParameterType();
            }
        }

        /// <summary>
        /// Gets the name of object type.
        /// </summary>
        /// <value>
        /// The name of object type.
        /// </value>
        protected internal virtual string ObjectTypeName
        {
            get
            {
                // The base class has no object type name, so it returns null unless a derived
                // class overrides this property.
                return null;
            }

            // The base setter discards the value, so a later get still returns null unless a
            // derived class overrides both accessors.
            set
            {
            }
        }

        /// <summary>
        /// Prepares the value before set the underlying <see cref="Value"/> property.
        /// </summary>
        /// <param name="connection">The database connection to use to prepare the value.</param>
        /// <remarks>
        /// This type supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </remarks>
        protected internal abstract void PrepareValue([NotNull] CommonConnection connection);

        /// <summary>
        /// Converts the <see cref="Value"/> property after the command has been executed.
        /// </summary>
        /// <param name="connection">The database connection to use to prepare the value.</param>
        /// <remarks>
        /// This type supports the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </remarks>
        protected internal abstract void ConvertOutValue([NotNull] CommonConnection connection);

        /// <summary>
        /// Indicates or specifies the maximum number of digits used to represent the <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// The maximum number of digits used to represent the <see cref="Value"/> property. The default value is 0.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual byte Precision
        {
            get
            {
                try
                {
                    // This reads the provider parameter directly. This wrapper keeps no copy of
                    // the value.
                    return this.IDbDataParameter.Precision;
                }
                catch (Exception exception)
                {
                    // Parameters translate errors through the factory they were built with, not
                    // through a connection, so they work without being attached to a command.
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    // The original exception is rethrown unchanged when the factory returns null.
                    throw;
                }
            }

            set
            {
                try
                {
                    // The byte type already limits precision to 0–255. Any further limit is
                    // enforced by the provider.
                    this.IDbDataParameter.Precision = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Indicates or specifies the number of decimal places to which <see cref="Value"/> property is resolved.
        /// </summary>
        /// <value>
        /// The number of decimal places to which <see cref="Value"/> property is resolved. The default value is 0.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual byte Scale
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.Scale;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // Scale is stored on the provider parameter. Its meaning and limits depend on
                    // the provider and DbType.
                    this.IDbDataParameter.Scale = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum size, in bytes, of the data within the column.
        /// </summary>
        /// <value>
        /// The maximum size of the data within the column. The default value is 0.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual int Size
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.Size;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // Size goes to the provider unchanged. A negative value is left for the
                    // provider to accept or reject.
                    this.IDbDataParameter.Size = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Data.DbType"/> of the parameter.
        /// </summary>
        /// <value>
        /// One of the <see cref="System.Data.DbType"/> values. The default is String.
        /// </value>
        /// <exception cref="ArgumentException">The property is not a valid <see cref="System.Data.DbType"/>.</exception>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual DbType DbType
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.DbType;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // Changing DbType here also changes the result of the ParameterType property
                    // above, which is derived from it.
                    this.IDbDataParameter.DbType = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter is input-only, output-only, bidirectional, or a stored procedure return value parameter.
        /// </summary>
        /// <value>
        /// One of the <see cref="ParameterDirection"/> values. The default is Input.
        /// </value>
        /// <exception cref="ArgumentException">The property is not a valid <see cref="ParameterDirection"/>.</exception>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual ParameterDirection Direction
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.Direction;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The direction decides whether ConvertOutValue has anything to convert after
                    // execution.
                    this.IDbDataParameter.Direction = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter accepts null values.
        /// </summary>
        /// <value>
        /// <b>true</b> if null values are accepted; otherwise <b>false</b>. The default is <b>false</b>.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual bool IsNullable
        {
            get
            {
                try
                {
                    // This is read-only in the wrapper, even though some providers let it be set;
                    // nullability cannot be changed through this type.
                    return this.IDbDataParameter.IsNullable;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="CommonDataParameter"/>.
        /// </summary>
        /// <value>
        /// The name of the <see cref="CommonDataParameter"/>. The default is an empty string ("").
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual string ParameterName
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.ParameterName;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The name is stored on the provider parameter. CommonDataParameterCollection
                    // uses it to find this parameter's position in the list, including in Remove.
                    this.IDbDataParameter.ParameterName = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the name of the source column mapped to the <see cref="DataSet"/> and used for loading or returning the <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// Gets the name of the source column mapped to the <see cref="DataSet"/> and used for loading or returning the <see cref="Value"/> property.
        /// The default is an empty string ("").
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual string SourceColumn
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.SourceColumn;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The source column is used by adapter updates to bind a DataRow column to
                    // this parameter.
                    this.IDbDataParameter.SourceColumn = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataRowVersion"/> to use when you load <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// One of the <see cref="DataRowVersion"/> values. The default value is <see cref="DataRowVersion.Current" />.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual DataRowVersion SourceVersion
        {
            get
            {
                try
                {
                    return this.IDbDataParameter.SourceVersion;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // Chooses which row version feeds the parameter during adapter updates.
                    this.IDbDataParameter.SourceVersion = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        /// <value>
        /// An <see cref="Object"/> that is the value of the parameter. The default value is null.
        /// </value>
        /// <exception cref="DataException">Thrown when an error occurs while communicating with the data source.</exception>
        /// <exception cref="ExecuteException">Thrown when cannot execute this method.</exception>
        public virtual object Value
        {
            get
            {
                try
                {
                    // The value returned is whatever the provider currently holds. After execution
                    // that may be an output value that ConvertOutValue has not converted yet.
                    return this.IDbDataParameter.Value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }

            set
            {
                try
                {
                    // The value is passed to the provider as given. PrepareValue is a separate
                    // step and is not called here.
                    this.IDbDataParameter.Value = value;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDataParameter" /> class.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <exception cref="ArgumentNullException">The factory is a <b>null</b> value.</exception>
        protected CommonDataParameter([NotNull] CommonDbFactory factory)
        {
            // The factory is checked up front because every catch block in this class dereferences
            // it.
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            this.factory = factory;
        }

        /// <summary>
        /// Creates a new CommonDataParameter that is a copy of the current instance.
        /// </summary>
        /// <returns>A new CommonDataParameter that is a copy of this instance.</returns>
        public abstract CommonDataParameter Clone();

        /// <summary>
        /// Indicates or specifies the maximum number of digits used to represent the <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// The maximum number of digits used to represent the <see cref="Value"/> property. The default value is 0.
        /// </value>
        byte IDbDataParameter.Precision
        {
            get
            {
                return this.Precision;
            }

            set
            {
                // Each explicit interface member forwards to its virtual property, so provider
                // calls and error translation are the same for both ways in.
                this.Precision = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of decimal places to which <see cref="Value"/> property is resolved.
        /// </summary>
        /// <value>
        /// The number of decimal places to which <see cref="Value"/> property is resolved. The default value is 0.
        /// </value>
        byte IDbDataParameter.Scale
        {
            get
            {
                return this.Scale;
            }

            set
            {
                this.Scale = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum size, in bytes, of the data within the column.
        /// </summary>
        /// <value>
        /// The maximum size of the data within the column. The default value is 0.
        /// </value>
        int IDbDataParameter.Size
        {
            get
            {
                return this.Size;
            }

            set
            {
                this.Size = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Data.DbType"/> of the parameter.
        /// </summary>
        /// <value>
        /// One of the <see cref="System.Data.DbType"/> values. The default value is String.
        /// </value>
        DbType IDataParameter.DbType
        {
            get
            {
                return this.DbType;
            }

            set
            {
                this.DbType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter is input-only, output-only, bidirectional, or a stored procedure return value parameter.
        /// </summary>
        /// <value>
        /// One of the <see cref="ParameterDirection"/> values. The default value is Input.
        /// </value>
        ParameterDirection IDataParameter.Direction
        {
            get
            {
                return this.Direction;
            }

            set
            {
                this.Direction = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter accepts null values.
        /// </summary>
        /// <value>
        /// <b>true</b> if null values are accepted; otherwise <b>false</b>. The default value is <b>false</b>.
        /// </value>
        bool IDataParameter.IsNullable
        {
            get
            {
                // The interface exposes only a getter here, matching the wrapper's read-only
                // IsNullable.
                return this.IsNullable;
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="CommonDataParameter"/>.
        /// </summary>
        /// <value>
        /// The name of the <see cref="CommonDataParameter"/>. The default value is an empty string ("").
        /// </value>
        string IDataParameter.ParameterName
        {
            get
            {
                return this.ParameterName;
            }

            set
            {
                this.ParameterName = value;
            }
        }

        /// <summary>
        /// Gets the name of the source column mapped to the <see cref="DataSet"/> and used for loading or returning the <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// Gets the name of the source column mapped to the <see cref="DataSet"/> and used for loading or returning the <see cref="Value"/> property.
        /// The default value is an empty string ("").
        /// </value>
        string IDataParameter.SourceColumn
        {
            get
            {
                return this.SourceColumn;
            }

            set
            {
                this.SourceColumn = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataRowVersion"/> to use when you load <see cref="Value"/> property.
        /// </summary>
        /// <value>
        /// One of the <see cref="DataRowVersion"/> values. The default value is <see cref="DataRowVersion.Current" />.
        /// </value>
        DataRowVersion IDataParameter.SourceVersion
        {
            get
            {
                return this.SourceVersion;
            }

            set
            {
                this.SourceVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        /// <value>
        /// An <see cref="Object"/> that is the value of the parameter. The default value is null.
        /// </value>
        object IDataParameter.Value
        {
            get
            {
                return this.Value;
            }

            set
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Gets a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        object ICloneable.Clone()
        {
            // Returns the typed copy, so ICloneable callers get a CommonDataParameter as well.
            return this.Clone();
        }
    }
}
