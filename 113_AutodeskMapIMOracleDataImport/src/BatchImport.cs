using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.OracleDataImport
{
    /// <summary>
    /// What an unattended import runs with: the open source connection, the configuration's name
    /// and the folder for temporary files (empty keeps the window's one).
    /// </summary>
    internal class BatchImport
    {
        public Connection SourceConnection { get; set; }

        public string Configuration { get; set; } = "";

        public string TempDirectory { get; set; } = "";
    }
}
