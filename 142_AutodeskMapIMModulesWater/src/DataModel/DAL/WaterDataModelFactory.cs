/*
 * Base factory for the Water module that returns one structure step per version. By default each
 * Get method returns the database-neutral Common implementation. Database-specific subclasses
 * override DatabaseType and any step they replace. ModuleName is sealed to "Water", so no subclass
 * can change the module it serves.
 */
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.Water.DataModel.DAL.Oracle;

namespace Autodesk.Map.IM.Modules.Water.DataModel.DAL
{
    public class WaterDataModelFactory : ModulesDataModelFactory
    {
        internal const string WaterModulName = "Water";

        [NotNull]
        protected sealed override string ModuleName => WaterModulName;

        protected override string DatabaseType
        {
            get { return CommonDatabase; }
        }

        public virtual IVersion20001 GetVersion20001()
        {
            return new CommonVersion20001();
        }

        public virtual IVersion30001 GetVersion30001()
        {
            return new CommonVersion30001();
        }

        public virtual IVersion50000 GetVersion50000()
        {
            return new CommonVersion50000();
        }
    }
}
