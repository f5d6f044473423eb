using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    /// <summary>
    /// Represents the different vault server products that a VDF application could
    /// be running against.
    /// </summary>
    public class VaultProductRequirements
    {
        /// <summary>
        /// Every instance exposes the same four shared VaultProduct objects, so setting Requirement
        /// through one instance changes it for all instances.
        /// </summary>
        public VaultProductRequirements()
        {
            Vault = VaultProduct.Vault;
            Workgroup = VaultProduct.Workgroup;
            Collaboration = VaultProduct.Collaboration;
            Professional = VaultProduct.Professional;
        }
        public VaultProduct Vault { get; private set; }
        public VaultProduct Workgroup { get; private set; }
        public VaultProduct Collaboration { get; private set; }
        public VaultProduct Professional { get; private set; }
    }

    public class VaultProduct
    {
        /// <summary>
        /// The constructor is private, so only the four static products below can exist. Each
        /// starts as Rejects, and a server product is accepted only after its Requirement has been
        /// changed.
        /// </summary>
        VaultProduct(string id, string name)
        {
            ID = id;
            Name = name;
            Requirement = Requirements.Rejects;
        }

        /// <summary>
        /// Describes whether the associated vault server product is accepted, prefered, or rejected
        /// when establishing a server connection
        /// </summary>
        public enum Requirements
        {
            /// <summary>
            /// The associated vault server product will be accepted when establishing a server connection
            /// </summary>
            Accepts,
            /// <summary>
            /// The associated vault server product will be prefered when establishing a server connection.
            /// A connection to other server products will be made only after a connection to the prefered
            /// product cannot be established.
            /// </summary>
            Requires,
            /// <summary>
            /// The associated vault product will be rejected when establishing a server connection
            /// </summary>
            Rejects,
        }

        /// <summary>
        /// This is the only mutable member. Equals and GetHashCode ignore it, so two products with
        /// different requirements still compare equal when their IDs match.
        /// </summary>
        public Requirements Requirement { get; set; }
        public string Name { get; private set; }
        public string ID { get; private set; }

        /// <summary>
        /// Equality rests only on ID, not on the display Name, which comes from localized resources
        /// and may differ between cultures.
        /// </summary>
        public override bool Equals(object obj)
        {
            VaultProduct vp = obj as VaultProduct;

            if (vp == null)
                return false;

            return ID.Equals(vp.ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// The ID strings are the product identifiers compared by Equals. Changing one makes it no
        /// longer match the product it stood for.
        /// </summary>
        internal static VaultProduct Vault = new VaultProduct("Autodesk.Vault", Resource.AppNameVault);
        internal static VaultProduct Workgroup = new VaultProduct("Autodesk.VaultPro", Resource.AppNameVaultWorkgroup);
        internal static VaultProduct Collaboration = new VaultProduct("Autodesk.VaultCollaboration", Resource.AppNameVaultCollab);
        internal static VaultProduct Professional = new VaultProduct("Autodesk.Productstream", Resource.AppNameVaultMfg);
    }
}
