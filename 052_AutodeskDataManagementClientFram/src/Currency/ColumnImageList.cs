namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Autodesk.DataManagement.Client.Framework.Forms.Internal;
    using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;

    /// <summary>
    /// Used to keep track of all images to display in a column.
    /// </summary>
    public class ColumnImageList
    {
        #region Member Variables

        /// <summary>
        /// The image list holding the currently keyed images.
        /// </summary>
        private ImageList m_imageList = null;

        /// <summary>
        /// The image combo box we will use when we create a cell editor.
        /// </summary>
        private RepositoryItemImageComboBox m_repositoryItem = null;

        /// <summary>
        /// The image indexes to <see cref="Func{Image}"/> map.
        /// </summary>
        private readonly Dictionary<int, Func<Image>> imageIndexToGettingImageFuctMap = new Dictionary<int, Func<Image>>();

        /// <summary>
        /// A mapping of a currently keyed image's tag with its index in the image list.
        /// </summary>
        private Dictionary<object, int> m_tagsToIndexes = new Dictionary<object, int>();

        /// <summary>
        /// A mapping of index to tag.
        /// </summary>
        private Dictionary<int, object> m_indexesToTags = new Dictionary<int, object>();

        /// <summary>
        /// A list of issued repositories.
        /// </summary>
        private List<RepositoryItemImageComboBox> m_issuedRepositories = new List<RepositoryItemImageComboBox>();

        #endregion Member Variables

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnImageList"/> class.
        /// </summary>
        public ColumnImageList()
        {
            // The default ImageList size is scaled by the display factor, so every image added
            // later is stretched to this scaled size.
            m_imageList = new ImageList();
            m_imageList.ImageSize = WindowUtilities.ScaleSize(m_imageList.ImageSize);
            m_imageList.ColorDepth = ColorDepth.Depth32Bit;

            // This is the master repository item; its Items collection is the template that
            // CreateRepositoryItem copies into each issued repository.
            m_repositoryItem = new RepositoryItemImageComboBox();
            m_repositoryItem.SmallImages = m_imageList;
            m_repositoryItem.AllowFocused = false;
            m_repositoryItem.ReadOnly = true;
            m_repositoryItem.GlyphAlignment = HorzAlignment.Center;

            this.AllowDynamicAddingOfMissingImages = false;

            // A weak subscription lets the singleton theme not keep this list alive; CleanUp
            // removes the handler explicitly as well.
            System.Windows.WeakEventManager<WinFormsTheme, EventArgs>.AddHandler(WinFormsTheme.Instance, "OnApplyTheme", this.UpdateImages);
        }

        /// <summary>
        /// Updates the images if possible.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void UpdateImages(object sender, EventArgs e)
        {
            // Failing entries are collected here and removed after the loop, because removing from
            // the dictionary while enumerating its keys would throw.
            var removals = new List<int>();
            foreach (int imageIndex in this.imageIndexToGettingImageFuctMap.Keys)
            {
                // in this case we don't want to create a new imagelist (because of the issue describe on DevExpress RepositoryItemImageComboBox Link)
                // so update the existing images (replace with the updated ones).
                try
                {
                    // The image is replaced in place so the indexes held by issued repositories
                    // and combo items stay valid after a theme change.
                    m_imageList.Images[imageIndex] = this.imageIndexToGettingImageFuctMap[imageIndex].Invoke();
                }
                catch
                {
                    // bad get :(
                    removals.Add(imageIndex);
                }
            }
            // remove the bad gets
            removals.ForEach(x => this.imageIndexToGettingImageFuctMap.Remove(x));
        }

        public bool AllowDynamicAddingOfMissingImages { get; set; }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear()
        {
            // The images are cleared, but items in issued repositories are emptied rather than the
            // repositories being dropped, so those repositories stay registered and later
            // AssignImage calls still reach them.
            m_tagsToIndexes.Clear();
            m_indexesToTags.Clear();
            m_imageList.Images.Clear();
            this.imageIndexToGettingImageFuctMap.Clear();
            m_repositoryItem.Items.Clear();

            foreach (RepositoryItemImageComboBox r in m_issuedRepositories)
            {
                r.Items.Clear();
            }
        }

        /// <summary>
        /// Gets an <see cref="Image"/> based on its tag.
        /// </summary>
        /// <param name="tag">The image's tag.</param>
        /// <returns>The found image, or null.</returns>
        public Image GetImage(object tag)
        {
            // A null tag returns null instead of letting the dictionary lookup throw.
            if (tag != null && m_tagsToIndexes.ContainsKey(tag))
            {
                return m_imageList.Images[m_tagsToIndexes[tag]].Clone() as Image;  // Clone here, as images may be disposed of by downstream code.
            }

            return null;
        }

        /// <summary>
        /// Assigns the image returned by <paramref name="funcForGettingImage"/> to the store <see cref="ImageList"/> if the <paramref name="tag"/> is not assigned to an image already.
        /// </summary>
        /// <param name="funcForGettingImage">The func for getting the image to assign.</param>
        /// <param name="tag">The tag.</param>
        /// <param name="description">The description.</param>
        /// <param name="overwriteIfExisting">If true, an existing <see cref="Image"/> will be overwritten by this method.</param>
        /// <returns>The index of the assigned image, or -1 if the operation failed.</returns>
        public int AssignImage(Func<Image> funcForGettingImage, object tag, string description, bool overwriteIfExisting)
        {
            // Any failure, including a null tag, a null func or a func that throws, is reported as
            // -1 instead of an exception.
            try
            {
                // if the tag already has an entry,assume there is already an icon there
                if (this.IsTagAlreadyProcessed(tag, overwriteIfExisting))
                {
                    // An existing tag returns its current index without invoking the func, so no
                    // image is built for a duplicate.
                    return m_tagsToIndexes[tag];
                }

                // now do the actual assignment of an actual image :)
                int index = this.AssignImage(funcForGettingImage.Invoke(), tag, description, overwriteIfExisting);
                // The func is keyed by its image index so UpdateImages can rebuild that slot when
                // the theme changes. On an overwrite the old index keeps its func and is still
                // refreshed.
                this.imageIndexToGettingImageFuctMap[index] = funcForGettingImage;
                return index;
            }
            catch
            {
                // A -1 here means nothing was stored, so the caller must check for it before using
                // the result as an index.
                return -1;
            }
        }

        /// <summary>
        /// Assigns the <paramref name="input"/> to the store <see cref="ImageList"/> if the <paramref name="tag"/> is not assigned to an image already.
        /// </summary>
        /// <param name="input">The input image to assign.</param>
        /// <param name="tag">The tag.</param>
        /// <param name="description">The description.</param>
        /// <param name="overwriteIfExisting">If true, an existing <see cref="Image"/> will be overwritten by this method.</param>
        /// <returns>The index of the assigned image, or -1 if the operation failed.</returns>
        public int AssignImage(Image input, object tag, string description, bool overwriteIfExisting)
        {
            try
            {
                // On a duplicate the caller's image is disposed because ownership passes to this
                // method, and the existing index is returned.
                if (m_tagsToIndexes.ContainsKey(tag) && !overwriteIfExisting)
                {
                    input.Dispose();
                    return m_tagsToIndexes[tag];
                }

                // We don't remove any image. Since we want the images in all issued repositories to remain valid.
                int index = m_imageList.Images.Add(input, Color.Empty);
                // On -1 no maps or combo items are touched, so the tag stays unassigned.
                if (index == -1)
                {
                    return index;
                }

                // With overwrite, the tag is pointed at the new index, while the old index keeps
                // its image and its reverse-map entry. Indexes only ever grow until Clear.
                m_tagsToIndexes[tag] = index;
                m_indexesToTags[index] = tag;

                ImageComboBoxItem item = new ImageComboBoxItem();
                item.ImageIndex = index;
                item.Value = tag;
                item.Description = description;

                // The same item object is added to the master and to every issued repository so
                // that all of them show the new image.
                m_repositoryItem.Items.Add(item);

                foreach (RepositoryItemImageComboBox r in m_issuedRepositories)
                {
                    r.Items.Add(item);
                }

                return index;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Determines whether the tag is already processed or not.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="overwriteIfExisting">if set to <c>true</c> [overwrite if existing].</param>
        /// <returns></returns>
        private bool IsTagAlreadyProcessed(object tag, bool overwriteIfExisting)
        {
            return m_tagsToIndexes.ContainsKey(tag) && !overwriteIfExisting;
        }

        /// <summary>
        /// Creates a repository item.
        /// </summary>
        /// <returns>The <see cref="RepositoryItemImageComboBox"/> for this display column.</returns>
        internal RepositoryItemImageComboBox CreateRepositoryItem()
        {
            RepositoryItemImageComboBox item = new RepositoryItemImageComboBox();
            item.SmallImages = m_imageList;
            item.AllowFocused = false;
            item.ReadOnly = true;
            // The new repository shares this image list and takes a copy of the master items;
            // items assigned later are pushed in by AssignImage.
            item.GlyphAlignment = m_repositoryItem.GlyphAlignment;

            // Populate the items collection
            item.Items.Assign(m_repositoryItem.Items);

            // set up a unload callback
            item.Disposed += new EventHandler(OnRepositoryItemComboBoxDisposed);

            // Keep a reference of the created repository.
            m_issuedRepositories.Add(item);

            return item;
        }

        /// <summary>
        /// Called when the <see cref="RepositoryItemComboBox"/> created by this instance has been disposed.  Tasks:  Allows us to do any cleanup our of internal book keeping.
        /// </summary>
        /// <param name="sender">The repository combo box created by this instance.</param>
        /// <param name="e">Unused args.</param>
        private void OnRepositoryItemComboBoxDisposed(object sender, EventArgs e)
        {
            // Only repositories issued by this instance are removed; this event handler is the
            // only way a repository leaves the list.
            RepositoryItemImageComboBox combo = sender as RepositoryItemImageComboBox;
            if (combo != null && m_issuedRepositories.Contains(combo))
            {
                // Remove the repository item from out internal bookkeeping.
                m_issuedRepositories.Remove(combo);
            }
        }

        /// <summary>
        /// Cleans up.
        /// </summary>
        public void CleanUp()
        {
            // The handler is removed before disposing so that a later theme change cannot touch a
            // disposed ImageList.
            System.Windows.WeakEventManager<WinFormsTheme, EventArgs>.RemoveHandler(WinFormsTheme.Instance, "OnApplyTheme", this.UpdateImages);
            m_imageList.Dispose();

            m_indexesToTags.Clear();
            m_tagsToIndexes.Clear();

            // Issued repositories and the master item are not cleared here, and they still
            // reference the disposed image list.
            this.imageIndexToGettingImageFuctMap.Clear();
        }

        #endregion Methods
    }
}
