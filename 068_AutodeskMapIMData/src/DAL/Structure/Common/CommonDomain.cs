using System;
using System.Linq.Expressions;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Structure.Dictionary;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    /// <summary>
    /// Provides a default implementation of <see cref="IDomain"/> that works with both normal and single domains. 
    /// </summary>
    public class CommonDomain : IDomain
    {
        private const string DomainTableTB = "TB_DOMAIN";
        private const string DomainIdCol = "ID";
        private const string DomainValueCol = "VALUE";

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDomain"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="domain">The domain.</param>
        public CommonDomain(
            [JetBrains.Annotations.NotNull] TBConnection connection, 
            [JetBrains.Annotations.NotNull] Autodesk.Map.IM.Data.Domain domain
            )
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (domain == null)
            {
                throw new ArgumentNullException("domain");
            }

            this.TBConnection = connection;
            this.Domain = domain;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [JetBrains.Annotations.NotNull]
        protected TBConnection TBConnection { get; private set; }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <value>The domain.</value>
        [JetBrains.Annotations.NotNull]
        protected Autodesk.Map.IM.Data.Domain Domain { get; private set; }

        /// <summary>
        /// Adds a value to the domain table without storing related <see cref="Domain"/> attributes.
        /// </summary>
        /// <param name="key">The value of the key column depending on the type of domain.</param>
        /// <param name="value">The value column of the domain.</param>
        /// <returns><c>true</c> if successful.</returns>
        public virtual bool InsertInto(object key, object value)
        {
            // Uses Domain.Name as given. Create builds its table name with AddDefaultSuffix, so
            // the two names may differ.
            DBTable dbTable = new DBTable(this.TBConnection, Domain.Name);

            Row row = dbTable.CreateRow();
            row.Attributes.Get(DomainIdCol).Value = key;
            row.Attributes.Get(DomainValueCol).Value = value;

            if (!dbTable.InsertRow(ref row))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Updates the data about the domain, without updating the domain table itself.
        /// That includes the attributes only, not the actual domain table.
        /// </summary>
        public virtual bool Update()
        {
            DBTable table = new DBTable(TBConnection, DomainTableTB);
            Row row = table.GetRow(Domain.ID);
            if (row == null)
            {
                return false;
            }

            row.Attributes.Get("CAPTION").Value = Domain.Caption;

            // Only the caption is written back. The domain table's contents are left unchanged.
            return table.UpdateRow(ref row, false, false, false);
        }

        /// <summary>
        /// Physically creates the domain table, including an entry in the domain dictionary.
        /// No data is created for the domain table.
        /// </summary>
        /// <returns><see cref="IDomain.ID"/> or -1 on failure.</returns>
        public virtual long Create()
        {
            // The physical table name has the default domain suffix applied to it.
            string tableName = Autodesk.Map.IM.Data.Domain.AddDefaultSuffix(Domain.Name);

            DBTable dbTable = new DBTable(this.TBConnection, tableName);
            // ACTIVE defaults to 1, so new values are active unless set otherwise.
            dbTable.Attributes.Add(DomainIdCol, DataType.Number, 10, true); // not null
            dbTable.Attributes.Add("SHORT_VALUE", DataType.Varchar2, 30);
            dbTable.Attributes.Add(DomainValueCol, DataType.Varchar2, 255);
            dbTable.Attributes.Add("DATE_OF_CREATION", DataType.Date);
            dbTable.Attributes.Add("DESIGNER", DataType.Varchar2, 255); 
            dbTable.Attributes.Add("COMMENTARY", DataType.Varchar2, 2000);
            dbTable.Attributes.Add("ACTIVE", DataType.Number, 1, true, 1);
            dbTable.Attributes.Add("PRIORITY", DataType.Number, 10);

            // first create the actual domain table
            if (!dbTable.Create())
            {
                return -1;
            }

            // create the dictionary entry
            var domainTBTable = new DBTable(TBConnection, DomainTableTB);
            Row row = domainTBTable.CreateRow();
            row.Attributes.Get("TABLE_NAME").Value = tableName;
            row.Attributes.Get("CAPTION").Value = Domain.Caption;

            // If the dictionary entry fails, the table just created is dropped so that no
            // unregistered domain table is left behind.
            if (!domainTBTable.InsertRow(ref row, false, false))
            {
                dbTable.Drop(); // cleanup
                return -1;
            }

            // The ID is read from the dictionary row after the insert.
            return row.Attributes.Get(DomainIdCol).ValueLong;
        }

        /// <summary>
        /// Physically drops the domain table, including the entries in the domain dictionary. Any relations depending on the domain table are also dropped.
        /// </summary>
        public virtual void Drop()
        {
            // Relations are collected first, because removing them while looping over
            // TBConnection.Relations would change the collection during iteration.
            var relationsToRemove = new System.Collections.Generic.List<Relation>();

            foreach (Relation relation in TBConnection.Relations)
            {
                // Table names are compared without regard to case, against either end of the
                // relation.
                if (relation.ParentTableName.Equals(Domain.Name, StringComparison.InvariantCultureIgnoreCase) ||
                    relation.ChildTableName.Equals(Domain.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    relationsToRemove.Add(relation);
                }
            }

            // Relation removal and the dictionary delete commit together or roll back together.
            // The physical drop happens outside this transaction.
            using (Transaction trans = this.TBConnection.BeginTransaction())
            {
                try
                {
                    // update the database
                    foreach (Relation relation in relationsToRemove)
                    {
                        TBConnection.Relations.Remove(relation);
                    }

                    var domainTBTable = new DBTable(this.TBConnection, DomainTableTB);
                    domainTBTable.DeleteRow(Domain.ID);

                    trans.Commit();
                }
                catch
                {
                    trans.Rollback();
                    throw;
                }
            }

            // physical table drop
            DBTable dbDomainTable = new DBTable(TBConnection, Domain.Name);
            // Runs only after the commit. If the transaction throws, the table is kept.
            dbDomainTable.Drop();

            // The cached relations and domains are reloaded so they no longer list the dropped
            // entries.
            TBConnection.Relations.Reset();
            TBConnection.Domains.Reset();
        }
    }
}
