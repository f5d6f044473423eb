/*
 * Structure update to version 2.0.2 that gives the GEOM column of TB_TEMPLATE_FEATURE its spatial
 * metadata. UpdateStructure reads the column from fresh schema info and turns a missing table or
 * column into a StructureUpdateException. A dimension count of 2 or 3 that is already set is kept
 * and nothing changes. Otherwise the dimension is set to the connection default, and an existing
 * tolerance and coordinate system are reused, with missing ones taken from the connection
 * defaults. All of it is written through CreateOrReplaceSpatialMetaData.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Templates.Properties;
using CS = Autodesk.Map.IM.Data.DAL.Extensions;
using DAL = Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.Templates.DataModel
{
    /// <summary>
    /// Update from version 2.0.1 -> 2.0.2
    /// </summary>
    public class Version20002: DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// The version number of this version
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 2); }
        }

        /// <summary>
        /// The commentary of this version
        /// </summary>
        public override string Commentary
        {
            get { return string.Format(Resources.MsgAddSpatialMetaInfoToTemplateFeatureGeom, "GEOM", "TB_TEMPLATE_FEATURE"); }
        }

        /// <summary>
        /// Update the structure
        /// </summary>
        public override void UpdateStructure()
        {
            DAL.Factory factory = DAL.Factory.GetInstance(TBConnection); // There is only a DAL implementation for ORACLE and SQLServer, so Core library (.NET) is sufficient throughout
            // This structure support object writes the spatial metadata at the end of the update.
            IStructureSupport structureSupport = factory.CreateStructureSupport(TBConnection);

            IAttribute attr;
            try
            {
                var schemaInfo = CS.GetSchemaInfo(TBConnection); // DO NOT prefetch IAttribute here, so our manipulation is reflected on a subsequent call
                ITable table = schemaInfo.GetTable("TB_TEMPLATE_FEATURE");
                attr = table.GetAttribute("GEOM");
            }
            catch (FieldNotFoundException)
            {
                throw new StructureUpdateException(string.Format(Resources.ErrorGeomOnTbTemplateFeatureNotFound, "GEOM", "TB_TEMPLATE_FEATURE"));
            }
            catch (TableNotFoundException)
            {
                throw new StructureUpdateException(string.Format(Resources.ErrorTbTemplateFeatureTableNotFound, "TB_TEMPLATE_FEATURE"));
            }

            // Also init geometry with correct number of dimensions
            int? number = attr.NumberOfDimensions;
            // Any other dimension value is reported and then overwritten; a null value goes
            // straight on to the update.
            if (number.HasValue)
            {
                if (2 == number.Value || 3 == number.Value)
                {
                    SendUpdateInfoMessage(string.Format(Resources.MsgNumberOfDimensionsAlreadySetOnGeom, "GEOM", "TB_TEMPLATE_FEATURE", number.Value));
                    return;
                }
                else
                {
                    SendUpdateInfoMessage(string.Format(Resources.MsgInvalidDimensionInfoSetOnGeom, "GEOM", "TB_TEMPLATE_FEATURE", number.Value, TBConnection.DefaultDimension));
                }
            }

            decimal? tolerance = attr.Tolerance;
            // A missing tolerance takes the connection default. A default outside the decimal
            // range raises OverflowException, which is rethrown as StructureUpdateException.
            if (tolerance == null) {
                double? defaultSpatialTolerance = TBConnection.DefaultSpatialTolerance;
                try {
                    tolerance = System.Convert.ToDecimal(defaultSpatialTolerance);
                }
                catch (System.OverflowException) {
                    throw new StructureUpdateException(string.Format(Resources.ErrorInvalidDefaultSpatialTolerance, defaultSpatialTolerance));
                }
            }
            // Past the checks above, the dimension is always replaced by the connection default,
            // whatever invalid value was read.
            number = TBConnection.DefaultDimension;
            SendUpdateInfoMessage(string.Format(Resources.MsgSettingNewSpatialInfoOnGeom, "GEOM", "TB_TEMPLATE_FEATURE", number));
            ICsDescription cs = attr.CoordinateSystem;
            // The column's own coordinate system is kept when it has one.
            if (cs == null)
            {
                cs = TBConnection.DefaultCoordinateSystem;
            }
            structureSupport.CreateOrReplaceSpatialMetaData(attr, number.Value, cs, tolerance.Value);

        }
    }
}
