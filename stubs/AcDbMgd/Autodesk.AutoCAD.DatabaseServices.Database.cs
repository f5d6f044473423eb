// Stands in for the CAD host's database API (Autodesk.AutoCAD.DatabaseServices.Database): a
// drawing database that holds a block table by name. Reading a drawing file only checks that the
// file is there (the drawing format is the host's); inserting a database as a block defines the
// block once and hands out its id, and inserting under the same name again redefines that block;
// the block table lists the blocks so defined, and a transaction opens them by id.
// Also transactions (they record commit or abort; no undo is kept) and a view record (size and UCS),
// the viewport table with the active viewport (no sun set) and the angle settings ANGBASE/ANGDIR.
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
                objects.Add(id, new BlockTableRecord(id, blockName));
            }
            return id;
        }

        // The objects of every open database by id (ids are unique across databases), read by Transaction.GetObject.
        internal static readonly Dictionary<ObjectId, DBObject> objects = new Dictionary<ObjectId, DBObject>();
        private ObjectId blockTableId;
        private readonly TransactionManager transactionManager = new TransactionManager();

        /// <summary>The id of the drawing's block table, which enumerates the ids of its block definitions.</summary>
        public ObjectId BlockTableId
        {
            get
            {
                if (blockTableId.IsNull)
                {
                    blockTableId = new ObjectId(System.Threading.Interlocked.Increment(ref lastHandle));
                    objects.Add(blockTableId, new BlockTable(blockTableId, blocks.Values));
                }
                return blockTableId;
            }
        }

        public TransactionManager TransactionManager
        {
            get { return transactionManager; }
        }

        private ObjectId viewportTableId;

        /// <summary>The id of the drawing's viewport table: it holds the active viewport ("*Active"), which has no sun
        /// until one is set.</summary>
        public ObjectId ViewportTableId
        {
            get
            {
                if (viewportTableId.IsNull)
                {
                    ObjectId activeId = new ObjectId(System.Threading.Interlocked.Increment(ref lastHandle));
                    objects.Add(activeId, new ViewportTableRecord(activeId));
                    viewportTableId = new ObjectId(System.Threading.Interlocked.Increment(ref lastHandle));
                    objects.Add(viewportTableId, new ViewportTable(viewportTableId, "*Active", activeId));
                }
                return viewportTableId;
            }
        }

        /// <summary>ANGBASE: the direction of angle 0, in degrees (east unless set).</summary>
        public double Angbase { get; set; }

        /// <summary>ANGDIR: true when angles run clockwise (counterclockwise unless set).</summary>
        public bool Angdir { get; set; }

        public void Dispose()
        {
        }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Hands out transactions; the stand-in database keeps no undo, so a transaction only records
    /// whether it was committed or aborted.</summary>
    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        public bool IsCommitted { get; private set; }

        public bool IsAborted { get; private set; }

        public void Commit()
        {
            IsCommitted = true;
        }

        public void Abort()
        {
            IsAborted = true;
        }

        /// <summary>Opens an object of a database by its id.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            DBObject obj;
            if (!Database.objects.TryGetValue(id, out obj))
                throw new InvalidOperationException("The object id is not in an open database.");
            return obj;
        }

        public void Dispose()
        {
            if (!IsCommitted)
                IsAborted = true;
        }
    }

    public enum OpenMode
    {
        ForRead,
        ForWrite,
        ForNotify
    }

    /// <summary>An object of a drawing database, known by its id.</summary>
    public abstract class DBObject
    {
        protected DBObject(ObjectId id)
        {
            ObjectId = id;
        }

        public ObjectId ObjectId { get; private set; }
    }

    /// <summary>A drawing's block table: the ids of its block definitions.</summary>
    public class BlockTable : DBObject, IEnumerable<ObjectId>
    {
        private readonly IEnumerable<ObjectId> records;

        internal BlockTable(ObjectId id, IEnumerable<ObjectId> records) : base(id)
        {
            this.records = records;
        }

        public IEnumerator<ObjectId> GetEnumerator()
        {
            return records.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A block definition of a drawing, by name (the stand-in keeps no entities in it).</summary>
    public class BlockTableRecord : DBObject
    {
        internal BlockTableRecord(ObjectId id, string name) : base(id)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>A drawing's viewport table: the ids of its viewport records by name.</summary>
    public class ViewportTable : DBObject
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        internal ViewportTable(ObjectId id, string name, ObjectId recordId) : base(id)
        {
            records.Add(name, recordId);
        }

        public ObjectId this[string key]
        {
            get
            {
                ObjectId recordId;
                if (!records.TryGetValue(key, out recordId))
                    throw new KeyNotFoundException("The viewport table holds no record named " + key + ".");
                return recordId;
            }
        }
    }

    /// <summary>A viewport of the drawing, with the id of its sun (null while the viewport has none).</summary>
    public class ViewportTableRecord : DBObject
    {
        internal ViewportTableRecord(ObjectId id) : base(id)
        {
        }

        public ObjectId SunId { get; internal set; }
    }

    /// <summary>The sun of a viewport: its altitude and azimuth in degrees.</summary>
    public class Sun : DBObject
    {
        internal Sun(ObjectId id) : base(id)
        {
        }

        public double Altitude { get; set; }

        public double Azimuth { get; set; }
    }

    /// <summary>A view of the drawing: its size and its coordinate system (world axes unless set).</summary>
    public class ViewTableRecord : IDisposable
    {
        public ViewTableRecord()
        {
            Ucs = new Autodesk.AutoCAD.Geometry.CoordinateSystem3d(
                new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0),
                new Autodesk.AutoCAD.Geometry.Vector3d(1, 0, 0),
                new Autodesk.AutoCAD.Geometry.Vector3d(0, 1, 0));
        }

        public double Width { get; set; }

        public double Height { get; set; }

        public Autodesk.AutoCAD.Geometry.CoordinateSystem3d Ucs { get; set; }

        public void Dispose()
        {
        }
    }
}
