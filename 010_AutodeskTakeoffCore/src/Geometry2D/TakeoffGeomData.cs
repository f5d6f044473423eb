using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Utilities.Common;
using Microsoft.Data.Sqlite;

namespace Autodesk.Takeoff.Geometry2D
{
    /// <summary>
    /// The 2D geometry of one markup on a sheet (its outline points), as the canvas hands it over
    /// with a geometry command, and as the project database keeps it (table MarkupGeometry, one row
    /// per sheet and markup id).
    /// </summary>
    public class TakeoffGeomData
    {
        private readonly List<double[]> mPoints = new List<double[]>();

        public int MarkupId { get; set; }

        public string Href { get; set; }

        public eMarkupType Type { get; set; }

        /// <summary>
        /// What the canvas asks for with this geometry (a <see cref="MarkupGeomCmdType"/> value).
        /// </summary>
        public int CommandType { get; set; }

        /// <summary>
        /// The outline, each point an {x, y} pair.
        /// </summary>
        public IList<double[]> Points
        {
            get { return mPoints; }
        }

        public void Move(double dx, double dy)
        {
            foreach (double[] point in mPoints)
            {
                point[0] += dx;
                point[1] += dy;
            }
        }

        /// <summary>
        /// Writes the geometry under its sheet and markup id, replacing what was stored there.
        /// </summary>
        public bool Store(IDbConnection connection)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            string points = string.Join(";", mPoints.Select(p => p[0].ToString("R", CultureInfo.InvariantCulture) + "," + p[1].ToString("R", CultureInfo.InvariantCulture)));
            using (SqliteCommand command = db.CreateCommand("INSERT OR REPLACE INTO MarkupGeometry (SectionHref, MarkupId, Type, Points) VALUES (@p0, @p1, @p2, @p3)", Href, MarkupId, (int)Type, points))
            {
                command.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Removes the stored geometry; with <paramref name="deleteInstance"/> the markup's instance row
        /// on the sheet goes too.
        /// </summary>
        public bool Delete(IDbConnection connection, bool deleteInstance)
        {
            DbConnection db = connection as DbConnection;
            if (db == null || db.NativeConnection == IntPtr.Zero)
            {
                return false;
            }
            using (SqliteCommand command = db.CreateCommand("DELETE FROM MarkupGeometry WHERE SectionHref = @p0 AND MarkupId = @p1", Href, MarkupId))
            {
                command.ExecuteNonQuery();
            }
            if (deleteInstance)
            {
                using (SqliteCommand command = db.CreateCommand("DELETE FROM InstanceMarkup WHERE SectionHref = @p0 AND NodeId = @p1", Href, MarkupId))
                {
                    command.ExecuteNonQuery();
                }
            }
            return true;
        }

        internal void ReadPoints(string points)
        {
            mPoints.Clear();
            foreach (string pair in (points ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] xy = pair.Split(',');
                mPoints.Add(new[] { double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture) });
            }
        }
    }

    /// <summary>
    /// A geometry move: the canvas sends the offset with the markup's geometry.
    /// </summary>
    public class MoveTakeoffGeomData : TakeoffGeomData
    {
        public double DeltaX { get; set; }

        public double DeltaY { get; set; }
    }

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
                data.ReadPoints(reader.IsDBNull(1) ? null : reader.GetString(1));
                return data;
            }
        }
    }
}
