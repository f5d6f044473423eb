/*
 * Stores and looks up one ViewSupport per TBConnection in the connection's UserTags, under a
 * UserTagKey built from the ViewSupport type. RegisterViewSupport replaces any earlier entry.
 * GetViewSupport returns the stored object, or null when none has been registered.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Map
{
    internal static class Extensions
    {
        internal static ViewSupport GetViewSupport(this TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Register and lookup both build the key from the same type, which is what lets a
            // lookup find the registered entry.
            UserTagKey viewSupportKey = new UserTagKey(typeof(ViewSupport));
            ViewSupport viewSupport;
            if (connection.UserTags.TryGetValue<ViewSupport>(viewSupportKey, out viewSupport))
            {
                return viewSupport;
            }
            return null;
        }

        internal static void RegisterViewSupport(this TBConnection connection, ViewSupport viewSupport)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (viewSupport == null)
            {
                throw new ArgumentNullException("viewSupport");
            }

            UserTagKey viewSupportKey = new UserTagKey(typeof(ViewSupport));
            // Removing first means a repeated registration replaces the earlier object.
            connection.UserTags.Remove(viewSupportKey);
            connection.UserTags.Add(viewSupportKey, viewSupport, false);
        }
    }
}
