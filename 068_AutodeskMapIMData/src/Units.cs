using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A collection of <see cref="Unit"/>s in a <see cref="TBConnection">Topicbase connection</see>
    /// </summary>
    public class Units : MetaDataList<Unit>
    {
        /// <summary>
        /// TABLE_NAME.
        /// </summary>
        public const string TABLE_NAME = "TB_UNIT";
        /// <summary>
        /// ATTR_ID
        /// </summary>
        public const string ATTR_ID = "ID";
        /// <summary>
        /// ATTR_NAME
        /// </summary>
        public const string ATTR_NAME = "NAME";
        /// <summary>
        /// ATTR_CAPTION
        /// </summary>
        public const string ATTR_CAPTION = "CAPTION";
        /// <summary>
        /// ATTR_SYMBOL
        /// </summary>
        public const string ATTR_SYMBOL = "SYMBOL";
        /// <summary>
        /// ATTR_ID_UNIT_TYPE
        /// </summary>
        public const string ATTR_ID_UNIT_TYPE = "ID_UNIT_TYPE";
        /// <summary>
        /// ATTR_SCALE
        /// </summary>
        public const string ATTR_SCALE = "SCALE";
        /// <summary>
        /// ATTR_BASE_OFFSET
        /// </summary>
        public const string ATTR_BASE_OFFSET = "BASE_OFFSET";

        private readonly TBConnection connection;
        private DBTable table;

        /// <summary>
        /// Initializes a new instance of the <see cref="Units"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public Units([NotNull] TBConnection connection)
            : base(() => new Unit())
        {
            // The base lambda builds units without a connection, so this check covers only the
            // collection itself.
            if (connection == null)
                throw new ArgumentNullException("connection");

            this.connection = connection;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [NotNull]
        public TBConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        [NotNull]
        protected override Table Table
        {
            get
            {
                if (table == null)
                {
                    // Created on first use; every later call returns the same table.
                    table = new DBTable(Connection, TABLE_NAME);
                }
                return table;
            }
        }

        /// <summary>
        /// Gets the <see cref="Unit"/> with the specified index.
        /// </summary>
        /// <value></value>
        public Unit this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <summary>
        /// Gets the <see cref="Unit"/> with the specified ID.
        /// </summary>
        /// <value>The ID.</value>
        public Unit this[long id]
        {
            get
            {
                Unit unit;
                // A missing ID gives null rather than an exception.
                if (TryGetWithIndex(ATTR_ID, id, out unit))
                {
                    return unit;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="Unit"/> with the specified name.
        /// </summary>
        /// <value></value>
        public Unit this[[NotNull] string name]
        {
            get
            {
                Unit unit;
                if (TryGetWithIndex(ATTR_NAME, name, out unit))
                {
                    return unit;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the units, belonging to the specified unit type.
        /// </summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <returns></returns>
        internal IEnumerable<Unit> GetUnits([NotNull] UnitType unitType)
        {
            ICollection<Unit> units;
            // The unit type index is not unique, so the lookup returns a collection; an unknown
            // type yields an empty sequence.
            if (TryGetWithIndex(ATTR_ID_UNIT_TYPE, unitType.ID, out units))
            {
                foreach (Unit unit in units)
                    yield return unit;
            }
        }
    }
}
