/*
 * Keeps named sets of themed image lists and maps per-category image numbers onto positions within
 * them. Each ImageListProvider holds one ImageList per Theme value and adds every image to all of
 * them, so a given position refers to the same icon in every theme. ResourceMap carries one image
 * per theme, with the dark and light entries falling back to the base image. MergeImageList
 * appends a source provider's images to a named list and records each one under a
 * "list!category!relativeIndex" key that points at its absolute position. GetImage later turns
 * such a key back into a position and reads it from the list for the current theme. List and
 * category names are trimmed and lower-cased before use, and a category can be merged into a list
 * only once.
 */
#region "Imports"
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{

    public class ImageResourceManager
    {
        /// <summary>
        /// Groups the per-theme variants of one image under an identifier; every Theme member gets
        /// an entry, which may be null.
        /// </summary>
        public class ResourceMap<ImageIdType>
        {
            public ImageIdType ID;

            /// <summary>
            /// Enumerates every member of Theme, so a member added to that enum gets an entry in
            /// each map the constructors build.
            /// </summary>
            private Theme[] Allthemes
            {
                get { return (Theme[])(Enum.GetValues(typeof(Theme))); }
            }

            private Dictionary<Theme, Image> m_themeToImageLists = new Dictionary<Theme, Image>();

            /// <summary>
            /// Both constructors fill every Theme member, so a read returns an image or null rather
            /// than throwing KeyNotFoundException.
            /// </summary>
            public Image this[Theme theme]
            {
                get { return m_themeToImageLists[theme]; }
                internal set { m_themeToImageLists[theme] = value; }
            }

            /// <summary>
            /// Used by GetResorceMap: starts every theme at null, leaves ID at its default, and
            /// expects the caller to fill each theme through the indexer.
            /// </summary>
            internal ResourceMap()
            {
                foreach (var theme in Allthemes)
                    m_themeToImageLists[theme] = null;
            }

            /// <summary>
            /// A missing dark or light variant falls back to the base image, and any other theme,
            /// such as Default, gets the base image. For example, passing image A with lightImage B
            /// yields Dark→A, Light→B, Default→A.
            /// </summary>
            public ResourceMap(ImageIdType id, Image image, Image darkImage = null, Image lightImage = null)
            {
                ID = id;
                foreach (var theme in Allthemes)
                {
                    switch (theme)
                    {
                        case Theme.Dark:
                            m_themeToImageLists[theme] = darkImage ?? image;
                            break;
                        case Theme.Light:
                            m_themeToImageLists[theme] = lightImage ?? image;
                            break;
                        default:
                            m_themeToImageLists[theme] = image;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returned by GetImageIndex when no key was recorded for the requested list, category and
        /// relative index.
        /// </summary>
        protected const int INDEX_NOT_FOUND = -1;
        protected const string CATEGORYNAME_EXTENSION = "";
        protected const string CATEGORYNAME_UNKNOWN = "";
        protected const string EXTENSIONNAME_UNKNOWN = ".AutodeskFramework_MG";
        protected const string FILETYPENAME_UNKNOWN = "File";
        /// <summary>
        /// Joins list name, category and index in composed keys; doesCategoryExist depends on it
        /// following each of the first two parts.
        /// </summary>
        protected const string KEY_SEPARATOR = "!";
        protected const string WHITESPACE = " ";
        protected const string DOT = ".";
        protected const string CATEGORY_PRESENT = "ImageList category already exists.";
        protected const string CATEGORY_NOT_PRESENT = "ImageList category does not exist.";
        protected const string CATEGORY_NOT_VALID = "Please provide valid ImageList category.";
        protected const string FAILED_TO_GET_ANY_IMAGE = "Failed to obtain unknown file image from the file system";
        protected const string FILENAME_NOT_VALID = "Please provide a valid file name.";
        protected const string IMAGELIST_EMPTY = "ImageList is empty.";
        protected const string IMAGELIST_NOT_VALID = "Please provide a valid ImageList.";
        protected const string INDEX_NOT_VALID = "The image index for this extension could not be determined.";
        protected const string NAME_PRESENT = "ImageList name already exists.";
        protected const string NAME_NOT_PRESENT = "ImageList name does not exist.";
        protected const string NAME_NOT_VALID = "Please provide valid ImageList name.";
        protected const string PROPERTY_COLORDEPTH_MISMATCH = "ColorDepth property mismatch.";
        protected const string PROPERTY_IMAGESIZE_MISMATCH = "ImageSize property mismatch.";
        protected const string PROPERTY_TRANSPARENTCOLOR_MISMATCH = "TransparentColor property mismatch.";

        /// <summary>
        /// Names of the three lists created by initializeImageManager; they are already lower-case,
        /// so tryNormalize leaves them unchanged.
        /// </summary>
        public const string Stock16x16 = "stock16x16";
        public const string Stock32x32 = "stock32x32";
        public const string Stock48x48 = "stock48x48";

        /// <summary>
        /// Normalized list name to its ImageListProvider.
        /// </summary>
        protected Hashtable m_nameToImageListMap = new Hashtable();
        /// <summary>
        /// Composed key "list!category!relativeIndex" to the image's absolute index, stored as a
        /// boxed int, in that list's provider.
        /// </summary>
        protected Hashtable m_relativeToAbsIndexMap = new Hashtable();
        protected Hashtable m_extensionToFileTypeMap = new Hashtable();

        #region Constructors

        public ImageResourceManager()
        {
            initializeImageManager();
        }

        #endregion

        /// <summary>
        /// Tells validateName whether a list name must be absent, must be present, or is only
        /// checked for being non-empty; CategoryCheck and ImageListCheck play the same role for
        /// categories and image lists.
        /// </summary>
        protected enum NameCheck
        {
            ThrowOnPresent,
            ThrowOnNotPresent,
            IgnoreCheck
        };

        protected enum CategoryCheck
        {
            ThrowOnPresent,
            ThrowOnNotPresent,
            IgnoreCheck
        };

        protected enum ImageListCheck
        {
            ThrowOnEmpty,
            IgnoreCheck
        };

        /// <summary>
        /// Keeps one ImageList per Theme with identical depth, size and transparent colour, and
        /// adds images to all of them together so indices stay aligned across themes.
        /// </summary>
        public class ImageListProvider : System.IDisposable
        {
            private Dictionary<Theme, ImageList> m_themeToImageLists = new Dictionary<Theme, ImageList>();

            public ColorDepth ColorDepth { get; }
            public Size ImageSize { get; }
            public Color TransparentColor { get; }

            /// <summary>
            /// Counts from the Default list; this equals the other lists' counts as long as images
            /// are added only through this class's methods, which add to every list.
            /// </summary>
            public int ImagesCount { get { return m_themeToImageLists[Theme.Default].Images.Count; } }
            /// <summary>
            /// Reads WinFormsTheme's current theme on every access, so after a theme switch callers
            /// receive the matching list without re-merging.
            /// </summary>
            public ImageList ImageList { get { return m_themeToImageLists[WinFormsTheme.Instance.CurrentTheme]; } }

            public ImageListProvider(ColorDepth depth, Size size, Color transparentColor)
            {
                this.ColorDepth = depth;
                this.ImageSize = size;
                this.TransparentColor = transparentColor;

                foreach (Theme theme in Enum.GetValues(typeof(Theme)))
                {
                    var imageList = new ImageList();
                    imageList.ColorDepth = this.ColorDepth;
                    imageList.ImageSize = this.ImageSize;
                    imageList.TransparentColor = this.TransparentColor;
                    m_themeToImageLists.Add(theme, imageList);
                }
            }

            /// <summary>
            /// Disposes every per-theme list; MergeAssemblyImages relies on this through the using
            /// block around its temporary provider.
            /// </summary>
            public void Dispose()
            {
                foreach (var imageList in m_themeToImageLists.Values)
                    imageList.Dispose();
            }

            /// <summary>
            /// Adds the map's image for each theme to that theme's list, one image per list,
            /// keeping the counts equal.
            /// </summary>
            internal void AddImagesFromResourceMap<ImageIdType>(ResourceMap<ImageIdType> rsrcMap)
            {
                foreach (KeyValuePair<Theme, ImageList> pair in m_themeToImageLists)
                {
                    pair.Value.Images.Add(rsrcMap[pair.Key]);
                }
            }

            public bool IsEmpty()
            {
                return m_themeToImageLists[Theme.Default].Images.Count == 0;
            }

            /// <summary>
            /// Rebuilds a ResourceMap from the image at one position in each theme list; an index
            /// outside the lists throws.
            /// </summary>
            internal ResourceMap<ImageIdType> GetResorceMap<ImageIdType>(int index)
            {
                ResourceMap<ImageIdType> retMap = new ResourceMap<ImageIdType>();

                foreach (KeyValuePair<Theme, ImageList> pair in m_themeToImageLists)
                {
                    retMap[pair.Key] = pair.Value.Images[index];
                }

                return retMap;
            }

            /// <summary>
            /// Adds the same image to every theme list and returns the index from the last list
            /// visited, which is the index in each while the lists stay in step. Returns -1 only if
            /// Theme has no members.
            /// </summary>
            public int AddImage(Image image, Color transparentColor)
            {
                int index = -1;
                foreach (KeyValuePair<Theme, ImageList> pair in m_themeToImageLists)
                {
                    index = pair.Value.Images.Add(image, transparentColor);
                }
                return index;
            }
        }

        #region Public functions

        /// <summary>
        /// Requires the list to exist and the category to be new, then copies source images in
        /// order. Example: if the destination already holds 3 images and the source holds 2, keys
        /// "name!category!0" and "name!category!1" map to 3 and 4.
        /// </summary>
        public void MergeImageList<ImageIdType>(string listName, string categoryName, ImageListProvider source)
        {
            string name = tryNormalize(listName);
            string category = tryNormalize(categoryName);

            validateNameAndCategory(name, category, NameCheck.ThrowOnNotPresent, CategoryCheck.ThrowOnPresent);
            validateImageList(source, ImageListCheck.IgnoreCheck);

            ImageListProvider destination = getListProvider(name);
            // Next free position in the destination; relative index i therefore maps to the
            // starting count plus i.
            int absoluteIndex = destination.ImagesCount;

            for (int index = 0; index < source.ImagesCount; ++index)
            {
                destination.AddImagesFromResourceMap<ImageIdType>(source.GetResorceMap<ImageIdType>(index));

                string absKey = composeAbsoluteKey(name, category, index);
                setAbsoluteImageIndex(absKey, absoluteIndex);

                ++absoluteIndex;
            }
        }

        /// <summary>
        /// Orders images by the enum's values rather than by array order, copying only IDs that
        /// have a map into a temporary provider with the target list's settings, then merges that
        /// provider under the category. The recorded relative index is the position in the
        /// temporary provider, so it equals an ID's value only when the enum runs 0, 1, 2 and so on
        /// and every value has an entry.
        /// </summary>
        public void MergeAssemblyImages<ImageIdType>(
            string listName,
            string categoryName,
            ResourceMap<ImageIdType>[] resourceMap)
        {
            //Get the imagelist for each of the themes
            var imagelist = GetImageListProvider(listName);
            // GetImageListProvider throws for an unknown name, so this return is taken only when
            // the name maps to null.
            if (imagelist == null)
                return;

            using (var theme = new ImageListProvider(imagelist.ColorDepth, imagelist.ImageSize, imagelist.TransparentColor))
            {
                // Keyed by ID, so a later map with a duplicate ID replaces the earlier one.
                var idToSourceMap = new Dictionary<ImageIdType, ResourceMap<ImageIdType>>();

                for (int t = 0; t < resourceMap.Length; ++t)
                    idToSourceMap[resourceMap[t].ID] = (resourceMap[t]);

                // ImageIdType must be an enum; Enum.GetValues throws ArgumentException otherwise.
                var TId = Enum.GetValues(typeof(ImageIdType));
                for (int i = 0; i < TId.Length; ++i)
                {
                    ImageIdType id = (ImageIdType)TId.GetValue(i);
                    if (idToSourceMap.ContainsKey(id) == true)
                        theme.AddImagesFromResourceMap(idToSourceMap[id]);
                }

                // Runs inside the using block because MergeImageList reads the temporary
                // provider's images before it is disposed.
                this.MergeImageList<ImageIdType>(listName, categoryName, theme);
            }
        }

        /// <summary>
        /// Returns null when the relative index was never recorded, while an unknown list or
        /// category throws ArgumentException from GetImageIndex. The image comes from the list for
        /// the theme current at the time of the call.
        /// </summary>
        public Image GetImage(string listName, string categoryName, int relativeIndex)
        {
            int absoluteIndex = GetImageIndex(listName, categoryName, relativeIndex);

            if (absoluteIndex == INDEX_NOT_FOUND)
                return (null);

            string name = tryNormalize(listName);

            return (getListProvider(name).ImageList.Images[absoluteIndex]);
        }

        /// <summary>
        /// Validates that both list and category exist before building the key, so a missing key
        /// here means only that this relative index was never merged.
        /// </summary>
        private int GetImageIndex(string listName, string categoryName, int relativeIndex)
        {
            string name = tryNormalize(listName);
            string category = tryNormalize(categoryName);

            validateNameAndCategory(name, category, NameCheck.ThrowOnNotPresent, CategoryCheck.ThrowOnNotPresent);

            string absKey = composeAbsoluteKey(name, category, relativeIndex);

            if (m_relativeToAbsIndexMap.ContainsKey(absKey) == false)
                return (INDEX_NOT_FOUND);

            return (getAbsoluteImageIndex(absKey));
        }

        private ImageListProvider GetImageListProvider(string listName)
        {
            string name = tryNormalize(listName);

            validateName(name, NameCheck.ThrowOnNotPresent);

            return (getListProvider(name));
        }

        /// <summary>
        /// Rejects null or empty raw arguments with ArgumentException before normalizing, then
        /// scans the recorded keys.
        /// </summary>
        public bool CategoryExists(string listName, string categoryName)
        {
            if (isValid(listName) == false)
                throw new System.ArgumentException(NAME_NOT_VALID);

            if (isValid(categoryName) == false)
                throw new System.ArgumentException(CATEGORY_NOT_VALID);

            string name = tryNormalize(listName);
            string category = tryNormalize(categoryName);

            return doesCategoryExist(name, category);
        }

        #endregion Public functions

        #region Private functions

        /// <summary>
        /// Runs from the base constructor, so an override executes before a derived constructor's
        /// body. Creates the three stock lists with 32-bit depth and transparent backgrounds.
        /// </summary>
        protected virtual void initializeImageManager()
        {
            // create instances of ImageList
            ImageListProvider imageListProvider = new ImageListProvider(ColorDepth.Depth32Bit, new Size(16, 16), System.Drawing.Color.Transparent);
            setListProvider(Stock16x16, imageListProvider);

            imageListProvider = new ImageListProvider(ColorDepth.Depth32Bit, new Size(32, 32), System.Drawing.Color.Transparent);
            setListProvider(Stock32x32, imageListProvider);

            imageListProvider = new ImageListProvider(ColorDepth.Depth32Bit, new Size(48, 48), System.Drawing.Color.Transparent);
            setListProvider(Stock48x48, imageListProvider);
        }

        protected static string composeAbsoluteKey(string listName, string categoryName, int imageId)
        {
            return (listName + KEY_SEPARATOR + categoryName + KEY_SEPARATOR + imageId);
        }

        protected static string composeAbsoluteKey(string listName, string categoryName, string extension)
        {
            return (listName + KEY_SEPARATOR + categoryName + KEY_SEPARATOR + extension);
        }

        /// <summary>
        /// Linear scan of every recorded key; a category exists once at least one image has been
        /// merged under it. The trailing separator keeps category "icons" from matching a key such
        /// as "list!icons2!0".
        /// </summary>
        protected bool doesCategoryExist(string listName, string categoryName)
        {
            string prefix = listName + KEY_SEPARATOR + categoryName + KEY_SEPARATOR;
            IDictionaryEnumerator iter = m_relativeToAbsIndexMap.GetEnumerator();

            while (iter.MoveNext() == true)
            {
                if (((string)(iter.Key)).StartsWith(prefix) == true)
                    return (true);
            }

            return (false);
        }

        /// <summary>
        /// Null or empty names throw first; the existence check uses the name as given, so callers
        /// pass it already normalized.
        /// </summary>
        protected void validateName(string listName, NameCheck nameCheck)
        {
            if (isValid(listName) == false)
                throw new System.ArgumentException(NAME_NOT_VALID);

            if (nameCheck != NameCheck.IgnoreCheck)
            {
                bool nameExists = m_nameToImageListMap.ContainsKey(listName);

                if (nameExists == true && nameCheck == NameCheck.ThrowOnPresent)
                    throw new System.ArgumentException(NAME_PRESENT);

                if (nameExists == false && nameCheck == NameCheck.ThrowOnNotPresent)
                    throw new System.ArgumentException(NAME_NOT_PRESENT);
            }
        }

        /// <summary>
        /// Checks the name first, so an invalid or missing list is reported before any category
        /// problem.
        /// </summary>
        protected void validateNameAndCategory(string listName, string categoryName, NameCheck nameCheck, CategoryCheck categoryCheck)
        {
            validateName(listName, nameCheck);

            if (isValid(categoryName) == false)
                throw new System.ArgumentException(CATEGORY_NOT_VALID);

            if (categoryCheck != CategoryCheck.IgnoreCheck)
            {
                bool categoryExists = doesCategoryExist(listName, categoryName);

                if (categoryExists == true && (categoryCheck == CategoryCheck.ThrowOnPresent))
                    throw new System.ArgumentException(CATEGORY_PRESENT);

                if (categoryExists == false && (categoryCheck == CategoryCheck.ThrowOnNotPresent))
                    throw new System.ArgumentException(CATEGORY_NOT_PRESENT);
            }
        }

        protected static void validateImageList(ImageListProvider list, ImageListCheck imageListCheck)
        {
            if (isValid(list) == false)
                throw new System.ArgumentException(IMAGELIST_NOT_VALID);

            if (imageListCheck != ImageListCheck.IgnoreCheck)
            {
                if (isEmpty(list) == true && imageListCheck == ImageListCheck.ThrowOnEmpty)
                    throw new System.ArgumentException(IMAGELIST_EMPTY);
            }
        }

        protected static void validateFileName(string fileName)
        {
            if (isValid(fileName) == false)
                throw new System.ArgumentException(FILENAME_NOT_VALID);
        }

        protected static bool isValid(string val)
        {
            return ((val != null) && (val.Length > 0));
        }

        protected static bool isValid(ImageListProvider imageList)
        {
            return (imageList != null);
        }

        protected static bool isEmpty(ImageListProvider prvdr)
        {
            return prvdr.IsEmpty();
        }

        /// <summary>
        /// Null or empty strings pass through unchanged so the later validation reports them; other
        /// values are trimmed and lower-cased using the current culture.
        /// </summary>
        protected static string tryNormalize(string val)
        {
            if (isValid(val) == false)
                return (val);

            return (val.Trim().ToLower());
        }

        /// <summary>
        /// Unboxes the stored int; callers check ContainsKey first, because a missing key yields
        /// null and the cast then throws.
        /// </summary>
        protected int getAbsoluteImageIndex(string key)
        {
            return ((int)(m_relativeToAbsIndexMap[key]));
        }

        /// <summary>
        /// Overwrites any earlier index stored for the same key.
        /// </summary>
        protected void setAbsoluteImageIndex(string absKey, int absIndex)
        {
            m_relativeToAbsIndexMap[absKey] = absIndex;
        }

        /// <summary>
        /// Returns null for an unknown name, because Hashtable's indexer yields null for missing
        /// keys.
        /// </summary>
        protected ImageListProvider getListProvider(string listName)
        {
            return ((ImageListProvider)(m_nameToImageListMap[listName]));
        }

        protected void setListProvider(string listName, ImageListProvider source)
        {
            m_nameToImageListMap[listName] = source;
        }

        #endregion Private functions
    }
}
