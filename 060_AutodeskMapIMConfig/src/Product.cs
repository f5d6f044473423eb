namespace Autodesk.Map.IM.Config
{
    /// <summary>
    /// Describes the product
    /// </summary>
    public enum Product : int
    {
        /// <summary>
        /// Unknown Product
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Map Desktop Client
        /// </summary>
        Client = 1,

        /// <summary>
        /// Map Desktop Client Standalone
        /// </summary>
        ClientStandalone = 2,

        /// <summary>
        /// Map Server Administrator
        /// </summary>
        Admin = 3,

        /// <summary>
        /// Map Network Administrator
        /// </summary>
        ServerAdmin = 4,

        /// <summary>
        /// Map SQL Sheet
        /// </summary>
        SQLSheet = 5,

        /// <summary>
        /// Map Security Administrator
        /// </summary>
        SecurityAdmin = 6,

        /// <summary>
        /// Map Web Service
        /// </summary>
        Web = 7,

        /// <summary>
        /// Map 3D Server Batch Management
        /// </summary>
        Batch = 8,

        /// <summary>
        /// Map 3D Editor
        /// </summary>
        IMEditor = 9,

        MergeClient = 10,

        GeoAus = 11,

        BentleyUnderground = 12,

        Geodatabase10Connector = 13,

        /// <summary>
        /// Running inside the CAD host, whose own help shows the topics.
        /// </summary>
        AutoCAD = 14,

        /// <summary>
        /// Running inside the CAD host with its online help.
        /// </summary>
        AutoCADOnline = 15,
    }
}
