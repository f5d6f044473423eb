using System;
using System.Text;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Represents a SDO Nearest Neighbor Filter Parameters Clause object.
    /// </summary>
    /// <remarks>
    /// This is used in SDO Primary Geometry filter.Based SQl Query Sending.
    /// </remarks>
    public class SdoNNParameter : SdoParameter
    {
        private long batchSize;
        private long resultCount;
        private string unit = "";
        /// <summary>
        /// NaN means no neighbour count is given and that part of the query is left out.
        /// </summary>
        private double number = double.NaN;
        
        public double Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
            }
        }

        /// <summary>
        /// The sdo_batch_size.
        /// </summary>
        public long SdoBatchSize
        {
            get
            {
                return batchSize;
            }
            set
            {
                batchSize = value;
            }
        }

        /// <summary>
        /// The sdo_num_res.
        /// </summary>
        public long SdoResultCount
        {
            get
            {
                return resultCount;
            }
            set
            {
                resultCount = value;
            }
        }

        /// <summary>
        /// The unit like "unit=KM" or "unit=M".
        /// </summary>
        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }


        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="sdo_BatchSize">The sdo_batch_size.
        /// It will not display this property if it is less than zero.</param>
        /// <param name="sdo_resCount">The sdo_num_res.
        /// It will not display this property if it is less than zero.</param>
        /// <param name="unit">The unit.
        /// It will not display this property if it has no length.</param>
        /// <param name="number">The number of near neighbor.
        /// It will not display this property if it is equal  Double.NaN.</param>
        public SdoNNParameter(long sdo_BatchSize, long sdo_resCount, string unit, double number)
            : base()
        {
            SdoBatchSize = sdo_BatchSize;
            SdoResultCount = sdo_resCount;
            Unit = unit;
            Number = number;
        }

        /// <summary>
        /// Gets the Query string.
        /// </summary>
        /// <param name="firstGeom">First geometry name.</param>
        /// <param name="secondGeom">Second geometry name.</param>
        /// <returns>The Query string for SDO_NN expression.</returns>
        public string GetQueryString(string firstGeom, string secondGeom)
        {
            // Both geometry names are required; an empty string is rejected the same way as null.
            if (String.IsNullOrEmpty(firstGeom) || String.IsNullOrEmpty(secondGeom))
            {
                throw new ArgumentNullException("firstGeom or secondGeom is null!");
            }
            StringBuilder queryString = new StringBuilder();
            queryString.Append(String.Format("SDO_NN({0},{1}", firstGeom, secondGeom));
            StringBuilder parameters = new StringBuilder();
            // Example: batch 10 with unit KM and number 5 gives "SDO_NN(a,b,'sdo_batch_size=10
            // unit=KM',5 )".
            if (SdoBatchSize > 0)
                parameters.AppendFormat(global::System.Globalization.CultureInfo.InvariantCulture,
                    "sdo_batch_size={0} ", SdoBatchSize);
            // sdo_num_res is written only when no sdo_batch_size was written.
            if (parameters.Length == 0 && SdoResultCount > 0)
                parameters.AppendFormat(global::System.Globalization.CultureInfo.InvariantCulture,
                    "sdo_num_res={0} ", SdoResultCount);
            // A null Unit throws here, because the constructor stores the value unchecked.
            if (Unit.Length > 0)
                parameters.AppendFormat("unit={0}", Unit);
            if (parameters.Length > 0 || !double.IsNaN(number))
                queryString.AppendFormat(",'{0}'", parameters.ToString().Trim());
            if (!double.IsNaN(number))
                queryString.AppendFormat(global::System.Globalization.CultureInfo.InvariantCulture,
                   ",{0} ", Number);
            queryString.Append(")");
            // Trim removes only the outer whitespace; the inner spaces stay.
            return queryString.ToString().Trim();
        }

        /// <summary>
        /// Nearest-neighbour selection happens in SQL, so the in-memory pass returns the input
        /// unchanged.
        /// </summary>
        public override FeatureList FilterFeatures(ISQLManager manager, FeatureList features, Geometry geom)
        {
            return features;
        }
    }
}
