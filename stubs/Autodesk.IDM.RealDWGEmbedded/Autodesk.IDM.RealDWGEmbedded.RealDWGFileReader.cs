// Stand-in for the DWG host library's reader of files embedded in a drawing (RealDWG). There is no
// DWG engine here: no drawing holds embedded data, so the schema reads as absent.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.RealDWGEmbedded
{
    public partial class RealDWGFileReader : IEmbeddedFileReader
    {
        public RealDWGFileReader(string drawingFileName, FileAccess access)
        {
            if (!File.Exists(drawingFileName))
            {
                throw new FileNotFoundException(drawingFileName);
            }
        }

        public EmbeddedDrawingFiles ReadEmbeddedSchema()
        {
            return null;
        }

        public ReadStatus Read(string key, string filename)
        {
            return ReadStatus.NoIDMData;
        }

        public ReadStatus Read(string key, Stream stream)
        {
            return ReadStatus.NoIDMData;
        }

        public ICollection<string> ReadAllKeys()
        {
            return new List<string>();
        }

        public void ReadAndDecompressSqLiteDatabase(string key, string fileName)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be read.");
        }

        public string GetNewKeyFor(string key)
        {
            return key;
        }

        public void Dispose()
        {
        }
    }
}
