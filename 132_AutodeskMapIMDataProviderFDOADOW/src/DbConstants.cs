namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// Constant definitions
    /// </summary>
    public class DbConstants
    {
        internal static string SqliteProviderName = "OSGeo.SQLite";
        /// <summary>
        /// Evaluates to "OSGeo.SQLite.4.2". DbCreateDataStore passes this versioned name to the FDO
        /// connection manager.
        /// </summary>
        internal static string SqliteProviderNameWithVersion = SqliteProviderName + FDOVERSIONNUMBERSUFFIX;

        //this value could be retrieved from MisaLorApi.IFdoProviderCapabilities to make it generically.
        //its value also depends on the fdo version
        public const string FDOVERSIONNUMBERSUFFIX = ".4.2";

        #region Oracle DataType related
        /// <summary>
        /// Oracle column type names, kept as plain strings.
        /// </summary>
        public static string DataTypeNameNumber = "NUMBER";
        public static string DataTypeNameString = "VARCHAR2";
        public static string DataTypeNameDate = "DATE";
        public static string DataTypeNameGeometry = "GEOMETRY";
        public static string DataTypeNameBlob = "BLOB";
        #endregion
    }
}
