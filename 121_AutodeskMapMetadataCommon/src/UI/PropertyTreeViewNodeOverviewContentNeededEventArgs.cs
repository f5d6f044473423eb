/*
 * Event data naming a node for which overview text is wanted. Content starts as null and stays
 * null unless a handler assigns it. A null Content after the event is raised therefore means no
 * handler supplied text.
 */
using System;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class PropertyTreeViewNodeOverviewContentNeededEventArgs : EventArgs
    {
        private PropertyTreeNode _node;
        private String _content;

        public PropertyTreeNode Node
        {
            get
            {
                return _node;
            }
        }

        /// <summary>
        /// Sets/gets the overview content. This value should be assigned in the eventhandler.
        /// </summary>
        public String Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public PropertyTreeViewNodeOverviewContentNeededEventArgs(PropertyTreeNode node)
        {
            _node = node;
        }
    }
}
