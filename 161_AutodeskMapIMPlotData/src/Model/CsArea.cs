using System.Xml.Serialization;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// The area of use of a coordinate reference system
    /// </summary>
    [System.Serializable]
    public class CsArea
    {
        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public CsArea()
        {
        }

        /// <summary>
        /// Convenience constructor
        /// </summary>
        /// <param name="srid">The crs' SRID</param>
        /// <param name="minEasting">Min easting</param>
        /// <param name="maxEasting">Max easting</param>
        /// <param name="minNorthing">Min northing</param>
        /// <param name="maxNorthing">Max northing</param>
        public CsArea(long srid, double minEasting, double maxEasting, double minNorthing, double maxNorthing)
        {
            // Srid is the lookup key in CsInfo. The bounds are expected in the CRS's own units,
            // and the importer builds a box from MinEasting/MinNorthing to MaxEasting/MaxNorthing
            // without checking that min is below max.
            Srid = srid;
            // Easting maps to X and northing maps to Y when GetValidExtents builds its bounding
            // cube, so swapping these pairs would transpose the valid area.
            MinEasting = minEasting;
            MaxEasting = maxEasting;
            MinNorthing = minNorthing;
            MaxNorthing = maxNorthing;
        }

        #endregion

        #region properties

        /// <summary>
        /// gets or sets the Srid
        /// </summary>
        [XmlAttribute()]
        public long Srid { get; set; }

        /// <summary>
        /// Gets or sets the min easting
        /// </summary>
        public double MinEasting { get; set; }

        /// <summary>
        /// Gets or sets the max easting
        /// </summary>
        public double MaxEasting { get; set; }

        /// <summary>
        /// Gets or sets the min northing
        /// </summary>
        public double MinNorthing { get; set; }

        /// <summary>
        /// Gets or sets the max northing
        /// </summary>
        public double MaxNorthing { get; set; }

        #endregion
    }
}
