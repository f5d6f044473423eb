using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.Common;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL
{
    /// <summary>
    /// Factory class for <see cref="WasteWaterDataModelFactory"/>
    /// </summary>
    /// <seealso cref="ModulesDataModelFactory"/>
    public class WasteWaterDataModelFactory : ModulesDataModelFactory
    {
        internal const string WasteWaterModulName = "WasteWater";

        /// <summary>
        /// Make the one of the following strings: "Oracle", "PostgreSQL", "SQLite"
        /// </summary>
        protected override string DatabaseType
        {
            get
            {
                // ModulesDataModelFactory.CommonDatabase is used as common db provider
                return ModulesDataModelFactory.CommonDatabase;
            }
        }

        /// <summary>
        /// Used by the <see cref="IConsistencyManager"/>
        /// The value of the xml attribute "ModuleName" is returned
        /// </summary>
        [NotNull]
        protected sealed override string ModuleName
        {
            // This value must equal the ModuleName attribute in the module's XML.
            get { return WasteWaterModulName; }
        }

        /// <summary>
        /// Gets the Version30001 object
        /// </summary>
        /// <returns>Version30001 object</returns>
        public virtual IVersion30001 GetVersion30001()
        {
            // The default upgrade step changes nothing; database factories override it when they
            // need schema objects.
            return new CommonVersion30001();
        }
    }
}
