namespace Autodesk.Map.IM.Data.DAL.Queries.Support
{
    /// <summary>
    /// Represents a table used in a query.
    /// </summary>
    public abstract class AbstractQueryTable
    {
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public abstract string Name
        {
            get;
        }

        /// <summary>
        /// Gets the alias of the table.
        /// </summary>
        public abstract string Alias
        {
            // Field equality uses TableName only, so two aliases of one table do not make fields
            // differ.
            get;
        }
    }
}
