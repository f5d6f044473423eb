/*
 * Supplies the SQLite-specific handler and database-information objects to the generic data model
 * framework, and identifies the database type it serves as "SQLite".
 */
#region

using System;

#endregion

namespace Autodesk.Map.IM.DataModel.SqLite
{
    /// <summary>
    ///     Data model factory for Sqlite databases.
    /// </summary>
    public class SqLiteDataModelFactory : DataModelFactory
    {
        protected override string DatabaseType
        {
            get { return "SQLite"; }
        }

        /// <inheritdoc />
        [Exception.DelegationMethod]
        public override IDataModelHandler CreateDataModelHandler()
        {
            // A new handler is created on every call, so callers never share handler state.
            return new SqLiteDataModelHandler();
        }

        /// <inheritdoc cref="DataModelFactory.CreateDatabaseInformation" />
        [Exception.DelegationMethod]
        public override IDatabaseInformation CreateDatabaseInformation()
        {
            return new SqLiteDatabaseInformation();
        }
    }
}
