// Stands in for the CAD host's database API (Autodesk.AutoCAD.DatabaseServices.Database): a
// drawing database that holds a block table by name. Reading a drawing file only checks that the
// file is there (the drawing format is the host's); inserting a database as a block defines the
// block once and hands out its id, and inserting under the same name again redefines that block.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class Database : IDisposable
    {
        private static long lastHandle;
        private readonly Dictionary<string, ObjectId> blocks = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
        }

        public string Filename { get; private set; }

        public void ReadDwgFile(string fileName, FileShare mode, bool allowCPConversion, string password)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The drawing file was not found.", fileName);
            Filename = fileName;
        }

        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            if (string.IsNullOrEmpty(blockName))
                throw new ArgumentNullException("blockName");
            if (dataBase == null)
                throw new ArgumentNullException("dataBase");
            ObjectId id;
            if (!blocks.TryGetValue(blockName, out id))
            {
                id = new ObjectId(System.Threading.Interlocked.Increment(ref lastHandle));
                blocks.Add(blockName, id);
            }
            return id;
        }

        public void Dispose()
        {
        }
    }
}
