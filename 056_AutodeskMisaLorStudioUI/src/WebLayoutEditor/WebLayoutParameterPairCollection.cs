using System;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// A collection to hold parameter pairs. parameter pairs are generically used by WebLayout to
    /// pass useful data from one place to another places. The parameter pairs typically holds data
    /// as key-value pairs
    /// </summary>
    public class WebLayoutParameterPairCollection : ModelObjectCollection
    {
        /// <summary>
        /// Constructs a new ParameterPair collection.
        /// </summary>
        public WebLayoutParameterPairCollection()
        {
        }

        /// <summary>
        /// Returns null rather than throwing for an out-of-range index, such as a grid row that has
        /// no pair yet.
        /// </summary>
        public WebLayoutParameterPair GetPair(int index)
        {
            WebLayoutParameterPair pair = null;
            if (index >= 0 && index < this.Count)
            {
                pair = (WebLayoutParameterPair)this[index];
            }
            return pair;
        }

        /// <summary>
        /// Linear search: with duplicate keys the first match wins, and null is returned when no
        /// key matches.
        /// </summary>
        public WebLayoutParameterPair GetPair(string key)
        {
            WebLayoutParameterPair pair = null;
            foreach (WebLayoutParameterPair p in this)
            {
                if (p.Key == key)
                {
                    pair = p;
                    break;
                }
            }
            return pair;
        }

        /// <summary>
        /// Build a array of ParameterPairType objects to generate an XML schema.
        /// </summary>
        /// <returns>Returns an array of ParameterPairType objects which conatins the list of name-value pairs.</returns>
        public ParameterPairType[] GetXMLItems()
        {
            ParameterPairType[] pairs = null;
            // An empty collection yields null, not an empty array, so callers must handle null.
            if (this.Count > 0)
            {
                pairs = new ParameterPairType[this.Count];
                int i = 0;
                foreach (WebLayoutParameterPair p in this)
                {
                    pairs[i] = (ParameterPairType)p.GetXMLObject();
                    i++;
                }
            }
            return pairs;
        }

        /// <summary>
        /// Populates the internal list with the contents of a ParameterPairType array. These ParameterPairType objects are 
        /// built from an xml document.
        /// </summary>
        /// <param name="xmlItems">An array of ParameterPairType objects constructed from an xml document.</param>
        public void SetFromXML(ParameterPairType[] xmlItems)
        {
            // Cleared first, so a null array leaves the collection empty rather than unchanged.
            this.Clear();
            if (xmlItems != null)
            {
                WebLayoutParameterPair pair;
                foreach (ParameterPairType item in xmlItems)
                {
                    // Each item gets a new pair, and pairs are appended in array order.
                    pair = new WebLayoutParameterPair();
                    pair.SetXMLObject(item);
                    this.Add(pair);
                }
            }
        }
    }
}
