using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.SpatialQueryService
{
    // The members of ISpatialQueryService that the first commit calls (the IsNot branches above,
    // 070's PointInsertion) but does not hold.
    internal partial class OracleSpatialService
    {
        /// <summary>
        /// The features of the class that are not in the given list (the inverse of a query result).
        /// </summary>
        public FeatureList GetReverseFeatures(FeatureClass fc, FeatureList ftList)
        {
            return GetReverseFeatureIds(fc, new List<long>(ftList.FIDs));
        }

        /// <summary>
        /// The features of the class whose fids are not in the given list.
        /// </summary>
        public FeatureList GetReverseFeatureIds(FeatureClass fc, List<long> fids)
        {
            HashSet<long> excluded = new HashSet<long>(fids);
            List<long> reverse = new List<long>();
            foreach (long fid in fc.GetFeatureIDs(""))
            {
                if (!excluded.Contains(fid))
                {
                    reverse.Add(fid);
                }
            }
            return reverse.Count > 0 ? fc.GetFeatures(true, reverse) : new FeatureList();
        }

        /// <summary>
        /// Whether the feature, flattened to 2D, lies inside or on the boundary of the job perimeter.
        /// </summary>
        public bool IsFeatureInJobPerimeter(Feature ft, long jobPerimeterID)
        {
            if (ft == null)
            {
                throw new ArgumentNullException("ft");
            }
            string sqlText = string.Format(
                "select count(*) from {0} f, TB_JOB_PERIMETER p where f.fid = :fid and p.id = :perimeterId " +
                "and sdo_relate(p.geom, feature.to2D(f.geom), 'mask=contains+covers querytype=window') = 'TRUE'",
                ft.FeatureClass.Name);
            using (Command cmd = new Command(sqlText, ft.FeatureClass.Connection))
            {
                cmd.Parameters.Add(new DataParameter("fid", DbDataType.Int64, ft.FID, ParameterDirection.Input));
                cmd.Parameters.Add(new DataParameter("perimeterId", DbDataType.Int64, jobPerimeterID, ParameterDirection.Input));
                using (DataReader rdr = cmd.ExecuteReader())
                {
                    return rdr.Read() && Convert.ToInt64(rdr.GetValue(0)) > 0;
                }
            }
        }
    }
}
