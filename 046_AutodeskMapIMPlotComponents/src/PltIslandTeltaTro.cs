namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    ///   Stores information about the islands on a map.
    /// </summary>
    public class PltIslandTeltaTro
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="PltIslandTeltaTro"/> class.
        /// </summary>
        /// <param name="islandFeatures">The island features.</param>
        /// <param name="buffers">The map extent buffers.</param>
        public PltIslandTeltaTro( Autodesk.Map.IM.Data.FeatureList islandFeatures, double[] buffers )
        {
            // Both references are stored as given, without copying or null checks, so later
            // changes the caller makes to the list or array show through the properties.
            this.islandFeatures = islandFeatures;
            this.buffers = buffers;
        }
        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets the island features.
        /// </summary>
        /// <value>The island features.</value>
        public Autodesk.Map.IM.Data.FeatureList IslandFeatures
        {
            get { return islandFeatures; }
        }

        /// <summary>
        ///   Gets the map extent buffers.
        /// </summary>
        /// <value>The buffers.</value>
        public double[] Buffers
        {
            // This returns the same array instance, so callers can change its elements.
            get { return buffers; }
        }

        #endregion

        #region Members
        private Autodesk.Map.IM.Data.FeatureList islandFeatures;
        private double[] buffers;

        #endregion
    }
}
