namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.SqLite
{
    /// <summary>
    /// Factory class for <see cref="SqLiteWasteWaterDataModelFactory"/>
    /// </summary>
    /// <seealso cref="WasteWaterDataModelFactory"/>
    public class SqLiteWasteWaterDataModelFactory : WasteWaterDataModelFactory
    {
        /// <summary>
        /// Make the one of the following strings: "Oracle", "PostgreSQL", "SQLite"
        /// </summary>
        protected override string DatabaseType
        {
            get
            {
                // Must match one of the type names the base factory recognises.
                return "SQLite";
            }
        }

    }
}
