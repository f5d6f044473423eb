// Stands in for the feature data access library's spatial-context commands (OSGeo.FDO.Commands.SpatialContext):
// listing a connection's spatial contexts, with the members that the program's files call. The SQLite
// provider reads them from the file's spatial_ref_sys table, where the feature store writes them.
using System;
using Microsoft.Data.Sqlite;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.SpatialContext;

namespace OSGeo.FDO.Commands.SpatialContext
{
    public partial interface IGetSpatialContexts : ICommand
    {
        bool ActiveOnly { get; set; }
        ISpatialContextReader Execute();
    }

    public enum SpatialContextExtentType { SpatialContextExtentType_Static, SpatialContextExtentType_Dynamic }

    public partial interface ISpatialContextReader : IDisposable
    {
        bool ReadNext();
        string GetName();
        string GetDescription();
        string GetCoordinateSystem();
        string GetCoordinateSystemWkt();
        double GetXYTolerance();
        double GetZTolerance();
        SpatialContextExtentType GetExtentType();
        byte[] GetExtent();
    }
}

namespace OSGeo.FDO.Providers.SQLite
{
    /// <summary>
    /// One spatial context a row of spatial_ref_sys; the first (lowest srid) is the active one.
    /// A file without that table has none.
    /// </summary>
    internal partial class SqliteGetSpatialContexts : SqliteCommandBase, IGetSpatialContexts
    {
        internal SqliteGetSpatialContexts(SqliteFdoConnection owner) : base(owner)
        {
        }

        public bool ActiveOnly { get; set; }

        public ISpatialContextReader Execute()
        {
            SqliteCommand command = owner.Native.CreateCommand();
            command.Transaction = owner.CurrentTransaction?.Native;
            command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = 'spatial_ref_sys'";
            bool hasTable = command.ExecuteScalar() != null;
            command.CommandText = hasTable
                ? "SELECT srid, sr_name, srtext FROM spatial_ref_sys ORDER BY srid" + (ActiveOnly ? " LIMIT 1" : string.Empty)
                : "SELECT 1, '', '' WHERE 0";
            try
            {
                return new Reader(command, command.ExecuteReader());
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw new Common.Exception(e.Message, e.SqliteErrorCode, e);
            }
        }

        private sealed class Reader : ISpatialContextReader
        {
            private readonly SqliteCommand command;
            private readonly SqliteDataReader reader;

            internal Reader(SqliteCommand command, SqliteDataReader reader)
            {
                this.command = command;
                this.reader = reader;
            }

            public bool ReadNext() => reader.Read();

            public string GetName() => reader.IsDBNull(1) ? string.Empty : reader.GetString(1);

            public string GetDescription() => string.Empty;

            /// <summary>The name the WKT gives its system (its first quoted text); empty without one.</summary>
            public string GetCoordinateSystem()
            {
                string wkt = GetCoordinateSystemWkt();
                int start = wkt.IndexOf('"');
                int end = start < 0 ? -1 : wkt.IndexOf('"', start + 1);
                return end < 0 ? string.Empty : wkt.Substring(start + 1, end - start - 1);
            }

            public string GetCoordinateSystemWkt() => reader.IsDBNull(2) ? string.Empty : reader.GetString(2);

            // The file records no tolerances, and its extent follows the data it holds.
            public double GetXYTolerance() => 0.0;

            public double GetZTolerance() => 0.0;

            public SpatialContextExtentType GetExtentType() => SpatialContextExtentType.SpatialContextExtentType_Dynamic;

            public byte[] GetExtent() => null;

            public void Dispose()
            {
                reader.Dispose();
                command.Dispose();
            }
        }
    }
}
