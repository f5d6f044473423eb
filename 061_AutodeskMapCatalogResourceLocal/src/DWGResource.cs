using System.IO;
using System.Collections.Generic;
using Autodesk.Map.Catalog.Resource.Utility;
using Autodesk.Map.Metadata;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Represents dwg resource in local storage.
    /// </summary>
    public class DWGResource : Resource
    {
        #region Constructor.
        /// <summary>
        /// Constructs <see cref="DWGResource"/> with specified storage and full path.
        /// </summary>
        /// <param name="storage">The specified storage.</param>
        /// <param name="fullPath">The full path.</param>
        internal DWGResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.DWG)
        {
            // The identifier is the path relative to the storage host folder with forward slashes,
            // so every child resource must be built with the same storage.
            this._identifer = LocalUtil.FormIdentifier(storage, fullPath);
            // The display name keeps the extension, so "site.dwg" is shown as "site.dwg" and is
            // also the metadata key name.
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
                // Every storage action is advertised; copy, move and delete are carried out on the
                // file system by the storage.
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
                // A drawing is shown as a leaf; its contents are never listed as sub resources.
                return false;
            }
        }

        #endregion

        #region <<Override Methods>>

        protected override void OnInitialize()
        {
            // The item list is always empty but never null, so callers can enumerate it without a
            // check.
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
            return "DWG file in local";
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// The attributes come from the shared file helper, so a drawing gets the same set as any
        /// other single file.
        /// </summary>
        internal IDictionary<string, object> GetResourceAttributes()
        {
            return LocalUtil.GetResourceAttributes(this);
        }
        #endregion
    }
}
