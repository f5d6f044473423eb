using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    #pragma warning disable 1591
    /// <summary>
    /// Represents the link information for a given IEntity type.
    /// </summary>
    public class Link
    {
        /// <summary>
        /// Link data attached to an entity; equality is by LinkId alone.
        /// </summary>
        public Link(IEntity parent, long linkId, string linkNumber, long targetId, string targetEntityClassId)
        {
            this.Parent = parent;
            this.LinkId = linkId;
            this.LinkNumber = linkNumber;
            this.TargetId = targetId;
            this.TargetEntityClassId = targetEntityClassId;
        }

        /// <summary>
        /// Copies fields one to one; the Parent entity is shared, not copied.
        /// </summary>
        public Link(Link src) : this(src.Parent, src.LinkId, src.LinkNumber, src.TargetId, src.TargetEntityClassId)
        {
        }

        /// <summary>
        /// Returns the parent IEntity that this Link info is associated with. 
        /// </summary>
        public IEntity Parent { get; set; }

        /// <summary>
        /// Gets the link id.
        /// </summary>
        public long LinkId { get; private set; }

        /// <summary>
        /// Gets the link number.
        /// </summary>
        public string LinkNumber { get; private set; }

        /// <summary>
        /// Gets the Target Entity Id.
        /// </summary>
        public long TargetId { get; private set; }

        /// <summary>
        /// Gets the Target Entity Class Id.
        /// </summary>
        public string TargetEntityClassId { get; private set; }
        
        #region System.Object overrides
        public override int GetHashCode()
        {
            return this.LinkId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var otherLink = obj as Link;
            if (otherLink == null)
                return false;
            // Only LinkId is compared; number, target and parent are ignored.
            return (this.LinkId.Equals(otherLink.LinkId));
        }
        #endregion

    }
    #pragma warning restore 1591
}
