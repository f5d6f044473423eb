/*
 * Decides whether two entity relationships are the same by comparing their parent, child and
 * association type, using each entity's own Equals, and builds a hash from the same three values.
 * The static methods hold the logic, and the explicit interface members forward to them so an
 * instance can be passed wherever an IEqualityComparer is needed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.EqualityComparers
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class EntityRelationshipEntityComparer : IEqualityComparer<IEntityRelationship>
    {
        /// <summary>
        /// Neither argument may be null: a null relationship throws ArgumentNullException instead
        /// of being compared.
        /// </summary>
        public static bool Equals(IEntityRelationship er1, IEntityRelationship er2)
        {
            if (er1 == null)
                throw new ArgumentNullException("er1");

            if (er2 == null)
                throw new ArgumentNullException("er2");

            IEntity er1P = er1.Parent;
            IEntity er1C = er1.Child;
            AssociationType er1T = er1.AssociationType;

            IEntity er2P = er2.Parent;
            IEntity er2C = er2.Child;
            AssociationType er2T = er2.AssociationType;

            return er1P.Equals(er2P) &&
                   er1C.Equals(er2C) &&
                   er1T == er2T;
        }

        public static int GetHashCode(IEntityRelationship er)
        {
            if (er == null)
                throw new ArgumentNullException("er");

            IEntity parent = er.Parent;
            IEntity child = er.Child;
            AssociationType associationType = er.AssociationType;

            return HashCodeUtil.GenerateHashCode(parent, child, associationType);
        }

        /// <summary>
        /// This is an explicit implementation, so callers see only the static pair, while
        /// collections that hold this comparer still reach the same logic.
        /// </summary>
        bool IEqualityComparer<IEntityRelationship>.Equals(IEntityRelationship er1, IEntityRelationship er2)
        {
            return Equals(er1, er2);
        }

        int IEqualityComparer<IEntityRelationship>.GetHashCode(IEntityRelationship er)
        {
            return GetHashCode(er);
        }
    }
}
