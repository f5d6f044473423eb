/*
 * Event data for storage connect and disconnect notifications, carrying the raising storage, set
 * once at construction and read-only afterwards.
 */
using System;

namespace Autodesk.Map.Catalog.Resource
{
    public class ResourceStorageEventArgs : EventArgs
    {
        private IResourceStorage _storage;

        public IResourceStorage Storage
        {
            get { return _storage; }
        }

        public ResourceStorageEventArgs(IResourceStorage storage)
        {
            _storage = storage;
        }
    }
}
