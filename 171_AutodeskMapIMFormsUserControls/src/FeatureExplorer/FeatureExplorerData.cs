/*
 * Holds the settings for a feature explorer tree: the root node text, whether categories are
 * shown, and the categories themselves. The constructors copy the supplied categories into a
 * private list, so later changes to the caller's collection do not reach it.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer
{
    public class FeatureExplorerData
    {
        private Boolean _showCategories;
        private String _rootNodeText;
        private List<Category> _categoryList = new List<Category>();

        public FeatureExplorerData()
        {
        }

        public FeatureExplorerData(bool showCategories)
        {
            _showCategories = showCategories;
        }

        public FeatureExplorerData(ICollection<Category> categoryList)
        {
            if (categoryList == null)
                throw new ArgumentNullException("categoryList");
            _categoryList.AddRange(categoryList);
        }

        /// <summary>
        /// Chains to the list constructor first, so the null check and the copy run before the flag
        /// is set.
        /// </summary>
        public FeatureExplorerData(bool showCategories, ICollection<Category> categoryList)
            : this(categoryList)
        {
            _showCategories = showCategories;
        }

        public string RootNodeText
        {
            get { return _rootNodeText; }
            set { _rootNodeText = value; }
        }

        public bool ShowCategories
        {
            get { return _showCategories; }
            set { _showCategories = value; }
        }

        /// <summary>
        /// Returns the internal list itself, so callers can add or remove categories directly.
        /// </summary>
        public ICollection<Category> CategoryList
        {
            get { return _categoryList; }
        }
    }
}
