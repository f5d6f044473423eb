using System;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Load
{
    /// <summary>
    /// Loads SQLite files as feature sources, optionally generalized.
    /// </summary>
    public class SQLiteLoadProcedure : LoadProcedure
    {
        public SQLiteLoadProcedure()
        {
            // 100 is off, as for SDF and SHP.
            Generalization = 100.0;
        }

        public double Generalization { get; set; }

        protected override void ProcessSourceFile(PackageWriter package, string filePath, SiteConnection connection, bool useEnhancedStyle)
        {
            // The SQLite feature source document is built by the studio's FeatureSource
            // (CreateDocumentForSQLite), which waits for 111_Autodesk.
            throw new NotSupportedException("SQLite feature sources wait for FeatureSource.CreateDocumentForSQLite.");
        }
    }
}
