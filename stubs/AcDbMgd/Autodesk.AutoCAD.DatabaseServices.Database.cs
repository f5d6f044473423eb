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
        internal static long lastHandle;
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
                    ObjectId modelSpaceId = new ObjectId(System.Threading.Interlocked.Increment(ref lastHandle));
                    blocks.Add(BlockTableRecord.ModelSpace, modelSpaceId);
                    objects.Add(modelSpaceId, new BlockTableRecord(modelSpaceId, BlockTableRecord.ModelSpace) { Database = this });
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

        /// <summary>Whether changes are recorded for undo (on unless switched off).</summary>
        public bool UndoRecording { get; private set; } = true;

        public void DisableUndoRecording(bool disable)
        {
            UndoRecording = !disable;
        }

        /// <summary>TILEMODE: true while the model space is the current space.</summary>
        public bool TileMode { get; set; } = true;

        public event ObjectEventHandler ObjectModified;
        public event ObjectErasedEventHandler ObjectErased;
        public event DatabaseIOEventHandler BeginSave;
        public event DatabaseIOEventHandler SaveComplete;
        public event System.EventHandler AbortSave;

        /// <summary>Tells the listeners that an object of this database changed.</summary>
        public void RaiseObjectModified(DBObject dbObject)
        {
            if (ObjectModified != null)
                ObjectModified(this, new ObjectEventArgs(dbObject));
        }

        internal void RaiseObjectErased(DBObject dbObject, bool erased)
        {
            if (ObjectErased != null)
                ObjectErased(this, new ObjectErasedEventArgs(dbObject, erased));
        }

        /// <summary>Saves the drawing under a name: the stand-in writes no drawing, it tells the listeners only.</summary>
        public void SaveAs(string fileName)
        {
            if (BeginSave != null)
                BeginSave(this, new DatabaseIOEventArgs(fileName));
            Filename = fileName;
            if (SaveComplete != null)
                SaveComplete(this, new DatabaseIOEventArgs(fileName));
        }

        public void Dispose()
        {
        }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void LayoutEventHandler(object sender, LayoutEventArgs e);

    public class LayoutEventArgs : EventArgs
    {
        public LayoutEventArgs(string layoutName)
        {
            Name = layoutName;
        }

        public string Name { get; private set; }
    }

    /// <summary>Switches the current layout (the model space or a paper space layout) and tells its listeners.</summary>
    public class LayoutManager
    {
        private static readonly LayoutManager current = new LayoutManager();

        public static LayoutManager Current
        {
            get { return current; }
        }

        public string CurrentLayout { get; private set; } = "Model";

        public event LayoutEventHandler LayoutSwitched;

        public void SetCurrentLayout(string newName)
        {
            CurrentLayout = newName;
            if (LayoutSwitched != null)
                LayoutSwitched(this, new LayoutEventArgs(newName));
        }
    }
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);
    public delegate void DatabaseIOEventHandler(object sender, DatabaseIOEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject dbObject)
        {
            DBObject = dbObject;
        }

        public DBObject DBObject { get; private set; }
    }

    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject dbObject, bool erased) : base(dbObject)
        {
            Erased = erased;
        }

        public bool Erased { get; private set; }
    }

    public class DatabaseIOEventArgs : EventArgs
    {
        public DatabaseIOEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Hands out transactions; the stand-in database keeps no undo, so a transaction only records
    /// whether it was committed or aborted.</summary>
    public class TransactionManager
    {
        private readonly List<Transaction> transactions = new List<Transaction>();

        public Transaction StartTransaction()
        {
            Transaction transaction = new Transaction();
            transactions.Add(transaction);
            transaction.Ended = t => transactions.Remove(t);
            return transaction;
        }

        /// <summary>The innermost transaction still open, or null.</summary>
        public Transaction TopTransaction
        {
            get { return transactions.Count == 0 ? null : transactions[transactions.Count - 1]; }
        }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return Transaction.Open(id, false);
        }

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            return Transaction.Open(id, openErased);
        }
    }

    public class Transaction : IDisposable
    {
        public bool IsCommitted { get; private set; }

        public bool IsAborted { get; private set; }

        internal Action<Transaction> Ended;

        public void Commit()
        {
            IsCommitted = true;
            if (Ended != null)
                Ended(this);
        }

        public void Abort()
        {
            IsAborted = true;
            if (Ended != null)
                Ended(this);
        }

        /// <summary>Opens an object of a database by its id.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return Open(id, false);
        }

        /// <summary>Opens an object by its id; an erased object only when asked to.</summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            return Open(id, openErased);
        }

        internal static DBObject Open(ObjectId id, bool openErased)
        {
            DBObject obj;
            if (!Database.objects.TryGetValue(id, out obj))
                throw new InvalidOperationException("The object id is not in an open database.");
            if (obj.IsErased && !openErased)
                throw new InvalidOperationException("The object is erased.");
            return obj;
        }

        /// <summary>Takes a new object, appended to a database, into the transaction.</summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Dispose()
        {
            if (!IsCommitted && !IsAborted)
                Abort();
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
        protected DBObject()
        {
        }

        protected DBObject(ObjectId id)
        {
            ObjectId = id;
        }

        public ObjectId ObjectId { get; internal set; }

        /// <summary>The database that holds the object; null until it is appended to one.</summary>
        public Database Database { get; internal set; }

        public bool IsErased { get; private set; }

        public void Erase()
        {
            Erase(true);
        }

        /// <summary>Erases the object, or brings an erased one back; its database tells its listeners.</summary>
        public void Erase(bool erasing)
        {
            IsErased = erasing;
            if (Database != null)
                Database.RaiseObjectErased(this, erasing);
        }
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

        /// <summary>The id of the block definition of the given name.</summary>
        public ObjectId this[string key]
        {
            get
            {
                foreach (ObjectId recordId in records)
                {
                    if (string.Equals(((BlockTableRecord)Database.objects[recordId]).Name, key, StringComparison.OrdinalIgnoreCase))
                        return recordId;
                }
                throw new KeyNotFoundException("The block table holds no record named " + key + ".");
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A block definition of a drawing, by name (the stand-in keeps no entities in it).</summary>
    public class BlockTableRecord : DBObject
    {
        public const string ModelSpace = "*Model_Space";

        private ObjectId drawOrderTableId;

        internal BlockTableRecord(ObjectId id, string name) : base(id)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Adds an entity to this block of its database, on top of the draw order, and hands out its new id.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            entity.ObjectId = new ObjectId(System.Threading.Interlocked.Increment(ref Database.lastHandle));
            entity.Database = Database;
            Database.objects.Add(entity.ObjectId, entity);
            DrawOrder.Add(entity.ObjectId);
            return entity.ObjectId;
        }

        private DrawOrderTable DrawOrder
        {
            get
            {
                if (drawOrderTableId.IsNull)
                {
                    drawOrderTableId = new ObjectId(System.Threading.Interlocked.Increment(ref Database.lastHandle));
                    Database.objects.Add(drawOrderTableId, new DrawOrderTable(drawOrderTableId));
                }
                return (DrawOrderTable)Database.objects[drawOrderTableId];
            }
        }

        /// <summary>The id of the table that holds the order in which the block's entities are drawn.</summary>
        public ObjectId DrawOrderTableId
        {
            get { return DrawOrder.ObjectId; }
        }
    }

    /// <summary>The order in which a block's entities are drawn, the last one on top.</summary>
    public class DrawOrderTable : DBObject
    {
        private readonly List<ObjectId> order = new List<ObjectId>();

        internal DrawOrderTable(ObjectId id) : base(id)
        {
        }

        internal void Add(ObjectId id)
        {
            order.Add(id);
        }

        /// <summary>The entities' ids from bottom to top.</summary>
        public ObjectIdCollection GetFullDrawOrder(byte honorSortentsMask)
        {
            ObjectIdCollection ids = new ObjectIdCollection();
            ids.AddRange(order);
            return ids;
        }

        public void MoveToTop(ObjectIdCollection objectIds)
        {
            foreach (ObjectId id in objectIds)
            {
                order.Remove(id);
                order.Add(id);
            }
        }
    }

    public class ObjectIdCollection : List<ObjectId>
    {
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

        /// <summary>The view's centre, in the view's own coordinates.</summary>
        public Autodesk.AutoCAD.Geometry.Point2d CenterPoint { get; set; }

        /// <summary>The direction from the target to the camera (top view unless set).</summary>
        public Autodesk.AutoCAD.Geometry.Vector3d ViewDirection { get; set; } = new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1);

        public Autodesk.AutoCAD.Geometry.Point3d Target { get; set; }

        /// <summary>The view's twist angle in radians.</summary>
        public double ViewTwist { get; set; }

        public void Dispose()
        {
        }
    }
}
