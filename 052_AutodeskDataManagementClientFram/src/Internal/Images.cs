/*
 * Maps ImageIds values to bitmap resources through a static ImageCache whose loader is
 * GetImageFromResource, so every lookup goes through the cache rather than straight to the
 * resources.
 */
using System;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    internal static class Images
    {
        /// <summary>
        /// Static readonly, so one cache keyed by ImageIds serves all callers for the lifetime of
        /// the type.
        /// </summary>
        private static readonly Autodesk.DataManagement.Client.Framework.Internal.ImageCache<ImageIds> m_imageCache = new Autodesk.DataManagement.Client.Framework.Internal.ImageCache<ImageIds>(GetImageFromResource);
        internal static Image GetImage(ImageIds id)
        {
            return m_imageCache.GetImage(id);
        }

        private static Image GetImageFromResource(ImageIds id)
        {
            // The attachment and folder images come from the Vault library's Resource class, and
            // Pin and Unpin come from this assembly's Resource.
            switch (id)
            {
                case ImageIds.Attachments:
                    return Autodesk.DataManagement.Client.Framework.Vault.Resource.Attachments_16;
                
                case ImageIds.FolderClosed:
                    return Autodesk.DataManagement.Client.Framework.Vault.Resource.FolderClosed_16;

                case ImageIds.FolderClosedLocked:
                    return Autodesk.DataManagement.Client.Framework.Vault.Resource.FolderClosedLocked_16;
                case ImageIds.Pin:
                    return Resource.Pin_16;
                case ImageIds.Unpin:
                    return Resource.Unpin_16;
                default:
                    // An ImageIds value without a case throws here, so any new ID needs a case
                    // before GetImage can be called with it.
                    throw new InvalidOperationException("Unknown Image Id");
            }
        }
    }
}
