using System;
using System.Globalization;
using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Utilities.Common;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Keeps the markup geometry that the canvas hands over in the project database (table
    /// MarkupGeometry, one row per sheet and markup id).
    /// </summary>
    public static class TakeoffGeomDataStorage
    {
        /// <summary>
        /// Writes the geometry under its sheet and markup id, replacing what was stored there.
        /// </summary>
        public static bool Store(this TakeoffGeomData data, IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            string points = string.Join(";", data.Points.Select(p => p[0].ToString("R", CultureInfo.InvariantCulture) + "," + p[1].ToString("R", CultureInfo.InvariantCulture)));
            using (SqliteCommand command = db.CreateCommand("INSERT OR REPLACE INTO MarkupGeometry (SectionHref, MarkupId, Type, Points) VALUES (@p0, @p1, @p2, @p3)", data.Href, data.MarkupId, (int)data.Type, points))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Removes the stored geometry; with <paramref name="deleteInstance"/> the markup's instance row
        /// on the sheet goes too.
        /// </summary>
        public static bool Delete(this TakeoffGeomData data, IDbConnection connection, bool deleteInstance)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM MarkupGeometry WHERE SectionHref = @p0 AND MarkupId = @p1", data.Href, data.MarkupId))
            {
                command.ExecuteNonQuery();
            }
            if (deleteInstance)
            {
                using (SqliteCommand command = db.CreateCommand("DELETE FROM InstanceMarkup WHERE SectionHref = @p0 AND NodeId = @p1", data.Href, data.MarkupId))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }
    }
}

namespace Autodesk.Takeoff.Geometry2D
{
    /// <summary>
    /// Reads a markup's stored geometry back from the project database.
    /// </summary>
    public static class GeometryFactory
    {
        /// <summary>
        /// The geometry stored for the markup id on the sheet, or null when there is none (or it is
        /// of another kind than <paramref name="type"/>, unless that is Unknown).
        /// </summary>
        public static TakeoffGeomData Build(IDbConnection connection, int markupId, string href, eMarkupType type)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return null;
            }
            using (SqliteCommand command = db.CreateCommand("SELECT Type, Points FROM MarkupGeometry WHERE SectionHref = @p0 AND MarkupId = @p1", href, markupId))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                eMarkupType storedType = (eMarkupType)reader.GetInt32(0);
                if (type != eMarkupType.Unknown && type != storedType)
                {
                    return null;
                }
                TakeoffGeomData data = new TakeoffGeomData { MarkupId = markupId, Href = href, Type = storedType };
                ReadPoints(data, reader.IsDBNull(1) ? null : reader.GetString(1));
                return data;
            }
        }

        private static void ReadPoints(TakeoffGeomData data, string points)
        {
            data.Points.Clear();
            foreach (string pair in (points ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = pair.Split(',');
                data.Points.Add(new[] { double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture) });
            }
        }
    }
}
