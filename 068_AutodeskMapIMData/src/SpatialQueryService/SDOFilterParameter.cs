using System;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.SpatialQueryService
{
    /// <summary>
    /// Represents a Filter Parameters Clause in SDO Primary Filter
    /// </summary>
    /// <remarks>
    /// This is used in SDO Primary Geometry filter.Based SQl Query Sending.
    /// </remarks>
    public class SdoFilterParameter : SdoParameter
    {
        /// <summary>
        /// NaN marks a resolution as unset; the setters accept NaN because a comparison with NaN is
        /// always false.
        /// </summary>
        private double maxResolution = Double.NaN;
        private double minResolution = Double.NaN;

        /// <summary>
        /// The maxmium resolution to trim the geometry.If it is Double.NaN, not show the setting.
        /// </summary>
        public double MaxResolution
        {
            get
            {
                return maxResolution;
            }
            set
            {
                // Zero and negative values are rejected, so the maximum must be strictly positive;
                // NaN passes this check.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("MaxResolution",
                        "MaxResolution must be larger than zero!");
                }
                else
                {
                    maxResolution = value;
                }
            }
        }

        /// <summary>
        /// The minimum resolution to trim the geometry.If it is Double.NaN, not show the setting.
        /// </summary>
        public double MinResolution
        {
            get
            {
                return minResolution;
            }
            set
            {
                // Zero is allowed here, unlike the maximum; NaN also passes.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("MinResolution",
                        "MinResolution must be larger than zero!");
                }
                else
                {
                    minResolution = value;
                }
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="minResolution">The minimum resolution for trimming.double.NaN if
        /// not use trimming optimize parameter.</param>
        /// <param name="maxResolution">The maximum resolution for trimming.double.NaN if
        /// not use trimming optimize parameter.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public SdoFilterParameter(double minResolution, double maxResolution) : base()
        {
            // The setters run their checks, so the constructor throws on out-of-range input. No
            // ordering between min and max is enforced.
            MinResolution = minResolution;
            MaxResolution = maxResolution;
        }

        /// <summary>
        /// Both resolutions stay NaN, meaning no trimming values are set.
        /// </summary>
        public SdoFilterParameter() : this(double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// Gets the name of the SDO filter operator.
        /// </summary>
        /// <returns>The string "SDO_FILTER".</returns>
        public override string ToString()
        {
            return "SDO_FILTER";
        }

        /// <summary>
        /// The filter is applied in SQL, so in memory every feature is kept unchanged.
        /// </summary>
        public override FeatureList FilterFeatures(ISQLManager manager, FeatureList features, Geometry geom)
        {
            return features;
        }
    }
}
