/*
 * Registers the framework's own themed icons with the shared image manager and returns them by ID.
 * Three enums name the 16, 32 and 48 pixel icons, and three static arrays pair each ID with a base
 * image and its light and dark variants. The first time the class is touched, the static
 * constructor merges each array into the matching stock list under one category. The GetImage
 * overloads then fetch an icon using the enum's numeric value as the relative index. In design
 * mode nothing is registered and every lookup returns null, while the progress circle is chosen
 * per theme directly from the resources without going through the manager.
 */
#region "Imports"
using System;
#endregion

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
    public class ImageResources
    {
        /// <summary>
        /// Shared by registration and lookup; ImageResourceManager stores it lower-cased, and
        /// merging this category into the same list a second time throws ArgumentException.
        /// </summary>
        public const string ImageCategory = "ImageResourcesCategory";
        /// <summary>
        /// Order matters: GetImage(ImageIds16) converts a value to its number and uses it as the
        /// relative index, which matches only while the values run from zero in declaration order
        /// and Map16 has an entry for each.
        /// </summary>
        public enum ImageIds16
        {
            CopySmall,
            ColumnVisible,
            DownArrow,
            RemoveColumn,
            ListView,
            FolderView,
            UsesView,
            Help,
            Download,
            Unpin,
            CheckOutCount,
            FolderBrowse,
            FolderNone,
            FolderWorking,
            NewFolder,
            DefaultScheme,
            BlackWhiteArrow,
            BlackWhiteNoArrow,
            NoneCategory,
            LifecycleStateHeader,
            CustomizeViewSortAscending,
            CustomizeViewSortDescending,
            CustomizeViewGroupByBox,
            CustomizeViewGroupByThisField,
            CustomizeViewClearFilter
        };

        /// <summary>
        /// Entries may appear in any order, because MergeAssemblyImages sorts them by enum value;
        /// each supplies a base, a light and a dark image.
        /// </summary>
        private static ImageResourceManager.ResourceMap<ImageIds16>[] Map16 = {
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CopySmall, Resource.CopySmall_16,lightImage: LightResource.CopySmall_16,darkImage: DarkResource.CopySmall_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ColumnVisible, Resource.ColumnVisible_16, lightImage: LightResource.ColumnVisible_16, darkImage: DarkResource.ColumnVisible_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.DownArrow, Resource.DownArrow_16, lightImage: LightResource.DownArrow_16, darkImage: DarkResource.DownArrow_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.RemoveColumn, Resource.RemoveColumn_16, lightImage: LightResource.RemoveColumn_16, darkImage: DarkResource.RemoveColumn_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ListView, Resource.ListView_16, lightImage: LightResource.ListView_16, darkImage: DarkResource.ListView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderView, Resource.FolderView_16, lightImage: LightResource.FolderView_16, darkImage: DarkResource.FolderView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.UsesView, Resource.UsesView_16, lightImage: LightResource.UsesView_16, darkImage: DarkResource.UsesView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Help, Resource.Help_16, lightImage: LightResource.Help_16, darkImage: DarkResource.Help_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Download, Resource.Download_16, lightImage: LightResource.Download_16, darkImage: DarkResource.Download_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Unpin, Resource.Unpin_16, lightImage: LightResource.Unpin_16, darkImage: DarkResource.Unpin_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CheckOutCount, Resource.CheckOutCount_16, lightImage: LightResource.CheckOutCount_16, darkImage: DarkResource.CheckOutCount_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderBrowse, Resource.FolderBrowse_16, lightImage: LightResource.FolderBrowse_16, darkImage: DarkResource.FolderBrowse_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderNone, Resource.FolderNone_16, lightImage: LightResource.FolderNone_16, darkImage: DarkResource.FolderNone_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderWorking, Resource.FolderWorking_16, lightImage: LightResource.FolderWorking_16, darkImage: DarkResource.FolderWorking_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NewFolder, Resource.NewFolder_16, lightImage: LightResource.NewFolder_16, darkImage: DarkResource.NewFolder_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.DefaultScheme, Resource.DefaultNumberingScheme, lightImage: LightResource.DefaultNumberingScheme_16, darkImage: DarkResource.DefaultNumberingScheme_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.BlackWhiteArrow, Resource.BlackWhiteArrow_16, lightImage: LightResource.BlackWhiteArrow_16, darkImage: DarkResource.BlackWhiteArrow_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.BlackWhiteNoArrow, Resource.BlackWhiteNoArrow_16, lightImage: LightResource.BlackWhiteNoArrow_16, darkImage: DarkResource.BlackWhiteNoArrow_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NoneCategory, Resource.NoneCategory_16, lightImage: LightResource.NoneCategory_16, darkImage: DarkResource.NoneCategory_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.LifecycleStateHeader, Resource.LifecycleState_header_16, lightImage: LightResource.LifecycleState_header_16, darkImage: DarkResource.LifecycleState_header_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CustomizeViewSortAscending, Resource.CustomizeViewSortAscending_16, lightImage: LightResource.CustomizeViewSortAscending_16, darkImage: DarkResource.CustomizeViewSortAscending_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CustomizeViewSortDescending, Resource.CustomizeViewSortDescending_16, lightImage: LightResource.CustomizeViewSortDescending_16, darkImage: DarkResource.CustomizeViewSortDescending_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CustomizeViewGroupByBox, Resource.CustomizeViewGroupByBox_16, lightImage: LightResource.CustomizeViewGroupByBox_16, darkImage: DarkResource.CustomizeViewGroupByBox_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CustomizeViewGroupByThisField, Resource.CustomizeViewGroupByThisField_16, lightImage: LightResource.CustomizeViewGroupByThisField_16, darkImage: DarkResource.CustomizeViewGroupByThisField_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CustomizeViewClearFilter, Resource.CustomizeViewClearFilter_16, lightImage: LightResource.CustomizeViewClearFilter_16, darkImage: DarkResource.CustomizeViewClearFilter_16)
        };

        /// <summary>
        /// Follows the same numbering rule as ImageIds16, with Map32 supplying one entry per value.
        /// </summary>
        public enum ImageIds32
        {
            Question,
            Error,
            Warning,
            Information
        };

        /// <summary>
        /// Chooses by the theme current at the time of the call; any theme other than Dark or
        /// Light, including Default, gets the base resource. Callers must call it again after a
        /// theme change to get the matching image.
        /// </summary>
        public static System.Drawing.Image GetProgressCircle()
        {
            switch (WinFormsTheme.Instance.CurrentTheme)
            {
                case Theme.Dark:
                    return DarkResource.progressCircle;
                case Theme.Light:
                    return LightResource.progressCircle;
                default: return global::Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.Resource.progressCircle;
            }            
        }

        
        /// <summary>
        /// Base images come from the Windows system icons converted to bitmaps, while the light and
        /// dark themes use bundled resources; ToBitmap runs once, when the static fields
        /// initialize.
        /// </summary>
        private static ImageResourceManager.ResourceMap<ImageIds32>[] Map32 = {
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.Question, System.Drawing.SystemIcons.Question.ToBitmap(),lightImage: LightResource.Question_32,darkImage: DarkResource.Question_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.Error, System.Drawing.SystemIcons.Error.ToBitmap(), lightImage: LightResource.Error_32, darkImage: DarkResource.Error_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.Warning, System.Drawing.SystemIcons.Warning.ToBitmap(), lightImage: LightResource.Warning_32, darkImage: DarkResource.Warning_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.Information, System.Drawing.SystemIcons.Information.ToBitmap(), lightImage: LightResource.InformationSystem_32, darkImage: DarkResource.InformationSystem_32)
        };

        /// <summary>
        /// Follows the same numbering rule as ImageIds16, with Map48 covering each value.
        /// </summary>
        public enum ImageIds48
        {
            IncludeChildren,
            IncludeLinks,
            IncludeParents,
            Checkout,
            Comment
        };

        private static ImageResourceManager.ResourceMap<ImageIds48>[] Map48 = {
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeChildren, Resource.IncludeChildren_48,lightImage: LightResource.IncludeChildren_48,darkImage: DarkResource.IncludeChildren_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeLinks, Resource.IncludeLinks_48,lightImage: LightResource.IncludeLinks_48, darkImage: DarkResource.IncludeLinks_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeParents, Resource.IncludeParents_48, lightImage: LightResource.IncludeParents_48, darkImage: DarkResource.IncludeParents_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.Checkout, Resource.Checkout_48, lightImage: LightResource.Checkout_48, darkImage: DarkResource.Checkout_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.Comment, Resource.Comment_48, lightImage: LightResource.Comment_48, darkImage: DarkResource.Comment_48)
        };

        /// <summary>
        /// Runs once, on first use of the class; C# runs the static field initializers before this
        /// body, so the three maps exist before registration.
        /// </summary>
        static ImageResources()
        {
            RegisterWithImageManager();
        }


        /// <summary>
        /// Skipped in design mode, which is why the GetImage overloads return null there. The list
        /// names are literals equal to ImageResourceManager's Stock constants, and a name the
        /// manager does not know makes MergeAssemblyImages throw. Any exception here surfaces as a
        /// TypeInitializationException on this class.
        /// </summary>
        private static void RegisterWithImageManager()
        {
            if (Library.DesignMode == true)
                return;

            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages<ImageIds16>("stock16x16", ImageCategory, Map16);

            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages<ImageIds32>("stock32x32", ImageCategory, Map32);

            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages<ImageIds48>("stock48x48", ImageCategory, Map48);
        }
      
        /// <summary>
        /// Like the 32 and 48 overloads this one returns null in design mode, where no category
        /// was registered.
        /// </summary>
        public static System.Drawing.Image GetImage(ImageIds16 imageId)
        {
            if (Library.DesignMode == true)
                return null;

            // Convert.ToInt16 yields the ID's numeric value; for example, Help becomes 7 and is
            // looked up under the key "stock16x16!imageresourcescategory!7".
            return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock16x16", ImageCategory, Convert.ToInt16(imageId));
        }

        public static System.Drawing.Image GetImage(ImageIds32 imageId)
        {
            if (Library.DesignMode == true)
                return null;

            // Error becomes relative index 1 in the 32-pixel list, and the returned image follows
            // the theme current at the call.
            return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock32x32", ImageCategory, Convert.ToInt16(imageId));
        }

        public static System.Drawing.Image GetImage(ImageIds48 imageId)
        {
            if (Library.DesignMode == true)
                return null;

            // Comment, the last ID, becomes relative index 4, the fifth image merged into the
            // 48-pixel list under this category.
            return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock48x48", ImageCategory, Convert.ToInt16(imageId));
        }
    }
}
