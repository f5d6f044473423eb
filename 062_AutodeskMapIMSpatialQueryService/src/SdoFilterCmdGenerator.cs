/*
 * Builds the same family of SDO_FILTER commands, one per overload, but each query can carry
 * SDO_FILTER's optional third argument: a parameter string built from the SdoFilterParameter given
 * at construction. GetParameterStr turns the minimum and maximum resolution into that string and
 * treats NaN as unset; when neither is set, no third argument is written. Table names, fids and
 * the parameter string are formatted into the SQL text, while a geometry is bound as :geom.
 * Nothing is executed here; callers run the Command that Generate returns.
 */
namespace Autodesk.Map.IM.SpatialQueryService
{
    using System;
    using System.Data;
    using System.Globalization;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.SpatialQueryService;
    using Autodesk.Map.IM.Graphic;

    /// <summary>
    /// SdoFilterCmdGenerator
    /// </summary>
    internal class SdoFilterCmdGenerator : SqlCommandGenerator
    {
        /// <summary>
        /// parameter of filter
        /// </summary>
        private SdoFilterParameter filterPara;

        /// <summary>
        /// Initializes a new instance of the SdoFilterCmdGenerator class
        /// </summary>
        /// <param name="para">SdoFilterParameter</param>
        public SdoFilterCmdGenerator(SdoFilterParameter para)
        {
            // Stored without a null check. Every Generate call reads it through GetParameterStr,
            // so it must be non-null by then.
            filterPara = para;
        }

        public override Command Generate(long fid, FeatureClass fc, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            // The fid's own table becomes f1 and fc becomes f2 in the SQL below.
            FeatureClass fc1 = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (fc1 == null)
            {
                string str = string.Format("can not get the feature class via fid={0}", fid.ToString(CultureInfo.InvariantCulture));
                throw new ArgumentException(str, "fid");
            }

            string sqlCmdText = string.Empty;

            // oracle filter extended parameter
            string parameterString = this.GetParameterStr();

            // The parameter string is spliced inside a single-quoted SQL literal. GetParameterStr
            // only returns key=value text or null, and null skips this branch.
            if (!string.IsNullOrEmpty(parameterString))
            {
                // In this overload fc's geometry (f2) is the first SDO_FILTER argument and the
                // fid's geometry the second. The fid's row is returned once for each matching fc
                // row.
                sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f1.fid={2} AND SDO_FILTER(f2.GEOM, f1.GEOM, '" + parameterString + "')='TRUE'";
            }
            else
            {
                sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f1.fid={2} AND SDO_FILTER(f2.GEOM, f1.GEOM)='TRUE'";
            }

            // Invariant culture keeps the fid's digits and sign independent of the current
            // culture.
            sqlCmdText = string.Format(sqlCmdText, fc1.Name, fc.Name, fid.ToString(CultureInfo.InvariantCulture));

            Command cmd = new Command(sqlCmdText, fc.Connection);
            return cmd;
        }

        public override Command Generate(Geometry geom, FeatureClass fc, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            if (geom == null)
            {
                throw new ArgumentException("geom", "geom is null!");
            }

            string cmdText = string.Empty;

            // oracle filter extended parameter
            string parameterString = this.GetParameterStr();

            if (!string.IsNullOrEmpty(parameterString))
            {
                // Result rows come from fc under alias f2, and geom is the filter's second
                // argument.
                cmdText = "SELECT f2.fid,f2.GEOM FROM {0} f2 WHERE SDO_FILTER(f2.GEOM, :geom, '" + parameterString + "')='TRUE'";
            }
            else
            {
                cmdText = "SELECT f2.fid,f2.GEOM FROM {0} f2 WHERE SDO_FILTER(f2.GEOM, :geom)='TRUE'";
            }

            cmdText = string.Format(cmdText, fc.Name);

            // fc's geometry attribute converts geom into the value bound for :geom, so the
            // geometry is never written into the SQL text.
            DataParameter parGeom = new DataParameter(
                                                    "geom",
                                                    DbDataType.Geometry,
                                                    fc.Attributes.Geometry.GetParameterBindingValue(geom),
                                                    ParameterDirection.Input);
            Command cmd = new Command(cmdText, fc.Connection);
            cmd.Parameters.Add(parGeom);

            return cmd;
        }

