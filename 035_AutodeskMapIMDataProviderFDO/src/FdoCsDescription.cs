/*
 * Immutable coordinate system description holding an id, a name and WKT text; equality uses the id
 * when both sides are of this type and an ordinal WKT comparison otherwise.
 */
using System;

using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    internal class FdoCsDescription : ICsDescription
    {
        #region Fields
        private readonly long id;
        private readonly string name;
        private readonly string wkt;
        #endregion

        #region Constructors
        internal FdoCsDescription(long idArg, string nameArg, string wktArg)
        {
            this.id = idArg;
            this.name = nameArg;
            this.wkt = wktArg;
        }
        #endregion

        #region ICsDescription Members

        public long Id
        {
            get { return this.id; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Wkt
        {
            get { return this.wkt; }
        }
        #endregion

        #region IEquatable<ICsDescription> Members

        /// <summary>
        /// Two FdoCsDescription objects with the same Id are equal even if their names or WKT
        /// differ; with other implementations only the WKT is compared, case-sensitively.
        /// </summary>
        public bool Equals(ICsDescription other)
        {
            if (other == null)
            {
                return false;
            }
            FdoCsDescription fdocs = other as FdoCsDescription;
            if (fdocs != null)
            {
                return this.Id == fdocs.Id;
            }
            return String.Equals(this.Wkt, other.Wkt, StringComparison.Ordinal);
        }
        #endregion
        #region Overrides
        public override bool Equals(object obj)
        {
            ICsDescription cs = obj as ICsDescription;
            // Objects that are not ICsDescription, including null, are never equal.
            return cs != null && Equals(cs);
        }

        public override int GetHashCode()
        {
            // The hash uses only the id, matching the id comparison between two instances of this
            // type.
            return id.GetHashCode();
        }

        public override string ToString()
        {
            // Returns the name as it was given, which may be null.
            return Name;
        }
        #endregion
    }
}
