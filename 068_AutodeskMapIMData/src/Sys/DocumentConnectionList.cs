using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// The stored connection settings of a document (TB_DOCUMENT_CONNECTION): one key and value
    /// per property of its <see cref="Provider.ConnectionIdentifier"/>.
    /// </summary>
    internal class DocumentConnectionList : MetaDataList<DocumentConnection>
    {
        public const string TABLE_NAME = "TB_DOCUMENT_CONNECTION";

        private readonly Document document;
        private DBTable table;

        internal DocumentConnectionList([NotNull] Document document)
            : base(() => new DocumentConnection())
        {
            if (document == null) throw new ArgumentNullException("document");
            this.document = document;
        }

        protected override Table Table
        {
            get { return table ?? (table = new DBTable(document.Connection, TABLE_NAME)); }
        }

        protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
        {
            return new QField(table, DocumentConnection.ATTR_DOCUMENT_ID) == (object)document.ID;
        }

        /// <summary>
        /// The identifier built from the stored settings (null if they name no known database
        /// type); setting it replaces the stored settings.
        /// </summary>
        [CanBeNull]
        public ConnectionIdentifier ConnectionIdentifier
        {
            get
            {
                ConnectionIdentifier identifier;
                ConnectionIdentifier.TryCreate(this.Select(c => new KeyValuePair<string, string>(c.Key, c.Value)).ToList(), out identifier);
                return identifier;
            }
            set
            {
                foreach (DocumentConnection entry in this.ToList())
                    Delete(entry);
                if (value == null)
                    return;
                foreach (KeyValuePair<string, string> pair in value.ConvertToKeysValues())
                    Add(new DocumentConnection(document.ID, pair.Key, pair.Value));
            }
        }
    }
}
