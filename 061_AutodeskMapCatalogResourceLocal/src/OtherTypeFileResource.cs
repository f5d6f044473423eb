using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Map.Catalog.Resource;
using Autodesk.Map.Metadata.Common;
using Autodesk.Map.Metadata.Ext;
using Autodesk.Map.Metadata.Common.Collections;

namespace Autodesk.Map.Catalog.Resource.Local
{
    /// <summary>
    /// Class to handle other files
    /// </summary>
    public class OtherTypeFileResource : Resource
    {
        internal OtherTypeFileResource(LocalResourceStorage storage, string fullPath)
            : base(storage, null, ResourceType.OtherTypeFile)
        {
            // Identifier comes from the storage and full path; display name is only the file name
            // with extension, without the folder.
            _identifer = LocalUtil.FormIdentifier(storage, fullPath);
            _displayName = new FileInfo(fullPath).Name;
        }

        /// <summary>
        /// Capabilities
        /// </summary>
        public override int Capabilities
        {
            get 
            {
                ResourceStorageCapability capability = (ResourceStorageCapability.SUPPORT_SEARCH |
                    ResourceStorageCapability.SUPPORT_LIST |
                    ResourceStorageCapability.SUPPORT_STORE |
                    ResourceStorageCapability.SUPPORT_REMOVE);
                return (int)capability;
            }
        }


        /// <summary>
        /// Whether or not has children 
        /// </summary>
        public override bool HasChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Implement the abstract method
        /// </summary>
        protected override void OnInitialize()
        {
            // This resource never has children, so the collection stays empty; it exists so Items
            // never returns null after initialization.
            _items = new GenericCollection<IComposite>();
        }

        /// <summary>
        /// Items
        /// </summary>
        public override GenericCollection<IComposite> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Implement the CIP type based resource implementation
        /// </summary>
        public override string GetCIPType()
        {
            return "Other type file in local";
        }

        #region Metadata related
        /// <summary>
        /// Retrieve the resource related meta data
        /// </summary>
        internal IDictionary<string, Object> GetResourceAttributes()
        {
            // Metadata for this type comes entirely from the shared LocalUtil helper rather than
            // from reading the file here.
            return LocalUtil.GetResourceAttributes(this);
        }
        #endregion
    }
}
