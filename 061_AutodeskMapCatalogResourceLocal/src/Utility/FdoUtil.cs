using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Map.Catalog.Resource.Utility
{
    /// <summary>
    /// Opens feature data files and reads their schema structure. A connection is handed out as
    /// an IntPtr handle and must be given back to CloseConnection. Shapefiles are read from their
    /// own headers (.shp, .shx, .dbf, .prj); one connection covers one file or all the shapefiles
    /// of a folder, in the single schema "Default".
    /// </summary>
    public static class FdoUtil
    {
        internal const string ShpSchemaName = "Default";

        public static IntPtr GetSHPConnection(string path)
        {
            List<ShpFeatureClass> classes = new List<ShpFeatureClass>();
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*.shp"))
                    classes.Add(new ShpFeatureClass(file));
            }
            else if (File.Exists(path))
            {
                classes.Add(new ShpFeatureClass(path));
            }
            else
            {
                throw new FileNotFoundException(path);
            }
            return GCHandle.ToIntPtr(GCHandle.Alloc(classes));
        }

        public static IntPtr GetSDFConnection(string path)
        {
            throw new NotSupportedException("No SDF provider is available to open " + path);
        }

        public static void CloseConnection(IntPtr connection)
        {
            GCHandle.FromIntPtr(connection).Free();
        }

        /// <summary>
        /// Schema names mapped to their feature class names; empty when no file holds a readable
        /// feature class.
        /// </summary>
        public static Dictionary<string, List<string>> GetStructure(IntPtr connection)
        {
            Dictionary<string, List<string>> structure = new Dictionary<string, List<string>>();
            List<string> names = new List<string>();
            foreach (ShpFeatureClass fc in GetClasses(connection))
                names.Add(fc.Name);
            if (names.Count > 0)
                structure.Add(ShpSchemaName, names);
            return structure;
        }

        /// <summary>
        /// Shapefiles carry no class description, so this is empty for a class that exists.
        /// </summary>
        public static string GetFeatureClassDescription(IntPtr connection, string schemaName, string className)
        {
            GetClass(connection, schemaName, className);
            return string.Empty;
        }

        public static string GetWKTFromConnection(IntPtr connection)
        {
            foreach (ShpFeatureClass fc in GetClasses(connection))
            {
                if (!string.IsNullOrEmpty(fc.Wkt))
                    return fc.Wkt;
            }
            return string.Empty;
        }

        public static string GetWKTFromFeatureClass(IntPtr connection, string schemaName, string className)
        {
            return GetClass(connection, schemaName, className).Wkt;
        }

        internal static List<ShpFeatureClass> GetClasses(IntPtr connection)
        {
            List<ShpFeatureClass> valid = new List<ShpFeatureClass>();
            foreach (ShpFeatureClass fc in (List<ShpFeatureClass>)GCHandle.FromIntPtr(connection).Target)
            {
                if (fc.IsValid)
                    valid.Add(fc);
            }
            return valid;
        }

        /// <summary>
        /// An empty schema name means the connection's only schema.
        /// </summary>
        internal static ShpFeatureClass GetClass(IntPtr connection, string schemaName, string className)
        {
            if (string.IsNullOrEmpty(schemaName) || schemaName == ShpSchemaName)
            {
                foreach (ShpFeatureClass fc in GetClasses(connection))
                {
                    if (fc.Name == className)
                        return fc;
                }
            }
            throw new ArgumentException("No feature class " + schemaName + ":" + className);
        }
    }

    /// <summary>
    /// One shapefile read as a feature class: its name, geometry type, extent, feature count,
    /// attribute names and coordinate system.
    /// </summary>
    internal class ShpFeatureClass
    {
        public readonly string Name;
        public readonly bool IsValid;
        public readonly int ShapeType;
        /// <summary>
        /// xmin, ymin, xmax, ymax.
        /// </summary>
        public readonly double[] Extent = new double[4];
        public readonly int Count;
        public readonly List<string> Attributes = new List<string>();
        public readonly string Wkt = string.Empty;

        public ShpFeatureClass(string shpPath)
        {
            Name = Path.GetFileNameWithoutExtension(shpPath);
            byte[] header = ReadHead(shpPath, 100);
            // A shapefile starts with the big-endian file code 9994.
            if (header.Length < 100 || ReadBigEndian(header, 0) != 9994)
                return;
            IsValid = true;
            ShapeType = BitConverter.ToInt32(header, 32);
            for (int i = 0; i < 4; i++)
                Extent[i] = BitConverter.ToDouble(header, 36 + 8 * i);

            // The index holds one 8-byte entry per record after its 100-byte header.
            string shx = Path.ChangeExtension(shpPath, ".shx");
            if (File.Exists(shx))
                Count = (int)((new FileInfo(shx).Length - 100) / 8);

            string dbf = Path.ChangeExtension(shpPath, ".dbf");
            if (File.Exists(dbf))
            {
                byte[] dbfHeader = File.ReadAllBytes(dbf);
                int headerLength = BitConverter.ToUInt16(dbfHeader, 8);
                // Field descriptors are 32 bytes each from offset 32, up to the 0x0D terminator.
                for (int at = 32; at + 32 <= headerLength && dbfHeader[at] != 0x0D; at += 32)
                    Attributes.Add(Encoding.ASCII.GetString(dbfHeader, at, 11).TrimEnd('\0', ' '));
            }

            string prj = Path.ChangeExtension(shpPath, ".prj");
            if (File.Exists(prj))
                Wkt = File.ReadAllText(prj).Trim();
        }

        private static byte[] ReadHead(string path, int length)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                byte[] buffer = new byte[Math.Min(length, fs.Length)];
                fs.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}
