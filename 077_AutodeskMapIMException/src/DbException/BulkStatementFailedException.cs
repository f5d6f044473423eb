#nullable enable

namespace Autodesk.Map.IM.Exception.DbException
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Autodesk.Map.IM.Exception.Properties;

    /// <summary>
    /// This exception is created in cases when batch/bulk statement presumes executing several SQL operations at once.
    /// </summary>
    [Serializable]
    public class BulkStatementFailedException : DatabaseException, IList<KeyValuePair<int, Exception>>
    {
        /// <summary>
        /// Size of query command bind arrays.
        /// </summary>
        private int bindSize;

        /// <summary>
        /// Collection of errors and erroneous rows.
        /// </summary>
        /// <remarks>
        /// Every error logged by this exception is characterized by two parameters:
        ///  - index of erroneous row in bind arrays, and
        ///  - inner exception provided by database.
        /// </remarks>
        private List<KeyValuePair<int, Exception>> errors;

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkStatementFailedException"/> class.
        /// </summary>
        /// <param name="innerException">Inner exception</param>
        public BulkStatementFailedException(Exception innerException)
            : base(Resources.BulkStatementFailed, innerException, string.Empty)
        {
            // The error list starts empty, and BindSize starts at -1 until a caller sets it.
            this.errors = new List<KeyValuePair<int, Exception>>();
            this.bindSize = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkStatementFailedException"/> class.
        /// </summary>
        /// <param name="innerException">Inner exception</param>
        /// <param name="commandText">SQL command text used for the database operation.</param>
        public BulkStatementFailedException(Exception innerException, string commandText)
            : base(Resources.BulkStatementFailed, innerException, commandText)
        {
            this.errors = new List<KeyValuePair<int, Exception>>();
            this.bindSize = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkStatementFailedException"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Serialization context</param>
        protected BulkStatementFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets and sets size of query command bind arrays.
        /// </summary>
        [IndustryModelExceptionExtraInfo]
        public int BindSize
        {
            get
            {
                return this.bindSize;
            }

            set
            {
                this.bindSize = value;
            }
        }

        /// <summary>
        /// Gets the number of errors logged by this exception.
        /// </summary>
        [IndustryModelExceptionExtraInfo]
        public int ErrorCount
        {
            // Same value as Count, exposed separately so it is tagged as extra exception info.
            get { return this.Count; }
        }

        /// <summary>
        /// Gets a messages describing the exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // When row errors are logged, the first row's database message replaces the
                // generic bulk-failure text.
                return this.errors.Count > 0
                    ? this.errors[0].Value.Message
                    : base.Message;
            }
        }

        /// <summary>
        /// Returns collection of exceptions that must be tested against the configured exception set.
        /// </summary>
        protected internal override Exception[] InnerExceptionsToTest
        {
            get
            {
                // The per-row inner exceptions are what gets tested, not the wrapping exception
                // itself.
                Exception[] test = new Exception[this.errors.Count];

                for (int i = 0; i < this.errors.Count; i++)
                {
                    test[i] = this.errors[i].Value;
                }

                return test;
            }
        }

        /// <summary>
        /// Adds an exception to the collection on the specified index.
        /// </summary>
        /// <param name="index">Index of the erroneous row.</param>
        /// <param name="exception">Database exception.</param>
        public void Add(int index, Exception exception)
        {
            // The index is the row position in the bind arrays, not a position in this list.
            this.Add(new KeyValuePair<int, Exception>(index, exception));
        }

        #region IList implementation

        /// <summary>
        /// Determines the index position of an exception in a collection.
        /// </summary>
        /// <param name="item">Exception being looked up in the collection.</param>
        /// <returns>Zero-based index position or -1 if the exception could not be found.</returns>
        public int IndexOf(KeyValuePair<int, Exception> item)
        {
            for (int i = 0; i < this.errors.Count; i++)
            {
                // Matches on both row index and exception. A null exception only matches a null
                // entry, and non-null ones are compared with Equals.
                if (item.Key == this.errors[i].Key)
                {
                    if (item.Value == null
                        ? this.errors[i].Value == null
                        : item.Value.Equals(this.errors[i].Value))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts an exception to the specified index position.
        /// </summary>
        /// <param name="index">Zero-based Index position.</param>
        /// <param name="item">Exception being inserted.</param>
        public void Insert(int index, KeyValuePair<int, Exception> item)
        {
            // Rejects a row index at or beyond BindSize. Add performs no such check.
            if (item.Key >= this.BindSize)
            {
                throw new ArgumentOutOfRangeException(nameof(item));
            }

            // The index parameter here is a position in the error list, while item.Key is the row
            // index.
            this.errors.Insert(index, item);
        }

        /// <summary>
        /// Removes exception at a specified index position.
        /// </summary>
        /// <param name="index">Zero-based Index position.</param>
        public void RemoveAt(int index)
        {
            this.errors.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets an exception at a specified index.
        /// </summary>
        /// <param name="index">Zero-based Index position.</param>
        public KeyValuePair<int, Exception> this[int index]
        {
            get
            {
                return this.errors[index];
            }

            set
            {
                this.errors[index] = value;
            }
        }

        /// <summary>
        /// Appends an exception to the end of the sequential collection.
        /// </summary>
        /// <param name="item">Exception being added.</param>
        public void Add(KeyValuePair<int, Exception> item)
        {
            this.errors.Add(item);
        }

        /// <summary>
        /// Removes all exceptions from the collection.
        /// </summary>
        public void Clear()
        {
            this.errors.Clear();
        }

        /// <summary>
        /// Lets the client determine if an exception resides in the collection.
        /// </summary>
        /// <param name="item">Exception being looked up in the collection.</param>
        /// <returns>A value of True if the exception is found. Otherwise, a value of False.</returns>
        public bool Contains(KeyValuePair<int, Exception> item)
        {
            // Uses the list's default equality on the whole pair, not the row-then-exception
            // search used by IndexOf.
            return this.errors.Contains(item);
        }

        /// <summary>
        /// Copies all the exceptions from a sequential collection to Array instance beginning at a specified column.
        /// </summary>
        /// <param name="array">An Array instance that is the destination of the exceptions copied from the sequential collection.</param>
        /// <param name="arrayIndex">Index position in the array at which copying begins.</param>
        public void CopyTo(KeyValuePair<int, Exception>[] array, int arrayIndex)
        {
            this.errors.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements currently contained in a sequenced collection.
        /// </summary>
        public int Count
        {
            get
            {
                return this.errors.Count;
            }
        }

        /// <summary>
        /// Get a value is to indicate if a sequenced collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the first occurrence of the specified exception from this collection.
        /// </summary>
        /// <param name="item">Exception being removed.</param>
        /// <returns>A value of True if the exception was successfully removed or False.</returns>
        public bool Remove(KeyValuePair<int, Exception> item)
        {
            return this.errors.Remove(item);
        }

        /// <summary>
        /// Enumerator to support 'foreach' semantics.
        /// </summary>
        public IEnumerator<KeyValuePair<int, Exception>> GetEnumerator()
        {
            // The cast works because List<T>'s enumerator implements IEnumerator<T>. It is boxed
            // here.
            return (IEnumerator<KeyValuePair<int, Exception>>)this.errors.GetEnumerator();
        }

        /// <summary>
        /// Enumerator to support 'foreach' semantics.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion
    }
}
