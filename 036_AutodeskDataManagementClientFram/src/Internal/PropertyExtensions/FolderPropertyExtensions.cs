/*
 * Supplies client-side property values and themed icons for Vault folder entities of class FLDR.
 * GetCustomPropertyDefinitions adds a folder creation-date definition, and
 * DecoratePropertyDefinitions marks four folder properties as client computed and not cached.
 * PreGetPropertyValues fills in paths, dates, category, description and a large thumbnail, and
 * PostGetPropertyValues sets the small entity icon. Both image paths pick a base image from
 * library, vault-root and locked flags. When the folder has a category, they tint the masked
 * pixels with the category color and share the results through dictionaries kept in the runtime
 * cache service.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions
{
    /// <summary>
    /// Registered for the FLDR entity class; a provider instance holds its own mask map and lock
    /// object, while tinted images are shared through the process-wide cache service.
    /// </summary>
    internal class FolderPropertyExtensions : IPropertyExtensionProvider
    {
        /// <summary>
        /// Suffix added to image tags for 128-pixel images, so the mask map keys for large images
        /// end in "Large" while small ones have no suffix.
        /// </summary>
        private const string LargeAttribute = "Large";

        /// <summary>
        /// Static image sets, each built once on first use of the class, pairing default, dark and
        /// light variants of each 16-pixel or 128-pixel icon.
        /// </summary>
        private static class CachedImages
        {
            public static ThemedImages FileStore = new ThemedImages(Resource.File_Store_16, DarkResource.File_Store_16, LightResource.File_Store_16);
            public static ThemedImages LargeFileStore = new ThemedImages(Resource.File_Store_128, DarkResource.File_Store_128, LightResource.File_Store_128);
            public static ThemedImages CCLibraryR = new ThemedImages(Resource.CCLibraryR_16, DarkResource.CCLibraryR_16, LightResource.CCLibraryR_16);
            public static ThemedImages LargeLibraryFolderLocked = new ThemedImages(Resource.LargeLibraryFolderLocked128, DarkResource.LargeLibraryFolderLocked128, LightResource.LargeLibraryFolderLocked128);
            public static ThemedImages Library = new ThemedImages(Resource.Library_16, DarkResource.Library_16, LightResource.Library_16);
            public static ThemedImages LargeLibraryFolder = new ThemedImages(Resource.LargeLibraryFolder128, DarkResource.LargeLibraryFolder128, LightResource.LargeLibraryFolder128);
            public static ThemedImages FolderClosedLocked = new ThemedImages(Resource.FolderClosedLocked_16, DarkResource.FolderClosedLocked_16, LightResource.FolderClosedLocked_16);
            public static ThemedImages LargeFolderLocked = new ThemedImages(Resource.LargeFolderLocked128, DarkResource.LargeFolderLocked128, LightResource.LargeFolderLocked128);
            public static ThemedImages FolderClosed = new ThemedImages(Resource.FolderClosed_16, DarkResource.FolderClosed_16, LightResource.FolderClosed_16);
            public static ThemedImages LargeFolder = new ThemedImages(Resource.LargeFolder128, DarkResource.LargeFolder128, LightResource.LargeFolder128);
            /// <summary>
            /// The only entry kept as a single image instead of a themed set.
            /// </summary>
            public static System.Drawing.Image EmptyThumbnail = Resource.EmptyThumbnail;

            /// <summary>
            /// Holds the three theme variants of one image and resolves the one to use only when
            /// asked, so an image fetched later follows a theme change.
            /// </summary>
            public class ThemedImages
            {
                private System.Drawing.Image m_defaultImage;
                private System.Drawing.Image m_lightImage;
                private System.Drawing.Image m_darkImage;

                /// <summary>
                /// Note the parameter order is default, dark, light; a missing dark or light image
                /// falls back to the default one.
                /// </summary>
                internal ThemedImages(System.Drawing.Image deflt, System.Drawing.Image dark = null, System.Drawing.Image light = null)
                {
                    this.m_defaultImage = deflt;
                    this.m_lightImage = light ?? deflt;
                    this.m_darkImage = dark ?? deflt;
                }

                internal Image GetImage()
                {
                    // The current theme is read on every call, and any theme other than Dark or
                    // Light gets the default image.
                    switch (WinFormsTheme.Instance.CurrentTheme)
                    {
                        case Theme.Dark:
                            return this.m_darkImage;
                        case Theme.Light:
                            return this.m_lightImage;
                        default:
                            return this.m_defaultImage;
                    }
                }
            }
        }

        /// <summary>
        /// Maps base image tags to masks of the same size whose pure green pixels mark the area to
        /// tint; tags starting with "VaultRoot" have no entry, so vault roots are never tinted.
        /// </summary>
        private Dictionary<string, CachedImages.ThemedImages> m_maskedImageMap = new Dictionary<string, CachedImages.ThemedImages>();

        public FolderPropertyExtensions()
        {
            m_maskedImageMap["Library"] = new CachedImages.ThemedImages(Resource.LibraryMask_16, DarkResource.LibraryMask_16, LightResource.LibraryMask_16);
            m_maskedImageMap["Folder"] = new CachedImages.ThemedImages(Resource.FolderClosedMask_16, DarkResource.FolderClosedMask_16, LightResource.FolderClosedMask_16);
            m_maskedImageMap["LibraryLocked"] = new CachedImages.ThemedImages(Resource.CCLibraryRMask_16, DarkResource.CCLibraryRMask_16, LightResource.CCLibraryRMask_16);
            m_maskedImageMap["FolderLocked"] = new CachedImages.ThemedImages(Resource.FolderClosedLockedMask_16, DarkResource.FolderClosedLockedMask_16, LightResource.FolderClosedLockedMask_16);
            m_maskedImageMap["LibraryLarge"] = new CachedImages.ThemedImages(Resource.LargeLibraryFolderMask128, DarkResource.LargeLibraryFolderMask128, LightResource.LargeLibraryFolderMask128);
            m_maskedImageMap["FolderLarge"] = new CachedImages.ThemedImages(Resource.LargeFolderMask128, DarkResource.LargeFolderMask128, LightResource.LargeFolderMask128);
            m_maskedImageMap["LibraryLockedLarge"] = new CachedImages.ThemedImages(Resource.LargeFolderLockedMask128, DarkResource.LargeFolderLockedMask128, LightResource.LargeFolderLockedMask128);
            m_maskedImageMap["FolderLockedLarge"] = new CachedImages.ThemedImages(Resource.LargeFolderLockedMask128, DarkResource.LargeFolderLockedMask128, LightResource.LargeFolderLockedMask128);
        }
        #region IPropertyExtensionProvider Members

        public string[] SupportedEntityClasses
        {
            // Returns a new single-element array on each call.
            get { return new string[] { "FLDR" }; }
        }

        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn,
            PropertyDefinitionDictionary existingPropDefs)
        {
            // Builds one definition bound only to the FLDR entity class, with id 0, system name
            // "Folder!CreateDate" and DateTime type.
            List<PropertyDefinition> newPropDefs = new List<PropertyDefinition>();

            // create new property def
            EntityClass fldrEntCls = vltConn.ConfigurationManager.GetEntityClass("FLDR");

            List<PropertyDefinitionToEntityClassAssociation> associations = new List<PropertyDefinitionToEntityClassAssociation>(1);
            PropertyDefinitionToEntityClassAssociation association = new PropertyDefinitionToEntityClassAssociation(fldrEntCls);
            associations.Add(association);

            PropertyDefinition createDateDef = new PropertyDefinition(
                0L,
                associations,
                "Folder!CreateDate",
                Autodesk.DataManagement.Client.Framework.Vault.Resource.propDefFolderCreateDateDisplayName,
                PropertyDefinition.PropertyDataType.DateTime);
            newPropDefs.Add(createDateDef);

            return newPropDefs;
        }
        
        /// <summary>
        /// For each listed id found in the dictionary, turns off caching and selects client-side
        /// computation for FLDR, and all four are among the values PreGetPropertyValues fills in.
        /// </summary>
        public void DecoratePropertyDefinitions(
            Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn,
            PropertyDefinitionDictionary existingPropDefs)
        {
            // decorate new property def
            string[] propDefIds = new string[] { "FolderPath", "Folder!CreateDate", "CategoryName", "EntityDescription" };
            foreach (string propDefId in propDefIds)
            {
                // Definitions that come back null are skipped.
                PropertyDefinition propDef = existingPropDefs[propDefId];
                if (propDef != null)
                {
                    propDef.SetDoNotCache(true, "FLDR");
                    propDef.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.ClientComputed, "FLDR");
                }
            }
        }

        /// <summary>
        /// Reads every definition it can fill and then sets values per folder, so a caller gets
        /// only the properties it asked for.
        /// </summary>
        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            PropertyDefinition folderPathDef = propDefs["FolderPath"];
            PropertyDefinition entityPathDef = propDefs["EntityPath"];
            PropertyDefinition fullPathDef = propDefs["FullPath"];
            PropertyDefinition createDateDef = propDefs["Folder!CreateDate"];
            PropertyDefinition thumbDef = propDefs["Thumbnail"];
            PropertyDefinition linkTargetDef = propDefs["LinkTargetPath"];
            PropertyDefinition categoryDef = propDefs["CategoryName"];
            PropertyDefinition descriptionDef = propDefs["EntityDescription"];
            PropertyDefinition vaultStatusDef = propDefs["File!VaultStatusModifier"];

            // Leaves early when none of the nine definitions was requested, skipping the entity
            // loop.
            if (folderPathDef == null && entityPathDef == null && createDateDef == null && fullPathDef == null && thumbDef == null && linkTargetDef == null && categoryDef == null && descriptionDef == null && vaultStatusDef == null)
            {
                return;
            }

            // set values
            foreach (IEntity entity in entities)
            {
                // Entities that are not Folder instances get no values from this provider.
                Folder folder = entity as Folder;
                if (folder != null)
                {
                    if (folderPathDef != null)
                    {
                        // FolderPath receives the folder's full name, while EntityPath below
                        // receives its FolderPath.
                        resultValues.SetValue(entity, folderPathDef, folder.FullName);
                    }

                    // EntityPath and FullPath are set only for entities without link info; for
                    // linked folders LinkTargetPath receives the folder path instead.
                    if (entityPathDef != null && entity.LinkInfo == null)
                    {
                        resultValues.SetValue(entity, entityPathDef, folder.FolderPath);
                    }
                    
                    if (fullPathDef != null && entity.LinkInfo == null)
                    {
                        resultValues.SetValue(entity, fullPathDef, folder.FullName);
                    }

                    if (linkTargetDef != null && folder.LinkInfo != null)
                    {
                        resultValues.SetValue(entity, linkTargetDef, folder.FolderPath);
                    }

                    if (createDateDef != null)
                    {
                        resultValues.SetValue(entity, createDateDef, folder.CreateDate);
                    }

                    // A folder without a category gets no CategoryName value at all, not an empty
                    // one.
                    if (categoryDef != null && folder.Category != null)
                    {
                        resultValues.SetValue(entity, categoryDef, folder.Category.Name);
                    }

                    if (thumbDef != null)
                    {
                        // Passing false requests the 128-pixel image through the cached lookup,
                        // wrapped as an Icon-type thumbnail.
                        ImageInfo imageTag = this.getFolderImageInfo(vltConn, folder, false);
                        ThumbnailInfo thumbInfo = new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, imageTag);
                        resultValues.SetValue(entity, thumbDef, thumbInfo);
                    }

                    if (descriptionDef != null)
                    {
                        // The description is a fixed resource text chosen only by whether the
                        // folder is a library folder.
                        if (folder.IsLibraryFolder)
                        {
                            resultValues.SetValue(entity, descriptionDef, Resource.entityDescriptionLibraryFolder);
                        }
                        else
                        {

                            resultValues.SetValue(entity, descriptionDef, Resource.entityDescriptionFolder);
                        }
                    }

                    if (vaultStatusDef != null)
                    {
                        // Folders always get false for the vault status modifier.
                        resultValues.SetValue(entity, vaultStatusDef, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets EntityIcon with the 16-pixel image, built through getFolderImage directly without
        /// the shared thumbnail dictionary, and only when an image is returned.
        /// </summary>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            PropertyDefinition iconDef = propDefs["EntityIcon"];

            if (iconDef == null)
            {
                return;
            }

            // set values
            foreach (IEntity entity in entities)
            {
                Folder folder = entity as Folder;
                if (folder != null && iconDef != null)
                {
                    ImageInfo imageTag = this.getFolderImage(vltConn, folder, true);
                    if (imageTag != null)
                    {
                        resultValues.SetValue(entity, iconDef, imageTag);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Serializes the pixel tinting in adjustFolderImageBasedOnCategory so one mask and source
        /// pair is processed at a time.
        /// </summary>
        private object folderThumbLock = new object();

        private Dictionary< string, ImageInfo> m_folderIconImgInfo = new Dictionary<string, ImageInfo>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Returns a thumbnail image for the folder, reusing one per combination of flags, category
        /// color and size from a dictionary shared through the cache service.
        /// </summary>
        private ImageInfo getFolderImageInfo(Connection conn, Folder folder, bool small)
        {
            //Use The folder key to store the image
            string categroyColor = "";
            if (folder.Category != null)
            {
                categroyColor = folder.Category.Color.ToString();
            }
            // The key holds the folder's state flags, e.g. an unlocked plain folder with no
            // category asking for a small image gives "False:False:False::True".
            string tag = String.Format("{0}:{1}:{2}:{3}:{4}", folder.IsLibraryFolder, folder.IsVaultRoot, folder.Locked, categroyColor, small);
            IImageInfo imageTag = null;
            Framework.Services.ICacheService cacheService = Runtime.Instance.Services.Get<Framework.Services.ICacheService>();
            string cacheKey = Framework.Services.CacheServiceKeys.ThumbnailImageCacheKey;
            // Creates the shared dictionary the first time any folder asks for a thumbnail.
            if(!cacheService.Contains(cacheKey))
            {
                
                cacheService.Insert(cacheKey, new ConcurrentDictionary<string, IImageInfo>());                
            }
            var dict = cacheService.Get(cacheKey) as ConcurrentDictionary<string, IImageInfo>;
            // If the cached entry is not the expected dictionary type, the image is built without
            // caching.
            if(dict == null)
            {
                imageTag = this.getFolderImage(conn, folder, small);
            }
            else
            {
                // On a miss the image is built and stored; two callers missing at once each build
                // one and the later assignment is kept.
                if (dict.TryGetValue(tag, out imageTag) == false)
                {
                    imageTag = this.getFolderImage(conn, folder, small);
                    dict[tag] = imageTag;
                }
            }
            return (ImageInfo)imageTag;

            
        }

        /// <summary>
        /// Passes -1 as the category id when the folder has no category, which later skips tinting.
        /// </summary>
        private ImageInfo getFolderImage(Connection conn, Folder folder, bool small)
        {
            long cat = -1;

            if (folder.Category != null)
            {
                cat = folder.Category.ID;
            }

            return this.getFolderImage(conn, small, folder.IsLibraryFolder, folder.Locked, folder.IsVaultRoot, cat);
        }

        /// <summary>
        /// Chooses the base image by precedence library, then vault root, then plain folder, each
        /// split by locked state, then attaches the category adjustment.
        /// </summary>
        private ImageInfo getFolderImage(Connection conn, bool small, bool isLibrary, bool isLocked, bool isVaultRoot, long categoryId)
        {
            // For a locked plain folder, small gives tag "FolderLocked" and large gives
            // "FolderLockedLarge", matching the mask map keys.
            string attribute = (small) ? string.Empty : LargeAttribute;

            ImageInfo imageTag = null;

            lock (this)
            {
                if (isLibrary)
                {
                    if (isLocked)
                    {
                        imageTag = this.GetImageInfo("LibraryLocked" + attribute, small, CachedImages.CCLibraryR, CachedImages.LargeLibraryFolderLocked);
                    }
                    else
                    {
                        imageTag = this.GetImageInfo("Library" + attribute, small, CachedImages.Library, CachedImages.LargeLibraryFolder);
                    }
                }
                else if (isVaultRoot)
                {
                    if (isLocked)
                    {
                        imageTag = this.GetImageInfo("VaultRootLocked" + attribute , small, CachedImages.FolderClosedLocked, CachedImages.LargeFolderLocked);
                    }
                    else
                    {
                        imageTag = this.GetImageInfo("VaultRoot" + attribute, small, CachedImages.FileStore, CachedImages.LargeFileStore);
                    }
                }
                else
                {
                    if (isLocked)
                    {
                        imageTag = this.GetImageInfo("FolderLocked" + attribute, small, CachedImages.FolderClosedLocked, CachedImages.LargeFolderLocked);
                    }
                    else
                    {
                        imageTag = this.GetImageInfo("Folder" + attribute, small, CachedImages.FolderClosed, CachedImages.LargeFolder);
                    }
                }
            }

            // we need this to store defaul initial state in the lambda for any future change in image attributes (category)
            string initialTag = imageTag.Tag;
            string initialDescription = imageTag.Description;

            // Tag and description are captured before any adjustment, so calling
            // CustomImageReceiver later rebuilds from the base state instead of stacking category
            // suffixes onto an already adjusted tag.
            imageTag.CustomImageReceiver = () => this.adjustFolderImageBasedOnCategory(initialTag, initialDescription, conn, categoryId, imageTag);
            // Runs the adjustment now so the returned ImageInfo already carries the tinted image,
            // tag and description.
            this.adjustFolderImageBasedOnCategory(initialTag, initialDescription, conn, categoryId, imageTag);

            return imageTag;
        }

        private ImageInfo GetImageInfo( string tag, bool small, CachedImages.ThemedImages smallImgs, CachedImages.ThemedImages largeImgs)
        {
            // Both receivers clone, so each caller gets its own image object and the shared static
            // images are never handed out or changed.
            Func<Image> smallImageReceiver = () => { return (System.Drawing.Image)(smallImgs.GetImage()).Clone(); };
            Func<Image> largeImageReceiver = () => { return (System.Drawing.Image)(largeImgs.GetImage()).Clone(); };

            // Only the receiver matching the requested size is stored.
            return new ImageInfo(tag, small ? smallImageReceiver : largeImageReceiver);
        }

        /// <summary>
        /// Returns a copy of the folder image for the given category, tinting masked pixels and
        /// storing the result in a cache-service dictionary keyed by tag, color and theme.
        /// </summary>
        private Image adjustFolderImageBasedOnCategory(string initialTag, string initialDescription, Connection conn, long categoryID, ImageInfo imageTag)
        {
            //Category are disabled in this filestore
            if (categoryID < 0)
            {
                // Without a category the image is refreshed from its receiver, which picks up the
                // current theme, and a copy is returned.
                if (imageTag.ImageReceiver != null)
                {
                    imageTag.Image = imageTag.ImageReceiver();
                }
                return (Image)imageTag.Image.Clone();
            }

            // use the category that should be in the cache anyway
            EntityCategory cat = conn.CategoryManager.FindCategory(categoryID);

            // A category id that the category manager cannot resolve leaves the image untinted.
            if (cat == null)
            {
                return (Image)((imageTag.ImageReceiver == null) ? imageTag.Image : imageTag.ImageReceiver()).Clone();
            }

            // A second shared dictionary, separate from the thumbnail one, holds tinted images; it
            // is created on first use.
            string expiringKey = Framework.Services.CacheServiceKeys.FolderImageCacheKey;
            Framework.Services.ICacheService cacheService = Runtime.Instance.Services.Get<Framework.Services.ICacheService>();

            if (!cacheService.Contains(expiringKey))
            {
                cacheService.Insert(expiringKey, new ConcurrentDictionary<string, IImageInfo>());
            }

            // check if there is a thumbnail in the cache with the category and color
            var images = cacheService.Get(expiringKey) as ConcurrentDictionary < string, IImageInfo>;
            // If the cached entry is not the expected dictionary type, the untinted image is
            // returned.
            if (images == null)
            {
                return (Image)((imageTag.ImageReceiver == null) ? imageTag.Image : imageTag.ImageReceiver()).Clone();
            }

            // Suffix added to the base description, naming the category.
            string descCategory = string.Format(Resource.imageDescriptionCategoryPostfix, cat.Name);
            // The key joins the base tag, the category color text and the current theme, so each
            // theme gets its own tinted copy.
            string idxKey = string.Format("{0}{1}{2}", initialTag, cat.Color.ToString(), WinFormsTheme.Instance.CurrentTheme);
            if (images.ContainsKey(idxKey))
            {
                // On a hit the cached image and receivers are copied in, and the description is
                // rebuilt from the captured base so the suffix appears once.
                imageTag.Image = ((ImageInfo)images[idxKey]).GetImage();
                imageTag.Tag = images[idxKey].Tag;
                imageTag.ImageReceiver = images[idxKey].ImageReceiver;
                imageTag.CustomImageReceiver = images[idxKey].CustomImageReceiver;
                imageTag.Description = initialDescription + descCategory;
            }
            else if (m_maskedImageMap.ContainsKey(initialTag))
            {
                lock (this.folderThumbLock)
                {

                    // Source is the base image freshly fetched, so tinting always starts from
                    // untinted pixels.
                    System.Drawing.Image sourceImage = (imageTag.ImageReceiver == null) ? imageTag.Image : imageTag.ImageReceiver();

                    System.Drawing.Bitmap maskImage = m_maskedImageMap[initialTag].GetImage().Clone() as System.Drawing.Bitmap;
                    // A missing mask or a size mismatch returns the source untinted; the clone of
                    // the mask is disposed since it won't be used.
                    if (maskImage == null || maskImage.Width != sourceImage.Width || maskImage.Height != sourceImage.Height)
                    {
                        if (maskImage != null)
                        {
                            maskImage.Dispose();
                        }
                        return (Image)sourceImage.Clone();
                    }
                    System.Drawing.Color maskColor = System.Drawing.Color.FromArgb(0, 255, 0);

                    // Lightens the category color first, so the multipliers below darken masked
                    // pixels less than the raw color would.
                    System.Drawing.Color outColorLight = System.Windows.Forms.ControlPaint.Light(cat.Color);

                    // Each channel becomes a multiplier from 0 to 1; e.g. a lightened red channel
                    // of 128 gives about 0.502, turning a pixel red of 200 into 100.
                    double outColorR = outColorLight.R / 255.0;
                    double outColorG = outColorLight.G / 255.0;
                    double outColorB = outColorLight.B / 255.0;
						  
						  Bitmap final = sourceImage.Clone() as System.Drawing.Bitmap;
                    if (final != null)
                    {
                        // Only pixels where the mask is exactly pure green are changed; the new
                        // color is built from RGB alone, so those pixels become fully opaque.
                        for (int x = 0; x < final.Width; x++)
                        {
                            for (int y = 0; y < final.Height; y++)
                            {
                                if (maskImage.GetPixel(x, y).Equals(maskColor))
                                {
                                    Color bitmapColor = final.GetPixel(x, y);
                                    final.SetPixel(x, y, Color.FromArgb((int)((bitmapColor.R) * outColorR), (int)((bitmapColor.G) * outColorG), (int)((bitmapColor.B) * outColorB)));
                                }
                            }
                        }
                        imageTag.Image = final;
                    }

                    // update the destination
                    imageTag.Tag = string.Format("{0}{1}{2}", imageTag.Tag, cat.Color.ToString(), WinFormsTheme.Instance.CurrentTheme);
                    imageTag.Description += descCategory;

                    // Stores a clone rather than this instance, so later callers take their values
                    // from the stored entry.
                    images[idxKey] = (ImageInfo)imageTag.Clone();
                }
            }

            // Returns a copy so callers can use or dispose it without touching the stored image.
            return (Image)imageTag.Image.Clone();
        }
    }
}
