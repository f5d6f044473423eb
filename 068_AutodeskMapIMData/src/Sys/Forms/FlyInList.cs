using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    /// <summary>
    /// List of FlyIn records, bound to TB_GN_FLYIN; each entry is created by the factory passed to
    /// the base class.
    /// </summary>
    public class FlyInList : Data.MetaData.MetaDataList<FlyIn>
    {
        /// <summary>
        /// Constant containing the table name.
        /// </summary>
        public const string TABLE_NAME = "TB_GN_FLYIN";

        /// <summary>
        /// Fixed to TABLE_NAME for the life of the list.
        /// </summary>
        [NotNull]
        private readonly DBTable table;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlyInList"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <c>null</c>.</exception>
        public FlyInList([NotNull]Provider.Connection connection)
            : base(() => new FlyIn())
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        [NotNull]
        protected override Table Table
        {
            get { return table; }
        }
    }
}
