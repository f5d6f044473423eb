using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Gas.DataModel.DAL
{
    /// <summary>
    /// Picks per-database update steps for the gas module. The base returns common versions whose
    /// structure updates do nothing; subclasses set DatabaseType and may return database-specific
    /// versions.
    /// </summary>
    public class GasDataModelFactory : Autodesk.Map.IM.Modules.Common.DataModel.ModulesDataModelFactory
    {
        #region Constant

        /// <summary>
        /// Name of the module.
        /// </summary>
        internal const string GasModulName = "Gas";

        #endregion
        #region Eigenschaften

        /// <summary>
        /// Name of the module.
        /// </summary>
        [NotNull]
        protected sealed override string ModuleName => GasModulName;

        /// <summary>
        /// Type of the database (e.g.Oracle).
        /// </summary>
        protected override string DatabaseType => CommonDatabase;

        #endregion

        #region Methoden

        /// <summary>
        /// Gets the 10007 version of the class.
        /// </summary>
        /// <returns></returns>
        public virtual IVersion10007 GetVersion10007()
        {
            // Returns the common implementation for every database type, including Oracle, unless
            // a subclass overrides this method.
            return new Common.CommonVersion10007();
        }

        /// <summary>
        /// Gets the 20001 version of the class.
        /// </summary>
        /// <returns></returns>
        public virtual IVersion20001 GetVersion20001()
        {
            // Same as version 10007: no database-specific choice is made here.
            return new Common.CommonVersion20001();
        }

        #endregion
    }
}
