using System;

using Autodesk.MisaLor.Studio.Site;
using MgsUI=Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A collection of print layout references
    /// </summary>
    public class WebLayoutPrintLayoutCollection : ModelObjectCollection
    {
        /// <summary>
        /// Constructs a new collection
        /// </summary>
        /// <param name="populate">Whether the collection should be populated with current available print layouts</param>
        public WebLayoutPrintLayoutCollection(bool populate)
        {
            // Passing false builds an empty collection without contacting the site.
            if (populate)
            {
                try
                {
                    // Searches the whole Library tree, because the true argument to GetResources
                    // asks for subfolders as well.
                    FolderInfo printLayoutsFolder = MisaLorStudio.GetInstance().SiteConnection.NewFolderInfo(ResourcePath.LibraryRoot);
                    ResourceInfo[] layouts = printLayoutsFolder.GetResources(ResourceType.PrintLayout, true);
                    PrintLayoutInfo layout;
                    WebLayoutResourceReference rr;

                    foreach (ResourceInfo r in layouts)
                    {
                        // If a result is not a PrintLayoutInfo the cast gives null and ToString
                        // throws; the catch below then ends the loop with the layouts added so
                        // far.
                        layout = r as PrintLayoutInfo;
                        rr = new WebLayoutResourceReference();
                        rr.ResourceId = layout.ToString();
                        this.Add(rr);
                    } 
                }
                catch(Exception)
                {
                }
            }
        }


        /// <summary>
        /// Gets a print layout reference given an index
        /// </summary>
        /// <param name="index">The item index</param>
        /// <returns>The print layout reference.</returns>
        public WebLayoutResourceReference GetPrintLayout(int index)
        {
            WebLayoutResourceReference printLayout = null;
            if (index >= 0 && index < Count)
            {
                printLayout = (WebLayoutResourceReference)this[index];
            }
            return printLayout;
        }

        /// <summary>
        /// Converts this collection to serializable array of XML objects.
        /// </summary>
        /// <returns>A collection of resource reference objects.</returns>
        public ResourceReferenceType[] GetXMLItems()
        {
            // An empty collection yields null, not a zero-length array, so the XML omits the
            // element.
            ResourceReferenceType[] xmlToolbar = null;

            if (Count > 0)
            {
                xmlToolbar = new ResourceReferenceType[Count];

                int i = 0;
                foreach (WebLayoutResourceReference item in this)
                {
                    xmlToolbar[i] = (ResourceReferenceType)item.GetXMLObject();
                    i++;
                }
            }

            return xmlToolbar;
        }

        /// <summary>
        /// Sets up this collection using an existing resource reference collection in serializable XML format
        /// </summary>
        /// <param name="xmlItems">A collection of resource reference XML objects.</param>
        public void SetFromXML(ResourceReferenceType[] xmlItems)
        {
            // Clear fires its event only if items were present, then each added item fires its own
            // Add event.
            this.Clear();

            // A null array leaves the collection empty.
            if (xmlItems != null)
            {
                WebLayoutResourceReference item;
                foreach (ResourceReferenceType xmlItem in xmlItems)
                {
                    item = new WebLayoutResourceReference();
                    item.SetXMLObject(xmlItem);
                    this.Add(item);
                }
            }
        }
    }
}
