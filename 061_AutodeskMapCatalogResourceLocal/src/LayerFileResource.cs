using System.IO;
using System.Collections.Generic;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Represents layer file resource in local storage.
    /// </summary>
    public class LayerFileResource : Resource
    {
        #region Constructor.
        /// <summary>
        /// Constructs <see cref="LayerFileResource"/> with specified storage and full path.
        /// </summary>
        /// <param name="storage">The specified storage.</param>
        /// <param name="fullPath">The full path.</param>
        internal LayerFileResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.LayerFile)
        {
            // Relative, slash-separated identifier shared by all resources of this storage.
            this._identifer = LocalUtil.FormIdentifier(storage, fullPath);
            this._displayName = new FileInfo(fullPath).Name;
        }
        #endregion

        #region <<Override Properties>>

        /// <summary>
        /// Gets a value which indicates what actions on the resource are supported.
        /// </summary>
        public override int Capabilities
        {
            get
            {
                return (int)ResourceStorageCapability.All;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the resource has sub resources.
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                // A layer file is shown as a leaf.
                return false;
            }
        }

        #endregion

        #region <<Override Methods>>

        protected override void OnInitialize()
        {
            // The empty item list lets callers enumerate without a null check.
            this._items = new GenericCollection<IComposite>();
        }

        #endregion

        #region Override Properties

        /// <summary>
        /// Gets the underlying resources composing this resource.
        /// </summary>
        public override GenericCollection<IComposite> Items
        {
            get
            {
                return this._items;
            }
        }

        #endregion

        #region Override Mehtods

        /// <summary>
        /// Gets the CIP type.
        /// </summary>
        /// <returns>The CIP type description.</returns>
        public override string GetCIPType()
        {
            return "Layer file in local";
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Uses the shared single-file attribute set.
        /// </summary>
        internal IDictionary<string, object> GetResourceAttributes()
        {
            return LocalUtil.GetResourceAttributes(this);
        }
        #endregion
    }
}
