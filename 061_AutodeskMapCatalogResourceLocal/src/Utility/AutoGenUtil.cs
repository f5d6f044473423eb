/*
 * Turns a file path, or a connection handle opened by FdoUtil, into metadata values. The
 * connection methods fetch the readable shapefile classes through FdoUtil.GetClass or GetClasses
 * and pass them to Vector, Entities or ToLatLong, which build the FGDC-style objects or the box.
 * The caller must open the connection first and free it with FdoUtil.CloseConnection afterwards.
 * Boxes can only be produced when the WKT is geographic; any other system, or a coordinate system
 * code, ends in NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Autodesk.Map.Metadata.Ext;

namespace Autodesk.Map.Catalog.Resource.Utility
{
    /// <summary>
    /// Works out the metadata values that are filled in automatically for a resource: from the
    /// file itself, and from a feature connection opened by FdoUtil. Bounding boxes are given as
    /// west, east, north, south in latitude and longitude.
    /// </summary>
    public static class AutoGenUtil
    {
        public static string GetFileDescription(string filePath)
        {
            // FileDescription can be null, for example for a file without version resources, so it
            // falls back to an empty string.
            return FileVersionInfo.GetVersionInfo(filePath).FileDescription ?? string.Empty;
        }

        /// <summary>
        /// The form in which the data set is presented, as the metadata standard names it.
        /// </summary>
        public static string GetPresentationFormFromFile(string filePath)
        {
            // The extension is lowercased, so ".SHP" matches too; the vector and map checks run
            // before the raster check.
            string extension = Path.GetExtension(filePath).ToLowerInvariant();
            if (extension == ".shp" || extension == ".sdf")
                return "vector digital data";
            if (extension == ".dwg" || extension == ".layer")
                return "map";
            if (Util.IsRasterFile(filePath))
                return "raster digital data";
            return "document";
        }

        public static string GetOnlineLinkFromFile(string filePath)
        {
            return new Uri(Path.GetFullPath(filePath)).AbsoluteUri;
        }

        public static string GetNativeEnvironment()
        {
            return Environment.OSVersion.VersionString;
        }

        public static string GetFormatNameFromFile(string filePath)
        {
            // "a.tif" gives "TIF"; a path without an extension gives an empty string.
            return Path.GetExtension(filePath).TrimStart('.').ToUpperInvariant();
        }

        /// <summary>
        /// The transfer size in megabytes.
        /// </summary>
        public static double GetFileSize(string filePath)
        {
            // Bytes are divided by 1,048,576 and rounded to three decimals, so 1,572,864 bytes
            // give 1.5.
            return Math.Round(new FileInfo(filePath).Length / (1024.0 * 1024.0), 3);
        }

        /// <summary>
        /// The name of the coordinate system that the WKT defines.
        /// </summary>
        public static string GetHorizontalCSFromWkt(string wkt)
        {
            // Captures the first quoted name after a leading PROJCS or GEOGCS, so GEOGCS["WGS
            // 84",...] yields WGS 84; a null WKT, or the empty WKT a shapefile without .prj has,
            // ends in the exception below.
            Match match = Regex.Match(wkt ?? string.Empty, "^\\s*(PROJCS|GEOGCS)\\s*\\[\\s*\"([^\"]*)\"");
            if (!match.Success)
                throw new ArgumentException("Not a coordinate system WKT: " + wkt);
            return match.Groups[2].Value;
        }

        public static string GetHorizontalCSFromCodeName(string codeName)
        {
            if (string.IsNullOrEmpty(codeName))
                throw new ArgumentException("No coordinate system code");
            return codeName;
        }

        /// <summary>
        /// Converting a box from a coordinate system code needs the host's coordinate system
        /// library, which is not there.
        /// </summary>
        public static double[] ConvertBoundingBox(string codeName, double[] coordinates)
        {
            // Throws for every input, so callers get no converted box from a code.
            throw new NotSupportedException("No coordinate system library to convert from " + codeName);
        }

        public static double[] GetBoundingBoxFromFeatureClassWithWKT(IntPtr connection, string schemaName, string className, string wkt)
        {
            // GetClass throws ArgumentException when the schema is neither empty nor "Default", or
            // when no readable class has that name.
            return ToLatLong(FdoUtil.GetClass(connection, schemaName, className).Extent, wkt);
        }

        public static double[] GetBoundingBoxFromFeatureConnectionWithWKT(IntPtr connection, string wkt)
        {
            double[] extent = null;
            foreach (ShpFeatureClass fc in FdoUtil.GetClasses(connection))
            {
                if (extent == null)
                {
                    // Cloned because the loop below writes into this array, which would otherwise
                    // alter the first class's own Extent.
                    extent = (double[])fc.Extent.Clone();
                    continue;
                }
                // The union takes the smaller minimums and larger maximums: (0,0,10,5) and
                // (-2,1,8,9) merge to (-2,0,10,9).
                extent[0] = Math.Min(extent[0], fc.Extent[0]);
                extent[1] = Math.Min(extent[1], fc.Extent[1]);
                extent[2] = Math.Max(extent[2], fc.Extent[2]);
                extent[3] = Math.Max(extent[3], fc.Extent[3]);
            }
            // With no readable class the result is four zeros and the WKT is not checked.
            return extent == null ? new double[4] : ToLatLong(extent, wkt);
        }

        public static spdoinfoType GetSpatialDataOrganizationFromVectorFeatureClass(IntPtr connection, string schemaName, string className)
        {
            return Vector(new ShpFeatureClass[] { FdoUtil.GetClass(connection, schemaName, className) });
        }

        public static spdoinfoType GetSpatialDataOrganizationFromVectorConnection(IntPtr connection)
        {
            return Vector(FdoUtil.GetClasses(connection));
        }

        public static eainfoType GetEntityFromFeatureClass(IntPtr connection, string schemaName, string className)
        {
            return Entities(new ShpFeatureClass[] { FdoUtil.GetClass(connection, schemaName, className) });
        }

        public static eainfoType GetEntityFromConnection(IntPtr connection)
        {
            return Entities(FdoUtil.GetClasses(connection));
        }

        /// <summary>
        /// Turns an extent (xmin, ymin, xmax, ymax) into west, east, north, south. Only a
        /// geographic system is already in latitude and longitude.
        /// </summary>
        private static double[] ToLatLong(double[] extent, string wkt)
        {
            // A projected WKT, or one with leading text other than whitespace before GEOGCS, is
            // rejected even when the extent is valid.
            if (wkt == null || !wkt.TrimStart().StartsWith("GEOGCS", StringComparison.Ordinal))
                throw new NotSupportedException("No coordinate system library to convert to latitude and longitude from " + wkt);
            // xmin, ymin, xmax, ymax become west, east, north, south; (-2,0,10,9) gives
            // (-2,10,9,0).
            return new double[] { extent[0], extent[2], extent[3], extent[1] };
        }

        private static spdoinfoType Vector(IEnumerable<ShpFeatureClass> classes)
        {
            List<sdtstermType> terms = new List<sdtstermType>();
            foreach (ShpFeatureClass fc in classes)
            {
                sdtstermType term = new sdtstermType();
                term.sdtstype = GetObjectType(fc.ShapeType);
                // The count comes from the .shx size and is 0 when there is no .shx.
                term.ptvctcnt = Convert.ToString(fc.Count);
                terms.Add(term);
            }
            ptvctinfType info = new ptvctinfType();
            info.sdtsterm = terms.ToArray();
            spdoinfoType spatialInfo = new spdoinfoType();
            spatialInfo.direct = "Vector";
            spatialInfo.Item = info;
            return spatialInfo;
        }

        /// <summary>
        /// The object type of a shape type: points, lines or polygons, with or without Z and M.
        /// </summary>
        private static string GetObjectType(int shapeType)
        {
            // Checked before the modulo because 31 % 10 is 1 and would otherwise count as a point.
            if (shapeType == 31)
                return "G-polygon";
            // Only the last digit matters, so 15 maps to G-polygon and 23 to String; any other
            // digit, including 0, gives an empty type.
            switch (shapeType % 10)
            {
                case 1:
                case 8:
                    return "Entity point";
                case 3:
                    return "String";
                case 5:
                    return "G-polygon";
                default:
                    return string.Empty;
            }
        }

        private static eainfoType Entities(IEnumerable<ShpFeatureClass> classes)
        {
            List<detailedType> details = new List<detailedType>();
            foreach (ShpFeatureClass fc in classes)
            {
                detailedType detail = new detailedType();
                detail.enttyp = new enttypType();
                detail.enttyp.enttypl = fc.Name;
                detail.enttyp.enttypd = "Feature class";
                detail.enttyp.enttypds = "Producer defined";
                List<attrType> attributes = new List<attrType>();
                // Attribute names are the .dbf field names in file order, so a class without a
                // .dbf gets an empty list; attrdef stays null.
                foreach (string name in fc.Attributes)
                {
                    attrType attribute = new attrType();
                    attribute.attrlabl = name;
                    attribute.attrdefs = "Producer defined";
                    attributes.Add(attribute);
                }
                detail.attr = attributes.ToArray();
                details.Add(detail);
            }
            eainfoType info = new eainfoType();
            info.detailed = details.ToArray();
            return info;
        }
    }
}
