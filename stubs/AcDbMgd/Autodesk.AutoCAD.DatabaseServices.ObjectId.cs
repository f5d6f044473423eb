// Stands in for the CAD host's database API (Autodesk.AutoCAD.DatabaseServices.ObjectId): the id
// of an object in a drawing database, here the number the database stand-in hands out.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial struct ObjectId : System.IEquatable<ObjectId>
    {
        private readonly long handle;

        internal ObjectId(long handle)
        {
            this.handle = handle;
        }

        public static ObjectId Null
        {
            get { return new ObjectId(0); }
        }

        public bool IsNull
        {
            get { return handle == 0; }
        }

        /// <summary>True when the id names an object of an open database.</summary>
        public bool IsValid
        {
            get { return !IsNull && Database.objects.ContainsKey(this); }
        }

        public bool Equals(ObjectId other)
        {
            return handle == other.handle;
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectId && Equals((ObjectId)obj);
        }

        public override int GetHashCode()
        {
            return handle.GetHashCode();
        }

        public static bool operator ==(ObjectId a, ObjectId b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ObjectId a, ObjectId b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return "(" + handle + ")";
        }
    }
}
