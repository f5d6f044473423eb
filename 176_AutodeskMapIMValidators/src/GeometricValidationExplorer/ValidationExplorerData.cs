/*
 * Holds what the validation explorer shows: a root caption, a category flag, and a list of
 * categories. CategoryList returns the list itself, so the controller removes results and
 * categories from it in place. The caption and flag are set only in the constructors.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    internal class ValidationExplorerData
    {
        private string rootNodeText;
        private bool showCategories;
        private List<ValidationExplorerCategory> categories = new List<ValidationExplorerCategory>();

        internal ValidationExplorerData(string rootNodeText, bool showCategories)
        {
            this.rootNodeText = rootNodeText;
            this.showCategories = showCategories;
        }

        /// <summary>
        /// Shortcut for the two-argument constructor with showCategories set to true.
        /// </summary>
        internal ValidationExplorerData(string rootNodeText)
            :this(rootNodeText, true)
        {}

        public string RootNodeText
        {
            get
            {
                return this.rootNodeText;
            }
        }

        public bool ShowCategories
        {
            get 
            { 
                return this.showCategories; 
            }
        }

        public List<ValidationExplorerCategory> CategoryList
        {
            get
            {
                return this.categories;
            }
        }
    }
}
