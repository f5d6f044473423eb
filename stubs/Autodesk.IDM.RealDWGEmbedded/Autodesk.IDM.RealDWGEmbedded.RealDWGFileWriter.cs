// Stand-in for the DWG host library's writer of files embedded in a drawing (RealDWG). There is no
// DWG engine here: every write is refused.
using System;
using System.IO;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.RealDWGEmbedded
{
    public partial class RealDWGFileWriter : IEmbeddedFileWriter
    {
        public RealDWGFileWriter(string drawingFileName)
        {
        }

        public void Write(string key, string filename)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void Write(string key, Stream stream)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void CompressAndWriteSqLiteDatabase(string key, string fileName)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void Delete(string key)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void Drop()
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void WriteEmbeddedSchema(EmbeddedDrawingFiles metadata)
        {
            throw new NotSupportedException("No DWG engine: drawings cannot be written.");
        }

        public void Dispose()
        {
        }
    }
}