        public override Command Generate(FeatureClass fc, Geometry geom, bool fidOnly)
        {
            if (fc == null)
            {
                throw new ArgumentNullException("fc", "fc cannot be null!");
            }

            if (geom == null)
            {
                throw new ArgumentException("geom", "geom is null!");
            }

            string cmdText = string.Empty;

            // oracle filter extended parameter
            string parameterString = this.GetParameterStr();

            if (!string.IsNullOrEmpty(parameterString))
            {
                // Same query as the geometry-first overload, apart from the f1 alias and the
                // spacing around the arguments.
                cmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1 WHERE SDO_FILTER(f1.GEOM,:geom,'" + parameterString + "')='TRUE'";
            }
            else
            {
                cmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1 WHERE SDO_FILTER(f1.GEOM,:geom)='TRUE'";
            }

            cmdText = string.Format(cmdText, fc.Name);

            DataParameter parGeom = new DataParameter(
                                                    "geom",
                                                    DbDataType.Geometry,
                                                    fc.Attributes.Geometry.GetParameterBindingValue(geom),
                                                    ParameterDirection.Input);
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

            // Here the fid's table is the filtering side (f2) and fc provides the returned rows
            // (f1).
            FeatureClass fc2 = fc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
            if (fc2 == null)
            {
                string str = string.Format("can not get the feature class via fid={0}", fid.ToString(CultureInfo.InvariantCulture));
                throw new ArgumentException(str, "fid");
            }

            string sqlCmdText = string.Empty;

            // oracle filter extended parameter
            string parameterString = this.GetParameterStr();

            if (!string.IsNullOrEmpty(parameterString))
            {
                // Argument order matches the fid-first overload of the plain generator: f1's
                // geometry comes first, then the fid's geometry.
                sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f2.fid={2} AND SDO_FILTER(f1.GEOM,f2.GEOM,'" + parameterString + "')='TRUE'";
            }
            else
            {
                sqlCmdText = "SELECT f1.fid,f1.GEOM FROM {0} f1,{1} f2 WHERE f2.fid={2} AND SDO_FILTER(f1.GEOM,f2.GEOM)='TRUE'";
            }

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

            string cmdText = string.Empty;

            // oracle filter extended parameter
            string parameterString = this.GetParameterStr();

            if (!string.IsNullOrEmpty(parameterString))
            {
                // Each passing pair yields one row with both fids and geometries, and the command
                // runs on fcOne's connection.
                cmdText = "SELECT f1.FID,f1.GEOM,f2.FID,f2.GEOM from {0} f1, {1} f2 where SDO_FILTER(f1.GEOM,f2.GEOM,'" + parameterString + "')='TRUE'";
            }
            else
            {
                cmdText = "SELECT f1.FID,f1.GEOM,f2.FID,f2.GEOM from {0} f1, {1} f2 where SDO_FILTER(f1.GEOM,f2.GEOM)='TRUE'";
            }

            cmdText = string.Format(cmdText, fcOne.Name, fcTwo.Name);
            Command cmd = new Command(cmdText, fcOne.Connection);
            return cmd;
        }

        /// <summary>
        /// generate sql parameter of sdo filter according SdoFilterParameter
        /// </summary>
        /// <returns>parameters string</returns>
        private string GetParameterStr()
        {
            // NaN marks a resolution as unset, so each bound is written only when it holds a
            // number. For example, Min 0.5 and Max 2 give "min_resolution=0.5 max_resolution=2",
            // and Min NaN with Max 2 gives "max_resolution=2".
            if (!double.IsNaN(this.filterPara.MinResolution))
            {
                if (!double.IsNaN(this.filterPara.MaxResolution))
                {
                    // Both numbers use invariant culture, so the decimal separator is always a
                    // period (0.5, not 0,5) whatever the current culture is.
                    return string.Format(
                        "min_resolution={0} max_resolution={1}",
                        this.filterPara.MinResolution.ToString(CultureInfo.InvariantCulture),
                        this.filterPara.MaxResolution.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    return string.Format(
                        "min_resolution={0}",
                        this.filterPara.MinResolution.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (!double.IsNaN(this.filterPara.MaxResolution))
            {
                // Only the upper bound is set here, so the string holds just that key.
                return string.Format(
                    "max_resolution={0}",
                    this.filterPara.MaxResolution.ToString(CultureInfo.InvariantCulture));
            }

            // Null when both bounds are NaN. Callers test the result with IsNullOrEmpty and then
            // leave out SDO_FILTER's third argument entirely.
            return null;
        }
    }
}
