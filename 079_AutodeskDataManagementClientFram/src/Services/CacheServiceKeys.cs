/*
 * Supplies fixed string keys for cached images. Each property returns the same literal on every
 * call, so separate callers agree on the key.
 */
namespace Autodesk.DataManagement.Client.Framework.Services
{
    public class CacheServiceKeys
    {
        public static string FolderImageCacheKey
        {
            get { return "FolderImageCache"; }
        }

        public static string FolderImageCacheKeyExternal
        {
            get { return "FolderImageCacheExternal"; }
        }

        public static string ThumbnailImageCacheKey
        {
            get { return "ThumbnailImageCacheKey"; }
        }
    }
}
