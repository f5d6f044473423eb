/*
 * Treats two entity relationships as the same when EntityMasterIdComparer matches their parents
 * and their children, and their association types are equal. Entities are therefore matched
 * through that comparer rather than through their own Equals. The hash is built from the same
 * three parts, with the entity parts hashed by EntityMasterIdComparer. Relationships that this
 * class calls equal then get equal hashes, as long as that comparer keeps its own equality and
 * hash in step. Explicit interface members forward to the static methods.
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
    public class EntityRelationshipMasterIdComparer : IEqualityComparer<IEntityRelationship>
    {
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

            return EntityMasterIdComparer.Equals(er1P, er2P) &&
                   EntityMasterIdComparer.Equals(er1C, er2C) &&
                   er1T == er2T;
        }

        /// <summary>
        /// A null relationship throws ArgumentNullException, as Equals does.
        /// </summary>
        public static int GetHashCode(IEntityRelationship er)
        {
            if (er == null)
                throw new ArgumentNullException("er");

            IEntity parent = er.Parent;
            IEntity child = er.Child;
            AssociationType associationType = er.AssociationType;

            HashCodeGenerator hashCodeGenerator = new HashCodeGenerator();

            hashCodeGenerator.AddHashCode(EntityMasterIdComparer.GetHashCode(parent));
            hashCodeGenerator.AddHashCode(EntityMasterIdComparer.GetHashCode(child));
            hashCodeGenerator.AddToHash(associationType);
            return hashCodeGenerator.HashCode;
        }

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
