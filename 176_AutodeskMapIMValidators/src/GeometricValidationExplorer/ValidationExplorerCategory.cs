/*
 * A named group of ValidationExplorerNode items. The caption is fixed at construction, and each
 * instance starts with its own empty list, returned directly so callers can add nodes.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Validators.GeometricValidationExplorer
{
    class ValidationExplorerCategory
    {
        internal ValidationExplorerCategory(string caption)
        {
            this.caption = caption;
        }

        public string Caption
        {
            get { return caption; }
        }

        public List<ValidationExplorerNode> NodeList
        {
            get { return nodeList; }
        }

        private string caption;

        private List<ValidationExplorerNode> nodeList = new List<ValidationExplorerNode>();

    }
}
