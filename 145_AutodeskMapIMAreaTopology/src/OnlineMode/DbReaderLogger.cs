/*
 * Wraps another IDbReader and forwards every read call to it unchanged, writing one line per call
 * to a log file with the call's duration, method name and key argument. The constructor opens the
 * file in append mode under the installation log directory, so successive sessions add to the same
 * file. Each forwarding method records the start time, calls the inner reader and then calls Log,
 * so the logged time covers only the inner call. Disposing closes the log file and disposes the
 * wrapped reader as well, so the wrapper owns the inner reader for its whole lifetime.
 */
using System;
using System.Globalization;
using System.IO;
using Autodesk.Map.IM.AreaTopology.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.AreaTopology.OnlineMode
{
    /// <summary>
    /// A logger for the IDbReader interface.
    /// </summary>
    public class DbReaderLogger : IDbReader
    {
        /// <summary>
        /// The wrapped reader that does the real work; each interface method delegates to it.
        /// </summary>
        IDbReader _inner;
        /// <summary>
        /// Writer for the log file, opened in the constructor and closed and cleared in Dispose.
        /// </summary>
        StreamWriter _log;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inner">The IDbReader instance the DbReaderLogger should log, cannot be null.</param>
        /// <param name="logFileName">The name of the log file, cannot be null, empty or only consist of whitespace.</param>
        public DbReaderLogger(IDbReader inner, String logFileName)
        {
            _inner = inner;
            // The log directory comes from the installation settings rather than the caller; only
            // the file name is supplied by the caller.
            DirectoryInfo logDirInfo = new DirectoryInfo(InstallationInfo.LogDirectory);
            // Creating the directory first keeps the FileStream from failing when the log
            // directory is not there yet.
            if (!logDirInfo.Exists) logDirInfo.Create();
            String logFile = Path.Combine(logDirInfo.FullName, logFileName);
            // Append mode keeps earlier entries, and FileShare.ReadWrite lets other readers and
            // writers open the same file while this one holds it.
            _log = new StreamWriter(
                new FileStream(logFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
        }
        #region IDisposable members
        /// <summary>
        /// IDisposable - implementation
        /// </summary>
        public void Dispose() { Dispose(true); }
        /// <summary>
        /// IDisposable - implementation
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The log is closed before the inner reader is disposed, so the wrapper stops
                // writing before the reader it logs goes away.
                _log.Close();
                _log = null;
                _inner.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Writes one line in the form "seconds - Method(argument, data)", where seconds is the
        /// time from start to now; for example 1.5 seconds for ReadAndLoadLink(17) gives "01.500 -
        /// ReadAndLoadLink(17, data)".
        /// </summary>
        private void Log(DateTime start, String method, String argument)
        {
            TimeSpan diff = DateTime.Now.Subtract(start);
            // InvariantCulture keeps the decimal point and digits the same whatever the machine's
            // locale, so the log reads the same everywhere.
            _log.WriteLine(String.Format(
                    CultureInfo.InvariantCulture, "{0:00.000} - {1}({2}, data)"
                , diff.TotalSeconds, method,argument));            
        }

        #region IDbReader Members
        /// <inheritdoc/>
        public void ReadAndLoadLink(long fidGeom, TopologyData data)
        {
            // The start is taken before the inner call, and Log runs only after it returns, so a
            // call that throws leaves no line in the log.
            DateTime start = DateTime.Now;
            _inner.ReadAndLoadLink(fidGeom, data);
            Log(start, "ReadAndLoadLink", fidGeom.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void ReadAndLoadLinkWithoutGeom(long fidGeom, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.ReadAndLoadLinkWithoutGeom(fidGeom, data);
            Log(start, "ReadAndLoadLinkWithoutGeom", fidGeom.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void ReadAndAddCentroid(long fidGeom, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.ReadAndAddCentroid(fidGeom, data);
            Log(start, "ReadAndAddCentroid", fidGeom.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void ReadAndAddCentroidWithoutGeom(Int64 fidGeom, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.ReadAndAddCentroidWithoutGeom(fidGeom, data);
            Log(start, "ReadAndAddCentroidWithoutGeom", fidGeom.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void ReadAndLoadIsland(long fid, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.ReadAndLoadIsland(fid, data);
            Log(start, "ReadAndLoadIsland", fid.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void ReadAndLoadPolygon(long fid, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.ReadAndLoadPolygon(fid, data);
            Log(start, "ReadAndLoadPolygon", fid.ToString(CultureInfo.InvariantCulture));
        }
        /// <inheritdoc/>
        public void PreloadLinksForTrace(long fidGeomLink, Direction direction, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.PreloadLinksForTrace(fidGeomLink, direction, data);
            // The trace start link and its direction are both written, separated by a comma.
            Log(start, "PreloadLinksForTrace", String.Format(CultureInfo.InvariantCulture,
                "{0}, {1}",fidGeomLink, direction));
        }
        /// <inheritdoc/>
        public void LoadLinksFor(Polygon polygon, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadLinksFor(polygon, data);
            // Only the polygon's fid is logged, not its geometry.
            Log(start, "LoadLinksFor", String.Format(CultureInfo.InvariantCulture,
                "polygon(fid={0})",polygon.Fid));
        }
        /// <inheritdoc/>
        public void LoadLinksFor(Island island,TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadLinksFor(island, data);
            Log(start, "LoadLinksFor", String.Format(CultureInfo.InvariantCulture,
                "island(fid={0})",island.Fid));
        }
        /// <inheritdoc/>
        public void LoadLinksForIslandsOf(Polygon polygon,TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadLinksForIslandsOf(polygon, data);
            Log(start, "LoadLinksForIslandsOf", String.Format(CultureInfo.InvariantCulture,
                "polygon(fid={0})",polygon.Fid));
        }
        /// <inheritdoc/>
        public void LoadLinksAt(Point2D p,TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadLinksAt(p, data);
            // The point is written as its X and Y coordinates in invariant format.
            Log(start, "LoadLinksAt", String.Format(CultureInfo.InvariantCulture,
                "({0}, {1})",p.X,p.Y));
        }
        /// <inheritdoc/>
        public void LoadPolygonsContaining(Line2D[] lines, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadPolygonsContaining(lines, data);
            // The two LoadPolygonsContaining overloads log the same method name and are told apart
            // only by the word "lines" or "points".
            Log(start, "LoadPolygonsContaining", "lines");
        }
        /// <inheritdoc/>
        public void LoadIslandsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadIslandsWithoutParentContainedIn(polygon, data);
            // Geometry arguments are not written out; only a fixed word names which kind of
            // argument was passed.
            Log(start, "LoadIslandsWithoutParentContainedIn", "polygon");
        }
        /// <inheritdoc/>
        public void LoadPolygonsContaining(Point2D[] points, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadPolygonsContaining(points, data);
            Log(start, "LoadPolygonsContaining", "points");
        }
        /// <inheritdoc/>
        public void LoadCentroidsWithoutParentContainedIn(Polygon2D polygon, TopologyData data)
        {
            DateTime start = DateTime.Now;
            _inner.LoadCentroidsWithoutParentContainedIn(polygon, data);
            Log(start, "LoadCentroidsWithoutParentContainedIn", "polygon");
        }
#endregion
    }
}
