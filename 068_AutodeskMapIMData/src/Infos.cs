/*
 * Holds the rows of the TB_INFO table as a list of Info objects over a given TBConnection. Entries
 * are read by position, by numeric ID or by PARAM name. Both keyed lookups go through
 * TryGetWithIndex on the matching column, and the table object behind them is built lazily on
 * first use.
 */
using System;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public class Infos : MetaDataList<Info>
    {
        /// <summary>
    /// 属性 "ID" 的名称
    /// </summary>
    public const string ATTR_ID = "ID";

    /// <summary>
    /// 属性 "PARAM" 的名称
    /// </summary>
    public const string ATTR_PARAM = "PARAM";

    /// <summary>
    /// 属性 "VALUE_CHAR" 的名称
    /// </summary>
    public const string ATTR_VALUE_CHAR = "VALUE_CHAR";

    /// <summary>
    /// 属性 "VALUE_NUMBER" 的名称
    /// </summary>
    public const string ATTR_VALUE_NUMBER = "VALUE_NUMBER";

    /// <summary>
    /// 属性 "COMMENTARY" 的名称
    /// </summary>
    public const string ATTR_COMMENTARY = "COMMENTARY";

    /// <summary>
    /// 表名
    /// </summary>
    public const string TABLE_NAME = "TB_INFO";

        /// <summary>
        /// Set once in the constructor and never null afterwards, because the constructor rejects
        /// null.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// Stays null until the Table getter first runs, then caches the DBTable for reuse.
        /// </summary>
        private DBTable table;

        /// <summary>
        /// Constructor
        /// </summary>
        public Infos([NotNull] TBConnection connection) : base(() => new Info())
        {
            // Failing early here keeps a null connection from surfacing later, when the table is
            // first built.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            this.connection = connection;
        }

        /// <inheritdoc />
        public TBConnection Connection => connection;

        /// <inheritdoc />
        protected override Table Table
        {
            get
            {
                // Only the first access creates the DBTable; every later access returns the same
                // instance.
                if (table == null)
                {
                    table = new DBTable(Connection, Data.Infos.TABLE_NAME);

                    return table;
                }
                else
                {
                    return table;
                }
            }
        }

        /// <inheritdoc />
        public Info this[int index]
        {
            [Exception.DelegationMethod]
            get => GetItemByIndex(index);
        }

        /// <inheritdoc />
        public Info this[long id]
        {
            get
            {
                // A missing ID yields null instead of an exception, so callers must null-check the
                // result.
                if (TryGetWithIndex(ATTR_ID, id, out Info result))
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <inheritdoc />
        public Info this[string param]
        {
            get
            {
                // Same pattern as the ID indexer but keyed on the PARAM column; an unknown name
                // returns null.
                if (TryGetWithIndex(ATTR_PARAM, param, out Info result))
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <inheritdoc />
        public bool Contains(long id)
        {
            // Uses the same indexed lookup as the indexer and discards the found item, keeping
            // only the success flag.
            return TryGetWithIndex(ATTR_ID, id, out Info _);
        }

        /// <inheritdoc />
        public bool Contains(string param)
        {
            return TryGetWithIndex(ATTR_PARAM, param, out Info _);
        }
    }
}
