/*
 * Supplies sheet set icons and thumbnails for Vault folders and files by changing the client's
 * EntityIcon and Thumbnail property definitions and then overwriting their values after retrieval.
 * DecoratePropertyDefinitions makes both properties depend on TypeTag, so PostGetPropertyValues
 * can read each entity's TypeTag from the same result set. Folders are looked up by their
 * upper-cased, trimmed TypeTag, and files by their upper-cased extension, in a per-instance table
 * of SheetSetImage entries built by the constructor. Each entry turns enum ids into bitmaps
 * through getImage, which keeps one static cache of resource images under a lock and returns
 * clones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.PropertyExtensions.SheetSet
{
    /// <summary>
    /// Provides icons and thumbnails for sheet set folders and sheet set data files.
    /// </summary>
    internal class SheetSetPropertyExtensions : IPropertyExtensionProvider
    {
        private const string Whitespace = " ";
        /// <summary>
        /// System name of the property whose value picks a folder's image entry; looked up by this
        /// name in both DecoratePropertyDefinitions and PostGetPropertyValues.
        /// </summary>
        private const string TypeTagPropertyName = "TypeTag";
        //Collects the file extensions for the sheet set files and dummy images for folders
        private class DataFileExtention
        {
            /// <summary>
            /// Upper case, because getLargeImageInfoForFile upper-cases the extension before using
            /// it as a key; ".dsu" therefore matches too.
            /// </summary>
            public const string SubSet = ".DSU";
            public const string Sheet = ".DSH";
            public const string SheetSet = ".DSS";
        }

        //Various sheet set folder types
        public class SheetSetFolderTypes
        {
            /// <summary>
            /// These values equal the literal keys the constructor stores in m_imageCache, so a
            /// TypeTag matching one of them gets that folder image.
            /// </summary>
            public const string SheetSet = "SHEETSET";
            public const string Subset = "SUBSET";
            public const string DeletedSheetSet = "SHEETSET_DELETED";
            public const string DeletedSubset = "SUBSET_DELETED";
        }

        //Helper to bundle a few images together for a given folder/filetype
        private class SheetSetImage
        {
            /// <summary>
            /// Any of these four may be None, meaning that size or lock state has no image;
            /// getImage returns null for None.
            /// </summary>
            private SheetSetResourceImageIds m_small;
            private SheetSetResourceImageIds m_smallLocked;
            private SheetSetResourceImageIds m_large;
            private SheetSetResourceImageIds m_largeLocked;
            private string m_displayName;

            public SheetSetImage(string displayName, SheetSetResourceImageIds small, SheetSetResourceImageIds smallLocked, SheetSetResourceImageIds large, SheetSetResourceImageIds largeLocked)
            {
                m_displayName = displayName;
                m_small = small;
                m_smallLocked = smallLocked;
                m_large = large;
                m_largeLocked = largeLocked;
            }

            /// <summary>
            /// Picks the locked image only when asked for one and it exists, otherwise the plain
            /// image of the requested size. Example: the SHEETSET_DELETED entry with large and
            /// locked set has no large locked id, so the text stays without the locked suffix and
            /// the large deleted folder image is used.
            /// </summary>
            public ImageInfo GetImage(bool large, bool locked)
            {
                string descriptionText = m_displayName;
                // The locked suffix is added only when a locked image of the requested size is
                // defined, so the text never claims a lock state that the image does not show.
                if (locked &&
                    ((large && m_largeLocked != SheetSetResourceImageIds.None) ||
                     (!large && m_smallLocked != SheetSetResourceImageIds.None)))
                {
                    descriptionText = descriptionText + " " + SheetSetResource.ID_LOCKED;
                }

                Image image = null;
                if (locked)
                {
                    image = large ? getImage(m_largeLocked) : getImage(m_smallLocked);
                }
                // Covers both an unlocked request and a locked request whose locked id is None,
                // since getImage returns null for None.
                if (image == null)
                {
                    image = large ? getImage(m_large) : getImage(m_small);
                }

                return new ImageInfo(descriptionText, image);
            }
        }

        /// <summary>
        /// None is the first member, so it is the enum's default value; every other member has a
        /// matching case in getImage.
        /// </summary>
        internal enum SheetSetResourceImageIds
        {
            None,
            sheetset,
            sheetset_Locked,
            LargeFolder_SheetSet128,
            LargeFolder_SheetSet128_locked,
            subset,
            subset_locked,
            LargeFolder_SheetSubSet128,
            LargeFolder_SheetSubSet128_locked,
            sheetset_deleted,
            LargeFolder_SheetSet128_deleted,
            subset_deleted,
            LargeFolder_SubSet128_deleted,
            file_128_dsu,
            file_128_dsh,
            file_128_DSS
        }
        /// <summary>
        /// Static, so all instances share one copy of each loaded resource bitmap; getImage locks
        /// it because several instances may fill it at once.
        /// </summary>
        private static Dictionary<SheetSetResourceImageIds, Image> m_ResourceImages = new Dictionary<SheetSetResourceImageIds, Image>();
        /// <summary>
        /// Keys are either upper-case folder type names or upper-case file extensions with the
        /// leading dot; the two sets do not overlap.
        /// </summary>
        private Dictionary<string, SheetSetImage> m_imageCache = new Dictionary<string, SheetSetImage>();

        /// <summary>
        /// Fills the lookup table once per instance; resource bitmaps are not loaded here but on
        /// first use in getImage.
        /// </summary>
        public SheetSetPropertyExtensions()
        {
            // Add image's for all known sheet set folders
            // The keys in dictionary is the type of the name in upper case.
            m_imageCache["SHEETSET"] = new SheetSetImage(SheetSetResource.ID_SHEET_SET,
                                                       SheetSetResourceImageIds.sheetset,
                                                       SheetSetResourceImageIds.sheetset_Locked,
                                                       SheetSetResourceImageIds.LargeFolder_SheetSet128,
                                                       SheetSetResourceImageIds.LargeFolder_SheetSet128_locked);

            m_imageCache["SUBSET"] = new SheetSetImage(SheetSetResource.ID_SUBSET,
                                                       SheetSetResourceImageIds.subset,
                                                       SheetSetResourceImageIds.subset_locked,
                                                       SheetSetResourceImageIds.LargeFolder_SheetSubSet128,
                                                       SheetSetResourceImageIds.LargeFolder_SheetSubSet128_locked);

            // Deleted folders have no locked variants, so GetImage falls back to the deleted image
            // and leaves the locked suffix off the text.
            m_imageCache["SHEETSET_DELETED"] = new SheetSetImage(SheetSetResource.ID_SHEET_SET + " " + SheetSetResource.ID_DELETED,
                                                       SheetSetResourceImageIds.sheetset_deleted,
                                                       SheetSetResourceImageIds.None,
                                                       SheetSetResourceImageIds.LargeFolder_SheetSet128_deleted,
                                                       SheetSetResourceImageIds.None);

            m_imageCache["SUBSET_DELETED"] = new SheetSetImage(SheetSetResource.ID_SUBSET + " " + SheetSetResource.ID_DELETED,
                                                       SheetSetResourceImageIds.subset_deleted,
                                                       SheetSetResourceImageIds.None,
                                                       SheetSetResourceImageIds.LargeFolder_SubSet128_deleted,
                                                       SheetSetResourceImageIds.None);

            // Add image's for all known sheet set file types
            m_imageCache[DataFileExtention.SubSet] = new SheetSetImage(
                SheetSetResource.ID_SUBSET + " " + SheetSetResource.ID_DATA_FILE,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.file_128_dsu,
                SheetSetResourceImageIds.None);

            // Data files get only a large image; this matches getImageInfoForEntity, which
            // resolves files only for the thumbnail.
            m_imageCache[DataFileExtention.Sheet] = new SheetSetImage(
                SheetSetResource.ID_SHEET + " " + SheetSetResource.ID_DATA_FILE,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.file_128_dsh,
                SheetSetResourceImageIds.None);

            m_imageCache[DataFileExtention.SheetSet] = new SheetSetImage(
                SheetSetResource.ID_SHEET_SET + " " + SheetSetResource.ID_DATA_FILE,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.None,
                SheetSetResourceImageIds.file_128_DSS,
                SheetSetResourceImageIds.None);
        }

        /// <summary>
        /// The entity classes handled by this extension: files and folders.
        /// </summary>
        public string[] SupportedEntityClasses
        {
            get
            {
                // Builds a new array on each call, so callers cannot change a shared instance.
                return new string[] { EntityClassIds.Files, EntityClassIds.Folder };
            }
        }

        /// <summary>
        /// Adds no property definitions of its own; it only changes existing ones in
        /// DecoratePropertyDefinitions.
        /// </summary>
        public IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            return null;
        }

        /// <summary>
        /// This method should add a dependency to the "EntityIcon" property definition to trigger the GetPropertyValues() call for
        /// any "Files" or "Folders" entity classes. "TypeTag" is added as a dependency to the "EntityIcon" property
        /// definition to keep the lifetime of the "TypeTag" value stays with the
        /// "EntityIcon" property. Adding the "TypeTag" dependency removes the need to fetch the value in 
        /// the PropertyValues's local cache when implementing GetPropertyValues().
        /// </summary>
        public void DecoratePropertyDefinitions(Connection vltConn, PropertyDefinitionDictionary existingPropDefs)
        {
            PropertyDefinition existingIconProp = existingPropDefs[PropertyDefinitionIds.Client.EntityIcon];
            PropertyDefinition existingThumbProp = existingPropDefs[PropertyDefinitionIds.Client.Thumbnail];
            // Looked up in the dictionary passed in, by the same system name PostGetPropertyValues
            // resolves through the connection.
            PropertyDefinition existingTypeTagProp = existingPropDefs[TypeTagPropertyName];

            // We must have the type tag property available
            if (existingTypeTagProp == null)
            {
                // Without TypeTag neither the icon nor the thumbnail gets the dependency, and both
                // stay unchanged.
                return;
            }

            //EntityIcon
            if (existingIconProp != null)
            {
                // The dependency makes TypeTag be fetched with EntityIcon, so
                // PostGetPropertyValues can read it from resultValues for the same entities.
                existingIconProp.AddDependency(existingTypeTagProp);
                existingIconProp.SetRetrievalAlgorithm(Vault.Currency.Properties.PropertyDefinition.ERetrievalAlgorithm.Standard, null);
            }

            //Thumbnail
            if (existingThumbProp != null)
            {
                // The thumbnail gets the dependency but keeps its own retrieval algorithm.
                existingThumbProp.AddDependency(existingTypeTagProp);
            }
        }

        public void PreGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            // NO PreGetPropertyValue decoration 
        }

        /// <summary>
        /// Runs after the values are fetched and only overwrites an entity's icon or thumbnail when
        /// a sheet set image is found; other entities keep what was retrieved.
        /// </summary>
        public void PostGetPropertyValues(Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings)
        {
            PropertyDefinition entityIconPropDef = propDefs[PropertyDefinitionIds.Client.EntityIcon];
            PropertyDefinition thumbnailPropDef = propDefs[PropertyDefinitionIds.Client.Thumbnail];
            // Resolved through the connection rather than propDefs; if this is null, every
            // typeTagValue is null, so no icons are set and only file thumbnails can still be
            // produced.
            PropertyDefinition typeTagPropDef = vltConn.PropertyManager.GetPropertyDefinitionBySystemName(TypeTagPropertyName);

            // We must have either the Icon or Thumb property available
            if ((entityIconPropDef == null) && (thumbnailPropDef == null))
            {
                // With neither target property requested there is nothing to set, so the loop is
                // skipped.
                return;
            }

            foreach (IEntity entity in entities)
            {
                // The as cast turns a non-string value into null, which the code treats like a
                // missing tag.
                string typeTagValue = typeTagPropDef != null ? resultValues.GetValue(entity, typeTagPropDef) as string : null;

                //EntityIcon
                if ((entityIconPropDef != null) && (!string.IsNullOrEmpty(typeTagValue)))
                {
                    // Icons need a non-empty tag, and files have none, so only folders get icons.
                    ImageInfo iconImage = getImageInfoForEntity(entity, typeTagValue, false);
                    if (iconImage != null)
                    {
                        resultValues.SetValue(entity, entityIconPropDef, iconImage);
                    }
                }

                //Thumbnail
                if (thumbnailPropDef != null)
                {
                    // Runs even with no tag, because files are matched by extension, not by tag.
                    ImageInfo thumbImage = getImageInfoForEntity(entity, typeTagValue, true);
                    if (thumbImage != null)
                    {
                        // The image is turned into bytes and wrapped as an icon-type thumbnail;
                        // the ImageInfo is then disposed because only the bytes are stored.
                        resultValues.SetValue(entity, thumbnailPropDef, new ThumbnailInfo(ThumbnailInfo.ThumbnailType.Icon, Autodesk.DataManagement.Client.Framework.Internal.ImageUtils.ImageToBytes(thumbImage.Image)));
                        thumbImage.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy of the resource image, loading it into the shared cache on first use.
        /// </summary>
        internal static Image getImage(SheetSetResourceImageIds resourceImage)
        {
            Image img = null;
            // The same lock covers both the lookup and the insert, so two threads cannot both add
            // the same id, which would make Dictionary.Add throw.
            lock (m_ResourceImages)
            {
                if (m_ResourceImages.TryGetValue(resourceImage, out img))
                {
                    // A clone is returned, so each caller owns its copy and the cached original is
                    // never handed out.
                    return (Image)img.Clone();
                }

                // Maps each enum id to the resource bitmap with the same name; an id without a
                // case leaves img null.
                switch (resourceImage)
                {
                    case SheetSetResourceImageIds.sheetset:
                        img = SheetSetResource.sheetset;
                        break;
                    case SheetSetResourceImageIds.sheetset_Locked:
                        img = SheetSetResource.sheetset_Locked;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SheetSet128:
                        img = SheetSetResource.LargeFolder_SheetSet128;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SheetSet128_locked:
                        img = SheetSetResource.LargeFolder_SheetSet128_locked;
                        break;
                    case SheetSetResourceImageIds.subset:
                        img = SheetSetResource.subset;
                        break;
                    case SheetSetResourceImageIds.subset_locked:
                        img = SheetSetResource.subset_locked;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SheetSubSet128:
                        img = SheetSetResource.LargeFolder_SheetSubSet128;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SheetSubSet128_locked:
                        img = SheetSetResource.LargeFolder_SheetSubSet128_locked;
                        break;
                    case SheetSetResourceImageIds.sheetset_deleted:
                        img = SheetSetResource.sheetset_deleted;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SheetSet128_deleted:
                        img = SheetSetResource.LargeFolder_SheetSet128_deleted;
                        break;
                    case SheetSetResourceImageIds.subset_deleted:
                        img = SheetSetResource.subset_deleted;
                        break;
                    case SheetSetResourceImageIds.LargeFolder_SubSet128_deleted:
                        img = SheetSetResource.LargeFolder_SubSet128_deleted;
                        break;
                    //sheet set files
                    case SheetSetResourceImageIds.file_128_dsu:
                        img = SheetSetResource.file_128_dsu;
                        break;
                    case SheetSetResourceImageIds.file_128_dsh:
                        img = SheetSetResource.file_128_dsh;
                        break;
                    case SheetSetResourceImageIds.file_128_DSS:
                        img = SheetSetResource.file_128_DSS;
                        break;
                    // *** End of image list
                    case SheetSetResourceImageIds.None:
                    default:
                        break;
                }
                // None and unknown ids return null without being cached, so later calls for them
                // run the switch again.
                if (img == null)
                {
                    return img;
                }

                // Caches the resource image itself and returns a clone, the same as on a cache
                // hit.
                m_ResourceImages.Add(resourceImage, img);
                return (Image)img.Clone();
            }
        }

        private ImageInfo getImageInfoForEntity(IEntity entity, string typeTagValue, bool largeImage)
        {
            // Only folders and file iterations can get an image; any other entity type returns
            // null, and the caller then leaves its values alone.
            Folder folder = entity as Folder;
            FileIteration fileIter = entity as FileIteration;
            if ((folder == null) && (fileIter == null))
            {
                return null;
            }

            //Handle sheet set folders
            ImageInfo resultImage = null;
            if (folder != null)
            {
                // Folders are matched by tag alone, and their lock state chooses the locked
                // variant when one exists.
                if (!string.IsNullOrEmpty(typeTagValue))
                {
                    resultImage = getImageForTag(typeTagValue, largeImage, folder.Locked);
                }
            }
            //Sheet set files
            else if (fileIter != null)
            {
                // TypeTag value is currently null for files, so the file extension is used
                if (largeImage)
                {
                    // Files are resolved only for the large image, so a file request for a small
                    // icon returns null.
                    resultImage = getLargeImageInfoForFile(fileIter);
                }
            }
            return resultImage;
        }

        private ImageInfo getLargeImageInfoForFile(FileIteration file)
        {
            // Example: "plan.dss" gives ".dss", then ".DSS", which matches the sheet set data file
            // entry; a name with no extension gives an empty string, matches nothing and returns
            // null.
            string fileExtension = Path.GetExtension(file.EntityName).ToUpper();

            SheetSetImage value = null;
            if (m_imageCache.TryGetValue(fileExtension, out value))
            {
                // File images always use the large unlocked variant, since file entries define no
                // locked image.
                return value.GetImage(true, false);
            }

            return null;
        }

        private ImageInfo getImageForTag(string propertyValue, bool largeIcon, bool locked)
        {
            ImageInfo resultImage = null;
            // Ensure upper case and remove all trailing and preceeding whitepace
            string typeName = propertyValue.ToUpper().Trim();

            SheetSetImage value = null;
            // The key is upper-cased and trimmed first, so " subset " finds the SUBSET entry; any
            // tag outside the table returns null.
            if (m_imageCache.TryGetValue(typeName, out value))
            {
                resultImage = value.GetImage(largeIcon, locked);
            }
            return resultImage;
        }
    }
}
