using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EqualityComparers
{
    /// <summary>
    /// Compare two IEntity objects and return if they are equal or not. If the <i>LinkInfo</i> is <c>null</c>, then the EntityMasterIdProperty is evaluated instead.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class EntityMasterIdComparer : IEqualityComparer<IEntity>
    {
        /// <summary>
        /// Compare the two give IEntity objects and return if they are equal.
        /// </summary>
        /// <param name="ent1">The first IEntity.</param>
        /// <param name="ent2">The second IEntity.</param>
        /// <returns><c>True</c> if the two objects are equal; otherwise <c>false</c>.</returns>
        public static bool Equals(IEntity ent1, IEntity ent2)
        {
            // Entities match by LinkId when both carry LinkInfo and by EntityMasterId when neither
            // does; one with and one without never match.
            bool equal = false;
            if ((ent1.LinkInfo == null && ent2.LinkInfo != null) ||
                (ent1.LinkInfo != null && ent2.LinkInfo == null))
            {
                equal = false;
            }
            else if ((ent1.LinkInfo != null) && (ent2.LinkInfo != null))
            {
                equal = ent1.LinkInfo.LinkId == ent2.LinkInfo.LinkId;
            }
            else
            {
                equal = ent1.EntityMasterId == ent2.EntityMasterId;
            }

            return equal;
        }

        /// <summary>
        /// Calculates the hash code for the given IEntity.
        /// </summary>
        /// <param name="entity">The <i>IEntity</i> to evaluate.</param>
        /// <returns>The hash code as an <i>Int32</i> for the given IEntity.</returns>
        public static int GetHashCode(IEntity entity)
        {
            // Hashes the same value Equals compares, so equal entities always share a hash code.
            return (entity.LinkInfo != null) ? entity.LinkInfo.LinkId.GetHashCode() : entity.EntityMasterId.GetHashCode();
        }

        /// <summary>
        /// Explicit implementations hand off to the static methods so the comparer can be passed to
        /// LINQ and collections.
        /// </summary>
        bool IEqualityComparer<IEntity>.Equals(IEntity ent1, IEntity ent2)
        {
            return Equals(ent1, ent2);
        }

        int IEqualityComparer<IEntity>.GetHashCode(IEntity entity)
        {
            return GetHashCode(entity);
        }
    }
}
