using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Electric.Common.DAL
{
    /// <summary>
    /// Implements abstract methods of IELDbSpecifics interface. The behavior of methods processes SQL queries in queries
    /// acceptable for any relational databases, like Oracle, apart from specially suitable Sql server databases.
    /// </summary>
    internal class CommonElectricDbSpecifics : IElectricDbSpecifics
    {
        #region Implementation of ITBDbSpecifics

        /// <summary>
        /// For databases other than SQL Server. The builder joins the material, a space and
        /// dimension_1 in the provider's own concat syntax. The :1 placeholder is bound to the duct
        /// FID.
        /// </summary>
        public virtual string GetCrossSectionDuctSqlLabelText(Connection connection)
        {
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            return sqlBuilder.BuildConcatExpression("select mat.value ", " ' ' ", " d.dimension_1 from el_duct d, el_duct_material_tbd mat where d.fid = :1 and d.id_material = mat.id");
        }

        /// <summary>
        /// Text label for conductor cross section
        /// 1. Material
        /// 2. Size
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <returns>text</returns>
        public virtual string GetCrossSectionConductorSqlLabelText(Connection connection)
        {
            // The conductor label is the material and the section value separated by a space,
            // filtered by the conductor FID bound to :1.
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            return sqlBuilder.BuildConcatExpression("select mat.value ", " ' ' ",
                "sect.value from el_conductor c, el_conductor_material_tbd mat, el_conductor_section_tbd sect\r\n" +
                "                  where c.fid = :1 and c.id_material = mat.id and c.id_section = sect.id");
        }

        /// <summary>
        /// Text label for segment duct 
        /// 1. Material
        /// 2. Dimension 1
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <returns>text</returns>
        public virtual string GetSegmentDuctSqlLabelText(Connection connection)
        {
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            return sqlBuilder.BuildConcatExpression("select mat.value ", " ' ' ",
                "d.dimension_1 from el_duct d, el_duct_material_tbd mat where d.fid = :1 and d.id_material = mat.id");
        }

        /// <summary>
        /// Text label for segment conductor 
        /// 1. Material
        /// 2. Size
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <returns>text</returns>
        public virtual string GetSegmentConductorSqlLabelText(Connection connection)
        {
            ISqlBuilder sqlBuilder = Factory.GetInstance(connection).CreateSqlBuilder(connection);
            return sqlBuilder.BuildConcatExpression("select mat.value ", " ' ' ",
                "sect.value from el_conductor c, el_conductor_material_tbd mat, el_conductor_section_tbd sect\r\n" +
                "                where c.fid = :1 and c.id_material = mat.id and c.id_section = sect.id");
        }

        #endregion
    }
}
