// Stand-in for the DWG host library's reader of files embedded in a drawing (RealDWG): it reads the
// embedded files and their schema back from the container that RealDWGFileWriter writes (see Container).
// A drawing without embedded data has no schema (null) and no keys.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Autodesk.IDM.Embedded;
using Autodesk.IDM.Embedded.Schema;

namespace Autodesk.IDM.RealDWGEmbedded
{
    public partial class RealDWGFileReader : IEmbeddedFileReader
    {
        private readonly ZipArchive archive;

        public RealDWGFileReader(string drawingFileName, FileAccess access)
        {
            if (!File.Exists(drawingFileName))
            {
                throw new FileNotFoundException(drawingFileName);
            }
            archive = Container.OpenRead(drawingFileName);
        }

        public EmbeddedDrawingFiles ReadEmbeddedSchema()
        {
            return Container.ReadSchema(archive);
        }

        public ReadStatus Read(string key, string filename)
        {
            using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                return Read(key, stream);
            }
        }

        public ReadStatus Read(string key, Stream stream)
        {
            if (archive == null)
            {
                return ReadStatus.NoIDMData;
            }
            ZipArchiveEntry entry = Container.GetFile(archive, key);
            if (entry == null)
            {
                return ReadStatus.KeyNotFound;
            }
            using (Stream data = entry.Open())
            {
                data.CopyTo(stream);
            }
            return ReadStatus.Ok;
        }

        public ICollection<string> ReadAllKeys()
        {
            return Container.Keys(archive);
        }

        public void Dispose()
        {
            archive?.Dispose();
        }
    }
}
