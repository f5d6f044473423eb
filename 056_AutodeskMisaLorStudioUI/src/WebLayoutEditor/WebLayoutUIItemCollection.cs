using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A collection of toolbar items
    /// </summary>
	public class WebLayoutUIItemCollection : ModelObjectCollection
	{
        /// <summary>
        /// Constructs a new toolbar item collection
        /// </summary>
		public WebLayoutUIItemCollection()
		{
		}

        /// <summary>
        /// Gets a toolbar item given an index
        /// </summary>
        /// <param name="index">The item index</param>
        /// <returns>The toolbar item.</returns>
        public WebLayoutUIItem GetUIItem(int index)
        {
            WebLayoutUIItem tbItem = null;
            if (index >= 0 && index < Count)
            {
                tbItem = (WebLayoutUIItem)this[index];
            }
            return tbItem;
        }

        /// <summary>
        /// Converts this toolbar item collection to serializable array of XML objects.
        /// </summary>
        /// <returns>A collection of UI item objects.</returns>
        public object[] GetXMLItems()
        {
            // An empty collection yields null rather than an empty array.
            object[] xmlToolbar = null;

            if (Count > 0)
            {
                xmlToolbar = new object[Count];

                int i = 0;
                foreach (WebLayoutUIItem item in this)
                {
                    xmlToolbar[i] = item.GetXMLObject();
                    i++;
                }
            }
            
            return xmlToolbar;
		}

        /// <summary>
        /// Sets up this collection using an existing toolbar item collection in serializable XML format
        /// </summary>
        /// <param name="xmlItems">A collection of toolbar XML objects.</param>
        public void SetFromXML(object[] xmlItems)
        {
            this.Clear();

            if (xmlItems != null)
            {
                WebLayoutUIItem item;
                // Each XML object becomes an item of the matching subclass; an unrecognised type
                // adds a null entry.
                foreach (object xmlItem in xmlItems)
                {
                    item = WebLayoutUIItem.FromXMLObject(xmlItem);
                    this.Add(item);
                }
            }
        }
	}
}
