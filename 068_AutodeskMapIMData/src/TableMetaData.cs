using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// What the schema tells about a table of the data model (its primary key), and the meta
    /// tables read when a connection opens, whose schema is fetched in one go.
    /// </summary>
    public class TableMetaData
    {
        /// <summary>The meta tables of the system user.</summary>
        public static readonly ICollection<string> sysMetaTableNamesPreFetch = new[]
        {
            "TB_DOCUMENT", "TB_DOCUMENT_CONNECTION", "TB_USER", "TB_USERGROUP", "TB_USER_USERGROUP",
            "TB_USERGROUP_WORKSPACE", "TB_WORKSPACE", "TB_WORKSPACE_DOCUMENT"
        };

        /// <summary>The meta tables of a document.</summary>
        public static readonly ICollection<string> tbMetaTableNamesPreFetch = new[]
        {
            "TB_DICTIONARY", "TB_ATTRIBUTE", "TB_TOPIC", "TB_RELATIONS", "TB_DOMAIN", "TB_LABEL_DEF", "TB_UNIT",
            "TB_UNIT_TYPE", "TB_SETTINGS", "TB_TOPOLOGY", "TB_INTERSECTION", "TB_VARIABLE"
        };

        private readonly Table table;

        public TableMetaData([NotNull] Table table)
        {
            if (table == null) throw new ArgumentNullException("table");
            this.table = table;
        }

        /// <summary>
        /// The column of the table's primary key; null when the table has none or it spans
        /// several columns.
        /// </summary>
        [CanBeNull]
        public string GetPrimaryKeyName()
        {
            ITable schemaTable = table.ITable;
            if (schemaTable == null)
                return null;
            IList<IAttribute> primaryKey = schemaTable.PrimaryKey;
            return primaryKey != null && primaryKey.Count == 1 ? primaryKey[0].Name : null;
        }
    }
}
