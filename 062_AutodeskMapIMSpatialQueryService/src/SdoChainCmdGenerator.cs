/*
 * Builds Oracle Spatial SDO_FILTER queries as Command objects, one overload for each pairing of a
 * single feature (given by fid), a feature class and a geometry. Table names and fids are
 * formatted straight into the SQL text, while a geometry argument is bound as the :geom parameter,
 * converted by the feature class's geometry attribute. Each overload checks its inputs, builds the
 * text and returns the command on the feature class argument's connection (fcOne for the pair
 * overload) without running it.
 */
namespace Autodesk.Map.IM.SpatialQueryService
{
    using System;
    using System.Data;
    using System.Globalization;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    /// DO NOT USE
    /// </summary>
    internal class SdoChainCmdGenerator : SqlCommandGenerator
    {
        public override Command Generate(long fid, FeatureClass fc, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            // The fid alone identifies its feature class; the lookup gives the table holding that
            // feature, which becomes alias f1 below while fc becomes f2.
            FeatureClass fc1 = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (fc1 == null)
            {
                string str = string.Format("can not get the feature class via fid={0}", fid.ToString(CultureInfo.InvariantCulture));
                throw new ArgumentException(str, "fid");
            }

            // The SQL text closes every parenthesis it opens, so the parentheses in the statement
            // balance.
            String sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f1.fid={2} AND SDO_FILTER(f1.GEOM,f2.GEOM)='TRUE'";
            // Placeholders: {0} is the fid's own table, {1} is fc's table and {2} is the fid in
            // invariant culture, so the number text does not follow the current culture. Since f2
            // is not restricted, the fid's row comes back once per fc row that passes the filter,
            // and not at all when none does.
            sqlCmdText = string.Format(sqlCmdText, fc1.Name, fc.Name, fid.ToString(CultureInfo.InvariantCulture));

            Command cmd = new Command(sqlCmdText, fc.Connection);
            return cmd;
        }

        public override Command Generate(Autodesk.Map.IM.Graphic.Geometry geom, FeatureClass fc, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            if (geom == null)
            {
                throw new ArgumentException("geom", "geom is null!");
            }

            // Rows of fc come back under alias f2.
            String cmdText = "SELECT f2.fid,f2.GEOM FROM {0} f2 WHERE SDO_FILTER(f2.GEOM,:geom)='TRUE'";
            cmdText = string.Format(cmdText, fc.Name);
            // The geometry goes in as a bound parameter, not as text; fc's geometry attribute
            // produces the binding value, so geom is converted for fc's column.
            DataParameter parGeom = new DataParameter("geom", DbDataType.Geometry, fc.Attributes.Geometry.GetParameterBindingValue(geom), ParameterDirection.Input);
            Command cmd = new Command(cmdText, fc.Connection);
            cmd.Parameters.Add(parGeom);
            return cmd;
        }

        public override Command Generate(FeatureClass fc, Autodesk.Map.IM.Graphic.Geometry geom, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            if (geom == null)
            {
                throw new ArgumentException("geom", "geom is null!");
            }

            // Same query as the geometry-first overload, apart from the alias f1.
            String cmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1 WHERE SDO_FILTER(f1.GEOM,:geom)='TRUE'";
            cmdText = string.Format(cmdText, fc.Name);
            DataParameter parGeom = new DataParameter("geom", DbDataType.Geometry, fc.Attributes.Geometry.GetParameterBindingValue(geom), ParameterDirection.Input);
            Command cmd = new Command(cmdText, fc.Connection);
            cmd.Parameters.Add(parGeom);
            return cmd;
        }

        public override Command Generate(FeatureClass fc, long fid, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            // Here the fid's table is the filtering side (f2) and fc supplies the returned rows
            // (f1). For example, fid 42 in table B selects every row of fc whose geometry passes
            // the filter against row 42 of B.
            FeatureClass fc2 = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (fc2 == null)
            {
                string str = string.Format("can not get the feature class via fid={0}", fid.ToString(CultureInfo.InvariantCulture));
                throw new ArgumentException(str, "fid");
            }

            String sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f2.fid={2} AND SDO_FILTER(f1.GEOM,f2.GEOM)='TRUE'";
            sqlCmdText = string.Format(sqlCmdText, fc.Name, fc2.Name, fid.ToString(CultureInfo.InvariantCulture));

            Command cmd = new Command(sqlCmdText, fc.Connection);
            return cmd;
        }

        public override Command Generate(FeatureClass fcOne, FeatureClass fcTwo, bool fidOnly)
        {
            if (fcOne == null || fcTwo == null)
            {
                throw new ArgumentNullException("fcOne or fcTwo", "fcOne or fcTwo is null");
            }

            // Full join of the two tables: each passing pair yields one row with both fids and
            // geometries, so a feature appears once for each partner.
            String cmdText = "SELECT f1.FID,f1.GEOM,f2.FID,f2.GEOM from {0} f1, {1} f2 where SDO_FILTER(f1.GEOM,f2.GEOM)='TRUE'";
            cmdText = string.Format(cmdText, fcOne.Name, fcTwo.Name);
            // Only fcOne's connection is used, so fcTwo's table name must be reachable from it.
            Command cmd = new Command(cmdText, fcOne.Connection);
            return cmd;
        }
    }
}
