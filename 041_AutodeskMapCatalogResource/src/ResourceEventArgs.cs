/*
 * Event data for resource notifications, carrying the affected resource and its
 * ResourceModifyAction, both fixed at construction and read-only, so one handler type can tell
 * each stage apart.
 */
using System;

namespace Autodesk.Map.Catalog.Resource
{
    public class ResourceEventArgs : EventArgs
    {
        private Resource _resource;
        private ResourceModifyAction _action;

        public Resource Source
        {
            get { return _resource;}
        }

        public ResourceModifyAction Action
        {
            get { return _action;  }
        }

        public ResourceEventArgs(Resource source, ResourceModifyAction action)
        {
            _resource = source;
            _action = action;
        }

    }
}
