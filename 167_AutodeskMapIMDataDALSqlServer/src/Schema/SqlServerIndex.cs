/*
 * Models one index or key constraint on a SQL Server table and turns it into the T-SQL that
 * creates or drops it. The owning table, the index name, the column array and three flags are set
 * once in the constructor and never change. The primary-key and unique-constraint flags switch the
 * generated SQL from CREATE/DROP INDEX to ALTER TABLE ADD/DROP CONSTRAINT. Names are written
 * through SqlServerObjectName.AppendIdentifier, which wraps keywords and names with irregular
 * characters in brackets.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JetBrains.Annotations;

using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// Represents an index or a key definition on a SqlServer table
    /// </summary>
    public class SqlServerIndex : IIndex
    {
        private readonly SqlServerTable table;
        private readonly string name;
        private readonly SqlServerAttribute[] attributes;
        /// <summary>
        /// isUnique is read only for the plain-index branch of BuildCreateStatement; for
        /// constraints, isPrimaryKey picks PRIMARY KEY and otherwise UNIQUE is written.
        /// </summary>
        private readonly bool isUnique;
        private readonly bool isPrimaryKey;
        private readonly bool isUniqueConstraint;

        internal SqlServerIndex(SqlServerTable table, string name, SqlServerAttribute[] attributes, bool isUnique, bool isPrimaryKey, bool isUniqueConstraint)
        {
            this.table = table;
            this.attributes = attributes;
            this.name = name;
            this.isUnique = isUnique;
            this.isPrimaryKey = isPrimaryKey;
            this.isUniqueConstraint = isUniqueConstraint;
        }

        public SqlServerTable Table
        {
            get { return table; }
        }

        #region IIndex Members

        [DelegationMethod]
        ITable IIndex.Table
        {
            get { return this.table; }
        }

        /// <summary>
        /// Copies the array into a new list on each call, so a caller that edits the list does not
        /// change this index's columns.
        /// </summary>
        IList<IAttribute> IIndex.Attributes
        {
            get
            {
                var attributes = this.attributes;
                var list = new List<IAttribute>(attributes.Length);
                for (var i = 0; i < attributes.Length; i++) list.Add(attributes[i]);
                return list;
            }
        }

        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Also returns a new copy on each call, typed as SqlServerAttribute rather than
        /// IAttribute.
        /// </summary>
        public List<SqlServerAttribute> Attributes
        {
            get 
            {
                var attributes = this.attributes;
                var list = new List<SqlServerAttribute>(attributes);
                return list;
            }
        }

        public bool Unique
        {
            get { return this.isUnique; }
        }

        /// <summary>
        /// Runs the statement on the table's connection, then calls ResetIndexes on the table; if
        /// ExecuteNonQuery throws, the reset is skipped.
        /// </summary>
        public void Drop()
        {
            if (isPrimaryKey || isUniqueConstraint)
                throw new NotSupportedException("Cannot drop index that is implied by constraint; drop the constraint instead.");

            var dropSql = BuildDropStatement();

            using (var cmd = new Command(dropSql, table.Connection))
            {
                cmd.ExecuteNonQuery();
                table.ResetIndexes();
            }
        }

        public bool IsPrimaryKey
        {
            get { return isPrimaryKey; }
        }

        public bool IsUniqueConstraint
        {
            get { return isUniqueConstraint;  }
        }


        #endregion

        /// <summary>
        /// For a constraint named PK_T on dbo.T this gives "alter table dbo.T drop constraint
        /// PK_T"; for a plain index IX it gives "drop index IX on dbo.T".
        /// </summary>
        internal string BuildDropStatement()
        {
            var builder = new StringBuilder();

            if (isPrimaryKey || isUniqueConstraint)
            {
                builder.Append("alter table ");
                // We need to have an explicit schema name here
                builder.Append(table.ObjectName.ToString());  
                builder.Append(" drop constraint ");
                SqlServerObjectName.AppendIdentifier(name, builder); 
            }
            else
            {
                builder.Append("drop index ");
                SqlServerObjectName.AppendIdentifier(name, builder); 
                builder.Append(" on ");
                // We need to have an explicit schema name here
                builder.Append(table.ObjectName.ToString());  
            }

            return builder.ToString();  
        }

        /// <summary>
        /// Example: a unique plain index IX on dbo.T with columns A and B gives "create unique
        /// index IX on dbo.T (A, B)"; a name such as "my index" is written as "[my index]".
        /// </summary>
        internal string BuildCreateStatement()
        {
            var builder = new StringBuilder();

            if (isPrimaryKey || isUniqueConstraint)
            {
                builder.Append("alter table ");
                // We need to have an explicit schema name here
                builder.Append(table.ObjectName.ToString());  
                builder.Append(" add constraint ");
                SqlServerObjectName.AppendIdentifier(name, builder);
                if (isPrimaryKey)
                    builder.Append(" primary key (");
                else 
                    builder.Append(" unique (");
            }
            else
            {
                builder.Append("create ");
                if (isUnique)
                    builder.Append("unique ");
                builder.Append("index ");
                SqlServerObjectName.AppendIdentifier(name, builder);
                builder.Append(" on ");
                // We need to have an explicit schema name here
                builder.Append(table.ObjectName.ToString());
                builder.Append(" (");
            }

            // Each column name is followed by ", ", and the last two characters are cut after the
            // loop; for A and B this gives "A, B, ", then "A, B" before the closing parenthesis.
            foreach (var attribute in attributes)
            {
                SqlServerObjectName.AppendIdentifier(attribute.Name, builder);
                builder.Append(", ");
            }

            // remove trailin ", "
            builder.Length -= 2;
            builder.Append(')');

            return builder.ToString();
        }

    }
}
