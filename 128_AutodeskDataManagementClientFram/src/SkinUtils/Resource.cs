/*
 * Serves the default image set the same way as LightResource does. Every property casts the result
 * of one lazily built ResourceManager lookup to Bitmap, using a fixed key and this class's own
 * static Culture. Its member names largely mirror those of LightResource, so most images can be
 * read from either set by the same name; the exceptions are noted below. Missing keys come back as
 * null, and an entry of another type makes the cast throw InvalidCastException.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    /// <summary>
    /// The default images of the skin utilities.
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// Shared by all properties; it is assigned on the first read of ResourceManager.
        /// </summary>
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The check makes later reads reuse the manager, and with it the resource sets it
                // has already loaded.
                if (s_resourceManager == null)
                {
                    // Points at the Resource base name in the same assembly as this class. This
                    // string has to follow any rename of the class, namespace or embedded
                    // resource.
                    s_resourceManager = new ResourceManager("Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.Resource", typeof(Resource).Assembly);
                }
                return s_resourceManager;
            }
        }

        /// <summary>
        /// When left null, lookups follow the calling thread's CurrentUICulture. Setting it here
        /// does not change LightResource.Culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each getter runs GetObject on every read, so reading a property repeatedly repeats the
        /// lookup and the cast.
        /// </summary>
        internal static Bitmap BlackWhiteArrow_16
        {
            get { return (Bitmap)ResourceManager.GetObject("BlackWhiteArrow_16", Culture); }
        }

        internal static Bitmap BlackWhiteNoArrow_16
        {
            get { return (Bitmap)ResourceManager.GetObject("BlackWhiteNoArrow_16", Culture); }
        }

        internal static Bitmap CheckOutCount_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CheckOutCount_16", Culture); }
        }

        internal static Bitmap Checkout_48
        {
            get { return (Bitmap)ResourceManager.GetObject("Checkout_48", Culture); }
        }

        internal static Bitmap ColumnVisible_16
        {
            get { return (Bitmap)ResourceManager.GetObject("ColumnVisible_16", Culture); }
        }

        internal static Bitmap Comment_48
        {
            get { return (Bitmap)ResourceManager.GetObject("Comment_48", Culture); }
        }

        internal static Bitmap CopySmall_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CopySmall_16", Culture); }
        }

        internal static Bitmap CustomizeViewClearFilter_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CustomizeViewClearFilter_16", Culture); }
        }

        internal static Bitmap CustomizeViewGroupByBox_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CustomizeViewGroupByBox_16", Culture); }
        }

        internal static Bitmap CustomizeViewGroupByThisField_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CustomizeViewGroupByThisField_16", Culture); }
        }

        internal static Bitmap CustomizeViewSortAscending_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CustomizeViewSortAscending_16", Culture); }
        }

        internal static Bitmap CustomizeViewSortDescending_16
        {
            get { return (Bitmap)ResourceManager.GetObject("CustomizeViewSortDescending_16", Culture); }
        }

        /// <summary>
        /// In LightResource the member and key are DefaultNumberingScheme_16, but here there is no
        /// suffix. Code that reads the same member name from both classes therefore cannot do so
        /// for this image.
        /// </summary>
        internal static Bitmap DefaultNumberingScheme
        {
            get { return (Bitmap)ResourceManager.GetObject("DefaultNumberingScheme", Culture); }
        }

        internal static Bitmap DownArrow_16
        {
            get { return (Bitmap)ResourceManager.GetObject("DownArrow_16", Culture); }
        }

        internal static Bitmap Download_16
        {
            get { return (Bitmap)ResourceManager.GetObject("Download_16", Culture); }
        }

        /// <summary>
        /// This set has no Error_32, Question_32, InformationSystem_32 or Warning_32; those exist
        /// only in LightResource.
        /// </summary>
        internal static Bitmap FolderBrowse_16
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderBrowse_16", Culture); }
        }

        internal static Bitmap FolderNone_16
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderNone_16", Culture); }
        }

        internal static Bitmap FolderView_16
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderView_16", Culture); }
        }

        internal static Bitmap FolderWorking_16
        {
            get { return (Bitmap)ResourceManager.GetObject("FolderWorking_16", Culture); }
        }

        internal static Bitmap Help_16
        {
            get { return (Bitmap)ResourceManager.GetObject("Help_16", Culture); }
        }

        internal static Bitmap IncludeChildren_48
        {
            get { return (Bitmap)ResourceManager.GetObject("IncludeChildren_48", Culture); }
        }

        internal static Bitmap IncludeLinks_48
        {
            get { return (Bitmap)ResourceManager.GetObject("IncludeLinks_48", Culture); }
        }

        internal static Bitmap IncludeParents_48
        {
            get { return (Bitmap)ResourceManager.GetObject("IncludeParents_48", Culture); }
        }

        internal static Bitmap LifecycleState_header_16
        {
            get { return (Bitmap)ResourceManager.GetObject("LifecycleState_header_16", Culture); }
        }

        internal static Bitmap ListView_16
        {
            get { return (Bitmap)ResourceManager.GetObject("ListView_16", Culture); }
        }

        internal static Bitmap NewFolder_16
        {
            get { return (Bitmap)ResourceManager.GetObject("NewFolder_16", Culture); }
        }

        internal static Bitmap NoneCategory_16
        {
            get { return (Bitmap)ResourceManager.GetObject("NoneCategory_16", Culture); }
        }

        internal static Bitmap RemoveColumn_16
        {
            get { return (Bitmap)ResourceManager.GetObject("RemoveColumn_16", Culture); }
        }

        internal static Bitmap Unpin_16
        {
            get { return (Bitmap)ResourceManager.GetObject("Unpin_16", Culture); }
        }

        internal static Bitmap UsesView_16
        {
            get { return (Bitmap)ResourceManager.GetObject("UsesView_16", Culture); }
        }

        /// <summary>
        /// The key and member both start with a lower-case letter. The lookup is case-sensitive, so
        /// the spelling must match the resource entry exactly.
        /// </summary>
        internal static Bitmap progressCircle
        {
            get { return (Bitmap)ResourceManager.GetObject("progressCircle", Culture); }
        }
    }
}
