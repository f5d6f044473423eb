/*
 * Describes one coordinate system by SRID, name and well-known text. The WKT is held behind a
 * delegate, so it is produced only when Wkt is read. Equality compares name and WKT ordinally and
 * ignores the Id, so two descriptions with different SRIDs but the same definition count as equal.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerCsDescription : ICsDescription, IEquatable<ICsDescription>
    {
        private readonly long id;
        private readonly string name;
        /// <summary>
        /// A delegate that yields the WKT text; Wkt invokes it on every read, and whether a result
        /// is reused depends on the instance passed in.
        /// </summary>
        private readonly Autodesk.Map.IM.Tools.Delegates.Lazy<string> wkt;

        public SqlServerCsDescription(long id, [NotNull] ICoordinateSystem coordinateSystem)
        {
            if (coordinateSystem == null)
                throw new ArgumentNullException("coordinateSystem");

            this.id = id;
            this.name = coordinateSystem.Name;
            // The lambda keeps the coordinate system object alive, and its WKT property is read
            // only when Wkt is first requested.
            this.wkt = new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => coordinateSystem.WKT);
        }

        /// <summary>
        /// Used when the WKT comes from the database or is built by name later, so the caller
        /// decides whether the delegate caches.
        /// </summary>
        internal SqlServerCsDescription(long id, string name, [NotNull] Autodesk.Map.IM.Tools.Delegates.Lazy<string> wkt)
        {
            this.id = id;
            this.name = name;
            this.wkt = wkt;
        }

        #region ICsDescription Members

        public long Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Wkt
        {
            get { return wkt.Invoke(); }
        }

        #endregion

        #region IEquatable<ICsDescription> Members

        /// <summary>
        /// Reading Wkt on both sides can trigger WKT generation for either description, so
        /// comparing descriptions may be costly.
        /// </summary>
        public bool Equals(ICsDescription other)
        {
            if (other == null)
                return false;

            return ReferenceEquals(this, other)
                   || (name.Equals(other.Name, StringComparison.Ordinal) && Wkt.Equals(other.Wkt, StringComparison.Ordinal));
        }

        #endregion

        public override bool Equals(object obj)
        {
            ICsDescription osCsDesc = obj as ICsDescription;
            return (osCsDesc != null) && Equals(osCsDesc);
        }

        /// <summary>
        /// Only the name is hashed, which stays consistent with Equals because equal descriptions
        /// always share a name; a null or empty name hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (!string.IsNullOrEmpty(name))
                return name.GetHashCode();
            return 0;
        }
    }
}
