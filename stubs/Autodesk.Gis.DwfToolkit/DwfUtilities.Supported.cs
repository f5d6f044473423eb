// Stands in for the drawing publishing toolkit's DWF reader (Autodesk.Gis.DwfToolkit): whether a file is
// a DWF package that the reader can load (a "(DWF Vnn.nn)" header of version 6 or later, a ZIP archive
// behind it, and a manifest in the archive).
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Autodesk.Gis.DwfToolkit
{
    public static partial class DwfUtilities
    {
        public static bool IsSupportedDwf(string filePath)
        {
            try
            {
                byte[] header = new byte[12];
                using (FileStream stream = File.OpenRead(filePath))
                {
                    if (stream.Read(header, 0, header.Length) < header.Length)
                        return false;
                }
                string text = Encoding.ASCII.GetString(header);
                double version;
                if (!text.StartsWith("(DWF V", StringComparison.Ordinal) || text[11] != ')'
                    || !double.TryParse(text.Substring(6, 5), NumberStyles.Float, CultureInfo.InvariantCulture, out version)
                    || version < 6.0)
                    return false;
                using (ZipArchive zip = OpenPackage(filePath))
                    return zip.GetEntry("manifest.xml") != null;
            }
            catch (IOException) { return false; }
            catch (InvalidDataException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }
    }
}
