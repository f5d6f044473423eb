using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Electric.Common.DAL
{
    /// <summary>
    /// Implements and overrides methods of IELDbSpecifics interface. The behavior of methods processes SQL queries in queries
    /// acceptable for specifically SqlServer2008 databases.
    /// </summary>
    internal class SqlServerElectricDbSpecifics : CommonElectricDbSpecifics
    {
        #region Implementation of IELDbSpecifics

        /// <summary>
        /// SQL Server uses + for concatenation, so dimension_1 must be cast to varchar to join it
        /// with text. Only the duct labels are overridden; conductor labels come from the common
        /// builder.
        /// </summary>
        public override string GetCrossSectionDuctSqlLabelText(Connection connection)
        {
            return "select mat.value + ' ' + cast(d.dimension_1 as varchar(max)) from el_duct d, el_duct_material_tbd mat\r\n" +
                   "                where d.fid = :1 and d.id_material = mat.id";
        }

        public override string GetSegmentDuctSqlLabelText(Connection connection)
        {
            return "select mat.value + ' ' + cast(d.dimension_1 as varchar(max)) from el_duct d, el_duct_material_tbd mat\r\n" +
                   "                where d.fid = :1 and d.id_material = mat.id";
        }

        #endregion
    }
}
