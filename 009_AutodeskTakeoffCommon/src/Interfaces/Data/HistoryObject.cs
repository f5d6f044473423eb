namespace Autodesk.Takeoff.Common.Interfaces.Data
{
    /// <summary>
    /// HistoryObject is a class
    /// </summary>
    public sealed class HistoryObject
    {
        private string mName;
        private string mMapLength;
        private string mMapArea;
        private string mMapHeight;
        private string mMapThickness;
        private string mMapVolume;
        private string mMapPerimeter;

        /// <summary>
        /// Quantities are kept as strings exactly as supplied, with no parsing or validation.
        /// Perimeter starts as an empty string rather than null, so readers of records built with
        /// this overload get a non-null value.
        /// </summary>
        public HistoryObject(string name, string mapLength, string mapArea, string mapHeight, string mapThickness, string mapVolume)
        {
            mName = name;
            mMapLength = mapLength;
            mMapArea = mapArea;
            mMapHeight = mapHeight;
            mMapThickness = mapThickness;
            mMapVolume = mapVolume;
            mMapPerimeter = string.Empty;
        }

        /// <summary>
        /// Runs the six-argument constructor first and then overwrites the empty perimeter, so the
        /// supplied perimeter, even null, wins.
        /// </summary>
        public HistoryObject(string name, string mapLength, string mapArea, string mapHeight, string mapThickness, string mapVolume, string mapPerimeter)
            : this(name, mapLength, mapArea, mapHeight, mapThickness, mapVolume)
        { 
            this.mMapPerimeter = mapPerimeter;
        }
        /// <summary>
        /// Name is a property
        /// </summary>
        public string Name
        {
            // Name is the only field fixed after construction; every quantity below may be
            // reassigned.
            get { return this.mName; }
        }

        /// <summary>
        /// MapLength is a property
        /// </summary>
        public string MapLength
        {
            get { return this.mMapLength; }
            set { this.mMapLength = value; }
        }

        /// <summary>
        /// MapPerimeter is a property
        /// </summary>
        public string MapPerimeter
        {
            get { return this.mMapPerimeter; }
            set { this.mMapPerimeter = value; }
        }

        /// <summary>
        /// MapArea is a property
        /// </summary>
        public string MapArea
        {
            get { return this.mMapArea; }
            set { this.mMapArea = value; }
        }

        /// <summary>
        /// MapHeight is a property
        /// </summary>
        public string MapHeight
        {
            get { return this.mMapHeight; }
            set { this.mMapHeight = value; }
        }

        /// <summary>
        /// MapThickness is a property
        /// </summary>
        public string MapThickness
        {
            get { return this.mMapThickness; }
            set { this.mMapThickness = value; }
        }

        /// <summary>
        /// MapVolume is a property
        /// </summary>
        public string MapVolume
        {
            get { return this.mMapVolume; }
            set { this.mMapVolume = value; }
        }

    }
}
