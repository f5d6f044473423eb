namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL.Oracle
{
    /// <summary>
    /// Only changes DatabaseType; the version getters are still inherited.
    /// </summary>
    public class OracleGasDataModelFactory : GasDataModelFactory
    {
        #region Eigenschaften

        /// <summary>
        /// Type of the database (e.g.Oracle).
        /// </summary>
        protected override string DatabaseType => "Oracle";

        #endregion
    }
}
