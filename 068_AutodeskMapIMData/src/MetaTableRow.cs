/*
 * Holds one row of a meta table together with the connection and the table it belongs to. A
 * constructor either adopts an existing row, creates a blank row, or creates a row whose ID is
 * drawn from a named sequence. Modified combines the change flags of all attributes. Update writes
 * to the table only when some flag is set and clears the flags on success. Reset swaps the held
 * row for a fresh copy read from the table by ID.
 */
using System;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A base class for rows of a meta table.
    /// </summary>
    public abstract class MetaTableRow
    {
        #region Protected Fields

        protected TBConnection connection;
        protected DBTable table;
        protected Row row;

        #endregion

        #region Constructors

        internal MetaTableRow([NotNull] TBConnection connection, [NotNull] Row row)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            this.connection = connection;
            // The `as` cast yields null when the row's table is not a DBTable, so Update and Reset
            // depend on the row coming from a DBTable.
            table = row.Table as DBTable;
            this.row = row;
        }

        internal MetaTableRow([NotNull] TBConnection connection, [NotNull] DBTable table)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            this.connection = connection;
            this.table = table;
            row = table.CreateRow();
        }

        internal MetaTableRow([NotNull] TBConnection connection, [NotNull] DBTable table, [NotNull] string sequenceName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            if (string.IsNullOrEmpty(sequenceName))
            {
                throw new ArgumentNullException("sequenceName", "The sequence name is null or empty.");
            }
            this.connection = connection;
            this.table = table;
            // The ID is drawn from the sequence before the row exists, so every call consumes one
            // sequence number whether or not the row is later saved.
            row = table.CreateRow(connection.GetNextID(sequenceName));
        }

        #endregion

        #region Properties

        public long ID
        {
            get
            {
                return row.Attributes.Get("ID").ValueLong;
            }
            set
            {
                row.Attributes.Get("ID").Value = value;
            }
        }

        [NotNull]
        public TBConnection TBConnection
        {
            get { return connection; }
        }

        internal Row Row
        {
            get
            {
                return row;
            }
        }

        /// <summary>
        /// True as soon as any single attribute is flagged; the setter writes the same flag to
        /// every attribute, so setting false marks the row clean without saving anything.
        /// </summary>
        public bool Modified
        {
            get
            {
                foreach (Attribute entry in row.Attributes)
                {
                    if (entry.Modified)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                foreach (Attribute entry in row.Attributes)
                {
                    entry.Modified = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Updates a meta table record in the database.
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            // An unchanged row counts as a successful update and never reaches the database.
            if (!Modified)
            {
                return true;
            }

            // The row is passed by ref, so the table may replace the held row. Flags are cleared
            // only on success, so a failed update keeps its changes marked for a retry.
            if (table.UpdateRow(ref row))
            {
                Modified = false;
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Force reload from database
        /// </summary>
        public void Reset()
        {
            // Reads the row again by its current ID and drops any unsaved attribute changes.
            Reset(table.GetRow(ID));
        }

        internal void Reset(Row row)
        {
            this.row = row;
        }

        #endregion
    }
}
