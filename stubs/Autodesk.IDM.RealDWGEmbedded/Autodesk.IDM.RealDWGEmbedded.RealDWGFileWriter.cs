// Stand-in for the DWG host library's writer of files embedded in a drawing (RealDWG): it stores the
// embedded files and their schema in the container that is the drawing file (see Container), created
// empty when the file does not exist. The changes are written when the writer is disposed.
using System.IO;
using System.IO.Compression;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.RealDWGEmbedded
{
    public partial class RealDWGFileWriter : IEmbeddedFileWriter
    {
        private readonly ZipArchive archive;

        public RealDWGFileWriter(string drawingFileName)
        {
            archive = Container.OpenWrite(drawingFileName);
        }

        public void Write(string key, string filename)
        {
            using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Write(key, stream);
            }
        }

        public void Write(string key, Stream stream)
        {
            Container.WriteFile(archive, key, stream);
        }

        public void Delete(string key)
        {
            Container.DeleteFile(archive, key);
        }

        public void Drop()
        {
            Container.Drop(archive);
        }

        public void WriteEmbeddedSchema(EmbeddedDrawingFiles metadata)
        {
            Container.WriteSchema(archive, metadata);
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
