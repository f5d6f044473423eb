/*
 * Registers this assembly's themed icons with the shared WinForms theme's image manager and looks
 * them up again by id. Three static arrays pair each enum id with a default, a dark and a light
 * bitmap, one array each for 16, 32 and 48 pixel images. The static constructor merges all three
 * arrays into the manager before any static member of the class is used. Each GetImage overload
 * converts its enum value to a short and asks the manager for the image in the matching size
 * group. In design mode nothing is registered, and the 32 and 48 pixel lookups return null.
 */
using System;
using System.Drawing;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    /// <summary>
    /// Holds only static state, so the CLR runs the static constructor once, before the first
    /// GetImage call or field read. The images are therefore merged before any lookup reaches the
    /// manager.
    /// </summary>
    internal class VaultFormsImages
    {
        /// <summary>
        /// One category string keys both registration and lookup. Images merged here are found by
        /// GetImage only because both use this same value. It is a const, so code in other
        /// assemblies that reads it gets the value compiled into that code.
        /// </summary>
        public const string ImageCategory = "VaultFormsImageResourcesCategory";

        // Mapped image resources
        private static readonly ImageResourceManager.ResourceMap<ImageIds16>[] Map16 =
        {
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Copy, Resource.Copy_16,
                DarkResource.Copy_16, LightResource.Copy_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Up, Resource.ArrowUp_16,
                DarkResource.ArrowUp_16, LightResource.ArrowUp_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Down, Resource.ArrowDown_16,
                DarkResource.ArrowDown_16, LightResource.ArrowDown_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ListView, Resource.ListView_16,
                DarkResource.ListView_16, LightResource.ListView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderView, Resource.FolderView_16,
                DarkResource.FolderView_16, LightResource.FolderView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.UsesView, Resource.UsesView_16,
                DarkResource.UsesView_16, LightResource.UsesView_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Help, Resource.Help_16, DarkResource.Help_16,
                LightResource.Help_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Download, Resource.Download_16,
                DarkResource.Download_16, LightResource.Download_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Unpin, Resource.Unpin_16, DarkResource.Unpin_16,
                LightResource.Unpin_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderBrowse, Resource.FolderBrowse_16,
                DarkResource.FolderBrowse_16, LightResource.FolderBrowse_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderNone, Resource.FolderNone_16,
                DarkResource.FolderNone_16, LightResource.FolderNone_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FolderWorking, Resource.FolderWorking_16,
                DarkResource.FolderWorking_16, LightResource.FolderWorking_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NewFolder, Resource.NewFolder_16,
                DarkResource.NewFolder_16, LightResource.NewFolder_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CopyAction,
                Resource.CopyDesignCopyAction16, DarkResource.CopyDesignCopyAction_16,
                LightResource.CopyDesignCopyAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.RemoveAction,
                Resource.CopyDesignRemoveAction16, DarkResource.CopyDesignRemoveAction_16,
                LightResource.CopyDesignRemoveAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ReuseAction,
                Resource.CopyDesignReuseAction16, DarkResource.CopyDesignReuseAction_16,
                LightResource.CopyDesignReuseAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ReplaceAction,
                Resource.CopyDesignReplaceAction16, DarkResource.CopyDesignReplaceAction_16,
                LightResource.CopyDesignReplaceAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ExcludeAction,
                Resource.CopyDesignExcludeAction16, DarkResource.CopyDesignExcludeAction_16,
                LightResource.CopyDesignExcludeAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.EditAction,
                Resource.CopyDesignEditAction16, DarkResource.CopyDesignEditAction_16,
                LightResource.CopyDesignEditAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.LogedIn, Resource.LoggedIn_16,
                DarkResource.LoggedIn_16, LightResource.LoggedIn_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.LogedOut, Resource.LoggedOut_16,
                DarkResource.LoggedOut_16, LightResource.LoggedOut_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.AddFiles, Resource.AddFiles_16,
                DarkResource.AddFiles_16, LightResource.AddFiles_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Execute, Resource.ExecuteCopyAction_16,
                DarkResource.ExecuteCopyAction_16, LightResource.ExecuteCopyAction_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.LayOut, Resource.Layout_16,
                DarkResource.Layout_16, LightResource.Layout_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.BasicSearch, Resource.BasicSearchSearched_16,
                DarkResource.BasicSearchSearched_16, LightResource.BasicSearchSearched_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.FindAndReplace, Resource.FinadandReplace_16,
                DarkResource.FinadandReplace_16, LightResource.FinadandReplace_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Refresh, Resource.Refresh_16,
                DarkResource.Refresh_16, LightResource.Refresh_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NumScheme, Resource.NumberingScheme_16,
                DarkResource.NumberingScheme_16, LightResource.NumberingScheme_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.RuleSet, Resource.RuleSetSelection_16,
                DarkResource.RuleSetSelection_16, LightResource.RuleSetSelection_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.New, Resource.New_16, DarkResource.New_16,
                LightResource.New_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Export, Resource.Export_16, DarkResource.Export_16,
                LightResource.Export_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Edit, Resource.Edit_16, DarkResource.Edit_16,
                LightResource.Edit_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Import, Resource.ERP_Import_16,
                DarkResource.ERP_Import_16, LightResource.ERP_Import_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Delete, Resource.Delete_16, DarkResource.Delete_16,
                LightResource.Delete_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Check, Resource.Check_16, DarkResource.Check_16,
                LightResource.Check_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ChangeOrder, Resource.ChangeOrder_16,
                DarkResource.ChangeOrder_16, LightResource.ChangeOrder_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Item, Resource.Item_16, DarkResource.Item_16,
                LightResource.Item_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.DocumentIcon, Resource.DocumentIcon_16,
                DarkResource.DocumentIcon_16, LightResource.DocumentIcon_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Thumbnail, Resource.thumbnail_16,
                DarkResource.thumbnail_16, LightResource.thumbnail_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Attachments, Resource.Attachments_16,
                DarkResource.Attachments_16, LightResource.Attachments_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Equivalence, Resource.Equivalence_16,
                DarkResource.Equivalence_16, LightResource.Equivalence_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Servers, Resource.Servers_16,
                DarkResource.Servers_16, LightResource.Servers_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.BlankImage, Resource.BlankImage_16,
                DarkResource.BlankImage_16, LightResource.BlankImage_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.HasDrawing, Resource.HasDrawing_16,
                DarkResource.HasDrawing_16, LightResource.HasDrawing_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ReviewStatus, Resource.ReviewStatus_16,
                DarkResource.ReviewStatus_16, LightResource.ReviewStatus_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Back, Resource.Back_16,
                DarkResource.Back_16, LightResource.Back_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Uplevel, Resource.uplevel_16,
                DarkResource.uplevel_16, LightResource.uplevel_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ViewOptions, Resource.ViewOptions_16,
                DarkResource.ViewOptions_16,
                LightResource.ViewOptions_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.EntityLink, Resource.EntityLink_16,
                DarkResource.EntityLink_16,
                LightResource.EntityLink_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.HasParentRelationship,
                Resource.HasParentRelationship_16, DarkResource.HasParentRelationship_16,
                LightResource.HasParentRelationship_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.HasMarkup, Resource.HasMarkup_16,
                DarkResource.HasMarkup_16, LightResource.HasMarkup_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.HasMarkupHistorical,
                Resource.HasMarkupHistorical_16, DarkResource.HasMarkupHistorical_16,
                LightResource.HasMarkupHistorical_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.VaultStatusModifier_ColumnHeader,
                Resource.VaultStatusModifier_ColumnHeader, DarkResource.VaultStatusModifier_ColumnHeader_16,
                LightResource.VaultStatusModifier_ColumnHeader_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.VaultStatusModifier_LocalFileModified,
                Resource.VaultStatusModifier_LocalFileModified, DarkResource.VaultStatsModifier_LocalFileModified_16,
                LightResource.VaultStatsModifier_LocalFileModified_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.White_Circle_Large,
                VaultStatusResource.White_Circle_Large_16, VaultStatusResourceDark.White_Circle_Large_16,
                VaultStatusResourceLight.White_Circle_Large_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ComplientHeader, Resource.PropertyComplientHeader_16, DarkResource.PropertyComplientHeader_16,  LightResource.PropertyComplientHeader_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NonCompliantFormat, Resource.PropertyNonCompliantFormat_16, DarkResource.PropertyNonCompliantFormat_16,  LightResource.PropertyNonCompliantFormat_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NonCompliantWriteBack, Resource.PropertyNonCompliantWriteBack_16, DarkResource.PropertyNonCompliantWriteBack_16,  LightResource.PropertyNonCompliantWriteBack_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NonCompliantWriteBackAndFormat, Resource.PropertyNonCompliantWriteBackAndFormat_16, DarkResource.PropertyNonCompliantWriteBackAndFormat_16,  LightResource.PropertyNonCompliantWriteBackAndFormat_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.CompliantPending, Resource.PropertyCompliantPending_16, DarkResource.PropertyCompliantPending_16,  LightResource.PropertyCompliantPending_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Pending, Resource.PropertyCompliantPending_16, DarkResource.PropertyCompliantPending_16,  LightResource.PropertyCompliantPending_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Error, Resource.PropertyComplianceError_16, DarkResource.PropertyComplianceError_16,  LightResource.PropertyComplianceError_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NotCalculated, Resource.PropertyComplianceNotCalculated_16, DarkResource.PropertyComplianceNotCalculated_16,  LightResource.PropertyComplianceNotCalculated_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Released, Resource.Released_16, DarkResource.Released_16,  LightResource.Released_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.NonReleased, Resource.Non_Released_16, DarkResource.Non_Released_16,  LightResource.Non_Released_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.ShowDefault, Resource.ShowDefault_16,
                DarkResource.ShowDefault_16,
                LightResource.ShowDefault_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.HiddenDefault, Resource.HiddenDefault_16,
                DarkResource.HiddenDefault_16,
                LightResource.HiddenDefault_16),
            new ImageResourceManager.ResourceMap<ImageIds16>(ImageIds16.Info, Resource.info_16, DarkResource.info_16, LightResource.info_16)
        };

        /// <summary>
        /// Holds the 32 pixel tab images. Each entry gives an ImageIds32 value (0 to 3), then the
        /// default, dark and light variants in that order. The array is merged under the
        /// "stock32x32" group, which keeps these ids apart from the 16 and 48 pixel ids.
        /// </summary>
        private static readonly ImageResourceManager.ResourceMap<ImageIds32>[] Map32 =
        {
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.ActionsTab, Resource.CopyDesignTab_Actions_32,
                DarkResource.CopyDesignTab_Actions_32, LightResource.CopyDesignTab_Actions_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.NamingTab, Resource.CopyDesignTab_Naming_32,
                DarkResource.CopyDesignTab_Naming_32, LightResource.CopyDesignTab_Naming_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.FolderViewTab,
                Resource.CopyDesignTab_FolderView_32, DarkResource.CopyDesignTab_FolderView_32,
                LightResource.CopyDesignTab_FolderView_32),
            new ImageResourceManager.ResourceMap<ImageIds32>(ImageIds32.WhereUsedTab,
                Resource.CopyDesignTab_WhereUsed_32, DarkResource.CopyDesignTab_WhereUsed_32,
                LightResource.CopyDesignTab_WhereUsed_32)
        };

        /// <summary>
        /// Holds the 48 pixel images for ImageIds48 values 0 to 2. Each entry uses the same order:
        /// default, dark, light. The array is merged under the "stock48x48" group.
        /// </summary>
        private static readonly ImageResourceManager.ResourceMap<ImageIds48>[] Map48 =
        {
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeChildren, Resource.IncludeChildren_48,
                DarkResource.IncludeChildren_48, LightResource.IncludeChildren_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeLinks, Resource.IncludeLinks_48,
                DarkResource.IncludeLinks_48, LightResource.IncludeLinks_48),
            new ImageResourceManager.ResourceMap<ImageIds48>(ImageIds48.IncludeParents, Resource.IncludeParents_48,
                DarkResource.IncludeParents_48, LightResource.IncludeParents_48)
        };

        // Register this form's images
        static VaultFormsImages()
        {
            // Because this runs inside the static constructor, it runs once per application
            // domain. If it throws, the CLR wraps the error in a TypeInitializationException, and
            // every later use of this class fails the same way.
            RegisterWithImageManager();
        }

        // Register this form's images

        private static void RegisterWithImageManager()
        {
            // In the forms designer the method returns before touching WinFormsTheme.Instance, so
            // no image is merged for any size.
            if (Library.DesignMode) return;
            // Each size is merged under its own group name, and GetImage passes the same names.
            // The group name and the enum type must stay paired: ids repeat across groups, so
            // ListView, ActionsTab and IncludeChildren all have value 0 and are told apart only by
            // the group string.
            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages("stock16x16", ImageCategory, Map16);
            // Same call for the 32 pixel array, keyed by "stock32x32", the group the ImageIds32
            // overload of GetImage reads.
            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages("stock32x32", ImageCategory, Map32);
            // Same call for the 48 pixel array, keyed by "stock48x48", the group the ImageIds48
            // overload of GetImage reads.
            WinFormsTheme.Instance.ImageResourceManager.MergeAssemblyImages("stock48x48", ImageCategory, Map48);
        }

        /// <summary>
        /// Returns the 16 pixel image for an id. Which variant (default, dark or light) comes back
        /// is up to the theme's image manager.
        /// </summary>
        public static Image GetImage(ImageIds16 imageId)
        {
            // Convert.ToInt16 turns the enum's int value into the short the manager expects. For
            // example, Info converts to 57 and NonReleased to 67. Unlike the 32 and 48 pixel
            // overloads, this one calls the manager even in design mode.
            return WinFormsTheme.Instance.ImageResourceManager.GetImage("stock16x16", ImageCategory, Convert.ToInt16(imageId));
        }

        /// <summary>
        /// Returns the 32 pixel tab image for an id, or null in design mode.
        /// </summary>
        public static Image GetImage(ImageIds32 imageId)
        {
            // In design mode nothing was merged and the theme singleton is not touched, so callers
            // must accept a null image. Otherwise the id is converted to a short, for example
            // WhereUsedTab gives 3, and looked up in "stock32x32".
            return Library.DesignMode
                ? null
                : WinFormsTheme.Instance.ImageResourceManager.GetImage("stock32x32", ImageCategory, Convert.ToInt16(imageId));
        }

        /// <summary>
        /// Returns the 48 pixel image for an id, or null in design mode.
        /// </summary>
        public static Image GetImage(ImageIds48 imageId)
        {
            // Same pattern as the 32 pixel overload, but reading "stock48x48". For example,
            // IncludeParents converts to 2.
            return Library.DesignMode
                ? null
                : WinFormsTheme.Instance.ImageResourceManager.GetImage("stock48x48", ImageCategory, Convert.ToInt16(imageId));
        }

        /// <summary>
        /// Ids for the 16 pixel images. Map16 lists its entries in a different order from this
        /// enum: Copy, Up and Down come first there but have values 32 to 34 here. Each entry is
        /// tied to an image by the enum value passed into its ResourceMap, not by its position in
        /// the array. A new member needs its own Map16 entry, or no image is merged for it.
        /// </summary>
        internal enum ImageIds16
        {
            /// <summary>
            /// Numbering starts at 0 and each later member adds one, so FolderView is 1 and Copy is
            /// 32. Inserting a member in the middle shifts every later value. Registration and
            /// lookup both read the enum, so they stay consistent with each other, but any stored
            /// numeric value would then point to a different image.
            /// </summary>
            ListView = 0,
            FolderView,
            UsesView,
            Help,
            Download,
            Unpin,
            FolderBrowse,
            FolderNone,
            FolderWorking,
            NewFolder,
            CopyAction,
            RemoveAction,
            ReuseAction,
            ReplaceAction,
            ExcludeAction,
            EditAction,
            /// <summary>
            /// LogedIn and LogedOut map to the LoggedIn_16 and LoggedOut_16 bitmaps. The enum
            /// spelling differs from the resource names.
            /// </summary>
            LogedIn,
            LogedOut,
            AddFiles,
            Execute,
            LayOut,
            BasicSearch,
            FindAndReplace,
            Refresh,
            NumScheme,
            RuleSet,
            New,
            Export,
            Edit,
            Import,
            Delete,
            Check,
            /// <summary>
            /// Copy, Up and Down (32 to 34) sit in the middle of the enum, although they are the
            /// first three entries of Map16.
            /// </summary>
            Copy,
            Up,
            Down,
            DocumentIcon,
            Thumbnail,
            Attachments,
            Equivalence,
            Servers,
            BlankImage,
            HasDrawing,
            HasParentRelationship,
            HasMarkup,
            HasMarkupHistorical,
            ReviewStatus,
            /// <summary>
            /// This entry takes its default image from a resource whose name has no _16 suffix,
            /// while its dark and light variants do have the suffix.
            /// </summary>
            VaultStatusModifier_ColumnHeader,
            /// <summary>
            /// The dark and light bitmaps for this id are read from resources spelled
            /// VaultStatsModifier_LocalFileModified_16, which differ from the enum member's
            /// spelling.
            /// </summary>
            VaultStatusModifier_LocalFileModified,
            ChangeOrder,
            Item,
            /// <summary>
            /// The only id whose three variants come from the VaultStatusResource,
            /// VaultStatusResourceDark and VaultStatusResourceLight sets rather than Resource,
            /// DarkResource and LightResource.
            /// </summary>
            White_Circle_Large,
            Back,
            Uplevel,
            ViewOptions,
            EntityLink,
            ShowDefault,
            HiddenDefault,
            Info,
            /// <summary>
            /// Members from here through NotCalculated (58 to 65) are the property compliance
            /// states. Each maps to a Property... bitmap in every variant.
            /// </summary>
            ComplientHeader,
            NonCompliantFormat,
            NonCompliantWriteBack,
            NonCompliantWriteBackAndFormat,
            /// <summary>
            /// CompliantPending and Pending (62 and 63) are separate ids, but Map16 gives both the
            /// same three PropertyCompliantPending_16 bitmaps, so they draw the same icon.
            /// </summary>
            CompliantPending,
            Pending,
            Error,
            NotCalculated,
            /// <summary>
            /// Released and NonReleased (66 and 67) are the highest values. A value added after
            /// them gets 68.
            /// </summary>
            Released,
            NonReleased
        }

        /// <summary>
        /// Ids for the 32 pixel tab images, values 0 to 3, matching the four Map32 entries. They
        /// share numbers with ImageIds16 and ImageIds48 but are looked up in a separate group.
        /// </summary>
        internal enum ImageIds32
        {
            /// <summary>
            /// The explicit 0 fixes the start. NamingTab, FolderViewTab and WhereUsedTab follow as
            /// 1, 2 and 3.
            /// </summary>
            ActionsTab = 0,
            NamingTab,
            FolderViewTab,
            WhereUsedTab
        }

        /// <summary>
        /// Declared public, but it is nested in an internal class, so it is reachable only where
        /// VaultFormsImages is.
        /// </summary>
        public enum ImageIds48
        {
            /// <summary>
            /// IncludeChildren starts at 0, and IncludeLinks and IncludeParents follow as 1 and 2.
            /// These numbers match the three Map48 entries.
            /// </summary>
            IncludeChildren = 0,
            IncludeLinks,
            IncludeParents
        }
    }
}
